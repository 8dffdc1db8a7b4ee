// Written from its caller (043's Feedback page): the automation side of the component feedback
// (NPS) page, which the IDE registers with its automation application.
using System;
using System.Collections.Generic;

namespace NorleNo.CyAutomation
{
    /// <summary>The survey category the feedback file records (no caller names a value).</summary>
    public enum CyAutoComponentNpsCategory
    {
    }

    /// <summary>Drives the component feedback page: its shown components, their scores and comments, and the submission.</summary>
    public interface ICyAutoFwkComponentNps
    {
        bool IsOpen { get; }
        CyAutoErr Open();
        CyAutoErr GetDisplayedCompNames(out IEnumerable<string> compNames);
        CyAutoErr ShowMe5NewComponentsToRate();
        CyAutoErr GetSurveyCategory(out CyAutoComponentNpsCategory category);
        CyAutoErr GetLastSurveyedTime(out DateTime lastSurveyTime);
        CyAutoErr GetIsSurveyed(string compName, out bool isSurveyed);
        CyAutoErr GetCount(string compName, out uint count);
        CyAutoErr GetUrl(string compName, out string url);
        CyAutoErr GetDoNotAskMeAgain(out bool value);
        CyAutoErr SetDoNotAskMeAgain(bool value);
        CyAutoErr GetAllowGaldeniaToContact(out bool value);
        CyAutoErr SetAllowGaldeniaToContact(bool value);
        CyAutoErr GetEmailPhone(out string value);
        CyAutoErr SetEmailPhone(string value);
        CyAutoErr SetScore(string compName, int score);
        CyAutoErr GetScore(string compName, out int score);
        CyAutoErr SetFeedback(string compName, string feedback);
        CyAutoErr GetFeedback(string compName, out string feedback);
        CyAutoErr SubmitNps(bool reallySendSurvey);
    }

    /// <summary>The IDE's automation application: the parts the IDE's plug-ins register for automation clients.</summary>
    public class CyAutoApp
    {
        public ICyAutoFwkComponentNps ComponentNps { get; private set; }

        public void RegisterComponentNps(ICyAutoFwkComponentNps componentNps)
        {
            ComponentNps = componentNps;
        }

        /// <summary>The project manager's automation (registered by the project plug-in).</summary>
        public ICyAutoPmApp ProjectManager { get; private set; }

        public void RegisterProjectManager(ICyAutoPmApp projectManager)
        {
            ProjectManager = projectManager;
        }

        /// <summary>The GDE's automation (registered by the GDE plug-in).</summary>
        public ICyAutoGdeMgr GdeManager { get; private set; }

        public void RegisterGdeMgr(ICyAutoGdeMgr gdeMgr)
        {
            GdeManager = gdeMgr;
        }

        /// <summary>The settings the plug-ins register (a CyAutoAppSettings).</summary>
        public ICyAutoAppSettings ApplicationSettings { get; } = new CyAutoAppSettings();
    }
}
