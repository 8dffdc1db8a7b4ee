/*
 * Defines the PLL0 clock by passing its fixed GUID, name and "PLL0_Sel" selector to the PLL base,
 * with the source clock GUID supplied by the caller. It also fixes PLL0's DSI clock ID, and
 * CloneForEditor copies through the protected copy constructor.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
	internal class CyM0S8ClockInfoPLL0 : CyM0S8ClockInfoPLL
	{
		public const string GUID = "4A9DE5A6-9EF0-42af-BC8C-37DA5E390898";
		internal const string NAME = "PLL0";

		public CyM0S8ClockInfoPLL0(bool hasRoutedClocks, string srcGuid)
			: base(GUID, NAME, srcGuid, "PLL0_Sel", hasRoutedClocks)
		{
		}

		public CyM0S8ClockInfoPLL0(CyDictionary<string, CyResourceEntry> config, bool hasRoutedClocks, string srcGuid)
			: base(GUID, NAME, srcGuid, "PLL0_Sel", config, hasRoutedClocks)
		{
		}

		protected CyM0S8ClockInfoPLL0(CyM0S8ClockInfoPLL0 src) : base(src)
		{
		}

		public override string DsiClkID
		{
			get { return "F19A89AE-D2B5-4d11-9670-CE5139C8F272"; }
		}

		public override CyClockInfo CloneForEditor()
		{
			return new CyM0S8ClockInfoPLL0(this);
		}
	}
}
