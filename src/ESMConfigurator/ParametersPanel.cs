using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace ESMConfigurator
{
    public partial class ParametersPanel : UserControl
    {   
        IContainer components;
        bool isInited;         
        int maxWidth;         
        int separatorHeightPlus;         
        bool valueOnNewLine;
        private _OnGetValue _onGetValue;         
        private _OnQueryValue _onQueryValue;         
        private _OnUpdateValue _onUpdateValue;

        List<LinkLabel> LinkLabels;         
        List<Label> Labels;         
        int nameHeight;         
        int separatorWidth;         
        int separatorHeight;         
        private Xml2CSharp.Params _params;         
        private Xml2CSharp.Params _forcedParams;         

        /// <summary>
        /// Owned components are released only on an explicit Dispose; finalizer-driven calls skip
        /// them and leave only the base cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose releases, so it has to run before anything is added
        /// to components.
        /// </summary>
        void InitializeComponent()
        {
            components = new Container();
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
        /// Always returns true in its current form, including when no parameter set has been
        /// assigned.
        /// </summary>
        public bool IsAllParametersDefined(ref List<string> undefinedParameters)
        {
            if (null == _params)
                return true;
            return true;
        }
        public uint GetParameterValue(int index)
        {
            return 0;
        }
        /// <summary>
        /// Returns the first option of the stored parameter whose Name equals param.Name. When no
        /// set is assigned or nothing matches, the passed-in param itself supplies the option.
        /// </summary>
        public Xml2CSharp.Option GetParameterValue(Xml2CSharp.Param param)
        {
            // The fallback still indexes Option[0], so param must carry at least one option.
            if (null == _params)
                return param.Option[0];
            Xml2CSharp.Param _param = param;
            // Every match overwrites _param, so with duplicate names the last entry in the list
            // wins.
            for (int i = 0; i < _params.Param.Count; i++)
            {
                // The name test sits inside the option loop, so a stored entry with no options is
                // never matched.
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

        /// <summary>
        /// InitializeComponent runs first so the components container exists before any other state
        /// is set.
        /// </summary>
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
            // The field is qualified with this because the constructor shares the member name
            // valueOnNewLine.
            this.valueOnNewLine = false;
        }

        public void ShowParametersPanel( bool valueOnNewLine, int nameWidth, int valueWidth, bool skipUnvisible)
        {
        }

        public void SetParameterValue(Xml2CSharp.Param param, Xml2CSharp.Option opt, bool noFireOnUpdateValue)
        {
        }
        void ParametersPanel_VisibleChanged(object sender, EventArgs e)
        {
        }
        void updateControlValue()
        {
        }
        bool checkDependent(Xml2CSharp.Param _param)
        {
            return true;
        }
        /// <summary>
        /// Per-row state for one displayed parameter: its position, whether it is enabled, its
        /// numeric code and the option chosen for it.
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
            /// <summary>
            /// Only the index is fixed at creation; the other members keep their defaults until
            /// assigned.
            /// </summary>
            public ParameterItem( int index) { this.index = index; }
        }
    }
}
