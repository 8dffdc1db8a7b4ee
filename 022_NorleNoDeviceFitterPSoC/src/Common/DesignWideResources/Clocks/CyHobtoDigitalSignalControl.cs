/*
 * Edits a variable number of digital signals, showing each one as a row with a check box, a
 * read-only text box and a "..." button, all created at run time. Initialize must run first: it
 * stores the count and ids, builds one ReferenceSignal per signal, creates the row controls, and
 * only then runs the base Initialize and PutModelDataInEditor. Row controls are named with a
 * 1-based suffix, and the handlers parse that suffix back and index m_sigs with suffix minus one.
 * PutModelDataInEditor copies each clock's model data into its ReferenceSignal and row, while the
 * button opens a signal viewer and writes the chosen source to the model and then to the row.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks
{
    internal abstract class CyHobtoDigitalSignalControl<T>
        : CyClkSourceControl<T>
        where T : CyHobtoClockModel
    {
        #region Defines

        private const string BASE_TXT_BOX_NAME = "m_txtSignal";
        private const string BASE_CHK_BOX_NAME = "m_chkSignal";
        private const string BASE_BUTTON_NAME = "m_btnSignal";
        /// <summary>
        /// Returned both by the control itself and by every ReferenceSignal through
        /// ICyClkMuxInputControl.
        /// </summary>
        private static readonly Color ENABLED_COLOR = Color.FromArgb(206, 217, 0);

        /// <summary>
        /// Holds a signal's fixed id and name (BASE_ID, BASE_NAME), which the mux interface
        /// exposes, alongside the source currently assigned to it, which the settable properties
        /// carry.
        /// </summary>
        private class ReferenceSignal
            : ICyClkMuxInputControl, ICyReferenceSignal
        {
            public readonly string BASE_ID;
            public readonly string BASE_NAME;

            /// <summary>
            /// A new signal starts unassigned: it is disabled, has an undefined frequency, has
            /// empty id, name and netlist name, and has zero accuracy.
            /// </summary>
            public ReferenceSignal(string guid, string name)
            {
                BASE_ID = guid;
                BASE_NAME = name;
                Enabled = false;
                Frequency = CyFrequency.UndefinedFreq;
                ID = string.Empty;
                Name = string.Empty;
                NetlistName = string.Empty;
                PlusAccuracyPercent = 0;
                MinusAccuracyPercent = 0;
            }

            public bool Enabled { get; set; }
            public string ID { get; set; }
            public string Name { get; set; }

            public string NetlistName { get; set; }

            public CyFrequency Frequency { get; set; }

            public double PlusAccuracyPercent { get; set; }

            public double MinusAccuracyPercent { get; set; }


            #region ICyClkMuxInputControl Members

            string ICyClkMuxInputControl.SignalName
            {
                get { return BASE_NAME; }
            }

            string ICyClkMuxInputControl.SignalId
            {
                get { return BASE_ID; }
            }

            Color ICyClkMuxInputControl.EnabledColor
            {
                get { return ENABLED_COLOR; }
            }

            Color ICyClkMuxInputControl.DisabledColor
            {
                get { return Color.Gray; }
            }
            #endregion

            internal string TxtDisplay
            {
                get
                {
                    // For example, a source named "clkA" shows as "clkA (" followed by
                    // Frequency.ToString() and ")".
                    return Name + " (" + Frequency.ToString() + ")";
                }
            }

            public string PrettyString
            {
                get
                {
                    return ToString();
                }
            }

            /// <summary>
            /// When a source is assigned, the result is BASE_NAME, then " - ", then TxtDisplay;
            /// with an empty Name it is BASE_NAME followed by " - Unassigned".
            /// </summary>
            public override string ToString()
            {
                if( !string.IsNullOrEmpty(Name) )
                {
                    return BASE_NAME + " - " + TxtDisplay;
                }
                else
                {
                    return BASE_NAME + " - Unassigned";
                }
            }
        }

        #endregion Defines

        #region Member Functions and Variables

        /// <summary>
        /// Signal count; m_guids and m_sigs are indexed 0 to m_numDigSig - 1 in step with each
        /// other.
        /// </summary>
        private int m_numDigSig;
        private string[] m_guids;
        private ReferenceSignal[] m_sigs;
        /// <summary>
        /// Owning project, whose VirtualName is passed to the signal viewer when it is opened.
        /// </summary>
        private LanlaToProjectPSoCExe m_proj;

        protected CyHobtoDigitalSignalControl()
        {
        }

        private TextBox GetTxtBox( int idx )
        {
            // Looks the control up by name, where a 0-based index maps to a 1-based suffix; for
            // example, idx 0 gives "m_txtSignal1".
            return (TextBox)this.Controls[BASE_TXT_BOX_NAME + ( idx + 1 )];
        }

        private CheckBox GetChkBox(int idx)
        {
            return (CheckBox)this.Controls[BASE_CHK_BOX_NAME + ( idx + 1 )];
        }

        private Button GetButton(int idx)
        {
            return (Button)this.Controls[BASE_BUTTON_NAME + ( idx + 1 )];
        }

        /// <summary>
        /// Strips baseName from the front of name and parses the rest as the 1-based suffix, so
        /// "m_chkSignal3" gives 3; if the rest is not an integer, TryParse leaves result at 0.
        /// </summary>
        private int GetIndex( string baseName, string name )
        {
            string str = name.Substring(baseName.Length);

            int result;
            int.TryParse(str, out result);
            return result;
        }

        #endregion Member Functions and Variables

        #region Public Properties

        /// <summary>
        /// Exposes the per-signal ReferenceSignal objects as mux inputs; the array exists only
        /// after Initialize.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ICyClkMuxInputControl> InnerClocks
        {
            get
            {
                return m_sigs;
            }
        }

        public override string SignalId
        {
            get 
            { 
                // The control's own id is the first signal's guid, which is also used to look up
                // the info tooltip.
                return m_guids[0];
            }
        }

        public override string SignalName
        {
            get
            {
                return "Digital Signal";
            }
        }

        public override bool Disablable
        {
            get
            {
                return false;
            }
        }

        public override Color EnabledColor
        {
            get
            {
                return ENABLED_COLOR;
            }
        }

        #endregion Public Properties

        #region Member Functions

        /// <summary>
        /// The per-signal check boxes carry the enabled state instead, and Disablable is false.
        /// </summary>
        protected override void OnClockEnabledChanged(EventArgs e)
        {
            // Don't call the base.
        }

        protected override void PutModelDataInEditor()
        {
            var sb = new System.Text.StringBuilder();

            for (var i = 0; i < m_numDigSig; ++i)
            {
                CyHobtoClockInfoDigSig clk;
                // Looks up each signal's clock info by its guid; when it is null, that signal and
                // its row are left unchanged.
                clk = (CyHobtoClockInfoDigSig)Model.GetClockInfoQueryByID(m_guids[i]);

                if (clk != null)
                {
                    var sig = m_sigs[i];
                    sig.Enabled = clk.Enabled;
                    sig.Frequency = clk.DesiredFrequency;
                    sig.ID = clk.SrcClkID;
                    sig.Name = clk.SrcClkName;
                    sig.NetlistName = clk.NetlistName;
                    sig.PlusAccuracyPercent = clk.PlusAccuracyPercent;
                    sig.MinusAccuracyPercent = clk.MinusAccuracyPercent;


                    var txtBox = GetTxtBox(i);
                    var chkBox = GetChkBox(i);

                    chkBox.Checked = clk.Enabled;
                    // An unassigned source clears the text box, and an assigned one shows its name
                    // and frequency.
                    txtBox.Text = string.IsNullOrEmpty(sig.Name)
                        ? string.Empty
                        : sig.TxtDisplay;

                    // Only enabled signals add error messages, and these are appended with no
                    // separator between them.
                    if (clk.Enabled)
                    {
                        sb.Append(Model.GetErrorMsg(m_guids[i]));
                    }
                }
            }

            // With no errors, the tooltip shows the info message for SignalId; otherwise the
            // collected errors are shown as error text.
            if (sb.Length == 0)
            {
                SetToolTip(Model.GetInfoMsg(SignalId));
            }
            else
            {
                SetErrorText(sb.ToString(), true);
            }
        }

        /// <summary>
        /// The order of steps matters, because m_sigs and the row controls must exist before the
        /// base Initialize and PutModelDataInEditor read them; guids needs at least numDigSig
        /// entries.
        /// </summary>
        protected void Initialize(
           T modelClone,
           ICyResourceEditorMgr dwrMgr,
           int numDigSig,
           string[] guids)
        {
            m_numDigSig = numDigSig;
            m_guids = guids;
            m_sigs = new ReferenceSignal[m_numDigSig];
            for( var i = 0; i < m_numDigSig; i++ )
            {
                m_sigs[i] = new ReferenceSignal( m_guids[i], CyHobtoClockInfoDigSig.GetName(i) );
            }

            InitializeComponent( m_numDigSig );

            m_proj = dwrMgr.GetOwningProject<LanlaToProjectPSoCExe>();

            Initialize(modelClone, dwrMgr);

            PutModelDataInEditor();
        }

        /// <summary>
        /// Each row is placed 24 pixels below the previous one, so for i = 1 the check box sits at
        /// y = 59. Tab indexes advance by three per row, and each control is moved to child index 0
        /// once it is added.
        /// </summary>
        private void InitializeComponent(int numDigSig)
        {
            this.SuspendLayout();

            int tabIndex = 1;
            for( int i = 0; i < numDigSig; ++i )
            {
                var checkBox = new CheckBox();
                checkBox.AutoSize = true;
                checkBox.Location = new System.Drawing.Point(3, 35 + ( 24 * i ));
                checkBox.Name = BASE_CHK_BOX_NAME + ( i + 1 );
                checkBox.Size = new System.Drawing.Size(18, 17);
                checkBox.TabIndex = tabIndex++;
                checkBox.UseVisualStyleBackColor = true;
                checkBox.CheckStateChanged += m_checkBox_Checked;
                this.Controls.Add(checkBox);
                this.Controls.SetChildIndex(checkBox, 0);

                var txtBox = new TextBox();
                txtBox.Anchor = ((System.Windows.Forms.AnchorStyles)
                    (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
                txtBox.Location = new System.Drawing.Point(24, 31 + ( 24 * i ));
                txtBox.Name = BASE_TXT_BOX_NAME + ( i + 1 );
                txtBox.ReadOnly = true;
                txtBox.Size = new System.Drawing.Size(135, 22);
                txtBox.TabIndex = tabIndex++;
                this.Controls.Add(txtBox);
                this.Controls.SetChildIndex(txtBox, 0);

                var btn = new Button();
                btn.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right))));
                btn.Location = new System.Drawing.Point(164, 30 + ( 24 * i ));
                btn.Name = BASE_BUTTON_NAME + ( i + 1 );
                btn.Size = new System.Drawing.Size(30, 23);
                btn.TabIndex = tabIndex++;
                btn.Text = "...";
                btn.UseVisualStyleBackColor = true;
                btn.Click += m_ellipseButton_Click;
                this.Controls.Add(btn);
                this.Controls.SetChildIndex(btn, 0);
            }
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                PerformDispose();
            }

            base.Dispose(disposing);
        }

        private void PerformDispose()
        {
            // Drops the project reference before the row handlers are detached.
            m_proj = null;

            for (var i = 0; i < m_numDigSig; ++i)
            {
                var checkBox = GetChkBox(i);
                checkBox.Click -= m_checkBox_Checked;

                var btn = GetButton(i);
                btn.Click -= m_ellipseButton_Click;
            }
        }

        protected override string DisabledText
        {
            get
            {
                return cyp3fit.SysClkEditorDigSigDisabedText;
            }
        }

        /// <summary>
        /// Passed to the signal viewer as a delegate; for a clock id the model does not know, it
        /// returns UndefinedFreq and false.
        /// </summary>
        protected bool TryGetSignalFreq(string clkId, out CyFrequency freq)
        {
            if( Model.IsKnownClockID(clkId) )
            {
                freq = Model.GetClockDesiredFreq(clkId);
                return true;
            }

            freq = CyFrequency.UndefinedFreq;
            return false;
        }

        /// <summary>
        /// Passed to the viewer; for an unknown clock id it returns 0 and false, as
        /// TryGetMinusAccuracy does.
        /// </summary>
        protected bool TryGetPlusAccuracy(string clkId, out double accuracy)
        {
            if (Model.IsKnownClockID(clkId))
            {
                accuracy = Model.GetClockPlusAccuracyPercent(clkId);
                return true;
            }

            accuracy = 0;
            return false;
        }

        protected bool TryGetMinusAccuracy(string clkId, out double accuracy)
        {
            if (Model.IsKnownClockID(clkId))
            {
                accuracy = Model.GetClockMinusAccuracyPercent(clkId);
                return true;
            }

            accuracy = 0;
            return false;
        }

        #endregion Member Functions

        #region Event Handlers

        private void m_checkBox_Checked(object sender, EventArgs e)
        {
            var checkBox = sender as CheckBox;
            if( checkBox != null )
            {
                // idx is the 1-based suffix, hence m_sigs[idx - 1]. Only the in-memory Enabled
                // flag changes here, followed by the change notification.
                var idx = GetIndex(BASE_CHK_BOX_NAME, checkBox.Name);

                m_sigs[idx - 1].Enabled = checkBox.Checked;
                OnEditorDataChanged(EventArgs.Empty);
            }
        }

        private void m_ellipseButton_Click(object sender, EventArgs e)
        {
            // Stays 0 when the sender is not a Button.
            int idx = 0;

            var button = sender as Button;
            if( button != null )
            {
                idx = GetIndex(BASE_BUTTON_NAME, button.Name);
            }

            using (
                var clockViewer = CyClockSourceViewer.CreateSignalViewer(m_proj.VirtualName))
            {
                clockViewer.TryGetFreqDelegate = TryGetSignalFreq;
                clockViewer.TryGetPlusAccuracy = TryGetPlusAccuracy;
                clockViewer.TryGetMinusAccuracy = TryGetMinusAccuracy;
                // Opens the dialog with the signal's current source selected.
                clockViewer.SourceClockID = m_sigs[idx - 1].ID;

                if (clockViewer.ShowDialog() == DialogResult.OK)
                {
                    // The controls are looked up with idx directly, because idx is already the
                    // 1-based suffix.
                    var txtBox = (TextBox)Controls[BASE_TXT_BOX_NAME + idx];
                    var chkBox = (CheckBox)Controls[BASE_CHK_BOX_NAME + idx];

                    // The model is updated first, then the local ReferenceSignal, then the change
                    // notification is raised, and finally the text box is refreshed.
                    Model.ConfigureSourceOnlyDigSigClock(
                        clockViewer.SourceClockID,
                        clockViewer.SourceClockName,
                        clockViewer.SourceClockNetlistName,
                        clockViewer.SourceClockFreq,
                        clockViewer.PlusAccuracyPercent,
                        clockViewer.MinusAccuracyPercent);

                    var sig = m_sigs[idx - 1];
                    sig.Enabled = chkBox.Checked;
                    sig.Frequency = clockViewer.SourceClockFreq;
                    sig.ID = clockViewer.SourceClockID;
                    sig.Name = clockViewer.SourceClockName;
                    sig.NetlistName = clockViewer.SourceClockNetlistName;
                    sig.PlusAccuracyPercent = clockViewer.PlusAccuracyPercent;
                    sig.MinusAccuracyPercent = clockViewer.MinusAccuracyPercent;
                    OnEditorDataChanged(EventArgs.Empty);
                    txtBox.Text = sig.TxtDisplay;
                }
            }

        }

        #endregion Event Handlers

        #region Override Member Functions

        /// <summary>
        /// Returns the control's Name property.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        #endregion Override Member Functions
    }
}
