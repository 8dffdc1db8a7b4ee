/*
 * Provides a grouped picker for one side of a DMA transfer, made of a capability list, a category
 * list and a base address box. Init fills the capability list with capabilities that have an
 * enabled category holding an enabled location whose direction passes the caller's filter.
 * Choosing a capability refills the categories by the same test and sets the base address from the
 * capability kind. Programmatic refills detach the matching change handler and raise
 * CategoryChanged explicitly instead. Once a combo's selection has changed through its handler,
 * its Tag is set, and from then on refills try to keep the previous selection.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace NorleNo.Device.FitterPSoC.P35.DMAWizard
{
    partial class CyLocationControl : UserControl
    {
        public CyLocationControl()
        {
            InitializeComponent();
            // The error icon sits to the left of the base address box and does not blink.
            m_errorProvider.BlinkStyle = ErrorBlinkStyle.NeverBlink;
            m_errorProvider.SetIconAlignment(m_baseAddressTextBox, ErrorIconAlignment.MiddleLeft);

            m_itemComboBox.DisplayMember = "ItemName";
            m_categoryComboBox.DisplayMember = "Name";

            m_itemComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            m_categoryComboBox.DropDownStyle = ComboBoxStyle.DropDownList;

            m_itemComboBox.SelectedIndexChanged += m_itemComboBox_SelectedIndexChanged;
            m_categoryComboBox.SelectedIndexChanged += m_categoryComboBox_SelectedIndexChanged;
            m_baseAddressTextBox.TextChanged += m_baseAddressTextBox_TextChanged;
        }

        void m_categoryComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Marks that a selection change has happened here, so later refills keep the old
            // category when it is still offered.
            m_categoryComboBox.Tag = true;
            OnCategoryChanged(EventArgs.Empty);
        }

        /// <summary>
        /// Holds the last text typed into the box, kept separately so that a fixed macro shown for
        /// SRAM or peripherals does not erase what the user entered for flash.
        /// </summary>
        string m_userEnteredBaseAddr = string.Empty;
        void m_baseAddressTextBox_TextChanged(object sender, EventArgs e)
        {
            // Runs only for user edits, because UpdateBaseAddress detaches this handler while it
            // writes the text.
            m_userEnteredBaseAddr = BaseAddress;
            UpdateBaseAddrValidity();
        }

        private void UpdateBaseAddrValidity()
        {
            // Only an empty address is an error; the fixed macro names are never empty, so only
            // the editable flash address can be flagged.
            string error = string.Empty;
            if (string.IsNullOrEmpty(BaseAddress))
            {
                error = cyp3fit.DMAWizard_InvalidBaseAddr;
            }

            m_errorProvider.SetError(m_baseAddressTextBox, error);
        }

        /// <summary>
        /// Filter on a location's direction, applied by both Init and UpdateCategory so both lists
        /// agree.
        /// </summary>
        public delegate bool IsValidDirectionDelegate(CyDMADirection dir);

        CyLocationControl.IsValidDirectionDelegate m_isValidDir;
        NorleNo.Common.Db.DeviceDb.Catalog.ICyDcDevice m_device;
        /// <summary>
        /// m_isValidDir must be stored before UpdateCategory runs, because UpdateCategory calls it;
        /// defaultDMACap matters only when the previous selection is not kept.
        /// </summary>
        public void Init(List<CyDMACapability> caps, IsValidDirectionDelegate isValidDir, ICyDcDevice device, CyDMACapability defaultDMACap = null)
        {
            m_device = device;
            m_isValidDir = isValidDir;
            // With the item handler detached, clearing and refilling the list cannot trigger
            // UpdateCategory partway through; UpdateCategory is called once, explicitly, below.
            m_itemComboBox.SelectedIndexChanged -= m_itemComboBox_SelectedIndexChanged;

            // Captured before Clear so it can be matched again in the rebuilt list.
            CyDMACapability old = m_itemComboBox.SelectedItem as CyDMACapability;
            m_itemComboBox.Items.Clear();
            bool addForCap;
            // A capability is listed once, as soon as one enabled category has an enabled location
            // in a valid direction, and addForCap breaks out of both inner loops.
            foreach (CyDMACapability cap in caps)
            {
                addForCap = false;
                foreach (CyDMACategory cat in cap.Categories)
                {
                    if (cat.Enabled)
                    {
                        foreach (CyDMALocation loc in cat.Locations)
                        {
                            if (loc.Enabled && m_isValidDir(loc.Direction))
                            {
                                m_itemComboBox.Items.Add(cap);
                                addForCap = true;
                                break;
                            }
                        }
                        if (addForCap) break;
                    }
                }
            }
            // This must leave a selection, because UpdateCategory and UpdateBaseAddress use
            // SelectedCatability without a null check; falling back to index 0 needs at least one
            // listed capability.
            UpdateSelectedItem(m_itemComboBox, old, defaultDMACap);

            //The Category Selected Index change might not fire, force the update
            UpdateCategory();

            m_itemComboBox.SelectedIndexChanged += m_itemComboBox_SelectedIndexChanged;
        }

        /// <summary>
        /// Macro names written into the box as text for the fixed memory regions.
        /// </summary>
        protected const string CYDEV_FLSHID_BASE = "CYDEV_FLS_BASE";
        protected const string CYDEV_SRAM_BASE = "CYDEV_SRAM_BASE";
        protected const string CYDEV_PERIPH_BASE = "CYDEV_PERIPH_BASE";
        private void UpdateBaseAddress()
        {
            // Detached so that writing the text does not overwrite m_userEnteredBaseAddr.
            m_baseAddressTextBox.TextChanged -= m_baseAddressTextBox_TextChanged;
            CyDMACapability cap = SelectedCatability;
            m_baseAddressTextBox.Enabled = false;
            // The box is editable only for flash on a device where CyDcUtils.IsPSoC3 is false. For
            // example, a user types 0x1000 with flash selected and then picks an SRAM capability:
            // the box shows CYDEV_SRAM_BASE while m_userEnteredBaseAddr keeps 0x1000, and choosing
            // flash again restores it.
            if (cap.IsFlash)
            {
                if (CyDcUtils.IsPSoC3(m_device))
                {
                    BaseAddress = CYDEV_FLSHID_BASE;
                }
                else
                {
                    m_baseAddressTextBox.Enabled = true;
                    BaseAddress = m_userEnteredBaseAddr;
                }
            }
            else if (cap.IsSRAM)
            {
                BaseAddress = CYDEV_SRAM_BASE;
            }
            else
            {
                BaseAddress = CYDEV_PERIPH_BASE;
            }
            UpdateBaseAddrValidity();
            m_baseAddressTextBox.TextChanged += m_baseAddressTextBox_TextChanged;
        }

        void m_itemComboBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Recorded so that later Init calls keep this capability while it is still offered.
            m_itemComboBox.Tag = true;
            UpdateCategory();
        }

        private void UpdateCategory()
        {
            // The category handler is off during the rebuild, so OnCategoryChanged is raised
            // exactly once below rather than for each selection change.
            m_categoryComboBox.SelectedIndexChanged -= m_categoryComboBox_SelectedIndexChanged;
            CyDMACapability cap = SelectedCatability;
            CyDMACategory old = m_categoryComboBox.SelectedItem as CyDMACategory;
            m_categoryComboBox.Items.Clear();
            // Uses the same test as Init, so every listed capability yields at least one category
            // here.
            foreach (CyDMACategory cat in cap.Categories)
            {
                if (cat.Enabled)
                {
                    foreach (CyDMALocation loc in cat.Locations)
                    {
                        if (loc.Enabled && m_isValidDir(loc.Direction))
                        {
                            m_categoryComboBox.Items.Add(cat);
                            break;
                        }
                    }
                }
            }
            // With only one category there is nothing to choose, so the list is hidden.
            m_categoryComboBox.Visible = m_categoryComboBox.Items.Count > 1;
            UpdateSelectedItem(m_categoryComboBox, old);
            OnCategoryChanged(EventArgs.Empty);
            // The base address depends only on the capability, so it is refreshed on every
            // capability change.
            UpdateBaseAddress();
            m_categoryComboBox.SelectedIndexChanged += m_categoryComboBox_SelectedIndexChanged;
        }

        private static void UpdateSelectedItem<T>(ComboBox cb, T oldItem) where T : class, IEquatable<T>
        {
            UpdateSelectedItem<T>(cb, oldItem, null);
        }

        /// <summary>
        /// This makes the combo box selected item be the same as oldItem if possible, else the same as
        /// defaultItem if possible, else it defaults to the index at 0.
        /// </summary>
        private static void UpdateSelectedItem<T>(ComboBox cb, T oldItem, T defaultItem) where T : class, IEquatable<T>
        {
            //Try to update the location with the previously selected location.
            if (cb.Tag != null && oldItem != null)
            {
                // Matching uses IEquatable equality, so an equal object in a rebuilt list is found
                // even when it is a different instance.
                foreach (T newItem in cb.Items)
                {
                    if (newItem.Equals(oldItem))
                    {
                        cb.SelectedItem = newItem;
                        return;
                    }
                }
            }

            if (defaultItem != null)
            {
                foreach (T def in cb.Items)
                {
                    if (def.Equals(defaultItem))
                    {
                        cb.SelectedItem = def;
                        return;
                    }
                }
            }
            cb.SelectedIndex = 0;
        }

        /// <summary>
        /// Null when no capability is selected.
        /// </summary>
        protected CyDMACapability SelectedCatability
        {
            get
            {
                return m_itemComboBox.SelectedItem as CyDMACapability;
            }
        }

        public CyDMACategory SelectedCategory
        {
            get
            {
                return m_categoryComboBox.SelectedItem as CyDMACategory;
            }
        }

        public string BaseAddress
        {
            get
            {
                return m_baseAddressTextBox.Text;
            }
            protected set
            {
                m_baseAddressTextBox.Text = value;
            }
        }

        /// <summary>
        /// True whenever the error provider holds a message for the box, which
        /// UpdateBaseAddrValidity sets only for an empty address.
        /// </summary>
        public bool ContainsErrors
        {
            get
            {
                string error = m_errorProvider.GetError(m_baseAddressTextBox);
                return !string.IsNullOrEmpty(error);
            }
        }

        /// <summary>
        /// Maps the control's Text to the group box caption, and Browsable makes it show in the
        /// designer's property grid.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        public override string Text
        {
            get
            {
                return m_groupBox.Text;
            }
            set
            {
                m_groupBox.Text = value;
            }
        }

        /// <summary>
        /// Guards adding and removing handlers on the backing delegate of CategoryChanged.
        /// </summary>
        private readonly object m_lock = new object();
        private event EventHandler m_categoryChanged;
        public event EventHandler CategoryChanged
        {
            add
            {
                lock (m_lock) { this.m_categoryChanged += value; }
            }
            remove
            {
                lock (m_lock) { this.m_categoryChanged -= value; }
            }
        }

        /// <summary>
        /// Raised when the user picks another category, and once after each capability-driven
        /// refill of the category list.
        /// </summary>
        protected virtual void OnCategoryChanged(EventArgs e)
        {
            CyBasic.RaiseEvent(m_categoryChanged, this, e);
        }
    }
}
