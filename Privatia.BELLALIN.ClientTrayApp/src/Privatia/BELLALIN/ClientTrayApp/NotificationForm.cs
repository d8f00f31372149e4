/*
 * Shows a borderless, topmost pop-up in the bottom-right corner of the primary working area, with
 * a title, HTML-decoded info text and a fixed picture. Callers fill it with SetInformation and
 * then call Act, which shows it without taking focus, starts it at 0.5 opacity and enables the
 * opacity timer. Each tick moves opacityMode_ from Appear to Hold to Disappear, while the pointer
 * entering or leaving any control switches it to Active or straight to Disappear. Done empties and
 * hides the same instance so it can be reused; it runs when the fade ends or when the info link is
 * clicked.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.IO.IsolatedStorage;
using System.Runtime.InteropServices;
using System.Security.Principal;
using System.Web;
using System.Windows.Forms;
using Privatia.BELLALIN.ConnectorAPI;

namespace Privatia.BELLALIN.ClientTrayApp
{
    /// <summary>
    /// Summary description for NotificationForm.
    /// </summary>
    public class NotificationForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Restored by SetInformation and set to null by Done.
        /// </summary>
        private System.Windows.Forms.PictureBox unavailableImg;
        private System.Windows.Forms.Label labelTitle;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerOpacity;
        private System.Windows.Forms.GroupBox groupBoxAll;
        private System.Windows.Forms.ImageList imageListButtons;
        private System.Windows.Forms.ImageList imageListCallTypes;
        /// <summary>
        /// Owner whose BringClientToFront is called when the info link is clicked.
        /// </summary>
        private TrayMenu _TrayApp;
        private System.Windows.Forms.ToolTip callInfoTooltip;
        /// <summary>
        /// Holds the decoded info text; clicking it raises the client, and hovering it activates
        /// the pop-up.
        /// </summary>
        private System.Windows.Forms.LinkLabel linkLabelInfo;

        /// <summary>
        /// Appear goes from 0.5 to 0.9, hover holds at 1, and the fade ends at 0.2, where the form
        /// hides.
        /// </summary>
        const double InitialOpacity = 0.5;
        const double FinalInactiveOpacity = 0.9;
        const double ActiveOpacity = 1;
        const double DisappearOpacity = 0.2;
        // Units per second
        const int AppearTime = 1;
        const int HoldTime = 5;
        const int DisappearTime = 3;
        /// <summary>
        /// Set by Act and the mouse handlers, read on every tick; it starts as Appear, the first
        /// enum value.
        /// </summary>
        private OpacityMode opacityMode_;
        /// <summary>
        /// Counts ticks spent in Hold; reset to 0 each time Hold is entered.
        /// </summary>
        int holdCounter_;

        /// <summary>
        /// Active replaces whatever step was running while the pointer is over the pop-up; leaving
        /// goes to Disappear, not back to that step.
        /// </summary>
        enum OpacityMode { Appear, Hold, Active, Disappear }
        /// <summary>
        /// Win32 show command that displays the window without activating it.
        /// </summary>
        private const int SW_SHOWNOACTIVATE = 4;

        /// <summary>
        /// Takes the window handle as an int, so Act passes Handle.ToInt32().
        /// </summary>
        [DllImport("user32")]
        public static extern int ShowWindow(int hwnd, int nCmdShow);

        /// <summary>
        /// Used on hover to bring the pop-up forward, with fAltTab passed as true.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        /// <summary>
        /// The position is set here and again in Act, so a change of working area between shows is
        /// still picked up.
        /// </summary>
        internal NotificationForm(TrayMenu trayMenu)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            this._TrayApp = trayMenu;
            // Bottom-right of the primary working area. A 1920x1040 area at 0,0 puts the 419x136
            // form at 1501,904.
            this.Top = Screen.PrimaryScreen.WorkingArea.Top + Screen.PrimaryScreen.WorkingArea.Height - this.Height;
            this.Left = Screen.PrimaryScreen.WorkingArea.Left + Screen.PrimaryScreen.WorkingArea.Width - this.Width;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components owns the timer, both image lists and the tooltip, so disposing it
            // releases them all.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.unavailableImg = new System.Windows.Forms.PictureBox();
            this.labelTitle = new System.Windows.Forms.Label();
            this.timerOpacity = new System.Windows.Forms.Timer(this.components);
            this.groupBoxAll = new System.Windows.Forms.GroupBox();
            this.linkLabelInfo = new System.Windows.Forms.LinkLabel();
            this.imageListButtons = new System.Windows.Forms.ImageList(this.components);
            this.imageListCallTypes = new System.Windows.Forms.ImageList(this.components);
            this.callInfoTooltip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.unavailableImg)).BeginInit();
            this.groupBoxAll.SuspendLayout();
            this.SuspendLayout();
            // 
            // unavailableImg
            // 
            this.unavailableImg.Image = global::Privatia.BELLALIN.ClientTrayApp.Properties.Resources.unavailable;
            this.unavailableImg.Location = new System.Drawing.Point(10, 18);
            this.unavailableImg.Name = "unavailableImg";
            this.unavailableImg.Size = new System.Drawing.Size(27, 27);
            this.unavailableImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.unavailableImg.TabIndex = 0;
            this.unavailableImg.TabStop = false;
            this.unavailableImg.MouseEnter += new System.EventHandler(this.NotificationForm_MouseEnter);
            this.unavailableImg.MouseLeave += new System.EventHandler(this.NotificationForm_MouseLeave);
            // 
            // labelTitle
            // 
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTitle.Location = new System.Drawing.Point(67, 18);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(241, 19);
            this.labelTitle.TabIndex = 3;
            this.labelTitle.Text = "Info Title";
            this.labelTitle.MouseEnter += new System.EventHandler(this.NotificationForm_MouseEnter);
            this.labelTitle.MouseLeave += new System.EventHandler(this.NotificationForm_MouseLeave);
            // 
            // timerOpacity
            // 
            this.timerOpacity.Tick += new System.EventHandler(this.timerOpacity_Tick);
            // 
            // groupBoxAll
            // 
            this.groupBoxAll.Controls.Add(this.unavailableImg);
            this.groupBoxAll.Controls.Add(this.labelTitle);
            this.groupBoxAll.Controls.Add(this.linkLabelInfo);
            this.groupBoxAll.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBoxAll.Location = new System.Drawing.Point(0, 0);
            this.groupBoxAll.Name = "groupBoxAll";
            this.groupBoxAll.Size = new System.Drawing.Size(419, 136);
            this.groupBoxAll.TabIndex = 4;
            this.groupBoxAll.TabStop = false;
            this.groupBoxAll.MouseEnter += new System.EventHandler(this.NotificationForm_MouseEnter);
            this.groupBoxAll.MouseLeave += new System.EventHandler(this.NotificationForm_MouseLeave);
            // 
            // linkLabelInfo
            // 
            this.linkLabelInfo.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabelInfo.Location = new System.Drawing.Point(64, 37);
            this.linkLabelInfo.Name = "linkLabelInfo";
            this.linkLabelInfo.Size = new System.Drawing.Size(343, 90);
            this.linkLabelInfo.TabIndex = 0;
            this.linkLabelInfo.TabStop = true;
            this.linkLabelInfo.Text = "Info";
            this.callInfoTooltip.SetToolTip(this.linkLabelInfo, "Call Info");
            this.linkLabelInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.LinkLabelCallInfo_LinkClicked);
            this.linkLabelInfo.MouseEnter += new System.EventHandler(this.NotificationForm_MouseEnter);
            this.linkLabelInfo.MouseLeave += new System.EventHandler(this.NotificationForm_MouseLeave);
            this.linkLabelInfo.MouseHover += new System.EventHandler(this.linkLabelCallInfo_MouseHover);
            // 
            // imageListButtons
            // 
            this.imageListButtons.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageListButtons.ImageSize = new System.Drawing.Size(18, 18);
            this.imageListButtons.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imageListCallTypes
            // 
            this.imageListCallTypes.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imageListCallTypes.ImageSize = new System.Drawing.Size(32, 32);
            this.imageListCallTypes.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // NotificationForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
            this.ClientSize = new System.Drawing.Size(419, 136);
            this.Controls.Add(this.groupBoxAll);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NotificationForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            this.MouseEnter += new System.EventHandler(this.NotificationForm_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.NotificationForm_MouseLeave);
            ((System.ComponentModel.ISupportInitialize)(this.unavailableImg)).EndInit();
            this.groupBoxAll.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Must run before Act on each reuse, because Done leaves the title, text and picture
        /// empty.
        /// </summary>
        internal void SetInformation(String title, String info)
        {
            labelTitle.Text = title;
            // Done clears the picture, so it is restored each time the form is reused.
            unavailableImg.Image = global::Privatia.BELLALIN.ClientTrayApp.Properties.Resources.unavailable;
            // HTML entities in info are decoded so they display as characters.
            linkLabelInfo.Text = HttpUtility.HtmlDecode(info);
            // Keeps the link out of the tab order, so it is not given keyboard focus.
            linkLabelInfo.TabStop = false;
        }

        /// <summary>
        /// Raises the client and then hides the pop-up.
        /// </summary>
        private void LinkLabelCallInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this._TrayApp.BringClientToFront();
            Done();
        }

        /// <summary>
        /// Called every Interval ms once Act enables the timer; each call moves the opacity one
        /// step or changes the mode.
        /// </summary>
        private void timerOpacity_Tick(object sender, System.EventArgs e)
        {
            double steps;

            switch (opacityMode_)
            {
                case OpacityMode.Appear:
                    // With the default 100 ms Interval this gives 10 steps of 0.04, about one
                    // second. Integer division means Interval must not exceed 1000 ms.
                    steps = 1000 / timerOpacity.Interval;
                    // Opacity rises 0.5, 0.54, … by 0.04 a tick; the first tick that finds it no
                    // longer below 0.9 switches to Hold.
                    if (this.Opacity < FinalInactiveOpacity)
                    {
                        this.Opacity += (FinalInactiveOpacity - InitialOpacity) / steps;
                    }
                    else
                    {
                        // The opacity stays where Appear left it.
                        opacityMode_ = OpacityMode.Hold;
                        holdCounter_ = 0;
                    }

                    break;
                case OpacityMode.Hold:
                    // 5000/100 = 50 ticks, about five seconds at full inactive opacity.
                    if (holdCounter_ < 5000 / timerOpacity.Interval)
                    {
                        holdCounter_++;
                    }
                    else
                    {
                        opacityMode_ = OpacityMode.Disappear;
                    }

                    break;
                // Also reached straight from Active or Hold when the pointer leaves.
                case OpacityMode.Disappear:
                    // The fade always restarts from 0.9, even when leaving the hovered state at 1.
                    if (this.Opacity > FinalInactiveOpacity)
                    {
                        this.Opacity = FinalInactiveOpacity;
                    }
                    // 30 steps of about 0.023 take three seconds from 0.9 down to 0.2.
                    steps = 3000 / timerOpacity.Interval;
                    if (this.Opacity > DisappearOpacity)
                    {
                        this.Opacity -= (FinalInactiveOpacity - DisappearOpacity) / steps;
                    }
                    else
                    {
                        // Runs once the opacity is at or below 0.2.
                        Done();
                    }
                    break;
                // Reapplied on every tick while hovered; the hold counter is left alone.
                case OpacityMode.Active:
                    this.Opacity = ActiveOpacity;
                    break;
                // Every enum value has its own case, so this runs only for a value outside the
                // enum.
                default:
                    return;
            }
        }

        /// <summary>
        /// Restarts the whole cycle, even if the pop-up is already showing.
        /// </summary>
        internal void Act()
        {
            // Shows without stealing focus and restarts the cycle from 0.5. Refresh paints before
            // the first tick.
            try
            {
                ShowWindow(this.Handle.ToInt32(), SW_SHOWNOACTIVATE);
            }
            catch (EntryPointNotFoundException)
            {
                // No user32 off Windows (Mono): shown the plain way.
                this.Show();
            }
            // Same corner calculation as the constructor.
            this.Top = Screen.PrimaryScreen.WorkingArea.Top + Screen.PrimaryScreen.WorkingArea.Height - this.Height;
            this.Left = Screen.PrimaryScreen.WorkingArea.Left + Screen.PrimaryScreen.WorkingArea.Width - this.Width;
            this.Opacity = InitialOpacity;
            this.Refresh();
            opacityMode_ = OpacityMode.Appear;
            timerOpacity.Enabled = true;
        }

        /// <summary>
        /// Hides rather than disposing, so the same instance is shown again by the next
        /// SetInformation and Act.
        /// </summary>
        internal void Done()
        {
            // Emptied so the next show does not flash old content before SetInformation runs.
            labelTitle.Text = "";
            linkLabelInfo.Text = "";
            unavailableImg.Image = null;
            this.Hide();
        }

        /// <summary>
        /// Wired to every child as well, since entering a child raises MouseLeave on its parent.
        /// </summary>
        private void NotificationForm_MouseEnter(object sender, System.EventArgs e)
        {
            opacityMode_ = OpacityMode.Active;
        }

        private void NotificationForm_MouseLeave(object sender, System.EventArgs e)
        {
            // Leaving cuts the hold short and starts the fade straight away.
            opacityMode_ = OpacityMode.Disappear;
        }

        /// <summary>
        /// Activates the pop-up when the pointer rests on the info text.
        /// </summary>
        private void linkLabelCallInfo_MouseHover(object sender, System.EventArgs e)
        {
            try
            {
                NotificationForm.SwitchToThisWindow(this.Handle, true);
            }
            catch (EntryPointNotFoundException)
            {
                // No user32 off Windows (Mono).
                this.Activate();
            }
        }
    }
}
