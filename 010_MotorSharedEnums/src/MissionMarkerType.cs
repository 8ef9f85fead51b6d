/*
 * Mission marker kinds; Default is 0, so an unset value reads as Default.
 */
namespace Motor.Shared.Enums {
	public enum MissionMarkerType {
		Default,
		Challange
	}
}
