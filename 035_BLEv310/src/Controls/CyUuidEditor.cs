/*
 * A Windows Forms control that shows and edits the UUID of a profile tree node. ChangeNode stores
 * the node and decides whether it is editable, then UpdateUI shows either a read-only label or a
 * masked text box with a length combo box. Edits in the box are written to the node's UUID and
 * raise DataChanged when CyUtils.ContainsOnlyHexChars accepts them; otherwise an error is shown on
 * the combo box. The m_internalChange flag marks updates made by code, so that filling the
 * controls neither writes back to the node nor raises the event.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using BLE_v3_10.Profiles;

namespace BLE_v3_10.Controls
{
    public class CyUuidEditor : UserControl
    {
        private const string MASK_16 = "AAAA"; // In case of changes MASK need to sync with the Prompt inside FlowLayoutPanel
        private const string MASK_32 = "AAAAAAAA"; // In case of changes MASK need to sync with the Prompt inside FlowLayoutPanel
        private const string MASK_128 = "AAAAAAAA-AAAA-AAAA-AAAA-AAAAAAAAAAAA"; // In case of changes MASK need to sync with the Prompt inside FlowLayoutPanel

        private CyProfileTreeItem m_node;
        private Boolean m_custom;
        private Dictionary<CyEUuidLength, String> m_cbUuidLengthDictionary;
        private readonly int m_tbMask128BitWidth;
        /// <summary>
        /// True while UpdateUI fills the controls, so the TextChanged and SelectedIndexChanged
        /// handlers that those assignments trigger skip writing to m_node.
        /// </summary>
        private bool m_internalChange;

        public EventHandler DataChanged;

        private System.ComponentModel.IContainer components;
        private Label m_lblUuid;
        private MaskedTextBox m_tbMask;
        private FlowLayoutPanel flowLayoutPanel;
        private ComboBox m_cbUuidLength;
        private Label m_lblMask;
        private ErrorProvider m_errProvider;

        public CyUuidEditor()
        {
            InitializeComponent();
            InitCombobox();
            // Measured once, using the box's font, and reused each time the 128-bit mask is
            // applied.
            m_tbMask128BitWidth = TextRenderer.MeasureText(MASK_128, m_tbMask.Font).Width; //Don't use TextBoxRenderer as it returns wrong size
        }

        public void ChangeNode(CyProfileTreeItem node, bool isCustom)
        {
            m_node = node;
            // A node for which IsGapGattNode is true is never editable, even when isCustom is
            // passed.
            m_custom = (isCustom || CyProfileData.IsCustomBleObject(node)) && !(CyProfileData.IsGapGattNode(node));
            UpdateUI();
        }

        private void InitCombobox()
        {
            m_cbUuidLength.DataSource = null;
            m_cbUuidLengthDictionary = CyUtils.GetEnumDictionary<CyEUuidLength>(ResourceGen.EnumUuidLength);
            CyUtils.FillComboFromDictionary<CyEUuidLength>(m_cbUuidLength, m_cbUuidLengthDictionary);
        }

        public void UpdateUI()
        {
            // Only visibility changes here; m_custom keeps its earlier value.
            if (m_node == null || m_node.UUID == null)
            {
                Visible = false;
                return;
            }

            m_internalChange = true;
            Visible = true;

            String uuid = FormatUuid(m_node.GetUUID(m_node.UUIDLength), m_node.UUIDLength);

            m_tbMask.Visible = m_custom;
            m_lblMask.Visible = !m_custom;
            m_cbUuidLength.Visible = m_custom;

            if (m_custom)
            {
                SetTbMaskFormat(m_node.UUIDLength);
                m_tbMask.Text = uuid;
            }
            else
            {
                m_lblMask.Text = uuid;
            }
            // This runs inside the internal-change window, so the selection handler it may trigger
            // reformats the box without writing back to the node.
            CyUtils.SetComboValue(m_cbUuidLength, m_node.UUIDLength);

            m_internalChange = false;
        }

        public static String FormatUuid(String uuid, CyEUuidLength length)
        {
            switch (length)
            {
                case CyEUuidLength.BIT_16:
                case CyEUuidLength.None:
                case CyEUuidLength.BIT_32:
                    break;
                case CyEUuidLength.BIT_128:
                    // Only a 32-character string gets dashes. Inserting from the back keeps
                    // earlier indexes valid: inserting at 20, 16, 12 and then 8 gives 8-4-4-4-12
                    // groups, which match MASK_128. Other lengths are returned unchanged.
                    if (uuid.Length == 32)
                    {
                        int[] indexes = { 8, 12, 16, 20 };
                        for (int i = indexes.Length - 1; i >= 0; --i)
                        {
                            uuid = uuid.Insert(indexes[i], "-");
                        }
                    }
                    break;
            }
            return uuid;
        }

        private void SetTbMaskFormat(CyEUuidLength length)
        {
            switch (length)
            {
                case CyEUuidLength.BIT_16:
                    m_tbMask.Mask = MASK_16;
                    m_tbMask.Width = 40;
                    break;
                case CyEUuidLength.BIT_32:
                    m_tbMask.Mask = MASK_32;
                    m_tbMask.Width = 80;
                    break;
                case CyEUuidLength.BIT_128:
                    m_tbMask.Mask = MASK_128;
                    //Resize TextBox only once. All next resize lead to exception.
                    m_tbMask.Width = m_tbMask128BitWidth;
                    break;
                case CyEUuidLength.None:
                    break;
            }
        }

        private void OnTbMaskTextChanged()
        {
            // The error is cleared first so that a valid edit removes an earlier error.
            CyUtils.SetError(m_errProvider, m_cbUuidLength, "");
            if (m_custom && !m_internalChange)
            {
                if (CyUtils.ContainsOnlyHexChars(m_tbMask.Text))
                {
                    m_node.UUID = m_tbMask.Text;
                    OnDataChanged();
                }
                else
                {
                    CyUtils.SetError(m_errProvider, m_cbUuidLength, ResourceGen.ErrorWrongValueFormat);
                }
            }
        }

        private void OnDataChanged()
        {
            // Copying the handler to a local means an unsubscribe between the null check and the
            // call cannot leave a null delegate.
            EventHandler handler = DataChanged;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void m_cbUuidLength_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Does nothing when no item is selected or the node is read-only.
            if (m_cbUuidLength.SelectedIndex < 0 || !m_custom) return;
            CyEUuidLength uuidLength = CyUtils.GetComboValue<CyEUuidLength>(m_cbUuidLength);

            // The flag is saved and restored rather than cleared, so a call made from within
            // UpdateUI keeps it set while the mask changes.
            Boolean isInternal = m_internalChange;
            m_internalChange = true;
            SetTbMaskFormat(uuidLength);
            m_internalChange = isInternal;

            m_tbMask.Text = FormatUuid(m_node.GetUUID(uuidLength), uuidLength);
            // Writes the reformatted UUID of the new length to the node, unless an internal update
            // is in progress.
            OnTbMaskTextChanged();
        }

        private void m_tbMask_TextChanged(object sender, EventArgs e)
        {
            OnTbMaskTextChanged();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (m_cbUuidLength != null))
            {
                // Unhooked before the data source is disposed, so clearing the source cannot run
                // the handler.
                m_cbUuidLength.SelectedIndexChanged -= m_cbUuidLength_SelectedIndexChanged;
                CyUtils.DisposeComboBoxDataSource(m_cbUuidLength);
            }

            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The mask box uses TextMaskFormat IncludePrompt, so its Text includes prompt characters
        /// for positions that have not been filled.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CyUuidEditor));
            this.m_lblUuid = new System.Windows.Forms.Label();
            this.m_tbMask = new System.Windows.Forms.MaskedTextBox();
            this.flowLayoutPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.m_lblMask = new System.Windows.Forms.Label();
            this.m_cbUuidLength = new System.Windows.Forms.ComboBox();
            this.m_errProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.flowLayoutPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_errProvider)).BeginInit();
            this.SuspendLayout();
            // 
            // m_lblUuid
            // 
            resources.ApplyResources(this.m_lblUuid, "m_lblUuid");
            this.m_lblUuid.Name = "m_lblUuid";
            // 
            // m_tbMask
            // 
            resources.ApplyResources(this.m_tbMask, "m_tbMask");
            this.m_tbMask.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.IncludePromptAndLiterals;
            this.m_tbMask.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Overwrite;
            this.m_tbMask.Name = "m_tbMask";
            this.m_tbMask.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludePrompt;
            this.m_tbMask.TextChanged += new System.EventHandler(this.m_tbMask_TextChanged);
            // 
            // flowLayoutPanel
            // 
            resources.ApplyResources(this.flowLayoutPanel, "flowLayoutPanel");
            this.flowLayoutPanel.Controls.Add(this.m_lblUuid);
            this.flowLayoutPanel.Controls.Add(this.m_lblMask);
            this.flowLayoutPanel.Controls.Add(this.m_tbMask);
            this.flowLayoutPanel.Controls.Add(this.m_cbUuidLength);
            this.flowLayoutPanel.Name = "flowLayoutPanel";
            // 
            // m_lblMask
            // 
            resources.ApplyResources(this.m_lblMask, "m_lblMask");
            this.m_lblMask.Name = "m_lblMask";
            // 
            // m_cbUuidLength
            // 
            this.m_cbUuidLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_cbUuidLength.FormattingEnabled = true;
            resources.ApplyResources(this.m_cbUuidLength, "m_cbUuidLength");
            this.m_cbUuidLength.Name = "m_cbUuidLength";
            this.m_cbUuidLength.SelectedIndexChanged += new System.EventHandler(this.m_cbUuidLength_SelectedIndexChanged);
            // 
            // m_errProvider
            // 
            this.m_errProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.NeverBlink;
            this.m_errProvider.ContainerControl = this;
            // 
            // CyUuidEditor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flowLayoutPanel);
            this.MinimumSize = new System.Drawing.Size(394, 0);
            this.Name = "CyUuidEditor";
            this.flowLayoutPanel.ResumeLayout(false);
            this.flowLayoutPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_errProvider)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
