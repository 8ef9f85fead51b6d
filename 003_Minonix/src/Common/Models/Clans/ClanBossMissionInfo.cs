/*
 * Immutable pairing of a clan boss id with its current hit points, fixed by the constructor.
 */
namespace Common.Models.Clans
{
    public class ClanBossMissionInfo
    {
        public ClanBossMissionInfo(int bossId, int currentHp)
        {
            BossId = bossId;
            CurrentHp = currentHp;
        }


        public int BossId { get; private set; }
        public int CurrentHp { get; private set; }
    }
}
