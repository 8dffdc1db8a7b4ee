/*
 * Display strings naming the static, dynamic and combined core API choices.
 */
namespace LIN_v5_0
{
    public struct CyGeneralConstants
    {
        public const string CORE_API_TYPE_STATIC = "Static API";
        public const string CORE_API_TYPE_DYNAMIC = "Dynamic API";
        public const string CORE_API_TYPE_BOTH = "Static and Dynamic API";
    }
}
