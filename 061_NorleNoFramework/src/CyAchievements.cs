// Written from their callers (043's Feedback page): the achievements a plug-in counts towards the
// survey prompt, the framework's automation application, and the base of framework automation proxies.
using NorleNo.CyAutomation;

namespace NorleNo.Framework
{
    /// <summary>The achievements a user can earn in the IDE.</summary>
    public enum CyAchievement
    {
        Crafter,
        HWInFocus,
        VaryingFlax2,
        DigSig2,
        MonetSeasons3,
        GalletsRouges,
        LordLabyrinth,
        NatureBoy,
        Welder,
        UseCase,
        RestlessRed,
        JitterBug,
    }

    /// <summary>Counts the achievements the IDE logs.</summary>
    public interface ICyAchievementSupport
    {
        void LogAchievement(CyAchievement ac);
    }

    public partial class NorleNoFramework
    {
        /// <summary>Where the IDE logs achievements; set by the plug-in that counts them.</summary>
        public ICyAchievementSupport AchievementSupporter { get; private set; }

        public CyAutoApp AutomationApp { get; } = new CyAutoApp();

        public void SetAchievementSupporter(ICyAchievementSupport supporter)
        {
            AchievementSupporter = supporter;
        }
    }

    /// <summary>The base of automation proxies that belong to the framework.</summary>
    public abstract class CyAutoFwkBase : CyAutoBase
    {
        private readonly NorleNoFramework m_framework;

        protected CyAutoFwkBase(NorleNoFramework framework)
        {
            m_framework = framework;
        }

        protected NorleNoFramework GetFramework()
        {
            return m_framework;
        }
    }
}
