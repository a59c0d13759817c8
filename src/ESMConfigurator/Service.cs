/*
 * Service window that FormMain owns: it shows the module data FormMain has read, reports update
 * progress, runs an echo test over the module's test exchange commands, and draws imported logger
 * captures as a two-line logic-analyzer plot. The constructor keeps the FormMain reference that
 * LoadDeviceInfo and TestDataExchange read the device and its fields from. It also creates the one
 * LoggerStorage that the capture import, the plot and the channel-settings reset all share.
 * drawLogicAnalyzer builds its graph on the first call and reuses it, so each later import
 * replaces the curves instead of adding another control. A close by the user only hides the
 * window.
 */
using System;
using System.IO.Ports;
using System.Windows.Forms;
using PortAPILib;
using ESMAPILib;
using System.Collections.Generic;
using ZedGraph;

namespace ESMConfigurator
{
	// 服务数据操作界面类
    public partial class Service : System.Windows.Forms.Form
    {
        /// <summary>
        /// formMain is dereferenced without a null check by LoadDeviceInfo and TestDataExchange, so
        /// it must be a live FormMain.
        /// </summary>
        public Service(FormMain formMain)
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            m_FormMain = formMain;
            // dataLogger exists from construction on, so the import, the plot and
            // DataLoggerChannel_changed can use it without checking for null.
            dataLogger = new LoggerStorage();
        }

        #region FormProperties

        /// <summary>
        /// Setting ExpertMode only stores the flag in expertMode; it changes no control by itself.
        /// </summary>
        public bool ExpertMode
        {
            get
            {
                return expertMode;
            }
            set
            {
                expertMode = value;
            }
        }

        #region FormMethods

        public void SetUpdateModuleState(bool updateModule, double updateModuleProgress)
        {
            // The {0:0} format rounds the value to a whole number, so 42.6 shows as "Updating the
            // module: 43%"; the value is printed as given, with no scaling to percent. When
            // updateModule is false, the same number is shown as where the update ended.
            labelMonitorWarning.Text = string.Format(updateModule ? "Updating the module: {0:0}%" : "Module update ended at {0:0}%", updateModuleProgress);
        }

        /// <summary>
        /// Shows what FormMain read from the module.
        /// </summary>
        public void LoadDeviceInfo()
        {
            // "No module attached" is shown when either the device or its firmware string is null,
            // so a device whose firmware string is still null reads as absent. Otherwise the label
            // has two lines: firmware first, then car and kit IDs, with ", production mode"
            // appended when IsProductionMode returns true.
            labelCalVersion.Text = m_FormMain.device == null || m_FormMain.deviceFWVersionStr == null ? "No module attached" : "Firmware " + m_FormMain.deviceFWVersionStr + Environment.NewLine + "Car ID " + m_FormMain.deviceCarID + ", kit " + m_FormMain.deviceKitID + (m_FormMain.IsProductionMode() ? ", production mode" : "");
            // A null serial blanks the label, so a serial from an earlier module is not left on
            // screen.
            labelSpecifySerialNum.Text = m_FormMain.deviceSerial == null ? "" : "GUID " + m_FormMain.deviceSerial;
        }

        #endregion

        private FormMain m_FormMain;
        private bool expertMode;
        private Boolean onlinePortExchangeStarted = false;
        private double maxOnlinePortProgressPercentageLastStage = 0;
        private bool onlineSwitchAllowed = false;
        private bool deviceDataReqSuccess = false;
        private System.Diagnostics.Stopwatch initPortExStopWatch = new System.Diagnostics.Stopwatch();
        private System.Diagnostics.Stopwatch updatePortExPacketStopWatch = new System.Diagnostics.Stopwatch();
        private bool portExchangeActive;
        #endregion

        #region FormVariables

        private TabPage tabBootLoader;
        private bool testStarted = false;
        private string strBlockPath;
        /// <summary>
        /// Set by drawLogicAnalyzer to the point count of the last line drawn, capped at 65535 to
        /// fit a ushort.
        /// </summary>
        private ushort loggerSampleCount;
        private string strSelectedPortNameBackup;
        /// <summary>
        /// Null until the first drawing; it then holds the LIN1 and LIN2 channels, both bound to
        /// the one ZedGraphControl placed in the logic-analyzer panel.
        /// </summary>
        private CarDataGraph[] LoggerChannels;
        private CANAnalyzer canAnalyzer;
        private List<byte[]> uartRxDataFramesList;
        /// <summary>
        /// Shared by the capture import, drawLogicAnalyzer (which reads its StorageData) and
        /// DataLoggerChannel_changed (which resets it).
        /// </summary>
        private LoggerStorage dataLogger;
        private double timeScale = 0.01;
        private bool dataLoggerFormat = true;
        private int GatewayDataMsgRxIndex = 29;
        private int DataMsgRx15Index = 30;
        private int DataMsgRx16Index = 31;
        private int GatewayUpdateMsgTxIndex = 13;
        private int UpdateMsgTx5Index = 14;
        private double uartDataRate = 9600;
        private int logicalDataMsgSampleCount = 4194224;
        private double logicalSampleRate = 125 / 3.0;
        private bool EnableHalfDuplex = false;
        private bool EnableUARTEchoMode = false;
        private bool EnableUARTRxDataDump = false;
        #endregion

        #region FormLayout

        #region FormComponents

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Timer timerCheckCAN;
        private System.Windows.Forms.GroupBox gboxKeySubscribe;
        private System.Windows.Forms.Button btnKeyUnsubscribeX;
        private System.Windows.Forms.Label labelSlaveIdSelect;
        private System.Windows.Forms.ComboBox cboxKeyName;
        private System.Windows.Forms.Button btnKeySubscribe;
		
        #endregion
        #region FileMenuControls
		
        #endregion
        #region ServiceContentControls

		private System.Windows.Forms.Panel panelBootLoader; 
		private System.Windows.Forms.Panel panelSystem; 
		private System.Windows.Forms.Panel panelStatistics; 
		private System.Windows.Forms.CheckBox rdbBSM;
		private System.Windows.Forms.CheckBox rdbICM;
		private System.Windows.Forms.CheckBox rdbSAM;
		
		private System.Windows.Forms.Panel panelLoggerSystem; 
		private System.Windows.Forms.Panel panelBSM; 
		private System.Windows.Forms.Panel panelICM; 
		private System.Windows.Forms.Panel panelSAM; 
		private System.Windows.Forms.CheckBox rdbBootLoader;
		private System.Windows.Forms.CheckBox rdbSystem;
		private System.Windows.Forms.CheckBox rdbStatistics;
		private System.Windows.Forms.CheckBox rdbLoggerSystem;
		
		private System.Windows.Forms.Panel panelDeviceCtrl; 
		private System.Windows.Forms.Panel panelLoggerCfg; 
		private System.Windows.Forms.Panel panelLoggerData; 
		private System.Windows.Forms.Panel panelLoggerLogicAnalyzer;
		private System.Windows.Forms.CheckBox rdbScanner;
		private System.Windows.Forms.CheckBox rdbDataLogger;
		private System.Windows.Forms.Button btnBlockSelect;
		private System.Windows.Forms.CheckBox chLoggerFileFormat;
		private System.Windows.Forms.RichTextBox gTestResult;
		private System.Windows.Forms.GroupBox gTestResultGBox;
		private System.Windows.Forms.Button btnClearLogs;
		private System.Windows.Forms.Button btnSaveLog;
		private System.Windows.Forms.Label labelLoggerStatus;
		private System.Windows.Forms.Label labelAboutWeb;
		private System.Windows.Forms.LinkLabel labelWebVendor;
        private System.Windows.Forms.Label labelVendor;
        private System.Windows.Forms.GroupBox gboxVersionInformation;
        private System.Windows.Forms.LinkLabel labelHelpWeb;
        private System.Windows.Forms.Label labelHelp;
		private System.Windows.Forms.SaveFileDialog saveFileDlgLogRes;
		private System.Windows.Forms.CheckBox chboxStopWhenFail;
		private System.Windows.Forms.Button sendOnlineDataReq;
		private System.Windows.Forms.Button cancelOnlinePortEx;
		private System.Windows.Forms.TabControl mainTabControl;
		private System.Windows.Forms.TabPage tabPagePlatformSelect;
		private System.Windows.Forms.TabPage tabPageFrmWareMaintain;
		private System.Windows.Forms.Panel panelHexFile;
		private System.Windows.Forms.Label labelCalVersion;
		
		private System.Windows.Forms.CheckBox rdbUpdaterMode;
		private System.Windows.Forms.CheckBox rdbDeactiveUDS;
		
		private System.Windows.Forms.Label labelInloggen;
		private System.Windows.Forms.Label labelInlogs;
		private System.Windows.Forms.Label labelUitloggen;
		private System.Windows.Forms.Label labelUitlogs;
		private System.Windows.Forms.Label labelPathFile;
		private System.Windows.Forms.Label labelSpecifySerialNum;
		private System.Windows.Forms.Label labelMonitorWarning;
		private System.Windows.Forms.Label labelSelectDev;
		private System.Windows.Forms.Label labelStatTotal;
		private System.Windows.Forms.Label labelStatPassed;
		private System.Windows.Forms.Label labelStatFailed;
		private System.Windows.Forms.Label labelStatTotalValue;
		private System.Windows.Forms.Label labelStatPassedValue;
		private System.Windows.Forms.Label labelStatFailedValue;
		private System.Windows.Forms.Label labelStatErrorRate;
		private System.Windows.Forms.Label labelStatErrorRateValue;
		private System.Windows.Forms.Label labelStatDuration;
		
		private System.Windows.Forms.TabPage tabPageDataLogger;
		private System.Windows.Forms.Panel panelFlashList;
		private System.Windows.Forms.TextBox txtBlockPath;
		private System.Windows.Forms.CheckBox chboxUsrHeader;
		private System.Windows.Forms.Button btnUsrHeaderEdit;
		private System.Windows.Forms.Button btnCalFileSelect;
		private System.Windows.Forms.CheckBox chboxBypassCertification;
		private System.Windows.Forms.Button btnFrmWareVerInfo;
		private System.Windows.Forms.Button btnPortFind;
		private System.Windows.Forms.Button btnOpenPort;
		private System.Windows.Forms.Label labelUartRx;
		private System.Windows.Forms.Label labelUartTx;
		private System.Windows.Forms.RichTextBox rtbUartRx;
		private System.Windows.Forms.RichTextBox rtbUartTx;
		private System.Windows.Forms.Button btnUartSend;
		private System.Windows.Forms.Panel panelUartCfg;
		private System.Windows.Forms.TextBox txtUartBaudrate;
		private System.Windows.Forms.TextBox txtCanBaudrate;
		private System.Windows.Forms.TextBox txtSampleRate;
		private System.Windows.Forms.Label labelUartBaudrate;
		private System.Windows.Forms.Label labelCanBaudrate;
		private System.Windows.Forms.Label labelSampleRate;
		private System.Windows.Forms.Button btnDrawEsmLogicalFile;
		private System.Windows.Forms.Button btnExportLogicAnalyzer;
		private System.Windows.Forms.Label labelLogicAnalyzerStatus;
		private System.Windows.Forms.SaveFileDialog saveFileDlgLogicAnalyzer;
		private System.Windows.Forms.Button btnHexFileSave;
		#endregion

		#endregion
		private void FormSubscribe_Closing(object sender, FormClosingEventArgs e)
        {
            // Closed by the user, the window only hides, so that FormMain can show it again.
            if (e.CloseReason == CloseReason.UserClosing)
            {
                // Only user closes are cancelled; closes for any other CloseReason go through as
                // normal.
                e.Cancel = true;
                Hide();
            }
        }
		private void cboxKeyName_CurrentChanged(object sender, EventArgs e)
        {
           
        }
		private void labelWebVendor_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://www.vendor.example");
        }
		private void btnClearLogs_Click(object sender, EventArgs e)
        {
            gTestResult.Text = "";
        }
		private void btnBlockSelect_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // strBlockPath and the read-only text box are set together, so they show the
                    // same path; a cancelled dialog leaves both unchanged.
                    strBlockPath = dialog.FileName;
                    txtBlockPath.Text = strBlockPath;
                }
        }
		private void btnHexFileSave_Click(object sender, EventArgs e)
        {
            // The button captioned "Reset login" runs this handler, which only blanks the four
            // login labels on the Module tab and writes no file.
            labelInloggen.Text = "";
            labelInlogs.Text = "";
            labelUitloggen.Text = "";
            labelUitlogs.Text = "";
        }
		
		/// <summary>
		/// Sends a test packet with each test exchange command; returns "" when the module
		/// answered each with the packet, else what failed.
		/// </summary>
		public string TestDataExchange()
        {
            // The 64 bytes are i*7 cut to a byte: 0, 7, 14 up to 252 at index 36, and 259 wraps to
            // 3 at index 37. Because the pattern is not a plain ramp, a shifted reply fails the
            // comparison.
            byte[] packet = new byte[64];
            byte[] answer;
            for (int i = 0; i < packet.Length; i++)
                packet[i] = (byte)(i * 7);
            // The packet is built first, but with no device the method returns here and sends
            // nothing.
            if (m_FormMain.device == null)
                return "No module attached";
            // The three commands run in order and the first failure returns, so the commands after
            // it are not tried.
            foreach (FormMain.DeviceCmd command in new[] { FormMain.DeviceCmd.CMD_TEST_DATA_EXCHANGE, FormMain.DeviceCmd.CMD_TEST_DATA_EXCHANGE_2, FormMain.DeviceCmd.CMD_TEST_DATA_EXCHANGE_3 })
            {
                // When Exchange returns false, the answer is not compared and the failure is
                // reported as no answer.
                if (!m_FormMain.device.Exchange((byte)command, packet, out answer))
                    return command + ": no answer";
                // Both arrays are compared through their ByteArrayToString texts; comparing the
                // arrays with != would only compare references.
                if (LoggerStorage.ByteArrayToString(answer) != LoggerStorage.ByteArrayToString(packet))
                    return command + ": wrong answer";
            }
            // An empty string means every command's answer matched the packet.
            return "";
        }
        
        private void labelHelpWeb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            System.Diagnostics.Process.Start("http://help.vendor.example");
        }
		private void btnDrawEsmLogicalFile_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    // The imported data is drawn at once; if the dialog is cancelled, the current
                    // plot stays as it is.
                    dataLogger.ImportFromFile(dialog.FileName);
                    drawLogicAnalyzer();
                }
        }

        /// <summary>
        /// Draws the LIN1 and LIN2 lines of the logger's data, one above the other.
        /// </summary>
        private void drawLogicAnalyzer()
        {
            // The graph and channels are built only on the first call, so the panel never gets a
            // second graph control.
            if (LoggerChannels == null)
            {
                // Min and Max are the y levels for bit 0 and bit 1: LIN1 steps between 0 and 1 and
                // LIN2 between 2 and 3, so the two lines never overlap. ParseIndex holds the
                // STREAM_LINE value that selects the line from the stored data.
                LoggerChannels = new CarDataGraph[] { new CarDataGraph("LIN1", 0, 1, (ushort)LoggerStreamStorage.STREAM_LINE.LIN1), new CarDataGraph("LIN2", 2, 3, (ushort)LoggerStreamStorage.STREAM_LINE.LIN2) };
                ZedGraphControl graph = new ZedGraphControl();
                // Placed 30 pixels down, below the 25-pixel-high buttons and the status label at
                // the top of the panel.
                graph.Location = new System.Drawing.Point(0, 30);
                graph.Size = new System.Drawing.Size(760, 295);
                graph.GraphPane.Title.Text = "Logic analyzer";
                graph.GraphPane.XAxis.Title.Text = "ms";
                graph.GraphPane.YAxis.Title.Text = "LIN1, LIN2";
                panelLoggerLogicAnalyzer.Controls.Add(graph);
                foreach (CarDataGraph channel in LoggerChannels)
                    channel.graph = graph;
            }
            // Taking the pane from the first channel works because both channels hold the same
            // control.
            GraphPane pane = LoggerChannels[0].graph.GraphPane;
            // Old curves are removed first so that a new import replaces the previous plot instead
            // of stacking on it.
            pane.CurveList.Clear();
            loggerSampleCount = 0;
            foreach (CarDataGraph channel in LoggerChannels)
            {
                LoggerStreamStorage line = new LoggerStreamStorage(dataLogger.StorageData, (LoggerStreamStorage.STREAM_LINE)channel.ParseIndex, false);
                PointPairList points = new PointPairList();
                // A negative value from ReadByte ends the line. Each byte adds eight points, most
                // significant bit first; for example, 0xA0 gives levels 1,0,1,0,0,0,0,0.
                for (int value = line.ReadByte(); value >= 0; value = line.ReadByte())
                    for (int bit = 7; bit >= 0; bit--)
                        points.Add(points.Count * LoggerStorage.StepMcs / 1000, ((value >> bit) & 1) == 0 ? channel.Min : channel.Max);
                // The color is chosen by comparing ParseIndex with 0: whichever channel's
                // STREAM_LINE value is 0 is blue, and the others are red.
                LineItem curve = pane.AddCurve(channel.Title, points, channel.ParseIndex == 0 ? System.Drawing.Color.Blue : System.Drawing.Color.Red, SymbolType.None);
                // ForwardStep holds each level until the next point, so the plot shows square
                // edges instead of slopes between samples.
                curve.Line.StepType = StepType.ForwardStep;
                // This is overwritten for each channel, so the status shows only the last line's
                // count, capped at ushort.MaxValue.
                loggerSampleCount = (ushort)Math.Min(points.Count, ushort.MaxValue);
            }
            // AxisChange rescales the axes to the new curves before Invalidate repaints; both run
            // once through the shared control.
            LoggerChannels[0].graph.AxisChange();
            LoggerChannels[0].graph.Invalidate();
            labelLogicAnalyzerStatus.Text = loggerSampleCount + " samples a line";
        }
        
        private void btnSaveLog_Click(object sender, EventArgs e)
        {
            // Only the box's plain text is written, not its formatting, and an existing file is
            // overwritten; a cancelled dialog writes nothing.
            if (saveFileDlgLogRes.ShowDialog(this) == DialogResult.OK)
                System.IO.File.WriteAllText(saveFileDlgLogRes.FileName, gTestResult.Text);
        }

        private void DataLoggerChannel_changed(object sender, EventArgs e)
        {
            // Any change to a logger channel clears everything the logger has stored. dataLogger
            // is created with the window, before the channel settings can change.
            this.dataLogger.Reset();
        }

        protected override void Dispose(bool disposing)
        {
            // components holds the timer; the child controls are disposed through base.Dispose.
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates every control first, then sets bounds and text and adds each control to its
        /// parent. The logger text boxes get their default Text before TextChanged is attached, so
        /// building the window does not call DataLoggerChannel_changed.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.timerCheckCAN = new System.Windows.Forms.Timer(this.components);
            this.saveFileDlgLogRes = new System.Windows.Forms.SaveFileDialog();
            this.saveFileDlgLogicAnalyzer = new System.Windows.Forms.SaveFileDialog();
            this.mainTabControl = new System.Windows.Forms.TabControl();
            this.tabPagePlatformSelect = new System.Windows.Forms.TabPage();
            this.tabPageFrmWareMaintain = new System.Windows.Forms.TabPage();
            this.tabPageDataLogger = new System.Windows.Forms.TabPage();
            this.tabBootLoader = new System.Windows.Forms.TabPage();
            this.gboxVersionInformation = new System.Windows.Forms.GroupBox();
            this.labelCalVersion = new System.Windows.Forms.Label();
            this.labelVendor = new System.Windows.Forms.Label();
            this.labelWebVendor = new System.Windows.Forms.LinkLabel();
            this.labelAboutWeb = new System.Windows.Forms.Label();
            this.labelHelp = new System.Windows.Forms.Label();
            this.labelHelpWeb = new System.Windows.Forms.LinkLabel();
            this.gboxKeySubscribe = new System.Windows.Forms.GroupBox();
            this.labelSlaveIdSelect = new System.Windows.Forms.Label();
            this.cboxKeyName = new System.Windows.Forms.ComboBox();
            this.btnKeySubscribe = new System.Windows.Forms.Button();
            this.btnKeyUnsubscribeX = new System.Windows.Forms.Button();
            this.labelInloggen = new System.Windows.Forms.Label();
            this.labelInlogs = new System.Windows.Forms.Label();
            this.labelUitloggen = new System.Windows.Forms.Label();
            this.labelUitlogs = new System.Windows.Forms.Label();
            this.labelSelectDev = new System.Windows.Forms.Label();
            this.labelSpecifySerialNum = new System.Windows.Forms.Label();
            this.labelMonitorWarning = new System.Windows.Forms.Label();
            this.rdbBSM = new System.Windows.Forms.CheckBox();
            this.rdbICM = new System.Windows.Forms.CheckBox();
            this.rdbSAM = new System.Windows.Forms.CheckBox();
            this.rdbBootLoader = new System.Windows.Forms.CheckBox();
            this.rdbSystem = new System.Windows.Forms.CheckBox();
            this.rdbStatistics = new System.Windows.Forms.CheckBox();
            this.rdbLoggerSystem = new System.Windows.Forms.CheckBox();
            this.rdbScanner = new System.Windows.Forms.CheckBox();
            this.rdbDataLogger = new System.Windows.Forms.CheckBox();
            this.rdbUpdaterMode = new System.Windows.Forms.CheckBox();
            this.rdbDeactiveUDS = new System.Windows.Forms.CheckBox();
            this.panelBSM = new System.Windows.Forms.Panel();
            this.panelICM = new System.Windows.Forms.Panel();
            this.panelSAM = new System.Windows.Forms.Panel();
            this.panelDeviceCtrl = new System.Windows.Forms.Panel();
            this.panelSystem = new System.Windows.Forms.Panel();
            this.panelLoggerSystem = new System.Windows.Forms.Panel();
            this.panelStatistics = new System.Windows.Forms.Panel();
            this.labelStatTotal = new System.Windows.Forms.Label();
            this.labelStatTotalValue = new System.Windows.Forms.Label();
            this.labelStatPassed = new System.Windows.Forms.Label();
            this.labelStatPassedValue = new System.Windows.Forms.Label();
            this.labelStatFailed = new System.Windows.Forms.Label();
            this.labelStatFailedValue = new System.Windows.Forms.Label();
            this.labelStatErrorRate = new System.Windows.Forms.Label();
            this.labelStatErrorRateValue = new System.Windows.Forms.Label();
            this.labelStatDuration = new System.Windows.Forms.Label();
            this.panelHexFile = new System.Windows.Forms.Panel();
            this.labelPathFile = new System.Windows.Forms.Label();
            this.txtBlockPath = new System.Windows.Forms.TextBox();
            this.btnBlockSelect = new System.Windows.Forms.Button();
            this.btnHexFileSave = new System.Windows.Forms.Button();
            this.btnCalFileSelect = new System.Windows.Forms.Button();
            this.chboxUsrHeader = new System.Windows.Forms.CheckBox();
            this.btnUsrHeaderEdit = new System.Windows.Forms.Button();
            this.chboxBypassCertification = new System.Windows.Forms.CheckBox();
            this.btnFrmWareVerInfo = new System.Windows.Forms.Button();
            this.panelFlashList = new System.Windows.Forms.Panel();
            this.panelBootLoader = new System.Windows.Forms.Panel();
            this.gTestResultGBox = new System.Windows.Forms.GroupBox();
            this.gTestResult = new System.Windows.Forms.RichTextBox();
            this.btnClearLogs = new System.Windows.Forms.Button();
            this.btnSaveLog = new System.Windows.Forms.Button();
            this.chboxStopWhenFail = new System.Windows.Forms.CheckBox();
            this.sendOnlineDataReq = new System.Windows.Forms.Button();
            this.cancelOnlinePortEx = new System.Windows.Forms.Button();
            this.panelLoggerCfg = new System.Windows.Forms.Panel();
            this.btnPortFind = new System.Windows.Forms.Button();
            this.btnOpenPort = new System.Windows.Forms.Button();
            this.chLoggerFileFormat = new System.Windows.Forms.CheckBox();
            this.labelLoggerStatus = new System.Windows.Forms.Label();
            this.panelUartCfg = new System.Windows.Forms.Panel();
            this.labelUartBaudrate = new System.Windows.Forms.Label();
            this.txtUartBaudrate = new System.Windows.Forms.TextBox();
            this.labelCanBaudrate = new System.Windows.Forms.Label();
            this.txtCanBaudrate = new System.Windows.Forms.TextBox();
            this.labelSampleRate = new System.Windows.Forms.Label();
            this.txtSampleRate = new System.Windows.Forms.TextBox();
            this.panelLoggerData = new System.Windows.Forms.Panel();
            this.labelUartRx = new System.Windows.Forms.Label();
            this.rtbUartRx = new System.Windows.Forms.RichTextBox();
            this.labelUartTx = new System.Windows.Forms.Label();
            this.rtbUartTx = new System.Windows.Forms.RichTextBox();
            this.btnUartSend = new System.Windows.Forms.Button();
            this.panelLoggerLogicAnalyzer = new System.Windows.Forms.Panel();
            this.btnDrawEsmLogicalFile = new System.Windows.Forms.Button();
            this.btnExportLogicAnalyzer = new System.Windows.Forms.Button();
            this.labelLogicAnalyzerStatus = new System.Windows.Forms.Label();
            this.mainTabControl.SetBounds(5, 5, 780, 555);
            this.Controls.Add(this.mainTabControl);
            this.tabPagePlatformSelect.Text = "Module";
            this.mainTabControl.Controls.Add(this.tabPagePlatformSelect);
            this.tabPageFrmWareMaintain.Text = "Firmware";
            this.mainTabControl.Controls.Add(this.tabPageFrmWareMaintain);
            this.tabPageDataLogger.Text = "Data logger";
            this.mainTabControl.Controls.Add(this.tabPageDataLogger);
            this.tabBootLoader.Text = "Boot loader";
            this.mainTabControl.Controls.Add(this.tabBootLoader);
            this.gboxVersionInformation.SetBounds(5, 5, 370, 170);
            this.gboxVersionInformation.Text = "Version information";
            this.tabPagePlatformSelect.Controls.Add(this.gboxVersionInformation);
            this.labelCalVersion.SetBounds(10, 20, 350, 60);
            this.gboxVersionInformation.Controls.Add(this.labelCalVersion);
            this.labelVendor.SetBounds(10, 85, 80, 20);
            this.labelVendor.Text = "Vendor";
            this.gboxVersionInformation.Controls.Add(this.labelVendor);
            this.labelWebVendor.SetBounds(95, 85, 260, 20);
            this.labelWebVendor.Text = "www.vendor.example";
            this.labelWebVendor.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelWebVendor_LinkClicked);
            this.gboxVersionInformation.Controls.Add(this.labelWebVendor);
            this.labelAboutWeb.SetBounds(10, 110, 350, 20);
            this.gboxVersionInformation.Controls.Add(this.labelAboutWeb);
            this.labelHelp.SetBounds(10, 135, 80, 20);
            this.labelHelp.Text = "Help";
            this.gboxVersionInformation.Controls.Add(this.labelHelp);
            this.labelHelpWeb.SetBounds(95, 135, 260, 20);
            this.labelHelpWeb.Text = "help.vendor.example";
            this.labelHelpWeb.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.labelHelpWeb_LinkClicked);
            this.gboxVersionInformation.Controls.Add(this.labelHelpWeb);
            this.gboxKeySubscribe.SetBounds(380, 5, 380, 80);
            this.gboxKeySubscribe.Text = "Key";
            this.tabPagePlatformSelect.Controls.Add(this.gboxKeySubscribe);
            this.labelSlaveIdSelect.SetBounds(10, 20, 80, 20);
            this.labelSlaveIdSelect.Text = "Key name";
            this.gboxKeySubscribe.Controls.Add(this.labelSlaveIdSelect);
            this.cboxKeyName.SetBounds(95, 18, 150, 20);
            this.gboxKeySubscribe.Controls.Add(this.cboxKeyName);
            this.btnKeySubscribe.SetBounds(250, 17, 60, 25);
            this.btnKeySubscribe.Text = "Subscribe";
            this.gboxKeySubscribe.Controls.Add(this.btnKeySubscribe);
            this.btnKeyUnsubscribeX.SetBounds(315, 17, 60, 25);
            this.btnKeyUnsubscribeX.Text = "Unsubscribe";
            this.gboxKeySubscribe.Controls.Add(this.btnKeyUnsubscribeX);
            this.labelInloggen.SetBounds(380, 90, 180, 20);
            this.tabPagePlatformSelect.Controls.Add(this.labelInloggen);
            this.labelInlogs.SetBounds(570, 90, 180, 20);
            this.tabPagePlatformSelect.Controls.Add(this.labelInlogs);
            this.labelUitloggen.SetBounds(380, 110, 180, 20);
            this.tabPagePlatformSelect.Controls.Add(this.labelUitloggen);
            this.labelUitlogs.SetBounds(570, 110, 180, 20);
            this.tabPagePlatformSelect.Controls.Add(this.labelUitlogs);
            this.labelSelectDev.SetBounds(380, 135, 370, 20);
            this.tabPagePlatformSelect.Controls.Add(this.labelSelectDev);
            this.labelSpecifySerialNum.SetBounds(380, 155, 370, 20);
            this.tabPagePlatformSelect.Controls.Add(this.labelSpecifySerialNum);
            this.labelMonitorWarning.SetBounds(380, 175, 370, 20);
            this.tabPagePlatformSelect.Controls.Add(this.labelMonitorWarning);
            this.rdbBSM.SetBounds(5, 180, 90, 20);
            this.rdbBSM.Text = "BSM";
            this.tabPagePlatformSelect.Controls.Add(this.rdbBSM);
            this.rdbICM.SetBounds(100, 180, 90, 20);
            this.rdbICM.Text = "ICM";
            this.tabPagePlatformSelect.Controls.Add(this.rdbICM);
            this.rdbSAM.SetBounds(195, 180, 90, 20);
            this.rdbSAM.Text = "SAM";
            this.tabPagePlatformSelect.Controls.Add(this.rdbSAM);
            this.rdbBootLoader.SetBounds(5, 205, 90, 20);
            this.rdbBootLoader.Text = "Boot loader";
            this.tabPagePlatformSelect.Controls.Add(this.rdbBootLoader);
            this.rdbSystem.SetBounds(100, 205, 90, 20);
            this.rdbSystem.Text = "System";
            this.tabPagePlatformSelect.Controls.Add(this.rdbSystem);
            this.rdbStatistics.SetBounds(195, 205, 90, 20);
            this.rdbStatistics.Text = "Statistics";
            this.tabPagePlatformSelect.Controls.Add(this.rdbStatistics);
            this.rdbLoggerSystem.SetBounds(290, 205, 90, 20);
            this.rdbLoggerSystem.Text = "Logger";
            this.tabPagePlatformSelect.Controls.Add(this.rdbLoggerSystem);
            this.rdbScanner.SetBounds(5, 230, 90, 20);
            this.rdbScanner.Text = "Scanner";
            this.tabPagePlatformSelect.Controls.Add(this.rdbScanner);
            this.rdbDataLogger.SetBounds(100, 230, 90, 20);
            this.rdbDataLogger.Text = "Data logger";
            this.tabPagePlatformSelect.Controls.Add(this.rdbDataLogger);
            this.rdbUpdaterMode.SetBounds(195, 230, 90, 20);
            this.rdbUpdaterMode.Text = "Updater";
            this.tabPagePlatformSelect.Controls.Add(this.rdbUpdaterMode);
            this.rdbDeactiveUDS.SetBounds(290, 230, 90, 20);
            this.rdbDeactiveUDS.Text = "No UDS";
            this.tabPagePlatformSelect.Controls.Add(this.rdbDeactiveUDS);
            this.panelBSM.SetBounds(5, 255, 120, 20);
            this.tabPagePlatformSelect.Controls.Add(this.panelBSM);
            this.panelICM.SetBounds(130, 255, 120, 20);
            this.tabPagePlatformSelect.Controls.Add(this.panelICM);
            this.panelSAM.SetBounds(255, 255, 120, 20);
            this.tabPagePlatformSelect.Controls.Add(this.panelSAM);
            this.panelDeviceCtrl.SetBounds(5, 280, 370, 20);
            this.tabPagePlatformSelect.Controls.Add(this.panelDeviceCtrl);
            this.panelSystem.SetBounds(5, 305, 370, 20);
            this.tabPagePlatformSelect.Controls.Add(this.panelSystem);
            this.panelLoggerSystem.SetBounds(5, 330, 370, 20);
            this.tabPagePlatformSelect.Controls.Add(this.panelLoggerSystem);
            this.panelStatistics.SetBounds(380, 200, 380, 130);
            this.tabPagePlatformSelect.Controls.Add(this.panelStatistics);
            this.labelStatTotal.SetBounds(0, 0, 120, 20);
            this.labelStatTotal.Text = "Total";
            this.panelStatistics.Controls.Add(this.labelStatTotal);
            this.labelStatTotalValue.SetBounds(130, 0, 120, 20);
            this.labelStatTotalValue.Text = "0";
            this.panelStatistics.Controls.Add(this.labelStatTotalValue);
            this.labelStatPassed.SetBounds(0, 20, 120, 20);
            this.labelStatPassed.Text = "Passed";
            this.panelStatistics.Controls.Add(this.labelStatPassed);
            this.labelStatPassedValue.SetBounds(130, 20, 120, 20);
            this.labelStatPassedValue.Text = "0";
            this.panelStatistics.Controls.Add(this.labelStatPassedValue);
            this.labelStatFailed.SetBounds(0, 40, 120, 20);
            this.labelStatFailed.Text = "Failed";
            this.panelStatistics.Controls.Add(this.labelStatFailed);
            this.labelStatFailedValue.SetBounds(130, 40, 120, 20);
            this.labelStatFailedValue.Text = "0";
            this.panelStatistics.Controls.Add(this.labelStatFailedValue);
            this.labelStatErrorRate.SetBounds(0, 60, 120, 20);
            this.labelStatErrorRate.Text = "Error rate";
            this.panelStatistics.Controls.Add(this.labelStatErrorRate);
            this.labelStatErrorRateValue.SetBounds(130, 60, 120, 20);
            this.labelStatErrorRateValue.Text = "0";
            this.panelStatistics.Controls.Add(this.labelStatErrorRateValue);
            this.labelStatDuration.SetBounds(0, 80, 250, 20);
            this.panelStatistics.Controls.Add(this.labelStatDuration);
            this.panelHexFile.SetBounds(5, 5, 760, 90);
            this.tabPageFrmWareMaintain.Controls.Add(this.panelHexFile);
            this.labelPathFile.SetBounds(0, 5, 80, 20);
            this.labelPathFile.Text = "Block file";
            this.panelHexFile.Controls.Add(this.labelPathFile);
            this.txtBlockPath.SetBounds(85, 3, 480, 20);
            this.txtBlockPath.ReadOnly = true;
            this.panelHexFile.Controls.Add(this.txtBlockPath);
            this.btnBlockSelect.SetBounds(570, 2, 90, 25);
            this.btnBlockSelect.Text = "Select";
            this.btnBlockSelect.Click += new System.EventHandler(this.btnBlockSelect_Click);
            this.panelHexFile.Controls.Add(this.btnBlockSelect);
            this.btnHexFileSave.SetBounds(665, 2, 90, 25);
            this.btnHexFileSave.Text = "Reset login";
            this.btnHexFileSave.Click += new System.EventHandler(this.btnHexFileSave_Click);
            this.panelHexFile.Controls.Add(this.btnHexFileSave);
            this.btnCalFileSelect.SetBounds(0, 32, 90, 25);
            this.btnCalFileSelect.Text = "Calibration";
            this.panelHexFile.Controls.Add(this.btnCalFileSelect);
            this.chboxUsrHeader.SetBounds(95, 35, 110, 20);
            this.chboxUsrHeader.Text = "User header";
            this.panelHexFile.Controls.Add(this.chboxUsrHeader);
            this.btnUsrHeaderEdit.SetBounds(210, 32, 90, 25);
            this.btnUsrHeaderEdit.Text = "Edit header";
            this.panelHexFile.Controls.Add(this.btnUsrHeaderEdit);
            this.chboxBypassCertification.SetBounds(305, 35, 150, 20);
            this.chboxBypassCertification.Text = "Bypass certification";
            this.panelHexFile.Controls.Add(this.chboxBypassCertification);
            this.btnFrmWareVerInfo.SetBounds(460, 32, 120, 25);
            this.btnFrmWareVerInfo.Text = "Version info";
            this.panelHexFile.Controls.Add(this.btnFrmWareVerInfo);
            this.panelFlashList.SetBounds(5, 100, 375, 60);
            this.tabPageFrmWareMaintain.Controls.Add(this.panelFlashList);
            this.panelBootLoader.SetBounds(385, 100, 375, 60);
            this.tabPageFrmWareMaintain.Controls.Add(this.panelBootLoader);
            this.gTestResultGBox.SetBounds(5, 165, 760, 355);
            this.gTestResultGBox.Text = "Result";
            this.tabPageFrmWareMaintain.Controls.Add(this.gTestResultGBox);
            this.gTestResult.SetBounds(10, 20, 740, 290);
            this.gTestResult.ReadOnly = true;
            this.gTestResultGBox.Controls.Add(this.gTestResult);
            this.btnClearLogs.SetBounds(10, 318, 90, 25);
            this.btnClearLogs.Text = "Clear";
            this.btnClearLogs.Click += new System.EventHandler(this.btnClearLogs_Click);
            this.gTestResultGBox.Controls.Add(this.btnClearLogs);
            this.btnSaveLog.SetBounds(105, 318, 90, 25);
            this.btnSaveLog.Text = "Save";
            this.btnSaveLog.Click += new System.EventHandler(this.btnSaveLog_Click);
            this.gTestResultGBox.Controls.Add(this.btnSaveLog);
            this.chboxStopWhenFail.SetBounds(200, 320, 130, 20);
            this.chboxStopWhenFail.Text = "Stop when fail";
            this.gTestResultGBox.Controls.Add(this.chboxStopWhenFail);
            this.sendOnlineDataReq.SetBounds(335, 318, 120, 25);
            this.sendOnlineDataReq.Text = "Data request";
            this.gTestResultGBox.Controls.Add(this.sendOnlineDataReq);
            this.cancelOnlinePortEx.SetBounds(460, 318, 90, 25);
            this.cancelOnlinePortEx.Text = "Cancel";
            this.gTestResultGBox.Controls.Add(this.cancelOnlinePortEx);
            this.panelLoggerCfg.SetBounds(5, 5, 760, 60);
            this.tabPageDataLogger.Controls.Add(this.panelLoggerCfg);
            this.btnPortFind.SetBounds(0, 2, 90, 25);
            this.btnPortFind.Text = "Find port";
            this.panelLoggerCfg.Controls.Add(this.btnPortFind);
            this.btnOpenPort.SetBounds(95, 2, 90, 25);
            this.btnOpenPort.Text = "Open port";
            this.panelLoggerCfg.Controls.Add(this.btnOpenPort);
            this.chLoggerFileFormat.SetBounds(190, 5, 150, 20);
            this.chLoggerFileFormat.Text = "Logger file format";
            this.panelLoggerCfg.Controls.Add(this.chLoggerFileFormat);
            this.labelLoggerStatus.SetBounds(345, 5, 400, 20);
            this.panelLoggerCfg.Controls.Add(this.labelLoggerStatus);
            this.panelUartCfg.SetBounds(0, 30, 760, 28);
            this.panelLoggerCfg.Controls.Add(this.panelUartCfg);
            this.labelUartBaudrate.SetBounds(0, 5, 90, 20);
            this.labelUartBaudrate.Text = "UART baud";
            this.panelUartCfg.Controls.Add(this.labelUartBaudrate);
            this.txtUartBaudrate.SetBounds(95, 3, 80, 20);
            this.txtUartBaudrate.Text = "9600";
            this.txtUartBaudrate.TextChanged += new System.EventHandler(this.DataLoggerChannel_changed);
            this.panelUartCfg.Controls.Add(this.txtUartBaudrate);
            this.labelCanBaudrate.SetBounds(185, 5, 90, 20);
            this.labelCanBaudrate.Text = "CAN baud";
            this.panelUartCfg.Controls.Add(this.labelCanBaudrate);
            this.txtCanBaudrate.SetBounds(280, 3, 80, 20);
            this.txtCanBaudrate.Text = "500000";
            this.txtCanBaudrate.TextChanged += new System.EventHandler(this.DataLoggerChannel_changed);
            this.panelUartCfg.Controls.Add(this.txtCanBaudrate);
            this.labelSampleRate.SetBounds(370, 5, 90, 20);
            this.labelSampleRate.Text = "Sample rate";
            this.panelUartCfg.Controls.Add(this.labelSampleRate);
            this.txtSampleRate.SetBounds(465, 3, 80, 20);
            this.txtSampleRate.Text = "41.667";
            this.txtSampleRate.TextChanged += new System.EventHandler(this.DataLoggerChannel_changed);
            this.panelUartCfg.Controls.Add(this.txtSampleRate);
            this.panelLoggerData.SetBounds(5, 70, 760, 120);
            this.tabPageDataLogger.Controls.Add(this.panelLoggerData);
            this.labelUartRx.SetBounds(0, 0, 370, 20);
            this.labelUartRx.Text = "UART Rx";
            this.panelLoggerData.Controls.Add(this.labelUartRx);
            this.rtbUartRx.SetBounds(0, 20, 370, 70);
            this.rtbUartRx.ReadOnly = true;
            this.panelLoggerData.Controls.Add(this.rtbUartRx);
            this.labelUartTx.SetBounds(380, 0, 370, 20);
            this.labelUartTx.Text = "UART Tx";
            this.panelLoggerData.Controls.Add(this.labelUartTx);
            this.rtbUartTx.SetBounds(380, 20, 370, 70);
            this.rtbUartTx.ReadOnly = false;
            this.panelLoggerData.Controls.Add(this.rtbUartTx);
            this.btnUartSend.SetBounds(380, 93, 90, 25);
            this.btnUartSend.Text = "Send";
            this.panelLoggerData.Controls.Add(this.btnUartSend);
            this.panelLoggerLogicAnalyzer.SetBounds(5, 195, 760, 325);
            this.tabPageDataLogger.Controls.Add(this.panelLoggerLogicAnalyzer);
            this.btnDrawEsmLogicalFile.SetBounds(0, 0, 130, 25);
            this.btnDrawEsmLogicalFile.Text = "Draw capture file";
            this.btnDrawEsmLogicalFile.Click += new System.EventHandler(this.btnDrawEsmLogicalFile_Click);
            this.panelLoggerLogicAnalyzer.Controls.Add(this.btnDrawEsmLogicalFile);
            this.btnExportLogicAnalyzer.SetBounds(135, 0, 90, 25);
            this.btnExportLogicAnalyzer.Text = "Export";
            this.panelLoggerLogicAnalyzer.Controls.Add(this.btnExportLogicAnalyzer);
            this.labelLogicAnalyzerStatus.SetBounds(230, 5, 520, 20);
            this.panelLoggerLogicAnalyzer.Controls.Add(this.labelLogicAnalyzerStatus);
            // 
            // Service
            // 
            this.saveFileDlgLogRes.Filter = "Text (*.txt)|*.txt|All files (*.*)|*.*";
            this.ClientSize = new System.Drawing.Size(790, 565);
            this.Text = "Service";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormSubscribe_Closing);
        }

        // 查询TcKey信息
        private void button6_Click(object sender, EventArgs e)
        {

        }

        // 设备检测
        private void btnCheckInterface_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Pairs display text with a ushort value; ToString returns the text because a ComboBox
        /// displays an item object through ToString.
        /// </summary>
        public class ComboBoxItem {
            private string text;
            private ushort value;
            
            public ComboBoxItem(string text, ushort value) {
                this.text = text;
                this.value = value;
            }
            
            public override string ToString() {
                return text;
            }
            
            public string Text
            {
                get {return text; }
                set {text = value; }
            }

            public ushort Value {
                get {return value; }
                set {this.value = value; }
            }
        
        }

        /// <summary>
        /// Describes one plotted line: its title, the y levels for bit 0 and bit 1, the STREAM_LINE
        /// value in ParseIndex, and the graph control it draws into.
        /// </summary>
        public class CarDataGraph {
            private string title;
            private float min;
            private float max;
            private ushort parseIndex;
            private ZedGraphControl graphControl;


            public CarDataGraph(string title, float min, float max, ushort parseIndex) {
                this.title = title;
                this.min = min;
                this.max = max;
                this.parseIndex = parseIndex;
            }

            public string Title
            {
                get {return title; }
                set {title = value; }
            }

            public float Min
            {
                get {return min; }
                set {min = value; }
            }

            public float Max
            {
                get {return max; }
                set {max = value; }
            }
            
            public ushort ParseIndex
            {
                get {return parseIndex; }
                set {parseIndex = value; }
            }

            /// <summary>
            /// Not set by the constructor, so it stays null until drawLogicAnalyzer assigns the
            /// shared control.
            /// </summary>
            public ZedGraphControl graph
            {
                get {return this.graphControl; }
                set {this.graphControl = value; }
            }
            
        }
        /// <summary>
        /// The members take the implicit values 0 to 6 in declaration order, so inserting or
        /// reordering members changes their numbers.
        /// </summary>
        public enum LoggerCmd {
            IMMO_EXCHANGE_READ_BUFFER,
            IMMO_EXCHANGE_UART_SET_BAUDRATE,
            IMMO_EXCHANGE_CAN_SET_BAUDRATE,
            IMMO_EXCHANGE_CONTROL_IO,
            IMMO_EXCHANGE_SEND_UART_DATA,
            IMMO_EXCHANGE_SEND_CAN_DATA,
            IMMO_SET_LOGICAL_ANALYZER_MODE
        }
    }
}
