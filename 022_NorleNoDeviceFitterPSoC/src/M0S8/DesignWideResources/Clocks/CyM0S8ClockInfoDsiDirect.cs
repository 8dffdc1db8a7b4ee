/*
 * Defines the Routed1 clock, which has a Direct_Sel mux input and passes null for both the
 * clock-input ID and name. The base stores both pairs and picks one in Configure.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    class CyM0S8ClockInfoDsiDirect : CyM0S8ClockInfoDsiRouted
    {
        #region class local constants
        public const string GUID = "3E3A6273-3DC0-49b9-A765-A81596A23306";
        internal const string NAME = "Routed1";
        #endregion // class local constants

        /// <summary>
        /// Because the clock input is null here, Configure(true) sets SrcClkID and SrcClkName to
        /// null.
        /// </summary>
        public CyM0S8ClockInfoDsiDirect()
            : base(GUID, NAME,
                "13A80296-70D5-4f89-B0D3-510602484A50", "Direct_Sel", // mux input
                null, null) // clock input
        { }

        #region constructors
        /// <summary>
        /// Same fixed sources as the parameterless constructor, plus a config dictionary handed to
        /// the base.
        /// </summary>
        public CyM0S8ClockInfoDsiDirect(CyDictionary<string, CyResourceEntry> config)
            : base(GUID, NAME, config,
                "13A80296-70D5-4f89-B0D3-510602484A50", "Direct_Sel", // mux input
                null, null) // clock input
        { }

        private CyM0S8ClockInfoDsiDirect(CyM0S8ClockInfoDsiDirect src)
            : base(src) { }
        #endregion // constructors

        /// <summary>
        /// Returns a copy built by the private copy constructor, which copies the stored source
        /// fields.
        /// </summary>
        public override CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoDsiDirect(this);
        }
    }
}
