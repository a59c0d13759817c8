/*
 * Lets a user pick a car (manufacturer, model, modification) from the database in ImmoControl.xml,
 * see its adapter information, and read and edit a module's settings flash through the parameter
 * groups of the adapter's mode. A timer that ticks each second polls the device connection. On
 * attach it reads the firmware ID, version, GUID and flash into fields and tries to select the car
 * the firmware names; on removal resetControls clears those fields. A parameter's value is one
 * byte of deviceFlashData at the Param's Offset: panel edits change only that array, and
 * writeFlash sends the whole array back. Every user action is logged with a timestamp to the log
 * box and to ESMConfigurator.log beside the executable.
 */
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
using System.IO;
using System.Net;
using System.Text;

namespace ESMConfigurator
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// Command bytes sent as the first argument of device.Exchange or device.WriteBuffer; the
        /// answer layout depends on the command.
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
        /// Byte 1 of the CMD_GET_FLASH_STATE answer is cast straight to this type, so a byte
        /// outside these three values is kept and logged as a plain number.
        /// </summary>
        public enum DeviceSignatureChkResult
        {
            INVALID = 0,
            NO_SIGNATURE = 0x80,
            OK = 0xFF,
        }

        /// <summary>
        /// In milliseconds; it is the interval of timerTimeout and the figure quoted in the
        /// no-answer log line.
        /// </summary>
        public const double usbReadTimeout = 2000;

        /// <summary>
        /// Null until FormMain_Load sets it, and addUserActionToLog skips the file while it is
        /// null.
        /// </summary>
        private string logFPath;
        private string logFTitle;
        /// <summary>
        /// Taken from bit 1 of byte 0 of the flash state answer; resetControls does not clear it.
        /// </summary>
        public bool productionMode = false;
        Service serviceForm;
        /// <summary>
        /// Created in FormMain_Load before the timers start, because timerDevice_Tick uses it on
        /// its first tick.
        /// </summary>
        DeviceConnection deviceConnection = null;
        /// <summary>
        /// The deserialized car and adapter database that every car, adapter, mode and info lookup
        /// searches; null before FormMain_Load.
        /// </summary>
        Xml2CSharp.ImmoControl bmControls = null;

        /// <summary>
        /// Non-null only while timerDevice_Tick sees a connection; most module commands return
        /// early or fail when it is null.
        /// </summary>
        public PortAPILib.CoSiDevice device;
        public string deviceTypeStr;
        public string deviceSerial;
        /// <summary>
        /// The program's copy of the module's settings flash. When it is null, GetFlashLength gives
        /// 0, so every parameter shows its default and no edit is stored.
        /// </summary>
        byte[] deviceFlashData = null;
        /// <summary>
        /// Dropped by PutSettingsDataToDevice when eraseLearnData is set.
        /// </summary>
        byte[] deviceLearnedData = null;
        byte deviceTachosCount = (byte)Tacho.InputType.NONE;

        public string deviceFWVersionStr;
        public bool deviceSupportCarData;
        /// <summary>
        /// The first four bytes of the firmware version answer; deviceFirmwareID refers to this
        /// same array.
        /// </summary>
        byte[] deviceFirmwareIDRaw = null;
        bool deviceSupportImmoControl = false;

        /// <summary>
        /// True when the version text does not parse as a Version or its major part is below 2.
        /// </summary>
        public bool deviceOldFirmware;
        public DeviceSignatureChkResult deviceSignatureState = DeviceSignatureChkResult.INVALID;

        public byte[] deviceFirmwareID = null;
        /// <summary>
        /// 0xFFFF and 0xFF mean nothing has been read; resetControls puts these values back.
        /// </summary>
        public ushort deviceCarID = 0xFFFF;
        public byte deviceKitID = 0xFF;
        int carComboSelected = 0;

        /// <summary>
        /// The selected modification, compared by reference when lists are refilled so that it can
        /// be selected again.
        /// </summary>
        public Xml2CSharp.Modification modification;
        /// <summary>
        /// The first Params entry of the adapter's ForcedParams, or null; its options take priority
        /// over the flash values in the panel.
        /// </summary>
        Xml2CSharp.Params paramsForced = null;
        /// <summary>
        /// The Params of the selected tree group, shown in the panel.
        /// </summary>
        Xml2CSharp.Params paramsAll = null;
        /// <summary>
        /// All parameters of every group of the mode, in tree order; Restore factory settings walks
        /// this list.
        /// </summary>
        Xml2CSharp.Params paramsModule = null;
        /// <summary>
        /// Empty until a firmware file is chosen; UploadFirmware refuses to run without an existing
        /// file.
        /// </summary>
        string imageFile = "";
        bool showExtendedSettingsDialog = false;
        bool showExtendedLogSettings = false;
        ushort[] generalInfoFormat;
        ushort[] generalInfo;
        ushort numberOfParams = 244;
        public bool oMappingFullDefault = true;
        public bool oMappingByCircuitDefault = false;
        /// <summary>
        /// Set by each edit and cleared by a successful writeFlash or by resetControls; the window
        /// title shows it.
        /// </summary>
        bool settingsModified = false;
        System.Drawing.Size initialFormSize;
        /// <summary>
        /// Created on the first opening of the additional settings, then reused.
        /// </summary>
        ParameterValueSelector paramValueSelector = null;
        /// <summary>
        /// Created by modeSettings_Enabled the first time a supported modification is chosen;
        /// selectTreeNode does nothing until then.
        /// </summary>
        ParametersPanel paramsPanel = null;
        public bool requestProcessPrelearnedState;
        ESMAPILib.IUtils utils = null;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelLinks;
        private System.Windows.Forms.LinkLabel linkLabelProgrammingAdditionalInfo;
        private System.Windows.Forms.Label labelProgrammingInfo;
        private System.Windows.Forms.LinkLabel linkLabelSpecialSettingsAdditionalInfo;
        private System.Windows.Forms.Label labelSpecialSettings;
        private System.Windows.Forms.LinkLabel linkLabelInfo;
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
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem eSMFwViewToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewStatToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem autoSelectModificationToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearLogToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem compressLogToolStripMenuItem;

        [DllImport("user32.dll", EntryPoint = "MessageBoxTimeout", SetLastError = true)]
        private static extern int MessageBoxTimeout(IntPtr hWnd, string text, string caption, uint type, short languageId, int milliseconds);

        /// <summary>
        /// The Service window is made once here and is shown again by the Service and Statistics
        /// menu items.
        /// </summary>
        public FormMain()
        {
            InitializeComponent();
            serviceForm = new Service(this);
        }

        /// <summary>
        /// The order matters: the database must be loaded before the car lists are filled, the log
        /// path must be set before the first log line, and the timers start last so their first
        /// ticks find deviceConnection and the controls ready.
        /// </summary>
        private void FormMain_Load(object sender, EventArgs e)
        {
            initialFormSize = this.Size;
            // A missing or malformed ImmoControl.xml throws here, out of the Load handler, and
            // bmControls stays null.
            using (FileStream file = File.OpenRead(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ImmoControl.xml")))
                bmControls = (Xml2CSharp.ImmoControl)new System.Xml.Serialization.XmlSerializer(typeof(Xml2CSharp.ImmoControl)).Deserialize(file);
            Configuration.xmlDocument = bmControls;
            logFTitle = "ESMConfigurator " + typeof(FormMain).Assembly.GetName().Version;
            logFPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ESMConfigurator.log");
            addUserActionToLog(logFTitle, "started");
            initCarLists();
            // Settings stay disabled, and no parameters panel exists, until a supported
            // modification is selected.
            modeSettings_Enabled(false, false);
            deviceConnection = new DeviceConnection();
            resetControls();
            timerDevice.Start();
            timerUpdate.Start();
        }

        /// <summary>
        /// Timers are stopped before disconnecting so that no tick reconnects the module while the
        /// window closes.
        /// </summary>
        private void FormMain_FormClosed(object sender, FormClosedEventArgs e)
        {
            timerDevice.Stop();
            timerUpdate.Stop();
            deviceConnection.Disconnect();
            addUserActionToLog(logFTitle, "closed");
        }

        private void onTestPacketResponseEventHandler(PortAPILib.CoSiDevice sender)
        {
            addUserActionToLog("Test packet", "answered");
        }

        private void onDataExchangeTimeoutEventHandler(PortAPILib.CoSiDevice sender)
        {
            addUserActionToLog("Module", "no answer within " + usbReadTimeout + " ms");
        }

        private void usbProgressCallback(double progressPercents)
        {
            // Clamps to the bar's range so the Value setter cannot throw: with the default range
            // of 0 to 100, a report of 104.7 becomes 104 and then 100. The Service window still
            // gets the unclamped figure.
            progressBarUsb.Value = Math.Min(Math.Max((int)progressPercents, progressBarUsb.Minimum), progressBarUsb.Maximum);
            serviceForm.SetUpdateModuleState(true, progressPercents);
        }

        /// <summary>
        /// Reads the module's firmware version and ID, build index, GUID, settings flash and flash
        /// state; false when the module does not answer.
        /// </summary>
        public bool LoadDeviceInfo()
        {
            byte[] answer;
            // Answer layout as read here: bytes 0 to 3 are the firmware ID (byte 0 is the
            // manufacturer, bytes 1 and 2 the car ID read by BitConverter, byte 3 the kit), and
            // the rest is ASCII version text. On a little-endian machine { 05, 2C, 01, 07, '2',
            // '.', '1' } gives car 0x012C = 300, kit 7 and version "2.1".
            if (device == null || !device.Exchange((byte)DeviceCmd.CMD_GET_FW_VER, new byte[0], out answer) || answer.Length < 4)
                return false;
            deviceFirmwareIDRaw = new byte[4];
            Array.Copy(answer, deviceFirmwareIDRaw, 4);
            deviceFirmwareID = deviceFirmwareIDRaw;
            deviceCarID = BitConverter.ToUInt16(answer, 1);
            deviceKitID = answer[3];
            deviceFWVersionStr = Encoding.ASCII.GetString(answer, 4, answer.Length - 4);
            Version version;
            // Version.TryParse needs at least major.minor: "2.1" counts as new, while "1.9", "2"
            // and any non-numeric text count as old.
            deviceOldFirmware = !Version.TryParse(deviceFWVersionStr, out version) || version.Major < 2;
            deviceSupportImmoControl = !deviceOldFirmware;
            if (deviceOldFirmware)
                deviceOldInit();
            else
                deviceSerial = GetDeviceGUID();
            // The build index only goes into the log; "?" stands for no answer.
            string build = device.Exchange((byte)DeviceCmd.CMD_GET_BUILD_INDEX, new byte[0], out answer) ? BitConverter.ToUInt16(answer, 0).ToString() : "?";
            // If this exchange fails, productionMode and deviceSignatureState keep the values from
            // before.
            if (device.Exchange((byte)DeviceCmd.CMD_GET_FLASH_STATE, new byte[0], out answer))
            {
                productionMode = (answer[0] & 2) != 0;
                deviceSignatureState = (DeviceSignatureChkResult)answer[1];
            }
            // The return value depends on this read, so a module that answers but whose flash
            // cannot be read yields false.
            deviceFlashData = GetSettingsDataFromDevice();
            addUserActionToLog("Module read", "firmware " + deviceFWVersionStr + " build " + build + ", car ID " + deviceCarID + ", kit " + deviceKitID + ", GUID " + deviceSerial + ", signature " + deviceSignatureState);
            if (showExtendedLogSettings && deviceFlashData != null)
                addUserActionToLog("Settings flash", LoggerStorage.ByteArrayToString(deviceFlashData));
            // The Service window is refreshed only after all the fields above are set.
            serviceForm.LoadDeviceInfo();
            return deviceFlashData != null;
        }
        
        /// <summary>
        /// loggerFirmware only changes the log text. Progress arrives through the device's
        /// OnProgress event in usbProgressCallback while WriteBuffer runs.
        /// </summary>
        public void UploadFirmware(bool loggerFirmware)
        {
            string action = loggerFirmware ? "Upload logger firmware" : "Upload firmware";
            if (imageFile == "" || !File.Exists(imageFile))
            {
                addUserActionToLog(action, "no firmware file is chosen");
                return;
            }
            if (device == null)
            {
                addUserActionToLog(action, "no module attached");
                return;
            }
            addUserActionToLog(action, imageFile);
            progressBarUsb.Value = 0;
            bool done = device.WriteBuffer((byte)DeviceCmd.CMD_WR_BUF_MAIN, File.ReadAllBytes(imageFile), 256);
            // Passes false and the bar's final value to the Service window.
            serviceForm.SetUpdateModuleState(false, progressBarUsb.Value);
            addUserActionToLog(action, done ? "done" : "failed");
            // New firmware can change the ID and flash, so the module is read again; values are
            // refreshed only when both the upload and the new read succeed.
            if (done && LoadDeviceInfo())
                UpdateParamsValues();
            updateControls();
        }

        /// <summary>
        /// A module with old firmware has no GUID: its firmware ID stands for its serial, and it
        /// has no immo control.
        /// </summary>
        private void deviceOldInit()
        {
            // The four raw firmware ID bytes, formatted by LoggerStorage, become the serial.
            deviceSerial = LoggerStorage.ByteArrayToString(deviceFirmwareIDRaw);
            deviceSupportImmoControl = false;
        }

        /// <summary>
        /// Compares the byte's decimal text with the manufacturer ID text: byte 5 matches ID "5"
        /// but not "05". The model and modification outputs are always null.
        /// </summary>
        bool decodeManufacturierFromFWId(byte firmwareMfrID, out Xml2CSharp.Manufacturier curMfr, out Xml2CSharp.Model curModel, out Xml2CSharp.Modification curModification)
        {
            curMfr = bmControls.SupportList.Manufacturier.Find(m => m.ID == firmwareMfrID.ToString());
            curModel = null;
            curModification = null;
            return curMfr != null;
        }

        /// <summary>
        /// True only when the manufacturer byte and the car ID both resolve and the car belongs to
        /// that same manufacturer object. For example, a byte naming one manufacturer with a car ID
        /// listed under another gives false.
        /// </summary>
        bool decodeModificationFromFWId(byte firmwareMfrID, UInt16 firmwareModID)
        {
            Xml2CSharp.Manufacturier mfr, carMfr;
            Xml2CSharp.Model model;
            Xml2CSharp.Modification mod;
            return decodeManufacturierFromFWId(firmwareMfrID, out mfr, out model, out mod) && decodeCarFromFWId(firmwareModID, out carMfr, out model, out mod) && mfr == carMfr;
        }

        /// <summary>
        /// Searches the whole database in order, and the first modification whose ID parses to
        /// carId wins. An ID that is not a UInt16 ("-1", "70000", "A1") never matches.
        /// </summary>
        bool decodeCarFromFWId(UInt16 carId, out Xml2CSharp.Manufacturier curMfr, out Xml2CSharp.Model curModel, out Xml2CSharp.Modification curModification)
        {
            UInt16 id;
            foreach (Xml2CSharp.Manufacturier mfr in bmControls.SupportList.Manufacturier)
                foreach (Xml2CSharp.Model model in mfr.Model)
                    foreach (Xml2CSharp.Modification mod in model.Modification)
                        if (getModIndex(mod, out id) && id == carId)
                        {
                            curMfr = mfr;
                            curModel = model;
                            curModification = mod;
                            return true;
                        }
            curMfr = null;
            curModel = null;
            curModification = null;
            return false;
        }

        /// <summary>
        /// Selects the car that the module's firmware ID names.
        /// </summary>
        public bool SelectModificationByFWID()
        {
            Xml2CSharp.Manufacturier mfr;
            Xml2CSharp.Model model;
            Xml2CSharp.Modification mod;
            // decodeCarFromFWId runs once inside the consistency check and again here to get the
            // objects to select.
            if (deviceFirmwareID == null || !decodeModificationFromFWId(deviceFirmwareID[0], deviceCarID) || !decodeCarFromFWId(deviceCarID, out mfr, out model, out mod))
            {
                addUserActionToLog("Select module's car", deviceFirmwareID == null ? "no module read" : "car ID " + deviceCarID + " is not in the car database");
                return false;
            }
            // True only if the chain of list events left exactly this modification selected.
            return selectModification(mfr, model, mod);
        }

        /// <summary>
        /// Shows the module's values (or the defaults, without a module) in the parameters panel.
        /// </summary>
        private bool UpdateParamsValues()
        {
            // Reloads the selected group so the panel asks for every value again, from the flash
            // or from the defaults when there is none. Without a node or a panel it does nothing.
            selectTreeNode(moduleTreeView.SelectedNode);
            return deviceFlashData != null;
        }

        bool getModIndex(Xml2CSharp.Modification modObj, out UInt16 val)
        {
            return UInt16.TryParse(modObj.ID, out val);
        }

        bool selectModification(Xml2CSharp.Manufacturier mfr, Xml2CSharp.Model model, Xml2CSharp.Modification mod)
        {
            // Each selection fills the next list through its SelectedIndexChanged; the lists are
            // unselected first so that every selection changes.
            modification = mod;
            // Setting modification first matters: the model selection below makes
            // fillModifications run, and that method selects whichever item is tagged with it.
            listViewManufacturiers.SelectedItems.Clear();
            foreach (ListViewItem item in listViewManufacturiers.Items)
                item.Selected = item.Tag == mfr;
            foreach (ListViewItem item in listViewModels.Items)
                item.Selected = item.Tag == model;
            // False when the chain stopped early, for example when the model is not under the
            // selected manufacturer.
            return listViewModifications.SelectedItems.Count == 1 && listViewModifications.SelectedItems[0].Tag == mod;
        }

        private void carGGBcomboBox_SelectedIndexChanged(object sender, EventArgs e) { }

        private void eSMFwViewToolStripMenuItem_Click(object sender, EventArgs e)
        {
            serviceForm.Show();
            serviceForm.BringToFront();
        }

        private void viewStatToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Opens the same Service window as the Service menu item.
            eSMFwViewToolStripMenuItem_Click(sender, e);
        }

        private void linkLabelProgrammingAdditionalInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Each link passes the Mode text that findInfo matches against the adapter's Info
            // entries.
            showAdapterInfo("Programming");
        }

        private void linkLabelSpecialSettingsAdditionalInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            showAdapterInfo("SpecialSetting");
        }

        private void linkLabelInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            showAdapterInfo("Info");
        }

        private void linkLabelProgrammingModeInfo_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            showAdapterInfo("ProgrammingMode");
        }

        /// <summary>
        /// Shows the selected modification's adapter Info entry whose Mode is given.
        /// </summary>
        private void showAdapterInfo(string mode)
        {
            Xml2CSharp.Adapter adapter;
            Xml2CSharp.Modification baseMod;
            if (modification == null)
            {
                MessageBox.Show(this, "No modification is selected.");
                return;
            }
            // Uses the base modification's adapter when the selected one has none of its own.
            Xml2CSharp.Info info = findAdapterAndBaseModification(modification, out adapter, out baseMod) ? findInfo(adapter, mode) : null;
            if (info == null)
                MessageBox.Show(this, "There is no such information for " + modification.Name + ".");
            else
                MessageBox.Show(this, info.Data, info.Name);
        }

        private Xml2CSharp.Info findInfo(Xml2CSharp.Adapter adapter, string mode)
        {
            // The first Info entry with the given Mode, or null when there is no Info list or no
            // match.
            return adapter.Info == null ? null : adapter.Info.Find(i => i.Mode == mode);
        }

        /// <summary>
        /// Each item keeps its database object in Tag; the SelectedIndexChanged delegates read it
        /// back from there.
        /// </summary>
        private void initCarLists()
        {
            clearCarLists();
            foreach (Xml2CSharp.Manufacturier mfr in bmControls.SupportList.Manufacturier)
                listViewManufacturiers.Items.Add(new ListViewItem(mfr.Name) { Tag = mfr });
        }

        private void clearCarLists()
        {
            listViewManufacturiers.Items.Clear();
            listViewModels.Items.Clear();
            listViewModifications.Items.Clear();
        }

        /// <summary>
        /// The modification list is cleared as well, so no modifications of the previous
        /// manufacturer remain visible.
        /// </summary>
        private void fillModels(Xml2CSharp.Manufacturier mfr)
        {
            listViewModels.Items.Clear();
            listViewModifications.Items.Clear();
            foreach (Xml2CSharp.Model model in mfr.Model)
                listViewModels.Items.Add(new ListViewItem(model.Name) { Tag = model });
        }

        /// <summary>
        /// Lists the model's modifications, unsupported ones in grey; found tells whether the
        /// current modification is among them, and then it is selected.
        /// </summary>
        private void fillModifications(Xml2CSharp.Model model, out bool found)
        {
            // Items are selected only after all have been added, and selecting one raises
            // updateModificationInfo. Items are greyed when isModificationSupported is false, and
            // modification is compared by reference.
            found = false;
            listViewModifications.Items.Clear();
            foreach (Xml2CSharp.Modification mod in model.Modification)
            {
                ListViewItem item = listViewModifications.Items.Add(new ListViewItem(mod.Name) { Tag = mod });
                if (!isModificationSupported(mod))
                    item.ForeColor = Color.Gray;
                found |= mod == modification;
            }
            foreach (ListViewItem item in listViewModifications.Items)
                item.Selected = item.Tag == modification;
        }

        /// <summary>
        /// Nothing selected (for example while the list is being refilled) leaves everything as it
        /// was. Otherwise a modification without an adapter or mode disables the settings; a
        /// supported one fills the labels, keeps its forced params, enables the settings and builds
        /// the group tree.
        /// </summary>
        private void updateModificationInfo()
        {
            Xml2CSharp.Adapter adapter;
            Xml2CSharp.Modification baseMod;
            Xml2CSharp.Mode mode;
            if (listViewModifications.SelectedItems.Count == 0)
                return;
            modification = (Xml2CSharp.Modification)listViewModifications.SelectedItems[0].Tag;
            addUserActionToLog("Modification selected", modification.Name);
            if (!findAdapterAndBaseModification(modification, out adapter, out baseMod) || !findMode(adapter, out mode))
            {
                labelProgrammingInfo.Text = "";
                labelSpecialSettings.Text = "";
                labelMode.Text = "";
                labelInfo.Text = modification.Name + " is not supported.";
                disableAndClearSettings();
                return;
            }
            // "as for" names the base modification whose adapter is used.
            labelProgrammingInfo.Text = "Adapter " + adapter.ID + (baseMod == modification ? "" : ", as for " + baseMod.Name);
            labelSpecialSettings.Text = getAdapterSpecialSetting(adapter) ?? "";
            // "any" stands in when the adapter has no VoltageRange info.
            labelInfo.Text = "Voltage: " + (getAdapterVoltageRange(adapter) ?? "any") + Environment.NewLine + (getAdapterSimilarWarning(adapter) ?? "");
            labelMode.Text = mode.Name;
            paramsForced = adapter.ForcedParams == null ? null : adapter.ForcedParams.Params[0];
            // The panel has to exist before initModuleTreeView, because selectTreeNode returns
            // early while paramsPanel is null.
            modeSettings_Enabled(true, true);
            initModuleTreeView(mode);
        }

        /// <summary>
        /// Runs the same adapter and mode test as updateModificationInfo, so a greyed item shows
        /// "not supported" when it is picked.
        /// </summary>
        private bool isModificationSupported(Xml2CSharp.Modification mod)
        {
            Xml2CSharp.Adapter adapter;
            Xml2CSharp.Modification baseMod;
            Xml2CSharp.Mode mode;
            return findAdapterAndBaseModification(mod, out adapter, out baseMod) && findMode(adapter, out mode);
        }

        /// <summary>
        /// Only the first adapter reference of the modification is used, matched by ID in the
        /// database's adapter list.
        /// </summary>
        private bool findAdapter(Xml2CSharp.Modification mod, out Xml2CSharp.Adapter adapter)
        {
            adapter = null;
            if (mod.Adapter == null || mod.Adapter.Count == 0)
                return false;
            adapter = bmControls.Adapters.Adapter.Find(a => a.ID == mod.Adapter[0].ID);
            return adapter != null;
        }

        /// <summary>
        /// The modification's adapter, or that of the base modification its Default names.
        /// </summary>
        private bool findAdapterAndBaseModification(Xml2CSharp.Modification mod, out Xml2CSharp.Adapter adapter, out Xml2CSharp.Modification baseMod)
        {
            // Goes one level only: when the modification has no adapter, its Default is parsed as
            // a car ID, say "300", and the adapter of modification 300 is used, found anywhere in
            // the database. That base modification's own Default is not followed.
            UInt16 baseId;
            Xml2CSharp.Manufacturier mfr;
            Xml2CSharp.Model model;
            baseMod = mod;
            if (findAdapter(mod, out adapter))
                return true;
            return UInt16.TryParse(mod.Default, out baseId) && decodeCarFromFWId(baseId, out mfr, out model, out baseMod) && findAdapter(baseMod, out adapter);
        }

        private bool findMode(Xml2CSharp.Adapter adapter, out Xml2CSharp.Mode mode)
        {
            // The mode whose ID equals the adapter's FW text; null when none does.
            mode = bmControls.Adapters.Mode.Find(m => m.ID == adapter.FW);
            return mode != null;
        }

        private void buttonGotoMainWeb_Click(object sender, EventArgs e)
        {
            // Opened like the Service window's links: the shell's default browser.
            System.Diagnostics.Process.Start("http://www.vendor.example");
        }
        
        /// <summary>
        /// Compares this program's version with the newest one, published as text at the
        /// address of the VersionUrl setting.
        /// </summary>
        private void buttonCheckForNewVersion_Click(object sender, EventArgs e)
        {
            // The address is opened once to test the connection and then downloaded again below.
            if (!CheckForInternetConnection())
            {
                addUserActionToLog("Check for new version", "no connection to " + Properties.Settings.Default.VersionUrl);
                return;
            }
            Version current = typeof(FormMain).Assembly.GetName().Version;
            Version newest;
            using (WebClient client = new WebClient())
                if (!Version.TryParse(client.DownloadString(Properties.Settings.Default.VersionUrl).Trim(), out newest))
                    addUserActionToLog("Check for new version", "no version found");
                else
                    addUserActionToLog("Check for new version", newest > current ? "version " + newest + " is available" : "version " + current + " is the newest");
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
            // The info getters return the Data of the adapter's entry with that Mode, or null, so
            // callers can supply a fallback with ??.
            Xml2CSharp.Info info = findInfo(adapter, "SpecialSetting");
            return info == null ? null : info.Data;
        }

        object getAdapterVoltageRange(Xml2CSharp.Adapter adapter)
        {
            Xml2CSharp.Info info = findInfo(adapter, "VoltageRange");
            return info == null ? null : info.Data;
        }

        object getAdapterSimilarWarning(Xml2CSharp.Adapter adapter)
        {
            Xml2CSharp.Info info = findInfo(adapter, "SimilarWarning");
            return info == null ? null : info.Data;
        }

        private void buttonOpenFirmwareFile_Click(object sender, EventArgs e)
        {
            if (openFileDialogFirmware.ShowDialog(this) != DialogResult.OK)
                return;
            // A cancelled dialog keeps the previously chosen file.
            imageFile = openFileDialogFirmware.FileName;
            addUserActionToLog("Firmware file", imageFile);
        }

        /// <summary>
        /// True when the address of the VersionUrl setting can be opened.
        /// </summary>
        static public bool CheckForInternetConnection()
        {
            // Any exception (bad address, no network, HTTP error) gives false; the stream is
            // closed straight away without being read.
            try
            {
                using (WebClient client = new WebClient())
                using (client.OpenRead(Properties.Settings.Default.VersionUrl))
                    return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// True when Internet Explorer is installed (its version is in the registry).
        /// </summary>
        static public bool CheckForIEVersion()
        {
            // svcVersion is read first, with Version as the fallback default of GetValue; a
            // missing key gives false.
            using (Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\Internet Explorer"))
                return key != null && key.GetValue("svcVersion", key.GetValue("Version")) != null;
        }

        public bool IsProductionMode()
        {
            return productionMode;
        }

        private void autoSelectModificationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SelectModificationByFWID();
        }

        private void updateBuildIndexToCurrent(Xml2CSharp.Adapter adapter)
        {
            
        }

        /// <summary>
        /// A sortable 24-hour timestamp.
        /// </summary>
        private string stringWithDate() { return DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"); }

        /// <summary>
        /// Adds a dated line to the log box and the log file.
        /// </summary>
        private void addUserActionToLog(string action, string data)
        {
            // An empty data part drops the colon: ("Module", "removed") gives the timestamp, a
            // space and "Module: removed", while ("Restore factory settings", "") gives just the
            // timestamp and the action.
            string line = stringWithDate() + " " + action + (string.IsNullOrEmpty(data) ? "" : ": " + data) + Environment.NewLine;
            textBoxLog.AppendText(line);
            // The file grows with every call until Clear log empties it.
            if (logFPath != null)
                File.AppendAllText(logFPath, line);
        }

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

        private void clearLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            textBoxLog.Clear();
            // WriteAllText with empty text empties the file but keeps it.
            File.WriteAllText(logFPath, "");
        }

        /// <summary>
        /// Packs the log file into a zip file beside it.
        /// </summary>
        private void compressLogToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // ESMConfigurator.log becomes ESMConfigurator.zip in the same folder, and the log is
            // stored at the root of the archive.
            string zipPath = Path.ChangeExtension(logFPath, ".zip");
            using (ZipFile zip = new ZipFile())
            {
                zip.AddFile(logFPath, "");
                zip.Save(zipPath);
            }
            addUserActionToLog("Log compressed", zipPath);
        }

        private void moduleTreeView_AfterSelect(object sender, TreeViewEventArgs e)
        {
            selectTreeNode(e.Node);
        }

        /// <summary>
        /// Shows the parameters of the node's group in the parameters panel.
        /// </summary>
        private void selectTreeNode(TreeNode node)
        {
            // Each tree node keeps its Params group in Tag. The forced parameters go to the panel
            // together with the group so that OnGetValue can look them up.
            if (node == null || paramsPanel == null)
                return;
            paramsAll = (Xml2CSharp.Params)node.Tag;
            paramsPanel.Parameters = paramsAll;
            paramsPanel.ForcedParameters = paramsForced;
            paramsPanel.ShowParametersPanel(false, 200, 180, true);
        }

        void initModuleTreeView(Xml2CSharp.Mode mode)
        {
            moduleTreeView.Nodes.Clear();
            // paramsModule collects the parameters of all groups in tree order, while each node
            // holds just its own group.
            paramsModule = new Xml2CSharp.Params { Param = new List<Xml2CSharp.Param>() };
            foreach (Xml2CSharp.Params group in mode.Params)
            {
                moduleTreeView.Nodes.Add(new TreeNode(group.ParamName) { Tag = group });
                paramsModule.Param.AddRange(group.Param);
            }
            moduleTreeView.SelectedNode = moduleTreeView.Nodes[0];
            selectTreeNode(moduleTreeView.SelectedNode);
        }

        /// <summary>
        /// Gives the panel the parameter's value: the forced one, else the module's, else the
        /// default.
        /// </summary>
        void fillParamPanel(Xml2CSharp.Param param, Xml2CSharp.ForcedParam fp)
        {
            // Value priority: the forced parameter's first option, then the flash byte, then the
            // default. GetOptionFromFlash also falls back to the default when the Offset lies
            // beyond the flash.
            uint value;
            paramsPanel.SetParameterValue(param, fp != null ? fp.Option[0] : GetOptionFromFlash(param, deviceFlashData == null, out value), true);
        }

        private void disableAndClearSettings()
        {
            // Clears the tree and the panel so that no parameters of the previous modification can
            // be edited.
            moduleTreeView.Nodes.Clear();
            paramsAll = null;
            paramsModule = null;
            if (paramsPanel != null)
            {
                paramsPanel.Parameters = null;
                paramsPanel.ShowParametersPanel(false, 200, 180, true);
            }
            modeSettings_Enabled(false, false);
        }

        /// <summary>
        /// Enables or disables the settings; createNewSettingPanels makes the parameters panel
        /// where there is none yet.
        /// </summary>
        void modeSettings_Enabled(bool value, bool createNewSettingPanels)
        {
            // The panel is built once and kept. OnGetValue looks up a forced parameter with the
            // same Name, and the as-cast gives null when the entry is not a ForcedParam.
            // OnQueryValue cycles the option, and OnUpdateValue stores the choice in the flash
            // copy.
            if (createNewSettingPanels && paramsPanel == null)
            {
                paramsPanel = new ParametersPanel();
                paramsPanel.Location = new Point(190, 3);
                paramsPanel.Size = new System.Drawing.Size(405, 320);
                paramsPanel.AutoScroll = true;
                paramsPanel.NameHeight = 20;
                paramsPanel.SeparatorWidth = 5;
                paramsPanel.SeparatorHeight = 5;
                paramsPanel.OnGetValue += delegate(ParametersPanel panel, int index)
                {
                    Xml2CSharp.Param param = panel.Parameters.Param[index];
                    fillParamPanel(param, panel.ForcedParameters == null ? null : panel.ForcedParameters.Param.Find(p => p.Name == param.Name) as Xml2CSharp.ForcedParam);
                };
                paramsPanel.OnQueryValue += paramsPanel_SelectorChanged;
                paramsPanel.OnUpdateValue += paramsPanel_ValueChanged;
                panelSettings.Controls.Add(paramsPanel);
            }
            moduleTreeView.Enabled = value;
            // updateControls, which runs every 500 ms, also requires flash data before it leaves
            // Apply enabled.
            paramButtonApply.Enabled = value;
            paramButtonRestoreFactorySetting.Enabled = value;
            buttonLoadFromProfile.Enabled = value;
            if (paramsPanel != null)
                paramsPanel.Enabled = value;
        }

        private void paramButtonApply_Click(object sender, EventArgs e)
        {
            writeFlash();
        }

        /// <summary>
        /// Writes every parameter's default option to the module.
        /// </summary>
        private void paramButtonRestoreFactorySetting_Click(object sender, EventArgs e)
        {
            uint value;
            // Does nothing until a mode's tree has been built.
            if (paramsModule == null)
                return;
            foreach (Xml2CSharp.Param param in paramsModule.Param)
                SetParamToFlash(param, GetOptionFromFlash(param, true, out value));
            addUserActionToLog("Restore factory settings", "");
            writeFlash();
            UpdateParamsValues();
        }

        private void paramsPanel_ValueChanged(ParametersPanel panel, int index)
        {
            Xml2CSharp.Param param = panel.Parameters.Param[index];
            uint value = panel.GetParameterValue(index);
            // The option is looked up by value and stored as one byte of the flash copy; nothing
            // reaches the module until Apply.
            Xml2CSharp.Option opt = param.Option.Find(o => o.Value == value);
            SetParamToFlash(param, opt);
            settingsModified = true;
            addUserActionToLog("Setting changed", param.Name + ": " + opt.Name);
        }

        void paramTextBox_Leave(Xml2CSharp.Param param, bool shortNames, out Xml2CSharp.Option curOp)
        {
            curOp = null;
        }

        /// <summary>
        /// The user asks for another value: the parameter takes its next option.
        /// </summary>
        private void paramsPanel_SelectorChanged(ParametersPanel panel, int index)
        {
            Xml2CSharp.Param param = panel.Parameters.Param[index];
            uint value = panel.GetParameterValue(index);
            // Cycles with wrap-around: with three options and the current one at index 2, (2 + 1)
            // % 3 = 0 picks the first. A value that matches no option gives -1, so the first
            // option is picked.
            int current = param.Option.FindIndex(o => o.Value == value);
            panel.SetParameterValue(param, param.Option[(current + 1) % param.Option.Count], false);
        }

        void paramListBox_SelectedIndexChanged(int paramSelectorIndex, bool fillTextbox) { }

        void paramSelectorTextBox_Leave(Xml2CSharp.Param param, bool shortNames, out Xml2CSharp.Option curOp)
        {
            curOp = null;
        }

        /// <summary>
        /// An additional setting's value goes to its byte in the settings flash.
        /// </summary>
        void paramValueSelector_TextBox_Leave(Xml2CSharp.Param param, Xml2CSharp.Option opt)
        {
            // Stored in the flash copy only; paramValueSelector_OnOK writes it to the module.
            SetParamToFlash(param, opt);
            settingsModified = true;
            addUserActionToLog("Additional setting", param.Name + ": " + opt.Value);
        }

        void ParseManualMode()
        { }

        void FillProfilesComboBox()
        { }

        private void updateProfileControls() { }

        private void comboBoxProfiles_SelectedIndexChanged(object sender, EventArgs e) { }

        private void buttonLoadFromProfile_Click(object sender, EventArgs e)
        {
            // WriteFlashFromFile reads the file name that this dialog has just set.
            if (openFileDialogSettings.ShowDialog(this) == DialogResult.OK)
                WriteFlashFromFile();
        }

        /// <summary>
        /// Opens the additional settings wizard from its first page.
        /// </summary>
        public void linkLabelAdditionalSettings_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The selector is created, hooked to the flash and added to the form only once. The
            // Advanced settings button calls this handler too, passing null event arguments.
            if (paramValueSelector == null)
            {
                paramValueSelector = new ParameterValueSelector();
                paramValueSelector.OnGetValue += paramValueSelector_OnGetValue;
                paramValueSelector.OnSetValue += paramValueSelector_OnSetValue;
                paramValueSelector.OnOK += paramValueSelector_OnOK;
                Controls.Add(paramValueSelector);
            }
            paramValueSelector.ShowParameterValueSelector(0, true);
            paramValueSelector.BringToFront();
        }

        /// <summary>
        /// An additional setting with a Param has its value in the module's settings flash.
        /// </summary>
        bool paramValueSelector_OnGetValue(Xml2CSharp.Params sender, int valueIndex, out float val)
        {
            val = 0;
            // Reads the raw byte at the first Param's Offset; false when there is no Param or the
            // Offset lies beyond the flash, which also covers having no flash (length 0).
            if (sender.Param == null || sender.Param.Count == 0 || sender.Param[0].Offset >= GetFlashLength())
                return false;
            val = GetByteFromFlash(sender.Param[0].Offset);
            return true;
        }

        void paramValueSelector_OnSetValue(Xml2CSharp.Params sender, int valueIndex, float val)
        {
            if (sender.Param != null && sender.Param.Count > 0)
                paramValueSelector_TextBox_Leave(sender.Param[0], new Xml2CSharp.Option { Value = (uint)val });
        }

        void paramValueSelector_OnOK(Xml2CSharp.Params sender, int index)
        {
            addUserActionToLog("Additional settings", sender.ParamName + " = " + sender.Value);
            // Without a module, the change stays in the flash copy.
            if (device != null)
                writeFlash();
        }

        private void initAdditionalLog()
        {
            // The flag also makes LoadDeviceInfo log the whole settings flash.
            linkLabelAdditionalLog.Text = showExtendedLogSettings ? "Short log" : "Additional log";
            addUserActionToLog("Additional log", showExtendedLogSettings ? "on" : "off");
        }

        private void buttonImmoControl_Click(object sender, EventArgs e)
        {
            byte[] answer;
            if (device == null || !deviceSupportImmoControl)
                addUserActionToLog("Immo control", "the module does not support it");
            else if (!device.Exchange((byte)DeviceCmd.CMD_IMMO_EXCHANGE, new byte[] { (byte)Service.LoggerCmd.IMMO_EXCHANGE_CONTROL_IO }, out answer))
                addUserActionToLog("Immo control", "the module did not answer");
            else
                addUserActionToLog("Immo control", answer[0] != 0 ? "immobilizer output on" : "immobilizer output off");
        }

        private void linkLabelAdditionalLog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            showExtendedLogSettings = !showExtendedLogSettings;
            initAdditionalLog();
        }

        /// <summary>
        /// The option the module's flash holds for the parameter (the byte at its Offset), or its
        /// default option when asked or when there is no flash. Null when no option has that value.
        /// </summary>
        public Xml2CSharp.Option GetOptionFromFlash(Xml2CSharp.Param param, bool useDefaultOptions, out uint paramValue)
        {
            // The default is the first option marked Default, else the first option. For example,
            // Offset 10 with an 8-byte flash gives the default.
            if (useDefaultOptions || param.Offset >= GetFlashLength())
            {
                Xml2CSharp.Option def = param.Option.Find(o => o.Default) ?? param.Option[0];
                paramValue = def.Value;
                return def;
            }
            uint value = paramValue = GetByteFromFlash(param.Offset);
            // A byte that no option has still comes out in paramValue, but the method returns
            // null.
            return param.Option.Find(o => o.Value == value);
        }

        public void SetParamToFlash(Xml2CSharp.Param param, Xml2CSharp.Option opt)
        {
            // Offsets outside the flash are skipped, and the value is cut to its low byte.
            if (param.Offset < GetFlashLength())
                SetByteToFlash(param.Offset, (byte)opt.Value);
        }

        /// <summary>
        /// The byte accessors do no bounds checks; callers compare Offset with GetFlashLength
        /// first.
        /// </summary>
        public int GetFlashLength() { return deviceFlashData == null ? 0 : deviceFlashData.Length; }
        public byte GetByteFromFlash(int index) { return deviceFlashData[index]; }
        public void SetByteToFlash(int index, byte value) { deviceFlashData[index] = value; }

        /// <summary>
        /// Four hex digits a value: "0A1F" gives { 0x0A1F }.
        /// </summary>
        public static ushort[] StringToUshortArray(string hex)
        {
            // Extra characters beyond a multiple of four are ignored: "0A1F2" gives one value.
            // Text that is not hex throws FormatException.
            ushort[] values = new ushort[hex.Length / 4];
            for (int i = 0; i < values.Length; i++)
                values[i] = Convert.ToUInt16(hex.Substring(4 * i, 4), 16);
            return values;
        }
        /// <summary>
        /// Shifts happen on int and the cast drops the upper bits: 0x1234 gives 0x123400 | 0x12 =
        /// 0x123412, which becomes 0x3412.
        /// </summary>
        public static ushort SwapBytes(ushort x) { return (ushort)((x >> 8) | (x << 8)); }
        /// <summary>
        /// The inverse of StringToUshortArray, as upper-case, zero-padded hex: { 0x0A1F, 0x3 }
        /// gives "0A1F0003".
        /// </summary>
        public static string UshortArrayToString(ushort[] ba)
        {
            StringBuilder hex = new StringBuilder();
            foreach (ushort x in ba)
                hex.Append(x.ToString("X4"));
            return hex.ToString();
        }

        private bool is9SpeedSwap() { return true; }

        private bool create9SpeedTable(PortAPILib.CoSiDevice device) { return true; }

        private bool createMercMercTable() { return true; }

        private bool createDefaultTachoTable() { return true; }

        /// <summary>
        /// Bit 0 of the module's flash state: its tacho table is written.
        /// </summary>
        public bool ReadFlashTachoState()
        {
            byte[] answer;
            // False as well when there is no module or it gives no answer.
            return device != null && device.Exchange((byte)DeviceCmd.CMD_GET_FLASH_STATE, new byte[0], out answer) && (answer[0] & 1) != 0;
        }

        private void create9SpeedAutoTrans_SwapTable() { }

        private void setByteArrayToDeviceFlash(ushort offset) { }

        private void SetValueToDeviceFlash(byte value) { }

        private void SetTwoBytesValueToDeviceFlash(ushort value) { }

        public string GetDeviceGUID()
        {
            byte[] answer;
            // Guid(byte[]) needs exactly 16 bytes and reads the first three fields little-endian;
            // the text is made upper case. Null when there is no module or no answer.
            return device != null && device.Exchange((byte)DeviceCmd.CMD_GET_GUID, new byte[0], out answer) ? new Guid(answer).ToString().ToUpper() : null;
        }

        /// <summary>
        /// Writes the settings flash with all bits set, and forgets the learned data.
        /// </summary>
        public void EraseFlash()
        {
            // The erased image has the same length as the current copy, which means empty when
            // there is no flash. The copy is replaced only if the module accepts the write, but
            // learned data is dropped either way.
            byte[] erased = new byte[GetFlashLength()];
            for (int i = 0; i < erased.Length; i++)
                erased[i] = 0xFF;
            if (PutSettingsDataToDevice(erased, true))
                deviceFlashData = erased;
        }

        private bool writeFlash()
        {
            // Any failure, a failed exchange included, is logged as "no module attached";
            // settingsModified stays set in that case.
            if (deviceFlashData == null || !PutSettingsDataToDevice(deviceFlashData, false))
            {
                addUserActionToLog("Write settings", "no module attached");
                return false;
            }
            settingsModified = false;
            addUserActionToLog("Write settings", "done");
            return true;
        }

        public byte[] GetSettingsDataFromDevice()
        {
            byte[] answer;
            // The whole answer is taken as the settings flash; its length is not checked here.
            return device != null && device.Exchange((byte)DeviceCmd.CMD_READ_FLASH, new byte[0], out answer) ? answer : null;
        }

        public bool PutSettingsDataToDevice(byte[] settingsData, bool eraseLearnData)
        {
            byte[] answer;
            // Cleared before the exchange, so it is gone even when the write fails.
            if (eraseLearnData)
                deviceLearnedData = null;
            return device != null && device.Exchange((byte)DeviceCmd.CMD_WRITE_FLASH, settingsData, out answer);
        }

        /// <summary>
        /// Saves the program's flash copy, or the module's flash, as one line of hex.
        /// </summary>
        public void SaveFlashToFile(bool saveDataFromApplication)
        {
            // true saves the edited copy in the program, false reads the module again, which
            // leaves out unapplied edits.
            byte[] data = saveDataFromApplication ? deviceFlashData : GetSettingsDataFromDevice();
            if (data == null)
                addUserActionToLog("Save settings", "no settings to save");
            else if (saveFileDialogSettings.ShowDialog(this) == DialogResult.OK)
            {
                File.WriteAllText(saveFileDialogSettings.FileName, LoggerStorage.ByteArrayToString(data));
                addUserActionToLog("Settings saved", saveFileDialogSettings.FileName);
            }
        }

        /// <summary>
        /// Writes the settings file chosen with openFileDialogSettings into the module.
        /// </summary>
        public void WriteFlashFromFile()
        {
            // The text is trimmed and decoded by LoggerStorage, and its length is not checked
            // against the module's flash. The copy in the program is replaced only after the
            // module accepts the data.
            byte[] data = LoggerStorage.StringToByteArray(File.ReadAllText(openFileDialogSettings.FileName).Trim());
            if (!PutSettingsDataToDevice(data, false))
            {
                addUserActionToLog("Load settings", "no module attached");
                return;
            }
            deviceFlashData = data;
            addUserActionToLog("Settings loaded", openFileDialogSettings.FileName);
            UpdateParamsValues();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds and places the controls. Its delegates chain the three car lists, where each
        /// selection fills the next, and route both upload and Advanced settings through the
        /// methods above. timerTimeout gets no Tick handler here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.eSMFwViewToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewStatToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.autoSelectModificationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.compressLogToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flowLayoutPanelLinks = new System.Windows.Forms.FlowLayoutPanel();
            this.linkLabelProgrammingAdditionalInfo = new System.Windows.Forms.LinkLabel();
            this.labelProgrammingInfo = new System.Windows.Forms.Label();
            this.linkLabelSpecialSettingsAdditionalInfo = new System.Windows.Forms.LinkLabel();
            this.labelSpecialSettings = new System.Windows.Forms.Label();
            this.linkLabelInfo = new System.Windows.Forms.LinkLabel();
            this.labelInfo = new System.Windows.Forms.Label();
            this.linkLabelProgrammingModeInfo = new System.Windows.Forms.LinkLabel();
            this.panelCar = new System.Windows.Forms.Panel();
            this.labelManufacturier = new System.Windows.Forms.Label();
            this.labelModel = new System.Windows.Forms.Label();
            this.labelModification = new System.Windows.Forms.Label();
            this.listViewManufacturiers = new System.Windows.Forms.ListView();
            this.listViewModels = new System.Windows.Forms.ListView();
            this.listViewModifications = new System.Windows.Forms.ListView();
            this.columnHeaderManufacturier = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderModel = new System.Windows.Forms.ColumnHeader();
            this.columnHeaderModification = new System.Windows.Forms.ColumnHeader();
            this.pictureBoxCar = new System.Windows.Forms.PictureBox();
            this.panelModes = new System.Windows.Forms.Panel();
            this.panelMode = new System.Windows.Forms.Panel();
            this.labelMode = new System.Windows.Forms.Label();
            this.radioButtonMode1 = new System.Windows.Forms.RadioButton();
            this.radioButtonMode2 = new System.Windows.Forms.RadioButton();
            this.radioButtonMode3 = new System.Windows.Forms.RadioButton();
            this.buttonAdvancedSettings = new System.Windows.Forms.Button();
            this.linkLabelAdditionalSettings = new System.Windows.Forms.LinkLabel();
            this.tabControlMain = new System.Windows.Forms.TabControl();
            this.tabPageSettings = new System.Windows.Forms.TabPage();
            this.panelSettings = new System.Windows.Forms.Panel();
            this.moduleTreeView = new System.Windows.Forms.TreeView();
            this.paramButtonApply = new System.Windows.Forms.Button();
            this.paramButtonRestoreFactorySetting = new System.Windows.Forms.Button();
            this.buttonLoadFromProfile = new System.Windows.Forms.Button();
            this.buttonImmoControl = new System.Windows.Forms.Button();
            this.pictureBoxModule = new System.Windows.Forms.PictureBox();
            this.textBoxLog = new System.Windows.Forms.TextBox();
            this.linkLabelAdditionalLog = new System.Windows.Forms.LinkLabel();
            this.buttonGotoMainWeb = new System.Windows.Forms.Button();
            this.buttonCheckForNewVersion = new System.Windows.Forms.Button();
            this.buttonOpenFirmwareFile = new System.Windows.Forms.Button();
            this.buttonUpload = new System.Windows.Forms.Button();
            this.panelProgress = new System.Windows.Forms.Panel();
            this.progressBarUsb = new System.Windows.Forms.ProgressBar();
            this.openFileDialogFirmware = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialogProject = new System.Windows.Forms.OpenFileDialog();
            this.openFileDialogSettings = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialogSettings = new System.Windows.Forms.SaveFileDialog();
            this.timerDevice = new System.Windows.Forms.Timer(this.components);
            this.timerTimeout = new System.Windows.Forms.Timer(this.components);
            this.timerUpdate = new System.Windows.Forms.Timer(this.components);
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.eSMFwViewToolStripMenuItem,
            this.viewStatToolStripMenuItem,
            this.autoSelectModificationToolStripMenuItem,
            this.clearLogToolStripMenuItem,
            this.compressLogToolStripMenuItem});
            this.eSMFwViewToolStripMenuItem.Text = "Service";
            this.eSMFwViewToolStripMenuItem.Click += new System.EventHandler(this.eSMFwViewToolStripMenuItem_Click);
            this.viewStatToolStripMenuItem.Text = "Statistics";
            this.viewStatToolStripMenuItem.Click += new System.EventHandler(this.viewStatToolStripMenuItem_Click);
            this.autoSelectModificationToolStripMenuItem.Text = "Select module's car";
            this.autoSelectModificationToolStripMenuItem.Click += new System.EventHandler(this.autoSelectModificationToolStripMenuItem_Click);
            this.clearLogToolStripMenuItem.Text = "Clear log";
            this.clearLogToolStripMenuItem.Click += new System.EventHandler(this.clearLogToolStripMenuItem_Click);
            this.compressLogToolStripMenuItem.Text = "Compress log";
            this.compressLogToolStripMenuItem.Click += new System.EventHandler(this.compressLogToolStripMenuItem_Click);
            // 
            // panelCar
            // 
            this.panelCar.Controls.Add(this.labelManufacturier);
            this.panelCar.Controls.Add(this.labelModel);
            this.panelCar.Controls.Add(this.labelModification);
            this.panelCar.Controls.Add(this.listViewManufacturiers);
            this.panelCar.Controls.Add(this.listViewModels);
            this.panelCar.Controls.Add(this.listViewModifications);
            this.panelCar.Controls.Add(this.pictureBoxCar);
            this.panelCar.SetBounds(5, 30, 610, 230);
            this.labelManufacturier.SetBounds(0, 0, 200, 18);
            this.labelManufacturier.Text = "Manufacturer";
            this.labelModel.SetBounds(205, 0, 200, 18);
            this.labelModel.Text = "Model";
            this.labelModification.SetBounds(410, 0, 200, 18);
            this.labelModification.Text = "Modification";
            this.columnHeaderManufacturier.Width = 180;
            this.columnHeaderModel.Width = 180;
            this.columnHeaderModification.Width = 180;
            this.listViewManufacturiers.Columns.Add(this.columnHeaderManufacturier);
            this.listViewManufacturiers.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewManufacturiers.HideSelection = false;
            this.listViewManufacturiers.MultiSelect = false;
            this.listViewManufacturiers.View = System.Windows.Forms.View.Details;
            this.listViewManufacturiers.SetBounds(0, 20, 200, 150);
            this.listViewManufacturiers.SelectedIndexChanged += delegate(object sender, System.EventArgs e)
            {
                if (this.listViewManufacturiers.SelectedItems.Count > 0)
                    this.fillModels((Xml2CSharp.Manufacturier)this.listViewManufacturiers.SelectedItems[0].Tag);
            };
            this.listViewModels.Columns.Add(this.columnHeaderModel);
            this.listViewModels.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewModels.HideSelection = false;
            this.listViewModels.MultiSelect = false;
            this.listViewModels.View = System.Windows.Forms.View.Details;
            this.listViewModels.SetBounds(205, 20, 200, 150);
            this.listViewModels.SelectedIndexChanged += delegate(object sender, System.EventArgs e)
            {
                bool found;
                if (this.listViewModels.SelectedItems.Count > 0)
                    this.fillModifications((Xml2CSharp.Model)this.listViewModels.SelectedItems[0].Tag, out found);
            };
            this.listViewModifications.Columns.Add(this.columnHeaderModification);
            this.listViewModifications.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            this.listViewModifications.HideSelection = false;
            this.listViewModifications.MultiSelect = false;
            this.listViewModifications.View = System.Windows.Forms.View.Details;
            this.listViewModifications.SetBounds(410, 20, 200, 150);
            this.listViewModifications.SelectedIndexChanged += delegate(object sender, System.EventArgs e) { this.updateModificationInfo(); };
            this.pictureBoxCar.SetBounds(0, 175, 50, 50);
            // 
            // flowLayoutPanelLinks
            // 
            this.flowLayoutPanelLinks.Controls.Add(this.linkLabelProgrammingAdditionalInfo);
            this.flowLayoutPanelLinks.Controls.Add(this.labelProgrammingInfo);
            this.flowLayoutPanelLinks.Controls.Add(this.linkLabelSpecialSettingsAdditionalInfo);
            this.flowLayoutPanelLinks.Controls.Add(this.labelSpecialSettings);
            this.flowLayoutPanelLinks.Controls.Add(this.linkLabelInfo);
            this.flowLayoutPanelLinks.Controls.Add(this.labelInfo);
            this.flowLayoutPanelLinks.Controls.Add(this.linkLabelProgrammingModeInfo);
            this.flowLayoutPanelLinks.FlowDirection = System.Windows.Forms.FlowDirection.TopDown;
            this.flowLayoutPanelLinks.SetBounds(620, 30, 370, 230);
            this.linkLabelProgrammingAdditionalInfo.AutoSize = true;
            this.linkLabelProgrammingAdditionalInfo.Text = "Programming";
            this.linkLabelProgrammingAdditionalInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelProgrammingAdditionalInfo_LinkClicked);
            this.labelProgrammingInfo.Size = new System.Drawing.Size(360, 30);
            this.linkLabelSpecialSettingsAdditionalInfo.AutoSize = true;
            this.linkLabelSpecialSettingsAdditionalInfo.Text = "Special settings";
            this.linkLabelSpecialSettingsAdditionalInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelSpecialSettingsAdditionalInfo_LinkClicked);
            this.labelSpecialSettings.Size = new System.Drawing.Size(360, 30);
            this.linkLabelInfo.AutoSize = true;
            this.linkLabelInfo.Text = "Information";
            this.linkLabelInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelInfo_LinkClicked);
            this.labelInfo.Size = new System.Drawing.Size(360, 45);
            this.linkLabelProgrammingModeInfo.AutoSize = true;
            this.linkLabelProgrammingModeInfo.Text = "Programming mode";
            this.linkLabelProgrammingModeInfo.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelProgrammingModeInfo_LinkClicked);
            // 
            // panelModes
            // 
            this.panelModes.Controls.Add(this.panelMode);
            this.panelModes.Controls.Add(this.buttonAdvancedSettings);
            this.panelModes.Controls.Add(this.linkLabelAdditionalSettings);
            this.panelModes.SetBounds(5, 265, 610, 30);
            this.panelMode.Controls.Add(this.labelMode);
            this.panelMode.Controls.Add(this.radioButtonMode1);
            this.panelMode.Controls.Add(this.radioButtonMode2);
            this.panelMode.Controls.Add(this.radioButtonMode3);
            this.panelMode.SetBounds(0, 0, 330, 30);
            this.labelMode.SetBounds(0, 5, 120, 20);
            this.radioButtonMode1.SetBounds(125, 3, 65, 24);
            this.radioButtonMode1.Text = "1";
            this.radioButtonMode2.SetBounds(195, 3, 65, 24);
            this.radioButtonMode2.Text = "2";
            this.radioButtonMode3.SetBounds(265, 3, 65, 24);
            this.radioButtonMode3.Text = "3";
            this.buttonAdvancedSettings.SetBounds(335, 2, 130, 25);
            this.buttonAdvancedSettings.Text = "Advanced settings";
            this.buttonAdvancedSettings.Click += delegate(object sender, System.EventArgs e) { this.linkLabelAdditionalSettings_LinkClicked(sender, null); };
            this.linkLabelAdditionalSettings.SetBounds(470, 7, 140, 20);
            this.linkLabelAdditionalSettings.Text = "Additional settings";
            this.linkLabelAdditionalSettings.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelAdditionalSettings_LinkClicked);
            // 
            // tabControlMain
            // 
            this.tabControlMain.Controls.Add(this.tabPageSettings);
            this.tabControlMain.SetBounds(5, 300, 610, 390);
            this.tabPageSettings.Controls.Add(this.panelSettings);
            this.tabPageSettings.Text = "Settings";
            this.panelSettings.Controls.Add(this.moduleTreeView);
            this.panelSettings.Controls.Add(this.paramButtonApply);
            this.panelSettings.Controls.Add(this.paramButtonRestoreFactorySetting);
            this.panelSettings.Controls.Add(this.buttonLoadFromProfile);
            this.panelSettings.Controls.Add(this.buttonImmoControl);
            this.panelSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.moduleTreeView.HideSelection = false;
            this.moduleTreeView.SetBounds(3, 3, 180, 320);
            this.moduleTreeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.moduleTreeView_AfterSelect);
            this.paramButtonApply.SetBounds(3, 330, 100, 25);
            this.paramButtonApply.Text = "Apply";
            this.paramButtonApply.Click += new System.EventHandler(this.paramButtonApply_Click);
            this.paramButtonRestoreFactorySetting.SetBounds(108, 330, 160, 25);
            this.paramButtonRestoreFactorySetting.Text = "Restore factory settings";
            this.paramButtonRestoreFactorySetting.Click += new System.EventHandler(this.paramButtonRestoreFactorySetting_Click);
            this.buttonLoadFromProfile.SetBounds(273, 330, 130, 25);
            this.buttonLoadFromProfile.Text = "Load from file";
            this.buttonLoadFromProfile.Click += new System.EventHandler(this.buttonLoadFromProfile_Click);
            this.buttonImmoControl.SetBounds(408, 330, 130, 25);
            this.buttonImmoControl.Text = "Immo control";
            this.buttonImmoControl.Click += new System.EventHandler(this.buttonImmoControl_Click);
            // 
            // module, log and firmware
            // 
            this.pictureBoxModule.SetBounds(620, 265, 50, 50);
            this.textBoxLog.Location = new System.Drawing.Point(620, 320);
            this.textBoxLog.Multiline = true;
            this.textBoxLog.ReadOnly = true;
            this.textBoxLog.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.textBoxLog.Size = new System.Drawing.Size(370, 240);
            this.linkLabelAdditionalLog.SetBounds(680, 290, 150, 20);
            this.linkLabelAdditionalLog.Text = "Additional log";
            this.linkLabelAdditionalLog.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelAdditionalLog_LinkClicked);
            this.buttonGotoMainWeb.SetBounds(620, 565, 180, 25);
            this.buttonGotoMainWeb.Text = "Web site";
            this.buttonGotoMainWeb.Click += new System.EventHandler(this.buttonGotoMainWeb_Click);
            this.buttonCheckForNewVersion.SetBounds(810, 565, 180, 25);
            this.buttonCheckForNewVersion.Text = "Check for new version";
            this.buttonCheckForNewVersion.Click += new System.EventHandler(this.buttonCheckForNewVersion_Click);
            this.buttonOpenFirmwareFile.SetBounds(620, 595, 180, 25);
            this.buttonOpenFirmwareFile.Text = "Open firmware file";
            this.buttonOpenFirmwareFile.Click += new System.EventHandler(this.buttonOpenFirmwareFile_Click);
            this.buttonUpload.SetBounds(810, 595, 180, 25);
            this.buttonUpload.Text = "Upload firmware";
            this.buttonUpload.Click += delegate(object sender, System.EventArgs e) { this.UploadFirmware(false); };
            this.panelProgress.Controls.Add(this.progressBarUsb);
            this.panelProgress.SetBounds(620, 625, 370, 25);
            this.progressBarUsb.Dock = System.Windows.Forms.DockStyle.Fill;
            this.openFileDialogFirmware.Filter = "Firmware (*.bin)|*.bin|All files (*.*)|*.*";
            this.openFileDialogSettings.Filter = "Settings (*.esm)|*.esm|All files (*.*)|*.*";
            this.saveFileDialogSettings.Filter = "Settings (*.esm)|*.esm";
            this.timerDevice.Interval = 1000;
            this.timerDevice.Tick += new System.EventHandler(this.timerDevice_Tick);
            this.timerTimeout.Interval = (int)usbReadTimeout;
            this.timerUpdate.Interval = 500;
            this.timerUpdate.Tick += new System.EventHandler(this.timerUpdate_Tick);
            // 
            // FormMain
            // 
            this.ClientSize = new System.Drawing.Size(1000, 700);
            this.Controls.Add(this.panelCar);
            this.Controls.Add(this.flowLayoutPanelLinks);
            this.Controls.Add(this.panelModes);
            this.Controls.Add(this.tabControlMain);
            this.Controls.Add(this.pictureBoxModule);
            this.Controls.Add(this.linkLabelAdditionalLog);
            this.Controls.Add(this.textBoxLog);
            this.Controls.Add(this.buttonGotoMainWeb);
            this.Controls.Add(this.buttonCheckForNewVersion);
            this.Controls.Add(this.buttonOpenFirmwareFile);
            this.Controls.Add(this.buttonUpload);
            this.Controls.Add(this.panelProgress);
            this.Controls.Add(this.menuStrip);
            this.MainMenuStrip = this.menuStrip;
            this.Text = "ESMConfigurator";
            this.Load += new System.EventHandler(this.FormMain_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMain_FormClosed);
        }

        /// <summary>
        /// Finds a module that was attached, and lets go of one that was removed.
        /// </summary>
        private void timerDevice_Tick(object sender, EventArgs e)
        {
            if (device != null)
            {
                // Still attached: nothing to do on this tick.
                if (deviceConnection.IsConnected)
                    return;
                // Removal: the connection is closed and everything read from the module is
                // forgotten.
                deviceConnection.Disconnect();
                device = null;
                addUserActionToLog("Module", "removed");
                resetControls();
            }
            else if (deviceConnection.Connect())
            {
                // The handlers are attached to each newly connected device object.
                device = deviceConnection.Device;
                device.OnTestPacketResponse += onTestPacketResponseEventHandler;
                device.OnDataExchangeTimeout += onDataExchangeTimeoutEventHandler;
                device.OnProgress += usbProgressCallback;
                deviceTypeStr = "ESM module";
                // Selecting the module's car shows its values; else the shown car gets them.
                if (!LoadDeviceInfo() || !SelectModificationByFWID())
                    UpdateParamsValues();
                updateControls();
            }
            else if (deviceTypeStr != "")
            {
                // deviceTypeStr starts as null, so the first failed tick logs once; after it
                // becomes "", later idle ticks stay silent until a module comes and goes.
                deviceTypeStr = "";
                addUserActionToLog("Module", "no module attached");
            }
        }

        private void timerUpdate_Tick(object sender, EventArgs e)
        {
            // Refreshes the buttons and the title twice a second, picking up changes made by any
            // handler.
            updateControls();
        }

        private void updateControls()
        {
            buttonUpload.Enabled = device != null;
            buttonImmoControl.Enabled = deviceSupportImmoControl;
            paramButtonApply.Enabled = moduleTreeView.Enabled && deviceFlashData != null;
            // For example "ESMConfigurator - module 2.1, <GUID>, settings changed", with the
            // serial coming from the GUID or the firmware ID.
            this.Text = "ESMConfigurator - " + (device == null ? "no module attached" : "module " + deviceFWVersionStr + ", " + deviceSerial + (settingsModified ? ", settings changed" : ""));
        }

        /// <summary>
        /// Forgets what was read from the module.
        /// </summary>
        private void resetControls()
        {
            deviceFWVersionStr = null;
            deviceSerial = null;
            deviceFirmwareID = null;
            deviceFirmwareIDRaw = null;
            deviceFlashData = null;
            deviceCarID = 0xFFFF;
            deviceKitID = 0xFF;
            deviceSupportImmoControl = false;
            deviceSignatureState = DeviceSignatureChkResult.INVALID;
            settingsModified = false;
            UpdateParamsValues();
            updateControls();
            serviceForm.LoadDeviceInfo();
        }
    }
}
