#region Using declarations

using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    /// <summary>
    ///  CyPkLcdCtrlCell is a CyPkCell that represents an "LcdCtrl" cell in cydwr.
    /// </summary>
    [CySerializable(Version=1)]
    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("3DF933FF-2C52-4cf1-8646-BE2F16B467C7")]
    internal class CyPkLcdCtrlCell : CyPkFFBCell, ICyPkAnalogRoutingInfo, ICyPkClkdItem, ICyPkCgCell, ICyPkPmCell, ICyPkCellDevViewerHelper
    {
        #region Constructors
        
        /// <summary>
        /// Constructor used for building custom archives.
        /// </summary>
        /// <param name="ar">The archiver to use.</param>
        protected CyPkLcdCtrlCell(CyArchiver ar) : base(ar) { }

        /// <summary>
        /// globalBias is kept but never read by any member shown here.
        /// </summary>
        public CyPkLcdCtrlCell(DralaLix design, CyName name, bool globalBias)
            : base(design, design.CompDefMgr.Locate(CyPkCompDefLcdCtrlCell.RawName), name)
        {
            m_globalBias = globalBias;
        }

        #endregion

        #region Definition Accessor

        public CyPkCompDefLcdCtrlCell MyCompDef
        {
            get { return (CyPkCompDefLcdCtrlCell)CompDef; }
        }
        #endregion

        #region Accessors
        /// <summary>
        /// Returns the Enable_Hi signal
        /// </summary>
        public CySignal EnHi
        {
            get { return GetSignal(MyCompDef.EnHi); }
        }
        /// <summary>
        /// Returns the dataClk signal
        /// </summary>
        public CySignal DataClk
        {
            get { return GetSignal(MyCompDef.DataClk); }
        }
        /// <summary>
        /// Returns the DACDis signal
        /// </summary>
        public CySignal DacDis
        {
            get { return GetSignal(MyCompDef.DacDis); }
        }
        /// <summary>
        /// Returns the ChopClk signal
        /// </summary>
        public CySignal ChopClk
        {
            get { return GetSignal(MyCompDef.ChopClk); }
        }
        /// <summary>
        /// returns the IntClr signal
        /// </summary>
        public CySignal IntClr
        {
            get { return GetSignal(MyCompDef.IntClr); }
        }
        /// <summary>
        /// Returns the Lp_Ack_Udb signal
        /// </summary>
        public CySignal LpAckUdb
        {
            get { return GetSignal(MyCompDef.LpAckUdb); }
        }
        /// <summary>
        /// Returns the Mode1 signal
        /// </summary>
        public CySignal Mode1
        {
            get { return GetSignal(MyCompDef.Mode1); }
        }
        /// <summary>
        /// Returns the Mode2 signal
        /// </summary>
        public CySignal Mode2
        {
            get { return GetSignal(MyCompDef.Mode2); }
        }
        /// <summary>
        /// Returns the Int signal
        /// </summary>
        public CySignal Int
        {
            get { return GetSignal(MyCompDef.Int); }
        }
        /// <summary>
        /// Must equal the length of MyCompDef.Bias, otherwise GetBias can index past the end.
        /// </summary>
        public const int BIAS_WIDTH = 5;
        /// <summary>
        /// Gets one of the bias signals.
        /// </summary>
        /// <param name="off">The bit-position of the bias signal to fetch.
        /// Must be an integer between 0 and 4, inclusive.</param>
        /// <returns>The signal from the selected bit position, or null
        /// if the index was invalid, or if nothing was connected to that
        /// bit position.</returns>
        public CySignal GetBias(int off)
        {
            if (off < 0 || off >= BIAS_WIDTH) return null;
            return GetSignal(MyCompDef.Bias[off]);
        }
        /// <summary>
        /// Determines if the newer version of this block is needed.
        /// This will be true if the EnHi, DacDis or ChopClk pin is
        /// being used by this instance.
        /// </summary>
        public bool Version1Needed
        {
            get
            {
                return (EnHi != null) ||
                       (DacDis != null) ||
                       (ChopClk != null);
            }
        }
        #endregion

        #region Field Accessors
        /// <summary>
        /// Determines whether a particular GLOBAL bias is used by
        /// the device.  Analog PR is not to route any analog signal
        /// to a GLOBAL BIAS.
        /// </summary>
        private bool m_globalBias;
        #endregion

        #region ICyPkAnalogRoutingInfo Members

        /// <summary>
        /// The loop bound 5 matches BIAS_WIDTH. All bias nets go in as inputs, and the shown code
        /// adds nothing to outputs.
        /// </summary>
        public void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            for (int i = 0; i < 5; ++i)
            {
                CySignal sig = GetBias(i);

                CyPkRoutingUtils.AddSignalToSet(inputs, sig);
            }
        }
        #endregion

        #region IPkCell Members

        /// <summary>
        /// The cell joins analog place and route only when at least one of the five bias ports is
        /// connected.
        /// </summary>
        public bool IsValidForAnalogPlaceAndRoute
        {
            get
            {
                for(int biasNum = 0; biasNum < BIAS_WIDTH; ++biasNum)
                {
                    if (GetBias(biasNum) != null)
                        return true;
                }
                return false;
            }
        }

        #endregion

        #region ICyPkClkdItem Members

        /// <summary>
        /// Only the chop and data clocks count as clocks; routeableOnly is ignored.
        /// </summary>
        public void GatherClockSignals(NorleNo.Common.Base.CySet<NorleNo.Common.Db.DeviceDb.Arch.CySignal> inputs, bool routeableOnly)
        {
            CyPkRoutingUtils.AddSignalToSet(inputs, ChopClk);
            CyPkRoutingUtils.AddSignalToSet(inputs, DataClk);
        }

        /// <summary>
        /// Clock and reset signals here are the same as the plain clock signals.
        /// </summary>
        public void GatherClockResetSignals(NorleNo.Common.Base.CySet<NorleNo.Common.Db.DeviceDb.Arch.CySignal> inputs, bool routeableOnly)
        {
            GatherClockSignals(inputs, routeableOnly);
        }
        
        public void GatherClockEnableSignal(NorleNo.Common.Base.CySet<NorleNo.Common.Db.DeviceDb.Arch.CySignal> inputs)
        {
            // no clock enables
        }

        #endregion


        #region ICyPkCgCell Members

        public IEnumerable<string> RDLNames
        {
            get
            {
                yield return "ANAIF_RT_LCDDAC";
                yield return "ANAIF_CFG_LCDDAC";
                yield return "ANAIF_CFG_LCDDRV";
                yield return "ANAIF_CFG_LCDTMR";
            }
        }
        public IEnumerable<string> TrimPrefixes
        {
            get { yield break; }
        }

        #endregion

        #region ICyPkPmCell Members

        /// <summary>
        /// Register 5 with mask 0x10 selects bit 4 as this cell's power-manager bit.
        /// </summary>
        public int PmRegister() { return 5; }
        public int PmMask() { return 0x10; }

        #endregion

        #region ICyPkCellDevViewerHelper Members

        public IEnumerable<string> UserCompNames
        {
            get 
            { 
                return new[]{ (string)Name }; 
            }
        }

        CyName ICyPkCellDevViewerHelper.Name
        {
            get { return base.Name; }
        }
        #endregion
    }
}
