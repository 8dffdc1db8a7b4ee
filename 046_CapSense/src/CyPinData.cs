/*
 * Builds the pin list for a set of electrodes and publishes per-category pin counts and
 * comma-joined name lists into CySettings. CyPin is an immutable pin: a pin-instance category, an
 * index within that category and a name. CyPinData, itself a List<CyPin>, holds one pin per
 * electrode that uses a dedicated pin. It then builds IoList in electrode order, each electrode's
 * own pin followed by its ganged pins, and records where each electrode's entries begin in
 * FirstPinIndex. SetPinParams and SetAdcPinAlias read the resulting list, and the ADC channels
 * from GetAdcPins, to fill the settings. Initialize(electrodes) must run before Reinitialize does
 * anything.
 */
namespace CapSense
{
    using System;
    using System.Linq;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Text;

    /// <summary>
    /// Immutable pin; InstName is derived from the instance category once, in the constructor.
    /// </summary>
    [DebuggerDisplay ("Name={Name} InstName={InstName} Index={Index}")]
    public class CyPin
    {
        private readonly CyEPinInstance m_inst;
        private readonly string m_instName;
        private readonly int m_index;
        private readonly string m_name;

        /// <summary>
        /// Set only by the electrode constructor; null for index-named and dummy pins.
        /// </summary>
        private readonly CyElectrode m_eltd;

        public CyPin(CyEPinInstance inst, int index, string name)
        {
            m_inst = inst;
            m_index = index;
            m_name = name;

            m_instName = GetPinInstanceName(m_inst);
        }

        /// <summary>
        /// The name defaults to the index as text, e.g. "3".
        /// </summary>
        public CyPin(CyEPinInstance inst, int index) : this(inst, index, index.ToString())
        {
        }

        /// <summary>
        /// The name is copied from eltd.Name at construction, so renaming the electrode later does
        /// not rename the pin.
        /// </summary>
        public CyPin(CyEPinInstance inst, int index, CyElectrode eltd) : this(inst, index, eltd.Name)
        {
            m_eltd = eltd;
        }

        /// <summary>
        /// A dummy pin has instance None, index 0 and an empty InstName, and IsDummy reports true.
        /// </summary>
        public static CyPin CreateDummyPin(string name)
        {
            return new CyPin(CyEPinInstance.None, 0, name);
        }

        public CyEPinInstance Inst { get { return m_inst; } }
        public string InstName { get { return m_instName; } }
        public int Index { get { return m_index; } }
        public string Name { get { return m_name; } }
        public CyElectrode Eltd { get { return m_eltd; } }
        public bool IsDummy { get { return m_inst == CyEPinInstance.None; } }

        /// <summary>
        /// Returns the appropriate pin instance that corresponds to the electrode type and widget mode.
        /// </summary>
        /// <param name="eltd">Electrode reference</param>
        /// <param name="isDualChannel">Flag whether to consider widget dual-channel</param>
        /// <returns>Pin instance</returns>
        public static CyEPinInstance GetPinInstance(CyElectrode eltd, bool isDualChannel)
        {
            // Chooses a category from the electrode type, the dual-channel flag and the widget.
            // For example, a dual-channel CSX column on block CSD1 gives Rx1, and a single-channel
            // ISX row gives Lx. For Tx rows the multiphase check runs before the ISX check. An
            // unknown block or type throws ArgumentException.
            switch (eltd.ElectrodeType)
            {
                case CyEElectrodeType.Self:   // note: applicable only for selfcap widgets
                    if (isDualChannel) // capsense (dual channel) -- widget.Configurations.DualChannelEnable
                    {
                        switch (eltd.Widget.CsdBlock)
                        {
                            case CyECsdBlock.CSD0:
                                return CyEPinInstance.Sns0;
                            case CyECsdBlock.CSD1:
                                return CyEPinInstance.Sns1;
                            default:
                                throw new ArgumentException("block");
                        }
                    }
                    // else - single channel proximity mode (Centroid), Buttons, Matrix widgets..
                    return CyEPinInstance.Sns;

                case CyEElectrodeType.MutualTx:
                    if (isDualChannel)
                    {
                        return (eltd.Widget.IsMultiphaseCsxTx) ? CyEPinInstance.Mptx2x : CyEPinInstance.Tx2x; 
                    }
                    // single channel proximity mode (Centroid), Buttons, Matrix widgets, csx
                    
                    if (eltd.Widget.IsMultiphaseCsxTx)
                    {
                        return CyEPinInstance.Mptx;
                    }
                    return eltd.Widget.IsIsx ? CyEPinInstance.Lx : CyEPinInstance.Tx;

                case CyEElectrodeType.MutualRx:    // note: applicable only for csx / isx widgets
                    if (isDualChannel) // capsense-csx / isx (dual channel) -- widget.Configurations.DualChannelEnable
                    {
                        switch (eltd.Widget.CsdBlock)
                        {
                            case CyECsdBlock.CSD0:
                                return CyEPinInstance.Rx0;
                            case CyECsdBlock.CSD1:
                                return CyEPinInstance.Rx1;
                            default:
                                throw new ArgumentException("block");
                        }
                    }
                    // else - single channel csx widget
                    return CyEPinInstance.Rx; 
                default:
                    throw new ArgumentException("type");
            }
        }

        private static string GetPinInstanceName(CyEPinInstance inst)
        {
            // Covers every category, including the Shield ones and AdcInput, which GetPinInstance
            // never returns; an unlisted value throws ArgumentException.
            switch (inst)
            {
                case CyEPinInstance.None:
                    return string.Empty;
                case CyEPinInstance.Sns:
                    return "Sns";
                case CyEPinInstance.Sns0:
                    return "Sns0";
                case CyEPinInstance.Sns1:
                    return "Sns1";
                case CyEPinInstance.Tx:
                    return "Tx";
                case CyEPinInstance.Lx:
                    return "Lx";
                case CyEPinInstance.Rx:
                    return "Rx";
                case CyEPinInstance.Mptx:
                    return "Mptx";
                case CyEPinInstance.Tx2x:
                    return "Tx2x";
                case CyEPinInstance.Rx0:
                    return "Rx0";
                case CyEPinInstance.Rx1:  
                    return "Rx1";
                case CyEPinInstance.Mptx2x:
                    return "Mptx2x";
                case CyEPinInstance.Shield:
                    return "Shield";
                case CyEPinInstance.Shield0:
                    return "Shield0";
                case CyEPinInstance.Shield1:
                    return "Shield1";
                case CyEPinInstance.AdcInput:
                    return "AdcInput";
                default:
                    throw new ArgumentException("inst");
            }
        }
    }

    /// <summary>
    /// One entry of IoList. A dedicated pin uses its own name as the comment, while a ganged entry
    /// is commented "&lt;pin&gt; ganged to &lt;electrode&gt;".
    /// </summary>
    [DebuggerDisplay("Name={Pin.Name}")]
    public class CyIo
    {
        public readonly CyPin Pin;
        public readonly string Comment;

        public CyIo(CyPin pin)
        {
            Pin = pin;
            Comment = pin.Name;
        }

        public CyIo(CyPin pin, string comment)
        {
            Pin = pin;
            Comment = comment;
        }
    }

    public class CyPinData : List<CyPin>
    {
        /// <summary>
        /// Temporary FirstPinIndex marker for an electrode whose only pin belongs to another
        /// electrode; it is resolved in the third pass of Initialize.
        /// </summary>
        private const int PIN_INDEX_UNKNOWN = -1;

        private readonly CySettings m_settings;
        private List<CyElectrode> m_electrodes;
        private readonly List<CyIo> m_ioList = new List<CyIo>();
        /// <summary>
        /// Next free index for each category; Reset fills in zero for every enum value, so
        /// AssignFreePinIndex never meets a missing key.
        /// </summary>
        private readonly Dictionary<CyEPinInstance, int> m_pinCounts = new Dictionary<CyEPinInstance, int>();

        public CyPinData(CySettings settings)
        {
            m_settings = settings;
        }

        public List<CyIo> IoList { get { return m_ioList; } }

        public void Initialize(List<CyElectrode> electrodes)
        {
            // Runs with fixup enabled, which may change electrode settings (UseDedicatedPin and
            // GangedPins); Reinitialize reuses the stored list without fixup.
            m_electrodes = electrodes;
            Initialize(true);
        }

        /// <summary>
        /// Reinitializes collection according to the current electrode settings.
        /// 
        /// This method can be used to recalculate the pin list when some pin settings
        /// are changed after the initial initialization. It does not change the ganged pin settings.
        /// If there are too many ganged pins for an electrode then they remain in the list and
        /// pins are just assigned to such an electrode.
        /// </summary>
        public void Reinitialize()
        {
            Initialize(false);
        }

        private void Initialize(bool fixup)
        {
            // Before Initialize(electrodes) has stored a list, this returns without clearing
            // anything.
            if (m_electrodes == null)
            {
                return;
            }

            Reset();

            foreach (CyElectrode eltd in m_electrodes)
            {
                // With fixup, an electrode with no ganged pins is forced onto a dedicated pin, so
                // every electrode ends up with at least one pin.
                if (fixup && eltd.Properties.GangedPins.Count == 0)
                {
                    eltd.Properties.UseDedicatedPin = true;
                }

                if (eltd.Properties.UseDedicatedPin)
                {
                    bool isDualChannel = m_settings.IsDualChannelEnabled(eltd.Widget.Mode);
                    CyEPinInstance pinInst = CyPin.GetPinInstance(eltd, isDualChannel);
                    // Indexes count up separately per category, e.g. three single-channel CSD
                    // electrodes get Sns 0, 1 and 2, and a following Tx electrode gets Tx 0.
                    int pinIndex = AssignFreePinIndex(pinInst);
                    CyPin pin = new CyPin(pinInst, pinIndex, eltd);
                    Add(pin);
                }
            }

            // This second pass runs after every dedicated pin exists, so a ganged name may refer
            // to an electrode later in the list.
            foreach (CyElectrode eltd in m_electrodes)
            {
                if (fixup)
                {
                    // With fixup, ganged names that match no pin are dropped; on Reinitialize they
                    // stay in the settings and are just skipped below.
                    eltd.Properties.GangedPins.RemoveAll(pinName => FindPinByName(pinName) == null);
                }

                // Points at the first IoList entry this electrode is about to add; it is
                // overwritten by the foreign-pin marker when UseForeignPin holds.
                eltd.FirstPinIndex = m_ioList.Count;

                if (eltd.Properties.UseDedicatedPin)
                {
                    CyPin pin = FindPinByName(eltd.Name);
                    if (pin != null)
                    {
                        m_ioList.Add(new CyIo(pin));
                    }
                }

                // Check whether to use the pin from a child widget. This situation is when there are only one
                // electrode of the same type in a parent widget. In such a case all pins from such an electrode
                // are always routed to child widget pins.
                if (UseForeignPin(eltd))
                {
                    // The single ganged pin is not added to IoList for this electrode; its index
                    // is looked up after all electrodes are processed.
                    eltd.FirstPinIndex = PIN_INDEX_UNKNOWN;
                }
                else
                {
                    foreach (string gangedPinName in eltd.Properties.GangedPins)
                    {
                        CyPin pin = FindPinByName(gangedPinName);
                        if (pin != null)
                        {
                            string comment = string.Format("{0} ganged to {1}", gangedPinName, eltd.Name);
                            m_ioList.Add(new CyIo(pin, comment));
                        }
                    }
                }
            }

            // Electrodes from a child widget are processed last.
            foreach (CyElectrode eltd in m_electrodes)
            {
                // Only UseForeignPin sets -1, because other electrodes get IoList.Count, which is
                // never negative. GangedPins therefore holds exactly one name here, and FindIndex
                // returns -1 if no IoList entry uses that pin.
                if (eltd.FirstPinIndex == -1) // marked as a foreign pin
                {
                    // Recalculate index in the IO list
                    string pinName = eltd.Properties.GangedPins[0];
                    eltd.FirstPinIndex = m_ioList.FindIndex(io => io.Pin.Name == pinName);
                }
            }
            
            foreach (CyElectrode eltd in m_electrodes)
            {
                // Runs last, after every FirstPinIndex is final.
                eltd.Properties.UpdateSelectedPins();
            }
        }

        private static bool UseForeignPin(CyElectrode eltd)
        {
            // A pin is foreign only when all three hold: no dedicated pin, the widget has exactly
            // one electrode, and exactly one ganged pin.
            return (!eltd.Properties.UseDedicatedPin
                    && eltd.Widget.ElectrodeCount == 1 
                    && eltd.Properties.GangedPins.Count == 1);
        }

        private void Reset()
        {
            // Clears the pins, the IO list and the index counters together, so a rebuild starts
            // from empty and indexes restart at 0.
            Clear();
            m_ioList.Clear();
            m_pinCounts.Clear();

            foreach (var inst in Enum.GetValues(typeof(CyEPinInstance)))
            {
                m_pinCounts.Add((CyEPinInstance)inst, 0);
            }
        }

        private int AssignFreePinIndex(CyEPinInstance inst)
        {
            // Returns the current count and then increments it, so the first pin of a category
            // gets 0.
            int value = m_pinCounts[inst];
            m_pinCounts[inst] = value + 1;
            return value;
        }

        private CyPin FindPinByName(string pinName)
        {
            // Returns the first pin with that exact name, or null.
            return Find(pin => pin.Name == pinName);
        }

        /// <summary>
        /// Walks the pins in list order, counts them per category and appends each name to that
        /// category's comma-joined alias, then writes every count and alias into the settings. For
        /// example, pins "Btn_Sns0" (Sns) and "Btn_Sns1" (Sns0) share the CSD0 bucket, giving
        /// Csd0PinCount = 2 and Csd0PinAlias = "Btn_Sns0,Btn_Sns1".
        /// </summary>
        public void SetPinParams(bool hasAdcPins)
        {
            int csd0PinCount = 0;
            int csd1PinCount = 0;
            int csxPinCountTx = 0;
            int isxPinCountLx1 = 0;
            int isxPinCountLx2 = 0;
            int csx0PinCountRx = 0;
            int csx1PinCountRx = 0;
            int csxPinCountRx = 0;
            int isxPinCountRx = 0;
            int csxPinCountMptx = 0;

            var csd0PinAlias = new StringBuilder();
            var csd1PinAlias = new StringBuilder();
            var csxPinAliasTx = new StringBuilder();
            var isxPinAliasLx1 = new StringBuilder();
            var isxPinAliasLx2 = new StringBuilder();
            var csx0PinAliasRx = new StringBuilder();
            var csx1PinAliasRx = new StringBuilder();
            var csxPinAliasRx = new StringBuilder();
            var csxPinAliasMptx = new StringBuilder();

            // With no pins and no ADC pins, one synthetic CSD0 entry "DummyWidget_Sns0" is counted
            // so the Verilog ports stay defined.
            if (Count == 0 && !hasAdcPins)
            {
                // When CapSense component is used to route pins only, create dummy pins to deal with Verilog port
                // naming conflicts (undef additional ports).
                ++csd0PinCount;
                csd0PinAlias.AppendFormat("{0}_{1}", "DummyWidget", "Sns0");
            }

            foreach (CyPin pin in this)
            {
                StringBuilder currentPinAlias = null;

                switch (pin.Inst)
                {
                    case CyEPinInstance.Sns:
                    case CyEPinInstance.Sns0:
                        csd0PinCount++;
                        currentPinAlias = csd0PinAlias;
                        break;
                    case CyEPinInstance.Sns1:
                        csd1PinCount++;
                        currentPinAlias = csd1PinAlias;
                        break;
                    case CyEPinInstance.Tx:
                    case CyEPinInstance.Tx2x:
                        csxPinCountTx++;
                        currentPinAlias = csxPinAliasTx;
                        break;
                    case CyEPinInstance.Lx:    
                        //determining type of pin - digital COMP2 or analodg
                        string[] buf = m_settings.IsxDigPins.Split(',');
                        if (isxPinCountLx1 + isxPinCountLx2 < buf.Length)
                        {
                            string[] temp = buf[isxPinCountLx1 + isxPinCountLx2].Split('.');
                            if (temp.Length == 0)
                            {
                                break;
                            }
                            if (temp[0].Equals("2"))// use digital COMP2
                            {
                                isxPinCountLx1++;
                                currentPinAlias = isxPinAliasLx1;
                            }
                            else if (temp[0].Equals("3"))// use analog COMP3
                            {
                                isxPinCountLx2++;
                                currentPinAlias = isxPinAliasLx2;
                            }
                        }
                        else
                        {
                            currentPinAlias = isxPinAliasLx2;                            
                        }
                        break;
                    case CyEPinInstance.Rx:  
                        // Rx pins of CSX and ISX widgets are counted separately but share one
                        // alias list; this reads pin.Eltd, so it expects electrode-created pins.
                        if (pin.Eltd.Widget.IsCsx)
                        {
                            csxPinCountRx++;
                        }
                        else
                        {
                            isxPinCountRx++;
                        }
                        currentPinAlias = csxPinAliasRx;
                        break;
                    case CyEPinInstance.Mptx:
                    case CyEPinInstance.Mptx2x:
                        csxPinCountMptx++;
                        currentPinAlias = csxPinAliasMptx;
                        break;
                    case CyEPinInstance.Rx0:
                        csx0PinCountRx++;
                        currentPinAlias = csx0PinAliasRx;
                        break;
                    case CyEPinInstance.Rx1:
                        csx1PinCountRx++;
                        currentPinAlias = csx1PinAliasRx;
                        break;
                    default:
                        throw new ArgumentException("pinInst");
                }

                // Adds a comma only between names, so a single pin gives an alias with no
                // separator.
                if (currentPinAlias.Length > 0)
                {
                    currentPinAlias.Append(",");
                }
                currentPinAlias.Append(pin.Name);
            }

            // Every count and alias is written, including zeros and empty strings, replacing the
            // previous values.
            m_settings.Csd0PinCount = csd0PinCount;
            m_settings.Csd1PinCount = csd1PinCount;
            m_settings.CsxPinCountTx = csxPinCountTx;
            m_settings.CsxPinCountRx = csxPinCountRx;
            m_settings.IsxPinCountLx1 = isxPinCountLx1;
            m_settings.IsxPinCountLx2 = isxPinCountLx2;
            m_settings.IsxPinCountRx = isxPinCountRx;
            m_settings.Csx0PinCountRx = csx0PinCountRx;
            m_settings.Csx1PinCountRx = csx1PinCountRx;
            m_settings.CsxPinCountMptx = csxPinCountMptx;

            m_settings.Csd0PinAlias = csd0PinAlias.ToString();
            m_settings.Csd1PinAlias = csd1PinAlias.ToString();
            m_settings.CsxPinAliasTx = csxPinAliasTx.ToString();
            m_settings.CsxPinAliasRx = csxPinAliasRx.ToString();
            m_settings.IsxPinAliasLx1 = isxPinAliasLx1.ToString();
            m_settings.IsxPinAliasLx2 = isxPinAliasLx2.ToString();
            m_settings.Csx0PinAliasRx = csx0PinAliasRx.ToString();
            m_settings.Csx1PinAliasRx = csx1PinAliasRx.ToString();
            m_settings.CsxPinAliasMptx = csxPinAliasMptx.ToString();
        }

        public int GetRequiredPinsCount()
        {
            // Starts from the electrode pins and adds the CSD extras only when CSD widgets exist:
            // shield pins of both blocks, one tank pin per block with shield and tank enabled
            // (block 1 also needs Csd2xEnable), Vref, and one more when Csd2xEnable is set. CSX or
            // ISX widgets add 2. For example, 5 pins with CSD only and no shields or 2x give 6.
            int count = Count;

            if (m_settings.HasCsdWidgets)
            {
                count += m_settings.GetCsdTotalShieldPinCount(CyECsdBlock.CSD0);
                count += m_settings.GetCsdTotalShieldPinCount(CyECsdBlock.CSD1);
                if (m_settings.Csd0ShieldEnable && m_settings.Csd0ShieldTankEnable)
                {
                    ++count;
                }
                if (m_settings.Csd2xEnable && m_settings.Csd1ShieldEnable && m_settings.Csd1ShieldTankEnable)
                {
                    ++count;
                }
                // +1 for Vref
                ++count;
                if (m_settings.Csd2xEnable)
                {
                    ++count;
                }
            }

            if (m_settings.HasCsxWidgets || m_settings.HasIsxWidgets)
            {
                count += 2;
            }

            return count;
        }

        public IEnumerable<CyPin> GetAdcPins()
        {
            // Lazily yields one pin per ADC channel, named "Ch0", "Ch1" and so on, and nothing
            // when the ADC is disabled. The AMUXB-selected channel becomes a dummy that takes no
            // index. For example, 4 channels with channel 1 selected give Ch0 at index 0, a dummy
            // Ch1, Ch2 at index 1 and Ch3 at index 2.
            if (m_settings.AdcEnable)
            {
                int assignedIndex = 0;
                for (int i = 0; i < m_settings.AdcTotalChannels; ++i)
                {
                    bool isDummy = m_settings.AdcAmuxbInputEnable && i == m_settings.AdcSelectAmuxBusChannel;

                    string name = string.Format("Ch{0}", i);

                    if (isDummy)
                    {
                        yield return CyPin.CreateDummyPin(name);
                    }
                    else
                    {
                        yield return new CyPin(CyEPinInstance.AdcInput, assignedIndex, name);
                        ++assignedIndex;
                    }
                }
            }
        }

        public void SetAdcPinAlias()
        {
            var alias = new StringBuilder();

            // Dummy channels are skipped, so the example above gives "Ch0,Ch2,Ch3"; with the ADC
            // disabled the alias becomes empty.
            foreach (CyPin pin in GetAdcPins())
            {
                if (!pin.IsDummy)
                {
                    if (alias.Length > 0)
                    {
                        alias.Append(",");
                    }
                    alias.Append(pin.Name);
                }
            }

            m_settings.AdcPinAlias = alias.ToString();
        }
    }
}
