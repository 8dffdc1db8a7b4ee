/*
 * Models a voltage/current DAC fixed-function block as a placed cell. It stores a data source and
 * an all-if-any flag, both fixed at construction. Its analog, strobe and data signals are accessed
 * through the ports of CyPkCompDefVidacCell. Most derived values depend on the block id of the
 * carrier the cell is placed on: the register block instance names, the trim prefix and the
 * power-management bit. GenerateBitstream uses that id to find the analog interface routing block
 * and sets the STROBE register from whichever strobe input qualifies.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [
    CySerializable(Version = 1),
    Guid("20E32046-D18E-417e-9168-907038A16C41"),
    CyTypeMapper
    ]
    internal class CyPkVidacCell : CyPkFFBCell, ICyPkAnalogRoutingInfo, ICyPkCgCell, ICyPkPmCell, ICyPkCellDevViewerHelper
    {
        [Guid("E4CEC66E-3F10-4a30-B57A-9CD811D0303F"), CyTypeMapper]
        public enum DataSources
        {
            REGISTER,
            DSI,
            /// <summary>
            /// STATIC_REG has the same underlying value as REGISTER, so the two names compare
            /// equal.
            /// </summary>
            STATIC_REG = REGISTER
        }

        public const int DATA_WIDTH = 8;

        protected CyPkVidacCell(CyArchiver ar) : base(ar) { }

        /// <summary>
        /// The data source and the all-if-any flag can only be set here; afterwards they are
        /// exposed read-only.
        /// </summary>
        public CyPkVidacCell(DralaLix design, CyName name, CyPkVidacCell.DataSources dataSource, bool isAllIfAny)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefVidacCell.RawName), name) 
        {
            m_dataSource = dataSource;
            m_isAllIfAny = isAllIfAny;
        }

        public CyPkCompDefVidacCell MyCompDef { get { return (CyPkCompDefVidacCell)CompDef; } }

        //Serialized
        private CyPkVidacCell.DataSources m_dataSource;
        private bool m_isAllIfAny;

        public CySignal Vout { get { return GetSignal(MyCompDef.Vout); } set { SetSignal(value, MyCompDef.Vout); } }
        public CySignal Iout { get { return GetSignal(MyCompDef.Iout); } set { SetSignal(value, MyCompDef.Iout); } }
        public CySignal Strobe { get { return GetSignal(MyCompDef.Strobe); } set { SetSignal(value, MyCompDef.Strobe); } }
        public CySignal StrobeUdb { get { return GetSignal(MyCompDef.StrobeUdb); } set { SetSignal(value, MyCompDef.StrobeUdb); } }


        public CyPkVidacCell.DataSources DataSource { get { return m_dataSource; } }
        public bool IsAllIfAny { get { return m_isAllIfAny; } }

        public void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            // Only the two analog outputs are routable, and each is added only if it is connected.
            CyPkRoutingUtils.AddSignalToSet(outputs, Vout);
            CyPkRoutingUtils.AddSignalToSet(outputs, Iout);
        }

        public bool IsValidForAnalogPlaceAndRoute
        {
            get { return true; } //FFB's are always valid
        }

        /// <summary>
        /// This method needs a carrier that is placed at a CyPkFFBLocation on a CyPkChip. It builds
        /// names from the block id: for example, BlkId 1 gives "DAC1" and "ANAIF_RT_DAC1". It then
        /// looks up that instance in the device register map. A one-word, 8-bit HSB section is made
        /// for its STROBE register and appended to the result before any bits are set.
        /// </summary>
        public override CyConfigBits GenerateBitstream()
        {
            CyConfigBits cybits = new CyConfigBits();

            CyPkFFBLocation ffbLoc = Carrier.Location as CyPkFFBLocation;
            string blockInstName = string.Format("DAC{0}", ffbLoc.BlkId);
            string anaifBlockInstName = "ANAIF_RT_" + blockInstName;
            CyPkChip chip = Carrier.Chip as CyPkChip;
            CyBlockRegMap regMap = chip.Params.Device.RegisterMap;
            CyBlockInst blockInst = regMap.GetElementByFullName(anaifBlockInstName) as CyBlockInst;

            CyRegister tmpReg = blockInst.GetRegisterByName("STROBE");
            CyConfigBitsSection tmpSect = new CyConfigBitsSection(anaifBlockInstName, tmpReg, CyDevSection.HSB, ConfigBitsWordSize.WORD_8, 1, Carrier);
            cybits.Append(tmpSect);
            // The clock strobe takes priority. It is used only when the signal is an analog and
            // global clock with a source. Its bit is ClockId + 4: for example, ClockId 2 sets 1U
            // << 6 = 0x40.
            if (Strobe != null && Strobe.IsAnalogClock && Strobe.IsGlobalClock && Strobe.Source != null)
            {
                tmpSect.SetWord(0, tmpSect.GetWord(0) | (1U << (Strobe.ClockId + 4)));
            }
            else if (StrobeUdb != null && StrobeUdb.Source != null)
            {
                tmpSect.SetWord(0, tmpSect.GetWord(0) | (1U << 0));
            }

            return cybits;
        }


        /// <summary>
        /// Returns an empty list when the cell is not placed. Otherwise it returns four block names
        /// built from the block id. For example, BlkId 3 gives MFGCFG_ANAIF_DAC3, ANAIF_CFG_DAC3,
        /// ANAIF_RT_DAC3 and ANAIF_WRK_DAC3.
        /// </summary>
        public IEnumerable<string> RDLNames
        {
            get
            {
                List<string> ret = new List<string>();
                if (Carrier == null)
                {
                    return ret;
                }

                int bit = (Carrier as CyPkFixedFunctionBlockBox).Location.BlkId; //Block id IS the bit

                ret.Add("MFGCFG_ANAIF_DAC" + bit);
                ret.Add("ANAIF_CFG_DAC" + bit);
                ret.Add("ANAIF_RT_DAC" + bit);
                ret.Add("ANAIF_WRK_DAC" + bit);
                return ret;
            }
        }
        /// <summary>
        /// When the cell is placed there is one prefix, such as "DAC3" for block 3; when it is not
        /// placed the list is empty.
        /// </summary>
        public IEnumerable<string> TrimPrefixes
        {
            get
            {
                List<string> ret = new List<string>();
                if (Carrier == null)
                {
                    return ret;
                }

                int bit = (Carrier as CyPkFixedFunctionBlockBox).Location.BlkId; //Block id IS the bit

                ret.Add("DAC" + bit);
                return ret;
            }
        }



        /// <summary>
        /// The active power setting for DACs lives in PM_ACT_CFG8, with one bit per block.
        /// </summary>
        public int PmRegister()
        {
            return MetaRegisters.PM_ACT_CFG8;
        }

        /// <summary>
        /// Unlike RDLNames, there is no null-carrier guard here, so the cell must be placed. The
        /// mask is 1 shifted by the block id: for example, BlkId 2 gives 0x4.
        /// </summary>
        public int PmMask()
        {
            int maskbit = ((CyPkFixedFunctionBlockBox)Carrier).Location.BlkId; //Block id IS the bit
            return (0x1 << maskbit);
        }

        public IEnumerable<string> UserCompNames
        {
            get
            {
                yield return Name;
            }
        }
        CyName ICyPkCellDevViewerHelper.Name
        {
            get { return Name; }
        }
    }
}
