// Stand-in replacement for the SignalR 2 server (package Microsoft.AspNet.SignalR.Core, not served here).
// No namespace of theirs: the hub dispatch of the replacement. It finds the hub among the types registered
// with GlobalHost.DependencyResolver, runs the method on a new hub instance and builds the reply, runs the
// hubs' OnDisconnected when a connection ends; it also backs Hub.Groups and Hub.Clients.Group(...).
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR;
using Microsoft.AspNet.SignalR.Hubs;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SignalRServer
{
    internal class HubDispatcher
    {
        private readonly SignalRListener listener;
        private readonly bool detailedErrors;

        public HubDispatcher(SignalRListener listener, bool detailedErrors)
        {
            this.listener = listener;
            this.detailedErrors = detailedErrors;
        }

        /// <summary>
        /// Runs the invocation {H: hub, M: method, A: [args], I: id} for the connection and returns
        /// {I: id, R: result} or {I: id, E: error}.
        /// </summary>
        public async Task<JObject> Invoke(string connectionId, JObject invocation)
        {
            var reply = new JObject { ["I"] = invocation["I"] };
            string hubName = (string)invocation["H"];
            string methodName = (string)invocation["M"];
            JArray args = invocation["A"] as JArray ?? new JArray();

            Type hubType = GlobalHost.RegisteredTypes.FirstOrDefault(t => typeof(Hub).IsAssignableFrom(t) && string.Equals(t.Name, hubName, StringComparison.OrdinalIgnoreCase));
            if (hubType == null)
            {
                reply["E"] = "'" + hubName + "' Hub could not be resolved.";
                return reply;
            }
            MethodInfo method = hubType.GetMethods(BindingFlags.Public | BindingFlags.Instance)
                .FirstOrDefault(m => typeof(Hub).IsAssignableFrom(m.DeclaringType) && m.DeclaringType != typeof(Hub) && !m.IsSpecialName
                    && string.Equals(m.Name, methodName, StringComparison.OrdinalIgnoreCase) && m.GetParameters().Length == args.Count);
            if (method == null)
            {
                reply["E"] = "'" + methodName + "' method could not be resolved on hub '" + hubType.Name + "' with " + args.Count + " argument(s).";
                return reply;
            }
            try
            {
                var hub = (Hub)GlobalHost.DependencyResolver.GetService(hubType);
                hub.Context = new HubCallerContext(connectionId);
                hub.Groups = new GroupManager(listener, hubType.Name);
                hub.Clients = new HubClients(listener, hubType.Name);
                ParameterInfo[] parameters = method.GetParameters();
                object[] values = new object[parameters.Length];
                var serializer = JsonSerializer.CreateDefault();
                for (int i = 0; i < parameters.Length; i++)
                    values[i] = args[i].ToObject(parameters[i].ParameterType, serializer);

                object result = method.Invoke(hub, values);
                var task = result as Task;
                if (task != null)
                {
                    await task.ConfigureAwait(false);
                    result = method.ReturnType.IsGenericType ? method.ReturnType.GetProperty("Result").GetValue(task) : null;
                }
                if (method.ReturnType != typeof(void) && method.ReturnType != typeof(Task))
                    reply["R"] = result == null ? JValue.CreateNull() : JToken.FromObject(result, serializer);
            }
            catch (Exception e)
            {
                Exception error = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                reply["E"] = detailedErrors ? error.Message : "There was an error invoking Hub method '" + hubType.Name + "." + method.Name + "'.";
            }
            return reply;
        }

        /// <summary>Runs OnDisconnected of each hub for the connection that has ended.</summary>
        public void Disconnected(string connectionId, bool stopCalled)
        {
            foreach (Type hubType in GlobalHost.RegisteredTypes.Where(t => typeof(Hub).IsAssignableFrom(t)).ToList())
            {
                try
                {
                    var hub = (Hub)GlobalHost.DependencyResolver.GetService(hubType);
                    hub.Context = new HubCallerContext(connectionId);
                    hub.Groups = new GroupManager(listener, hubType.Name);
                    hub.Clients = new HubClients(listener, hubType.Name);
                    hub.OnDisconnected(stopCalled).Wait();
                }
                catch (Exception)
                {
                }
            }
        }

        internal static JObject ClientMessage(string hub, string method, object[] args)
        {
            var serializer = JsonSerializer.CreateDefault();
            return new JObject
            {
                ["H"] = hub,
                ["M"] = method,
                ["A"] = new JArray((args ?? new object[0]).Select(a => a == null ? JValue.CreateNull() : JToken.FromObject(a, serializer)))
            };
        }
    }

    /// <summary>Groups are kept per hub: the group name is prefixed with the hub name.</summary>
    internal class GroupManager : IGroupManager
    {
        private readonly SignalRListener listener;
        private readonly string hub;

        public GroupManager(SignalRListener listener, string hub)
        {
            this.listener = listener;
            this.hub = hub;
        }

        public Task Add(string connectionId, string groupName)
        {
            listener.ChangeGroup(connectionId, hub + "." + groupName, true);
            return Task.FromResult(true);
        }

        public Task Remove(string connectionId, string groupName)
        {
            listener.ChangeGroup(connectionId, hub + "." + groupName, false);
            return Task.FromResult(true);
        }
    }

    internal class HubClients : IHubCallerConnectionContext<object>
    {
        private readonly SignalRListener listener;
        private readonly string hub;

        public HubClients(SignalRListener listener, string hub)
        {
            this.listener = listener;
            this.hub = hub;
        }

        public object Group(string groupName, params string[] excludeConnectionIds)
        {
            return new GroupProxy(listener, hub, hub + "." + groupName, excludeConnectionIds);
        }
    }

    internal class GroupProxy : IClientProxy
    {
        private readonly SignalRListener listener;
        private readonly string hub, group;
        private readonly string[] exclude;

        public GroupProxy(SignalRListener listener, string hub, string group, string[] exclude)
        {
            this.listener = listener;
            this.hub = hub;
            this.group = group;
            this.exclude = exclude;
        }

        public Task Invoke(string method, params object[] args)
        {
            listener.SendToGroup(group, exclude, HubDispatcher.ClientMessage(hub, method, args));
            return Task.FromResult(true);
        }
    }
}
