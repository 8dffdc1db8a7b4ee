/*
 * Represents an instance of the p4rsbcell component with two resistor strings, R0 and R1, each
 * with top, tap and bottom signals. Every signal is read through the component definition's
 * matching port. Top and bottom can also be set, while the taps are read-only. For analog routing,
 * top and tap are reported as inputs and bottom as outputs, and partitioning is always allowed.
 */
namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    using System;
    using System.Runtime.InteropServices;

    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Device.FitterPSoC.Common.Mapped;
    using NorleNo.Device.FitterPSoC.Common.Arch;

    [CyTypeMapper]
    [Guid("63B0F905-2FAB-4a87-A109-BF373A8A3F0F")]
    [CySerializable(Version = 1)]
    internal class CyP4ResistorStringCell : CyHOBTOCell, ICyPkAnalogRoutingInfo, ICyPartitionPlacementInfo
    {
        protected CyP4ResistorStringCell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Looks the definition up by the literal name p4rsbcell rather than a RawName constant;
        /// MyCompDef then casts the result to CyP4CompDefResistorStringCell.
        /// </summary>
        public CyP4ResistorStringCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("p4rsbcell"), name)
        {
        }

#region Internals

        public CyP4CompDefResistorStringCell MyCompDef
        {
            get
            {
                // Direct cast, which throws InvalidCastException if the located definition is of
                // another type.
                return (CyP4CompDefResistorStringCell)this.CompDef;
            }
        }

        public CySignal R0_top
        {
            get
            {
                return this.GetSignal(this.MyCompDef.R0_top);
            }
            set
            {
                // SetSignal takes the signal first and the port second, while GetSignal takes the
                // port alone.
                this.SetSignal(value, this.MyCompDef.R0_top);
            }
        }

        /// <summary>
        /// No setter, unlike the top and bottom properties, so a tap signal can only be read here.
        /// </summary>
        public CySignal R0_tap
        {
            get
            {
                return this.GetSignal(this.MyCompDef.R0_tap);
            }
        }

        public CySignal R0_bot
        {
            get
            {
                return this.GetSignal(this.MyCompDef.R0_bot);
            }
            set
            {
                this.SetSignal(value, this.MyCompDef.R0_bot);
            }
        }

        public CySignal R1_top
        {
            get
            {
                return this.GetSignal(this.MyCompDef.R1_top);
            }
            set
            {
                this.SetSignal(value, this.MyCompDef.R1_top);
            }
        }

        public CySignal R1_tap
        {
            get
            {
                return this.GetSignal(this.MyCompDef.R1_tap);
            }
        }

        public CySignal R1_bot
        {
            get
            {
                return this.GetSignal(this.MyCompDef.R1_bot);
            }
            set
            {
                this.SetSignal(value, this.MyCompDef.R1_bot);
            }
        }

        /// <summary>
        /// Both strings are reported the same way: top and tap go into inputs and bottom goes into
        /// outputs, first for R0 and then for R1.
        /// </summary>
        public override void GatherRoutableAnalogSignals(CySet<CySignal> inputs , CySet<CySignal> outputs)
        {
            CyPkRoutingUtils.AddSignalToSet(inputs, R0_top); 
            CyPkRoutingUtils.AddSignalToSet(inputs, R0_tap);
            CyPkRoutingUtils.AddSignalToSet(outputs, R0_bot);

            CyPkRoutingUtils.AddSignalToSet(inputs, R1_top);
            CyPkRoutingUtils.AddSignalToSet(inputs, R1_tap);
            CyPkRoutingUtils.AddSignalToSet(outputs, R1_bot);
        }

        /// <summary>
        /// Returns true in every case, so this cell is always offered for partitioning.
        /// </summary>
        public bool ValidForPartitioning
        {
            get
            {
                return true;
            }
        }

#endregion
    }
}
