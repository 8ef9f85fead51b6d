/*
 * One slot in a champion list: it is empty when it holds no champion, and locked when it has a
 * price, an unlock level, or is a stub.
 */
namespace Minonix.Client.Common.Models
{
    public class ChampionListItemData
    {
        public GameChampion Champion { get; set; }
        public int HpStat { get; set; }
        public string DeckStat { get; set; }

        public int SlotPrice { get; set; }
        public int UnlockLevel { get; set; }
        public bool IsEmptySlot { get { return Champion == null; } }
        public bool IsLocked { get { return SlotPrice != 0 || UnlockLevel != 0 || IsStub; } }
        public bool IsStub { get; set; }
    }
}
