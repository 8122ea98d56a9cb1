/*
 * Runs a Windows Forms front end that polls a one- or two-channel optical power meter once a
 * second, and lets the user change range, auto-range and run/hold, or send raw commands from a
 * terminal panel. Main builds shared comm, data and communication-thread objects in static fields,
 * starts that thread, then runs the form; the form's timer calls Connect on its first tick and
 * UpdateFromInstrument on later ticks. Connect reads identity and settings into the shared data
 * object through GetSettings. Each poll sends one semicolon-joined query per active channel,
 * splits the comma-separated reply and copies power, wavelength, range, auto-range and error text
 * to the controls. All instrument traffic goes through SendCommand or Query, which hold a monitor
 * on the form, and the flags m_bBusy, m_bControlChange and m_bFirstConnect keep ticks, user
 * actions and first-connect work from overlapping.
 */
namespace PMWinApp
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Summary description for frmMain.
    /// </summary>
    public class frmMain : System.Windows.Forms.Form
    {
        /// <summary>
        /// Set by the range and auto-range handlers while they send, and cleared afterwards. While
        /// it is true the timer tick skips polling and the button refresh, so a tick delivered
        /// during that send does not overwrite the change.
        /// </summary>
        private bool m_bControlChange=false;
        /// <summary>
        /// Re-entry guard for timerClock_Elapsed. Modal message boxes shown from Connect,
        /// Disconnect or Initialize pump messages, so another tick can arrive while one is still
        /// running; that tick returns at once.
        /// </summary>
        private bool m_bBusy=false;
        /// <summary>
        /// True until the first timer tick, which uses it to make the first connection attempt
        /// instead of the usual connected check.
        /// </summary>
        private bool m_bFirstTime=true;
        /// <summary>
        /// Makes the first successful poll after a connection call Initialize with a non -1 value,
        /// which syncs the range buttons and shows the detection message. Disconnect sets it back
        /// to true, so every new connection repeats this.
        /// </summary>
        private bool m_bFirstConnect = true;
        /// <summary>
        /// Only stores the flag in the shared data object; UpdateFromInstrument reads it on each
        /// poll to drive the demo sequence. Called from the toolbar toggle and the Tools menu item.
        /// </summary>
        public void DemoModeEnable(bool bEnable)
        {
            m_myData.m_bDemoMode = bEnable;
        }
        /// <summary>
        /// Counts error-free polls since the last displayed instrument error. It starts at 10, so
        /// no settings reread happens at startup. An error reply resets it to 0, the next poll
        /// rereads settings because it is 0, and when it climbs back to 10 the error panel is
        /// refreshed once with the current error field.
        /// </summary>
        private int m_nErrDiplayLoops= 10;
        /// <summary>
        /// Milliseconds Query busy-waits between sending a query and reading its reply. At 0, Delay
        /// returns after one clock check.
        /// </summary>
        private int m_nDelay = 0;
        /// <summary>
        /// Chooses whether SendCommand and Query go through the communication thread object or call
        /// the comm object directly. It starts false, so the direct path is used unless it is set.
        /// </summary>
        private bool m_bThreading=false;

        /// <summary>
        /// Static so Main, which runs before any form exists, can create the comm and data objects
        /// and the form's instance methods can share them. Main fills each instance field from its
        /// factory's GetInstance.
        /// </summary>
        static private CInstrumentComm    m_myCommFactory;
        static private CInstrumentCommInstance  m_myComm;

        /// <summary>
        /// The thread object whose CommThread method runs on m_myCommThreadInstance. Dispose clears
        /// its m_bAlive flag, and SendCommand and Query use it only when m_bThreading is true.
        /// </summary>
        static private CCommunicationThread     m_myCommThread;
        /// <summary>
        /// Created with default settings, so it is a foreground thread; the process keeps running
        /// until CommThread returns.
        /// </summary>
        static private System.Threading.Thread  m_myCommThreadInstance;

        static private CData  m_myDataFactory;
        static private CDataInstance  m_myData;

        private System.Windows.Forms.Panel frmChannel1;
        private System.Windows.Forms.Panel frmChannel2;
        private System.Windows.Forms.Panel frmGraph;
        private System.Windows.Forms.Label labelCh1;
        private System.Windows.Forms.Label labelCh2;
        private System.Windows.Forms.Label labelGraph;
        private System.Windows.Forms.TextBox txtCh1Mode;
        private System.Windows.Forms.TextBox txtCh2Mode;
        private System.Windows.Forms.TextBox txtCh1Power;
        private System.Windows.Forms.Label labelCh1Power;
        private System.Windows.Forms.Label labelCh1Units;
        private System.Windows.Forms.Label labelCh2Units;
        private System.Windows.Forms.Label labelCh2Power;
        private System.Windows.Forms.TextBox txtCh2Power;
        private System.Windows.Forms.ProgressBar progressBarCh1;
        private System.Windows.Forms.ProgressBar progressBarCh2;
        private System.Windows.Forms.Label labelCh1Graph;
        private System.Windows.Forms.Label labelCh1Range;
        private System.Windows.Forms.TextBox txtCh1Range;
        private System.Windows.Forms.TrackBar tbarCh1Range;
        private System.Windows.Forms.TextBox txtCh2Range;
        private System.Windows.Forms.Label labelCh2Range;
        private System.Windows.Forms.TrackBar tbarCh2Range;
        private System.Windows.Forms.TextBox txtCh1Wavelength;
        private System.Windows.Forms.Label labelCh1WaveUnits;
        private System.Windows.Forms.Label labelCh1Wavelength;
        private System.Windows.Forms.Label labelCh2WaveUnits;
        private System.Windows.Forms.TextBox txtCh2Wavelength;
        private System.Windows.Forms.CheckBox checkCh1Stop;
        private System.Windows.Forms.CheckBox checkCh2Stop;
        /// <summary>
        /// Channel A range buttons: radioButton0 to radioButton7 carry the texts "0" to "7" and
        /// share the frmChannel1 container, so they act as one radio group. Range1Change maps the
        /// checked one to the range number sent.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButton7;
        private System.Windows.Forms.RadioButton radioButton6;
        private System.Windows.Forms.RadioButton radioButton5;
        private System.Windows.Forms.RadioButton radioButton4;
        private System.Windows.Forms.RadioButton radioButton3;
        private System.Windows.Forms.RadioButton radioButton2;
        private System.Windows.Forms.RadioButton radioButton1;
        private System.Windows.Forms.RadioButton radioButton0;
        private System.Windows.Forms.Label labelCh1GraphStart;
        private System.Windows.Forms.Label labelCh1GraphEnd;
        private System.Windows.Forms.Label labelCh2GraphStart;
        private System.Windows.Forms.Label labelCh2GraphEnd;
        private System.Windows.Forms.TextBox txtCommand;
        private System.Windows.Forms.TextBox txtLog;
        private System.Windows.Forms.Button btnSend;
        private System.Windows.Forms.Label labelCh2Wavelength;
        private System.Windows.Forms.Button btnCommLight;
        /// <summary>
        /// Channel B range buttons: radioButton8 to radioButton15 carry the texts "0" to "7" in the
        /// frmChannel2 group and are handled by Range2Change.
        /// </summary>
        private System.Windows.Forms.RadioButton radioButton15;
        private System.Windows.Forms.RadioButton radioButton14;
        private System.Windows.Forms.RadioButton radioButton13;
        private System.Windows.Forms.RadioButton radioButton12;
        private System.Windows.Forms.RadioButton radioButton11;
        private System.Windows.Forms.RadioButton radioButton10;
        private System.Windows.Forms.RadioButton radioButton9;
        private System.Windows.Forms.RadioButton radioButton8;
        private System.Windows.Forms.Button btnCh1AutoRange;
        private System.Windows.Forms.Button btnCh2AutoRange;
        private System.Windows.Forms.MenuItem menuToolsConnect;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.ToolBarButton toolDemo;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem menuToolsDemo;
        private System.Windows.Forms.Label labelCh2Graph;
        private System.Windows.Forms.StatusBar StatusBar;
        private System.Windows.Forms.ToolBarButton toolConnect;
        private System.Windows.Forms.MainMenu ctlMenu;
        private System.Windows.Forms.MenuItem menuFile;
        private System.Windows.Forms.MenuItem menuView;
        private System.Windows.Forms.MenuItem menuTools;
        private System.Windows.Forms.MenuItem menuHelp;
        private System.Windows.Forms.ToolBarButton toolOptions;
        private System.Windows.Forms.ToolBarButton toolExit;
        private System.Windows.Forms.ToolBarButton toolHelp;
        private System.Windows.Forms.ToolBarButton toolSeparator1;
        private System.Windows.Forms.ToolBarButton toolSeparator2;
        private System.Windows.Forms.ToolBarButton toolSeparator3;
        private System.Windows.Forms.Panel frmPanel;
        private System.Windows.Forms.StatusBarPanel sbStatusText;
        private System.Windows.Forms.StatusBarPanel sbErrors;
        private System.Windows.Forms.StatusBarPanel sbDate;
        private System.Windows.Forms.StatusBarPanel sbTime;
        /// <summary>
        /// A System.Timers.Timer whose SynchronizingObject is the form, so Elapsed is marshalled
        /// onto the UI thread and can touch controls directly. It fires every 1000 ms once the
        /// constructor enables it.
        /// </summary>
        private System.Timers.Timer timerClock;
        private System.Windows.Forms.MenuItem menuFileExit;
        private System.Windows.Forms.MenuItem menuViewToolbar;
        private System.Windows.Forms.MenuItem menuViewChannel1;
        private System.Windows.Forms.MenuItem menuViewChannel2;
        private System.Windows.Forms.MenuItem menuViewGraphs;
        private System.Windows.Forms.MenuItem menuViewStatus;
        private System.Windows.Forms.MenuItem menuToolsOptions;
        private System.Windows.Forms.MenuItem menuHelpAbout;
        private System.Windows.Forms.ToolBar ToolBar;
        private System.Windows.Forms.ImageList iconImages;
        private System.Windows.Forms.ToolBarButton toolSeparator0;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Windows Forms needs the single-threaded apartment on the UI thread, which
        /// Application.Run uses here.
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The shared objects are created before the form, because the communication thread and
            // the form's constructor and timer all use them.
            m_myCommFactory = new CInstrumentComm();
            m_myComm = m_myCommFactory.GetInstance();

            m_myDataFactory = new CData();
            m_myData = m_myDataFactory.GetInstance();

            m_myCommThread = new CCommunicationThread();
            // CommThread is started before the form is created, so it runs alongside the whole UI
            // lifetime.
            m_myCommThreadInstance = new System.Threading.Thread(new System.Threading.ThreadStart(m_myCommThread.CommThread));

            // Only thread start failures are caught and shown; the form still runs afterwards.
            try
            {
                m_myCommThreadInstance.Start();
            }
            catch (System.Threading.ThreadStateException e)
            {
                MessageBox.Show(e.ToString(), "Optical Power Meter Application", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch (System.Threading.ThreadInterruptedException e)
            {
                MessageBox.Show(e.ToString(), "Optical Power Meter Application", 
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            // Blocks until the main form closes.
            Application.Run(new frmMain());
        }

        public frmMain()
        {
            // The designer code must run first so the controls exist before FormLayout and the
            // timer touch them.
            InitializeComponent();

            FormLayout();

            // Enabled last, so the first tick, about one second later, finds a fully built form
            // and makes the first connection attempt.
            timerClock.Enabled = true;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // Only on an explicit dispose are the connection and the thread flag handled;
            // finalizer-driven disposal goes straight to the base class.
            if(disposing)
            {
                // Disconnect is called directly rather than through the form's Disconnect, so no
                // message box appears while the form is closing.
                if(m_myComm.Connected)
                {
                    m_myComm.Disconnect();
                }

                // Signals the communication thread object through its shared flag; since that
                // thread is a foreground thread, the process keeps running until CommThread
                // returns.
                m_myCommThread.m_bAlive = false;

                if (components != null)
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
            System.Configuration.AppSettingsReader configurationAppSettings = new System.Configuration.AppSettingsReader();
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMain));
            this.ctlMenu = new System.Windows.Forms.MainMenu(this.components);
            this.menuFile = new System.Windows.Forms.MenuItem();
            this.menuFileExit = new System.Windows.Forms.MenuItem();
            this.menuView = new System.Windows.Forms.MenuItem();
            this.menuViewToolbar = new System.Windows.Forms.MenuItem();
            this.menuViewChannel1 = new System.Windows.Forms.MenuItem();
            this.menuViewChannel2 = new System.Windows.Forms.MenuItem();
            this.menuViewGraphs = new System.Windows.Forms.MenuItem();
            this.menuViewStatus = new System.Windows.Forms.MenuItem();
            this.menuTools = new System.Windows.Forms.MenuItem();
            this.menuToolsOptions = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.menuToolsConnect = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.menuToolsDemo = new System.Windows.Forms.MenuItem();
            this.menuHelp = new System.Windows.Forms.MenuItem();
            this.menuHelpAbout = new System.Windows.Forms.MenuItem();
            this.StatusBar = new System.Windows.Forms.StatusBar();
            this.sbStatusText = new System.Windows.Forms.StatusBarPanel();
            this.sbErrors = new System.Windows.Forms.StatusBarPanel();
            this.sbDate = new System.Windows.Forms.StatusBarPanel();
            this.sbTime = new System.Windows.Forms.StatusBarPanel();
            this.ToolBar = new System.Windows.Forms.ToolBar();
            this.toolSeparator0 = new System.Windows.Forms.ToolBarButton();
            this.toolConnect = new System.Windows.Forms.ToolBarButton();
            this.toolSeparator1 = new System.Windows.Forms.ToolBarButton();
            this.toolOptions = new System.Windows.Forms.ToolBarButton();
            this.toolSeparator2 = new System.Windows.Forms.ToolBarButton();
            this.toolHelp = new System.Windows.Forms.ToolBarButton();
            this.toolSeparator3 = new System.Windows.Forms.ToolBarButton();
            this.toolExit = new System.Windows.Forms.ToolBarButton();
            this.toolDemo = new System.Windows.Forms.ToolBarButton();
            this.iconImages = new System.Windows.Forms.ImageList(this.components);
            this.frmPanel = new System.Windows.Forms.Panel();
            this.btnCommLight = new System.Windows.Forms.Button();
            this.frmGraph = new System.Windows.Forms.Panel();
            this.btnSend = new System.Windows.Forms.Button();
            this.txtLog = new System.Windows.Forms.TextBox();
            this.txtCommand = new System.Windows.Forms.TextBox();
            this.labelGraph = new System.Windows.Forms.Label();
            this.frmChannel2 = new System.Windows.Forms.Panel();
            this.progressBarCh2 = new System.Windows.Forms.ProgressBar();
            this.btnCh2AutoRange = new System.Windows.Forms.Button();
            this.labelCh2GraphEnd = new System.Windows.Forms.Label();
            this.labelCh2GraphStart = new System.Windows.Forms.Label();
            this.radioButton15 = new System.Windows.Forms.RadioButton();
            this.radioButton14 = new System.Windows.Forms.RadioButton();
            this.radioButton13 = new System.Windows.Forms.RadioButton();
            this.radioButton12 = new System.Windows.Forms.RadioButton();
            this.radioButton11 = new System.Windows.Forms.RadioButton();
            this.radioButton10 = new System.Windows.Forms.RadioButton();
            this.radioButton9 = new System.Windows.Forms.RadioButton();
            this.radioButton8 = new System.Windows.Forms.RadioButton();
            this.checkCh2Stop = new System.Windows.Forms.CheckBox();
            this.labelCh2WaveUnits = new System.Windows.Forms.Label();
            this.txtCh2Wavelength = new System.Windows.Forms.TextBox();
            this.labelCh2Wavelength = new System.Windows.Forms.Label();
            this.txtCh2Range = new System.Windows.Forms.TextBox();
            this.labelCh2Range = new System.Windows.Forms.Label();
            this.tbarCh2Range = new System.Windows.Forms.TrackBar();
            this.labelCh2Units = new System.Windows.Forms.Label();
            this.labelCh2Power = new System.Windows.Forms.Label();
            this.txtCh2Power = new System.Windows.Forms.TextBox();
            this.txtCh2Mode = new System.Windows.Forms.TextBox();
            this.labelCh2 = new System.Windows.Forms.Label();
            this.labelCh2Graph = new System.Windows.Forms.Label();
            this.frmChannel1 = new System.Windows.Forms.Panel();
            this.btnCh1AutoRange = new System.Windows.Forms.Button();
            this.labelCh1GraphEnd = new System.Windows.Forms.Label();
            this.labelCh1GraphStart = new System.Windows.Forms.Label();
            this.radioButton7 = new System.Windows.Forms.RadioButton();
            this.radioButton6 = new System.Windows.Forms.RadioButton();
            this.radioButton5 = new System.Windows.Forms.RadioButton();
            this.radioButton4 = new System.Windows.Forms.RadioButton();
            this.radioButton3 = new System.Windows.Forms.RadioButton();
            this.radioButton2 = new System.Windows.Forms.RadioButton();
            this.radioButton1 = new System.Windows.Forms.RadioButton();
            this.radioButton0 = new System.Windows.Forms.RadioButton();
            this.checkCh1Stop = new System.Windows.Forms.CheckBox();
            this.labelCh1WaveUnits = new System.Windows.Forms.Label();
            this.txtCh1Wavelength = new System.Windows.Forms.TextBox();
            this.labelCh1Wavelength = new System.Windows.Forms.Label();
            this.txtCh1Range = new System.Windows.Forms.TextBox();
            this.labelCh1Range = new System.Windows.Forms.Label();
            this.tbarCh1Range = new System.Windows.Forms.TrackBar();
            this.labelCh1Units = new System.Windows.Forms.Label();
            this.labelCh1Power = new System.Windows.Forms.Label();
            this.txtCh1Power = new System.Windows.Forms.TextBox();
            this.txtCh1Mode = new System.Windows.Forms.TextBox();
            this.labelCh1 = new System.Windows.Forms.Label();
            this.progressBarCh1 = new System.Windows.Forms.ProgressBar();
            this.labelCh1Graph = new System.Windows.Forms.Label();
            this.timerClock = new System.Timers.Timer();
            ((System.ComponentModel.ISupportInitialize)(this.sbStatusText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbErrors)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbTime)).BeginInit();
            this.frmPanel.SuspendLayout();
            this.frmGraph.SuspendLayout();
            this.frmChannel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbarCh2Range)).BeginInit();
            this.frmChannel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbarCh1Range)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.timerClock)).BeginInit();
            this.SuspendLayout();
        // 
        // ctlMenu
        // 
            this.ctlMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                    this.menuFile,
                                                                                    this.menuView,
                                                                                    this.menuTools,
                                                                                    this.menuHelp});
        // 
        // menuFile
        // 
            this.menuFile.Index = 0;
            this.menuFile.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                     this.menuFileExit});
            this.menuFile.Text = "&File";
        // 
        // menuFileExit
        // 
            this.menuFileExit.Index = 0;
            this.menuFileExit.Text = "E&xit";
            this.menuFileExit.Click += new System.EventHandler(this.menuFileExit_Click);
        // 
        // menuView
        // 
            this.menuView.Index = 1;
            this.menuView.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                     this.menuViewToolbar,
                                                                                     this.menuViewChannel1,
                                                                                     this.menuViewChannel2,
                                                                                     this.menuViewGraphs,
                                                                                     this.menuViewStatus});
            this.menuView.Text = "&View";
        // 
        // menuViewToolbar
        // 
            this.menuViewToolbar.Checked = true;
            this.menuViewToolbar.Index = 0;
            this.menuViewToolbar.Text = "Tool&bar";
            this.menuViewToolbar.Click += new System.EventHandler(this.menuViewToolbar_Click);
        // 
        // menuViewChannel1
        // 
            this.menuViewChannel1.Checked = true;
            this.menuViewChannel1.Enabled = false;
            this.menuViewChannel1.Index = 1;
            this.menuViewChannel1.Text = "Channel &A";
            this.menuViewChannel1.Visible = false;
            this.menuViewChannel1.Click += new System.EventHandler(this.menuViewChannel1_Click);
        // 
        // menuViewChannel2
        // 
            this.menuViewChannel2.Checked = true;
            this.menuViewChannel2.Enabled = false;
            this.menuViewChannel2.Index = 2;
            this.menuViewChannel2.Text = "Channel &B";
            this.menuViewChannel2.Visible = false;
            this.menuViewChannel2.Click += new System.EventHandler(this.menuViewChannel2_Click);
        // 
        // menuViewGraphs
        // 
            this.menuViewGraphs.Index = 3;
            this.menuViewGraphs.Text = "&Terminal";
            this.menuViewGraphs.Click += new System.EventHandler(this.menuViewGraphs_Click);
        // 
        // menuViewStatus
        // 
            this.menuViewStatus.Checked = true;
            this.menuViewStatus.Index = 4;
            this.menuViewStatus.Text = "&Status";
            this.menuViewStatus.Click += new System.EventHandler(this.menuViewStatus_Click);
        // 
        // menuTools
        // 
            this.menuTools.Index = 2;
            this.menuTools.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                      this.menuToolsOptions,
                                                                                      this.menuItem1,
                                                                                      this.menuToolsConnect,
                                                                                      this.menuItem2,
                                                                                      this.menuToolsDemo});
            this.menuTools.Text = "&Tools";
        // 
        // menuToolsOptions
        // 
            this.menuToolsOptions.Index = 0;
            this.menuToolsOptions.Text = "&Options";
            this.menuToolsOptions.Click += new System.EventHandler(this.menuToolsOptions_Click);
        // 
        // menuItem1
        // 
            this.menuItem1.Index = 1;
            this.menuItem1.Text = "-";
        // 
        // menuToolsConnect
        // 
            this.menuToolsConnect.Index = 2;
            this.menuToolsConnect.Shortcut = System.Windows.Forms.Shortcut.F5;
            this.menuToolsConnect.Text = "&Connect";
            this.menuToolsConnect.Click += new System.EventHandler(this.menuToolsConnect_Click);
        // 
        // menuItem2
        // 
            this.menuItem2.Index = 3;
            this.menuItem2.Text = "-";
        // 
        // menuToolsDemo
        // 
            this.menuToolsDemo.Index = 4;
            this.menuToolsDemo.Text = "&Demo Mode";
            this.menuToolsDemo.Click += new System.EventHandler(this.menuToolsDemo_Click);
        // 
        // menuHelp
        // 
            this.menuHelp.Index = 3;
            this.menuHelp.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
                                                                                     this.menuHelpAbout});
            this.menuHelp.Text = "&Help";
        // 
        // menuHelpAbout
        // 
            this.menuHelpAbout.Index = 0;
            this.menuHelpAbout.Text = "&About";
            this.menuHelpAbout.Click += new System.EventHandler(this.menuHelpAbout_Click);
        // 
        // StatusBar
        // 
            this.StatusBar.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.StatusBar.Location = new System.Drawing.Point(0, 305);
            this.StatusBar.Name = "StatusBar";
            this.StatusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
                                                                                          this.sbStatusText,
                                                                                          this.sbErrors,
                                                                                          this.sbDate,
                                                                                          this.sbTime});
            this.StatusBar.ShowPanels = true;
            this.StatusBar.Size = new System.Drawing.Size(647, 27);
            this.StatusBar.SizingGrip = false;
            this.StatusBar.TabIndex = 0;
            this.StatusBar.Text = "Not Connected";
        // 
        // sbStatusText
        // 
            this.sbStatusText.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
            this.sbStatusText.BorderStyle = System.Windows.Forms.StatusBarPanelBorderStyle.None;
            this.sbStatusText.MinWidth = 200;
            this.sbStatusText.Name = "sbStatusText";
            this.sbStatusText.Text = "Not Connected";
            this.sbStatusText.ToolTipText = "Status Text";
            this.sbStatusText.Width = 424;
        // 
        // sbErrors
        // 
            this.sbErrors.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.sbErrors.MinWidth = 100;
            this.sbErrors.Name = "sbErrors";
            this.sbErrors.Text = "ERR: No Error";
            this.sbErrors.ToolTipText = "Last Error";
            this.sbErrors.Width = 124;
        // 
        // sbDate
        // 
            this.sbDate.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.sbDate.Name = "sbDate";
            this.sbDate.Text = "Date";
            this.sbDate.ToolTipText = "Current Date";
            this.sbDate.Width = 51;
        // 
        // sbTime
        // 
            this.sbTime.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
            this.sbTime.Name = "sbTime";
            this.sbTime.Text = "time";
            this.sbTime.ToolTipText = "Current Time";
            this.sbTime.Width = 48;
        // 
        // ToolBar
        // 
            this.ToolBar.Appearance = System.Windows.Forms.ToolBarAppearance.Flat;
            this.ToolBar.Buttons.AddRange(new System.Windows.Forms.ToolBarButton[] {
                                                                                       this.toolSeparator0,
                                                                                       this.toolConnect,
                                                                                       this.toolSeparator1,
                                                                                       this.toolOptions,
                                                                                       this.toolSeparator2,
                                                                                       this.toolHelp,
                                                                                       this.toolSeparator3,
                                                                                       this.toolExit,
                                                                                       this.toolDemo});
            this.ToolBar.ButtonSize = new System.Drawing.Size(22, 23);
            this.ToolBar.Cursor = System.Windows.Forms.Cursors.Hand;
            this.ToolBar.DropDownArrows = true;
            this.ToolBar.ImageList = this.iconImages;
            this.ToolBar.Location = new System.Drawing.Point(0, 0);
            this.ToolBar.Name = "ToolBar";
            this.ToolBar.ShowToolTips = true;
            this.ToolBar.Size = new System.Drawing.Size(647, 29);
            this.ToolBar.TabIndex = 1;
            this.ToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.ToolBar_ButtonClick);
        // 
        // toolSeparator0
        // 
            this.toolSeparator0.Name = "toolSeparator0";
            this.toolSeparator0.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
        // 
        // toolConnect
        // 
            this.toolConnect.ImageIndex = 9;
            this.toolConnect.Name = "toolConnect";
            this.toolConnect.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.toolConnect.Tag = "Connect to Instrument";
            this.toolConnect.ToolTipText = "Connect/Disconnect";
        // 
        // toolSeparator1
        // 
            this.toolSeparator1.Name = "toolSeparator1";
            this.toolSeparator1.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
        // 
        // toolOptions
        // 
            this.toolOptions.ImageIndex = 6;
            this.toolOptions.Name = "toolOptions";
            this.toolOptions.Tag = "Options Dialog";
            this.toolOptions.ToolTipText = "Options";
        // 
        // toolSeparator2
        // 
            this.toolSeparator2.Name = "toolSeparator2";
            this.toolSeparator2.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
        // 
        // toolHelp
        // 
            this.toolHelp.ImageIndex = 8;
            this.toolHelp.Name = "toolHelp";
            this.toolHelp.Tag = "Help Dialog";
            this.toolHelp.ToolTipText = "About";
        // 
        // toolSeparator3
        // 
            this.toolSeparator3.Name = "toolSeparator3";
            this.toolSeparator3.Style = System.Windows.Forms.ToolBarButtonStyle.Separator;
            this.toolSeparator3.Visible = false;
        // 
        // toolExit
        // 
            this.toolExit.ImageIndex = 8;
            this.toolExit.Name = "toolExit";
            this.toolExit.Tag = "Exit Application";
            this.toolExit.Visible = false;
        // 
        // toolDemo
        // 
            this.toolDemo.Enabled = false;
            this.toolDemo.ImageIndex = 13;
            this.toolDemo.Name = "toolDemo";
            this.toolDemo.Pushed = ((bool)(configurationAppSettings.GetValue("toolDemo.Pushed", typeof(bool))));
            this.toolDemo.Style = System.Windows.Forms.ToolBarButtonStyle.ToggleButton;
            this.toolDemo.ToolTipText = "Enable/Disable Demo Mode";
            this.toolDemo.Visible = ((bool)(configurationAppSettings.GetValue("toolDemo.Visible", typeof(bool))));
        // 
        // iconImages
        // 
            this.iconImages.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("iconImages.ImageStream")));
            this.iconImages.TransparentColor = System.Drawing.Color.Transparent;
            this.iconImages.Images.SetKeyName(0, "");
            this.iconImages.Images.SetKeyName(1, "");
            this.iconImages.Images.SetKeyName(2, "");
            this.iconImages.Images.SetKeyName(3, "");
            this.iconImages.Images.SetKeyName(4, "");
            this.iconImages.Images.SetKeyName(5, "");
            this.iconImages.Images.SetKeyName(6, "");
            this.iconImages.Images.SetKeyName(7, "");
            this.iconImages.Images.SetKeyName(8, "");
            this.iconImages.Images.SetKeyName(9, "");
            this.iconImages.Images.SetKeyName(10, "");
            this.iconImages.Images.SetKeyName(11, "");
            this.iconImages.Images.SetKeyName(12, "");
            this.iconImages.Images.SetKeyName(13, "");
        // 
        // frmPanel
        // 
            this.frmPanel.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.frmPanel.Controls.Add(this.btnCommLight);
            this.frmPanel.Controls.Add(this.frmGraph);
            this.frmPanel.Controls.Add(this.frmChannel2);
            this.frmPanel.Controls.Add(this.frmChannel1);
            this.frmPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.frmPanel.Font = new System.Drawing.Font("Arial", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.frmPanel.Location = new System.Drawing.Point(0, 0);
            this.frmPanel.Name = "frmPanel";
            this.frmPanel.Size = new System.Drawing.Size(647, 305);
            this.frmPanel.TabIndex = 2;
        // 
        // btnCommLight
        // 
            this.btnCommLight.BackColor = System.Drawing.Color.FromArgb(((System.Byte)(128)), ((System.Byte)(255)), ((System.Byte)(128)));
            this.btnCommLight.Location = new System.Drawing.Point(20, 0);
            this.btnCommLight.Name = "btnCommLight";
            this.btnCommLight.Size = new System.Drawing.Size(10, 10);
            this.btnCommLight.TabIndex = 29;
            this.btnCommLight.UseVisualStyleBackColor = false;
            this.btnCommLight.Visible = false;
        // 
        // frmGraph
        // 
            this.frmGraph.BackColor = System.Drawing.Color.LightBlue;
            this.frmGraph.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.frmGraph.Controls.Add(this.btnSend);
            this.frmGraph.Controls.Add(this.txtLog);
            this.frmGraph.Controls.Add(this.txtCommand);
            this.frmGraph.Controls.Add(this.labelGraph);
            this.frmGraph.Cursor = System.Windows.Forms.Cursors.Hand;
            this.frmGraph.Location = new System.Drawing.Point(10, 271);
            this.frmGraph.Name = "frmGraph";
            this.frmGraph.Size = new System.Drawing.Size(630, 204);
            this.frmGraph.TabIndex = 2;
            this.frmGraph.Visible = false;
        // 
        // btnSend
        // 
            this.btnSend.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnSend.Location = new System.Drawing.Point(540, 29);
            this.btnSend.Name = "btnSend";
            this.btnSend.Size = new System.Drawing.Size(80, 29);
            this.btnSend.TabIndex = 4;
            this.btnSend.Tag = "Send Command Now";
            this.btnSend.Text = "Send";
            this.btnSend.Click += new System.EventHandler(this.btnSend_Click);
        // 
        // txtLog
        // 
            this.txtLog.Location = new System.Drawing.Point(20, 77);
            this.txtLog.Multiline = true;
            this.txtLog.Name = "txtLog";
            this.txtLog.ReadOnly = true;
            this.txtLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtLog.Size = new System.Drawing.Size(500, 107);
            this.txtLog.TabIndex = 3;
            this.txtLog.Tag = "Log of communication";
        // 
        // txtCommand
        // 
            this.txtCommand.Location = new System.Drawing.Point(20, 29);
            this.txtCommand.Name = "txtCommand";
            this.txtCommand.Size = new System.Drawing.Size(500, 30);
            this.txtCommand.TabIndex = 2;
            this.txtCommand.Tag = "Command to Send";
            this.txtCommand.Text = "*IDN?";
            this.txtCommand.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtCommand_KeyPress);
        // 
        // labelGraph
        // 
            this.labelGraph.AutoSize = true;
            this.labelGraph.BackColor = System.Drawing.Color.LightBlue;
            this.labelGraph.Location = new System.Drawing.Point(0, 0);
            this.labelGraph.Name = "labelGraph";
            this.labelGraph.Size = new System.Drawing.Size(87, 26);
            this.labelGraph.TabIndex = 1;
            this.labelGraph.Text = "Terminal";
        // 
        // frmChannel2
        // 
            this.frmChannel2.BackColor = System.Drawing.SystemColors.Control;
            this.frmChannel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.frmChannel2.Controls.Add(this.progressBarCh2);
            this.frmChannel2.Controls.Add(this.btnCh2AutoRange);
            this.frmChannel2.Controls.Add(this.labelCh2GraphEnd);
            this.frmChannel2.Controls.Add(this.labelCh2GraphStart);
            this.frmChannel2.Controls.Add(this.radioButton15);
            this.frmChannel2.Controls.Add(this.radioButton14);
            this.frmChannel2.Controls.Add(this.radioButton13);
            this.frmChannel2.Controls.Add(this.radioButton12);
            this.frmChannel2.Controls.Add(this.radioButton11);
            this.frmChannel2.Controls.Add(this.radioButton10);
            this.frmChannel2.Controls.Add(this.radioButton9);
            this.frmChannel2.Controls.Add(this.radioButton8);
            this.frmChannel2.Controls.Add(this.checkCh2Stop);
            this.frmChannel2.Controls.Add(this.labelCh2WaveUnits);
            this.frmChannel2.Controls.Add(this.txtCh2Wavelength);
            this.frmChannel2.Controls.Add(this.labelCh2Wavelength);
            this.frmChannel2.Controls.Add(this.txtCh2Range);
            this.frmChannel2.Controls.Add(this.labelCh2Range);
            this.frmChannel2.Controls.Add(this.tbarCh2Range);
            this.frmChannel2.Controls.Add(this.labelCh2Units);
            this.frmChannel2.Controls.Add(this.labelCh2Power);
            this.frmChannel2.Controls.Add(this.txtCh2Power);
            this.frmChannel2.Controls.Add(this.txtCh2Mode);
            this.frmChannel2.Controls.Add(this.labelCh2);
            this.frmChannel2.Controls.Add(this.labelCh2Graph);
            this.frmChannel2.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.frmChannel2.Location = new System.Drawing.Point(330, 10);
            this.frmChannel2.Name = "frmChannel2";
            this.frmChannel2.Size = new System.Drawing.Size(310, 251);
            this.frmChannel2.TabIndex = 1;
        // 
        // progressBarCh2
        // 
            this.progressBarCh2.Location = new System.Drawing.Point(10, 203);
            this.progressBarCh2.Maximum = 1000;
            this.progressBarCh2.Name = "progressBarCh2";
            this.progressBarCh2.Size = new System.Drawing.Size(290, 20);
            this.progressBarCh2.Step = 1;
            this.progressBarCh2.TabIndex = 3;
            this.progressBarCh2.Tag = "Power in current units";
        // 
        // btnCh2AutoRange
        // 
            this.btnCh2AutoRange.ImageIndex = 11;
            this.btnCh2AutoRange.ImageList = this.iconImages;
            this.btnCh2AutoRange.Location = new System.Drawing.Point(260, 140);
            this.btnCh2AutoRange.Name = "btnCh2AutoRange";
            this.btnCh2AutoRange.Size = new System.Drawing.Size(35, 34);
            this.btnCh2AutoRange.TabIndex = 36;
            this.btnCh2AutoRange.Click += new System.EventHandler(this.btnCh2AutoRange_Click);
        // 
        // labelCh2GraphEnd
        // 
            this.labelCh2GraphEnd.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelCh2GraphEnd.Location = new System.Drawing.Point(270, 223);
            this.labelCh2GraphEnd.Name = "labelCh2GraphEnd";
            this.labelCh2GraphEnd.Size = new System.Drawing.Size(40, 19);
            this.labelCh2GraphEnd.TabIndex = 35;
            this.labelCh2GraphEnd.Text = "1000";
        // 
        // labelCh2GraphStart
        // 
            this.labelCh2GraphStart.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelCh2GraphStart.Location = new System.Drawing.Point(10, 223);
            this.labelCh2GraphStart.Name = "labelCh2GraphStart";
            this.labelCh2GraphStart.Size = new System.Drawing.Size(30, 19);
            this.labelCh2GraphStart.TabIndex = 34;
            this.labelCh2GraphStart.Text = "0";
        // 
        // radioButton15
        // 
            this.radioButton15.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton15.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButton15.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.radioButton15.Location = new System.Drawing.Point(210, 116);
            this.radioButton15.Name = "radioButton15";
            this.radioButton15.Size = new System.Drawing.Size(20, 20);
            this.radioButton15.TabIndex = 33;
            this.radioButton15.Tag = "Set Range";
            this.radioButton15.Text = "7";
            this.radioButton15.Visible = false;
            this.radioButton15.Click += new System.EventHandler(this.Range2Change);
        // 
        // radioButton14
        // 
            this.radioButton14.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton14.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButton14.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.radioButton14.Location = new System.Drawing.Point(190, 116);
            this.radioButton14.Name = "radioButton14";
            this.radioButton14.Size = new System.Drawing.Size(20, 20);
            this.radioButton14.TabIndex = 32;
            this.radioButton14.Tag = "Set Range";
            this.radioButton14.Text = "6";
            this.radioButton14.Visible = false;
            this.radioButton14.Click += new System.EventHandler(this.Range2Change);
        // 
        // radioButton13
        // 
            this.radioButton13.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton13.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButton13.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.radioButton13.Location = new System.Drawing.Point(170, 116);
            this.radioButton13.Name = "radioButton13";
            this.radioButton13.Size = new System.Drawing.Size(20, 20);
            this.radioButton13.TabIndex = 31;
            this.radioButton13.Tag = "Set Range";
            this.radioButton13.Text = "5";
            this.radioButton13.Click += new System.EventHandler(this.Range2Change);
        // 
        // radioButton12
        // 
            this.radioButton12.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton12.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButton12.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.radioButton12.Location = new System.Drawing.Point(150, 116);
            this.radioButton12.Name = "radioButton12";
            this.radioButton12.Size = new System.Drawing.Size(20, 20);
            this.radioButton12.TabIndex = 30;
            this.radioButton12.Tag = "Set Range";
            this.radioButton12.Text = "4";
            this.radioButton12.Click += new System.EventHandler(this.Range2Change);
        // 
        // radioButton11
        // 
            this.radioButton11.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton11.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButton11.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.radioButton11.Location = new System.Drawing.Point(130, 116);
            this.radioButton11.Name = "radioButton11";
            this.radioButton11.Size = new System.Drawing.Size(20, 20);
            this.radioButton11.TabIndex = 29;
            this.radioButton11.Tag = "Set Range";
            this.radioButton11.Text = "3";
            this.radioButton11.Click += new System.EventHandler(this.Range2Change);
        // 
        // radioButton10
        // 
            this.radioButton10.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton10.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButton10.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.radioButton10.Location = new System.Drawing.Point(110, 116);
            this.radioButton10.Name = "radioButton10";
            this.radioButton10.Size = new System.Drawing.Size(20, 20);
            this.radioButton10.TabIndex = 28;
            this.radioButton10.Tag = "Set Range";
            this.radioButton10.Text = "2";
            this.radioButton10.Click += new System.EventHandler(this.Range2Change);
        // 
        // radioButton9
        // 
            this.radioButton9.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton9.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButton9.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.radioButton9.Location = new System.Drawing.Point(90, 116);
            this.radioButton9.Name = "radioButton9";
            this.radioButton9.Size = new System.Drawing.Size(20, 20);
            this.radioButton9.TabIndex = 27;
            this.radioButton9.Tag = "Set Range";
            this.radioButton9.Text = "1";
            this.radioButton9.Click += new System.EventHandler(this.Range2Change);
        // 
        // radioButton8
        // 
            this.radioButton8.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton8.Checked = true;
            this.radioButton8.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButton8.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.radioButton8.Location = new System.Drawing.Point(70, 116);
            this.radioButton8.Name = "radioButton8";
            this.radioButton8.Size = new System.Drawing.Size(20, 20);
            this.radioButton8.TabIndex = 26;
            this.radioButton8.TabStop = true;
            this.radioButton8.Tag = "Set Range";
            this.radioButton8.Text = "0";
            this.radioButton8.Click += new System.EventHandler(this.Range2Change);
        // 
        // checkCh2Stop
        // 
            this.checkCh2Stop.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkCh2Stop.Cursor = System.Windows.Forms.Cursors.Hand;
            this.checkCh2Stop.Font = new System.Drawing.Font("Arial", 8F);
            this.checkCh2Stop.Location = new System.Drawing.Point(250, 19);
            this.checkCh2Stop.Name = "checkCh2Stop";
            this.checkCh2Stop.Size = new System.Drawing.Size(50, 29);
            this.checkCh2Stop.TabIndex = 20;
            this.checkCh2Stop.Tag = "Run/Stop Acquisition";
            this.checkCh2Stop.Text = "Hold";
            this.checkCh2Stop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkCh2Stop.CheckedChanged += new System.EventHandler(this.checkCh2Stop_CheckedChanged);
        // 
        // labelCh2WaveUnits
        // 
            this.labelCh2WaveUnits.Font = new System.Drawing.Font("Arial", 10F);
            this.labelCh2WaveUnits.Location = new System.Drawing.Point(160, 160);
            this.labelCh2WaveUnits.Name = "labelCh2WaveUnits";
            this.labelCh2WaveUnits.Size = new System.Drawing.Size(36, 19);
            this.labelCh2WaveUnits.TabIndex = 18;
            this.labelCh2WaveUnits.Text = "nm";
            this.labelCh2WaveUnits.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // txtCh2Wavelength
        // 
            this.txtCh2Wavelength.BackColor = System.Drawing.SystemColors.Control;
            this.txtCh2Wavelength.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCh2Wavelength.Font = new System.Drawing.Font("Arial", 13.5F);
            this.txtCh2Wavelength.Location = new System.Drawing.Point(92, 155);
            this.txtCh2Wavelength.Name = "txtCh2Wavelength";
            this.txtCh2Wavelength.ReadOnly = true;
            this.txtCh2Wavelength.Size = new System.Drawing.Size(56, 26);
            this.txtCh2Wavelength.TabIndex = 17;
            this.txtCh2Wavelength.TabStop = false;
            this.txtCh2Wavelength.Tag = "Set Wavelength";
            this.txtCh2Wavelength.Text = "1550";
            this.txtCh2Wavelength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        // 
        // labelCh2Wavelength
        // 
            this.labelCh2Wavelength.Font = new System.Drawing.Font("Arial", 8F);
            this.labelCh2Wavelength.Location = new System.Drawing.Point(5, 160);
            this.labelCh2Wavelength.Name = "labelCh2Wavelength";
            this.labelCh2Wavelength.Size = new System.Drawing.Size(90, 19);
            this.labelCh2Wavelength.TabIndex = 16;
            this.labelCh2Wavelength.Text = "Wavelength =";
        // 
        // txtCh2Range
        // 
            this.txtCh2Range.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.txtCh2Range.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.txtCh2Range.Location = new System.Drawing.Point(250, 116);
            this.txtCh2Range.Name = "txtCh2Range";
            this.txtCh2Range.ReadOnly = true;
            this.txtCh2Range.Size = new System.Drawing.Size(50, 23);
            this.txtCh2Range.TabIndex = 15;
            this.txtCh2Range.TabStop = false;
            this.txtCh2Range.Text = "Auto";
            this.txtCh2Range.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        // 
        // labelCh2Range
        // 
            this.labelCh2Range.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelCh2Range.Location = new System.Drawing.Point(10, 121);
            this.labelCh2Range.Name = "labelCh2Range";
            this.labelCh2Range.Size = new System.Drawing.Size(50, 19);
            this.labelCh2Range.TabIndex = 14;
            this.labelCh2Range.Text = "Range";
        // 
        // tbarCh2Range
        // 
            this.tbarCh2Range.AutoSize = false;
            this.tbarCh2Range.Location = new System.Drawing.Point(50, 155);
            this.tbarCh2Range.Maximum = 7;
            this.tbarCh2Range.Name = "tbarCh2Range";
            this.tbarCh2Range.Size = new System.Drawing.Size(200, 29);
            this.tbarCh2Range.TabIndex = 13;
            this.tbarCh2Range.TabStop = false;
            this.tbarCh2Range.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.tbarCh2Range.Value = 7;
            this.tbarCh2Range.Visible = false;
        // 
        // labelCh2Units
        // 
            this.labelCh2Units.Font = new System.Drawing.Font("Arial", 8F);
            this.labelCh2Units.Location = new System.Drawing.Point(250, 73);
            this.labelCh2Units.Name = "labelCh2Units";
            this.labelCh2Units.Size = new System.Drawing.Size(55, 19);
            this.labelCh2Units.TabIndex = 7;
            this.labelCh2Units.Text = "mW";
        // 
        // labelCh2Power
        // 
            this.labelCh2Power.Location = new System.Drawing.Point(0, 68);
            this.labelCh2Power.Name = "labelCh2Power";
            this.labelCh2Power.Size = new System.Drawing.Size(40, 29);
            this.labelCh2Power.TabIndex = 6;
        // 
        // txtCh2Power
        // 
            this.txtCh2Power.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.txtCh2Power.Font = new System.Drawing.Font("Arial", 18F);
            this.txtCh2Power.Location = new System.Drawing.Point(45, 58);
            this.txtCh2Power.Name = "txtCh2Power";
            this.txtCh2Power.ReadOnly = true;
            this.txtCh2Power.Size = new System.Drawing.Size(200, 42);
            this.txtCh2Power.TabIndex = 5;
            this.txtCh2Power.TabStop = false;
            this.txtCh2Power.Tag = "Measured Power";
            this.txtCh2Power.Text = "0.000";
            this.txtCh2Power.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        // 
        // txtCh2Mode
        // 
            this.txtCh2Mode.BackColor = System.Drawing.SystemColors.Control;
            this.txtCh2Mode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCh2Mode.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.txtCh2Mode.Location = new System.Drawing.Point(80, 29);
            this.txtCh2Mode.Name = "txtCh2Mode";
            this.txtCh2Mode.ReadOnly = true;
            this.txtCh2Mode.Size = new System.Drawing.Size(150, 19);
            this.txtCh2Mode.TabIndex = 2;
            this.txtCh2Mode.TabStop = false;
            this.txtCh2Mode.Tag = "Measurement Mode";
            this.txtCh2Mode.Text = "Mode: DC CONT";
            this.txtCh2Mode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        // 
        // labelCh2
        // 
            this.labelCh2.AutoSize = true;
            this.labelCh2.Location = new System.Drawing.Point(0, 0);
            this.labelCh2.Name = "labelCh2";
            this.labelCh2.Size = new System.Drawing.Size(103, 26);
            this.labelCh2.TabIndex = 1;
            this.labelCh2.Text = "Channel B";
        // 
        // labelCh2Graph
        // 
            this.labelCh2Graph.Font = new System.Drawing.Font("Arial", 10F);
            this.labelCh2Graph.Location = new System.Drawing.Point(10, 184);
            this.labelCh2Graph.Name = "labelCh2Graph";
            this.labelCh2Graph.Size = new System.Drawing.Size(150, 19);
            this.labelCh2Graph.TabIndex = 5;
            this.labelCh2Graph.Text = "Power";
        // 
        // frmChannel1
        // 
            this.frmChannel1.BackColor = System.Drawing.SystemColors.Control;
            this.frmChannel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.frmChannel1.Controls.Add(this.btnCh1AutoRange);
            this.frmChannel1.Controls.Add(this.labelCh1GraphEnd);
            this.frmChannel1.Controls.Add(this.labelCh1GraphStart);
            this.frmChannel1.Controls.Add(this.radioButton7);
            this.frmChannel1.Controls.Add(this.radioButton6);
            this.frmChannel1.Controls.Add(this.radioButton5);
            this.frmChannel1.Controls.Add(this.radioButton4);
            this.frmChannel1.Controls.Add(this.radioButton3);
            this.frmChannel1.Controls.Add(this.radioButton2);
            this.frmChannel1.Controls.Add(this.radioButton1);
            this.frmChannel1.Controls.Add(this.radioButton0);
            this.frmChannel1.Controls.Add(this.checkCh1Stop);
            this.frmChannel1.Controls.Add(this.labelCh1WaveUnits);
            this.frmChannel1.Controls.Add(this.txtCh1Wavelength);
            this.frmChannel1.Controls.Add(this.labelCh1Wavelength);
            this.frmChannel1.Controls.Add(this.txtCh1Range);
            this.frmChannel1.Controls.Add(this.labelCh1Range);
            this.frmChannel1.Controls.Add(this.tbarCh1Range);
            this.frmChannel1.Controls.Add(this.labelCh1Units);
            this.frmChannel1.Controls.Add(this.labelCh1Power);
            this.frmChannel1.Controls.Add(this.txtCh1Power);
            this.frmChannel1.Controls.Add(this.txtCh1Mode);
            this.frmChannel1.Controls.Add(this.labelCh1);
            this.frmChannel1.Controls.Add(this.progressBarCh1);
            this.frmChannel1.Controls.Add(this.labelCh1Graph);
            this.frmChannel1.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.frmChannel1.Font = new System.Drawing.Font("Arial", 10F);
            this.frmChannel1.Location = new System.Drawing.Point(10, 10);
            this.frmChannel1.Name = "frmChannel1";
            this.frmChannel1.Size = new System.Drawing.Size(310, 251);
            this.frmChannel1.TabIndex = 0;
        // 
        // btnCh1AutoRange
        // 
            this.btnCh1AutoRange.ImageIndex = 11;
            this.btnCh1AutoRange.ImageList = this.iconImages;
            this.btnCh1AutoRange.Location = new System.Drawing.Point(260, 140);
            this.btnCh1AutoRange.Name = "btnCh1AutoRange";
            this.btnCh1AutoRange.Size = new System.Drawing.Size(35, 34);
            this.btnCh1AutoRange.TabIndex = 28;
            this.btnCh1AutoRange.Click += new System.EventHandler(this.btnCh1AutoRange_Click);
        // 
        // labelCh1GraphEnd
        // 
            this.labelCh1GraphEnd.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelCh1GraphEnd.Location = new System.Drawing.Point(270, 223);
            this.labelCh1GraphEnd.Name = "labelCh1GraphEnd";
            this.labelCh1GraphEnd.Size = new System.Drawing.Size(40, 19);
            this.labelCh1GraphEnd.TabIndex = 27;
            this.labelCh1GraphEnd.Text = "1000";
        // 
        // labelCh1GraphStart
        // 
            this.labelCh1GraphStart.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelCh1GraphStart.Location = new System.Drawing.Point(10, 223);
            this.labelCh1GraphStart.Name = "labelCh1GraphStart";
            this.labelCh1GraphStart.Size = new System.Drawing.Size(30, 19);
            this.labelCh1GraphStart.TabIndex = 26;
            this.labelCh1GraphStart.Text = "0";
        // 
        // radioButton7
        // 
            this.radioButton7.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton7.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButton7.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.radioButton7.Location = new System.Drawing.Point(210, 116);
            this.radioButton7.Name = "radioButton7";
            this.radioButton7.Size = new System.Drawing.Size(20, 20);
            this.radioButton7.TabIndex = 25;
            this.radioButton7.Tag = "Set Range";
            this.radioButton7.Text = "7";
            this.radioButton7.Visible = false;
            this.radioButton7.Click += new System.EventHandler(this.Range1Change);
        // 
        // radioButton6
        // 
            this.radioButton6.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton6.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButton6.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.radioButton6.Location = new System.Drawing.Point(190, 116);
            this.radioButton6.Name = "radioButton6";
            this.radioButton6.Size = new System.Drawing.Size(20, 20);
            this.radioButton6.TabIndex = 24;
            this.radioButton6.Tag = "Set Range";
            this.radioButton6.Text = "6";
            this.radioButton6.Visible = false;
            this.radioButton6.Click += new System.EventHandler(this.Range1Change);
        // 
        // radioButton5
        // 
            this.radioButton5.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton5.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButton5.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.radioButton5.Location = new System.Drawing.Point(170, 116);
            this.radioButton5.Name = "radioButton5";
            this.radioButton5.Size = new System.Drawing.Size(20, 20);
            this.radioButton5.TabIndex = 23;
            this.radioButton5.Tag = "Set Range";
            this.radioButton5.Text = "5";
            this.radioButton5.Click += new System.EventHandler(this.Range1Change);
        // 
        // radioButton4
        // 
            this.radioButton4.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButton4.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.radioButton4.Location = new System.Drawing.Point(150, 116);
            this.radioButton4.Name = "radioButton4";
            this.radioButton4.Size = new System.Drawing.Size(20, 20);
            this.radioButton4.TabIndex = 22;
            this.radioButton4.Tag = "Set Range";
            this.radioButton4.Text = "4";
            this.radioButton4.Click += new System.EventHandler(this.Range1Change);
        // 
        // radioButton3
        // 
            this.radioButton3.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton3.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButton3.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.radioButton3.Location = new System.Drawing.Point(130, 116);
            this.radioButton3.Name = "radioButton3";
            this.radioButton3.Size = new System.Drawing.Size(20, 20);
            this.radioButton3.TabIndex = 21;
            this.radioButton3.Tag = "Set Range";
            this.radioButton3.Text = "3";
            this.radioButton3.Click += new System.EventHandler(this.Range1Change);
        // 
        // radioButton2
        // 
            this.radioButton2.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton2.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButton2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.radioButton2.Location = new System.Drawing.Point(110, 116);
            this.radioButton2.Name = "radioButton2";
            this.radioButton2.Size = new System.Drawing.Size(20, 20);
            this.radioButton2.TabIndex = 20;
            this.radioButton2.Tag = "Set Range";
            this.radioButton2.Text = "2";
            this.radioButton2.Click += new System.EventHandler(this.Range1Change);
        // 
        // radioButton1
        // 
            this.radioButton1.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton1.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButton1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.radioButton1.Location = new System.Drawing.Point(90, 116);
            this.radioButton1.Name = "radioButton1";
            this.radioButton1.Size = new System.Drawing.Size(20, 20);
            this.radioButton1.TabIndex = 19;
            this.radioButton1.Tag = "Set Range";
            this.radioButton1.Text = "1";
            this.radioButton1.Click += new System.EventHandler(this.Range1Change);
        // 
        // radioButton0
        // 
            this.radioButton0.Appearance = System.Windows.Forms.Appearance.Button;
            this.radioButton0.Checked = true;
            this.radioButton0.Cursor = System.Windows.Forms.Cursors.Hand;
            this.radioButton0.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.radioButton0.Location = new System.Drawing.Point(70, 116);
            this.radioButton0.Name = "radioButton0";
            this.radioButton0.Size = new System.Drawing.Size(20, 20);
            this.radioButton0.TabIndex = 18;
            this.radioButton0.TabStop = true;
            this.radioButton0.Tag = "Set Range";
            this.radioButton0.Text = "0";
            this.radioButton0.Click += new System.EventHandler(this.Range1Change);
        // 
        // checkCh1Stop
        // 
            this.checkCh1Stop.Appearance = System.Windows.Forms.Appearance.Button;
            this.checkCh1Stop.Cursor = System.Windows.Forms.Cursors.Hand;
            this.checkCh1Stop.Font = new System.Drawing.Font("Arial", 8F);
            this.checkCh1Stop.Location = new System.Drawing.Point(250, 19);
            this.checkCh1Stop.Name = "checkCh1Stop";
            this.checkCh1Stop.Size = new System.Drawing.Size(50, 29);
            this.checkCh1Stop.TabIndex = 17;
            this.checkCh1Stop.Tag = "Run/Stop Acquisition";
            this.checkCh1Stop.Text = "Hold";
            this.checkCh1Stop.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkCh1Stop.CheckedChanged += new System.EventHandler(this.checkCh1Stop_CheckedChanged);
        // 
        // labelCh1WaveUnits
        // 
            this.labelCh1WaveUnits.Location = new System.Drawing.Point(160, 160);
            this.labelCh1WaveUnits.Name = "labelCh1WaveUnits";
            this.labelCh1WaveUnits.Size = new System.Drawing.Size(36, 19);
            this.labelCh1WaveUnits.TabIndex = 15;
            this.labelCh1WaveUnits.Text = "nm";
            this.labelCh1WaveUnits.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        // 
        // txtCh1Wavelength
        // 
            this.txtCh1Wavelength.BackColor = System.Drawing.SystemColors.Control;
            this.txtCh1Wavelength.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCh1Wavelength.Font = new System.Drawing.Font("Arial", 13.5F);
            this.txtCh1Wavelength.Location = new System.Drawing.Point(92, 155);
            this.txtCh1Wavelength.Name = "txtCh1Wavelength";
            this.txtCh1Wavelength.ReadOnly = true;
            this.txtCh1Wavelength.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.txtCh1Wavelength.Size = new System.Drawing.Size(56, 26);
            this.txtCh1Wavelength.TabIndex = 14;
            this.txtCh1Wavelength.TabStop = false;
            this.txtCh1Wavelength.Tag = "Set Wavelength";
            this.txtCh1Wavelength.Text = "1550";
            this.txtCh1Wavelength.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        // 
        // labelCh1Wavelength
        // 
            this.labelCh1Wavelength.Font = new System.Drawing.Font("Arial", 8F);
            this.labelCh1Wavelength.Location = new System.Drawing.Point(5, 160);
            this.labelCh1Wavelength.Name = "labelCh1Wavelength";
            this.labelCh1Wavelength.Size = new System.Drawing.Size(100, 19);
            this.labelCh1Wavelength.TabIndex = 13;
            this.labelCh1Wavelength.Text = "Wavelength =";
        // 
        // txtCh1Range
        // 
            this.txtCh1Range.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.txtCh1Range.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.txtCh1Range.Location = new System.Drawing.Point(250, 116);
            this.txtCh1Range.Name = "txtCh1Range";
            this.txtCh1Range.ReadOnly = true;
            this.txtCh1Range.Size = new System.Drawing.Size(50, 23);
            this.txtCh1Range.TabIndex = 12;
            this.txtCh1Range.TabStop = false;
            this.txtCh1Range.Text = "Auto";
            this.txtCh1Range.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        // 
        // labelCh1Range
        // 
            this.labelCh1Range.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.labelCh1Range.Location = new System.Drawing.Point(10, 121);
            this.labelCh1Range.Name = "labelCh1Range";
            this.labelCh1Range.Size = new System.Drawing.Size(50, 19);
            this.labelCh1Range.TabIndex = 11;
            this.labelCh1Range.Text = "Range";
        // 
        // tbarCh1Range
        // 
            this.tbarCh1Range.AutoSize = false;
            this.tbarCh1Range.Location = new System.Drawing.Point(50, 155);
            this.tbarCh1Range.Maximum = 7;
            this.tbarCh1Range.Name = "tbarCh1Range";
            this.tbarCh1Range.Size = new System.Drawing.Size(200, 29);
            this.tbarCh1Range.TabIndex = 10;
            this.tbarCh1Range.TabStop = false;
            this.tbarCh1Range.TickStyle = System.Windows.Forms.TickStyle.Both;
            this.tbarCh1Range.Value = 7;
            this.tbarCh1Range.Visible = false;
            this.tbarCh1Range.Scroll += new System.EventHandler(this.tbarCh1Range_Scroll);
        // 
        // labelCh1Units
        // 
            this.labelCh1Units.Font = new System.Drawing.Font("Arial", 8F);
            this.labelCh1Units.Location = new System.Drawing.Point(250, 73);
            this.labelCh1Units.Name = "labelCh1Units";
            this.labelCh1Units.Size = new System.Drawing.Size(60, 19);
            this.labelCh1Units.TabIndex = 4;
            this.labelCh1Units.Text = "mW";
        // 
        // labelCh1Power
        // 
            this.labelCh1Power.Location = new System.Drawing.Point(0, 68);
            this.labelCh1Power.Name = "labelCh1Power";
            this.labelCh1Power.Size = new System.Drawing.Size(40, 29);
            this.labelCh1Power.TabIndex = 3;
        // 
        // txtCh1Power
        // 
            this.txtCh1Power.BackColor = System.Drawing.SystemColors.ControlLightLight;
            this.txtCh1Power.Font = new System.Drawing.Font("Arial", 18F);
            this.txtCh1Power.Location = new System.Drawing.Point(45, 58);
            this.txtCh1Power.Name = "txtCh1Power";
            this.txtCh1Power.ReadOnly = true;
            this.txtCh1Power.Size = new System.Drawing.Size(200, 42);
            this.txtCh1Power.TabIndex = 2;
            this.txtCh1Power.TabStop = false;
            this.txtCh1Power.Tag = "Measured Power";
            this.txtCh1Power.Text = "0.000";
            this.txtCh1Power.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        // 
        // txtCh1Mode
        // 
            this.txtCh1Mode.BackColor = System.Drawing.SystemColors.Control;
            this.txtCh1Mode.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCh1Mode.Font = new System.Drawing.Font("Arial", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
            this.txtCh1Mode.Location = new System.Drawing.Point(80, 29);
            this.txtCh1Mode.Name = "txtCh1Mode";
            this.txtCh1Mode.ReadOnly = true;
            this.txtCh1Mode.Size = new System.Drawing.Size(150, 19);
            this.txtCh1Mode.TabIndex = 1;
            this.txtCh1Mode.TabStop = false;
            this.txtCh1Mode.Tag = "Measurement Mode";
            this.txtCh1Mode.Text = "Mode: DC CONT";
            this.txtCh1Mode.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
        // 
        // labelCh1
        // 
            this.labelCh1.AutoSize = true;
            this.labelCh1.Font = new System.Drawing.Font("Arial", 12F);
            this.labelCh1.Location = new System.Drawing.Point(0, 0);
            this.labelCh1.Name = "labelCh1";
            this.labelCh1.Size = new System.Drawing.Size(103, 26);
            this.labelCh1.TabIndex = 0;
            this.labelCh1.Text = "Channel A";
        // 
        // progressBarCh1
        // 
            this.progressBarCh1.Location = new System.Drawing.Point(10, 203);
            this.progressBarCh1.Maximum = 1000;
            this.progressBarCh1.Name = "progressBarCh1";
            this.progressBarCh1.Size = new System.Drawing.Size(290, 20);
            this.progressBarCh1.Step = 1;
            this.progressBarCh1.TabIndex = 2;
            this.progressBarCh1.Tag = "Power in current units";
        // 
        // labelCh1Graph
        // 
            this.labelCh1Graph.Location = new System.Drawing.Point(10, 184);
            this.labelCh1Graph.Name = "labelCh1Graph";
            this.labelCh1Graph.Size = new System.Drawing.Size(150, 19);
            this.labelCh1Graph.TabIndex = 4;
            this.labelCh1Graph.Text = "Power";
        // 
        // timerClock
        // 
            this.timerClock.Interval = 1000;
            this.timerClock.SynchronizingObject = this;
            this.timerClock.Elapsed += new System.Timers.ElapsedEventHandler(this.timerClock_Elapsed);
        // 
        // frmMain
        // 
            this.AutoScaleBaseSize = new System.Drawing.Size(10, 23);
            this.ClientSize = new System.Drawing.Size(647, 332);
            this.Controls.Add(this.ToolBar);
            this.Controls.Add(this.frmPanel);
            this.Controls.Add(this.StatusBar);
            this.Font = new System.Drawing.Font("Arial", 12F);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.HelpButton = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.Menu = this.ctlMenu;
            this.Name = "frmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Pelrevan Optical Power Meter Application";
            ((System.ComponentModel.ISupportInitialize)(this.sbStatusText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbErrors)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sbTime)).EndInit();
            this.frmPanel.ResumeLayout(false);
            this.frmGraph.ResumeLayout(false);
            this.frmGraph.PerformLayout();
            this.frmChannel2.ResumeLayout(false);
            this.frmChannel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbarCh2Range)).EndInit();
            this.frmChannel1.ResumeLayout(false);
            this.frmChannel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tbarCh1Range)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.timerClock)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// One tick per second: updates the date and time panels, makes the first connection or
        /// resets the UI after a lost connection, then polls the instrument and refreshes button
        /// states. The modal dialogs reached from here pump messages, hence the busy guard.
        /// </summary>
        private void timerClock_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (m_bBusy == true)
                return;

            // Set before any work that can show a message box, so a nested tick during that dialog
            // returns without re-entering.
            m_bBusy = true;

            DateTime curDate = DateTime.Now;
            sbDate.Text = curDate.ToShortDateString();
            sbTime.Text = curDate.ToShortTimeString();

            // With 0 ms, Delay only checks the clock once and returns.
            Delay(0);

            // The first tick always tries to connect, whether or not the user has pressed Connect.
            if (m_bFirstTime)
            {
                m_bFirstTime=false;
                Connect();
            }
            else
            {
                // On later ticks a lost connection is noticed here; Disconnect with no live
                // connection shows nothing and only resets the title, status text, toolbar button
                // and m_bFirstConnect.
                if(m_myComm.Connected == false)
                {
                    Disconnect();
                }
            }
            // Skipped while a range or auto-range handler is sending, so neither a poll reply nor
            // SetButtonStates overwrites the user's change mid-send.
            if (!m_bControlChange)
            {
                // While the terminal panel is shown, polling stops so the terminal's commands and
                // replies are not mixed with poll traffic; the button states are still refreshed.
                if (!menuViewGraphs.Checked) 
                {
                    UpdateFromInstrument(3);
                }
                SetButtonStates();
            }
            // Cleared on every path through the tick, including when UpdateFromInstrument returns
            // early.
            m_bBusy = false;
        }

        /// <summary>
        /// Polls channel A, and channel B when the meter is dual-channel, and copies the results to
        /// the controls. It also runs the demo sequence and triggers the first-connect Initialize.
        /// It returns -1 when a reply has too few fields or the connection drops mid-parse,
        /// otherwise 0. nDataSelect is only passed on to Initialize, where anything but -1 shows
        /// the detection message.
        /// </summary>
        private int UpdateFromInstrument(int nDataSelect) 
        {
            int nRet = -1;
            String strCommand;
            String strCmdResponse="";
            long nCh1Power=0;
            long nCh2Power=0;
            String[] strParse;

            if (m_myComm.Connected)
            {
                // The counter is 0 only on the poll right after an error was displayed, so
                // settings are read again once after each instrument error.
                if (m_nErrDiplayLoops == 0)
                    GetSettings();

                strCmdResponse = "";
                // Refreshed on every poll, so the status bar shows the current address even after
                // Connect wrote other text there.
                sbStatusText.Text = "Connected (ADDR "+m_myComm.Address.ToString()+")";

                txtCh1Mode.Text = "Mode: " + m_myData.m_strCh1Mode;
                // Builds one compound query: select channel A, then ask power, wavelength, range,
                // auto-range, a fifth item and the error string. For the NEW1830C model AUTO? is
                // asked twice, so the reply keeps the same number of fields and the amplifier slot
                // receives the auto-range answer; other models get PM:AUTO? and PM:AMP:MODE? in
                // those slots.
                strCommand = "PM:CHAN "+(m_myData.m_nModel == (int)EnumModels.NEW1830C ? "1,1" : "1")+";P?;LAMBDA?;RANGE?;"+((m_myData.m_nModel == (int)EnumModels.NEW1830C) ? "AUTO?;AUTO?" : "PM:AUTO?;PM:AMP:MODE?")+";ERRSTR?";
                Query(strCommand, ref  strCmdResponse);
                // The answers arrive comma-separated, one per query, in the order of the
                // EnumCh1Resp indices used below.
                strParse=strCmdResponse.Split(new char[] {','});

                // Fewer fields than the error-string index plus one means the reply is incomplete,
                // so nothing is updated and -1 is returned.
                if (strParse.Length < (int)EnumCh1Resp.Ch1ErrorString+1)
                    return nRet;

                // Power
                strCmdResponse = strParse[(int)EnumCh1Resp.Ch1Power];

                // Query may have called Disconnect after a failure; checking here stops the UI
                // from being filled from a dead link.
                if (!m_myComm.Connected)
                {
                    m_bBusy=false;
                    return nRet;
                }

                // The data object formats the reading; the text box and units label then take its
                // formatted power and unit strings rather than the raw field.
                m_myData.AddPowerReading((int)EnumChannelIndex.Channel1Index, strCmdResponse);
                txtCh1Power.Text = m_myData.m_strCh1Power;
                labelCh1Units.Text = m_myData.m_strCh1Units;
                if(m_myData.m_bCh1NoDetector)
                {
                    // No Power Meter Attached
                }
                else
                {
                    // The bar follows the integer part of the magnitude of the displayed value.
                    // For example "-12.7" floors to -13, Abs gives 13 and the bar is set to 13;
                    // values above the bar's Maximum of 1000 leave it unchanged.
                    nCh1Power = System.Math.Abs(Convert.ToInt32(System.Math.Floor(Convert.ToDouble(m_myData.m_strCh1Power))));
                    if (nCh1Power >= progressBarCh1.Minimum && nCh1Power <= progressBarCh1.Maximum)
                        progressBarCh1.Value = Convert.ToInt16(nCh1Power);
                }

                strCmdResponse = strParse[(int)EnumCh1Resp.Ch1Lambda];
                if (!m_myComm.Connected)
                {
                  m_bBusy=false;
                  return nRet;
                }
                txtCh1Wavelength.Text = strCmdResponse;

                strCmdResponse = strParse[(int)EnumCh1Resp.Ch1AutoRange];
                // Only the first character is tested: any digit other than '0' means auto-range is
                // on. For example "1" gives 1 - 0 = 1, so the flag becomes true.
                m_myData.m_bCh1AutoRange = !(strCmdResponse[0]-0x30 == 0);
                strCmdResponse = strParse[(int)EnumCh1Resp.Ch1Amplifier];
                // Same first-character test for the amplifier field; SetButtonStates uses this
                // flag to decide how many range buttons are shown.
                m_myData.m_bCh1VoltAmpDetector = !(strCmdResponse[0]-0x30 == 0);

                // Range
                strCmdResponse = strParse[(int)EnumCh1Resp.Ch1Range];
                // Only a single-character reply is copied to the hidden track bar, as its digit
                // value (for example "3" sets 3). The track bar accepts 0 to 7, and Initialize
                // reads it to choose the matching range button.
                if(strCmdResponse.Length == 1)
                {
                    tbarCh1Range.Value = strCmdResponse[0]-0x30;
                }
                // In manual range the raw reply is displayed; in auto-range the box reads "Auto",
                // and Initialize(-1) re-syncs the range buttons from the track bar without showing
                // a message.
                if(m_myData.m_bCh1AutoRange==false)
                {
                    txtCh1Range.Text = strCmdResponse;
                }
                else
                {
                    txtCh1Range.Text = "Auto";
                    Initialize(-1);
                }

                strCmdResponse = strParse[(int)EnumCh1Resp.Ch1ErrorString];
                // An error field whose first character is not '0' is shown at once and resets the
                // counter, which also schedules the settings reread on the next poll.
                if(strCmdResponse[0]!='0')
                {
                    if (strParse.Length < (int)EnumCh1Resp.Ch1ErrorString+1)
                        strCmdResponse = "None";
                    else
                        strCmdResponse = strParse[(int)EnumCh1Resp.Ch1ErrorString];
                    sbErrors.Text = "ERR: "+strCmdResponse;
                    m_nErrDiplayLoops = 0;
                }
                else
                {
                    // While no error is reported the counter climbs; exactly at 10 the error panel
                    // is rewritten once with the current field. After that it keeps counting
                    // without further updates until the next error resets it.
                    m_nErrDiplayLoops++;
                    if(m_nErrDiplayLoops == 10)
                    {
                        if (strParse.Length < (int)EnumCh1Resp.Ch1ErrorString+1)
                            strCmdResponse = "None";
                        else
                            strCmdResponse = strParse[(int)EnumCh1Resp.Ch1ErrorString];
                        sbErrors.Text = "ERR: "+strCmdResponse;
                    }
                }

                // Channel B is polled only for a dual-channel meter, which GetSettings decides
                // from the model string.
                if(m_myData.m_bDualChannel)
                {
                    // Display Channel 2
                    txtCh2Mode.Text = "Mode: " + m_myData.m_strCh2Mode;

                    // Same compound query as channel A, but selecting channel 2 ("1,2" on the
                    // NEW1830C model) and parsed with the EnumCh2Resp indices.
                    strCommand = "PM:CHAN "+(m_myData.m_nModel == (int)EnumModels.NEW1830C ? "1,2" : "2")+";P?;LAMBDA?;RANGE?;"+(m_myData.m_nModel == (int)EnumModels.NEW1830C ? "AUTO?;AUTO?" : "PM:AUTO?;PM:AMP:MODE?")+";ERRSTR?";
                    Query(strCommand, ref  strCmdResponse);
                    strParse=strCmdResponse.Split(new char[] {','});

                    // An incomplete channel B reply returns -1 after channel A was already
                    // updated, and the first-connect and demo steps below are skipped on that
                    // poll.
                    if (strParse.Length < (int)EnumCh2Resp.Ch2ErrorString+1) 
                        return nRet;

                    // Power
                    strCmdResponse = strParse[(int)EnumCh2Resp.Ch2Power];

                    if (!m_myComm.Connected)
                    {
                        m_bBusy=false;
                        return nRet;
                    }

                    m_myData.AddPowerReading((int)EnumChannelIndex.Channel2Index, strCmdResponse);
                    txtCh2Power.Text = m_myData.m_strCh2Power;
                    labelCh2Units.Text = m_myData.m_strCh2Units;
                    if(m_myData.m_bCh2NoDetector)
                    {
                        // No Power Meter Attached
                    }
                    else
                    {
                        // Same magnitude-of-integer-part mapping as channel A, for the channel B
                        // bar.
                        nCh2Power = System.Math.Abs(Convert.ToInt32(System.Math.Floor(Convert.ToDouble(m_myData.m_strCh2Power))));
                        if (nCh2Power >= progressBarCh2.Minimum && nCh2Power <= progressBarCh2.Maximum)
                            progressBarCh2.Value = Convert.ToInt16(nCh2Power);
                    }

                    strCmdResponse = strParse[(int)EnumCh2Resp.Ch2Lambda];
                    txtCh2Wavelength.Text = strCmdResponse;

                    strCmdResponse = strParse[(int)EnumCh2Resp.Ch2AutoRange];
                    m_myData.m_bCh2AutoRange = !(strCmdResponse[0]-0x30 == 0);
                    strCmdResponse = strParse[(int)EnumCh2Resp.Ch2Amplifier];
                    m_myData.m_bCh2VoltAmpDetector = !(strCmdResponse[0]-0x30 == 0);

                    // Range
                    strCmdResponse = strParse[(int)EnumCh2Resp.Ch2Range];
                    // Channel B uses the same single-digit rule as channel A to set its own hidden
                    // track bar.
                    if(strCmdResponse.Length == 1)
                    {
                        tbarCh2Range.Value = strCmdResponse[0]-0x30;
                    }
                    if(m_myData.m_bCh2AutoRange==false)
                    {
                        txtCh2Range.Text = strCmdResponse;
                    }
                    else
                    {
                        txtCh2Range.Text = "Auto";
                        Initialize(-1);
                    }

                    // Channel B errors are displayed and reset the shared counter. No counting
                    // happens in this branch; channel A's branch does all the counting.
                    strCmdResponse = strParse[(int)EnumCh2Resp.Ch2ErrorString];
                    if(strCmdResponse[0]!='0')
                    {
                        if (strParse.Length < (int)EnumCh2Resp.Ch2ErrorString+1)
                            strCmdResponse = "None";
                        else
                            strCmdResponse = strParse[(int)EnumCh2Resp.Ch2ErrorString];
                        sbErrors.Text = "ERR: "+strCmdResponse;
                        m_nErrDiplayLoops =0;
                    }
                }
                // On the first complete poll of a connection, Initialize syncs the range buttons
                // with the range just read. nDataSelect is 3 when called from the timer, so the
                // "Power Meter Detected" message is shown.
                if (m_bFirstConnect)
                {
                    m_bFirstConnect = false;
                    Initialize(nDataSelect);
                }
                // Demo mode steps through a fixed cycle of screens, spending a countdown of ticks
                // on each and sending setting changes at particular countdown values.
                if (m_myData.m_bDemoMode)
                {
                    // Post-decrement: the old value is compared, then the counter drops by one.
                    // With a delay of 2 the ticks see 2, 1 and 0, and the third one advances the
                    // screen; the model check below means the NEW1830C model only counts down.
                    if (m_myData.m_nDemoDelay-- <= 0)
                    {
                        if (m_myData.m_nModel != (int)EnumModels.NEW1830C)
                        {
                            int nDemoScreenPrevious = m_myData.m_nDemoScreen;
                            // Every listed transition reloads the countdown with DEMO_GEN_DELAY,
                            // so the new screen's DEMO_GEN_DELAY case below fires on the same
                            // tick.
                            int nDemoDelay = (int) EnumDemoDelay.DEMO_GEN_DELAY; 
                            // The cycle from screen 0 is DispScreen0, EvtStartScreen1,
                            // EvtStartScreen2, EvtStartScreen3, EvtScreen1, EvtScreen2,
                            // DispScreen1, EvtScreen3, DispScreen3, DispScreen2, then back to
                            // DispScreen0. GenDisp enters the cycle at DispScreen3.
                            switch (nDemoScreenPrevious)
                            {
                                case 0:
                                    m_myData.m_nDemoScreen = (int) EnumDemoPage.DispScreen0;
                                    m_myData.m_nDemoDelay = nDemoDelay;
                                    break;
                                case (int)EnumDemoPage.DispScreen0: 
                                    m_myData.m_nDemoScreen = (int) EnumDemoPage.EvtStartScreen1;
                                    m_myData.m_nDemoDelay = nDemoDelay;
                                    break;
                                case (int)EnumDemoPage.DispScreen2: 
                                    m_myData.m_nDemoScreen = (int) EnumDemoPage.DispScreen0;
                                    m_myData.m_nDemoDelay = nDemoDelay;
                                    break;
                                case (int)EnumDemoPage.DispScreen3:
                                    m_myData.m_nDemoScreen = (int) EnumDemoPage.DispScreen2;
                                    m_myData.m_nDemoDelay = nDemoDelay;
                                    break;
                                case (int)EnumDemoPage.DispScreen1:
                                    m_myData.m_nDemoScreen = (int) EnumDemoPage.EvtScreen3;
                                    m_myData.m_nDemoDelay = nDemoDelay;
                                    break;
                                case (int)EnumDemoPage.EvtScreen1: 
                                    m_myData.m_nDemoScreen = (int) EnumDemoPage.EvtScreen2;
                                    m_myData.m_nDemoDelay = nDemoDelay;
                                    break;
                                case (int)EnumDemoPage.EvtScreen2: 
                                    m_myData.m_nDemoScreen = (int) EnumDemoPage.DispScreen1;
                                    m_myData.m_nDemoDelay = nDemoDelay;
                                    break;
                                case (int)EnumDemoPage.EvtScreen3: 
                                    m_myData.m_nDemoScreen = (int) EnumDemoPage.DispScreen3;
                                    m_myData.m_nDemoDelay = nDemoDelay;
                                    break;
                                case (int)EnumDemoPage.GenDisp: 
                                    m_myData.m_nDemoScreen = (int) EnumDemoPage.DispScreen3;
                                    m_myData.m_nDemoDelay = nDemoDelay;
                                    break;
                                case (int)EnumDemoPage.EvtStartScreen1: 
                                    m_myData.m_nDemoScreen = (int) EnumDemoPage.EvtStartScreen2;
                                    m_myData.m_nDemoDelay = nDemoDelay;
                                    break;
                                case (int)EnumDemoPage.EvtStartScreen2: 
                                    m_myData.m_nDemoScreen = (int) EnumDemoPage.EvtStartScreen3;
                                    m_myData.m_nDemoDelay = nDemoDelay;
                                    break;
                                case (int)EnumDemoPage.EvtStartScreen3: 
                                    m_myData.m_nDemoScreen = (int) EnumDemoPage.EvtScreen1;
                                    m_myData.m_nDemoDelay = nDemoDelay;
                                    break;
                                // An unrecognised screen restarts at 0 with a zero countdown, so
                                // the next tick moves on to DispScreen0.
                                default:
                                    m_myData.m_nDemoScreen = 0;
                                    m_myData.m_nDemoDelay = 0;
                                    break;
                            }
                            // Only a transition out of a screen whose value is above 100 sends
                            // DISP:SCR, and it sends the number of the screen just chosen.
                            if (nDemoScreenPrevious > 100)
                            {
                                strCommand =  "DISP:SCR "+m_myData.m_nDemoScreen.ToString();
                                SendCommand(strCommand);
                            }
                        }
                    }
                    // After any transition, the current screen and the remaining countdown pick
                    // which setting command, if any, is sent on this tick.
                    if (m_myData.m_nModel != (int) EnumModels.NEW1830C)
                    {
                        switch (m_myData.m_nDemoScreen)
                        {
                            // While the screen is 0 this reset command is sent on every tick.
                            case 0:
                                strCommand = "PM:CHAN 1;RUN 0;MODE 0;AUTO 1";
                                SendCommand(strCommand);
                                break;
                            // On DispScreen0 the meter is set running at the run-mode countdown
                            // value and stopped at the stop-mode value; other ticks send nothing.
                            case (int)EnumDemoPage.DispScreen0: 
                                switch (m_myData.m_nDemoDelay)
                                {
                                    case (int) EnumDemoDelay.DEMO_GEN_DELAY: 
                                        break;
                                    case (int)EnumDemoDelay.DEMO_RUN_MODE_DELAY: 
                                        strCommand = "PM:RUN 1";
                                        SendCommand(strCommand);
                                        break;
                                    case (int)EnumDemoDelay.DEMO_STOP_MODE_DELAY: 
                                        strCommand = "PM:RUN 0";
                                        SendCommand(strCommand);
                                        break;
                                }
                                break;
                            // Unlike DispScreen0, unlisted countdown values here fall to default
                            // and send PM:RUN 0 on each such tick.
                            case (int)EnumDemoPage.DispScreen1: 
                                switch (m_myData.m_nDemoDelay)
                                {
                                    case (int)EnumDemoDelay.DEMO_STOP_MODE_DELAY: 
                                        break;
                                    case (int) EnumDemoDelay.DEMO_GEN_DELAY: 
                                        break;
                                    case (int)EnumDemoDelay.DEMO_RUN_MODE_DELAY: 
                                        strCommand = "PM:RUN 1";
                                        SendCommand(strCommand);
                                        break;
                                    default:
                                        strCommand = "PM:RUN 0";
                                        SendCommand(strCommand);
                                        break;
                                }
                                break;
                            case (int)EnumDemoPage.DispScreen2: 
                                switch (m_myData.m_nDemoDelay)
                                {
                                    case (int)EnumDemoDelay.DEMO_GEN_DELAY: 
                                        break;
                                    case (int) EnumDemoDelay.DEMO_STOP_MODE_DELAY: 
                                        break;
                                    case (int)EnumDemoDelay.DEMO_RUN_MODE_DELAY: 
                                        strCommand = "PM:RUN 1";
                                        SendCommand(strCommand);
                                        break;
                                    default:
                                        strCommand = "PM:RUN 0";
                                        SendCommand(strCommand);
                                        break;
                                }
                                break;
                            // DispScreen3 and EvtScreen3 send no commands; they only hold for the
                            // countdown.
                            case (int)EnumDemoPage.DispScreen3: 
                                break;
                            // At the three countdown points the units are set to 0, then 1 with
                            // auto-range off, then 2 with auto-range back on. EvtScreen2 and
                            // GenDisp use the same sequence.
                            case (int)EnumDemoPage.EvtStartScreen1: 
                                switch (m_myData.m_nDemoDelay)
                                {
                                    case (int)EnumDemoDelay.DEMO_GEN_DELAY: 
                                        strCommand = "PM:UNITS 0";
                                        SendCommand(strCommand);
                                        break;
                                    case (int) EnumDemoDelay.DEMO_RUN_MODE_DELAY: 
                                        strCommand = "PM:UNITS 1;AUTO 0";
                                        SendCommand(strCommand);
                                        break;
                                    case (int)EnumDemoDelay.DEMO_STOP_MODE_DELAY: 
                                        strCommand = "PM:UNITS 2;AUTO 1";
                                        SendCommand(strCommand);
                                        break;
                                }
                                break;
                            case (int)EnumDemoPage.EvtStartScreen2: 
                                switch (m_myData.m_nDemoDelay)
                                {
                                    case (int)EnumDemoDelay.DEMO_GEN_DELAY: 
                                        strCommand = "PM:AUTO 0";
                                        SendCommand(strCommand);
                                        break;
                                    case (int) EnumDemoDelay.DEMO_RUN_MODE_DELAY: 
                                        strCommand = "PM:UNITS 0";
                                        SendCommand(strCommand);
                                        break;
                                    case (int)EnumDemoDelay.DEMO_STOP_MODE_DELAY: 
                                        strCommand = "PM:RANGE 3";
                                        SendCommand(strCommand);
                                        break;
                                    // Every countdown value not listed sends this command again,
                                    // so it repeats on most ticks of EvtStartScreen2.
                                    default:
                                        strCommand = "PM:AUTO 1;UNITS 2";
                                        SendCommand(strCommand);
                                        break;
                                }
                                break;
                            case (int)EnumDemoPage.EvtStartScreen3: 
                                switch (m_myData.m_nDemoDelay)
                                {
                                    case (int)EnumDemoDelay.DEMO_GEN_DELAY: 
                                        strCommand = "PM:MODE 2";
                                        SendCommand(strCommand);
                                        break;
                                    case (int) EnumDemoDelay.DEMO_RUN_MODE_DELAY: 
                                        strCommand = "PM:MODE 5";
                                        SendCommand(strCommand);
                                        break;
                                    case (int)EnumDemoDelay.DEMO_STOP_MODE_DELAY: 
                                        strCommand = "PM:MODE 0";
                                        SendCommand(strCommand);
                                        break;
                                }
                                break;
                            case (int)EnumDemoPage.EvtScreen1: 
                                switch (m_myData.m_nDemoDelay)
                                {
                                    case (int)EnumDemoDelay.DEMO_GEN_DELAY: 
                                        strCommand = "PM:FILT 3";
                                        SendCommand(strCommand);
                                        break;
                                    case (int) EnumDemoDelay.DEMO_RUN_MODE_DELAY: 
                                        strCommand = "PM:FILT 2";
                                        SendCommand(strCommand);
                                        break;
                                    case (int)EnumDemoDelay.DEMO_STOP_MODE_DELAY: 
                                        strCommand = "PM:FILT 0";
                                        SendCommand(strCommand);
                                        break;
                                }
                                break;
                            case (int)EnumDemoPage.EvtScreen2: 
                                switch (m_myData.m_nDemoDelay)
                                {
                                    case (int)EnumDemoDelay.DEMO_GEN_DELAY: 
                                        strCommand = "PM:UNITS 0";
                                        SendCommand(strCommand);
                                        break;
                                    case (int) EnumDemoDelay.DEMO_RUN_MODE_DELAY: 
                                        strCommand = "PM:UNITS 1;AUTO 0";
                                        SendCommand(strCommand);
                                        break;
                                    case (int)EnumDemoDelay.DEMO_STOP_MODE_DELAY: 
                                        strCommand = "PM:UNITS 2;AUTO 1";
                                        SendCommand(strCommand);
                                        break;
                                }
                                break;
                            case (int)EnumDemoPage.EvtScreen3: 
                                break;
                            case (int)EnumDemoPage.GenDisp: 
                                switch (m_myData.m_nDemoDelay)
                                {
                                    case (int)EnumDemoDelay.DEMO_GEN_DELAY: 
                                        strCommand = "PM:UNITS 0";
                                        SendCommand(strCommand);
                                        break;
                                    case (int) EnumDemoDelay.DEMO_RUN_MODE_DELAY: 
                                        strCommand = "PM:UNITS 1;AUTO 0";
                                        SendCommand(strCommand);
                                        break;
                                    case (int)EnumDemoDelay.DEMO_STOP_MODE_DELAY: 
                                        strCommand = "PM:UNITS 2;AUTO 1";
                                        SendCommand(strCommand);
                                        break;
                                }
                                break;
                      }
                   }
                }
            }

            // Runs on every call, connected or not, so the Connect menu check mark follows the
            // link state.
            menuToolsConnect.Checked = m_myComm.Connected;
            nRet = 0;
            return nRet;
        }

        /// <summary>
        /// Checks the range button that matches each hidden track bar value, 0 to 7 for channel A
        /// and 8 to 15 for channel B. Range1Change and Range2Change are wired to Click, not
        /// CheckedChanged, so setting Checked here sends no command. Track bar values outside 0 to
        /// 7 leave the buttons as they were. Always returns 0.
        /// </summary>
        private int Initialize(int nDataSelect)
        {
            int nRet=0;

            switch(tbarCh1Range.Value)
            {
                case 0:
                    radioButton0.Checked = true;
                    break;
                case 1:
                    radioButton1.Checked = true;
                    break;
                case 2:
                    radioButton2.Checked = true;
                    break;
                case 3:
                    radioButton3.Checked = true;
                    break;
                case 4:
                    radioButton4.Checked = true;
                    break;
                case 5:
                    radioButton5.Checked = true;
                    break;
                case 6:
                    radioButton6.Checked = true;
                    break;
                case 7:
                    radioButton7.Checked = true;
                    break;
            }
            switch(tbarCh2Range.Value)
            {
                case 0:
                    radioButton8.Checked = true;
                    break;
                case 1:
                    radioButton9.Checked = true;
                    break;
                case 2:
                    radioButton10.Checked = true;
                    break;
                case 3:
                    radioButton11.Checked = true;
                    break;
                case 4:
                    radioButton12.Checked = true;
                    break;
                case 5:
                    radioButton13.Checked = true;
                    break;
                case 6:
                    radioButton14.Checked = true;
                    break;
                case 7:
                    radioButton15.Checked = true;
                    break;
            }

            //Suppress the Connect message popup
            if(nDataSelect!=-1)
            {
                // Modal, so it pumps messages while open; the timer's busy guard stops nested
                // ticks.
                MessageBox.Show("Power Meter Detected","Optical Power Meter Application",
                    MessageBoxButtons.OK,MessageBoxIcon.Asterisk);
            }

            return nRet;
        }

        /// <summary>
        /// Refreshes enable and visibility states from the toolbar Connect button, the auto-range
        /// and amplifier flags, the model and the terminal view. Each timer tick calls it, so it
        /// also drives the blinking connection indicator.
        /// </summary>
        private int SetButtonStates()
        {
            int nRet=0;

            // While connected, each call flips btnCommLight.Enabled and uses the old value to pick
            // the colour and toolbar image. With a 1 s tick, Enabled true gives green and image 10
            // and then false; the next tick gives white and image 9 and then true.
            if(toolConnect.Pushed)
            {
                if (btnCommLight.Enabled)
                {
                    btnCommLight.BackColor = Color.FromArgb(128, 255, 128);
                    toolConnect.ImageIndex = 10; // Connect Button Pushed
                }
                else
                {
                    btnCommLight.BackColor = Color.FromArgb(255, 255, 255);
                    toolConnect.ImageIndex = 9; // Connect Button Released
                }
                btnCommLight.Enabled = !btnCommLight.Enabled;
            }
            else
            {
                toolConnect.ImageIndex = 9; // Connect Button Released
            }

            // Terminal sending and both Hold buttons need a connection; channel B's Hold also
            // needs a dual-channel meter.
            btnSend.Enabled = toolConnect.Pushed;
            // Channel A
            checkCh1Stop.Enabled = toolConnect.Pushed;
            // Channel B
            checkCh2Stop.Enabled = (toolConnect.Pushed && m_myData.m_bDualChannel);

            // Showing the terminal disables both channel panels; channel B is also disabled on
            // single-channel meters.
            frmChannel2.Enabled = m_myData.m_bDualChannel && !menuViewGraphs.Checked;
            frmChannel1.Enabled = !menuViewGraphs.Checked;

            // Manual range buttons work only when connected and auto-range is off; the
            // instrument's auto-range flag from the last poll decides this.
            radioButton0.Enabled = ((toolConnect.Pushed) && !(m_myData.m_bCh1AutoRange));
            radioButton1.Enabled = ((toolConnect.Pushed) && !(m_myData.m_bCh1AutoRange));
            radioButton2.Enabled = ((toolConnect.Pushed) && !(m_myData.m_bCh1AutoRange));
            radioButton3.Enabled = ((toolConnect.Pushed) && !(m_myData.m_bCh1AutoRange));
            radioButton4.Enabled = ((toolConnect.Pushed) && !(m_myData.m_bCh1AutoRange));
            radioButton5.Enabled = ((toolConnect.Pushed) && !(m_myData.m_bCh1AutoRange));
            // Ranges 6 and 7 are shown only for the NEW1830C and NEW1815 models, or NEW1811
            // without the volt-amp detector flag. When hidden, their Enabled state is not updated.
            if ((m_myData.m_nModel == (int)EnumModels.NEW1830C) || (m_myData.m_nModel == (int)EnumModels.NEW1815) || 
                ((m_myData.m_nModel == (int)EnumModels.NEW1811) && m_myData.m_bCh1VoltAmpDetector == false))
            {
                radioButton6.Enabled = ((toolConnect.Pushed) && !(m_myData.m_bCh1AutoRange));
                radioButton7.Enabled = ((toolConnect.Pushed) && !(m_myData.m_bCh1AutoRange));
                radioButton6.Visible = true;
                radioButton7.Visible = true;
            }
            else 
            {
                radioButton6.Visible = false;
                radioButton7.Visible = false;
            }
            // For the NEW1931C model without the volt-amp detector flag, range 5 is hidden as
            // well, leaving 0 to 4.
            if ((m_myData.m_nModel == (int)EnumModels.NEW1931C) && m_myData.m_bCh1VoltAmpDetector == false) 
            {
                radioButton5.Visible = false;
            }
            else 
            {
                radioButton5.Visible = true;
            }

            // Channel B applies the same rules with its own flags and also requires a dual-channel
            // meter.
            radioButton8.Enabled = ((toolConnect.Pushed) && !(m_myData.m_bCh2AutoRange) && m_myData.m_bDualChannel);
            radioButton9.Enabled = ((toolConnect.Pushed) && !(m_myData.m_bCh2AutoRange) && m_myData.m_bDualChannel);
            radioButton10.Enabled = ((toolConnect.Pushed) && !(m_myData.m_bCh2AutoRange) && m_myData.m_bDualChannel);
            radioButton11.Enabled = ((toolConnect.Pushed) && !(m_myData.m_bCh2AutoRange) && m_myData.m_bDualChannel);
            radioButton12.Enabled = ((toolConnect.Pushed) && !(m_myData.m_bCh2AutoRange) && m_myData.m_bDualChannel);
            radioButton13.Enabled = ((toolConnect.Pushed) && !(m_myData.m_bCh2AutoRange) && m_myData.m_bDualChannel);
            if ((m_myData.m_nModel == (int)EnumModels.NEW1830C) || (m_myData.m_nModel == (int)EnumModels.NEW1815) || 
                ((m_myData.m_nModel == (int)EnumModels.NEW1811) && m_myData.m_bCh2VoltAmpDetector == false))
            {
                radioButton14.Enabled = ((toolConnect.Pushed) && !(m_myData.m_bCh2AutoRange) && m_myData.m_bDualChannel);
                radioButton15.Enabled = ((toolConnect.Pushed) && !(m_myData.m_bCh2AutoRange) && m_myData.m_bDualChannel);
                radioButton14.Visible = true;
                radioButton15.Visible = true;
            }
            else 
            {
                radioButton14.Visible = false;
                radioButton15.Visible = false;
            }
            if ((m_myData.m_nModel == (int)EnumModels.NEW1931C) && m_myData.m_bCh2VoltAmpDetector == false) 
            {
                radioButton13.Visible = false;
            }
            else 
            {
                radioButton13.Visible = true;
            }

            // A 0 ms delay returns after one clock check.
            Delay(0);

            return nRet;
        }

        /// <summary>
        /// Sends one command, through the communication thread object or directly through the comm
        /// object depending on m_bThreading. A negative result shows "Communication Failure" and
        /// disconnects. It returns the send result.
        /// </summary>
        private int SendCommand(String strCommand)
        {
            int nRet = 0;

            // Locks on the form instance; Query takes the same lock and then calls this method,
            // which works because Monitor locks are re-entrant on the same thread.
            System.Threading.Monitor.Enter(this);
            if (m_bThreading)
            {
                nRet = m_myCommThread.SendCommand(strCommand);
            }
            else
            {
                nRet = m_myComm.SendCmd(strCommand);
            }
            // Any failed send tears down the connection, so callers that check Connected
            // afterwards stop their work.
            if (nRet<0)
            {
                sbErrors.Text = "Communication Failure";
                Disconnect();
            }
            // Pulse must be issued while the lock is held, so it comes before Exit.
            System.Threading.Monitor.Pulse(this);
            System.Threading.Monitor.Exit(this);

            return nRet;
        }

        /// <summary>
        /// Busy-waits on the UI thread until the clock passes now plus nTime_ms. The loop body runs
        /// at least once, so 0 returns after a single check, and nothing else runs on this thread
        /// while it waits.
        /// </summary>
        private void Delay(int nTime_ms)
        {
            DateTime dateTime = System.DateTime.Now.AddMilliseconds(nTime_ms);
            do
            {
                //nullop
            } while (System.DateTime.Now < dateTime);
        }

        /// <summary>
        /// Sends strCommand. If the instrument layer treats it as a query, it also reads the reply
        /// into strResponse, which is emptied first, so a reply that never comes leaves no old text
        /// behind. An empty reply also returns -1, even when the read reported success.
        /// For commands that are not queries, strResponse is left as it was.
        /// </summary>
        private int Query(String strCommand, ref String strResponse)
        {
            int nRet=0;

            // Held across send, wait and read, so no other SendCommand or Query on this lock can
            // slip between a query and its reply.
            System.Threading.Monitor.Enter(this);
            nRet = SendCommand(strCommand);

            // The comm object decides which commands expect a reply; only those get the reply
            // buffer cleared and a read.
            if (m_myComm.IsQuery(strCommand))
            {
                strResponse = "";
                // A failed send skips the read, so strResponse stays empty and the empty-reply
                // rule below makes the result -1.
                if (m_bThreading && nRet >= 0)
                {
                    Delay(m_nDelay);
                    nRet = m_myCommThread.ReadResponse(ref strResponse);
                }
                else if (nRet >= 0)
                {
                    Delay(m_nDelay);
                    nRet = m_myComm.ReadResp(ref strResponse);
                }
                if (nRet<0)
                {
                    sbErrors.Text = "Communication Failure";
                    Disconnect();
                }
                if (strResponse.Length <= 0)
                {
                    nRet = -1;
                }
            }
            // Pulse before Exit, as Monitor requires the lock to be held for Pulse.
            System.Threading.Monitor.Pulse(this);
            System.Threading.Monitor.Exit(this);

            return nRet;
        }

        private void menuFileExit_Click(object sender, System.EventArgs e)
        {
            // Disconnects directly, without the form's Disconnect, so no "Instrument Disconnected"
            // message appears on exit; Dispose then finds the link already closed.
            m_myComm.Disconnect();
            this.Close();
        }
        private void menuHelpAbout_Click(object sender, System.EventArgs e)
        {
            // Opened modeless, so polling keeps running while it is open; each click creates a new
            // window.
            new frmAbout().Show();
        }
        private void menuToolsOptions_Click(object sender, System.EventArgs e)
        {
            new frmOptions().Show();
        }
        /// <summary>
        /// Toggles the toolbar and resizes the form by the toolbar's height, keeping the client
        /// area for the panels unchanged.
        /// </summary>
        private void menuViewToolbar_Click(object sender, System.EventArgs e)
        {
            menuViewToolbar.Checked = !menuViewToolbar.Checked;
            ToolBar.Visible = menuViewToolbar.Checked;
            // Read after the Visible change; ToolBar.Height does not depend on visibility, so the
            // same amount is added and removed.
            int nDy = ToolBar.Height;
            if (ToolBar.Visible)
            {
                this.Height+=nDy;
            }
            else
            {
                this.Height-=nDy;
            }
            FormLayout();
        }

        private void menuViewChannel1_Click(object sender, System.EventArgs e)
        {
            menuViewChannel1.Checked = !menuViewChannel1.Checked;
            frmChannel1.Visible = menuViewChannel1.Checked;
        }

        /// <summary>
        /// The 252-pixel width change applies only while the status bar is hidden; with the status
        /// bar shown the form width stays the same.
        /// </summary>
        private void menuViewChannel2_Click(object sender, System.EventArgs e)
        {
            menuViewChannel2.Checked = !menuViewChannel2.Checked;
            frmChannel2.Visible = menuViewChannel2.Checked;
            if (frmChannel2.Visible)
            {
                if (!StatusBar.Visible)
                {
                    this.Width += 252;
                }
            }
            else
            {
                if (!StatusBar.Visible)
                {
                    this.Width -= 252;
                }
            }
        }

        /// <summary>
        /// Shows or hides the terminal panel and grows or shrinks the form by the panel's height.
        /// While it is checked, the timer stops polling and both channel panels are disabled.
        /// </summary>
        private void menuViewGraphs_Click(object sender, System.EventArgs e)
        {
            menuViewGraphs.Checked = !menuViewGraphs.Checked;
            frmGraph.Visible = menuViewGraphs.Checked;
            int nDy = frmGraph.Height;
            if (frmGraph.Visible)
            {
                this.Height+=nDy;
            }
            else
            {
                this.Height-=nDy;
            }
            FormLayout();
        }

        /// <summary>
        /// Same resize-by-height pattern as the toolbar toggle, for the status bar.
        /// </summary>
        private void menuViewStatus_Click(object sender, System.EventArgs e)
        {
            menuViewStatus.Checked = !menuViewStatus.Checked;
            StatusBar.Visible = menuViewStatus.Checked;
            int nDy = StatusBar.Height;
            if (StatusBar.Visible)
            {
                this.Height+=nDy;
            }
            else
            {
                this.Height-=nDy;
            }
            FormLayout();
        }

        private void ToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
        {
            // Dispatch is by position in ToolBar.Buttons: 1 Connect, 3 Options, 5 About, 7 Exit, 8
            // Demo; 0, 2, 4 and 6 are separators and do nothing.
            switch(ToolBar.Buttons.IndexOf(e.Button))
            {
                case 1:
                    // For a toggle button, Pushed already holds the new state when ButtonClick
                    // fires, so pushed means connect and released means disconnect.
                    if (e.Button.Pushed)
                        Connect();
                    else
                        Disconnect();
                    break;
                case 3:
                    menuToolsOptions_Click(sender, e);
                    break;
                case 5:
                    menuHelpAbout_Click(sender, e);
                    break;
                case 7:
                    menuFileExit_Click(sender, e);
                    break;
                case 8:
                    DemoModeEnable(e.Button.Pushed);
                    break;
            }

        }
        /// <summary>
        /// The settings argument is not used; the only layout step is raising the main panel above
        /// the docked toolbar and status bar in z-order. Always returns 0.
        /// </summary>
        protected int FormLayout(int nSettings)
        {
            frmPanel.BringToFront();
            return 0;
        }
        protected int FormLayout()
        {
            return FormLayout( /* NOT USED */ 0);
        }

        /// <summary>
        /// Opens the link if it is not already open, either to the stored address or by automatic
        /// search, then reads identity and settings. It returns whether the open step succeeded,
        /// and returns false without doing anything when a link is already open.
        /// </summary>
        protected bool Connect()
        {
            sbStatusText.Text = "Attempting Instrument Connection...";
            bool bSucceeded = false;
            if(!m_myComm.Connected)
            {
                // The result of Create is overwritten by the connect step below, so only the
                // connect result decides success.
                bSucceeded = m_myComm.Create();
                // Once the data object has been created, later connections reuse the stored
                // address; on the first connection the data object is created and AutoConnect
                // searches, starting from the NEW1830C model, with a negative result meaning
                // failure.
                if (m_myData.m_bCreated) 
                {
                    bSucceeded = m_myComm.Connect(m_myData.m_nAddress);
                }
                else 
                {
                    m_myData.Create();
                    // not created
                    bSucceeded = m_myComm.AutoConnect((int)EnumModels.NEW1830C) < 0 ? false : true;
                }
                if(!bSucceeded)
                {
                    MessageBox.Show("Instrument Not Detected.","Optical Power Meter Application",
                        MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
                    sbStatusText.Text = "No Instrument found at (ADDR "+m_myComm.Address.ToString()+")";
                    // Resets the toolbar button and m_bFirstConnect, so the failed attempt leaves
                    // the UI in the disconnected state.
                    Disconnect();
                }
                else
                {
                    sbStatusText.Text = "Connected (ADDR "+m_myComm.Address.ToString()+")";
                    // Pushed is set in code so a connection made from the timer also shows the
                    // button as pressed.
                    ToolBar.Buttons[1].Pushed = true;

                    int nConnect=0;
                    if(m_myComm.Connected)
                    {
                        m_myData.m_nAddress = m_myComm.Address;
                        // The settings are read right after connecting, before the first poll, so
                        // the poll's model-specific commands use the detected model.
                        nConnect = GetSettings();
                        // One retry is made after an invalid identity reply before giving up.
                        if(nConnect<0)
                        {
                            sbErrors.Text = "ERR: Invalid IDN";
                            nConnect = GetSettings();
                        }
                        if(nConnect<0)
                        {
                            // Closes the link directly, without a message or UI reset; the next
                            // timer tick sees Connected false and calls Disconnect to reset the
                            // title, status and button. The return value still reports the connect
                            // step as successful.
                            m_myComm.Disconnect();
                            MessageBox.Show("ERROR Connecting:  Invalid response from instrument",
                                "Optical Power Meter Application");
                        }
                        else
                        {
                            sbErrors.Text = "ERR: No Error";
                        }
                    }
                }
            }
            return bSucceeded;
        }

        /// <summary>
        /// Closes the link and announces it only if it is open. In every case it resets the title,
        /// status text and toolbar button, and sets m_bFirstConnect so the next connection gets the
        /// first-poll Initialize. Always returns 0.
        /// </summary>
        protected int Disconnect()
        {
            if(m_myComm.Connected)
            {
                m_myComm.Disconnect();
                MessageBox.Show("Instrument Disconnected.","Optical Power Meter Application",
                    MessageBoxButtons.OK,MessageBoxIcon.Hand);
            }
            this.Text = "Pelrevan Optical Power Meter Application";
            sbStatusText.Text = "Not Connected";
            ToolBar.Buttons[1].Pushed = false;
            m_bFirstConnect = true;
            return 0;
        }

        /// <summary>
        /// Checked means Hold: the button text reads "Hold" and a stop command is sent for channel
        /// A. Unchecked sends the run command and shows "Run". The NEW1830C model uses STOP and RUN
        /// after "PM:CHAN 1,1"; other models use RUN 0 and RUN 1.
        /// </summary>
        private void checkCh1Stop_CheckedChanged(object sender, System.EventArgs e)
        {
            if(checkCh1Stop.Checked)
            {
                checkCh1Stop.Text = "Hold";
                if (m_myData.m_nModel == (int) EnumModels.NEW1830C)
                    SendCommand("PM:CHAN 1,1;STOP");
                else
                    SendCommand("PM:CHAN 1;RUN 0");
            }
            else
            {
                checkCh1Stop.Text = "Run";
                if (m_myData.m_nModel == (int) EnumModels.NEW1830C)
                    SendCommand("PM:CHAN 1,1;RUN");
                else
                    SendCommand("PM:CHAN 1;RUN 1");
            }
        }

        /// <summary>
        /// Same Hold and Run handling for channel B, selecting channel 2 ("1,2" on the NEW1830C
        /// model).
        /// </summary>
        private void checkCh2Stop_CheckedChanged(object sender, System.EventArgs e)
        {
            if(checkCh2Stop.Checked)
            {
                checkCh2Stop.Text = "Hold";
                if (m_myData.m_nModel == (int) EnumModels.NEW1830C)
                    SendCommand("PM:CHAN 1,2;STOP");
                else
                    SendCommand("PM:CHAN 2;RUN 0");
            }
            else
            {
                checkCh2Stop.Text = "Run";
                if (m_myData.m_nModel == (int) EnumModels.NEW1830C)
                    SendCommand("PM:CHAN 1,2;RUN");
                else
                    SendCommand("PM:CHAN 2;RUN 1");
            }
        }

        private void tbarCh1Range_Scroll(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Handles a click on any channel A range button. The buttons form one radio group, so
        /// exactly one is checked and its digit becomes the RANGE value. For example clicking
        /// radioButton3 sends "PM:CHAN 1;RANGE 3", or "PM:CHAN 1,1;RANGE 3" on the NEW1830C model.
        /// </summary>
        private void Range1Change(object sender, System.EventArgs e)
        {
            // Raised before sending so that a timer tick delivered during the send skips polling,
            // and cleared after.
            m_bControlChange = true;
            int nRange =0;
            if (radioButton0.Checked)
                nRange = 0;
            if (radioButton1.Checked)
                nRange = 1;
            if (radioButton2.Checked)
                nRange = 2;
            if (radioButton3.Checked)
                nRange = 3;
            if (radioButton4.Checked)
                nRange = 4;
            if (radioButton5.Checked)
                nRange = 5;
            if (radioButton6.Checked)
                nRange = 6;
            if (radioButton7.Checked)
                nRange = 7;
            SendCommand("PM:CHAN "+(m_myData.m_nModel==(int) EnumModels.NEW1830C ? "1,1" : "1")+";RANGE "+nRange.ToString());
            m_bControlChange = false;
        }

        /// <summary>
        /// Channel B counterpart of Range1Change, mapping radioButton8 to radioButton15 to ranges 0
        /// to 7 and selecting channel 2.
        /// </summary>
        private void Range2Change(object sender, System.EventArgs e)
        {
            m_bControlChange = true;
            int nRange = 0;
            if (radioButton8.Checked)
                nRange = 0;
            if (radioButton9.Checked)
                nRange = 1;
            if (radioButton10.Checked)
                nRange = 2;
            if (radioButton11.Checked)
                nRange = 3;
            if (radioButton12.Checked)
                nRange = 4;
            if (radioButton13.Checked)
                nRange = 5;
            if (radioButton14.Checked)
                nRange = 6;
            if (radioButton15.Checked)
                nRange = 7;
            SendCommand("PM:CHAN "+(m_myData.m_nModel==(int) EnumModels.NEW1830C ? "1,2" : "2")+";RANGE "+nRange.ToString());
            m_bControlChange = false;
        }

        /// <summary>
        /// Reads identity, brightness, wavelength, attenuator, units and mode into m_myData. It
        /// returns -1 if the identity query fails to meet the check below or a later query gets no
        /// reply, and otherwise the result of the *IDN? query. The later numeric replies go through
        /// Convert, which throws on text that is not a number.
        /// </summary>
        private int GetSettings()
        {
            String strCommand = "";
            String strCmdResponse = "";
            int nRet = 0;
            int nValue = 0;

            //Serial number
            strCommand = "*IDN?";
            // A failed identity query does not stop the method: parsing is skipped but the later
            // queries still run, and their results decide the return value.
            nRet= this.Query(strCommand, ref strCmdResponse);
            if (nRet>-1)
            {
                bool bResult=true;

                // Trailing spaces are removed before splitting on single spaces, so a padded reply
                // gives no empty fields at the end.
                strCmdResponse = strCmdResponse.TrimEnd(new char[] {' '});
                m_myData.m_strIDN = strCmdResponse;
                String[] strParse=strCmdResponse.Split(new char[] {' '});
                    
                // The first field must be exactly eight characters and match "PELREVAN" in any
                // case. Otherwise the instrument is rejected before any model settings change.
                if(strParse[(int) EnumIDN.CompanyName].Length!=8 || strParse[(int) EnumIDN.CompanyName].ToUpper()!="PELREVAN")
                {
                    bResult=false;
                    return -1;
                }

                // With three fields or fewer, model, firmware and channel settings are left as
                // they were.
                if(strParse.Length>3)
                {
                    if(bResult)
                    {
                        m_myData.m_strModel = strParse[(int)EnumIDN.Model];
                        this.Text = "Pelrevan Optical Power Meter Application : "+m_myData.m_strModel;
                        m_myData.m_strFWVersion = strParse[(int)EnumIDN.FirmwareVersion];
                        // The first three model characters choose dual-channel mode and the fourth
                        // chooses the model. For example a model string of "2936-R" starts with
                        // "293", so it is dual-channel, and its fourth character '6' selects
                        // NEW1811. Unlisted digits fall back to NEW1830P.
                        m_myData.m_bDualChannel = m_myData.m_strModel.Substring(0, 3) == "293" ? true : false;
                        switch(m_myData.m_strModel.Substring(3, 1))
                        {
                            case "0":
                                m_myData.m_nModel = (int) EnumModels.NEW1830C;
                                break;
                            case "1":
                                m_myData.m_nModel = (int) EnumModels.NEW1815;
                                break;
                            case "5":
                                m_myData.m_nModel = (int) EnumModels.NEW1830P;
                                break;
                            case "6":
                                m_myData.m_nModel = (int) EnumModels.NEW1811;
                                break;
                            case "8":
                                m_myData.m_nModel = (int) EnumModels.NEW1931C;
                                break;
                            default:
                                m_myData.m_nModel = (int) EnumModels.NEW1830P;
                                break;
                        }
                        // Both channels get the same model in the data object.
                        m_myData.SetModel((int)EnumChannelIndex.Channel1Index, m_myData.m_nModel);
                        m_myData.SetModel((int)EnumChannelIndex.Channel2Index, m_myData.m_nModel);
                        // The NEW1830C model turns off attenuator support and does not read date
                        // or serial number fields; other models take both from the identity reply.
                        if (m_myData.m_nModel == (int) EnumModels.NEW1830C) 
                        {
                            m_myData.m_bSupportAtten = false;
                        }
                        else 
                        {
                            m_myData.m_strFWDate = strParse[(int)EnumIDN.Date];
                            m_myData.m_strSerialNumber = strParse[(int)EnumIDN.SerialNumber];
                        }
                    }
                }
            }
            //Brightness
            if (m_myData.m_nModel == (int) EnumModels.NEW1830C) 
            {
                // The brightness query and its scale depend on the model.
                strCommand = "BRIGHT?";
            }
            else 
            {
                strCommand = "DISP:BRIGHT?";
            }
            if (this.Query(strCommand, ref strCmdResponse) < 0)
                return -1;
            // Convert throws on non-numeric text; only a missing reply is caught by the -1 check
            // above.
            nValue = Convert.ToInt32(strCmdResponse);
            if (m_myData.m_nModel == (int) EnumModels.NEW1830C)
            {
                if(nValue>=0 && nValue<=100)
                {
                    // A 0 to 100 reply is scaled to 0 to 7 and rounded. For example 100 / 14.286
                    // is about 6.9998, giving 7, and 50 gives about 3.4999, giving 3. Out-of-range
                    // replies keep the old brightness.
                    m_myData.m_nBrightness = Convert.ToInt32(nValue/14.286);
                }
            }
            else
            {
                // Other models report brightness 0 to 7 directly; other values keep the old
                // setting.
                if(nValue>=0 && nValue<=7)
                {
                    m_myData.m_nBrightness = nValue;
                }
            }

            //Wavelength
            strCommand = "PM:CHAN "+(m_myData.m_nModel == (int)EnumModels.NEW1830C ? "1,1" : "1")+";PM:LAMBDA?";
            // The channel is selected in the same command, so this wavelength belongs to channel
            // A.
            if (this.Query(strCommand, ref  strCmdResponse) < 0)
                return -1;
            m_myData.m_dCh1Wavelength = Convert.ToDecimal(strCmdResponse);

            //Attenuator State
            if (m_myData.m_bSupportAtten)
            {
                // Attenuator state is read only when the data object reports support. The reply
                // must be 0 or 1; other values leave the flag unchanged.
                if (m_myData.m_nModel == (int) EnumModels.NEW1830C)
                {
                    strCommand = "ATTN_A?";
                }
                else 
                {
                    strCommand = "PM:ATT?";
                }
                if (this.Query(strCommand, ref  strCmdResponse) < 0)
                    return -1;
                nValue = Convert.ToInt32(strCmdResponse);
                if(nValue>=0 && nValue<=1)
                {
                    m_myData.m_bCh1Attenuator = (nValue==1);
                }
            }

            //Units
            strCommand = "PM:UNITS?";
            if (this.Query(strCommand, ref  strCmdResponse) < 0)
                return -1;
            nValue = Convert.ToInt32(strCmdResponse);
            // Unit indices from 0 to Euro are accepted; the suffix is then looked up with the kept
            // index, which may still be the earlier value.
            if(nValue>=0 && nValue<=(int)EnumPowerUnits.Euro)
            {
                m_myData.m_nCh1UnitsIndex = nValue;
            }
            m_myData.m_strCh1UnitsSuffix = m_myData.m_Ch1Units.GetValue(m_myData.m_nCh1UnitsIndex).ToString();

            //Mode
            strCommand = "PM:MODE?";
            if (this.Query(strCommand, ref  strCmdResponse) < 0)
                return -1;
            if (m_myData.m_nModel == (int) EnumModels.NEW1830C) 
            {
                // The reply is shifted up by one before it is used as a mode index. For example a
                // reply of "0" becomes index 1.
                nValue = Convert.ToInt32(strCmdResponse) + 1;
                if(nValue>=0 && nValue<=(int) EnumModes.FPSLOW)
                {
                    m_myData.m_nCh1ModeIndex = nValue;
                }
                m_myData.SetMode((int)EnumChannelIndex.Channel1Index, m_myData.m_nCh1ModeIndex);
            }
            else if (m_myData.m_nModel == (int) EnumModels.NEW1815) 
            {
                // For the NEW1815 model the shifted value is remapped. Values up to WL1811C are
                // kept, values up to ATTENUATION drop by one and higher values drop by three, then
                // SetMode applies the result.
                nValue = Convert.ToInt32(strCmdResponse) + 1;
                if(nValue>=0 && nValue<=(int) EnumModes.FPSLOW)
                {
                    if(nValue<=(int) EnumMode1811C.WL1811C)
                    {
                        m_myData.m_nCh1ModeIndex = nValue;
                    }
                    else if(nValue<=(int) EnumMode1811C.ATTENUATION)
                    {
                        m_myData.m_nCh1ModeIndex = nValue-1;
                    }
                    else
                    {
                        m_myData.m_nCh1ModeIndex = nValue-3;
                    }
                }
                m_myData.SetMode((int)EnumChannelIndex.Channel1Index, m_myData.m_nCh1ModeIndex);
            }
            else 
            {
                nValue = Convert.ToInt32(strCmdResponse) + 1;
                if(nValue>=0 && nValue<=(int) EnumModes.FPSLOW)
                {
                    m_myData.m_nCh1ModeIndex = nValue;
                }
                m_myData.SetMode((int)EnumChannelIndex.Channel1Index, m_myData.m_nCh1ModeIndex);
            }
            // The second channel's wavelength query selects channel 2. The attenuator, units and
            // mode queries after it carry no channel prefix and follow that selection.
            if(m_myData.m_bDualChannel)
            {
                //Wavelength
                strCommand = "PM:CHAN "+(m_myData.m_nModel == (int)EnumModels.NEW1830C ? "1,2" : "2")+";PM:LAMBDA?";
                if (this.Query(strCommand, ref  strCmdResponse) < 0)
                    return -1;
                m_myData.m_dCh2Wavelength = Convert.ToDecimal(strCmdResponse);

                //Attenuator State
                if(m_myData.m_bSupportAtten)
                {
                    if (m_myData.m_nModel == (int) EnumModels.NEW1830C)
                    {
                        strCommand = "ATTN_B?";
                    }
                    else 
                    {
                        strCommand = "PM:ATT?";
                    }
                    if (this.Query(strCommand, ref  strCmdResponse) < 0)
                        return -1;
                    nValue = Convert.ToInt32(strCmdResponse);
                    if(nValue>=0 && nValue<=1)
                    {
                        m_myData.m_bCh2Attenuator = (nValue==1);
                    }
                }

                //Units
                strCommand = "PM:UNITS?";
                if (this.Query(strCommand, ref  strCmdResponse) < 0)
                    return -1;
                nValue = Convert.ToInt32(strCmdResponse);
                if(nValue>=0 && nValue<=(int)EnumPowerUnits.Euro)
                {
                    m_myData.m_nCh2UnitsIndex = nValue;
                }
                m_myData.m_strCh2UnitsSuffix = m_myData.m_Ch2Units.GetValue(m_myData.m_nCh2UnitsIndex).ToString();

                //Mode
                strCommand = "PM:MODE?";
                if (this.Query(strCommand, ref  strCmdResponse) < 0)
                    return -1;
                if (m_myData.m_nModel == (int) EnumModels.NEW1830C) 
                {
                    nValue = Convert.ToInt32(strCmdResponse) + 1;
                    if(nValue>=0 && nValue<=(int) EnumModes.FPSLOW)
                    {
                        m_myData.m_nCh2ModeIndex = nValue;
                    }
                    m_myData.SetMode((int)EnumChannelIndex.Channel2Index, m_myData.m_nCh2ModeIndex);
                }
                else if (m_myData.m_nModel == (int) EnumModels.NEW1815) 
                {
                    nValue = Convert.ToInt32(strCmdResponse) + 1;
                    if(nValue>=0 && nValue<=(int) EnumModes.FPSLOW)
                    {
                        if(nValue<=(int) EnumMode1811C.WL1811C)
                        {
                            m_myData.m_nCh2ModeIndex = nValue;
                        }
                        else if(nValue <=(int)EnumMode1811C.ATTENUATION)
                        {
                            m_myData.m_nCh2ModeIndex = nValue-1;
                        }
                        else
                        {
                            m_myData.m_nCh2ModeIndex = nValue-3;
                        }
                    }
                    m_myData.SetMode((int)EnumChannelIndex.Channel2Index, m_myData.m_nCh2ModeIndex);
                }
                else 
                {
                    nValue = Convert.ToInt32(strCmdResponse) + 1;
                    if(nValue>=0 && nValue<=(int) EnumModes.FPSLOW)
                    {
                        m_myData.m_nCh2ModeIndex = nValue;
                    }
                    m_myData.SetMode((int)EnumChannelIndex.Channel2Index, m_myData.m_nCh2ModeIndex);
                }
            }

            // Holds the identity query's result, since every later failure has already returned
            // -1.
            return nRet;
        }
        /// <summary>
        /// Sends the terminal text through Query and appends a Sent/Resp entry to the log. Nothing
        /// happens for empty text or while disconnected. Commands the comm object does not treat as
        /// queries leave the response empty, so only the Sent line is logged.
        /// </summary>
        private void btnSend_Click(object sender, System.EventArgs e)
        {
            int nRet=0;
            String strLog="";
            if(txtCommand.Text!="" && m_myComm.Connected)
            {
                string strCommand = txtCommand.Text;
                string strResponse = "";
                strLog = txtLog.Text;
                nRet = this.Query(strCommand, ref  strResponse);
                if(strResponse.Length>0)
                {
                    // Trailing NUL characters from the read buffer are removed before the reply is
                    // logged.
                    strResponse = strResponse.TrimEnd(new char[] {'\0'});
                    strLog = "Sent:  "+txtCommand.Text + "\r\nResp:  "+strResponse + "\r\n";
                }
                else
                {
                    strLog = "Sent:  "+txtCommand.Text + "\r\n";
                }
                // The caret is moved to the end before and after appending, so the new entry lands
                // at the end and the box shows it.
                txtLog.SelectionStart = txtLog.TextLength;
                txtLog.SelectionLength = strLog.Length;
                txtLog.AppendText(strLog);
                txtLog.SelectionStart = txtLog.TextLength;
            }
        }

        /// <summary>
        /// Pressing Enter in the command box sends the command like the Send button.
        /// </summary>
        private void txtCommand_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
        {
            if(e.KeyChar=='\r')
            {
                btnSend_Click(sender, e);
                // Marks the key as handled so the text box does not process the Enter character
                // further.
                e.Handled=true;
            }
        }
        /// <summary>
        /// Flips the local auto-range flag first, sends the matching AUTO command for channel A,
        /// then refreshes the button states, so the manual range buttons change state without
        /// waiting for a poll. The next poll replaces the flag with the instrument's answer.
        /// </summary>
        private void btnCh1AutoRange_Click(object sender, System.EventArgs e)
        {
            m_bControlChange = true;
            m_myData.m_bCh1AutoRange = !m_myData.m_bCh1AutoRange;
            SendCommand("PM:CHAN "+(m_myData.m_nModel == (int)EnumModels.NEW1830C ? "1,1" : "1")+";AUTO "+(m_myData.m_bCh1AutoRange ? "1" : "0"));
            SetButtonStates();
            m_bControlChange = false;
        }
        /// <summary>
        /// Channel B counterpart of the auto-range toggle, selecting channel 2 ("1,2" on the
        /// NEW1830C model).
        /// </summary>
        private void btnCh2AutoRange_Click(object sender, System.EventArgs e)
        {
            m_bControlChange = true;
            m_myData.m_bCh2AutoRange = !m_myData.m_bCh2AutoRange;
            SendCommand("PM:CHAN "+(m_myData.m_nModel == (int)EnumModels.NEW1830C ? "1,2" : "2")+";AUTO "+(m_myData.m_bCh2AutoRange ? "1" : "0"));
            SetButtonStates();
            m_bControlChange = false;
        }

        /// <summary>
        /// Also reached by F5. Flips the toolbar Connect button by code, since setting Pushed does
        /// not raise ButtonClick, then connects or disconnects to match it.
        /// </summary>
        private void menuToolsConnect_Click(object sender, System.EventArgs e)
        {
            ToolBar.Buttons[1].Pushed = !ToolBar.Buttons[1].Pushed;
            if (ToolBar.Buttons[1].Pushed)
                Connect();
            else
                Disconnect();
        }

        /// <summary>
        /// Keeps the toolbar Demo toggle and the demo flag in step when demo mode is switched from
        /// the menu.
        /// </summary>
        private void menuToolsDemo_Click(object sender, System.EventArgs e)
        {
            toolDemo.Pushed = !toolDemo.Pushed;
            DemoModeEnable(toolDemo.Pushed);
        }
    }
}
