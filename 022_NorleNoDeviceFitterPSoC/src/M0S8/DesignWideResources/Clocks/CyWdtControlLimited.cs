/*
 * Watchdog editor variant where the divider is picked from a combo of power-of-two periods, and
 * ConfigValue is the selected index. PutModelDataInEditor first rebuilds that list from another
 * clock's actual period and the model's DividerIdx. It then runs the base refresh of the mode and
 * nominal labels.
 */
using System;
using System.Linq;
using System.Windows.Forms;

using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using Convert=System.Convert;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyWdtControlLimited : CyWdtControl
    {
        private Label m_lblPeriod;
        private ComboBox m_cboPeriod;

        #region Constructors

        public CyWdtControlLimited()
        {
            m_lblPeriod = new Label();

            m_lblPeriod.AutoSize = true;
            m_lblPeriod.BackColor = System.Drawing.Color.Transparent;
            m_lblPeriod.ForeColor = System.Drawing.Color.Black;
            m_lblPeriod.Location = new System.Drawing.Point(5, 62);
            m_lblPeriod.Name = "m_lblPeriod";
            m_lblPeriod.Size = new System.Drawing.Size(100, 17);
            m_lblPeriod.TabIndex = 4;
            m_lblPeriod.Text = "Period:";

            m_cboPeriod = new ComboBox();

            m_cboPeriod.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            m_cboPeriod.FormattingEnabled = true;
            m_cboPeriod.Location = new System.Drawing.Point(85, 59);
            m_cboPeriod.Name = "m_cboPeriod";
            m_cboPeriod.Size = new System.Drawing.Size(85, 24);
            m_cboPeriod.DropDownStyle = ComboBoxStyle.DropDownList;
            m_cboPeriod.DropDownWidth = 200;
            m_cboPeriod.TabIndex = 3;
            // Uses the inherited handler, so a period choice raises OnEditorDataChanged;
            // PreformDispose removes it.
            m_cboPeriod.SelectedIndexChanged += ValueChanged;

            Controls.Add(m_lblPeriod);
            Controls.Add(m_cboPeriod);
        }

        #endregion

        #region Overriden methods

        protected override void PreformDispose()
        {
            m_cboPeriod.SelectedIndexChanged-= ValueChanged;

            base.PreformDispose();
        }

        #endregion

        #region Properties

        protected override uint ConfigValue
        {
            // Returns the index idx, not the cycle count it stands for.
            get { return ((CyComboItem<byte>) m_cboPeriod.SelectedItem).Item; }
        }

        #endregion

        protected override void PutModelDataInEditor()
        {
            UpdatePeriods();
            base.PutModelDataInEditor();
        }

        /// <summary>
        /// A fixed signal id selects the list length and cycle counts used in UpdatePeriods.
        /// </summary>
        private bool IsSrssLite
        {
            get { return SignalId == "0C5A9DA2-ABCF-49C5-BDF2-461FB7FBA6E1"; }
        }

        private void UpdatePeriods()
        {
            // Every option is a multiple of this clock entry's actual period in femtoseconds.
            var periodClkInfo = Model.GetClockInfoQueryByID("9A908CA6-5BB3-4db0-B098-959E5D90882B");
            double trimmedILO1periodFs = periodClkInfo.ActualPeriod;

            var clockInfo = (CyM0S8ClockInfoWDT)Model.GetClockInfoQueryByID(SignalId);
            int dividerIndex = (int) clockInfo.DividerIdx;

            m_cboPeriod.Items.Clear();
            
            // Lite ids get 16 options with 2^(idx+1) cycles (2 to 65536); others get 32 options
            // with 2^idx cycles (1 to 2^31). The int 1 << 31 is negative, but the uint cast gives
            // 2147483648. For example, a 25e9 fs period with idx 3 on a non-lite id is 8 cycles,
            // or 200e9 fs, shown as "200 µs".
            byte maxCount = (byte) (IsSrssLite ? 16 : 32);
            
            for (byte idx = 0; idx < maxCount; idx++)
            {
                uint cycCount = (uint) (IsSrssLite ? (1 << (idx + 1)) : (1 << idx));
                
                var item = new CyComboItem<byte>(idx, GetPeriodString(trimmedILO1periodFs * cycCount));
                m_cboPeriod.Items.Add(item);
            }

            // A DividerIdx outside the list falls back to the first option; setting SelectedIndex
            // after the Clear raises ValueChanged.
            m_cboPeriod.SelectedIndex = (dividerIndex >= 0 && dividerIndex < m_cboPeriod.Items.Count) ? dividerIndex : 0;
        }
    }
}
