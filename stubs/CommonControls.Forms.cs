// Stand-in for the maker's CommonControls (not the maker's code), part 2 of 5: the form and dialog bases, the
// message, progress, sign-in and new-device dialogs, the splash screen and the communication-timeout dialog.
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using CommonLibrary;
using CommonLibrary.Devices;

namespace CommonControls.Forms
{
    public enum TypeOfMessage { Pass, Warning, Fail }

    /// <summary>The base of the program's forms: settings, the closing warning, child forms and message dialogs.</summary>
    public class FormBase : Form
    {
        protected static readonly Point PointZero = Point.Empty;
        protected static readonly Size SizeZero = Size.Empty;

        public FormBase()
        {
            PanelMain = new Panel { Name = "PanelMain", Dock = DockStyle.Fill };
            Controls.Add(PanelMain);
        }

        public Panel PanelMain { get; }

        /// <summary>Whether this form was opened by another form of the program (which then owns what it shares).</summary>
        public bool ChildForm { get; set; }

        /// <summary>Whether the program restarts when this form closes.</summary>
        public bool Restarting { get; set; }

        public bool IsFormClosing { get; protected set; }

        public bool WarningOnFormClosingEnabled { get; set; }

        protected virtual void LoadSettings()
        {
        }

        protected virtual void SaveSettings()
        {
        }

        /// <summary>Asks whether to stay open; true cancels the closing.</summary>
        protected virtual bool ShowCancelClosingDialog()
        {
            return ShowMessageDialog("Do you want to close " + Application.ProductName + "?", Text, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes;
        }

        /// <summary>A modal form closed from its title bar (or Close) answers Cancel, as in Windows Forms; Mono leaves None.</summary>
        protected override void OnClosing(CancelEventArgs e)
        {
            if (Modal && DialogResult == DialogResult.None)
            {
                DialogResult = DialogResult.Cancel;
            }
            base.OnClosing(e);
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            if (!e.Cancel && WarningOnFormClosingEnabled && !Restarting && e.CloseReason == CloseReason.UserClosing && ShowCancelClosingDialog())
            {
                e.Cancel = true;
            }
            IsFormClosing = !e.Cancel;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            base.OnFormClosed(e);
            if (Restarting && !ChildForm)
            {
                Application.Restart();
            }
        }

        private IWin32Window dialogOwner
        {
            get { return IsHandleCreated && Visible ? this : null; }
        }

        public DialogResult ShowMessageDialog(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            using (MessageDialog dialog = new MessageDialog(message, caption, buttons, icon))
            {
                return dialog.ShowDialog(dialogOwner);
            }
        }

        /// <summary>Shows a message with a "show this dialog again" check box, whose state comes back in showAgain.</summary>
        public DialogResult ShowMessageDialog(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon, ref bool showAgain)
        {
            using (MessageDialog dialog = new MessageDialog(message, caption, buttons, icon))
            {
                dialog.ShowThisDialogAgain = showAgain;
                DialogResult result = dialog.ShowDialog(dialogOwner);
                showAgain = dialog.ShowThisDialogAgain;
                return result;
            }
        }

        public void ShowErrorDialog(string message)
        {
            ShowMessageDialog(message, StringResourceManager.Instance.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        public DialogResult ShowSaveDataDialog(string message)
        {
            return ShowMessageDialog(message, Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }

        public void ShowNotImplementedDialog()
        {
            ShowMessageDialog("This function is not available.", Text, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        public void SetChildFormStartPosition(Form form)
        {
            form.StartPosition = FormStartPosition.Manual;
            form.Location = GetChildFormCenterLocation(form.Size);
        }

        public Form CreateNewChildForm(Type formType)
        {
            Form form = (Form)Activator.CreateInstance(formType);
            SetChildFormStartPosition(form);
            return form;
        }

        public DialogProgress CreateNewChildDialogProgress(string message, bool cancelEnabled, int seconds)
        {
            DialogProgress dialog = new DialogProgress(message, cancelEnabled, seconds);
            SetChildFormStartPosition(dialog);
            return dialog;
        }

        /// <summary>The location that centres a child of the given size on this form (on the screen when hidden).</summary>
        public Point GetChildFormCenterLocation(Size size)
        {
            Rectangle area = Visible && WindowState != FormWindowState.Minimized ? Bounds : Screen.PrimaryScreen.WorkingArea;
            return new Point(Math.Max(0, area.X + (area.Width - size.Width) / 2), Math.Max(0, area.Y + (area.Height - size.Height) / 2));
        }

        /// <summary>Enables or disables what the form shows (while a modeless dialog of its own is in front).</summary>
        public virtual void SetNativeEnabled(bool enabled)
        {
            ControlState.Enable(PanelMain, enabled);
        }

        protected void SetControlEnableState(Control control, bool state) { ControlState.Enable(control, state); }
        protected void SetControlEnableState(ToolStripItem item, bool state) { ControlState.Enable(item, state); }
        protected void SetControlVisibleState(Control control, bool state) { ControlState.Visible(control, state); }
        protected void SetControlVisibleState(ToolStripItem item, bool state) { ControlState.Visible(item, state); }
        protected void SetControlText(Control control, string text) { ControlState.Text(control, text); }
        protected void SetControlText(ToolStripItem item, string text) { ControlState.Text(item, text); }
    }

    /// <summary>The base of the program's dialogs; the title bar's help button shows HelpMessage.</summary>
    public class DialogBase : FormBase
    {
        public DialogBase()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            HelpButton = true;
        }

        public string HelpTitle { get; set; } = string.Empty;

        public string HelpMessage { get; set; } = string.Empty;

        /// <summary>A dialog centred on a small owner near the screen's edge is moved onto the screen.</summary>
        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            Location = new Point(Math.Max(0, Left), Math.Max(0, Top));
        }

        protected override void OnHelpButtonClicked(CancelEventArgs e)
        {
            base.OnHelpButtonClicked(e);
            e.Cancel = true;
            if (!string.IsNullOrEmpty(HelpMessage))
            {
                ShowMessageDialog(HelpMessage, HelpTitle, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
        }
    }

    /// <summary>A message with an icon and up to three buttons.</summary>
    public class MessageDialog : DialogBase
    {
        protected Panel panel1;
        protected Panel panel2;
        protected PictureBox pictureBoxImage;
        protected Label labelMessage;
        protected CheckBox checkBoxShowThisDialog;
        protected Button buttonOK;
        protected Button buttonCancel;
        protected Button buttonExtra;

        public MessageDialog(string message, string caption, MessageBoxButtons buttons, MessageBoxIcon icon)
        {
            HelpButton = false;
            panel1 = new Panel { Name = "panel1", Dock = DockStyle.Fill, Padding = new Padding(8) };
            // The buttons flow in from the right, wherever a derived dialog's designer puts them.
            panel2 = new FlowLayoutPanel { Name = "panel2", Dock = DockStyle.Bottom, Height = 40, FlowDirection = FlowDirection.RightToLeft, Padding = new Padding(8, 6, 8, 0) };
            pictureBoxImage = new PictureBox { Name = "pictureBoxImage", Size = new Size(32, 32), Location = new Point(8, 8), Image = iconImage(icon) };
            labelMessage = new Label { Name = "labelMessage", Location = new Point(48, 8), MaximumSize = new Size(480, 0), Text = message };
            checkBoxShowThisDialog = new CheckBox { Name = "checkBoxShowThisDialog", Text = "Show this dialog again", AutoSize = true, Margin = new Padding(3, 6, 3, 3), Visible = false };
            buttonOK = new Button { Name = "buttonOK", Size = new Size(75, 23), AutoSize = true };
            buttonCancel = new Button { Name = "buttonCancel", Size = new Size(75, 23), AutoSize = true };
            buttonExtra = new Button { Name = "buttonExtra", Size = new Size(75, 23), AutoSize = true };
            panel1.Controls.AddRange(new Control[] { pictureBoxImage, labelMessage });
            panel2.Controls.AddRange(new Control[] { buttonCancel, buttonExtra, buttonOK, checkBoxShowThisDialog });
            PanelMain.Controls.Add(panel1);
            PanelMain.Controls.Add(panel2);
            ClientSize = new Size(480, 120);
            Text = caption;
            setButtons(buttons);
            AcceptButton = buttonOK;
            UpdateSize();
            foreach (Button button in new[] { buttonOK, buttonExtra, buttonCancel })
            {
                button.Click += button_Click;
            }
        }

        public string Caption
        {
            get { return Text; }
            set { Text = value; }
        }

        public string Message
        {
            get { return labelMessage.Text; }
            set
            {
                labelMessage.Text = value;
                UpdateSize();
            }
        }

        public bool ShowThisDialogAgain
        {
            get { return checkBoxShowThisDialog.Checked; }
            set
            {
                checkBoxShowThisDialog.Checked = value;
                checkBoxShowThisDialog.Visible = true;
            }
        }

        /// <summary>A button closes the dialog also where it was shown without waiting for an answer (Show).</summary>
        private void button_Click(object sender, EventArgs e)
        {
            if (!Modal)
            {
                Close();
            }
        }

        private static Image iconImage(MessageBoxIcon icon)
        {
            switch (icon)
            {
                case MessageBoxIcon.Error: return SystemIcons.Error.ToBitmap();
                case MessageBoxIcon.Warning: return SystemIcons.Warning.ToBitmap();
                case MessageBoxIcon.Question: return SystemIcons.Question.ToBitmap();
                case MessageBoxIcon.Information: return SystemIcons.Information.ToBitmap();
                default: return null;
            }
        }

        private static void setButton(Button button, string text, DialogResult result)
        {
            button.Text = text;
            button.DialogResult = result;
            button.Visible = text != null;
        }

        private void setButtons(MessageBoxButtons buttons)
        {
            switch (buttons)
            {
                case MessageBoxButtons.OKCancel:
                    setButton(buttonOK, "OK", DialogResult.OK);
                    setButton(buttonExtra, null, DialogResult.None);
                    setButton(buttonCancel, "Cancel", DialogResult.Cancel);
                    break;
                case MessageBoxButtons.YesNo:
                    setButton(buttonOK, "Yes", DialogResult.Yes);
                    setButton(buttonExtra, null, DialogResult.None);
                    setButton(buttonCancel, "No", DialogResult.No);
                    break;
                case MessageBoxButtons.YesNoCancel:
                    setButton(buttonOK, "Yes", DialogResult.Yes);
                    setButton(buttonExtra, "No", DialogResult.No);
                    setButton(buttonCancel, "Cancel", DialogResult.Cancel);
                    break;
                case MessageBoxButtons.RetryCancel:
                    setButton(buttonOK, "Retry", DialogResult.Retry);
                    setButton(buttonExtra, null, DialogResult.None);
                    setButton(buttonCancel, "Cancel", DialogResult.Cancel);
                    break;
                case MessageBoxButtons.AbortRetryIgnore:
                    setButton(buttonOK, "Abort", DialogResult.Abort);
                    setButton(buttonExtra, "Retry", DialogResult.Retry);
                    setButton(buttonCancel, "Ignore", DialogResult.Ignore);
                    break;
                default:
                    setButton(buttonOK, "OK", DialogResult.OK);
                    setButton(buttonExtra, null, DialogResult.None);
                    setButton(buttonCancel, null, DialogResult.None);
                    break;
            }
            CancelButton = buttonCancel.Visible ? buttonCancel : buttonOK;
        }

        /// <summary>Fits the message (wrapped at its maximum width, every line shown) and the dialog to it.</summary>
        public void UpdateSize()
        {
            labelMessage.Size = TextRenderer.MeasureText(labelMessage.Text, labelMessage.Font, new Size(labelMessage.MaximumSize.Width, int.MaxValue), TextFormatFlags.WordBreak);
            ClientSize = new Size(Math.Max(ClientSize.Width, labelMessage.Width + 64), Math.Max(48, labelMessage.Height + 16) + panel2.Height + 8);
        }
    }

    /// <summary>Shows progress over a number of seconds, then closes with OK.</summary>
    public class DialogProgress : DialogBase
    {
        private readonly ProgressBar progressBar;
        private readonly System.Windows.Forms.Timer timer;
        private readonly Stopwatch watch = new Stopwatch();
        private readonly int seconds;

        public DialogProgress(string message, bool cancelEnabled, int seconds)
        {
            this.seconds = Math.Max(0, seconds);
            HelpButton = false;
            ControlBox = cancelEnabled;
            Text = message;
            ClientSize = new Size(360, 80);
            Label label = new Label { Text = message, Dock = DockStyle.Top, Height = 30, TextAlign = ContentAlignment.MiddleCenter };
            progressBar = new ProgressBar { Dock = DockStyle.Top, Maximum = Math.Max(1, this.seconds * 10) };
            PanelMain.Controls.Add(progressBar);
            PanelMain.Controls.Add(label);
            timer = new System.Windows.Forms.Timer { Interval = 100 };
            timer.Tick += timer_Tick;
        }

        public void TimerProgressStart()
        {
            watch.Restart();
            timer.Start();
        }

        private void timer_Tick(object sender, EventArgs e)
        {
            progressBar.Value = (int)Math.Min(progressBar.Maximum, watch.ElapsedMilliseconds / 100);
            if (watch.Elapsed.TotalSeconds >= seconds)
            {
                timer.Stop();
                DialogResult = DialogResult.OK;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                timer.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    /// <summary>Sign-in. The sign-in service is not rebuilt: the stand-in refuses every login.</summary>
    public class DialogLogin : DialogBase
    {
        private readonly TextBox textBoxUserName = new TextBox { Name = "textBoxUserName", Location = new Point(90, 12), Width = 150 };
        private readonly TextBox textBoxPassword = new TextBox { Name = "textBoxPassword", Location = new Point(90, 40), Width = 150, UseSystemPasswordChar = true };

        /// <summary>Checks a user name and password; refuses all. Only a test may put another check here.</summary>
        public static Func<string, string, bool> CheckLogin { get; set; } = (userName, password) => false;

        public DialogLogin()
        {
            Text = "Login";
            ClientSize = new Size(260, 110);
            Button buttonOk = new Button { Name = "buttonOk", Text = "OK", Location = new Point(84, 74), DialogResult = DialogResult.OK };
            Button buttonCancel = new Button { Name = "buttonCancel", Text = "Cancel", Location = new Point(165, 74), DialogResult = DialogResult.Cancel };
            PanelMain.Controls.AddRange(new Control[]
            {
                new Label { Text = "User name", Location = new Point(12, 15), AutoSize = true }, textBoxUserName,
                new Label { Text = "Password", Location = new Point(12, 43), AutoSize = true }, textBoxPassword, buttonOk, buttonCancel
            });
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        public bool ValidLogin { get; private set; }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            ValidLogin = DialogResult == DialogResult.OK && CheckLogin(textBoxUserName.Text, textBoxPassword.Text);
            base.OnFormClosing(e);
        }
    }

    /// <summary>Asks for a new network device's address; OK builds it through UpdateNetworkDevice.</summary>
    public class DialogAddNewNetworkDevice : DialogBase
    {
        protected Label labelIpAddress;
        protected UserControls.TextBoxIPv4Address textBoxIpAddress;
        protected Button buttonOk;
        protected Button buttonCancel;

        public DialogAddNewNetworkDevice()
        {
            labelIpAddress = new Label { Name = "labelIpAddress", Text = StringResourceManager.Instance.IpAddress, AutoSize = true, Location = new Point(9, 15) };
            textBoxIpAddress = new UserControls.TextBoxIPv4Address { Name = "textBoxIpAddress", Location = new Point(86, 12), Size = new Size(128, 20) };
            // OK and Cancel keep to the bottom, where a derived dialog that hides a part and shrinks expects them.
            buttonOk = new Button { Name = "buttonOk", Text = StringResourceManager.Instance.OK, Size = new Size(75, 23), Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            buttonCancel = new Button { Name = "buttonCancel", Text = StringResourceManager.Instance.Cancel, Size = new Size(75, 23), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Bottom | AnchorStyles.Left };
            buttonOk.Click += buttonOk_Click;
            PanelMain.Controls.AddRange(new Control[] { labelIpAddress, textBoxIpAddress, buttonOk, buttonCancel });
            AcceptButton = buttonOk;
            CancelButton = buttonCancel;
        }

        public string IpAddress
        {
            get { return textBoxIpAddress.IpAddress; }
            set { textBoxIpAddress.IpAddress = value; }
        }

        public INetworkDevice NetworkDevice { get; protected set; }

        protected virtual void UpdateNetworkDevice()
        {
        }

        private void buttonOk_Click(object sender, EventArgs e)
        {
            UpdateNetworkDevice();
            DialogResult = DialogResult.OK;
        }

        /// <summary>Only an IPv4 address closes the dialog with OK; else it says so and stays open.</summary>
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            System.Net.IPAddress address;
            bool ipv4 = IpAddress.Split('.').Length == 4 && System.Net.IPAddress.TryParse(IpAddress, out address)
                && address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork;
            if (!e.Cancel && DialogResult == DialogResult.OK && !ipv4)
            {
                ShowErrorDialog("Please enter a valid IP address.");
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }
    }

    /// <summary>The splash screen: runs on its own thread and shows the start's status lines.</summary>
    public class FormSplashScreen : Form
    {
        private static readonly object splashLock = new object();
        private static FormSplashScreen splash;
        private static string pendingText = string.Empty;
        private static bool closeRequested;
        private readonly Label labelStatus;

        private FormSplashScreen()
        {
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterScreen;
            ClientSize = new Size(360, 120);
            Text = Application.ProductName;
            labelStatus = new Label { Dock = DockStyle.Bottom, Height = 30, TextAlign = ContentAlignment.MiddleLeft };
            Controls.Add(new Label { Dock = DockStyle.Fill, Text = Application.ProductName, Font = new Font(Font.FontFamily, 20), TextAlign = ContentAlignment.MiddleCenter });
            Controls.Add(labelStatus);
        }

        public static void ShowSplashScreen()
        {
            lock (splashLock)
            {
                if (closeRequested)
                {
                    closeRequested = false;
                    return;
                }
                splash = new FormSplashScreen();
                splash.labelStatus.Text = pendingText;
            }
            Application.Run(splash);
            lock (splashLock)
            {
                splash = null;
            }
        }

        public static void UdpateStatusText(string text)
        {
            Debugging.TRACE_EVENT(TraceEventType.Information, Debugging.TRACE_TAG_INFORMATION, "Splash: " + text);
            lock (splashLock)
            {
                pendingText = text;
                if (splash != null && splash.IsHandleCreated)
                {
                    splash.BeginInvoke((Action)(() => splash.labelStatus.Text = text));
                }
            }
        }

        public static void UdpateStatusTextWithStatus(string text, TypeOfMessage status)
        {
            UdpateStatusText(status == TypeOfMessage.Pass ? text : status + ": " + text);
        }

        public static void CloseSplashScreen()
        {
            lock (splashLock)
            {
                if (splash == null)
                {
                    closeRequested = true;
                    return;
                }
                if (splash.IsHandleCreated)
                {
                    FormSplashScreen closing = splash;
                    closing.BeginInvoke((Action)closing.Close);
                }
                else
                {
                    closeRequested = true;
                }
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            lock (splashLock)
            {
                if (closeRequested)
                {
                    closeRequested = false;
                    Close();
                }
            }
        }
    }

    /// <summary>Tells that a device did not answer.</summary>
    public class NetworkDeviceDialogCommunicationTimeout : DialogBase
    {
        private readonly Label labelMessage = new Label { Dock = DockStyle.Fill, Padding = new Padding(8) };
        private readonly string deviceText;
        private readonly string endPoint;
        private bool showPortNumber = true;

        public NetworkDeviceDialogCommunicationTimeout(ICommunicationsDevice device, DeviceCommunicationTimeoutEventArgs e)
        {
            HelpButton = false;
            Text = "Communication Timeout";
            ClientSize = new Size(360, 100);
            deviceText = device.DeviceName;
            endPoint = e.EndPoint;
            Button buttonOk = new Button { Text = StringResourceManager.Instance.OK, Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            buttonOk.Click += (sender, args) => Close();
            PanelMain.Controls.Add(labelMessage);
            PanelMain.Controls.Add(buttonOk);
            updateMessage();
        }

        public bool ShowPortNumber
        {
            get { return showPortNumber; }
            set
            {
                showPortNumber = value;
                updateMessage();
            }
        }

        private void updateMessage()
        {
            string address = showPortNumber ? endPoint : endPoint.Split(':')[0];
            labelMessage.Text = "The device " + deviceText + " at " + address + " does not answer.";
        }
    }
}
