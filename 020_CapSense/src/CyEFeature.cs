using System.Xml.Serialization;
using System.Windows.Forms;
using System.Drawing.Design;

namespace CapSense
{
	/// <summary>
	/// Enumerates feature flags that determine whether the specific
    /// vendor features are enabled.
	/// </summary>
	public enum CyEFeature
	{
		Csd2x,
		Csx2x,
		MultiphaseTx,
		CsdFullWave,
		CsxFullWave,
		CsdLowEMI,
		CsxLowEMI,
		CustomFilter,
		/// <summary>
		/// Feature flags are identified by enum name.
		/// </summary>
		CDT222841,
        ChartEditor,
        Gestures,
		AdcFullRange,
		AlpFilter
	}
}
