/*
 * A Windows Forms survey page that lists a set of components, each with a rating row of radio
 * cells for No Opinion and 0 through 10 and a free-text feedback row beneath it, and sends the
 * answers through the app plugin. The constructor builds the table in code and wires the handlers,
 * and RefreshCompsToDisplay asks the plugin for components, rebuilds the rows and then sizes the
 * columns and the outer layout to fit. Submit reads the table through GatherDataFromTable, turns
 * each rated component into a CyNpsInfo and hands the list to the plugin's asynchronous Submit.
 * While that runs, Parent stays disabled, and the internal Auto* methods, which drive the page
 * from code, refuse changes. The column name constants, the AddColumn order and the radio cells'
 * Tag values must stay in step, because scores are written by column name and read back from Tag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Diagnostics.Contracts;
using System.Drawing;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

using NorleNo.Device.FitLib.Models;
using NorleNo.FeedbackPage.Properties;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;

namespace NorleNo.FeedbackPage
{
    public class CyFeedbackPageControl : UserControl
    {
        #region IEnumerable<string> AutoGetDisplayedCompNames()
        /// <summary>
        /// Test helper that lists the components currently shown in the control.
        /// </summary>
        /// <returns>All the component names currently being displayed to the user.</returns>
        [SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate", Justification = "Learning new things here.")]
        internal IEnumerable<string> AutoGetDisplayedCompNames()
        {
            // Walks the list that the latest RefreshCompsToDisplay stored. It yields only the
            // component names, one for each rating and feedback pair.
            foreach (var data in m_currentDisplayData)
            {
                yield return data.ComponentName;
            }
        }
        #endregion

        internal CyErr AutoShowMe5NewComponentsToRate()
        {
            // Submit sets Parent.Enabled to false until the send completes, so a disabled parent
            // means a submission is in flight.
            if (!Parent.Enabled)
            {
                return new CyErr("Cannot modify. Survey data is currently being sent.");
            }

            // The plugin supplies the new set, and this call rebuilds every row, which discards
            // any scores and feedback typed so far.
            RefreshCompsToDisplay();
            return CyErr.Ok;
        }

        internal CyErr AutoSetDoNotShowAgain(bool value)
        {
            if (!Parent.Enabled)
            {
                return new CyErr("Cannot modify. Survey data is currently being sent.");
            }

            // Setting Checked raises CheckedChanged, so this also writes the opt-out setting
            // through m_notAgainCB_CheckedChanged.
            m_notAgainCB.Checked = value;
            return CyErr.Ok;
        }

        internal bool AutoGetAllowGaldeniaToContact()
        {
            return m_allowGaldeniaContact.Checked;
        }

        internal CyErr AutoSetAllowGaldeniaToContact(bool value)
        {
            if (!Parent.Enabled)
            {
                return new CyErr("Cannot modify. Survey data is currently being sent.");
            }

            m_allowGaldeniaContact.Checked = value;
            return CyErr.Ok;
        }

        internal CyErr AutoSetEmailPhone(string emailPhone)
        {
            if (!Parent.Enabled)
            {
                return new CyErr("Cannot modify. Survey data is currently being sent.");
            }

            m_additionalContact.Text = emailPhone;
            return CyErr.Ok;
        }

        internal string AutoGetEmailPhone()
        {
            // Returns the text trimmed, the same way Submit reads it.
            return m_additionalContact.Text.Trim();
        }

        internal CyErr AutoSetScore(string componentName, int score)
        {
            if (!Parent.Enabled)
            {
                return new CyErr("Cannot modify. Survey data is currently being sent.");
            }

            string colName = null;
            // Maps a score to its column name: -1 means No Opinion and 0 through 10 map to their
            // digit columns. Any other value returns an error before a row is touched, so 11
            // yields "Invalid score".
            switch (score)
            {
                case -1:
                    colName = NO_OP_COL_NAME;
                    break;
                case 0:
                    colName = ZERO_COL_NAME;
                    break;
                case 1:
                    colName = ONE_COL_NAME;
                    break;
                case 2:
                    colName = TWO_COL_NAME;
                    break;
                case 3:
                    colName = THREE_COL_NAME;
                    break;
                case 4:
                    colName = FOUR_COL_NAME;
                    break;
                case 5:
                    colName = FIVE_COL_NAME;
                    break;
                case 6:
                    colName = SIX_COL_NAME;
                    break;
                case 7:
                    colName = SEVEN_COL_NAME;
                    break;
                case 8:
                    colName = EIGHT_COL_NAME;
                    break;
                case 9:
                    colName = NINE_COL_NAME;
                    break;
                case 10:
                    colName = TEN_COL_NAME;
                    break;
                default: return new CyErr("Invalid score");
            }

            foreach(var row in m_table.GetAllRows())
            {
                var cname = ((CyTableViewTextCell)row.HeaderCell).Text;
                // A rating row holds one cell per column, which is 12 cells. The feedback row
                // under it holds a single cell, so the count check skips it even when the header
                // text matches.
                if (cname == componentName && row.Cells.Count == m_table.Columns.Count)
                {
                    // Column lookup is by name, the constant rather than the localized header
                    // text, so changing resource strings leaves this working.
                    var cell = row.Cells[colName] as CyTableViewRadioButtonCell;
                    cell.Checked = true;
                    return CyErr.Ok;
                }
            }
            return new  CyErr("Component not found.");
        }

        internal int AutoGetScore(string componentName)
        {
            foreach (var row in m_table.GetAllRows())
            {
                var cname = ((CyTableViewTextCell)row.HeaderCell).Text;
                // A radio cell in column 0 marks a rating row. Feedback rows hold a text cell
                // there, so `as` yields null and they are skipped.
                var cell = row.Cells[0] as CyTableViewRadioButtonCell;
                if (cell != null && cname == componentName)
                {
                    var value = -1;
                    // The cast in the foreach assumes every cell of a rating row is a radio cell,
                    // which holds for the rows RefreshCompsToDisplay builds.
                    foreach (CyTableViewRadioButtonCell rcell in row.Cells)
                    {
                        if (rcell.Checked)
                        {
                            // Tag holds the score given to the cell when the row was built, so a
                            // checked "7" column returns 7.
                            value = (int)rcell.Tag;
                            break;
                        }
                    }
                                       // If no cell in the row is checked, the result stays at its
                                       // starting value of -1.
                                       return value;
                }
            }

            // -99 is returned when no rating row carries this name, which keeps it apart from
            // every real score.
            return SCORE_NOT_SET;
        }

        internal CyErr AutoSetFeedback(string componentName, string feedback)
        {
            if (!Parent.Enabled)
            {
                return new CyErr("Cannot modify. Survey data is currently being sent.");
            }

            foreach (var row in m_table.GetAllRows())
            {
                var cname = ((CyTableViewTextCell)row.HeaderCell).Text;
                // Only one-cell rows are candidates, and those are the feedback rows.
                if (cname == componentName && row.Cells.Count == 1)
                {
                    // Writes through Value. GatherDataFromTable reads Value back in the same way
                    // when building the submission.
                    row.Cells[0].Value = feedback;
                    return CyErr.Ok;
                }
            }
            return new CyErr("Component not found.");
        }

        internal string AutoGetFeedback(string componentName)
        {
            foreach (var row in m_table.GetAllRows())
            {
                var cname = ((CyTableViewTextCell)row.HeaderCell).Text;
                var cell = row.Cells[0] as CyTableViewTextCell;
                if (cell != null && cname == componentName)
                {
                    // A null Text is returned as an empty string. A null result from this method
                    // therefore means that no feedback row matched.
                    return cell.Text ?? string.Empty;
                }
            }
            return null;
        }

        internal CyErr AutoSubmitNps(bool reallySendSurvey)
        {
            if (!Parent.Enabled)
            {
                return new CyErr("Cannot modify. Survey data is currently being sent.");
            }

            // The flag goes to the plugin's Submit unchanged. The button handler always passes
            // true.
            Submit(reallySendSurvey);
            return CyErr.Ok;
        }

        public CyFeedbackPageControl()
        {
            InitializeComponent();

            // Font manually set as on design time mono spaced gets set by the design host. Runtime would then manually set per user for system.
            Font = SystemFonts.MessageBoxFont;

            // Binds Enabled to the contact checkbox's Checked, so the contact text box and its
            // label are editable only while contact is allowed.
            m_additionalContact.DataBindings.Add(new Binding("Enabled", m_allowGaldeniaContact, "Checked"));
            m_additionalContactLabel.DataBindings.Add(new Binding("Enabled", m_allowGaldeniaContact, "Checked"));

            //NOTE: we are doing this to enhance our complex in code designer display which has to be setup in code so will minimize
            // designer display ugliness and maintainance... EG: init props, select, sort, etc.
            SetupTable();

            m_compsPanel.Controls.Add(m_table);
            m_compsPanel.AutoSize = true;
            m_compsPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;

            // Pre-fills the contact box with the plugin's user email. The user may overwrite it,
            // and Submit sends whatever text is present.
            m_additionalContact.Text = CyFeedbackPagePlugin.GetAppPlugin().UserEmail;

            // Each subscription here is removed again in PerformDispose, so a handler added here
            // needs a matching removal there.
            m_table.CellValueChanged += m_table_CellValueChanged;

            m_5MoreLb.LinkClicked += m_5MoreLb_LinkClicked;
            m_notAgainCB.CheckedChanged += m_notAgainCB_CheckedChanged;
            m_submitBtn.Click += m_submitBtn_Click;

            m_privacyPolicyLinkLabel.LinkClicked += m_privacyPolicyLinkLabel_LinkClicked;
            m_emailFeedbackLinkLabel.LinkClicked += m_emailFeedbackLinkLabel_LinkClicked;
            m_techSupportLinkLabel.LinkClicked += m_techSupportLinkLabel_LinkClicked;
        }

        /// <summary>
        /// Called from Dispose only when disposing is true. It unhooks exactly the handlers the
        /// constructor attached.
        /// </summary>
        private void PerformDispose()
        {
            m_table.CellValueChanged -= m_table_CellValueChanged;

            m_5MoreLb.LinkClicked -= m_5MoreLb_LinkClicked;
            m_notAgainCB.CheckedChanged -= m_notAgainCB_CheckedChanged;
            m_submitBtn.Click -= m_submitBtn_Click;

            m_privacyPolicyLinkLabel.LinkClicked -= m_privacyPolicyLinkLabel_LinkClicked;
            m_emailFeedbackLinkLabel.LinkClicked -= m_emailFeedbackLinkLabel_LinkClicked;
            m_techSupportLinkLabel.LinkClicked -= m_techSupportLinkLabel_LinkClicked;
        }

        /// <summary>
        /// Creates m_table itself, so it must run before anything touches the table, which is why
        /// the constructor calls it right after InitializeComponent.
        /// </summary>
        private void SetupTable()
        {
            m_table = new CyTableView<CyTableViewCellSelector>();
            m_table.Font = SystemFonts.MessageBoxFont;
            m_table.CurrentCellRequired = false;
            m_table.HideSelection = true;
            m_table.AutoSize = true;
            m_table.RowSizeMode = CyTableViewSizeMode.DisplaySize;

            m_table.DefaultColumnHeadersStyle.LineWrap = true;
            m_table.DefaultColumnHeadersStyle.LineAlignment = StringAlignment.Far;
            m_table.DefaultColumnHeadersStyle.Alignment = StringAlignment.Center;
            m_table.DefaultColumnHeadersStyle.BorderSides = CyTableViewBorderSides.Bottom;
            m_table.DefaultColumnHeadersStyle.Padding = new Padding(0, 3, 0, 0);
            m_table.TopLeftHeaderCell.AlwaysDisplayInactive = true;

            m_table.DefaultRowHeadersStyle.Alignment = StringAlignment.Near;
            m_table.DefaultRowHeadersStyle.BorderSides = CyTableViewBorderSides.Bottom;
            m_table.DefaultRowHeadersStyle.Padding = new Padding(3, 0, 0, 0);

            m_table.DefaultCellStyle.BorderSides = CyTableViewBorderSides.Bottom;
            m_table.DefaultCellStyle.BorderColor = Color.LightGray;
            m_table.DefaultCellStyle.LineWrap = true;
            // Selection colors are set equal to the normal colors, so a selected cell looks the
            // same as an unselected one.
            m_table.DefaultCellStyle.SelectionBackColor = m_table.DefaultCellStyle.BackColor;
            m_table.DefaultCellStyle.UnfocusedSelectionBackColor = m_table.DefaultCellStyle.BackColor;
            m_table.DefaultCellStyle.SelectionForeColor = m_table.DefaultCellStyle.ForeColor;
            m_table.DefaultCellStyle.UnfocusedSelectionForeColor = m_table.DefaultCellStyle.ForeColor;

            // Suspending bounds updates lets all twelve columns be added before the table
            // recomputes its layout once on resume.
            m_table.SuspendBoundsUpdates();

            // NOTE: column names are keyed off constants rather than the resource strings so that changing the language
            // in the ResX does not break the lookup of answers in the UI.
            AddColumn(NO_OP_COL_NAME,    Resource1.NoOpinionColValue);
            // Columns run No Opinion and then 0 through 10. The radio cells in each rating row are
            // created in the same order with Tags -1 to 10, so reordering one list without the
            // other mismatches scores.
            AddColumn(ZERO_COL_NAME,  Resource1.ZeroColValue);
            AddColumn(ONE_COL_NAME,   Resource1.OneColValue);
            AddColumn(TWO_COL_NAME,   Resource1.TwoColValue);
            AddColumn(THREE_COL_NAME, Resource1.ThreeColValue);
            AddColumn(FOUR_COL_NAME,  Resource1.FourColValue);
            AddColumn(FIVE_COL_NAME,  Resource1.FiveColValue);
            AddColumn(SIX_COL_NAME,   Resource1.SixColValue);
            AddColumn(SEVEN_COL_NAME, Resource1.SevenColValue);
            AddColumn(EIGHT_COL_NAME, Resource1.EightColValue);
            AddColumn(NINE_COL_NAME,  Resource1.NineColValue);
            AddColumn(TEN_COL_NAME,   Resource1.TenColValue);

            m_table.ResumeBoundsUpdates();
        }

        private void AddColumn(string colName, string headerText)
        {
            // FillWeighted lets the columns share the table's width, and automatic sorting is off
            // so rows stay in rating and feedback pairs.
            var newColumn = new CyTableViewColumn {Name = colName, SizeMode= CyTableViewSizeMode.FillWeighted,
                                                   SortAutomatically = false, HeaderCell = { Text = headerText }};
            newColumn.HeaderCell.AlwaysDisplayInactive = true;
            m_table.Columns.Add(newColumn);
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);

            // Header text wraps, so the height needed depends on the longest label. The tallest
            // preferred height among all columns becomes the common header height.
            int maxHdrHeight = 0;
            using (var tblGfx = CreateGraphics())
            {
                foreach (var column in m_table.Columns)
                {
                    maxHdrHeight = Math.Max(maxHdrHeight, column.HeaderCell.GetPrefferedContentSize(tblGfx).Height);
                }

                m_table.ColumnHeadersHeight = maxHdrHeight;
            }
        }

        public void RefreshCompsToDisplay()
        {
            var plugin = CyFeedbackPagePlugin.GetAppPlugin();

            // The previous list goes to the plugin and the returned list replaces it. The rows
            // below are built from the new list.
            m_currentDisplayData = plugin.GetRandomComponentsForDisplay(m_currentDisplayData);

            m_table.SuspendBoundsUpdates();
            m_table.Rows.Clear();

            // MinWidth is cleared so the columns can settle to their natural widths before they
            // are measured again below.
            foreach (var column in m_table.Columns)
            {
                column.MinWidth = 0;
            }

            var lockedStyle = new CyTableViewStyle {BorderSides = CyTableViewBorderSides.LeftRight | CyTableViewBorderSides.Bottom};
            // Feedback cells get left, right and bottom borders plus a pale yellow background.
            var feedbackStyle = new CyTableViewStyle {BorderSides = CyTableViewBorderSides.LeftRight | CyTableViewBorderSides.Bottom,
                                                      BackColor = Color.FromArgb(0xff, 0xff, 0xcc)};

            foreach (var rowData in m_currentDisplayData)
            {
                // Each rating row gets 12 radio cells whose Tag values, -1 through 10, are the
                // scores they stand for. Only the last cell carries the locked style, which adds
                // left and right borders.
                var row = new CyTableViewRow(new CyTableViewRadioButtonCell{Tag = -1, RelaxedHitTest = true},        // colName = NO_OP_COL_NAME
                                             new CyTableViewRadioButtonCell{Tag = 0, RelaxedHitTest = true},         // colName = ZERO_COL_NAME
                                             new CyTableViewRadioButtonCell{Tag = 1, RelaxedHitTest = true},         // colName = ONE_COL_NAME
                                             new CyTableViewRadioButtonCell{Tag = 2, RelaxedHitTest = true},         // colName = TWO_COL_NAME
                                             new CyTableViewRadioButtonCell{Tag = 3, RelaxedHitTest = true},         // colName = THREE_COL_NAME
                                             new CyTableViewRadioButtonCell{Tag = 4, RelaxedHitTest = true},         // colName = FOUR_COL_NAME
                                             new CyTableViewRadioButtonCell{Tag = 5, RelaxedHitTest = true},         // colName = FIVE_COL_NAME
                                             new CyTableViewRadioButtonCell{Tag = 6, RelaxedHitTest = true},         // colName = SIX_COL_NAME
                                             new CyTableViewRadioButtonCell{Tag = 7, RelaxedHitTest = true},         // colName = SEVEN_COL_NAME
                                             new CyTableViewRadioButtonCell{Tag = 8, RelaxedHitTest = true},         // colName = EIGHT_COL_NAME
                                             new CyTableViewRadioButtonCell{Tag = 9, RelaxedHitTest = true},         // colName = NINE_COL_NAME
                                             new CyTableViewRadioButtonCell{Tag = 10, CellStyle = lockedStyle,       // colName = TEN_COL_NAME
                                                                            RelaxedHitTest = true});

                // With no URL the header is plain text. With a URL it becomes a link cell that
                // shows the component name.
                row.HeaderCell = string.IsNullOrEmpty(rowData.URL)
                                     ? new CyTableViewRowHeaderCell { Text = rowData.ComponentName, CellStyle = new CyTableViewStyle() }
                                     : new CyTableViewHeaderLinkCell(m_table.Font, rowData.ComponentName, rowData.URL);
                row.HeaderCell.AlwaysDisplayInactive = true;
                row.HeaderCell.CellStyle.BorderStyle = ButtonBorderStyle.None;
                row.MinHeight = CyTableViewRow.DefaultHeight;
                m_table.Rows.Add(row);

                // The cue text is the resource prompt with the component name appended, for
                // example the prompt followed by the name of the component in that row.
                var feedbackRow = new CyTableViewRow(new CyTableViewTextCell(true) {
                                        CueText = Resource1.FeedbackCueText + rowData.ComponentName,
                                        CellStyle = feedbackStyle });
                feedbackRow.HeaderCell = new CyTableViewRowHeaderCell();
                // The feedback row is at least twice the default row height, leaving room for
                // wrapped text.
                feedbackRow.MinHeight = CyTableViewRow.DefaultHeight * 2;
                feedbackRow.HeaderCell.AlwaysDisplayInactive = true;
                m_table.Rows.Add(feedbackRow);
            }
            m_table.ResumeBoundsUpdates();

            var widestCol = 0;
            var widestRHS = 0;
            const int buffer = 6;
            using (var tblGfx = CreateGraphics())
            {
                foreach (var column in m_table.Columns)
                {
                    // Takes the widest column width after the natural layout, so no column's own
                    // content is cut off once all columns are widened to match.
                    widestCol = Math.Max(column.Width, widestCol);
                }
                // NOTE: if we work off prefferred content sizes we need to meausure all rows and their headers
                foreach (var tblRow in m_table.GetAllRows())
                {
                    // Measures every row header, including the empty headers of the feedback rows,
                    // and keeps the widest.
                    var tmp = tblRow.HeaderCell.GetPrefferedContentSize(tblGfx).Width;
                    widestRHS = Math.Max(widestRHS, tmp);
                }
            }

            // setting the width on the column and header column so everything firts...
            m_table.SuspendBoundsUpdates();
            foreach (var column in m_table.Columns)
            {
                // Setting every column to the widest width makes all rating columns the same
                // width. For example, if "No Opinion" settles at 70 and the digits at 30, all
                // twelve become 70.
                column.MinWidth = widestCol;
            }
            // The row header width is sized to the widest component name measured above.
            m_table.RowHeadersWidth = widestRHS;
            m_table.ResumeBoundsUpdates();

            // Finds the table's right edge in screen coordinates and converts it to this control's
            // coordinates. That position bounds the layout panel's width.
            var areaOfVisibleTable = m_table.PointToScreen(new Point(m_table.Bounds.Right, 0));
            var relative = PointToClient(areaOfVisibleTable);

                // Adds the 6-pixel buffer to the table's right edge. A height of 0 in MaximumSize
                // leaves the height unlimited, so the panel still grows downward.
                m_tableLayoutPanel.MaximumSize = new Size(relative.X + buffer, 0);

            // With no components the table would be empty. A single read-only message row with
            // large bottom padding is shown instead, and GatherDataFromTable's count check ignores
            // it.
            if (m_table.Rows.Count == 0)
            {
                m_table.Rows.Add(new CyTableViewRow(new CyTableViewTextCell(true, "No components to review"){Readonly = true})
                                     {
                                         DefaultCellStyle = new CyTableViewStyle { Padding = new Padding(0, 6, 0, 100) }
                                     });
            }
        }

        private void m_table_CellValueChanged(object sender, CyTableViewCellEventArgs e)
        {
            var cell = e.Cell as CyTableViewRadioButtonCell;
            // Radio cells here are not grouped by the table, so checking one clears every other
            // radio cell in the same row. For example, checking 7 clears an earlier 3. Cells being
            // cleared are unchecked, so they cause no further clearing here.
            if (cell != null && cell.Checked)
            {
                foreach (var row_cell in cell.OwningRow.Cells)
                {
                    var rr = row_cell as CyTableViewRadioButtonCell;
                    if (rr != null && rr != cell)
                    {
                        rr.Checked = false;
                    }
                }
            }
        }

        private void m_privacyPolicyLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Marks the link as visited before opening the page from resources.
            e.Link.Visited = true;
            CyWinShell.OpenWebPage(Resource1.PrivacyGoLink);
        }

        private void m_techSupportLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            e.Link.Visited = true;
            CyWinShell.OpenWebPage(Resource1.SupportGoLink);
        }

        private void m_emailFeedbackLinkLabel_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            e.Link.Visited = true;

            // Builds a mailto URI with a fixed subject line and asks the shell to open it. If
            // opening fails, a message tells the user that email could not be started.
            var sb = new StringBuilder("mailto:");
            sb.Append(EMAIL_ADDRESS);
            sb.Append("?subject=Component nps feedback");

            var err = CyWinShell.Open(sb.ToString());
            if (err.IsNotOk)
            {
                MessageCatalog.EmailFailed(CyApp.CurrentMsgMgr);
            }
        }

        private void m_5MoreLb_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            RefreshCompsToDisplay();
        }

        /// <summary>
        /// Fetches the feedback settings from the app each time it is read. The contract states the
        /// result is never null.
        /// </summary>
        private static CyFeedbackPageSettings FeedbackPageSettings
        {
            get
            {
                Contract.Ensures(Contract.Result<CyFeedbackPageSettings>() != null);
                return CyApp.AquireSettings<CyFeedbackPageSettings>();
            }
        }

        private void m_notAgainCB_CheckedChanged(object sender, EventArgs e)
        {
            // The opt-out choice is stored as soon as the checkbox changes, with no need to press
            // Submit.
            FeedbackPageSettings.UserOptOut = m_notAgainCB.Checked;
        }

        private void m_submitBtn_Click(object sender, EventArgs e)
        {
            Submit(true);
        }

        private void Submit(bool reallySendSurvey)
        {
            // Disabling Parent blocks user edits and makes every Auto* setter refuse changes until
            // one of the three exits below re-enables it.
            Parent.Enabled = false;
            m_submitBtn.Text = Resource1.Sending;

            var email = CyFeedbackPagePlugin.GetAppPlugin().UserEmail;
            var appName = CyApp.Current.AppProductName; // EG: PSoC Creator
            var appVersion = CyApp.Current.AppVersionText; // EG: 3.1 or 3.1.0072
            var contact = m_allowGaldeniaContact.Checked;
            var contactInfo = m_additionalContact.Text.Trim();

            var compNpsSet = new List<CyNpsInfo>();
            foreach (var comp in GatherDataFromTable())
            {
                var name = comp.Key;
                var score = comp.Value.Key;
                var feedback = comp.Value.Value;

                // Feedback text without a score stops the whole submission. Ratings already
                // gathered are dropped, the user is told a rating is missing, and the UI is
                // restored.
                if (!string.IsNullOrEmpty(feedback) && score == SCORE_NOT_SET){
                    MessageCatalog.MissingRating(CyApp.CurrentMsgMgr);
                    m_submitBtn.Text = Resource1.SubmitText;
                    Parent.Enabled = true;
                    return;
                }

                // Rows with no score are skipped. A score with empty feedback is still sent, with
                // an empty feedback string.
                if (score != SCORE_NOT_SET)
                {
                    var rating = new CyNpsInfo(email, appName, appVersion, name, score, feedback, contact, contactInfo);
                    compNpsSet.Add(rating);
                }
            }

            if (compNpsSet.Count > 0)
            {
                // Sends only when at least one component has a score. Otherwise the else branch
                // reports that nothing was provided.
                var task = CyFeedbackPagePlugin.GetAppPlugin().Submit(compNpsSet, reallySendSurvey);
                // The continuation runs on the UI synchronization context captured here, because
                // it updates controls and may rebuild the table.
                task.ContinueWith(t => {
                    try
                    {
                        // Reading Result on a faulted task throws. The finally block still resets
                        // the button and re-enables Parent on that path.
                        var err = t.Result;
                        if (err.IsOk)
                        {
                            // After a successful send, a new set of components replaces the rated
                            // ones.
                            RefreshCompsToDisplay();
                        }
                        else
                        {
                            MessageCatalog.FailToSubmit(CyApp.CurrentMsgMgr, err.Message);
                        }
                    }
                    finally
                    {
                        // We want to guarantee these always get set since we're making display operations from a try finally block
                        if (!IsDisposed)
                        {
                            m_submitBtn.Text = Resource1.SubmitText;
                            Parent.Enabled = true;
                        }
                    }
                }, TaskScheduler.FromCurrentSynchronizationContext());
            }
            else
            {
                // Reached when every row lacked a score, including the case where the table shows
                // only the empty message row.
                MessageCatalog.NoFeebackProvided(CyApp.CurrentMsgMgr);
                m_submitBtn.Text = Resource1.SubmitText;
                Parent.Enabled = true;
            }
        }

        /// <summary>
        /// Builds a map from component name to its score and feedback text. For rows A (7 checked,
        /// text "slow") and B (nothing checked, empty text), the result is A → (7, "slow") and B →
        /// (-99, ""), and Submit then sends only A.
        /// </summary>
        private Dictionary<string, KeyValuePair<int, string>> GatherDataFromTable()
        {
            var data = new Dictionary<string, KeyValuePair<int, string>>();

            const int placeHolderNo = SCORE_NOT_SET;
            // One row or none means there is at most the "No components to review" row, which has
            // no rating and feedback pair to read.
            if (m_table.Rows.Count > 1)
            {
                string compName = null;
                var rank = placeHolderNo;

                foreach (var row in m_table.GetAllRows())
                {
                    var cell = row.Cells[0] as CyTableViewRadioButtonCell;
                    if (cell != null)
                    {
                        // A rating row sets the pending name and score. The following feedback row
                        // completes the pair.
                        compName = ((CyTableViewTextCell)row.HeaderCell).Text;
                        foreach (CyTableViewRadioButtonCell rCell in row.Cells)
                        {
                            if (rCell.Checked)
                            {
                                // The first checked cell's Tag becomes the score. If none is
                                // checked, rank keeps the -99 placeholder.
                                rank = (int)rCell.Tag;
                                break;
                            }
                        }
                    }
                    else
                    {
                        var val = row.Cells[0].Value;
                        var txt = val != null ? val.ToString() : string.Empty;
                        // Keyed by component name, so two rows with the same name leave only the
                        // later pair in the map.
                        data[compName] = new KeyValuePair<int, string>(rank, txt);

                        // The name and score are reset after each pair, so a rating left unchecked
                        // in one component cannot carry over to the next.
                        compName = null;
                        rank = placeHolderNo;
                    }
                }

            }
            return data;
        }

        #region Windows Form Designer generated code
        ///<summary>
        /// Clean up any resources being used.
        ///</summary>
        protected override void Dispose( bool disposing )
        {
            // Event handlers are detached only on an explicit dispose, and before the designer
            // components are released.
            if (disposing)
            {
                PerformDispose();
            }

            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyFeedbackPageControl));
            this.m_fbLb = new System.Windows.Forms.Label();
            this.m_notAgainCB = new System.Windows.Forms.CheckBox();
            this.m_allowGaldeniaContact = new System.Windows.Forms.CheckBox();
            this.m_5MoreLb = new System.Windows.Forms.LinkLabel();
            this.m_tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
            this.m_privacyPolicyLinkLabel = new System.Windows.Forms.LinkLabel();
            this.m_usageLinkLabel = new System.Windows.Forms.LinkLabel();
            this.m_submitBtn = new NorleNo.Common.Base.Controls.CyButton();
            this.m_compsPanel = new System.Windows.Forms.Panel();
            this.m_additionalContactLabel = new System.Windows.Forms.Label();
            this.m_additionalContact = new System.Windows.Forms.TextBox();
            this.m_emailFeedbackLinkLabel = new System.Windows.Forms.LinkLabel();
            this.m_techSupportLinkLabel = new System.Windows.Forms.LinkLabel();
            this.m_tableLayoutPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_fbLb
            // 
            this.m_fbLb.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_fbLb, 4);
            this.m_fbLb.Location = new System.Drawing.Point(9, 6);
            this.m_fbLb.Margin = new System.Windows.Forms.Padding(3, 0, 3, 6);
            this.m_fbLb.Name = "m_fbLb";
            this.m_fbLb.Size = new System.Drawing.Size(918, 34);
            this.m_fbLb.TabIndex = 0;
            this.m_fbLb.Text = resources.GetString("m_fbLb.Text");
            // 
            // m_notAgainCB
            // 
            this.m_notAgainCB.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_notAgainCB, 4);
            this.m_notAgainCB.Location = new System.Drawing.Point(9, 49);
            this.m_notAgainCB.Margin = new System.Windows.Forms.Padding(3, 3, 3, 6);
            this.m_notAgainCB.Name = "m_notAgainCB";
            this.m_notAgainCB.Size = new System.Drawing.Size(243, 21);
            this.m_notAgainCB.TabIndex = 1;
            this.m_notAgainCB.Text = "Do not ask me for feedback again";
            this.m_notAgainCB.UseVisualStyleBackColor = true;
            // 
            // m_allowGaldeniaContact
            // 
            this.m_allowGaldeniaContact.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_allowGaldeniaContact, 3);
            this.m_allowGaldeniaContact.Location = new System.Drawing.Point(9, 121);
            this.m_allowGaldeniaContact.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.m_allowGaldeniaContact.Name = "m_allowGaldeniaContact";
            this.m_allowGaldeniaContact.Size = new System.Drawing.Size(431, 21);
            this.m_allowGaldeniaContact.TabIndex = 4;
            this.m_allowGaldeniaContact.Text = "Allow a Galdenia engineer to contact me regarding this feedback";
            this.m_allowGaldeniaContact.UseVisualStyleBackColor = true;
            // 
            // m_5MoreLb
            // 
            this.m_5MoreLb.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_5MoreLb.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_5MoreLb, 4);
            this.m_5MoreLb.Location = new System.Drawing.Point(9, 92);
            this.m_5MoreLb.Margin = new System.Windows.Forms.Padding(3, 0, 3, 6);
            this.m_5MoreLb.Name = "m_5MoreLb";
            this.m_5MoreLb.Size = new System.Drawing.Size(232, 17);
            this.m_5MoreLb.TabIndex = 3;
            this.m_5MoreLb.TabStop = true;
            this.m_5MoreLb.Text = "Show me 5 more components to rate";
            // 
            // m_tableLayoutPanel
            // 
            this.m_tableLayoutPanel.AutoSize = true;
            this.m_tableLayoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.m_tableLayoutPanel.BackColor = System.Drawing.SystemColors.Window;
            this.m_tableLayoutPanel.ColumnCount = 4;
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 19F));
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.m_tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tableLayoutPanel.Controls.Add(this.m_privacyPolicyLinkLabel, 0, 9);
            this.m_tableLayoutPanel.Controls.Add(this.m_usageLinkLabel, 0, 8);
            this.m_tableLayoutPanel.Controls.Add(this.m_allowGaldeniaContact, 0, 4);
            this.m_tableLayoutPanel.Controls.Add(this.m_notAgainCB, 0, 1);
            this.m_tableLayoutPanel.Controls.Add(this.m_submitBtn, 0, 6);
            this.m_tableLayoutPanel.Controls.Add(this.m_compsPanel, 0, 2);
            this.m_tableLayoutPanel.Controls.Add(this.m_fbLb, 0, 0);
            this.m_tableLayoutPanel.Controls.Add(this.m_5MoreLb, 0, 3);
            this.m_tableLayoutPanel.Controls.Add(this.m_additionalContactLabel, 1, 5);
            this.m_tableLayoutPanel.Controls.Add(this.m_additionalContact, 2, 5);
            this.m_tableLayoutPanel.Controls.Add(this.m_emailFeedbackLinkLabel, 0, 10);
            this.m_tableLayoutPanel.Controls.Add(this.m_techSupportLinkLabel, 0, 11);
            this.m_tableLayoutPanel.Location = new System.Drawing.Point(0, 3);
            this.m_tableLayoutPanel.MaximumSize = new System.Drawing.Size(937, 0);
            this.m_tableLayoutPanel.Name = "m_tableLayoutPanel";
            this.m_tableLayoutPanel.Padding = new System.Windows.Forms.Padding(6, 6, 0, 0);
            this.m_tableLayoutPanel.RowCount = 12;
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.m_tableLayoutPanel.Size = new System.Drawing.Size(937, 318);
            this.m_tableLayoutPanel.TabIndex = 0;
            // 
            // m_privacyPolicyLinkLabel
            // 
            this.m_privacyPolicyLinkLabel.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_privacyPolicyLinkLabel, 4);
            this.m_privacyPolicyLinkLabel.LinkArea = new System.Windows.Forms.LinkArea(21, 22);
            this.m_privacyPolicyLinkLabel.Location = new System.Drawing.Point(9, 258);
            this.m_privacyPolicyLinkLabel.Name = "m_privacyPolicyLinkLabel";
            this.m_privacyPolicyLinkLabel.Size = new System.Drawing.Size(824, 20);
            this.m_privacyPolicyLinkLabel.TabIndex = 9;
            this.m_privacyPolicyLinkLabel.TabStop = true;
            this.m_privacyPolicyLinkLabel.Text = "Learn more about the Galdenia Privacy Policy and what data you may allow Galdenia to" +
    " anonymously gather to help improve PSoC Creator.";
            this.m_privacyPolicyLinkLabel.UseCompatibleTextRendering = true;
            // 
            // m_usageLinkLabel
            // 
            this.m_usageLinkLabel.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_usageLinkLabel, 4);
            this.m_usageLinkLabel.LinkArea = new System.Windows.Forms.LinkArea(0, 0);
            this.m_usageLinkLabel.Location = new System.Drawing.Point(9, 223);
            this.m_usageLinkLabel.Name = "m_usageLinkLabel";
            this.m_usageLinkLabel.Size = new System.Drawing.Size(925, 35);
            this.m_usageLinkLabel.TabIndex = 8;
            this.m_usageLinkLabel.Text = "This is survey is based on your recent usage of PSoC Creator components. All usag" +
    "e data is strictly local. No usage data is sent to Galdenia. We appreciate your f" +
    "eedback.";
            this.m_usageLinkLabel.UseCompatibleTextRendering = true;
            // 
            // m_submitBtn
            // 
            this.m_submitBtn.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_submitBtn.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_submitBtn, 4);
            this.m_submitBtn.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_submitBtn.Location = new System.Drawing.Point(9, 185);
            this.m_submitBtn.Margin = new System.Windows.Forms.Padding(3, 12, 3, 12);
            this.m_submitBtn.Name = "m_submitBtn";
            this.m_submitBtn.Size = new System.Drawing.Size(101, 26);
            this.m_submitBtn.TabIndex = 7;
            this.m_submitBtn.Text = "Submit";
            this.m_submitBtn.UseVisualStyleBackColor = true;
            // 
            // m_compsPanel
            // 
            this.m_tableLayoutPanel.SetColumnSpan(this.m_compsPanel, 4);
            this.m_compsPanel.Location = new System.Drawing.Point(9, 79);
            this.m_compsPanel.MinimumSize = new System.Drawing.Size(10, 10);
            this.m_compsPanel.Name = "m_compsPanel";
            this.m_compsPanel.Size = new System.Drawing.Size(10, 10);
            this.m_compsPanel.TabIndex = 2;
            // 
            // m_additionalContactLabel
            // 
            this.m_additionalContactLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.m_additionalContactLabel.AutoSize = true;
            this.m_additionalContactLabel.Location = new System.Drawing.Point(28, 150);
            this.m_additionalContactLabel.Name = "m_additionalContactLabel";
            this.m_additionalContactLabel.Size = new System.Drawing.Size(134, 17);
            this.m_additionalContactLabel.TabIndex = 5;
            this.m_additionalContactLabel.Text = "Contact information:";
            // 
            // m_additionalContact
            // 
            this.m_additionalContact.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_additionalContact.Location = new System.Drawing.Point(168, 148);
            this.m_additionalContact.Name = "m_additionalContact";
            this.m_additionalContact.Size = new System.Drawing.Size(319, 22);
            this.m_additionalContact.TabIndex = 6;
            // 
            // m_emailFeedbackLinkLabel
            // 
            this.m_emailFeedbackLinkLabel.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_emailFeedbackLinkLabel, 4);
            this.m_emailFeedbackLinkLabel.LinkArea = new System.Windows.Forms.LinkArea(61, 33);
            this.m_emailFeedbackLinkLabel.Location = new System.Drawing.Point(9, 278);
            this.m_emailFeedbackLinkLabel.Name = "m_emailFeedbackLinkLabel";
            this.m_emailFeedbackLinkLabel.Size = new System.Drawing.Size(624, 20);
            this.m_emailFeedbackLinkLabel.TabIndex = 10;
            this.m_emailFeedbackLinkLabel.TabStop = true;
            this.m_emailFeedbackLinkLabel.Text = "For general PSoC Creator or component feedback, please email component_feedba" +
    "ck@vendor.example. ";
            this.m_emailFeedbackLinkLabel.UseCompatibleTextRendering = true;
            // 
            // m_techSupportLinkLabel
            // 
            this.m_techSupportLinkLabel.AutoSize = true;
            this.m_tableLayoutPanel.SetColumnSpan(this.m_techSupportLinkLabel, 4);
            this.m_techSupportLinkLabel.LinkArea = new System.Windows.Forms.LinkArea(7, 17);
            this.m_techSupportLinkLabel.Location = new System.Drawing.Point(9, 298);
            this.m_techSupportLinkLabel.Name = "m_techSupportLinkLabel";
            this.m_techSupportLinkLabel.Size = new System.Drawing.Size(185, 20);
            this.m_techSupportLinkLabel.TabIndex = 11;
            this.m_techSupportLinkLabel.TabStop = true;
            this.m_techSupportLinkLabel.Text = "File a Technical Support case.";
            this.m_techSupportLinkLabel.UseCompatibleTextRendering = true;
            // 
            // CyFeedbackPageControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.m_tableLayoutPanel);
            this.Name = "CyFeedbackPageControl";
            this.Size = new System.Drawing.Size(937, 389);
            this.m_tableLayoutPanel.ResumeLayout(false);
            this.m_tableLayoutPanel.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        /// <summary>
        /// The mailto target built by the email feedback link handler.
        /// </summary>
        private const string EMAIL_ADDRESS = @"component_feedback@vendor.example";

        /// <summary>
        /// Marks "no score chosen". It lies outside the -1 to 10 range used by the radio cell Tags,
        /// so it cannot be mistaken for a real answer.
        /// </summary>
        private const int SCORE_NOT_SET = -99;
        /// <summary>
        /// Used both as column names in AddColumn and as lookup keys in AutoSetScore. The displayed
        /// header text comes from resources instead.
        /// </summary>
        private const string NO_OP_COL_NAME = @"No Opinion";
        private const string TEN_COL_NAME = @"10";
        private const string NINE_COL_NAME = @"9";
        private const string EIGHT_COL_NAME = @"8";
        private const string SEVEN_COL_NAME = @"7";
        private const string SIX_COL_NAME = @"6";
        private const string FIVE_COL_NAME = @"5";
        private const string FOUR_COL_NAME = @"4";
        private const string THREE_COL_NAME = @"3";
        private const string TWO_COL_NAME = @"2";
        private const string ONE_COL_NAME = @"1";
        private const string ZERO_COL_NAME = @"0";

        /// <summary>
        /// Built in SetupTable rather than by the designer, and hosted inside m_compsPanel.
        /// </summary>
        private CyTableView<CyTableViewCellSelector> m_table;
        /// <summary>
        /// Stays null until RefreshCompsToDisplay first assigns it from the plugin.
        /// </summary>
        private List<CyFeedbackCompData> m_currentDisplayData;

        /// <summary>
        /// The designer's component container, disposed in Dispose when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label m_fbLb;
        private System.Windows.Forms.TableLayoutPanel m_tableLayoutPanel;
        private System.Windows.Forms.CheckBox m_allowGaldeniaContact;
        private System.Windows.Forms.LinkLabel m_5MoreLb;
        private System.Windows.Forms.CheckBox m_notAgainCB;
        private NorleNo.Common.Base.Controls.CyButton m_submitBtn;
        private System.Windows.Forms.LinkLabel m_usageLinkLabel;
        private System.Windows.Forms.Panel m_compsPanel;
        private System.Windows.Forms.Label m_additionalContactLabel;
        private System.Windows.Forms.TextBox m_additionalContact;
        private System.Windows.Forms.LinkLabel m_emailFeedbackLinkLabel;
        private System.Windows.Forms.LinkLabel m_techSupportLinkLabel;
        private System.Windows.Forms.LinkLabel m_privacyPolicyLinkLabel;
    }
}
