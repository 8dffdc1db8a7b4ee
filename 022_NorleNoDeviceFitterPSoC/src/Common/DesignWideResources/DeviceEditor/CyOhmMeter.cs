/*
 * A dialog that shows the parasitic resistance between two access points on one tab and SPICE text
 * in a four-column table on a second tab. The controller passed to the constructor supplies all
 * content: SetData stores the start point, end point, resistance, used switches and error, then
 * rebuilds the parasitic report; SetReachableAccessPoints fills the end-point combo box;
 * SetSpiceData rebuilds the table. Picking a combo item sends that item and the stored StartPoint
 * back to the controller, so SetData with a non-null start must come first. The copy button copies
 * the controller's SPICE string, not the table cells.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

using ActiproSoftware.UIStudio.TabStrip;

using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;

using NorleNo.Common.Db.DeviceDb.Parasitics;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    /// <summary>
    /// Displays ohmmeter data to the user.
    /// </summary>
    internal class CyOhmMeter : CyDialog
    {
        #region Constructor

        /// <summary>
        /// Hooks up the handlers that PerformDispose later removes. The copy button starts disabled
        /// and SetSpiceData enables it. The placeholder text is only provisional, because
        /// UpdateParasiticData reformats it with the real start access point. InitTable must run
        /// here because SetSpiceData writes into the table view that it creates.
        /// </summary>
        public CyOhmMeter(CyOhmMeterController parent)
        {
            InitializeComponent();
            AddHelp("GDE/Ohm_Meter.htm");
            m_controller = parent;

            // Double buffering paints the form off-screen first, which cuts flicker while the
            // report and table are rebuilt.
            this.DoubleBuffered = true;

            m_tabStrip.SelectionChanged += new TabStripPageEventHandler(m_tabStrip_SelectionChanged);
            m_copyButton.Click += new EventHandler(m_copyButton_Click);
            m_copyButton.Enabled = false;

            // The placeholder shares the parasitic page with the text box, and UpdateParasiticData
            // always shows exactly one of the two.
            m_noParasitics = new CyCenteredTextControl();
            m_noParasitics.Font = Font;
            m_noParasitics.Text = string.Format(cyp3fit.OhmMeterNoDataFmtString,
                "the pink pin");
            m_parasiticPage.Controls.Add(m_noParasitics);

            InitTable();

            m_closeButton.Click += new EventHandler(m_closeButton_Click);
        }

        #endregion

        #region Methods

        #region Utilities

        /// <summary>
        /// Builds a four-column, read-only, unsorted table with both header kinds hidden.
        /// SetSpiceData draws its own header rows inside the body, so visible column headers would
        /// be redundant and could only name one of the two sections.
        /// </summary>
        private void InitTable()
        {
            m_spiceTableView = new CyTableView<CyTableViewNoSelect>();
            m_spiceTableView.Dock = DockStyle.Fill;
            m_spiceTableView.RowHeadersVisible = false;
            m_spiceTableView.ColumnHeadersVisible = false;
            // Copying the normal header colours into the selection colours keeps header-styled
            // cells unchanged when selected. CreateFakeHeader clones this style, so the fake
            // header rows inherit this behaviour.
            m_spiceTableView.DefaultColumnHeadersStyle.SelectionBackColor = m_spiceTableView.DefaultColumnHeadersStyle.UnfocusedSelectionBackColor = m_spiceTableView.DefaultColumnHeadersStyle.BackColor;
            m_spiceTableView.DefaultColumnHeadersStyle.SelectionForeColor = m_spiceTableView.DefaultColumnHeadersStyle.UnfocusedSelectionForeColor = m_spiceTableView.DefaultColumnHeadersStyle.ForeColor;

            CyTableViewColumn columnOne = new CyTableViewColumn();
            columnOne.Name = COL1;
            columnOne.SortAutomatically = false;
            columnOne.Readonly = true;
            CyTableViewColumnHeaderCell headerCell = new CyTableViewColumnHeaderCell();
            headerCell.Text = string.Empty;
            columnOne.HeaderCell = headerCell;
            columnOne.SizeMode = CyTableViewSizeMode.CyFilled;
            m_spiceTableView.Columns.Add(columnOne);

            CyTableViewColumn columnTwo = new CyTableViewColumn();
            columnTwo.Name = COL2;
            columnTwo.SortAutomatically = false;
            columnTwo.Readonly = true;
            CyTableViewColumnHeaderCell headerCell2 = new CyTableViewColumnHeaderCell();
            headerCell2.Text = string.Empty;
            columnTwo.HeaderCell = headerCell2;
            columnTwo.SizeMode = CyTableViewSizeMode.CyFilled;
            m_spiceTableView.Columns.Add(columnTwo);

            CyTableViewColumn columnThree = new CyTableViewColumn();
            columnThree.Name = COL3;
            columnThree.SortAutomatically = false;
            columnThree.Readonly = true;
            CyTableViewColumnHeaderCell headerCell3 = new CyTableViewColumnHeaderCell();
            headerCell3.Text = string.Empty;
            columnThree.HeaderCell = headerCell3;
            columnThree.SizeMode = CyTableViewSizeMode.CyFilled;
            m_spiceTableView.Columns.Add(columnThree);

            CyTableViewColumn columnFour = new CyTableViewColumn();
            columnFour.Name = COL4;
            columnFour.SortAutomatically = false;
            columnFour.Readonly = true;
            CyTableViewColumnHeaderCell headerCell4 = new CyTableViewColumnHeaderCell();
            headerCell4.Text = string.Empty;
            columnFour.HeaderCell = headerCell4;
            // Only the last column is sized automatically, while the first three share the
            // leftover width as filled columns.
            columnFour.SizeMode = CyTableViewSizeMode.CyAutomatic;
            m_spiceTableView.Columns.Add(columnFour);

            m_spicePage.Controls.Add(m_spiceTableView);
        }

        /// <summary>
        /// Wraps the controller's probe definition text in a one-cell row that always heads the
        /// table. Its height is five times the default, so a default of 20 becomes 100, which
        /// leaves room for several lines.
        /// </summary>
        private CyTableViewRow AddCyProbeDef()
        {
            var def = m_controller.GetCyProbeDef();

            var row = new CyTableViewRow(new CyTableViewCell[]
            {
                new CyTableViewTextCell(true, def),
            });

            row.Height = row.Height*5;

            return row;
        }

        /// <summary>
        /// Maps the four text fields of one data item, in order, onto the four table columns.
        /// </summary>
        private CyTableViewRow CreateSpiceRow(CySelectiveSpiceData data)
        {
            var row = new CyTableViewRow(new CyTableViewCell[]
            {
                new CyTableViewTextCell(false, data.FirstCol),
                new CyTableViewTextCell(false, data.SecondCol),
                new CyTableViewTextCell(false, data.ThirdCol),
                new CyTableViewTextCell(false, data.FourthCol)
            });

            return row;
        }

        /// <summary>
        /// Appends an ordinary body row whose cells clone the column-header style and draw a
        /// gradient. The row looks like a header in the middle of the table. SetSpiceData calls
        /// this once before each of its two sections.
        /// </summary>
        private void CreateFakeHeader(string col1Name, string col2Name, string col3Name, string col4Name)
        {
            var col1 = new CyFakeHeaderCell(col1Name);
            col1.CellStyle = new CyTableViewStyle(m_spiceTableView.DefaultColumnHeadersStyle);
            var col2 = new CyFakeHeaderCell(col2Name);
            col2.CellStyle = new CyTableViewStyle(m_spiceTableView.DefaultColumnHeadersStyle);
            var col3 = new CyFakeHeaderCell(col3Name);
            col3.CellStyle = new CyTableViewStyle(m_spiceTableView.DefaultColumnHeadersStyle);
            var col4 = new CyFakeHeaderCell(col4Name);
            col4.CellStyle = new CyTableViewStyle(m_spiceTableView.DefaultColumnHeadersStyle);
            
            var fakeHeader = new CyTableViewRow(new CyTableViewCell[] { col1, col2, col3, col4 });
            m_spiceTableView.Rows.Add(fakeHeader);
        }

        /// <summary>
        /// Each removal builds a new delegate, which still matches the one added in the
        /// constructor, because delegates compare equal when they have the same target and method.
        /// </summary>
        private void PerformDispose()
        {
            m_tabStrip.SelectionChanged -= new TabStripPageEventHandler(m_tabStrip_SelectionChanged);
            m_copyButton.Click -= new EventHandler(m_copyButton_Click);
            m_closeButton.Click -= new EventHandler(m_closeButton_Click);
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Raised by the combo box when its selected index changes. Its items are CyOhmData objects
        /// added by SetReachableAccessPoints. When the selection is cleared, the item is null and
        /// nothing is sent to the controller.
        /// </summary>
        private void m_newEndPointSelected(object sender, EventArgs e)
        {
            ToolStripComboBox source = sender as ToolStripComboBox;
            CyOhmData selectedItem = source.SelectedItem as CyOhmData;
            if (selectedItem != null)
            {
                m_controller.UpdateParasitics(selectedItem, StartPoint);
            }
        }

        private void m_closeButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Puts the controller's full SPICE string on the clipboard. The table is used only for
        /// display.
        /// </summary>
        private void m_copyButton_Click(object sender, EventArgs e)
        {
            Clipboard.SetText(GetSpiceDataAsString());
        }

        private void m_tabStrip_SelectionChanged(object sender,
                                                 TabStripPageEventArgs e)
        {
            // The copy button is shown only while the SPICE page is selected. The designer makes
            // it hidden at first, matching the parasitic page that opens first.
            m_copyButton.Visible = (e.TabStripPage == m_spicePage);
        }

        #endregion

        #region Fake Header

        /// <summary>
        /// A text cell that fills its bounds with a linear gradient from the style's back colour to
        /// white, which gives it a header look.
        /// </summary>
        private class CyFakeHeaderCell : CyTableViewTextCell
        {
            public CyFakeHeaderCell(string text) : base(false, text) { }

            protected override void  DrawBackground(Graphics g, Rectangle clipBounds, CyTableViewStyle style)
            {
                Color backColor = GetBackColor(style);
                // An angle of -90 degrees points the gradient straight up, so the back colour is
                // at the bottom edge and white at the top. The using block frees the brush after
                // each paint.
                using (Brush linearBrush = new LinearGradientBrush(Bounds, backColor, Color.White, GRADIENT_ANGLE))
                {
                    g.FillRectangle(linearBrush, Bounds);
                }
            }

            private const float GRADIENT_ANGLE = -90f;
        }

        #endregion

        #region Public

        /// <summary>
        /// Refreshes the Spice values
        /// </summary>
        public void SetSpiceData(IEnumerable<CySelectiveSpiceData> cyprobes, IEnumerable<CySelectiveSpiceData> data)
        {
            // Bounds updates are held while every row is replaced and resumed at the end. The rows
            // are added in this order: probe definition, identifier header, probe rows, netlist
            // header, data rows.
            m_spiceTableView.SuspendBoundsUpdates();
            m_spiceTableView.Rows.Clear();

            m_spiceTableView.Rows.Add(AddCyProbeDef());

            CreateFakeHeader("Identifier", "User Name", "Chip Name", "Subckt Name");

            foreach (CySelectiveSpiceData probe in cyprobes)
            {
                CyTableViewRow row = CreateSpiceRow(probe);
                m_spiceTableView.Rows.Add(row);
            }

            CreateFakeHeader("Name", "Node1", "Node2", "Value");

            foreach (CySelectiveSpiceData part in data)
            {
                CyTableViewRow row = CreateSpiceRow(part);
                m_spiceTableView.Rows.Add(row);
            }

            m_spiceTableView.ResumeBoundsUpdates();
            // The definition row and both fake headers are always added, so the count is at least
            // three. The button is therefore enabled after any call, even when both sequences are
            // empty.
            m_copyButton.Enabled = (m_spiceTableView.Rows.Count > 0);
        }

        /// <summary>
        /// Called to store start point data for the dialog.
        /// </summary>
        /// <param name="start">The start point used to gather all other data.</param>
        public void SetData(CyOhmData start)
        {
            // With a null end point, zero resistance, no switches and an Ok error,
            // UpdateParasiticData shows only the placeholder that names the start access point.
            SetData(start, null, 0, new KeyValuePair<CyADVSwitchRegisterInfo, double>[0], CyErr.Ok);
        }

        /// <summary>
        /// Sets the data for the dialog.
        /// </summary>
        /// <param name="start">The start point for the parasitic resistance.</param>
        /// <param name="end">The end point for the parasitic resistance.</param>
        /// <param name="resistance">The parasitic resistance value.</param>
        /// <param name="usedSwitches">The registers that were used to generate the resistance value.</param>
        /// <param name="err">The error condition in relation to the parasitic resistance.</param>
        public void SetData(CyOhmData start,
                            CyOhmData end,
                            double resistance,
                            IEnumerable<KeyValuePair<CyADVSwitchRegisterInfo, double>> usedSwitches,
                            CyErr err)
        {
            StartPoint = start;
            EndPoint = end;
            Resistance = resistance;
            // The caller's sequence is copied into a new list, so later changes to it do not reach
            // the report. A null sequence makes the List constructor throw before any state after
            // EndPoint and Resistance is set.
            m_usedSwitches = new List<KeyValuePair<CyADVSwitchRegisterInfo, double>>(usedSwitches);
            m_setDataErr = err;
            UpdateParasiticData();
        }

        /// <summary>
        /// Reformats the placeholder every time, so StartPoint must not be null. When an end point
        /// is set, it builds the report text, selects that end point in the combo box and switches
        /// to the parasitic page. Otherwise the earlier report text stays, but it is hidden.
        /// </summary>
        private void UpdateParasiticData()
        {
            m_noParasitics.Text = string.Format(cyp3fit.OhmMeterNoDataFmtString,
                StartPoint.AccessPoint);
            if (EndPoint != null)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("Start: ").Append(StartPoint.AccessPoint).Append(Environment.NewLine);
                sb.Append("End: ").Append(EndPoint.AccessPoint).Append(Environment.NewLine);
                // When the error is not Ok, the resistance line says Unknown and is followed by
                // the error message. The switch list is still written, because warnings can still
                // come with usable data.
                if (SetDataErr.IsOk)
                {
                    sb.Append("Resistance: ~").Append(Resistance).Append(" ohms").Append(Environment.NewLine);
                }
                else
                {
                    sb.Append("Resistance: Unknown");
                    sb.Append(Environment.NewLine).Append(Environment.NewLine);
                    sb.Append(SetDataErr.Message);
                    sb.Append(Environment.NewLine);
                }
                sb.Append(Environment.NewLine);
                sb.Append("Switches:").Append(Environment.NewLine);

                if (m_usedSwitches.Count == 0)
                {
                    sb.Append("None").Append(Environment.NewLine);
                }
                else
                {
                    foreach (KeyValuePair<CyADVSwitchRegisterInfo, double> value in m_usedSwitches)
                    {
                        var register = value.Key;
                        var registerResistance = value.Value;
                        // Builds a register name from three parts joined by dots. With StatusName
                        // "REG", address 0x1A2 and mask 4, this gives "REG.01A2.04": the address
                        // has four hex digits and the mask has two.
                        var registerName = string.Format("{0}.{1}.{2}",
                            register.StatusName, register.StatusAddress.ToString("X4"), register.StatusMask.ToString("X2"));
                        // Padding names to 32 characters lines up the tab-led resistance column.
                        // Longer names are not cut, so they push their value to the right.
                        sb.Append(registerName.PadRight(32));
                        sb.Append("\t~").Append(registerResistance).Append(" ohms").Append(Environment.NewLine);
                    }
                }

                sb.Append(Environment.NewLine);
                sb.Append(@"All calculations assume room temperature conditions and that analog pumps are enabled. ");
                sb.Append(@"Resistance values are accurate -57% to +83%.");
                sb.Append(Environment.NewLine);

                m_parasiticTextBox.Text = sb.ToString();

                // Keeps the combo box showing the end point that the report describes.
                m_toolStripComboBox.SelectedItem = EndPoint;
            }

            m_parasiticTextBox.Visible = (EndPoint != null);
            m_noParasitics.Visible = !m_parasiticTextBox.Visible;
            // The combo box is disabled when SetReachableAccessPoints supplied no points.
            m_toolStripComboBox.Enabled = (m_toolStripComboBox.Items.Count > 0);

            if (m_parasiticTextBox.Visible)
            {
                m_tabStrip.SelectedPage = m_parasiticPage;
            }
        }

        /// <summary>
        /// Updates the list of accessible end points that can be dialed in to
        /// determine the parasitic resistance.
        /// </summary>
        /// <param name="endPoints">A list of endpoints that can be reached by StartPoint.</param>
        public void SetReachableAccessPoints(IEnumerable<CyOhmData> endPoints)
        {
            // Clearing the items and the selection first means the previous list never mixes with
            // the new one. Points are kept unique by their access point string, and the first
            // object wins. For example, access points A, B, A yield the two items A and B.
            m_toolStripComboBox.Items.Clear();
            m_toolStripComboBox.SelectedItem = null;
            CyBag<string> offerredAccessPoints = new CyBag<string>();
            foreach (CyOhmData point in endPoints)
            {
                if (!offerredAccessPoints.Contains(point.AccessPoint))
                {
                    offerredAccessPoints.Add(point.AccessPoint);
                    m_toolStripComboBox.Items.Add(point);
                }
            }
            // The empty text leaves nothing chosen until the user picks an end point.
            m_toolStripComboBox.Text = "";
        }

        /// <summary>
        /// Returns the spice data as a string.
        /// </summary>
        public string GetSpiceDataAsString()
        {
            // This string is also what the copy button puts on the clipboard.
            return m_controller.GetSpice();
        }

        #endregion

        #endregion

        #region Method Overrides

        /// <summary>
        /// Escape closes the dialog with a Cancel result. Returning true marks the key as handled,
        /// so the base class does not process it too.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                DialogResult = DialogResult.Cancel;
                Close();

                return true;
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            // Handlers are detached only on explicit disposal, before the designer components and
            // the base form are released.
            if (disposing)
            {
                PerformDispose();
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.m_tabStrip = new ActiproSoftware.UIStudio.TabStrip.TabStrip();
            this.m_parasiticPage = new ActiproSoftware.UIStudio.TabStrip.TabStripPage();
            this.m_parasiticTextBox = new System.Windows.Forms.TextBox();
            this.m_toolStrip = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.m_toolStripComboBox = new System.Windows.Forms.ToolStripComboBox();
            this.m_spicePage = new ActiproSoftware.UIStudio.TabStrip.TabStripPage();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.m_copyButton = new NorleNo.Common.Base.Controls.CyButton();
            this.m_closeButton = new NorleNo.Common.Base.Controls.CyButton();
            ((System.ComponentModel.ISupportInitialize)(this.m_tabStrip)).BeginInit();
            this.m_tabStrip.SuspendLayout();
            this.m_parasiticPage.SuspendLayout();
            this.m_toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_tabStrip
            // 
            this.m_tabStrip.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_tabStrip.Controls.Add(this.m_parasiticPage);
            this.m_tabStrip.Controls.Add(this.m_spicePage);
            this.m_tabStrip.Location = new System.Drawing.Point(12, 12);
            this.m_tabStrip.Name = "m_tabStrip";
            this.m_tabStrip.SingleTabVisible = false;
            this.m_tabStrip.Size = new System.Drawing.Size(358, 229);
            this.m_tabStrip.TabIndex = 0;
            this.m_tabStrip.Text = "tabStrip1";
            // 
            // m_parasiticPage
            // 
            this.m_parasiticPage.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.m_parasiticPage.Controls.Add(this.m_parasiticTextBox);
            this.m_parasiticPage.Controls.Add(this.m_toolStrip);
            this.m_parasiticPage.Key = "TabStripPage";
            this.m_parasiticPage.Location = new System.Drawing.Point(0, 22);
            this.m_parasiticPage.Name = "m_parasiticPage";
            this.m_parasiticPage.Size = new System.Drawing.Size(358, 207);
            this.m_parasiticPage.TabIndex = 0;
            this.m_parasiticPage.Text = "Parasitic";
            // 
            // m_parasiticTextBox
            // 
            this.m_parasiticTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.m_parasiticTextBox.Location = new System.Drawing.Point(0, 28);
            this.m_parasiticTextBox.Multiline = true;
            this.m_parasiticTextBox.Name = "m_parasiticTextBox";
            this.m_parasiticTextBox.ReadOnly = true;
            this.m_parasiticTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.m_parasiticTextBox.Size = new System.Drawing.Size(358, 179);
            this.m_parasiticTextBox.TabIndex = 1;
            // 
            // m_toolStrip
            // 
            this.m_toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.m_toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.m_toolStripComboBox});
            this.m_toolStrip.Location = new System.Drawing.Point(0, 0);
            this.m_toolStrip.Name = "m_toolStrip";
            this.m_toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.m_toolStrip.ShowItemToolTips = false;
            this.m_toolStrip.Size = new System.Drawing.Size(358, 28);
            this.m_toolStrip.Stretch = true;
            this.m_toolStrip.TabIndex = 0;
            this.m_toolStrip.TabStop = true;
            this.m_toolStrip.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(95, 25);
            this.toolStripLabel1.Text = "Access point:";
            // 
            // m_toolStripComboBox
            // 
            this.m_toolStripComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_toolStripComboBox.Name = "m_toolStripComboBox";
            this.m_toolStripComboBox.Size = new System.Drawing.Size(160, 28);
            this.m_toolStripComboBox.ComboBox.TabIndex = 0;
            this.m_toolStripComboBox.SelectedIndexChanged += new System.EventHandler(this.m_newEndPointSelected);
            // 
            // m_spicePage
            // 
            this.m_spicePage.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.m_spicePage.Key = "TabStripPage";
            this.m_spicePage.Location = new System.Drawing.Point(0, 22);
            this.m_spicePage.Name = "m_spicePage";
            this.m_spicePage.Size = new System.Drawing.Size(358, 207);
            this.m_spicePage.TabIndex = 1;
            this.m_spicePage.Text = "SPICE";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Location = new System.Drawing.Point(12, 247);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(358, 2);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            // 
            // m_copyButton
            // 
            this.m_copyButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.m_copyButton.AutoSize = true;
            this.m_copyButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_copyButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_copyButton.Location = new System.Drawing.Point(12, 255);
            this.m_copyButton.Name = "m_copyButton";
            this.m_copyButton.Size = new System.Drawing.Size(132, 28);
            this.m_copyButton.TabIndex = 3;
            this.m_copyButton.Text = "&Copy to clipboard";
            this.m_copyButton.UseVisualStyleBackColor = true;
            this.m_copyButton.Visible = false;
            // 
            // m_closeButton
            // 
            this.m_closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_closeButton.AutoSize = true;
            this.m_closeButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_closeButton.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_closeButton.Location = new System.Drawing.Point(270, 255);
            this.m_closeButton.Name = "m_closeButton";
            this.m_closeButton.Size = new System.Drawing.Size(100, 28);
            this.m_closeButton.TabIndex = 4;
            this.m_closeButton.Text = "Close";
            this.m_closeButton.UseVisualStyleBackColor = true;
            // 
            // CyOhmMeter
            // 
            this.AcceptButton = this.m_closeButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(382, 295);
            this.Controls.Add(this.m_closeButton);
            this.Controls.Add(this.m_copyButton);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.m_tabStrip);
            this.MinimumSize = new System.Drawing.Size(280, 136);
            this.Name = "CyOhmMeter";
            this.Text = "Ohm Meter";
            ((System.ComponentModel.ISupportInitialize)(this.m_tabStrip)).EndInit();
            this.m_tabStrip.ResumeLayout(false);
            this.m_parasiticPage.ResumeLayout(false);
            this.m_parasiticPage.PerformLayout();
            this.m_toolStrip.ResumeLayout(false);
            this.m_toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Properties

        /// <summary>
        /// The start point in getting the data.
        /// </summary>
        public CyOhmData StartPoint { get; private set; }

        /// <summary>
        /// The end point in getting the data.
        /// </summary>
        public CyOhmData EndPoint { get; private set; }

        /// <summary>
        /// The resistance between the start and end points.
        /// </summary>
        public double Resistance { get; private set; }

        /// <summary>
        /// The switches that are used to measure the resistance between the 
        /// start and end points.
        /// </summary>
        public IEnumerable<KeyValuePair<CyADVSwitchRegisterInfo, double>> UsedSwitches
        {
            get { return m_usedSwitches; }
        }

        /// <summary>
        /// Contains error information related to the set data.
        /// NOTE: The set data can be used even if there is an error since 
        ///       warnings may be generated.
        /// </summary>
        public CyErr SetDataErr
        {
            // This stays Ok until SetData passes a different error. The start-only overload also
            // passes Ok.
            get { return m_setDataErr; }
        }

        #endregion

        #region Members

        /// <summary>
        /// These names only label the columns built by InitTable. No lookup in this class uses
        /// them.
        /// </summary>
        private const string COL1 = "COL1";
        private const string COL2 = "COL2";
        private const string COL3 = "COL3";
        private const string COL4 = "COL4";

        private CyTableView<CyTableViewNoSelect> m_spiceTableView;
        private CyCenteredTextControl m_noParasitics;
        /// <summary>
        /// Starting with an empty list keeps UsedSwitches and the switch count in the report
        /// non-null before SetData first runs.
        /// </summary>
        private List<KeyValuePair<CyADVSwitchRegisterInfo, double>> m_usedSwitches = new List<KeyValuePair<CyADVSwitchRegisterInfo, double>>();
        private CyErr m_setDataErr = CyErr.Ok;

        /// <summary>
        /// Controls this dialog.
        /// </summary>
        private readonly CyOhmMeterController m_controller;

        /// <summary>
        /// Designer container, disposed in Dispose only when it is not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private ActiproSoftware.UIStudio.TabStrip.TabStrip m_tabStrip;
        private ActiproSoftware.UIStudio.TabStrip.TabStripPage m_parasiticPage;
        private ActiproSoftware.UIStudio.TabStrip.TabStripPage m_spicePage;
        private System.Windows.Forms.GroupBox groupBox1;
        private NorleNo.Common.Base.Controls.CyButton m_copyButton;
        private System.Windows.Forms.TextBox m_parasiticTextBox;
        private NorleNo.Common.Base.Controls.CyButton m_closeButton;
        private System.Windows.Forms.ToolStrip m_toolStrip;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripComboBox m_toolStripComboBox;

        #endregion
    }
}
