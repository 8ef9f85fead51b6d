/*
 * Wraps Newtonsoft.Json with one lazily created, shared settings object that writes camel-case
 * property names and ignores reference loops, and adds UTF-8 packet helpers. Every public
 * serialize or deserialize call creates the settings on first use, so no separate setup call is
 * needed.
 */
using System.Collections.Generic;
using System.Text;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Minonix.Client.Network
{
    public class JsonHelper
    {
        private static JsonSerializerSettings _serializerSettings;

        public static T Deserialize<T>(string data) where T : class
        {
            if (_serializerSettings == null)
                InitSerializer();

            return JsonConvert.DeserializeObject<T>(data, _serializerSettings);
        }

        private static void InitSerializer()
        {
            _serializerSettings = new JsonSerializerSettings
            {
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                ContractResolver = new CamelCasePropertyNamesContractResolver()
            };
        }

        private static string Serialize(object data, JsonSerializerSettings serializerSettings)
        {
            string value = JsonConvert.SerializeObject(data, Formatting.None, serializerSettings);
            return value;
        }

        public static string Serialize(object data)
        {
            if (_serializerSettings == null)
                InitSerializer();

            return Serialize(data, _serializerSettings);
        }

        public static string Serialize(object data, params JsonConverter[] converters)
        {
            if (_serializerSettings == null)
                InitSerializer();

            // A fresh settings object keeps the extra converters from accumulating in the shared
            // settings. Only loop handling, the contract resolver and the existing converters are
            // carried over, and the extra converters are appended after them.
            var settings = new JsonSerializerSettings
            {
                ReferenceLoopHandling = _serializerSettings.ReferenceLoopHandling,
                ContractResolver = _serializerSettings.ContractResolver,
                Converters = new List<JsonConverter>(_serializerSettings.Converters)
            };
            foreach (var jsonConverter in converters)
                settings.Converters.Add(jsonConverter);

            return Serialize(data, settings);
        }

        public static string ParsePacket(byte[] bytes, out string packetEvent)
        {
            string packet = BytesToString(bytes);
            // The packet must be a JSON array with at least one element. For
            // [{"event":"join","id":1}], packetEvent becomes "join" and the whole first object is
            // returned as text. A missing event key gives null, while a non-array or empty array
            // throws.
            JToken json = JArray.Parse(packet)[0];
            packetEvent = (string)json["event"];
            return json.ToString();
        }

        public static bool TryGetValue(string data, string key, out string value)
        {
            JObject json = JObject.Parse(data);
            JToken jToken;
            // Key matching is exact. A string value comes back without quotes and other values as
            // JSON text, while a missing key returns false with value null.
            bool result = json.TryGetValue(key, out jToken);
            value = result ? jToken.ToString() : null;
            return result;
        }

        public static byte[] StringToBytes(string text)
        {
            return Encoding.UTF8.GetBytes(text);
        }

        public static string BytesToString(byte[] bytes)
        {
            return Encoding.UTF8.GetString(bytes);
        }
    }
}
