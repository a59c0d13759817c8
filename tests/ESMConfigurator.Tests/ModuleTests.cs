/*
 * Drives FormMain against a module file through the Form test helpers. Each test loads the form,
 * calls its handlers by name and checks the fields, flash bytes and log text they leave behind.
 * The flash tests follow a value from the parameters panel or a settings file into the module's
 * flash and back. The detach test attaches and removes a module by pointing an environment
 * variable at a file copy. The last test checks the static hex and byte-swap helpers without a
 * form.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace ESMConfigurator.Tests
{
    public class ModuleTests
    {
        [Fact]
        public void ModuleIsReadAndItsCarSelected()
        {
            using (FormMain form = Form.Loaded(Form.ModuleFile))
            {
                Assert.Equal("2.05", form.deviceFWVersionStr);
                Assert.Equal("33221100-5544-7766-8899-AABBCCDDEEFF", form.deviceSerial);
                Assert.Equal(FormMain.DeviceSignatureChkResult.OK, form.deviceSignatureState);
                Assert.Equal("1001", form.modification.ID);
                // The car is picked from the firmware ID read off the module, so the modification
                // list already shows it selected although the test never clicks it.
                Assert.Equal("S4 2.0 (2008-2012)", Form.Get<ListView>(form, "listViewModifications").SelectedItems[0].Text);
            }
        }

        [Fact]
        public void ChangedValueIsAppliedAndFactorySettingsRestored()
        {
            using (FormMain form = Form.Loaded(Form.ModuleFile))
            {
                ParametersPanel panel = Form.Get<ParametersPanel>(form, "paramsPanel");
                // Picking index 0 on the selector changes only the panel. Flash byte 0 stays 0
                // until Apply copies the panel value 1 into it.
                Form.Call(form, "paramsPanel_SelectorChanged", panel, 0);
                Assert.Equal(1u, panel.GetParameterValue(0));
                Assert.Equal(0, Form.ModuleFlash(form)[0]);
                Form.Call(form, "paramButtonApply_Click", form, EventArgs.Empty);
                Assert.Equal(1, Form.ModuleFlash(form)[0]);

                // Factory settings replace the flash and the panel together, so the panel drops
                // back to 0 to match byte 0.
                Form.Call(form, "paramButtonRestoreFactorySetting_Click", form, EventArgs.Empty);
                byte[] flash = Form.ModuleFlash(form);
                Assert.Equal(new byte[] { 0, 0, 0, 2 }, new[] { flash[0], flash[1], flash[2], flash[3] });
                Assert.Equal(0u, panel.GetParameterValue(0));
            }
        }

        [Fact]
        public void SettingsFileIsWrittenIntoTheModule()
        {
            string file = Path.GetTempFileName();
            // The file is hex text, two digits a byte: 01000102 becomes the bytes 1, 0, 1, 2, and
            // the panel then shows byte 0 as value 1.
            File.WriteAllText(file, "01000102");
            using (FormMain form = Form.Loaded(Form.ModuleFile))
            {
                Form.Get<OpenFileDialog>(form, "openFileDialogSettings").FileName = file;
                // The path comes from the dialog's FileName, which is set just above.
                form.WriteFlashFromFile();
                Assert.Equal(new byte[] { 1, 0, 1, 2 }, Form.ModuleFlash(form));
                Assert.Equal(1u, Form.Get<ParametersPanel>(form, "paramsPanel").GetParameterValue(0));
            }
        }

        [Fact]
        public void ImmoControlSwitchesTheModulesOutput()
        {
            using (FormMain form = Form.Loaded(Form.ModuleFile))
            {
                // Each click flips the immobilizer output, so two clicks log on and then off.
                Form.Call(form, "buttonImmoControl_Click", form, EventArgs.Empty);
                Assert.Contains("immobilizer output on", Form.Log(form));
                Form.Call(form, "buttonImmoControl_Click", form, EventArgs.Empty);
                Assert.Contains("immobilizer output off", Form.Log(form));
            }
        }

        [Fact]
        public void WithoutModuleTheProgramSaysSoAndKeepsWorking()
        {
            string file = Path.GetTempFileName();
            // The module is attached from a temp copy, so that deleting it below detaches it
            // without touching the shared module file.
            File.Copy(Form.ModuleFile, file, true);
            using (FormMain form = Form.Loaded())
            {
                Assert.Null(form.device);
                Assert.Contains("no module attached", Form.Log(form));
                // With no device, LoadDeviceInfo returns false and the immo button only logs that
                // it is unsupported.
                Assert.False(form.LoadDeviceInfo());
                Form.Call(form, "buttonImmoControl_Click", form, EventArgs.Empty);
                Assert.Contains("the module does not support it", Form.Log(form));

                Environment.SetEnvironmentVariable(PortAPILib.CoSiDevice.ModuleVariable, file);
                // The tick looks for the module named by the environment variable. The first tick
                // finds the copy. The second comes after the file is gone, and it clears the
                // device and its firmware version and logs the removal.
                Form.Call(form, "timerDevice_Tick", form, EventArgs.Empty);
                Assert.NotNull(form.device);
                File.Delete(file);
                Form.Call(form, "timerDevice_Tick", form, EventArgs.Empty);
                Assert.Null(form.device);
                Assert.Null(form.deviceFWVersionStr);
                Assert.Contains("Module: removed", Form.Log(form));
            }
        }

        [Fact]
        public void FirmwareIdWithNoCarSelectsNothing()
        {
            string file = Path.GetTempFileName();
            // Only the fwid entry changes. The test expects it to give car ID 9999, which has no
            // entry in the car database, so no modification is chosen.
            File.WriteAllText(file, File.ReadAllText(Form.ModuleFile).Replace("fwid=01E90302", "fwid=010F2702"));
            using (FormMain form = Form.Loaded(file))
            {
                Assert.Equal(9999, form.deviceCarID);
                Assert.False(form.SelectModificationByFWID());
                Assert.Contains("car ID 9999 is not in the car database", Form.Log(form));
                Assert.Null(form.modification);
            }
        }

        [Fact]
        public void HexAndUshortConversions()
        {
            // Four hex digits make one ushort, high byte first, and converting back gives the same
            // upper-case text. SwapBytes exchanges the two bytes, turning 0x1234 into 0x3412.
            Assert.Equal(new ushort[] { 0x0A1F, 0xFFFF }, FormMain.StringToUshortArray("0A1FFFFF"));
            Assert.Equal("0A1FFFFF", FormMain.UshortArrayToString(new ushort[] { 0x0A1F, 0xFFFF }));
            Assert.Equal(0x3412, FormMain.SwapBytes(0x1234));
        }
    }
}
