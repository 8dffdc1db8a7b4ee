/*
 * Serves as the host's entry point to the tuner. It checks the instance parameters, builds a
 * CyTuner and a CyTunerFramework around the communication API, and shows the main form modally
 * behind a splash screen. The framework is stored in a field so GetParameters and the automation
 * GetValue, SetValue and Close calls can use it afterwards, which means LaunchTuner must have run
 * first. The overload that takes the older communication interface always returns false.
 */
using System;
using System.Reflection;
using System.Drawing.Design;
using System.Windows.Forms;

using NorleNo.Extensions.Tuner;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using NorleNo.CyAutomation;

using CapSense.Tuner.Utils;

namespace CapSense.Tuner
{
    public sealed class CyTunerProvider : CyTunerProviderBase_v2, ICyAutoGdeTunerBase
    {
        private CyTunerFramework m_fwk;

        public override bool LaunchTuner(CyTunerParams_v1 parameters, ICyTunerCommApi_v1 comm, CyTunerGUIMode_v1 mode)
        {
            return false;
        }

        public override bool LaunchTuner(CyTunerParams_v1 parameters, ICyTunerCommApi_v2 comm, CyTunerGUIMode_v1 mode)
        {
            // A missing instance name ends the launch with false and no message.
            var instanceName = parameters.GetParameter("INSTANCE_NAME");
            if (instanceName == null) return false;
            var widgetData = parameters.GetParameter("WidgetData");
            var totalAdcChannels = parameters.GetParameter("AdcTotalChannels");
            var adcSupported = parameters.GetParameter("IsAdcSupported");
            // Refuses to launch, showing an error box, when there is no widget data but the
            // component reports ADC support with a nonzero channel count. Lowercasing makes the
            // "true" comparison case-insensitive.
            if (string.IsNullOrEmpty(widgetData) && totalAdcChannels.ToLowerInvariant() != "0" &&
                adcSupported.ToLowerInvariant() == "true")
            {
                MessageBox.Show(string.Format(TunerResources.TunerUnsupported, instanceName), TunerResources.TunerError,
                    MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            var splash = new CySplashScreen();
            splash.ShowSplashScreen();
            splash.SetMessage(TunerResources.SplashScreenLoadingComponentParameters);

            CyTuner tuner = new CyTuner(parameters);

            m_fwk = new CyTunerFramework(tuner, comm);

            splash.SetMessage(TunerResources.SplashScreenInitializingGuiElements);

            var chart1 = new Steema.TeeChart.TChart(this);

            // Each launch adds another subscription, because the handler is attached with += on
            // every call.
            AppDomain.CurrentDomain.AssemblyResolve += CurrentDomain_AssemblyResolve;

            splash.SetMessage(TunerResources.SplashScreenLoadingGuiElements);
            using (var main = new CyMainForm(m_fwk))
            {
                // The splash screen stays up until the main form is first shown, which covers the
                // time spent building and loading it.
                main.Shown += (sender, e) =>
                {
                    splash.CloseSplashScreen();
                };
                // The form is disposed once the dialog closes, and the launch succeeds only when
                // the dialog returns OK.
                return main.ShowDialog().Equals(DialogResult.OK);
            }
        }

        public override CyTunerParams_v1 GetParameters()
        {
            return m_fwk.GetParameters();
        }

        /// <summary>
        /// Retrieves a value in textual form through the automation handler.
        /// </summary>
        /// <param name="cmdLine">Colon-delimited automation command.</param>
        /// <param name="value">Value retrieved.</param>
        /// <returns>Success/Fail/Not Applicable</returns>
        public CyAutoErr GetValue(string cmdLine, out string value)
        {
            return m_fwk.Auto.GetValue(cmdLine, out value);
        }

        /// <summary>
        /// Sends a value in textual form through the automation handler.
        /// </summary>
        /// <param name="cmdLine">Colon-delimited automation command.</param>
        /// <param name="value">Value to send.</param>
        /// <returns>Success/Fail/Not Applicable</returns>
        public CyAutoErr SetValue(string cmdLine, string value)
        {
            return m_fwk.Auto.SetValue(cmdLine, value);
        }

        /// <summary>
        /// Closes the GDE application
        /// </summary>
        /// <returns>Success/Fail/Not Applicable</returns>
        public CyAutoErr Close()
        {
            return m_fwk.Auto.Close();
        }

        /// <summary>
        /// Looks for an already loaded assembly in the requesting domain whose full name matches
        /// the request exactly, and returns null when none matches.
        /// </summary>
        private System.Reflection.Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            AppDomain thisDomain = (AppDomain)sender;

            foreach (Assembly assembly in thisDomain.GetAssemblies())
            {
                if (assembly.FullName == args.Name)
                    return assembly;
            }
            return null;
        }
    }
}
