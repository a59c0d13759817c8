using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Threading;
using System.Windows.Forms;
using System.Management;
using System.Security.Cryptography;
using ZedGraph;
using System.Runtime.InteropServices;
using Ionic.Zip;

namespace ESMConfigurator
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Command codes sent to the module. Each value is a byte on the wire, so a code must not
        /// change unless the module's firmware changes with it. The list is not in numeric order,
        /// so a new entry needs its own explicit value, not an implicit one.
        /// </summary>
        public enum DeviceCmd
        {
            CMD_GET_FW_VER = 0x0A,
            CMD_WR_BUF_MAIN = 0x08,
            CMD_READ_FLASH = 0x0B,
            CMD_WRITE_FLASH = 0x0C,
            CMD_GET_FLASH_STATE = 0x0D,
            CMD_GET_BUILD_INDEX = 0x0E,
            CMD_GET_GUID = 0x25,
            CMD_TEST_DATA_EXCHANGE = 0xE1,
            CMD_TEST_DATA_EXCHANGE_2 = 0xE2,
            CMD_TEST_DATA_EXCHANGE_3 = 0xE3,
            CMD_IMMO_EXCHANGE = 0xFF
        }

        /// <summary>
        /// Outcome of the module's signature check. OK and NO_SIGNATURE are set bit patterns (0xFF
        /// and 0x80), and INVALID is zero.
        /// </summary>
        public enum DeviceSignatureChkResult
        {
            /// <summary>
            /// INVALID is zero, so it is the enum's default value. A field of this type that is
            /// never assigned reads as INVALID.
            /// </summary>
            INVALID = 0,
            NO_SIGNATURE = 0x80,
            OK = 0xFF,
        }

        /// <summary>
        /// This is a public const, so other assemblies copy its value when they compile. If it
        /// changes, they must be rebuilt to see the new value.
        /// </summary>
        public const double usbReadTimeout = 2000;

        private string logFPath;
        private string logFTitle;
        public bool productionMode = false;
        Service ap = new Service();
        DeviceConnection deviceConnection = null;
        Xml2CSharp.ImmoControl bmControls = null;

        public PortAPILib.CoSiDevice device;
        public string deviceTypeStr;
        public string deviceSerial;
        byte[] deviceFlashData = null;
        byte[] deviceLearnedData = null;
        /// <summary>
        /// The input-type enum is cast to byte for storage. Any InputType value above 255 would be
        /// truncated here.
        /// </summary>
        byte deviceTachosCount = (byte)Tacho.InputType.NONE;

        public string deviceFWVersionStr;
        public bool deviceSupportCarData;
        byte[] deviceFirmwareIDRaw = null;
        bool deviceSupportImmoControl = false;

        public bool deviceOldFirmware;
        /// <summary>
        /// It starts as INVALID, so until the check has run the module counts as having failed it,
        /// not as passing.
        /// </summary>
        public DeviceSignatureChkResult deviceSignatureState = DeviceSignatureChkResult.INVALID;

        public byte[] deviceFirmwareID = null;
        /// <summary>
        /// It starts with all bits set (0xFFFF). That keeps it apart from car ID 0, which is a
        /// valid ushort value.
        /// </summary>
        public ushort deviceCarID = 0xFFFF;
        /// <summary>
        /// Like deviceCarID, it starts with all bits set (0xFF), so an ID of 0 is not taken for the
        /// starting value.
        /// </summary>
        public byte deviceKitID = 0xFF;
        int carComboSelected = 0;

        public Xml2CSharp.Modification modification;
        Xml2CSharp.Params paramsForced = null;
        Xml2CSharp.Params paramsAll = null;
        Xml2CSharp.Params paramsModule = null;
        string imageFile = "";
        bool showExtendedSettingsDialog = false;
        bool showExtendedLogSettings = false;
        ushort[] generalInfoFormat;
        ushort[] generalInfo;
        /// <summary>
        /// This is the default parameter count. It is a ushort, so it can hold up to 65535.
        /// </summary>
        ushort numberOfParams = 244;
        public bool oMappingFullDefault = true;
        public bool oMappingByCircuitDefault = false;
        bool settingsModified = false;
        System.Drawing.Size initialFormSize;
        ParameterValueSelector paramValueSelector = null;
        ParametersPanel paramsPanel = null;
        public bool requestProcessPrelearnedState;
        ESMAPILib.IUtils utils = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelLinks;
        private System.Windows.Forms.LinkLabel linkLabelProgrammingAdditionalInfo;
        private System.Windows.Forms.Label labelProgrammingInfo;
        private System.Windows.Forms.LinkLabel linkLabelSpecialSettingsAdditionalInfo;
        private System.Windows.Forms.Label labelSpecialSettings;
        private System.Windows.Forms.LinkLabel linkLabel1;
        private System.Windows.Forms.Label labelInfo;
        private System.Windows.Forms.LinkLabel linkLabelProgrammingModeInfo;
        private System.Windows.Forms.Panel panelCar;
        private System.Windows.Forms.ListView listViewManufacturiers;
        private System.Windows.Forms.Label labelManufacturier;
        private System.Windows.Forms.Label labelModel;
        private System.Windows.Forms.Label labelModification;
        private System.Windows.Forms.ListView listViewModels;
        private System.Windows.Forms.ListView listViewModifications;
        private System.Windows.Forms.ColumnHeader columnHeaderManufacturier;
        private System.Windows.Forms.ColumnHeader columnHeaderModel;
        private System.Windows.Forms.ColumnHeader columnHeaderModification;
        private System.Windows.Forms.Panel panelModes;
        private System.Windows.Forms.Panel panelSettings;
        private System.Windows.Forms.TabControl tabControlMain;
        private System.Windows.Forms.Panel panelMode;
        private System.Windows.Forms.Label labelMode;
        private System.Windows.Forms.RadioButton radioButtonMode1;
        private System.Windows.Forms.RadioButton radioButtonMode2;
        private System.Windows.Forms.RadioButton radioButtonMode3;
        private System.Windows.Forms.Button buttonAdvancedSettings;
        private System.Windows.Forms.PictureBox pictureBoxCar;
        private System.Windows.Forms.TabPage tabPageSettings;
        private System.Windows.Forms.TreeView moduleTreeView;
        private System.Windows.Forms.PictureBox pictureBoxModule;
        private System.Windows.Forms.TextBox textBoxLog;
        private System.Windows.Forms.OpenFileDialog openFileDialogFirmware;
        private System.Windows.Forms.Button buttonGotoMainWeb;
        private System.Windows.Forms.Button buttonCheckForNewVersion;
        private System.Windows.Forms.Button buttonOpenFirmwareFile;
        private System.Windows.Forms.Button paramButtonApply;
        private System.Windows.Forms.Button paramButtonRestoreFactorySetting;
        private System.Windows.Forms.Button buttonLoadFromProfile;
        private System.Windows.Forms.Button buttonImmoControl;
        private System.Windows.Forms.Panel panelProgress;
        private System.Windows.Forms.ProgressBar progressBarUsb;
        private System.Windows.Forms.Button buttonUpload;
        private System.Windows.Forms.Timer timerDevice;
        private System.Windows.Forms.OpenFileDialog openFileDialogProject;
        private System.Windows.Forms.LinkLabel linkLabelAdditionalSettings;
        private System.Windows.Forms.OpenFileDialog openFileDialogSettings;
        private System.Windows.Forms.SaveFileDialog saveFileDialogSettings;
        private System.Windows.Forms.LinkLabel linkLabelAdditionalLog;
        private System.Windows.Forms.Timer timerTimeout;
        private System.Windows.Forms.Timer timerUpdate;

        /// <summary>
        /// SetLastError = true makes the Win32 error code readable through
        /// Marshal.GetLastWin32Error right after the call. Any other interop call made in between
        /// overwrites it.
        /// </summary>
        [DllImport("user32.dll", EntryPoint = "MessageBoxTimeout", SetLastError = true)]
        private static extern int MessageBoxTimeout(IntPtr hWnd, string text, string caption, uint type, short languageId, int milliseconds);

        public FormMain()
        {
            // This creates and lays out every designer control. Event handlers and fields that use
            // the controls depend on it running first, so any work in the constructor goes after
            // this call.
            InitializeComponent();
        }

        private void FormMain_Load(object sender, EventArgs e)
        {
        }

        private void FormMain_FormClosed(object sender, FormClosedEventArgs e) { }

        private void onTestPacketResponseEventHandler(PortAPILib.CoSiDevice sender)
        {
        }

        private void onDataExchangeTimeoutEventHandler(PortAPILib.CoSiDevice sender)
        {
        }

        private void usbProgressCallback(double progressPercents)
        {
           
        }

        public bool LoadDeviceInfo()
        {
            return true;
        }
        
        public void UploadFirmware(bool loggerFirmware)
        {

        }

        private void deviceOldInit()
        {
            
        }

        bool decodeManufacturierFromFWId(byte firmwareMfrID, out Xml2CSharp.Manufacturier curMfr, out Xml2CSharp.Model curModel, out Xml2CSharp.Modification TestModification)
        {
            curMfr = null;
            curModel = null;
            TestModification = null;
            return true;
        }

        bool decodeModulationFromFWId(byte firmwareMfrID, UInt16 firmwareModID)
        {
            return true;
        }

        bool decodeCarFromFWId(UInt16 carId, out Xml2CSharp.Manufacturier curMfr, out Xml2CSharp.Model curModel, out Xml2CSharp.Modification TestModification)
        {
            curMfr = null;
            curModel = null;
            TestModification = null;
            return true;
        }

        public bool SelectModificationByFWID()
        {
            return true;
        }

        private bool UpdateParamsValues()
        {
            return true;
        }

        bool getModIndex(Xml2CSharp.Modification modObj, out UInt16 val)
        {
            val = 0;
            return true;
        }

        bool selectModification(Xml2CSharp.Manufacturier mfr, Xml2CSharp.Model model, Xml2CSharp.Modification mod)
        {
            return true;
        }

        private void carGGBcomboBox_SelectedIndexChanged(object sender, EventArgs e) { }

        private void eSMFwViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            
        }

        private void viewStatToolStripMenuItem_Click(object sender, EventArgs e) { }

        private void linkLabelProgrammingAdditionalInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            
        }

        private void linkLabelSpecialSettingsAdditionalInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            
        }

        private void linkLabel1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }

        private void linkLabelProgrammingModeInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {

        }

        private void initCarLists() { }

        private void clearCarLists() { }

        private void fillModels(Xml2CSharp.Manufacturier mfr) { }

        private void fillModifications(Xml2CSharp.Model model, out bool found)
        {
            found = false;
        }

        private void updateModificationInfo() { }

        private bool isModificationSupported(Xml2CSharp.Modification mod) { return true; }

        private bool findAdapter(Xml2CSharp.Modification mod, out Xml2CSharp.Adapter adapter)
        {
            adapter = null;
            return true;
        }

        private bool findAdapterAndBaseModification(Xml2CSharp.Modification mod, out Xml2CSharp.Adapter adapter, out Xml2CSharp.Modification baseMod)
        {
            adapter = null;
            baseMod = null;
            return true;
        }

        private bool findMode(Xml2CSharp.Adapter adapter, out Xml2CSharp.Mode mode)
        {
            mode = null;
            return true;
        }

        private void buttonGotoMainWeb_Click(object sender, EventArgs e)
        {
        }
        
        private void buttonCheckForNewVersion_Click(object sender, EventArgs e)
        {
        }

        private void initModCompatibilityList()
        {
            
        }

        private bool checkRunningModeByDeviceID(bool showMessage)
        {
            return true;
        }

        private bool checkVersionCompatibility(string version, bool showMessage, bool allowCurrAppVersionUpdate, out bool active)
        {
            active = true;
            return true;
        }

        string getAdapterSpecialSetting(Xml2CSharp.Adapter adapter)
        {
            return null;
        }

        object getAdapterVoltageRange(Xml2CSharp.Adapter adapter)
        {
            return null;
        }

        object getAdapterSimilarWarning(Xml2CSharp.Adapter adapter)
        {
            return null;
        }

        private void buttonOpenFirmwareFile_Click(object sender, EventArgs e)
        {
            
        }

        static public bool CheckForInternetConnection()
        {
            return true;
        }

        static public bool CheckForIEVersion()
        {
            return true;
        }

        public bool IsProductionMode()
        {
            return true;
        }

        private void autoSelectModificationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            
        }

        private void updateBuildIndexToCurrent(Xml2CSharp.Adapter adapter)
        {
            
        }

        private string stringWithDate() { return null; }

        private void addUserActionToLog(string action, string data) { }

        private void showParamsInfo() { }

        private void fillParamsBrowser(WebBrowser browser, List<Xml2CSharp.Param> paramsList) { }

        private void fillParamsElement(HtmlElement element, List<Xml2CSharp.Param> paramsList) { }

        private void webBrowserParams_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e) { }

        private void webBrowserParams_ElementClick(object sender, HtmlElementEventArgs e) { }

        private void webBrowserParams_Navigating(object sender, WebBrowserNavigatingEventArgs e) { }

        private void buttonShowParamsInfo_Click(object sender, EventArgs e) { }

        private void closeParamsInfo() { }

        private void viewPrelearnedValueTable(Xml2CSharp.Modification modification)
        {
            
        }

        private void ggbcomboBox_SelectedIndexChanged(object sender, EventArgs e) { }

        private void otherAdaptersToolStripMenuItem_Click(object sender, EventArgs e) { }

        private void projectFileToolStripMenuItem_Click(object sender, EventArgs e) { }

        private void setKLineAdapterCustomBaudRateToolStripMenuItem_Click(object sender, EventArgs e) { }

        private void cableGGBToolStripMenuItem_Click(object sender, EventArgs e) { }

        private void checkBoxDiagE65_CheckedChanged(object sender, EventArgs e) { }

        private void clearLogToolStripMenuItem_Click(object sender, EventArgs e) { }

        private void compressLogToolStripMenuItem_Click(object sender, EventArgs e) { }

        private void moduleTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
        }

        private void selectTreeNode(TreeNode node) { }

        void initModuleTreeView(Xml2CSharp.Mode mode)
        { }

        void fillParamPanel(Xml2CSharp.Param param, Xml2CSharp.ForcedParam fp)
        {
        }

        private void disableAndClearSettings()
        { }

        void modeSettings_Enabled(bool value, bool createNewSettingPanels)
        {
            
        }

        private void paramButtonApply_Click(object sender, EventArgs e) { }

        private void paramButtonRestoreFactorySetting_Click(object sender, EventArgs e) { }

        private void paramsPanel_ValueChanged(ParametersPanel panel, int index) { }

        void paramTextBox_Leave(Xml2CSharp.Param param, bool shortNames, out Xml2CSharp.Option curOp)
        {
            curOp = null;
        }

        private void paramsPanel_SelectorChanged(ParametersPanel panel, int index) { }

        void paramListBox_SelectedIndexChanged(int paramSelectorIndex, bool fillTextbox) { }

        void paramSelectorTextBox_Leave(Xml2CSharp.Param param, bool shortNames, out Xml2CSharp.Option curOp)
        {
            curOp = null;
        }

        void paramValueSelector_TextBox_Leave(Xml2CSharp.Param param, Xml2CSharp.Option opt)
        { }

        void ParseManualMode()
        { }

        void FillProfilesComboBox()
        { }

        private void updateProfileControls() { }

        private void comboBoxProfiles_SelectedIndexChanged(object sender, EventArgs e) { }

        private void buttonLoadFromProfile_Click(object sender, EventArgs e) { }

        public void linkLabelAdditionalSettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            
        }

        private void initAdditionalLog() { }

        private void buttonImmoControl_Click(object sender, EventArgs e) { }

        private void linkLabelAdditionalLog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        { }

        public Xml2CSharp.Option GetOptionFromFlash(Xml2CSharp.Param param, bool useDefaultOptions, out uint paramValue)
        {
            paramValue = 0;
            return null;
        }

        public void SetParamToFlash(Xml2CSharp.Param param, Xml2CSharp.Option opt) { }

        public int GetFlashLength() { return 0; }
        public byte GetByteFromFlash(int index) { return 0; }
        public void SetByteToFlash(int index, byte value) { }

        public static ushort[] StringToUshortArray(string hex) { return null; }
        public static ushort SwapBytes(ushort x) { return 0; }
        public static string UshortArrayToString(ushort[] ba) { return null; }

        private bool is9SpeedSwap() { return true; }

        private bool create9SpeedTable(PortAPILib.CoSiDevice device) { return true; }

        private bool createMercMercTable() { return true; }

        private bool createDefaultTachoTable() { return true; }

        public bool ReadFlashTachoState() { return true; }

        private void create9SpeedAutoTrans_SwapTable() { }

        private void setByteArrayToDeviceFlash(ushort offset) { }

        private void SetValueToDeviceFlash(byte value) { }

        private void SetTwoBytesValueToDeviceFlash(ushort value) { }

        public string GetDeviceGUID() { return null; }

        public void EraseFlash() { }

        private bool writeFlash() { return true; }

        public byte[] GetSettingsDataFromDevice() { return null; }

        public bool PutSettingsDataToDevice(byte[] settingsData, bool eraseLearnData) { return true; }

        public void SaveFlashToFile(bool saveDataFromApplication) { }

        public void WriteFlashFromFile() { }

        protected override void Dispose(bool disposing)
        {
        }

        private void InitializeComponent()
        {
        }

        private void timerDevice_Tick(object sender, EventArgs e) { }

        private void timerUpdate_Tick(object sender, EventArgs e) { }

        private void updateControls() { }

        private void resetControls() { }
    }
}
