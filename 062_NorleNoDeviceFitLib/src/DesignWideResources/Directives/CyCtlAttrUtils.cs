// Written from its caller (022's clock model, which writes the clocks a net drives into the control file): the
// attributes the design-wide resources set in the control file, their names and the class of object they are set on.
namespace NorleNo.Device.FitLib.DesignWideResources.Directives
{
    public static class CyCtlAttrUtils
    {
        public enum AttributeType
        {
            /// <summary>The clocks (their ids, comma-separated) a net drives as their source.</summary>
            CyDWRClkWatch,
        }

        public static string GetAttributeName(AttributeType type)
        {
            switch (type)
            {
                case AttributeType.CyDWRClkWatch: return "cy_dwr_clk_watch";
                default: return type.ToString();
            }
        }

        /// <summary>The class of object the attribute is set on (a net: "signal").</summary>
        public static string GetClassName(AttributeType type)
        {
            return "signal";
        }
    }
}
