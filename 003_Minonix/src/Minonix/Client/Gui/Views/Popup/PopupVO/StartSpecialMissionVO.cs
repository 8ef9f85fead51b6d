/*
 * Extends StartMissionVO with special-mission values: a special flag, progress, a quest count and
 * time, and an unlocked flag.
 */
namespace Minonix.Client.Gui.Views.Popup.PopupVO {
	public class StartSpecialMissionVO : StartMissionVO {
		public bool IsSpecial { get; set; }

		public int SpecialProgress { get; set; }
		public int SpectialQuestCount { get; set; }

		public System.DateTime SpectialQuestTime { get; set; }

		public bool IsUnlocked { get; set; }
	}
}
