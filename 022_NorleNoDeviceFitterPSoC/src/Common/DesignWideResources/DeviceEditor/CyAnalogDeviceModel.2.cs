/*
 * Answers view queries about analog device shapes and manages the locks on analog placements and
 * routes. Each shape query (active, exists, used, state known, used by) goes through
 * CyAnalogDeviceAdaptor.CallMethod, which hands it to an instance handler, a switch-or-wire
 * handler or a net handler. The public lock-changing methods put their edits between
 * DWRMgr.BeginGroupingDataSets and EndGroupingDataSets and push DWRData.Dict back under
 * AnalogComponentPlacement before the group closes. A location lookup prefers a lock stored in
 * DWRData and otherwise falls back to where the mapped design placed the component; pin locations
 * resolve through the Pins resource model. The methods share DWRData, ElabInfoDB, MappedDesign and
 * RoutingResults.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Device.FitLib.DesignWideResources.Directives;
using CySignal = NorleNo.Common.Db.DeviceDb.Arch.CySignal;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    internal abstract partial class CyAnalogDeviceModel : CyResourceModel, ICyResourceDocLocGenerator, ICyControlFileGenerator, ICyAnalogDeviceModel
    {
        #region Protected methods & properties

        #region IsActive

        /// <summary>
        /// Determines whether the specified muxRtlName is active.  If the muxRtlName is just a wire,
        /// it always returns true.  If the muxRtlName is a mux, connecting the source to the target
        /// of a particular arm will return true.  Otherwise, it returns false.
        /// </summary>
        /// <param name="muxRtlName">Mux or wire rtl name to check</param>
        /// <param name="armIndex">Arm index to check</param>
        /// <returns>Returns true if active</returns>
        public bool IsActive(string muxRtlName, int armIndex)
        {
            // The answer rests entirely on the sequence GetActiveArms returns; an index it does
            // not contain, including any index when it is empty, gives false.
            List<int> list = new List<int>(GetActiveArms(muxRtlName));
            return list.Contains(armIndex);
        }

        internal bool IsActive(CyShape shape)
        {
            // CallMethod runs one of three delegates depending on the shape: an instance, an ADV
            // switch or wire name with its switch flag, or a net name. The trailing value has the
            // delegates' return type and differs between these dispatchers: true here and in
            // Exists, false in Used and IsStateKnown, an empty array in UsedBy.
            return CyAnalogDeviceAdaptor.CallMethod<bool>(this, shape,
                delegate(CyInst inst)
                {
                    return IsActive(inst);
                },
                delegate(String advName, bool isSwitch)
                {
                    return IsActive(advName, isSwitch);
                },
                delegate(String netName)
                {
                    return true;
                }, true);
        }

        /// <summary>
        /// Instances are treated as active without any check.
        /// </summary>
        private bool IsActive(CyInst inst)
        {
            return true;
        }

        /// <summary>
        /// A switch counts as active in three cases: it lies on its mux's always-active path, it
        /// lies on the path of one of that mux's currently active arms, or it has a user that is
        /// not a recognised mux. A switch with no user at all returns false. UsedBy for a name
        /// yields at most one ultranet name, so the loop below runs zero or one times.
        /// </summary>
        internal bool IsActive(string advName, bool isSwitch)
        {
            // Wires are always active
            if (!isSwitch)
                return true;

            // First check for if all muxes using this switch are active
            bool usedByMux = false;
            // usedBySomething is set even when the user turns out not to be a mux, which feeds the
            // non-mux fallback further down.
            bool usedBySomething = false;
            bool foundActive = false;
            foreach (string muxRtlName in UsedBy(advName, isSwitch))
            {
                usedBySomething = true;
                string muxInstGuidPath;
                // A null result means the user's name is not a mux signal. In that case usedByMux
                // stays false and the switch becomes active through the non-mux rule.
                CyADVentMuxInfo muxInfo = RoutingResults.GetMuxInfoFromSignalName(muxRtlName, out muxInstGuidPath);
                if (muxInfo != null)
                {
                    // The always-active path is rebuilt from the mux arm data on each call;
                    // nothing is cached.
                    List<CyADVentName> alwaysActiveMuxPath = GetAlwaysActiveMuxPath(muxInfo);
                    CyADVentName muxName = new CyADVentName(advName,
                        CyADVentNameType.Switch);
                    if (alwaysActiveMuxPath.Contains(muxName))
                        return true;
                    else
                    {
                        usedByMux = true;

                        // Active arms are looked up by the mux instance guid path taken from the
                        // out parameter, not by the signal name.
                        IEnumerable<int> list = GetActiveArms(muxInstGuidPath);
                        foreach (int armIndex in list)
                        {
                            CyADVentMuxArmInfo arm = muxInfo.GetArmInfo(armIndex);
                            // Example: if arms 0 and 2 are active and only arm 2's path includes
                            // advName, the loop returns true on arm 2.
                            if (arm.IsOnPath(advName))
                                return true;
                        }
                    }
                }
            }

            // A switch that is used, but not by any mux, is treated as active.
            if (!usedByMux && usedBySomething)
                return true;

            // Reached when the switch has no user, or when it belongs to a mux but is neither on
            // the always-active path nor on an active arm.
            return false;
        }

        /// <summary>
        /// Collects the switches in each arm's PathUsed except that arm's outer switch and, unless
        /// the mux is single-switching, its inner switch. For each switch it keeps, it also adds
        /// the attached wires whose user is the mux's GutsName. A switch shared by several arms is
        /// added once per arm, while wires are checked against the list first.
        /// </summary>
        private List<CyADVentName> GetAlwaysActiveMuxPath(CyADVentMuxInfo muxInfo)
        {
            List<CyADVentName> list = new List<CyADVentName>();
            for (int arm = 0; arm < muxInfo.ArmCount; arm++)
            {
                CyADVentMuxArmInfo info = muxInfo.GetArmInfo(arm);
                foreach (CyADVentName item in info.PathUsed)
                {
                    if (item.Type == CyADVentNameType.Switch)
                    {
                        // Example: with IsSingleSwitching true, an arm's inner switch is kept as
                        // long as it is not also that arm's outer switch.
                        if (info.InnerSwitch != item.Name || muxInfo.IsSingleSwitching)
                        {
                            if (info.OuterSwitch != item.Name)
                            {
                                list.Add(item);
                                IEnumerable<string> wireAdvNames = GetSwitchConnectedWireAdvNames(item.Name);
                                foreach (string adventName in wireAdvNames)
                                {
                                    // UsedBy for a wire yields at most one name, so the break
                                    // below only ends this short inner loop.
                                    foreach (string rtlName in UsedBy(adventName, false))
                                    {
                                        if (rtlName == muxInfo.GutsName)
                                        {
                                            CyADVentName name = new CyADVentName(adventName,
                                                CyADVentNameType.Wire);
                                            if (!list.Contains(name))
                                            {
                                                list.Add(name);
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return list;
        }

        #endregion

        #region Analog API

        /// <summary>
        /// A lazy iterator, re-evaluated on each enumeration. It skips analog FFB instances whose
        /// lower-cased UserCompName is one of the three io box names, and those that the component
        /// manager does not resolve to a CyPkFFBCell.
        /// </summary>
        public IEnumerable<CyPkFFBCell> AnalogFFBCells
        {
            get
            {
                List<CyInst> analogFFBInsts = ElabInfoDB.GetAnalogFFBs();
                foreach (CyInst affbInst in analogFFBInsts)
                {
                    if (affbInst.UserCompName.ToLower() != "ioboxs" && affbInst.UserCompName.ToLower() != "ioboxsh" && affbInst.UserCompName.ToLower() != "ioboxlut")
                    {
                        CyPkFFBCell cell = MappedDesign.CompMgr.Locate(affbInst.HierName) as CyPkFFBCell;
                        if (cell != null)
                        {
                            yield return cell;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lazily yields only the mapped IO cells that report analog use.
        /// </summary>
        public IEnumerable<CyPkIOCell> AnalogIOCells
        {
            get
            {
                foreach (CyPkIOCell ioCell in MappedDesign.CompMgr.OfType<CyPkIOCell>())
                {
                    if (ioCell.UsesAnalog)
                    {
                        yield return ioCell;
                    }
                }
            }
        }        

        /// <summary>
        /// Returns null when db is null. Otherwise it builds the name from whichever parts are
        /// non-empty: the suffix alone, the partial name alone, or both combined.
        /// </summary>
        internal static string CreateRtlName(CyElabInfoDB db, string instGuidPath, string rtlNameSuffix)
        {
            if (db != null)
            {
                string partialRtlName = db.GetPartialRtlName(instGuidPath);

                string rtlName;
                if (String.IsNullOrEmpty(partialRtlName))
                {
                    rtlName = CyRTLUtils.CreateRTLName(rtlNameSuffix);
                }
                else if (String.IsNullOrEmpty(rtlNameSuffix))
                {
                    rtlName = CyRTLUtils.CreateRTLName(partialRtlName);
                }
                else
                {
                    rtlName = CyRTLUtils.CreateRTLName(partialRtlName, rtlNameSuffix);
                }
                return rtlName;
            }

            return null;
        }

        /// <summary>
        /// As an iterator this reads RoutingResults only when enumeration starts. It yields nothing
        /// when there are no routing results or no array for the type.
        /// </summary>
        internal IEnumerable<CyPkFFBLocation> GetValidLocations(CyPkFFBLocation.FFBType ffbType)
        {
            CyPkFFBLocation[] validLocationsArray;
            ICyAnalogRoutingResultsDB routingResults = RoutingResults;

            if (routingResults != null)
            {
                validLocationsArray = routingResults.GetValidAnalogFFBLocations(ffbType);
                if(validLocationsArray != null)
                {
                    foreach (CyPkFFBLocation loc in validLocationsArray)
                    {
                        yield return loc;
                    }
                }
            }
        }

        /// <summary>
        /// ClearLockingData wipes all of DWRData's locking data no matter which names are passed.
        /// rtlNames only decide which pin locks are released through the pin model.
        /// </summary>
        public void UnlockAll(IEnumerable<string> rtlNames)
        {
            // We defer this method update.
            DWRMgr.BeginGroupingDataSets();

            DWRData.ClearLockingData();
            CyPkPinModel pinsDWR = ((ICyResourceModelMgr)DWRMgr).GetResourceModel<CyPkPinModel>(CyResourceType.Pins);
            foreach (string rtlName in rtlNames)
            {
                CyPkLocation loc = GetLocation(rtlName);
                CyPkIOBoxLocation ioBoxLoc = loc as CyPkIOBoxLocation;
                if (ioBoxLoc != null)
                {
                    pinsDWR.Unlock(ioBoxLoc, PinData);
                }
            }

            // The write-back has to happen before EndGroupingDataSets so the change belongs to the
            // grouped update.
            SetDataInDWRMgr(CyResourceDWRKey.AnalogComponentPlacement, DWRData.Dict, GetAllInstGuidsToHierNames(), false);

            DWRMgr.EndGroupingDataSets();
        }

        /// <summary>
        /// rtlNames cover component placement: FFB locations are locked or unlocked in DWRData, and
        /// IO box locations in the pin model. fsNames cover routing: a mux signal locks or unlocks
        /// every arm, a net with subnets goes through the ultranet route lock, and any other net
        /// through the plain route lock.
        /// </summary>
        public void Lock(IEnumerable<string> rtlNames, IEnumerable<string> fsNames, bool locked)
        {
            CyPkPinModel pinsDWR = ((ICyResourceModelMgr)DWRMgr).GetResourceModel<CyPkPinModel>(CyResourceType.Pins);

            // We defer this method update.
            DWRMgr.BeginGroupingDataSets();

            foreach (string rtlName in rtlNames)
            {
                CyPkLocation loc = GetLocation(rtlName);
                CyPkFFBLocation ffbLoc = loc as CyPkFFBLocation;
                if (ffbLoc != null)
                {
                    List<CyElabInfoDB.CyElabPathInfo> infoPath = ElabInfoDB.CreateElabPathInfo(rtlName);
                    // The last segment of the elaboration path supplies the instance guid path and
                    // the RTL suffix stored with the lock. The path is expected to be non-empty.
                    CyElabInfoDB.CyElabPathInfo lastPathSegment = infoPath[infoPath.Count - 1];

                    if (locked)
                    {
                        DWRData.SetLockedLocation(ElabInfoDB, ffbLoc, lastPathSegment.InstGuidPath, lastPathSegment.RtlNameSuffix);
                    }
                    else
                    {
                        DWRData.UnlockLocation(ElabInfoDB, ffbLoc);
                    }
                }
                else
                {
                    CyPkIOBoxLocation ioBoxLoc = loc as CyPkIOBoxLocation;
                    if (ioBoxLoc != null)
                    {
                        if (locked)
                        {
                            pinsDWR.Lock(ioBoxLoc, PinData);
                        }
                        else
                        {
                            pinsDWR.Unlock(ioBoxLoc, PinData);
                        }
                    }
                }
            }

            foreach (string fsName in fsNames)
            {
                // Only lock routes that are actually routed.
                if (locked && !IsRouted(fsName))
                    continue;

                string muxInstGuidPath;
                CyADVentMuxInfo muxInfo = RoutingResults.GetMuxInfoFromSignalName(fsName, out muxInstGuidPath);
                if (muxInfo != null)
                {
                    // The analog mux info is fetched by the instance guid path returned from the
                    // signal lookup.
                    CyADVMuxInfo analogMuxInfo = GetMuxInfo(muxInstGuidPath);
                    List<CyElabInfoDB.CyElabPathInfo> infoPath = ElabInfoDB.CreateElabPathInfo(muxInfo.RtlName);
                    CyElabInfoDB.CyElabPathInfo lastPathSegment = infoPath[infoPath.Count - 1];

                    // Locking applies to every arm of the mux together, never to a single arm.
                    for (int i = 0; i < muxInfo.ArmCount; i++)
                    {
                        if (locked)
                        {
                            _lockMuxArm(analogMuxInfo, i);
                        }
                        else
                        {
                            _unlockMuxArm(analogMuxInfo, i);
                        }
                    }
                }
                else if (RoutingResults.NetHasSubNets(fsName))
                {
                    if (locked)
                    {
                        _lockUltraNetRoute(fsName);
                    }
                    else
                    {
                        _unlockUltraNetRoute(fsName);
                    }
                }
                else
                {
                    if (locked)
                    {
                        _lockRoute(fsName);
                    }
                    else
                    {
                        _unlockRoute(fsName);
                    }
                }
            }

            SetDataInDWRMgr(CyResourceDWRKey.AnalogComponentPlacement, DWRData.Dict, GetAllInstGuidsToHierNames(), false);

            DWRMgr.EndGroupingDataSets();
        }

        /// <summary>
        /// Resolves the mux by RTL name and then delegates to the overload below, which does the
        /// grouping and the write-back.
        /// </summary>
        public void LockMuxArm(string muxRtlName, int arm)
        {
            CyADVMuxInfo muxInfo = GetMuxInfo(muxRtlName);
            LockMuxArm(muxInfo, arm);
        }
        
        /// <summary>
        /// Changes one arm and writes back inside its own group, so callers must not add their own
        /// BeginGroupingDataSets around it.
        /// </summary>
        internal void LockMuxArm(CyADVMuxInfo muxInfo, int arm)
        {
            DWRMgr.BeginGroupingDataSets();

            _lockMuxArm(muxInfo, arm);

            SetDataInDWRMgr(CyResourceDWRKey.AnalogComponentPlacement, DWRData.Dict, GetAllInstGuidsToHierNames(), false);

            DWRMgr.EndGroupingDataSets();
        }

        public void UnlockMuxArm(string muxRtlName, int arm)
        {
            CyADVMuxInfo muxInfo = GetMuxInfo(muxRtlName);
            UnlockMuxArm(muxInfo, arm);
        }

        internal void UnlockMuxArm(CyADVMuxInfo muxInfo, int arm)
        {
            DWRMgr.BeginGroupingDataSets();

            _unlockMuxArm(muxInfo, arm);

            SetDataInDWRMgr(CyResourceDWRKey.AnalogComponentPlacement, DWRData.Dict, GetAllInstGuidsToHierNames(), false);

            DWRMgr.EndGroupingDataSets();
        }

        /// <summary>
        /// Only ultranet route locks are removed; plain net route locks stay as they are.
        /// </summary>
        public void RemoveUltranetLockFromNet(IEnumerable<string> fsNames)
        {
            DWRMgr.BeginGroupingDataSets();

            foreach (string fsName in fsNames)
            {
                DWRData.UnlockUltraNetRoute(fsName);
            }

            SetDataInDWRMgr(CyResourceDWRKey.AnalogComponentPlacement, DWRData.Dict, GetAllInstGuidsToHierNames(), false);

            DWRMgr.EndGroupingDataSets();
        }

        /// <summary>
        /// A public wrapper that puts _lock inside a group and writes back, following the same
        /// pattern as the other lock methods.
        /// </summary>
        public void Lock(CyPkFFBLocation location, string rtlName)
        {
            DWRMgr.BeginGroupingDataSets();

            _lock(location, rtlName);

            SetDataInDWRMgr(CyResourceDWRKey.AnalogComponentPlacement, DWRData.Dict, GetAllInstGuidsToHierNames(), false);

            DWRMgr.EndGroupingDataSets();
        }

        /// <summary>
        /// A net the signal manager cannot find loses its plain route lock, and a net it can find
        /// loses its ultranet route lock.
        /// </summary>
        public void CleanupRouteLocks(IEnumerable<string> nets)
        {
            DWRMgr.BeginGroupingDataSets();

            foreach (string net in nets)
            {
                CySignal sig = MappedDesign.SigMgr.Locate(net);
                if (sig == null)
                {
                    DWRData.UnlockNetRoute(net);
                }
                else
                {
                    DWRData.UnlockUltraNetRoute(net);
                }
            }

            SetDataInDWRMgr(CyResourceDWRKey.AnalogComponentPlacement, DWRData.Dict, GetAllInstGuidsToHierNames(), false);

            DWRMgr.EndGroupingDataSets();
        }
        #endregion

        #region Locking
        /// <summary>
        /// These helpers neither group nor write back DWRData; the caller is responsible for both.
        /// </summary>
        private void _lock(CyPkFFBLocation location, string rtlName)
        {
            List<CyElabInfoDB.CyElabPathInfo> infoPath = ElabInfoDB.CreateElabPathInfo(rtlName);
            _lock(location, infoPath);
        }

        private void _lock(CyPkFFBLocation location, List<CyElabInfoDB.CyElabPathInfo> infoPath)
        {
            // This throws if the path list is empty, so the RTL name must produce at least one
            // elaboration segment.
            CyElabInfoDB.CyElabPathInfo lastPathSegment = infoPath[infoPath.Count - 1];
            DWRData.SetLockedLocation(ElabInfoDB, location, lastPathSegment.InstGuidPath, lastPathSegment.RtlNameSuffix);
        }
        #endregion

        /// <summary>
        /// Collects the keys of locked plain routes and locked ultranet routes whose signal no
        /// longer exists in the mapped design. A key locked under both kinds is added twice.
        /// </summary>
        public CyVector<string> GetAllOrphanedLockedNets()
        {
            CyVector<String> orphanedNets = new CyVector<string>();

            string key;
            // Find Orphaned Nets
            foreach (KeyValuePair<string, string> value in DWRData.GetAllLockedNetRoutes())
            {
                key = value.Key;

                CySignal sig = MappedDesign.SigMgr.Locate(key);

                if (sig == null)
                {
                    orphanedNets.Add(key);
                }
            }

            foreach (KeyValuePair<string, string> value in DWRData.GetAllLockedUltraNetRoutes())
            {
                key = value.Key;

                CySignal sig = MappedDesign.SigMgr.Locate(key);

                if (sig == null)
                {
                    orphanedNets.Add(key);
                }
            }

            return orphanedNets;
        }

        /// <summary>
        /// Returns the locked ultranet keys whose signal still exists and whose ultranet name maps
        /// back to the same key. The result is empty when RoutingResults is null.
        /// </summary>
        public CyVector<string> GetAllOrphanedLockedUltraNets()
        {
            CyVector<String> list = new CyVector<string>();

            foreach (KeyValuePair<string, string> value in DWRData.GetAllLockedUltraNetRoutes())
            {
                string key = value.Key;
                CySignal sig = MappedDesign.SigMgr.Locate(key);
                if (sig != null && RoutingResults != null && RoutingResults.GetUltraNetNameFromNet(key) == key)
                {
                    list.Add(key);
                }
            }

            return list;
        }

        public virtual CyPkFFBLocation GetLockedLocation(string rtlName)
        {
            return DWRData.GetLockedLocation(rtlName);
        }

        internal CyPkFFBLocation GetFFBLocation(string rtlName)
        {
            CyComp comp = MappedDesign.CompMgr.Locate(rtlName);
            return GetFFBLocation(rtlName, comp);
        }

        /// <summary>
        /// A lock stored in DWRData takes precedence. Otherwise the carrier's current location is
        /// used, but only if it is an FFB location; if neither applies, null is returned.
        /// </summary>
        internal virtual CyPkFFBLocation GetFFBLocation(string rtlName, CyComp comp)
        {
            CyPkFFBLocation loc = GetLockedLocation(rtlName);

            if (loc == null && comp != null && comp.Carrier != null)
            {
                loc = comp.Carrier.Location as CyPkFFBLocation;
            }

            return loc;
        }

        /// <summary>
        /// Returns null when there is no mapped design, or when the component is neither an IO cell
        /// nor an FFB cell.
        /// </summary>
        public CyPkLocation GetLocation(string rtlName)
        {
            if (MappedDesign != null)
            {
                CyComp comp = MappedDesign.CompMgr.Locate(rtlName);
                return GetLocation(rtlName, comp);
            }
            return null;
        }

        private CyPkLocation GetLocation(string rtlName, CyComp comp)
        {
            CyPkIOCell ioCell = comp as CyPkIOCell;
            if (ioCell != null)
            {
                return GetPinLocation(ioCell);
            }
            else
            {
                CyPkFFBCell ffbCell = comp as CyPkFFBCell;
                if (ffbCell != null)
                {
                    return GetFFBLocation(rtlName, comp);
                }
            }

            return null;
        }

        internal CyPkIOBoxLocation GetPinLocation(CyPkIOCell ioCell)
        {
            return GetPinLocation((string)ioCell.Name);
        }

        internal CyPkIOBoxLocation GetPinLocation(string pinRtlName)
        {
            bool locked;
            bool isFitterPlaced;
            return GetPinLocation(pinRtlName, out locked, out isFitterPlaced);
        }
        
        /// <summary>
        /// The elaboration path is created in pin mode, which also yields the pin number. The pin
        /// model then turns the instance guid path and pin number into a port, a bit and lock
        /// flags. A port or bit of -1 means the pin is unplaced, and the method returns null.
        /// </summary>
        internal CyPkIOBoxLocation GetPinLocation(string pinRtlName, out bool locked, out bool isFitterPlaced)
        {
            CyPkPinModel pinModel = ((ICyResourceModelMgr)DWRMgr).GetResourceModel<CyPkPinModel>(CyResourceType.Pins);

            if (ElabInfoDB != null)
            {
                int pinNum;
                
                List<CyElabInfoDB.CyElabPathInfo> infoPath = ElabInfoDB.CreateElabPathInfo(pinRtlName, true, out pinNum);
                if (infoPath != null && infoPath.Count > 0)
                {
                    CyElabInfoDB.CyElabPathInfo lastPathSegment = infoPath[infoPath.Count - 1];
                    if (lastPathSegment != null)
                    {
                        if (lastPathSegment.InstGuidPath != null)
                        {
                            int portNum, bitNum;
                            pinModel.GetPinInfo(lastPathSegment.InstGuidPath, pinNum, out portNum, out bitNum, out locked, out isFitterPlaced);

                            if (portNum != -1 && bitNum != -1)
                            {
                                CyPkChip chip = MappedDesign.Chip;
                                // The first constructor argument is always 0, and the bit number
                                // is narrowed to a byte.
                                return new CyPkIOBoxLocation(0, chip.GetInternalPortId(portNum), portNum, (byte)bitNum);
                            }
                        }
                    }
                }
            }

            // This also overwrites any flags GetPinInfo set when the port or bit was -1, so a null
            // result always comes with both flags false.
            locked = false;
            isFitterPlaced = false;
            
            return null;
        }

        /// <summary>
        /// An empty name is normalized to null, so callers only need to test for null.
        /// </summary>
        public string GetRtlNameLockedAt(CyPkFFBLocation location)
        {
            string name = DWRData.GetRtlNameAt(location, ElabInfoDB);
            if (String.IsNullOrEmpty(name))
                return null;

            return name;
        }

        /// <summary>
        /// A locked name at the location wins. Otherwise the cell the FFB box currently carries is
        /// reported, except when DWRData holds locking info for that cell's name.
        /// </summary>
        internal string GetRtlNameAt(CyPkFFBLocation location)
        {
            string name = GetRtlNameLockedAt(location);
            if (!String.IsNullOrEmpty(name))
                return name;

            CyPkFixedFunctionBlockBox ffbBox = MappedDesign.Chip.GetFFBAt(
                location.BlkType, location.BlkId);
            if (ffbBox != null)
            {
                ICyPkCellDevViewerHelper helper = ffbBox.Carrying as ICyPkCellDevViewerHelper;
                if (helper != null)
                {
                    if (!DWRData.ContainsLockedInfoFor((string)helper.Name))
                    {
                        return (string)helper.Name;
                    }
                }
            }

            return null;
        }

        internal bool Exists(CyShape shape)
        {
            return CyAnalogDeviceAdaptor.CallMethod<bool>(this, shape,
                delegate(CyInst inst)
                {
                    return Exists(inst);
                },
                delegate(String advName, bool isSwitch)
                {
                    return Exists(advName, isSwitch);
                },
                delegate(String netName)
                {
                    return true;
                }, true);
        }

        /// <summary>
        /// An FFB instance exists when its box is present and not disabled. A pin with port and pin
        /// numbers exists when its pad has at least one package pin. A pin without numbers is
        /// looked up by its upper-cased user-given name. Any other instance counts as existing.
        /// </summary>
        private bool Exists(CyInst ffbInst)
        {
            CyPkFFBLocation.FFBType ffbType;
            int blockId;
            int pinNum;
            int portNum;

            if (CyAnalogDeviceAdaptor.IsFFB(ffbInst, out ffbType, out blockId))
            {
                CyPkFixedFunctionBlockBox ffBox = MappedDesign.Chip.GetFFBAt(ffbType,
                    blockId);
                return ffBox != null && ffBox.IsDisabled == false;
            }
            else if (CyAnalogDeviceAdaptor.IsPin(ffbInst, out portNum, out pinNum))
            {
                if (pinNum >= 0 && portNum >= 0)
                {
                    CyPad pad = m_device.PinPackage.GetPad(portNum, pinNum);
                    ICollection<CyPin> pins = m_device.PinPackage.GetPins(pad);
                    return pins.Count > 0;
                }
                else
                {
                    // This is the case where we saw a decorator... no actual Pin number at all.
                    // The UserCompName will tell us the name of the pin... we'll need to verify it
                    // exists in the device
                    String tmp = ffbInst.GetUserGivenName().ToUpper();

                    if (tmp.Contains("_"))
                    {
                        String pinName = tmp.Substring(0, tmp.IndexOf('_'));
                    }

                    #region SSOC
                    
                    // SSOC: for now we just look up the name as-is and if not found then bail

                    #endregion

                    CyPin pin = m_device.PinPackage.GetPinFromName(tmp);
                    // The lookup uses the whole upper-cased name.
                    return pin != null;
                }
            }

            return true;
        }

        /// <summary>
        /// Switches and wires are always reported as existing.
        /// </summary>
        private bool Exists(String advName, bool isSwitch)
        {
            return true;
        }

        internal bool Used(CyShape shape)
        {
            return CyAnalogDeviceAdaptor.CallMethod<bool>(this, shape,
                delegate(CyInst inst)
                {
                    return Used(inst);
                },
                delegate(String advName, bool isSwitch)
                {
                    return Used(advName, isSwitch);
                },
                delegate(String netName)
                {
                    return true;
                }, false);
        }

        /// <summary>
        /// An IO box instance is used when the pin model has a pin at that box. An FFB instance is
        /// used when something is locked at its location, or when the cell it carries has no
        /// locking info of its own in DWRData. Anything else is unused.
        /// </summary>
        private bool Used(CyInst inst)
        {
            CyPkIOBoxLocation iobLoc = GetIOBoxLocation(inst);
            if (iobLoc != null)
            {
                string pinModelRtlName = GetPinAt(iobLoc);

                return !String.IsNullOrEmpty(pinModelRtlName);
            }
            else
            {
                CyPkFixedFunctionBlockBox ffb = GetFFBBox(inst);
                if(ffb != null)
                {
                    if (LockedByDWRData(ffb.Location, ElabInfoDB))
                    {
                        return true;
                    }
                    ICyPkCellDevViewerHelper helper = ffb.Carrying as ICyPkCellDevViewerHelper;
                    if (helper != null)
                    {
                        if (!DWRData.ContainsLockedInfoFor((string)helper.Name))
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null when the pin model has no pin data for the location.
        /// </summary>
        private string GetPinAt(CyPkIOBoxLocation ioBoxLocation)
        {
            CyPkPinModel pinModel = ((ICyResourceModelMgr)DWRMgr).GetResourceModel<CyPkPinModel>(CyResourceType.Pins);
            CyPkPinModel.CyPinData pinData = pinModel.GetPinAt(ioBoxLocation, PinData);
            if (pinData != null)
            {
                return pinData.RtlName;
            }

            return null;
        }

        /// <summary>
        /// True exactly when UsedBy yields a name, that is when the ADV name maps to a non-empty
        /// ultranet name.
        /// </summary>
        internal bool Used(String advName, bool isSwitch)
        {
            foreach (string rtlName in UsedBy(advName, isSwitch))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Instances, nets and wires always count as known. A switch counts as known when there are
        /// no routing results, or when the routing results report its state as known.
        /// </summary>
        internal bool IsStateKnown(CyShape shape)
        {
            return CyAnalogDeviceAdaptor.CallMethod<bool>(this, shape,
                delegate(CyInst inst)
                {
                    return true;
                },
                delegate(String advName, bool isSwitch)
                {
                    return !isSwitch ||
                        RoutingResults == null ||
                        RoutingResults.IsSwitchStateKnown(advName);
                },
                delegate(String netName)
                {
                    return true;
                }, false);
        }

        /// <summary>
        /// Retrieves the rtlNames of all objects using a particular shape
        /// </summary>
        /// <param name="shape">Shape to look for</param>
        /// <returns>Returns a list of strings for all the rtlNames of components using a shape</returns>
        internal IEnumerable<string> UsedBy(CyShape shape)
        {
            // For a net shape the result is just the net's own name.
            return CyAnalogDeviceAdaptor.CallMethod<IEnumerable<string>>(this, shape,
                delegate(CyInst inst)
                {
                    return UsedBy(inst);
                },
                delegate(String advName, bool isSwitch)
                {
                    return UsedBy(advName, isSwitch);
                },
                delegate(String netName)
                {
                    string[] nets = new String[] { netName };
                    return nets;
                },
                new String[]{});
        }

        /// <summary>
        /// The FFB box location is used when there is one, and the IO box location otherwise; that
        /// location may be null, which produces an empty result.
        /// </summary>
        private IEnumerable<string> UsedBy(CyInst inst)
        {
            CyPkFixedFunctionBlockBox ffb = GetFFBBox(inst);
            CyPkLocation location;
            
            if (ffb != null)
            {
                location = ffb.Location;
            }
            else
            {
                location = GetIOBoxLocation(inst);
            }
            return UsedBy(location);
        }

        /// <summary>
        /// An IO box gives the pin's RTL name, and an FFB location with a box gives the name from
        /// GetRtlNameAt. Each returns an empty array when no name is found, and a null or
        /// unrecognised location also gives an empty array.
        /// </summary>
        internal IEnumerable<string> UsedBy(CyPkLocation loc)
        {
            CyPkIOBoxLocation iobLoc = loc as CyPkIOBoxLocation;
            string rtlName;

            if (iobLoc != null)
            {
                rtlName = GetPinAt(iobLoc);

                if (!String.IsNullOrEmpty(rtlName))
                {
                    return new string[] { rtlName };
                }

                return new string[] { };
            }
            else
            {
                CyPkFFBLocation ffbLoc = loc as CyPkFFBLocation;
                CyPkFixedFunctionBlockBox ffBox = null;
                if (ffbLoc != null && MappedDesign != null)
                {
                    ffBox = MappedDesign.Chip.GetFFBAt(ffbLoc.BlkType, ffbLoc.BlkId);
                    if (ffBox != null)
                    {
                        rtlName = GetRtlNameAt(ffBox.Location);
                        if (!String.IsNullOrEmpty(rtlName))
                        {
                            return new string[] { rtlName };
                        }

                        return new string[] { };
                    }
                }
                ICyPkCellDevViewerHelper helper = ffBox != null ? ffBox.Carrying as ICyPkCellDevViewerHelper : null;
                if (helper != null)
                {
                    if (!DWRData.ContainsLockedInfoFor((string)helper.Name))
                    {
                        return helper.UserCompNames;
                    }
                }
            }

            return new string[] { };
        }

        /// <summary>
        /// Yields zero or one name: the ultranet the ADV name belongs to, if any.
        /// </summary>
        private IEnumerable<string> UsedBy(String advName, bool isSwitch)
        {
            string fsName = AdvNameToUltraNetName(advName);
            if (!String.IsNullOrEmpty(fsName))
            {
                yield return fsName;
            }
        }

        #endregion
    }
}
