/*
 * Models a placed capsense analog buffer block built on the "csabufcell" definition. Its
 * properties bind signals to the definition's ports. The routing hook reports vchan and vref as
 * analog inputs and vout as the output. Register names and the power mask depend on the block id
 * of the placed location, which selects left or right. It accepts a reference cell as a target
 * only on its vref port.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    [Guid("9E6CF332-F05B-4a0b-B57F-60035201FA2B")]
    [CySerializable(Version = 1)]
    [CyTypeMapperAttribute]
    internal class CyPkCsAbufCell : CyPkFFBCell, ICyPkAnalogRoutingInfo, ICyPkCgCell, ICyPkPmCell, ICyPkVrefTarget, ICyPkCellDevViewerHelper
    {
        #region constructors

        protected CyPkCsAbufCell(CyArchiver ar) : base(ar) { }

        public CyPkCsAbufCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate("csabufcell"), name)
        {
        }

        #endregion

        public CyPkCompDefCsAbufCell MyCompDef { get { return (CyPkCompDefCsAbufCell)CompDef; } }

        public CySignal Vchan
        {
            get { return GetSignal(MyCompDef.Vchan); }
            set { SetSignal(value, MyCompDef.Vchan); }
        }

        public CySignal Vref
        {
            get { return GetSignal(MyCompDef.Vref); }
            set { SetSignal(value, MyCompDef.Vref); }
        }

        public CySignal Vout
        {
            get { return GetSignal(MyCompDef.Vout); }
            set { SetSignal(value, MyCompDef.Vout); }
        }

        public CySignal SwOn
        {
            get { return GetSignal(MyCompDef.SwOn); }
            set { SetSignal(value, MyCompDef.SwOn); }
        }

        /// <summary>
        /// SwOn is digital and is not reported here; only the three analog ports enter the sets.
        /// </summary>
        public void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            CyPkRoutingUtils.AddSignalToSet(inputs, Vchan);
            CyPkRoutingUtils.AddSignalToSet(inputs, Vref);
            CyPkRoutingUtils.AddSignalToSet(outputs, Vout);
        }

        #region ICyPkAnalogRoutingInfo Members

        public bool IsValidForAnalogPlaceAndRoute
        {
            get { return true; }
        }

        #endregion

        #region ICyRdlEntry Members

        public IEnumerable<string> RDLNames
        {
            get {
                if( Carrier != null ) {
                    // Block id 0 gives "ANAIF_CFG_CAPSL" and any other id gives the R name. Before
                    // placement, when there is no Carrier, nothing is yielded. The cast expects
                    // the location to be an FFB location.
                    yield return "ANAIF_CFG_CAPS" + (((CyPkFFBLocation)Carrier.Location).BlkId == 0 ? "L" : "R");
                }
            }
        }

        #endregion

        #region ICyTrimEntry Members

        /// <summary>
        /// There are no trim prefixes; the sequence is empty.
        /// </summary>
        public IEnumerable<string> TrimPrefixes
        {
            get { yield break; }
        }
        #endregion
        #region ICyPmEntry Members

        public int PmRegister() {
            return 0x0B; // ANA_PWR_CFG0
        }

        public int PmMask() {
            if( Carrier != null ) {
                CyPkFFBLocation loc = Carrier.Location as CyPkFFBLocation;
                if (loc != null) {
                    // The bit is shifted by block id: block 0 gives 0x10 and block 1 gives 0x20.
                    return 0x10 << loc.BlkId; /*CAP_PWR_CFG*(L/R)*/
                }
            }
            // An unplaced cell, or one placed at a location that is not an FFB location, yields no
            // mask bits.
            return 0;
        }

        #endregion

        #region ICyPkVrefTarget Members

        public bool IsIntendedTarget(CyPkVrefCell vref, CyPortDef portDef)
        {
            // Only a 1024 reference cell driving the Vref port counts. The same reference on
            // Vchan, or any other reference, is not a target.
            return vref.Is1024Vref && portDef == MyCompDef.Vref;
        }

        public IEnumerable<string> UserCompNames
        {
            get { return new string[1] {(string)base.Name}; }
        }
        #endregion

        #region ICyPkCellDevViewerHelper Members

        CyName ICyPkCellDevViewerHelper.Name
        {
            get { return Name; }
        }
        #endregion
    }
}
