// Stand-in replacement for the SignalR 2 server and the OWIN self-host (Microsoft.AspNet.SignalR.Core,
// Microsoft.Owin.Host.HttpListener; not served here). No namespace of theirs: this is the HttpListener that
// serves the SignalR 2 wire protocol (negotiate, connect, start, poll, send, reconnect, abort, ping) with the
// long polling transport, for the real Microsoft.AspNet.SignalR.Client.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace SignalRServer
{
    internal class SignalRListener : IDisposable
    {
        internal const string PathKey = "signalr.Path";
        internal const string ConfigurationKey = "signalr.HubConfiguration";
        internal const string CorsKey = "cors.Options";

        // Seconds, as sent in the negotiate answer.
        private const double KeepAliveTimeout = 20, DisconnectTimeout = 30, ConnectionTimeout = 110, TransportConnectTimeout = 5;

        private readonly HttpListener listener = new HttpListener();
        private readonly ConcurrentDictionary<string, ClientConnection> connections = new ConcurrentDictionary<string, ClientConnection>();
        private readonly string path;
        private readonly HubConfiguration configuration;
        private readonly bool cors;
        private readonly HubDispatcher dispatcher;
        private readonly CancellationTokenSource stopping = new CancellationTokenSource();
        private Timer sweeper;
        // Message ids keep growing across restarts, so a client's messageId from an earlier run acknowledges nothing new.
        private long cursor = DateTime.UtcNow.Ticks;

        public SignalRListener(IDictionary<string, object> properties)
        {
            object value;
            path = properties.TryGetValue(PathKey, out value) ? (string)value : null;
            configuration = (properties.TryGetValue(ConfigurationKey, out value) ? value as HubConfiguration : null) ?? new HubConfiguration();
            cors = properties.ContainsKey(CorsKey);
            dispatcher = new HubDispatcher(this, configuration.EnableDetailedErrors);
        }

        public void Start(string url)
        {
            listener.Prefixes.Add(url.TrimEnd('/') + "/");
            listener.Start();
            sweeper = new Timer(_ => DropStaleConnections(), null, 5000, 5000);
            Task.Run(AcceptLoop);
        }

        public void Dispose()
        {
            stopping.Cancel();
            sweeper?.Dispose();
            try { listener.Close(); } catch (ObjectDisposedException) { }
        }

        private async Task AcceptLoop()
        {
            while (!stopping.IsCancellationRequested)
            {
                HttpListenerContext context;
                try
                {
                    context = await listener.GetContextAsync().ConfigureAwait(false);
                }
                catch (Exception)
                {
                    if (stopping.IsCancellationRequested || !listener.IsListening)
                        return;
                    continue;
                }
                var ignored = Task.Run(() => Handle(context));
            }
        }

        private async Task Handle(HttpListenerContext context)
        {
            try
            {
                if (cors && context.Request.Headers["Origin"] != null)
                {
                    context.Response.AddHeader("Access-Control-Allow-Origin", context.Request.Headers["Origin"]);
                    context.Response.AddHeader("Access-Control-Allow-Credentials", "true");
                    if (context.Request.HttpMethod == "OPTIONS")
                    {
                        context.Response.AddHeader("Access-Control-Allow-Methods", context.Request.Headers["Access-Control-Request-Method"] ?? "GET, POST");
                        if (context.Request.Headers["Access-Control-Request-Headers"] != null)
                            context.Response.AddHeader("Access-Control-Allow-Headers", context.Request.Headers["Access-Control-Request-Headers"]);
                        await Respond(context, 204, null).ConfigureAwait(false);
                        return;
                    }
                }
                string requestPath = context.Request.Url.AbsolutePath.TrimEnd('/');
                if (path == null || !requestPath.StartsWith(path, StringComparison.OrdinalIgnoreCase))
                {
                    await Respond(context, 404, null).ConfigureAwait(false);
                    return;
                }
                NameValueCollection form = await ReadForm(context.Request).ConfigureAwait(false);
                string action = requestPath.Substring(path.Length).Trim('/').ToLowerInvariant();
                if (action == "negotiate")
                {
                    await Respond(context, 200, Negotiate(context.Request)).ConfigureAwait(false);
                    return;
                }
                if (action == "ping")
                {
                    await Respond(context, 200, new JObject { ["Response"] = "pong" }).ConfigureAwait(false);
                    return;
                }
                string transport = context.Request.QueryString["transport"];
                string token = context.Request.QueryString["connectionToken"];
                if (transport != "longPolling")
                {
                    await Respond(context, 400, "Protocol error: unknown or unsupported transport.").ConfigureAwait(false);
                    return;
                }
                if (string.IsNullOrEmpty(token))
                {
                    await Respond(context, 400, "Protocol error: missing connection token.").ConfigureAwait(false);
                    return;
                }
                ClientConnection connection = connections.GetOrAdd(token, id => new ClientConnection(id, Interlocked.Read(ref cursor)));
                connection.LastSeen = DateTime.UtcNow;
                switch (action)
                {
                    case "connect":
                        await Respond(context, 200, new JObject { ["C"] = connection.Cursor.ToString(), ["S"] = 1, ["M"] = new JArray() }).ConfigureAwait(false);
                        break;
                    case "start":
                        await Respond(context, 200, new JObject { ["Response"] = "started" }).ConfigureAwait(false);
                        break;
                    case "reconnect":
                        // Answered at once: the client is back as soon as this returns.
                        connection.RestoreGroups(Param(context.Request, form, "groupsToken"));
                        await Respond(context, 200, connection.TakeResponse()).ConfigureAwait(false);
                        break;
                    case "poll":
                        await Poll(context, connection, Param(context.Request, form, "messageId")).ConfigureAwait(false);
                        break;
                    case "send":
                        JObject reply = await dispatcher.Invoke(connection.Id, JObject.Parse(form["data"] ?? "{}")).ConfigureAwait(false);
                        await Respond(context, 200, reply).ConfigureAwait(false);
                        break;
                    case "abort":
                        ClientConnection removed;
                        if (connections.TryRemove(token, out removed))
                            dispatcher.Disconnected(token, true);
                        connection.Wake();
                        await Respond(context, 200, null).ConfigureAwait(false);
                        break;
                    default:
                        await Respond(context, 404, null).ConfigureAwait(false);
                        break;
                }
            }
            catch (Exception e)
            {
                try { await Respond(context, 500, e.Message).ConfigureAwait(false); } catch (Exception) { }
            }
        }

        private JObject Negotiate(HttpListenerRequest request)
        {
            string id = Guid.NewGuid().ToString();
            return new JObject
            {
                ["Url"] = path,
                ["ConnectionToken"] = id,
                ["ConnectionId"] = id,
                ["KeepAliveTimeout"] = KeepAliveTimeout,
                ["DisconnectTimeout"] = DisconnectTimeout,
                ["ConnectionTimeout"] = ConnectionTimeout,
                ["TryWebSockets"] = false,
                ["ProtocolVersion"] = request.QueryString["clientProtocol"] ?? "1.5",
                ["TransportConnectTimeout"] = TransportConnectTimeout,
                ["LongPollDelay"] = 0.0
            };
        }

        /// <summary>
        /// Answers with the messages after messageId, waiting up to ConnectionTimeout for one to arrive.
        /// </summary>
        private async Task Poll(HttpListenerContext context, ClientConnection connection, string messageId)
        {
            long acknowledged;
            if (long.TryParse(messageId, out acknowledged))
                connection.Acknowledge(acknowledged);
            connection.PollStarted();
            try
            {
                Task woken = connection.WhenWoken();
                if (!connection.HasNews)
                    using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(stopping.Token))
                    {
                        await Task.WhenAny(woken, Task.Delay(TimeSpan.FromSeconds(ConnectionTimeout), timeout.Token)).ConfigureAwait(false);
                        timeout.Cancel();
                    }
            }
            finally
            {
                connection.PollEnded();
            }
            await Respond(context, 200, connection.TakeResponse()).ConfigureAwait(false);
        }

        /// <summary>Queues the client message for every connection in the group, less the excluded ones.</summary>
        internal void SendToGroup(string group, string[] exclude, JObject message)
        {
            foreach (ClientConnection connection in connections.Values)
                if (connection.InGroup(group) && (exclude == null || !exclude.Contains(connection.Id)))
                    connection.Enqueue(Interlocked.Increment(ref cursor), message, GlobalHost.Configuration.DefaultMessageBufferSize);
        }

        internal void ChangeGroup(string connectionId, string group, bool add)
        {
            connections.GetOrAdd(connectionId, id => new ClientConnection(id, Interlocked.Read(ref cursor))).ChangeGroup(group, add);
        }

        /// <summary>Connections not heard from for DisconnectTimeout are dropped with their groups, and the hubs told.</summary>
        private void DropStaleConnections()
        {
            DateTime limit = DateTime.UtcNow.AddSeconds(-DisconnectTimeout);
            foreach (ClientConnection connection in connections.Values)
            {
                ClientConnection removed;
                if (!connection.Polling && connection.LastSeen < limit && connections.TryRemove(connection.Id, out removed))
                    dispatcher.Disconnected(connection.Id, false);
            }
        }

        private static string Param(HttpListenerRequest request, NameValueCollection form, string name)
        {
            return form[name] ?? request.QueryString[name];
        }

        private static async Task<NameValueCollection> ReadForm(HttpListenerRequest request)
        {
            var form = new NameValueCollection();
            if (!request.HasEntityBody)
                return form;
            string body;
            using (var reader = new StreamReader(request.InputStream, Encoding.UTF8))
                body = await reader.ReadToEndAsync().ConfigureAwait(false);
            foreach (string pair in body.Split(new[] { '&' }, StringSplitOptions.RemoveEmptyEntries))
            {
                int equals = pair.IndexOf('=');
                string key = WebUtility.UrlDecode(equals < 0 ? pair : pair.Substring(0, equals));
                form[key] = equals < 0 ? "" : WebUtility.UrlDecode(pair.Substring(equals + 1));
            }
            return form;
        }

        private async Task Respond(HttpListenerContext context, int status, object body)
        {
            HttpListenerResponse response = context.Response;
            response.StatusCode = status;
            response.Headers["Cache-Control"] = "no-cache";
            string text = body as string;
            if (body is JToken)
            {
                text = ((JToken)body).ToString(Formatting.None);
                string callback = context.Request.QueryString["callback"];
                if (configuration.EnableJSONP && context.Request.HttpMethod == "GET" && !string.IsNullOrEmpty(callback))
                {
                    text = callback + "(" + text + ");";
                    response.ContentType = "application/javascript; charset=UTF-8";
                }
                else
                    response.ContentType = "application/json; charset=UTF-8";
            }
            byte[] bytes = Encoding.UTF8.GetBytes(text ?? "");
            response.ContentLength64 = bytes.Length;
            if (bytes.Length > 0)
                await response.OutputStream.WriteAsync(bytes, 0, bytes.Length).ConfigureAwait(false);
            response.Close();
        }
    }

    /// <summary>One client connection: its pending messages, cursor and groups.</summary>
    internal class ClientConnection
    {
        private readonly object sync = new object();
        private readonly List<KeyValuePair<long, JObject>> pending = new List<KeyValuePair<long, JObject>>();
        private readonly HashSet<string> groups = new HashSet<string>();
        private TaskCompletionSource<bool> woken = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
        private bool groupsChanged;

        public ClientConnection(string id, long cursor)
        {
            Id = id;
            Cursor = cursor;
        }

        public string Id { get; private set; }
        private int polls;

        public DateTime LastSeen { get; set; } = DateTime.UtcNow;
        public bool Polling { get { return Volatile.Read(ref polls) > 0; } }
        public long Cursor { get; private set; }

        public void PollStarted()
        {
            Interlocked.Increment(ref polls);
        }

        public void PollEnded()
        {
            LastSeen = DateTime.UtcNow;
            Interlocked.Decrement(ref polls);
        }

        public bool HasNews { get { lock (sync) return pending.Count > 0 || groupsChanged; } }

        public Task WhenWoken()
        {
            lock (sync) return woken.Task;
        }

        public void Wake()
        {
            TaskCompletionSource<bool> fired;
            lock (sync)
            {
                fired = woken;
                woken = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            }
            fired.TrySetResult(true);
        }

        public void Enqueue(long id, JObject message, int bufferSize)
        {
            lock (sync)
            {
                pending.Add(new KeyValuePair<long, JObject>(id, message));
                if (bufferSize > 0 && pending.Count > bufferSize)
                    pending.RemoveRange(0, pending.Count - bufferSize);
                Cursor = id;
            }
            Wake();
        }

        /// <summary>The client has the messages up to messageId.</summary>
        public void Acknowledge(long messageId)
        {
            lock (sync) pending.RemoveAll(m => m.Key <= messageId);
        }

        public JObject TakeResponse()
        {
            lock (sync)
            {
                var response = new JObject { ["C"] = Cursor.ToString(), ["M"] = new JArray(pending.Select(m => m.Value)) };
                if (groupsChanged)
                    response["G"] = Id + ":" + JsonConvert.SerializeObject(groups);
                groupsChanged = false;
                return response;
            }
        }

        public bool InGroup(string group)
        {
            lock (sync) return groups.Contains(group);
        }

        public void ChangeGroup(string group, bool add)
        {
            lock (sync)
                groupsChanged |= add ? groups.Add(group) : groups.Remove(group);
            Wake();
        }

        /// <summary>A client that reconnects (to this or a restarted server) brings its groups back in the token.</summary>
        public void RestoreGroups(string groupsToken)
        {
            if (string.IsNullOrEmpty(groupsToken) || !groupsToken.StartsWith(Id + ":"))
                return;
            foreach (string group in JsonConvert.DeserializeObject<string[]>(groupsToken.Substring(Id.Length + 1)))
                lock (sync) groups.Add(group);
        }
    }
}
