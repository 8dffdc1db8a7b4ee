/*
 * Declares a RecycleNext reference of type T and a RecycleClean step that takes a CyVeraCache; T
 * must have a parameterless constructor.
 */
namespace NorleNo.Device.FitterPSoC.P35.Analog
{
	internal interface ICyCacheable<T> where T : new()
	{
		T RecycleNext
		{
			get;
			set;
		}

		void RecycleClean(CyVeraCache cache);
    }
}
