/*
 * Edits a P35 clock model's digital signal clock, showing its source clock name and frequency in
 * read-only text boxes. PutModelDataInEditor copies the model's desired frequency, source ID and
 * input signal name into the editor fields, and PutEditorDataInModel writes them back through
 * ConfigureDIG_SIG. The ellipsis button opens a source viewer dialog. Accepting it updates the
 * fields, raises the editor-changed event and configures the model directly. Setting SourceId or
 * SourceName resolves the displayed name against the owning project, so the project must be
 * supplied in Initialize before either is set.
 */
#region Using

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks;

#endregion

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    internal class CyDigitalGlobalControl : CyClkSourceControl<CyP35ClockModel>
    {
        #region Member Variables

        /// <summary>
        /// Project that owns the clock model. It is read through OwningProj to resolve source names
        /// and to name the viewer dialog, and it is cleared on dispose.
        /// </summary>
        private LanlaToProjectPSoCExe m_proj;

        #endregion

        #region Constructors

        /// <summary>
        /// Binds the Enabled state of the ellipsis button and both labels to ClockEnabled, so they
        /// grey out with the clock. The click handler attached here is detached in PerformDispose.
        /// </summary>
        public CyDigitalGlobalControl()
        {
            // required for Windows designer
            InitializeComponent();
            
            // ellipse button
            m_ellipseButton.DataBindings.Add(new Binding("Enabled", this, "ClockEnabled"));
            m_ellipseButton.Click += new EventHandler(m_ellipseButton_Click);

            // labels
            label1.DataBindings.Add(new Binding("Enabled", this, "ClockEnabled"));
            label2.DataBindings.Add(new Binding("Enabled", this, "ClockEnabled"));
        }

        private void PerformDispose()
        {
            m_proj = null;
            m_ellipseButton.Click -= new EventHandler(m_ellipseButton_Click);
        }

        public override void Initialize(CyP35ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            // The project is stored before the base call so it is already set if base
            // initialization loads editor data, which resolves source names through OwningProj.
            m_proj = ((ICyResourceModelMgr)dwrMgr).GetOwningProject<LanlaToProjectPSoCExe>();
            base.Initialize(modelClone, dwrMgr);
        }

        #endregion

        #region Overridden Properties

        public override string SignalId
        {
            get { return "1F7CF08C-1B36-4851-9441-035049A4211B"; }
        }

        public override string SignalName
        {
            get
            {
                // Returns a placeholder while no model is attached or the model doesn't know this
                // signal's ID.
                if (Model == null || !Model.IsKnownClockID(SignalId))
                {
                    return "?DIG_SIG?";
                }

                return Model.GetClockDisplayName(SignalId);
            }
        }

        public override bool Disablable
        {
            get { return true; }
        }

        public override Color EnabledColor
        {
            get { return Color.FromArgb(206, 217, 0); }
        }

        protected override void PutEditorDataInModel()
        {
            // The SourceName passed here may be the project-resolved name rather than the stored
            // one.
            Model.ConfigureDIG_SIG(ClockEnabled, Frequency.FreqValue, Frequency.Unit, SourceId, SourceName);
            base.PutEditorDataInModel();
        }

        protected override void PutModelDataInEditor()
        {
            CyFrequency freq = Model.GetClockDesiredFreq(SignalId);
            Frequency = freq;

            // Each of these setters re-resolves the project name for the current SourceId and
            // refreshes the input box. After both lines the box shows the resolved name if one
            // exists, otherwise the model's input signal name, otherwise "none".
            SourceId = Model.GetSourceClockId("1F7CF08C-1B36-4851-9441-035049A4211B");
            SourceName = Model.DIG_SIG_InputSignalName;
            base.PutModelDataInEditor();
        }

        #endregion

        #region Member Variables
        
        /// <summary>
        /// m_updatedSourceName holds the project-resolved name for m_sourceId and is empty when
        /// that lookup fails, in which case SourceName returns m_sourceName.
        /// </summary>
        private string m_sourceId = String.Empty;
        private string m_sourceName = String.Empty;
        private string m_updatedSourceName = String.Empty;
        private CyFrequency m_freq = CyFrequency.UndefinedFreq;
        
        #endregion

        #region UI Handlers

        /// <summary>
        /// The modal viewer opens with the current SourceId preselected, and the using block
        /// disposes it whether or not the user accepts.
        /// </summary>
        private void m_ellipseButton_Click(object sender, EventArgs e)
        {
            using (CyClockSourceViewer viewer = CyClockSourceViewer.CreateSignalViewer(OwningProj.VirtualName))
            {
                // These delegates let the viewer query the frequency and plus/minus accuracy of
                // any clock the model knows.
                viewer.TryGetFreqDelegate = TryGetSignalFreq;
                viewer.TryGetPlusAccuracy = TryGetPlusAccuracy;
                viewer.TryGetMinusAccuracy = TryGetMinusAccuracy;
                viewer.SourceClockID = SourceId;
                // Cancel changes nothing. On OK, the editor fields are updated and the change
                // event is raised before the model is configured with the chosen source, its
                // netlist name, frequency and accuracies.
                if (viewer.ShowDialog() == DialogResult.OK)
                {
                    SourceId = viewer.SourceClockID;
                    SourceName = viewer.SourceClockName;
                    Frequency = viewer.SourceClockFreq;
                    OnEditorDataChanged(EventArgs.Empty);
                    Model.ConfigureSourceOnlyClock(viewer.SourceClockID, viewer.SourceClockName, 
                        viewer.SourceClockNetlistName, viewer.SourceClockFreq.FreqValue, viewer.SourceClockFreq.Unit,
                        viewer.PlusAccuracyPercent, viewer.MinusAccuracyPercent);
                }
            }
        }

        /// <summary>
        /// If the project can't resolve a name for SourceId, m_updatedSourceName is cleared so
        /// SourceName falls back to the stored name.
        /// </summary>
        private void UpdateSourceNameInEditor()
        {
            // try to get an updated id if it is custom
            if (!CySignalClockSource.TryGetSourceName(SourceId, OwningProj, out m_updatedSourceName))
            {
                m_updatedSourceName = String.Empty;
            }

            string sourceDisplayName = SourceName;
            m_inputTextBox.Text = String.IsNullOrEmpty(sourceDisplayName) ? "none" : sourceDisplayName;
        }

        #endregion

        #region Member Controllers

        /// <summary>
        /// The setter also writes the read-only box. For example, null becomes UndefinedFreq and
        /// shows "unknown", while a defined value shows its ToString() text.
        /// </summary>
        public CyFrequency Frequency
        {
            get { return m_freq; }
            private set
            {
                m_freq = value ?? CyFrequency.UndefinedFreq;
                m_freqTextBox.Text = Frequency.Undefined ? "unknown" : Frequency.ToString();
            }
        }

        private String SourceId
        {
            get { return m_sourceId; }
            set
            {
                m_sourceId = value;
                UpdateSourceNameInEditor();
            }
        }

        /// <summary>
        /// Reading this property can return a different string than was last set, because a
        /// non-empty project-resolved name wins.
        /// </summary>
        private String SourceName
        {
            get
            {
                if (!String.IsNullOrEmpty(m_updatedSourceName))
                {
                    return m_updatedSourceName;
                }

                return m_sourceName;
            }
            set
            {
                m_sourceName = value;
                UpdateSourceNameInEditor();
            }
        }

        private LanlaToProjectPSoCExe OwningProj
        {
            get { return m_proj; }
        }

        #endregion

        protected override String DisabledText
        {
            get { return cyp3fit.SysClkEditorDigSigDisabedText; }
        }

        /// <summary>
        /// For a known clock ID this returns true with the model's desired frequency; otherwise it
        /// returns false with UndefinedFreq. The two accuracy lookups below follow the same
        /// pattern, returning false and 0 for an unknown ID.
        /// </summary>
        protected bool TryGetSignalFreq(String clkId, out CyFrequency freq)
        {
            if (Model.IsKnownClockID(clkId))
            {
                freq = Model.GetClockDesiredFreq(clkId);
                return true;
            }

            freq = CyFrequency.UndefinedFreq;
            return false;
        }

        protected bool TryGetPlusAccuracy(String clkId, out double accuracy)
        {
            if (Model.IsKnownClockID(clkId))
            {
                accuracy = Model.GetClockPlusAccuracyPercent(clkId);
                return true;
            }

            accuracy = 0;
            return false;
        }

        protected bool TryGetMinusAccuracy(String clkId, out double accuracy)
        {
            if (Model.IsKnownClockID(clkId))
            {
                accuracy = Model.GetClockMinusAccuracyPercent(clkId);
                return true;
            }

            accuracy = 0;
            return false;
        }

        #region Dispose

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // When disposing, PerformDispose drops the project reference and detaches the click
            // handler before the designer components and the base control are disposed.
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

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox m_freqTextBox;
        private System.Windows.Forms.TextBox m_inputTextBox;
        private System.Windows.Forms.Button m_ellipseButton;

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.m_freqTextBox = new System.Windows.Forms.TextBox();
            this.m_inputTextBox = new System.Windows.Forms.TextBox();
            this.m_ellipseButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(5, 71);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 17);
            this.label1.TabIndex = 5;
            this.label1.Text = "Freq:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.ForeColor = System.Drawing.Color.Black;
            this.label2.Location = new System.Drawing.Point(5, 40);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(49, 17);
            this.label2.TabIndex = 6;
            this.label2.Text = "Name:";
            // 
            // m_freqTextBox
            // 
            this.m_freqTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_freqTextBox.Location = new System.Drawing.Point(55, 68);
            this.m_freqTextBox.Name = "m_freqTextBox";
            this.m_freqTextBox.ReadOnly = true;
            this.m_freqTextBox.Size = new System.Drawing.Size(102, 22);
            this.m_freqTextBox.TabIndex = 8;
            // 
            // m_inputTextBox
            // 
            this.m_inputTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.m_inputTextBox.Location = new System.Drawing.Point(55, 37);
            this.m_inputTextBox.Name = "m_inputTextBox";
            this.m_inputTextBox.ReadOnly = true;
            this.m_inputTextBox.Size = new System.Drawing.Size(102, 22);
            this.m_inputTextBox.TabIndex = 9;
            // 
            // m_ellipseButton
            // 
            this.m_ellipseButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.m_ellipseButton.Location = new System.Drawing.Point(163, 36);
            this.m_ellipseButton.Name = "m_ellipseButton";
            this.m_ellipseButton.Size = new System.Drawing.Size(28, 23);
            this.m_ellipseButton.TabIndex = 10;
            this.m_ellipseButton.Text = "...";
            this.m_ellipseButton.UseVisualStyleBackColor = true;
            // 
            // CyDigitalGlobalControl
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.m_ellipseButton);
            this.Controls.Add(this.m_inputTextBox);
            this.Controls.Add(this.m_freqTextBox);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.MaximumSize = new System.Drawing.Size(201, 124);
            this.MinimumSize = new System.Drawing.Size(201, 124);
            this.Name = "CyDigitalGlobalControl";
            this.Size = new System.Drawing.Size(201, 124);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.m_freqTextBox, 0);
            this.Controls.SetChildIndex(this.m_inputTextBox, 0);
            this.Controls.SetChildIndex(this.m_ellipseButton, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
