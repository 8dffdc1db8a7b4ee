/*
 * A property-grid type editor with edit style None, so the grid shows no dropdown or dialog button
 * for the value.
 */
namespace CapSense
{
    public class CyFallbackUIEditor : System.Drawing.Design.UITypeEditor
    {
        public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            return System.Drawing.Design.UITypeEditorEditStyle.None;
        }
    }
}
