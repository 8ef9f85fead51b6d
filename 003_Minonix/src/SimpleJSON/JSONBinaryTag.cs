/*
 * Value tags for SimpleJSON's binary form, numbered 1 to 7, so zero matches none.
 */
namespace SimpleJSON
{
	public enum JSONBinaryTag
	{
		Array = 1,
		Class,
		Value,
		IntValue,
		DoubleValue,
		BoolValue,
		FloatValue
	}
}
