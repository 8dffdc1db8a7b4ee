/*
 * Watchdog editor variant whose ConfigValue comes from a numeric divider box limited to 1 through
 * 65536. PutModelDataInEditor loads the model's DividerIdx and lets the base refresh the mode and
 * nominal labels. Then, in free-running mode, it pins the divider to 65536 and disables the box.
 */
using System;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using SysConvert = System.Convert;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyWdtControlFull : CyWdtControl
    {
        private Label m_lblDivider;
        private NumericUpDown m_numDivider;

        #region Constructors

        public CyWdtControlFull()
        {
            m_lblDivider = new Label();

            m_lblDivider.AutoSize = true;
            m_lblDivider.BackColor = System.Drawing.Color.Transparent;
            m_lblDivider.ForeColor = System.Drawing.Color.Black;
            m_lblDivider.Location = new System.Drawing.Point(5, 62);
            m_lblDivider.Name = "m_lblDivider";
            m_lblDivider.Size = new System.Drawing.Size(100, 17);
            m_lblDivider.TabIndex = 4;
            m_lblDivider.Text = "Divider (16-bit):";

            // Placed in the row the base layout leaves free at y 59.
            m_numDivider = new NumericUpDown();

            m_numDivider.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_numDivider.Location = new System.Drawing.Point(115, 59);
            m_numDivider.Minimum = 1;
            m_numDivider.Maximum = 65536;
            m_numDivider.Name = "m_txtDivider";
            m_numDivider.Size = new System.Drawing.Size(55, 24);
            m_numDivider.TabIndex = 3;
            // Uses the inherited handler, so divider edits raise OnEditorDataChanged just like
            // mode changes.
            m_numDivider.ValueChanged += ValueChanged;

            Controls.Add(m_lblDivider);
            Controls.Add(m_numDivider);
        }

        #endregion

        #region Overriden methods

        /// <summary>
        /// Unhooks the divider first, then the base unhooks the mode combo.
        /// </summary>
        protected override void PreformDispose()
        {
            m_numDivider.ValueChanged -= ValueChanged;

            base.PreformDispose();
        }

        #endregion

        #region Properties

        protected override uint ConfigValue
        {
            // No DecimalPlaces are set, so Value is a whole number within 1 to 65536, which fits a
            // uint.
            get { return SysConvert.ToUInt32(m_numDivider.Value); }
        }

        #endregion

        protected override void PutModelDataInEditor()
        {
            CyM0S8ClockInfoWDT clockInfo = (CyM0S8ClockInfoWDT)Model.GetClockInfoQueryByID(SignalId);
            // DividerIdx must be within 1 to 65536, because NumericUpDown.Value throws
            // ArgumentOutOfRangeException outside Minimum and Maximum.
            m_numDivider.Value = clockInfo.DividerIdx;

            base.PutModelDataInEditor();

            // Checked after the base refresh, so the forced 65536 replaces the value just loaded.
            if (clockInfo.OperationMode == CyM0S8ClockInfoWDT.WDTMode.FREE_RUNNING_TIMER)
            {
                m_numDivider.Value = 65536;
                m_numDivider.Enabled = false;
            }
            else
            {
                m_numDivider.Enabled = true;
            }
        }
    }
}
