/*
 * Maps a rarity number to a single integer cost.
 */
namespace Motor.Model
{
    public class EvolveCost
    {
            public int Rarity { get; set; }
            public int Cost { get; set; }
    }
}
