/*
 * Stone colors 0 to 4, with Heal at 10 and All at 100.
 */
namespace Motor.Shared.Enums {
	public enum StoneColorType {
		None,
		Red,
		Green,
		Blue,
		Yellow,
		Heal = 10,
		All = 100
	}
}
