/*
 * Describes a WCO fixed-function cell in the same pattern as EXCO. The definition registers two
 * WCO ports and an interrupt output. It also offers a static check that reads the "WDT_EN"
 * parameter of the device's "m0s8wco" IP block. The cell instance resolves that definition by
 * RawName and exposes its interrupt as a readable and writable signal through the definition's
 * port handle.
 */
using System;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CySerializable(
         Version = 1)]
    [Guid("1043D85C-634A-4112-ADE3-544063E2ADC5")]
    [CyTypeMapper]
    internal class CyP4CompDefWcoCell : CyHOBTOCompDef
    {
        //
        // Serialization 
        //
        protected CyP4CompDefWcoCell(CyArchiver ar)
            : base(ar)
        {
        }

        public const string RawName = "p4wcocell";

        /// <summary>
        /// Returns true only if at least one "m0s8wco" hardware instance exists and instance 0's
        /// "WDT_EN" value parses as the integer 1. For example, "1" gives true, while "0", an empty
        /// string or text that is not a number give false.
        /// </summary>
        internal static bool SupportsWDT(ICyDcDevice device)
        {
            bool wdtSupported = false;

            ICyHardwareIPBlock ipBlock = device.IpBlocks.GetIPBlockInfo("m0s8wco");
            // When HwCount is zero, no parameter is read and false is returned.
            if (ipBlock.HwCount > 0)
            {
                int num;
                string stringValue = ipBlock.GetParameterValue(0, "WDT_EN");

                wdtSupported = !String.IsNullOrEmpty(stringValue) && int.TryParse(stringValue, out num) && num == 1;
            }

            return wdtSupported;
        }

        //
        // Constructors
        //
        public CyP4CompDefWcoCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.WCO)
        {
            // Each returned port handle is stored in the readonly field of the same name below.
            WcoIn = AddPortDef("wco_in", CyDirection.Input, CySignalType.PKGCG);
            WcoOut = AddPortDef("wco_out", CyDirection.Output, CySignalType.PKGCG);
            Interrupt = AddPortDef("interrupt", CyDirection.Output, CySignalType.PKGCG);
        }

        //
        // Ports
        //
        public readonly CyPortDef WcoIn, WcoOut, Interrupt;
    }


    [CySerializable(
         Version = 1)]
    [Guid("09E5C4BF-2E80-4c4f-B656-4BE98051F7AF")]
    [CyTypeMapper]
    internal class CyP4WcoCell : CyHOBTOCell
    {
        #region Serialization

        protected CyP4WcoCell(CyArchiver ar)
            : base(ar)
        {
        }

        #endregion

        #region Constructors

        public CyP4WcoCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyP4CompDefWcoCell.RawName), name)
        {
        }

        #endregion

        #region Domain specific methods

        public CyP4CompDefWcoCell MyCompDef
        {
            // The cast is needed to reach the WCO-specific port fields; CompDef holds the
            // definition located by RawName in the constructor.
            get { return (CyP4CompDefWcoCell)CompDef; }
        }

        public CySignal Interrupt
        {
            // Both accessors are keyed by the definition's Interrupt port, so they read and write
            // the signal on the "interrupt" output.
            get { return GetSignal(MyCompDef.Interrupt); }
            set { SetSignal(value, MyCompDef.Interrupt); }
        }

        #endregion
    }
}
