/*
 * Turns RTL components of many kinds (CSD blocks, current DACs, SAR muxes, annotation and
 * analog-location markers, terminal reserve, stay-awake, SSC, FSS, TSS, TCPWM, SCB and LCD) into
 * mapped cells in m_mapped. Each Create method looks up property names through m_mapped.NameMgr,
 * reads values with defaults, builds the matching cell and hands it to MapGeneral. MapGeneral may
 * get a dictionary that renames RTL port names to mapped signal names, and a callback that deals
 * with special ports itself. A true result from that callback marks the port as dealt with there.
 * Some cells need ApplyPropSet after their connections are mapped. GatherGSRef and
 * CreateAnalogLocationCell also record signals or cells in shared collections for later merging.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Arch;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.MxS40.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    internal abstract partial class CyPkMapInternal
    {        
        #region CSD related        

        // This function is for processing CSD (all except CSD _comp)
        private void CreateP4CSD(CyComp rtlComp)
        {
            // The flag turns true when the DEDICATED_IO_COUNT property merely exists, whatever its
            // value. Only the v2 cell constructor receives it.
            bool isPsoc5LP = rtlComp.GetProp(m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.DEDICATED_IO_COUNT)) != null;

            // make csd2 adc version if the user used CSD2.
            bool IsCSD2 = (rtlComp.CompDef.Name == CyPkMLTUserConfigName.CY_PSOC4_CSD2_V1_0_COMPDEF_NAME)
                        || (rtlComp.CompDef.Name == CyPkMLTUserConfigName.CY_PSOC4_CSD2_V1_10_COMPDEF_NAME)
                        || (rtlComp.CompDef.Name == CyPkMLTUserConfigName.CY_PSOC4_CSD2_V1_20_COMPDEF_NAME)
                        || (rtlComp.CompDef.Name == CyPkMLTUserConfigName.CY_PSOC4_CSD2_V1_30_COMPDEF_NAME);

            // make csd v2 version
            CyHobtoCSDCell mappedComp =
                IsCSD2
                ? new CyHOBTOCSDv2Cell(m_mapped, rtlComp.Name, false, isPsoc5LP)
                : (rtlComp.CompDef.Name == CyPkMLTUserConfigName.CY_MXS40_CSD_V1_0_COMPDEF_NAME
                    ? (CyHobtoCSDCell)new CyMxS40CsdV1_0Cell(m_mapped, rtlComp.Name, false)
                    : new CyP4CSDv1Cell(m_mapped, rtlComp.Name, false));

            // Various previously unsupported HRT Comp Properties
            CyProp prop = rtlComp.GetProp(m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.IS_CMOD_CHARGE));
            // Each optional flag is stored as an int and converted with Convert.ToBoolean, so any
            // nonzero value gives true. A missing property leaves the cell's own default
            // untouched, and the same pattern repeats for the next five properties.
            if (prop != null)
            {
                mappedComp.IsCModCharge = Convert.ToBoolean(prop.GetAs<int>());
            }
            prop = rtlComp.GetProp(m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.IS_CSH_CHARGE));
            if (prop != null)
            {
                mappedComp.IsCshTankCharge = Convert.ToBoolean(prop.GetAs<int>());
            }
            prop = rtlComp.GetProp(m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.IS_CAPSENSE));
            if (prop != null)
            {
                mappedComp.IsCapSense = Convert.ToBoolean(prop.GetAs<int>());
            }
            prop = rtlComp.GetProp(m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.GANGED_CSX));
            if (prop != null)
            {
                mappedComp.GangedCsx = Convert.ToBoolean(prop.GetAs<int>());
            }     
            prop = rtlComp.GetProp(m_mapped.NameMgr.FindName("sense_as_shield"));
            if (prop != null)
            {
                mappedComp.SenseAsShield = Convert.ToBoolean(prop.GetAs<int>());
            }
            prop = rtlComp.GetProp(m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.SHIELD_AS_SENSE));
            if (prop != null)
            {
                mappedComp.ShieldAsSense = Convert.ToBoolean(prop.GetAs<int>());
            }

            // The dictionary renames plain ports, for example COUNT to "dsi_count". The callback
            // takes the sense, shield, ADC channel, RX, TX and dedicated-IO bus ports and splits
            // them bit by bit into the cell's bus lists. Ports the callback returns false for stay
            // with MapGeneral.
            MapGeneral(rtlComp, mappedComp, new Dictionary<string, string>() 
            {
                {CyPkMLTUserConfigName.CLOCK, CyPkWriteTextSignature.CLK},
                {CyPkMLTUserConfigName.INTERRUPT, CyPkWriteTextSignature.IRQ},
                {CyPkMLTUserConfigName.HSCMP, CyPkWriteTextSignature.HSCMP},
                {CyPkMLTUserConfigName.START, CyPkWriteTextSignature.START},
                {CyPkMLTUserConfigName.SAMPLING, CyPkWriteTextSignature.SAMPLING},
                {CyPkMLTUserConfigName.ADC_ON, CyPkWriteTextSignature.ADC_ON},
                {CyPkMLTUserConfigName.COUNT, "dsi_count"},
                {CyPkMLTUserConfigName.CMOD_EN, CyPkWriteTextSignature.CMOD_EN},
                {CyPkMLTUserConfigName.CSH_TANK_EN, CyPkWriteTextSignature.CSH_TANK_EN},
                {"count_val_sel", "dsi_count_val_sel"},
            },
            (rtlPort, mappedSignal) =>
            {
                bool created = false;
                string rtlPortName = rtlPort.PortDef.Name;
                switch (rtlPortName)
                {
                    // SOURCE and SENSE share one path. Bit 0 of either goes to the port named
                    // SOURCE, and higher bits go into SenseBusContents. The same bit of both ports
                    // therefore ends up in the same slot.
                    case CyPkMLTUserConfigName.SOURCE:
                    case CyPkMLTUserConfigName.SENSE:
                        SetCSDBusSignal(mappedSignal, rtlPort, mappedComp, CyPkMLTUserConfigName.SOURCE, mappedComp.SenseBusContents);
                        created = true;
                        break;
                    case CyPkMLTUserConfigName.SHIELD:
                        SetCSDBusSignal(mappedSignal, rtlPort, mappedComp, rtlPortName, mappedComp.ShieldBusContents);
                        created = true;
                        break;
                    // The cast expects mappedComp to be the CyHOBTOCSDv2Cell built above when
                    // IsCSD2 holds, because only that type exposes AdcChannelBusContents. The
                    // dedicated-IO case below relies on the same cast.
                    case CyPkMLTUserConfigName.ADC_CHANNEL:
                        SetCSDBusSignal(mappedSignal, rtlPort, mappedComp, rtlPortName, ((CyHOBTOCSDv2Cell)mappedComp).AdcChannelBusContents);
                        created = true;
                        break;
                    case CyPkMLTUserConfigName.RX:
                        SetCSDBusSignal(mappedSignal, rtlPort, mappedComp, rtlPortName, mappedComp.RxBusContents);
                        created = true;
                        break;
                    case CyPkMLTUserConfigName.TX:
                        SetCSDBusSignal(mappedSignal, rtlPort, mappedComp, rtlPortName, mappedComp.TxBusContents);
                        created = true;
                        break;
                    case CyPkMLTUserConfigName.DEDICATED_IO:
                        SetCSDBusSignal(mappedSignal, rtlPort, mappedComp, rtlPortName, ((CyHOBTOCSDv2Cell)mappedComp).DedicatedIOBusContents);
                        created = true;
                        break;
                }

                // A false result returns the port to MapGeneral and its name dictionary.
                return created;
            });
        }

        /// <summary>
        /// Places one bit of a CSD bus port. Bit 0 is attached directly to the named port of the
        /// cell, and a negative offset, for a port without an index, counts as bit 0. Higher bits
        /// are written into the cell's bus list at their own index. That list is changed in place,
        /// so later calls for other bits of the same bus add to it.
        /// </summary>
        private void SetCSDBusSignal(CySignal mappedSig, CyPort port, CyHobtoCSDCell mComp, string portDefName, IList<CySignal> sigsToFlattenList)
        {
            int offset = port.Offset;
            if (offset < 0)
            {
                offset = 0;
            }

            if (offset == 0)
            {
                mComp.SetSignal(mappedSig, portDefName);
            }
            else
            {
                // The list grows with nulls until the index exists. For an empty list and offset
                // 3, four nulls are added (Count becomes 4), and slot 3 is then overwritten. Slot
                // 0 stays null because bit 0 went through SetSignal, and gaps stay null until
                // their own bits arrive.
                while (sigsToFlattenList.Count <= offset)
                {
                    sigsToFlattenList.Add(null);
                }
                sigsToFlattenList[offset] = mappedSig;
            }            
        }

        #endregion

        #region CSD_comp

        /// <summary>
        /// Maps the comparator part of a CSD block, built as a v2 or v1 cell with the comparator
        /// flag set to true. The mapped name of VPLUS and CLK_SAMPLE depends on the version: COMP_P
        /// and CLK for v2, SOURCE and CLK2 for v1.
        /// </summary>
        private void CreateP4CSDComp(CyComp rtlComp)
        {
            bool IsCSDCompv2 = (rtlComp.CompDef.Name == CyPkMLTUserConfigName.CY_PSOC4_CSD_COMP2_V1_0_COMPDEF_NAME);

            CyHobtoCSDCell mappedComp = IsCSDCompv2
                ? (CyHobtoCSDCell)new CyHOBTOCSDv2Cell(m_mapped, rtlComp.Name, true, false)
                : new CyP4CSDv1Cell(m_mapped, rtlComp.Name, true);

            // When CSD_COMP is used without CSD's clock, CompDef has clock2 pin instead.
            string gdeClockSignalName = IsCSDCompv2 ? CyPkWriteTextSignature.CLK : CyPkWriteTextSignature.CLK2;

            MapGeneral(rtlComp, mappedComp, 
                new Dictionary<string, string>()
                {
                    {CyPkMLTUserConfigName.VPLUS, IsCSDCompv2 ? CyPkWriteTextSignature.COMP_P : CyPkMLTUserConfigName.SOURCE},
                    {CyPkMLTUserConfigName.VMINUS, CyPkWriteTextSignature.COMP_N},
                    {CyPkMLTUserConfigName.CLK_SAMPLE, gdeClockSignalName},
                    {CyPkMLTUserConfigName.CMPOUT, CyPkWriteTextSignature.COMP},
                }, 
                (rtlPort, mappedSignal) =>
                {
                    // Only a CLK_SAMPLE port tied to constant 0 is claimed here, and nothing is
                    // attached to it, so no clock signal is created for it. Every other port,
                    // including a constant 1 clock, goes on to MapGeneral.
                    bool created = false;

                    // We don't create signal for this specific case
                    if (rtlPort.PortDef.Name == CyPkMLTUserConfigName.CLK_SAMPLE &&
                        mappedSignal.IsConstant && !mappedSignal.ConstantValue)
                    {
                        created = true;
                    }

                    return created;
                });
        }

        #endregion

        #region CsIdac

        /// <summary>
        /// The resolution stays -1 when the RESOLUTION property is missing, and the Create factory
        /// receives that value unchanged.
        /// </summary>
        private void CreateP4CsIdac(CyComp rtlComp)
        {
            int resolution = -1;
            // First we need to get properties for component
            CyProp prop = rtlComp.GetProp(m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.RESOLUTION));
            if (prop != null)
            {
                resolution = prop.GetAs<int>();
            }

            // The product is above zero only when the chip has at least one UDB row and at least
            // one UDB column.
            bool hasUDBs = ((ChipParams.UDBRowsInChop * ChipParams.UDBColumnsInChop) > 0);
            CyP4CsIdacCell mappedComp = CyP4CsIdacCell.Create(m_mapped, rtlComp.Name, resolution);

            MapGeneral(rtlComp, mappedComp, null, (rtlPort, mappedSignal) =>
            {
                // We don't create signal for this specific case
                bool created = hasUDBs || ((!mappedSignal.IsConstant || !mappedSignal.ConstantValue));

                //Do not create EN when values are constant (created as 'true' always) and there are no UDBs
                created = (rtlPort.PortDef.Name == CyPkMLTUserConfigName.EN) && !created;

                // The callback returns true only for the EN port, on a chip without UDBs, when EN
                // is tied to constant 1. Trace for no UDBs and EN constant 1: the first step gives
                // false || (false || false) = false, and the second gives true && true = true. In
                // that case EN is skipped. If EN is tied to 0, the first step is true, so the
                // result is false and EN is mapped normally. Any other port always gets false.
                return created;
            });
        }

        /// <summary>
        /// Same logic as CreateP4CsIdac, but there is no resolution. Leg 3 is marked only when the
        /// optional LEG3_NEEDED property is present and nonzero.
        /// </summary>
        private void CreateP4CsIdacV2(CyComp rtlComp)
        {
            bool hasUDBs = ((ChipParams.UDBRowsInChop * ChipParams.UDBColumnsInChop) > 0);
            CyProp leg3NeededProp = rtlComp.GetProp(m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.LEG3_NEEDED));
            CyP4CsIdacV2Cell mappedComp = new CyP4CsIdacV2Cell(m_mapped, rtlComp.Name);
            if (leg3NeededProp != null)
            {
                mappedComp.IsLeg3Needed = Convert.ToBoolean(leg3NeededProp.GetAs<int>());
            }

            MapGeneral(rtlComp, mappedComp, null, (rtlPort, mappedSignal) =>
            {
                // We don't create signal for this specific case
                bool created = hasUDBs || ((!mappedSignal.IsConstant || !mappedSignal.ConstantValue));

                //Do not create EN_* when values are constant (created as 'true' always) and there are no UDBs
                created = rtlPort.PortDef.Name.StartsWith(CyPkMLTUserConfigName.EN + "_") && !created;

                // The skip test covers every port whose name starts with EN followed by an
                // underscore, not one EN port. Each such port is skipped only when it is constant
                // 1 and the chip has no UDBs.
                return created;
            });
        }

        #endregion

        #region CsSarMux

        /// <summary>
        /// The mux input width defaults to 0 and the common negative width defaults to 1.
        /// onlyOneVneg is passed straight to the cell.
        /// </summary>
        private void CreateP4SarMux(CyComp rtlComp, bool onlyOneVneg)
        {
            CyName muxinNameProp = m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.MUXIN_WIDTH);
            CyName cmnNameProp = m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.CMN_NEG_WIDTH);            
            int muxinPropVal = GetIntPropVal(rtlComp, muxinNameProp, 0);
            int cmnPropVal = GetIntPropVal(rtlComp, cmnNameProp, 1);

            // this shouldn't happen if chipdb customizer and chtlf are correct, but the values for these props didn't even show up in chtlf.
            if (
                muxinPropVal == 0)
            {
                // A zero input width is reported as an invalid property, naming the property, the
                // component and the value "0". The method then returns without creating any cell.
                mpr.InvalidProperty(CyFitter.DsFitMsgMgr, m_appName, muxinNameProp.Value, rtlComp.Name.Value, muxinPropVal.ToString());
                return;
            }

            // INPUT_MODE falls back to an empty string, and ParseDifferentialMask turns that
            // string into a per-input bool mask.
            var inputModeProp = m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.INPUT_MODE);
            string inputModeString = GetStrPropVal(rtlComp, inputModeProp, "");
            CyVector<bool> diffMask = CyP4SarMuxCell.ParseDifferentialMask(inputModeString);

            CyP4SarMuxCell mappedComp = new CyP4SarMuxCell(m_mapped, rtlComp.Name, muxinPropVal, cmnPropVal, diffMask, onlyOneVneg);

            MapGeneral(rtlComp, mappedComp, null, (rtlPort, mappedSignal) =>
                {
                    bool created = false;
                    // Every CMN_NEG bit is set at its own offset. A port without an index (offset
                    // below zero) goes to index 0, and all other ports go back to MapGeneral.
                    if (rtlPort.PortDef.Name == CyPkMLTUserConfigName.CMN_NEG)
                    {
                        if (rtlPort.Offset >= 0)
                        {
                            mappedComp.SetSignal(mappedSignal, CompDefP4SarMuxCell.CmnNeg, rtlPort.Offset);
                        }
                        else
                        {
                            mappedComp.SetSignal(mappedSignal, CompDefP4SarMuxCell.CmnNeg, 0);
                        }

                        created = true;
                    }

                    return created;
                });
        }

        #endregion

        #region ExtAbuf

        /// <summary>
        /// This function checks if the component has port signal that is global (created by refextas)
        /// In such cases we add resulting signal to m_globalSignalRefs tracking reference to CySignal object. This will be used to place it to
        /// all used pins and mixers.
        /// </summary>
        private void GatherGSRef(CyComp comp)
        {           
            // Every connected port's signal is cloned into m_mapped.SigMgr. A clone is recorded
            // only when it is non-null, comes from a SIG_OUT port and the component carries a
            // non-empty GUID property.
            foreach (CyPort port in comp.Ports)
            {
                CySignal sig = port.Signal;
                if (sig != null)
                {
                    CySignal mappedSig = CloneInpSigFromRtl(sig, m_mapped.SigMgr);

                    // check for new connections
                    if (mappedSig != null)
                    {
                        string rtlPortName = port.PortDef.Name;

                        switch (rtlPortName)
                        {
                            case CyPkMLTUserConfigName.SIG_OUT:
                                CyName guidName = m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.GUID);                                
                                // A missing GUID property yields an empty string, and an empty
                                // GUID is not recorded.
                                string guid = GetStrPropVal(comp, guidName, "");

                                // create reference for global signal
                                if (guid != "")
                                {
                                    // The vector for a GUID is created on first use. SIG_OUT
                                    // signals from several components sharing one GUID then
                                    // collect in the same vector, in the order the components are
                                    // gathered.
                                    if (!m_globalSignalRefs.ContainsKey(guid))
                                    {
                                        m_globalSignalRefs[guid] = new CyVector<CySignal>();
                                    }
                                    m_globalSignalRefs[guid].Add(mappedSig);
                                }
                                break;

                            default:
                                break;
                        }                        
                    }
                }
            }
        }

        #endregion


        #region Annotation Cell

        /// <summary>
        /// Missing properties fall back to an empty component name, empty port names and a width of
        /// 2. Ports are mapped without renaming or a callback.
        /// </summary>
        private void CreateAnnotationCell(CyComp rtlComp)
        {
            CyName sName = m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.COMP_NAME);
            string compName = GetStrPropVal(rtlComp, sName, string.Empty);

            sName = m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.PORT_NAMES);
            string portNames = GetStrPropVal(rtlComp, sName, string.Empty);

            sName = m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.WIDTH);
            int width = GetIntPropVal(rtlComp, sName, 2);
         
            // Create a map component
            var mappedComp = new CyPkAnnotationUniversalCell(m_mapped, rtlComp.Name, compName, portNames, width);

            // Save name and connections
            MapGeneral(rtlComp, mappedComp);
        }

        #endregion

        #region Noconnect Cell

        /// <summary>
        /// Builds a no-connect annotation cell and copies the component's name and connections with
        /// no renaming.
        /// </summary>
        private void CreateAnnotationNoconnect(CyComp rtlComp)
        {
            var mappedComp = new CyPkAnnotationNoconnectCell(m_mapped, rtlComp.Name);

            // Save name and connections
            MapGeneral(rtlComp, mappedComp);
        }

        #endregion

        #region Analog Location Cell

        /// <summary>
        /// Reads GUID, name and three flags, all of which have defaults when absent: an empty
        /// string or false. It builds one analog location cell and, when the cell counts as an
        /// analog constraint, adds it to the caller's dictionary.
        /// </summary>
        private void CreateAnalogLocationCell(CyDictionary<string, CyVector<CyPkAnalogLocationCell>> analogConstraintTrack, CyComp rtlComp)
        {
            CyName sName = m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.GUID);
            string guid = GetStrPropVal(rtlComp, sName, string.Empty);

            sName = m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.NAME);
            string name = GetStrPropVal(rtlComp, sName, string.Empty);
                      
            sName = m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.EXCLUSIVE_USE);
            bool exclusiveUse = GetBoolPropVal(rtlComp, sName, false);

            sName = m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.IS_ALWAYS_STATIC);
            bool isAlwaysStatic = GetBoolPropVal(rtlComp, sName, false);

            sName = m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.IS_AMUX_CONSTRAINT);
            bool isAmuxConstraint = GetBoolPropVal(rtlComp, sName, false);

            CyPkAnalogLocationCell.ConstraintType constraintType;
            // IS_ALWAYS_STATIC wins over IS_AMUX_CONSTRAINT. When both are true the type is
            // NetConstraint, when only the amux flag is set it is MuxConstraint, and when neither
            // is set it is Legacy.
            if (isAlwaysStatic || isAmuxConstraint)
            {
                if (isAlwaysStatic)
                {
                    constraintType = CyPkAnalogLocationCell.ConstraintType.NetConstraint;
                }
                else
                {
                    constraintType = CyPkAnalogLocationCell.ConstraintType.MuxConstraint;
                }
            }
            else
            {
                constraintType = CyPkAnalogLocationCell.ConstraintType.Legacy;
            }           

            var mappedComp = new CyPkAnalogLocationCell(m_mapped, rtlComp.Name, guid, name, constraintType, exclusiveUse);

            // Save name and connections
            MapGeneral(rtlComp, mappedComp);

            // Track Analog constraints with the same guid for merging later
            if (mappedComp.IsAnalogConstraint)
            {
                // The dictionary belongs to the caller and is keyed by the cell's Guid. Each
                // constraint cell with the same GUID is appended to one vector for later merging,
                // and cells that are not analog constraints are left out.
                if (!analogConstraintTrack.ContainsKey(mappedComp.Guid))
                {
                    analogConstraintTrack[mappedComp.Guid] = new CyVector<CyPkAnalogLocationCell>();
                }

                analogConstraintTrack[mappedComp.Guid].Add(mappedComp);
            }           
        }

        #endregion

        #region Terminal Reserve

        /// <summary>
        /// Builds a terminal reserve cell and copies the component's name and connections with no
        /// renaming.
        /// </summary>
        private void CreateTerminalReserveCell(CyComp rtlComp)
        {
            CyPkTerminalReserveCell mappedComp = new CyPkTerminalReserveCell(m_mapped, rtlComp.Name);

            // Save name and connections
            MapGeneral(rtlComp, mappedComp);
        }
        #endregion

        #region Stay Awake
        /// <summary>
        /// Builds a stay-awake cell and copies the component's name and connections with no
        /// renaming.
        /// </summary>
        private void CreateStayAwakeCell(CyComp rtlComp)
        {
            var mappedComp = new CyPkStayAwakeCell(m_mapped, rtlComp.Name);

            // Save name and connections
            MapGeneral(rtlComp, mappedComp);
        }
        #endregion

        #region SSC
        private void CreateSsc(CyComp rtlComp)
        {
            var mappedComp = new CyM0S8SscCell(m_mapped, rtlComp.Name);

            // Save name and connections
            MapGeneral(rtlComp, mappedComp);

            // The property set is applied only after MapGeneral has attached the cell's name and
            // connections.
            mappedComp.ApplyPropSet();
        }
        #endregion

        #region FSS
        private void CreateFss(CyComp rtlComp)
        {
            // The FSS component is mapped onto the M0S8 SRSS cell. Only its spread-spectrum clock,
            // code and up/down ports are renamed, and the code port becomes "dsi_ss_code".
            var mappedComp = new CyM0S8SrssCell(m_mapped, rtlComp.Name);

            var map = new Dictionary<string, string>
            {
                {CyPkMLTUserConfigName.SS_CLOCK, CyPkWriteTextSignature.CLOCK_SS},
                {CyPkMLTUserConfigName.SS, "dsi_ss_code"},
                {CyPkMLTUserConfigName.SS_UPDN, CyPkWriteTextSignature.SS_UPDOWN},
            };

            // Save name and connections
            MapGeneral(rtlComp, mappedComp, map);
        }
        #endregion

        #region TSS4
        private void CreateTss4(CyComp rtlComp)
        {
            var mappedComp = new CyM0S8TssCell(m_mapped, rtlComp.Name);

            // Save name and connections
            MapGeneral(rtlComp, mappedComp, null, (rtlPort, mappedSignal) =>
                                                      {
                                                          // PHASE_NUM is a bus. Each bit is passed to
                                                          // SetPhaseNum with its own offset, and every other
                                                          // port is left to MapGeneral.
                                                          bool created = rtlPort.PortDef.Name ==
                                                                         CyPkMLTUserConfigName.PHASE_NUM;
                                                          if (created)
                                                          {
                                                              mappedComp.SetPhaseNum(rtlPort.Offset, mappedSignal);
                                                          }
                                                          return created;
                                                      });
        }
        #endregion

        #region PSoC 4 TCPWM

        private void CreateP4Tcpwm(CyComp rtlComp)
        {
            var mappedComp = new CyP4TcpwmCell(m_mapped, rtlComp.Name);

            // Save name and connections
            MapGeneral(rtlComp, mappedComp, new Dictionary<string, string>()
                                                {
                                                    {CyPkMLTUserConfigName.UNDERFLOW, CyPkWriteTextSignature.TR_UNDERFLOW},
                                                    {CyPkMLTUserConfigName.OVERFLOW, CyPkWriteTextSignature.TR_OVERFLOW},
                                                    {CyPkMLTUserConfigName.COMPARE_MATCH, CyPkWriteTextSignature.TR_COMPARE_MATCH},
                                                    {CyPkMLTUserConfigName.LINE_OUT, "line"},
                                                    {CyPkMLTUserConfigName.LINE_OUT_COMPL, "line_compl"},
                                                }, (rtlPort, mappedSignal) =>
                                                    {
                                                        bool created = false;
                                                        // Input ports other than the clock named by the
                                                        // TCPWM CompDef are attached here to the mapped port
                                                        // of the same name. This requires the CompDef to be
                                                        // a CyCompDefP4TcpwmRtl. Outputs are renamed through
                                                        // the dictionary instead.
                                                        if (rtlPort.PortDef.Direction == CyDirection.IN &&
                                                            rtlPort.PortDef !=
                                                            ((CyCompDefP4TcpwmRtl)rtlComp.CompDef).Clock)
                                                        {
                                                            // The copy is cloned from the RTL port's own signal
                                                            // rather than taken from mappedSignal.
                                                            CySignal sigCopy =
                                                                m_mapped.SigMgr.Clone(rtlPort.Signal);
                                                            CyPortDef mappedPortDef =
                                                                mappedComp.GetPortDef(
                                                                    m_mapped.NameMgr.FindName(rtlPort.PortDef.Name));
                                                            // When the mapped cell has no port of that name, the
                                                            // result stays false and MapGeneral handles the
                                                            // port.
                                                            if (mappedPortDef != null)
                                                            {
                                                                mappedComp.SetSignal(sigCopy, mappedPortDef);
                                                                created = true;
                                                            }
                                                        }

                                                        return created;
                                                    });
        }

        #endregion

        #region PSoC 4 SCB

        private void CreateP4Scb(CyComp rtlComp)
        {
            var mappedComp = new CyP4ScbCell(m_mapped, rtlComp.Name);

            // Save name and connections
            MapGeneral(rtlComp, mappedComp, new Dictionary<string, string>()
                                                {
                                                    {CyPkMLTUserConfigName.RX_REQ, CyPkWriteTextSignature.TR_RX_REQ},
                                                    {CyPkMLTUserConfigName.TX_REQ, CyPkWriteTextSignature.TR_TX_REQ},
                                                    {CyPkMLTUserConfigName.CTS, CyPkWriteTextSignature.UART_CTS},
                                                    {CyPkMLTUserConfigName.RTS, CyPkWriteTextSignature.UART_RTS},
                                                    {CyPkMLTUserConfigName.RX, CyPkWriteTextSignature.UART_RX},
                                                    {CyPkMLTUserConfigName.TX, CyPkWriteTextSignature.UART_TX},

                                                    {CyPkMLTUserConfigName.SCL, CyPkWriteTextSignature.I2C_SCL},
                                                    {CyPkMLTUserConfigName.SDA, CyPkWriteTextSignature.I2C_SDA},
                                                }, (rtlPort, mappedSignal) =>
                                                    {
                                                        bool created = false;

                                                      
                                                        switch (rtlPort.PortDef.Name)
                                                        {
                                                            // The clock port is always claimed. In EZI2C or
                                                            // EZSPI mode a constant clock is not assigned to the
                                                            // cell. In every other case Clock takes
                                                            // mappedSignal, which may be null.
                                                            case CyPkMLTUserConfigName.CLOCK:
                                                                // When SCB is set in EZSPI mode or EZI2C mode - do not connect external pin to
                                                                // clock signal, instead connect scb back to clock
                                                                if (!((
                                                                        mappedComp.IOMode == CyP4ScbCell.ScbMode.EZI2C ||
                                                                        mappedComp.IOMode == CyP4ScbCell.ScbMode.EZSPI) &&
                                                                     mappedSignal != null && mappedSignal.IsConstant))
                                                                {
                                                                    mappedComp.Clock = mappedSignal;
                                                                }
                                                                created = true;
                                                                break;

                                                            case CyPkMLTUserConfigName.SCL:
                                                                // Only a driven SCL is stored. If its driver is an
                                                                // IO cell, that cell's Input is cleared first. A
                                                                // signal without a source is still claimed, so SCL
                                                                // stays unassigned. SDA below follows the same rule.
                                                                if(mappedSignal.Source != null)
                                                                {
                                                                    var ioCell = mappedSignal.Source.Comp  as CyPkIOCell;
                                                                    if (ioCell != null)
                                                                    {
                                                                        ioCell.Input = null;
                                                                    }
                                                                    mappedComp.Scl = mappedSignal;                                                                    
                                                                }
                                                                created = true;
                                                                break;

                                                            case CyPkMLTUserConfigName.SDA:
                                                                if (mappedSignal.Source != null)
                                                                {
                                                                    var ioCell = mappedSignal.Source.Comp as CyPkIOCell;
                                                                    if (ioCell != null)
                                                                    {
                                                                        ioCell.Input = null;
                                                                    }
                                                                    mappedComp.Sda = mappedSignal;
                                                                    
                                                                }
                                                                created = true;
                                                                break;

                                                            default:
                                                                break;
                                                        }

                                                        return created;
                                                    });
            // As with SSC, the property set is applied only after mapping.
            mappedComp.ApplyPropSet();
        }

        #endregion

        #region PSoC 4 Lcd

        private void CreateP4Lcd(CyComp rtlComp)
        {
            // Both widths default to 1 when the property is missing.
            CyName sName = m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.COMMON_WIDTH);
            int commonWidth = GetIntPropVal(rtlComp, sName, 1);

            sName = m_mapped.NameMgr.FindName(CyPkMLTUserConfigName.SEGMENT_WIDTH);
            int segmentWidth = GetIntPropVal(rtlComp, sName, 1);

            // The common width is limited to 16 and the segment width to 64. If both are exceeded,
            // both are reported. Example: common 20 and segment 40 give one COMMON message (20
            // against 16). In every over-limit case the method returns without a cell.
            if (commonWidth > 16 ||
                segmentWidth > 64)
            {
                if (commonWidth > 16)
                {
                    mpr.TooManyP4LcdConnections(CyFitter.DsFitMsgMgr, m_appName, (string)rtlComp.Name, CyPkMLTUserConfigName.COMMON,
                                                commonWidth, 16);
                }

                if (segmentWidth > 64)
                {
                    mpr.TooManyP4LcdConnections(CyFitter.DsFitMsgMgr, m_appName, (string)rtlComp.Name, CyPkMLTUserConfigName.SEGMENT,
                    segmentWidth, 64);
                }

                return;
            }

            // The widths that reach here are at most 16 and 64, and MapGeneral renames the COMMON
            // and SEGMENT buses to COM and SEG.
            var mappedComp = new CyP4LcdCell(m_mapped, rtlComp.Name, commonWidth, segmentWidth);

            // Save name and connections
            MapGeneral(rtlComp, mappedComp, new Dictionary<string, string>()
                                                {
                                                    {CyPkMLTUserConfigName.COMMON, CyPkWriteTextSignature.COM},
                                                    {CyPkMLTUserConfigName.SEGMENT, CyPkWriteTextSignature.SEG},
                                                }
                      );
        }

        #endregion
    }
}
