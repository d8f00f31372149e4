/*
 * A borderless, topmost popup with no taskbar entry that sits in the bottom-right corner of the
 * primary screen and announces a chat, VoIP call, email, voicemail or callback. The owning
 * TrayMenu fills it through SetInformation and then shows it with Act, which starts the opacity
 * timer. Each timer tick advances a fade state machine: Appear rises to 0.9, Hold waits about five
 * seconds, and Disappear fades toward 0.2 before Done hides the form. Pointer entry pins the form
 * fully opaque, and pointer exit starts the fade. Clicks forward to TrayMenu and then call Done,
 * which blanks the content and hides the form without closing it.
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
	/// Summary description for CallNotificationForm.
	/// </summary>
	public class CallNotificationForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.PictureBox pictureNewCall;
        private System.Windows.Forms.PictureBox pictureReject;
        private System.Windows.Forms.PictureBox picturePickUp;
		private System.Windows.Forms.Label labelTitle;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;
        private System.Windows.Forms.LinkLabel linkLabelCallInfo;
        private System.Windows.Forms.Timer timerOpacity;
        private System.Windows.Forms.GroupBox groupBoxAll;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.ImageList imageListButtons;
        private System.Windows.Forms.ImageList imageListCallTypes;
        private TrayMenu _TrayApp;
        private System.Windows.Forms.ToolTip callInfoTooltip;
        /// <summary>
        /// Kept from SetInformation so picturePickUp_Click can treat VoIP calls differently from
        /// the other call types.
        /// </summary>
        private CallType callType_;

        /// <summary>
        /// Active is entered only from the mouse-enter handlers and is left only through
        /// mouse-leave, which jumps straight to Disappear.
        /// </summary>
        enum OpacityMode { Appear, Hold, Active, Disappear }
        const double InitialOpacity = 0.5;
        const double FinalInactiveOpacity = 0.9;
        const double ActiveOpacity = 1;
        const double DisappearOpacity = 0.2;
        // Units per second
        const int AppearTime = 1;
        const int HoldTime = 5;
        const int DisappearTime = 3;
        OpacityMode opacityMode_;
        /// <summary>
        /// Counts timer ticks spent in Hold; it is reset each time Appear hands over to Hold.
        /// </summary>
        int holdCounter_;

        /// <summary>
        /// ShowWindow command that shows the window without activating it, so the popup does not
        /// take keyboard focus from the user's current application.
        /// </summary>
        private const int SW_SHOWNOACTIVATE = 4;

        [DllImport("user32")]
        public static extern int ShowWindow(int hwnd, int nCmdShow);

        [DllImport("user32.dll")]
        public static extern void SwitchToThisWindow(IntPtr hWnd, bool fAltTab);

        internal CallNotificationForm(TrayMenu trayMenu)
		{
			//
			// Required for Windows Form Designer support
            //
            InitializeComponent();
            this.linkLabel1.TabStop = false;
            this._TrayApp = trayMenu;
            // Bottom-right of the working area, which excludes the taskbar; e.g. a 1920x1040 area
            // at 0,0 and a 320x88 form give Top 952 and Left 1600.
            this.Top = Screen.PrimaryScreen.WorkingArea.Top + Screen.PrimaryScreen.WorkingArea.Height - this.Height;
            this.Left = Screen.PrimaryScreen.WorkingArea.Left + Screen.PrimaryScreen.WorkingArea.Width - this.Width;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CallNotificationForm));
            this.pictureNewCall = new System.Windows.Forms.PictureBox();
            this.pictureReject = new System.Windows.Forms.PictureBox();
            this.picturePickUp = new System.Windows.Forms.PictureBox();
            this.labelTitle = new System.Windows.Forms.Label();
            this.linkLabelCallInfo = new System.Windows.Forms.LinkLabel();
            this.timerOpacity = new System.Windows.Forms.Timer(this.components);
            this.groupBoxAll = new System.Windows.Forms.GroupBox();
            this.linkLabel1 = new System.Windows.Forms.LinkLabel();
            this.imageListButtons = new System.Windows.Forms.ImageList(this.components);
            this.imageListCallTypes = new System.Windows.Forms.ImageList(this.components);
            this.callInfoTooltip = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.pictureNewCall)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureReject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturePickUp)).BeginInit();
            this.groupBoxAll.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictureNewCall
            // 
            this.pictureNewCall.Image = ((System.Drawing.Image)(resources.GetObject("pictureNewCall.Image")));
            this.pictureNewCall.Location = new System.Drawing.Point(8, 16);
            this.pictureNewCall.Name = "pictureNewCall";
            this.pictureNewCall.Size = new System.Drawing.Size(40, 40);
            this.pictureNewCall.TabIndex = 0;
            this.pictureNewCall.TabStop = false;
            this.pictureNewCall.MouseEnter += new System.EventHandler(this.CallNotificationForm_MouseEnter);
            this.pictureNewCall.MouseLeave += new System.EventHandler(this.CallNotificationForm_MouseLeave);
            // 
            // pictureReject
            // 
            this.pictureReject.Cursor = System.Windows.Forms.Cursors.Default;
            this.pictureReject.Image = ((System.Drawing.Image)(resources.GetObject("pictureReject.Image")));
            this.pictureReject.Location = new System.Drawing.Point(32, 56);
            this.pictureReject.Name = "pictureReject";
            this.pictureReject.Size = new System.Drawing.Size(18, 18);
            this.pictureReject.TabIndex = 1;
            this.pictureReject.TabStop = false;
            this.pictureReject.Click += new System.EventHandler(this.pictureReject_Click);
            this.pictureReject.MouseEnter += new System.EventHandler(this.pictureReject_MouseEnter);
            this.pictureReject.MouseLeave += new System.EventHandler(this.pictureReject_MouseLeave);
            // 
            // picturePickUp
            // 
            this.picturePickUp.Cursor = System.Windows.Forms.Cursors.Default;
            this.picturePickUp.Image = ((System.Drawing.Image)(resources.GetObject("picturePickUp.Image")));
            this.picturePickUp.Location = new System.Drawing.Point(8, 56);
            this.picturePickUp.Name = "picturePickUp";
            this.picturePickUp.Size = new System.Drawing.Size(18, 18);
            this.picturePickUp.TabIndex = 2;
            this.picturePickUp.TabStop = false;
            this.picturePickUp.Click += new System.EventHandler(this.picturePickUp_Click);
            this.picturePickUp.MouseEnter += new System.EventHandler(this.picturePickUp_MouseEnter);
            this.picturePickUp.MouseLeave += new System.EventHandler(this.picturePickUp_MouseLeave);
            // 
            // labelTitle
            // 
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.labelTitle.Location = new System.Drawing.Point(56, 16);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(252, 16);
            this.labelTitle.TabIndex = 3;
            this.labelTitle.Text = "Call Info Title";
            this.labelTitle.MouseEnter += new System.EventHandler(this.CallNotificationForm_MouseEnter);
            this.labelTitle.MouseLeave += new System.EventHandler(this.CallNotificationForm_MouseLeave);
            // 
            // linkLabelCallInfo
            // 
            this.linkLabelCallInfo.LinkBehavior = System.Windows.Forms.LinkBehavior.HoverUnderline;
            this.linkLabelCallInfo.Location = new System.Drawing.Point(56, 32);
            this.linkLabelCallInfo.Name = "linkLabelCallInfo";
            this.linkLabelCallInfo.Size = new System.Drawing.Size(252, 48);
            this.linkLabelCallInfo.TabIndex = 0;
            this.linkLabelCallInfo.TabStop = true;
            this.linkLabelCallInfo.Text = "Call Info";
            this.callInfoTooltip.SetToolTip(this.linkLabelCallInfo, "Call Info");
            this.linkLabelCallInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelCallInfo_LinkClicked);
            this.linkLabelCallInfo.MouseEnter += new System.EventHandler(this.CallNotificationForm_MouseEnter);
            this.linkLabelCallInfo.MouseLeave += new System.EventHandler(this.CallNotificationForm_MouseLeave);
            this.linkLabelCallInfo.MouseHover += new System.EventHandler(this.linkLabelCallInfo_MouseHover);
            // 
            // timerOpacity
            // 
            this.timerOpacity.Tick += new System.EventHandler(this.timerOpacity_Tick);
            // 
            // groupBoxAll
            // 
            this.groupBoxAll.Controls.Add(this.linkLabel1);
            this.groupBoxAll.Controls.Add(this.pictureReject);
            this.groupBoxAll.Controls.Add(this.pictureNewCall);
            this.groupBoxAll.Controls.Add(this.labelTitle);
            this.groupBoxAll.Controls.Add(this.linkLabelCallInfo);
            this.groupBoxAll.Controls.Add(this.picturePickUp);
            this.groupBoxAll.Location = new System.Drawing.Point(0, 0);
            this.groupBoxAll.Name = "groupBoxAll";
            this.groupBoxAll.Size = new System.Drawing.Size(320, 88);
            this.groupBoxAll.TabIndex = 4;
            this.groupBoxAll.TabStop = false;
            this.groupBoxAll.MouseEnter += new System.EventHandler(this.CallNotificationForm_MouseEnter);
            this.groupBoxAll.MouseLeave += new System.EventHandler(this.CallNotificationForm_MouseLeave);
            // 
            // linkLabel1
            // 
            this.linkLabel1.Font = new System.Drawing.Font("Arial", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.linkLabel1.LinkBehavior = System.Windows.Forms.LinkBehavior.NeverUnderline;
            this.linkLabel1.Location = new System.Drawing.Point(308, 1);
            this.linkLabel1.Name = "linkLabel1";
            this.linkLabel1.Size = new System.Drawing.Size(10, 14);
            this.linkLabel1.TabIndex = 4;
            this.linkLabel1.TabStop = true;
            this.linkLabel1.Text = "x";
            this.linkLabel1.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabel1_LinkClicked);
            this.linkLabel1.MouseEnter += new System.EventHandler(this.CallNotificationForm_MouseEnter);
            this.linkLabel1.MouseLeave += new System.EventHandler(this.CallNotificationForm_MouseLeave);
            // 
            // imageListButtons
            // 
            this.imageListButtons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListButtons.ImageStream")));
            this.imageListButtons.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListButtons.Images.SetKeyName(0, "Call.png");
            this.imageListButtons.Images.SetKeyName(1, "HangUp.png");
            this.imageListButtons.Images.SetKeyName(2, "Call.png");
            this.imageListButtons.Images.SetKeyName(3, "HangUp.png");
            // 
            // imageListCallTypes
            // 
            this.imageListCallTypes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListCallTypes.ImageStream")));
            this.imageListCallTypes.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListCallTypes.Images.SetKeyName(0, "");
            this.imageListCallTypes.Images.SetKeyName(1, "");
            this.imageListCallTypes.Images.SetKeyName(2, "");
            this.imageListCallTypes.Images.SetKeyName(3, "voicemail1.png");
            this.imageListCallTypes.Images.SetKeyName(4, "callback.png");
            // 
            // CallNotificationForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(320, 88);
            this.Controls.Add(this.groupBoxAll);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.KeyPreview = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CallNotificationForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.TopMost = true;
            this.MouseEnter += new System.EventHandler(this.CallNotificationForm_MouseEnter);
            this.MouseLeave += new System.EventHandler(this.CallNotificationForm_MouseLeave);
            ((System.ComponentModel.ISupportInitialize)(this.pictureNewCall)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.pictureReject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picturePickUp)).EndInit();
            this.groupBoxAll.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Callers must call this before Act. A call type matched by no case leaves the image
        /// unchanged, which is null after a Done.
        /// </summary>
        internal void SetInformation(CallType callType, String title, String info, Boolean isPickupVisible, Boolean isRejectVisible)
        {
            callType_ = callType;

            switch (callType_)
            {
                case CallType.Chat:
                    pictureNewCall.Image = imageListCallTypes.Images[0];
                    break;

                case CallType.Voip:
                    pictureNewCall.Image = imageListCallTypes.Images[1];
                    break;

                case CallType.Email:
                    pictureNewCall.Image = imageListCallTypes.Images[2];
                    break;

                case CallType.Voicemail:
                    pictureNewCall.Image = imageListCallTypes.Images[3];
                    break;

                case CallType.Callback:
                    pictureNewCall.Image = imageListCallTypes.Images[4];
                    break;
            }
            labelTitle.Text = title;

            // The text arrives HTML-encoded and is decoded for display, e.g. "&amp;" becomes "&".
            linkLabelCallInfo.Text = HttpUtility.HtmlDecode(info);

            
            linkLabelCallInfo.TabStop = false;
            // Restores the close glyph, because Done blanks it.
            linkLabel1.Text = "x";
            linkLabel1.TabStop = false;

            picturePickUp.Visible = isPickupVisible;
            pictureReject.Visible = isRejectVisible;
        }

		private void linkLabelCallInfo_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
            _TrayApp.BringClientToFront();
            Done();
		}

        private void pictureReject_Click(object sender, System.EventArgs e)
        {
            _TrayApp.HangUp(true);
            Done();
        }

        private void picturePickUp_Click(object sender, System.EventArgs e)
        {
            _TrayApp.PickUp(true);
            // Both branches record the pickup first; only non-VoIP items also raise the client
            // window.
            if (callType_ != CallType.Voip)
            {
                _TrayApp.BringClientToFront();
            }
            Done();
        }

        private void timerOpacity_Tick(object sender, System.EventArgs e)
        {
            double steps;

            switch (opacityMode_)
            {
                case OpacityMode.Appear:
                    // Integer division, then widened: with the WinForms default interval of 100 ms
                    // this gives 10 steps of (0.9 - 0.5) / 10 = 0.04, so the fade-in lasts about
                    // one second.
                    steps = 1000/timerOpacity.Interval;
                    if (this.Opacity < FinalInactiveOpacity)
                    {
                        this.Opacity += (FinalInactiveOpacity - InitialOpacity) / steps;
                    }
                    else
                    {
                        opacityMode_ = OpacityMode.Hold;
                        holdCounter_ = 0;
                    }

                    break;
                case OpacityMode.Hold:
                    // At a 100 ms interval the limit is 50 ticks, about five seconds at 0.9
                    // opacity.
                    if (holdCounter_ < 5000 / timerOpacity.Interval)
                    {
                        holdCounter_++;
                    }
                    else
                    {
                        opacityMode_ = OpacityMode.Disappear;
                    }

                    break;
                case OpacityMode.Disappear:
                    // Leaving Active leaves opacity at 1.0; the clamp makes every fade start from
                    // 0.9 so the step size below matches.
                    if (this.Opacity > FinalInactiveOpacity)
                    {
                        this.Opacity = FinalInactiveOpacity;
                    }
                    // At 100 ms this is 30 steps of 0.7 / 30, about 0.023 each, so the form fades
                    // from 0.9 to 0.2 in roughly three seconds before Done is called.
                    steps = 3000/timerOpacity.Interval;
                    if (this.Opacity > DisappearOpacity)
                    {
                        this.Opacity -= (FinalInactiveOpacity - DisappearOpacity) / steps;
                    }
                    else
                    {
                        Done();
                    }
                    break;
                 case OpacityMode.Active:
                    // Reapplied on every tick while the pointer stays over the form, so no other
                    // phase advances.
                    this.Opacity = ActiveOpacity;
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Order matters here: the window is shown without activation, placed in the corner, set to
        /// 0.5 opacity and repainted before the timer starts Appear.
        /// </summary>
        internal void Act()
        {
            try
            {
                ShowWindow(this.Handle.ToInt32(), SW_SHOWNOACTIVATE);
            }
            catch (EntryPointNotFoundException)
            {
                // No user32 off Windows (Mono): shown the plain way.
                this.Show();
            }
            this.Top = Screen.PrimaryScreen.WorkingArea.Top + Screen.PrimaryScreen.WorkingArea.Height - this.Height;
            this.Left = Screen.PrimaryScreen.WorkingArea.Left + Screen.PrimaryScreen.WorkingArea.Width - this.Width;
            this.Opacity = InitialOpacity;
            this.Refresh();
            opacityMode_ = OpacityMode.Appear;
            timerOpacity.Enabled = true;
        }

        /// <summary>
        /// Hides rather than disposes, so the same instance can be filled and shown again.
        /// </summary>
        internal void Done()
        {
            labelTitle.Text = "";
            linkLabelCallInfo.Text = "";
            linkLabel1.Text = "";
            pictureNewCall.Image = null;
            this.Hide();
        }

        /// <summary>
        /// Every child control is wired to this handler and to the mouse-leave handler. Moving
        /// between children therefore fires a leave and then an enter, which returns the form to
        /// Active.
        /// </summary>
        private void CallNotificationForm_MouseEnter(object sender, System.EventArgs e)
        {
            opacityMode_ = OpacityMode.Active;
        }

        private void CallNotificationForm_MouseLeave(object sender, System.EventArgs e)
        {
            opacityMode_ = OpacityMode.Disappear;
        }

        private void linkLabel1_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
        {
            Done();
        }

        /// <summary>
        /// Brings the popup forward, then shows the whole text in a tooltip, since the fixed 252x48
        /// label can clip long info.
        /// </summary>
        private void linkLabelCallInfo_MouseHover(object sender, System.EventArgs e)
        {
            try
            {
                CallNotificationForm.SwitchToThisWindow(this.Handle, true);
            }
            catch (EntryPointNotFoundException)
            {
                // No user32 off Windows (Mono).
                this.Activate();
            }
            callInfoTooltip.Show(linkLabelCallInfo.Text, linkLabelCallInfo);
        }

        private void picturePickUp_MouseEnter(object sender, EventArgs e)
        {
            CallNotificationForm_MouseEnter(sender, e);
            // Index 2 is the hover picture and index 0 the normal one. The shared handler is
            // called first so hovering the button also holds the form opaque.
            picturePickUp.Image = imageListButtons.Images[2];
        }

        private void picturePickUp_MouseLeave(object sender, EventArgs e)
        {
            CallNotificationForm_MouseLeave(sender, e);
            picturePickUp.Image = imageListButtons.Images[0];
        }

        private void pictureReject_MouseEnter(object sender, EventArgs e)
        {
            CallNotificationForm_MouseEnter(sender, e);
            // Index 3 is the hover picture and index 1 the normal one, mirroring the pickup
            // button.
            pictureReject.Image = imageListButtons.Images[3];
        }

        private void pictureReject_MouseLeave(object sender, EventArgs e)
        {
            CallNotificationForm_MouseLeave(sender, e);
            pictureReject.Image = imageListButtons.Images[1];
        }

    }
}
