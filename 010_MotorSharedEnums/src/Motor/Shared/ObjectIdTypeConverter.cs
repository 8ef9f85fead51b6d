/*
 * Lets type-descriptor based code turn an ObjectId into a string and back, accepting only string
 * as the source or target type.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace Motor.Shared
{
	public class ObjectIdTypeConverter : TypeConverter
	{
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			return destinationType == typeof(string);
		}

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			return value.ToString();
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			// A non-string value makes the cast throw InvalidCastException before parsing.
			return ObjectId.Parse((string) value);
		}
	}
}
