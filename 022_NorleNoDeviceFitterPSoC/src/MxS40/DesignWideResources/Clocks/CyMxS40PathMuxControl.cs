/*
 * Edits one clock path mux: a parallelogram with a title, an error indicator and a drop-down of
 * candidate source clocks. Initialize binds it to the model, its mux index, the source controls
 * and the shared digital signal control, then builds the child controls and subscribes to model
 * changes. A model change refills the list while UpdatingFromModel is set, so that selection is
 * not written back. A user's selection calls ConfigurePathMux on the model. The fill colour comes
 * from the selected source's control.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
    internal class CyMxS40PathMuxControl : UserControl
    {
        /// <summary>
        /// Links a model clock to the control that supplies its display name and colour; every
        /// digital signal shares the same control.
        /// </summary>
        private class ClockControlPair
        {
            public ICyClockInfoQuery Clock;
            public CyClkSourceControlBase Control;

            public ClockControlPair(ICyClockInfoQuery clock, CyClkSourceControlBase control)
            {
                Clock = clock;
                Control = control;
            }
        }

        protected const int WING_WIDTH = 20;
        protected const int COMBOBOX_LOCATION_X = 6;
        private const int LABEL_COMBOBOX_GAP = 20;
        private const int COMBOBOX_LOCATION_Y = 40;
        protected const int COMBOBOX_HEIGHT = 21;

        /// <summary>
        /// Selects this mux's entry in CyMxS40ClockInfoPathMux.GUIDS and is passed to
        /// ConfigurePathMux.
        /// </summary>
        private int m_muxIndex;
        protected ICyClockInfoQuery m_mux;
        private CyClkSourceControlBase[] m_inputControls;
        private CyClkSourceControlBase m_digSigControl;

        protected CyMxS40ClockModel Model { get; set; }

        protected NorleNo.Common.Db.DeviceDb.Catalog.ICyResourceEditorMgr DwrMgr
        { get; set; }

        protected Label m_titleLabel;
        protected ComboBox m_comboBox;
        protected NorleNo.Common.Base.Controls.CyErrControl m_errControl;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// True while the list is being refilled from the model; it stops OnEditorDataChanged from
        /// writing the selection back.
        /// </summary>
        protected bool UpdatingFromModel
        { get; set; }

        public CyMxS40PathMuxControl()
        {
            InitializeComponent();
        }

        private void PerformDispose()
        {
            m_comboBox.SelectedIndexChanged -= m_cboMux_SelectedIndexChanged;
        }

        internal void Initialize(CyMxS40ClockModel modelClone,
                                 NorleNo.Common.Db.DeviceDb.Catalog.ICyResourceEditorMgr dwrMgr,
                                 int muxIndex,
                                 CyClkSourceControlBase[] inputControls,
                                 CyClkSourceControlBase digSigControl)
        {
            Model = modelClone;
            DwrMgr = dwrMgr;
            m_inputControls = inputControls;
            m_digSigControl = digSigControl;

            m_muxIndex = muxIndex;
            m_mux = Model.GetClockInfoQueryByID(CyMxS40ClockInfoPathMux.GUIDS[m_muxIndex]);

            // The title becomes e.g. "PathMux2" for index 2, with a 145 px combo box.
            InitializeChildControls("PathMux" + m_muxIndex, 145);

            if (Model != null)
            {
                Model.ModelChanged += model_ModelChanged;
                model_ModelChanged(null, null);
            }
        }

        /// <summary>
        /// With width 145 the control becomes 157 x 87, the label 127 px wide, and the error icon
        /// sits just right of the label.
        /// </summary>
        private void InitializeChildControls(string title, int comboBoxWidth)
        {
            SuspendLayout();

            Size comboBoxSize = new Size(comboBoxWidth, COMBOBOX_HEIGHT);

            m_titleLabel.Text = title;
            m_titleLabel.Location = new Point(COMBOBOX_LOCATION_X, COMBOBOX_HEIGHT);

            m_errControl = new NorleNo.Common.Base.Controls.CyErrControl();
            m_errControl.TabIndex = 1;
            Controls.Add(m_errControl);

            int tabIndex = 10;

            m_comboBox = new ComboBox();
            m_comboBox.Location = new Point(COMBOBOX_LOCATION_X, COMBOBOX_LOCATION_Y);
            m_comboBox.Size = comboBoxSize;
            // The drop-down list opens 30 px wider than the box.
            m_comboBox.DropDownWidth = comboBoxSize.Width + 30;
            m_comboBox.TabIndex = tabIndex++;
            m_comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_comboBox.SelectedIndexChanged += m_cboMux_SelectedIndexChanged;
            Controls.Add(m_comboBox);

            ResumeLayout(false);
            PerformLayout();

            m_titleLabel.Size = new Size(comboBoxWidth - 18, 17);
            m_errControl.Location = new Point(m_titleLabel.Right, m_titleLabel.Location.Y + 2);

            Size = new Size(comboBoxWidth + 12, 87);
        }

        private void model_ModelChanged(object sender, EventArgs e)
        {
            UpdatingFromModel = true;
            PutModelDataInEditor();
            UpdatingFromModel = false;
        }

        /// <summary>
        /// Candidates are each digital signal, then each source control in the given order. A clock
        /// is listed if it is enabled or if it is the mux's current source, so a disabled but
        /// selected source stays visible.
        /// </summary>
        private void PutModelDataInEditor()
        {
            List<ClockControlPair> pairs = new List<ClockControlPair>();

            for (int i = 0; i < Model.NumDigSig; i++)
            {
                ICyClockInfoQuery clock = Model.GetClockInfoQueryByID(CyMxS40ClockInfoDigSig.GUIDS[i]);
                if (clock != null && (clock.Enabled || clock.Id == m_mux.SrcClkID))
                {
                    pairs.Add(new ClockControlPair(clock, m_digSigControl));
                }
            }

            foreach (CyClkSourceControlBase control in m_inputControls)
            {
                ICyClockInfoQuery clock = Model.GetClockInfoQueryByID(control.SignalId);
                if (clock != null && (clock.Enabled || control.SignalId == m_mux.SrcClkID))
                {
                    pairs.Add(new ClockControlPair(clock, control));
                }
            }

            // If the current source is not among the candidates, nothing is selected and
            // ColorOfSource falls back to BurlyWood.
            m_comboBox.Items.Clear();

            foreach (ClockControlPair pair in pairs)
            {
                // Clocks the model does not know show an undefined frequency, e.g. "IMO (freq)"
                // text built as name followed by frequency.
                NorleNo.Common.Base.CyFrequency freq = Model.IsKnownClockID(pair.Clock.Id) ?
                    Model.GetClockActualFreq(pair.Clock.Id) : NorleNo.Common.Base.CyFrequency.UndefinedFreq;
                string itemDisplayString = string.Format("{0} ({1})", pair.Control.SignalName, freq);
                NorleNo.Common.Base.CyComboItem<ClockControlPair> newItem = new NorleNo.Common.Base.CyComboItem<ClockControlPair>(pair, itemDisplayString);
                m_comboBox.Items.Add(newItem);

                // Setting the selection raises SelectedIndexChanged, but the UpdatingFromModel
                // flag keeps it from reaching the model.
                if (newItem.Item.Clock.Id == m_mux.SrcClkID)
                {
                    m_comboBox.SelectedItem = newItem;
                }
            }

            IntPtr handle = m_comboBox.Handle;
            SetErrorText();
        }

        protected void SetErrorText()
        {
            CyClkSourceControlBase.SetErrorText(Model, m_mux.Id, m_errControl);
        }

        private void m_cboMux_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        protected void OnEditorDataChanged(EventArgs e)
        {
            NorleNo.Common.Base.CyDebug.SuppressUnused(e);
            // Only user-driven selections write to the model.
            if (Model != null && !UpdatingFromModel)
            {
                PutEditorDataInModel();
            }
        }

        private void PutEditorDataInModel()
        {
            NorleNo.Common.Base.CyComboItem<ClockControlPair> newItem
                = (NorleNo.Common.Base.CyComboItem<ClockControlPair>)m_comboBox.SelectedItem;

            // The model is updated only when a selection exists and its clock ID is known.
            if (newItem != null && Model.IsKnownClockID(newItem.Item.Clock.Id))
            {
                Model.ConfigurePathMux(m_muxIndex, newItem.Item.Clock.Id, newItem.Item.Clock.DisplayName);
            }
        }

        /// <summary>
        /// Clears to the parent's colour, then fills a shape that is full height at the left edge
        /// and inset by WING_WIDTH top and bottom at the right; at height 87 the right edge spans y
        /// 20 to 67.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (Parent != null)
            {
                // Clear background
                e.Graphics.Clear(Parent.BackColor);
            }

            // Parallelogram fill
            m_titleLabel.BackColor = ColorOfSource;
            using (SolidBrush sb = new SolidBrush(ColorOfSource))
            {
                e.Graphics.FillPolygon(sb,
                    new Point[]
                    {
                        new Point(0, 0),
                        new Point(Width, WING_WIDTH),
                        new Point(Width, Height - WING_WIDTH),
                        new Point(0, Height),
                        new Point(0, 0)
                    });
            }

            base.OnPaint(e);
        }

        /// <summary>
        /// The selected source control's enabled colour, or BurlyWood when nothing is selected;
        /// used for the fill here and for the parent's lines.
        /// </summary>
        internal Color ColorOfSource
        {
            get
            {
                if (m_comboBox.SelectedItem != null)
                {
                    NorleNo.Common.Base.CyComboItem<ClockControlPair> newItem
                        = (m_comboBox.SelectedItem as NorleNo.Common.Base.CyComboItem<ClockControlPair>);
                    return newItem.Item.Control.EnabledColor;
                }

                return Color.BurlyWood;
            }
        }

        protected override void Dispose(bool disposing)
        {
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

        /// <summary>
        /// Designer defaults; InitializeChildControls later replaces the title text, the label
        /// position and size, and the control's size.
        /// </summary>
        private void InitializeComponent()
        {
            this.m_titleLabel = new System.Windows.Forms.Label();
            this.SuspendLayout();

            this.m_titleLabel.Location = new System.Drawing.Point(3, 1);
            this.m_titleLabel.Name = "m_titleLabel";
            this.m_titleLabel.Size = new System.Drawing.Size(120, 17);
            this.m_titleLabel.TabIndex = 0;
            this.m_titleLabel.Text = "Title";
            this.Controls.Add(this.m_titleLabel);

            this.Name = "CyMxS40VertMuxControl";
            this.Size = new System.Drawing.Size(111 + 18, 50);
            this.ResumeLayout(false);
        }
    }
}
