/*
 * Tracks whether "TPIsAlive" answers keep arriving over a connector for a window id, and invokes
 * CloseApplications when they stop. GetKeepAliveManager hands out one instance per window id, or
 * one shared instance when no id is given. Each instance builds its timer from configuration, then
 * opens a publisher and a subscriber and subscribes once the subscriber connects. An answer sets
 * the alive flag, zeroes the query count and restarts the timer. Every expiry clears the flag, and
 * when it was already clear it sends "IsTPAlive" queries up to the limit, then stops the timer and
 * closes.
 */
namespace Privatia.BELLALIN.KeepAliveManager
{
    using System;
    using System.Collections.Generic;
    using System.Configuration;
    using System.Timers;
    using global::BELLALIN.Frameworks.Logging;
    using global::BELLALIN.Interfaces.Logging;
    using ConnectorAPI.App;
    using ConnectorAPI.App.Publishers;
    using ConnectorAPI.App.Subscribers;

    public class KeepAliveManager
    {
        /// <summary>
        /// Static, so a single flag is shared by every instance. It starts true, so the first
        /// expiry only clears it.
        /// </summary>
        private static volatile bool _IsAlive = true;
        /// <summary>
        /// Returned for a null or empty window id; it is created with string.Empty as its id.
        /// </summary>
        private static KeepAliveManager _Instance = null;

        // Key is the window id, value is the KeepAliveManager instance.
        private static Dictionary<string, KeepAliveManager> _Instances = new Dictionary<string, KeepAliveManager>();
        private System.Timers.Timer _KeepAliveTimer = null;
        /// <summary>
        /// Number of unanswered queries allowed before closing; it is compared against
        /// keepAliveQueryCount.
        /// </summary>
        private readonly int maxKeepAliveQueryCounts = 2;
        private object _IsAliveLock = new object();

        private string _WindowId = string.Empty;
        private int keepAliveTimeout;
        /// <summary>
        /// Queries sent since the last answer; OnTPIsAlive resets it to 0.
        /// </summary>
        private int keepAliveQueryCount;

        /// <summary>
        /// Invoked when the query limit is reached; if it is null, the timer still stops but
        /// nothing closes.
        /// </summary>
        public Action CloseApplications;

        private TouchPointCommandPublisher publisher;
        private TouchPointEventSubscriber subscriber;
        private AgentState _AgentState;

        public Logger KeepAliveLogger { get; set; }

        /// <summary>
        /// The timer is built first because the connector callbacks use _KeepAliveTimer.
        /// </summary>
        private KeepAliveManager(string windowId)
        {
            _WindowId = windowId;
            InitKeepAliveTimer();
            InitConnector();
        }

        private void InitKeepAliveTimer()
        {
            Logger.Instance.WriteLine(DebugLevelType.Verbose, "KeepAliveManager.Init");

            string strKeepAliveTimeout = ConfigurationManager.AppSettings["AppKeepAliveInterval"];
            // A missing or empty setting falls back to the KeepAliveInterval default of 15000 ms.
            if (string.IsNullOrEmpty(strKeepAliveTimeout))
            {
                keepAliveTimeout = Properties.Settings.Default.KeepAliveInterval;
            }
            else
            {
                // A failed TryParse leaves keepAliveTimeout at 0, so the fallback must be assigned
                // again.
                if (!int.TryParse(strKeepAliveTimeout, out keepAliveTimeout))
                {
                    keepAliveTimeout = Properties.Settings.Default.KeepAliveInterval;
                }
            }

            Logger.Instance.WriteLine(DebugLevelType.Verbose,
                $"KeepAliveManager.Init keepAliveTimeout is {keepAliveTimeout}");

            // The timer is created stopped and repeats once started; only OnTPIsAlive starts it,
            // on the first answer.
            _KeepAliveTimer = new System.Timers.Timer(keepAliveTimeout);
            _KeepAliveTimer.Elapsed += KeepAliveTimeoutExpired;
        }

        /// <summary>
        /// A non-empty id gets an instance created on its first request and reused after that, so
        /// "A" twice returns the same object.
        /// </summary>
        public static KeepAliveManager GetKeepAliveManager(string windowId = null)
        {
            if (!string.IsNullOrEmpty(windowId))
            {
                if (!_Instances.ContainsKey(windowId))
                {
                    _Instances.Add(windowId, new KeepAliveManager(windowId));
                }

                return _Instances[windowId];
            }

            if (_Instance == null)
            {
                _Instance = new KeepAliveManager(string.Empty);
            }

            return _Instance;
        }

        private void AskIfTPIsAlive()
        {
            // The window id is passed in the same position the subscriptions use, so only this
            // instance's handlers take the answer.
            publisher.Publish("IsTPAlive", _WindowId);
        }

        /// <summary>
        /// The first expiry after an answer only clears the flag. Each later expiry sends a query
        /// until two are sent, then stops the timer and closes. With the 15000 ms default, that
        /// closes about 60 s after the last answer. The next answer starts the timer again.
        /// </summary>
        private void KeepAliveTimeoutExpired(object sender, ElapsedEventArgs e)
        {
            if (!_IsAlive)
            {
                Logger.Instance.WriteLine(DebugLevelType.Verbose,
                    $"KeepAliveManager.KeepAliveTimeoutExpired keepAliveQueryCount:{keepAliveQueryCount} < maxKeepAliveQueryCounts:{maxKeepAliveQueryCounts}");

                if (keepAliveQueryCount < maxKeepAliveQueryCounts)
                {
                    Logger.Instance.WriteLine(DebugLevelType.Verbose,
                        "KeepAliveManager.KeepAliveTimeoutExpired sending IsTPAlive request");

                    keepAliveQueryCount++;

                    // Restart the keepAlive system timer.
                    _KeepAliveTimer.Start();
                    AskIfTPIsAlive();
                }
                else
                {
                    Logger.Instance.WriteLine(DebugLevelType.Verbose,
                        "KeepAliveManager.KeepAliveTimeoutExpired closing applications");
                    _KeepAliveTimer.Stop();
                    CloseApplications?.Invoke();
                }
            }

            // Clearing happens after the check, so only an answer that arrives before the next
            // expiry counts as alive.
            lock (_IsAliveLock)
            {
                _IsAlive = false;
            }
        }

        private void InitConnector()
        {
            publisher = new TouchPointCommandPublisher();
            subscriber = new TouchPointEventSubscriber();
            subscriber.Connected += Subscriber_Connected;
            publisher.Connected += Publisher_Connected;

            string url = ConfigurationManager.AppSettings["TouchPointConnectorUrl"];
            // A value containing '%' is treated as unusable and replaced by the ConnectorUrl
            // setting.
            if (null == url || url.Contains("%"))
            {
                url = Properties.Settings.Default.ConnectorUrl;
            }
            publisher.Open(url);
            subscriber.Open(url);
        }

        private void Subscriber_Connected(object sender, EventArgs e)
        {
            // Subscriptions are made only once connected, and each is scoped to this window id.
            subscriber.Subscribe<UserIdData>("TPIsAlive", _WindowId, OnTPIsAlive);
            subscriber.Subscribe<string>("AgentStateChange", _WindowId, OnAgentStateChange);
            subscriber.Subscribe<IntData>("SetKeepAliveTimeout", _WindowId, OnSetKeepAliveTimeout);
        }

        private void OnTPIsAlive(UserIdData data)
        {
            lock (_IsAliveLock)
            {
                bool isOn;
                // Logging happens only when the setting parses as true; a missing or invalid value
                // skips it.
                if (bool.TryParse(ConfigurationManager.AppSettings["LogKeepAliveMessageEnabled"], out isOn) &&
                    isOn)
                {
                    Logger.Instance.WriteLine(DebugLevelType.Verbose, "KeepAliveManager.OnTPIsAlive Message received");
                }

                _IsAlive = true;
                keepAliveQueryCount = 0;
                // Stop followed by Start restarts the countdown from a full interval. It also
                // restarts a timer that was stopped after closing or NotReady.
                _KeepAliveTimer.Stop();
                _KeepAliveTimer.Start();
            }
        }

        public void OnAgentStateChange(string data)
        {
            // The parse ignores case, and unknown strings do nothing. NotReady stops the timer
            // until the next answer arrives.
            if (Enum.TryParse(data, true, out _AgentState))
            {
                switch (_AgentState)
                {
                    case AgentState.NotReady:
                        _KeepAliveTimer.Stop();
                        break;
                }
            }
        }

        public void OnSetKeepAliveTimeout(IntData data)
        {
            Logger.Instance.WriteLine(DebugLevelType.Verbose, "KeepAliveManager.OnSetKeepAliveTimeout");
            // Zero or negative values are ignored, and the current interval is kept.
            if (data.Value > 0)
            {
                keepAliveTimeout = data.Value;
                Logger.Instance.WriteLine(DebugLevelType.Verbose,
                    $"KeepAliveManager.OnSetKeepAliveTimeout keepAliveTimeout is {keepAliveTimeout}");

                // A stopped timer is enabled only long enough to take the new interval, then
                // disabled again, so it stays stopped.
                if (!_KeepAliveTimer.Enabled)
                {
                    _KeepAliveTimer.Enabled = true;
                    _KeepAliveTimer.Interval = keepAliveTimeout;
                    _KeepAliveTimer.Enabled = false;
                }
                else
                {
                    // On a running timer, setting Interval restarts the countdown with the new
                    // value.
                    _KeepAliveTimer.Interval = keepAliveTimeout;
                }
            }
        }

        private void Publisher_Connected(object sender, EventArgs e)
        {
        }
    }
}
