/*
 * Defines the PLL1 clock by passing its fixed GUID, name, a fixed source clock GUID and "PLL1_Sel"
 * to the PLL base; unlike PLL0, the caller cannot choose the source. It also fixes PLL1's DSI
 * clock ID, and CloneForEditor uses the private copy constructor.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks
{
	internal class CyM0S8ClockInfoPLL1 : CyM0S8ClockInfoPLL
	{
		public const string GUID = "3CF048D2-8DE2-48ce-836E-C46FE3B10287";
		internal const string NAME = "PLL1";

		public CyM0S8ClockInfoPLL1(bool hasRoutedClocks)
			: base(GUID, NAME, "BA1FF31D-570B-4ee4-8086-5A1087FF2AD2", "PLL1_Sel", hasRoutedClocks)
		{
		}

		public CyM0S8ClockInfoPLL1(CyDictionary<string, CyResourceEntry> config, bool hasRoutedClocks)
			: base(GUID, NAME, "BA1FF31D-570B-4ee4-8086-5A1087FF2AD2", "PLL1_Sel", config, hasRoutedClocks)
		{
		}

		private CyM0S8ClockInfoPLL1(CyM0S8ClockInfoPLL1 src) : base(src)
		{
		}

		public override string DsiClkID
		{
			get { return "223AFA12-A351-4b16-AC47-BAC268E7B826"; }
		}

		public override CyClockInfo CloneForEditor()
		{
			return new CyM0S8ClockInfoPLL1(this);
		}
	}
}
