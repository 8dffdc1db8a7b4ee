/*
 * A Keil license registration dialog: on load it asks the DLL loader for the computer ID (CID),
 * shows it, and fills a read-only table of installed products, or shows an error and calls
 * Application.Exit if the CID cannot be read. "Get license online" opens the default browser on a
 * Keil page with the CID in the query. "Add license" passes the typed code to the loader and, on
 * success, clears the box, reloads the table and shows a notice. Adding works only when the
 * process is elevated, and the loader, including one passed to the constructor, is disposed with
 * the dialog.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.ProjMgmt.CyKeilLic;
using System.IO;

namespace NorleNo.Common.ProjMgmt.CyKeilLic
{
    class CyKeilRegistrationDialog : NorleNo.Common.Base.Controls.CyDialog
    {
        /// <summary>
        /// Help topic registered through AddHelp in the constructor.
        /// </summary>
        const string KEIL_HELP_TOPIC = "build/Keil_C51_Compiler.htm";
        /// <summary>
        /// Relative to the install location; used only when the current app has no help namespace
        /// yet.
        /// </summary>
        const string CREATOR_HELP_FILE = @"documentation\help\psoc_creator.chm";
        private CyTableView<CyTableViewRowSelector> m_tableView;
        /// <summary>
        /// Source of the CID, the product list and license adding; disposed and set to null in
        /// PerformDispose.
        /// </summary>
        private CyKeilDllLoader m_keilDllLoader;
        /// <summary>
        /// Holds the CID read in OnLoad; stays empty before that and after a failed read, and the
        /// online-license URL then carries an empty C value.
        /// </summary>
        private string m_cidInfo;
        /// <summary>
        /// Read once in the constructor, so a change in elevation while the dialog is open is not
        /// seen.
        /// </summary>
        private readonly bool m_isElevated;
        
        /// <summary>
        /// Creates its own loader and passes an empty reason, which hides the reason box and
        /// shrinks the form.
        /// </summary>
        public CyKeilRegistrationDialog() : this(new CyKeilDllLoader(), string.Empty) { }

        /// <summary>
        /// Font is set before InitializeComponent and InitTreeView so the table view copies the
        /// message box font, and the table is added to m_treeviewPanel only after
        /// InitializeComponent has created it.
        /// </summary>
        public CyKeilRegistrationDialog(CyKeilDllLoader dllLoader, string showReason)
        {
            m_keilDllLoader = dllLoader;

            CyApp app = CyApp.GetCurrentApp();
            // An existing help namespace is kept; only an empty one is replaced with the path to
            // the help file.
            if ((app != null) && string.IsNullOrEmpty(app.HelpNameSpace))
            {
                app.HelpNameSpace = Path.Combine(CyApp.GetCurrentApp().InstallLocation, CREATOR_HELP_FILE);
            }
            AddHelp(KEIL_HELP_TOPIC);
            this.m_cidInfo = string.Empty;
            Font = SystemFonts.MessageBoxFont;
            InitializeComponent();
            InitTreeView();
            m_treeviewPanel.Controls.Add(m_tableView);
            m_addLICButton.Click += new EventHandler(m_addLICButton_Click);
            m_getLICButton.Click += new EventHandler(m_getLICButton_Click);
            ShowInTaskbar = true;

            m_isElevated = CyBasic.IsElevated();
            // The text box shows the resource text instead of accepting input, and since
            // TextChanged is hooked only afterwards, that assignment does not enable the add
            // button, which starts disabled.
            if (!m_isElevated)
            {
                m_addLICTextBox.Enabled = false;
                m_addLICTextBox.Text = Properties.Resources.AdminRequired;
            }
            m_addLICTextBox.TextChanged += m_addLICTextBox_TextChanged;

            if (!string.IsNullOrEmpty(showReason))
            {
                m_dispReasonTextBox.Text = showReason;
            }
            else
            {
                m_dispReasonTextBox.Visible = false;
                // Bottom anchoring is dropped while the form shrinks so the group box keeps its
                // size, then restored so it still grows on resize; at design size the form loses
                // 103 + 8 = 111 pixels, taking the minimum height from 480 to 369.
                m_step3groupBox.Anchor &= ~AnchorStyles.Bottom;
                MinimumSize = new Size(MinimumSize.Width, this.MinimumSize.Height - m_dispReasonTextBox.Height - 8);
                Height -= m_dispReasonTextBox.Height + 8;
                m_step3groupBox.Anchor |= AnchorStyles.Bottom;
            }
        }
        /// <summary>
        /// Removing a new EventHandler for the same method and instance detaches the earlier
        /// subscription, because delegates compare by target and method.
        /// </summary>
        void PerformDispose()
        {
            this.m_getLICButton.Click -= new EventHandler(m_getLICButton_Click);
            m_addLICButton.Click -= new EventHandler(m_addLICButton_Click);
            if (m_keilDllLoader != null)
            {
                m_keilDllLoader.Dispose();
                m_keilDllLoader = null;
            }
        }

        /// <summary>
        /// base.OnLoad runs in both branches, after the CID read and the table fill or the error
        /// message.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            CyErr err = CyErr.Ok;
            this.m_cidInfo = m_keilDllLoader.GetCIDInfo(out err);
            if (err.IsOk)
            {
                m_CIDTextBox.Text = m_cidInfo;
                UpdateTheWholeTree();
            }
            else
            {
                KeilMessages.CannotOpenKeilRegistrationDialog(CyApp.CurrentMsgMgr, err.Message, Application.ProductName);
                m_cidInfo = string.Empty;
                Application.Exit();
            }
            base.OnLoad(e);
        }

        void m_getLICButton_Click(object sender, EventArgs e)
        {
            // The CID is appended as the C parameter; P always carries the same fixed text.
            string keilurl = "https://www.keil.com/license/install.htm?C=" + m_cidInfo + "&P=PRODUCT-SERIAL-NUMBER";

            // A failed browser launch is reported with the URL and the error message; the dialog
            // stays open.
            CyErr err = CyWinShell.OpenUrlInDefaultBrowser(keilurl, 0);
            if (err.IsNotOk)
            {
                bse.CannotOpenWebpage(CyApp.CurrentMsgMgr, keilurl, err.Message);
            }
        }

        void m_addLICTextBox_TextChanged(object sender, EventArgs e)
        {
            // Requiring elevation here keeps the admin-required text in a non-elevated box from
            // ever being submitted.
            m_addLICButton.Enabled = m_isElevated && m_addLICTextBox.Text.Length != 0;
        }

        void m_addLICButton_Click(object sender, EventArgs e)
        {
            // Guards against an empty box regardless of the button's enabled state.
            if (string.IsNullOrEmpty(m_addLICTextBox.Text)) return;

            CyErr err = m_keilDllLoader.AddLICInfo(m_addLICTextBox.Text);
            if (err.IsOk)
            {
                // Clearing the box raises TextChanged, which disables the add button again before
                // the table is reloaded.
                m_addLICTextBox.Text = "";
                UpdateTheWholeTree();
                KeilMessages.LicenseAdded(CyApp.CurrentMsgMgr);
            }
            else
            {
                KeilMessages.UnableToRegisterLIC(CyApp.CurrentMsgMgr, err.Message);
            }
        }

        /// <summary>
        /// Builds three columns, product, license and support date, with widths 200, 280 and 50;
        /// the first two are resizable and the last is fixed.
        /// </summary>
        private void InitTreeView()
        {
            this.m_tableView = new CyTableView<CyTableViewRowSelector>();
            this.m_tableView.Dock = DockStyle.Fill;
            this.m_tableView.Font = Font;
            this.m_tableView.RowSizeMode = CyTableViewSizeMode.Absolute;
            this.m_tableView.RowHeadersVisible = false;
            this.m_tableView.DefaultColumnHeadersStyle.Padding = new Padding(3, 0, 3, 0);
            this.m_tableView.DefaultColumnHeadersStyle.Alignment = StringAlignment.Near;
            this.m_tableView.DefaultCellStyle.Padding = new Padding(3, 0, 3, 0);
            this.m_tableView.DefaultCellStyle.Font = this.m_tableView.Font;
            this.m_tableView.DefaultColumnHeadersStyle.Font = this.m_tableView.Font;
            this.m_tableView.DefaultRowHeadersStyle.Font = this.m_tableView.Font;
            int[] cw = { 200, 280, 50};

            // Column0, the product names
            CyTableViewColumn column0 = new CyTableViewColumn(cw[0]);
            column0.SizeMode = CyTableViewSizeMode.Absolute;
            column0.Resizable = true;
            column0.HeaderCell = new CyTableViewColumnHeaderCell();
            column0.HeaderCell.Text = Properties.Resources.KeilProductColumnHeaderText;
            column0.SortAutomatically = false;
            this.m_tableView.Columns.Add(column0);

            // Column1, the license codes
            CyTableViewColumn column1 = new CyTableViewColumn(cw[1]);
            column1.SizeMode = CyTableViewSizeMode.Absolute;
            column1.Resizable = true;
            column1.HeaderCell = new CyTableViewColumnHeaderCell();
            column1.HeaderCell.Text = Properties.Resources.KeilLICColumnHeaderText;
            column1.SortAutomatically = false;
            this.m_tableView.Columns.Add(column1);

            // Column2, the support expiration date
            CyTableViewColumn column2 = new CyTableViewColumn(cw[2]);
            column2.SizeMode = CyTableViewSizeMode.Fixed;
            column2.HeaderCell = new CyTableViewColumnHeaderCell();
            column2.HeaderCell.Text = Properties.Resources.KeilSupportTimeColumnHeaderText;
            column2.SortAutomatically = false;
            this.m_tableView.Columns.Add(column2);
        }

        private void UpdateTheWholeTree()
        {
            // Resume sits in finally so the table's bounds updates restart even if the loader
            // throws.
            this.m_tableView.SuspendBoundsUpdates();
            try
            {
                // Rows are cleared before the query, so on a failed read the table is left empty
                // and only the message is shown.
                this.m_tableView.Rows.Clear();
                CyErr err;
                ICollection<CyKeilProductInfo> productinfoCollection = m_keilDllLoader.GetAllProducts(out err);
                if (err.IsOk) {
                    foreach (CyKeilProductInfo productinfo in productinfoCollection) {
                        CyProductTableRow row = new CyProductTableRow(productinfo.Name, productinfo.License, productinfo.SupportExpirationDate);
                        this.m_tableView.Rows.Add(row);
                    }
                }
                else {
                    KeilMessages.UnableToReadBackKeilInfo(CyApp.CurrentMsgMgr);
                }
            }
            finally
            {
                this.m_tableView.ResumeBoundsUpdates();
            }
        }

        /// <summary>
        /// One read-only, collapsed row; its cells are added in the same order as the columns built
        /// in InitTreeView.
        /// </summary>
        private class CyProductTableRow : CyTableViewRow
        {
            public CyProductTableRow(string productname, string lic, string sdate)
            {
                MinHeight = DefaultHeight;
                this.Readonly = true;
                this.Expanded = false;
                
                CyTableViewTextCell textCell1 = new CyTableViewTextCell(false);
                textCell1.Text = productname;
                Cells.Add(textCell1);
                
                CyTableViewTextCell textCell2 = new CyTableViewTextCell(false);
                textCell2.Text = lic;
                Cells.Add(textCell2);

                CyTableViewTextCell textCell3 = new CyTableViewTextCell(false);
                textCell3.Text = sdate;
                Cells.Add(textCell3);
            }
        }
        
        /// <summary>
        /// PerformDispose runs only when disposing, releasing the loader before the designer
        /// components and the base dialog.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.PerformDispose();
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyKeilRegistrationDialog));
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.m_CIDTextBox = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.m_addLICTextBox = new System.Windows.Forms.TextBox();
            this.m_treeviewPanel = new System.Windows.Forms.Panel();
            this.m_addLICButton = new NorleNo.Common.Base.Controls.CyButton();
            this.m_getLICButton = new NorleNo.Common.Base.Controls.CyButton();
            this.m_stepOnegroupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.m_step2groupBox = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.m_step3groupBox = new System.Windows.Forms.GroupBox();
            this.m_dispReasonTextBox = new System.Windows.Forms.TextBox();
            this.m_stepOnegroupBox.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.m_step2groupBox.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.m_step3groupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label5.Location = new System.Drawing.Point(3, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(230, 30);
            this.label5.TabIndex = 8;
            this.label5.Text = "Computer ID (CID) :";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(102, 17);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(0, 17);
            this.label6.TabIndex = 9;
            // 
            // m_CIDTextBox
            // 
            this.m_CIDTextBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_CIDTextBox.Location = new System.Drawing.Point(239, 3);
            this.m_CIDTextBox.Name = "m_CIDTextBox";
            this.m_CIDTextBox.ReadOnly = true;
            this.m_CIDTextBox.Size = new System.Drawing.Size(350, 22);
            this.m_CIDTextBox.TabIndex = 0;
            this.m_CIDTextBox.TabStop = false;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label7.Location = new System.Drawing.Point(3, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(230, 30);
            this.label7.TabIndex = 12;
            this.label7.Text = "New License ID Code (LIC):";
            this.label7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // m_addLICTextBox
            // 
            this.m_addLICTextBox.Location = new System.Drawing.Point(239, 3);
            this.m_addLICTextBox.MaxLength = 49;
            this.m_addLICTextBox.Name = "m_addLICTextBox";
            this.m_addLICTextBox.Size = new System.Drawing.Size(350, 22);
            this.m_addLICTextBox.TabIndex = 0;
            // 
            // m_treeviewPanel
            // 
            this.m_treeviewPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_treeviewPanel.Location = new System.Drawing.Point(3, 18);
            this.m_treeviewPanel.Name = "m_treeviewPanel";
            this.m_treeviewPanel.Size = new System.Drawing.Size(592, 105);
            this.m_treeviewPanel.TabIndex = 0;
            // 
            // m_addLICButton
            // 
            this.m_addLICButton.AutoSize = true;
            this.m_addLICButton.Enabled = false;
            this.m_addLICButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_addLICButton.Location = new System.Drawing.Point(239, 33);
            this.m_addLICButton.Name = "m_addLICButton";
            this.m_addLICButton.Size = new System.Drawing.Size(135, 25);
            this.m_addLICButton.TabIndex = 1;
            this.m_addLICButton.Text = "Add license";
            this.m_addLICButton.UseVisualStyleBackColor = true;
            // 
            // m_getLICButton
            // 
            this.m_getLICButton.AutoSize = true;
            this.m_getLICButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_getLICButton.Location = new System.Drawing.Point(239, 33);
            this.m_getLICButton.Name = "m_getLICButton";
            this.m_getLICButton.Size = new System.Drawing.Size(135, 25);
            this.m_getLICButton.TabIndex = 1;
            this.m_getLICButton.Text = "Get license online";
            this.m_getLICButton.UseVisualStyleBackColor = true;
            // 
            // m_stepOnegroupBox
            // 
            this.m_stepOnegroupBox.Controls.Add(this.tableLayoutPanel1);
            this.m_stepOnegroupBox.Controls.Add(this.label6);
            this.m_stepOnegroupBox.Location = new System.Drawing.Point(12, 12);
            this.m_stepOnegroupBox.Name = "m_stepOnegroupBox";
            this.m_stepOnegroupBox.Size = new System.Drawing.Size(598, 82);
            this.m_stepOnegroupBox.TabIndex = 3;
            this.m_stepOnegroupBox.TabStop = false;
            this.m_stepOnegroupBox.Text = "Step 1 : Get license";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 2;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.m_getLICButton, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.m_CIDTextBox, 1, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 18);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(592, 61);
            this.tableLayoutPanel1.TabIndex = 24;
            // 
            // m_step2groupBox
            // 
            this.m_step2groupBox.Controls.Add(this.tableLayoutPanel2);
            this.m_step2groupBox.Location = new System.Drawing.Point(12, 100);
            this.m_step2groupBox.Name = "m_step2groupBox";
            this.m_step2groupBox.Size = new System.Drawing.Size(598, 82);
            this.m_step2groupBox.TabIndex = 0;
            this.m_step2groupBox.TabStop = false;
            this.m_step2groupBox.Text = "Step 2: Enter license";
            // 
            // tableLayoutPanel2
            // 
            this.tableLayoutPanel2.ColumnCount = 2;
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 40F));
            this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 60F));
            this.tableLayoutPanel2.Controls.Add(this.label7, 0, 0);
            this.tableLayoutPanel2.Controls.Add(this.m_addLICButton, 1, 1);
            this.tableLayoutPanel2.Controls.Add(this.m_addLICTextBox, 1, 0);
            this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 18);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            this.tableLayoutPanel2.RowCount = 2;
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tableLayoutPanel2.Size = new System.Drawing.Size(592, 61);
            this.tableLayoutPanel2.TabIndex = 24;
            // 
            // m_step3groupBox
            // 
            this.m_step3groupBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.m_step3groupBox.Controls.Add(this.m_treeviewPanel);
            this.m_step3groupBox.Location = new System.Drawing.Point(12, 188);
            this.m_step3groupBox.Name = "m_step3groupBox";
            this.m_step3groupBox.Size = new System.Drawing.Size(598, 126);
            this.m_step3groupBox.TabIndex = 1;
            this.m_step3groupBox.TabStop = false;
            this.m_step3groupBox.Text = "Installed licenses";
            // 
            // m_dispReasonTextBox
            // 
            this.m_dispReasonTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_dispReasonTextBox.Cursor = System.Windows.Forms.Cursors.Default;
            this.m_dispReasonTextBox.Location = new System.Drawing.Point(12, 320);
            this.m_dispReasonTextBox.Multiline = true;
            this.m_dispReasonTextBox.Name = "m_dispReasonTextBox";
            this.m_dispReasonTextBox.ReadOnly = true;
            this.m_dispReasonTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_dispReasonTextBox.Size = new System.Drawing.Size(598, 103);
            this.m_dispReasonTextBox.TabIndex = 2;
            this.m_dispReasonTextBox.TabStop = false;
            // 
            // CyKeilRegistrationDialog
            // 
            this.AcceptButton = this.m_addLICButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(120F, 120F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.ClientSize = new System.Drawing.Size(622, 435);
            this.Controls.Add(this.m_dispReasonTextBox);
            this.Controls.Add(this.m_step3groupBox);
            this.Controls.Add(this.m_step2groupBox);
            this.Controls.Add(this.m_stepOnegroupBox);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(640, 480);
            this.Name = "CyKeilRegistrationDialog";
            this.ShowIcon = true;
            this.Text = "Keil PK51 Registration";
            this.m_stepOnegroupBox.ResumeLayout(false);
            this.m_stepOnegroupBox.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.m_step2groupBox.ResumeLayout(false);
            this.tableLayoutPanel2.ResumeLayout(false);
            this.tableLayoutPanel2.PerformLayout();
            this.m_step3groupBox.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private System.ComponentModel.IContainer components;
        #region Designer Fields
        private GroupBox m_stepOnegroupBox;
        private GroupBox m_step2groupBox;
        private GroupBox m_step3groupBox;
        private Label label5;
        private Label label6;
        private TextBox m_CIDTextBox;
        private CyButton m_getLICButton;
        private Label label7;
        private TextBox m_addLICTextBox;
        private Panel m_treeviewPanel;
        private CyButton m_addLICButton;
        private TextBox m_dispReasonTextBox;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        #endregion
    }
}
