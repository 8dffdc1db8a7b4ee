/*
 * Builds the pin layout for a set of electrodes. CyPin describes one pin: its instance group, its
 * index within that group, its name and, optionally, the electrode that owns it. CyPinData holds
 * one dedicated pin per electrode that uses one, plus an ordered IO list where ganged pins appear
 * again with comments, and it records where each electrode's IOs begin. SetPinParams then writes
 * per-group counts and comma-separated aliases into the settings. Initialize(list) must run before
 * Reinitialize does anything, and only the first call edits electrode properties.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;

namespace CapSense
{

    /// <summary>
    /// The pin descriptor
    /// </summary>
    [DebuggerDisplay("Name={Name} InstName={InstName} Index={Index}")]
    public class CyPin
    {
        private readonly CyEPinInstance m_inst;
        private readonly string m_instName;
        private readonly int m_index;
        private readonly string m_name;
        /// <summary>
        /// Stays null unless the electrode constructor is used; SetPinParams reads it for Rx pins.
        /// </summary>
        private readonly CyElectrode m_eltd;
        
        /// <summary>
        /// Initializes a CyPin class
        /// </summary>
        /// <param name="inst"></param>
        /// <param name="index"></param>
        /// <param name="name"></param>
        public CyPin(CyEPinInstance inst, int index, string name)
        {
            m_inst = inst;
            m_index = index;
            m_name = name;
            // The instance name is computed once here, so an instance missing from
            // GetPinInstanceName throws at construction.
            m_instName = GetPinInstanceName(m_inst);
        }

        /// <summary>
        /// Initializes a CyPin class
        /// </summary>        
        /// <param name="inst"></param>
        /// <param name="index"></param>
        public CyPin(CyEPinInstance inst, int index)
            : this(inst, index, index.ToString())
        {
        }

        /// <summary>
        /// Initializes a CyPin class
        /// </summary>             
        /// <param name="inst"></param>
        /// <param name="index"></param>
        /// <param name="eltd"></param>
        public CyPin(CyEPinInstance inst, int index, CyElectrode eltd)
            : this(inst, index, eltd.Name)
        {
            // Only this constructor records an electrode, and the pin's name becomes the
            // electrode's full name.
            m_eltd = eltd;
        }

        public static CyPin CreateDummyPin(string name)
        {
            // Instance None makes IsDummy true and InstName empty, and the index is fixed at 0.
            return new CyPin(CyEPinInstance.None, 0, name);
        }

        /// <summary>
        /// Pin instance
        /// </summary>
        public CyEPinInstance Inst
        {
            get { return m_inst; }
        }

        /// <summary>
        /// Pin instance name
        /// </summary>
        public string InstName
        {
            get { return m_instName; }
        }

        /// <summary>
        /// Pin index
        /// </summary>
        public int Index
        {
            get { return m_index; }
        }

        /// <summary>
        /// Pin name
        /// </summary>
        public string Name
        {
            get { return m_name; }
        }

        /// <summary>
        /// Electrode
        /// </summary>
        public CyElectrode Eltd
        {
            get { return m_eltd; }
        }

        /// <summary>
        /// Whether this is the "dummy" pin
        /// </summary>
        public bool IsDummy
        {
            get { return m_inst == CyEPinInstance.None; }
        }

        /// <summary>
        /// Gets pin distribution according to sensing method
        /// </summary>
        /// <param name="eltd"></param>
        /// <param name="isDualChannel"></param>
        /// <returns></returns>
        public static CyEPinInstance GetPinInstance(CyElectrode eltd, bool isDualChannel)
        {
            // Self electrodes map to Sns, or to Sns0/Sns1 by CSD block in dual-channel mode.
            // Receive electrodes map to Rx, Rx0 or Rx1 in the same way. Any block other than CSD0
            // or CSD1 throws.
            CyEElectrodeType eltdType = eltd.ElectrodeType;
            switch (eltdType)
            {
                case CyEElectrodeType.Self:
                    if (isDualChannel)
                    {
                        switch (eltd.Widget.CsdBlock)
                        {
                            case CyECsdBlock.CSD0: return CyEPinInstance.Sns0;
                            case CyECsdBlock.CSD1: return CyEPinInstance.Sns1;
                            default: throw new ArgumentException("block");
                        }
                    }
                    else
                    {
                        return CyEPinInstance.Sns;
                    }

                case CyEElectrodeType.MutualTx:
                    {
                        if (isDualChannel)
                        {
                            // In dual-channel mode the ISX test below is never reached, so an ISX
                            // transmit electrode gets Tx2x or Mptx2x rather than Lx.
                            return eltd.Widget.IsMultiphaseCsxTx ? CyEPinInstance.Mptx2x : CyEPinInstance.Tx2x;
                        }
                        
                        if (eltd.Widget.IsMultiphaseCsxTx)
                        {
                            return CyEPinInstance.Mptx;
                        }
                        if (eltd.Widget.IsIsx)
                        {
                            return CyEPinInstance.Lx;
                        }
                        return CyEPinInstance.Tx;
                    }

                case CyEElectrodeType.MutualRx:
                    if (isDualChannel)
                    {
                        switch (eltd.Widget.CsdBlock)
                        {
                            case CyECsdBlock.CSD0: return CyEPinInstance.Rx0;
                            case CyECsdBlock.CSD1: return CyEPinInstance.Rx1;
                            default: throw new ArgumentException("block");
                        }
                    }
                    else
                    {
                        return CyEPinInstance.Rx;
                    }

                default: 
                    throw new ArgumentException("type");
            }
        }

        private static string GetPinInstanceName(CyEPinInstance inst)
        {
            switch (inst)
            {
                case CyEPinInstance.None: return String.Empty;
                case CyEPinInstance.Sns: return "Sns";
                case CyEPinInstance.Sns0: return "Sns0";
                case CyEPinInstance.Sns1: return "Sns1";
                case CyEPinInstance.Tx: return "Tx";
                case CyEPinInstance.Lx: return "Lx";
                case CyEPinInstance.Rx: return "Rx";
                case CyEPinInstance.Mptx: return "Mptx";
                case CyEPinInstance.Tx2x: return "Tx2x";
                case CyEPinInstance.Rx0: return "Rx0";
                case CyEPinInstance.Rx1: return "Rx1";
                case CyEPinInstance.Mptx2x: return "Mptx2x";
                case CyEPinInstance.Shield: return "Shield";
                case CyEPinInstance.Shield0: return "Shield0";
                case CyEPinInstance.Shield1: return "Shield1";
                case CyEPinInstance.AdcInput: return "AdcInput";
                default: throw new ArgumentException("inst");
            }
        }
    }

    /// <summary>
    /// Combines pin and comment for it in one object
    /// </summary>
    [DebuggerDisplay("Name={Pin.Name}")]
    public class CyIo
    {
        public readonly CyPin Pin;
        public readonly string Comment;

        /// <summary>
        /// The comment defaults to the pin name.
        /// </summary>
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

    /// <summary>
    /// The list itself holds only dedicated electrode pins, in electrode order; IoList adds ganged
    /// references on top of them.
    /// </summary>
    public class CyPinData : List<CyPin>
    {
        /// <summary>
        /// Marks an electrode whose IOs are another electrode's pin; step 3 resolves it to that
        /// pin's position in IoList.
        /// </summary>
        private const int PIN_INDEX_UNKNOWN = -1;

        private readonly List<CyIo> m_ioList = new List<CyIo>();
        private readonly CySettings m_settings;
        private List<CyElectrode> m_electrodes;
        /// <summary>
        /// The next free index per instance group. Reset seeds every enum value with 0.
        /// </summary>
        private readonly Dictionary<CyEPinInstance, int> m_pinCounts = new Dictionary<CyEPinInstance, int>();

        public CyPinData(CySettings settings)
        {
            m_settings = settings;
        }

        public List<CyIo> IoList
        {
            get { return m_ioList; }
        }

        public void Initialize(List<CyElectrode> electrodes)
        {
            m_electrodes = electrodes;
            // Fixup mode edits the electrodes: it forces dedicated pins and drops ganged names
            // that match no pin.
            Initialize(true);
        }

        public void Reinitialize()
        {
            // Rebuilds from the stored electrodes without editing their properties.
            Initialize(false);
        }

        private void Initialize(bool fixup)
        {
            if (m_electrodes == null)
                return;

            // Clearing first keeps repeated initialization from piling up pins and IOs.
            Reset();

            // Step 1. Fixup electrodes, create dedicated pins for electrodes

            foreach (var eltd in m_electrodes)
            {
                // An electrode with nothing ganged is given its own pin, so it ends with at least
                // one.
                if (fixup && eltd.Properties.GangedPins.Count == 0)
                    eltd.Properties.UseDedicatedPin = true;

                if (eltd.Properties.UseDedicatedPin)
                {
                    var isDualChannel = m_settings.IsDualChannelEnabled(eltd.Widget.Mode);
                    var pinInst = CyPin.GetPinInstance(eltd, isDualChannel);
                    // Indices count per group in electrode order, so two Sns electrodes get 0 and
                    // 1 while the first Tx electrode still gets 0.
                    var pinIdx = AssignFreePinIndex(pinInst);
                    var pin = new CyPin(pinInst, pinIdx, eltd);
                    Add(pin);
                }
            }


            // This pass needs every dedicated pin from the pass above, because ganged names are
            // matched against the pins in this list.
            foreach (var eltd in m_electrodes)
            {
                // remove unconnected ganged names
                if (fixup)
                    eltd.Properties.GangedPins.RemoveAll(pinName => FindPinByName(pinName) == null);
                // Where this electrode's IOs start in m_ioList, taken before any of them are
                // appended.
                eltd.FirstPinIndex = m_ioList.Count;
                if (eltd.Properties.UseDedicatedPin)
                {
                    // Looks up the pin under the electrode's full name, which is the name the
                    // electrode constructor of CyPin gave it.
                    var pin = FindPinByName(eltd.Name);
                    if (pin != null)
                    {
                        m_ioList.Add(new CyIo(pin));    
                    }
                }
                // A foreign-pin electrode adds no IO of its own; its start index is found in step
                // 3 instead.
                if (UseForeignPin(eltd))
                {
                    eltd.FirstPinIndex = PIN_INDEX_UNKNOWN;
                }
                else
                {
                    foreach (string pinName in eltd.Properties.GangedPins)
                    {
                        CyPin pin = FindPinByName(pinName);
                        if (pin != null)
                        {
                            // For example, "Button1_Sns0 ganged to Button0_Sns0" marks a pin
                            // reused by a second electrode.
                            string comment = String.Format("{0} ganged to {1}", pinName, eltd.Name);
                            m_ioList.Add(new CyIo(pin, comment));
                        }
                    }
                }
            }

            // Step 3. Fixup those pins that are not in this IO
            foreach (var eltd in m_electrodes)
            {
                // Only foreign-pin electrodes hold -1 here, and UseForeignPin required exactly one
                // ganged name, so index 0 exists. FindIndex returns -1 if that pin never reached
                // IoList.
                if (eltd.FirstPinIndex == -1)
                {
                    string pinName = eltd.Properties.GangedPins[0]; // using first one
                    eltd.FirstPinIndex = m_ioList.FindIndex(io => io.Pin.Name == pinName);
                }
            }

            // Update pin names
            foreach (var eltd in m_electrodes)
                eltd.Properties.UpdateSelectedPins();
        }

        /// <summary>
        /// True only for a single-electrode widget with no dedicated pin and exactly one ganged
        /// pin.
        /// </summary>
        private static bool UseForeignPin(CyElectrode eltd)
        {
            return !eltd.Properties.UseDedicatedPin && eltd.Widget.ElectrodeCount == 1 &&
                    eltd.Properties.GangedPins.Count == 1;
        }

        private void Reset()
        {
            Clear();
            m_ioList.Clear();
            m_pinCounts.Clear();
            // Seeding every enum value keeps AssignFreePinIndex's dictionary indexer from missing
            // a key.
            foreach (CyEPinInstance i in Enum.GetValues(typeof(CyEPinInstance)))
                m_pinCounts.Add(i, 0);
        }

        private int AssignFreePinIndex(CyEPinInstance inst)
        {
            // The post-increment returns the current count and then reserves it, so each call
            // yields 0, 1, 2, … per group.
            return m_pinCounts[inst]++;
        }

        private CyPin FindPinByName(string pinName)
        {
            // Returns the first pin with that exact name, or null if there is none.
            return Find(pin => pin.Name == pinName);
        }

        /// <summary>
        /// Sets defined pins names
        /// </summary>
        public void SetPinParams(bool hasAdcPins)
        {
            // enumerate pins distribution
            int csd0PinCount = 0;
            int csd1PinCount = 0;
            int csxPinCountTx = 0;
            int csxPinCountRx = 0;
            int isxPinCountLx = 0;
            int isxPinCountRx = 0;
            int csxPinCountRx0 = 0;
            int csxPinCountRx1 = 0;
            int csxPinCountMptx = 0;

            // One builder per alias group, each collecting pin names in list order. CSX and ISX Rx
            // pins share one builder even though they are counted separately.
            var sbSns0 = new StringBuilder();
            var sbSns1 = new StringBuilder();
            var sbTx = new StringBuilder();
            var sbRx = new StringBuilder();
            var sbLx = new StringBuilder();
            var sbMptx = new StringBuilder();
            var sbRx0 = new StringBuilder();
            var sbRx1 = new StringBuilder();

            // With no pins and no ADC pins, one placeholder CSD0 pin named "DummyWidget_Sns0" is
            // counted.
            if (Count == 0 && !hasAdcPins)
            {
                csd0PinCount++;
                sbSns0.AppendFormat("{0}_Sns0", "DummyWidget");
            }

            foreach (var pin in this)
            {
                StringBuilder sb = null;
                switch (pin.Inst)
                {
                    case CyEPinInstance.Sns:
                    // Sns and Sns0 share the CSD0 count and alias; Tx and Tx2x, and Mptx and
                    // Mptx2x, likewise share theirs.
                    case CyEPinInstance.Sns0:
                        csd0PinCount++;
                        sb = sbSns0;
                        break;
                    case CyEPinInstance.Sns1:
                        csd1PinCount++;
                        sb = sbSns1;
                        break;
                    case CyEPinInstance.Tx:
                    case CyEPinInstance.Tx2x:
                        csxPinCountTx++;
                        sb = sbTx;
                        break;
                    case CyEPinInstance.Lx:
                        isxPinCountLx++;
                        sb = sbLx;
                        break;
                    case CyEPinInstance.Rx:
                        // Splits Rx pins by the owning widget: CSX widgets go to the CSX count and
                        // all others to the ISX count. This relies on Eltd, which Initialize
                        // always sets.
                        if (pin.Eltd.Widget.IsCsx)
                            csxPinCountRx++;
                        else
                            isxPinCountRx++;
                        sb = sbRx;
                        break;
                    case CyEPinInstance.Mptx:
                    case CyEPinInstance.Mptx2x:
                        csxPinCountMptx++;
                        sb = sbMptx;
                        break;
                    case CyEPinInstance.Rx0:
                        csxPinCountRx0++;
                        sb = sbRx0;
                        break;
                    case CyEPinInstance.Rx1:
                        csxPinCountRx1++;
                        sb = sbRx1;
                        break;
                    default:
                        // Instances that GetPinInstance never returns, such as shield or ADC
                        // inputs, throw here.
                        throw new ArgumentException("pinInst");
                }
                // A comma goes before every name except the first, giving "A_Tx,B_Tx".
                if (sb.Length > 0)
                    sb.Append(",");
                sb.Append(pin.Name);
            }

            m_settings.Csd0PinCount = csd0PinCount;
            m_settings.Csd1PinCount = csd1PinCount;
            m_settings.CsxPinCountTx = csxPinCountTx;
            m_settings.CsxPinCountRx = csxPinCountRx;
            m_settings.IsxPinCountLx1 = isxPinCountLx;
            m_settings.IsxPinCountRx = isxPinCountRx;
            m_settings.Csx0PinCountRx = csxPinCountRx0;
            m_settings.Csx1PinCountRx = csxPinCountRx1;
            m_settings.CsxPinCountMptx = csxPinCountMptx;
            m_settings.Csd0PinAlias = sbSns0.ToString();
            m_settings.Csd1PinAlias = sbSns1.ToString();
            m_settings.CsxPinAliasTx = sbTx.ToString();
            // CsxPinAliasRx receives the Rx names of both CSX and ISX widgets, because they share
            // one builder.
            m_settings.CsxPinAliasRx = sbRx.ToString();
            m_settings.IsxPinAliasLx1 = sbLx.ToString();
            m_settings.Csx0PinAliasRx = sbRx0.ToString();
            m_settings.Csx1PinAliasRx = sbRx1.ToString();
            m_settings.CsxPinAliasMptx = sbMptx.ToString();
        }

        /// <summary>
        /// Get count of required IO pins
        /// </summary>
        /// <returns></returns>
        public int GetRequiredPinsCount()
        {
            // Starts from the dedicated pins. If both shield counts are 0, then 5 pins with CSD
            // widgets, no tanks and no dual channel, plus CSX widgets, give 5 + 1 + 2 = 8.
            var req = Count;
            if (m_settings.HasCsdWidgets)
            {
                req += m_settings.GetCsdTotalShieldPinCount(CyECsdBlock.CSD0);
                req += m_settings.GetCsdTotalShieldPinCount(CyECsdBlock.CSD1);

                // A tank pin needs both the shield and its tank enabled; the CSD1 tank is also
                // counted only in dual-channel mode.
                if (m_settings.Csd0ShieldEnable && m_settings.Csd0ShieldTankEnable)
                {
                    ++req;
                }
                if (m_settings.Csd2xEnable && m_settings.Csd1ShieldEnable && m_settings.Csd1ShieldTankEnable)
                {
                    ++req;
                }

                // One pin for modulator and Ry
                ++req;

                //Pin for Modulaor in case of dual-channel mode
                if (m_settings.Csd2xEnable)
                {
                    ++req;
                }
            }
            if (m_settings.HasCsxWidgets || m_settings.HasIsxWidgets)
            {
                //Pin for internal node and IMO            
                req += 2;
            }
            return req;    
        }

        /// <summary>
        /// Gets enumerable for all ADC channels
        /// </summary>
        /// <returns></returns>
        public IEnumerable<CyPin> GetAdcPins()
        {
            if (m_settings.AdcEnable)
            {
                // Counts only real inputs, so indices stay contiguous. Four channels with the AMUX
                // on channel 1 give Ch0 index 0, a dummy Ch1, Ch2 index 1 and Ch3 index 2.
                var pinNumber = 0;
                for (int ch = 0; ch < m_settings.AdcTotalChannels; ch++)
                {
                    // At most one channel, the selected AMUX bus channel, becomes a dummy pin, and
                    // only when AMUX input is enabled.
                    bool isAmuxChannel = m_settings.AdcAmuxbInputEnable && 
                                         ch == m_settings.AdcSelectAmuxBusChannel;
                    var pinName = String.Format("Ch{0}", ch);
                    if (isAmuxChannel)
                    {
                        //dummy
                        yield return CyPin.CreateDummyPin(pinName);
                    }
                    else
                    {
                        yield return new CyPin(CyEPinInstance.AdcInput, pinNumber++, pinName);
                    }
                }
            }
        }

        public void SetAdcPinAlias()
        {
            // Lists only the non-dummy ADC pin names, separated by commas; the alias is empty when
            // ADC is disabled.
            var sb = new StringBuilder();
            foreach (var pin in GetAdcPins())
            {
                if (pin.IsDummy)
                    continue;

                if (sb.Length > 0)
                    sb.Append(",");
                sb.Append(pin.Name);
            }
            m_settings.AdcPinAlias = sb.ToString();
        }
    }
} //namespace CapSense
