/*
 * Decides whether a feature is enabled by comparing the target level each feature needs with the
 * current target level. The current level is read from the CAPSENSE_P4_TARGET environment variable
 * on every query, so SetCurrentTarget takes effect for the next check in the same process. An
 * unset or unknown value means IPS3A.
 */
using System;

namespace CapSense_P4_v3_0
{
    public static class CyFeatureSet
    {
        private const String TARGET_ENV_VAR = "CAPSENSE_P4_TARGET";
        const CyETarget TARGET_DEFAULT = CyETarget.IPS3A;

        private static CyETarget GetFeatureTarget(CyEFeature feature)
        {
            // Every feature must have a case here; an unlisted one throws ArgumentException from
            // both IsFeatureSupported overloads.
            switch(feature)
            {
                case CyEFeature.Csd2x:
                    return CyETarget.IPS3B;
                case CyEFeature.Csx2x:
                    return CyETarget.IPS3D;
                case CyEFeature.CsxTouchpad:
                    return CyETarget.IPS3B;
                case CyEFeature.CsdHeatMap:
                    return CyETarget.DEV;
                case CyEFeature.CsxHeatMap:
                    return CyETarget.IPS3B;
                case CyEFeature.SelfTestLibrary:
                    return CyETarget.IPS3C;
                case CyEFeature.UartTuning:
                    return CyETarget.IPS3D; 
                case CyEFeature.RegMapXml:
                case CyEFeature.RegMapPdf:
                    return CyETarget.IPS3B;
                case CyEFeature.RegMapRtf:
                    return CyETarget.DEV;
                case CyEFeature.TunerDiff:
                    return CyETarget.IPS3D;
                case CyEFeature.MultiFreqScan:
                    return CyETarget.IPS3B;
                case CyEFeature.CustomFilter:
                    return CyETarget.IPS3D;
                case CyEFeature.MultiphaseTx:
                    return CyETarget.IPS3D;
                case CyEFeature.CDT222841:
                    return CyETarget.DEV;
                case CyEFeature.SensorCp:
                    return CyETarget.DEV_CP;
                case CyEFeature.MergeDialog:
                    return CyETarget.IPS3B;
                case CyEFeature.IdacSinkingCSDv2:
                    return CyETarget.IPS3B;
                // The tuner's chart editor and custom touchpad controls: development builds only.
                case CyEFeature.ChartEditor:
                case CyEFeature.CustomWidgetTouchPad:
                case CyEFeature.CustomWidgetTouchPadCSX:
                    return CyETarget.DEV;

                default:
                    throw new ArgumentException("feature");
            }
        }

        public static CyETarget GetCurrentTarget()
        {
            String env = Environment.GetEnvironmentVariable(TARGET_ENV_VAR);
            if (!String.IsNullOrEmpty(env))
            {
                // Dashes are removed and case is ignored, so "ips3-b" matches IPS3B.
                env = env.Replace("-", "");
                foreach (CyETarget target in Enum.GetValues(typeof(CyETarget)))
                    if (String.Equals(target.ToString(), env, StringComparison.OrdinalIgnoreCase))
                        return target;
            }

            return TARGET_DEFAULT;
        }

        public static void SetCurrentTarget(CyETarget target)
        {
            // Sets the variable for the current process only, using the plain enum name, which
            // GetCurrentTarget reads back unchanged.
            Environment.SetEnvironmentVariable(TARGET_ENV_VAR, target.ToString());
        }

        public static Boolean IsFeatureSupported(CyEFeature feature)
        {
            return IsFeatureSupported(feature, GetCurrentTarget());
        }

        internal static Boolean IsFeatureSupported(CyEFeature feature, CyETarget currentTarget)
        {
            CyETarget featureTarget = GetFeatureTarget(feature);
            // Compares underlying enum values, so a feature is enabled on its own target and on
            // any target declared with a larger value.
            return featureTarget <= currentTarget;
        }
    }
}
