/*
 * Ties a feedback tool window and an achievement-based survey prompt into the framework as a
 * plugin. Init registers the plugin as achievement supporter, loads saved points and, in graphical
 * mode only, builds the tool window, merges its menu command and hooks the main form's first Shown
 * event. GetRandomComponentsForDisplay picks unsurveyed components to rate, and Submit sends
 * ratings and marks those components surveyed. Achievement points build up in a locked counter;
 * once they reach the threshold, a survey offer is shown, and Closing saves the total back to
 * settings. The Auto* methods let automation read model and settings values, each returning a
 * CyErr when the model cannot be created.
 */
using ActiproSoftware.UIStudio.Bar;
using NorleNo.CyAutomation;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitLib.Models;
using NorleNo.Framework;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Runtime.InteropServices;
using LanmeFen;
using System.Windows.Forms;
using System.Text;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.FeedbackPage
{
    [Guid("279a374f-99bb-478b-83b4-831f8474bf17")]
    public class CyFeedbackPagePlugin : ICyPlugin
                                      , ICyCommandTarget
                                      , ICyAchievementSupport
                                      
    {
        #region Fields
        //Shows 5 comps at a time
        const byte DISPLAY_COUNT = 5;
        /// <summary>
        /// One id links the menu button, the handler registered in Init and the IsValid check, so
        /// all three must use this same value.
        /// </summary>
        readonly static CyCommandID m_viewFeedbackPageId = CyCommandID.ObtainID("View", "Feedback");
        NorleNoFramework m_framework;

        /// <summary>
        /// Stays null when Init returns early in non-graphical mode.
        /// </summary>
        CyFeedbackPageToolWindow m_feedbackPage;
        #endregion
        /// <summary>
        /// Copies the model's names into a new list, so the caller's list is separate from the
        /// model's collection; a null model yields an error result instead.
        /// </summary>
        public CyRsltOrErr<List<string>> AutoGetAllCompNames()
        {
            CyFeedbackPageModel model = CyFeedbackPageModel.Create();
            if (model == null) return new CyRsltOrErr<List<string>>(new CyErr("Unable to access file."));
            return new CyRsltOrErr<List<string>>(new List<string>(model.ComopnentSurveyDataNames));
        }

        public CyFeedbackPageToolWindow AutoToolWindow
        {
            get { return m_feedbackPage; }
        }

        public void AutoOpenToolwindow()
        {
            ManuallyOpenToolwindow();
        }

        /// <summary>
        /// Like the other Auto getters, this builds a fresh model per call, so each call sees
        /// whatever the model loads at that moment.
        /// </summary>
        public CyRsltOrErr<CyAutoComponentNpsCategory> AutoGetCategory()
        {
            CyFeedbackPageModel model = CyFeedbackPageModel.Create();
            if (model == null) return new CyRsltOrErr<CyAutoComponentNpsCategory>(new CyErr("Unable to access file."));
            return new CyRsltOrErr<CyAutoComponentNpsCategory>(model.SurveyCategory);
        }

        public CyRsltOrErr<DateTime> AutoGetLastSurveyTime()
        {
            CyFeedbackPageModel model = CyFeedbackPageModel.Create();
            if (model == null) return new CyRsltOrErr<DateTime>(new CyErr("Unable to access file."));
            return new CyRsltOrErr<DateTime>(model.LastSurveyAutoOpenedTime);
        }

        /// <summary>
        /// Fails with "Component name not found." when TryGetValue misses, rather than returning
        /// false.
        /// </summary>
        public CyRsltOrErr<bool> AutoGetIsSurveyed(string compName)
        {
            CyFeedbackPageModel model = CyFeedbackPageModel.Create();
            if (model == null) return new CyRsltOrErr<bool>(new CyErr("Unable to access file."));
            CyFeedbackCompData data;
            if (!model.TryGetValue(compName, out data))
                return new CyRsltOrErr<bool>(new CyErr("Component name not found."));
            return new CyRsltOrErr<bool>(data.IsSurveyed);
        }

        public CyRsltOrErr<uint> AutoGetCount(string compName)
        {
            CyFeedbackPageModel model = CyFeedbackPageModel.Create();
            if (model == null) return new CyRsltOrErr<uint>(new CyErr("Unable to access file."));
            CyFeedbackCompData data;
            if (!model.TryGetValue(compName, out data))
                return new CyRsltOrErr<uint>(new CyErr("Component name not found."));
            return new CyRsltOrErr<uint>(data.Count);
        }

        public bool AutoGetDoNotAskMeAgain()
        {
            return FeedbackPageSettings.UserOptOut;
        }

        public CyRsltOrErr<string> AutoGetUrl(string compName)
        {
            CyFeedbackPageModel model = CyFeedbackPageModel.Create();
            if (model == null) return new CyRsltOrErr<string>(new CyErr("Unable to access file."));
            CyFeedbackCompData data;
            if (!model.TryGetValue(compName, out data))
                return new CyRsltOrErr<string>(new CyErr("Component name not found."));
            return new CyRsltOrErr<string>(data.URL);
        }

        #region Properties
        /// <summary>
        /// Filled from the registration username in Init and refilled in ManuallyOpenToolwindow;
        /// empty means the user is not registered.
        /// </summary>
        public string UserEmail
        {
            get;
            private set;
        }

        public CyPluginInfo PluginInfo { get; private set; }
        #endregion

        #region Constructor
        /// <summary>
        /// The plugin Guid comes from the type's Guid attribute, and the version comes from the
        /// containing assembly.
        /// </summary>
        public CyFeedbackPagePlugin()
        {
            Type t = typeof(CyFeedbackPagePlugin);
            PluginInfo = new CyPluginInfo(t, t.GUID, CyPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(t))
                                          , "Feedback Plugin", "Example Devices Inc.", "Add a feedback page to the framework");
        }
        #endregion

        #region Methods
        public void Init(NorleNoFramework framework)
        {
            m_framework = framework;
            
            // Done before the graphical check, so achievement logging works even when the rest of
            // Init is skipped.
            m_framework.SetAchievementSupporter(this);

            if (!CyApp.GetCurrentApp().IsGraphical)
                return;

            UserEmail = CyRegistration.GetUsername(CyApp.UserRegistrationID);

            // When a survey period has come round, the surveyed flags are reset even if auto-open
            // is later vetoed, so every component becomes eligible to rate again.
            bool timeToOpen = CyFeedbackPageModel.GetIsTimeToAutoOpenSurvey();
            if (timeToOpen)
                CyFeedbackPageModel.ClearSurveyedFlags();
            // The window shows itself on start only for a non-developer build, a registered user
            // and no opt-out; this flag drives the window's AlwaysShowOnStart and
            // AlwaysCloseOnStart.
            bool autoOpen = timeToOpen
                            && !CyApp.IsDeveloperBuild
                            && !string.IsNullOrEmpty(UserEmail)
                            && !FeedbackPageSettings.UserOptOut;

            m_feedbackPage = new CyFeedbackPageToolWindow(m_framework, new CyUniqueID("CyFeedbackPageToolWindow", PluginInfo.Guid, "Component Feedback"), "Feedback", autoOpen);
            var cmd = CyButtonCommand.Obtain(m_framework, m_viewFeedbackPageId, "&Component Feedback");
            CyMenuBar CyMenuBar = new CyMenuBar("Component Feedback Menu");

            // Builds View > Other Windows > Component Feedback as nested popup links and asks the
            // framework to merge that menu bar into its own; the casts assume both framework
            // commands are popup buttons.
            CyPopupButtonCommand viewCmd = (CyPopupButtonCommand)m_framework.GetCommand(NorleNoFramework.MenuViewId);
            BarPopupButtonLink viewLink = new BarPopupButtonLink(viewCmd);
            CyPopupButtonCommand tlCmd = (CyPopupButtonCommand)m_framework.GetCommand(NorleNoFramework.MenuOtherWindowsId);
            BarPopupButtonLink tlLink = new BarPopupButtonLink(tlCmd);
            
            tlLink.CommandLinks.Add(cmd.CreateCommandLink());
            viewLink.CommandLinks.Add(tlLink);
            CyMenuBar.CommandLinks.Add(viewLink);
            m_framework.RequestMenuMerge(CyMenuBar);
            
            m_framework.RegisterCommandHandler(m_viewFeedbackPageId, this, ViewFeedbackPageClicked);
            InitAchievmentPoints();
            // Hooks only the first Shown event, because Form_Shown unsubscribes itself, so the
            // survey check runs once per session.
            if (m_framework.Form != null)
                m_framework.Form.Shown += Form_Shown;
        }

        /// <summary>
        /// Runs after all plugins load, so the automation app exists to take the component NPS
        /// registration.
        /// </summary>
        public void PostPluginsLoadedInit()
        {
            m_framework.AutomationApp.RegisterComponentNps(new CyAutoGdeComponentNps(m_framework, this));
        }

        /// <summary>
        /// Saves the points before closing.
        /// </summary>
        public CyClosingResult Closing()
        {
            SaveAchivementPoints();
            return CyClosingResult.CanClose;
        }

        public void Closed()
        {
        }

        /// <summary>
        /// Looks the plugin up in the app's data repository by its Guid string; returns null if
        /// there is no current app, no entry, or an entry of another type.
        /// </summary>
        public static CyFeedbackPagePlugin GetAppPlugin()
        {
            Guid pluginId = typeof(CyFeedbackPagePlugin).GUID;
            object plugin = null;
            CyApp app = CyApp.GetCurrentApp();

            if (app != null)
            {
                app.DataRepository.TryGetValue(pluginId.ToString(), out plugin);
            }
            return plugin as CyFeedbackPagePlugin;
        }

        /// <summary>
        /// Just runs the handler directly, with no extra checks or threading.
        /// </summary>
        public void Execute(EventHandler<CyCommandClickedEventArgs> handler, object sender, CyCommandClickedEventArgs e)
        {
            handler(sender, e);
        }

        /// <summary>
        /// Accepts only the feedback view command.
        /// </summary>
        public bool IsValid(CyCommandID commandId)
        {
            return commandId == m_viewFeedbackPageId;
        }

        /// <summary>
        /// Fetched from CyApp on each access, so each read and write goes through AquireSettings.
        /// </summary>
        static Properties.CyFeedbackPageSettings FeedbackPageSettings
        {
            get
            {
                return CyApp.AquireSettings<Properties.CyFeedbackPageSettings>();
            }
        }

        private void ViewFeedbackPageClicked(object sender, CyCommandClickedEventArgs e)
        {
            ManuallyOpenToolwindow();
        }

        /// <summary>
        /// Re-reads the username first; if it is still empty, shows the registration-required
        /// message and forces the registration dialog, then reads it again.
        /// </summary>
        private void ManuallyOpenToolwindow()
        {
            //Force registration
            if (string.IsNullOrEmpty(UserEmail))
                UserEmail = CyRegistration.GetUsername(CyApp.UserRegistrationID);
            if (string.IsNullOrEmpty(UserEmail))
            {
                MessageCatalog.RegisterRequired(CyApp.CurrentMsgMgr);
                CyApp curApp = CyApp.GetCurrentApp();
                CyRegistration.ForceDisplayDialog(curApp.AppForm, curApp.AppProductName, curApp.AppVersionText,
                    CyApp.UserRegistrationID, m_framework.DataCollectionInfo, curApp.AppForm != null ? curApp.AppForm.Icon : null);
                UserEmail = CyRegistration.GetUsername(CyApp.UserRegistrationID);
            }
            
            // If the user cancels registration, the window silently stays closed.
            if (!string.IsNullOrEmpty(UserEmail))
                m_feedbackPage.ManuallyOpenToolwindow();
        }

        /// <summary>
        /// Filters to unsurveyed components, drops excluded ones, keeps the 20 with the highest
        /// Count, doubles preferred entries, then draws at random until DISPLAY_COUNT distinct
        /// names are picked or the pool runs out. Returns an empty list when the model cannot be
        /// created.
        /// </summary>
        public List<CyFeedbackCompData> GetRandomComponentsForDisplay(List<CyFeedbackCompData> excludeComps)
        {
            CyFeedbackPageModel model = CyFeedbackPageModel.Create();
            if (model == null) return new List<CyFeedbackCompData>();

            List<CyFeedbackCompData> rtnComps = new List<CyFeedbackCompData>();


            foreach (CyFeedbackCompData data in model.ComopnentSurveyDataValues)
            {
                if (!data.IsSurveyed)
                    rtnComps.Add(data);
            }

            if (excludeComps != null)
            {
                foreach (var data in excludeComps)
                    rtnComps.Remove(data);
            }

            // Sorts by Count in descending order, so the top-20 cut keeps the most counted
            // components.
            rtnComps.Sort((d1, d2) => d2.Count.CompareTo(d1.Count));


            //get top 20
            if (rtnComps.Count > 20)
                rtnComps.RemoveRange(20, rtnComps.Count - 20);

            //add preferred comps a second time to raise their odds
            {
                // Copies are collected separately so rtnComps is not changed while it is being
                // enumerated. For example, 20 kept with 3 preferred gives a pool of 23 entries, so
                // the preferred ones are twice as likely to be drawn.
                List<CyFeedbackCompData> movedCompData = new List<CyFeedbackCompData>();
                foreach (CyFeedbackCompData data in rtnComps)
                {
                    CyCompName compName = new CyCompName(data.ComponentName);
                    if (Array.IndexOf<string>(CySystemComponents.NPS_PREFERED_COMPS, compName.BaseName) >= 0)
                        movedCompData.Add(new CyFeedbackCompData(data));
                }
                rtnComps.AddRange(movedCompData);
            }

            //grab random ones
            Dictionary<string, CyFeedbackCompData> rtnRandomComps = new Dictionary<string, CyFeedbackCompData>();
            Random gen = new Random();
            // The dictionary is keyed by ComponentName, so drawing a preferred component's copy
            // after its original does not add a second result. A draw of an existing name still
            // shrinks the pool, which ensures the loop ends.
            while (rtnRandomComps.Count < DISPLAY_COUNT && rtnComps.Count > 0)
            {
                CyFeedbackCompData cmp = rtnComps[gen.Next(rtnComps.Count)];
                rtnRandomComps[cmp.ComponentName] = cmp;
                rtnComps.Remove(cmp);
            }

            return new List<CyFeedbackCompData>(rtnRandomComps.Values);
        }

        /// <summary>
        /// With reallySendSurvey false, nothing is sent: components are marked surveyed at once and
        /// an already completed Ok task is returned.
        /// </summary>
        internal Task<CyErr> Submit(IEnumerable<CyNpsInfo> npsInfo, bool reallySendSurvey)
        {
            if (reallySendSurvey)
            {
                CyNpsInfoSender sender = new CyNpsInfoSender();
                var task = sender.SendRequest(npsInfo);
                // Any exception from the send, including a faulted task, is folded into a CyErr,
                // so the returned task itself carries the error rather than faulting.
                task = task.ContinueWith<CyErr>((t) =>
                {
                    CyErr err;
                    try
                    {
                        err = t.Result;
                    }
                    catch (Exception ex)
                    {
                        err = new CyErr(ex);
                    }

                    // Components are marked surveyed only after a successful send, so a failed
                    // send leaves them eligible to be shown again.
                    if (err.IsOk)
                    {
                        CyFeedbackPageModel.MarkAsSurveyed(from info in npsInfo
                                                           select info.CompName);
                    }
                    return err;
                });
                return task;
            }
            else
            {
                CyFeedbackPageModel.MarkAsSurveyed(from info in npsInfo
                                                   select info.CompName);
                TaskCompletionSource<CyErr> tcs = new TaskCompletionSource<CyErr>();
                tcs.SetResult(CyErr.Ok);
                return tcs.Task;
            }
        }
        #endregion

        #region ICyAchievementSupport Members
        /// <summary>
        /// Points per achievement kind; LogAchievement indexes this directly, so an unlisted enum
        /// value would throw KeyNotFoundException, and TestAchievements checks for that.
        /// </summary>
        private readonly static Dictionary<CyAchievement, uint> POINTS = new Dictionary<CyAchievement, uint>() { { CyAchievement.Crafter, 1 }
                                                                                                                    , { CyAchievement.HWInFocus, 1 }
                                                                                                                    , { CyAchievement.VaryingFlax2, 2 }
                                                                                                                    , { CyAchievement.DigSig2, 2 }
                                                                                                                    , { CyAchievement.MonetSeasons3, 1 }
                                                                                                                    , { CyAchievement.GalletsRouges, 1 }
                                                                                                                    , { CyAchievement.LordLabyrinth, 1 }
                                                                                                                    , { CyAchievement.NatureBoy, 2 }
                                                                                                                    , { CyAchievement.Welder, 2 }
                                                                                                                    , { CyAchievement.UseCase, 2 }
                                                                                                                    , { CyAchievement.RestlessRed, 1 }
                                                                                                                    , { CyAchievement.JitterBug, 1 }
                                                                                                                    };

        /// <summary>
        /// All reads and writes of m_achievments go through m_achievementLock, so logging from
        /// other threads stays consistent.
        /// </summary>
        public void AddAchievementPoints(uint points)
        {
            lock (m_achievementLock)
                m_achievments += points;
        }

        public void ClearAchievementPoints()
        {
            lock (m_achievementLock)
                m_achievments = 0;
        }

        public uint AchievementPoints
        {
            get
            {
                uint achievements;
                lock (m_achievementLock)
                    achievements = m_achievments;
                return achievements;
            }
        }

        private readonly object m_achievementLock = new object();

        private uint m_achievments = 0;

        /// <summary>
        /// At 1 or 2 points per achievement, reaching 250 takes between 125 and 250 logged
        /// achievements.
        /// </summary>
        public static uint AchievementThreshold { get { return 250; } }

        public void LogAchievement(CyAchievement ac)
        {
            AddAchievementPoints(POINTS[ac]);
        }

        /// <summary>
        /// This is for testing purposes only.
        /// If list is updated and you forget to update points.
        /// Then tests will catch it.
        /// </summary>
        internal static void TestAchievements()
        {
            foreach (CyAchievement ac in Enum.GetValues(typeof(CyAchievement)))
            {
                Trace.Assert(POINTS.ContainsKey(ac), "POINTS collection needs to be updated.");
            }
        }
        #endregion

        void Form_Shown(object sender, EventArgs e)
        {
            // Unsubscribes first so the prompt is never offered again on later Shown events.
            m_framework.Form.Shown -= Form_Shown;
            PerformSurveyBasedOnAchievement();
        }

        /// <summary>
        /// The email is appended as an extra query parameter only when it is non-empty; it is not
        /// URL-encoded here.
        /// </summary>
        string CreateCreatorSurveyUrl()
        {
            string email = UserEmail;
            StringBuilder builder = new StringBuilder();
            builder.Append("https://www.mynpssurvey.com/survey/index.php?");
            builder.Append("sid").Append("=").Append("56911");
            if (!string.IsNullOrEmpty(email))
                builder.Append("&").Append("56911X1674X3367").Append("=").Append(email);
            return builder.ToString();
        }

        /// <summary>
        /// Offers the survey only when the next-survey date has passed, the points threshold is
        /// reached, the user has not opted out and is registered.
        /// </summary>
        public void PerformSurveyBasedOnAchievement()
        {
            if (FeedbackPageSettings.NextSurveyDate < DateTime.UtcNow
                && ReachedAchievementLevel
                && !FeedbackPageSettings.UserOptOut
                && UserRegistered)
            {
                using (CyInfoBox infoBox = new CyInfoBox("Do you have time to take a 5 minute survey on PSoC Creator?", CyStsMsgType.Normal, CyStsMsgResult.YES_NO, FeedbackPageSettings.UserOptOut, null, null, null
                                                         , "&Not Now", null))
                {
                    infoBox.OptionMessage = "&Do not ask me for feedback again";
                    var r = MessageCatalog.AchievementBasedSurvey(CyApp.CurrentMsgMgr, infoBox);
                    // The opt-out checkbox is saved whatever button the user presses, including
                    // Not Now.
                    FeedbackPageSettings.UserOptOut = infoBox.OptionMessageChecked;
                    if (CyStsMsgDisp.CyDialogResult.YES == r)
                    {
                        string url = CreateCreatorSurveyUrl();
                        CyErr err = CyWinShell.OpenUrlInDefaultBrowser(url);
                        // Only a successful browser launch pushes the next survey about six months
                        // ahead and resets points; on failure both stay, so the offer repeats on
                        // the next start.
                        if (err.IsOk)
                        {
                            FeedbackPageSettings.NextSurveyDate = DateTime.UtcNow.AddDays(182).ToUniversalTime();
                            ClearAchievementPoints();
                        }
                        else
                            CyBrowserMessages.CannotOpenWebpage(CyApp.CurrentMsgMgr, url, err.Message);
                    }
                }
            }
        }

        private void InitAchievmentPoints()
        {
            // Adds to the counter rather than setting it, so points logged before Init are kept.
            AddAchievementPoints(FeedbackPageSettings.AchievementPoints);
        }

        private void SaveAchivementPoints()
        {
            // Saves 0 for opted-out or unregistered users, so their points do not build up across
            // sessions.
            FeedbackPageSettings.AchievementPoints = FeedbackPageSettings.UserOptOut || !UserRegistered ? 0 : AchievementPoints;
        }

        private bool UserRegistered
        {
            get
            {
                return !string.IsNullOrEmpty(CyRegistration.GetUsername(CyApp.UserRegistrationID));
            }
        }

        private bool ReachedAchievementLevel
        {
            get
            {
                return AchievementPoints >= AchievementThreshold;
            }
        }
    }
}
