/*
 * Tells the property grid that the edited type has no editor button or drop-down.
 */
using System.Drawing.Design;
using System.ComponentModel;

namespace CapSense
{
    public class CyFallbackUIEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.None;
        }
    }
}
