#region Using declarations

using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    /// <summary>
    ///  CyPkLpfCell is a CyPkCell that represents an "LPF" cell in cyloc.
    /// </summary>
    [CySerializable(Version=1)]
    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("D3F6C144-657B-4822-8A38-6A0724629C72")]
    internal class CyPkLpfCell : CyPkFFBCell, ICyPkAnalogRoutingInfo, ICyPkCgCell, ICyPkCellDevViewerHelper
    {
        #region Constructors
        
        /// <summary>
        /// Constructor used for building custom archives.
        /// </summary>
        /// <param name="ar">The archiver to use.</param>
        protected CyPkLpfCell(CyArchiver ar) : base(ar) { }

        public CyPkLpfCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefLpfCell.RawName), name)
        {
        }
        #endregion

        #region Definition Accessor

        /// <summary>
        /// Returns a CyPkCompDefLpfCell-casted version of CompDef.
        /// </summary>
        public CyPkCompDefLpfCell MyCompDef
        {
            get { return (CyPkCompDefLpfCell)CompDef; }
        }

        #endregion

        #region Accessors
        /// <summary>
        /// Returns the Vin signal.
        /// </summary>
        public CySignal Vin
        {
            get { return GetSignal(MyCompDef.Vin); }
            set { SetSignal(value, MyCompDef.Vin); }
        }
        /// <summary>
        /// Returns the Vout signal.
        /// </summary>
        public CySignal Vout
        {
            get { return GetSignal(MyCompDef.Vout); }
            set { SetSignal(value, MyCompDef.Vout); }
        }
        #endregion

        #region ICyPkAnalogRoutingInfo Members

        /// <summary>
        /// Vin goes to the inputs set and Vout to the outputs set, keeping the filter's signal
        /// direction.
        /// </summary>
        public void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            {
                {
                    CySignal sig = Vin;

                    CyPkRoutingUtils.AddSignalToSet(inputs, sig);
                }
            }
            {
                {
                    CySignal sig = Vout;

                    CyPkRoutingUtils.AddSignalToSet(outputs, sig);
                }
            }
        }

        #endregion

        #region IPkCell Members

        /// <summary>
        /// Returns true even when neither port is connected.
        /// </summary>
        public bool IsValidForAnalogPlaceAndRoute
        {
            get
            {
                // Currently only used to control cells in LPF, we are guaranteed to get one per
                // so we can say yes.
                return true;
            }
        }

        #endregion

        #region ICyPkCgCell Members

        public IEnumerable<string> RDLNames
        {
            get 
            {
                // Until the cell is placed there is no carrier, so no register names are produced.
                // Once placed, block id 1 gives "ANAIF_CFG_LPF1".
                if (Carrier != null)
                {
                    // The cast assumes the carrier is a CyPkFixedFunctionBlockBox; any other
                    // carrier type makes the as-cast yield null and the Location access throws.
                    int pos = (Carrier as CyPkFixedFunctionBlockBox).Location.BlkId;
                    yield return "ANAIF_CFG_LPF" + pos;
                }
            }
        }

        public IEnumerable<string> TrimPrefixes
        {
            get { yield break; }
        }

        #endregion

        #region ICyPkCellDevViewerHelper Members

        public IEnumerable<string> UserCompNames
        {
            get { return new[] { (string)Name }; }
        }

        CyName ICyPkCellDevViewerHelper.Name
        {
            get { return base.Name; }
        }

        #endregion
    }
}
