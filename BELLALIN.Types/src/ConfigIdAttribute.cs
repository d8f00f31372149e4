/*
 * An attribute, allowed once per class, that tags a class with a configuration id string fixed at
 * construction.
 */
using System;
namespace BELLALIN.Types
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class ConfigIdAttribute:System.Attribute
    {
        public ConfigIdAttribute(string configId)
        {
            ConfigId = configId;
        }

        public string ConfigId{ get; private set; }
    }
}
