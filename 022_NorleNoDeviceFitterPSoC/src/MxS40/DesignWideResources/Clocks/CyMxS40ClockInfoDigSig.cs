/*
 * Represents one of sixteen indexed digital-signal clocks. Each instance passes its index and the
 * shared GUID table to CyHobtoClockInfoDigSig, which holds the shared behaviour. This class adds
 * only the GUID table, editor cloning and a fixed tooltip.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Db.DeviceDb.Catalog;

using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
	class CyMxS40ClockInfoDigSig : CyHobtoClockInfoDigSig
    {
        #region Constants
        /// <summary>
        /// This equals the number of entries in GUIDS. Changing one without the other leaves the
        /// two counts out of step.
        /// </summary>
        public const int MAX_DIG_SIG_CLOCKS = 16;

        /// <summary>
        /// Each entry is a distinct GUID, one per clock index. The whole table goes to the base
        /// constructor together with the index.
        /// </summary>
        internal static readonly string[] GUIDS =
			{
				"3B75F9AC-44ED-4CB5-8723-10BBE7669CF0",
				"627FD272-4308-4363-80FD-BD4E238E9E1E",
				"F0AF290C-93FC-442E-8395-610A2D4AB9C9",
				"167B6CFF-2653-4FC3-9EA0-780F6605685E",
				"3CB29D78-4E32-485D-8FA2-A2DC7A50A8FB",
				"E4482687-A45B-48FB-AAF7-92B87E2F17CC",
				"95D82021-D032-4988-B1FA-3011831D48CA",
				"53F0B681-E85C-46F1-A289-861933B86206",
				"94A8CBDE-B9D7-4FD6-9F41-C765CBBBFD2A",
				"FE678B90-F321-4619-A225-071AA04E0112",
				"11420EE6-F896-4995-8775-267D1A58217C",
				"DBCA3E2A-2578-4E92-85D2-1B964E7F63CB",
				"2F7C3C6A-D876-4CC8-8A1C-CF3DBAC5FD39",
				"96F4DB53-9EC7-46E2-9086-E2CEFB65F26E",
				"726B1061-46E6-499C-8C61-7300A59D45D5",
				"2F8B2562-EFDD-460A-BD0B-9742035F2A80",
			};
		#endregion

        /// <summary>
        /// The index i and the GUID table are both handed to the base class. The second constructor
        /// also passes the stored config.
        /// </summary>
        public CyMxS40ClockInfoDigSig(int i) :
            base(
                i,
                GUIDS)
        {
        }

        public CyMxS40ClockInfoDigSig(int i, CyDictionary<string, CyResourceEntry> config) :
            base(
                i,
                GUIDS,
                config)
        {
        }

        private CyMxS40ClockInfoDigSig(CyMxS40ClockInfoDigSig src) :
            base(src)
        {
        }

		#region CyClockInfo overrides

        /// <summary>
        /// The editor gets a separate instance built from this one through the private copy
        /// constructor.
        /// </summary>
        public override CyClockInfo CloneForEditor()
        {
            return new CyMxS40ClockInfoDigSig(this);
        }

        public override string GetToolTip()
        {
            // Every index shows the same tooltip, because no per-instance value is inserted.
            return cyp3fit.MxS40ClockToolTipDigSig;
        }
        #endregion
    }
}
