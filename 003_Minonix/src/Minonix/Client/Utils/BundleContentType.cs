/*
 * Internal tag for bundle content, either unit or spell animation.
 */
namespace Minonix.Client.Utils
{
    internal enum BundleContentType
    {
        UnitAnimation,
        SpellAnimation
    }
}
