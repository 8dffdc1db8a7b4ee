using System;
using System.Diagnostics;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// An immutable pin: an owning instance, an index within it, and a name, with an optional
    /// electrode.
    /// </summary>
    [DebuggerDisplay("Name={Name} InstName={InstName} Index={Index}")]
    public class CyPin
    {
        /// <summary>
        /// Instance owner for this pin.
        /// </summary>
        private readonly CyEPinInstance m_inst;

        /// <summary>
        /// String representing the instance name of this pin.
        /// </summary>
        private readonly string m_instName;
        
        /// <summary>
        /// Index of the pin in the instance owner.
        /// </summary>
        private readonly int m_index;
        
        /// <summary>
        /// Name of the pin.
        /// </summary>
        private readonly string m_name;
        
        /// <summary>
        /// Electrode related with the pin.
        /// </summary>
        private readonly CyElectrode m_eltd;
        
        private CyPin()
        {   
        }

        /// <summary>
        /// Create a pin with custom name.
        /// </summary>
        public CyPin(CyEPinInstance inst, int index, string name) : this()
        {
            m_inst = inst;
            m_index = index;
            m_name = name;

            // The instance name is computed once here. An enum value missing from
            // GetPinInstanceName throws at construction.
            m_instName = GetPinInstanceName(m_inst);
        }
        
        /// <summary>
        /// Create a pin with default name.
        /// </summary>
        public CyPin(CyEPinInstance inst, int index) : this(inst, index, index.ToString())
        {
        }

        /// <summary>
        /// Create pin form pin array for connected electrodes.
        /// </summary>
        public CyPin(CyEPinInstance inst, int index, CyElectrode eltd) : this(inst, index, eltd.Name)
        {
            // Only this constructor sets the electrode; all other pins have a null Eltd.
            m_eltd = eltd;
        }
        
        /// <summary>
        /// Creates a dummy pin instanc. Useful for some special cases that require a
        /// pin that doesn't specify any instance owner but where we need to handle
        /// both cases, hence needing a dummy pin.
        /// </summary>
        /// <param name="name">Name of the dummy pin</param>
        /// <returns>A pin instance.</returns>
        public static CyPin CreateDummyPin(string name)
        {
            // A dummy pin uses None, so IsDummy is true and InstName is empty.
            return new CyPin(CyEPinInstance.None, 0, name);
        }

        /// <summary>
        /// Gets the pin instance owner.
        /// </summary>
        public CyEPinInstance Inst
        {
            get
            {
                return m_inst;
            }
        }

        /// <summary>
        /// Gets the instance name.
        /// </summary>
        public string InstName
        {
            get
            {
                return m_instName;
            }
        }

        /// <summary>
        /// Gets the pin index in the instance.
        /// </summary>
        public int Index
        {
            get
            {
                return m_index;
            }
        }

        /// <summary>
        /// Gets the pin name.
        /// </summary>
        public string Name
        {
            get
            {
                return m_name;
            }
        }

        /// <summary>
        /// Gets the CyElectrode instance reference..
        /// </summary>
        public CyElectrode Eltd
        {
            get
            {
                return m_eltd;
            }
        }

        /// <summary>
        /// Gets a value indicating wheater is a dummy pin (no instance owner).
        /// </summary>
        public bool IsDummy
        {
            get
            {
                return m_inst == CyEPinInstance.None;
            }
        }
        
        /// <summary>
        /// Gets the pin instance owner based on the electrode kind.
        /// </summary>
        /// <param name="eltd">Electrode to evaluate.</param>
        /// <param name="isDualChannel">If true, the widget contain two CSD blocks.</param>
        /// <returns>Instance owner the same electrode/pin type.</returns>
        public static CyEPinInstance GetPinInstance(CyElectrode eltd, bool isDualChannel)
        {
            var eltdType = eltd.ElectrodeType;
            switch (eltdType)
            {
                case CyEElectrodeType.Self:
                    // In dual-channel mode, self-capacitance pins are split by the widget's CSD
                    // block. Any other block throws.
                    if(isDualChannel)
                    {
                        var csdBlock = eltd.Widget.CsdBlock;
                        switch (csdBlock)
                        {
                            case CyECsdBlock.CSD0: return CyEPinInstance.Sns0;
                            case CyECsdBlock.CSD1: return CyEPinInstance.Sns1;
                            default:
                                throw new ArgumentException("block");
                        }
                    }
                    return CyEPinInstance.Sns;
                
                case CyEElectrodeType.MutualTx:
                    // TX pins are not split by block; they choose only between multiphase and
                    // regular, and the 2x variants apply in dual-channel mode.
                    if(isDualChannel)
                    {   // Dual block not multiphase
                        if (!eltd.Widget.IsMultiphaseTx)
                            return CyEPinInstance.Tx2x; 
                        return CyEPinInstance.Mptx2x;
                    }
                    if (!eltd.Widget.IsMultiphaseTx)
                        return CyEPinInstance.Tx; 
                    return CyEPinInstance.Mptx;
                
                case CyEElectrodeType.MutualRx:
                    if(isDualChannel)
                    {
                        var csdBlock = eltd.Widget.CsdBlock;
                        switch (csdBlock)
                        {
                            case CyECsdBlock.CSD0: return CyEPinInstance.Rx0;
                            case CyECsdBlock.CSD1: return CyEPinInstance.Rx1;
                            default:
                                throw new ArgumentException("block");
                        }
                    }
                    return CyEPinInstance.Rx;
                
                // Electrode types other than Self, MutualTx and MutualRx throw.
                default:
                    throw new ArgumentException("type");                
            }
        }

        /// <summary>
        /// Gets the instance name string used in the DRC message for a pin.
        /// </summary>
        /// <param name="inst">The pin instance.</param>
        /// <returns>Name of the instance as a string.</returns>
        private static string GetPinInstanceName(CyEPinInstance inst)
        {
            switch (inst)
            {
                case CyEPinInstance.None: return string.Empty;
                case CyEPinInstance.Sns: return "Sns";
                case CyEPinInstance.Sns0: return "Sns0";
                case CyEPinInstance.Sns1: return "Sns1";
                case CyEPinInstance.Tx: return "Tx";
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
                default:
                    throw new ArgumentException("inst");
            }
        }
    }
}
