/*
 * Carries device and client description strings plus a PlatformType. Every member is settable, so
 * the values can be filled in after the object is created.
 */
using Com.Client.Common.Build;

namespace Minonix.Client.Core.Domain
{
    public interface IDeviceData
    {
        string DeviceId { get; set; }
        PlatformType Platform { get; set; }
        string PlatformVersion { get; set; }
        string ClientVersion { get; set; }
        string DeviceModel { get; set; }
        string Timezone { get; set; }
        string Locale { get; set; }
    }
}
