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
        DropDownMenu,
        ScrollButtons,
        Menu = DropDownMenu,
    }

    public enum TabStripTabAlignment
    {
        Top,
        Bottom,
    }

    /// <summary>The page a selection change is about.</summary>
    public class TabStripPageEventArgs : System.EventArgs
    {
        public TabStripPageEventArgs(TabStripPage page)
        {
            Page = page;
        }

        public TabStripPage Page { get; private set; }

        /// <summary>The page (the analog device editor's name for Page).</summary>
        public TabStripPage TabStripPage
        {
            get { return Page; }
        }
    }

    public delegate void TabStripPageEventHandler(object sender, TabStripPageEventArgs e);

    /// <summary>Draws the tabs; the stand-in keeps the WinForms look.</summary>
    public class TabStripRenderer
    {
    }

    public class VisualStudio2005DocumentWindowTabStripRenderer : TabStripRenderer
    {
        public ActiproSoftware.Drawing.MultiColorLinearGradient TabStripButtonHotBackgroundFill { get; set; }
        public ActiproSoftware.Drawing.MultiColorLinearGradient TabStripButtonHotPressedBackgroundFill { get; set; }
    }

    public class Office2003ToolWindowTabStripRenderer : TabStripRenderer
    {
    }

    public class VisualStudio2005ToolWindowTabStripRenderer : TabStripRenderer
    {
        public ActiproSoftware.Drawing.MultiColorLinearGradient TabStripButtonHotBackgroundFill { get; set; }
        public ActiproSoftware.Drawing.MultiColorLinearGradient TabStripButtonHotPressedBackgroundFill { get; set; }
    }

    public class TabStrip : TabControl, ISupportInitialize
    {
        /// <summary>The pages, in tab order; a page added or removed here is added to or removed from the strip.</summary>
        public IList<TabStripPage> Pages
        {
            get
            {
                var pages = new PageList(this);
                foreach (TabPage page in TabPages)
                {
                    if (page is TabStripPage)
                    {
                        pages.Items.Add((TabStripPage)page);
                    }
                }
                return pages;
            }
        }

        private class PageList : System.Collections.ObjectModel.Collection<TabStripPage>
        {
            private readonly TabStrip m_owner;

            public PageList(TabStrip owner)
            {
                m_owner = owner;
            }

            public new IList<TabStripPage> Items { get { return base.Items; } }

            protected override void InsertItem(int index, TabStripPage item)
            {
                base.InsertItem(index, item);
                m_owner.TabPages.Insert(index, item);
            }

            protected override void RemoveItem(int index)
            {
                m_owner.TabPages.Remove(this[index]);
                base.RemoveItem(index);
            }
        }

        /// <summary>Raised when another page is selected.</summary>
        public event TabStripPageEventHandler SelectionChanged;

        protected override void OnSelectedIndexChanged(System.EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            SelectionChanged?.Invoke(this, new TabStripPageEventArgs(SelectedPage));
        }

        public TabStripTabAlignment TabAlignment
        {
            get { return Alignment == System.Windows.Forms.TabAlignment.Bottom ? TabStripTabAlignment.Bottom : TabStripTabAlignment.Top; }
            set { Alignment = value == TabStripTabAlignment.Bottom ? System.Windows.Forms.TabAlignment.Bottom : System.Windows.Forms.TabAlignment.Top; }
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

        /// <summary>
        /// This stub only stores the overflow style. Tabs that don't fit get the TabControl's own
        /// scroll arrows whatever the setting, unlike the UIStudio strip, which handles overflow in
        /// the style chosen here.
        /// </summary>
        public TabStripTabOverflowStyle TabOverflowStyle { get; set; }

        public TabStripRenderer Renderer { get; set; }

        /// <summary>Whether a strip of one page shows its tab (the stand-in always shows the tabs).</summary>
        public bool SingleTabVisible { get; set; }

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
        public TabStripPage()
        {
        }

        public TabStripPage(string text, string key, int imageIndex) : base(text)
        {
            Key = key;
            ImageIndex = imageIndex;
        }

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
