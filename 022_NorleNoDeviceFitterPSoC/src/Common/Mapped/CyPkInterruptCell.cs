using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapper;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    /// <summary>
    /// Interrupt controller input, holding its priority, trigger type and whether it must work in
    /// deep sleep.
    /// </summary>
    [CyTypeMapper]
    [Guid("21C95063-854E-4f48-B254-FB10A630B7A0")]
    [CySerializable(Version=2u)]
    internal class CyPkInterruptCell : CyPkCell
    {
        [Guid("442C2A3B-CC63-44c3-AA1E-3E93543B0822")]
        [CyTypeMapper]
        public enum InterruptType
        {
            EDGE = 0,
            LEVEL = 1,
            LEGACY = 2, // Equivalent to having an IRQ structure and asking for AUTODETECT
            AUTODETECT = 3, // When they want autodetect, we said we could derive it.
            // Other names the mapper and the families use for the edge type (its edge detector).
            // (CONSTANT: the PSoC 4 bitstream's check of routed edge-triggered interrupts, as its message names them.)
            RISING_EDGE = EDGE, EDGE_RISING = EDGE, DETECT = EDGE, CONSTANT = EDGE,
            // The kind the PSoC 3/5 mapper's SAR check refuses beside the four a design's interrupt type
            // property selects (the property is read as a 2-bit number, so a design read in never gives it).
            BUILTIN = 4

        }
        public readonly int Priority;
        public readonly InterruptType IntType;
        public readonly bool DeepsleepRequired;

        public CyPkInterruptCell(DralaLix design, CyName name, int priority, InterruptType intType, bool deepsleep) : base(design, design.CompDefMgr.Locate("interrupt"), name)
        {
            Priority = priority;
            IntType = intType;
            DeepsleepRequired = deepsleep;
        }

        /// <summary>
        /// Used to support data deserialization.
        /// </summary>
        /// <param name="ar"></param>
        protected CyPkInterruptCell(CyArchiver ar) : base(ar) {
            // Archives written before IntType existed load as LEGACY, which resolves to edge or
            // level from the source driver.
            IntType = InterruptType.LEGACY; //will be updated if needed when serialized in!
        }

        public CyPkCompDefInterruptCell MyCompDef
        {
            get
            {
                return (CyPkCompDefInterruptCell)CompDef;
            }
        }
        public CySignal Interrupt
        {
            get
            {
                return GetSignal(MyCompDef.Interrupt);
            }
            set
            {
                SetSignal(value, MyCompDef.Interrupt);
            }
        }

        public override bool IsUnused
        {
            get
            {
                // Counts as unused when the input is unconnected, has no driver, or is tied to
                // constant zero.
                return Interrupt == null || Interrupt.Source == null || Interrupt.IsZero;
            }
        }

        /// <summary>
        /// Turns LEGACY and AUTODETECT into a concrete EDGE or LEVEL. Explicit EDGE and LEVEL pass
        /// through unchanged.
        /// </summary>
        public static InterruptType GetIntrTypeFromCell(CyPkInterruptCell cell)
        {
            switch(cell.IntType)
            {
                case InterruptType.EDGE:
                case InterruptType.LEVEL:
                    return cell.IntType;
                case InterruptType.LEGACY:
                case InterruptType.AUTODETECT:
                    {
                        if (cell.Interrupt != null && cell.Interrupt.Source != null)
                        {
                            // A fixed-function block or logical-port driver is taken to give a
                            // level output, so it is treated as LEVEL.
                            if (cell.Interrupt.Source.Comp is CyPkFFBCell || //could be UDB with TC event
                                cell.Interrupt.Source.Comp is CyPkLogicalPort) // could even be an I/O with Timer/Counter event
                            {
                                return InterruptType.LEVEL;
                            }
                        }
                        // LEGACY with any other driver, or with none, falls back to EDGE quietly.
                        if (cell.IntType == InterruptType.LEGACY)
                        {
                            return InterruptType.EDGE;
                        }
                        // AUTODETECT that cannot be resolved emits a message and picks LEVEL. The
                        // method is static, so the app comes from global state.
                        CyApp currentApp = NorleNo.Common.Base.CyApp.GetCurrentApp(); //use global for static
                        pft.CantDetectIRQEdgeType(NorleNo.Device.FitLib.Tools.CyFitter.DsFitMsgMgr, currentApp.ExecutableName, cell.Name);
                        return InterruptType.LEVEL;
                    }
                default:                      
                    return InterruptType.LEVEL;
            }
        }
    }
}
