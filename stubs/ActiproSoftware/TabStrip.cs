// Stand-in for the Actipro UIStudio tab strip: a WinForms TabControl with the members the project calls.
using System.Windows.Forms;

namespace ActiproSoftware.UIStudio.TabStrip
{
    public enum TabStripTabOverflowStyle
    {
        None,
        Gradient,
    }

    /// <summary>Draws the tabs; the stand-in keeps the WinForms look.</summary>
    public class TabStripRenderer
    {
    }

    public class VisualStudio2005DocumentWindowTabStripRenderer : TabStripRenderer
    {
        public ActiproSoftware.Drawing.MultiColorLinearGradient TabStripButtonHotBackgroundFill { get; set; }
        public ActiproSoftware.Drawing.MultiColorLinearGradient TabStripButtonHotPressedBackgroundFill { get; set; }
    }

    public class VisualStudio2005ToolWindowTabStripRenderer : TabStripRenderer
    {
        public ActiproSoftware.Drawing.MultiColorLinearGradient TabStripButtonHotBackgroundFill { get; set; }
        public ActiproSoftware.Drawing.MultiColorLinearGradient TabStripButtonHotPressedBackgroundFill { get; set; }
    }

    public class TabStrip : TabControl
    {
        public TabStripTabOverflowStyle TabOverflowStyle { get; set; }

        public TabStripRenderer Renderer { get; set; }

        /// <summary>Whether a page must validate before another is selected.</summary>
        public bool PageValidationEnabled { get; set; }

        public void SelectNext()
        {
            if (TabCount > 0)
            {
                SelectedIndex = (SelectedIndex + 1) % TabCount;
            }
        }

        public void SelectPrevious()
        {
            if (TabCount > 0)
            {
                SelectedIndex = (SelectedIndex + TabCount - 1) % TabCount;
            }
        }
    }
}
