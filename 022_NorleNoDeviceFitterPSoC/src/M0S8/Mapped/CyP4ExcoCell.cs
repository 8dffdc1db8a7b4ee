/*
 * Describes an EXCO fixed-function cell. The definition registers two EXCO clock ports, a trigger
 * output, an interrupt output and a PLL reference input. It also offers a static check that reads
 * device IP-block parameters. The cell instance resolves that definition by RawName and exposes
 * its interrupt signal through the definition's port handle.
 */
using System;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using System.Runtime.InteropServices;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CySerializable(
     Version = 1)]
    [Guid("25B0E27B-C059-46EE-B9FD-83C264D3234E")]
    [CyTypeMapper]
    internal class CyP4CompDefExcoCell : CyHOBTOCompDef
    {
        //
        // Serialization 
        //
        protected CyP4CompDefExcoCell(CyArchiver ar)
            : base(ar)
        {
        }

        public const string RawName = "p4excocell";

        /// <summary>
        /// Returns true only if the device reports at least one "m0s8exco" hardware instance and
        /// instance 0's "PLL_PRESENT" parameter parses as the integer 1. For example, "1" gives
        /// true, while "0", "2", "abc" or an empty string give false.
        /// </summary>
        internal static bool SupportsWDT(ICyDcDevice device)
        {
            bool wdtSupported = false;

            ICyHardwareIPBlock ipBlock = device.IpBlocks.GetIPBlockInfo("m0s8exco");
            // With no hardware instance, the parameter is never read and the result stays false.
            if (ipBlock.HwCount > 0)
            {
                int num;
                string stringValue = ipBlock.GetParameterValue(0, "PLL_PRESENT");

                wdtSupported = !String.IsNullOrEmpty(stringValue) && int.TryParse(stringValue, out num) && num == 1;
            }

            return wdtSupported;
        }

        //
        // Constructors
        //
        public CyP4CompDefExcoCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.EXCO)
        {
            // Ports are registered in this order and each handle is kept in the matching readonly
            // field below.
            EcoIn = AddPortDef("eco_in", CyDirection.Input, CySignalType.PKGCG);
            EcoOut = AddPortDef("eco_out", CyDirection.Output, CySignalType.PKGCG);
            Trigger = AddPortDef("trigger", CyDirection.Output, CySignalType.PKGCG);
            Interrupt = AddPortDef("interrupt", CyDirection.Output, CySignalType.PKGCG);
            PllRefIn = AddPortDef("pll_ref_in", CyDirection.Input, CySignalType.PKGCG);
        }

        //
        // Ports
        //
        public readonly CyPortDef EcoIn, EcoOut, Trigger, Interrupt, PllRefIn;
    }

    [CySerializable(
     Version = 1)]
    [Guid("95D38265-07C9-4B21-A6AE-BECF434933C6")]
    [CyTypeMapper]
    internal class CyP4ExcoCell : CyHOBTOCell
    {
        #region Serialization

        protected CyP4ExcoCell(CyArchiver ar)
            : base(ar)
        {
        }

        #endregion

        #region Constructors

        public CyP4ExcoCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyP4CompDefExcoCell.RawName), name)
        {
        }

        #endregion

        #region Domain specific methods

        public CyP4CompDefExcoCell MyCompDef
        {
            // Casts the definition the base holds, which the constructor obtained by RawName, back
            // to the EXCO definition type to reach its port fields.
            get { return (CyP4CompDefExcoCell)CompDef; }
        }

        public CySignal Interrupt
        {
            // Reads and writes go through the definition's Interrupt port handle, so the signal is
            // tied to the "interrupt" port.
            get { return GetSignal(MyCompDef.Interrupt); }
            set { SetSignal(value, MyCompDef.Interrupt); }
        }

        #endregion
    }
}
