using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// Contains the sensor pin data used by the component.
    /// </summary>
    public class CyPinData : List<CyPin>
    {
        /// <summary>
        /// Pin index 'unknown' constant.
        /// </summary>
        private const int PIN_INDEX_UNKNOWN = -1;

        /// <summary>
        /// The settings parameter object.
        /// </summary>
        private readonly CySettings m_settings;

        /// <summary>
        /// The IO pin list.
        /// </summary>
        private readonly List<CyIo> m_ioList = new List<CyIo>();

        /// <summary>
        /// The counts of each sensor pin.
        /// </summary>
        private readonly Dictionary<CyEPinInstance, int> m_pinCounts = new Dictionary<CyEPinInstance, int>();

        /// <summary>
        /// The electrode collection. 
        /// </summary>
        private List<CyElectrode> m_electrodes;

        /// <summary>
        /// Initializes a new instance of the <see cref="CyPinData"/> class.
        /// </summary>
        /// <param name="settings">The settings parameter object.</param>
        public CyPinData(CySettings settings)
        {
            m_settings = settings;
        }

        /// <summary>
        /// Gets the IO pin list.
        /// </summary>
        public List<CyIo> IoList
        {
            get { return m_ioList; }
        }
        #region Initialize sensor pins.
        /// <summary>
        /// Initializes the object by the specified electrodes.
        /// </summary>
        /// <param name="electrodes">The electrodes.</param>
        public void Initialize(List<CyElectrode> electrodes)
        {
            m_electrodes = electrodes;
            // Fixup is only wanted on first load: it forces UseDedicatedPin on electrodes with no
            // ganged pins and drops ganged names that no longer match a pin.
            Initialize(true);   // Fixup electrode sensor settings.
        }

        /// <summary>
        /// Recreates the pin list based on the sensor selection settings stored in electrodes.
        /// </summary>
        public void Reinitialize()
        {
            // Runs after the user edits SelectedPins, so fixup is off and a cleared dedicated pin
            // or an unresolved ganged name is kept as set.
            Initialize(false);   // Do not fixup electrode sensor settings so that we respect what we just set.
        }

        /// <summary>
        /// Initializes the pin list based on the currently assigned electrodes.
        /// This has to be executed from top to bottom level.
        /// That is, each "selected pin list" must be built after "ganged" pins are finalized in a lower level.
        /// </summary>
        /// <param name="fixup">
        /// Specifies whether to fixup electrode sensor settings.
        /// This is useful when the electrode settings reference invalid pins, then we can automatically correct that condition.
        /// </param>
        private void Initialize(bool fixup)
        {
            // Initialize(List) has not run yet, so there is nothing to build; the current pin and
            // IO lists are left as they are.
            if (m_electrodes == null)
                return;
            // Every pass rebuilds from scratch, so the sub-index counters restart at zero and
            // indexes stay dense, e.g. three Sns0 pins get 0, 1 and 2.
            Reset();

            // 1. Build GLOBAL pin list from dedicated CY_PSOC4_SENSOR_IO pins.
            foreach (CyElectrode eltd in m_electrodes)
            {
                // Sanity check to ensure that "dedicated pin" is being used when there is no selected pin.
                if (fixup && eltd.Properties.GangedPins.Count == 0)
                    eltd.Properties.UseDedicatedPin = true;

                // Only dedicated pins go into this list, so a ganged name resolves only when it
                // matches another electrode's full name.
                if (eltd.Properties.UseDedicatedPin)
                {
                    // In dual-channel mode the pin instance can change, e.g. Sns0 or Sns1 instead
                    // of Sns, so counting has to be done per instance.
                    bool isDualChannel = m_settings.IsDualChannelEnabled(eltd.Widget.Mode);
                    var pinInst = CyPin.GetPinInstance(eltd, isDualChannel);
                    // Sub-indexes follow electrode order within each instance; reordering the
                    // electrodes renumbers the generated pins.
                    var pinSubIndex = AssignFreePinIndex(pinInst);
                    var pin = new CyPin(pinInst, pinSubIndex, eltd);
                    Add(pin);
                }
            }

            // 2. Fixup invalid ganged pin names.
            // 3. Build electrode mapped IO pin list from ALL CY_PSOC4_SENSOR_IO pins.
            foreach (CyElectrode eltd in m_electrodes)
            {
                // Remove those dead ganged pins.
                if (fixup)
                    eltd.Properties.GangedPins.RemoveAll(pinName => FindPinByName(pinName) == null);

                // The first IO for this electrode lands at the current end of the list, e.g. after
                // 3 earlier IOs it starts at index 3.
                eltd.FirstPinIndex = m_ioList.Count;

                // If UseDedicatedPin is set, then we add the dedicated pin as the first element for this electrode. 
                if (eltd.Properties.UseDedicatedPin)
                {
                    // The lookup can miss when the dedicated pin was not created, so the electrode
                    // then contributes no dedicated IO.
                    CyPin pin = FindPinByName(eltd.Name);
                    if (pin != null)
                        m_ioList.Add(new CyIo(pin));
                }

                // A single-electrode widget with exactly one ganged pin and no dedicated pin uses the foreign pin,
                // its index is resolved after all IO pins are collected.
                bool useForeignPin = UseForeignPin(eltd);
                // No IO entry is added for this electrode; it shares the other electrode's IO,
                // whose position is not known until every electrode has been walked.
                if (useForeignPin)
                {
                    eltd.FirstPinIndex = PIN_INDEX_UNKNOWN;
                }
                else
                {
                    // If there are ganged pins associated with this electrode, we need to add them here.
                    foreach (string pinName in eltd.Properties.GangedPins)
                    {
                        // Now we add up one by one all referenced pins from "other" electrodes.
                        CyPin pin = FindPinByName(pinName);
                        // Without fixup, names that don't resolve are skipped here but stay in
                        // GangedPins.
                        if (pin != null)
                        {
                            // A separate display name keeps a shared pin distinct in the IO list
                            // from the entry of its owning electrode.
                            string ioName = string.Format("{0} ganged to {1}", pinName, eltd.Name);
                            m_ioList.Add(new CyIo(pin, ioName));
                        }
                    }
                }
            }

            // 4. Electrodes that don't have a valid pins need to update the to be used pin index.
            foreach (CyElectrode eltd in m_electrodes)
            {
                // This has to wait until the IO list is complete. FindIndex returns -1 when the
                // foreign pin is not in the list, so the index stays unknown in that case.
                if (eltd.FirstPinIndex == PIN_INDEX_UNKNOWN)
                {
                    // We found earlier the foreign pin from "other" electrode, now find the index of it.
                    string pinName = eltd.Properties.GangedPins[0];
                    // Matches the first IO with that pin name, which is the owning electrode's
                    // dedicated entry when it exists.
                    eltd.FirstPinIndex = m_ioList.FindIndex(io => io.Pin.Name == pinName);
                }
            }

            // Selected pins are rebuilt last so the GUI list matches the dedicated and ganged
            // state after fixup.
            foreach (CyElectrode eltd in m_electrodes)
            {
                eltd.Properties.UpdateSelectedPins();
            }
        }

        /// <summary>
        /// Determines whether the specified electrode uses a foreign (ganged) pin instead of its own.
        /// </summary>
        /// <param name="eltd">The electrode.</param>
        private static bool UseForeignPin(CyElectrode eltd)
        {
            // All three conditions are required; a multi-electrode widget, or more than one ganged
            // pin, takes the normal ganged path.
            return (!eltd.Properties.UseDedicatedPin) &&
                (eltd.Widget.ElectrodeCount == 1) &&
                (eltd.Properties.GangedPins.Count == 1);
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        private void Reset()
        {
            Clear();
            m_ioList.Clear();
            m_pinCounts.Clear();
            // Every enum value is seeded with zero, so the indexer in AssignFreePinIndex never
            // misses a key.
            foreach (CyEPinInstance pinInst in Enum.GetValues(typeof(CyEPinInstance)))
                m_pinCounts.Add(pinInst, 0);
        }

        /// <summary>
        /// Assigns the free pin index.
        /// </summary>
        /// <param name="inst">The instance.</param>
        /// <returns></returns>
        private int AssignFreePinIndex(CyEPinInstance inst)
        {
            // Post-increment returns the current count and then bumps it, so the first pin of each
            // instance gets 0.
            return m_pinCounts[inst]++;
        }

        /// <summary>
        /// Finds the pin by name.
        /// </summary>
        /// <param name="pinName">Pin name.</param>
        /// <returns>.</returns>
        private CyPin FindPinByName(string pinName)
        {
            return Find(pin => pin.Name == pinName);
        }
        #endregion
        #region Initialize pseudo pin to support resource unassignment.
        /// <summary>
        /// Adds the dummy pin so that gui has something to show and code generator has something to iterate.
        /// </summary>
        /// <param name="eltdName">Name of the eltd.</param>
        public void AddDummyPin(string eltdName)
        {
            // Clears all real pins first, so the dummy pin is the only entry in both lists.
            Reset();
            CyPin pin = CyPin.CreateDummyPin(eltdName);
            Add(pin);
            m_ioList.Add(new CyIo(pin));
        }
        #endregion
        #region Update the component's pin parameters (alias, count, CM3 strings).
        /// <summary>
        /// Sets the pin parameters.
        /// This is to called to initialize parameter values, so that template can use, also we'll link
        /// the parameters to symbol, and they can be updated whenever pin routing changes.
        /// We only bother sensor pins (CSD/CSX) and ADC pins. There are also dedicated pins which are all fixed single pins.
        /// </summary>
        public void SetPinParams()
        {
            //New CP Param Names
            int csd0PinCount = 0;
            int csd1PinCount = 0;
            int csxPinCountTx = 0;
            int csxPinCountRx = 0;
            int csx0PinCountRx = 0;
            int csx1PinCountRx = 0;
            int csxPinCountMptx = 0;

            StringBuilder csd0PinAlias = new StringBuilder();
            StringBuilder csd1PinAlias = new StringBuilder();
            StringBuilder csxPinAliasTx = new StringBuilder();
            StringBuilder csxPinAliasRx = new StringBuilder();
            StringBuilder csx0PinAliasRx = new StringBuilder();
            StringBuilder csx1PinAliasRx = new StringBuilder();
            StringBuilder csxPinAliasMptx = new StringBuilder();

            // Counts and aliases cover only real sensor pins; ADC pins are handled in
            // SetAdcPinAlias.
            foreach (CyPin pin in this)
            {
                StringBuilder sb = null;
                // Sns and Sns0, Tx and Tx2x, and Mptx and Mptx2x each share one counter and one
                // alias list.
                switch (pin.Inst)
                {
                    case CyEPinInstance.Sns:
                    case CyEPinInstance.Sns0:
                        csd0PinCount++;
                        sb = csd0PinAlias;
                        break;

                    case CyEPinInstance.Sns1:
                        csd1PinCount++;
                        sb = csd1PinAlias;
                        break;

                    case CyEPinInstance.Tx:
                    case CyEPinInstance.Tx2x:
                        csxPinCountTx++;
                        sb = csxPinAliasTx;
                        break;

                    case CyEPinInstance.Rx:
                        csxPinCountRx++;
                        sb = csxPinAliasRx;
                        break;

                    case CyEPinInstance.Mptx:
                    case CyEPinInstance.Mptx2x:
                        csxPinCountMptx++;
                        sb = csxPinAliasMptx;
                        break;

                    case CyEPinInstance.Rx0:
                        csx0PinCountRx++;
                        sb = csx0PinAliasRx;
                        break;

                    case CyEPinInstance.Rx1:
                        csx1PinCountRx++;
                        sb = csx1PinAliasRx;
                        break;

                    default:
                        // Any instance not listed here, such as Adc or a dummy pin, makes this
                        // method throw.
                        throw new ArgumentException("pinInst");
                }
                // Names are joined with ", ", e.g. "B_Sns0, B_Sns1"; a bucket with no pins yields
                // an empty string.
                if (sb.Length > 0)
                    sb.Append(", ");
                sb.Append(pin.Name);
            }

            //----------New CP Params-----------

            m_settings.Csd0PinCount = csd0PinCount;
            m_settings.Csd1PinCount = csd1PinCount;
            m_settings.CsxPinCountTx = csxPinCountTx;
            m_settings.CsxPinCountRx = csxPinCountRx;
            m_settings.Csx0PinCountRx = csx0PinCountRx;
            m_settings.Csx1PinCountRx = csx1PinCountRx;
            m_settings.CsxPinCountMptx = csxPinCountMptx;

            m_settings.Csd0PinAlias = csd0PinAlias.ToString();
            m_settings.Csd1PinAlias = csd1PinAlias.ToString();
            m_settings.CsxPinAliasTx = csxPinAliasTx.ToString();
            m_settings.CsxPinAliasRx = csxPinAliasRx.ToString();
            m_settings.Csx0PinAliasRx = csx0PinAliasRx.ToString();
            m_settings.Csx1PinAliasRx = csx1PinAliasRx.ToString();
            m_settings.CsxPinAliasMptx = csxPinAliasMptx.ToString();
        }

        /// <summary>
        /// Gets the required pin counts.
        /// This is to be called by ResourceAPI report.
        /// </summary>
        public int GetRequiredPinsCount()
        {
            // Starts from the sensor pins in this list; ganged IOs reuse those pins and add
            // nothing.
            int totalPinCount = Count;

            if (m_settings.HasCsdWidgets)
            {
                // Each shield tank pin is counted only when both shield and tank are enabled, and
                // the CSD1 tank also needs 2x mode. One COMMON_TX pin is always added when there
                // are CSD widgets.
                totalPinCount
                    += m_settings.GetCsdTotalShieldPinCount(CyECsdBlock.CSD0)
                    + m_settings.GetCsdTotalShieldPinCount(CyECsdBlock.CSD1)
                    + (m_settings.Csd0ShieldEnable && m_settings.Csd0ShieldTankEnable ? 1 : 0)
                    + (m_settings.Csd2xEnable && m_settings.Csd1ShieldEnable && m_settings.Csd1ShieldTankEnable ? 1 : 0)
                    + 1; // COMMON_TX.

                if (m_settings.Csd2xEnable)
                {
                    // EXTRA_TX 2X.
                    totalPinCount++;
                }
            }

            if (m_settings.HasCsxWidgets)
            {
                // Two extra pins are counted whenever any CSX widget exists, whatever the sensor
                // count.
                totalPinCount += 2; // TX_CLK & TX_DATA always reserved for CSX_INTF.
            }
            return totalPinCount;
        }

        /// <summary>
        /// Gets the ADC pin collection.
        /// </summary>
        public IEnumerable<CyPin> GetAdcPins()
        {
            if (m_settings.AdcEnable)
            {
                int adcInputIdx = 0; // keep ADC pin idx order as per available order for diagrams.
                // Channel names use the channel index, while real pins take a separate counter, so
                // indexes skip the AMUXBUS channel. For example, with 3 channels and channel 1 on
                // AMUXBUS, Ch0 and Ch2 get pin indexes 0 and 1.
                for (int chIdx = 0; chIdx < m_settings.AdcTotalChannels; chIdx++)
                {
                    // The channel routed to AMUXBUS gets a dummy pin.
                    bool isAmuxbPin = m_settings.AdcAmuxbInputEnable && (chIdx == m_settings.AdcSelectAmuxBusChannel);
                    string name = string.Format("Ch{0}", chIdx);
                    // The dummy pin keeps the channel listed but takes no ADC pin index.
                    if (isAmuxbPin)
                        yield return CyPin.CreateDummyPin(name);
                    else
                        yield return new CyPin(CyEPinInstance.AdcInput, adcInputIdx++, name);
                }
            }
        }

        /// <summary>
        /// Sets the ADC pin parameter aliases.
        /// </summary>
        public void SetAdcPinAlias()
        {
            StringBuilder sb = new StringBuilder();
            foreach (CyPin pin in GetAdcPins())
            {
                // The AMUXBUS channel has no physical pin, so it gets no alias.
                if (pin.IsDummy)
                    continue;

                if (sb.Length > 0)
                    sb.Append(", ");
                sb.Append(pin.Name);
            }
            m_settings.AdcPinAlias = sb.ToString();
        }
        #endregion
    }
}
