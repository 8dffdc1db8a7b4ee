/*
 * Models the USB fixed-function block as a placed cell. It reads its DP, DM and DMA terminate
 * signals through the ports that CyPkCompDefUsbCell defines. It tells pin placement that DM and DP
 * need the USB N and P IO capabilities. It reports nothing to analog routing and is always valid
 * for analog place and route. For power management and the device viewer it reports a fixed
 * register and bit, a single "USB" register-map name, no trim prefixes and its own name.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [
    CySerializable(Version = 1),
    Guid("71C90DE2-9054-4de7-BA8A-A602F7C81C30"),
    CyTypeMapper
    ]
    internal class CyPkUsbCell : CyPkFFBCell, ICyPkAnalogRoutingInfo, ICyPkCgCell, ICyPkPmCell, ICyPkCellDevViewerHelper
    {
        public const int EPT_INT_WIDTH = 9;
        public const int DMA_REQ_WIDTH = 8;

        internal const int MIN_CPU_FREQ_FOR_USB = 24;
        protected CyPkUsbCell(CyArchiver ar) : base(ar) { }
        public CyPkUsbCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefUsbCell.RawName), name)
        {

        }

        public CyPkCompDefUsbCell MyCompDef { get { return (CyPkCompDefUsbCell)CompDef; } }
        public CySignal DP { get { return GetSignal(MyCompDef.DP); } }
        public CySignal DM { get { return GetSignal(MyCompDef.DM); } }
        public CySignal DMA_Termin { get { return GetSignal(MyCompDef.DMA_Termin); } }

        /// <summary>
        /// The base result is kept for every signal except the two USB data lines. Those are
        /// replaced with the matching USB pin capability: N for DM and P for DP.
        /// </summary>
        public override CyIOCapability RequiredIOFeatures(CySignal sig)
        {
            CyIOCapability ret = base.RequiredIOFeatures(sig);
            if (sig == DM)
            {
                ret = CyIOCapability.USB_USBIO_N;
            }
            else if (sig == DP)
            {
                ret = CyIOCapability.USB_USBIO_P;
            }

            return ret;
        }

        public void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            //This is an FFB, Nothing to route
        }

        public bool IsValidForAnalogPlaceAndRoute
        {
            //FFBs are always valid
            get { return true; }
        }

        /// <summary>
        /// The cell always returns the single name "USB", whatever block it is placed on.
        /// </summary>
        public IEnumerable<string> RDLNames
        {
            get
            {
                yield return "USB";
            }
        }
        public IEnumerable<string> TrimPrefixes
        {
            get
            {
                // yield break produces an empty sequence, not null.
                yield break;
            }
        }



        /// <summary>
        /// The active power setting for this block lives in PM_ACT_CFG5.
        /// </summary>
        public int PmRegister()
        {
            return MetaRegisters.PM_ACT_CFG5;
        }

        public int PmMask()
        {
            // With PmBit 0 the mask is 0x1 << 0 = 0x1.
            return (0x1 << PmBit);
        }

        const int PmBit = 0x0;

        public IEnumerable<string> UserCompNames
        {
            get
            {
                yield return Name;
            }
        }
        /// <summary>
        /// The explicit interface implementation returns the same Name that the base cell exposes.
        /// </summary>
        CyName ICyPkCellDevViewerHelper.Name
        {
            get { return Name; }
        }
    }
}
