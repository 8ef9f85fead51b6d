/*
 * Tags example objects as BaseClass or SubClass, valued zero and one in declared order.
 */
namespace DustinHorne.Json.Examples
{
	public enum JNObjectType
	{
		BaseClass,
		SubClass
	}
}
