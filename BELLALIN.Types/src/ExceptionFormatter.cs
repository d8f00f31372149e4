using System;
using System.Collections.Generic;
using System.Collections;
using System.Reflection;
using System.Linq;

namespace BELLALIN.Types
{
    /// <summary>
    /// Turns an exception and all of its public properties into log lines, and follows inner
    /// exceptions recursively.
    /// </summary>
    public static class ExceptionFormatter
    {
        // TypeFormatterInfo encapsulates how a specific class represented to string
        // it sets both the way the property wiil be brought from the object and how it will be formatted
        private class TypeFormatterInfo
        {
            public FormattingOrder Order { get; set; }
            public Type Type { get; set; }
            /// <summary>
            /// Receives the full property name and the value, and returns the lines to log; null or
            /// empty adds nothing.
            /// </summary>
            public Func<string, Object, string[]> FormatterFunc;
        }

        // PropertyFormatterInfo extends TypeFormatterInfo with the specific name of the property
        // used when we represent an object by name to avoid checking by actual type (e.g. StackTrace is a string)
        private class PropertyFormatterInfo : TypeFormatterInfo
        {
            public PropertyFormatterInfo(TypeFormatterInfo typeFormatterInfo)
            {
                this.Order = typeFormatterInfo.Order;
                this.Type = typeFormatterInfo.Type;
                this.FormatterFunc = typeFormatterInfo.FormatterFunc;
            }
            public PropertyInfo PropInfo { get; set; }
        }

        // FormattingOrder indicates which ordered categories of exception properties
        // when categories sorted ascending the result exception will be written to the log in the followed order:
        // (for example)
        // Message: Thread was being aborted.
        // Source: Object1.dll
        // StackTrace:
        //    at Object1.Module1.CallFunction2() in module1.cs:line 19 
        //    at Object1.Module1.CallFunction1() in module1.cs:line 14 
        //    at Object1.Module1.DoWork() in module1.cs:line 9 
        // InnerException: System.Security.SecurityException, mscorlib, Version=1.0.5000.0, Culture=neutral, PublicKeyToken=b77a5c561934e089
        //    <inner exception properties here.....>
        private enum FormattingOrder
        {
            /// <summary>
            /// The numeric values set the output order: regular properties first, then the stack
            /// trace, then inner exceptions.
            /// </summary>
            RegularProperty = 100,
            StackTrace = 200,
            InnerException = 300
        };

        // This dictionary is used on formatting a specific property in an exception by name right away
        // (so "StackTrace" properties will be represented by the StackTraceProperty() that specifically will handle its string)
        // New pairs could be added when we need to match the specific handling to a property name
        private static Dictionary<string, TypeFormatterInfo> _propertyFormatterFuncFactoryByPropertyName = new Dictionary<string, TypeFormatterInfo>()
        {
            { "StackTrace", new TypeFormatterInfo() { Order = FormattingOrder.StackTrace, Type = typeof(String), FormatterFunc = StackTraceProperty}}
        };

        // This list is used for getting the correct handling function for different property types
        // New handling functions could be added here for properties that encapsulate a different type
        // The rule of thumb on choosing the place to add the function (this list or a dictionary above)
        // is to add it here when not several properties of the same type should be handles in an equal way
        // (for example if all exceptions should be handled neatlly, let's think in this case about the place different example exception messages could come from)
        private static List<TypeFormatterInfo> _propertyFormatterFuncFactoryByPropertyType = new List<TypeFormatterInfo>()
        {
            new TypeFormatterInfo() { Order = FormattingOrder.InnerException, Type = typeof(ICollection<Exception>), FormatterFunc = ExceptionCollectionProperty},
            new TypeFormatterInfo() { Order = FormattingOrder.InnerException, Type = typeof(Exception), FormatterFunc = ExceptionProperty},
            new TypeFormatterInfo() { Order = FormattingOrder.RegularProperty, Type = typeof(IDictionary), FormatterFunc = IDictionaryProperty},
            new TypeFormatterInfo() { Order = FormattingOrder.RegularProperty, Type = typeof(ICollection), FormatterFunc = ICollectionProperty}
        };

        // function provide on controlled exit
        // if an exception occurs inside of the function - nothing is returned
        public static List<string> Format(string callerTitle, Exception ex)
        {
            try
            {
                // Reflection or a property getter can throw while formatting; this guard keeps
                // logging from failing.
                return InternalFormatException(callerTitle, ex);
            }
            catch
            {
                // Callers must handle a null result.
                return null;
            }
        }

        /// <summary>
        /// Recursively represent exception to log
        /// exception object is being reflected to get all available properties
        /// properties are distributed constistently to few sections depends on ordering:
        /// - regular properties (color.ToString())
        /// - stack trace properties (exception.StackTrace, that contains multiple strings and represented that way)
        /// - inner exceptions - each printed with all its properties recursively
        /// </summary>
        /// <param name="callerTitle">Title should be printed before</param>
        /// <param name="ex">Exception to represent</param>
        /// <returns>List of strings that should be logged</returns>
        private static List<string> InternalFormatException(string callerTitle, Exception ex)
        {
            List<string> exceptionStrings = new List<string>();

            // The header line always comes first, e.g. "Svc ### IOException ### Message: disk
            // full".
            exceptionStrings.Add(string.Format("{0} ### {1} ### Message: {2}", callerTitle, ex.GetType().Name, ex.Message));

            // get type info to get properties for the object
            Type exceptionType = ex.GetType();

            // get all properties
            PropertyInfo[] exceptionProps = exceptionType.GetProperties();

            // Message and the other public properties are reached through reflection as well, so
            // they also appear in the property lines.
            List<string> outList = InternalFormatProperties(OrderProperties(ex, exceptionProps), ex);

            if (outList != null)
                exceptionStrings.AddRange(outList);

            return exceptionStrings;
        }

        private static SortedDictionary<FormattingOrder, List<PropertyFormatterInfo>> OrderProperties(object instance, PropertyInfo[] props)
        {
            if (props == null)
                return null;

            // sorted dict is being used to keep proper order when formatted (see enumerator of FormattingOrder)
            SortedDictionary<FormattingOrder, List<PropertyFormatterInfo>> orderedProperties = new SortedDictionary<FormattingOrder, List<PropertyFormatterInfo>>();

            // Go through all properties of an instance and build a dictionary 
            // that contain handlers for theese properties and select appropriate ordering
            foreach (PropertyInfo info in props)
            {
                
                // A getter that throws ends the whole format, and Format then returns null.
                Object infoValue = info.GetValue(instance);

                // Properties with a null value are skipped entirely.
                if (infoValue == null)
                    continue;

                // try getting handling information by property name
                TypeFormatterInfo typeFormatterInfo = null;
                Type infoType = null;
                // A match by name wins over a match by type, so StackTrace gets its own formatter
                // even though it is a string.
                if (!_propertyFormatterFuncFactoryByPropertyName.TryGetValue(info.Name, out typeFormatterInfo))
                {
                    // we didn't find 
                    infoType = infoValue.GetType();
                    foreach (TypeFormatterInfo f in _propertyFormatterFuncFactoryByPropertyType)
                    {
                        // The first match in list order wins. ICollection<Exception> must come
                        // before Exception, and IDictionary before ICollection, because a
                        // dictionary also implements ICollection.
                        if (f.Type == infoType || f.Type.IsAssignableFrom(infoType))
                        {
                            typeFormatterInfo = f;
                            break;
                        }
                    }
                }
                    
                // here we didn't find any correct formatting
                // setting default regular property formatter
                if (typeFormatterInfo == null)
                {
                    // Anything unmatched is printed with ToString as a regular property.
                    typeFormatterInfo = new TypeFormatterInfo() { Order = FormattingOrder.RegularProperty, Type = infoType, FormatterFunc = RegularProperty };
                }

                // Each property gets its own copy, so the shared formatter entries never carry a
                // PropInfo.
                PropertyFormatterInfo propFormatterInfo = new PropertyFormatterInfo(typeFormatterInfo);
                propFormatterInfo.PropInfo = info;

                // adding property to proper location in the dictionary
                List<PropertyFormatterInfo> orderedList = null;
                // Properties that share an order are grouped together and keep their reflection
                // order within the group.
                if (!orderedProperties.TryGetValue(propFormatterInfo.Order, out orderedList))
                {
                    orderedList = new List<PropertyFormatterInfo>();
                    orderedProperties.Add(propFormatterInfo.Order, orderedList);
                }

                orderedList.Add(propFormatterInfo);
            }

            return orderedProperties;
        }

        private static List<string> InternalFormatProperties(SortedDictionary<FormattingOrder, List<PropertyFormatterInfo>> orderedProps, object instance)
        {
            if (orderedProps == null)
                return null;

            string instanceTypeName = instance.GetType().Name;
            List<string> str = new List<string>();

            // iterate sorted dictionary - SortedDictionary garantie ascend ordering here
            foreach (KeyValuePair<FormattingOrder, List<PropertyFormatterInfo>> keyValue in orderedProps)
            {
                foreach (PropertyFormatterInfo info in keyValue.Value)
                {
                    // The value is read a second time here, so it can differ from the one used to
                    // pick the formatter.
                    Object infoValue = info.PropInfo.GetValue(instance);
                    if (infoValue != null && info.FormatterFunc != null)
                    {
                        // Lines are prefixed with the declaring type, e.g. "IOException.Source".
                        string fullPropName = string.Format("{0}.{1}", instanceTypeName, info.PropInfo.Name);
                        string[] outStrings = info.FormatterFunc(fullPropName, infoValue);

                        if (outStrings != null && outStrings.Length > 0)
                            str.AddRange(outStrings);
                    }
                }
            }

            return str;
        }

        // Formatters - see explanation of TypeFormatterInfo class above

        private static string[] RegularProperty(string propName, Object propValue)
        {
            return new string[] {string.Format("{0}: {1}", propName, propValue.ToString())};
        }

        // handles inner exceptions
        // property formats inner excpetion with all its properties recursively
        private static string[] ExceptionProperty(string propName, Object propValue)
        {
            // A value that is not an Exception yields no lines.
            if (propValue is Exception == false)
                return null;

            Exception ex = propValue as Exception;

            // The recursion uses an empty title, so the inner header starts with " ### ".
            List<string> innerException = InternalFormatException(string.Empty, ex);

            if (innerException != null)
            {
                // A separator line and then the property name introduce each inner exception.
                innerException.Insert(0, string.Format("-------------------------------------------------------------------------------------------------------------------------------------------------"));
                innerException.Insert(1, string.Format("{0}:", propName));
                return innerException.ToArray();
            }

            return null;
        }

        // the aggregated inner exception is being handled in the inner exception property section as well
        private static string[] ExceptionCollectionProperty(string propName, Object propValue)
        {
            if (propValue == null)
                return null;

            ICollection<Exception> innerExceptions = propValue as ICollection<Exception>;

            if (innerExceptions == null)
                return null;

            List<string> exceptionList = new List<string>();
            int counter = 0;
            foreach (Exception ex in innerExceptions)
            {
                // Each item is labelled with its index, e.g.
                // "AggregateException.InnerExceptions[0]".
                string[] exceptionRepresentation = ExceptionProperty(string.Format("{0}[{1}]", propName, counter), ex);
                if (exceptionRepresentation != null)
                    exceptionList.AddRange(exceptionRepresentation);

                counter++;
            }

            return exceptionList.ToArray();
        }

        // stack trace can be represented as a string or a collection of strings 
        // (note: depends on the actual returened type into an exception property and on the version of FRWK)
        private static string[] StackTraceProperty(string propName, Object stackTraceString)
        {
            List<string> stackTrace = new List<string>();

            string[] stackArray = null;
            if (stackTraceString is string)
            {
                stackArray = (stackTraceString as string).AsFormattedArray("{0}");
            }
            else if (stackTraceString is string[])
            {
                stackArray = stackTraceString as string[];
            }

            // The property name goes on its own line, and the stack frames follow one per line.
            stackTrace.Add(string.Format("{0}:", propName));
            
            foreach (string s in stackArray)
            {
                stackTrace.Add(s);
            }

            return stackTrace.ToArray();
        }

        // represent IDictionary collection type
        // note: IDictionary is not inherited from ICollecion so the entire different section exists
        private static string[] IDictionaryProperty(string propName, Object propValue)
        {
            IDictionary col = propValue as IDictionary;

            if (col == null)
                return null;

            List<string> returned = new List<string>();
            returned.Add(string.Format("{0}:", propName));

            foreach (object element in col.Keys)
            {
                object elementValue = col[element];
                // Null values print as the text "null", so a key with a null value still gets a
                // line.
                string valueToText = elementValue != null ? elementValue.ToString() : "null";
                string outStrUnit = string.Format("    {0}[{1}] = {2}", propName, element.ToString(), valueToText);

                returned.Add(outStrUnit);
            }

            return returned.ToArray();
        }

        // ICollection represented by enumerating of all its components and by this representing all its components on a single line per component
        // (!) note composite elements can't be represented well ignoring operator <<, ToString and so on function until object contain it in its format
        private static string[] ICollectionProperty(string propName, Object propValue)
        {
            ICollection col = propValue as ICollection;

            if (col == null)
                return null;

            List<string> returned = new List<string>();
            returned.Add(string.Format("{0}:", propName));

            // Collections have no keys, so the position in enumeration order is used as the index.
            int counter = 0;
            foreach (object element in col)
            {
                string valueToText = element != null ? element.ToString() : "null";
                string outStrUnit = string.Format("    {0}[{1}] = {2}", propName, counter, valueToText);

                returned.Add(outStrUnit);

                counter++;
            }

            return returned.ToArray();
        }

        // note: currently not using this function - exception identification is being passed to ordering 
        // and property ordering function (OrderProperties) 
        // in a correct and stable way is implemented
        private static bool IsException(Object obj)
        {
            if (obj == null)
                return false;

            if (obj is Exception)
                return true;

            if (obj is IEnumerable<Exception>)
                return true;

            return false;
        }
    }
}
