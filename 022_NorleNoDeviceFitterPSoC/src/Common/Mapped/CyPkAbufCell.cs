using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    //Galdenia specific GUID
    [CySerializable(Version = 1), CyTypeMapper]
    [global::System.Runtime.InteropServices.Guid("739C2E6B-418B-407b-959D-9E013E44EFAC")]
    internal class CyPkAbufCell : CyPkFFBCell, ICyPkAnalogRoutingInfo, ICyPkCgCell, ICyPkCgSpecialCell, ICyPkPmCell, ICyPkVrefTarget, ICyPkCellDevViewerHelper
    {
        /// <summary>
        /// This constant is never referenced in the code shown.
        /// </summary>
        private const string CompBaseName = "OPAMP";

        protected CyPkAbufCell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Construct a new CyAbufCell.
        /// </summary>
        /// <param name="design">The design that this cell lives in.</param>
        /// <param name="name">The name of this cell.</param>
        public CyPkAbufCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefAbufCell.RawName), name)
        {}


        public CyPkCompDefAbufCell MyCompDef
        {
            get { return (CyPkCompDefAbufCell)CompDef; }
        }


        public CySignal Vplus
        {
            get { return GetSignal(MyCompDef.Vplus); }
            set { SetSignal(value, MyCompDef.Vplus); }
        }

        public CySignal Vminus
        {
            get { return GetSignal(MyCompDef.Vminus); }
            set { SetSignal(value, MyCompDef.Vminus); }
        }

        public CySignal Vout
        {
            get { return GetSignal(MyCompDef.Vout); }
            set { SetSignal(value, MyCompDef.Vout); }
        }

        /// <summary>
        /// See ICyPkAnalogRoutingInfo.GatherRoutableAnalogSignals 
        /// </summary>
        /// <param name="inputs"></param>
        /// <param name="outputs"></param>
        public void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            CyPkRoutingUtils.AddSignalToSet(inputs, Vplus);
            CyPkRoutingUtils.AddSignalToSet(inputs, Vminus);

            CyPkRoutingUtils.AddSignalToSet(outputs, Vout);
        }

        /// <summary>
        /// IsValidForAnalogPlaceAndRoute tells the AnalogPlaceAndRouter (AAR) whether
        /// this component has some analog signal its connected to.  That means
        /// that AAR must check its Gather*Signals for routing or pin assignment.
        /// In particular, the Abuf must execute the AAR algorithm so Vref doesn't
        /// have to; Vref relies upon the AAR hooks of the Abufs it's connected to.
        /// Vref always returns true.
        /// </summary>
        public bool IsValidForAnalogPlaceAndRoute
        {
            get { return true; }
        }

        public IEnumerable<string> RDLNames
        {
            get
            {
                // An unplaced cell has no blocks, so any register override is reported as not
                // found.
                if (Carrier != null)
                {
                    // BlkId is the opamp index inside the fixed-function box, so cell 2 yields
                    // ANAIF_CFG_OPAMP2, ANAIF_RT_OPAMP2 and MFGCFG_ANAIF_OPAMP2. This order is the
                    // search order used by ApplyRegisterProp.
                    int pos = (Carrier as CyPkFixedFunctionBlockBox).Location.BlkId;
                    yield return "ANAIF_CFG_OPAMP" + pos;
                    yield return "ANAIF_RT_OPAMP" + pos;
                    yield return "MFGCFG_ANAIF_OPAMP" + pos;
                }
            }
        }

        // Has no prefixes that need to be trimmed (all names complete)
        public IEnumerable<string> TrimPrefixes
        {
            get
            {
                yield break;
            }
        }

        /// <summary>
        /// Emits the TR0 trim register of the shared NPUMP_OPAMP block, named with the register's
        /// own name, for example "&lt;hier name&gt;__NPUMP_OPAMP_TR0".
        /// </summary>
        public void GenerateHeader(Dictionary<string, string> cgDict)
        {
            var name = CyRTLUtils.ConvertRTLNameToHierName(Name);

            var chip = Chip as CyPkChip;
            var certInstance = (CyBlockInst)chip.Params.Device.RegisterMap.GetElementByFullName("MFGCFG_ANAIF_NPUMP_OPAMP");
            var itrim = certInstance.GetRegisterByName("TR0");
            cgDict.Add(name + "__NPUMP_OPAMP_" + itrim.Name, itrim.ShortDefineAddress);
        }

        public int PmRegister()
        {
            return 4;
        }

        public int PmMask()
        {
            if (Carrier is CyPkFixedFunctionBlockBox)
            {
                var location = (Carrier as CyPkFixedFunctionBlockBox).Location;

                // One bit per opamp index in power-management register 4, so index 1 gives mask
                // 0x2. An unplaced cell gives 0.
                return 1 << location.BlkId;
            }

            return 0;
        }

        public bool IsIntendedTarget(CyPkVrefCell vref, CyPortDef portDef)
        {
            // Only a 1.024 V reference driving the noninverting input counts as intended for this
            // buffer.
            return vref.Is1024Vref && ReferenceEquals(portDef, MyCompDef.Vplus);
        }

        #region Name Mgmt: ICyPkAnalogRoutingInfo
        public IEnumerable<string> UserCompNames
        {
            get { return new[] { (string)Name }; }
        }
        #endregion

        #region ICyPkCellDevViewerHelper interface
        // Hack: Implement the interface to extend visibility of the method in the derived classes,
        // so direct cast to CyHOBTOCell is not needed
        CyName ICyPkCellDevViewerHelper.Name
        {
            get { return Name; }
        }
        #endregion
    }
}
