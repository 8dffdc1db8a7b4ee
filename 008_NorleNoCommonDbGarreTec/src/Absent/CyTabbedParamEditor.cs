// Written from its callers (absent from the first commit): the host's tabbed parameter editor
// (ICyTabbedParamEditor), which a component's customizer fills with its pages and shows.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// The parameter dialog of an instance: the customizer's pages (ICyParamEditingControl), the
    /// default page listing the parameters of the tabs it names, and OK, Apply and Cancel. A value
    /// typed on the default page is committed through the edit object; the pages' errors and those
    /// of the parameters are shown, and while there is one neither OK nor Apply changes the instance.
    /// </summary>
    public class CyTabbedParamEditor : Form, ICyExtendedTabbedParamEditor
    {
        /// <summary>
        /// One custom page: its tab, the customizer's control, the callback run when a default-page
        /// edit changes a parameter, and the parameter tab names that page follows (compared with
        /// each parameter's TabName).
        /// </summary>
        private class Page
        {
            public TabPage Tab;
            public ICyParamEditingControl Control;
            public CyParamExprDelegate ParamChanged;
            public string[] TabNames;
        }

        /// <summary>
        /// The edit object that every read, change and commit of a parameter expression goes
        /// through; its Errors are added to each error check.
        /// </summary>
        private readonly CyInstMgr m_edit;
        /// <summary>
        /// Pages in the order they were added; a hidden page stays here, so ShowCustomPage can use
        /// this order to put its tab back in place.
        /// </summary>
        private readonly List<Page> m_pages = new List<Page>();
        private readonly TabControl m_tabs = new TabControl { Name = "tabs", Dock = DockStyle.Fill };
        /// <summary>
        /// Shows the error list from CheckErrors, or the message from ShowApplyResult.
        /// </summary>
        private readonly Label m_errors = new Label { Name = "errors", Dock = DockStyle.Bottom, ForeColor = Color.Red, Height = 48 };
        /// <summary>
        /// Starts disabled; ParamDataChanged turns it on after an edit and ShowApplyResult turns it
        /// off after a successful Apply.
        /// </summary>
        private readonly Button m_apply = new Button { Name = "apply", Text = "Apply", Enabled = false };
        private bool m_useBigEditor;

        public CyTabbedParamEditor(CyInstMgr edit)
        {
            m_edit = edit;
            Text = string.Format("Configure '{0}'", edit.ComponentName);
            Size = new Size(640, 520);
            StartPosition = FormStartPosition.CenterParent;
            Button ok = new Button { Name = "ok", Text = "OK" };
            Button cancel = new Button { Name = "cancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            // With right-to-left flow the first control added sits rightmost, so the buttons read
            // OK, Apply, Cancel from left to right.
            buttons.Controls.AddRange(new Control[] { cancel, m_apply, ok });
            // Setting DialogResult closes a modal dialog, so OK closes it only when there are no
            // errors; otherwise the errors are listed and the dialog stays open.
            ok.Click += delegate
            {
                if (CheckErrors())
                {
                    DialogResult = DialogResult.OK;
                }
            };
            // Apply checks the errors first, and runs the delegate only when there are none and a
            // delegate has been set.
            m_apply.Click += delegate
            {
                if (CheckErrors() && ApplyButtonPressedDelegate != null)
                {
                    ApplyButtonPressedDelegate();
                }
            };
            // Makes the Escape key press Cancel, whose DialogResult closes the dialog.
            CancelButton = cancel;
            // WinForms docks the last control in the collection first: the buttons take the
            // bottom, the error label sits above them, and the tabs fill what is left.
            Controls.Add(m_tabs);
            Controls.Add(m_errors);
            Controls.Add(buttons);
            Shown += delegate { m_edit.RaiseDesignUpdated(); };
        }

        public bool UseBigEditor
        {
            get { return m_useBigEditor; }
            set
            {
                m_useBigEditor = value;
                // The big editor is 900×700 and the normal one 640×520, the same size the
                // constructor sets.
                Size = value ? new Size(900, 700) : new Size(640, 520);
            }
        }

        /// <summary>
        /// AddDefaultPage reads this while it fills its grid, so it must be set before that call to
        /// have any effect.
        /// </summary>
        public Func<CyCompDevParam, bool> ParamFilter { get; set; }

        public MethodInvoker ApplyButtonPressedDelegate { get; set; }

        public MethodInvoker ViewDataSheetPressedDelegate { get; set; }

        public void AddCustomPage(string title, ICyParamEditingControl control, CyParamExprDelegate paramChanged, params string[] paramNames)
        {
            TabPage tab = new TabPage(title) { Name = title };
            // The control's display fills its tab; paramNames become the page's TabNames, which
            // the default page matches to decide which pages to notify.
            control.DisplayControl.Dock = DockStyle.Fill;
            tab.Controls.Add(control.DisplayControl);
            m_tabs.TabPages.Add(tab);
            m_pages.Add(new Page { Tab = tab, Control = control, ParamChanged = paramChanged, TabNames = paramNames });
        }

        /// <summary>The page of the parameters of the named tabs (all when none is named): name and value, the value editable.</summary>
        public void AddDefaultPage(string title, params string[] paramNames)
        {
            DataGridView grid = new DataGridView
            {
                Name = "params", Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
                RowHeadersVisible = true, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
            };
            grid.Columns.Add("Name", "Name");
            grid.Columns.Add("Value", "Value");
            grid.Columns[0].ReadOnly = true;
            // A row is added for a parameter that is visible, on one of the named tabs (any tab
            // when none is named) and accepted by ParamFilter. With paramNames {"Basic"}, a
            // parameter on tab "Advanced" is left out.
            foreach (string name in m_edit.GetParamNames())
            {
                CyCompDevParam param = m_edit.GetCommittedParam(name);
                if (param.IsVisible && (paramNames.Length == 0 || Array.IndexOf(paramNames, param.TabName) >= 0) &&
                    (ParamFilter == null || ParamFilter(param)))
                {
                    int row = grid.Rows.Add(name, param.Expr);
                    // A read-only parameter's row can't be edited, so CellEndEdit never fires for
                    // it.
                    grid.Rows[row].ReadOnly = param.IsReadOnly;
                }
            }
            // Ending a cell edit sets the typed text as the expression, commits, and shows the
            // committed parameter's errors on its row. It then enables Apply and calls each page
            // that follows the parameter's tab.
            grid.CellEndEdit += delegate(object sender, DataGridViewCellEventArgs e)
            {
                DataGridViewRow row = grid.Rows[e.RowIndex];
                string name = (string)row.Cells[0].Value;
                m_edit.SetParamExpr(name, Convert.ToString(row.Cells[1].Value));
                m_edit.CommitParamExprs();
                CyCompDevParam param = m_edit.GetCommittedParam(name);
                row.ErrorText = string.Join(Environment.NewLine, new List<string>(param.Errors).ToArray());
                // Apply is enabled after any finished edit, even when the value typed is the same
                // as before.
                ParamDataChanged(true);
                foreach (Page page in m_pages)
                {
                    if (page.ParamChanged != null && Array.IndexOf(page.TabNames, param.TabName) >= 0)
                    {
                        page.ParamChanged(this, param);
                    }
                }
            };
            TabPage tab = new TabPage(title) { Name = title };
            tab.Controls.Add(grid);
            m_tabs.TabPages.Add(tab);
        }

        /// <summary>
        /// A page is looked up by its tab's text, and the first match wins. Its tab goes back at an
        /// index equal to the number of earlier pages still shown. With pages A, B and C where only
        /// A and C are shown, showing B inserts it at 1, between A and C.
        /// </summary>
        public void ShowCustomPage(string title)
        {
            Page page = m_pages.Find(p => p.Tab.Text == title);
            if (page != null && !m_tabs.TabPages.Contains(page.Tab))
            {
                int index = 0;
                foreach (Page before in m_pages)
                {
                    if (before == page)
                    {
                        break;
                    }
                    if (m_tabs.TabPages.Contains(before.Tab))
                    {
                        index++;
                    }
                }
                m_tabs.TabPages.Insert(index, page.Tab);
            }
        }

        public void HideCustomPage(string title)
        {
            // Only the tab is removed; the page stays in m_pages, so ShowCustomPage can bring it
            // back, and GetErrors skips it while it is hidden.
            Page page = m_pages.Find(p => p.Tab.Text == title);
            if (page != null)
            {
                m_tabs.TabPages.Remove(page.Tab);
            }
        }

        /// <summary>A control above the pages (e.g. a customizer's tool bar).</summary>
        public void AddControl(Control control)
        {
            // The control docks at the top. Moving the tabs to index 0 makes them dock last, so
            // they fill the space left below the added controls and above the bottom bars.
            control.Dock = DockStyle.Top;
            Controls.Add(control);
            Controls.SetChildIndex(m_tabs, 0);
        }

        public void ParamDataChanged(bool anyDataDiffFromOriginal)
        {
            m_apply.Enabled = anyDataDiffFromOriginal;
        }

        /// <summary>The errors of the shown pages and of the committed parameters, shown below the pages.</summary>
        public List<string> GetErrors()
        {
            // Committing first makes m_edit.Errors reflect the expressions as they are now.
            m_edit.CommitParamExprs();
            List<string> errors = new List<string>();
            foreach (Page page in m_pages)
            {
                if (m_tabs.TabPages.Contains(page.Tab))
                {
                    // A null array from a page counts as no errors, and null entries are skipped;
                    // each message is prefixed with its page's title.
                    foreach (CyCustErr err in page.Control.GetErrors() ?? new CyCustErr[0])
                    {
                        if (err != null && err.IsNotOk)
                        {
                            errors.Add(page.Tab.Text + ": " + err.Message);
                        }
                    }
                }
            }
            errors.AddRange(m_edit.Errors);
            return errors;
        }

        private bool CheckErrors()
        {
            List<string> errors = GetErrors();
            // An empty list clears the label; the result is true only when there are no errors.
            m_errors.Text = string.Join(Environment.NewLine, errors.ToArray());
            return errors.Count == 0;
        }

        /// <summary>What Apply did: the instance's error, or nothing.</summary>
        public void ShowApplyResult(NorleNo.Common.Base.CyErr err)
        {
            // On success the errors are cleared and Apply is disabled; on failure Apply stays
            // enabled so it can be pressed again.
            m_errors.Text = err.IsOk ? string.Empty : err.Message;
            ParamDataChanged(err.IsNotOk);
        }
    }
}
