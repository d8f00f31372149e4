/*
 * Carries one key and value string pair; both stay replaceable after construction.
 */
namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public class TranslationData
    {
        public string Key { get; set; }

        public string Value { get; set; }

        /// <summary>
        /// Stores both arguments as given, with no check for null or empty strings.
        /// </summary>
        public TranslationData(string key, string value)
        {
            Key = key;
            Value = value;
        }
    }
}
