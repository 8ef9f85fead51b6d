/*
 * Four colours explicitly numbered 2 to 5, so default(ColorType) is 0 and matches no member; each
 * Description names an element, for example Red is Fire.
 */
using System.ComponentModel;
namespace Minonix.Common.Types
{
    public enum ColorType
    {
        [Description("Air")]
        Yellow = 2,

        [Description("Fire")]
        Red = 3,

        [Description("Earth")]
        Green = 4,

        [Description("Water")]
        Blue = 5,
    }
}
