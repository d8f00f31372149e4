using Microsoft.AspNet.SignalR.Client;
using Privatia.BELLALIN.Connector.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Privatia.BELLALIN.ConnectorAPI.SignalR
{
    /// <summary>
    /// Connector client on the SignalR 2 .NET client. The last path segment of the connection URL
    /// names the hub; the rest is the server, reached on its default /signalr path. Nothing here
    /// throws to the caller: failures are reported through OnError and, for connections, retried.
    /// </summary>
    public class SignalRClient : IConnectorClient
    {
        private readonly object sync = new object();
        private HubConnection connection;
        private IHubProxy proxy;
        private string connectedUrl;
        private Dictionary<string, string> connectedQuery;
        private volatile bool stoppedByUser;
        private volatile bool connected;
        private int retrying;

        /// <summary>
        /// Handler registrations by event name, kept so they can be bound to a new proxy and
        /// registered with the server again after a re-connection.
        /// </summary>
        private readonly Dictionary<string, Func<IHubProxy, IDisposable>> subscriptions = new Dictionary<string, Func<IHubProxy, IDisposable>>();
        private readonly Dictionary<string, IDisposable> bindings = new Dictionary<string, IDisposable>();

        public bool IsConnected
        {
            get { return connection != null && connection.State == ConnectionState.Connected; }
        }

        public int ConnectionRetryInterval { get; set; }
        public int MaxConnectionRetries { get; set; }

        public event EventHandler<IConnectorEventArgs> OnConnected;
        public event EventHandler<IConnectorEventArgs> OnDisconnected;
        public event EventHandler<IConnectorEventArgs> OnConnecting;
        public event EventHandler<IConnectorEventArgs> OnReconnecting;
        public event EventHandler<IConnectorEventArgs> OnSubscribed;
        public event EventHandler<IConnectorEventArgs> OnUnsubscribed;
        public event EventHandler<IConnectorEventArgs> OnError;

        public bool LogEnabled { get; set; }
        public Action<string> LogMessage { get; set; }

        public void Connect(string connectionUrl, Dictionary<string, string> queryString = null)
        {
            stoppedByUser = false;
            try
            {
                CreateConnection(connectionUrl, queryString);
            }
            catch (Exception ex)
            {
                RaiseError("Invalid connector URL " + connectionUrl + ": " + ex.Message);
                return;
            }
            if (!TryStart())
            {
                StartRetries();
            }
        }

        public void Reconnect()
        {
            Disconnect();
            Connect(connectedUrl, connectedQuery);
        }

        public void RetryConnection(int waitPeriodSeconds)
        {
            Task.Run(() =>
            {
                Thread.Sleep(waitPeriodSeconds * 1000);
                Connect(connectedUrl, connectedQuery);
            });
        }

        public void Disconnect()
        {
            stoppedByUser = true;
            if (connection != null)
            {
                Log("Disconnecting from " + connectedUrl);
                connection.Stop();
            }
        }

        public void Subscribe(string eventName, Action<object> handler)
        {
            SubscribeAsync<object>(eventName, handler).Wait();
        }

        public void Subscribe<T>(string eventName, Action<T> handler)
        {
            SubscribeAsync<T>(eventName, handler).Wait();
        }

        public Task SubscribeAsync(string eventName, Action<object> handler)
        {
            return SubscribeAsync<object>(eventName, handler);
        }

        /// <summary>
        /// A second subscription to the same name replaces the handler. The server is asked to
        /// send the event now if connected, else on the next connection.
        /// </summary>
        public Task SubscribeAsync<T>(string eventName, Action<T> handler)
        {
            lock (sync)
            {
                Unbind(eventName);
                subscriptions[eventName] = p => p.On<T>(eventName, handler);
                if (proxy != null)
                {
                    bindings[eventName] = subscriptions[eventName](proxy);
                }
            }
            return IsConnected ? Register(eventName) : Task.FromResult(0);
        }

        /// <summary>
        /// Does not wait for the server, so it can be called from within an event handler.
        /// </summary>
        public void Unsubscribe(string eventName)
        {
            UnsubscribeAsync(eventName);
        }

        public Task UnsubscribeAsync(string eventName)
        {
            lock (sync)
            {
                Unbind(eventName);
                subscriptions.Remove(eventName);
            }
            Task unregister = IsConnected ? Invoke("UnregisterForEvent", eventName) : Task.FromResult(0);
            return unregister.ContinueWith(t => Raise(OnUnsubscribed, eventName));
        }

        public void Publish(string eventName)
        {
            Invoke(eventName).Wait();
        }

        public void Publish<T>(string eventName, T data)
        {
            PublishAsync(eventName, data).Wait();
        }

        public void Publish<T>(T data) where T : ConnectorEventData
        {
            Publish(data.EventName, data);
        }

        public Task PublishAsync<T>(string eventName, T data)
        {
            return Invoke(eventName, data);
        }

        public bool IsSubscribedTo(string eventName)
        {
            lock (sync)
            {
                return subscriptions.ContainsKey(eventName);
            }
        }

        private void CreateConnection(string connectionUrl, Dictionary<string, string> queryString)
        {
            if (connection != null && connectionUrl == connectedUrl)
            {
                return;
            }
            var uri = new Uri(connectionUrl);
            var segments = uri.AbsolutePath.Split(new[] { '/' }, StringSplitOptions.RemoveEmptyEntries);
            string hubName = segments.Last();
            string serverUrl = uri.GetLeftPart(UriPartial.Authority) + "/" + string.Concat(segments.Take(segments.Length - 1).Select(s => s + "/"));

            var newConnection = queryString == null ? new HubConnection(serverUrl, true) : new HubConnection(serverUrl, queryString, true);
            IHubProxy newProxy = newConnection.CreateHubProxy(hubName);
            newConnection.Closed += Connection_Closed;
            newConnection.Reconnecting += () => Raise(OnReconnecting, "Reconnecting");
            newConnection.Reconnected += () => Task.Run(() => Established());
            newConnection.Error += ex => RaiseError(ex.Message);

            HubConnection oldConnection;
            lock (sync)
            {
                oldConnection = connection;
                connection = newConnection;
                proxy = newProxy;
                connectedUrl = connectionUrl;
                connectedQuery = queryString;
                foreach (var name in subscriptions.Keys.ToList())
                {
                    Unbind(name);
                    bindings[name] = subscriptions[name](proxy);
                }
            }
            if (oldConnection != null)
            {
                oldConnection.Closed -= Connection_Closed;
                oldConnection.Stop();
            }
        }

        private bool TryStart()
        {
            try
            {
                Raise(OnConnecting, "Connecting");
                Log("Connecting to " + connectedUrl);
                connection.Start().Wait();
            }
            catch (Exception ex)
            {
                RaiseError("Could not connect to " + connectedUrl + ": " + ex.GetBaseException().Message);
                return false;
            }
            Established();
            return true;
        }

        /// <summary>
        /// Called once the connection is up: registers every subscription with the server (a new
        /// connection has no groups yet) and tells the caller.
        /// </summary>
        private void Established()
        {
            connected = true;
            List<string> names;
            lock (sync)
            {
                names = subscriptions.Keys.ToList();
            }
            try
            {
                Task.WaitAll(names.Select(Register).ToArray());
                Raise(OnConnected, "Connected");
            }
            catch (Exception ex)
            {
                RaiseError("Error after connecting to " + connectedUrl + ": " + ex.GetBaseException().Message);
            }
        }

        private void Connection_Closed()
        {
            if (!connected)
            {
                return;
            }
            connected = false;
            Raise(OnDisconnected, "Disconnected");
            if (!stoppedByUser)
            {
                StartRetries();
            }
        }

        /// <summary>
        /// Retries every ConnectionRetryInterval milliseconds, MaxConnectionRetries times or,
        /// when that is -1, until connected or stopped.
        /// </summary>
        private void StartRetries()
        {
            if (Interlocked.CompareExchange(ref retrying, 1, 0) != 0)
            {
                return;
            }
            Task.Run(() =>
            {
                try
                {
                    for (int attempt = 1; MaxConnectionRetries < 0 || attempt <= MaxConnectionRetries; attempt++)
                    {
                        Raise(OnReconnecting, "Reconnecting");
                        Thread.Sleep(Math.Max(0, ConnectionRetryInterval));
                        if (stoppedByUser || TryStart())
                        {
                            return;
                        }
                    }
                    RaiseError("Gave up connecting to " + connectedUrl + " after " + MaxConnectionRetries + " retries");
                    Raise(OnDisconnected, "Disconnected");
                }
                finally
                {
                    retrying = 0;
                }
            });
        }

        private Task Register(string eventName)
        {
            return Invoke("RegisterForEvent", eventName).ContinueWith(t =>
            {
                if (t.Result)
                {
                    Raise(OnSubscribed, eventName);
                }
            });
        }

        /// <summary>
        /// Invokes a hub method; the task never faults and tells whether the call succeeded.
        /// </summary>
        private Task<bool> Invoke(string method, params object[] args)
        {
            Task call;
            try
            {
                call = proxy.Invoke(method, args);
            }
            catch (Exception ex)
            {
                RaiseError("Could not send " + method + ": " + ex.Message);
                return Task.FromResult(false);
            }
            return call.ContinueWith(t =>
            {
                if (t.IsFaulted)
                {
                    RaiseError("Error from " + method + ": " + t.Exception.GetBaseException().Message);
                }
                return t.Status == TaskStatus.RanToCompletion;
            });
        }

        private void Unbind(string eventName)
        {
            IDisposable binding;
            if (bindings.TryGetValue(eventName, out binding))
            {
                binding.Dispose();
                bindings.Remove(eventName);
            }
        }

        private void RaiseError(string message)
        {
            Log(message);
            Raise(OnError, message);
        }

        private void Raise(EventHandler<IConnectorEventArgs> handler, string eventName)
        {
            handler?.Invoke(this, ConnectionEventArgs.CreateEventArgs(eventName));
        }

        private void Log(string message)
        {
            if (LogEnabled && LogMessage != null)
            {
                LogMessage(message);
            }
        }
    }
}
