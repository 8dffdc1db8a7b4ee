/*
 * Edits the list of LIN frames in a grid and copies it both ways between the grid and
 * m_linProperties. UpdateFromProperties rebuilds the rows from the stored CyFrameInfo array and
 * signal set. UpdateProperties checks the grid with CheckFramesSettings and rebuilds that array
 * from cells read by column position: 0 index, 1 name, 2 frame ID, 3 message ID, 4 direction, 5
 * length, 6 type, 7 association. The Add, Broadcast, Delete, Up and Down handlers change rows
 * through framesDataGrid and the static CyDgvRun helpers, which act on the shared CyDgvRun.m_dgv.
 * They then refresh button states and related tabs, and finish with UpdateProperties.
 */
#region Using directives
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Drawing.Drawing2D;
using System.Resources;
using LIN_v5_0.Properties;
#endregion

namespace LIN_v5_0
{
    /// <summary>
    /// Defines Parts of LIN Configuration Backplane 
    /// </summary>
    public class CyFramesTab : CyParamEditTemplate
    {
        private Button buttonAddFrame;
        private Button buttonDeleteFrame;
        private Button buttonFrameUp;
        private Button buttonFrameDown;
        /// <summary>
        /// Public grid whose inner m_dgv is read by column position here and is also handed to
        /// CyDgvRun in the constructor.
        /// </summary>
        public CyFramesDataGrid framesDataGrid;
        private Button buttonAddBroadcastFrames;

        /// <summary>
        /// Designer container, disposed in Dispose when it is not null.
        /// </summary>
        private IContainer components = null;

        public override string TabName
        {
            get { return "Frames"; }
        }

        /// <summary>
        /// Constructors
        /// </summary>
        public CyFramesTab()
        {
            InitializeComponent();

            // The static CyDgvRun helpers used below (CalculateNextID, MoveSelectedRowUp/Down, the
            // column validators) work on CyDgvRun.m_dgv, so it must point at this grid before any
            // handler runs.
            CyDgvRun.m_dgv = framesDataGrid.m_dgv;
        }
        /// <summary>
        /// Chains to the default constructor first, so the grid exists before its PropertyChanged
        /// event is hooked; registers this tab as m_framesTab on the shared parameters object.
        /// </summary>
        public CyFramesTab(GarlaBexParameters parameters)
            : this()
        {
            m_parameters = parameters;
            m_linProperties = m_parameters.m_linProperties;
            m_parameters.m_framesTab = this;

            framesDataGrid.PropertyChanged += new PropertyChangedEventHandler(framesDataGrid_PropertyChanged);
        }


        public override void UpdateProperties()
        {
            // Writes nothing while m_propertiesLoading is set, so grid changes raised during
            // loading do not rewrite the stored properties.
            if (m_parameters.m_propertiesLoading)
            {
                return;
            }

            // Commits any cell still being edited, so the values read below are current.
            framesDataGrid.EndEditCell();

            string strCheckSettingsMsg;
            // Signals and frames are replaced only when CheckFramesSettings passes; on failure the
            // stored properties keep their previous values and the message is not shown here.
            if (framesDataGrid.CheckFramesSettings(out strCheckSettingsMsg))
            {
                framesDataGrid.EndEditCell();

                m_linProperties.m_propertiesSignals.Signals = framesDataGrid.GetSetSignalsSet;

                CyFrameInfo[] frames = new CyFrameInfo[framesDataGrid.m_dgv.Rows.Count];
                for (int iCounter = 0; iCounter < framesDataGrid.m_dgv.Rows.Count; iCounter++)
                {
                    DataGridViewRow row = framesDataGrid.m_dgv.Rows[iCounter];


                    CyFrameInfo newFrameInfo = new CyFrameInfo();
                    // Column 0 holds a zero-based index and the stored m_index is one-based, so a
                    // cell value of 0 becomes 1; AddFrameToDataGridView subtracts the 1 again.
                    newFrameInfo.m_index = Convert.ToInt32(row.Cells[0].Value) + 1;
                    // ID text containing "0x" is parsed as base 16, so "0x3A" gives 58; other text
                    // is converted as decimal. A null cell throws at ToString.
                    newFrameInfo.m_defaultID = row.Cells[2].Value.ToString().Contains("0x") ? Convert.ToInt32(row.Cells[2].Value.ToString(), 16) : Convert.ToInt32(row.Cells[2].Value);
                    newFrameInfo.m_name = (string)row.Cells[1].Value;
                    newFrameInfo.m_length = Convert.ToInt32(row.Cells[5].Value);
                    // Same hex-or-decimal parsing as the frame ID, but to an unsigned value.
                    newFrameInfo.m_messageID = row.Cells[3].Value.ToString().Contains("0x") ? Convert.ToUInt32(row.Cells[3].Value.ToString(), 16) : Convert.ToUInt32(row.Cells[3].Value);
                    // Text other than the two cases leaves the direction that new CyFrameInfo()
                    // set.
                    switch ((string)row.Cells[4].Value)
                    {
                        case "Publish":
                            newFrameInfo.m_direction = CyFrameDirection.PUBLISH;
                            break;
                        case "Subscribe":
                            newFrameInfo.m_direction = CyFrameDirection.SUBSCRIBE;
                            break;
                    }
                    // Same rule for the frame type: unmatched text keeps the constructor's value.
                    switch ((string)row.Cells[6].Value)
                    {
                        case "Unconditional":
                            newFrameInfo.m_type = CyFrameType.UNCONDITIONAL;
                            break;
                        case "Event-Triggered":
                            newFrameInfo.m_type = CyFrameType.EVENT_TRIGGERED;
                            break;
                    }
                    newFrameInfo.m_association = (string)row.Cells[7].Value;

                    frames[iCounter] = newFrameInfo;
                }
                // The whole array is replaced, in grid row order.
                m_linProperties.m_propertiesFrames.Frames = frames;
            }
        }

        public override void UpdateFromProperties()
        {
            // When the stored Frames array is null the grid stays empty and neither styles nor
            // button states are refreshed, but the signal set is still copied.
            framesDataGrid.m_dgv.Rows.Clear();
            if (m_linProperties.m_propertiesFrames.Frames != null)
            {
                for (int iCounter = 0; iCounter < m_linProperties.m_propertiesFrames.Frames.Length; iCounter++)
                {
                    AddFrameToDataGridView(m_linProperties.m_propertiesFrames.Frames[iCounter]);
                }

                // Cell styles are applied once all rows exist, using the J2602 compliance flag.
                framesDataGrid.SetAllCellStyles(m_linProperties.m_propertiesGeneral.J2602Compliance);
                UpdateFramesTabButtonsState();
            }
            framesDataGrid.GetSetSignalsSet = m_linProperties.m_propertiesSignals.Signals;
        }


        /// <summary>
        /// With J2602 compliance on, counts the frames whose frame ID is below 56. At exactly 4, 8
        /// or 16 such frames, it checks the selected initial NAD against the list for the next
        /// size. For example, with 4 frames it checks the "to 8 frames" list. If the NAD is not in
        /// that list, it warns the user, and answering No cancels the add.
        /// </summary>
        private void buttonAddFrame_Click(object sender, EventArgs e)
        {
            // special check on J2602
            if (m_parameters.m_generalTab.checkBoxJ2602Compliance.Checked)
            {
                int iAvailableFramesCount = framesDataGrid.m_dgv.Rows.Count;
                for (int iCountReadyFrames = 0; iCountReadyFrames < framesDataGrid.m_dgv.Rows.Count; iCountReadyFrames++)
                {
                    if (56 <= Convert.ToInt32(framesDataGrid.m_dgv.Rows[iCountReadyFrames].Cells[2].Value.ToString().Contains("0x") ? Convert.ToInt32(framesDataGrid.m_dgv.Rows[iCountReadyFrames].Cells[2].Value.ToString(), 16) : Convert.ToInt32(framesDataGrid.m_dgv.Rows[iCountReadyFrames].Cells[2].Value)))
                    {
                        // Frame IDs of 56 and above are not counted toward the NAD range.
                        iAvailableFramesCount--;
                    }
                }

                if (iAvailableFramesCount == 4 || 
                    iAvailableFramesCount == 8 || 
                    iAvailableFramesCount == 16)
                {
                    string[] sMessageParam;
                    switch (iAvailableFramesCount)
                    {
                        case 4:
                            sMessageParam = new string[CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_TO_8_FRAMES.Length];
                            Array.Copy(CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_TO_8_FRAMES, sMessageParam,
                                       CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_TO_8_FRAMES.Length);
                            break;
                        case 8:
                            sMessageParam = new string[CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_TO_16_FRAMES.Length];
                            Array.Copy(CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_TO_16_FRAMES, sMessageParam,
                                       CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_TO_16_FRAMES.Length);
                            break;
                        default:
                            sMessageParam = new string[CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_FROM_16_FRAMES.Length];
                            Array.Copy(CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_FROM_16_FRAMES, sMessageParam,
                                       CyTransportLayerConstants.INT_ARRAY_INIT_NAD_RANGE_FROM_16_FRAMES.Length);
                            break;
                    }

                    // IndexOf returns -1 when the selected NAD text is not in the allowed list;
                    // the warning names sMessageParam[0], and No is the default button.
                    if (Array.IndexOf(sMessageParam, m_parameters.m_transportLayerTab.comboBoxInitialNAD.SelectedItem) == -1)
                    {
                        if (DialogResult.No == MessageBox.Show(string.Format(Resources.WRG_MSG_INIT_NAD_RECALC, sMessageParam[0]), "Warning", MessageBoxButtons.YesNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2))
                        {
                            return;
                        }
                    }
                }
            }

            // The new frame gets a generated unique name, the next row number (count + 1) and 8
            // for the remaining argument; its IDs are then overwritten from
            // CyDgvRun.CalculateNextID.
            CyFrameInfo newFrameInfo = new CyFrameInfo(framesDataGrid.GenerateUniqFrameName(),framesDataGrid.m_dgv.Rows.Count + 1,
                                                        framesDataGrid.m_dgv.Rows.Count + 1, 8);
            newFrameInfo.m_defaultID = CyDgvRun.CalculateNextID(2);
            newFrameInfo.m_messageID = (uint)CyDgvRun.CalculateNextID(3);

            AddFrameToDataGridView(newFrameInfo);

            //Recalculate current NAD range based on Frames count
            m_parameters.m_transportLayerTab.SetNewInitilaNADValueRange();

            // Refreshes buttons and association marks for the new row count, then writes the
            // result back.
            UpdateFramesTabButtonsState();
            framesDataGrid.FindAndSetAllNotAssociatedFrames();
            UpdateProperties();
        }

        /// <summary>
        /// Adds one frame for each frame ID from 0x38 to 0x3B that no row already uses. If 57
        /// exists, frames are added only for 56, 58 and 59. Each added frame is Subscribe, with its
        /// message ID equal to its frame ID.
        /// </summary>
        private void buttonAddBroadcastFrames_Click(object sender, EventArgs e)
        {            
            //Frame ID's from 56 to 59 are reserved
            const int MIN_RESERVED_FRAME_ID = 0x38; //From 56 to 59
            const int MAX_RESERVED_FRAME_ID = 0x3b; //From 56 to 59            
            
            for (int idCountercounter = MIN_RESERVED_FRAME_ID; idCountercounter <= MAX_RESERVED_FRAME_ID; idCountercounter++)
            {
                bool isIDAlreadyExist = false;
                for (int testExistCounter = 0; testExistCounter < framesDataGrid.m_dgv.Rows.Count; testExistCounter++)
                {
                    // Same hex-or-decimal parsing of column 2 as in UpdateProperties.
                    if (idCountercounter == Convert.ToInt32(framesDataGrid.m_dgv.Rows[testExistCounter].Cells[2].Value.ToString().Contains("0x") ? Convert.ToInt32(framesDataGrid.m_dgv.Rows[testExistCounter].Cells[2].Value.ToString(), 16) : Convert.ToInt32(framesDataGrid.m_dgv.Rows[testExistCounter].Cells[2].Value)))
                    {
                        isIDAlreadyExist = true;
                        break;
                    }
                }

                if (isIDAlreadyExist)
                    continue; // Skip this frame, since Frame ID already exist

                CyFrameInfo newFrameInfo = new CyFrameInfo(framesDataGrid.GenerateUniqFrameName(), framesDataGrid.m_dgv.Rows.Count + 1,
                                                            framesDataGrid.m_dgv.Rows.Count + 1, 8);
                newFrameInfo.m_defaultID = idCountercounter;
                newFrameInfo.m_messageID = (uint)idCountercounter;
                newFrameInfo.m_direction = CyFrameDirection.SUBSCRIBE; // Always Subscribe
                AddFrameToDataGridView(newFrameInfo);
            }
                        
            UpdateFramesTabButtonsState();
            framesDataGrid.FindAndSetAllNotAssociatedFrames();
            UpdateProperties();
        }

        /// <summary>
        /// After confirmation, removes the frame and selects the row whose index
        /// RemoveFrameFromList returns. It then renumbers column 0 and re-marks duplicate or empty
        /// cells. Finally it recalculates the NAD range for the smaller count and writes the result
        /// back.
        /// </summary>
        private void buttonDeleteFrame_Click(object sender, EventArgs e)
        {
            DialogResult rslt = MessageBox.Show(Resources.WRG_MSG_DELETE_FRAME, "Delete Frame?", MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (rslt == DialogResult.Yes)
            {
                //Remove Frame
                int selectedFrameIndex = framesDataGrid.RemoveFrameFromList();
                //Select some (next/previous/validate) Frame 
                framesDataGrid.m_dgv.Rows[selectedFrameIndex].Selected = true;

                //Update indexes in Frames DataGrid
                UpdateFramesIndexes();

                // Update Buttons
                UpdateFramesTabButtonsState();

                //Check DataGrirdView for empty or dublicate cells
                ValidateFramesDataGridView();

                //Update Transport Layer tab
                m_parameters.m_transportLayerTab.SetNewInitilaNADValueRange();

                UpdateProperties();

            }
        }

        /// <summary>
        /// After the move, column 0 is renumbered to match the new order. The IDs are then
        /// recalculated from the initial NAD, whose text is parsed as base 16, so "60" gives 96.
        /// </summary>
        private void buttonFrameUp_Click(object sender, EventArgs e)
        {
            CyDgvRun.MoveSelectedRowUp();

            //Update indexes in Frames DataGrid
            UpdateFramesIndexes();

            //Update ID's
            framesDataGrid.RecalculateIDValuesForJ2602Compliance(Convert.ToInt16((string)m_parameters.m_transportLayerTab.comboBoxInitialNAD.SelectedItem, 16));

            UpdateProperties();
        }

        /// <summary>
        /// Mirror of the Up handler: move, renumber, recalculate IDs, write back.
        /// </summary>
        private void buttonFrameDown_Click(object sender, EventArgs e)
        {
            CyDgvRun.MoveSelectedRowDown();

            //Update indexes in Frames DataGrid
            UpdateFramesIndexes();

            //Update ID's
            framesDataGrid.RecalculateIDValuesForJ2602Compliance(Convert.ToInt16((string)m_parameters.m_transportLayerTab.comboBoxInitialNAD.SelectedItem, 16));

            UpdateProperties();
        }



        /// <summary>
        /// Every property change reported by the grid is written back; UpdateProperties itself
        /// returns early while loading.
        /// </summary>
        private void framesDataGrid_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            UpdateProperties();
        }

        private void UpdateFramesTabButtonsState()
        {
            // Delete needs at least two rows, so this button never empties the list; Add is
            // disabled at 60 rows.
            buttonDeleteFrame.Enabled = (framesDataGrid.m_dgv.Rows.Count > 1);
            buttonAddFrame.Enabled = (framesDataGrid.m_dgv.Rows.Count < 60);
        }

        private void AddFrameToDataGridView(CyFrameInfo fi)
        {
            // The row array is sized to the column count and filled in the same column order that
            // UpdateProperties reads.
            object[] newRow = new object[framesDataGrid.m_dgv.Columns.Count];
            newRow[0] = fi.m_index - 1;
            newRow[1] = fi.m_name;
            newRow[2] = CyDgvRun.ConvertByteToHexFormat(fi.m_defaultID);
            newRow[3] = CyDgvRun.ConvertIntToHexFormat((int)fi.m_messageID);
            // Unmatched enum values leave the cell null.
            switch (fi.m_direction)
            {
                case CyFrameDirection.PUBLISH:
                    newRow[4] = "Publish";
                    break;
                case CyFrameDirection.SUBSCRIBE:
                    newRow[4] = "Subscribe";
                    break;
            }
            newRow[5] = fi.m_length;
            switch (fi.m_type)
            {
                case CyFrameType.UNCONDITIONAL:
                    newRow[6] = "Unconditional";
                    break;
                case CyFrameType.EVENT_TRIGGERED:
                    newRow[6] = "Event-Triggered";
                    break;
            }
            newRow[7] = fi.m_association;
            // The initial NAD text from the transport layer tab is parsed as base 16 and passed
            // with the row.
            framesDataGrid.AddNewFrame(newRow, Convert.ToInt16((string)m_parameters.m_transportLayerTab.comboBoxInitialNAD.SelectedItem, 16));           
        }

        private void UpdateFramesIndexes()
        {
            for (int iCounter = 0; iCounter < framesDataGrid.m_dgv.Rows.Count; iCounter++)
            {
                // Rows are numbered 0, 1, 2 in display order; UpdateProperties turns these into
                // one-based indexes.
                framesDataGrid.m_dgv.Rows[iCounter].Cells[0].Value = iCounter;
            }
        }

        /// <summary>
        /// Colors duplicate and empty cells Bisque in the name and frame-ID columns; the message-ID
        /// column is checked only when m_lin20Compability is set. It works on the shared
        /// CyDgvRun.m_dgv, not on framesDataGrid directly.
        /// </summary>
        private static void ValidateFramesDataGridView()
        {
            CyDgvRun.ValidateColumnOnDuplicCells(1, true, Color.Bisque);   //Check for unique name cells
            CyDgvRun.ValidateColumnOnEmptyCell(1, true, Color.Bisque);
            CyDgvRun.ValidateColumnOnDuplicCells(2, true, Color.Bisque);   //Check for unique frame ID calls       
            CyDgvRun.ValidateColumnOnEmptyCell(2, true, Color.Bisque);
            if (CyDgvRun.m_lin20Compability)
            {
                CyDgvRun.ValidateColumnOnDuplicCells(3, true, Color.Bisque);   //Check for unique message ID calls             
                CyDgvRun.ValidateColumnOnEmptyCell(3, true, Color.Bisque);
            }
        }

        private void CyFramesTab_VisibleChanged(object sender, EventArgs e)
        {
            // Re-read whenever the tab's visibility changes, so the Broadcast button follows the
            // J2602 checkbox on the general tab.
            buttonAddBroadcastFrames.Enabled = m_parameters.m_generalTab.checkBoxJ2602Compliance.Checked;
        }

        /// <summary>
        /// Disposes the designer container when one was created, then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the grid and five buttons. The buttons are anchored top-right and stacked 33
        /// pixels apart from y = 25 to 157. Click and VisibleChanged handlers are wired here. The
        /// inherited error provider is wrapped in BeginInit/EndInit, and layout is suspended until
        /// every control is added.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(CyFramesTab));
            this.framesDataGrid = new CyFramesDataGrid();
            this.buttonAddFrame = new Button();
            this.buttonDeleteFrame = new Button();
            this.buttonFrameUp = new Button();
            this.buttonFrameDown = new Button();
            this.buttonAddBroadcastFrames = new Button();
            ((ISupportInitialize)(this.m_errorProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // framesDataGrid
            // 
            this.framesDataGrid.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.framesDataGrid.BorderStyle = BorderStyle.FixedSingle;
            this.framesDataGrid.Location = new Point(0, 3);
            this.framesDataGrid.Name = "framesDataGrid";
            this.framesDataGrid.Size = new Size(681, 444);
            this.framesDataGrid.TabIndex = 6;
            // 
            // buttonAddFrame
            // 
            this.buttonAddFrame.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonAddFrame.Image = ((Image)(resources.GetObject("buttonAddFrame.Image")));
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
            this.buttonDeleteFrame.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonDeleteFrame.Image = ((Image)(resources.GetObject("buttonDeleteFrame.Image")));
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
            this.buttonFrameUp.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonFrameUp.Image = ((Image)(resources.GetObject("buttonFrameUp.Image")));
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
            this.buttonFrameDown.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonFrameDown.Image = ((Image)(resources.GetObject("buttonFrameDown.Image")));
            this.buttonFrameDown.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonFrameDown.Location = new Point(687, 124);
            this.buttonFrameDown.Name = "buttonFrameDown";
            this.buttonFrameDown.Size = new Size(80, 27);
            this.buttonFrameDown.TabIndex = 10;
            this.buttonFrameDown.Text = "  Down";
            this.buttonFrameDown.UseVisualStyleBackColor = true;
            this.buttonFrameDown.Click += new EventHandler(this.buttonFrameDown_Click);
            // 
            // buttonAddBroadcastFrames
            // 
            this.buttonAddBroadcastFrames.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.buttonAddBroadcastFrames.Image = ((Image)(resources.GetObject("buttonAddBroadcastFrames.Image")));
            this.buttonAddBroadcastFrames.ImageAlign = ContentAlignment.MiddleLeft;
            this.buttonAddBroadcastFrames.Location = new Point(687, 157);
            this.buttonAddBroadcastFrames.Name = "buttonAddBroadcastFrames";
            this.buttonAddBroadcastFrames.Size = new Size(80, 27);
            this.buttonAddBroadcastFrames.TabIndex = 11;
            this.buttonAddBroadcastFrames.Text = "    Broadcast";
            this.buttonAddBroadcastFrames.UseVisualStyleBackColor = true;
            this.buttonAddBroadcastFrames.Click += new EventHandler(this.buttonAddBroadcastFrames_Click);
            // 
            // CyFramesTab
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.buttonAddBroadcastFrames);
            this.Controls.Add(this.framesDataGrid);
            this.Controls.Add(this.buttonAddFrame);
            this.Controls.Add(this.buttonDeleteFrame);
            this.Controls.Add(this.buttonFrameUp);
            this.Controls.Add(this.buttonFrameDown);
            this.Name = "CyFramesTab";
            this.Size = new Size(770, 450);
            this.VisibleChanged += new EventHandler(this.CyFramesTab_VisibleChanged);
            ((ISupportInitialize)(this.m_errorProvider)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
