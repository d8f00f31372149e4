/*
 * Helpers for JSON arrays whose elements have an "Id" string and an "Item" array of {Id, Value}
 * entries. GetPositionByKey and GetItemByKey search such arrays by Id. CompareName orders elements
 * by their "Name" entry, and ArrangeInSortedList uses that order to build {Name, Code} pairs. Each
 * method catches all exceptions and returns null or 0 instead.
 */
using System;
using System.Collections;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Privatia.BELLALIN.ConnectorAPI.App
{

    public static class DataDeserializer
    {

        /// <summary>
        /// Returns the children of "Item" for the first element whose "Id" equals key exactly. It
        /// returns null if nothing matches, if objectArray is null, or if an element before the
        /// match has no "Id", because the exception thrown there ends the whole search.
        /// </summary>
        public static JToken[] GetItemByKey(JToken[] objectArray, string key)
        {
            try
            {
                foreach (var item in objectArray)
                {
                    if (item.SelectToken("Id").ToString().Equals(key))
                    {
                        return item.SelectToken("Item").ToArray();
                    }
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }

        public static JToken[] ArrangeInSortedList(JToken[] dataArray, int position)
        {
            JToken[] returnArray = null;
            try
            {
                if (dataArray == null)
                {
                    return null;
                }
                // Sorts the caller's array in place, so its order stays changed even if a later
                // step throws and null is returned.
                Array.Sort(dataArray, new System.Comparison<JToken>(CompareName));

                var arrList = new ArrayList();
                foreach (var item in dataArray)
                {
                    // The name is taken from the fixed index position, not from the "Name" entry
                    // used for sorting. For example, position 0 with Item
                    // [{Id:"Name",Value:"Alpha"}] gives Name "Alpha". An element whose Item has
                    // fewer than position+1 entries throws, and the whole result becomes null.
                    string name = item.SelectToken("Item")[position].SelectToken("Value").ToString();
                    string code = item.SelectToken("Id").ToString();
                    var jObj = new JObject(new JProperty("Name", name), new JProperty("Code", code));
                    arrList.Add(JObject.Parse(jObj.ToString()));
                }

                returnArray = arrList.OfType<JToken>().Select(o => o).ToArray();
            }
            catch (Exception)
            {
            }
            return returnArray;
        }

        /// <summary>
        /// Returns the zero-based index of the first element whose "Id" equals key; e.g. key "Name"
        /// in [{Id:"Code"},{Id:"Name"}] gives 1. It returns null when the key is absent or on
        /// error.
        /// </summary>
        public static int? GetPositionByKey(JToken[] objectArray, string key)
        {
            try
            {
                int position = 0;
                foreach (var item in objectArray)
                {
                    if (item.SelectToken("Id").ToString().Equals(key))
                    {
                        return position;
                    }
                    position++;
                }
            }
            catch (Exception)
            {
                return null;
            }
            return null;
        }

        /// <summary>
        /// Compares the lower-cased Values of each element's "Name" entry, so "alpha" sorts before
        /// "Beta". If either element has no "Name" entry, or any lookup throws, the result is 0 and
        /// the pair counts as equal.
        /// </summary>
        public static int CompareName(JToken object1, JToken object2)
        {
            int result = 0;
            try
            {
                JToken[] obj1Array = object1.SelectToken("Item").ToArray();
                JToken[] obj2Array = object2.SelectToken("Item").ToArray();
                int? obj1Position = GetPositionByKey(obj1Array, "Name");
                int? obj2Position = GetPositionByKey(obj2Array, "Name");
                if (obj1Position != null && obj2Position != null)
                {
                    result = String.Compare(obj1Array[obj1Position.Value].SelectToken("Value").ToString().ToLower(), obj2Array[obj2Position.Value].SelectToken("Value").ToString().ToLower());
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
    }
}
