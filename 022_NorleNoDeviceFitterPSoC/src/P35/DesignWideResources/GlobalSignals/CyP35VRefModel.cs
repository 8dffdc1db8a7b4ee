/*
 * Models the voltage references this device family offers and checks their connections for the
 * design-wide resource checks, overriding hooks of the base CyPkVRefModel. Two parallel arrays
 * list the offered reference IDs and their display names, and name lookup walks them by index.
 * CheckIndividualVrefConnections goes through every entry in the inherited m_vrefs and picks a bit
 * set of analog block terminals that reference may drive. It hands each target terminal to
 * CheckTerminal or CheckInst, which record errors or info notices on the entry.
 * CheckVrefVersionAndConflicts separately raises a notice when more than one of the Vdda, Vddd and
 * Vbat references is in use.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.GlobalSignals;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.GlobalSignals
{
    class CyP35VRefModel : CyPkVRefModel
    {
        #region VRef Constants

        /// <summary>
        /// Reference IDs, compared with == against CyPkVRefInfo.Id in the switch statements below.
        /// An entry whose Id is null or empty is treated as VRefDefaultID.
        /// </summary>
        public const string VREF_ID_VSSA = "15B3DB15-B7B3-4d62-A2DF-25EA392A7161";

        public const string VREF_ID_0256 = "4CD2DB22-E42B-4f83-A6F4-FD66E0253DE0";

        // Connection Notes :
        //      Vdac0/vminus => comp1/vminus, abuf1/vplus, SCvref1/vref, SCvin1/vin, cs_addr1/vref, fdac1/interrupt, sar1/vref
        //      Vdac1/vminus => comp1/vminus, abuf1/vplus, SCvref1/vref, SCvin1/vin, cs_addr1/vref, fdac2/interrupt, sar1/vref
        public const string VREF_ID_1024 = "89B398AD-36A8-4627-9212-707F2986319E";

        public const string VREF_ID_1200 = "11D6095F-C205-490d-BE92-81F4BD22E05E";

        // Connection Notes :
        //      DACDSM1/vplus => DSM1/vplus
        public const string VREF_ID_VDA2 = "4720866E-BC14-478d-B8A0-3E44F38CADAC";

        // Connection Notes :
        //      comp1/vplus, comp1/vminus, abuf1/vplus, SCSvref/vref,
        //      SCSvin1/vin, DACDSM1/vplus, DSM1/vplus, sar1/vref
        public const string VREF_ID_VDA = "206B3D12-10C8-4e0c-A050-DDD8AA31CF27";

        public const string VREF_ID_VCCD = "817FE833-8E9C-4913-A993-4CBE25101301";

        public const string VREF_ID_VDDD = "5499430B-31B8-44f1-80BA-E089CFA660C7";

        public const string VREF_ID_VBAT = "7B64BCFB-E94F-4b2c-95B9-9E808C61D117";

        /// <summary>
        /// The AUTO and SAR IDs, like VREF_ID_1200, are neither in VREF_IDS_PSoC3_PSoC5LP nor in
        /// any case of CheckIndividualVrefConnections. A Vref carrying one of them therefore gets
        /// an empty name and an unknown-reference error.
        /// </summary>
        public const string VREF_ID_1024_AUTO = "3A0B17A7-787D-447e-BAB2-C24F2BF5F247";

        public const string VREF_ID_0256_AUTO = "B4C7AC62-78FE-4f72-B70A-F72F7B8A9EAF";

        public const string VREF_ID_VDDA = "1285E699-D5F8-4949-8B44-A4CC98CBA2DD";

        public const string VREF_ID_SAR_VDA = "FA67F697-21C2-4bf4-9A16-932022815517";

        public const string VREF_ID_SAR_VDA2 = "15FED52E-5E66-4516-B66B-91D284CBD136";

        /// <summary>
        /// Display names. VREF_NAME_VCCD is also compared with info.Name in CheckInst to choose
        /// between an error and an info notice.
        /// </summary>
        public const string VREF_NAME_VSSA = "Vssa (GND)";

        public const string VREF_NAME_0256 = "0.256V";

        public const string VREF_NAME_1024 = "1.024V";

        public const string VREF_NAME_VDA2 = "Vdda/2";

        public const string VREF_NAME_VDA = "Vdda(HiZ)";

        public const string VREF_NAME_VCCD = "Vccd (1.8V SIO Only)";

        public const string VREF_NAME_VDDD = "Vddd";

        public const string VREF_NAME_VBAT = "Vbat";

        public const string VREF_NAME_VDDA = "Vdda";

        /// <summary>
        /// Terminal names matched case-insensitively by IsMatch in CheckInst. Several share the
        /// text vplus or vref, but each is compared only inside the switch case for its own
        /// component set.
        /// </summary>
        public const string COMPARITOR_POS_TERM_NAME = "vplus";

        public const string COMPARITOR_NEG_TERM_NAME = "vminus";

        public const string ABUF_IN_NAME = "vplus";

        public const string SWITCHED_CAP_VREF_TERM_NAME = "vref";

        public const string SWITCHED_CAP_VIN_TERM_NAME = "vin";

        public const string DSM_POS_TERM_NAME = "vplus";

        public const string DSM_NEG_TERM_NAME = "vminus";

        public const string ANALOG_PORT_TERM_NAME = "a";

        /// <summary>
        /// These are prefixes, not whole names. CheckInst tests pin terminals with StartsWith,
        /// which is case-sensitive unlike IsMatch, so analog_0 matches but Analog_0 does not.
        /// </summary>
        public const string PINS_TERM_START = "analog";

        public const string PINS_SIO_VREF_TERM_START = "siovref";

        public const string CAPSENSE_BUF_TERM_NAME = "vref";

        public const string SAR_VREF_TERM_NAME = "vref";

        public const string SAR_POS_TERM_NAME = "vplus";

        public const string SAR_NEG_TERM_NAME = "vminus";

        /// <summary>
        /// Entry i pairs with entry i of VREF_NAMES_PSoC3_PSoC5LP, and GetVRefNameInternal relies
        /// on that. Both arrays have to be edited together and keep the same order and length.
        /// </summary>
        private string[] VREF_IDS_PSoC3_PSoC5LP = 
        {
            VREF_ID_VSSA,
            VREF_ID_0256,
            VREF_ID_1024,
            VREF_ID_VDA2,
            VREF_ID_VDA,
            VREF_ID_VCCD,
            VREF_ID_VDDD,
            VREF_ID_VBAT,
            VREF_ID_VDDA
        };

        /// <summary>
        /// Aligned by index with the ID array above; for example, index 2 is VREF_ID_1024 and
        /// 1.024V.
        /// </summary>
        private string[] VREF_NAMES_PSoC3_PSoC5LP = 
        {
            VREF_NAME_VSSA,
            VREF_NAME_0256,
            VREF_NAME_1024,
            VREF_NAME_VDA2,
            VREF_NAME_VDA,
            VREF_NAME_VCCD,
            VREF_NAME_VDDD,
            VREF_NAME_VBAT,
            VREF_NAME_VDDA 
        };
		#endregion

        #region Constructor

        public CyP35VRefModel(ICyResourceModelMgr mgr, NorleNoFramework fwk) :
            base(mgr, fwk)
        {
            
        }
        #endregion

        #region CyVRefModelBase implementation
        /// <summary>
        /// Returns the field itself, so callers see the nine IDs in their declared order.
        /// </summary>
        public override IEnumerable<string> VRefIDs
        {
            get
            {
                return VREF_IDS_PSoC3_PSoC5LP;
            }
        }

        /// <summary>
        /// Linear search for vrefID that returns the name at the same index. It returns
        /// string.Empty when the ID is absent, including for a null or empty ID.
        /// </summary>
        private string GetVRefNameInternal(string vrefID, string[] vrefIDs, string[] vrefNames)
        {
            for (int i = 0; i < vrefIDs.Length; i++)
            {
                if (vrefIDs[i] == vrefID)
                {
                    return vrefNames[i];
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Example: VREF_ID_VDA2 is found at index 3 and yields Vdda/2.
        /// </summary>
        public override string GetVRefName(string vrefID)
        {
            return GetVRefNameInternal(vrefID, VREF_IDS_PSoC3_PSoC5LP, VREF_NAMES_PSoC3_PSoC5LP);
        }

        /// <summary>
        /// Used wherever a Vref entry has no ID, so an unset reference is checked as the 1.024V
        /// reference.
        /// </summary>
        public override string VRefDefaultID
        {
            get
            {
                return VREF_ID_1024;
            }
        }

        /// <summary>
        /// Checks each reference in turn, then raises the model-changed and errors-changed events
        /// once for the whole pass.
        /// </summary>
        protected override void CheckIndividualVrefConnections()
        {
            foreach (CyPkVRefInfo info in m_vrefs)
            {
                string id = string.IsNullOrEmpty(info.Id) ? this.VRefDefaultID : info.Id;

                // Each case passes CheckInfo the set of analog block terminals that reference may
                // connect to. For example, VREF_ID_0256 allows only the comparator negative input,
                // so an abuf vplus target is reported.
                switch (id)
                {
                    case VREF_ID_0256:
                        CheckInfo(info, AnalogBlocks.COMP_NEG);
                        break;
                    case VREF_ID_1024:
                        CheckInfo(info, AnalogBlocks.COMP_NEG | AnalogBlocks.ABUF_POS |
                                        AnalogBlocks.SC_VREF | AnalogBlocks.SC_VIN |
                                        AnalogBlocks.CS_BUF | AnalogBlocks.SAR_VREF);
                        break;
                    case VREF_ID_VDA2:
                    case VREF_ID_VDA:
                        CheckInfo(info, AnalogBlocks.COMP_POS | AnalogBlocks.COMP_NEG |
                                        AnalogBlocks.ABUF_POS | AnalogBlocks.SC_VREF |
                                        AnalogBlocks.SC_VIN | AnalogBlocks.DSM_POS |
                                        AnalogBlocks.SAR_VREF);
                        break;
                    case VREF_ID_VCCD:
                        CheckInfo(info, AnalogBlocks.SIO_VREF);
                        break;
                    // These four references have no target check, so any connection is accepted
                    // here.
                    case VREF_ID_VSSA:
                    case VREF_ID_VBAT:
                    case VREF_ID_VDDD:
                    case VREF_ID_VDDA:
                        break;
                    // Any ID outside the listed cases is recorded as an unknown-reference error on
                    // the entry. This includes IDs declared above but missing from the arrays.
                    default:
                        info.AddError(new CyErr(cyp3fit.DWR_VRef_Error_UnknownReference, info.Name), info.VRef);
                        break;
                }
            }

            // Raised after the loop, even when m_vrefs is empty, so listeners are notified once
            // per pass rather than once per entry.
            OnModelChanged(EventArgs.Empty);
            OnErrorsChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Only the supply-rail references are counted. Vdda, Vddd and Vbat each count once if any
        /// entry uses them, and the overuse notice is raised when two or more distinct ones appear.
        /// </summary>
        protected override void CheckVrefVersionAndConflicts()
        {
            List<string> VrefBlockList = new List<string>();
            string id;

            // Empty IDs fall back to the default, so an unset entry is listed as VREF_ID_1024.
            // VSSA and the two Vdda-derived IDs are not collected.
            foreach (CyPkVRefInfo info in m_vrefs)
            {
                id = string.IsNullOrEmpty(info.Id) ? this.VRefDefaultID : info.Id;

                switch (id)
                {
                    case VREF_ID_VCCD:
                    case VREF_ID_VDDD:
                    case VREF_ID_VBAT:
                    case VREF_ID_VDDA:
                    case VREF_ID_1024:
                    case VREF_ID_0256:
                        VrefBlockList.Add(id);
                        break;
                }
            }

            // Example: entries Vdda, Vdda and Vbat give count 2 and trigger the notice. Two Vdda
            // entries alone give count 1, because Contains tests presence, not repeats. VCCD,
            // 1.024V and 0.256V entries are collected but do not affect the count.
            int count = 0;

            if (VrefBlockList.Contains(VREF_ID_VDDA))
            {
                count++;
            }

            if (VrefBlockList.Contains(VREF_ID_VDDD))
            {
                count++;
            }

            if (VrefBlockList.Contains(VREF_ID_VBAT))
            {
                count++;
            }

            // The notice goes to the inherited NoticeSet through pft.OveruseVref, using the
            // project ID looked up from DWRMgr.
            if (count > 1)
            {
                pft.OveruseVref(NoticeSet, GetProjectId(DWRMgr), this);
            }
        }

        #endregion

        #region Local Methods
        /// <summary>
        /// Checks that the Vref's targets agree with the Vref.
        /// </summary>
        /// <param name="info">The suspect Vref.</param>
        /// <param name="allowed">The analog blocks that can be attached to this Vref.</param>
        private void CheckInfo(CyPkVRefInfo info, AnalogBlocks allowed)
        {
            // Checks every target of the reference. Each bad target adds its own error or notice,
            // so one entry can collect several.
            for (int i = 0; i < info.TargetCount; ++i)
            {
                CyFlatTerminal term = info.GetTerminal(i);

                // A terminal without an instance is judged by its terminal type only. A terminal
                // with an instance is judged by the component type and terminal name.
                if (term.Inst == null)
                {
                    CheckTerminal(info, term, allowed);
                }
                else
                {
                    CheckInst(info, term, allowed);
                }
            }
        }

        /// <summary>
        /// Checks that a terminal with no component/pin/smt is a valid target for the
        /// given Vref, and report an error if not.
        /// </summary>
        /// <param name="info">The Vref in question.</param>
        /// <param name="term">The terminal in question.</param>
        /// <param name="allowed">The analog blocks that can be attached to this Vref.</param>
        private void CheckTerminal(CyPkVRefInfo info, CyFlatTerminal term, AnalogBlocks allowed)
        {
            // term.Inst is null on this path, so the instance-name argument below always becomes
            // string.Empty.
            CyTermType type = term.ElabTerm.TermType;

            switch (type)
            {
                // None of the allowed sets passed from CheckIndividualVrefConnections includes
                // ANALOG_IO, so from that caller an analog terminal always gets this notice. It is
                // added as info rather than as an error.
                case CyTermType.eANALOG:
                    if (!IsAllowed(AnalogBlocks.ANALOG_IO, allowed))
                    {
                        info.AddInfo(new CyErr(cyp3fit.DWR_VRef_Error_CantConnectToBlock, info.Name, term.Name,
                            term.Inst == null ? string.Empty : term.Inst.Name), info.VRef);
                    }
                    break;
                // Digital, annotation and unrecognised terminal types are errors whatever the
                // allowed set holds.
                case CyTermType.eDIGITAL:
                    info.AddError(new CyErr(cyp3fit.DWR_VRef_Error_CantConnectToDigitalTerminal), info.VRef);
                    break;
                case CyTermType.eANNOTATION:
                    info.AddError(new CyErr(cyp3fit.DWR_VRef_Error_CantConnectToAnnotationTerminal), info.VRef);
                    break;
                default:
                    info.AddError(new CyErr(cyp3fit.DWR_VRef_Error_CantConnectToUnknownTerminal), info.VRef);
                    break;
            }
        }

        /// <summary>
        /// Checks that the instance attached to the given terminal is acceptable to the
        /// given Vref, and reports an error if not.
        /// </summary>
        /// <param name="info">The Vref in question.</param>
        /// <param name="term">The terminal in question.</param>
        /// <param name="allowed">The analog blocks that can be attached to this Vref.</param>
        private void CheckInst(CyPkVRefInfo info, CyFlatTerminal term, AnalogBlocks allowed)
        {
            // instName is used only in the message; type selects the system component set below.
            string instName = term.Inst.ElabInst.NetlistName;
            string type = term.Inst.ElabInst.ComponentName;
            string termName = term.Name;


            CySystemComponents.Set set;
            // isAllowed starts as false for a component that is not a recognised system component,
            // which then goes straight to the report below.
            bool isAllowed = CySystemComponents.TryGetSystemComponentType(type, out set);

            // A known component whose terminal name matches none of the names tested in its case
            // keeps isAllowed true and is accepted. Only a matched terminal is checked against the
            // allowed bits.
            if (isAllowed)
            {
                switch (set)
                {
                    case CySystemComponents.Set.eABUF:
                        if (IsMatch(termName, ABUF_IN_NAME))
                        {
                            isAllowed = IsAllowed(AnalogBlocks.ABUF_POS, allowed);
                        }
                        break;
                    case CySystemComponents.Set.eCOMP:
                        if (IsMatch(termName, COMPARITOR_POS_TERM_NAME))
                        {
                            isAllowed = IsAllowed(AnalogBlocks.COMP_POS, allowed);
                        }
                        if (IsMatch(termName, COMPARITOR_NEG_TERM_NAME))
                        {
                            isAllowed = IsAllowed(AnalogBlocks.COMP_NEG, allowed);
                        }
                        break;

                    case CySystemComponents.Set.eDSM:
                        if (IsMatch(termName, DSM_POS_TERM_NAME))
                        {
                            isAllowed = IsAllowed(AnalogBlocks.DSM_POS, allowed);
                        }
                        if (IsMatch(termName, DSM_NEG_TERM_NAME))
                        {
                            isAllowed = IsAllowed(AnalogBlocks.DSM_NEG, allowed);
                        }
                        break;
                    case CySystemComponents.Set.eSCBLOCK:
                        if (IsMatch(termName, SWITCHED_CAP_VREF_TERM_NAME))
                        {
                            isAllowed = IsAllowed(AnalogBlocks.SC_VREF, allowed);
                        }
                        if (IsMatch(termName, SWITCHED_CAP_VIN_TERM_NAME))
                        {
                            isAllowed = IsAllowed(AnalogBlocks.SC_VIN, allowed);
                        }
                        break;
                    case CySystemComponents.Set.ePSOC_CONFIGURATION:
                        if (IsMatch(termName, ANALOG_PORT_TERM_NAME))
                        {
                            isAllowed = IsAllowed(AnalogBlocks.ANALOG_IO, allowed);
                        }
                        break;
                    case CySystemComponents.Set.ePIN:
                        if (termName.StartsWith(PINS_TERM_START))
                        {
                            isAllowed = IsAllowed(AnalogBlocks.ANALOG_IO, allowed);
                        }
                        else if (termName.StartsWith(PINS_SIO_VREF_TERM_START))
                        {
                            // A siovref pin is accepted if the Vref instance's AutoEnable
                            // parameter reads true. If the read fails, IsOk is false and only the
                            // SIO_VREF bit decides. Example: the 1.024V reference on a siovref pin
                            // passes only with AutoEnable true, while Vccd passes either way.
                            CyRsltOrErr<bool> result = info.VRef.ElabInst.GetParamValue<bool>("AutoEnable");
                            isAllowed = (result.IsOk && result.Value) || IsAllowed(AnalogBlocks.SIO_VREF, allowed);
                        }
                        break;
                    case CySystemComponents.Set.eCAPSENSE_BUF:
                        if (IsMatch(termName, CAPSENSE_BUF_TERM_NAME))
                        {
                            isAllowed = IsAllowed(AnalogBlocks.CS_BUF, allowed);
                        }
                        break;
                    // Both SAR inputs, vplus and vminus, map to the single SAR_INPUT bit, while
                    // vref has its own bit.
                    case CySystemComponents.Set.eSAR:
                        if (IsMatch(termName, SAR_VREF_TERM_NAME))
                        {
                            isAllowed = IsAllowed(AnalogBlocks.SAR_VREF, allowed);
                        }
                        if (IsMatch(termName, SAR_POS_TERM_NAME))
                        {
                            isAllowed = IsAllowed(AnalogBlocks.SAR_INPUT, allowed);
                        }
                        if (IsMatch(termName, SAR_NEG_TERM_NAME))
                        {
                            isAllowed = IsAllowed(AnalogBlocks.SAR_INPUT, allowed);
                        }
                        break;
                }
            }

            // The message depends on the reference's display name, not its ID. The Vccd reference
            // gets an error and any other reference an info notice, both attached to the connected
            // instance.
            if (!isAllowed)
            {
                if (info.Name == VREF_NAME_VCCD)
                {
                    info.AddError(new CyErr(cyp3fit.DWR_VRef_Error_InValidSIOConnection), term.Inst);
                } 
                else
                {
                    info.AddInfo(new CyErr(cyp3fit.DWR_VRef_Error_CantConnectToBlock, info.Name, 
                        termName, instName), term.Inst);
                }
            }
        }

        /// <summary>
        /// Checks two strings to see if they are the same, ignoring case.
        /// </summary>
        /// <param name="name1">The first string.</param>
        /// <param name="name2">The second string.</param>
        /// <returns>True if they are the same, false if not.</returns>
        private bool IsMatch(string name1, string name2)
        {
            // Ordinal comparison that ignores case, so vPlus matches vplus regardless of culture.
            return string.Compare(name1, name2, StringComparison.OrdinalIgnoreCase) == 0;
        }

        /// <summary>
        /// Checks to see if at least one of the blocks in the connected set is present in the
        /// allowed set.
        /// </summary>
        /// <param name="connected">A set of blocks.</param>
        /// <param name="allowedSet">A set of allowed blocks.</param>
        /// <returns>True if at least one is allowed, false if none are.</returns>
        private bool IsAllowed(AnalogBlocks connected, AnalogBlocks allowedSet)
        {
            // Bitwise overlap test. Example: COMP_NEG (0x02) against COMP_NEG | ABUF_POS (0x06)
            // gives 0x02, so true; COMP_POS (0x01) against the same set gives 0, so false.
            return (connected & allowedSet) != 0;
        }
        /// <summary>
        /// A enumuration of the analog blocks that the Vrefs can connect to.  The
        /// blocks are encoded as flags that can be ORed together.
        /// </summary>
        [Flags]
        private enum AnalogBlocks
        {
            /// <summary>
            /// Each member is a separate single bit, so sets built with | keep every block
            /// distinct; 0x200 is not assigned.
            /// </summary>
            COMP_POS  = 0x01,
            COMP_NEG  = 0x02,
            ABUF_POS  = 0x04,
            SC_VREF   = 0x08,
            SC_VIN    = 0x10,
            DSM_POS   = 0x20,
            DSM_NEG   = 0x40,
            ANALOG_IO = 0x80,
            CS_BUF    = 0x100,
            DSM_VREF  = 0x400,
            SAR_VREF  = 0x800,
            SAR_INPUT = 0x1000,
            SIO_VREF  = 0x2000
        }
        #endregion

    }
}
