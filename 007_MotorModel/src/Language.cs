/*
 * Pairs a locale string with a key string.
 */
namespace Motor.Model
{
    public class Language
    {
        public string Locale { get; set; }
        public string Key { get; set; }
    }
}
