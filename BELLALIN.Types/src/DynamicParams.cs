using System;
using System.Collections.Generic;
using System.Dynamic;

namespace BELLALIN.Types
{
    /// <summary>
    /// A bag of named values read and written as dynamic members (params.v = 7). A member that was
    /// never set reads as null.
    /// </summary>
    public class DynamicParams : DynamicObject
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>();

        public IEnumerable<string> Keys => _values.Keys;

        public object this[string key]
        {
            get { object value; return _values.TryGetValue(key, out value) ? value : null; }
            set { _values[key] = value; }
        }

        public override bool TryGetMember(GetMemberBinder binder, out object result)
        {
            result = this[binder.Name];
            return true;
        }

        public override bool TrySetMember(SetMemberBinder binder, object value)
        {
            this[binder.Name] = value;
            return true;
        }

        /// <summary>The value as an int when it converts to one that is not negative; otherwise defaultValue.</summary>
        public static int ConvertToPositiveInt(object value, int defaultValue)
        {
            int result;
            return value != null && int.TryParse(Convert.ToString(value), out result) && result >= 0 ? result : defaultValue;
        }

        /// <summary>The value as a bool (true/false, or a number: non-zero is true); otherwise defaultValue.</summary>
        public static bool ConvertToBool(object value, bool defaultValue)
        {
            if (value == null) return defaultValue;
            bool result;
            if (bool.TryParse(Convert.ToString(value), out result)) return result;
            int number;
            return int.TryParse(Convert.ToString(value), out number) ? number != 0 : defaultValue;
        }
    }
}
