/*
 * Runs a hidden Windows Forms window whose tray icon, context menu and global hot keys mirror and
 * drive an agent's desktop client through a message connector. The window id taken from the /guid
 * argument is the context of every command the publisher sends and of every event the subscriber
 * listens for. Once both channels report connected, the tray sends ClientTrayIsAlive; each login
 * then requests translations and release codes, and ClientTrayIsReady is sent once both replies
 * are handled. Event handlers update shared state (the set of active call ids, the agent state,
 * the last call notification and call state), which decides the tray icon, menu enablement and
 * menu text. Menu clicks, a left click on the icon and hot keys publish commands back; popups and
 * exit are marshalled onto the UI thread with Invoke.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BELLALIN.Frameworks.Logging;
using Newtonsoft.Json.Linq;
using Privatia.BELLALIN.ConnectorAPI.App;
using Privatia.BELLALIN.ConnectorAPI.App.Publishers;
using Privatia.BELLALIN.ConnectorAPI.App.Subscribers;
using Privatia.BELLALIN.KeepAliveManager;
using Privatia.BELLALIN.ClientServices.AppControl;
using Interfaces = BELLALIN.Interfaces;

namespace Privatia.BELLALIN.ClientTrayApp
{
    /// <summary>
    /// Hidden main form: it owns the tray icon, provides the window handle that hot keys are
    /// registered against, and keeps all connector state.
    /// </summary>
    public class TrayMenu : Form
    {
        private NotifyIcon notifyIcon;
        /// <summary>
        /// Icons indexed by TrayImages value; built from trayIcons in PrepareTrayIcons and stays
        /// null until OnLoad runs.
        /// </summary>
        private Icon[] trayIconObjects;
        /// <summary>
        /// Loaded from the embedded resource stream; PrepareImageList may replace entries with
        /// files from the images folder.
        /// </summary>
        private ImageList trayIcons;

        /// <summary>
        /// Subfolder next to the executing assembly that is searched for replacement tray images.
        /// </summary>
        private const string imagesFolderName = "Images";
        /// <summary>
        /// Tray tooltip used before login and restored when the agent logs out; a login replaces it
        /// with the agent id.
        /// </summary>
        private const string TouchPointName = "TouchPoint";
        private readonly ContextMenu trayMenu;
        private MenuItem menuItemGoAvailable;
        private MenuItem menuItemGoReleased;
        private MenuItem menuItemPickUp;
        private MenuItem menuItemHangUp;
        private MenuItem menuItemOpen;
        private MenuItem menuItemLogout;
        private MenuItem menuItemExit;
        /// <summary>
        /// The Go Released submenu collection; PopulateReleaseCodes clears and refills it, and an
        /// empty collection makes ToggleState click the parent item directly.
        /// </summary>
        private readonly Menu.MenuItemCollection releaseCodesMenuItems;
        private readonly System.ComponentModel.ComponentResourceManager resources;
        private IContainer components;
        /// <summary>
        /// Bound to this form's handle, so WM_HOTKEY messages for the registered keys arrive in
        /// WndProc.
        /// </summary>
        private readonly HotKey hotKeys;
        private string _ImagesPath = string.Empty;
        private const int SC_MINIMIZE = 0xF020;
        private const int WM_QUERYENDSESSION = 0x0011;
        /// <summary>
        /// Message Windows posts to the registering window when one of its hot keys is pressed;
        /// WndProc checks for it.
        /// </summary>
        private const int WM_HOTKEY = 0x0312;
        private const int WM_POWERBROADCAST = 0x0218;
        private const int WM_KEYDOWN = 0x0100;
        private const int PBT_APMQUERYSUSPEND = 0x0000;
        private const int PBT_APMQUERYSTANDBY = 0x0001;
        private const int PBT_APMQUERYSUSPENDFAILED = 0x0002;
        private const int PBT_APMQUERYSTANDBYFAILED = 0x0003;
        private const int PBT_APMSUSPEND = 0x0004;
        private const int PBT_APMSTANDBY = 0x0005;
        private const int PBT_APMRESUMECRITICAL = 0x0006;
        private const int PBT_APMRESUMESUSPEND = 0x0007;
        private const int PBT_APMRESUMESTANDBY = 0x0008;
        private const int PBT_APMBATTERYLOW = 0x0009;
        private const int PBT_APMPOWERSTATUSCHANGE = 0x000A;
        private const int PBT_APMOEMEVENT = 0x000B;
        private const int PBT_APMRESUMEAUTOMATIC = 0x0012;
        private const int BROADCAST_QUERY_DENY = 0x424D5144;

        /// <summary>
        /// Taken from the /guid argument and empty if none is given; it is the context for every
        /// publish and subscribe and the key for the keep alive manager.
        /// </summary>
        private readonly string windowId = string.Empty;
        /// <summary>
        /// Set by each login event; sent with logout and compared with DuplicateLogon and
        /// ExitClientTrayApp payloads.
        /// </summary>
        private string agentId = string.Empty;
        /// <summary>
        /// Call id of the most recent CallStateChange event; hold and transfer always send it, pick
        /// up and hang up only when asked to.
        /// </summary>
        private string currentCallId = string.Empty;
        /// <summary>
        /// Used as a set: key and value are both the call id. Any entry makes UpdateTrayIcon show
        /// the Busy image whatever the agent state.
        /// </summary>
        private readonly ConcurrentDictionary<string, string> currentCalls = new ConcurrentDictionary<string, string>();
        private TouchPointCommandPublisher publisher;
        private TouchPointEventSubscriber subscriber;
        private CallState callState;
        private AgentState agentState;
        private JToken[] releaseCodesList;
        /// <summary>
        /// Release code sent when a clicked item carries no numeric tag, for example the Go
        /// Released parent item itself.
        /// </summary>
        private const int defaultReleaseCode = 0;
        private TranslationsData translations;
        private string callNotificationTitle = string.Empty;
        private string callNotificationDescription = string.Empty;
        private readonly CallNotificationForm callForm;
        /// <summary>
        /// Last ConnectorNewCall payload; the pick up and reject rules apply only to the call whose
        /// id matches it.
        /// </summary>
        private CallNotificationInfo callNotificationInfo;
        /// <summary>
        /// Computed for each new call and passed to the call card together with isReject.
        /// </summary>
        private bool isPickup;
        private bool isReject;
        private CallType callNotificationType;
        private string notificationTitle = string.Empty;
        private string notificationDescription = string.Empty;
        private readonly NotificationForm notificationForm;
        /// <summary>
        /// Readiness flags reset by every login and set by the two reply handlers; both must be
        /// true for the IsReady message.
        /// </summary>
        private bool hasReleaseCodes;
        private bool hasTranslations;
        /// <summary>
        /// Connection flags set and cleared by the connection events; both must be true for the
        /// IsAlive message.
        /// </summary>
        private bool isPublisherConnected;
        private bool isSubscriberConnected;
        /// <summary>
        /// Serializes the check-and-publish steps of the two handshake methods.
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// True only when a call notification exists and it is predictive or preview; used by the
        /// reject rule while a call is connecting.
        /// </summary>
        private bool IsCampaignMode
        {
            get
            {
                return this.callNotificationInfo != null && (this.callNotificationInfo.IsPredictive || this.callNotificationInfo.IsPreview);
            }
        }

        /// <summary>
        /// STA apartment is what Windows Forms and Clipboard.GetText need; Application.Run returns
        /// when this form closes.
        /// </summary>
        [STAThread]
        private static void Main(string[] args)
        {
            Application.Run(new TrayMenu(args));
        }

        /// <summary>
        /// Order matters: windowId must be parsed before InitLogger logs it and before
        /// InitConnector subscribes with it, and InitializeComponent must create the menu items
        /// before their submenu, layout and handlers are touched.
        /// </summary>
        public TrayMenu([SuppressMessage("Microsoft.Globalization", "CA1303:Do not pass literals as localized parameters", MessageId = "Privatia.BELLALIN.ClientServices.AppControl.FirstCase.HideNameParameter.#.ctor(System.String[])", Justification = "Need to look at initializing connection using a clean object for controlling revealing options so this can be fixed later")]string[] args)
        {
            // Arguments have the form key=value and only "/guid" is read: "/guid=abc" gives
            // windowId "abc", while "/guid=a=b" splits into three parts and is ignored. A later
            // /guid wins over an earlier one.
            foreach (var arg in args)
            {
                var pair = arg.Split('=');
                if (pair.Length == 2)
                {
                    if (pair[0] == "/guid")
                    {
                        this.windowId = pair[1];
                    }
                }
            }

            this.InitLogger();

            // Reading Handle creates the native window now, before the form is ever shown, so the
            // hot key helper has a window to bind to.
            this.hotKeys = new HotKey(this.Handle);
            this.trayMenu = new ContextMenu();
            this.resources = new System.ComponentModel.ComponentResourceManager(typeof(TrayMenu));
            this.notifyIcon = new NotifyIcon();
            this.notifyIcon.Text = TouchPointName;
            // Resource icon shown until OnLoad swaps in the LoggedOut image.
            this.notifyIcon.Icon = ((Icon)(this.resources.GetObject("$this.Icon")));
            this.notifyIcon.MouseDown += new MouseEventHandler(this.notifyIcon_MouseDown);
            this.notifyIcon.ContextMenu = this.trayMenu;
            this.notifyIcon.Visible = true;

            this.InitializeComponent();
            this.releaseCodesMenuItems = this.menuItemGoReleased.MenuItems;
            this.AddMenuItemsToTrayMenu();
            this.AssignMenuItemsEventHandlers();
            // Opens both channels; subscriptions are made later, in Subscriber_Connected.
            this.InitConnector();

            // Showing and then hiding creates each popup's window while leaving it invisible.
            this.callForm = new CallNotificationForm(this);
            this.callForm.Show();
            this.callForm.Hide();

            this.notificationForm = new NotificationForm(this);
            this.notificationForm.Show();
            this.notificationForm.Hide();

            // The manager is looked up by windowId; its CloseApplications event ends the app
            // through ExitApplication, which detaches itself again.
            KeepAliveManager.KeepAliveManager.GetKeepAliveManager(this.windowId).KeepAliveLogger = Logger.Instance;
            KeepAliveManager.KeepAliveManager.GetKeepAliveManager(this.windowId).CloseApplications += this.ExitApplication;
        }

        /// <summary>
        /// Replaces any logging facilities with a debug output and a file log under the LogsDir
        /// setting after environment expansion, logs everything with thread ids, then records
        /// startup, version and window id lines.
        /// </summary>
        private void InitLogger()
        {
            Logger.Instance.LoggingFacility.Clear();

            var debugFacility = new DebugLog();
            Logger.Instance.AddFacility(debugFacility);

            var logFileName = Path.Combine(
                AppUtils.GetExpandedEnvironmentValue(ConfigurationManager.AppSettings["LogsDir"]), 
                "ClientTrayApp\\ClientTrayApp.txt");
            var fileLogFacility = new FileLog(logFileName, 10);
            fileLogFacility.TimeFormatString = "MM/dd/yyyy HH:mm:ss:fff ";
            Logger.Instance.AddFacility(fileLogFacility);

            Logger.Instance.DebugLevel = Interfaces.Logging.DebugLevelType.All;
            Logger.Instance.PrintDebugLevel = true;
            Logger.Instance.PrintThreadId = true;
            Logger.Instance.PrintProcessId = false;
            Logger.Instance.Prefix = "ClientTrayApp: ";

            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "ClientTrayApp started");
            // The null-conditional operators make a missing version attribute log an empty version
            // instead of throwing.
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "File version: " + Assembly.GetExecutingAssembly()?.GetCustomAttribute<AssemblyFileVersionAttribute>()?.Version);
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Product version: " + Assembly.GetExecutingAssembly()?.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion);

            if (!string.IsNullOrEmpty(this.windowId))
            {
                Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All,
                    "***** Associated Window ID: " + this.windowId);
            }
        }

        /// <summary>
        /// The image list must be prepared before icons are built from it, and the icons must exist
        /// before the LoggedOut image can be set; hot keys are registered once the form is loading.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            Visible = false;
            ShowInTaskbar = false;

            this.PrepareImageList();
            this.PrepareTrayIcons();
            this.UpdateTrayIcon(TrayImages.LoggedOut);
            this.RegisterHotKeys();

            base.OnLoad(e);
            // Mono shows the form after OnLoad whatever Visible was set to; hidden again once shown.
            this.BeginInvoke(new MethodInvoker(this.Hide));
        }

        /// <summary>
        /// Disposing the NotifyIcon takes the icon out of the tray; the two popups are owned here
        /// and disposed with the form.
        /// </summary>
        protected override void Dispose(bool isDisposing)
        {
            if (isDisposing)
            {
                this.notifyIcon.Dispose();
                this.callForm.Dispose();
                this.notificationForm.Dispose();
            }

            base.Dispose(isDisposing);
        }

        /// <summary>
        /// Builds the menu items, with only Open and Close enabled, and loads seven 16x16 tray
        /// images from resources. Go Available, Go Released, Pick Up, Hang Up and Logout stay
        /// disabled until connector events enable them.
        /// </summary>
        [SuppressMessage("Reliability", "CA2000:Dispose objects before losing scope", Justification = "Want to use this as is")]
        private void InitializeComponent()
        {
            this.components = new Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(TrayMenu));
            this.menuItemGoAvailable = new MenuItem();
            this.menuItemGoReleased = new MenuItem();
            this.menuItemPickUp = new MenuItem();
            this.menuItemHangUp = new MenuItem();
            this.menuItemOpen = new MenuItem();
            this.menuItemLogout = new MenuItem();
            this.menuItemExit = new MenuItem();
            this.trayIcons = new ImageList(this.components);
            this.SuspendLayout();
            // 
            // menuItemGoAvailable
            // 
            this.menuItemGoAvailable.Enabled = false;
            this.menuItemGoAvailable.Index = -1;
            this.menuItemGoAvailable.Text = "GoAvailable";
            // 
            // menuItemGoReleased
            // 
            this.menuItemGoReleased.Enabled = false;
            this.menuItemGoReleased.Index = -1;
            this.menuItemGoReleased.Text = "Go Released";
            // 
            // menuItemPickUp
            // 
            this.menuItemPickUp.Enabled = false;
            this.menuItemPickUp.Index = -1;
            this.menuItemPickUp.Text = "Pick Up";
            //
            // menuItemHangUp
            // 
            this.menuItemHangUp.Enabled = false;
            this.menuItemHangUp.Index = -1;
            this.menuItemHangUp.Text = "Hang Up";
            // 
            // menuItemOpen
            // 
            this.menuItemOpen.Index = -1;
            this.menuItemOpen.Text = "Open";
            // 
            // menuItemLogout
            // 
            this.menuItemLogout.Enabled = false;
            this.menuItemLogout.Index = -1;
            this.menuItemLogout.Text = "Logout";
            // 
            // menuItemExit
            // 
            this.menuItemExit.Enabled = true;
            this.menuItemExit.Index = -1;
            this.menuItemExit.Text = "Close";
            // 
            // trayIcons
            // 
            this.trayIcons.ImageStream = ((ImageListStreamer)(resources.GetObject("trayIcons.ImageStream")));
            this.trayIcons.ImageSize = new Size(16, 16);
            this.trayIcons.TransparentColor = Color.Transparent;
            this.trayIcons.Images.SetKeyName(0, "Image_00000.bmp");
            this.trayIcons.Images.SetKeyName(1, "Image_00001.bmp");
            this.trayIcons.Images.SetKeyName(2, "Image_00002.bmp");
            this.trayIcons.Images.SetKeyName(3, "Image_00003.bmp");
            this.trayIcons.Images.SetKeyName(4, "Image_00004.bmp");
            this.trayIcons.Images.SetKeyName(5, "Image_00005.bmp");
            this.trayIcons.Images.SetKeyName(6, "Image_00006.bmp");
            // 
            // TrayMenu
            // 
            this.ClientSize = new Size(284, 262);
            this.Name = "TrayMenu";
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Rebuilds the Go Released submenu from releaseCodesList, one item per entry with its Name
        /// as text and its Code as tag, all sharing the parent's click handler. A null list leaves
        /// the submenu empty.
        /// </summary>
        internal void PopulateReleaseCodes()
        {
            this.releaseCodesMenuItems.Clear();

            if (this.releaseCodesList != null)
            {
                foreach (var releaseCode in this.releaseCodesList)
                {
                    TaggedMenuItem menuItem = null;
                    var name = releaseCode.SelectToken("Name").ToString();
                    var code = releaseCode.SelectToken("Code").ToString();

                    menuItem = new TaggedMenuItem(name);
                    menuItem.Tag = code;
                    menuItem.Click += this.MenuItemGoReleased_Click;

                    this.releaseCodesMenuItems.Add(menuItem);
                }
            }
        }

        /// <summary>
        /// Menu order is Pick Up, Hang Up, separator, Go Available, Go Released, separator, Logout,
        /// Close; a "-" text adds a separator.
        /// </summary>
        private void AddMenuItemsToTrayMenu()
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Adding menu items to tray menu");

            this.trayMenu.MenuItems.Add(this.menuItemPickUp);
            this.trayMenu.MenuItems.Add(this.menuItemHangUp);
            this.trayMenu.MenuItems.Add("-");
            this.trayMenu.MenuItems.Add(this.menuItemGoAvailable);
            this.trayMenu.MenuItems.Add(this.menuItemGoReleased);
            this.trayMenu.MenuItems.Add("-");
            this.trayMenu.MenuItems.Add(this.menuItemLogout);
            this.trayMenu.MenuItems.Add(this.menuItemExit);
        }

        private void AssignMenuItemsEventHandlers()
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Subscribing Adding menu items to tray menu");

            this.menuItemGoAvailable.Click += new EventHandler(this.MenuItemGoAvailable_Click);
            this.menuItemGoReleased.Click += new EventHandler(this.MenuItemGoReleased_Click);
            this.menuItemPickUp.Click += new EventHandler(this.MenuItemPickUp_Click);
            this.menuItemHangUp.Click += new EventHandler(this.MenuItemHangUp_Click);
            this.menuItemOpen.Click += new EventHandler(this.MenuItemOpen_Click);
            this.menuItemLogout.Click += new EventHandler(this.MenuItemLogout_Click);
            this.menuItemExit.Click += new EventHandler(this.MenuItemExit_Click);
        }

        /// <summary>
        /// Go Available is published as agent state id -1; the same field carries release codes for
        /// Go Released.
        /// </summary>
        private void MenuItemGoAvailable_Click(object sender, EventArgs e)
        {
            this.AgentStateSelected(-1);
        }

        /// <summary>
        /// The code comes from the clicked submenu item's tag: a tag of "12" sends 12. A click on
        /// the parent item, or a tag that is not an integer, sends defaultReleaseCode, which is 0.
        /// </summary>
        private void MenuItemGoReleased_Click(object sender, EventArgs e)
        {
            var strCode = string.Empty;
            if (sender is TaggedMenuItem)
            {
                strCode = (sender as TaggedMenuItem).Tag.ToString();
            }

            int releaseCode;
            if (!int.TryParse(strCode, out releaseCode))
            {
                releaseCode = defaultReleaseCode;
            }

            this.AgentStateSelected(releaseCode);
        }

        private void MenuItemOpen_Click(object sender, EventArgs e)
        {
            this.BringClientToFront();
        }

        private void MenuItemHangUp_Click(object sender, EventArgs e)
        {
            this.HangUp();
        }

        private void MenuItemPickUp_Click(object sender, EventArgs e)
        {
            this.PickUp();
        }

        private void MenuItemLogout_Click(object sender, EventArgs e)
        {
            this.LogoutAgent();
        }

        private void MenuItemExit_Click(object sender, EventArgs e)
        {
            this.ExitApplication();
        }

        /// <summary>
        /// Only a left click brings the client forward; a right click opens the context menu
        /// assigned to the icon.
        /// </summary>
        private void notifyIcon_MouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.BringClientToFront();
            }
        }

        /// <summary>
        /// Active calls take priority over agent state: Released with one call in currentCalls
        /// shows Busy, and removing that call shows Released again. LoggedIn and any other state
        /// leave the icon as it is.
        /// </summary>
        private void UpdateTrayIcon()
        {
            int currentCallsCount = currentCalls.Count();
            AgentState currentAgentState = agentState;
            if (currentCallsCount > 0)
            {
                this.UpdateTrayIcon(TrayImages.Busy);
            }
            else if (currentAgentState == AgentState.Released)
            {
                this.UpdateTrayIcon(TrayImages.Released);
            }
            else if (currentAgentState == AgentState.Available)
            {
                this.UpdateTrayIcon(TrayImages.Available);
            }
            else if (currentAgentState == AgentState.LoggedOut)
            {
                this.UpdateTrayIcon(TrayImages.LoggedOut);
            }
        }

        /// <summary>
        /// Indexes the icon array by enum value; if the array is not built yet or the index is out
        /// of range, the exception is logged as a warning and the icon stays as it was.
        /// </summary>
        private void UpdateTrayIcon(TrayImages imageId)
        {
            try
            {
                notifyIcon.Icon = trayIconObjects[(int)imageId];
            }
            catch (Exception e)
            {
                Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.Warning, e.Message);
            }
        }

        /// <summary>
        /// Looks for the images folder next to the assembly. Each bmp, jpg or png file whose name
        /// without extension exactly matches a TrayImages member, case included, replaces the image
        /// at that member's index; Images\Busy.png, for example, replaces the image at
        /// (int)TrayImages.Busy. With no folder the resource images stay.
        /// </summary>
        private void PrepareImageList()
        {
            var availableImagesCount = 0;
            this._ImagesPath = Path.GetDirectoryName(Assembly.GetAssembly(typeof(TrayMenu)).Location) + Path.DirectorySeparatorChar + TrayMenu.imagesFolderName;

            if (Directory.Exists(this._ImagesPath))
            {
                var enumValues = ((TrayImages[])Enum.GetValues(typeof(TrayImages))).ToList();

                var fileNames = Directory.GetFiles(this._ImagesPath, "*.*").Where(file => file.ToLower().EndsWith("bmp") || file.ToLower().EndsWith("jpg") || file.ToLower().EndsWith("png")).ToList();
                foreach (var file in fileNames)
                {
                    var fileName = Path.GetFileNameWithoutExtension(file);
                    if (Enum.IsDefined(typeof(TrayImages), fileName ?? string.Empty))
                    {
                        var enumTrayImage = enumValues.FirstOrDefault(img => img.ToString().Equals(fileName));
                        this.trayIcons.Images[(int)enumTrayImage] = Image.FromFile(file);
                        this.trayIcons.Images.SetKeyName(availableImagesCount, fileName);
                        availableImagesCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Converts every image to an Icon through an HICON; the array has one slot per image, so
        /// array index and TrayImages value refer to the same position.
        /// </summary>
        private void PrepareTrayIcons()
        {
            this.trayIconObjects = new Icon[trayIcons.Images.Count];
            for (var i = 0; i < this.trayIcons.Images.Count; i++)
            {
                Bitmap bmp = new Bitmap(this.trayIcons.Images[i]);
                this.trayIconObjects[i] = Icon.FromHandle(bmp.GetHicon());
            }
        }

        /// <summary>
        /// Win+F9 open, Win+F6 pick up, Win+F12 hang up or reject, Win+F2 hold, Win+F3 toggle
        /// state, Win+F7 transfer or conference, Ctrl+Backspace dial from clipboard.
        /// </summary>
        private void RegisterHotKeys()
        {
            this.hotKeys.RegisterHotKey(this.Handle, Action.Open, HotKey.KeyModifiers.Windows, Keys.F9);
            this.hotKeys.RegisterHotKey(this.Handle, Action.PickUp, HotKey.KeyModifiers.Windows, Keys.F6);
            this.hotKeys.RegisterHotKey(this.Handle, Action.HangUpReject, HotKey.KeyModifiers.Windows, Keys.F12);
            this.hotKeys.RegisterHotKey(this.Handle, Action.Hold, HotKey.KeyModifiers.Windows, Keys.F2);
            this.hotKeys.RegisterHotKey(this.Handle, Action.ToggleState, HotKey.KeyModifiers.Windows, Keys.F3);
            hotKeys.RegisterHotKey(this.Handle, Action.TransferConference, HotKey.KeyModifiers.Windows, Keys.F7);
            hotKeys.RegisterHotKey(this.Handle, Action.DialFromClipboard, HotKey.KeyModifiers.Control, Keys.Back);
        }

        /// <summary>
        /// Pick up and hang up follow the menu items' enabled state, so a hot key cannot do what
        /// the menu currently disallows; hold, open, dial and transfer always publish.
        /// </summary>
        private void ActOnHotKey(int hotKeyCode)
        {
            switch (this.hotKeys.GetActionFromCode(hotKeyCode))
            {
                case Action.PickUp:
                    if (this.menuItemPickUp.Enabled)
                    {
                        this.PickUp();
                    }
                    break;
                case Action.HangUpReject:
                    if (this.menuItemHangUp.Enabled)
                    {
                        this.HangUp();
                    }
                    break;
                case Action.Hold:
                    this.PutOnHold();
                    break;
                case Action.Open:
                    this.BringClientToFront();
                    break;
                // When released, Go Available is enabled and is clicked. When available, Go
                // Released is clicked directly if there are no release codes (sending 0);
                // otherwise the client is brought forward and asked to open its release code menu
                // instead of a code being picked here.
                case Action.ToggleState:
                    if (this.menuItemGoAvailable.Enabled)
                    {
                        this.menuItemGoAvailable.PerformClick();
                    }
                    else if (this.menuItemGoReleased.Enabled)
                    {
                        if (this.menuItemGoReleased.MenuItems.Count == 0)
                        {
                            this.menuItemGoReleased.PerformClick();
                        }
                        else
                        {
                            this.BringClientToFront();
                            this.OpenReleaseCodesMenu();
                        }
                    }
                    break;
                case Action.DialFromClipboard:
                    this.OpenNewCallDialog();
                    break;
                case Action.TransferConference:
                    this.TransferConference();
                    break;
            }
        }

        /// <summary>
        /// The hot key code is passed on as the message's LParam; every message, hot keys included,
        /// still reaches the base procedure.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_HOTKEY)
            {
                this.ActOnHotKey(((int)m.LParam));
            }

            base.WndProc(ref m);
        }

        private void AgentStateSelected(int agentStateId)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "AgentStateSelected was called, Desired Agent state : " + agentStateId);
            var data = new AgentStateData();
            data.AgentStateId = agentStateId;
            publisher.Publish("AgentStateSelected", this.windowId, data);
        }

        /// <summary>
        /// Sends an empty value unless the caller asks for the current call id as context.
        /// </summary>
        public void HangUp(bool useCallIdAsContext = false)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "HangUp was called");
            var data = new StringData();
            data.Value = useCallIdAsContext ? this.currentCallId : "";
            publisher.Publish("HangUp", this.windowId, data);
        }

        public void PickUp(bool useCallIdAsContext = false)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "PickUp was called");
            var data = new StringData();
            data.Value = useCallIdAsContext ? this.currentCallId : "";
            publisher.Publish("PickUp", this.windowId, data);
        }

        /// <summary>
        /// Sends currentCallId, which is empty until a CallStateChange event has arrived.
        /// </summary>
        private void PutOnHold()
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "PutOnHold was called");
            var data = new StringData();
            data.Value = this.currentCallId;
            this.publisher.Publish("PutOnHold", this.windowId, data);
        }

        private void TransferConference()
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "TransferConference was called");
            var data = new StringData();
            data.Value = this.currentCallId;
            this.publisher.Publish("GoCallTransfer", this.windowId, data);
        }

        public void BringClientToFront()
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "BringClientToFront was called");
            publisher.Publish("BringClientToFront", this.windowId);
        }

        /// <summary>
        /// The answer is handled by OnGetReleaseCodesSuccess, to which GetReleaseCodesSuccess is
        /// subscribed.
        /// </summary>
        private void GetReleaseCodes()
        {
            publisher.Publish("GetReleaseCodes", this.windowId);
        }

        private void GetTranslations()
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "GetClientTrayTranslations was called");
            var data = new StringData();
            data.Value = string.Empty;
            this.publisher.Publish("GetClientTrayTranslations", this.windowId, data);
        }

        /// <summary>
        /// Sends the clipboard text as a plain string; with no text on the clipboard the payload is
        /// an empty string.
        /// </summary>
        private void OpenNewCallDialog()
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "OpenNewCallDialog was called");
            var clipboardText = Clipboard.GetText();
            publisher.Publish("OpenNewCallDialog", this.windowId, clipboardText);
        }

        private void OpenReleaseCodesMenu()
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "OpenReleaseCodesMenu was called");
            publisher.Publish("OpenReleaseCodesMenu", this.windowId);
        }

        /// <summary>
        /// Uses the agent id from the last login, so it is empty if no login event has been
        /// received.
        /// </summary>
        private void LogoutAgent()
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "LogoutAgent was called");
            var data = new UserIdData();
            data.UserId = this.agentId;
            publisher.Publish("LogoutAgent", this.windowId, data);
        }

        /// <summary>
        /// Re-runs itself on the UI thread when called from another thread. It detaches from the
        /// keep alive manager before closing, and closing this main form ends Application.Run.
        /// </summary>
        private void ExitApplication()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.ExitApplication));
                return;
            }

            KeepAliveManager.KeepAliveManager.GetKeepAliveManager(this.windowId).CloseApplications -= this.ExitApplication;
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "ClientTrayApp exit");
            this.Close();
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is ok as is")]
        [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This is ok as is")]
        private void InitConnector()
        {
            this.publisher = new TouchPointCommandPublisher();
            this.subscriber = new TouchPointEventSubscriber();
            this.subscriber.Connected += this.Subscriber_Connected;
            this.subscriber.Disconnected += this.Subscriber_Disconnected;
            this.publisher.Connected += this.Publisher_Connected;
            this.publisher.Disconnected += this.Publisher_Disconnected;

            var url = ConfigurationManager.AppSettings["TouchPointConnectorUrl"];
            if ((url == null) || (url.Contains("%")))
            {
                url = Properties.Settings.Default.ConnectorUrl;
            }

            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Opening connection to TouchPoint Connector for publisher and subscriber");
            this.publisher.Open(url);
            this.subscriber.Open(url);
        }

        /// <summary>
        /// Whichever channel connects second completes the handshake; if the subscriber is already
        /// up, this call publishes ClientTrayIsAlive.
        /// </summary>
        private void Publisher_Connected(object sender, EventArgs e)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Publisher now connected to TouchPoint Connector");
            this.isPublisherConnected = true;
            this.PublishMessageIfConnected();
        }

        /// <summary>
        /// Clearing the flag means a later Connected event sends IsAlive again once both channels
        /// are up.
        /// </summary>
        private void Publisher_Disconnected(object sender, EventArgs e)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, string.Format("Publisher now disconnected from TouchPoint Connector"));
            this.isPublisherConnected = false;
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "This is OK as is")]
        private void Subscriber_Connected(object sender, EventArgs e)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Subscriber now connected to TouchPoint Connector");
            // Both login events share one handler.
            this.subscriber.Subscribe<UserIdData>("LoginSuccess", this.windowId, this.OnLoginSuccess);
            this.subscriber.Subscribe<UserIdData>("LoginSuccessClientTray", this.windowId, this.OnLoginSuccess);
            this.subscriber.Subscribe<string>("AgentStateChange", this.windowId, this.OnAgentStateChange);
            // The initial state and later state changes go through the same parsing handler.
            this.subscriber.Subscribe<string>("ClientTrayInitialAgentState", this.windowId, this.OnAgentStateChange);
            this.subscriber.Subscribe<object>("NewCall", this.windowId, this.OnNewCall);
            this.subscriber.Subscribe<CallNotificationInfo>("ConnectorNewCall", this.windowId, this.OnConnectorNewCall);
            this.subscriber.Subscribe<CallStateChangeData>("CallStateChange", this.windowId, this.OnCallStateChange);
            this.subscriber.Subscribe<StringData>("NoActiveInteractions", this.windowId, this.OnNoActiveInteractions);
            this.subscriber.Subscribe<JObject>("GetReleaseCodesSuccess", this.windowId, this.OnGetReleaseCodesSuccess);
            this.subscriber.Subscribe<TranslationsData>("GetClientTrayTranslationsSuccess", this.windowId, this.OnGetTranslationsSuccess);
            this.subscriber.Subscribe<UserIdData>("DuplicateLogon", this.windowId, this.OnDuplicateLogon);
            this.subscriber.Subscribe<UserIdData>("ExitClientTrayApp", this.windowId, this.OnExitClientTrayApp);
            this.subscriber.Subscribe<CallIdChangeData>("CallIdChange", this.windowId, this.OnCallIdChange);
            this.subscriber.Subscribe<SlaveDestructedData>("SlaveDestructed", this.windowId, this.OnSlaveDestructed);
            this.subscriber.Subscribe<string>("SipInputDeviceNotAvailable", this.windowId, this.OnSipInputDeviceNotAvailable);
            this.subscriber.Subscribe<string>("SipOutputDeviceNotAvailable", this.windowId, this.OnSipOutputDeviceNotAvailable);

            this.isSubscriberConnected = true;
            this.PublishMessageIfConnected();
        }

        private void Subscriber_Disconnected(object sender, EventArgs e)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, string.Format("Subscriber now disconnected from TouchPoint Connector"));
            this.isSubscriberConnected = false;
        }

        /// <summary>
        /// Sends ClientTrayIsAlive only when both channels are connected.
        /// </summary>
        private void PublishMessageIfConnected()
        {
            lock (this.lockObject)
            {
                if (this.isSubscriberConnected && this.isPublisherConnected)
                {
                    Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Client Tray fully connected to TouchPoint Connector - sending IsAlive message");
                    this.publisher.Publish("ClientTrayIsAlive", this.windowId);
                }
            }
        }

        /// <summary>
        /// Sends ClientTrayIsReady only after both the translations and the release codes reply
        /// have been handled since the last login.
        /// </summary>
        private void PublishMessageIfReady()
        {
            lock (this.lockObject)
            {
                if (this.hasReleaseCodes && this.hasTranslations)
                {
                    Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Client Tray Ready - sending IsReady message");
                    this.publisher.Publish("ClientTrayIsReady", this.windowId);
                }
            }
        }

        /// <summary>
        /// Resets both readiness flags before sending the two requests, so IsReady after a second
        /// login waits for fresh replies. Logout becomes available and the tooltip shows the agent
        /// id.
        /// </summary>
        private void OnLoginSuccess(UserIdData data)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Received LoginSuccess event for " + data.UserId);
            this.agentId = data.UserId;
            this.hasReleaseCodes = false;
            this.hasTranslations = false;
            this.GetTranslations();
            this.GetReleaseCodes();
            this.menuItemLogout.Enabled = true;
            this.notifyIcon.Text = this.agentId;
        }

        /// <summary>
        /// Reads response.ConfigData.Item: an array gives one entry per element and a single object
        /// becomes a one-element list; a missing token or any other type keeps the previous list.
        /// hasReleaseCodes is set in every case, so readiness is not held back by an empty reply.
        /// </summary>
        private void OnGetReleaseCodesSuccess(JToken data)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Received GetReleaseCodesSuccess event");

            var releaseCodesToken = data.SelectToken("response.ConfigData.Item");
            if (releaseCodesToken != null)
            {
                JToken[] codes = null;
                if (releaseCodesToken is JArray)
                {
                    codes = releaseCodesToken.ToArray();
                }
                else if (releaseCodesToken is JObject)
                {
                    codes = new JToken[] { releaseCodesToken };
                }

                if (codes != null)
                {
                    this.releaseCodesList = null;
                    // Entries are ordered by DataDeserializer using the position of the Name key
                    // among the first entry's Item tokens.
                    this.releaseCodesList = DataDeserializer.ArrangeInSortedList(codes, DataDeserializer.GetPositionByKey(codes[0].SelectToken("Item").ToArray(), "Name").Value);
                    this.PopulateReleaseCodes();
                }
            }

            this.hasReleaseCodes = true;
            this.PublishMessageIfReady();
        }

        /// <summary>
        /// Stores the translations for later popups and relabels the menu items from them before
        /// marking translations as received.
        /// </summary>
        private void OnGetTranslationsSuccess(TranslationsData data)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Received GetClientTrayTranslationsSuccess event");
            this.translations = data;

            this.menuItemPickUp.Text = this.translations.GetTranslation("PickUpShell");
            this.menuItemHangUp.Text = this.translations.GetTranslation("HangUpShell");
            this.menuItemGoAvailable.Text = this.translations.GetTranslation("GoAvailableShell");
            this.menuItemGoReleased.Text = this.translations.GetTranslation("GoReleasedShell");
            this.menuItemOpen.Text = this.translations.GetTranslation("OpenShell");
            this.menuItemLogout.Text = this.translations.GetTranslation("Logout");
            this.menuItemExit.Text = this.translations.GetTranslation("ExitShell");

            this.hasTranslations = true;
            this.PublishMessageIfReady();
        }

        /// <summary>
        /// Only logged; the call card is driven by ConnectorNewCall.
        /// </summary>
        private void OnNewCall(object data)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Received NewCall event");
        }

        /// <summary>
        /// Stores the notification and its state, then builds the popup's title and description. A
        /// direct inward dial uses the DID translation alone; otherwise the title is direction and
        /// type, so an outgoing voip call gives the Outgoing translation, " (", the VoiceCall
        /// translation and ")".
        /// </summary>
        private void OnConnectorNewCall(CallNotificationInfo data)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Received ConnectorNewCall event. Details:" + data.ToString());

            this.callNotificationInfo = data;
            this.callState = data.State;

            this.callNotificationType = this.GetCallTypeFromString(this.callNotificationInfo.Type);
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Call Notification Type : " + this.callNotificationType.ToString());

            this.callNotificationTitle = string.Empty;

            if (this.callNotificationInfo.IsDirectInwardDial)
            {
                this.callNotificationTitle = this.translations.GetTranslation("DID");
            }
            else
            {
                this.callNotificationTitle = this.GetCallDirectionString() + " (" + this.GetCallTypeTranslation(this.callNotificationType) + ")";
            }
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Call Notification Title : " + this.callNotificationTitle);

            // callNotificationInfo was just replaced, so the ids match and the full pick up and
            // reject rules apply to this call.
            this.isPickup = this.CanTheCallBePickedUp(this.callNotificationInfo.CallId);
            this.menuItemPickUp.Enabled = this.isPickup;

            this.isReject = this.CanTheCallBeRejected(this.callNotificationInfo.CallId);
            this.menuItemHangUp.Enabled = this.isReject;

            var pickupState = this.isPickup ? "visible" : "not visible";
            var rejectState = this.isReject ? "visible" : "not visible";
            Logger.Instance.WriteLine(
                Interfaces.Logging.DebugLevelType.All, 
                "Call Notification Buttons States: Pickup button is " + pickupState + " Reject button is " + rejectState);

            // Agent-to-agent calls show only the other agent's name; other calls show ANI, name
            // and message, each on its own line and skipped when empty.
            this.callNotificationDescription = string.Empty;
            if (this.callNotificationInfo.IsAgentToAgent)
            {
                this.callNotificationDescription += this.CreateInfoPair(this.translations.GetTranslation("AgentName"), this.callNotificationInfo.GetCallerItemVal("Name"));
            }
            else
            {
                this.callNotificationDescription += this.CreateInfoPair(this.translations.GetTranslation("ANI"), this.callNotificationInfo.GetCallerItemVal("ANI"));
                this.callNotificationDescription += this.CreateInfoPair(this.translations.GetTranslation("Name"), this.callNotificationInfo.GetCallerItemVal("Name"));
                this.callNotificationDescription += this.CreateInfoPair(this.translations.GetTranslation("Message"), this.callNotificationInfo.Message);
            }

            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Call Notification Description : " + this.callNotificationDescription);
            this.ActivateCallNotificationCard();
        }

        /// <summary>
        /// TryAdd ignores an id already present, so a call that moves from Offered to Connected is
        /// counted once.
        /// </summary>
        private void AddCall(string callId)
        {
            if (this.currentCalls.TryAdd(callId, callId))
            {
                Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Call added. callId: " + callId);
            }
        }

        /// <summary>
        /// Removing an id that is not present does nothing.
        /// </summary>
        private void RemoveCall(string callId)
        {
            string removedCall;
            if (this.currentCalls.TryRemove(callId, out removedCall))
            {
                Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Call removed. callId: " + callId);
            }
        }

        /// <summary>
        /// Only Offered, Connected and Finished change calls, icon and menu; other states just
        /// update currentCallId and callState.
        /// </summary>
        private void OnCallStateChange(CallStateChangeData data)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Received CallStateChange event. CallId= " + data.CallId + " State = " + data.State);
            this.currentCallId = data.CallId;
            this.callState = data.State;
            
            switch (data.State)
            {
                // An offered call relabels Hang Up as Reject.
                case CallState.Offered:
                    this.AddCall(data.CallId);
                    this.UpdateTrayIcon();
                    this.menuItemHangUp.Text = this.translations.GetTranslation("RejectShell");
                    this.menuItemHangUp.Enabled = this.CanTheCallBeRejected(data.CallId);
                    this.menuItemPickUp.Enabled = this.CanTheCallBePickedUp(data.CallId);
                    break;
                case CallState.Connected:
                    this.AddCall(data.CallId);
                    this.UpdateTrayIcon();
                    this.menuItemHangUp.Text = this.translations.GetTranslation("HangUpShell");
                    this.menuItemHangUp.Enabled = this.CanTheCallBeRejected(data.CallId);
                    this.menuItemPickUp.Enabled = false;
                    break;
                // Hang Up's enabled state is left unchanged here; NoActiveInteractions is what
                // disables it.
                case CallState.Finished:
                    this.RemoveCall(data.CallId);
                    this.UpdateTrayIcon();
                    this.menuItemHangUp.Text = this.translations.GetTranslation("HangUpShell");
                    this.menuItemPickUp.Enabled = false;
                    break;
            }
        }

        /// <summary>
        /// Any call other than the last notified one can be rejected. For that call rejection is
        /// blocked when it is a closed preview not yet dialed, predictive while Offered, or
        /// predictive or preview while Connecting; callState is the value the calling handler has
        /// just stored.
        /// </summary>
        private bool CanTheCallBeRejected(string callId)
        {
            if (this.callNotificationInfo == null || this.callNotificationInfo.CallId != callId)
            {
                return true;
            }

            return !((this.callNotificationInfo.IsClosedPreview && !this.callNotificationInfo.IsPreviewCallDialed) ||
                (this.callState == CallState.Offered && this.callNotificationInfo.IsPredictive) ||
                (this.callState == CallState.Connecting && this.IsCampaignMode));
        }

        /// <summary>
        /// Any call other than the last notified one can be picked up. For that call pick up is
        /// blocked when the agent auto-answers, the call is predictive, or it is a preview with
        /// alternate delivery.
        /// </summary>
        private bool CanTheCallBePickedUp(string callId)
        {
            if (this.callNotificationInfo == null || callId != this.callNotificationInfo.CallId)
            {
                return true;
            }

            return !(this.callNotificationInfo.AgentAutoPickUp || this.callNotificationInfo.IsPredictive ||
                (this.callNotificationInfo.IsPreview && this.callNotificationInfo.AgentAlternateDelivery));
        }

        private void OnNoActiveInteractions(StringData data)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Received NoActiveInteractions event");
            this.menuItemHangUp.Enabled = false;
        }

        /// <summary>
        /// Released enables only Go Available and Available only Go Released; LoggedOut disables
        /// both plus Logout and resets the tooltip. LoggedIn is stored without menu or icon
        /// changes, and so is any other parsed value, numeric strings included.
        /// </summary>
        public void OnAgentStateChange(string data)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Received AgentStateChange event. Status : " + data);
            // Parsing ignores case. On failure the stored state is kept.
            AgentState newAgentState;
            if (!Enum.TryParse(data, true, out newAgentState))
            {
                Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Failed converting " + data + " to its enum type");
                return;
            }
            this.agentState = newAgentState;

            switch (this.agentState)
            {
                case AgentState.LoggedIn:
                    break;
                case AgentState.Released:
                    this.menuItemGoReleased.Enabled = false;
                    this.menuItemGoAvailable.Enabled = true;
                    this.UpdateTrayIcon();
                    break;
                case AgentState.Available:
                    this.menuItemGoReleased.Enabled = true;
                    this.menuItemGoAvailable.Enabled = false;
                    this.UpdateTrayIcon();
                    break;
                case AgentState.LoggedOut:
                    this.menuItemGoReleased.Enabled = false;
                    this.menuItemGoAvailable.Enabled = false;
                    this.menuItemLogout.Enabled = false;
                    this.UpdateTrayIcon();
                    this.notifyIcon.Text = TouchPointName;
                    break;
            }
        }

        /// <summary>
        /// Exits only when the duplicate logon is for this tray's agent.
        /// </summary>
        private void OnDuplicateLogon(UserIdData data)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Received DuplicateLogon event");

            if (data.UserId.Equals(this.agentId))
            {
                this.ExitApplication();
            }
        }

        /// <summary>
        /// The exit request is ignored unless it names this tray's agent.
        /// </summary>
        private void OnExitClientTrayApp(UserIdData data)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Received ExitClientTrayApp event");

            if (data.UserId.Equals(this.agentId))
            {
                this.ExitApplication();
            }
        }

        /// <summary>
        /// The call keeps its place in currentCalls under the new id; the icon is refreshed once
        /// both steps are done.
        /// </summary>
        private void OnCallIdChange(CallIdChangeData data)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Received CallIdChange event");
            this.AddCall(data.NewCallId);
            this.RemoveCall(data.OldCallId);
            this.UpdateTrayIcon();
        }

        private void OnSlaveDestructed(SlaveDestructedData data)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Received SlaveDestructed event");
            this.RemoveCall(data.CallId);
            this.UpdateTrayIcon();
        }

        /// <summary>
        /// The device name replaces the "%1" placeholder: a text of "Device %1 missing" with
        /// "Headset" gives "Device Headset missing".
        /// </summary>
        private void OnSipInputDeviceNotAvailable(string deviceName)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Received SipInputDeviceNotAvailable event");

            this.notificationTitle = this.translations.GetTranslation("SipWarningTitle");
            this.notificationDescription = this.translations.GetTranslation("SipInputDeviceNotAvailable").Replace("%1", deviceName);
            this.ActivateInfoNotificationCard();
        }

        private void OnSipOutputDeviceNotAvailable(string deviceName)
        {
            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "Received SipOutputDeviceNotAvailable event");

            this.notificationTitle = this.translations.GetTranslation("SipWarningTitle");
            this.notificationDescription = this.translations.GetTranslation("SipOutputDeviceNotAvailable").Replace("%1", deviceName);
            this.ActivateInfoNotificationCard();
        }

        /// <summary>
        /// Case-insensitive match, so "VoIP" and "voip" both map to Voip; unknown text gives
        /// Undefined.
        /// </summary>
        private CallType GetCallTypeFromString(string callType)
        {
            switch (callType.ToLower())
            {
                case "chat": return CallType.Chat;
                case "voip": return CallType.Voip;
                case "email": return CallType.Email;
                case "voicemail": return CallType.Voicemail;
                case "callback": return CallType.Callback;
                default: return CallType.Undefined;
            }
        }

        /// <summary>
        /// Types with no translation key, such as Undefined, fall back to the enum name.
        /// </summary>
        public string GetCallTypeTranslation(CallType callType)
        {
            string strCallType;
            switch (callType)
            {
                case CallType.Chat:
                    strCallType = this.translations.GetTranslation("ChatCall");
                    break;
                case CallType.Email:
                    strCallType = this.translations.GetTranslation("EmailCall");
                    break;
                case CallType.Voip:
                    strCallType = this.translations.GetTranslation("VoiceCall");
                    break;
                case CallType.Voicemail:
                    strCallType = this.translations.GetTranslation("Voicemail");
                    break;
                case CallType.Callback:
                    strCallType = this.translations.GetTranslation("Callback");
                    break;
                default:
                    strCallType = callType.ToString();
                    break;
            }

            return strCallType;
        }

        /// <summary>
        /// Invoke blocks until the UI thread has shown the card, which reads the title, description
        /// and button flags from the shared fields.
        /// </summary>
        private void ActivateCallNotificationCard()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.ActivateCallNotificationCard));
                return;
            }

            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "ActivateCallNotificationCard");
            this.callForm.SetInformation(this.callNotificationType, this.callNotificationTitle, this.callNotificationDescription, this.isPickup, this.isReject);
            this.callForm.Act();
        }

        /// <summary>
        /// ("ANI", "1234") gives "ANI 1234\n"; a null or empty value gives an empty string, so that
        /// line is left out.
        /// </summary>
        private string CreateInfoPair(string subj, string info)
        {
            if (!string.IsNullOrEmpty(info))
            {
                return subj + " " + info + "\n";
            }

            return string.Empty;
        }

        /// <summary>
        /// Preview wins first. A Direction of exactly "Outgoing" (case-sensitive) gives Outgoing,
        /// or OutgoingA2A for agent-to-agent. Anything else is incoming, where later checks
        /// override earlier ones: a transferred, monitored agent-to-agent call ends up as
        /// MonitoredCall.
        /// </summary>
        private string GetCallDirectionString()
        {
            var callDirectionString = this.translations.GetTranslation("Incoming");

            if (this.callNotificationInfo.IsPreview)
            {
                callDirectionString = this.translations.GetTranslation("AgentStatePreview");
            }
            else if (string.Equals("Outgoing", this.callNotificationInfo.Direction))
            {
                callDirectionString = this.translations.GetTranslation("Outgoing");
                if (this.callNotificationInfo.IsAgentToAgent)
                {
                    callDirectionString = this.translations.GetTranslation("OutgoingA2A");
                }
            }
            else
            {
                if (this.callNotificationInfo.IsAgentToAgent)
                {
                    callDirectionString = this.translations.GetTranslation("IncomingA2A");
                }

                if (this.callNotificationInfo.IsTransfer)
                {
                    callDirectionString = this.translations.GetTranslation("TransferredCall");
                }

                if (this.callNotificationInfo.IsMonitoredCall)
                {
                    callDirectionString = this.translations.GetTranslation("MonitoredCall");
                }
            }

            return callDirectionString;
        }

        /// <summary>
        /// Shows the warning popup on the UI thread, using the title and description the SIP device
        /// handlers have just set.
        /// </summary>
        private void ActivateInfoNotificationCard()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(this.ActivateInfoNotificationCard));
                return;
            }

            Logger.Instance.WriteLine(Interfaces.Logging.DebugLevelType.All, "ActivateInfoNotificationCard");
            this.notificationForm.SetInformation(this.notificationTitle, this.notificationDescription);
            this.notificationForm.Act();
        }
    }
}
