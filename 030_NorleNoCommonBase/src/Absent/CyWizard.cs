// Written from its callers (026's component update tool): a wizard of pages that share one data object. Next
// asks the page it leaves (OnNext) and stays on it with the page's error; Finish, on the last page, ends with OK.
// CyWizard (022's DMA wizard): the Actipro wizard control that closes its dialog on Finish or Cancel.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.Wizard;

namespace NorleNo.Common.Base.Dialogs
{
    /// <summary>
    /// A page the wizard shows inside its own form; each hook gets the wizard's single shared data
    /// object, so what one page writes there the next page reads.
    /// </summary>
    public abstract class CyWizardPage<T> : UserControl
    {
        protected CyWizardPage(bool interior, string title, string description)
        {
            Interior = interior;
            Title = title;
            Description = description;
            Dock = DockStyle.Fill;
            BackButtonVisible = NextButtonVisible = HelpButtonVisible = true;
        }

        public bool Interior { get; private set; }
        public string Title { get; private set; }
        public string Description { get; private set; }
        public bool HelpButtonVisible { get; set; }
        public bool BackButtonVisible { get; set; }
        public bool NextButtonVisible { get; set; }
        public WizardButtonEnabledDefault NextButtonEnabled { get; set; }

        /// <summary>
        /// GoTo calls OnPageEntering before the page is swapped in and the buttons are set, and
        /// calls OnPageEntered after both.
        /// </summary>
        public abstract void OnPageEntering(T data);
        public abstract void OnPageEntered(T data);
        public abstract void OnBack(T data);
        /// <summary>
        /// A result whose IsNotOk is true keeps the wizard on this page, and the same error is
        /// passed to DisplayNextCanceledError.
        /// </summary>
        public abstract CyErr OnNext(T data);
        public abstract void OnFinish(T data);
        public abstract void DisplayNextCanceledError(CyErr err);
    }

    public class CyWizard<T> : IDisposable
    {
        private readonly List<CyWizardPage<T>> m_pages = new List<CyWizardPage<T>>();
        private readonly Form m_form;
        private readonly Label m_title = new Label { Dock = DockStyle.Top, Height = 22, Font = new Font(SystemFonts.DefaultFont, FontStyle.Bold) };
        private readonly Label m_description = new Label { Dock = DockStyle.Top, Height = 36 };
        private readonly Panel m_pageArea = new Panel { Dock = DockStyle.Fill };
        private readonly Button m_back = new Button { Text = "< &Back" };
        private readonly Button m_next = new Button { Text = "&Next >" };
        private readonly Button m_finish = new Button { Text = "&Finish" };
        private readonly Button m_cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
        /// <summary>
        /// Stays -1 until ShowDialog enters page 0; Back, Next and Finish all index m_pages with
        /// it.
        /// </summary>
        private int m_index = -1;

        public CyWizard(string title, string helpTopic, T data)
        {
            Data = data;
            HelpTopic = helpTopic;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            // With RightToLeft flow the first control added sits rightmost, so left to right the
            // buttons read Back, Next, Finish, Cancel.
            buttons.Controls.AddRange(new Control[] { m_cancel, m_finish, m_next, m_back });
            m_form = new Form { Text = title, Size = new Size(640, 480), StartPosition = FormStartPosition.CenterParent, CancelButton = m_cancel };
            // Docking is laid out from the last control added: the title takes the top edge, the
            // description docks below it, the buttons take the bottom, and the page area fills
            // what is left. Reordering this array moves them.
            m_form.Controls.AddRange(new Control[] { m_pageArea, buttons, m_description, m_title });
            m_back.Click += (sender, e) => Back();
            m_next.Click += (sender, e) => Next();
            m_finish.Click += (sender, e) => Finish();
        }

        public T Data { get; private set; }
        public string HelpTopic { get; private set; }

        public DialogResult DialogResult
        {
            get { return m_form.DialogResult; }
        }

        public void AddPage(CyWizardPage<T> page)
        {
            m_pages.Add(page);
        }

        /// <summary>
        /// Pages must be added before this call; with none added, m_pages[0] in GoTo throws.
        /// </summary>
        public void ShowDialog(IWin32Window owner)
        {
            GoTo(0);
            m_form.ShowDialog(owner);
        }

        /// <summary>
        /// The page is entered before m_index moves. For example, with three pages, GoTo(2) makes
        /// index 2 the last page: Next is disabled and Finish is enabled.
        /// </summary>
        private void GoTo(int index)
        {
            CyWizardPage<T> page = m_pages[index];
            page.OnPageEntering(Data);
            m_index = index;
            m_pageArea.Controls.Clear();
            m_pageArea.Controls.Add(page);
            m_title.Text = page.Title;
            m_description.Text = page.Description;
            bool last = index == m_pages.Count - 1;
            m_back.Visible = page.BackButtonVisible;
            // Back is disabled on the first page, so Back never reaches GoTo(-1).
            m_back.Enabled = index > 0;
            m_next.Visible = page.NextButtonVisible;
            // Next stays disabled on the last page, so Next never indexes past the list; otherwise
            // it is enabled unless the page sets NextButtonEnabled to False.
            m_next.Enabled = !last && page.NextButtonEnabled != WizardButtonEnabledDefault.False;
            m_finish.Enabled = last;
            page.OnPageEntered(Data);
        }

        private void Back()
        {
            // OnBack cannot stop the move; the previous page is entered right after it.
            m_pages[m_index].OnBack(Data);
            GoTo(m_index - 1);
        }

        private void Next()
        {
            CyWizardPage<T> page = m_pages[m_index];
            CyErr err = page.OnNext(Data);
            if (err.IsNotOk)
            {
                page.DisplayNextCanceledError(err);
                return;
            }
            GoTo(m_index + 1);
        }

        private void Finish()
        {
            m_pages[m_index].OnFinish(Data);
            // Setting DialogResult on the modal form closes it. Cancel closes it through the
            // button's own DialogResult.
            m_form.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Disposes every added page, including pages never shown, then the form.
        /// </summary>
        public void Dispose()
        {
            foreach (CyWizardPage<T> page in m_pages)
            {
                page.Dispose();
            }
            m_form.Dispose();
        }
    }
}

namespace NorleNo.Common.Base.Controls
{
    /// <summary>
    /// The wizard control a dialog fills with its pages (022's DMA wizard): Finish closes the dialog with OK, Cancel
    /// with Cancel.
    /// </summary>
    public class CyWizard : Wizard
    {
        /// <summary>
        /// The base handler runs first, then the dialog holding the control closes with OK.
        /// </summary>
        protected override void OnFinishButtonClick(EventArgs e)
        {
            base.OnFinishButtonClick(e);
            CloseForm(DialogResult.OK);
        }

        protected override void OnCancelButtonClick(EventArgs e)
        {
            base.OnCancelButtonClick(e);
            CloseForm(DialogResult.Cancel);
        }

        /// <summary>
        /// When the control is not on a form, FindForm gives null and nothing is closed.
        /// </summary>
        private void CloseForm(DialogResult result)
        {
            Form form = FindForm();
            if (form != null)
            {
                form.DialogResult = result;
                form.Close();
            }
        }
    }
}
