/*
 * Routes touch-point events from a hub connection to typed callbacks. Each subscription is keyed
 * by NameAndContext of its event name and context, and that key maps to the callback's type in
 * eventDataTypeMap. The handler converts each incoming payload to that type before calling back.
 * Unsubscribe and UnsubscribeAll drop both the map entry and the client subscription.
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Collections.Generic;

namespace Privatia.BELLALIN.ConnectorAPI.App.Subscribers
{
    public class TouchPointEventSubscriber : BaseConnector
    {
        /// <summary>
        /// Maps each NameAndContext key to the type of its latest callback. The handler drops any
        /// event whose key is absent.
        /// </summary>
        Dictionary<string, Type> eventDataTypeMap = new Dictionary<string, Type>();

        public TouchPointEventSubscriber()
        {
        }

        public override void Open(string baseURL)
        {
            base.Open(baseURL);
            rtfClient.Connect(GetURL("/TouchPointEventHub"), null);
        }


        public void Subscribe<T>(string eventName, string eventContext, Action<T> callback)
            where T : class
        {
            var param = new TouchPointEventData(eventName, eventContext);
            // A repeat subscription for the same name and context replaces the callback, and its
            // type with it.
            eventDataTypeMap[param.NameAndContext()] = typeof(T);

            rtfClient.Subscribe<TouchPointEventData>(param.NameAndContext(),
                (data) =>
                {
                    var key = data.NameAndContext();
                    // After Unsubscribe removes the key, any event still arriving for it is
                    // ignored.
                    if (eventDataTypeMap.ContainsKey(key))
                    {
                        var type = eventDataTypeMap[key];
                        // The payload is serialized back to JSON and deserialized into the type
                        // recorded for this key, the one of the latest subscription.
                        var evt = (T)JsonConvert.DeserializeObject(JsonConvert.SerializeObject(data.EventObject), type);
                        // A null result, such as from a JSON null payload, skips the callback.
                        if (evt != null)
                        {
                            callback(evt);
                        }
                    }
                }
                );
        }

        public void Unsubscribe(string eventName, string eventContext)
        {
            var key = new TouchPointEventData(eventName, eventContext).NameAndContext();
            eventDataTypeMap.Remove(key);
            rtfClient.Unsubscribe(key);
        }

        public void UnsubscribeAll()
        {
            foreach (var item in eventDataTypeMap.Keys)
            {
                rtfClient.Unsubscribe(item);
            }
            // Cleared only after the loop, since removing keys while enumerating Keys would throw.
            eventDataTypeMap.Clear();
        }

    }
}
