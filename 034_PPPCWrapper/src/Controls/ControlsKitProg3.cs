/*
 * Windows form holding the SWD settings controls: power ON/OFF, a supply voltage from 1.8 to 5.0,
 * and the Reset acquire mode. It can be cloned from another instance, and it exposes its controls
 * to callers only through a cached list of adapters.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace PP_PC_Wrapper.Controls
{
    public partial class ControlsKitProg3 : Form
    {
        private List<IControlAdapter> m_controlAdapter;

        public ControlsKitProg3()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Runs InitializeComponent first so the controls exist, then copies the other form's
        /// choices; an empty voltage selection (SelectedIndex -1) carries over as empty.
        /// </summary>
        public ControlsKitProg3( ControlsKitProg3 oldControl )
        {
            InitializeComponent();

            rbPowerOn_SWD.Checked   = oldControl.rbPowerOn_SWD.Checked;
            rbPowerOff_SWD.Checked  = oldControl.rbPowerOff_SWD.Checked;

            rbReset_SWD.Checked     = oldControl.rbReset_SWD.Checked;
            cbVoltage_SWD.SelectedIndex = oldControl.cbVoltage_SWD.SelectedIndex;
        }


        //returns list of "controls" adapters which abstracts the interface between the form controls and the programmer
        public List<IControlAdapter> GetAllControls()
        {
            // The list is built on the first call and stored in m_controlAdapter, so every later
            // call returns the same list and adapter instance.
            return m_controlAdapter ?? ( m_controlAdapter = new List<IControlAdapter> 
                                        { 
                                          new AdapterKitProg3SWD( this )   // SWD settings page
                                        } );
        }
    }
}
