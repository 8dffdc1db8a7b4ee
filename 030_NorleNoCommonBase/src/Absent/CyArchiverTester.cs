// Written from its callers (008's parameter-definition set's self test): checks that an object's
// fast clone ([CyClonerV2] methods) matches a store-and-restore of it.
using System.IO;
using System.Linq;

namespace NorleNo.Common.Base
{
    /// <summary>Where a self test reports what it checked.</summary>
    public interface ICyTestHarness
    {
        void Assert(bool condition, string message);
    }

    public static class CyArchiverTester
    {
        /// <summary>The fast clone of obj must store to the same bytes as obj itself.</summary>
        public static void TestFastCloner(ICyTestHarness h, object obj)
        {
            object clone = CyArchiver.DeepClone(obj);
            h.Assert(clone != null && clone.GetType() == obj.GetType(), "The clone of " + obj.GetType().Name + " has another type.");
            h.Assert(Store(obj).SequenceEqual(Store(clone)), "The clone of " + obj.GetType().Name + " stores differently from the original.");
        }

        private static byte[] Store(object obj)
        {
            using (var stream = new MemoryStream())
            {
                CyArchiver.CreateAndSerialize(stream, obj);
                return stream.ToArray();
            }
        }
    }
}
