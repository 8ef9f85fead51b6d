/*
 * A plain settable record of device and client details behind IDeviceData; GraylogHandler reads
 * DeviceId and DeviceModel from it for each log message.
 */
using Com.Client.Common.Build;

namespace Minonix.Client.Core.Domain
{
    public class DeviceData : IDeviceData
    {
        public DeviceData()
        {
        }

        public string DeviceId { get; set; }
        public PlatformType Platform { get; set; }
        public string PlatformVersion { get; set; }
        public string ClientVersion { get; set; }
        public string DeviceModel { get; set; }
        public string Timezone { get; set; }
        public string Locale { get; set; }
    }
}
