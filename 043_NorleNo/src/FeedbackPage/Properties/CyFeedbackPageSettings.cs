using System;
using System.Configuration;
using NorleNo.Common.Base;

namespace NorleNo.FeedbackPage.Properties
{
    /// <summary>The Feedback page's user settings: the opt-out, the next survey prompt, the points so far, the survey site.</summary>
    [SettingsProvider(typeof(CyLocalFileSettingsProvider))]
    public sealed class CyFeedbackPageSettings : CyApplicationSettingsBase
    {
        [UserScopedSetting]
        [DefaultSettingValue("False")]
        public bool UserOptOut
        {
            get { return (bool)this["UserOptOut"]; }
            set { this["UserOptOut"] = value; }
        }

        /// <summary>The survey prompt waits until then (UTC).</summary>
        [UserScopedSetting]
        [DefaultSettingValue("2000-01-01")]
        public DateTime NextSurveyDate
        {
            get { return (DateTime)this["NextSurveyDate"]; }
            set { this["NextSurveyDate"] = value; }
        }

        [UserScopedSetting]
        [DefaultSettingValue("0")]
        public uint AchievementPoints
        {
            get { return (uint)this["AchievementPoints"]; }
            set { this["AchievementPoints"] = value; }
        }

        /// <summary>Where the ratings are posted (a setting, so that a run can point it at this machine).</summary>
        [UserScopedSetting]
        [DefaultSettingValue("http://www.mynpssurvey.com/survey/index.php?")]
        public string SurveyUrl
        {
            get { return (string)this["SurveyUrl"]; }
            set { this["SurveyUrl"] = value; }
        }
    }
}
