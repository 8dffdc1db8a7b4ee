// Stand-in for the Actipro Wizard control: pages shown one at a time under a header (the page's caption and
// description) above a row of Back, Next, Finish, Cancel and Help buttons. A page's flags show or enable each
// button; a change of page is announced first (SelectionChanging) and may be cancelled.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ActiproSoftware.Wizard
{
    public enum WizardButtonEnabledDefault
    {
        Default,
        True,
        False,
    }

    /// <summary>A page of a wizard: a panel with its header texts and the buttons it shows.</summary>
    public class WizardPage : Panel
    {
        public WizardPage()
        {
            BackButtonVisible = NextButtonVisible = FinishButtonVisible = CancelButtonVisible = HelpButtonVisible = true;
            IsInteriorPage = true;
        }

        public string PageCaption { get; set; }
        public string PageDescription { get; set; }
        /// <summary>An interior page shows under the header; an exterior one fills the wizard above the buttons.</summary>
        public bool IsInteriorPage { get; set; }
        public bool BackButtonVisible { get; set; }
        public bool NextButtonVisible { get; set; }
        public bool FinishButtonVisible { get; set; }
        public bool CancelButtonVisible { get; set; }
        public bool HelpButtonVisible { get; set; }
        /// <summary>Default: Finish is enabled on the last page only.</summary>
        public WizardButtonEnabledDefault FinishButtonEnabled { get; set; }
    }

    public class WizardPageCancelEventArgs : CancelEventArgs
    {
        public WizardPageCancelEventArgs(WizardPage page)
        {
            Page = page;
        }

        /// <summary>The page about to be shown.</summary>
        public WizardPage Page { get; private set; }
    }

    /// <summary>How a wizard draws its header and buttons.</summary>
    public class WizardRenderer
    {
    }

    public class WindowsClassicWizardRenderer : WizardRenderer
    {
    }

    public class WizardPageCollection : Collection<WizardPage>
    {
        private readonly Wizard m_owner;

        internal WizardPageCollection(Wizard owner)
        {
            m_owner = owner;
        }

        public void AddRange(WizardPage[] pages)
        {
            foreach (WizardPage page in pages)
            {
                Add(page);
            }
        }

        protected override void InsertItem(int index, WizardPage item)
        {
            base.InsertItem(index, item);
            item.Visible = false;
            m_owner.Controls.Add(item);
        }
    }

    public class Wizard : Control, ISupportInitialize
    {
        private const int HeaderHeight = 64;
        private readonly Panel m_buttons = new Panel { Dock = DockStyle.Bottom };
        private readonly Label m_header = new Label { Dock = DockStyle.Top, Height = HeaderHeight, BackColor = SystemColors.Window };
        private readonly Button m_back = new Button { Text = "< &Back" };
        private readonly Button m_next = new Button { Text = "&Next >" };
        private readonly Button m_finish = new Button { Text = "&Finish" };
        private readonly Button m_cancel = new Button { Text = "Cancel" };
        private readonly Button m_help = new Button { Text = "&Help" };
        private int m_selectedIndex = -1;

        public Wizard()
        {
            Pages = new WizardPageCollection(this);
            ButtonHeight = 23;
            BackButtonWidth = NextButtonWidth = FinishButtonWidth = CancelButtonWidth = HelpButtonWidth = 75;
            m_buttons.Controls.AddRange(new Control[] { m_back, m_next, m_finish, m_cancel, m_help });
            Controls.Add(m_header);
            Controls.Add(m_buttons);
            m_back.Click += (sender, e) => SelectedIndex = m_selectedIndex - 1;
            m_next.Click += (sender, e) => SelectedIndex = m_selectedIndex + 1;
            m_finish.Click += (sender, e) => OnFinishButtonClick(EventArgs.Empty);
            m_cancel.Click += (sender, e) => OnCancelButtonClick(EventArgs.Empty);
        }

        /// <summary>Raised before another page shows; cancelling it keeps the current page.</summary>
        public event EventHandler<WizardPageCancelEventArgs> SelectionChanging;
        public event EventHandler FinishButtonClick;
        public event EventHandler CancelButtonClick;

        public WizardPageCollection Pages { get; private set; }
        /// <summary>
        /// This stub only stores the renderer, and the header is a plain Label whatever is set,
        /// unlike the Actipro wizard, which draws its header and buttons through the renderer.
        /// </summary>
        public WizardRenderer Renderer { get; set; }
        public int ButtonHeight { get; set; }
        public int BackButtonWidth { get; set; }
        public int NextButtonWidth { get; set; }
        public int FinishButtonWidth { get; set; }
        public int CancelButtonWidth { get; set; }
        public int HelpButtonWidth { get; set; }

        public WizardPage SelectedPage
        {
            get { return m_selectedIndex < 0 ? null : Pages[m_selectedIndex]; }
        }

        public int SelectedIndex
        {
            get { return m_selectedIndex; }
            set
            {
                if (value < 0 || value >= Pages.Count || value == m_selectedIndex)
                {
                    return;
                }
                var args = new WizardPageCancelEventArgs(Pages[value]);
                if (SelectionChanging != null)
                {
                    SelectionChanging(this, args);
                }
                if (args.Cancel)
                {
                    return;
                }
                if (SelectedPage != null)
                {
                    SelectedPage.Visible = false;
                }
                m_selectedIndex = value;
                ShowSelectedPage();
            }
        }

        public void BeginInit() { }

        public void EndInit() { }

        protected virtual void OnFinishButtonClick(EventArgs e)
        {
            if (FinishButtonClick != null)
            {
                FinishButtonClick(this, e);
            }
        }

        protected virtual void OnCancelButtonClick(EventArgs e)
        {
            if (CancelButtonClick != null)
            {
                CancelButtonClick(this, e);
            }
        }

        private void ShowSelectedPage()
        {
            WizardPage page = SelectedPage;
            bool last = m_selectedIndex == Pages.Count - 1;
            m_header.Visible = page.IsInteriorPage;
            m_header.Text = page.PageCaption + Environment.NewLine + page.PageDescription;
            m_back.Visible = page.BackButtonVisible;
            m_back.Enabled = m_selectedIndex > 0;
            m_next.Visible = page.NextButtonVisible;
            m_next.Enabled = !last;
            m_finish.Visible = page.FinishButtonVisible;
            m_finish.Enabled = page.FinishButtonEnabled == WizardButtonEnabledDefault.True ||
                (page.FinishButtonEnabled == WizardButtonEnabledDefault.Default && last);
            m_cancel.Visible = page.CancelButtonVisible;
            m_help.Visible = page.HelpButtonVisible;
            m_buttons.Height = ButtonHeight + 16;
            int x = Width;
            foreach (var b in new[] { Tuple.Create(m_help, HelpButtonWidth), Tuple.Create(m_cancel, CancelButtonWidth),
                Tuple.Create(m_finish, FinishButtonWidth), Tuple.Create(m_next, NextButtonWidth), Tuple.Create(m_back, BackButtonWidth) })
            {
                if (b.Item1.Visible)
                {
                    x -= b.Item2 + 8;
                    b.Item1.SetBounds(x, 8, b.Item2, ButtonHeight);
                    b.Item1.Anchor = AnchorStyles.Top | AnchorStyles.Right;
                }
            }
            page.Visible = true;
            page.BringToFront();
        }
    }
}
