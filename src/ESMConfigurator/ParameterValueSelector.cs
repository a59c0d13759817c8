/*
 * A WinForms user control that shows editable rows for the forced parameters of the loaded
 * configuration, either as a step-by-step wizard or for direct editing. The constructor and
 * UpdateControls both build rows from
 * Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params. Each created control and
 * setValue binder is kept in IocUL4StJx so the next UpdateControls can take the controls off
 * groupBox. ShowParameterValueSelector selects the current parameter, fills header and status
 * text, rebuilds the rows and shows the control; Previous and Next hide it and call it again with
 * a neighbouring index taken from AdjParams. Reset restores every default, passes each one to
 * OnSetValue handlers, then restarts the wizard or refreshes every binder.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Xml2CSharp;
using System.Drawing;

namespace ESMConfigurator
{
    public partial class ParameterValueSelector : UserControl
    {
        /// <summary>
        /// Designer container of components; Dispose releases it only when disposing is true and it
        /// exists.
        /// </summary>
        private IContainer components;
        private GroupBox groupBox;
        private Button nextButton;
        private Button previousButton;
        private Label infoLabel;
        private Panel valuePanel;
        private Button closeButton;
        /// <summary>
        /// Cleared on every ShowParameterValueSelector call; OkButton_Click raises OnOK only while
        /// it is true.
        /// </summary>
        private bool parameterModified = false;
        /// <summary>
        /// Grows by 30 for each forced parameter in the constructor, whatever that parameter's
        /// type.
        /// </summary>
        private int totalHeight = 0;


        // ==================================================
        #region Events
        // ==================================================

        // --------------------------------------------------
        #region OnGetValue Event
        public delegate bool _OnGetValue(Params sender, int valueIndex, out float val);
        /// <summary>
        /// Backing delegate for OnGetValue; stays null until the first handler is added.
        /// </summary>
        private _OnGetValue onGetValue = null;
        public event _OnGetValue OnGetValue
        {
            add
            {
                // The null test comes first because GetInvocationList cannot be called on a null
                // delegate; Contains uses delegate equality, so adding the same method on the same
                // target twice still leaves a single subscription.
                if (onGetValue == null || !onGetValue.GetInvocationList().Contains(value))
                    onGetValue += value;
            }
            // Removing a handler that is not subscribed leaves the delegate unchanged.
            remove { onGetValue -= value; }
        }
        #endregion

        // --------------------------------------------------
        #region OnSetValue Event
        public delegate void _OnSetValue(Params sender, int valueIndex, float val);
        private _OnSetValue onSetValue = null;
        public event _OnSetValue OnSetValue
        {
            add
            {
                // Same duplicate guard as OnGetValue: one subscription per method and target pair.
                if (onSetValue == null || !onSetValue.GetInvocationList().Contains(value))
                    onSetValue += value;
            }
            remove { onSetValue -= value; }
        }
        #endregion

        // --------------------------------------------------
        #region OnOK Event
        public delegate void _OnOK(Params sender, int index);
        private _OnOK onOK = null;
        public event _OnOK OnOK
        {
            add
            {
                // Same guard; OkButton_Click invokes onOK directly after its own null check.
                if (onOK == null || !onOK.GetInvocationList().Contains(value))
                    onOK += value;
            }
            remove { onOK -= value; }
        }
        #endregion

        // ==================================================
        #endregion
        // ==================================================

        #region Properties

        // --------------------------------------------------
        private bool isWizardMode = false;
        /// <summary>
        /// Read-only; set by ShowParameterValueSelector and cleared by CancelButton_Click.
        /// </summary>
        public bool WizardMode
        {
            get { return isWizardMode; }
        }

        private Params parameter = null;
        /// <summary>
        /// Setting a parameter rebuilds every row and reapplies the wizard buttons through
        /// UpdateControls, not just the selected row; header and status text are left as they were.
        /// </summary>
        public Params Parameters
        {
            get { return parameter; }
            set { parameter = value; UpdateControls(); }
        }

        // --------------------------------------------------
        public int ParameterIndex
        {
            // Linear search of the forced parameters comparing each entry with parameter by ==; it
            // runs on every read, so UpdateControls and the button handlers rescan the list each
            // time they use it.
            get
            {
                for (int i = 0; i < Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params.Count; i++)
                    if (Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params[i] == parameter)
                        return i;

                // A parameter that is null or not in the list also gives 0, the same as the first
                // entry, so wizard mode then disables Previous.
                return 0;
            }
        }

        // --------------------------------------------------
        private void UpdateControls()
        {            
            // Rebuilds one row per forced parameter: a RadioButton when the parameter holds one,
            // otherwise a label, a DropDownList combo box and a RESET button, with every created
            // control and setValue put in IocUL4StJx for the next call to remove.
            int i;

            // Remove all old controls
            foreach (object old in IocUL4StJx)
                if (old is Control)
                    groupBox.Controls.Remove((Control)old);
            // Only Control entries were taken off groupBox; the setValue entries are simply
            // dropped when the list is cleared.
            IocUL4StJx.Clear();

            // Create parameters controls
            for (i = 0; i < Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params.Count; i++)
            {
                Params o = Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params[i];

                // Declared inside the loop, so the CheckedChanged closure below captures the
                // setValue built in this same pass.
                setValue controlValue = null;

                if (o.RadioButton != null)
                {
                    RadioButton rb = new RadioButton();
                    rb.Font = new Font("Verdana", 12);
                    // Row layout shared by all controls: Top = 10 + (i + 3) + i * 30, so rows sit
                    // 31 pixels apart, e.g. i = 0 gives 13 and i = 2 gives 75.
                    rb.Top = 10 + (i + 3) + i * 30;
                    rb.Left = 5;
                    rb.Width = 200;
                    rb.Text = o.ParamName;
                    groupBox.Controls.Add(rb);

                    // Add controls to the list
                    IocUL4StJx.Add(rb);

                    controlValue = new setValue(valuePanel, o, rb, null);
                    IocUL4StJx.Add(controlValue);
                    // Called once right after creation; ResetButton_Click makes the same call on
                    // each setValue after a reset.
                    controlValue._UpdateGetParameter(this, new EventArgs());
                }
                else
                {
                    Label l1 = new Label();
                    l1.Font = new Font("Verdana", 12);
                    // Five pixels below the row base; for i = 1 that is 10 + 4 + 30 + 5 = 49.
                    l1.Top = 10 + (i + 3) + i * 30 + 5;
                    l1.Left = 5;
                    l1.Width = 150;
                    // Only the text before the first ';' is shown: a name of "Rate;Hz" gives
                    // "Rate", and a name without ';' is shown whole.
                    l1.Text = o.ParamName.Split(';')[0];
                    groupBox.Controls.Add(l1);

                    ComboBox comboBox = new ComboBox();
                    comboBox.Font = new Font("Verdana", 12);
                    // DropDownList lets the user pick only listed items, never typed text.
                    comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                    comboBox.Top = 10 + (i + 3) + i * 30 + 5;
                    comboBox.Left = 150;
                    comboBox.Width = 45;

                    // One item per step starting at offset + base: max = 3 with offset + base = 1
                    // lists 1, 2 and 3, each formatted with o.digit; a max of 0 or less leaves the
                    // list empty.
                    for (int x = 0; x < o.max; x++)
                        comboBox.Items.Add((x + (o.offset + o.@base)).ToString(o.digit));

                    groupBox.Controls.Add(comboBox);

                    // Add controls to the list
                    IocUL4StJx.Add(l1);
                    IocUL4StJx.Add(comboBox);

                    controlValue = new setValue(valuePanel, o, null, comboBox);
                    IocUL4StJx.Add(controlValue);
                    controlValue._UpdateGetParameter(this, new EventArgs());

                    Button button = new Button();
                    button.Font = new Font("Verdana", 12);
                    button.Top = 10 + (i + 3) + i * 30 + 5;
                    button.Left = 200;
                    button.Width = 80;
                    button.Text = "RESET";
                    // Every RESET button shares ResetButton_Click, which resets all parameters,
                    // not only this row's.
                    button.Click += new EventHandler(ResetButton_Click);
                    groupBox.Controls.Add(button);

                    // Add controls to the list
                    IocUL4StJx.Add(button);
                }

                // Subscribes to the control stored on the parameter itself: setValue stores the
                // control just made, so each rebuild's control gets one handler.
                if (o.RadioButton != null)
                {
                    // Event to send when the radiobutton get clicked
                    // This is done to call OkButton_Click when some parameter is changed
                    o.RadioButton.CheckedChanged += delegate(object sender, EventArgs e)
                    {
                        if (controlValue != null)
                            controlValue._UpdateSetParameter(sender, e);
                    };
                }

                // A new subscription is added on every UpdateControls call, to whichever control
                // ComboBoxValue holds at that moment.
                if (o.ComboBoxValue != null)
                {
                    // This link is done to update the cursor in the zedgraph control
                    // when the value is changed manually (not by moving the cursor)
                    o.ComboBoxValue.SelectedIndexChanged += AdjParams.EventComboBox;
                }
            }

            // Everything is hidden first; in wizard mode Next and Previous are shown again with
            // their Enabled state and text.
            nextButton.Hide();
            previousButton.Hide();
            infoLabel.Hide();
            closeButton.Hide();

            // If we are in wizard mode
            if (isWizardMode)
            {
                nextButton.Show();
                previousButton.Show();
                // The first list entry disables Previous; ParameterIndex is rescanned for this
                // test and again below.
                if (ParameterIndex == 0)
                {
                    previousButton.Enabled = false;
                }
                else
                {
                    previousButton.Enabled = true;
                }

                // Last entry of the list, e.g. ParameterIndex 4 when there are 5 parameters.
                if (ParameterIndex == Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params.Count - 1)
                {
                    nextButton.Text = Language.Langue.txt_word_continue;
                    nextButton.Enabled = true;

                    // Event to update in case the value is changed
                    EventHandler oEventHandler = new EventHandler(EventShowLastPage);
                    // The handler of an earlier visit is removed first, so it is added only once.
                    this.Leave -= oEventHandler;
                    this.MouseLeave -= oEventHandler;
                    this.Leave += oEventHandler;
                    this.MouseLeave += oEventHandler;
                }
                else
                {
                    // Before the last page Next moves on.
                    nextButton.Enabled = true;
                    nextButton.Text = Language.Langue.txt_word_next;
                }
            }
        }

        #endregion

        // ==================================================
        public ParameterValueSelector()
            // ==================================================
        {
            // Builds one row per forced parameter chosen by iType: INTEGER and FLOAT get a
            // NumericUpDown, a label and a RESET button, BOOLEAN and PARAMS_LIST_BOOLEAN a
            // RadioButton, PARAMS_LIST a label and a DropDownList combo box, and any other type no
            // controls; UpdateControls later replaces these rows.
            int i;

            InitializeComponent();

            for (i = 0; i < Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params.Count; i++)
            {
                Params o = Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params[i];

                totalHeight += 30;

                switch (o.iType)
                {
                    // --------------------------------------------------
                    case (int)Params.Types.INTEGER:
                    case (int)Params.Types.FLOAT:
                        {
                            NumericUpDown n1 = new NumericUpDown();
                            n1.Font = new Font("Verdana", 12);
                            n1.Top = 10 + (i + 3) + i * 30;
                            n1.Left = 150;
                            n1.Width = 140;
                            // The int casts truncate toward zero, so xMin = -2.7 gives a Minimum
                            // of -2.
                            n1.Minimum = (int)o.xMin;
                            n1.Maximum = (int)o.xMax;
                            // The step is a hundredth of dxMax: dxMax = 50 gives 0.5.
                            n1.Increment = (decimal)o.dxMax / 100;

                            // Both bounds 0 is taken as no range given, so the full decimal range
                            // is allowed instead of a control fixed at 0.
                            if ((n1.Minimum == 0) && (n1.Maximum == 0))
                            {
                                n1.Minimum = decimal.MinValue;
                                n1.Maximum = decimal.MaxValue;
                            }
                            

                            // FLOAT values show two decimals; INTEGER keeps the default of none.
                            if (o.iType == (int)Params.Types.FLOAT)
                                n1.DecimalPlaces = 2;

                            Label oLabel = new Label();
                            oLabel.Font = new Font("Verdana", 12);
                            oLabel.Top = 10 + (i + 3) + i * 30 + 5;
                            oLabel.Left = 5;
                            oLabel.Width = 150;
                            oLabel.Text = o.ParamName;

                            groupBox.Controls.Add(n1);
                            groupBox.Controls.Add(oLabel);

                            // Add controls to the list
                            IocUL4StJx.Add(n1);
                            IocUL4StJx.Add(oLabel);

                            setValue controlValue = new setValue(valuePanel, o, null, n1);
                            IocUL4StJx.Add(controlValue);
                            controlValue._UpdateGetParameter(this, new EventArgs());

                            Button button = new Button();
                            button.Font = new Font("Verdana", 12);
                            // The button sits 1 pixel below the row base, where the label sits 5
                            // below.
                            button.Top = 10 + (i + 3) + i * 30 + 1;
                            button.Left = 300;
                            button.Width = 50;
                            button.Text = "RESET";
                            button.Click += new EventHandler(ResetButton_Click);
                            groupBox.Controls.Add(button);

                            // Add controls to the list
                            IocUL4StJx.Add(button);
                        }
                        break;

                    // --------------------------------------------------
                    case (int)Params.Types.BOOLEAN:
                        {
                            RadioButton r1 = new RadioButton();
                            r1.Font = new Font("Verdana", 12);
                            r1.Top = 10 + (i + 3) + i * 30;
                            r1.Left = 60;
                            r1.Width = 110;
                            r1.Text = o.ParamName;
                            groupBox.Controls.Add(r1);

                            // Add controls to the list
                            IocUL4StJx.Add(r1);

                            setValue oSetValue = new setValue(valuePanel, o, r1, null);
                            IocUL4StJx.Add(oSetValue);
                            oSetValue._UpdateGetParameter(this, new EventArgs());

                            // Event to send when the radiobutton get clicked
                            // This is done to call OkButton_Click when some parameter is changed
                            r1.CheckedChanged += delegate(object sender, EventArgs e)
                            {
                                // Each radio button's closure holds its own oSetValue, since the
                                // variable is declared inside this case block.
                                oSetValue._UpdateSetParameter(sender, e);
                            };

                        }
                        break;

                    // --------------------------------------------------
                    case (int)Params.Types.PARAMS_LIST:
                        {
                            Label oLabel = new Label();
                            oLabel.Font = new Font("Verdana", 12);
                            oLabel.Top = 10 + (i + 3) + i * 30 + 5;
                            oLabel.Left = 5;
                            oLabel.Width = 200;
                            oLabel.Text = o.ParamName;

                            groupBox.Controls.Add(oLabel);

                            ComboBox cb = new ComboBox();
                            cb.Font = new Font("Verdana", 12);
                            cb.DropDownStyle = ComboBoxStyle.DropDownList;
                            cb.Top = 10 + (i + 3) + i * 30 + 5;
                            cb.Left = 200;
                            groupBox.Controls.Add(cb);

                            // Add controls to the list
                            IocUL4StJx.Add(oLabel);
                            IocUL4StJx.Add(cb);

                            // Unlike the radio button cases, no change handler is attached here;
                            // the combo box is only handed to setValue.
                            setValue oSetValue = new setValue(valuePanel, o, null, cb);
                            IocUL4StJx.Add(oSetValue);
                            oSetValue._UpdateGetParameter(this, new EventArgs());
                        }
                        break;

                    case (int)Params.Types.PARAMS_LIST_BOOLEAN:
                        {
                            RadioButton r1 = new RadioButton();
                            r1.Font = new Font("Verdana", 12);
                            r1.Top = 10 + (i + 3) + i * 30;
                            r1.Left = 60;
                            // Same as BOOLEAN except the radio button is 350 pixels wide instead
                            // of 110.
                            r1.Width = 350;
                            r1.Text = o.ParamName;

                            groupBox.Controls.Add(r1);

                            // Add controls to the list
                            IocUL4StJx.Add(r1);

                            setValue oSetValue = new setValue(valuePanel, o, r1, null);
                            IocUL4StJx.Add(oSetValue);
                            oSetValue._UpdateGetParameter(this, new EventArgs());

                            // Event to send when the radiobutton get clicked
                            // This is done to call OkButton_Click when some parameter is changed
                            r1.CheckedChanged += delegate(object sender, EventArgs e)
                            {
                                oSetValue._UpdateSetParameter(sender, e);
                            };

                        }
                        break;
                }
            }

            // Only closeButton is hidden here; the navigation buttons and info label are hidden by
            // UpdateControls.
            closeButton.Hide();
        }

        // ==================================================
        public void ShowParameterValueSelector(int index, bool wizardMode)
            // ==================================================
        {
            // Sets size, position and mode, selects the parameter at index, fills header and
            // status text, rebuilds the rows and shows the control; the Previous and Next handlers
            // hide the control and re-enter here.
            this.Size = new System.Drawing.Size(610, 455);
            this.Location = new Point(10, 40);

            isWizardMode = wizardMode;

            // Reset flag of parameter modification
            parameterModified = false;

            // ===================================================
            int i;

            // Any out-of-range index selects the last parameter: with 5 parameters, -1 or 7 both
            // give 4.
            if ((index < 0) || (index >= Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params.Count))
                i = Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params.Count - 1;
            else
                i = index;

            // Set the properties
            parameter = Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params[i];
            // Every "_#" in the header template is replaced with the selected parameter's name.
            ParameterValueSelector_headerText.Text = Language.Langue.txt__z7kWjFB7_pa6boU9.Replace("_#", parameter.ParamName);
            // The status template gets a 1-based position and the total, so the third of 5
            // parameters passes 3 and 5; wizard and direct modes use different templates.
            if (wizardMode)
                ParameterValueSelector_statusText.Text = string.Format(Language.Langue.txt__z7kWjFB7_pa6boU9_wizard, ParameterIndex + 1, Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params.Count);
            else
                ParameterValueSelector_statusText.Text = string.Format(Language.Langue.txt__z7kWjFB7_pa6boU9_param, ParameterIndex + 1, Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params.Count);

            // Update attribute & summary
            UpdateControls();

            this.Show();
        }

        // ==================================================
        private void PreviousButton_Click(object sender, EventArgs e)
            // ==================================================
        {
            // On the first entry nothing is shown anew; Previous is just disabled.
            if (ParameterIndex > 0)
            {
                this.Hide();
                // The neighbour comes from AdjParams, and Previous is then recomputed from the
                // parameter actually shown.
                ShowParameterValueSelector(GetPreviousIndex(ParameterIndex), isWizardMode);

                if (ParameterIndex == 0)
                {
                    previousButton.Enabled = false;
                }
                else
                {
                    previousButton.Enabled = true;
                }
            }
            else
            {
                previousButton.Enabled = false;
            }
        }

        // ==================================================
        private void NextButton_Click(object sender, EventArgs e)
            // ==================================================
        {
            // Before the last entry this moves on and then sets Next for the page reached; on the
            // last entry Next is disabled and reads the continue text.
            if (ParameterIndex < Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params.Count - 1)
            {
                this.Hide();
                ShowParameterValueSelector(GetNextIndex(ParameterIndex), isWizardMode);

                if (ParameterIndex == Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params.Count - 1)
                {
                    nextButton.Text = Language.Langue.txt_word_continue;
                    nextButton.Enabled = true;

                    // Event to update in case the value is changed
                    EventHandler oEventHandler = new EventHandler(EventShowLastPage);
                    // Removing before adding keeps EventShowLastPage subscribed once per event,
                    // since a new delegate for the same method and target equals the earlier one.
                    this.Leave -= oEventHandler;
                    this.MouseLeave -= oEventHandler;
                    this.Leave += oEventHandler;
                    this.MouseLeave += oEventHandler;
                }
                else
                {
                    nextButton.Enabled = true;
                    nextButton.Text = Language.Langue.txt_word_next;
                }

                // Previous is enabled after any forward move.
                previousButton.Enabled = true;
            }
            else
            {
                // Reached only when the current parameter is already the last one.
                nextButton.Enabled = false;
                nextButton.Text = Language.Langue.txt_word_continue;

                // Event to update continue button in case of settin valu on last panel using direct link
                EventHandler oEventHandler = new EventHandler(EventShowLastPage);
                this.Leave -= oEventHandler;
                this.MouseLeave -= oEventHandler;
                this.Leave += oEventHandler;
                this.MouseLeave += oEventHandler;
            }
        }

        // ==================================================
        private void OkButton_Click(object sender, EventArgs e)
            // ==================================================
        {
            // OnOK fires only after a change was flagged and only when a handler is attached; the
            // control hides either way.
            if (parameterModified)
                if (onOK != null)
                    onOK(parameter, ParameterIndex);

            this.Hide();
        }

        // ==================================================
        private void CancelButton_Click(object sender, EventArgs e)
            // ==================================================
        {
            // With wizard mode off, a later UpdateControls shows no navigation buttons until
            // ShowParameterValueSelector is called again with wizardMode true.
            isWizardMode = false;

            this.Hide();

            // Event to update continue button in case of settin valu on last panel using direct link
            EventHandler oEventHandler = new EventHandler(EventShowLastPage);
            // Same remove-then-add pattern as NextButton_Click, so EventShowLastPage stays
            // subscribed once per event.
            this.Leave -= oEventHandler;
            this.MouseLeave -= oEventHandler;
            this.Leave += oEventHandler;
            this.MouseLeave += oEventHandler;
        }

        // ==================================================
        private void ResetButton_Click(object sender, EventArgs e)
            // ==================================================
        {
            // Reset params
            Configuration.xmlDocument.AdditionalSettings.ForcedParams.Reset_To_Default();
            // The values shown come from OnGetValue where it answers, so its host is given each
            // default too.
            for (int p = 0; onSetValue != null && p < Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params.Count; p++)
                onSetValue(Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params[p], p, Configuration.xmlDocument.AdditionalSettings.ForcedParams.Params[p].Value);

            // If in wizard mode
            if (isWizardMode)
            {
                // In wizard mode the whole sequence restarts from the first parameter, index 0,
                // which also rebuilds every row.
                this.Hide();
                ShowParameterValueSelector(0, isWizardMode);
            }
            else
            {
                // if not then refresh the controls of every param, as every param was reset
                int i;

                // Outside the wizard each setValue in IocUL4StJx has _UpdateGetParameter called
                // again, as when its row was built; GetType() == typeof(setValue) matches that
                // exact type only, and the RESET button is passed on as sender.
                for (i = 0; i < IocUL4StJx.Count; i++)
                    if (IocUL4StJx[i].GetType() == typeof(setValue))
                    {
                        setValue controlValue = (setValue)IocUL4StJx[i];
                        controlValue._UpdateGetParameter(sender, new EventArgs());
                    }
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components is released only on an explicit Dispose, not from the finalizer path.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        // ==================================================
        private int GetPreviousIndex(int index)
            // ==================================================
        {
            // Both neighbours are taken from AdjParams rather than computed here.
            return AdjParams.GetPreviosParamIndex(index);
        }

        // ==================================================
        private int GetNextIndex(int index)
            // ==================================================
        {
            return AdjParams.GetNextParamIndex(index);
        }
        // ==================================================
    }
}
