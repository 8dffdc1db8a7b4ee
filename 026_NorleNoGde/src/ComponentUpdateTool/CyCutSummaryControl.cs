/*
 * Shows a read-only, three-level summary of a pending component update: component manager, then
 * document file name, then each instance with its current and new version. PopulateTable rebuilds
 * the table from ICyCutOutputData and shows either the table and archive checkbox or the "no
 * components" label. It also shows the archiving note when any instance changes major version.
 * ArchiveChecked exposes the checkbox to the caller.
 */
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Gde.Common.Properties;

namespace NorleNo.Gde.ComponentUpdateTool
{
    public partial class CyCutSummaryControl : UserControl
    {
        private const string COL_NAME_NAME = "Name";
        private const string COL_NAME_VERSION = "Version";

        public CyCutSummaryControl()
        {
            InitializeComponent();
            // The table is built in code and placed in row 1 of the layout, the percent-sized row,
            // between the placeholder label and the checkbox.
            m_table = new CyTableView<CyTableViewRowSelector>();
            m_table.ShowLines = false;
            m_table.Dock = DockStyle.Fill;
            m_table.RowHeadersVisible = false;
            m_table.ShowPlusMinus = false;
            m_table.DefaultColumnHeadersStyle.Alignment = StringAlignment.Near;

            var nameColumn = new CyTableViewColumn();
            nameColumn.Name = COL_NAME_NAME;
            nameColumn.SizeMode = CyTableViewSizeMode.Fill;
            nameColumn.Readonly = true;
            nameColumn.SortAutomatically = false;
            nameColumn.HeaderCell.Text = ValleRixResource.Name;
            m_table.Columns.Add(nameColumn);

            var versionColumn = new CyTableViewColumn();
            versionColumn.Name = COL_NAME_VERSION;
            versionColumn.SizeMode = CyTableViewSizeMode.AutoSize;
            versionColumn.Readonly = true;
            versionColumn.SortAutomatically = false;
            versionColumn.HeaderCell.Text = "New Version";
            m_table.Columns.Add(versionColumn);

            m_tableLayoutPanel.Controls.Add(m_table, 0, 1);
        }

        internal void PopulateTable(ICyCutOutputData data)
        {
            var hasMajorVersionUpdate = false;
            m_table.SuspendBoundsUpdates();
            m_table.Rows.Clear();
            // When the data count is zero, only the placeholder label is shown. Otherwise the
            // table and archive checkbox are shown.
            var updatedCount = data.Count;
            m_noCompsToUdpateLabel.Visible = updatedCount == 0;
            m_archiveCheckBox.Visible = updatedCount > 0;
            m_table.Visible = updatedCount > 0;

            foreach (var compMgr in data.CompMgrs)
            {
                var compRow = new CyTableViewRow(
                    new CyTableViewTextCell(true, compMgr.DisplayName)
                    );

                foreach (var cutDoc in data.GetCutDocsFor(compMgr))
                {
                    var docRow = new CyTableViewRow(
                        new CyTableViewTextCell(true, Path.GetFileName(cutDoc.CanonicalName)));
                    compRow.Rows.Add(docRow);

                    foreach (var entry in data.GetInstanceInfoFor(compMgr, cutDoc))
                    {
                        var inst = entry.Key;
                        var compInfo = entry.Value;

                        /* Determine if this is a major version bump */
                        CyCompName cyBaseCompName = new CyCompName(inst.ComponentName);
                        // Any instance whose new major version differs from its current one sets
                        // the flag, which shows the archiving note after the loop. For example,
                        // current 1.50 to new 2.0 compares 1 with 2 and sets it.
                        hasMajorVersionUpdate |= 
                            (cyBaseCompName.Version.Major != compInfo.Version.Major);

                        // The instance row holds the user-given name with the current bracketed
                        // version, then the new version number. Only this level has a second cell.
                        var instRow = new CyTableViewRow(
                            new CyTableViewTextCell(false,
                                string.Format("{0} {1}", inst.GetUserGivenName(), 
                                   cyBaseCompName.BracketedVersion
                                )),
                            new CyTableViewTextCell(false,
                                compInfo.Version.AsNumber)
                            );
                        docRow.Rows.Add(instRow);
                    }
                }

                m_table.Rows.Add(compRow);
            }
            m_table.ResumeBoundsUpdates();

            m_suggestArchivingLabel.Visible = hasMajorVersionUpdate;
        }

        /// <summary>
        /// Reads and sets the checkbox directly, so the value persists even while the checkbox is
        /// hidden for an empty update.
        /// </summary>
        public bool ArchiveChecked
        {
            get
            {
                return m_archiveCheckBox.Checked;
            }

            set
            {
                m_archiveCheckBox.Checked = value;
            }
        }
    }
}
