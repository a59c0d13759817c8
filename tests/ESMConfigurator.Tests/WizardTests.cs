/*
 * Tests the additional-settings wizard, a ParameterValueSelector that the link handler opens over
 * the static Configuration settings. Settings reads ForcedParams from a static document, so the
 * combo boxes changed here are shared state. The tests check values through Params, the wizard's
 * labels and buttons, and the module flash. Paging, OK, reset and the first and last page button
 * states each get a test.
 */
using System;
using System.Windows.Forms;
using Xml2CSharp;
using Xunit;

namespace ESMConfigurator.Tests
{
    public class WizardTests
    {
        static ParameterValueSelector Opened(FormMain form)
        {
            // The selector is read from the form's field after the link handler has opened it.
            form.linkLabelAdditionalSettings_LinkClicked(form, null);
            return Form.Get<ParameterValueSelector>(form, "paramValueSelector");
        }

        static ForcedParams Settings { get { return Configuration.xmlDocument.AdditionalSettings.ForcedParams; } }

        [Fact]
        public void ValueSetOnAPageIsPassedOnWithOk()
        {
            using (FormMain form = Form.Loaded(Form.ModuleFile))
            {
                ParameterValueSelector wizard = Opened(form);
                Assert.True(wizard.Visible && wizard.WizardMode);
                Assert.Equal("Start delay (s)", Form.Get<Label>(wizard, "ParameterValueSelector_headerText").Text);
                Form.Call(wizard, "NextButton_Click", wizard, EventArgs.Empty);
                // Next moves to the second of five pages, shown as 2/5.
                Assert.Equal("2/5", Form.Get<Label>(wizard, "ParameterValueSelector_statusText").Text);
                Params voltage = Settings.Params[1];
                Assert.Equal(1, voltage.ComboBoxValue.SelectedIndex);
                // Picking index 2 on the voltage combo box sets Params.Value to 13 straight away.
                voltage.ComboBoxValue.SelectedIndex = 2;
                Assert.Equal(13, voltage.Value);
                Params passed = null;
                wizard.OnOK += delegate(Params sender, int index) { passed = sender; };
                // OK raises OnOK with the current Params, hides the wizard and writes 13 into
                // flash byte 5.
                Form.Call(wizard, "OkButton_Click", wizard, EventArgs.Empty);
                Assert.Same(voltage, passed);
                Assert.False(wizard.Visible);
                Assert.Equal(13, Form.ModuleFlash(form)[5]);
                // Previous still works after the wizard is hidden and goes back to index 0.
                Form.Call(wizard, "PreviousButton_Click", wizard, EventArgs.Empty);
                Assert.Equal(0, wizard.ParameterIndex);
                // Back on the first page Next still leads on.
                Assert.True(Form.Get<Button>(wizard, "nextButton").Visible);
            }
        }

        [Fact]
        public void ResetRestoresEveryDefault()
        {
            using (FormMain form = Form.Loaded(Form.ModuleFile))
            {
                ParameterValueSelector wizard = Opened(form);
                Settings.Params[0].ComboBoxValue.SelectedIndex = 7;
                Settings.Params[3].ComboBoxValue.SelectedIndex = 0;
                Assert.Equal(7, Settings.Params[0].Value);
                // Reset puts every setting back to its default, 2 for the first and 4 for the
                // fourth, overriding the indexes 7 and 0 set above.
                Form.Call(wizard, "ResetButton_Click", wizard, EventArgs.Empty);
                Assert.Equal(2, Settings.Params[0].Value);
                Assert.Equal(4, Settings.Params[3].Value);
                // The defaults reach the flash that the page shows its values from.
                Assert.Equal(2, Settings.Params[0].ComboBoxValue.SelectedIndex);
                Assert.Equal(2, form.GetByteFromFlash(4));
            }
        }

        [Fact]
        public void FirstAndLastPagesSetTheButtons()
        {
            using (FormMain form = Form.Loaded())
            {
                ParameterValueSelector wizard = Opened(form);
                Button previous = Form.Get<Button>(wizard, "previousButton");
                Button next = Form.Get<Button>(wizard, "nextButton");
                // On the first page Previous is disabled, while Next is shown and enabled.
                Assert.False(previous.Enabled);
                Assert.True(next.Visible && next.Enabled);
                // An index past the end, 99, lands on the last page, where Previous is enabled and
                // Next reads Continue.
                wizard.ShowParameterValueSelector(99, true);
                Assert.Equal(Settings.Params.Count - 1, wizard.ParameterIndex);
                Assert.True(previous.Enabled);
                Assert.Equal("Continue", next.Text);
                // One set of controls: a label, combo box and reset button for three settings,
                // a radio button for two; the controls of earlier pages are removed.
                Assert.Equal(3 * 3 + 2, Form.Get<GroupBox>(wizard, "groupBox").Controls.Count);
            }
        }
    }
}
