/*
 * Declares a hook called on an object after it has been deserialized.
 */
namespace CapSense_P4_v3_0
{
	public interface ICyPostDeserialization
	{
		void ExecutePostDeserialization();
	}
}
