/*
 * Element colors numbered 2 to 5, each carrying an element-name Description attribute.
 */
using System.ComponentModel;

namespace Motor.Shared.Enums {
	public enum ColorType {
		[Description("Air")]
		Yellow = 2,

		[Description("Fire")]
		Red = 3,

		[Description("Earth")]
		Green = 4,

		[Description("Water")]
		Blue = 5
	}
}
