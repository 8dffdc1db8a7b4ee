/*
 * Models the analog device editor's design-wide data, checks its locked placement and routing, and
 * exposes switch, breakpoint and mux-arm queries. Saved backwards-compatible route data is
 * rewritten into the current key, with locked-item names shortened, before the base fixup runs.
 * The locked FFB locations, net routes and mux arms are compared with the mapped design and the
 * routing results, and a notice is raised for each mismatch. MergeDWRDataToModel applies rip-ups
 * first and then the locked nets and mux arms to RoutingResults. m_routingDB is read and cleared
 * under m_dataLock, and active mux arms are kept per instance GUID path in m_activeMuxArms.
 */
#region

using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.CyAutomation;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.P35.Analog;
using NorleNo.Framework;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    internal abstract partial class CyAnalogDeviceModel
    {
        /// <summary>
        /// Returning false stops this model from raising the model-changed event when design info
        /// is loaded.
        /// </summary>
        protected override bool RaiseModelChangedEventWhenDesignInfoLoaded => false;

        public override CyResourceType ResourceType => CyResourceType.AnalogDeviceEditor;

        public override String ResourceLocalizedName => NorleNo.Device.FitLib.cyfitlib.AnalogDeviceEditor;

        /// <summary>
        /// A reload is needed only when the package type changed and this editor's own resource did
        /// not. For example, [CmodPackageType] gives true, [CmodPackageType, AnalogDeviceEditor]
        /// gives false, and an empty list gives false.
        /// </summary>
        protected override bool DoRequireReload(List<CyResourceType> resources)
        {
            return resources.Contains(CyResourceType.CmodPackageType) && !resources.Contains(CyResourceType.AnalogDeviceEditor);
        }

        protected override void ReloadDWRInfo(CyDWRChangeType changeType)
        {
            // Clears the cached DWR data so that it is read again the next time it is needed.
            m_dwrData = null;

            // m_routingDB is cleared under m_dataLock because TestLockedRoutes reads it under the
            // same lock.
            lock (m_dataLock)
            {
                m_routingDB = null;
            }
        }

        public override String GetErrorMsg(String id)
        {
            // This resource has no error messages, so every id gives an empty string.
            return String.Empty;
        }

        public override bool UpdateInstGuidKey(String oldInstGuidPath, String newInstGuidPath)
        {
            // No instance GUID keys are kept here to rename, so it reports that nothing was
            // updated.
            return false;
        }

        public override void SaveAllDataInDWRMgr()
        {
        }

        /// <summary>
        /// If backwards-compatible data exists, the route strings in NET_ROUTING and
        /// ULTRA_NET_ROUTING and in each nested MUX_ROUTING dictionary are rewritten through
        /// UpdateResouceEntry. The whole dictionary is then moved to the current AnalogDeviceEditor
        /// key.
        /// </summary>
        public override void PerformDataFixup(ICyDWRDataFixup dataFixup)
        {
            CyDictionary<string, CyResourceEntry> analogDEDict;
            // When no backwards-compatible entry is stored, all renaming is skipped and only the
            // base fixup runs.
            if (DWRMgr.TryGetAssociatedData(CyResourceDWRKey.AnalogDeviceEditor_BackwardsComp, out analogDEDict))
            {
                // Return Adv Route values with new RTL names
                var netRouting = CyDWRDictionary.GetDictionary(analogDEDict, "NET_ROUTING");
                var ultraNetRouting = CyDWRDictionary.GetDictionary(analogDEDict, "ULTRA_NET_ROUTING");
                // Either routing dictionary may be absent, and each one that is present is
                // replaced by its rewritten copy.
                if (netRouting != null)
                {
                    CyDWRDictionary.SetDictionary(analogDEDict, UpdateResouceEntry(netRouting), "NET_ROUTING");
                }
                if (ultraNetRouting != null)
                {
                    CyDWRDictionary.SetDictionary(analogDEDict, UpdateResouceEntry(ultraNetRouting), "ULTRA_NET_ROUTING");
                }

                // Return MUX Route values with new RTL names
                var muxRoutes = CyDWRDictionary.GetDictionary(analogDEDict, "MUX_ROUTING");
                if (muxRoutes != null)
                {
                    foreach (var muxRouteKvp in muxRoutes)
                    {
                        // MUX_ROUTING entries that are not nested dictionaries are left as they
                        // are.
                        if (muxRouteKvp.Value.IsType<CyDictionary<string, CyResourceEntry>>())
                        {
                            var currMuxRoute = muxRouteKvp.Value.GetValueAs<CyDictionary<string, CyResourceEntry>>();
                            var newMuxValue = UpdateResouceEntry(currMuxRoute);
                            // The rewritten nested dictionary is set as the entry's value, and
                            // MUX_ROUTING as a whole is stored back afterwards.
                            muxRouteKvp.Value.SetValue(newMuxValue);
                        }
                    }
                    CyDWRDictionary.SetDictionary(analogDEDict, muxRoutes, "MUX_ROUTING");
                }
                // Move the DesignWide style fix up to be Dev DE style fix up
                dataFixup.FixupAssociatedData(CyResourceType.AnalogDeviceEditor, CyResourceDWRKey.AnalogDeviceEditor, analogDEDict);
                // Remove the old BWC key.
                dataFixup.RemoveAssociatedData(CyResourceType.AnalogDeviceEditor, CyResourceDWRKey.AnalogDeviceEditor_BackwardsComp);
            }

            // The base fixup runs whether or not backwards-compatible data was found.
            base.PerformDataFixup(dataFixup);
        }

        /// <summary>
        /// Builds a new dictionary and leaves the input untouched. Every value other than the two
        /// identity keys is parsed as a route, each signal is renamed by GetLockedItemNewName, and
        /// the signals are joined with commas. For example, if a value parses into "p0_6_iout0" and
        /// "sw1", the new value is "p0_6,sw1".
        /// </summary>
        private CyDictionary<string, CyResourceEntry> UpdateResouceEntry(CyDictionary<string, CyResourceEntry> routes)
        {
            // Loop through return new routes dict already updated
            var returnDataDict = new CyDictionary<string, CyResourceEntry>();

            foreach (var route in routes)
            {
                // These two keys hold identity data, not route strings, so they are copied
                // unchanged.
                if (route.Key == "INST_GUID_PATH" || route.Key == "RTL_NAME_SUFFIX")
                {
                    // These are fine
                    returnDataDict.Add(route.Key, route.Value);
                    continue;
                }

                var route2 = CyAnalogDWRData.ParseRoute(route.Value.ToString());
                var newValue = new System.Text.StringBuilder();
                // The first flag puts a comma between signals but none before the first. A route
                // that parses to no signals becomes an empty string entry.
                bool first = true;
                
                foreach (var routeSignal in route2)
                {
                    // return the route signals with the updated RTL name back into a comma sep string
                    var t = GetLockedItemNewName(routeSignal);
                    if (!first)
                        newValue.Append(",");
                    newValue.Append(t);
                    first = false;
                }
                CyResourceEntry newDataValue = new CyResourceEntry(newValue.ToString());
                returnDataDict.Add(route.Key, newDataValue);
            }
            return returnDataDict;
        }

        /// <summary>
        /// Splits a locked item on "_x_" and renames each part through the two parallel tables,
        /// keeping any part found in neither. For example, "p0_1_opamp_0_vout_x_sw" becomes
        /// "p0_1_x_sw".
        /// </summary>
        private string GetLockedItemNewName(string lockedItemName)
        {
            // The two arrays are parallel: the entry at index i in the first is replaced by the
            // entry at index i in the second. Both hold 16 entries and must keep the same length
            // and order.
            String[] lockedItem2StrArray = { "p0_1_opamp_0_vout", "p3_6_opamp_1_vout", "p0_0_opamp_2_vout", "p3_7_opamp_3_vout", "p0_2_opamp_0_vplus", "p3_5_opamp_1_vplus", "p0_4_opamp_2_vplus", "p3_3_opamp_3_vplus", "p0_3_opamp_0_vminus", "p3_4_opamp_1_vminus", "p0_5_opamp_2_vminus", "p3_2_opamp_3_vminus", "p0_6_iout0", "p3_0_iout1", "p0_7_iout2", "p3_1_iout3" };
            String[] lockedItem3StrArray = { "p0_1", "p3_6", "p0_0", "p3_7", "p0_2", "p3_5", "p0_4", "p3_3", "p0_3", "p3_4", "p0_5", "p3_2", "p0_6", "p3_0", "p0_7", "p3_1" };

            // Split up the old locked item into its indidual signals
            string[] sep = new String[1];
            sep[0] = "_x_";
            // RemoveEmptyEntries drops empty pieces, so "a_x__x_b" is rebuilt as "a_x_b", and an
            // empty name gives an empty result.
            string[] locItmArray = lockedItemName.Split(sep, StringSplitOptions.RemoveEmptyEntries);

            // Iterate through all the individual signal names, and concatenate the new string
            var newValue = new System.Text.StringBuilder();
            bool first = true;
            foreach (string locItmIndName in locItmArray)
            {
                // Array.IndexOf matches strings exactly and case-sensitively, so any other
                // spelling passes through unchanged.
                var idx = Array.IndexOf(lockedItem2StrArray, locItmIndName);
                var newValueStr = idx >= 0 ? lockedItem3StrArray[idx] : locItmIndName;

                if (!first)
                    newValue.Append("_x_");
                newValue.Append(newValueStr);
                first = false;
            }

            return newValue.ToString();
        }

        /// <summary>
        /// Gives null when there is no mapped design or the instance is not an FFB. Otherwise it
        /// gives the chip's box for the FFB's type and id.
        /// </summary>
        protected virtual CyPkFixedFunctionBlockBox GetFFBBox(CyInst inst)
        {
            if (MappedDesign == null)
                return null;

            CyPkFFBLocation.FFBType fftype;
            int id;
            if (CyAnalogDeviceAdaptor.IsFFB(inst, out fftype, out id))
            {
                CyPkFixedFunctionBlockBox ffbBox = MappedDesign.Chip.GetFFBAt(fftype, id);
                return ffbBox;
            }

            return null;
        }

        /// <summary>
        /// Tests the locked FFB locations to see if they still exist and if they haven't changed.
        /// </summary>
        private void TestLockedLocationsExist()
        {
            // activeFFBs are top instances that contain analog cells.
            if (DWRData.HasLockedLocations() && MappedDesign != null && MappedDesign.Chip != null)
            {
                // Each analog FFB cell that has a locked location is checked. A missing or
                // disabled box at the locked spot raises ADVInvalidFFBLock. Otherwise, if the
                // fitter placed the cell somewhere else, LockedPlacementDiffers is raised with
                // both locations. Cells without a lock are skipped.
                foreach (CyPkFFBCell cell in AnalogFFBCells)
                {
                    string rtlName = cell.Name;
                    CyPkFFBLocation locLoc = GetLockedLocation(rtlName);

                    if (locLoc != null)
                    {
                        // The box is looked up from the locked block type and id, not from where
                        // the fitter placed the cell.
                        CyPkFixedFunctionBlockBox box = MappedDesign.Chip.GetFFBAt(locLoc.BlkType, locLoc.BlkId);
                        if (box == null || box.IsDisabled)
                        {
                            CyDocLoc docLoc = DWRMgr.CreateDocLoc(ResourceLocalizedName,
                                                                  CreateRtlNameResInfo(rtlName), rtlName);
                            var docLocList = new List<CyDocLoc>();
                            // If no document location can be created, the notice is still raised,
                            // with an empty location list.
                            if (docLoc != null)
                                docLocList.Add(docLoc);
                            pft.ADVInvalidFFBLock(NoticeSet, GetProjectId(DWRMgr), this, docLocList, rtlName,
                                                  locLoc.LocationForCtl);
                        }
                        else if (cell is CyPkFFBCell && cell.Carrier != null)
                        {
                            // If the carrier's location is not an FFB location, the cast gives
                            // null and no placement notice is raised.
                            CyPkFFBLocation fitterLoc = cell.Carrier.Location as CyPkFFBLocation;
                            // The comparison goes through object.Equals, so it depends on how
                            // CyPkFFBLocation defines equality.
                            if (fitterLoc != null && !Equals(fitterLoc, locLoc))
                            {
                                CyDocLoc docLoc = DWRMgr.CreateDocLoc(ResourceLocalizedName,
                                                                      CreateRtlNameResInfo(rtlName), rtlName);
                                var docLocList = new List<CyDocLoc>();
                                if (docLoc != null)
                                    docLocList.Add(docLoc);
                                apr.LockedPlacementDiffers(NoticeSet, GetProjectId(DWRMgr), this, docLocList, rtlName,
                                                           fitterLoc.LocationForCtl, locLoc.LocationForCtl);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the IO box location of the given port pin instance.
        /// </summary>
        private CyPkIOBoxLocation GetIOBoxLocation(CyInst inst)
        {
            int portId;
            int ioId;
            // Only port pins give a location. The first argument is fixed at 0, the internal port
            // id comes from the chip, and ioId is cast to byte, which keeps its low 8 bits.
            if (CyAnalogDeviceAdaptor.IsPortPin(DWRMgr, inst, out portId, out ioId))
            {
                CyPkChip chip = MappedDesign.Chip;
                var ioLoc = new CyPkIOBoxLocation(0, chip.GetInternalPortId(portId), portId, (byte)ioId);
                return ioLoc;
            }

            return null;
        }

        private CyPkIOBox GetIOBox(CyPkIOBoxLocation loc)
        {
            // Gives null when there is no mapped design or no port at the location's port id.
            // Otherwise it gives whatever the port returns for the IO id.
            if (MappedDesign == null)
                return null;

            CyPkChip chip = MappedDesign.Chip;
            CyPkIOPort port = chip.GetPortAt(loc.PortId);
            if (port != null)
            {
                CyPkIOBox box = port.GetIo(loc.IoId);
                return box;
            }

            return null;
        }

        /// <summary>
        /// Tests the locked routes to see if they still exist and if they haven't changed.
        /// </summary>
        private void TestLockedRoutes()
        {
            bool fitterDBIsNull;
            // The null check is copied to a local under the lock, and the rest of the validation
            // runs outside the lock.
            lock (m_dataLock)
            {
                fitterDBIsNull = m_routingDB == null;
            }
            // Validation runs only when a routing DB is loaded, locked net routes exist and a
            // mapped chip is available.
            if (!fitterDBIsNull && DWRData.HasLockedNetRoutes() && MappedDesign != null && MappedDesign.Chip != null)
            {
                // This snapshot of routed net names is used both to decide whether a missing
                // signal was routed before and to limit short checks to routed nets.
                HashSet<String> currentNet = new HashSet<String>(RoutingResults.NetNames);

                var sep = new char[1];
                sep[0] = ',';

                // For each non-empty locked route, the net is first checked for existence. Its
                // valid route elements are then collected and compared with every other routed
                // locked net. For example, if A is locked to "sw1,sw2" and B to "sw2,sw3", and
                // both are routed, ADVLockedNetShort is raised for (A, B, sw2) and again for (B,
                // A, sw2).
                foreach (KeyValuePair<string, string> lockedNetRoute in DWRData.GetAllLockedNetRoutes())
                {
                    var name = lockedNetRoute.Key;
                    var lockedRoute = lockedNetRoute.Value;
                    if (lockedRoute == String.Empty)
                        continue;

                    // Validate the Net Name, exists
                    var sig = MappedDesign.SigMgr.Locate(name);
                    if (sig == null)
                    {
                        // We only be considered "missing" if the route existed in the prior fitter run. We don't know this to be the case
                        // if the route was never run. If this is the case, then the sig will not be in the RoutingResults.NetName collection.
                        if (currentNet.Contains(name))
                        {
                            // current net exist.
                            continue;
                        }
                        // The notice is tied to the editor as a whole, with no resource info or
                        // name.
                        CyDocLoc docLoc = DWRMgr.CreateDocLoc(ResourceLocalizedName, string.Empty, string.Empty);
                        IEnumerable<CyDocLoc> docLoclist = (docLoc == null) ? new CyDocLoc[0] : new CyDocLoc[1] {docLoc};
                        apr.ADVLockedDataIgnored(NoticeSet, GetProjectId(DWRMgr), this, docLoclist, name);
                        continue;
                    }
                    
                    HashSet<String> lockedRouteSet = new HashSet<String>();

                    var lockedRouteSplit = lockedRoute.Split(sep);

                    foreach (String lockedRouteValue in lockedRouteSplit)
                    {
                        // Elements rejected by IsNotValidForLockedRoute are left out of the set.
                        // They therefore take part neither in TestLockedRoute nor in short
                        // detection.
                        if (!CyVeraMgr.IsNotValidForLockedRoute(lockedRouteValue))
                        {
                            lockedRouteSet.Add(lockedRouteValue);
                        }
                    }

                    TestLockedRoute(sig, lockedRouteSet);

                    // The full list of locked routes is walked again for every net, so each pair
                    // of nets is compared from both sides.
                    foreach (KeyValuePair<string, string> lockedNetRouteData in DWRData.GetAllLockedNetRoutes())
                    {
                        var net = lockedNetRouteData.Key;

                        // Existence of entry in sigMgr is checked for above, so we can skip it here for performance
                        if (net != name)
                        {
                            var routeValue = lockedNetRouteData.Value;
                            if (routeValue == "")
                                continue;

                            if (currentNet.Contains(net))
                            {
                                foreach (String route in routeValue.Split(sep))
                                {
                                    if (lockedRouteSet.Contains(route))
                                    {
                                        CyDocLoc docLoc = DWRMgr.CreateDocLoc(ResourceLocalizedName, string.Empty,
                                                                              string.Empty);

                                        IEnumerable<CyDocLoc> docLoclist = (docLoc == null)
                                                                               ? new CyDocLoc[0]
                                                                               : new CyDocLoc[1] {docLoc};
                                        apr.ADVLockedNetShort(NoticeSet, GetProjectId(DWRMgr), this, docLoclist, name, net, route);
                                    }
                                }
                            }
                        }
                    }
                }

                // Locked muxes that the router does not know are skipped. For each locked arm, the
                // first comma field is parsed as the arm index, so "2,x" gives arm 2. A first
                // field that is not an integer makes int.Parse throw.
                foreach (CyLockedMuxRoute lockedMux in DWRData.GetAllLockedMuxes())
                {
                    // Validate each route in the mux
                    string rtlName = lockedMux.RtlName(ElabInfoDB);


                    var routerMuxInfo = RoutingResults.GetMuxInfo(rtlName);
                    if (routerMuxInfo != null)
                    {
                        foreach (KeyValuePair<string, string> lockedMuxArm in lockedMux.GetAllLockedArms())
                        {
                            var locInfo = lockedMuxArm.Key;
                            int arm = int.Parse(locInfo.Split(sep)[0]);
                            // Arms at or above the router's arm count are skipped without a
                            // notice.
                            if (arm < routerMuxInfo.ArmCount)
                            {
                                var muxName = routerMuxInfo.MouthName;
                                // A lock on a mux arm counts only if both the mux's mouth net and
                                // the arm's net are locked. Each one that is not locked gets its
                                // own ADVLockedMuxIgnored notice, so one arm can raise two.
                                if (!DWRData.IsLockedNet(muxName))
                                {
                                    CyDocLoc docLoc = DWRMgr.CreateDocLoc(ResourceLocalizedName, string.Empty,
                                                                          string.Empty);

                                    IEnumerable<CyDocLoc> docLoclist = (docLoc == null)
                                                                           ? new CyDocLoc[0]
                                                                           : new CyDocLoc[1] {docLoc};
                                    apr.ADVLockedMuxIgnored(NoticeSet, GetProjectId(DWRMgr), this, docLoclist, arm, rtlName,
                                                            muxName);
                                }

                                var armName = routerMuxInfo.GetArmInfo(arm).NetName;
                                if (!DWRData.IsLockedNet(armName))
                                {
                                    CyDocLoc docLoc = DWRMgr.CreateDocLoc(ResourceLocalizedName, string.Empty,
                                                                          string.Empty);

                                    IEnumerable<CyDocLoc> docLoclist = (docLoc == null)
                                                                           ? new CyDocLoc[0]
                                                                           : new CyDocLoc[1] {docLoc};
                                    apr.ADVLockedMuxIgnored(NoticeSet, GetProjectId(DWRMgr), this, docLoclist, arm, rtlName,
                                                            armName);
                                }
                            }
                        }
                    }
                }
            }
        }

        #region Reservations

        ///<summary>
        /// Gets the Switch AdvName associated with the given register and SetCode
        ///</summary>
        ///<param name="regName">Name of the Register</param>
        ///<param name="setCode">Register Bit Mask that defined the routing</param>
        ///<returns>Adv switch name</returns>
        internal string GetSwitchAdvNameFromRegInfo(string regName, uint setCode)
        {
            // Gives the AdvName of the first switch, in GetAllSwitches order, whose status, set or
            // unset register name equals regName and whose SetCode equals setCode. Gives null if
            // none matches.
            List<CySwitchData> switches = GetAllSwitches();
            foreach (CySwitchData sData in switches)
            {
                if (MatchesName(regName, sData) && sData.RegInfo.SetCode == setCode)
                {
                    return sData.AdvName;
                }
            }
            return null;
        }

        /// <summary>
        /// Gets the Switch AdvName associated with the given register, SetCode, and Status Mask
        /// </summary>
        /// <param name="regName">Name of the Register</param>
        /// <param name="muxStatusMask">Register Bit Mask that defined the routing status.</param>
        /// <param name="muxSetCode">>Register Bit Mask that defined the routing</param>
        /// <returns>Adv switch name</returns>
        internal string GetSwitchAdvNameFromRegInfo(string regName, uint muxStatusMask, uint muxSetCode)
        {
            // Same search as the two-argument overload, except that the status mask must also
            // match.
            List<CySwitchData> switches = GetAllSwitches();
            foreach (CySwitchData sData in switches)
            {
                if (MatchesName(regName, sData) && sData.RegInfo.SetCode == muxSetCode && sData.RegInfo.StatusMask == muxStatusMask)
                {
                    return sData.AdvName;
                }
            }
            return null;
        }

        /// <summary>
        /// True when regName equals any of the switch's status, set or unset register names,
        /// compared as ordinal strings.
        /// </summary>
        private static bool MatchesName(string regName, CySwitchData sData)
        {
            return regName == sData.RegInfo.StatusName
                   || regName == sData.RegInfo.SetName
                   || regName == sData.RegInfo.UnsetName;
        }

        ///<summary>
        /// Adds Register Breakpoints at the given switch's set and/or unset addresses.
        ///</summary>
        /// <param name="switchAdvName">ADV name for the switch.</param>
        /// <param name="breakOn">CyAutoDbgSwitchBreakOnState</param>
        /// <returns>true if success, otherwise false</returns>
        internal bool AddBreakpoint(string switchAdvName, CyAutoDbgSwitchBreakOnState breakOn)
        {
            CyADVSwitchRegisterInfo regInfo = GetSwitchRegisterInfo(switchAdvName);

            // When the set and unset registers differ, the unset code handed to the filter is
            // zeroed byte by byte. When they are the same, the real unset code is kept.
            byte[] unsetByteArray = regInfo.GetUnsetCodeByteArray();
            if (!regInfo.AreSetAndUnsetTheSame)
            {
                for (int i = 0; i < unsetByteArray.Length; i++)
                    unsetByteArray[i] = 0;
            }

            // The set-code byte array is passed as both of the first two filter arguments.
            CyMemoryWatchpointFilter filter = new CyMemoryWatchpointFilter(
                regInfo.GetSetCodeByteArray(),
                regInfo.GetSetCodeByteArray(),
                unsetByteArray,
                regInfo.SetAddress,
                breakOn
            );

            // The watchpoint length is RegWidth / 8 bytes, so an 8-bit register watches 1 byte and
            // a 32-bit register watches 4.
            CyErr retErr = m_debuggerProvider.AddAddrWatchPoint(regInfo.SetAddress, regInfo.RegWidth / 8,
                                                          CyAutoDbgWatchType.Write, filter);
            // A second write watchpoint, using the same filter, is added at the unset address only
            // when it differs from the set address and the first one succeeded.
            if (retErr.IsOk && !regInfo.AreSetAndUnsetTheSame)
            {
                retErr = m_debuggerProvider.AddAddrWatchPoint(regInfo.UnsetAddress, regInfo.RegWidth / 8,
                                                              CyAutoDbgWatchType.Write, filter);
                // If the second watchpoint fails, every breakpoint found for the switch is
                // removed, which also undoes the first one. The method then returns false.
                if (retErr.IsNotOk)
                {
                    var bpoints = GetBreakpoints(switchAdvName);
                    foreach (var bpoint in bpoints)
                    {
                        m_debuggerProvider.RemoveBreakpoint(bpoint);
                    }
                }
            }
            return retErr.IsOk;
        }

        internal ICollection<ICyBreakpoint> GetBreakpoints(string switchAdvName)
        {
            // Gives null when the switch has no register info.
            CyADVSwitchRegisterInfo regInfo = GetSwitchRegisterInfo(switchAdvName);

            if (regInfo != null)
            {
                // Build up the mask indexes
                List<ICyBreakpoint> breakpoints = new List<ICyBreakpoint>();
                List<byte> maskList = new List<byte>();
                // Collects the bit positions set in SetCode below RegWidth. For example, SetCode
                // 0x05 with an 8-bit register gives mask {0, 2}.
                for (byte i = 0; i < regInfo.RegWidth; i++)
                {
                    if ((((long) regInfo.SetCode) & (1 << i)) > 0)
                    {
                        maskList.Add(i);
                    }
                }

                breakpoints.AddRange(m_debuggerProvider.GetBreakpointsAt(regInfo.SetAddress, maskList.ToArray()));

                // Breakpoints at the unset address are added with the same mask, but only when the
                // unset register is separate.
                if (!regInfo.AreSetAndUnsetTheSame)
                {
                    breakpoints.AddRange(m_debuggerProvider.GetBreakpointsAt(regInfo.UnsetAddress, maskList.ToArray()));
                }

                return breakpoints;
            }
            return null;
        }

        
        #endregion

        #region ActiveMuxArms

        public void SetActiveArms(string muxRtlName, IEnumerable<int> activeArms)
        {
            // Arms are stored under the GUID path of the last element of the elaborated path.
            // CreateElabPathInfo must therefore return at least one element, or the index -1
            // throws.
            var elabPathInfo = ElabInfoDB.CreateElabPathInfo(muxRtlName);
            var instGuidPath = elabPathInfo[elabPathInfo.Count - 1].InstGuidPath;
            // A copy of the given arms replaces any previously stored list for that instance.
            m_activeMuxArms[instGuidPath] = new List<int>(activeArms);

            // Raising the model-changed event lets listeners pick up the new arm selection.
            this.OnModelChanged(EventArgs.Empty);
        }

        private bool ContainsActiveArmInfoFor(string muxRtlName, out IEnumerable<int> activeArms)
        {
            // In Design mode, the arms stored by SetActiveArms are used, and false is returned
            // with null arms when none were stored. Debug mode takes the arms from RoutingResults
            // and always returns true. Any other mode gives an empty array and false.
            switch (Mode)
            {
                case CyAnalogDeviceMode.Design:
                    var elabPathInfo = ElabInfoDB.CreateElabPathInfo(muxRtlName);
                    var instGuidPath = elabPathInfo[elabPathInfo.Count - 1].InstGuidPath;
                    List<int> storedActiveArms;
                    var ret =  m_activeMuxArms.TryGetValue(instGuidPath, out storedActiveArms);
                    activeArms = storedActiveArms;

                    return ret;
                case CyAnalogDeviceMode.Debug:
                    activeArms = RoutingResults.GetActiveMuxArms(muxRtlName);
                    return true;
                default:
                    activeArms = new int[0];
                    return false;
            }
        }

        public IEnumerable<int> GetActiveArms(string muxRtlName)
        {
            IEnumerable<int> activeArms;

            // The mux info is fetched before the check, so it is read even when stored arm info
            // exists.
            CyADVMuxInfo adventMuxInfo = GetMuxInfo(muxRtlName);
            if (!ContainsActiveArmInfoFor(muxRtlName, out activeArms))
            {
                // Without stored info, a mutually exclusive mux reports only arm 0. Any other mux
                // reports every arm, so ArmCount 4 gives {0, 1, 2, 3}.
                if (adventMuxInfo.ArmsMutuallyExclusive)
                    return new[] { 0 };

                List<int> arms = new List<int>();
                for (int armIdx = 0; armIdx < adventMuxInfo.ArmCount; armIdx++)
                {
                    arms.Add(armIdx);
                }

                return arms;
            }

            return activeArms;
        }

        #endregion

        #region Routing

        /// <summary>
        /// Starts from the fitter's route and crosses each of its names off the parsed locked list.
        /// Leftover locked names found as vertices in AdvRRGraph are appended, and changed is set.
        /// For example, locked "a,b,c" against fitter [a, b] gives [a, b, c] with changed true if c
        /// is a vertex. An empty locked string leaves the fitter route as is, with changed false.
        /// </summary>
        private CyVector<CyADVentName> merge(String locked, IEnumerable<CyADVentName> fitterDb, out bool changed)
        {
            changed = false;

            // List of what the lock data has
            CyVector<String> outstanding = CyAnalogDWRData.ParseRoute(locked);

            // List of what the fitter has
            CyVector<CyADVentName> nameVector = new CyVector<CyADVentName>();
            foreach (CyADVentName ventName in fitterDb)
            {
                nameVector.Add(ventName);
                outstanding.RemoveValue(ventName.Name);
            }

            if (locked != String.Empty && outstanding.Count > 0)
            {
                // There are items in the lock data that are in graph, but not in the fitter.
                // Add them to the fitter data, and mark this as a change to the fitter.
                foreach (String missing in outstanding)
                {
                    CyAdvRRVertex v = AdvRRGraph.GetVertex<CyAdvRRVertex>(missing);
                    // Leftover names that are not in the graph are dropped without setting
                    // changed.
                    if (v != null)
                    {
                        nameVector.Add(v.CyAdventName);
                        changed = true;
                    }
                }
            }

            return nameVector;
        }

        internal void MergeDWRDataToModel()
        {
            // Net names are captured before any rip-up, and this set decides which locked or
            // ripped-up nets the router knows.
            var netNameSet = new HashSet<String>(RoutingResults.NetNames);

            // Rip-ups are requested relative to m_fitterDBLastWriteTimeUtc, and only nets present
            // in the routing results are ripped up.
            foreach (String net in DWRData.GetAllRippedupNets(m_fitterDBLastWriteTimeUtc))
            {
                if (netNameSet.Contains(net))
                {
                    RoutingResults.RipUpRoute(net);
                }
            }

            foreach (KeyValuePair<int, String> mux in DWRData.GetAllRippedupMuxes(m_fitterDBLastWriteTimeUtc))
            {
                int armIdx = mux.Key;
                String muxName = mux.Value;

                // A negative arm index rips up the whole mux. Otherwise that arm is cleared to an
                // empty route, skipping unknown muxes and out-of-range arms. For example, arm 2 on
                // a 2-arm mux is ignored.
                if (armIdx < 0)
                {
                    RoutingResults.RipUpMux(muxName);
                }
                else
                {
                    CyADVentMuxInfo info = RoutingResults.GetMuxInfo(muxName);
                    if (info == null)
                        continue;

                    if (armIdx >= info.ArmCount)
                        continue;

                    RoutingResults.ReplaceMuxArm(muxName, armIdx, new CyVector<CyADVentName>());
                }
            }

            foreach (KeyValuePair<String, String> net in DWRData.GetAllLockedNetRoutes())
            {
                String name = net.Key;
                if (netNameSet.Contains(name))
                {
                    bool changed;
                    CyVector<CyADVentName> newRoute = merge(net.Value, RoutingResults.GetRouteUsed(name), out changed);
                    // The route is replaced only when merge added locked elements. Ripping up
                    // first means the merged vector takes the place of the fitter's route rather
                    // than being added next to it.
                    if (changed)
                    {
                        RoutingResults.RipUpRoute(name);
                        RoutingResults.AddRoute(name, newRoute);
                    }
                }
            }

            // Locked mux arms are applied to every child mux under the RTL name. The arm key is
            // "index[,side]", and a side that differs from info.Side.ToString() skips the arm for
            // that child.
            foreach (CyLockedMuxRoute mux in DWRData.GetAllLockedMuxes())
            {
                String rtlName = mux.RtlName(ElabInfoDB);
                IEnumerable<KeyValuePair<string, CyADVentMuxInfo>> allChildMux = RoutingResults.GetAllMuxInfo(rtlName);
                if (allChildMux != null)
                {
                    foreach (KeyValuePair<string, CyADVentMuxInfo> child in allChildMux)
                    {
                        var childId = child.Key;
                        CyADVentMuxInfo info = child.Value;
                        // Validate each route in the mux
                        foreach (KeyValuePair<string, string> armData in mux.GetAllLockedArms())
                        {
                            var temp = armData.Key;

                            // left versus right
                            var octatemp = temp.Split(new Char[] {','});
                            if (octatemp.Length > 1 && octatemp[1] != info.Side.ToString())
                            {
                                continue;
                            }

                            int arm = int.Parse(octatemp[0]);

                            if (arm < info.ArmCount)
                            {
                                CyVector<string> locRoute = CyAnalogDWRData.ParseRoute(armData.Value);

                                CyVector<CyADVentName> trimmedVent = new CyVector<CyADVentName>();
                                string muxOut = info.MouthName;
                                string armCurrentValue = info.GetArmInfo(arm).NetName;
                                // Each locked element is kept only if it is in the graph and is a
                                // switch or has type None.
                                foreach (string candidate in locRoute)
                                {
                                    // Elements already used by this mux's mouth net or by the
                                    // arm's current net are skipped. Elements used by other nets
                                    // go on to the graph check.
                                    if (RoutingResults.IsUsed(candidate))
                                    {
                                        string muxName = RoutingResults.GetNetName(candidate);
                                        if (muxName == muxOut || muxName == armCurrentValue)
                                            continue;
                                    }
                                    CyAdvRRVertex v = AdvRRGraph.GetVertex<CyAdvRRVertex>(candidate);
                                    if (v == null)
                                        continue;

                                    if (v.Type == CyADVentNameType.Switch || v.Type == CyADVentNameType.None)
                                        trimmedVent.Add(v.CyAdventName);
                                }

                                // The arm is replaced under the child's key, not the locked mux's
                                // RTL name, even when no element survived trimming.
                                RoutingResults.ReplaceMuxArm(childId, arm, trimmedVent);
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
