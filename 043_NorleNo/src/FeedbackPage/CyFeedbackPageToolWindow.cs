/*
 * Dockable tool window that hosts the feedback control and passes each automation call through to
 * it. The control is created lazily on first use: activation, a manual open or any Auto* call
 * creates it and adds it to the window. The autoOpen flag from the plugin decides whether the
 * window is forced shown or closed on start.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Dock;
using NorleNo.Device.FitLib.Models;
using NorleNo.Framework;
using ActiproSoftware.ComponentModel;
using NorleNo.Common.Base;

namespace NorleNo.FeedbackPage
{
    public class CyFeedbackPageToolWindow : CyToolWindow
    {
        #region Members
        /// <summary>
        /// Every access goes through Value, so the first member touched creates and adds the
        /// control exactly once.
        /// </summary>
        Lazy<CyFeedbackPageControl> m_lazyControl;
        /// <summary>
        /// Set once in the constructor from the plugin's timing, build, registration and opt-out
        /// checks.
        /// </summary>
        private readonly bool m_autoOpen;
        #endregion

        /// <summary>
        /// Calling any Auto* member creates the control even if the window was never shown.
        /// </summary>
        internal IEnumerable<string> AutoGetDisplayedCompNames()
        {
            return m_lazyControl.Value.AutoGetDisplayedCompNames();
        }

        internal CyErr AutoShowMe5NewComponentsToRate()
        {
            return m_lazyControl.Value.AutoShowMe5NewComponentsToRate();
        }

        internal CyErr AutoSetDoNotShowAgain(bool value)
        {
            return m_lazyControl.Value.AutoSetDoNotShowAgain(value);
        }
        internal bool AutoGetAllowGaldeniaToContact()
        {
            return m_lazyControl.Value.AutoGetAllowGaldeniaToContact();
        }
        internal CyErr AutoSetAllowGaldeniaToContact(bool value)
        {
            return m_lazyControl.Value.AutoSetAllowGaldeniaToContact(value);
        }

        internal string AutoGetEmailPhone()
        {
            return m_lazyControl.Value.AutoGetEmailPhone();
        }

        internal CyErr AutoSetEmailPhone(string emailPhone)
        {
            return m_lazyControl.Value.AutoSetEmailPhone(emailPhone);
        }

        internal CyErr AutoSetScore(string componentName, int score)
        {
            return m_lazyControl.Value.AutoSetScore(componentName, score);
        }

        internal int AutoGetScore(string componentName)
        {
            return m_lazyControl.Value.AutoGetScore(componentName);
        }

        internal CyErr AutoSetFeedback(string componentName, string feedback)
        {
            return m_lazyControl.Value.AutoSetFeedback(componentName, feedback);
        }

        internal string AutoGetFeedback(string componentName)
        {
            return m_lazyControl.Value.AutoGetFeedback(componentName);
        }

        internal CyErr AutoSubmitNps(bool reallySendSurvey)
        {
            return m_lazyControl.Value.AutoSubmitNps(reallySendSurvey);
        }

        #region Properties
        /// <summary>
        /// Exactly one of these two is true, so the window is either forced open or forced closed
        /// on start.
        /// </summary>
        public override bool AlwaysCloseOnStart
        {
            get { return !m_autoOpen; }
        }

        public override bool AlwaysShowOnStart
        {
            get { return m_autoOpen; }
        }
        #endregion

        #region Constructor
        public CyFeedbackPageToolWindow(NorleNoFramework framework, CyUniqueID key, string text, bool autoOpen)
            : base(framework, key, text)
        {
            this.AddHelp("Feedback.htm");

            // The lazy factory keeps the control and its component list from being built until the
            // window is first needed.
            m_lazyControl = new Lazy<CyFeedbackPageControl>(CreateFeedbackPageControl);
            m_autoOpen = autoOpen;
            // Keeps the window as a docked tool window; it cannot become a document tab.
            this.CanBecomeDocument = DefaultableBoolean.False;
            GlobalDefaultDockInfo = new CyDefaultDockInfo(ToolWindowState.Docked);
        }

        #endregion

        #region Methods
        /// <summary>
        /// Fills the window and adds itself to Controls, so it must only run through the Lazy value
        /// to avoid adding a second control.
        /// </summary>
        private CyFeedbackPageControl CreateFeedbackPageControl()
        {
            CyFeedbackPageControl control = new CyFeedbackPageControl();
            control.Dock = DockStyle.Fill;
            this.Controls.Add(control);
            return control;
        }

        /// <summary>
        /// Reading Value makes sure the control exists before base activation runs.
        /// </summary>
        protected override void OnActivating(TabbedMdiWindowEventArgs e)
        {
            CyFeedbackPageControl control = m_lazyControl.Value;
            base.OnActivating(e);
        }

        /// <summary>
        /// The displayed components are refreshed on every activation, so each time the window is
        /// shown the list is drawn again.
        /// </summary>
        protected override void OnActivated(TabbedMdiWindowEventArgs e)
        {
            m_lazyControl.Value.RefreshCompsToDisplay();
            base.OnActivated(e);
        }
        #endregion

        /// <summary>
        /// Refreshes before activating so a manual open shows a new set of components.
        /// </summary>
        public void ManuallyOpenToolwindow()
        {
            m_lazyControl.Value.RefreshCompsToDisplay();
            UserActivate();
        }
    }
}
