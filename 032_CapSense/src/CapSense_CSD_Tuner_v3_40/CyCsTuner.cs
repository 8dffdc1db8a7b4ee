/*
 * Serves as the tuner provider. Only the LaunchTuner overload that takes the v2 communication
 * interface opens the tuning window; the v1 overload returns false. GetParameters returns the
 * parameters wrapped by the latest v2 launch.
 */
using NorleNo.Extensions.Tuner;
using NorleNo.Extensions.Gde;
using System.Windows.Forms;
using CapSense_CSD_v3_40;
using Steema.TeeChart;

namespace CapSense_CSD_Tuner_v3_40
{
    public class CyCsTuner : CyTunerProviderBase_v2
    {
        CyCSTunerInstParameters m_inst;
        public CyCsTuner()  { }
        public override CyTunerParams_v1 GetParameters()        
         {
            return m_inst.TunerParameters;
        }
        public override bool LaunchTuner(CyTunerParams_v1 parameters, ICyTunerCommApi_v1 comm, CyTunerGUIMode_v1 mode)
        {
            return false;
        }

        public override bool  LaunchTuner(CyTunerParams_v1 parameters, ICyTunerCommApi_v2 comm, CyTunerGUIMode_v1 mode)
        {
            TChart dummy = new TChart(this);
            m_inst = new CyCSTunerInstParameters(parameters);
            CyCSTunerParameters param = new CyCSTunerParameters();
            param.m_edit = m_inst;
            param.GetParams(m_inst);
            param.m_globalEditMode = true;
            using (CyMainForm form = new CyMainForm(comm, param))
            {
                var res = form.ShowDialog();
                // Runs after the modal dialog closes, whatever its result. The return value alone
                // tells the caller whether the user confirmed with OK.
                param.SetCommitParams(null, null);
                return res == DialogResult.OK; 
            }
        }
    }
}
