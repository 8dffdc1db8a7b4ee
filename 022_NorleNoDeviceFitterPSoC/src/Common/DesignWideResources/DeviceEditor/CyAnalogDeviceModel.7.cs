/*
 * Tracks analog mux rip-ups and locked FFB locations inside resource dictionaries. Rip-up requests
 * are stored under RIPUP_MUX_KEY as UTC file-time strings, either one per mux or one per arm in a
 * nested dictionary. GetAllRippedupMuxes compares these times against a build time, returns the
 * newer ones and deletes the rest. Both RipupMux overloads also release locked routes, keeping
 * m_lockedMuxRoutes and the MUX_ROUTING_KEY dictionary in step. CyLockedFFBLocation writes a
 * location, with its instance path and RTL suffix, into a nested dictionary keyed by the location
 * string, and reads it back from one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitLib.DesignWideResources.Directives;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    /// <summary>
    /// Stores all the DWR data, although the plan is to modularize the data to separate
    /// classes in the future
    /// </summary>
    internal abstract partial class CyAnalogDeviceModel : CyResourceModel, ICyControlFileGenerator, ICyAnalogDeviceModel
    {
        /// <summary>
        /// Resource data
        /// </summary>
        protected partial class CyAnalogDWRData : CyResourceDictionary
        {
            #region RIPUP
            /// <summary>
            /// Releases one arm of a locked route, looked up by the mux's RtlName, and does nothing
            /// if that mux has no locked route. When no locked arms remain, the route is dropped
            /// from both the in-memory map and the routing dictionary; otherwise the route's entry
            /// is rewritten with the arms still locked.
            /// </summary>
            public void UnlockMuxRoute(CyElabInfoDB db, int arm, CyADVMuxInfo info)
            {
                var mux = info.RtlName;
                if (m_lockedMuxRoutes.ContainsKey(mux))
                {
                    var dict = GetDictionary(MUX_ROUTING_KEY);
                    var route = m_lockedMuxRoutes[mux];
                    // The key is rebuilt from the route's instance path and suffix and is used to
                    // remove this route's entry from the routing dictionary.
                    var key = CreateRtlName(db,route.InstGuidPath, route.RtlNameSuffix);
                    var armLoc = info.GetArmId(arm);
                    route.Unlock(armLoc);
                    if (route.LockedArmCount == 0)
                    {
                        m_lockedMuxRoutes.Remove(mux);
                        dict.Remove(key);
                    }
                    else
                    {
                        route.ExportTo(db, dict);
                    }
                }
            }

            /// <summary>
            /// Returns (arm, mux name) pairs for rip-ups recorded after buildTime, with arm -1
            /// meaning the whole mux was ripped up. Entries that are not newer are removed from the
            /// dictionary. If the rip-up dictionary does not exist, the result is empty.
            /// </summary>
            public IEnumerable<KeyValuePair<int, string>> GetAllRippedupMuxes(DateTime buildTime)
            {
                var muxesToKeep = new CyVector<KeyValuePair<int, string>>();
                var ripupsTOErase = new CyVector<string>();
                var dict = GetDictionary(RIPUP_MUX_KEY);
                if (dict != null)
                {
                    foreach (var v in dict)
                    {
                        if (v.Value.IsType<string>())
                        {
                            var sTime = v.Value.GetValueAs<string>();
                            long time;
                            var converted = long.TryParse(sTime, out time);
                            // FromFileTimeUtc reverses the ToFileTimeUtc value that RipupMux
                            // stores. A timestamp that fails to parse counts as stale, so its
                            // entry is erased.
                            if (converted && DateTime.FromFileTimeUtc(time) > buildTime)
                            {
                                muxesToKeep.Add(new KeyValuePair<int, string>(-1, v.Key));
                            }
                            else
                            {
                                ripupsTOErase.Add(v.Key);
                            }
                        } 
                        else if (v.Value.IsType<CyDictionary<string, CyResourceEntry>>())
                        {
                            var d = v.Value.GetValueAs<CyDictionary<string, CyResourceEntry>>();
                            foreach (var subVal in d)
                            {
                                int arm;
                                // Keys that are not integers are skipped and cause neither a keep
                                // nor an erase.
                                if (int.TryParse(subVal.Key, out arm))
                                {
                                    var sTime = subVal.Value.GetValueAs<string>();
                                    long time;
                                    var converted = long.TryParse(sTime, out time);
                                    if (converted && DateTime.FromFileTimeUtc(time) > buildTime)
                                    {
                                        muxesToKeep.Add(new KeyValuePair<int, string>(arm, v.Key));
                                    }
                                    else if (!ripupsTOErase.Contains(v.Key))
                                    {
                                        ripupsTOErase.Add(v.Key);
                                    }
                                }
                            }
                        }
                    }

                    // Removal happens after the loop instead of inside it, so the dictionary is
                    // not changed while it is being enumerated.
                    foreach (var mux in ripupsTOErase)
                    {
                        if (dict.ContainsKey(mux))
                        {
                            dict.Remove(mux);
                        }
                    }
                }

                return muxesToKeep;
            }

            /// <summary>
            /// Rips up a whole mux by replacing its rip-up entry with a single timestamp, which
            /// also discards any per-arm dictionary it held. If the mux has a locked route, all of
            /// that route's arms are released together.
            /// </summary>
            public void RipupMux(CyElabInfoDB db, string muxName)
            {
                var dict = GetDictionary(RIPUP_MUX_KEY);
                if (dict == null)
                {
                    dict = new CyDictionary<string, CyResourceEntry>();
                    SetDictionary(dict, RIPUP_MUX_KEY);
                }
                // The value is the decimal string of UTC file time, counted in 100-nanosecond
                // ticks since 1601. GetAllRippedupMuxes parses this string back and compares it.
                dict[muxName] = new CyResourceEntry(DateTime.UtcNow.ToFileTimeUtc().ToString());
                if (m_lockedMuxRoutes.ContainsKey(muxName))
                {
                    var dwrMuxDict = GetDictionary(MUX_ROUTING_KEY);
                    var route = m_lockedMuxRoutes[muxName];
                    m_lockedMuxRoutes.Remove(muxName);
                    var key = CreateRtlName(db, route.InstGuidPath, route.RtlNameSuffix);
                    dwrMuxDict.Remove(key);
                }
            }

            /// <summary>
            /// Rips up a single arm, recording its time under info.Name, then unlocks that arm's
            /// route using info.RtlName. If the mux already holds a whole-mux string entry, no arm
            /// time is added, but the arm is still unlocked.
            /// </summary>
            public void RipupMux(CyElabInfoDB db, int arm, CyADVMuxInfo info)
            {
                var muxName = info.Name;
                var dict = GetDictionary(RIPUP_MUX_KEY);
                if (dict == null)
                {
                    dict = new CyDictionary<string, CyResourceEntry>();
                    SetDictionary(dict, RIPUP_MUX_KEY);
                }
                if (dict.ContainsKey(muxName))
                {
                    if (dict[muxName].IsType<CyDictionary<string, CyResourceEntry>>())
                    {
                        var muxDict = dict[muxName].GetValueAs<CyDictionary<string, CyResourceEntry>>();
                        // The arm number becomes a decimal string key, so arm 3 is stored as "3".
                        // Ripping up the same arm again overwrites its earlier time.
                        muxDict[String.Format("{0}", arm)] = new CyResourceEntry(DateTime.UtcNow.ToFileTimeUtc().ToString());
                    }
                }
                else
                {
                    var d = new CyDictionary<string, CyResourceEntry>();
                    d.Add(String.Format("{0}",arm), new CyResourceEntry(DateTime.UtcNow.ToFileTimeUtc().ToString()));
                    dict[muxName] = new CyResourceEntry(d);
                }
                UnlockMuxRoute(db, arm, info);
            }
            #endregion //RIPUP
        }

        /// <summary>
        /// Used to temporarily make sure an FFB is locked.
        /// </summary>
        protected class CyLockedFFBLocation
        {
            #region constants
            /// <summary>
            /// These two constants are the field names inside each location's nested dictionary.
            /// </summary>
            private const string KEY_INST_GUID_PATH = "INST_GUID_PATH";
            private const string KEY_RTL_NAME_SUFFIX = "RTL_NAME_SUFFIX";
            #endregion

            #region members
            public readonly string InstGuidPath; //UDB's down the chain from UDB
            public readonly string RtlNameSuffix; //the specific instance down the chain from UDB
            #endregion
            #region properties
            public readonly CyPkFFBLocation Location; // the location 

            #endregion
            public CyLockedFFBLocation(CyPkFFBLocation location, string instGuidPath, string rtlNameSuffix)
            {
                Location = location;
                InstGuidPath = instGuidPath;
                RtlNameSuffix = rtlNameSuffix;
            }
            #region Helpers
            /// <summary>
            /// The location's control-file string serves as the dictionary key. A null location
            /// maps to the empty string.
            /// </summary>
            internal static string GetKey(CyPkFFBLocation location)
            {
                if (location == null)
                {
                    return string.Empty;
                }
                return location.LocationForCtl;
            }

            /// <summary>
            /// This reverses GetKey: an empty or null key gives back a null location.
            /// </summary>
            private static CyPkFFBLocation GetLocation(string key)
            {
                if (string.IsNullOrEmpty(key))
                {
                    return null;
                }
                return CyPkFFBLocation.CreateFromString(key, 0);
            }
            #endregion
            #region Export/Import
            /// <summary>
            /// Returns null when the entry does not hold a nested dictionary.
            /// </summary>
            public static CyLockedFFBLocation ImportFrom(string key, CyResourceEntry value)
            {
                if (value.IsType<CyDictionary<string, CyResourceEntry>>())
                {
                    var v = value.GetValueAs<CyDictionary<string, CyResourceEntry>>();
                    return ImportFrom(key,v);
                }
                return null;
            }

            /// <summary>
            /// Both the instance path and the RTL suffix must be present; if either is missing, the
            /// result is null. The location may be null when the key is empty.
            /// </summary>
            public static CyLockedFFBLocation ImportFrom(string key, CyDictionary<string, CyResourceEntry> value)
            {
                string instGuidPath, rtlNameSuffix;
                if (CyDWRDictionary.GetStringValue(value, KEY_INST_GUID_PATH, out instGuidPath) && CyDWRDictionary.GetStringValue(value, KEY_RTL_NAME_SUFFIX, out rtlNameSuffix))
                {
                    var loc = GetLocation(key);
                    return new CyLockedFFBLocation(loc, instGuidPath, rtlNameSuffix);
                }
                return null;
            }

            /// <summary>
            /// Writes into dict under the location's key and replaces any entry already there. A
            /// null Location is written under the empty key, and ImportFrom reads that back as a
            /// null location.
            /// </summary>
            public void ExportTo(CyDictionary<string, CyResourceEntry> dict)
            {
                var vDict = new CyDictionary<string, CyResourceEntry>();
                vDict.Add(KEY_INST_GUID_PATH, new CyResourceEntry(InstGuidPath));
                vDict.Add(KEY_RTL_NAME_SUFFIX, new CyResourceEntry(RtlNameSuffix));
                var key = GetKey(Location);
                dict[key] = new CyResourceEntry(vDict);
            }
            #endregion
        }

    }
}
