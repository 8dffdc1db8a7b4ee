/*
 * Defines a local, auto-derived clock with a reserved name. It defaults to 10 MHz with +30/−20
 * tolerances, automatic placement and no fixed source. Every constructor except the copy funnels
 * into the full one, which also prefers the FAST domain and sets start-on-reset; the bool overload
 * then replaces that flag. The clock can be disabled but is never offered as a reference. It
 * passes the preserved-name rule and ignores configuration dictionaries.
 */
using System.Diagnostics;

using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    [DebuggerDisplay("{ToString()}")]
    internal class CyClockInfoScBoostClk : CyClockInfoAuto
    {
        #region Constants
        public const string GUID = "EA5BD050-803A-11E1-BE1A-86B94724019B";

        private const string NAME = "ScBoostClk";
        internal const string pvt_NAME = "ScBoostClk";

        private const double DEFAULT_FREQ = 10;

        private const double DEFAULT_MINUS_TOLERANCE = 20.0;
        private const double DEFAULT_PLUS_TOLERANCE = 30.0;
        private const byte DEFAULT_UNIT = CyFrequency.MHZ_UNIT;

        private const uint DEFAULT_DIVIDER = 1;
        private const bool DEFAULT_DOUBLER = false;
        #endregion


        #region Properties

        public override bool IsSyncWithMasterClockSettable { get { return false; } }

        /// <summary>
        /// The compare ignores case, so "scboostclk" also counts as reserved. It is static, so a
        /// name can be checked without an instance.
        /// </summary>
        public static bool IsReservedName(string name) { return string.Compare(NAME, name, true) == 0; }

        #endregion

        #region Constructors

        private static CyP35ClockInfoDefaults CreateDefaults(CyClockScope scope)
        {
            // Source ID and name stay empty; the AUTO derive type and AUTO placement leave both
            // open.
            return new CyP35ClockInfoDefaults(
                NAME, NAME, true, scope,
                CyClockDeriveType.AUTO, DEFAULT_DIVIDER, DEFAULT_FREQ, DEFAULT_UNIT,
                string.Empty,
                string.Empty, 
                DEFAULT_PLUS_TOLERANCE, DEFAULT_MINUS_TOLERANCE, 
                true, false, CyClockPlacement.AUTO);
        }
        
        public CyClockInfoScBoostClk(string clkID, string name, string netlistName, 
                                    CyClockScope scope, double freq, byte unit)
            : base(clkID, name, netlistName, CreateDefaults(scope), freq, unit)
        {
            // Runs after the base constructor, so these values override CreateDefaults.
            // StartOnReset set true here is then replaced by the bool constructor when that
            // overload is used.
            PrefferedDomainInfo = new CyClockDomainInfo(CyClockDomains.FAST, false, CyErr.Ok);
            StartOnReset = true;
        }

        public CyClockInfoScBoostClk(bool startOnReset)
            : this(GUID, NAME, NAME, CyClockScope.LOCAL, DEFAULT_FREQ, DEFAULT_UNIT)
        {
            StartOnReset = startOnReset;
        }

        public CyClockInfoScBoostClk()
            : this(GUID, NAME, NAME, CyClockScope.LOCAL, DEFAULT_FREQ, DEFAULT_UNIT)
        {
        }
        /// <summary>
        /// The cast selects the base's CyClockInfoAuto copy constructor overload.
        /// </summary>
        public CyClockInfoScBoostClk(CyClockInfoScBoostClk src)
            : base((CyClockInfoAuto)src)
        {
        }

        #endregion

        #region Properties

        public override bool CanBeDisabled { get { return true; } }

        public override bool IsValidDesignWideReferenceSelection() { return false; }

        public override bool IsValidNewLocalReferenceSelection() { return false; }

        public override bool IsValidExistingLocalReferenceSelection() { return false; }

        public override CyClockInfo CloneForEditor()
        {
            var cloneMe = new CyClockInfoScBoostClk(this);
            return cloneMe;
        }
         
        #endregion

        #region Checkers

        /// <summary>
        /// Returning false means this rule never flags the clock, even though it keeps its reserved
        /// name.
        /// </summary>
        protected override bool DRC_IsPreservedClockName(CyP35ClockModel model)
        {
            return false;
        }

        /// <summary>
        /// Stored configuration is not read, so the settings come only from the constructors.
        /// </summary>
        public override void InitializeFromConfigDict(CyDictionary<string, CyResourceEntry> config)
        {
            // none
        }
        #endregion
    }
}
