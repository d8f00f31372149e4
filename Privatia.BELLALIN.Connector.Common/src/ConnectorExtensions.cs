/*
 * Reflection helpers that read and write the public properties of a ConnectorEventBase instance by
 * name. They use the runtime type, so properties declared on subclasses are included.
 * GetProperties pairs each readable property with its current value. SetProperties takes such a
 * list back and assigns only string, enum and int properties, leaving every other property
 * untouched.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Privatia.BELLALIN.Connector.Common
{
    public static class ConnectorExtensions
    {
        public static List<string> GetPropertyNames(this ConnectorEventBase eventData)
        {
            return eventData.GetType()
                .GetProperties()
                .Where(pi => pi.GetGetMethod() != null)
                .Select(pi => pi.Name)
                .ToList();
        }

        /// <summary>
        /// Each public getter is invoked on the instance. An exception thrown by a getter is not
        /// caught here, unlike conversion failures in SetProperties.
        /// </summary>
        public static List<KeyValuePair<string, object>> GetProperties(this ConnectorEventBase eventData)
        {
            return eventData.GetType()
                .GetProperties()
                .Where(pi => pi.GetGetMethod() != null)
                .Select(pi => new KeyValuePair<string, object>(pi.Name, pi.GetGetMethod().Invoke(eventData, null)))
                .ToList();
        }

        /// <summary>
        /// Unknown keys and read-only properties are skipped. Any exception while converting or
        /// assigning a value is swallowed and that property keeps its old value, for example a null
        /// value for an enum or int property, or an enum name that doesn't parse.
        /// </summary>
        public static void SetProperties(this ConnectorEventBase eventData, List<KeyValuePair<string, object>> properties)
        {
            foreach (KeyValuePair<string, object> property in properties)
            {
                var pi = eventData.GetType().GetProperty(property.Key);
                if (pi != null && pi.CanWrite)
                {
                    try
                    {
                        if (pi.PropertyType == typeof(string))
                        {
                            pi.SetValue(eventData, property.Value);
                        }
                        else if (pi.PropertyType.IsEnum)
                        {
                            // The value goes through its string form and is parsed ignoring case.
                            // An enum instance or its name in any casing therefore both work.
                            pi.SetValue(eventData, Enum.Parse(pi.PropertyType,property.Value.ToString(),true));
                        }
                        else if (pi.PropertyType == typeof(int))
                        {
                            int temp = 0;
                            // A failed parse leaves temp at 0, so a value of "abc" sets the
                            // property to 0 instead of skipping it.
                            int.TryParse(property.Value.ToString(), out temp);
                            pi.SetValue(eventData, temp);
                        }
                    }
                    catch(Exception)
                    {
                        
                    }
                }
            }
        }

        private static T GetEnumValue<T>(T property, string value)
            where T : struct
        {
            T val = new T();
            Enum.TryParse(value, out val);
            return val;
        }

        private static object GetEnumValue(Type type, string value)
        {
            return Enum.Parse(type, value,true);
        }
    }
}
