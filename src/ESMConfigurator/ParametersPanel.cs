/*
 * Shows a list of named parameters as WinForms label and link pairs, and keeps each link's chosen
 * option in a ParameterItem stored in its Tag. The owner assigns Parameters, and optionally
 * ForcedParameters, then calls ShowParametersPanel. That call builds the rows, raises OnGetValue
 * for each index so the owner can supply a value through SetParameterValue, and then paints all
 * link texts at once. A click on a link raises OnQueryValue; SetParameterValue stores the new
 * option, repaints and raises OnUpdateValue. Rows match parameters by position in
 * Parameters.Param, while values are set by parameter name.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ESMConfigurator
{
    /// <summary>
    /// The panel asks its owner for the value of parameter index (OnGetValue), tells that the
    /// user wants another value for it (OnQueryValue), and that its value changed (OnUpdateValue).
    /// </summary>
    public delegate void _OnGetValue(ParametersPanel panel, int index);
    public delegate void _OnQueryValue(ParametersPanel panel, int index);
    public delegate void _OnUpdateValue(ParametersPanel panel, int index);

    public partial class ParametersPanel : UserControl
    {   
        IContainer components;
        /// <summary>
        /// False while ShowParametersPanel is building rows, so updateControlValue does nothing
        /// until every value has been asked for.
        /// </summary>
        bool isInited;         
        int maxWidth;         
        /// <summary>
        /// The row pitch, nameHeight plus separatorHeight, fixed at each ShowParametersPanel call.
        /// </summary>
        int separatorHeightPlus;         
        bool valueOnNewLine;
        private _OnGetValue _onGetValue;         
        private _OnQueryValue _onQueryValue;         
        private _OnUpdateValue _onUpdateValue;

        /// <summary>
        /// Holds one entry per parameter, hidden rows included, in the order of Parameters.Param,
        /// so a list index is also a parameter index.
        /// </summary>
        List<LinkLabel> LinkLabels;         
        List<Label> Labels;         
        int nameHeight;         
        int separatorWidth;         
        int separatorHeight;         
        private Xml2CSharp.Params _params;         
        private Xml2CSharp.Params _forcedParams;         

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            components = new Container();
            this.VisibleChanged += new EventHandler(this.ParametersPanel_VisibleChanged);
        }

        public int NameHeight
        {
            get { return nameHeight; } set { nameHeight = value; }
        }
        public int SeparatorWidth
        {
            get { return separatorWidth; } set { separatorWidth = value; }
        }
        public int SeparatorHeight
        {
            get { return separatorHeight; } set { separatorHeight = value; }
        }

        public Xml2CSharp.Params Parameters
        {
            get { return _params; } set { _params= value; }
        }
        public Xml2CSharp.Params ForcedParameters
        {
            get { return _forcedParams; } set { _forcedParams= value; }
        }

        /// <summary>
        /// Adds the name of each shown parameter that has no value to undefinedParameters, and
        /// returns whether there was none. True when no parameter set has been assigned.
        /// </summary>
        public bool IsAllParametersDefined(ref List<string> undefinedParameters)
        {
            // With no parameter set, nothing is checked and undefinedParameters is left unchanged.
            if (null == _params)
                return true;
            if (undefinedParameters == null)
                undefinedParameters = new List<string>();
            // Names are appended after any already in the list, and only this call's additions
            // decide the result. The loop goes over every link, hidden ones included.
            int count = undefinedParameters.Count;
            foreach (LinkLabel link in LinkLabels)
            {
                ParameterItem item = (ParameterItem)link.Tag;
                if (item.SelectedOption == null)
                    undefinedParameters.Add(_params.Param[item.Index].Name);
            }
            return undefinedParameters.Count == count;
        }
        /// <summary>
        /// The value code of the option shown for parameter index.
        /// </summary>
        public uint GetParameterValue(int index)
        {
            // Index is a position in Parameters.Param. Before ShowParametersPanel has built the
            // links, the list indexer throws.
            return ((ParameterItem)LinkLabels[index].Tag).ValueCode;
        }
        /// <summary>
        /// Returns the first option of the last parameter in Parameters that has param's name and
        /// at least one option, since the match is made inside the loop over its options.
        /// Otherwise, or with no parameter set, it returns the first option of param itself. The
        /// option currently shown is not consulted.
        /// </summary>
        public Xml2CSharp.Option GetParameterValue(Xml2CSharp.Param param)
        {
            if (null == _params)
                return param.Option[0];
            Xml2CSharp.Param _param = param;
            for (int i = 0; i < _params.Param.Count; i++)
            {
                for (int k = 0; k < _params.Param[i].Option.Count; k++)
                    if (param.Name == _params.Param[i].Name)
                    {
                        _param = _params.Param[i];
                    }
            }
            return _param.Option[0];
        }

        public event _OnGetValue OnGetValue
        {
            // The events only store handlers in the private delegate fields; the panel raises them
            // by calling those fields after a null check.
            add { _onGetValue += value; } remove { _onGetValue -= value; }
        }
        public event _OnQueryValue OnQueryValue
        {
            add { _onQueryValue += value; } remove { _onQueryValue -= value; }
        }
        public event _OnUpdateValue OnUpdateValue
        {
            add { _onUpdateValue += value; } remove { _onUpdateValue -= value; }
        }

        public ParametersPanel()
        {
            InitializeComponent();
            isInited = false;
            nameHeight = 0;
            separatorWidth = 0;
            separatorHeight = 0;
            _onGetValue = null;
            _onQueryValue = null;
            _onUpdateValue = null;
            LinkLabels = new List<LinkLabel>();
            Labels = new List<Label>();
            _params = null;
            _forcedParams = null;
            this.valueOnNewLine = false;
        }

        /// <summary>
        /// Shows a name label and a value link for each parameter, on one line or the value on
        /// the next; forced parameters cannot be changed, and with skipUnvisible a parameter with
        /// no option takes no row. OnGetValue asks the owner for each value.
        /// </summary>
        public void ShowParametersPanel( bool valueOnNewLine, int nameWidth, int valueWidth, bool skipUnvisible)
        {
            this.valueOnNewLine = valueOnNewLine;
            Controls.Clear();
            Labels.Clear();
            LinkLabels.Clear();
            isInited = false;
            if (null == _params)
                return;
            // Example: nameHeight 20 and separatorHeight 5 give 25, so single-line rows start at
            // 0, 25 and 50. With valueOnNewLine, the first value sits at 20 and the next name at
            // 45.
            separatorHeightPlus = nameHeight + separatorHeight;
            int top = 0;
            for (int i = 0; i < _params.Param.Count; i++)
            {
                Xml2CSharp.Param param = _params.Param[i];
                bool forced = _forcedParams != null && _forcedParams.Param.Exists(p => p.Name == param.Name);
                // With skipUnvisible, a parameter with a null or empty option list is created
                // hidden and does not move top, so the next row takes its place.
                bool visible = !skipUnvisible || (param.Option != null && param.Option.Count > 0);
                Label name = new Label { Text = param.Name, Left = 0, Top = top, Width = nameWidth, Height = nameHeight, Visible = visible };
                if (valueOnNewLine && visible)
                    top += nameHeight;
                LinkLabel value = new LinkLabel { Left = valueOnNewLine ? separatorWidth : nameWidth + separatorWidth, Top = top, Width = valueWidth, Height = nameHeight, Visible = visible };
                // Forced parameters get a disabled link; updateControlValue applies IsEnabled.
                value.Tag = new ParameterItem(i) { IsEnabled = !forced };
                // The handler reads the index from the clicked link's Tag rather than from the
                // loop variable.
                value.LinkClicked += delegate(object sender, LinkLabelLinkClickedEventArgs e)
                {
                    if (_onQueryValue != null)
                        _onQueryValue(this, ((ParameterItem)((LinkLabel)sender).Tag).Index);
                };
                if (visible)
                    top += separatorHeightPlus;
                Labels.Add(name);
                LinkLabels.Add(value);
                Controls.Add(name);
                Controls.Add(value);
            }
            // Raised for every index, hidden rows included. SetParameterValue calls made from a
            // handler only store values while isInited is false; the repaint happens once below.
            for (int i = 0; i < _params.Param.Count; i++)
                if (_onGetValue != null)
                    _onGetValue(this, i);
            isInited = true;
            updateControlValue();
        }

        /// <summary>
        /// Shows opt as the value of the parameter named like param; OnUpdateValue tells of it
        /// unless noFireOnUpdateValue.
        /// </summary>
        public void SetParameterValue(Xml2CSharp.Param param, Xml2CSharp.Option opt, bool noFireOnUpdateValue)
        {
            // The first parameter with the same name is used. A name not in Parameters, or links
            // not yet built, makes the call do nothing.
            int index = null == _params ? -1 : _params.Param.FindIndex(p => p.Name == param.Name);
            if (index < 0 || index >= LinkLabels.Count)
                return;
            ParameterItem item = (ParameterItem)LinkLabels[index].Tag;
            item.SelectedOption = opt;
            // A null option clears the value: the code becomes 0 and the link shows a question
            // mark.
            item.ValueCode = null == opt ? 0 : opt.Value;
            // Forced parameters can still be set this way; only the user's click is blocked, by
            // the disabled link.
            updateControlValue();
            if (!noFireOnUpdateValue && _onUpdateValue != null)
                _onUpdateValue(this, index);
        }
        void ParametersPanel_VisibleChanged(object sender, EventArgs e)
        {
            // Refreshes the link texts each time the panel becomes visible.
            if (Visible)
                updateControlValue();
        }
        void updateControlValue()
        {
            if (!isInited)
                return;
            foreach (LinkLabel link in LinkLabels)
            {
                ParameterItem item = (ParameterItem)link.Tag;
                link.Text = null == item.SelectedOption ? "?" : item.SelectedOption.Name;
                link.Enabled = item.IsEnabled;
            }
        }
        bool checkDependent(Xml2CSharp.Param _param)
        {
            return true;
        }
        /// <summary>
        /// The per-row state kept in each link's Tag: the parameter index, whether the user may
        /// change it, and the selected option with its value code, which stays 0 when no option is
        /// set.
        /// </summary>
        private class ParameterItem
        {
            private int index;
            private bool isEnabled;
            private uint valueCode;
            private Xml2CSharp.Option selectedOption;

            public int Index
            { get { return index; } set { index = value; } }
            public bool IsEnabled
            { get { return isEnabled; } set { isEnabled = value; } }
            public uint ValueCode
            { get { return valueCode; } set { valueCode = value; } }
            public Xml2CSharp.Option SelectedOption
            { get { return selectedOption; } set { selectedOption = value; } }
            public ParameterItem( int index) { this.index = index; }
        }
    }
}
