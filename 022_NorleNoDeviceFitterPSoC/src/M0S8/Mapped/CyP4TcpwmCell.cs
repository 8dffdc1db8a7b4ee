/*
 * Mapped TCPWM counter instance on the "m0s8tcpwmcell" definition. It exposes read-only capture,
 * count, reload, stop and start signals and hands physical bitstream generation to CyM0S8TCPWMHod.
 * It writes C header defines that locate its bits in the shared TCPWM CTRL, CMD and INTR_CAUSE
 * registers. Each counter owns one bit per field, chosen by its block id, so the defines of
 * different counters differ only in their shift and mask.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Arch;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    // Ideally, this would sub-class a generic FFB component. For now, however, FFB is
    // inextricably linked to PSoC3/5
    [Guid("90130F51-1243-42b8-8904-B50EDE496C9D")]
    [CyTypeMapper, CySerializable(Version = 1)]
    internal class CyP4TcpwmCell : CyPkFFBCell, ICyPkCgCell, ICyPkCgSpecialCell
    {
        #region Construction

        protected CyP4TcpwmCell(CyArchiver ar)
            : base(ar)
        {
        }


        /// <summary>
        /// The definition name is written literally and must equal the RawName of
        /// CyP4CompDefTcpwmCell for Locate to find it.
        /// </summary>
        public CyP4TcpwmCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("m0s8tcpwmcell"), name)
        {
        }

        #endregion

        #region Member shortcuts

        public CyP4CompDefTcpwmCell MyCompDef
        {
            get { return (CyP4CompDefTcpwmCell)CompDef; }
        }

        #endregion

        #region Properties

        public CySignal Capture
        {
            get { return GetSignal(MyCompDef.Capture); }
        }

        public CySignal Count
        {
            get { return GetSignal(MyCompDef.Count); }
        }

        public CySignal Reload
        {
            get { return GetSignal(MyCompDef.Reload); }
        }

        public CySignal Stop
        {
            get { return GetSignal(MyCompDef.Stop); }
        }

        public CySignal Start
        {
            get { return GetSignal(MyCompDef.Start); }
        }

        #endregion

        #region ICyPkCgSpecialCell

        /// <summary>
        /// The bit computation lives entirely in CyM0S8TCPWMHod, which receives this cell.
        /// </summary>
        public override CyConfigBits GeneratePhysicalBitstream()
        {
            return CyM0S8TCPWMHod.GeneratePhysicalBitstream(this);
        }

        #endregion

        #region ICyPkCgCell

        /// <summary>
        /// Adds nothing unless the cell sits in a fixed function block box, since the block id
        /// comes from that placement.
        /// </summary>
        public void GenerateHeader(Dictionary<string, string> cgDict)
        {
            if (!(Carrier is CyPkFixedFunctionBlockBox))
                return;

            CyRegister reg;

            CyPkChip chip = Carrier.Chip as CyPkChip;
            int shift, mask;
            int tcpwm_Num = ((CyPkFixedFunctionBlockBox)Carrier).Location.BlkId;
            string cellName = CyRTLUtils.ConvertRTLNameToHierName(Name);

            // All three registers come from this single TCPWM block, shared by every counter.
            CyBlockInst tcpwmBlock = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName("TCPWM");

            cgDict.Add(cellName + "__TCPWM_NUMBER", tcpwm_Num.ToString() + "u");

            reg = tcpwmBlock.GetRegisterByName("CTRL");
            cgDict.Add(cellName + "__" + reg.AddressName, reg.ShortDefineAddress);
            cgDict.Add(cellName + "__" + reg.AddressName + "_SHIFT", tcpwm_Num.ToString() + "u");
            // The mask is one bit at the block id; id 3 gives 8, printed as "0x08u", because X2
            // pads to at least two hex digits.
            mask = (unchecked((int)1) << (int)tcpwm_Num);
            cgDict.Add(cellName + "__" + reg.AddressName + "_MASK", String.Format("0x{0:X2}u", mask));

            reg = tcpwmBlock.GetRegisterByName("CMD");
            cgDict.Add(cellName + "__" + reg.AddressName, reg.ShortDefineAddress);
            // CMD keeps four groups of one bit per counter, eight bits apart. For block id 2:
            // capture has shift 2 and mask 0x04u, reload 10 and 0x400u, stop 18 and 0x40000u,
            // start 26 and 0x4000000u.
            shift = 0;
            cgDict.Add(cellName + "__" + reg.AddressName + "CAPTURE_SHIFT", (tcpwm_Num + shift).ToString() + "u");
            mask = (unchecked((int)1) << (int)(tcpwm_Num + shift));
            cgDict.Add(cellName + "__" + reg.AddressName + "CAPTURE_MASK", String.Format("0x{0:X2}u", mask));

            shift += 8;
            cgDict.Add(cellName + "__" + reg.AddressName + "RELOAD_SHIFT", (tcpwm_Num + shift).ToString() + "u");
            mask = (unchecked((int)1) << (int)(tcpwm_Num + shift));
            cgDict.Add(cellName + "__" + reg.AddressName + "RELOAD_MASK", String.Format("0x{0:X2}u", mask));

            shift += 8;
            cgDict.Add(cellName + "__" + reg.AddressName + "STOP_SHIFT", (tcpwm_Num + shift).ToString() + "u");
            mask = (unchecked((int)1) << (int)(tcpwm_Num + shift));
            cgDict.Add(cellName + "__" + reg.AddressName + "STOP_MASK", String.Format("0x{0:X2}u", mask));

            shift += 8;
            cgDict.Add(cellName + "__" + reg.AddressName + "START_SHIFT", (tcpwm_Num + shift).ToString() + "u");
            mask = (unchecked((int)1) << (int)(tcpwm_Num + shift));
            cgDict.Add(cellName + "__" + reg.AddressName + "START_MASK", String.Format("0x{0:X2}u", mask));

            // INTR_CAUSE, like CTRL, uses just the block id as shift, with no group offset.
            reg = tcpwmBlock.GetRegisterByName("INTR_CAUSE");
            cgDict.Add(cellName + "__" + reg.AddressName, reg.ShortDefineAddress);
            cgDict.Add(cellName + "__" + reg.AddressName + "_SHIFT", tcpwm_Num.ToString() + "u");
            mask = (unchecked((int)1) << (int)tcpwm_Num);
            cgDict.Add(cellName + "__" + reg.AddressName + "_MASK", String.Format("0x{0:X2}u", mask));
        }

        public IEnumerable<string> RDLNames
        {
            get
            {
                // Falls back to "TCPWM_CNT" plus the block id, for example "TCPWM_CNT2", when no
                // element has exactly this name.
                string elementName = "TCPWM_CNT";
                if (((CyPkChip)((DralaLix)DB.MappedDesign).Chip).Params.Device.RegisterMap.GetElementByFullName(elementName) == null)
                {
                    int index = ((CyPkFixedFunctionBlockBox)Carrier).Location.BlkId;
                    elementName += index;
                }
                yield return elementName;
            }
        }
        /// <summary>
        /// Yields no prefixes, so callers receive an empty sequence.
        /// </summary>
        public IEnumerable<string> TrimPrefixes
        {
            get { yield break; }
        }

        #endregion
    }
}
