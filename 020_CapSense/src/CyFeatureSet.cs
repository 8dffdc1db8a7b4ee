/*
 * Decides whether a CapSense feature is available for the active device target. Each device family
 * (P4, P6, and a separate "Sel" group) reads its target from its own process environment variable,
 * and a default is used when the variable is unset or does not match an enum name.
 * IsFeatureSupported is the entry point: features in m_selFeatureList are judged only by the Sel
 * target, and all other features are judged by the P4 or P6 target, depending on
 * CyParameters.IsP4. The setters write the same variables, so a later getter call in this process
 * reads back the value that was set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CapSense
{
    public static class CyFeatureSet
    {
        private const string TARGET_ENV_VAR_P4 = "CAPSENSE_P4_TARGET";
        private const string TARGET_ENV_VAR_P6 = "CAPSENSE_P6_TARGET";
        private const string TARGET_ENV_VAR_SEL = "CAPSENSE_SEL_TARGET";
        private const CyETargetP4 TARGET_DEFAULT_P4 = CyETargetP4.V4_0;
        private const CyETargetP6 TARGET_DEFAULT_P6 = CyETargetP6.V2_0;
        private const CyETargetSel TARGET_DEFAULT_SEL = CyETargetSel.UNDEFINED;

        /// <summary>
        /// Filled on the first non-DEV call to IsFeatureSupportedP4, from that call's target, and
        /// reused by every later call whatever target those calls pass.
        /// </summary>
        private static List<CyEFeature> m_activeFeaturesP4 = null;
        private static List<CyEFeature> m_activeFeaturesP6 = null;

        /// <summary>
        /// Features listed here bypass the P4/P6 lookup and are enabled only when the Sel target is
        /// DEV.
        /// </summary>
        public static List<CyEFeature> m_selFeatureList = new List<CyEFeature>
        {
            CyEFeature.Gestures
        };

        private static IEnumerable<CyEFeature> GetTargetFeaturesP4(CyETargetP4 target)
        {
            // Enum CompareTo compares the underlying values, so any target declared at or after
            // V4_10 gets all five features below; the default V4_0 gets none.
            if (target.CompareTo(CyETargetP4.V4_10) >= 0)
            {
                yield return CyEFeature.AdcFullRange;
                yield return CyEFeature.Csd2x;
                yield return CyEFeature.MultiphaseTx;
                yield return CyEFeature.CsdLowEMI;
                yield return CyEFeature.CsxLowEMI;
            }
        }

        private static IEnumerable<CyEFeature> GetTargetFeaturesP6(CyETargetP6 target)
        {
            // No P6 target adds features, so on P6 only the DEV target makes anything supported.
            return Enumerable.Empty<CyEFeature>();
        }

        private static T GetCurrentTarget<T>(string envVar, T defTarget)
        {
            string tgtStr = System.Environment.GetEnvironmentVariable(envVar);

            if (!string.IsNullOrEmpty(tgtStr))
            {
                // Dashes are stripped first and the match is case-insensitive, so "v4_10" selects
                // V4_10; an empty, unset or unmatched value returns defTarget.
                tgtStr = tgtStr.Replace("-", "");

                foreach (T target in Enum.GetValues(typeof(T)))
                {
                    if (string.Equals(target.ToString(), tgtStr, StringComparison.OrdinalIgnoreCase))
                    {
                        return target;
                    }
                }
            }

            return defTarget;
        }

        public static CyETargetP4 GetCurrentTargetP4()
        {
            return CyFeatureSet.GetCurrentTarget<CyETargetP4>(TARGET_ENV_VAR_P4, TARGET_DEFAULT_P4);
        }

        public static CyETargetP6 GetCurrentTargetP6()
        {
            return CyFeatureSet.GetCurrentTarget<CyETargetP6>(TARGET_ENV_VAR_P6, TARGET_DEFAULT_P6);
        }

        public static CyETargetSel GetCurrentTargetSel()
        {
            return CyFeatureSet.GetCurrentTarget<CyETargetSel>(TARGET_ENV_VAR_SEL, TARGET_DEFAULT_SEL);
        }

        public static void SetCurrentTargetP4(CyETargetP4 target)
        {
            System.Environment.SetEnvironmentVariable(TARGET_ENV_VAR_P4, target.ToString());
        }

        public static void SetCurrentTargetP6(CyETargetP6 target)
        {
            System.Environment.SetEnvironmentVariable(TARGET_ENV_VAR_P6, target.ToString());
        }

        public static void SetCurrentTargetSel(CyETargetSel target)
        {
            System.Environment.SetEnvironmentVariable(TARGET_ENV_VAR_SEL, target.ToString());
        }

        public static bool IsFeatureSupportedP4(CyEFeature feature, CyETargetP4 target)
        {
            // DEV enables every feature and never builds or touches the cached list.
            if (target == CyETargetP4.DEV)
            {
                return true;
            }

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

            return m_activeFeaturesP6.Contains(feature);
        }

        /// <summary>
        /// Only DEV returns true; the default UNDEFINED, and every other Sel target, reports the
        /// feature as unsupported.
        /// </summary>
        public static bool IsFeatureSupportedSel(CyETargetSel target)
        {
            if (target == CyETargetSel.DEV)
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public static bool IsFeatureSupported(CyEFeature feature)
        {
            if(m_selFeatureList.Contains(feature))
            {
                // For a Sel-listed feature the device family is never consulted.
                return CyFeatureSet.IsFeatureSupportedSel(CyFeatureSet.GetCurrentTargetSel());
            }
            
            if(CyParameters.IsP4)
            {
                return CyFeatureSet.IsFeatureSupportedP4(feature, CyFeatureSet.GetCurrentTargetP4());
            }
            
            return CyFeatureSet.IsFeatureSupportedP6(feature, CyFeatureSet.GetCurrentTargetP6());                       
        }
    }
}
