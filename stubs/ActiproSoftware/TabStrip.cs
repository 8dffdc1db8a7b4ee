// Stand-in for the Actipro UIStudio tab strip: a WinForms TabControl with the members the project calls.
using System.Collections.Generic;
using System.ComponentModel;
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

    public class TabStrip : TabControl, ISupportInitialize
    {
        /// <summary>The pages, in tab order.</summary>
        public IList<TabStripPage> Pages
        {
            get
            {
                var pages = new List<TabStripPage>();
                foreach (TabPage page in TabPages)
                {
                    if (page is TabStripPage)
                    {
                        pages.Add((TabStripPage)page);
                    }
                }
                return pages;
            }
        }

        public TabStripPage SelectedPage
        {
            get { return SelectedTab as TabStripPage; }
            set { SelectedTab = value; }
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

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

    /// <summary>A page of the tab strip.</summary>
    public class TabStripPage : TabPage
    {
        public string Key { get; set; }

        public bool IsSelected
        {
            get
            {
                TabControl owner = Parent as TabControl;
                return owner != null && owner.SelectedTab == this;
            }
        }
    }
}
