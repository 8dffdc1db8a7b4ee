/*
 * Provides the editor control for the USB clock in the P35 clock editor: a drop-down to pick the
 * clock's source plus a "Divide by 2" check box. PutModelDataInEditor reads the current source
 * from the model clone and rebuilds the drop-down through UpdateSourceOptions. The drop-down holds
 * a placeholder, IMO x1, IMO x2, the PLL and any other source picked in a signal viewer dialog.
 * PutEditorDataInModel writes the selection, divider, x2 flag and enable state back through
 * ConfigureUSB_CLK. m_selectedClk remembers the last accepted source so a cancelled dialog can
 * restore it. IMO and PLL must be assigned before a refresh, because UpdateSourceOptions
 * dereferences both.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Dialogs;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Extensions.Gde;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    internal class CyUSBClkControl : CyClkSourceControl<CyP35ClockModel>
    {
        public override string SignalId
        {
            get { return CyClockIds.P35.USB; }
        }

        /// <summary>
        /// Gets the USB clock name
        /// </summary>
        public override string SignalName
        {
            get
            {
                // Falls back to "?USB?" when no model is attached yet or the model does not know
                // the USB clock id.
                return 
                    Model != null && Model.IsKnownClockID(SignalId) ? 
                        Model.GetClockDisplayName(SignalId) 
                        : "?USB?";
            }
        }

        #region Input Clock properties

        private string InputClockId
        {
            get
            {
                // The cast yields null for the placeholder string at index 0 or for no selection,
                // so the id is then empty.
                CyUSBInputClk selectedSrc = m_inputComboBox.SelectedItem as CyUSBInputClk;
                return selectedSrc != null ? selectedSrc.Id : string.Empty;
            }
        }

        /// <summary>
        /// Selects the first entry with a matching Id. When useIMOx2 is true, only an entry flagged
        /// IsIMOx2 qualifies, which tells the IMO x2 entry apart from x1 with the same Id. For
        /// example, id=IMO with useIMOx2=true skips x1 and selects x2. With false, the x1 entry
        /// wins because it was added first. Setting SelectedItem raises SelectedIndexChanged when
        /// the index changes.
        /// </summary>
        private void SetInputClk(string id, bool useIMOx2)
        {
            foreach (object obj in m_inputComboBox.Items)
            {
                CyUSBInputClk clkObj = obj as CyUSBInputClk;
                if (clkObj != null && clkObj.Id == id)
                {
                    if (!useIMOx2 || clkObj.IsIMOx2)
                    {
                        m_inputComboBox.SelectedItem = clkObj;
                        m_selectedClk = clkObj;
                        return;
                    }
                }
            }

            // With no match, both the remembered source and the selection are cleared, so
            // InputClockId becomes empty.
            m_selectedClk = null;
            m_inputComboBox.SelectedItem = null;
        }

        private string InputClockName
        {
            get
            {
                CyUSBInputClk selectedSrc = m_inputComboBox.SelectedItem as CyUSBInputClk;
                return selectedSrc != null ? selectedSrc.Name : string.Empty;
            }
        }

        /// <summary>
        /// True only when the IMO is selected and the selected entry is the x2 one, since x1 and x2
        /// share the IMO id.
        /// </summary>
        public bool IMOx2
        {
            get
            {
                bool imx2 = false;
                if (InputClockId == CyClockIds.P35.IMO)
                {
                    CyUSBInputClk selectedSrc = m_inputComboBox.SelectedItem as CyUSBInputClk;
                    // selectedSrc cannot be null here, because InputClockId returns the IMO id
                    // only when a CyUSBInputClk is selected.
                    if (selectedSrc.IsIMOx2)
                        imx2 = true;
                }

                return imx2;
            }
        }

        #endregion

        #region Divider properties

        private bool UseDivider
        {
            get { return m_divideBy2CheckBox.Checked; }
            // Setting a different value raises CheckedChanged, which reports an editor data
            // change.
            set { m_divideBy2CheckBox.Checked = value; }
        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Drop-down entry for a USB source; IsIMOx2 marks the doubled IMO entry, which shares its
        /// Id with the x1 entry.
        /// </summary>
        private class CyUSBInputClk : CyInputClock
        {
            public bool IsIMOx2 { get; private set; }

            /// <summary>
            /// The remaining base arguments are passed as zeros and an empty string.
            /// </summary>
            public CyUSBInputClk(string name, string id, CyFrequency freq, bool isIMOx2, bool enabled)
                :
                base(name, id, freq, 0, 0, 0, string.Empty, enabled)
            {
                IsIMOx2 = isIMOx2;
            }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// CyUSBClkControl
        /// </summary>
        public CyUSBClkControl()
        {
            InitializeComponent();

            m_inputComboBox.SelectedIndexChanged += m_inputComboBox_SelectedIndexChanged;
            m_divideBy2CheckBox.CheckedChanged += m_divideBy2CheckBox_CheckedChanged;

            // These bindings make the drop-down and check box enabled state follow the
            // ClockEnabled property.
            m_inputComboBox.DataBindings.Add(new Binding("Enabled", this, "ClockEnabled"));
            m_divideBy2CheckBox.DataBindings.Add(new Binding("Enabled", this, "ClockEnabled"));
        }

        /// <summary>
        /// Perfoms any late initialization before the editor is shown.
        /// </summary>
        /// <param name="dwrMgr">Design-wide resource manager responsible for this editor.</param>
        /// <param name="modelClone">The model represented by this editor.</param>
        /// <remarks>This method is called by the design-wide resources manager and should not be called directly.</remarks>
        public override void Initialize(CyP35ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
        {
            // The control is hidden when the model has no USB clock.
            Visible = modelClone.IsKnownClockID(CyClockIds.P35.USB);
            // The owning project's virtual name later scopes the signal viewer opened from the
            // drop-down.
            OwningProj = dwrMgr.GetOwningProject<LanlaToProjectPSoCExe>();
            base.Initialize(modelClone, dwrMgr);
        }

        #endregion
        #region Clean up functions

        /// <summary>
        /// Unhooks the two handlers attached in the constructor.
        /// </summary>
        private void PerformDispose()
        {
            m_inputComboBox.SelectedIndexChanged -= m_inputComboBox_SelectedIndexChanged;
            m_divideBy2CheckBox.CheckedChanged -= m_divideBy2CheckBox_CheckedChanged;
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

        #endregion

        #region Overrides

        protected override string DisabledText
        {
            get { return cyp3fit.SysClkEditorUSBDisabedText; }
        }

        public override bool Disablable
        {
            get { return true; }
        }

        /// <summary>
        /// The color used to indicate an enabled clock
        /// </summary>
        public override Color EnabledColor
        {
            get
            {
                return Color.FromArgb((byte)204, (byte)164, (byte)131);
            }
        }

        /// <summary>
        /// Top label for this clock.
        /// </summary>
        protected override string Title
        {
            get { return "USB"; }
        }

        /// <summary>
        /// Modifies any data in the model clone using data the editor.
        /// </summary>
        /// <remarks>
        /// This method does not have to modify all the data, just the data known by this editor control.
        /// </remarks>
        protected override void PutEditorDataInModel()
        {
            // IMOx2 is passed separately because InputClockId is the same for the IMO x1 and x2
            // entries.
            Model.ConfigureUSB_CLK(InputClockId, InputClockName, UseDivider, IMOx2, ClockEnabled);

            base.PutEditorDataInModel();
        }

        /// <summary>
        /// Modifies data in the editor using data in the model.
        /// </summary>
        /// <remarks>
        /// This method does not have to modify all the data shown, 
        /// just the data the editor, but should reflect the current values in the model clone.
        /// </remarks>
        protected override void PutModelDataInEditor()
        {
            // When the model lacks a USB clock, nothing is refreshed, not even the base.
            if (Model.IsKnownClockID(CyClockIds.P35.USB))
            {
                string id = Model.GetSourceClockId(CyClockIds.P35.USB);
                // An unknown source id leaves the drop-down untouched, but the base refresh still
                // runs.
                if (Model.IsKnownClockID(id))
                {
                    // m_selectedClk is set before the rebuild so that a source other than IMO or
                    // PLL is added as an extra entry and reselected.
                    m_selectedClk = 
                        new CyUSBInputClk(Model.GetClockDisplayName(id),
                                          id, 
                                          Model.GetClockActualFreq(id),
                                          Model.USBIMOx2,
                                          Model.GetClockEnabled(id));

                    UpdateSourceOptions();
                    UseDivider = Model.USBUsingDivider;
                    SetInputClk(id, Model.USBIMOx2);
                }
                
                base.PutModelDataInEditor();
            }
        }

        private void UpdateSourceOptions()
        {
            // The list is rebuilt from scratch, so entries from earlier dialog picks are dropped
            // unless they are the remembered source.
            m_inputComboBox.Items.Clear();
            m_inputComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_inputComboBox.DropDownWidth = 250;

            // IMO Clock 
            CyFrequency imoFreq;
            // The IMO frequency follows whichever input the IMO control reports: internal
            // oscillator, digital signal, crystal desired frequency, otherwise undefined.
            if (IMO.InternalOscUsed)
            {
                imoFreq = IMO.OscFreq;
            }
            else if (IMO.SourceIsDigSig)
            {
                imoFreq = IMO.DigSig.Frequency;
            }
            else if (IMO.SourceIsXTAL)
            {
                imoFreq = IMO.Xtal.Xtal.DesiredFrequency;
            }
            else
            {
                imoFreq = CyFrequency.UndefinedFreq;
            }

            // Doubles the value in the same unit; for example, 24 MHz becomes 48 MHz for the x2
            // entry.
            CyFrequency imoFreqX2 = new CyFrequency(imoFreq.FreqValue * 2, imoFreq.Unit);

            string imoName = Model.GetClockDisplayName(CyClockIds.P35.IMO);
            CyUSBInputClk imoClk = new CyUSBInputClk(imoName + "x1", 
                                                     CyClockIds.P35.IMO, 
                                                     imoFreq, 
                                                     false, 
                                                     Model.GetClockEnabled(CyClockIds.P35.IMO));

            var imoClkx2 = new CyUSBInputClk(imoName + "x2",
                                             CyClockIds.P35.IMO, 
                                             imoFreqX2,
                                             true,
                                             Model.GetClockEnabled(CyClockIds.P35.IMO));

            // PLL Clock
            string pllName = Model.GetClockDisplayName(CyClockIds.P35.PLL);
            CyUSBInputClk pllClk = new CyUSBInputClk(pllName, 
                                                     CyClockIds.P35.PLL,
                                                     PLL.ActualFreq,
                                                     false,
                                                     Model.GetClockEnabled(CyClockIds.P35.PLL));
            
            // Index 0 is a plain string; selecting it makes the change handler open the signal
            // viewer.
            m_inputComboBox.Items.Add("<Select Signal...>");
            m_inputComboBox.Items.Add(imoClk);
            m_inputComboBox.Items.Add(imoClkx2);
            m_inputComboBox.Items.Add(pllClk);

            if (m_selectedClk != null)
            {
                // Only the IMO and PLL ids are compared, so a remembered IMO or PLL source is not
                // duplicated.
                if (m_selectedClk.Id != imoClk.Id &&
                    m_selectedClk.Id != imoClkx2.Id &&
                    m_selectedClk.Id != pllClk.Id)
                {
                    m_inputComboBox.Items.Add(m_selectedClk);
                }

                SetInputClk(m_selectedClk.Id, m_selectedClk.IsIMOx2);
            }
        }
        #endregion
        #region Event Handlers

        private void m_divideBy2CheckBox_CheckedChanged(object sender, EventArgs e)
        {
            OnEditorDataChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Index 0 opens the viewer to pick another source; any other change only reports an editor
        /// data change.
        /// </summary>
        private void m_inputComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Adding new source?
            if (m_inputComboBox.SelectedIndex == 0)
            {
                string owningProjectId = OwningProj != null ? OwningProj.VirtualName : "";
                using (CyClockSourceViewer viewer = CyClockSourceViewer.CreateSignalViewer(owningProjectId))
                {
                    // These delegates let the viewer look up frequency and accuracy for clocks the
                    // model already knows.
                    viewer.TryGetFreqDelegate = TryGetSignalFreq;
                    viewer.TryGetPlusAccuracy = TryGetPlusAccuracy;
                    viewer.TryGetMinusAccuracy = TryGetMinusAccuracy;

                    // Preselects the current source in the viewer, if there is one.
                    if (m_selectedClk != null)
                        viewer.SourceClockID = m_selectedClk.Id;

                    if (viewer.ShowDialog() == DialogResult.OK)
                    {

                        // A source picked in the viewer is never an IMO x2 entry and is always
                        // marked enabled.
                        CyUSBInputClk newClk =
                            new CyUSBInputClk(viewer.SourceClockName, 
                                              viewer.SourceClockID, 
                                              viewer.SourceClockFreq,
                                              false,
                                              true);

                        // Each accepted pick appends another entry until the next
                        // UpdateSourceOptions rebuild.
                        m_inputComboBox.Items.Add(newClk);
                        m_selectedClk = newClk;
                        m_inputComboBox.SelectedItem = newClk;
                        
                        OnEditorDataChanged(EventArgs.Empty);

                        // Registers the picked signal in the model as a source-only clock with its
                        // netlist name, frequency and accuracy.
                        Model.ConfigureSourceOnlyClock(viewer.SourceClockID,
                                                       viewer.SourceClockName,
                                                       viewer.SourceClockNetlistName,
                                                       viewer.SourceClockFreq.FreqValue,
                                                       viewer.SourceClockFreq.Unit,
                                                       viewer.PlusAccuracyPercent,
                                                       viewer.MinusAccuracyPercent);
                    }
                    else if(m_selectedClk != null)
                    {
                        // Moves the selection off the placeholder back to the remembered source.
                        SetInputClk(m_selectedClk.Id, m_selectedClk.IsIMOx2); // Revert
                    }
                    else
                    {
                        // An empty id matches no entry, so the selection is cleared.
                        SetInputClk(string.Empty, false);
                    }
                }
            }
            else
            {
                OnEditorDataChanged(EventArgs.Empty);
            }
        }
        #endregion
        private LanlaToProjectPSoCExe OwningProj { get; set; }

        /// <summary>
        /// Used by the signal viewer; returns the desired frequency for a known id, otherwise
        /// UndefinedFreq and false.
        /// </summary>
        protected bool TryGetSignalFreq(string clkId, out CyFrequency freq)
        {
            if (Model.IsKnownClockID(clkId))
            {
                freq = Model.GetClockDesiredFreq(clkId);
                return true;
            }

            freq = CyFrequency.UndefinedFreq;
            return false;
        }

        /// <summary>
        /// Returns 0 and false for an id the model does not know; TryGetMinusAccuracy below does
        /// the same.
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

        #region Properties

        /// <summary>
        /// Assigned by the owner; UpdateSourceOptions reads IMO for the IMO frequencies and PLL for
        /// its actual frequency.
        /// </summary>
        public CyIMOControl IMO { get; set;}

        public CyPllControl PLL { get; set; }

        /// <summary>
        /// Last accepted USB source, used to rebuild, reselect and revert the drop-down.
        /// </summary>
        private CyUSBInputClk m_selectedClk;
        #endregion

        #region Component Designer generated code

        private IContainer components;
        private ComboBox m_inputComboBox;
        private CheckBox m_divideBy2CheckBox;

        /// <summary>
        /// Lays out the drop-down and check box on a fixed 161 by 94 control.
        /// </summary>
        private void InitializeComponent()
        {
            m_inputComboBox = new ComboBox();
            m_divideBy2CheckBox = new CheckBox();
            SuspendLayout();
            // 
            // m_inputComboBox
            // 
            m_inputComboBox.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_inputComboBox.DropDownWidth = 200;
            m_inputComboBox.FormattingEnabled = true;
            m_inputComboBox.Location = new Point(5, 37);
            m_inputComboBox.Name = "m_inputComboBox";
            m_inputComboBox.Size = new Size(146, 24);
            m_inputComboBox.TabIndex = 2;
            // 
            // m_divideBy2CheckBox
            // 
            m_divideBy2CheckBox.AutoSize = true;
            m_divideBy2CheckBox.BackColor = Color.Transparent;
            m_divideBy2CheckBox.ForeColor = Color.Black;
            m_divideBy2CheckBox.Location = new Point(5, 67);
            m_divideBy2CheckBox.Name = "m_divideBy2CheckBox";
            m_divideBy2CheckBox.Size = new Size(100, 21);
            m_divideBy2CheckBox.TabIndex = 3;
            m_divideBy2CheckBox.Text = "Divide by 2";
            m_divideBy2CheckBox.UseVisualStyleBackColor = false;
            // 
            // CyUSBClkControl
            // 
            AutoScaleMode = AutoScaleMode.Inherit;
            Controls.Add(m_inputComboBox);
            Controls.Add(m_divideBy2CheckBox);
            MaximumSize = new Size(161, 94);
            MinimumSize = new Size(161, 94);
            Name = "CyUSBClkControl";
            Size = new Size(161, 94);
            Controls.SetChildIndex(m_divideBy2CheckBox, 0);
            Controls.SetChildIndex(m_inputComboBox, 0);
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion
    }
}
