/*
 * Bundles one tuner with the communication channel and automation object built for it, and hands
 * all three to the code that drives the tuner. The constructor builds CyCommunication from the
 * given API and tuner before CyTunerAuto, which receives this instance. GetParameters packs the
 * instance name, widget data and preference strings into a new parameter set. CloseCommunication
 * shuts the channel down.
 */
using System;

using CapSense.Tuner.Communication;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Tuner;
using NorleNo.Extensions.Common;

namespace CapSense.Tuner
{
    #region Tuner Framework
    public class CyTunerFramework
    {
        #region Fields
        private readonly CyTuner m_tuner;
        private readonly CyCommunication m_communication;
        private readonly CyTunerAuto m_auto;
        #endregion

        #region Ctors
        public CyTunerFramework(CyTuner tuner, ICyTunerCommApi_v2 commApi)
        {
            m_tuner = tuner;
            m_communication = new CyCommunication(commApi, tuner);
            m_auto = new CyTunerAuto(this);
        }
        #endregion

        #region Properties
        public CyTuner Tuner
        {
            get { return m_tuner; }
        }

        public CyCommunication Communication
        {
            get { return m_communication; }
        }

        public CyTunerAuto Auto
        {
            get { return m_auto; }
        }

        public ICyMessageHost Host { get; set; }

        public bool IsAutomationMode { get; set; }
        #endregion

        #region Auto Events
        public EventHandler<CyAutoCmdEventArgs> AutoCmdSent;

        /// <summary>
        /// Raises AutoCmdSent with this framework as sender; with no handler attached nothing
        /// happens.
        /// </summary>
        public void OnAutoCmdSent(CyAutoCmdEventArgs e)
        {
            if (AutoCmdSent != null)
                AutoCmdSent.Invoke(this, e);
        }
        #endregion

        #region Methods
        public CyTunerParams_v1 GetParameters()
        {
            CyTunerParams_v1 parameters = new CyTunerParams_v1();

            parameters.SetParameter("INSTANCE_NAME", m_tuner.Settings.InstanceName);
            parameters.SetParameter("TunerWidgetData", m_tuner.InitialParameters.Settings.WidgetData);

            // Commit copies only the stored preference strings, so CyPreferences.Save must run
            // before this for current edits to be included.
            m_tuner.Preferences.Commit(parameters);
            return parameters;
        }

        public void CloseCommunication()
        {
            // Stopping comes before disconnecting, and each step is skipped when the channel is
            // already in that state.
            if (m_communication.IsRunning)
                m_communication.Stop();
            if (m_communication.IsConnected)
                m_communication.Disconnect();
        }
        #endregion
    }
    #endregion
}
