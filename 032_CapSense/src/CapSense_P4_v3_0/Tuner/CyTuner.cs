/*
 * Starts the CapSense tuner from the host's parameter set and hands the edited state back
 * afterwards. LaunchTuner builds the state that every later call depends on, in this order:
 * instance parameters, the component parameter model, preferences and then the automation client.
 * It then blocks in a modal main form. GetParameters reads that state back out, so it needs a
 * LaunchTuner call that got past loading the parameters and preferences. The automation entry
 * points forward to the CyTunerAuto object and report an error until LaunchTuner has created it.
 */
using System;
using System.Windows.Forms;
using Steema.TeeChart;
using CapSense_P4_v3_0.Tuner.Forms;
using NorleNo.CyAutomation;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Tuner;

namespace CapSense_P4_v3_0.Tuner
{
    /// <summary>
    /// The idea of this class is to encapsulate most all the logic
    /// and objects that are needed inside the tuner app, so that
    /// tuner app can have about 0-3 dependencies to outside type
    /// projects.
    /// </summary>
    public sealed class CyTuner : CyTunerProviderBase_v2, ICyAutoGdeTunerBase
    {
        private CyTunerInstParameters m_inst = null;
        private CyTunerAuto m_auto;
        private CyTunerParameters m_packParams;
        private Preferences.CyPreferences m_preferences;

        /// <summary>
        /// The v1 communication interface is refused outright, so only the v2 overload ever opens
        /// the tuner.
        /// </summary>
        public override bool LaunchTuner(CyTunerParams_v1 parameters, ICyTunerCommApi_v1 comm, CyTunerGUIMode_v1 mode)
        {
            return false;
        }

        public override bool LaunchTuner(CyTunerParams_v1 parameters, ICyTunerCommApi_v2 comm, CyTunerGUIMode_v1 mode)
        {
            // A missing parameter is treated the same as "false". The comparison ignores case, so
            // "False" also stops the launch here.
            string isSupported = parameters.GetParameter("IsCapSenseSupported");
            if (isSupported == null || isSupported.ToLowerInvariant() == "false")
            {
                string instanceName = parameters.GetParameter("INSTANCE_NAME");
                if (instanceName == null)
                    instanceName = "ADC_CSD"; 

                MessageBox.Show(String.Format(TunerResources.TunerUnsupported, instanceName), TunerResources.TunerError,
                                MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            CySplashScreen.ShowSplashScreen();
            CySplashScreen.SetMessage(TunerResources.SplashScreenLoadingComponentParameters);

            // The order matters: CyTunerParameters reads through m_inst, and GetParams must run
            // before the model is used. GlobalEditMode is set only after loading, so the loaded
            // values are left as they are.
            m_inst = new CyTunerInstParameters(parameters);
            m_packParams = new CyTunerParameters(m_inst);
            m_packParams.GetParams();
            m_packParams.Settings.GlobalEditMode = true;

            m_preferences = new CapSense_P4_v3_0.Tuner.Preferences.CyPreferences(m_inst);
            m_preferences.Load();
            m_preferences.GlobalEditMode = true;
            
            CySplashScreen.SetMessage(TunerResources.SplashScreenInitializingGuiElements);
            new TChart(this);

            // m_auto is assigned before the modal form opens, so GetValue, SetValue and Close stop
            // returning "not yet initialized" from this point on.
            m_auto = new CyTunerAuto(m_packParams);
            // The handler is attached on every launch and is never removed here.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            CySplashScreen.SetMessage(TunerResources.SplashScreenLoadingGuiElements);
            using (CyMainForm form = new CyMainForm(comm, m_packParams, m_preferences, m_auto))
            {
                // The call blocks until the form closes. The result is true only when the form
                // ends with DialogResult.OK; any other close returns false. The form is disposed
                // either way.
                return form.ShowDialog().Equals(DialogResult.OK);
            }
        }

        /// <summary>
        /// Packs the instance name, the widget data and the four preference strings into a fresh
        /// parameter set. It dereferences m_packParams and m_preferences, so it throws if
        /// LaunchTuner never loaded them.
        /// </summary>
        public override CyTunerParams_v1 GetParameters()
        {
            CyTunerParams_v1 tunerParams = new CyTunerParams_v1();
            tunerParams.SetParameter("INSTANCE_NAME", m_packParams.Settings.InstanceName);
            tunerParams.SetParameter("TunerWidgetData", m_packParams.Settings.WidgetData);
            tunerParams.SetParameter("TunerViewPreferences", m_preferences.TunerViewPreferences);
            tunerParams.SetParameter("TunerLayoutPreferences", m_preferences.TunerLayoutPreferences);
            tunerParams.SetParameter("TunerOptionsPreferences", m_preferences.TunerOptionsPreferences);
            tunerParams.SetParameter("TunerTouchpadPreferences", m_preferences.TunerTouchpadPreferences);


            return tunerParams;    
        }

        /// <summary>
        /// value is set to null when no automation client exists, so callers always receive an
        /// assigned out value.
        /// </summary>
        public CyAutoErr GetValue(string cmdLine, out string value)
        {
            if (m_auto != null) return m_auto.GetValue(cmdLine, out value);
            value = null;
            return new CyAutoErr("Automation client not yet initialized");
        }

        public CyAutoErr SetValue(string cmdLine, string value)
        {
            if (m_auto != null) return m_auto.SetValue(cmdLine, value);
            return new CyAutoErr("Automation client not yet initialized");
        }

        public CyAutoErr Close()
        {
            // Sends the Close command with an empty value and no arguments.
            if (m_auto != null) return m_auto.SetValue(CyEAutoCmdId.Close);
            return new CyAutoErr("Automation client not yet initialized");
        }

        /// <summary>
        /// Resolves a failed assembly load by returning an assembly already loaded in the same
        /// AppDomain whose full name matches exactly. It returns null otherwise, which lets the
        /// load fail as it normally would.
        /// </summary>
        private System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            AppDomain appDomain = (AppDomain)sender;
            foreach (System.Reflection.Assembly asmbly in appDomain.GetAssemblies())
            {
                if (asmbly.FullName == args.Name)
                    return asmbly;
            }
            return null;
        }
    }
}
