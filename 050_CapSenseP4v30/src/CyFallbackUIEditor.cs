namespace CapSense_P4_v3_0
{
    using System.Drawing.Design;
    using System.ComponentModel;

    using NorleNo.Extensions.Common;

    /// <summary>
    /// Summary of CyFallbackUIEditor.
    /// This class is mostly an extension of UITypeEditor required for any user custom
    /// ui type editors which are not native to PSoC Creator (ex. editors that return
    /// a string)
    /// </summary>
    public class CyFallbackUIEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            // None means the grid shows no drop-down or dialog button, so the value is edited only
            // as plain text.
            return UITypeEditorEditStyle.None;
        }
    }
}
