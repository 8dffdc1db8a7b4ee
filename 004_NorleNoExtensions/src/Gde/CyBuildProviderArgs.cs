// Written from its callers (008's elaboration, 022's bootloader check): the arguments the host
// hands an instance's property-bundle, bootloader and bootloadable providers.
namespace NorleNo.Extensions.Gde
{
    public class CyProvidedBundleIDsArgs_v1 : ICyProvidedBundleIDsArgs_v1
    {
        public CyProvidedBundleIDsArgs_v1(ICyInstQuery_v1 instQuery, ICyTerminalQuery_v1 termQuery)
        {
            InstQuery_v1 = instQuery;
            TermQuery_v1 = termQuery;
        }

        public ICyInstQuery_v1 InstQuery_v1 { get; private set; }
        public ICyTerminalQuery_v1 TermQuery_v1 { get; private set; }
    }

    public class CyProvidedBundleArgs_v1 : CyProvidedBundleIDsArgs_v1, ICyProvidedBundleArgs_v1
    {
        public CyProvidedBundleArgs_v1(ICyInstQuery_v1 instQuery, ICyTerminalQuery_v1 termQuery, string bundleID)
            : base(instQuery, termQuery)
        {
            BundleID = bundleID;
        }

        public string BundleID { get; private set; }
    }

    /// <summary>What a bootloader or bootloadable provider is asked with: the instance's query.</summary>
    public class CyLoaderLoadableArgs
    {
        public CyLoaderLoadableArgs(ICyInstQuery_v1 instQuery)
        {
            InstQuery = instQuery;
        }

        public ICyInstQuery_v1 InstQuery { get; private set; }
    }
}
