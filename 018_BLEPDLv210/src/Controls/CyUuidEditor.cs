/*
 * Edits the UUID of a profile tree node. For a custom node it shows a masked hex text box, a
 * length drop-down and, for 128-bit UUIDs, a generate button; for any other node it shows the UUID
 * as label text. ChangeNode stores the node and the custom flag, then calls UpdateUI. UpdateUI
 * refreshes the controls with m_internalChange set, so the TextChanged and SelectedIndexChanged
 * events it triggers do not write back into the node. Valid text typed by the user is stored in
 * the node's UUID and announced through DataChanged. Invalid text puts an error icon beside the
 * length combo.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BLE_PDL_v2_10.Profiles;
using BLE_PDL_v2_10.API_Generation;

namespace BLE_PDL_v2_10.Controls
{
    public partial class CyUuidEditor : UserControl
    {
        /// <summary>
        /// Raised by OnDataChanged after a valid edit has been written into the node's UUID.
        /// </summary>
        public System.EventHandler DataChanged;

        private CyProfileTreeItem m_node;
        /// <summary>
        /// True when the UUID may be edited; set only in ChangeNode and read by UpdateUI and the
        /// event handlers.
        /// </summary>
        private bool m_custom;

        private Dictionary<CyEUuidLength, string> m_cbUuidLengthDictionary;
        private Dictionary<CyEUuidLength, string> m_cbUuidLengthSmDictionary;

        const string MASK_16 = "AAAA";
        const string MASK_32 = "AAAAAAAA";
        const string MASK_128 = "AAAAAAAA-AAAA-AAAA-AAAA-AAAAAAAAAAAA";

        /// <summary>
        /// Width of the full 128-bit mask text in the text box font, measured once in the
        /// constructor and applied by SetTbMaskFormat.
        /// </summary>
        readonly int m_tbMask128BitWidth;
        /// <summary>
        /// True while code, not the user, is setting control values; OnTbMaskTextChanged then
        /// validates but does not store the text.
        /// </summary>
        private bool m_internalChange;

        public int PreferredWidth
        {
            get { return flowLayoutPanel.Width; }
        }

        public CyUuidEditor()
        {
            InitializeComponent();

            InitCombobox();
            // Measured after InitializeComponent, so the font applied from resources is the one
            // used.
            m_tbMask128BitWidth = TextRenderer.MeasureText(MASK_128, m_tbMask.Font).Width;
        }

        public void ChangeNode(CyProfileTreeItem node, bool isCustom = false)
        {
            m_node = node;

            // A node is editable when the caller forces it or the node is a custom BLE object, but
            // a GAP or GATT node is never editable, even with isCustom.
            m_custom = (isCustom || CyProfileData.IsCustomBleObject(node)) &&
                    !CyProfileData.IsGapGattNode(node);

            UpdateUI();
        }

        #region Private methods

        private void InitCombobox()
        {
            this.m_cbUuidLength.DataSource = null;

            m_cbUuidLengthDictionary = CyUtils.GetEnumDictionary<CyEUuidLength>(ResourceGen.EnumUuidLength);
            this.m_cbUuidLengthSmDictionary = CyUtils.GetEnumDictionary<CyEUuidLength>(ResourceGen.EnumUuidLength);
            m_cbUuidLengthSmDictionary.Remove(CyEUuidLength.BIT_32);
            CyUtils.FillComboFromDictionary(this.m_cbUuidLength, m_cbUuidLengthDictionary);
        }

        public void UpdateUI()
        {
            // No node or no UUID hides the whole editor and leaves m_internalChange untouched.
            if (m_node == null || m_node.UUID == null) { this.Visible = false; return; }
            m_internalChange = true;

            this.SuspendLayout();
            this.Visible = true;

            string uuidStr = FormatUuid(m_node.GetUUID(m_node.UUIDLength), m_node.UUIDLength);

            m_tbMask.Visible = m_custom;
            m_lblMask.Visible = !m_custom;
            m_cbUuidLength.Visible = m_custom;

            if (m_custom)
            {
                SetTbMaskFormat(m_node.UUIDLength);
                m_tbMask.Text = uuidStr;
            }
            else
            {
                m_lblMask.Text = uuidStr;
            }

            // The combo is refilled and then set to the node's length; the resulting
            // SelectedIndexChanged runs with m_internalChange already true.
            CyUtils.FillComboFromDictionary(this.m_cbUuidLength, m_cbUuidLengthDictionary);

            CyUtils.SetComboValue(this.m_cbUuidLength, m_node.UUIDLength);
            UpdateUuidLabelText();
            UpdateGenerateBtnVisibility();

            this.ResumeLayout();
            m_internalChange = false;
        }

        /// <summary>
        /// 16- and 32-bit values and any 128-bit string whose length is not exactly 32 are returned
        /// unchanged. Dashes are inserted from the last position back, so earlier indices stay
        /// valid. For example, 0123456789ABCDEF0123456789ABCDEF becomes
        /// 01234567-89AB-CDEF-0123-456789ABCDEF.
        /// </summary>
        public static string FormatUuid(string uuid, CyEUuidLength length)
        {
            switch (length)
            {
                case CyEUuidLength.BIT_16:
                case CyEUuidLength.BIT_32:
                    {
                        break;
                    }
                case CyEUuidLength.BIT_128:
                    {
                        if (uuid.Length == 32)
                        {
                            int[] changePos = new int[] { 8, 12, 16, 20 };
                            for (int i = changePos.Length - 1; i >= 0; i--)
                            {
                                uuid = uuid.Insert(changePos[i], "-");
                            }
                        }
                        break;
                    }
            }
            return uuid;
        }

        /// <summary>
        /// Each A in a mask requires a letter or digit; the hex-only rule is enforced later by
        /// OnTbMaskTextChanged. A length outside the three cases leaves the mask and width
        /// unchanged.
        /// </summary>
        private void SetTbMaskFormat(CyEUuidLength length)
        {
            switch (length)
            {
                case CyEUuidLength.BIT_16:
                    m_tbMask.Mask = MASK_16;
                    // 40 is hardcoded width of the 16 bit mask
                    m_tbMask.Width = 40;
                    break;
                case CyEUuidLength.BIT_32:
                    m_tbMask.Mask = MASK_32;
                    // 80 is hardcoded width of the 32 bit mask
                    m_tbMask.Width = 80;
                    break;
                case CyEUuidLength.BIT_128:
                    m_tbMask.Mask = MASK_128;
                    m_tbMask.Width = m_tbMask128BitWidth;
                    break;
            }
        }

        /// <summary>
        /// The error is cleared and the combo's right margin reset to 3 first. Invalid text widens
        /// that margin to 20 so the error icon has room.
        /// </summary>
        private void OnTbMaskTextChanged()
        {
            // Clean up error sign
            CyUtils.SetError(m_errProvider, m_cbUuidLength, "");
            m_cbUuidLength.Margin = new Padding(m_cbUuidLength.Margin.Left, m_cbUuidLength.Margin.Top,
                                  3, m_cbUuidLength.Margin.Bottom);

            // If we don't do it we'll override text on dropdown change
            if (m_custom && !m_internalChange)
            {
                if (CyUtils.ContainsOnlyHexChars(m_tbMask.Text))
                {
                    // TextMaskFormat is IncludePrompt, so the literal dashes of the 128-bit mask
                    // are left out of Text and the node receives only the hex digits.
                    m_node.UUID = m_tbMask.Text;
                    OnDataChanged();
                }
                else
                {
                    CyUtils.SetError(m_errProvider, m_cbUuidLength, ResourceGen.ErrorWrongValueFormat);
                    m_cbUuidLength.Margin = new Padding(m_cbUuidLength.Margin.Left, m_cbUuidLength.Margin.Top,
                                  20, m_cbUuidLength.Margin.Bottom);
                }
            }
        }

        private void UpdateUuidLabelText()
        {
            string prefix = ResourceGen.UuidLabelDefault;
            m_lblUuid.Text = prefix + ":";
        }

        private void UpdateGenerateBtnVisibility()
        {
            // The generate button appears only for an editable 128-bit UUID.
            bool visible = (m_node.UUIDLength == CyEUuidLength.BIT_128)
                            && m_custom;
            m_btnGenerate.Visible = visible;
        }
        #endregion

        #region Events

        private void OnDataChanged()
        {
            EventHandler handler = this.DataChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }
        private void m_cbUuidLength_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (m_cbUuidLength.SelectedIndex < 0 || !m_custom) { return; }

            var newLen = CyUtils.GetComboValue<CyEUuidLength>(m_cbUuidLength);

            // The previous flag is saved so that, during UpdateUI, the flag stays true and layout
            // is not resumed early.
            bool prevVal = m_internalChange;
            m_internalChange = true;

            // Suppress layouting
            if (!prevVal) this.SuspendLayout();

            // The mask change can fire TextChanged; the flag is true here, so nothing is stored.
            SetTbMaskFormat(newLen);

            // Restored before the text is set, so a change the user makes stores the UUID reloaded
            // at the new length and raises DataChanged.
            m_internalChange = prevVal;

            m_tbMask.Text = FormatUuid(m_node.GetUUID(newLen), newLen);
            // Also called directly, so validation and storing run after every length change, even
            // if TextChanged ran already.
            OnTbMaskTextChanged();
            UpdateGenerateBtnVisibility();

            if (!prevVal) this.ResumeLayout();
        }
        private void m_tbMask_TextChanged(object sender, EventArgs e)
        {
            OnTbMaskTextChanged(); 
        }
        
        /// <summary>
        /// Setting Text after Yes fires TextChanged, which validates the generated UUID, stores it
        /// in the node and raises DataChanged.
        /// </summary>
        private void m_btnGenerate_Click(object sender, EventArgs e)
        {
            DialogResult dr = MessageBox.Show(ResourceGen.MsgUuidOverwrite,
                    ResourceGen.ConfirmDialogHeader, MessageBoxButtons.YesNo, MessageBoxIcon.Warning);
            if (dr == DialogResult.Yes)
            {
                string generatedUuid128 = CyUtils.GenerateRandomUuid128();
                m_tbMask.Text = generatedUuid128;
            }
        }
        #endregion


        /// <summary>
        /// Unhooks the combo handler and disposes the combo's data source before the designer
        /// components are disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && m_cbUuidLength != null)
            {
                m_cbUuidLength.SelectedIndexChanged -= new System.EventHandler(this.m_cbUuidLength_SelectedIndexChanged);
                CyUtils.DisposeComboBoxDataSource(m_cbUuidLength);
            }
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
