/*
 * Checks firmware upload, the version check and the log file. The upload tests attach the module
 * file and compare what reached the module's Firmware stream. The version check points the version
 * address setting at a temp file whose text is the newest version. The log test reads the log file
 * and its zip through the DotNetZip library.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Ionic.Zip;
using Xunit;

namespace ESMConfigurator.Tests
{
    public class FirmwareWebLogTests
    {
        [Fact]
        public void UploadedImageArrivesWholeWithProgress()
        {
            byte[] image = new byte[1000];
            // The fixed seed gives the same 1000 bytes on every run, so a failure repeats.
            new Random(1).NextBytes(image);
            string file = Path.GetTempFileName();
            File.WriteAllBytes(file, image);
            using (FormMain form = Form.Loaded(Form.ModuleFile))
            {
                // The firmware file is put into the form's imageFile field by reflection.
                Form.Set(form, "imageFile", file);
                form.UploadFirmware(false);
                // The module writes each block at the offset it carries, so equal bytes show that
                // every block arrived in place.
                Assert.Equal(image, form.device.Firmware.ToArray());
                // Progress is (offset + block length) / length, so the last block gives 1000 of
                // 1000, which is 100.
                Assert.Equal(100, Form.Get<ProgressBar>(form, "progressBarUsb").Value);
                Assert.Contains("Upload firmware: done", Form.Log(form));
            }
        }

        [Fact]
        public void UploadWithoutFileOrModuleSendsNothing()
        {
            using (FormMain form = Form.Loaded(Form.ModuleFile))
            {
                // No imageFile is set, so nothing is sent and the Firmware stream stays empty.
                form.UploadFirmware(false);
                Assert.Contains("no firmware file is chosen", Form.Log(form));
                Assert.Equal(0, form.device.Firmware.Length);
            }
            // Here a file is chosen but no module is attached, because Loaded without a file
            // clears ESM_MODULE.
            using (FormMain form = Form.Loaded())
            {
                Form.Set(form, "imageFile", Form.ModuleFile);
                form.UploadFirmware(false);
                Assert.Contains("Upload firmware: no module attached", Form.Log(form));
            }
        }

        [Fact]
        public void VersionCheckAnswersFromTheSettingsAddress()
        {
            string file = Path.GetTempFileName();
            // A file URI makes the version check read the temp file instead of a web address.
            Properties.Settings.Default.VersionUrl = new Uri(file).AbsoluteUri;
            using (FormMain form = Form.Loaded())
            {
                // The file holds the newest version; 99.1 is reported as available, while 1.0
                // leads to the newest-version message.
                File.WriteAllText(file, "99.1\n");
                Form.Call(form, "buttonCheckForNewVersion_Click", form, EventArgs.Empty);
                Assert.Contains("version 99.1 is available", Form.Log(form));
                File.WriteAllText(file, "1.0");
                Form.Call(form, "buttonCheckForNewVersion_Click", form, EventArgs.Empty);
                Assert.Contains("version 1.0.0.0 is the newest", Form.Log(form));
                // With the file deleted the read fails, and the log says there is no connection.
                File.Delete(file);
                Form.Call(form, "buttonCheckForNewVersion_Click", form, EventArgs.Empty);
                Assert.Contains("no connection", Form.Log(form));
            }
        }

        [Fact]
        public void LoggedActionIsInTheLogFileAndItsZip()
        {
            using (FormMain form = Form.Loaded())
            {
                string logFile = Form.Get<string>(form, "logFPath");
                // Clearing first empties the log box, so any later text comes from this test
                // alone.
                Form.Call(form, "clearLogToolStripMenuItem_Click", form, EventArgs.Empty);
                Assert.Equal("", Form.Log(form));
                Form.Call(form, "addUserActionToLog", "Test action", "data");
                Assert.Contains("Test action: data", File.ReadAllText(logFile));
                // The zip sits beside the log file with a .zip extension and holds an entry with
                // the log file's name.
                Form.Call(form, "compressLogToolStripMenuItem_Click", form, EventArgs.Empty);
                using (ZipFile zip = ZipFile.Read(Path.ChangeExtension(logFile, ".zip")))
                using (StreamReader reader = new StreamReader(zip[Path.GetFileName(logFile)].OpenReader()))
                    Assert.Contains("Test action: data", reader.ReadToEnd());
            }
        }
    }
}
