/*
 * Shows one clock mux as a control: a name label, a drop-down of candidate source clocks, an
 * error/warning icon and a painted trapezoid in the selected source's color. Initialize binds a
 * cloned CyHobtoClockModel and subscribes to ModelChanged. Each model change rebuilds the
 * drop-down and selects the source under the UpdatingFromModel flag. A user's selection flows
 * through OnEditorDataChanged into PutEditorDataInModel and the subclass's ConfigureMux. The flag
 * keeps refreshes driven by the model from being written back. Subclasses decide the drop-down
 * width, the ToString layout and how the mux is configured.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    internal abstract partial class CyHobtoMuxControl : UserControl, ICyClkMuxInputControl
    {
        #region Construction

        public CyHobtoMuxControl()
        {
            InitializeComponent();

            // Together with the empty OnPaintBackground, these styles leave all drawing, including
            // the background, to OnPaint.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            UpdatingFromModel = false;

            // CurrentColor also sets the label's back color, so the label starts in the default
            // color.
            CurrentColor = m_defaultColor;

            m_possibleSrcClks = new List<ICyClkMuxInputControl>();
            DrawEnabled = true;

            // The drop-down shows each candidate's PrettyString, which is its ToString, and sorts
            // by that text.
            m_srcComboBox.DisplayMember = "PrettyString";
            m_srcComboBox.Sorted = true;
            // DropDownList blocks typed text, so only listed sources can be chosen.
            m_srcComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

            // Called from the base constructor, so an override runs before the derived constructor
            // body and should not depend on derived fields.
            if (WiderDropDown == true)
            {
                m_srcComboBox.DropDownWidth = 200;
            }

            m_srcComboBox.SelectedIndexChanged += m_srcComboBox_SelectedIndexChanged;
        }

        protected virtual bool WiderDropDown {get { return true; }}

        /// <summary>
        /// Unhooks the combo handler and the model event so the model's event list stops
        /// referencing this control.
        /// </summary>
        private void PerformDispose()
        {
            m_srcComboBox.SelectedIndexChanged -= m_srcComboBox_SelectedIndexChanged;

            if (Model != null)
            {
                Model.ModelChanged -= model_ModelChanged;
            }
        }

        #endregion

        #region Event Handlers

        void m_srcComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Fires for programmatic selections too; OnEditorDataChanged drops those made during a
            // model refresh.
            OnEditorDataChanged(EventArgs.Empty);
        }

        public void AddPossibleInputClk(ICyClkMuxInputControl clk)
        {
            // Note: This serves to ensure no one is added twice and to ensure that the internal
            // List Control is up to date (especially regarding Edit Guid).
            if (m_srcComboBox.Items.Contains(clk) == false)
            {
                // m_possibleSrcClks is the master list that PutModelDataInEditor rebuilds the
                // combo from; the combo copy makes the new source visible at once.
                m_possibleSrcClks.Add(clk);
                m_srcComboBox.Items.Add(clk);
            }
        }

        #endregion

        #region Public Properties/Methods

        /// <summary>
        /// Last requested source id, kept even when no combo item matches it.
        /// </summary>
        private string m_srcId = string.Empty;
        private readonly List<ICyClkMuxInputControl> m_possibleSrcClks;
        private readonly Color m_defaultColor = Color.Thistle;

        // Note: PrettyString is what is visible in the drop-down list
        public string PrettyString { get{ return ToString(); } }

        /// <summary>
        /// Shows the mux's source, not the mux's own frequency. For example, with SignalName
        /// "Mux1", a source display name "IMO" and a source clock id the model doesn't know, the
        /// result is "Mux1 (IMO ? MHz)".
        /// </summary>
        public override string ToString()
        {
            CyFrequency actualFreq;
            string srcDisplayName;

            // An unknown or unbound signal gives an empty source name and an undefined frequency.
            if (Model != null && Model.IsKnownClockID(SignalId))
            {
                String clockId = Model.GetSourceClockId(SignalId);
                actualFreq = Model.IsKnownClockID(clockId) ? Model.GetClockActualFreq(clockId) : CyFrequency.UndefinedFreq;
                srcDisplayName = Model.GetSourceDisplayName(SignalId);
            }
            else
            {
                actualFreq = CyFrequency.UndefinedFreq;
                srcDisplayName = string.Empty;
            }

            // Null and undefined frequencies both show as "? MHz".
            string freq = actualFreq != null && !actualFreq.Undefined ? actualFreq.ToString() : "? MHz";

            if (ShowSourceNameInToString == true)
            {
                return string.Format("{0} ({1} {2})", SignalName, srcDisplayName, freq);
            }
            else
            {
                return string.Format("{0} ({1})", SignalName, freq);
            }
        }

        protected virtual bool ShowSourceNameInToString { get { return true; }}

        #endregion

        #region Editor/Serializer

        #region Model Getter

        protected CyHobtoClockModel Model { get; set; }

        #endregion

        #region Controller

        /// <summary>
        /// Calls the change handler once right away, so the control shows the model's state without
        /// waiting for an event.
        /// </summary>
        public virtual void Initialize(CyHobtoClockModel modelClone, ICyResourceEditorMgr dwrMgr, string signalId, string name)
        {
            Model = modelClone;

            DwrMgr = dwrMgr;
            SignalId = signalId;
            SignalName = name;
            
            // With a null model nothing is subscribed, and OnEditorDataChanged never writes.
            if (Model != null)
            {
                Model.ModelChanged += model_ModelChanged;
                model_ModelChanged(null, null);
            }
        }

        private void model_ModelChanged(object sender, EventArgs e)
        {
            // Set during the refresh because Items.Clear and SelectedItem assignment raise
            // SelectedIndexChanged, which must not write back into the model.
            UpdatingFromModel = true;
            PutModelDataInEditor();
            UpdatingFromModel = false;
        }

        protected virtual void OnEditorDataChanged(EventArgs e)
        {
            if (Model != null && !UpdatingFromModel)
            {
                PutEditorDataInModel();
            }
        }

        #endregion

        #region Common Data

        private ICyResourceEditorMgr DwrMgr { get; set; }

        private bool UpdatingFromModel { get; set; }

        #endregion

        #region Signal Specific

        public string SignalId { get; private set; }

        public string SignalName
        {
            // The name lives only in the label's text; there is no separate field.
            private set { m_lblName.Text = value; }
            get { return m_lblName.Text; }
        }

        #endregion

        /// <summary>
        /// An error takes precedence over a warning; with no error, the warning text is shown even
        /// when it is empty.
        /// </summary>
        private void SetErrorText()
        {
            var error = Model.GetErrorMsg(SignalId);
            if (!string.IsNullOrEmpty(error))
            {
                SetErrorText(error, true);
            }
            else
            {
                SetErrorText(Model.GetWarningMsg(SignalId), false);
            }
        }

        private void SetErrorText(string msg, bool isError)
        {
            if (isError)
            {
                m_errControl.ToolTipTitle = "Error";
                m_errControl.ImageIcon = CyCmBaseResources.ErrorImage;
            }
            else
            {
                m_errControl.ToolTipTitle = "Warning";
                m_errControl.ImageIcon = CyCmBaseResources.WarningImage;
            }

            m_errControl.ErrorText = msg;
        }
        

        /// <summary>
        /// Rebuilds the combo from the master list, then restores the selection.
        /// </summary>
        protected virtual void PutModelDataInEditor()
        {
            // Add all possible source clocks to the combo box
            m_srcComboBox.Items.Clear();

            foreach (ICyClkMuxInputControl clk in m_possibleSrcClks)
            {
                 m_srcComboBox.Items.Add(clk);
            }

            // A single candidate leaves nothing to choose, so the combo is enabled only with two
            // or more items.
            m_srcComboBox.Enabled = m_srcComboBox.Items.Count > 1;

            if (Model.IsKnownClockID(SignalId))
            {
                // Select the right source clock in the combo box
                SrcId = Model.GetSourceClockId(SignalId);

                SetErrorText();

                // Replaces the name given to Initialize with the model's display name.
                SignalName = Model.GetClockDisplayName(SignalId);
            }
        }

        private void PutEditorDataInModel()
        {
            if (Model.IsKnownClockID(SignalId))
            {
                // Writes only for a known signal, then refreshes the icon because the new
                // configuration may change the messages.
                ConfigureMux(SignalId, SrcId, SrcName);
                SetErrorText();
            }
        }

        protected abstract void ConfigureMux(string muxID, string srcID, string srcName);

        #endregion

        #region Override of standard properties

        public Color CurrentColor
        {
            get { return m_enabledColor; }
            set { m_enabledColor = value; m_lblName.BackColor = value; }
        }

        public Color DisabledColor { get { return Color.Gray; } }

        public virtual Color EnabledColor { get { return m_enabledColor; } }

        /// <summary>
        /// The getter prefers the selected item and falls back to the saved id. Setting "X" when no
        /// item has SignalId "X" clears the selection, sets the default color and keeps "X" for the
        /// getter.
        /// </summary>
        private string SrcId
        {
            get
            {
                if (m_srcComboBox.SelectedItem != null)
                {
                    return ((ICyClkMuxInputControl)m_srcComboBox.SelectedItem).SignalId;
                }
                else
                {
                    return m_srcId;
                }
            }
            set
            {
                m_srcId = value; // Save away the value in case it doesn't exist in the combo box
                foreach (ICyClkMuxInputControl clk in m_srcComboBox.Items)
                {
                    if (clk.SignalId == value)
                    {
                        m_srcComboBox.SelectedItem = clk;
                        CurrentColor = clk.EnabledColor;
                        return;
                    }
                }
                CurrentColor = m_defaultColor;
                m_srcComboBox.SelectedItem = null;
            }
        }

        /// <summary>
        /// Empty when nothing is selected, unlike SrcId, which falls back to the saved id.
        /// </summary>
        internal string SrcName
        {
            get
            {
                if (m_srcComboBox.SelectedItem != null)
                {
                    return ((ICyClkMuxInputControl)m_srcComboBox.SelectedItem).SignalName;
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // Background is painted in OnPaint to avoid flicker upon resize.
        }

        #region mux disabled drawing

        /// <summary>
        /// False creates the overlay once and hides the combo. True shows the combo and hides any
        /// existing overlay.
        /// </summary>
        public bool DrawEnabled { get { return m_enabled; }
            set 
            { 
                this.m_enabled = value;
                if (!m_enabled)
                {
                    CreateDisabledText();
                }
                if (m_disabledTextControl != null)
                {
                    m_disabledTextControl.Visible = !m_enabled;
                }
                m_srcComboBox.Visible = m_enabled;
            }
        }

        /// <summary>
        /// The overlay spans the full width on the combo's row, is anchored on all sides and is
        /// brought to the front so it covers that row.
        /// </summary>
        private void CreateDisabledText()
        {
            if (m_disabledTextControl == null)
            {
                m_disabledTextControl = new CyCenteredTextControl();
                m_disabledTextControl.Text = cyp3fit.Mux_DisableText_SourceDisabled;
                m_disabledTextControl.Dock = DockStyle.None;
                m_disabledTextControl.Font = Font;
                m_disabledTextControl.TabStop = false;
                m_disabledTextControl.BackColor = Color.Transparent;
                m_disabledTextControl.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left |
                                               AnchorStyles.Right;
                m_disabledTextControl.Bounds = new Rectangle(0, m_srcComboBox.Top, Width, m_srcComboBox.Height);
                Controls.Add(m_disabledTextControl);
                m_disabledTextControl.BringToFront();
            }
        }

        /// <summary>
        /// Valid only after DrawEnabled has been set to false at least once, since that is what
        /// creates the overlay.
        /// </summary>
        public void SetDisableText(string text)
        {
            m_disabledTextControl.Text = text;
        }

        private Color m_enabledColor;
        private bool m_enabled = true;
        private Control m_disabledTextControl;

        /// <summary>
        /// Clears to the parent's color and then fills a trapezoid: at the designer size of 155x40
        /// its points are (0,0), (155,0), (140,40) and (15,40).
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (this.Parent != null)
            {
                e.Graphics.Clear(this.Parent.BackColor);
            }

            Color tmpCol = (m_enabled) ? EnabledColor : DisabledColor;
            // The label follows the shape's color so it blends into the trapezoid.
            m_lblName.BackColor = tmpCol;

            using (SolidBrush sb = new SolidBrush(tmpCol))
            {
                e.Graphics.FillPolygon(sb, new Point[]
                                                {
                                                     new Point(0, 0), 
                                                     new Point(Width, 0),
                                                     new Point(Width-15, Height), 
                                                     new Point(15, Height),
                                                     new Point(0, 0)
                                                });
                
            }

            base.OnPaint(e);
        }

        #endregion

        /// <summary>
        /// Returns the name and the actual frequency of the mux's own signal; Model must be set.
        /// </summary>
        public string[] GetTitleAndFreq()
        {
            return new string[] { SignalName, Model.GetClockActualFreq(SignalId).ToString() };
        }
        #endregion

        #region Dispose

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Unhooks events only on explicit disposal, before the designer components are
            // disposed.
            if (disposing)
            {
                PerformDispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
