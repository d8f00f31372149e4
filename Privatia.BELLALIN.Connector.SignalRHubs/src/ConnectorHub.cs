/*
 * Tracks which connections have subscribed to which named events and mirrors each subscription as
 * membership in a SignalR group named after the event. Clients call RegisterForEvent and
 * UnregisterForEvent, and derived hubs call SendToSubscribers to reach every member of an event's
 * group. A static dictionary keyed "connectionId:eventName" is shared by all hub instances. It
 * guards against adding the same pair twice and is cleared for a connection when that connection
 * disconnects.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using BELLALIN.Frameworks.Logging;
using System.Collections.Concurrent;
using System.Threading.Tasks;


namespace Privatia.BELLALIN.Connector.SignalRHubs
{
    public class ConnectorHub : Hub
    {
        //Event : connectionID
        // connection ID can be retrieved from the hub using the Context.ConnectionId
        private static readonly ConcurrentDictionary<string, bool> subscribers = new ConcurrentDictionary<string, bool>();

        public void RegisterForEvent(string eventName)
        {
            Logger.Instance.Write(global::BELLALIN.Interfaces.Logging.DebugLevelType.DEBUG, "ConnectorHub.RegisterForEvent Received register request for " + eventName + ", for connectionID: " + Context.ConnectionId);

            // A repeated request for the same pair returns here, so the group is joined only once.
            if (subscribers.ContainsKey(Context.ConnectionId + ":" + eventName))
            {
                Logger.Instance.Write(global::BELLALIN.Interfaces.Logging.DebugLevelType.DEBUG, "ConnectorHub.RegisterForEvent ConnectionID: " + Context.ConnectionId + " already registered with event " + eventName);
                return;
            }
            subscribers.TryAdd(Context.ConnectionId + ":" + eventName, true);
            AddSubscriber(Context.ConnectionId, eventName);
        }

        public void UnregisterForEvent(string eventName)
        {
            Logger.Instance.Write(global::BELLALIN.Interfaces.Logging.DebugLevelType.DEBUG, "ConnectorHub.UnregisterForEvent Received unregister request for " + eventName + ", for connectionID: " + Context.ConnectionId);
            bool temp;
            if (!subscribers.TryRemove(Context.ConnectionId + ":" + eventName, out temp))
            {
                Logger.Instance.Write(global::BELLALIN.Interfaces.Logging.DebugLevelType.DEBUG, "ConnectorHub.UnregisterForEvent Could not find" + eventName + ", for connectionID: " + Context.ConnectionId + " to unregister");
            }
            // The group removal runs even when no dictionary entry was found.
            RemoveSubscriber(Context.ConnectionId, eventName);
        }

        /// <summary>
        /// A connection that ends without unregistering leaves no entries behind.
        /// </summary>
        public override Task OnDisconnected(bool stopCalled)
        {
            bool temp;
            // The trailing colon in the prefix keeps connection "ab" from matching keys of
            // connection "abc".
            foreach (string key in subscribers.Keys.Where(k => k.StartsWith(Context.ConnectionId + ":")))
            {
                subscribers.TryRemove(key, out temp);
            }
            return base.OnDisconnected(stopCalled);
        }

        protected void AddSubscriber(String connectionId, string eventName)
        {
            Groups.Add(connectionId, eventName);
        }

        protected void RemoveSubscriber(String connectionId, string eventName)
        {
            Groups.Remove(connectionId, eventName);
        }

        /// <summary>
        /// The event name serves both as the group name and as the client method invoked, with data
        /// as its single argument.
        /// </summary>
        protected void SendToSubscribers<T>(string eventName, T data)
        {
            ((IClientProxy)Clients.Group(eventName)).Invoke(eventName, data);
        }
    }
}
