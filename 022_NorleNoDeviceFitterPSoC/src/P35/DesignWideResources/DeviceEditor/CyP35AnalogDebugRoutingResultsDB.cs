/*
 * Extends the shared debug routing results reader for this device family. It adds the three
 * VDDA_HALF registers to the address ranges it reports, and reads from the fetched bytes whether
 * the VddaHalf flags for COMP, SAR0 and SAR1 are set. It also judges pin switches from each port's
 * CAPS_SEL and BIE registers. Every read assumes data holds the bytes starting at address, with a
 * register at offset element.Address - address. The three flags are readable only through
 * ICyP35AnalogRoutingResultsDB.
 */
#region Using Directives

using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor;

#endregion
    
namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.DeviceEditor
{
    internal class CyP35AnalogDebugRoutingResultsDB : CyAnalogDebugRoutingResultsDB, ICyP35AnalogRoutingResultsDB
    {
        #region Constructors

        /// <summary>
        /// Each flag starts from the design results, so it keeps the design value whenever its
        /// register byte lies outside the fetched data.
        /// </summary>
        public CyP35AnalogDebugRoutingResultsDB(ICyP35AnalogRoutingResultsDB designResults)
            : base(designResults)
        {
            m_isVddaHalfUsedForComp = designResults.IsVddaHalfUsedForComp;
            m_isVddaHalfUsedForSar0 = designResults.IsVddaHalfUsedForSar0;
            m_isVddaHalfUsedForSar1 = designResults.IsVddaHalfUsedForSar1;
        }

        #endregion


        #region Constants

        private const string COMP_VDDA_HALF_REG = "ANAIF_CFG_BG_CR0";
        private const string SAR0_VDDA_HALF_REG = "ANAIF_CFG_SAR0_CSR3";
        private const string SAR1_VDDA_HALF_REG = "ANAIF_CFG_SAR1_CSR3";

        /// <summary>
        /// This mask selects bit 3 of the COMP register. The SAR registers instead use bit 6
        /// (0x40), written inline.
        /// </summary>
        private const byte COMP_VDDA_HALF_MASK = 0x8;
        #endregion


        #region Fields

        private bool m_isVddaHalfUsedForComp;
        private bool m_isVddaHalfUsedForSar0;
        private bool m_isVddaHalfUsedForSar1;

        #endregion

        #region Protected Functions

        /// <summary>
        /// Appends one inclusive range per VDDA_HALF register found in the map to the base ranges;
        /// the end is Address + Size - 1, so an element at 0x40 of size 1 gives (0x40, 0x40).
        /// Registers the map lacks are skipped.
        /// </summary>
        protected override IList<System.Tuple<uint, uint>> GetAddrMap(IEnumerable<CySwitchData> switches, CyBlockRegMap regMap)
        {
            IList<System.Tuple<uint, uint>> retVal = base.GetAddrMap(switches, regMap);

            CyBlockElement compElem = regMap.GetElementByFullName(COMP_VDDA_HALF_REG);

            CyBlockElement sar0Elem = regMap.GetElementByFullName(SAR0_VDDA_HALF_REG);

            CyBlockElement sar1Elem = regMap.GetElementByFullName(SAR1_VDDA_HALF_REG);

            CyBlockElement[] extraElements = { compElem, sar0Elem, sar1Elem };

            foreach (CyBlockElement curElem in extraElements)
            {
                if (curElem != null)
                {
                    retVal.Add(System.Tuple.Create<uint, uint>(curElem.Address, curElem.Address + curElem.Size - 1));
                }
            }

            return retVal;
        }

        /// <summary>
        /// The three flags are read from data before calling the base, so they already reflect the
        /// device bytes when base initialization runs.
        /// </summary>
        protected override void _finishInit(List<CySwitchData> switches, ICyAnalogRoutingResultsDB designResults, CyPkDesignMapped mappedDesign, CyBlockRegMap regMap, uint address, byte[] data)
        {
            CyBlockElement compVrefElem = regMap.GetElementByFullName(COMP_VDDA_HALF_REG);
            CyBlockElement sar0VrefElem = regMap.GetElementByFullName(SAR0_VDDA_HALF_REG);
            CyBlockElement sar1VrefElem = regMap.GetElementByFullName(SAR1_VDDA_HALF_REG);
            ReadSpecialSwithValue(compVrefElem, sar0VrefElem, sar1VrefElem, address, data);

            base._finishInit(switches, designResults, mappedDesign, regMap, address, data);
        }

        /// <summary>
        /// Only pin switches get extra ranges, namely the port's CAPS_SEL and BIE registers. Unlike
        /// GetAddrMap, the second tuple item here is the element Size, not an end address.
        /// </summary>
        protected override IEnumerable<System.Tuple<uint, uint>> GetAdditionalAddresses(CySwitchData info, CyBlockRegMap regMap)
        {
            if (info.IsPinSwitch)
            {
                CyBlockElement element = regMap.GetElementByFullName(GetPinReg_CapsSel(info));
                if (element != null)
                {
                    yield return System.Tuple.Create<uint, uint>(element.Address, element.Size);
                }

                element = regMap.GetElementByFullName(GetPinReg_Bie(info));
                if (element != null)
                {
                    yield return System.Tuple.Create<uint, uint>(element.Address, element.Size);
                }
            }
        }

        #endregion


        #region Private Functions

        /// <summary>
        /// When a register's offset is past the end of data, its flag keeps its earlier value. The
        /// subtraction is unsigned, so under default unchecked arithmetic an element below address
        /// gives a huge offset that fails the length test.
        /// </summary>
        private void ReadSpecialSwithValue(CyBlockElement compVrefElem, CyBlockElement sar0VrefElem, CyBlockElement sar1VrefElem, uint address, byte[] data)
        {
            byte compRegVal = 0x0;
            if (data.Length > compVrefElem.Address - address)
            {
                compRegVal = data[compVrefElem.Address - address];
                // For example, a byte of 0x0C masked with 0x8 leaves 0x8 and sets the flag, while
                // 0x04 clears it.
                m_isVddaHalfUsedForComp = ((compRegVal & COMP_VDDA_HALF_MASK) == COMP_VDDA_HALF_MASK);
            }

            if (sar0VrefElem != null)
            {
                if (data.Length > sar0VrefElem.Address - address)
                {
                    compRegVal = data[sar0VrefElem.Address - address];
                    m_isVddaHalfUsedForSar0 = ((compRegVal & (0x1 << 6)) != 0x0);
                }
            }
            else
            {
                // With no SAR0 register in the map, SAR0 copies the COMP flag just computed, so
                // the COMP read must come first.
                m_isVddaHalfUsedForSar0 = m_isVddaHalfUsedForComp;
            }

            if (sar1VrefElem != null)
            {
                if (data.Length > sar1VrefElem.Address - address)
                {
                    compRegVal = data[sar1VrefElem.Address - address];
                    m_isVddaHalfUsedForSar1 = ((compRegVal & (0x1 << 6)) != 0x0);
                }
            }
            else
            {
                m_isVddaHalfUsedForSar1 = m_isVddaHalfUsedForComp;
            }

        }

        protected override void SpecialHandleOpamps(CyPkDesignMapped mappedDesign, Dictionary<string, HashSet<CyADVentName>> routes)
        {
            AddOpampDedicatedOutputRoute(mappedDesign, routes, 0, "p0_1");
            AddOpampDedicatedOutputRoute(mappedDesign, routes, 1, "p3_6");
            AddOpampDedicatedOutputRoute(mappedDesign, routes, 2, "p0_0");
            AddOpampDedicatedOutputRoute(mappedDesign, routes, 3, "p3_7");
        }

        /// <summary>
        /// Does nothing unless the chip has an OpampOut block at index whose Carrying object is an
        /// ICyPkCellDevViewerHelper. If no existing route set holds the wire, a new route is added
        /// under a generated name containing only that wire, so repeated calls add at most one
        /// route.
        /// </summary>
        private void AddOpampDedicatedOutputRoute(CyPkDesignMapped mappedDesign, Dictionary<string, HashSet<CyADVentName>> routes, int index, string outputWireAdvName)
        {
            CyPkFixedFunctionBlockBox opAmpFfbBlock = mappedDesign.Chip.GetFFBAt(CyPkFFBLocation.FFBType.OpampOut, index);

            ICyPkCellDevViewerHelper helperBase = opAmpFfbBlock != null ? opAmpFfbBlock.Carrying as ICyPkCellDevViewerHelper : null;

            if (helperBase != null)
            {
                CyADVentName dedicatedOutWireAdvName = new CyADVentName(outputWireAdvName, CyADVentNameType.Wire);
                string outputWireName = null;
                bool foundRoute = false;
                foreach (HashSet<CyADVentName> advNetList in routes.Values)
                {
                    if (advNetList.Contains(dedicatedOutWireAdvName))
                    {
                        foundRoute = true;
                        break;
                    }
                }

                // add a route if we did not find it
                if (!foundRoute)
                {
                    // The counter is read and then advanced so each generated name is used once;
                    // Dictionary.Add would throw on a key that already exists.
                    outputWireName = GenerateUnknownWireName(m_nextUnknownNetNum);

                    m_nextUnknownNetNum++;

                    HashSet<CyADVentName> outputWireNames = new HashSet<CyADVentName>();
                    
                    outputWireNames.Add(dedicatedOutWireAdvName);

                    routes.Add(outputWireName, outputWireNames);
                }
            }
        }

        /// <summary>
        /// A switch in m_dsiControlledSwitches returns true at once. For a pin switch, a set
        /// CAPS_SEL bit returns true before BIE is checked, and a set BIE bit defers to IsAnalog.
        /// Every other case returns false.
        /// </summary>
        protected override bool IsDSIControlled(CySwitchData info, byte[] data, uint start, ICyAnalogRoutingResultsDB designResults, CyPkDesignMapped mappedDesign, CyBlockRegMap regMap)
        {
            if (m_dsiControlledSwitches.Contains(info.AdvName))
            {
                return true;
            }

            if (info.IsPinSwitch)
            {
                // Each pin has one bit in the port register, so PinIndex 5 gives the mask 0x20.
                byte mask = (byte)(1 << info.PinIndex);

                CyBlockElement element = regMap.GetElementByFullName(GetPinReg_CapsSel(info));
                {
                    if (element != null && data.Length > element.Address - start)
                    {
                        var value = data[element.Address - start];
                        if ((value & mask) == mask)
                        {
                            return true;
                        }
                    }
                }


                element = regMap.GetElementByFullName(GetPinReg_Bie(info));
                if (element != null && data.Length > element.Address - start)
                {
                    var value = data[element.Address - start];
                    if ((value & mask) == mask)
                    {
                        return IsAnalog(info, mappedDesign);
                    }
                }
            }

            return false;
        }


        /// <summary>
        /// The register name is built from PinPort, so port 2 gives "IO_PRT_PRT2_BIE".
        /// </summary>
        private static string GetPinReg_Bie(CySwitchData info)
        {
            return "IO_PRT_PRT" + info.PinPort + "_BIE";
        }


        private static string GetPinReg_CapsSel(CySwitchData info)
        {
            return "PRTDSI_PRT" + info.PinPort + "_CAPS_SEL";
        }

        /// <summary>
        /// Returns true if the switch is in m_enabledSwitches, or if its status byte lies inside
        /// data and RegInfo.IsOn reports it on. A status address past the fetched bytes gives
        /// false.
        /// </summary>
        protected override bool IsStatusUnknown(CySwitchData switchInfo, byte[] data, uint address)
        {

            if (m_enabledSwitches.Contains(switchInfo.AdvName))
            {
                return true;
            }
            
            if (data.Length > switchInfo.RegInfo.StatusAddress - address)
            {
                byte value = data[switchInfo.RegInfo.StatusAddress - address];

                return switchInfo.RegInfo.IsOn(value);
            }

            return false;
        }

        #endregion

        #region ICyP35AnalogRoutingResultsDB Functions

        /// <summary>
        /// These are explicit interface implementations. Each returns what ReadSpecialSwithValue
        /// last stored or, failing that, what the constructor copied.
        /// </summary>
        bool ICyP35AnalogRoutingResultsDB.IsVddaHalfUsedForComp
        {
            get { return m_isVddaHalfUsedForComp; }
        }

        bool ICyP35AnalogRoutingResultsDB.IsVddaHalfUsedForSar0
        {
            get { return m_isVddaHalfUsedForSar0; }
        }

        bool ICyP35AnalogRoutingResultsDB.IsVddaHalfUsedForSar1
        {
            get { return m_isVddaHalfUsedForSar1; }
        }
        #endregion
    }
}
