/*
 * Plain data for one reward flag: a fragment count that may be null, the drop chance, and the
 * artifact and dropped flags.
 */
namespace Minonix.Client.Gui.Views.Popup.StartMission
{
    public class MissionRewardInfoModel
    {
        public int? Fragments { set; get; }
        public int DropChance { get; set; }
        public bool IsArtifact { set; get; }
        public bool IsDropped { get; set; }
    }
}
