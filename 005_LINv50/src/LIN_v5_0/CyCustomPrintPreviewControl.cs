/*
 * Wraps a standard print preview in a user control with a toolbar for zoom, pages per sheet and
 * the first page shown. The host assigns Document and then PageCount. The document setter hands
 * the document to the inner preview and rewinds it, while the page count setter rebuilds the page
 * drop-down and switches back to one page per sheet. The zoom items and layout buttons each
 * remember the last item they checked, so the next click can uncheck it and keep one choice marked
 * in each group. The drop-down's selected index is written straight into the preview's start page.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Printing;

namespace LIN_v5_0
{
    public class CyCustomPrintPreviewControl : UserControl
    {
        #region Properties

        public PrintDocument Document
        {
            get { return document; }
            set
            {
                // Only a different document reaches the preview, so assigning the same one again
                // does not reset the start page.
                if (document != value)
                {
                    document = value;
                    PrintDocumentChanged();
                }
            }
        }

        /// <summary>
        /// set the number of pages.
        /// </summary>
        public int PageCount
        {
            set
            {
                CreatePageList(value);
                _pageCount = value;
                // Switches the view back to one page per sheet; that handler rebuilds the list
                // from _pageCount, so the count must be stored before this call.
                OnToolStripButton1PageClick(null, null);
            }
        }

        #endregion

        #region Members    

        private PrintDocument document;

        // Holds the number of pages
        private int _pageCount;
        /// <summary>
        /// The last zoom item and the last layout button that were checked; each handler unchecks
        /// the stored one before checking the new one.
        /// </summary>
        private ToolStripMenuItem _lastZoomToolStripMenuClickCtrl;
        private ToolStripButton _lastPagePerSheetClickCtrl;

        #endregion
        

        #region Forms Designer

        private System.ComponentModel.IContainer components = null;
        private ToolStripContainer toolStripContainer1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        internal PrintPreviewControl ThePrintPreviewControl;
        private ToolStripButton toolStripButton1Page;
        private ToolStripDropDownButton toolStripDropDownButtonZoom;
        private ToolStripMenuItem toolStripMenuItemZoomAuto;
        private ToolStripMenuItem toolStripMenuItemZoom500;
        private ToolStripMenuItem toolStripMenuItemZoom200;
        private ToolStripButton toolStripButton2Pages;
        private ToolStripButton toolStripButton4Pages;
        private ToolStripButton toolStripButton6Pages;
        private ToolStripMenuItem toolStripMenuItemZoom150;
        private ToolStripMenuItem toolStripMenuItemZoom100;
        private ToolStripMenuItem toolStripMenuItemZoom75;
        private ToolStripMenuItem toolStripMenuItemZoom50;
        private ToolStripMenuItem toolStripMenuItemZoom25;
        private ToolStripMenuItem toolStripMenuItemZoom10;
        private ToolStripComboBox toolStripComboBoxPages;
        private ToolStripLabel toolStripLabelPage;        

        public CyCustomPrintPreviewControl()
        {
            InitializeComponent();
            InitializeEvents();
            // Must run after InitializeComponent, since it uses the preview and toolbar items
            // created there.
            InitializeControls();
        }

        private void InitializeEvents()
        {            
           
        }

        private void InitializeControls()
        {
            ThePrintPreviewControl.Columns = 1;
            ThePrintPreviewControl.Rows = 1;
            ThePrintPreviewControl.UseAntiAlias = true;
            // Placeholder items let the first handler calls uncheck something without a null
            // check.
            _lastPagePerSheetClickCtrl = new ToolStripButton();
            _lastZoomToolStripMenuClickCtrl = new ToolStripMenuItem();
            // With _pageCount still 0, SetPageCount(1) computes 0 - 1 + 1 = 0, which is raised to
            // 1, so the drop-down starts with the single entry 1.
            OnToolStripButton1PageClick(toolStripButton1Page, null);
            OnToolStripMenuItemZoomClick(toolStripMenuItemZoomAuto, null);            
        }

        private void PrintDocumentChanged()
        {
            ThePrintPreviewControl.Document = document;
            // StartPage is zero-based, so the new document is shown from its first page.
            ThePrintPreviewControl.StartPage = 0;
            InvalidatePreview();
        }

        #endregion

        #region Methods

        /// <summary>
        /// Force update the PrintPreviewControl with the print preview.
        /// </summary>
        public void InvalidatePreview()
        {
            ThePrintPreviewControl.InvalidatePreview();
        }

        private void SetPageCount(int pagePerSheet)
        {
            // Offers only start pages from which a full sheet fits: 10 pages at 4 per sheet gives
            // 10 - 4 + 1 = 7 entries, while 3 pages at 6 per sheet gives -2, which is clamped to
            // 1.
            CreatePageList(_pageCount - pagePerSheet + 1 < 1 ? 1 : _pageCount - pagePerSheet + 1);
        }

        /// <summary>
        /// Create the combo box items.
        /// </summary>
        /// <param name="pageCount"></param>
        private void CreatePageList(int pageCount)
        {
            // A count of 0 leaves the current entries untouched.
            if (pageCount != 0)
            {
                toolStripComboBoxPages.Items.Clear();
                for (int i = 0; i < pageCount; i++)
                {
                    // Entries show one-based page numbers, while each entry's index matches the
                    // zero-based StartPage.
                    toolStripComboBoxPages.Items.Add(i + 1);
                }

                // Clear leaves no selection, so choosing index 0 raises SelectedIndexChanged and
                // moves the preview to its first page.
                toolStripComboBoxPages.SelectedIndex = 0;
            }
        }

        private void OnToolStripMenuItemZoomClick(object sender, EventArgs e)
        {
            _lastZoomToolStripMenuClickCtrl.Checked = false;
            // Get the associated ToolStripMenuItem with this event.
            ToolStripMenuItem tb = sender as ToolStripMenuItem;

            if (tb != null)
            {
                // The choice is made on the item's Text, so the menu captions must stay "Auto" or
                // a number followed by "%".
                if (tb.Text == "Auto")
                {
                    ThePrintPreviewControl.AutoZoom = true;
                }
                else
                {
                    ThePrintPreviewControl.AutoZoom = false;
                    string txtZoom = tb.Text.Replace("%", "");
                    double zoomValue = Convert.ToDouble(txtZoom) / 100;
                    ThePrintPreviewControl.Zoom = zoomValue;
                }
                // Shows the active choice on the drop-down, for example "Zoom (150%)".
                toolStripDropDownButtonZoom.Text = "Zoom (" + tb.Text + ")";
                _lastZoomToolStripMenuClickCtrl = tb;
                _lastZoomToolStripMenuClickCtrl.Checked = true;
            }
        }

        private void OnToolStripButton1PageClick(object sender, EventArgs e)
        {
            _lastPagePerSheetClickCtrl.Checked = false;
            // Columns times Rows gives the pages per sheet passed to SetPageCount: 1 x 1 here,
            // then 2 x 1, 2 x 2 and 3 x 2 in the handlers below.
            ThePrintPreviewControl.Columns = 1;
            ThePrintPreviewControl.Rows = 1;
            SetPageCount(1);
            _lastPagePerSheetClickCtrl = toolStripButton1Page;
            _lastPagePerSheetClickCtrl.Checked = true;
        }

        private void OnToolStripButton2PagesClick(object sender, EventArgs e)
        {
            _lastPagePerSheetClickCtrl.Checked = false;
            ThePrintPreviewControl.Columns = 2;
            ThePrintPreviewControl.Rows = 1;
            SetPageCount(2);
            _lastPagePerSheetClickCtrl = toolStripButton2Pages;
            _lastPagePerSheetClickCtrl.Checked = true;
        }

        private void OnToolStripButton4PagesClick(object sender, EventArgs e)
        {
            _lastPagePerSheetClickCtrl.Checked = false;
            ThePrintPreviewControl.Columns = 2;
            ThePrintPreviewControl.Rows = 2;
            SetPageCount(4);
            _lastPagePerSheetClickCtrl = toolStripButton4Pages;
            _lastPagePerSheetClickCtrl.Checked = true;
        }

        private void OnToolStripButton6PagesClick(object sender, EventArgs e)
        {
            _lastPagePerSheetClickCtrl.Checked = false;
            ThePrintPreviewControl.Columns = 3;
            ThePrintPreviewControl.Rows = 2;
            SetPageCount(6);
            _lastPagePerSheetClickCtrl = toolStripButton6Pages;
            _lastPagePerSheetClickCtrl.Checked = true;
        }

        private void OnToolStripComboBoxPagesSelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is zero-based like StartPage, so the entry "1" at index 0 shows the
            // first page.
            ThePrintPreviewControl.StartPage = toolStripComboBoxPages.SelectedIndex;
        }        

        #endregion

        #region Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Places the toolbar in the top panel of a docked container, with the preview filling the
        /// content area; all nine zoom items share one click handler.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyCustomPrintPreviewControl));
            this.toolStripContainer1 = new System.Windows.Forms.ToolStripContainer();
            this.ThePrintPreviewControl = new System.Windows.Forms.PrintPreviewControl();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripDropDownButtonZoom = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItemZoomAuto = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoom500 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoom200 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoom150 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoom100 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoom75 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoom50 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoom25 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItemZoom10 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripButton1Page = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton2Pages = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton4Pages = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton6Pages = new System.Windows.Forms.ToolStripButton();
            this.toolStripLabelPage = new System.Windows.Forms.ToolStripLabel();
            this.toolStripComboBoxPages = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripContainer1.ContentPanel.SuspendLayout();
            this.toolStripContainer1.TopToolStripPanel.SuspendLayout();
            this.toolStripContainer1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStripContainer1
            // 
            // 
            // toolStripContainer1.ContentPanel
            // 
            this.toolStripContainer1.ContentPanel.Controls.Add(this.ThePrintPreviewControl);
            this.toolStripContainer1.ContentPanel.Size = new System.Drawing.Size(394, 422);
            this.toolStripContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolStripContainer1.Location = new System.Drawing.Point(0, 0);
            this.toolStripContainer1.Name = "toolStripContainer1";
            this.toolStripContainer1.Size = new System.Drawing.Size(394, 447);
            this.toolStripContainer1.TabIndex = 1;
            this.toolStripContainer1.Text = "toolStripContainer1";
            // 
            // toolStripContainer1.TopToolStripPanel
            // 
            this.toolStripContainer1.TopToolStripPanel.Controls.Add(this.toolStrip1);
            this.toolStripContainer1.TopToolStripPanel.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            // 
            // ThePrintPreviewControl
            // 
            this.ThePrintPreviewControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ThePrintPreviewControl.Location = new System.Drawing.Point(0, 0);
            this.ThePrintPreviewControl.Name = "ThePrintPreviewControl";
            this.ThePrintPreviewControl.Size = new System.Drawing.Size(394, 422);
            this.ThePrintPreviewControl.TabIndex = 2;
            // 
            // toolStrip1
            // 
            this.toolStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripDropDownButtonZoom,
            this.toolStripButton1Page,
            this.toolStripButton2Pages,
            this.toolStripButton4Pages,
            this.toolStripButton6Pages,
            this.toolStripLabelPage,
            this.toolStripComboBoxPages});
            this.toolStrip1.Location = new System.Drawing.Point(3, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(375, 25);
            this.toolStrip1.TabIndex = 0;
            // 
            // toolStripDropDownButtonZoom
            // 
            this.toolStripDropDownButtonZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButtonZoom.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemZoomAuto,
            this.toolStripMenuItemZoom500,
            this.toolStripMenuItemZoom200,
            this.toolStripMenuItemZoom150,
            this.toolStripMenuItemZoom100,
            this.toolStripMenuItemZoom75,
            this.toolStripMenuItemZoom50,
            this.toolStripMenuItemZoom25,
            this.toolStripMenuItemZoom10});
            this.toolStripDropDownButtonZoom.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButtonZoom.Image")));
            this.toolStripDropDownButtonZoom.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButtonZoom.Name = "toolStripDropDownButtonZoom";
            this.toolStripDropDownButtonZoom.Size = new System.Drawing.Size(46, 22);
            this.toolStripDropDownButtonZoom.Text = "Zoom";
            // 
            // toolStripMenuItemZoomAuto
            // 
            this.toolStripMenuItemZoomAuto.CheckOnClick = true;
            this.toolStripMenuItemZoomAuto.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripMenuItemZoomAuto.Name = "toolStripMenuItemZoomAuto";
            this.toolStripMenuItemZoomAuto.Size = new System.Drawing.Size(103, 22);
            this.toolStripMenuItemZoomAuto.Text = "Auto";
            this.toolStripMenuItemZoomAuto.Click += new System.EventHandler(this.OnToolStripMenuItemZoomClick);
            // 
            // toolStripMenuItemZoom500
            // 
            this.toolStripMenuItemZoom500.CheckOnClick = true;
            this.toolStripMenuItemZoom500.Name = "toolStripMenuItemZoom500";
            this.toolStripMenuItemZoom500.Size = new System.Drawing.Size(103, 22);
            this.toolStripMenuItemZoom500.Text = "500%";
            this.toolStripMenuItemZoom500.Click += new System.EventHandler(this.OnToolStripMenuItemZoomClick);
            // 
            // toolStripMenuItemZoom200
            // 
            this.toolStripMenuItemZoom200.CheckOnClick = true;
            this.toolStripMenuItemZoom200.Name = "toolStripMenuItemZoom200";
            this.toolStripMenuItemZoom200.Size = new System.Drawing.Size(103, 22);
            this.toolStripMenuItemZoom200.Text = "200%";
            this.toolStripMenuItemZoom200.Click += new System.EventHandler(this.OnToolStripMenuItemZoomClick);
            // 
            // toolStripMenuItemZoom150
            // 
            this.toolStripMenuItemZoom150.CheckOnClick = true;
            this.toolStripMenuItemZoom150.Name = "toolStripMenuItemZoom150";
            this.toolStripMenuItemZoom150.Size = new System.Drawing.Size(103, 22);
            this.toolStripMenuItemZoom150.Text = "150%";
            this.toolStripMenuItemZoom150.Click += new System.EventHandler(this.OnToolStripMenuItemZoomClick);
            // 
            // toolStripMenuItemZoom100
            // 
            this.toolStripMenuItemZoom100.CheckOnClick = true;
            this.toolStripMenuItemZoom100.Name = "toolStripMenuItemZoom100";
            this.toolStripMenuItemZoom100.Size = new System.Drawing.Size(103, 22);
            this.toolStripMenuItemZoom100.Text = "100%";
            this.toolStripMenuItemZoom100.Click += new System.EventHandler(this.OnToolStripMenuItemZoomClick);
            // 
            // toolStripMenuItemZoom75
            // 
            this.toolStripMenuItemZoom75.CheckOnClick = true;
            this.toolStripMenuItemZoom75.Name = "toolStripMenuItemZoom75";
            this.toolStripMenuItemZoom75.Size = new System.Drawing.Size(103, 22);
            this.toolStripMenuItemZoom75.Text = "75%";
            this.toolStripMenuItemZoom75.Click += new System.EventHandler(this.OnToolStripMenuItemZoomClick);
            // 
            // toolStripMenuItemZoom50
            // 
            this.toolStripMenuItemZoom50.CheckOnClick = true;
            this.toolStripMenuItemZoom50.Name = "toolStripMenuItemZoom50";
            this.toolStripMenuItemZoom50.Size = new System.Drawing.Size(103, 22);
            this.toolStripMenuItemZoom50.Text = "50%";
            this.toolStripMenuItemZoom50.Click += new System.EventHandler(this.OnToolStripMenuItemZoomClick);
            // 
            // toolStripMenuItemZoom25
            // 
            this.toolStripMenuItemZoom25.CheckOnClick = true;
            this.toolStripMenuItemZoom25.Name = "toolStripMenuItemZoom25";
            this.toolStripMenuItemZoom25.Size = new System.Drawing.Size(103, 22);
            this.toolStripMenuItemZoom25.Text = "25%";
            this.toolStripMenuItemZoom25.Click += new System.EventHandler(this.OnToolStripMenuItemZoomClick);
            // 
            // toolStripMenuItemZoom10
            // 
            this.toolStripMenuItemZoom10.CheckOnClick = true;
            this.toolStripMenuItemZoom10.Name = "toolStripMenuItemZoom10";
            this.toolStripMenuItemZoom10.Size = new System.Drawing.Size(103, 22);
            this.toolStripMenuItemZoom10.Text = "10%";
            this.toolStripMenuItemZoom10.Click += new System.EventHandler(this.OnToolStripMenuItemZoomClick);
            // 
            // toolStripButton1Page
            // 
            this.toolStripButton1Page.CheckOnClick = true;
            this.toolStripButton1Page.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton1Page.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1Page.Image")));
            this.toolStripButton1Page.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1Page.Name = "toolStripButton1Page";
            this.toolStripButton1Page.Size = new System.Drawing.Size(44, 22);
            this.toolStripButton1Page.Text = "1 Page";
            this.toolStripButton1Page.Click += new System.EventHandler(this.OnToolStripButton1PageClick);
            // 
            // toolStripButton2Pages
            // 
            this.toolStripButton2Pages.CheckOnClick = true;
            this.toolStripButton2Pages.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton2Pages.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton2Pages.Image")));
            this.toolStripButton2Pages.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton2Pages.Name = "toolStripButton2Pages";
            this.toolStripButton2Pages.Size = new System.Drawing.Size(49, 22);
            this.toolStripButton2Pages.Text = "2 Pages";
            this.toolStripButton2Pages.Click += new System.EventHandler(this.OnToolStripButton2PagesClick);
            // 
            // toolStripButton4Pages
            // 
            this.toolStripButton4Pages.CheckOnClick = true;
            this.toolStripButton4Pages.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton4Pages.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton4Pages.Image")));
            this.toolStripButton4Pages.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton4Pages.Name = "toolStripButton4Pages";
            this.toolStripButton4Pages.Size = new System.Drawing.Size(49, 22);
            this.toolStripButton4Pages.Text = "4 Pages";
            this.toolStripButton4Pages.Click += new System.EventHandler(this.OnToolStripButton4PagesClick);
            // 
            // toolStripButton6Pages
            // 
            this.toolStripButton6Pages.CheckOnClick = true;
            this.toolStripButton6Pages.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripButton6Pages.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton6Pages.Image")));
            this.toolStripButton6Pages.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton6Pages.Name = "toolStripButton6Pages";
            this.toolStripButton6Pages.Size = new System.Drawing.Size(49, 22);
            this.toolStripButton6Pages.Text = "6 Pages";
            this.toolStripButton6Pages.Click += new System.EventHandler(this.OnToolStripButton6PagesClick);
            // 
            // toolStripLabelPage
            // 
            this.toolStripLabelPage.Name = "toolStripLabelPage";
            this.toolStripLabelPage.Size = new System.Drawing.Size(49, 22);
            this.toolStripLabelPage.Text = "      Page";
            // 
            // toolStripComboBoxPages
            // 
            this.toolStripComboBoxPages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.toolStripComboBoxPages.DropDownWidth = 50;
            this.toolStripComboBoxPages.Name = "toolStripComboBoxPages";
            this.toolStripComboBoxPages.Size = new System.Drawing.Size(75, 25);
            this.toolStripComboBoxPages.SelectedIndexChanged += new System.EventHandler(this.OnToolStripComboBoxPagesSelectedIndexChanged);
            // 
            // CyCustomPrintPreviewControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.toolStripContainer1);
            this.Name = "CyCustomPrintPreviewControl";
            this.Size = new System.Drawing.Size(394, 447);
            this.toolStripContainer1.ContentPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.ResumeLayout(false);
            this.toolStripContainer1.TopToolStripPanel.PerformLayout();
            this.toolStripContainer1.ResumeLayout(false);
            this.toolStripContainer1.PerformLayout();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion
    }
}
