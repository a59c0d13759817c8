using System;
using System.Windows.Forms;
using Xml2CSharp;

namespace ESMConfigurator
{
    public partial class ParameterValueSelector
    {
        /// <summary>
        /// Binds one additional setting to the control that shows it: a radio button (the value
        /// is 1 when checked), a combo box (item x stands for x + offset + base) or a number box.
        /// The control is stored on the parameter and carries this binding in its Tag.
        /// </summary>
        public class setValue
        {
            ParameterValueSelector selector;
            Params parameter;
            RadioButton radioButton;
            Control valueControl;
            bool updating;

            public setValue(Panel valuePanel, Params parameter, RadioButton radioButton, Control valueControl)
            {
                selector = (ParameterValueSelector)valuePanel.Parent;
                this.parameter = parameter;
                this.radioButton = radioButton;
                this.valueControl = valueControl;
                parameter.RadioButton = radioButton;
                parameter.ComboBoxValue = valueControl as ComboBox;
                if (valueControl != null)
                    valueControl.Tag = this;
            }

            int Index { get { return Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params.IndexOf(parameter); } }

            /// <summary>
            /// Shows the parameter's value, as OnGetValue gives it where a handler answers.
            /// </summary>
            public void _UpdateGetParameter(object sender, EventArgs e)
            {
                float val;
                if (selector.onGetValue == null || !selector.onGetValue(parameter, Index, out val))
                    val = parameter.Value;
                updating = true;
                if (radioButton != null)
                    radioButton.Checked = val != 0;
                else if (valueControl is NumericUpDown)
                {
                    NumericUpDown n = (NumericUpDown)valueControl;
                    n.Value = Math.Min(Math.Max((decimal)val, n.Minimum), n.Maximum);
                }
                else if (valueControl is ComboBox)
                {
                    ComboBox cb = (ComboBox)valueControl;
                    int item = (int)val - parameter.offset - parameter.@base;
                    cb.SelectedIndex = item < cb.Items.Count ? Math.Max(item, -1) : -1;
                }
                updating = false;
            }

            /// <summary>
            /// Takes the control's value into the parameter, marks the page modified and raises
            /// OnSetValue.
            /// </summary>
            public void _UpdateSetParameter(object sender, EventArgs e)
            {
                if (updating)
                    return;
                if (radioButton != null)
                    parameter.Value = radioButton.Checked ? 1 : 0;
                else if (valueControl is NumericUpDown)
                    parameter.Value = (float)((NumericUpDown)valueControl).Value;
                else if (((ComboBox)valueControl).SelectedIndex >= 0)
                    parameter.Value = ((ComboBox)valueControl).SelectedIndex + parameter.offset + parameter.@base;
                selector.parameterModified = true;
                if (selector.onSetValue != null)
                    selector.onSetValue(parameter, Index, parameter.Value);
            }
        }

        /// <summary>
        /// The order of the wizard's pages, and the combo boxes' link to their bindings.
        /// </summary>
        public static class AdjParams
        {
            public static int GetPreviosParamIndex(int index)
            {
                return Math.Max(index - 1, 0);
            }

            public static int GetNextParamIndex(int index)
            {
                return Math.Min(index + 1, Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params.Count - 1);
            }

            /// <summary>
            /// A combo box's change goes to the setValue that its Tag carries.
            /// </summary>
            public static void EventComboBox(object sender, EventArgs e)
            {
                ((setValue)((Control)sender).Tag)._UpdateSetParameter(sender, e);
            }
        }

        /// <summary>
        /// On the last page of the wizard, Next is the enabled Continue button.
        /// </summary>
        private void EventShowLastPage(object sender, EventArgs e)
        {
            if (isWizardMode && ParameterIndex == Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params.Count - 1)
            {
                nextButton.Text = Language.Langue.txt_word_continue;
                nextButton.Enabled = true;
            }
        }
    }
}
