/*
 * Holds a class whose constructor and Awake method do nothing.
 */
namespace Minonix.Client.Battle.Game
{
    public class PreparationBattle
    {
        public PreparationBattle()
        {
        }

        public void Awake()
        {
            
        }

    }
}
