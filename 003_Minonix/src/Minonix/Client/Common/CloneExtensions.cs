using Newtonsoft.Json;

namespace Minonix.Client.Common
{
    public static class CloneExtensions
    {
        private static readonly JsonSerializerSettings Settings = new JsonSerializerSettings
        {
            TypeNameHandling = TypeNameHandling.All
        };

        /// <summary>
        /// Deep copy through JSON; type names are kept, so subclasses (e.g. skill effects) stay
        /// what they are.
        /// </summary>
        public static T CloneJsonSimple<T>(this T source)
        {
            return JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(source, Settings), Settings);
        }
    }
}
