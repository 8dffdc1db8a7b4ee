/*
 * Edits a four-by-four grid of optional initial register values, one row per datapath group a to d
 * and one column each for a0, a1, d0 and d1. The constructors tie the designer's text boxes into
 * that grid and add a check box beside each one. On load, the form shows only as many groups as
 * the datapath size needs and fills the fields from m_regValue. Ticking a box enables its field.
 * OK writes the grid back into m_regValue, storing null for every unticked cell, and the caller
 * then reads m_regValue.
 */
#region USING_DIRECTIVES

using System;
using System.Windows.Forms;


#endregion

namespace NorleNo.Common.Tools.RalriNex
{
    #region CLASS: CyfrmRegInitValues

    public partial class CyfrmRegInitValues : Form
    {
        #region Constructors

        public CyfrmRegInitValues()
        {
            InitializeComponent();

            m_regValue = new CyInitRegValue();
            m_tbList = new TextBox[4, 4];
            m_chBoxList = new CheckBox[4, 4];
            m_gbList = new GroupBox[4];

            // The array's row is the group and its column is the register, and every loop and
            // check box Tag relies on this order.
            m_tbList[0, 0] = tb_a0_init_a;
            m_tbList[0, 1] = tb_a1_init_a;
            m_tbList[0, 2] = tb_d0_init_a;
            m_tbList[0, 3] = tb_d1_init_a;

            m_tbList[1, 0] = tb_a0_init_b;
            m_tbList[1, 1] = tb_a1_init_b;
            m_tbList[1, 2] = tb_d0_init_b;
            m_tbList[1, 3] = tb_d1_init_b;

            m_tbList[2, 0] = tb_a0_init_c;
            m_tbList[2, 1] = tb_a1_init_c;
            m_tbList[2, 2] = tb_d0_init_c;
            m_tbList[2, 3] = tb_d1_init_c;

            m_tbList[3, 0] = tb_a0_init_d;
            m_tbList[3, 1] = tb_a1_init_d;
            m_tbList[3, 2] = tb_d0_init_d;
            m_tbList[3, 3] = tb_d1_init_d;

            m_gbList[0] = gbA;
            m_gbList[1] = gbB;
            m_gbList[2] = gbC;
            m_gbList[3] = gbD;

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    CheckBox chBox = new CheckBox();
                    chBox.AutoSize = true;
                    chBox.Text = string.Empty;
                    chBox.Left = m_tbList[i, j].Left + m_tbList[i, j].Width + 5;
                    chBox.Top = m_tbList[i, j].Top + 2;
                    chBox.CheckedChanged += new System.EventHandler(chBox_CheckedChanged);
                    // The Tag joins the two indices as digits, for example row 2, column 3 gives
                    // "23". The CheckedChanged handler splits it back with division and remainder,
                    // which only works while both indices stay below 10.
                    chBox.Tag = i.ToString() + j.ToString();
                    chBox.TabIndex = j;

                    m_chBoxList[i, j] = chBox;
                    m_gbList[i].Controls.Add(chBox);
                }
            }
        }

        public CyfrmRegInitValues(CyInitRegValue regValue) : this()
        {
            // this() runs first and builds a default value, which is then replaced by the clone.
            // Edits therefore land in the copy until OK writes to it.
            m_regValue = (CyInitRegValue)regValue.Clone();
        }

        #endregion

        #region Events

        private void frmRegInitValues_Load(object sender, EventArgs e)
        {
            lblDatapathSize.Text = m_regValue.GetTitle();
            int largestGb = 0;
            m_gbList[0].Visible = true;
            for (int i = 1; i < m_gbList.Length; i++)
            {
                // A group is shown only when m_dpSize / 8 exceeds its index. For example, m_dpSize
                // 16 gives 2, so group b shows and groups c and d stay hidden.
                m_gbList[i].Visible = m_regValue.m_dpSize / 8 > i;
                largestGb = ((m_regValue.m_dpSize / 8) > i) ? i : largestGb;
                m_gbList[i].TabStop = true;
            }
            // With group b as the last visible group, the width is 211 + 197 + 20 = 428, and both
            // buttons are placed on either side of its midpoint.
            this.Width = m_gbList[largestGb].Left + m_gbList[largestGb].Width + 20;
            btnOK.Left = (this.Width / 2) - btnOK.Width - 10;
            btnCancel.Left = (this.Width / 2) + 10;

            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    if (m_regValue.m_regValues[i, j] != null)
                    {
                        m_chBoxList[i, j].Checked = true;
                        m_tbList[i, j].Text = m_regValue.m_regValues[i, j];
                    }
                    else
                    {
                        m_chBoxList[i, j].Checked = false;
                        // Setting Checked to false on a box that is already unchecked raises no
                        // CheckedChanged event, so the field is disabled here directly.
                        m_tbList[i, j].Enabled = false;
                        m_tbList[i, j].Text = string.Empty;
                    }
                }
            }

            if (m_regValue.m_dpSize == 1)
            {
                //the 1 is for tb_a0...tb_d1 in gbA(dpA)
                lbl_a0_init_a.Text = lbl_a0_init_a.Text.Remove(7);
                lbl_a1_init_a.Text = lbl_a1_init_a.Text.Remove(7);
                lbl_d0_init_a.Text = lbl_d0_init_a.Text.Remove(7);
                lbl_d1_init_a.Text = lbl_d1_init_a.Text.Remove(7);
                gbA.Text = "";
            }
        }

        private void chBox_CheckedChanged(object sender, EventArgs e)
        {
            int i = Convert.ToInt32(((CheckBox)sender).Tag.ToString()) / 10;
            int j = Convert.ToInt32(((CheckBox)sender).Tag.ToString()) % 10;
            m_tbList[i, j].Enabled = m_chBoxList[i, j].Checked;
        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < 4; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // A ticked but empty field stores an empty string, not null. The form closes
                    // afterwards because btnOK carries DialogResult.OK.
                    m_regValue.m_regValues[i, j] = m_chBoxList[i, j].Checked ?
                        m_tbList[i, j].Text : null;
                }
            }
        }

        #endregion

        #region Properties

        public CyInitRegValue m_regValue;

        private TextBox[,] m_tbList;
        private CheckBox[,] m_chBoxList;
        private GroupBox[] m_gbList;

        #endregion

    }
    #endregion
}
