/*
 * Models one of the M0S8 digital-signal clocks. Both public constructors pass the clock's index
 * and the four-entry GUID table to the shared base class, one using defaults and one using a
 * stored config dictionary, while the private copy constructor serves editor cloning.
 */
using cp = NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Base;
using ccpr = NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
    internal class CyM0S8ClockInfoDigSig : ccpr.CyHobtoClockInfoDigSig
    {
        public const int MAX_DIG_SIG_CLOCKS = 4;

        public const string DSI0_GUID = "EF840448-5105-4752-9F6A-7A52DA445067";
        public const string DSI1_GUID = "0895B506-663A-4890-93A8-F9D21970F5C1";
        public const string DSI2_GUID = "2629E085-8588-4069-AC82-1632B7FD0079";
        public const string DSI3_GUID = "37D694F5-3CB0-4bfb-AEF0-963FED0CE2EC";

        /// <summary>
        /// Entry k holds the GUID of DSI k, and its length equals MAX_DIG_SIG_CLOCKS.
        /// </summary>
        internal static readonly string[] GUIDS = { DSI0_GUID, DSI1_GUID, DSI2_GUID, DSI3_GUID };

        #region constructors

        public CyM0S8ClockInfoDigSig(int i)
            : base(i, GUIDS)
        {
        }

        /// <summary>
        /// Also passes the stored config dictionary, so the base restores saved settings.
        /// </summary>
        public CyM0S8ClockInfoDigSig(int i, CyDictionary<string, CyResourceEntry> config)
            : base(i, GUIDS, config)
        {
        }

        /// <summary>
        /// Private and reached only through CloneForEditor, so editor copies take all their state
        /// from the base copy constructor.
        /// </summary>
        private CyM0S8ClockInfoDigSig(CyM0S8ClockInfoDigSig src)
            : base(src)
        {
        }

        #endregion constructors

        /// <summary>
        /// Clones this object for the PSoC4 clock editor
        /// </summary>
        public override cp.CyClockInfo CloneForEditor()
        {
            return new CyM0S8ClockInfoDigSig(this);
        }

    }
}
