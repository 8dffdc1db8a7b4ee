/*
 * Windows form holding the SWD settings controls: one supply choice among 5.0, 3.3, 2.5 and 1.8 V,
 * whose Tags hold the millivolt values, or External (Tag "0"), plus the Reset or Power Cycle
 * acquire mode. It can be cloned from another instance and is exposed to callers through a cached
 * adapter list.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace PP_PC_Wrapper.Controls
{
    public partial class ControlsMiniProg4 : Form
    {
        private List<IControlAdapter> m_controlAdapter;

        public ControlsMiniProg4()
        {
            InitializeComponent();
        }


        /// <summary>
        /// Checking a radio button clears its siblings in the same group, so copying each state in
        /// turn leaves exactly the old form's choice. The Enabled state of rbExt_SWD is not copied
        /// because a data binding ties it to rbReset_SWD.Checked.
        /// </summary>
        public ControlsMiniProg4( ControlsMiniProg4 oldControl )
        {
            InitializeComponent();

            rb50V_SWD.Checked = oldControl.rb50V_SWD.Checked;
            rb33V_SWD.Checked = oldControl.rb33V_SWD.Checked;
            rb25V_SWD.Checked = oldControl.rb25V_SWD.Checked;
            rb18V_SWD.Checked = oldControl.rb18V_SWD.Checked;
            rbExt_SWD.Checked = oldControl.rbExt_SWD.Checked;

            rbReset_SWD.Checked = oldControl.rbReset_SWD.Checked;
            rbPowerCycle_SWD.Checked = oldControl.rbPowerCycle_SWD.Checked;
            // Needed because the designer starts Power Cycle disabled.
            rbPowerCycle_SWD.Enabled = oldControl.rbPowerCycle_SWD.Enabled;
            
        }

        //returns list of "controls" adapters which abstracts the interface between the form controls and the programmer
        public List<IControlAdapter> GetAllControls()
        {
            // The list is built on the first call and cached, so later calls share one adapter.
            return m_controlAdapter ?? ( m_controlAdapter = new List<IControlAdapter> 
                                        { 
                                          new AdapterMiniProg4SWD( this )       // SWD settings page
                                        } );


        }
    }
}
