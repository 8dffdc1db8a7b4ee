/*
 * A Windows Forms control that edits one PLL clock: whether it is enabled, which input clock feeds
 * it, and its desired frequency, and it also shows the actual frequency the model reports. Callers
 * register candidate inputs with AddPossibleInputClk, and they are listed in a sorted combo box.
 * Changing the selection or the desired frequency raises OnEditorDataChanged. PutEditorDataInModel
 * sends the editor values to Model.ConfigurePLL, and PutModelDataInEditor reads the desired
 * frequency, source clock and actual frequency back from the model.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Base.Controls;


namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    internal class CyPllControl : CyClkSourceControl<CyP35ClockModel>
    {
        /// <summary>
        /// Candidate inputs in the order they were registered, without duplicates;
        /// PutModelDataInEditor rebuilds the combo box items from this list.
        /// </summary>
        private List<ICyClkMuxInputControl> m_possibleInputClks;
        /// <summary>
        /// Last input id given to InputClockId, returned when no combo box item is selected.
        /// </summary>
        private string m_inputId;
        private IContainer components;
        private CyFreqControl m_freqControl;
        private Label label1;
        private Label label3;
        private TableLayoutPanel tableLayoutPanel4;
        private ComboBox m_inputComboBox;
        private Label label4;
        private Label label2;
        private Label m_actualFreqLabel;
        

        public CyPllControl()
        {
            InitializeComponent();

            m_possibleInputClks = new List<ICyClkMuxInputControl>();

            
            
            m_freqControl.FrequencyChanged += new System.EventHandler(m_freqControl_FrequencyChanged);
            m_inputComboBox.DisplayMember = "PrettyString";
            m_inputComboBox.Sorted = true;
            m_inputComboBox.SelectedIndexChanged += new System.EventHandler(m_inputComboBox_SelectedIndexChanged);
            // Binding each child's Enabled to ClockEnabled lets the input, frequency and labels
            // grey out together when the clock is disabled.
            m_inputComboBox.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this, "ClockEnabled"));
            m_freqControl.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this, "ClockEnabled"));
            m_actualFreqLabel.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this, "ClockEnabled"));
            label1.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this, "ClockEnabled"));
            label2.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this, "ClockEnabled"));
            label3.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this, "ClockEnabled"));
            label4.DataBindings.Add(new System.Windows.Forms.Binding("Enabled", this, "ClockEnabled"));

        }

        protected override string DisabledText
        {
            get { return cyp3fit.SysClkEditorPllDisabedText; }
        }

        public override System.Drawing.Color EnabledColor 
        { 
            get
            {             
            return Color.FromArgb(0x99, 0x7A, 0x36);
            }
        }

        protected override string Title
        {
            get
            {
                return "PLL";
            }
        }

        public  override string SignalId 
        { 
            get
            {
                // Fixed id for this clock; every model lookup in this control uses it as the key.
                return "39D5E4C2-EBFC-44ab-AE3D-19F9BBFD674D";
            }
        }
        public override string SignalName 
        { 
            get
            {
                // Shows "?PLL?" when there is no model yet or the model does not recognise this
                // id.
                if ((Model == null) || !Model.IsKnownClockID(SignalId))
                {
                    return "?PLL?";
                }

                return Model.GetClockDisplayName(SignalId);  
            }
        }

        public override bool Disablable { get { return true; } }

        public void AddPossibleInputClk(ICyClkMuxInputControl clk)
        {
            // A clock that is already registered is ignored, so the list and the combo box stay
            // matched.
            if (!m_possibleInputClks.Contains(clk))
            {
                m_possibleInputClks.Add(clk);
                m_inputComboBox.Items.Add(clk);
            }
        }

        private string InputClockId
        {
            get
            {
                // The selected item takes priority; the stored id is used only when nothing is
                // selected.
                if (m_inputComboBox.SelectedItem != null)
                {
                    return (m_inputComboBox.SelectedItem as ICyClkMuxInputControl).SignalId;
                }
                return m_inputId;

            }
            set
            {
                // The id is stored before searching, so it survives even when no item matches. For
                // example, setting an id that no registered input has clears the selection, and
                // the getter then still returns that id.
                m_inputId = value;                
                foreach (ICyClkMuxInputControl clk in m_inputComboBox.Items)
                {
                    if (clk.SignalId == value)
                    {
                        m_inputComboBox.SelectedItem = clk;
                        return;
                    }
                }
                m_inputComboBox.SelectedItem = null;
            }

        }

        private string InputClockName
        {
            get
            {
                if (m_inputComboBox.SelectedItem != null)
                {
                    return (m_inputComboBox.SelectedItem as ICyClkMuxInputControl).SignalName;
                }
                // Empty when no input is selected, even if an unmatched id is stored.
                return String.Empty;
            }
        }

        private CyFrequency DesiredFrequency
        {
            get { return m_freqControl.Frequency; }
            set { m_freqControl.Frequency = value; }
        }

        private CyFrequency m_actualFreq = CyFrequency.UndefinedFreq;
        public CyFrequency ActualFreq
        {
            get { return m_actualFreq; }
            private set 
            {
                m_actualFreq = value;
                // The private setter updates the label as well, so the displayed actual frequency
                // never drifts from the stored value.
                m_actualFreqLabel.Text = m_actualFreq.ToString();
            }
        }

        private void m_inputComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        private void m_freqControl_FrequencyChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }


        protected override void PutEditorDataInModel()
        {
            // The input and frequency are sent even when the clock is disabled, so the model keeps
            // them for when it is enabled again.
            Model.ConfigurePLL(this.ClockEnabled, InputClockId, InputClockName, DesiredFrequency.FreqValue, DesiredFrequency.Unit);
            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            CyFrequency desFreq = Model.GetClockDesiredFreq(SignalId);
            DesiredFrequency = desFreq;
            String inputId = Model.GetSourceClockId(SignalId);
            InputClockId = inputId;
            ActualFreq = Model.GetClockActualFreq(SignalId);
            // Items.Clear drops the selection, so the selected object is saved here and selected
            // again after the same objects are re-added.
            object selItem = m_inputComboBox.SelectedItem;
            m_inputComboBox.Items.Clear();
            m_inputComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_inputComboBox.DropDownWidth = 200;
            // Each registered input must be a CyClkSourceControlBase; any other type makes this
            // cast throw.
            foreach (CyClkSourceControlBase clk in m_possibleInputClks)
            {
                m_inputComboBox.Items.Add(clk);
            }
            m_inputComboBox.SelectedItem = selItem;
            
         
            base.PutModelDataInEditor();
        }


        /// <summary>
        /// Removing a new delegate for the same method and instance unhooks the handlers added in
        /// the constructor.
        /// </summary>
        private void PerformDispose()
        {
            m_freqControl.FrequencyChanged -= new System.EventHandler(m_freqControl_FrequencyChanged);           
            m_inputComboBox.SelectedIndexChanged -= new System.EventHandler(m_inputComboBox_SelectedIndexChanged);
        }

        #region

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

        #endregion

        /// <summary>
        /// Designer layout; the equal minimum, maximum and actual sizes keep the control fixed at
        /// 200 by 123 pixels.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel4 = new TableLayoutPanel();
            this.label1 = new Label();
            this.m_freqControl = new CyFreqControl();
            this.label3 = new Label();
            this.m_inputComboBox = new ComboBox();
            this.label4 = new Label();
            this.m_actualFreqLabel = new Label();
            this.label2 = new Label();
            this.tableLayoutPanel4.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutPanel4
            // 
            this.tableLayoutPanel4.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.tableLayoutPanel4.BackColor = Color.Transparent;
            this.tableLayoutPanel4.ColumnCount = 4;
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel4.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel4.Controls.Add(this.label1, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.label2, 0, 2);
            this.tableLayoutPanel4.Controls.Add(this.m_actualFreqLabel, 2, 2);
            this.tableLayoutPanel4.Controls.Add(this.m_freqControl, 2, 1);
            this.tableLayoutPanel4.Location = new Point(5, 67);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            this.tableLayoutPanel4.RowCount = 3;
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel4.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel4.Size = new Size(187, 51);
            this.tableLayoutPanel4.TabIndex = 16;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Left;
            this.label1.ForeColor = Color.Black;
            this.label1.AutoSize = true;
            this.tableLayoutPanel4.SetColumnSpan(this.label1, 2);
            this.label1.Location = new Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new Size(61, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Desired:";
            // 
            // m_freqControl
            // 
            this.m_freqControl.BackColor = Color.Transparent;
            this.m_freqControl.ForeColor = Color.Black;
            this.tableLayoutPanel4.SetColumnSpan(this.m_freqControl, 2);
            this.m_freqControl.Dock = DockStyle.Fill;
            this.m_freqControl.Location = new Point(70, 3);
            this.m_freqControl.MaximumFreq = null;
            this.m_freqControl.MinimumFreq = null;
            this.m_freqControl.Name = "m_freqControl";
            this.m_freqControl.Size = new Size(114, 24);
            this.m_freqControl.TabIndex = 3;
            this.m_freqControl.UserCanSetUnits = true;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.ForeColor = Color.Black;
            this.label3.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new Point(89, 23);
            this.label3.Name = "label3";
            this.label3.Size = new Size(103, 17);
            this.label3.TabIndex = 14;
            this.label3.Text = "100.000 MHz";
            this.label3.TextAlign = ContentAlignment.MiddleRight;
            // 
            // m_inputComboBox
            // 
            this.m_inputComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.m_inputComboBox.FormattingEnabled = true;
            this.m_inputComboBox.Location = new Point(57, 37);
            this.m_inputComboBox.Name = "m_inputComboBox";
            this.m_inputComboBox.Size = new Size(132, 24);
            this.m_inputComboBox.TabIndex = 17;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.ForeColor = Color.Black;
            this.label4.BackColor = Color.Transparent;
            this.label4.Location = new Point(8, 40);
            this.label4.Name = "label4";
            this.label4.Size = new Size(43, 17);
            this.label4.TabIndex = 18;
            this.label4.Text = "Input:";
            // 
            // m_actualFreqLabel
            // 
            this.m_actualFreqLabel.AutoSize = true;
            this.m_actualFreqLabel.ForeColor = Color.Black;
            this.tableLayoutPanel4.SetColumnSpan(this.m_actualFreqLabel, 2);
            this.m_actualFreqLabel.Font = new Font("Microsoft Sans Serif", 7.8F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.m_actualFreqLabel.Location = new Point(70, 30);
            this.m_actualFreqLabel.Name = "m_actualFreqLabel";
            this.m_actualFreqLabel.Size = new Size(103, 17);
            this.m_actualFreqLabel.TabIndex = 4;
            this.m_actualFreqLabel.Text = "100.000 MHz";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.ForeColor = Color.Black;
            this.tableLayoutPanel4.SetColumnSpan(this.label2, 2);
            this.label2.Location = new Point(3, 30);
            this.label2.Name = "label2";
            this.label2.Size = new Size(51, 17);
            this.label2.TabIndex = 1;
            this.label2.Text = "Nominal:";
            // 
            // CyPllControl
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this.label4);
            this.Controls.Add(this.tableLayoutPanel4);
            this.Controls.Add(this.m_inputComboBox);
            this.MaximumSize = new Size(200, 123);
            this.MinimumSize = new Size(200, 123);
            this.Name = "CyPllControl";
            this.Size = new Size(200, 123);
            this.Controls.SetChildIndex(this.m_inputComboBox, 0);
            this.Controls.SetChildIndex(this.tableLayoutPanel4, 0);
            this.Controls.SetChildIndex(this.label4, 0);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.tableLayoutPanel4.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        
    }

}
