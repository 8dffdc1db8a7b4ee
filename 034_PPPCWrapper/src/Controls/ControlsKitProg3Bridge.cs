/*
 * Holds the I2C and SPI settings panels for a bridge device and exposes them through adapter
 * objects. The copy constructor moves every selection from an existing instance into a new form.
 * GetAllControls builds the two adapters once and caches them. UpdateSpiFrequencies hands a new
 * frequency list to the SPI adapter, so GetAllControls must run before it because that call
 * creates the list it walks.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace PP_PC_Wrapper.Controls
{
    public partial class ControlsKitProg3Bridge : Form
    {
        /// <summary>
        /// Stays null until GetAllControls runs; after that, every call returns this same list, so
        /// the adapters are created once per form.
        /// </summary>
        private List<IControlAdapter> m_controlAdapter = null;

        //--------------------------------------------------------------------------------------------------------------

        public ControlsKitProg3Bridge()
        {
            // Creates all the child controls, so it must come before any control is touched below.
            InitializeComponent();

            // Default SPI frequency selection
            cbFreq.SelectedIndex = 0;
        }

        //--------------------------------------------------------------------------------------------------------------

        /// <summary>
        /// Constructor that takes an old control and copies its state
        /// </summary>
        /// <param name="oldControl">The old control to copy from</param>
        public ControlsKitProg3Bridge(ControlsKitProg3Bridge oldControl)
        {
            // The copied values are written into the designer defaults, so InitializeComponent has
            // to run first.
            InitializeComponent();

            // Copy I2C settings
            this.rb1MHz.Checked = oldControl.rb1MHz.Checked;
            this.rb400K.Checked = oldControl.rb400K.Checked;
            this.rb100K.Checked = oldControl.rb100K.Checked;
            this.rb50K.Checked = oldControl.rb50K.Checked;
            this.rbPowerOn_I2C.Checked = oldControl.rbPowerOn_I2C.Checked;
            this.rbPowerOff_I2C.Checked = oldControl.rbPowerOff_I2C.Checked;
            // An index of -1 on the old control carries over as no selection, which is also the
            // designer's default for this dropdown.
            this.cbVoltage_I2C.SelectedIndex = oldControl.cbVoltage_I2C.SelectedIndex;

            // Copy SPI settings
            this.rbInt_SPI.Checked = oldControl.rbInt_SPI.Checked;
            this.rbExt_SPI.Checked = oldControl.rbExt_SPI.Checked;
            this.rbMSB.Checked = oldControl.rbMSB.Checked;
            this.rbLSB.Checked = oldControl.rbLSB.Checked;
            this.rbMode00.Checked = oldControl.rbMode00.Checked;
            this.rbMode01.Checked = oldControl.rbMode01.Checked;
            this.rbMode02.Checked = oldControl.rbMode02.Checked;
            this.rbMode03.Checked = oldControl.rbMode03.Checked;
            
            // Copy SPI frequencies
            this.cbFreq.Items.Clear();
            // The items are copied rather than left as the designer's list, so a list that differs
            // from the designer's default is carried over.
            foreach (var item in oldControl.cbFreq.Items)
            {
                this.cbFreq.Items.Add(item);
            }
            // Set after the copy so the index refers to the same position in the new item list.
            this.cbFreq.SelectedIndex = oldControl.cbFreq.SelectedIndex;
        }

        //--------------------------------------------------------------------------------------------------------------

        public List<IControlAdapter> GetAllControls()
        {
            if (m_controlAdapter == null)
            {
                m_controlAdapter = new List<IControlAdapter>();
                // Both adapters wrap this form: the I2C adapter first, then the SPI adapter.
                m_controlAdapter.Add(new AdapterKitProg3I2C(this));
                m_controlAdapter.Add(new AdapterKitProg3SPI(this));
            }

            return m_controlAdapter;
        }

        //--------------------------------------------------------------------------------------------------------------
        
        /// <summary>
        /// Updates the SPI frequency dropdown with new frequency values if supported
        /// </summary>
        /// <param name="frequenciesList">List of new frequencies</param>
        public void UpdateSpiFrequencies(List<int> frequenciesList)
        {
            // A null or empty list leaves the dropdown unchanged.
            if (frequenciesList == null || frequenciesList.Count == 0)
            {
                return;
            }
            
            foreach (var adapter in m_controlAdapter)
            {
                // Only the SPI adapter receives the list; the I2C adapter is skipped.
                if (adapter is AdapterKitProg3SPI spiAdapter)
                {
                    spiAdapter.UpdateSpiFrequencies(frequenciesList);
                }
            }
        }
    }
}
