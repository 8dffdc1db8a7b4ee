using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using CapSense;
using NorleNo.Extensions.Common;
using Environment = System.Environment;

namespace CapSense
{
    /// <summary>
    /// This class checks if feature is available
    /// </summary>
    public static class CyFeatureSet
    {
        private const string TARGET_ENV_VAR_P4 = "CAPSENSE_P4_TARGET";
        private const string TARGET_ENV_VAR_P6 = "CAPSENSE_P6_TARGET";
        private const string TARGET_ENV_VAR_SEL = "CAPSENSE_SEL_TARGET";

        private const CyETargetP4 TARGET_DEFAULT_P4 = CyETargetP4.V4_0;
        private const CyETargetP6 TARGET_DEFAULT_P6 = CyETargetP6.V2_0;
        private const CyETargetSel TARGET_DEFAULT_SEL = CyETargetSel.UNDEFINED;

        static List<CyEFeature> m_activeFeaturesP4 = null;
        static List<CyEFeature> m_activeFeaturesP6 = null;

        /// <summary>
        /// List of features that depends on the schematic
        /// </summary>
        //Note: don't forget to modify "IsFeatureSupportedSel" if you add a new item to this list
        public static List<CyEFeature> m_selFeatureList = new List<CyEFeature>(){CyEFeature.Gestures};

        /// <summary>
        /// That method contains feature description for P4
        /// </summary>
        static IEnumerable<CyEFeature> GetTargetFeaturesP4(CyETargetP4 target)
        {
            // Features are added cumulatively: this block applies to V4_10 and every later target.
            if (target >= CyETargetP4.V4_10)
            {
                yield return CyEFeature.AdcFullRange;
                yield return CyEFeature.Csd2x;
                yield return CyEFeature.MultiphaseTx;
                yield return CyEFeature.CsdLowEMI;
                yield return CyEFeature.CsxLowEMI;
            }
        }
        /// <summary>
        /// That method contains feature description for P6
        /// </summary>
        static IEnumerable<CyEFeature> GetTargetFeaturesP6(CyETargetP6 target)
        {
            // No P6 feature is enabled unless the target is DEV.
            return Enumerable.Empty<CyEFeature>();
        }
        static T GetCurrentTarget<T>(string envVar, T defTarget)
        {
            String assignedTarget = Environment.GetEnvironmentVariable(envVar);

            if (!String.IsNullOrEmpty(assignedTarget))
            {
                //chip names can contain '-' char but an enum constant can't. Replacing as a workaround.
                assignedTarget = assignedTarget.Replace("-", "");

                foreach (T value in Enum.GetValues(typeof(T)))
                {
                    if (String.Equals(value.ToString(), assignedTarget, StringComparison.OrdinalIgnoreCase))
                        return value;
                }
            }
            // An unset or unmatched variable falls back to the default.
            return defTarget;
        }

        public static CyETargetP4 GetCurrentTargetP4()
        {
            return GetCurrentTarget<CyETargetP4>(TARGET_ENV_VAR_P4, TARGET_DEFAULT_P4);
        }

        public static CyETargetP6 GetCurrentTargetP6()
        {
            return GetCurrentTarget<CyETargetP6>(TARGET_ENV_VAR_P6, TARGET_DEFAULT_P6);
        }

        public static CyETargetSel GetCurrentTargetSel()
        {
            return GetCurrentTarget<CyETargetSel>(TARGET_ENV_VAR_SEL, TARGET_DEFAULT_SEL);
        }

        public static void SetCurrentTargetP4(CyETargetP4 target)
        {
            // Targets are stored in process environment variables, so they last only for this
            // process and its children.
            Environment.SetEnvironmentVariable(TARGET_ENV_VAR_P4, target.ToString());
        }

        public static void SetCurrentTargetP6(CyETargetP6 target)
        {
            Environment.SetEnvironmentVariable(TARGET_ENV_VAR_P6, target.ToString());
        }

        public static void SetCurrentTargetSel(CyETargetSel target)
        {
            Environment.SetEnvironmentVariable(TARGET_ENV_VAR_SEL, target.ToString());
        }

        /// <summary>
        /// Method checks if Feature is supported in current architecture
        /// </summary>
        /// <param name="feature">Feature</param>
        /// <param name="target">Architecture</param>
        /// <returns>Target-specific</returns>
        public static bool IsFeatureSupportedP4(CyEFeature feature, CyETargetP4 target)
        {
            // DEV enables every feature and bypasses the cache.
            if (target == CyETargetP4.DEV)
            {
                return true;
            }
            // The list is built once from the first target seen; a later call with another target
            // still uses this cached list.
            if (m_activeFeaturesP4 == null)
            {
                m_activeFeaturesP4 = new List<CyEFeature>(GetTargetFeaturesP4(target));
            }
            return m_activeFeaturesP4.Contains(feature);
        }

        public static bool IsFeatureSupportedP6(CyEFeature feature, CyETargetP6 target)
        {
            if (target == CyETargetP6.DEV)
            {
                return true;
            }
            if (m_activeFeaturesP6 == null)
            {
                m_activeFeaturesP6 = new List<CyEFeature>(GetTargetFeaturesP6(target));
            }
            // The cache is not locked, so concurrent first calls may each build the list.
            return m_activeFeaturesP6.Contains(feature);
        }

        /// <summary>
        /// Method checks if Feature is supported based on the schematic
        /// </summary>
        /// <param name="target">Architecture</param>
        /// <returns>Target-specific</returns>
        public static bool IsFeatureSupportedSel(CyETargetSel target)
        {
            return ((target == CyETargetSel.DEV));
        }

        /// <summary>
        /// Checks if Feature is supported
        /// </summary>
        /// <param name="feature">Feature</param>
        /// <returns>Target-specific</returns>
        public static bool IsFeatureSupported(CyEFeature feature)
        {
            // Schematic-dependent features are decided by the selection target alone, which
            // supports them only for DEV.
            if (m_selFeatureList.Contains(feature))
            {
                return IsFeatureSupportedSel(GetCurrentTargetSel());
            }
            else if (CyParameters.IsP4)
            {
                return IsFeatureSupportedP4(feature, GetCurrentTargetP4());
            }
            else
            {
                return IsFeatureSupportedP6(feature, GetCurrentTargetP6());
            }
        }
    }
}
