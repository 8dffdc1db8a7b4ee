using System.ComponentModel;


namespace LIN_v1_30
{
    /// <summary>
    /// This call defines ProductId in LDF
    /// </summary>
    public class CyLdfProductId
    {
        /// <summary>
        /// Specifies the unique supplier whose products use a specific product id. 
        /// </summary>
        [Description("supplier_id")]
        public int? SupplierId;

        /// <summary>
        /// Contains an index unique to a product from the supplier.
        /// </summary>
        [Description("function_id")]
        public int? FunctionId;

        /// <summary>
        /// In the context of LIN Product Id serves to denote a particular variation of a more general product.
        /// </summary>
        [Description("variant")]
        public int? Variant;

    }
}
