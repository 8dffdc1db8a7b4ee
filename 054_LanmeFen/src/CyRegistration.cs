using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LanmeFen
{
    /// <summary>
    /// 
    /// This class supports registering users with Galdenia.  When a user registers we will
    /// automatically collect tool usage information.  Registering users is not required to
    /// use PSoC Creator; however, we ask you to take a moment and submit your contact
    /// information, so Galdenia can improve PSoC Creator on a release-to-release basis.
    /// 
    /// </summary>
    /// 
    public static class CyRegistration
    {
        /// <summary>
        /// Reporting level values. How many of them a dialog shows depends on the LevelInfo that is
        /// passed in.
        /// </summary>
        public const int ReportingLevel0 = 0;
        public const int ReportingLevel1 = 1;
        public const int ReportingLevel2 = 2;
        public const int ReportingLevel3 = 3;

        public const string ENV_DISABLE_REPORTING = "CYDATATOOL_DISABLE"; 
        private static HelpProvider m_helpProvider = null;
        private static string m_registrationHelpTopic;

        /// <summary>
        /// Call this method if you want to use our HTML help with this registration form
        /// </summary>
        /// <param name="helpNameSpace">Full path to your HTML help, including .chm file name</param>
        /// <param name="topic">This is the topic page that the .chm file should open up</param>
        public static void SetupHelp(string helpNameSpace, string topic)
        {
            // Each call replaces the help provider, so only the last namespace and topic apply to
            // later dialogs.
            m_helpProvider = new HelpProvider();
            m_helpProvider.HelpNamespace = helpNameSpace;
            m_registrationHelpTopic = topic;
        }

        /// <summary>
        /// Use this method to set the Never-Register flag for the product.
        /// </summary>
        /// <param name="productRegId">the GUID for your product</param>
        /// <param name="isNeverRegisterSet">true or false, indicating whether to disable automatic registration or not</param>
        public static void SetNeverRegisterFlag(Guid productRegId, bool isNeverRegisterSet)
        {
            String productKey = productRegId.ToString();
            Private.CyRegistrationStore.SetNeverRegisterFlag(productKey, isNeverRegisterSet);
        }

        /// <summary>
        /// Shows the registration dialog unless the product is already registered
        /// or registration has been turned off.
        /// </summary>
        /// <param name="owner">The Window that will own this one</param>        
        /// <param name="productName">The name of your tool</param>
        /// <param name="productVersion">Version information of your tool</param>
        /// <param name="productRegId">The Guid representing your tool data.</param>
        /// <param name="productInfo">A brief description of your tool</param>
        public static void AutoDisplayDialog(IWin32Window owner, string productName, string productVersion, Guid productRegId, string productInfo)
        {
            AutoDisplayDialog(owner, productName, productVersion, productRegId, productInfo, (LevelInfo)null);
        }

        public static void AutoDisplayDialog(IWin32Window owner, string productName, string productVersion, Guid productRegId, string productInfo, Icon icon)
        {
            AutoDisplayDialog(owner, productName, productVersion, productRegId, productInfo, null, icon);
        }

        public static void AutoDisplayDialog(IWin32Window owner, string productName, string productVersion, Guid productRegId, string productInfo, LevelInfo levels)
        {
            AutoDisplayDialog(owner, productName, productVersion, productRegId, productInfo, levels, null);
        }

        public static void AutoDisplayDialog(IWin32Window owner, string productName, string productVersion, Guid productRegId, string productInfo, LevelInfo levels, Icon icon)
        {
            // display the form
            // productRegId is a Guid in all lowercase
            String productKey = productRegId.ToString();

            bool neverRegister = LanmeFen.Private.CyRegistrationStore.GetNeverRegisterFlag(productKey);
            bool haveRegisteredUser = LanmeFen.Private.CyRegistrationStore.IsProductRegistered(productKey);

            // The dialog appears only when the product is neither opted out nor already
            // registered. An entry is created before it is shown.
            if (!neverRegister && !haveRegisteredUser)
            {
                // create my entry in the database
                CreateProductEntry(productKey, productName);
                ShowRegistrationDialog(owner, productName, productVersion, productKey, levels, icon);
            }
        }

        

        public static void ForceDisplayDialog(IWin32Window owner, string productName, string productVersion, Guid productRegId, string productInfo)
        {
            ForceDisplayDialog(owner, productName, productVersion, productRegId, productInfo, (LevelInfo)null);
        }

        public static void ForceDisplayDialog(IWin32Window owner, string productName, string productVersion, Guid productRegId, string productInfo, Icon icon)
        {
            ForceDisplayDialog(owner, productName, productVersion, productRegId, productInfo, null, icon);
        }

        public static void ForceDisplayDialog(IWin32Window owner, string productName, string productVersion, Guid productRegId, string productInfo, LevelInfo levels)
        {
            ForceDisplayDialog(owner, productName, productVersion, productRegId, productInfo, levels, null);
        }

        public static void ForceDisplayDialog(IWin32Window owner, string productName, string productVersion, Guid productRegId, string productInfo, LevelInfo levels, Icon icon)
        {
            // display the form
            // productRegId is a Guid in all lowercase
            String productKey = productRegId.ToString();

            // The never-register and registered checks are bypassed here.
            ShowRegistrationDialog(owner, productName, productVersion, productKey, levels, icon);
        }

        // registered users email
        public static string GetUsername(Guid productRegId)
        {
            String productKey = productRegId.ToString();
            return LanmeFen.Private.CyRegistrationStore.GetProductRegisteredUsername(productKey);
        }

        public static bool CanGatherAnonymousInfo(Guid productRegId)
        {
            String productKey = productRegId.ToString();
            return LanmeFen.Private.CyRegistrationStore.GetGatherInfo(productKey);
        }

        public static int GetReportingLevel(Guid productRegId)
        {
            String productKey = productRegId.ToString();
            return LanmeFen.Private.CyRegistrationStore.GetReportingLevel(productKey);
        }

        public class LevelInfo
        {
            public LevelInfo()
            {
                m_levels = new List<Level>();
            }
            public void AddLevel(int levelVal, String levelText, String levelTitle)
            {
                m_levels.Add(new Level(levelVal,levelText,levelTitle));
            }

            internal List<Level> Levels
            {
                get
                {
                    return m_levels;
                }
            }
            private List<Level> m_levels;
        }
        /// <summary>
        /// Levels sort by LevelVal only. A null other throws, because other is dereferenced without
        /// a check.
        /// </summary>
        internal class Level : IComparable<Level>
        {

            internal Level(int levelVal, String levelText, String levelTitle)
            {
                this.LevelVal = levelVal;
                this.LevelText = levelText;
                this.LevelTitle = levelTitle;
            }

            internal int LevelVal
            {
                get;
                set;
            }
            internal String LevelText
            {
                get;
                set;
            }
            internal String LevelTitle
            {
                get;
                set;
            }

            public int CompareTo(Level other)
            {
                return LevelVal.CompareTo(other.LevelVal);
            }
        }

        public static void CreateProductEntry(String productKey, String productName)
        {
            bool neverRegister = LanmeFen.Private.CyRegistrationStore.GetNeverRegisterFlag(productKey);
            bool haveRegisteredUser = LanmeFen.Private.CyRegistrationStore.IsProductRegistered(productKey);

            // This check is repeated because the method is public and can be called directly, not
            // only from AutoDisplayDialog.
            if (!neverRegister && !haveRegisteredUser)
            {
                // create the entry
                LanmeFen.Private.CyRegistrationStore.CreateProductEntry(productKey, productName);
            }
        }

        private static void ShowRegistrationDialog(IWin32Window owner, string productName, string productVersion, String productKey, LevelInfo levels, Icon icon)
        {
            using (Private.CyUserRegistrationForm dlg = new Private.CyUserRegistrationForm(productName, productVersion, productKey, levels))
            {
                dlg.Icon = icon;
                if (m_helpProvider != null)
                {
                    // Help wiring happens before ShowDialog, because the F1 settings must be in
                    // place while the modal dialog runs.
                    m_helpProvider.SetShowHelp(dlg, true);
                    m_helpProvider.SetHelpNavigator(dlg, HelpNavigator.Topic);
                    m_helpProvider.SetHelpKeyword(dlg, m_registrationHelpTopic);
                }
                dlg.ShowDialog(owner);
            }
        }

        public static void AddCollectionLevelInfo(Guid productRegId, int level)
        {
            String productKey = productRegId.ToString();
            LanmeFen.Private.CyRegistrationStore.AddMissingReportingLevel(productKey, level);
        }
    }
}
