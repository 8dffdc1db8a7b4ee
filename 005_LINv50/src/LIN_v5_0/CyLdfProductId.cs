/*
 * Groups the supplier id, function id and variant of a node, each null when not given.
 */
using System.ComponentModel;

namespace LIN_v5_0
{
    public class CyLdfProductId
    {
        [Description("supplier_id")]
        public int? SupplierId;

        [Description("function_id")]
        public int? FunctionId;

        [Description("variant")]
        public int? Variant;
    }
}
