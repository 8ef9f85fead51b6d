/*
 * Tells how an amount value is read: Number, Percents or PercentMaxHp.
 */
namespace Motor.Shared.Enums
{
	public enum AmountValueType { Number, Percents, PercentMaxHp }
}
