/*
 * Holds the locked arm routes of one mux instance, keyed by arm name, and moves them to and from a
 * resource dictionary. ExportTo writes the instance path, the name suffix and each arm under an
 * ARM_ prefix into a nested entry, stored under the instance's RTL name. ImportFrom reverses this
 * and strips the prefix again. LockArm and Unlock edit the arm map, IsLockedTo and LockedArmCount
 * query it, and GenerateCtrlFileEntry renders it as text.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using System.Text;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Directives;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    internal abstract partial class CyAnalogDeviceModel : CyResourceModel, ICyResourceDocLocGenerator, ICyControlFileGenerator, ICyAnalogDeviceModel, ICyResourceModel, IDisposable
    {
        protected class CyLockedMuxRoute
        {
            public const string KEY_INST_GUID_PATH = "INST_GUID_PATH";
            public const string KEY_RTL_NAME_SUFFIX = "RTL_NAME_SUFFIX";
            protected const string ARM_PREFIX = "ARM_";
            protected const string SARMUX_PREFIX = "SARMUX_ARM_";

            public readonly string InstGuidPath;
            public readonly string RtlNameSuffix;

            /// <summary>
            /// Maps an arm name to its locked route string, one route per arm, so locking the same
            /// arm again replaces the earlier route.
            /// </summary>
            private CyDictionary<string, string> m_armRoutes;

            public CyLockedMuxRoute(string instGuidPath, string rtlNameSuffix)
            {
                InstGuidPath = instGuidPath;
                RtlNameSuffix = rtlNameSuffix;
                m_armRoutes = new CyDictionary<string, string>();
            }

            public void ExportTo(CyElabInfoDB db, CyDictionary<string, CyResourceEntry> dict)
            {
                CyDictionary<string, CyResourceEntry> value = new CyDictionary<string, CyResourceEntry>();
                value.Add(KEY_INST_GUID_PATH, new CyResourceEntry(InstGuidPath));
                value.Add(KEY_RTL_NAME_SUFFIX, new CyResourceEntry(RtlNameSuffix));

                foreach (KeyValuePair<string, string> kvp in m_armRoutes)
                {
                    // Arm "0" with route "r" is stored under key "ARM_0", which ImportFrom
                    // recognizes and strips back to "0".
                    value.Add(string.Format("{0}{1}", ARM_PREFIX, kvp.Key), new CyResourceEntry(kvp.Value));
                }

                string instRtlName = CreateRtlName(db, InstGuidPath, RtlNameSuffix);
                // Indexer assignment, so exporting a second route that yields the same RTL name
                // replaces the first entry instead of throwing.
                dict[instRtlName] = new CyResourceEntry(value);
            }

            public static CyLockedMuxRoute ImportFrom(CyDictionary<string, CyResourceEntry> value)
            {
                string _instGuidPath, _rtlNameSuffix;
                // Both identity keys must be present; if either is missing the whole entry is
                // rejected with null, and its arm keys are ignored.
                if (CyResourceModel.CyDWRDictionary.GetStringValue(value, KEY_INST_GUID_PATH, out _instGuidPath)
                    && CyResourceModel.CyDWRDictionary.GetStringValue(value, KEY_RTL_NAME_SUFFIX, out _rtlNameSuffix))
                {
                    CyLockedMuxRoute route = new CyLockedMuxRoute(_instGuidPath, _rtlNameSuffix);
                    string _arm;
                    foreach (KeyValuePair<string, CyResourceEntry> kvp in value)
                    {
                        // Only keys with this prefix are treated as arms; the two identity keys
                        // lack it, so they are skipped here.
                        if (kvp.Key.StartsWith(ARM_PREFIX))
                        {
                            _arm = kvp.Key.Substring(ARM_PREFIX.Length);
                            route.LockArm(_arm, kvp.Value.GetValueAs<string>());
                        }
                    }
                    return route;
                }
                return null;
            }

            public void LockArm(string arm, string route)
            {
                // Adds a new arm or overwrites the route of an already locked one.
                m_armRoutes[arm] = route;
            }

            public void Unlock(string arm)
            {
                // Unlocking an arm that isn't locked leaves the map unchanged.
                if (m_armRoutes.ContainsKey(arm))
                {
                    m_armRoutes.Remove(arm);
                }
            }

            internal IEnumerable<KeyValuePair<string, string>> GetAllLockedArms()
            {
                return m_armRoutes;
            }

            public bool IsLockedTo(string advName)
            {
                // Returns true as soon as any arm's parsed route contains the given name; with no
                // locked arms the result is false.
                foreach (string route in m_armRoutes.Values)
                {
                    if (CyAnalogDeviceModel.CyAnalogDWRData.ParseRoute(route).Contains(advName))
                    {
                        return true;
                    }
                }
                return false;
            }

            public int LockedArmCount
            {
                get { return m_armRoutes.Count; }
            }

            public string RtlName(CyElabInfoDB db)
            {
                return CreateRtlName(db, InstGuidPath, RtlNameSuffix);
            }

            public virtual StringBuilder GenerateCtrlFileEntry()
            {
                StringBuilder b = new StringBuilder();
                foreach (KeyValuePair<string, string> kvp in GetAllLockedArms())
                {
                    // Each arm is written as "arm (route) ", so arms 0 and 1 give "0 (r0) 1 (r1)
                    // ", ending with a space; no locked arms give an empty builder.
                    b.Append(string.Format("{0} ({1}) ", kvp.Key, kvp.Value));
                }

                return b;
            }
        }
    }
}
