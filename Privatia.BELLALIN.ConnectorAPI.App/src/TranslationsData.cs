/*
 * Holds a list of key/value translations and looks up one value by its key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Resources;

namespace Privatia.BELLALIN.ConnectorAPI.App
{
    public class TranslationsData : TouchPointEventObject
    {



        public List<TranslationData> Value { get; set; }

        public TranslationsData(List<TranslationData> translations)
        {
            Value = translations;
        }




        /// <summary>
        /// Takes the first entry whose Key equals key, using an ordinal comparison that handles
        /// nulls, and turns each literal backslash-t pair in its Value into a tab. A missing match,
        /// a null list or a null Value throws, and the catch returns an empty string.
        /// </summary>
        public string GetTranslation(string key)
        {
            try
            {
                return Value.FirstOrDefault(translation => string.Equals(translation.Key, key)).Value.Replace("\\t","\t");
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }
    }
}
