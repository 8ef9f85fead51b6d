/*
 * Two platforms, Android at 0 and iOs at 1, so the default is Android.
 */
namespace Minonix.Common.Types
{
    public enum PlatformType
    {
        Android,
        iOs
    }
}
