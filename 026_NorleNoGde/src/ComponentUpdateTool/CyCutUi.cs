/*
 * Runs a two-page wizard that lets the user pick new component versions for instances across one
 * or more component managers and their documents. Both pages and the wizard share one CyCutData,
 * so the entry page's choices reach the summary page and the caller through the same OutputData
 * object. The entry page builds a four-level tree of manager, document, component base name and
 * instance rows, each tagged with a CyRowTag. It registers with a background elaborator, which
 * later calls Run so the page can flag instances whose chosen version fails the design-wide
 * checks. On Next it rebuilds the list of instance updates from the rows; the summary page then
 * shows that list and stores the archive choice on Finish.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ActiproSoftware.Wizard;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Base.Dialogs;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Gde.Common.Properties;
using NorleNo.Gde.ComponentUpdateTool;

namespace NorleNo.Gde.ComponentUpdateTool
{
    /// <summary>
    /// Owns the wizard. The constructor builds the shared data and adds the entry and summary pages
    /// in that order. The caller shows the dialog, then reads DialogResult and OutputData, and
    /// disposes the object when done.
    /// </summary>
    public class CyCutUi : IDisposable
    {
        private readonly CyWizard<CyCutData> m_wizard;

        public CyCutUi(CyCutInputData inputData)
        {
            // One data object is given to the wizard and to both pages, so anything the entry page
            // writes into OutputData is what the summary page reads and what OutputData returns
            // here.
            var data = new CyCutData(inputData);
            m_wizard = new CyWizard<CyCutData>("Component Update Tool", "understanding_norleno/framework/Component_Update.htm", data);
            // Pages are added in display order: the data entry page first, then the summary page.
            m_wizard.AddPage(new CyCutDataEntryPage(data));
            m_wizard.AddPage(new CyCutSummaryPage(data));
        }

        public void ShowDialog(IWin32Window owner)
        {
            m_wizard.ShowDialog(owner);
        }

        public DialogResult DialogResult
        {
            get { return m_wizard.DialogResult; }
        }

        /// <summary>
        /// OutputData is created in the CyCutData constructor, so it is never null here even if the
        /// dialog was cancelled. It holds whatever the entry page's OnNext and the summary page's
        /// OnFinish last wrote into it.
        /// </summary>
        public ICyCutOutputData OutputData
        {
            get { return m_wizard.Data.OutputData; }
        }

        #region IDisposable Members

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The wizard is disposed only on the explicit Dispose path; the finalizer passes false, so
        /// it never touches the managed wizard.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                m_wizard.Dispose();
            }
        }

        ~CyCutUi()
        {
            Dispose(false);
        }

        #endregion

        /// <summary>
        /// Holds the caller's input, which is only read, and the output object that the pages fill
        /// in.
        /// </summary>
        private class CyCutData
        {
            public readonly CyCutInputData InputData;
            public readonly CyCutOutputData OutputData;

            public CyCutData(CyCutInputData inputData)
            {
                InputData = inputData;
                // The output is seeded with the input's component managers, so a null inputData
                // throws here.
                OutputData = new CyCutOutputData(inputData.CompMgrs);
            }
        }

        /// <summary>
        /// Selection page. It implements ICyBGElabClient so that the background elaborator can hand
        /// it elaboration results through Run.
        /// </summary>
        private class CyCutDataEntryPage : CyWizardPage<CyCutData>, ICyBGElabClient
        {
            #region CyRowTag Class

            /// <summary>
            /// Stored in each row's Tag. Each constructor sets RowType to one level of the tree and
            /// fills only the fields that level has, leaving the rest null. Handlers cast Tag to
            /// this type, so every row in the table must carry one.
            /// </summary>
            private class CyRowTag
            {
                public enum CyType { COMP_MGR, CUT_DOC, COMP, INST }

                public readonly CyType RowType;
                public readonly ICyComponentManager CompMgr;
                public readonly CyCutDocument CutDoc;
                public readonly ICyCutInst Inst;
                public readonly CyCompName OldCompName;
                public readonly string CompBaseName;

                public CyRowTag(ICyComponentManager mgr)
                {
                    RowType = CyType.COMP_MGR;
                    CompMgr = mgr;

                    CutDoc = null;
                    Inst = null;
                    OldCompName = null;
                    CompBaseName = null;
                }

                public CyRowTag(ICyComponentManager mgr, CyCutDocument doc)
                {
                    RowType = CyType.CUT_DOC;
                    CompMgr = mgr;
                    CutDoc = doc;

                    Inst = null;
                    OldCompName = null;
                    CompBaseName = null;
                }

                public CyRowTag(ICyComponentManager mgr, CyCutDocument doc, string compBaseName)
                {
                    RowType = CyType.COMP;
                    CompMgr = mgr;
                    CutDoc = doc;
                    CompBaseName = compBaseName;

                    Inst = null;
                    OldCompName = null;
                }

                public CyRowTag(ICyComponentManager mgr, CyCutDocument doc, ICyCutInst inst)
                {
                    RowType = CyType.INST;
                    CompMgr = mgr;
                    CutDoc = doc;
                    Inst = inst;
                    // OldCompName is the instance's current component name. It is compared with
                    // the selected version to decide bold styling and whether OnNext records an
                    // update. CompBaseName is taken from that name rather than passed in.
                    OldCompName = new CyCompName(inst.ComponentName);
                    CompBaseName = OldCompName.BaseName;
                }
            }

            #endregion

            #region CyTableViewLinkCell Class

            /// <summary>
            /// Name cell of a component row. It is drawn as an underlined, link-coloured label only
            /// when a datasheet path exists, and a left click on the text opens that datasheet.
            /// Setting ToolTipText does not store the text; instead it switches the cell between a
            /// valid and an error state.
            /// </summary>
            private class CyTableViewLinkCell : CyTableViewTextCell
            {
                #region Fields

                /// <summary>
                /// Static, so one LinkLabel is created for the class, and every link cell uses the
                /// same system link colour.
                /// </summary>
                private static readonly Color m_linkColor = new LinkLabel().LinkColor;

                private string m_datasheetPath;
                private readonly CyTableViewStyle m_normalStyle;
                private CyTableViewStyle m_invalidStyle;
                /// <summary>
                /// Error state set through the ToolTipText setter; CyErr.Ok means the cell is
                /// valid.
                /// </summary>
                private CyErr m_isInvalid;

                #endregion

                #region Properties

                /// <summary>
                /// The setter applies the new style at once if the cell is already in error.
                /// Otherwise the style waits until the next error is set.
                /// </summary>
                public CyTableViewStyle InvalidCellStyle
                {
                    get { return m_invalidStyle; }
                    set
                    {
                        m_invalidStyle = value;
                        if (m_isInvalid.IsNotOk) { CellStyle = m_invalidStyle; }
                    }
                }

                #endregion

                #region Constructor

                public CyTableViewLinkCell(Font defaultFont, string compName, string datasheetPath)
                    : base(false, compName)
                {
                    m_isInvalid = CyErr.Ok;

                    m_datasheetPath = datasheetPath;
                    m_normalStyle = null;
                    // With no datasheet path, m_normalStyle stays null, so the cell keeps the
                    // table's default style and is not drawn as a link.
                    if (!String.IsNullOrEmpty(m_datasheetPath))
                    {
                        m_normalStyle = new CyTableViewStyle();
                        m_normalStyle.Font = new Font(defaultFont, FontStyle.Underline);
                        m_normalStyle.ForeColor = m_linkColor;
                    }
                    // Both styles start as the same object, so entering the error state makes no
                    // visible change until InvalidCellStyle is assigned.
                    CellStyle = m_invalidStyle = m_normalStyle;
                }

                #endregion

                #region Overrides

                /// <summary>
                /// The getter builds the tip from the error message, if any, on its own line,
                /// followed by either ShowDataSheet plus the cell text or NoDataSheet. For example,
                /// an invalid cell that has a datasheet shows the message, a line break, then
                /// ShowDataSheet followed by the component name.
                /// </summary>
                public override string ToolTipText
                {
                    get
                    {
                        StringBuilder builder = new StringBuilder();
                        if (m_isInvalid.IsNotOk) { builder = builder.AppendLine(m_isInvalid.Message); }
                        if (!String.IsNullOrEmpty(m_datasheetPath)) { builder = builder.Append(ValleRixResource.ShowDataSheet).Append(Text); }
                        else { builder = builder.Append(ValleRixResource.NoDataSheet); }
                        return builder.ToString();
                    }
                    set
                    {
                        // Any non-empty value becomes the error message and applies the invalid
                        // style. Null or empty clears the error and restores the normal style;
                        // UdpateDwCompIsValidDisplayStyles passes null for valid rows.
                        if (!String.IsNullOrEmpty(value))
                        {
                            m_isInvalid = new CyErr(value);
                            CellStyle = m_invalidStyle;
                        }
                        else
                        {
                            m_isInvalid = CyErr.Ok;
                            CellStyle = m_normalStyle;
                        }
                    }
                }

                /// <summary>
                /// The clickable area starts at the content's left edge and is only as wide as the
                /// text's preferred size, over the full content height. A click in the blank space
                /// to the right of the name is therefore not a link click. The method always
                /// returns false when there is no datasheet path.
                /// </summary>
                private bool IsOnLink(Point clientPt)
                {
                    Point ptCell = PointFromClient(clientPt);
                    Size sizeLink =
                        GetPrefferedContentSize(OwningTable.CreateGraphics(), ContentBounds.Width, ContentBounds.Height);
                    Rectangle rectLink = new Rectangle(ContentBounds.X, ContentBounds.Y, sizeLink.Width, ContentBounds.Height);

                    return (!String.IsNullOrEmpty(m_datasheetPath)) && rectLink.Contains(ptCell);
                }

                protected override void OnMouseMove(CyTableViewMouseEventArgs e)
                {
                    // Recomputed on every move, so the cursor switches between hand and arrow as
                    // the pointer crosses the end of the text.
                    OwningTable.Cursor = IsOnLink(e.Location) ? Cursors.Hand : Cursors.Default;
                    base.OnMouseMove(e);
                }

                protected override void OnMouseClick(CyTableViewMouseEventArgs e)
                {
                    if (e.Button == MouseButtons.Left && IsOnLink(e.Location))
                    {
                        // The named destination argument is passed along with the path to the
                        // tool's datasheet opener.
                        CyComponentUpdateTool.OpenDatasheet(m_datasheetPath, "nameddest=change");
                    }
                    base.OnMouseClick(e);
                }

                protected override void OnMouseLeave()
                {
                    // Resets the cursor, since OnMouseMove may have left it as a hand when the
                    // pointer moved off the cell.
                    OwningTable.Cursor = Cursors.Default;
                    base.OnMouseLeave();
                }

                #endregion
            }

            #endregion

            #region Constants

            /// <summary>
            /// Column names are used as keys in row.Cells[...] lookups, so they must match the
            /// names assigned to the columns in the constructor.
            /// </summary>
            private const string COL_NAME_NAME = "Name";
            private const string COL_NAME_AVAIL_VERSIONS = "AvailableVersions";

            /// <summary>
            /// Assigned in the constructor from AddImage, in the order the bitmaps are added, and
            /// used later as row.ImageIndex values.
            /// </summary>
            private readonly int IMG_INDEX_PRJ;
            private readonly int IMG_INDEX_DOC;
            private readonly int IMG_INDEX_COMPONENT;
            private readonly int IMG_INDEX_INSTANCE;
            private readonly int IMG_INDEX_DATA_SHEET;
            private readonly int IMG_INDEX_INVALID_DWCOMP;

            #endregion

            #region Fields

            /// <summary>
            /// The panel's Visible flag doubles as the "components gathered" signal that OnNext
            /// checks.
            /// </summary>
            private Panel m_borderPanel;
            private CyTableView<CyTableViewRowSelector> m_table;
            /// <summary>
            /// A single bold font is shared by every changed version cell; it is disposed in
            /// Dispose.
            /// </summary>
            private readonly Font m_boldFont;
            private CyCenteredTextControl m_updatingMessage;

            #endregion

            #region Constructor

            /// <summary>
            /// The page description depends on whether the input reports newer versions available:
            /// the welcome text if so, a generic instruction otherwise.
            /// </summary>
            public CyCutDataEntryPage(CyCutData data)
                : base(true, "Select components to update",
                    data.InputData.GetNewVersionsAvailable()
                        ? ValleRixResource.CyCutUi_WelcomeMessage
                        : "Select the components to change the version of and which version to change them to.")
            {
                HelpButtonVisible = false;
                BackButtonVisible = false;

                NextButtonEnabled = WizardButtonEnabledDefault.Default;

                #region Create table
                CyTableViewBase.CyImageList images = new CyTableViewBase.CyImageList();

                // Each bitmap is made transparent on its own background colour before it is added.
                // The first four use black and the last two use magenta.
                Bitmap bmpNew = ValleRixResource.Project;
                bmpNew.MakeTransparent(Color.Black);
                IMG_INDEX_PRJ = images.AddImage(bmpNew);

                bmpNew = ValleRixResource.Schematic;
                bmpNew.MakeTransparent(Color.Black);
                IMG_INDEX_DOC = images.AddImage(bmpNew);

                bmpNew = ValleRixResource.Component;
                bmpNew.MakeTransparent(Color.Black);
                IMG_INDEX_COMPONENT = images.AddImage(bmpNew);

                bmpNew = ValleRixResource.Instance;
                bmpNew.MakeTransparent(Color.Black);
                IMG_INDEX_INSTANCE = images.AddImage(bmpNew);

                bmpNew = ValleRixResource.data_sheet;
                bmpNew.MakeTransparent(System.Drawing.Color.Magenta);
                IMG_INDEX_DATA_SHEET = images.AddImage(bmpNew);

                bmpNew = ValleRixResource.DisabledImage;
                bmpNew.MakeTransparent(Color.Magenta);
                IMG_INDEX_INVALID_DWCOMP = images.AddImage(bmpNew);

                m_borderPanel = new Panel();
                m_borderPanel.Dock = DockStyle.Fill;
                m_borderPanel.BorderStyle = BorderStyle.FixedSingle;

                m_table = new CyTableView<CyTableViewRowSelector>();
                m_table.Dock = DockStyle.Fill;
                m_table.AllowUserToDeleteRows = false;
                m_table.CellEditMode = CyTableViewEditMode.Bool_Text;
                m_table.RowSizeMode = CyTableViewSizeMode.Any;
                m_table.DefaultCellStyle.SelectionForeColor = SystemColors.HighlightText;
                m_table.DefaultCellStyle.SelectionBackColor = SystemColors.Highlight;
                m_table.DefaultCellStyle.UnfocusedSelectionBackColor = SystemColors.ControlDark;
                m_table.DefaultColumnHeadersStyle.SelectionBackColor = m_table.DefaultColumnHeadersStyle.BackColor;
                m_table.DefaultColumnHeadersStyle.Alignment = StringAlignment.Near;
                m_table.RowHeadersVisible = false;
                m_table.Images = images;
                m_table.CurrentCellRequired = false;
                m_table.DefaultColumnHeadersStyle.Padding = new Padding(5, 0, 5, 0);

                // The name column fills the spare width and is read-only; only the versions column
                // is edited.
                CyTableViewColumn colName = new CyTableViewColumn();
                colName.Name = COL_NAME_NAME;
                colName.SizeMode = CyTableViewSizeMode.Fill;
                colName.Readonly = true;
                colName.SortAutomatically = false;
                colName.HeaderCell.Text = ValleRixResource.Name;
                m_table.Columns.Add(colName);

                // Holds a combo box of versions for component and instance rows, or a read-only
                // N/A text cell when a base name has no versions.
                CyTableViewColumn colAvailVersions = new CyTableViewColumn();
                colAvailVersions.Name = COL_NAME_AVAIL_VERSIONS;
                colAvailVersions.SizeMode = CyTableViewSizeMode.Auto;
                colAvailVersions.SortAutomatically = false;
                colAvailVersions.HeaderCell.Text = ValleRixResource.AvailableVersions;
                m_table.Columns.Add(colAvailVersions);

                m_borderPanel.Controls.Add(m_table);
                Controls.Add(m_borderPanel);
                #endregion

                // Derived from the table's default cell font, so bold version cells keep the same
                // face and size.
                m_boldFont = new Font(m_table.DefaultCellStyle.Font, FontStyle.Bold);

                // Bounds updates are suspended while the whole tree is added and resumed
                // afterward.
                m_table.SuspendBoundsUpdates();
                PopulateTable(data.InputData);
                m_table.ResumeBoundsUpdates();

                m_updatingMessage = new CyCenteredTextControl();
                m_updatingMessage.Text = "Gathering system-level components, please wait...";
                Controls.Add(m_updatingMessage);

                // Hooked only after population, so the initial selections and bold styling set
                // while building rows do not run this handler.
                m_table.CellValueChanged += m_table_CellValueChanged;

                // If AddClient returns true, the waiting message is shown and the table hidden
                // until Run swaps them. If it returns false, the table is shown at once and Next
                // is allowed immediately.
                m_updatingMessage.Visible = CyBGElaborator.GetAppPlugin().AddClient(this);
                m_borderPanel.Visible = !m_updatingMessage.Visible;
            }
            #endregion

            #region Destructor

            /// <summary>
            /// Unhooks the cell handler, frees the shared bold font and deregisters from the
            /// elaborator so that Run is not called on a disposed page, then defers to the base
            /// class.
            /// </summary>
            protected override void Dispose(bool disposing)
            {
                if (disposing)
                {
                    m_table.CellValueChanged -= m_table_CellValueChanged;
                    m_boldFont.Dispose();
                    CyBGElaborator.GetAppPlugin().RemoveClient(this);
                }
                base.Dispose(disposing);
            }

            #endregion

            #region Private functions

            /// <summary>
            /// Builds one manager row per component manager, with document rows under it, one
            /// component row per base name in each document, and that base name's instance rows
            /// under the component row. The component row and its instance rows share one versions
            /// list, so their combo boxes contain the same item objects. Each manager row is added
            /// to the table only after its subtree is complete.
            /// </summary>
            private void PopulateTable(CyCutInputData data)
            {
                List<CyTableViewRow> compMgrRows = new List<CyTableViewRow>();

                foreach (var mgr in data.CompMgrs)
                {
                    CyTableViewRow compMgrRow = CreateCompMgrRow(mgr);
                    compMgrRows.Add(compMgrRow);

                    var docsInfo = data.GetInstanceInfoFor(mgr);
                    foreach (CyCutDocInfo docInfo in docsInfo)
                    {
                        CyTableViewRow docRow = CreateDocumentRow(mgr, docInfo.CutDoc);
                        compMgrRow.Rows.Add(docRow);

                        foreach (string baseName in docInfo.BaseNames)
                        {
                            var compsVersions = docInfo.GetVersionItemsFor(baseName);
                            // The datasheet comes from the first version item. With an empty
                            // versions list the path is empty, so the name cell is not a link.
                            string datasheetPath = (compsVersions.Count > 0) ? docInfo.CutDoc.GetDatasheetFor(compsVersions[0].Item) : "";
                            CyTableViewRow compRow = CreateComponentRow(mgr, docInfo.CutDoc, baseName, compsVersions, m_table.DefaultCellStyle.Font, datasheetPath);
                            docRow.Rows.Add(compRow);

                            foreach (ICyCutInst inst in docInfo.GetInstsFor(baseName))
                            {
                                CyCompName instCompName = new CyCompName(inst.ComponentName);
                                CyTableViewRow instRow = CreateInstRow(mgr, docInfo.CutDoc, inst, compsVersions);
                                compRow.Rows.Add(instRow);
                            }
                        }
                    }

                    m_table.Rows.Add(compMgrRow);
                }

                // Runs for every manager at once, but only managers with elaboration results
                // already available change here; the rest are updated when Run arrives.
                UdpateDwCompIsValidDisplayStyles(compMgrRows);
            }

            public override void OnPageEntering(CyCutData data)
            {
            }

            public override void OnPageEntered(CyCutData data)
            {
            }

            public override void OnBack(CyCutData data)
            {
            }

            public override void OnFinish(CyCutData data)
            {
            }

            /// <summary>
            /// Shows the error OnNext returned through the application's message manager.
            /// </summary>
            public override void DisplayNextCanceledError(CyErr err)
            {
                CyApp.CurrentMsgMgr.CannotContinueInCut(err.Message);
            }

            /// <summary>
            /// Refuses to leave the page until gathering is done. Otherwise it clears previous
            /// update info and rebuilds it from the current rows, so going Back and then Next again
            /// does not stack duplicate entries. Only instance rows are read, because a
            /// component-level choice is copied down to its instances and then cleared.
            /// </summary>
            public override CyErr OnNext(CyCutData data)
            {
                // If we haven't gathered the system-level components from the design,
                // we need to do so before continuing.
                if (!m_borderPanel.Visible)
                {
                    return new CyErr("Cannot continue to the next page until all components have been gathered.");
                }

                data.OutputData.ClearUpdateInfo();

                CyRowTag rowTag;
                foreach (CyTableViewRow row in m_table.GetAllRows())
                {
                    rowTag = (CyRowTag) row.Tag;
                    switch (rowTag.RowType)
                    {
                        case CyRowTag.CyType.INST:
                            CyCompName newCompName = GetNewVersion(row);
                            if ((newCompName != null) &&
                                (rowTag.Inst != null) &&
                                (rowTag.CompMgr != null) &&
                                (rowTag.CutDoc != null) &&
                                (rowTag.OldCompName != null)
                                )
                            {
                                // Only real changes are recorded. For example, an instance whose
                                // combo still shows its current version adds nothing.
                                if( rowTag.OldCompName.CompareTo(newCompName) != 0 )
                                {
                                    data.OutputData.AddInstUpdateInfo(rowTag.CompMgr, rowTag.CutDoc, rowTag.Inst, newCompName);
                                }
                            }
                            break;
                        default:
                            break;
                    }
                }
                return CyErr.Ok;
            }

            /// <summary>
            /// Returns 'null' to denote not versioning at this level.
            /// </summary>
            /// <param name="row">Row of data from a CyCut dialog.</param>
            /// <returns>'Null' or the selected component name matching the given <paramref name="row"/>.</returns>
            private CyCompName GetNewVersion(CyTableViewRow row)
            {
                CyRowTag rowData = (CyRowTag)row.Tag;
                switch (rowData.RowType)
                {
                    case CyRowTag.CyType.COMP_MGR:
                    case CyRowTag.CyType.CUT_DOC:
                        return null;
                    case CyRowTag.CyType.COMP:
                    case CyRowTag.CyType.INST:
                        CyTableViewComboBoxCell<CyComboItem<CyCompName>> availVersionsCell =
                            row.Cells[COL_NAME_AVAIL_VERSIONS] as CyTableViewComboBoxCell<CyComboItem<CyCompName>>;
                        if ((availVersionsCell != null) &&
                            (availVersionsCell.SelectedItem != null))
                        {
                            return availVersionsCell.SelectedItem.Item;
                        }
                        break;
                }
                return null;
            }

            /// <summary>
            /// Handles two cases. A choice on a component row is copied to its instance rows. A
            /// choice on an instance row updates that row's bold state and recomputes the validity
            /// icons for its manager.
            /// </summary>
            private void m_table_CellValueChanged(object sender, CyTableViewCellEventArgs e)
            {
                CyRowTag rowData = (CyRowTag) e.Cell.OwningRow.Tag;
                CyTableViewComboBoxCell<CyComboItem<CyCompName>> availVersionsCell =
                    (CyTableViewComboBoxCell<CyComboItem<CyCompName>>)e.Cell.OwningRow.Cells[COL_NAME_AVAIL_VERSIONS];
                switch (rowData.RowType)
                {
                    // Each child instance whose combo holds an item equal to the chosen name,
                    // compared with CompareTo, is switched to that item. Instances that lack the
                    // version keep their current selection.
                    case CyRowTag.CyType.COMP:
                        CyCompName pendingCompName = GetNewVersion(e.Cell.OwningRow);
                        if (pendingCompName != null)
                        {
                            // This turns off our event handler so we don't recurse:
                            m_table.CellValueChanged -= m_table_CellValueChanged;

                            foreach (CyTableViewRow instRow in e.Cell.OwningRow.Rows)
                            {
                                CyRowTag instData = (CyRowTag) instRow.Tag;
                                CyTableViewComboBoxCell<CyComboItem<CyCompName>> instAvailVersionsCell =
                                    instRow.Cells[COL_NAME_AVAIL_VERSIONS] as
                                    CyTableViewComboBoxCell<CyComboItem<CyCompName>>;
                                if (instAvailVersionsCell != null)
                                {
                                    foreach (CyComboItem<CyCompName> item in instAvailVersionsCell.Items)
                                    {
                                        // Items are compared by name rather than by reference,
                                        // although the component and instance rows were built from
                                        // the same list.
                                        if (item.Item.CompareTo(pendingCompName) == 0)
                                        {
                                            instAvailVersionsCell.SelectedItem = item;
                                            // 'instData.OldCompName' is used to bold the combo box if needed:
                                            UpdateBoldState(instAvailVersionsCell, instData.OldCompName);
                                            break;
                                        }
                                    }
                                }
                            }

                            // We don't want to keep this at the component level - it is an
                            // override control at the instance level.
                            availVersionsCell.SelectedItem = null;

                            // And this adds our event handler back.
                            m_table.CellValueChanged += m_table_CellValueChanged;
                        }
                        break;
                    // Changing one instance's version can change which design-wide components are
                    // valid, so the whole owning manager subtree is re-evaluated.
                    case CyRowTag.CyType.INST:
                        // 'rowData.OldCompName' is used to bold the combo box if needed:
                        UpdateBoldState(availVersionsCell, rowData.OldCompName);

                        // Find its comp mgr to update the display style to show/hide the 'disable' icons:
                        CyTableViewRow compMgrRow = FindCompMgrRow(e.Cell.OwningRow);
                        // The RowType test repeats what FindCompMgrRow already guarantees for any
                        // non-null result.
                        if ((compMgrRow != null) &&
                            (((CyRowTag) compMgrRow.Tag).RowType == CyRowTag.CyType.COMP_MGR))
                        {
                            UdpateDwCompIsValidDisplayStyles(new[] {compMgrRow});
                        }
                        break;
                }
            }

            /// <summary>
            /// Walks up ParentRow from the given row. For example, an instance row goes instance,
            /// component, document, manager and returns the manager. The result is null only if no
            /// ancestor is tagged COMP_MGR.
            /// </summary>
            private CyTableViewRow FindCompMgrRow(CyTableViewRow startingRow)
            {
                for (CyTableViewRow row = startingRow; row != null; row = row.ParentRow)
                {
                    CyRowTag rowTag = (CyRowTag) row.Tag;
                    if (rowTag.RowType == CyRowTag.CyType.COMP_MGR)
                    {
                        return row;
                    }
                }

                return null;
            }

            /// <summary>
            /// Bolds the cell when its selection differs from compName, resets to the default style
            /// when they are equal, and does nothing when the cell is null or has no selection.
            /// compName is dereferenced only when a selection exists.
            /// </summary>
            private void UpdateBoldState(CyTableViewComboBoxCell<CyComboItem<CyCompName>> cell, CyCompName compName)
            {
                if ((cell != null) && (cell.SelectedItem != null))
                {
                    CyCompName newCompName = cell.SelectedItem.Item;
                    if (compName.CompareTo(newCompName) != 0)
                    {
                        // The user selected a different version than we started with.
                        // We need to make the text in the drop down bold so they know 
                        // that there is a change being made.
                        cell.CellStyle = new CyTableViewStyle();
                        // Shares m_boldFont rather than copying it, so the font must outlive every
                        // cell that uses it; it is freed only in the page's Dispose.
                        cell.CellStyle.Font = m_boldFont;
                    }
                    else
                    {
                        // We are better off just using the default style so that 
                        // it prints with the default formatting instead of always
                        // printing a grey background. This is because we create
                        // individual style object, which can lead to printing our
                        // all the time if the user just leaves well enough alone.
                        cell.CellStyle = null;
                    }

                    // This will cause the change to be shown to the user.
                    cell.UpdateStyleOnEditingControl();
                }
            }

            /// <summary>
            /// Only project rows whose manager is a LanlaToProjectPSoCExe with elaboration
            /// results already available are touched; the rest wait for Run.
            /// </summary>
            private void UdpateDwCompIsValidDisplayStyles(IEnumerable<CyTableViewRow> compMgrRows)
            {
                // Skips rows that are not manager rows, managers that are not
                // LanlaToProjectPSoCExe, and projects with no elaboration results yet.
                CyBGElaborator elabr = CyBGElaborator.GetAppPlugin();

                foreach (var compMgrRow in compMgrRows)
                {
                    var tag = (CyRowTag) compMgrRow.Tag;
                    var prj = tag.CompMgr as LanlaToProjectPSoCExe;
                    if ((tag.RowType == CyRowTag.CyType.COMP_MGR) &&
                        (prj != null))
                    {
                        var elabInfo = elabr.GetElabResultsForProject(prj);
                        if (elabInfo != null)
                        {
                            UdpateDwCompIsValidDisplayStyles(compMgrRow, elabInfo.Design);
                        }
                    }
                }
            }

            /// <summary>
            /// Collects instance rows under the manager that have a selected version. Rows whose
            /// instance reports IsDesignWideComp are keyed by their chosen name. Other rows count
            /// as live instances only when their document is the elaborated root file, and are
            /// keyed by user-given name. It then checks validity and sets each design-wide row's
            /// tooltips and icon from the result.
            /// </summary>
            private void UdpateDwCompIsValidDisplayStyles(CyTableViewRow compMgrRow, CyFullDesign design)
            {
                var tag = (CyRowTag) compMgrRow.Tag;
                if (tag.RowType != CyRowTag.CyType.COMP_MGR) { return; }

                var dwCompRows = new Dictionary<CyCompName, CyTableViewRow>();
                var liveInstanceData = new Dictionary<string, CyCompName>(); // maps inst name to new comp name

                foreach (var descendant in CyTableViewRowCollection.RowTravseral(compMgrRow.Rows))
                {
                    var rowTag = (CyRowTag) descendant.Tag;
                    if (rowTag.RowType == CyRowTag.CyType.INST)
                    {
                        var newCompName = GetNewVersion(descendant);
                        if (newCompName != null)
                        {
                            if (rowTag.Inst.IsDesignWideComp)
                            {
                                // Keyed by chosen name, so if two design-wide rows select the same
                                // name, the later row replaces the earlier one, and only the later
                                // row gets its tooltip and icon updated.
                                dwCompRows[newCompName] = descendant;
                            }
                            else if ((rowTag.CutDoc != null) && (design != null) &&
                                     CyPathUtil.ArePathsTheSame(rowTag.CutDoc.CanonicalName, design.ElabRoot.FileName))
                            {
                                // The user-given name becomes the key that
                                // CheckDwComponentIsValidStates matches against each elaborated
                                // instance's HierName.
                                liveInstanceData[rowTag.Inst.GetUserGivenName()] = newCompName;
                            }
                        }
                    }
                }

                var errs = CheckDwComponentIsValidStates(tag.CompMgr, design, dwCompRows.Keys, liveInstanceData);
                foreach (var kvp in dwCompRows)
                {
                    var compName = kvp.Key;
                    var dwCompRow = kvp.Value;

                    // The result is indexed with the same names that were passed in as dwComps.
                    var err = errs[compName];
                    foreach (var b in dwCompRow.Cells)
                    {
                        // Applied to every cell in the row; a null tooltip clears any earlier
                        // error text.
                        b.ToolTipText = err.IsNotOk ? err.Message : null;
                    }

                    if (err.IsNotOk)
                    {
                        // "It is disabled."
                        dwCompRow.ImageIndex = IMG_INDEX_INVALID_DWCOMP;
                    }
                    else
                    {
                        dwCompRow.ImageIndex = IMG_INDEX_INSTANCE; // "It's enabled." - the default
                    }
                }
            }

            /// <summary>
            /// For a LanlaToProjectPSoCExe that has a design-wide components model, it builds the
            /// set of component names in use and asks the model to check the given design-wide
            /// components against that set. With a design, each elaborated instance contributes its
            /// pending version if it is a live instance in the cut, or its current name otherwise.
            /// Without a design, only the pending live versions are counted.
            /// </summary>
            private static IDictionary<CyCompName, CyErr> CheckDwComponentIsValidStates(ICyComponentManager mgr,
                                                                         CyFullDesign design,
                                                                         IEnumerable<CyCompName> dwComps,
                                                                         Dictionary<string, CyCompName>
                                                                             liveInstanceData)
            {
                var prj = mgr as LanlaToProjectPSoCExe;
                if (prj != null)
                {
                    var compsModel = prj.DWRMgr.GetResourceModel<IDralaZaModel>(CyResourceType.DESIGNWIDE_COMPS);
                    if (compsModel != null)
                    {
                        HashSet<CyCompName> compNames = new HashSet<CyCompName>();

                        if (design != null)
                        {
                            CyCompName newVersion;
                            foreach (var inst in design.FindAllElabInsts())
                            {
                                // For example, an elaborated instance whose HierName matches a
                                // live instance with a new pending version adds the new version to
                                // the set, not the version in the elaborated design.
                                if (liveInstanceData.TryGetValue(inst.HierName, out newVersion))
                                {
                                    compNames.Add(newVersion);
                                }
                                else
                                {
                                    compNames.Add(new CyCompName(inst.ComponentName));
                                }
                            }
                        }
                        else
                        {
                            // If we don't have a design, we can still do some checking based on what we know about the
                            // live instances in our cut.
                            foreach (var newVersion in liveInstanceData.Values)
                            {
                                compNames.Add(newVersion);
                            }
                        }
                        return compsModel.CheckIsValid(compNames, dwComps);
                    }
                }

                // If we don't have a valid project...
                Dictionary<CyCompName, CyErr> errs = new Dictionary<CyCompName, CyErr>();
                foreach (var dwComp in dwComps)
                {
                    errs[dwComp] = new CyErr("Unknown project.");
                }
                return errs;
            }

            #endregion

            #region Public functions

            /// <summary>
            /// Called with elaboration results. It always reveals the table and hides the waiting
            /// message, which also unblocks OnNext, even when eInfo or its project is null. It then
            /// refreshes only the first manager row whose manager is the same object as the
            /// elaborated project.
            /// </summary>
            public void Run(CyElabInfo eInfo)
            {
                m_updatingMessage.Visible = false;
                m_borderPanel.Visible = true;

                if (eInfo != null)
                {
                    if (eInfo.Project != null)
                    {
                        m_table.SuspendBoundsUpdates();

                        foreach (var row in m_table.GetAllRows())
                        {
                            var tag = row.Tag as CyRowTag;
                            if ((tag.RowType == CyRowTag.CyType.COMP_MGR) &&
                                ((object)tag.CompMgr == (object)eInfo.Project))
                            {
                                UdpateDwCompIsValidDisplayStyles(row, eInfo.Design);
                                break;
                            }
                        }
                        m_table.ResumeBoundsUpdates();
                    }
                }
            }

            #endregion

            #region ICyBGElabClient Members

            public bool UnhookOnWkspClose
            {
                get { return true; }
            }

            #endregion

            #region Private methods

            /// <summary>
            /// Manager rows show DisplayName with VirtualName as the tooltip, and share a fixed
            /// background colour with document rows so the two grouping levels stand out from
            /// component and instance rows.
            /// </summary>
            private CyTableViewRow CreateCompMgrRow(ICyComponentManager mgr)
            {
                CyTableViewTextCell cell = new CyTableViewTextCell(true, mgr.DisplayName);
                cell.ToolTipText = mgr.VirtualName;
                CyTableViewRow row = new CyTableViewRow(new CyTableViewCell[] {cell});
                row.ImageIndex = IMG_INDEX_PRJ;
                row.DefaultCellStyle = new CyTableViewStyle();
                row.DefaultCellStyle.BackColor = Color.FromArgb(198, 208, 221);
                row.Tag = new CyRowTag(mgr);
                return row;
            }

            /// <summary>
            /// Shows only the file name; the full canonical path is in the tooltip.
            /// </summary>
            private CyTableViewRow CreateDocumentRow(ICyComponentManager mgr, CyCutDocument cutDocument)
            {
                CyTableViewTextCell cell = new CyTableViewTextCell(true, Path.GetFileName(cutDocument.CanonicalName));
                cell.ToolTipText = cutDocument.CanonicalName;
                CyTableViewRow row = new CyTableViewRow(new CyTableViewCell[] {cell});
                row.ImageIndex = IMG_INDEX_DOC;
                row.DefaultCellStyle = new CyTableViewStyle();
                row.DefaultCellStyle.BackColor = Color.FromArgb(198, 208, 221);
                row.Tag = new CyRowTag(mgr, cutDocument);
                return row;
            }

            /// <summary>
            /// A component row's versions combo starts with no selection, so GetNewVersion returns
            /// null for it until the user picks a version to apply to all of its instances.
            /// </summary>
            private CyTableViewRow CreateComponentRow(ICyComponentManager mgr, CyCutDocument cutDocument,
                                                      string compBaseName,
                                                      List<CyComboItem<CyCompName>> versions, Font defaultFont,
                                                      string datasheetPath)
            {
                CyTableViewRow row =
                    new CyTableViewRow(new CyTableViewCell[]
                                           {
                                               new CyTableViewLinkCell(defaultFont, compBaseName, datasheetPath),
                                               CreateVersionsCell(versions, false)
                                           });
                row.ImageIndex = IMG_INDEX_COMPONENT;
                row.Tag = new CyRowTag(mgr, cutDocument, compBaseName);
                return row;
            }

            /// <summary>
            /// Shows the user-given name followed by the bracketed current version, with the first
            /// version pre-selected. If that first item differs from the instance's current name,
            /// the combo is bolded immediately, which shows the user that Next will record an
            /// update.
            /// </summary>
            private CyTableViewRow CreateInstRow(ICyComponentManager mgr, CyCutDocument cutDoc, ICyCutInst inst,
                                                 List<CyComboItem<CyCompName>> versions)
            {
                CyCompName compName = new CyCompName(inst.ComponentName);
                CyTableViewCell versionsCell = CreateVersionsCell(versions, true);
                CyTableViewRow row =
                    new CyTableViewRow(new CyTableViewCell[]
                                           {
                                               new CyTableViewTextCell(false, 
                                                   String.Format("{0} {1}", inst.GetUserGivenName(), compName.BracketedVersion)),
                                               versionsCell
                                           });
                row.ImageIndex = IMG_INDEX_INSTANCE;
                row.Tag = new CyRowTag(mgr, cutDoc, inst);
                // 'OldCompName' is set in CyRowTag ctor to inst.ComponentName:
                UpdateBoldState(versionsCell as CyTableViewComboBoxCell<CyComboItem<CyCompName>>, compName);
                return row;
            }

            /// <summary>
            /// Cannot return null.
            /// </summary>
            [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity",
                Justification = "No way to break it up in a meaningful way")]
            private CyTableViewCell CreateVersionsCell(List<CyComboItem<CyCompName>> versions, bool selectFirstItem)
            {
                CyTableViewCell cell;

                if( versions.Count > 0 )
                {
                    var combo = new CyTableViewComboBoxCell<CyComboItem<CyCompName>>(false);
                    combo.Items.AddRange(versions);
                    combo.DropDownWidth = 175;

                    if (selectFirstItem)
                    {
                        // Selects the list's own first item object, so later SelectedItem reads
                        // return an item from the shared list.
                        combo.SelectedItem = versions[0];
                    }

                    cell = combo;
                }
                else
                {
                    cell = new CyTableViewTextCell(false, ValleRixResource.CyCutUi_NA)
                    {
                        Readonly = true
                    };
                }

                return cell;
            }

            #endregion
        }

        /// <summary>
        /// Final page, with no Next button. It fills its table from OutputData each time it is
        /// entered, and copies the archive checkbox back into OutputData only on Finish.
        /// </summary>
        private class CyCutSummaryPage : CyWizardPage<CyCutData>
        {
            private CyCutSummaryControl m_control;

            public CyCutSummaryPage(CyCutData data)
                : base(true, "Review pending updates", "Click 'Finish' to complete the updates, 'Back' to alter them, or 'Cancel' to exit without any changes.")
            {
                HelpButtonVisible = false;
                NextButtonVisible = false;

                m_control = new CyCutSummaryControl();
                m_control.Dock = DockStyle.Fill;
                // Seeded once at construction; after that, the checkbox keeps its own state across
                // Back and return visits.
                m_control.ArchiveChecked = data.OutputData.ArchiveRequested;

                Controls.Add(m_control);
            }

            public override void OnBack(CyCutData data)
            {

            }

            public override void OnPageEntering(CyCutData data)
            {
            }

            public override void DisplayNextCanceledError(CyErr err)
            {
            }

            public override CyErr OnNext(CyCutData data)
            {
                return CyErr.Ok;
            }

            public override void OnPageEntered(CyCutData data)
            {
                // Repopulated on every entry, so it reflects the update list the entry page's
                // latest OnNext built.
                m_control.PopulateTable(data.OutputData);
            }

            public override void OnFinish(CyCutData data)
            {
                // The archive choice reaches OutputData only here, so cancelling leaves
                // ArchiveRequested at its earlier value.
                data.OutputData.ArchiveRequested = m_control.ArchiveChecked;
            }
        }
    }
}
