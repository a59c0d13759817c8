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
        /// InitializeComponent must run first so that every designer control exists before the form
        /// is used. The owning FormMain is kept for the form's lifetime.
        /// </summary>
        public Service(FormMain formMain)
        {
            //
            // The InitializeComponent() call is required for Windows Forms designer support.
            //
            InitializeComponent();
            m_FormMain = formMain;
        }

        #region FormProperties

        public bool ExpertMode
        {
            get
            {
                // Reading this property always yields true, whatever was assigned before.
                return true;
            }
            // Assigned values are not stored, so they never change what the getter returns.
            set
            {
            }
        }

        #region FormMethods

        public void SetUpdateModuleState(bool updateModule, double updateModuleProgress)
        {
        }

        public void LoadDeviceInfo()
        {
        }

        #endregion

        private FormMain m_FormMain;
        private Boolean onlinePortExchangeStarted = false;
        private double maxOnlinePortProgressPercentageLastStage = 0;
        private bool onlineSwitchAllowed = false;
        private bool deviceDataReqSuccess = false;
        /// <summary>
        /// Separate stopwatches let the port initialisation and the update-packet exchange be timed
        /// on their own.
        /// </summary>
        private System.Diagnostics.Stopwatch cbInitPortExStopWatch = new System.Diagnostics.Stopwatch();
        private System.Diagnostics.Stopwatch qdyUpdatePortExPacketStopWatch = new System.Diagnostics.Stopwatch();
        private bool portExchangeActive;
        #endregion

        #region FormVariables

        private TabPage tabBootLoader;
        private bool testStarted = false;
        private string strBlockPath;
        /// <summary>
        /// A ushort caps the count at 65535.
        /// </summary>
        private ushort loggerSampleCount;
        private string strSelectedPortNameBackup;
        private CarDataGraph[] LoggerChannels;
        private CANAnalyzer canAnalyzer;
        private List<byte[]> uartRxDataFramesList;
        private LoggerStorage dataLogger;
        private double timeScale = 0.01;
        private bool dataLoggerFormat = true;
        private int GatewayDataMsgRxIndex = 29;
        private int DataMsgRx15Index = 30;
        private int DataMsgRx16Index = 31;
        private int GatewayUpdateMsgTxIndex = 13;
        private int UpdateMsgTx5Index = 14;
        /// <summary>
        /// Starts at 9600. The value is a double, so it can hold a fractional rate.
        /// </summary>
        private double uartDataRate = 9600;
        private int logicalDataMsgSampleCount = 4194224;
        /// <summary>
        /// Written as 125 / 3.0 so the division is done in double and gives about 41.667. Writing
        /// 125 / 3 would use integer division and store 41.0.
        /// </summary>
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
		private void FormSubscribe_Closing(object e, FormClosingEventArgs o)
        {

        }
		private void cboxKeyName_CurrentChanged(object e, EventArgs o)
        {
           
        }
		private void labelWebVendor_LinkClicked(object e, LinkLabelLinkClickedEventArgs o)
        {
            // On .NET Framework, Process.Start with a URL hands it to the shell, which opens the
            // default browser. If no handler is registered, it throws Win32Exception.
            System.Diagnostics.Process.Start("http://www.vendor.example");
        }
		private void btnClearLogs_Click(object e, EventArgs o)
        {
            // Clears only the result log text. The statistics labels are left as they are.
            gTestResult.Text = "";
        }
		private void btnBlockSelect_Click(object e, EventArgs o)
        {
            
        }
		/// <summary>
		/// Empties the four login and logout labels.
		/// </summary>
		private void btnHexFileSave_Click(object e, EventArgs o)
        {
            labelInloggen.Text = "";
            labelInlogs.Text = "";
            labelUitloggen.Text = "";
            labelUitlogs.Text = "";
        }
		
		/// <summary>
		/// Always returns an empty string. Callers cannot tell success from failure by this result.
		/// </summary>
		public string TestDataExchange()
        {
            return "";
        }
        
        private void labelHelpWeb_LinkClicked(object e, LinkLabelLinkClickedEventArgs o)
        {
            // This opens the help link the same way as the vendor link: it goes to the shell's
            // default browser and throws Win32Exception if no handler is registered.
            System.Diagnostics.Process.Start("http://help.vendor.example");
        }
		private void btnDrawEsmLogicalFile_Click(object e, EventArgs o)
        {
        }
        
        private void btnSaveLog_Click(object e, EventArgs o)
        {
        }

        private void DataLoggerChannel_changed(object sender, EventArgs e)
        {
            // Any change to a logger channel clears everything the logger has stored. dataLogger
            // must already be assigned before this handler can fire; if it is still null, the call
            // throws NullReferenceException.
            this.dataLogger.Reset();
        }

        protected override void Dispose(bool disposing)
        {
         
			  
		    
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
        /// Pairs a display string with a ushort so one ComboBox entry carries both. The value is
        /// not checked and may repeat across items.
        /// </summary>
        public class ComboBoxItem {
            private string text;
            private ushort value;
            
            public ComboBoxItem(string text, ushort value) {
                this.text = text;
                this.value = value;
            }
            
            /// <summary>
            /// A ComboBox with no DisplayMember shows each item's ToString(), so the list shows
            /// Text and code reads Value from the selected item.
            /// </summary>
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
        /// Describes one chart channel of the data logger: its title, its min and max bounds, and
        /// the parseIndex it is tied to. Min is not checked against Max.
        /// </summary>
        public class CarDataGraph {
            private string title;
            private float min;
            private float max;
            private ushort parseIndex;
            /// <summary>
            /// This is null until a ZedGraphControl is assigned through the graph property. The
            /// constructor never sets it.
            /// </summary>
            private ZedGraphControl graphControl;


            /// <summary>
            /// The four values are stored exactly as given, with no range checks.
            /// </summary>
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

            public ZedGraphControl graph
            {
                get {return this.graphControl; }
                set {this.graphControl = value; }
            }
            
        }
        /// <summary>
        /// The members have no explicit values, so they are numbered 0 to 6 in the order listed.
        /// Inserting or reordering a member changes the number of every member after it.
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
