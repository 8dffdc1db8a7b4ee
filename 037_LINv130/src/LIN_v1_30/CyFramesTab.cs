/*
 * Shows the LIN frame list in an editable grid and keeps it in step with the frame and signal
 * properties held by a shared GarlaBexParameters object. UpdateFromProperties rebuilds the grid
 * rows from m_propertiesFrames and hands the signal set to the grid. UpdateProperties goes the
 * other way: it checks the grid and turns each row back into a CyFrameInfo. The add, delete and
 * move buttons edit rows, renumber them and ask the transport layer tab to refresh its initial NAD
 * range. They then call UpdateProperties, as every PropertyChanged event from the grid does.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LIN_v1_30
{
    public class CyFramesTab : CyParamEditTemplate
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonAddFrame;
        private System.Windows.Forms.Button buttonDeleteFrame;
        private System.Windows.Forms.Button buttonFrameUp;
        private System.Windows.Forms.Button buttonFrameDown;
        /// <summary>
        /// Public grid whose DGV holds one row per frame, with columns for index, name, default ID,
        /// message ID, direction, length, type and association.
        /// </summary>
        public CyFramesDataGrid framesDataGrid;

        public override string TabName
        {
            get { return "Frames"; }
        }

        public CyFramesTab()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which creates framesDataGrid. The field is static,
            // so the last tab constructed sets the grid that every CyDgvRun call in this class
            // works on.
            CyDgvRun.m_dgv = framesDataGrid.DGV;
        }

        /// <summary> Constructor with params. </summary>
        public CyFramesTab(GarlaBexParameters parameters)
            : this()
        {
            // The update methods and handlers read m_parameters and m_linProperties, so only
            // instances built through this constructor can use them.
            m_parameters = parameters;
            m_linProperties = m_parameters.m_linProperties;
            m_parameters.m_framesTab = this;

            framesDataGrid.PropertyChanged += new PropertyChangedEventHandler(framesDataGrid_PropertyChanged);
        }

        public override void UpdateProperties()
        {
            // While m_parameters reports that properties are loading, nothing from the grid is
            // written back.
            if (m_parameters.m_propertiesLoading)
                return;

            framesDataGrid.EndEditCell();
            
            String errorMessage;
            // If the check fails, the stored frames and signals keep their old values and only the
            // warning is shown.
            if (framesDataGrid.CheckFramesSettings(out errorMessage))
            {
                framesDataGrid.EndEditCell();
                m_linProperties.m_propertiesSignals.Signals = framesDataGrid.GetSetSignalsSet;
                var framesNew = new CyFrameInfo[framesDataGrid.DGV.Rows.Count];
                for (int i = 0; i < framesDataGrid.DGV.Rows.Count; i++)
				{
					var row = framesDataGrid.DGV.Rows[i];
                    var frameInfo = new CyFrameInfo();
					frameInfo.m_index = Convert.ToInt32(row.Cells[0].Value);
                    // ID cells may hold hex text or a plain number. For example, "0x1A" contains
                    // "0x" and is parsed in base 16 to 26, while "26" is converted as decimal to
                    // 26.
                    frameInfo.m_defaultID = row.Cells[2].Value.ToString().Contains("0x") ? Convert.ToInt32(row.Cells[2].Value.ToString(), 16) : Convert.ToInt32(row.Cells[2].Value);
					frameInfo.m_name = (string) row.Cells[1].Value;
					frameInfo.m_length = Convert.ToInt32(row.Cells[5].Value);
                    frameInfo.m_messageID = row.Cells[3].Value.ToString().Contains("0x") ? Convert.ToUInt32(row.Cells[3].Value.ToString(), 16) : Convert.ToUInt32(row.Cells[3].Value);

                    // Text matching neither case leaves m_direction at the value the CyFrameInfo
                    // constructor gave it; the type switch below works the same way.
                    switch ((string)row.Cells[4].Value)
					{
						case "Publish":
							frameInfo.m_direction = CyFrameDirection.PUBLISH;
							break;
						case "Subscribe":
							frameInfo.m_direction = CyFrameDirection.SUBSCRIBE;
							break;
					}

					switch ((string)row.Cells[6].Value)
					{
						case "Unconditional":
							frameInfo.m_type = CyFrameType.UNCONDITIONAL;
							break;
						case "Event-Triggered":
							frameInfo.m_type = CyFrameType.EVENT_TRIGGERED;
							break;
                    }

                    frameInfo.m_association = (string) row.Cells[7].Value;
                    framesNew[i] = frameInfo;
                }

                m_linProperties.m_propertiesFrames.Frames = framesNew;
            }
            else
            {
                MessageBox.Show(errorMessage, "Warning", 
                    MessageBoxButtons.OK, 
                    MessageBoxIcon.Warning, 
                    MessageBoxDefaultButton.Button1);
            }
        }

        /// <summary> Update from properties. </summary>
        public override void UpdateFromProperties()
        {
            // If Frames is null, the grid stays empty and the button states are not refreshed, but
            // the signal set is still handed to the grid.
            framesDataGrid.DGV.Rows.Clear();

            if (m_linProperties.m_propertiesFrames.Frames != null)
            {
                for (int i = 0; i < m_linProperties.m_propertiesFrames.Frames.Length; i++)
                    AddFrameToDataGridView(m_linProperties.m_propertiesFrames.Frames[i]);

                framesDataGrid.SetAllCellStyles();
                UpdateFramesTabButtonsState();
            }

            framesDataGrid.GetSetSignalsSet = m_linProperties.m_propertiesSignals.Signals;
        }
       
        private void buttonAddFrame_Click(System.Object sender, System.EventArgs e)
        {    
            // With the J2602 box checked, adding a frame when the grid holds exactly 4, 8 or 16
            // rows compares the selected initial NAD against the range table for the new size.
            if (m_parameters.m_generalTab.checkBoxJ2602Compliance.Checked)
            {
                if (framesDataGrid.DGV.Rows.Count == 4 || framesDataGrid.DGV.Rows.Count == 8 || framesDataGrid.DGV.Rows.Count == 16)
                {
                    String[] tempArray;
                    if (framesDataGrid.DGV.Rows.Count == 4)
                    {
                        tempArray = new String[CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_TO_8_FRAMES.Length];
                        Array.Copy(CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_TO_8_FRAMES, tempArray, CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_TO_8_FRAMES.Length);
                    }
                    else if (framesDataGrid.DGV.Rows.Count == 8)
                    {
                        tempArray = new String[CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_TO_16_FRAMES.Length];
                        Array.Copy(CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_TO_16_FRAMES, tempArray, CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_TO_16_FRAMES.Length);
                    }
                    else
                    {
                        tempArray = new String[CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_FROM_16_FRAMES.Length];
                        Array.Copy(CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_FROM_16_FRAMES, tempArray, CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_FROM_16_FRAMES.Length);
                    }

                    // Array.IndexOf compares the selected item by Equals. If it is not in the
                    // table, the user is warned with the table's first entry; answering No cancels
                    // the add.
                    if (Array.IndexOf(tempArray, m_parameters.m_transportLayerTab.comboBoxInitialNAD.SelectedItem) == -1)
                    {
                        DialogResult diagRes = MessageBox.Show(string.Format(Properties.Resources.WRG_MSG_INIT_NAD_RECALC, tempArray[0]), "Warning",
                    MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2);
                        if (diagRes == System.Windows.Forms.DialogResult.No)
                            return;
                    }
                }
            }

            // Both numeric arguments are the current row count plus one. For example, with three
            // rows the new frame gets 4 for each.
            var frame = new CyFrameInfo(
                                framesDataGrid.GenerateUniqFrameName(),
                                framesDataGrid.DGV.Rows.Count + 1,
                                framesDataGrid.DGV.Rows.Count + 1,
                                8);

            // The arguments 2 and 3 match the grid's default ID and message ID columns, which
            // AddFrameToDataGridView fills from these fields.
            frame.m_defaultID = CyDgvRun.CalculateNextID(2);
            frame.m_messageID = (uint)CyDgvRun.CalculateNextID(3);

            AddFrameToDataGridView(frame);
            m_parameters.m_transportLayerTab.SetNewInitilaNADValueRange();
            UpdateFramesTabButtonsState();
            framesDataGrid.FindAndSetAllNotAssociatedFrames();
            UpdateProperties();
        }

        private void buttonDeleteFrame_Click(System.Object sender, System.EventArgs e)
        {
            DialogResult dg = MessageBox.Show(LIN_v1_30.Properties.Resources.WRG_MSG_DELETE_FRAME,
                                              "Delete Frame?",
                                              MessageBoxButtons.YesNo,
                                              MessageBoxIcon.Warning);
            if (dg == System.Windows.Forms.DialogResult.Yes)
            {
                // The index returned by the grid is used to select the row at that position once
                // the frame is gone.
                int index = framesDataGrid.RemoveFrameFromList();

                framesDataGrid.DGV.Rows[index].Selected = true;

                // Renumbering runs before validation and before UpdateProperties, so the index
                // column saved to the properties matches the new row order.
                UpdateFramesIndexes();
                UpdateFramesTabButtonsState();
                ValidateFramesDataGridView();

                m_parameters.m_transportLayerTab.SetNewInitilaNADValueRange();
                UpdateProperties();
            }
        }

        private void buttonFrameUp_Click(System.Object sender, System.EventArgs e)
        {
            CyDgvRun.MoveSelectedRowUp();
            UpdateFramesIndexes();
            // The initial NAD text is parsed as base-16 Int16, so "10" gives 16, before the IDs
            // are recalculated for the new order.
            framesDataGrid.RecalculateIDValuesForJ2602Compliance(Convert.ToInt16((string)m_parameters.m_transportLayerTab.comboBoxInitialNAD.SelectedItem, 16));
            UpdateProperties();
        }

        private void buttonFrameDown_Click(System.Object sender, System.EventArgs e)
        {
            CyDgvRun.MoveSelectedRowDown();
            UpdateFramesIndexes();
            framesDataGrid.RecalculateIDValuesForJ2602Compliance(Convert.ToInt16((string)m_parameters.m_transportLayerTab.comboBoxInitialNAD.SelectedItem, 16));
            UpdateProperties();
        }

        private void framesDataGrid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateProperties();
        }

        /// <summary>
        /// Delete is enabled only while at least two rows exist, so the list never goes below one
        /// frame through this button. Add is disabled from 60 rows on.
        /// </summary>
        private void UpdateFramesTabButtonsState()
        {
            buttonDeleteFrame.Enabled = framesDataGrid.DGV.Rows.Count > 1;
            buttonAddFrame.Enabled = framesDataGrid.DGV.Rows.Count < 60;
        }

        /// <summary>
        /// Builds a row array sized to the grid's column count in the same column order that
        /// UpdateProperties reads back. Enum values outside the shown cases leave that cell null.
        /// </summary>
        private void AddFrameToDataGridView(CyFrameInfo fi)
        {
            Object[] row = new Object[framesDataGrid.DGV.Columns.Count];

            row[0] = fi.m_index;
            row[1] = fi.m_name;
            row[2] = CyDgvRun.ConvertByteToHexFormat(fi.m_defaultID);

            row[3] = CyDgvRun.ConvertIntToHexFormat((int)fi.m_messageID);

            switch (fi.m_direction)
            {
                case CyFrameDirection.PUBLISH:
                    row[4] = "Publish";
                    break;
                case CyFrameDirection.SUBSCRIBE:
                    row[4] = "Subscribe";
                    break;
            }
          
            row[5] = fi.m_length;

            switch (fi.m_type)
            {
                case CyFrameType.UNCONDITIONAL:
                    row[6] = "Unconditional";
                    break;
                case CyFrameType.EVENT_TRIGGERED:
                    row[6] = "Event-Triggered";
                    break;
            }
            
            row[7] = fi.m_association;
            framesDataGrid.AddNewFrame(row, Convert.ToInt16((string)m_parameters.m_transportLayerTab.comboBoxInitialNAD.SelectedItem, 16));
        }

        private void UpdateFramesIndexes()
        {
            // Writes 1-based positions: the first row gets 1 and the last gets the row count.
            for (int i = 0; i < framesDataGrid.DGV.Rows.Count; i++)
            {
                framesDataGrid.DGV.Rows[i].Cells[0].Value = (i + 1);
            }
        }

        /// <summary>
        /// Columns 1 and 2 (name and default ID) are always checked for duplicate and empty cells
        /// and highlighted in Bisque. Column 3 (message ID) is checked only when
        /// CyDgvRun.m_lin20Compability is set.
        /// </summary>
        private static void ValidateFramesDataGridView()
        {
            CyDgvRun.ValidateColumnOnDuplicCells(1, true, Color.Bisque);
            CyDgvRun.ValidateColumnOnEmptyCell(1, true, Color.Bisque);
            CyDgvRun.ValidateColumnOnDuplicCells(2, true, Color.Bisque);
            CyDgvRun.ValidateColumnOnEmptyCell(2, true, Color.Bisque);

            if (CyDgvRun.m_lin20Compability)
            {
                CyDgvRun.ValidateColumnOnDuplicCells(3, true, Color.Bisque);
                CyDgvRun.ValidateColumnOnEmptyCell(3, true, Color.Bisque);
            }
        }

        protected override void Dispose(bool disposing)
        {
            // components holds designer-created components and may be null if none were added.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the grid and the four buttons, loads the button images from the resources, wires
        /// each button's Click to its handler, and lays the controls out between SuspendLayout and
        /// ResumeLayout.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CyFramesTab));
            this.framesDataGrid = new CyFramesDataGrid();
            this.buttonAddFrame = new Button();
            this.buttonDeleteFrame = new Button();
            this.buttonFrameUp = new Button();
            this.buttonFrameDown = new Button();
            this.SuspendLayout();
            // 
            // framesDataGrid
            // 
            this.framesDataGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.framesDataGrid.BorderStyle = BorderStyle.FixedSingle;
            this.framesDataGrid.Location = new Point(0, 3);
            this.framesDataGrid.Name = "framesDataGrid";
            this.framesDataGrid.Size = new Size(681, 444);
            this.framesDataGrid.TabIndex = 6;
            // 
            // buttonAddFrame
            // 
            this.buttonAddFrame.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonAddFrame.Image = (Image)resources.GetObject("buttonAddFrame.Image");
            this.buttonAddFrame.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonAddFrame.Location = new Point(687, 25);
            this.buttonAddFrame.Name = "buttonAddFrame";
            this.buttonAddFrame.Size = new Size(80, 27);
            this.buttonAddFrame.TabIndex = 7;
            this.buttonAddFrame.Text = "Add ";
            this.buttonAddFrame.UseVisualStyleBackColor = true;
            this.buttonAddFrame.Click += new EventHandler(this.buttonAddFrame_Click);
            // 
            // buttonDeleteFrame
            // 
            this.buttonDeleteFrame.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonDeleteFrame.Image = (Image)resources.GetObject("buttonDeleteFrame.Image");
            this.buttonDeleteFrame.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonDeleteFrame.Location = new Point(687, 58);
            this.buttonDeleteFrame.Name = "buttonDeleteFrame";
            this.buttonDeleteFrame.Size = new Size(80, 27);
            this.buttonDeleteFrame.TabIndex = 8;
            this.buttonDeleteFrame.Text = "   Delete";
            this.buttonDeleteFrame.UseVisualStyleBackColor = true;
            this.buttonDeleteFrame.Click += new EventHandler(this.buttonDeleteFrame_Click);
            // 
            // buttonFrameUp
            // 
            this.buttonFrameUp.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonFrameUp.Image = (Image)resources.GetObject("buttonFrameUp.Image");
            this.buttonFrameUp.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonFrameUp.Location = new Point(687, 91);
            this.buttonFrameUp.Name = "buttonFrameUp";
            this.buttonFrameUp.Size = new Size(80, 27);
            this.buttonFrameUp.TabIndex = 9;
            this.buttonFrameUp.Text = "Up  ";
            this.buttonFrameUp.UseVisualStyleBackColor = true;
            this.buttonFrameUp.Click += new EventHandler(this.buttonFrameUp_Click);
            // 
            // buttonFrameDown
            // 
            this.buttonFrameDown.Anchor = AnchorStyles.Top | AnchorStyles.Right;
            this.buttonFrameDown.Image = (Image)resources.GetObject("buttonFrameDown.Image");
            this.buttonFrameDown.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonFrameDown.Location = new Point(687, 124);
            this.buttonFrameDown.Name = "buttonFrameDown";
            this.buttonFrameDown.Size = new Size(80, 27);
            this.buttonFrameDown.TabIndex = 10;
            this.buttonFrameDown.Text = "  Down";
            this.buttonFrameDown.UseVisualStyleBackColor = true;
            this.buttonFrameDown.Click += new EventHandler(this.buttonFrameDown_Click);
            // 
            // CyFramesTab
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.framesDataGrid);
            this.Controls.Add(this.buttonAddFrame);
            this.Controls.Add(this.buttonDeleteFrame);
            this.Controls.Add(this.buttonFrameUp);
            this.Controls.Add(this.buttonFrameDown);
            this.Name = "CyFramesTab";
            this.Size = new Size(770, 450);
            this.ResumeLayout(false);
        }
    }
}
