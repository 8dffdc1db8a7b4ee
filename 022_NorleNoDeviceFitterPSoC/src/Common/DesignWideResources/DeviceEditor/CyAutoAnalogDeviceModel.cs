using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Parasitics;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.CyAutomation;
using NorleNo.Framework;
using System.Collections;
using System.Threading;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    /// <summary>
    /// This abstract class houses methods which are specific to the firmware automation API for all types of PSoC analog
    /// devices (e.g. PSoC 3, PSoC 5LP). All classes which inherit from CyAutoAnalogDeviceModel will have access to these
    /// methods.
    /// </summary>
    internal abstract class CyAutoAnalogDeviceModel : CyAutoFwkBase, ICyAutoDwrCategoryAnalog
    {
        /// <summary>
        /// Held weakly so this automation object does not keep the analog model alive; once the
        /// editor is torn down, GetAnalogModel reports an internal error instead of touching a dead
        /// model.
        /// </summary>
        private WeakReference m_analogModel;

        /// <summary>
        /// The constructor for the automation API object.
        /// </summary>
        /// <param name="fmk">The framework object which represents the pipe to PSoC Creator internals.</param>
        /// <param name="analogModel">The analog model which the automation API will use to query the device.</param>
        public CyAutoAnalogDeviceModel(NorleNoFramework fmk, CyAnalogDeviceModel analogModel) : base(fmk)
        {
            m_analogModel = new WeakReference(analogModel);
        }

        /// <summary>
        /// Turns a block type and index into the location object handed back to scripts. Each
        /// derived device model supplies its own form, and GetLocationOfFfbComponent returns
        /// whatever this produces without checking it.
        /// </summary>
        protected abstract object GetFfbLocation(CyPkFFBLocation.FFBType type, int index);

        /// <summary>
        /// Use this method to grab the analog model underlying the device editor.
        /// </summary>
        /// <returns>The analog model underlying the device editor. This model will be the same one that the constructor
        /// was instantiated with.</returns>
        protected CyAnalogDeviceModel GetAnalogModel()
        {
            // Resolves the weak reference on every call rather than caching a strong one, so no
            // API method can hold the model past tear down. The message is what a script sees once
            // the model has been collected.
            return Strong<CyAnalogDeviceModel>(m_analogModel, "Internal Error -- accessing PSoC Creator internals after application tear down");
        }

        /// <summary>
        /// Sets the list of selected channels for a specified mux. If an invalid mux name or list of arms is provided,
        /// then the mux active arms will not change.
        /// </summary>
        /// <param name="muxRtlName">The rtlName of the SC/CT/DSM/DifferentiatorAmp instance whose active channels
        /// will be set.</param>
        /// <param name="activeChannels">The list of channels to be selected.</param>
        /// <returns>Returns an error if a device is currently being debugged, or if either an invalid mux name or list of arms
        /// is provided.</returns>
        public CyAutoErr SetActiveChannels(string muxRtlName, IEnumerable<int> activeChannels)
        {
            // SafeCall wraps every public method here, so exceptions raised inside the model are
            // intended to come back as CyAutoErr values rather than escape to the script.
            CyAutoErr err = SafeCall(() =>
            {
                CyAnalogDeviceModel analogModel = GetAnalogModel();
                // In debug mode the arm selection comes from the device, so a write is refused
                // here rather than letting the editor model drift from the hardware.
                if (analogModel.Mode == CyAnalogDeviceMode.Debug)
                {
                    return new CyAutoErr("Setting active channels is not supported while debugging. This info is obtained from the device.");
                }
                analogModel.SetActiveArms(muxRtlName, activeChannels);
                return CyAutoErr.Ok;
            });
            return err;
        }

        /// <summary>
        /// Gets the list of the currently selected channels for a given mux.
        /// </summary>
        /// <param name="muxRtlName">The rtlName corresponding to the SC/CT/DSM/DifferentiatorAmp instance whose active channels
        /// will be recalled.</param>
        /// <param name="activeChannels">The list of currently selected channels.</param>
        /// <returns>Returns an error if an invalid mux name is provided.</returns>
        public CyAutoErr GetActiveChannels(string muxRtlName, out List<int> activeChannels)
        {
            // The list is created before SafeCall and assigned to the out parameter afterward. The
            // caller therefore always gets a list, which is empty if the lambda failed before
            // AddRange.
            List<int> _activeChannels = new List<int>();
            CyAutoErr err = SafeCall(() =>
            {
                CyAnalogDeviceModel analogModel = GetAnalogModel();

                _activeChannels.AddRange(analogModel.GetActiveArms(muxRtlName));

                return CyAutoErr.Ok;
            });

            // Out parameters cannot be assigned inside a lambda, so each method fills a local and
            // copies it out after SafeCall returns. The same pattern repeats throughout this
            // class.
            activeChannels = _activeChannels;
            return err;
        }

        /// <summary>
        /// Gets the switch key for a switch from a given register and mask. This method will only query for switches
        /// routed to the routing vector of the device.
        /// </summary>
        /// <param name="regName">The register name whose bits will be masked with the mask to obtain the state of the switch.</param>
        /// <param name="mask">The mask applied to the register to obtain the state of the switch.</param>
        /// <param name="switchKey">The returned switch key corresponding to the register and mask provided.</param>
        /// <returns>Returns an error if a switch cannot be found with the provided register and mask.</returns>
        public CyAutoErr GetSwitchKey(string regName, uint mask, out object switchKey)
        {
            // Stays null when the lookup throws, so on an error return switchKey is null.
            object _switchKey = null;
            CyAutoErr err = SafeCall(() =>
            {
                CyAnalogDeviceModel model = GetAnalogModel();
                // Keys are later matched by ToString in the switch methods, so whatever object
                // this returns is what scripts pass back in as switchKey.
                _switchKey = model.GetSwitchAdvNameFromRegInfo(regName, mask);
                return CyAutoErr.Ok;
            });
            switchKey = _switchKey;
            return err;
        }

        /// <summary>
        /// Gets the switch key for a switch from a given register, mask and mux code. This method will only query for
        /// switches routed to the routing vector of the device.
        /// </summary>
        /// <param name="regName">The register name whose bits will be masked with the muxMask to obtain the mux code of the
        /// switch.</param>
        /// <param name="muxMask">The mask applied to the register to obtain the mux code of the switch.</param>
        /// <param name="muxCode">Value that the masked register must equal in order to identify the correct switch.</param>
        /// <param name="switchKey">The returned switch key corresponding to the register and mask provided.</param>
        /// <returns>Returns an error if a switch cannot be found with the provided register and mask.</returns>
        public CyAutoErr GetSwitchKey(string regName, uint muxMask, uint muxCode, out object switchKey)
        {
            object _switchKey = null;
            CyAutoErr err = SafeCall(() =>
            {
                CyAnalogDeviceModel model = GetAnalogModel();
                // This overload matches a multi-bit field against muxCode. Only the switch whose
                // masked register value equals muxCode is selected, rather than any set bit under
                // the mask.
                _switchKey = model.GetSwitchAdvNameFromRegInfo(regName, muxMask, muxCode);
                return CyAutoErr.Ok;
            });
            switchKey = _switchKey;
            return err;
        }

        /// <summary>
        /// Checks if custom components can write the state of switches.
        /// </summary>
        /// <param name="result">Returns true if switches can be toggled.</param>
        /// <returns>Returns error in the event that some unexpected error occured.</returns>
        public CyAutoErr IsWritingSwitchStateSupported(out bool result)
        {
            bool _result = false;
            CyAutoErr err = SafeCall(()=>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();
                // Reports only the model's capability flag. WriteSwitchState does not check it
                // itself, so callers should test this first.
                _result = analog.IsSwitchTogglingSupported;
                return CyAutoErr.Ok;
            });
            result = _result;
            return err;
        }

        /// <summary>
        /// Writes the state of a switch.
        /// </summary>
        /// <param name="switchKey">The key which identifies which switch will be written to.</param>
        /// <param name="closed">Provides the desired state of the switch. If this value is true, then the switch will be
        /// closed after the method has returned.</param>
        /// <returns>Returns an error if either a invalid switch is identified by
        /// the switch key or is a reserved switch.</returns>
        public CyAutoErr WriteSwitchState(object switchKey, bool closed)
        {
            CyAutoErr err = SafeCall(() =>
                {
                    CyAnalogDeviceModel analog = GetAnalogModel();
                    // Switches are addressed by the string form of the key, so any object whose
                    // ToString yields the switch name works as a key.
                    string key = switchKey.ToString();

                    // A fresh monitor per call: the wait below only synchronises this call with
                    // its own completion callback, never separate callers with each other.
                    object monitor = new object();
                    lock (monitor)
                    {
                        CyErr returnValue = null;
                        // The model takes the inverse flag, so closed == true is passed as false.
                        // The result arrives through the callback, possibly on another thread.
                        analog.SetSwitchState(key, !closed, (CyErr tmpErr) =>
                        {
                            // The callback must take the same monitor before setting returnValue
                            // and pulsing. Without it the pulse could fire before this thread
                            // reaches Wait and be lost.
                            lock(monitor)
                            {
                                returnValue = tmpErr;
                                Monitor.PulseAll(monitor);
                            }
                        });
                        // The loop guards against spurious wakeups and against a callback that ran
                        // before Wait. It assumes the callback always delivers a non-null CyErr; a
                        // null would leave this thread waiting indefinitely.
                        while (returnValue == null)
                        {
                            // Wait releases the monitor while blocked, which is what lets the
                            // callback enter its lock and publish the result.
                            Monitor.Wait(monitor);
                        }

                        return CyAutoHost.CreateAutoErr(returnValue);
                    }
                }
            );
            return err;
        }

        /// <summary>
        /// Reads the state of a switch in the device.
        /// </summary>
        /// <param name="switchKey">The key which identifies which switch will be read.</param>
        /// <param name="state">This value is the state of the switch.</param>
        /// <returns>Returns an error if an invalid key is provided.</returns>
        public CyAutoErr ReadSwitchState(object switchKey, out CySwitchState state)
        {
            // Stays Unknown when no routing results exist yet, so a script cannot tell "not
            // routed" apart from a used switch of unknown state.
            CySwitchState _state = CySwitchState.Unknown;
            CyAutoErr err = SafeCall(()=>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();

                string key = switchKey.ToString();

                // Without routing results every switch reads as Unknown and no error is returned.
                if (analog.RoutingResults != null)
                {
                    if (analog.RoutingResults.IsSwitchStateKnown(key))
                    {
                        // A switch with a known state that the route does not use is reported as
                        // Unknown, not Open.
                        if (analog.Used(key, true))
                        {
                            if (analog.IsActive(key, true))
                            {
                                _state = CySwitchState.Closed;
                            }
                            else
                            {
                                _state = CySwitchState.Open;
                            }
                        }
                        else
                        {
                            _state = CySwitchState.Unknown;
                        }
                    }
                    else if (analog.RoutingResults.IsSwitchDSIControlled(key))
                    {
                        // A switch without a known static state is either driven by DSI, reported
                        // as mux controlled, or otherwise treated as permanently closed.
                        _state = CySwitchState.ControlledByMux;
                    }
                    else
                    {
                        _state = CySwitchState.AlwaysClosed;
                    }
                }

                return CyAutoErr.Ok;
            });

            state = _state;
            return err;
        }

        /// <summary>
        /// This method adds a break point to a switch in the device.
        /// </summary>
        /// <param name="switchKey">The key which identifies which switch will have a break point added to it.</param>
        /// <param name="breakOn">Specifies what trigger event will trigger a break for the provided switch.</param>
        /// <returns>Returns an error if either a invalid switch is identified by
        /// the switch key or is a reserved switch.
        /// </returns>
        public CyAutoErr AddBreakpoint(object switchKey, CyAutoDbgSwitchBreakOnState breakOn)
        {
            CyAutoErr err = SafeCall(() =>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();
                // Breakpoints use the same string key form as reads and writes.
                string key = switchKey.ToString();

                analog.AddBreakpoint(key, breakOn);
                return CyAutoErr.Ok;
            });
            return err;
        }

        /// <summary>
        /// Naive lock - Locks the specified RTL Name.  A short cycle may not occur even if it exists.
        /// A short cycle would occur if the component is located inside a container that is routed to the
        /// same terminals. If a short cycle would occur, the RTL Name specified will have all of its terminals disconnected.
        /// Call IsComponentLocked() afterwards to check for a lock cycle.
        /// </summary>
        /// <param name="rtlName">RTL Name of the component to lock.</param>
        /// <returns>
        /// Returns an error if the specified RTL name does not exist in the current device editor.
        /// </returns>
        public CyAutoErr LockComponent(string rtlName)
        {
            CyAutoErr err = SafeCall(() =>
                                         {
                                             CyAnalogDeviceModel analog = GetAnalogModel();
                                             // The final argument selects lock (true) versus
                                             // unlock (false); the component list and the net list
                                             // are passed separately, with the unused one left
                                             // empty.
                                             analog.Lock(new[] {rtlName}, new string[] {}, true);
                                             return CyAutoErr.Ok;
                                         }
                                     );
            return err;
        }

        /// <summary>
        /// Naive lock - Locks the specified net name.  A short cycle may not occur even if it exists.
        /// A short cycle would occur if the component is located inside a container that is routed to the
        /// same terminals. If a short cycle would occur, the net specified will have all of its terminals disconnected.
        /// Call IsNetLocked() afterwards to check for a lock cycle.
        /// </summary>
        /// <param name="netName">A valid net name in the composite net list.</param>
        /// <returns>
        /// Returns an error if the specified net name does not exist in the composite net list.
        /// </returns>
        public CyAutoErr LockNet(string netName)
        {
            CyAutoErr err = SafeCall(() =>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();
                // A net lock goes through the same call as a component lock, with the names placed
                // in the second list.
                analog.Lock(new string[] { }, new[] { netName }, true);
                return CyAutoErr.Ok;
            }
                                    );
            return err;
        }

        /// <summary>
        /// Naive lock - Locks the specified mux arm.  A short cycle may not occur even if it exists.
        /// A short cycle would occur if the component is located inside a container that is routed to the
        /// same terminals. If a short cycle would occur, the net specified will have all of its terminals disconnected.
        /// Call IsMuxArmLocked() afterwards to check for a lock cycle.
        /// </summary>
        /// <param name="muxRtlName">A valid mux name in the composite net list.</param>
        /// <param name="armIndex">The arm index to be locked.</param>
        /// <returns>
        /// Returns an error if the specified net name does not exist in the composite net list.
        /// Returns an error if the specified arm index is invalid.
        /// </returns>
        public CyAutoErr LockMuxArm(string muxRtlName, int armIndex)
        {
            CyAutoErr err = SafeCall(() =>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();
                analog.LockMuxArm(muxRtlName, armIndex);
                return CyAutoErr.Ok;
            }
                                    );
            return err;
        }

        /// <summary>
        /// Unlocks the specified RTL Name.
        /// </summary>
        /// <param name="rtlName">RTL Name of the component to unlock.</param>
        /// <returns>
        /// Returns an error if the specified RTL name does not exist in the current device editor.
        /// </returns>
        public CyAutoErr UnlockComponent(string rtlName)
        {
            CyAutoErr err = SafeCall(() =>
                {
                    CyAnalogDeviceModel analog = GetAnalogModel();
                    // Unlock is the same Lock call with the flag false, so lock and unlock stay
                    // symmetric for components.
                    analog.Lock(new[] { rtlName }, new string[] { }, false);
                    return CyAutoErr.Ok;
                }
                                    );
            return err;
        }

        /// <summary>
        /// Unlocks the specified net name.
        /// </summary>
        /// <param name="netName">A valid net name in the composite net list.</param>
        /// <returns>
        /// Returns an error if the specified net name does not exist in the composite net list.
        /// </returns>
        public CyAutoErr UnlockNet(string netName)
        {
            CyAutoErr err = SafeCall(() =>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();
                // Mirrors LockNet with the flag cleared.
                analog.Lock(new string[] { }, new[] { netName }, false);
                return CyAutoErr.Ok;
            }
                                    );
            return err;
        }

        /// <summary>
        /// Unlocks the specified mux arm.
        /// </summary>
        /// <param name="muxRtlName">A valid mux name in the composite net list.</param>
        /// <param name="armIndex">The arm index to unlocked.</param>
        /// <returns>
        /// Returns an error if the specified net name does not exist in the composite net list.
        /// Returns an error if the specified arm index is invalid.
        /// </returns>
        public CyAutoErr UnlockMuxArm(string muxRtlName, int armIndex)
        {
            CyAutoErr err = SafeCall(() =>
                                         {
                                             CyAnalogDeviceModel analog = GetAnalogModel();
                                             analog.UnlockMuxArm(muxRtlName, armIndex);
                                             return CyAutoErr.Ok;
                                         }
                                     );
            return err;
        }

        /// <summary>
        /// Checks whether the specified RTLName is locked within PSoC Creator only (i.e. not by some other function).
        /// </summary>
        /// <param name="rtlName">RTL Name of the component.</param>
        /// <param name="isLocked">True if the RTL Name is locked, false otherwise.</param>
        /// <returns>
        /// Returns an error if the specified RTL name does not exist in the current device editor.
        /// </returns>
        public CyAutoErr IsComponentLocked(string rtlName, out bool isLocked)
        {
            bool _isLocked = false;
            CyAutoErr err = SafeCall(() =>
                {
                    CyAnalogDeviceModel analog = GetAnalogModel();
                    // GetLocation may return null for an unknown name. What Locked then does is up
                    // to the model; any exception becomes the returned error.
                    CyPkLocation loc = analog.GetLocation(rtlName);

                    CyAnalogDeviceAdaptor.CyLockedSource source;
                    if (analog.Locked(loc, out source))
                    {
                        // Only a lock whose source is DEG counts here; externally sourced locks
                        // report false. IsComponentLockedExternally is the counterpart for those.
                        if (source == CyAnalogDeviceAdaptor.CyLockedSource.DEG)
                        {
                            _isLocked = true;
                        }
                        else
                        {
                            _isLocked = false;
                        }
                    }
                    else
                    {
                        _isLocked = false;
                    }
                    return CyAutoErr.Ok;
                }
                                    );
            isLocked = _isLocked;
            return err;
        }

        /// <summary>
        /// Checks whether the specified net name is locked within PSoC Creator only (i.e. not by some other function).
        /// </summary>
        /// <param name="netName">A valid net name in the composite net list.</param>
        /// <param name="lockedState">NotLocked if the net is unlocked, PartiallyLocked if some terminals are locked,
        /// FullyLocked if all terminals are locked.</param>
        /// <returns>
        /// Returns an error if the specified net name does not exist in the composite net list.
        /// </returns>
        public CyAutoErr IsNetLocked(string netName, out CyAutoLockedState lockedState)
        {
            CyAutoLockedState _lockedState = CyAutoLockedState.NotLocked;
            CyAutoErr err = SafeCall(() =>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();

                // Reports only internal locks; locks from the external source are queried through
                // IsNetLockedExternally.
                CyAnalogDeviceAdaptor.CyLockedState netLockedState = analog.NetLockedInternally(netName);

                switch (netLockedState)
                {
                    case CyAnalogDeviceAdaptor.CyLockedState.NotLocked:
                        _lockedState = CyAutoLockedState.NotLocked;
                        break;
                    case CyAnalogDeviceAdaptor.CyLockedState.FullyLocked:
                        _lockedState = CyAutoLockedState.FullyLocked;
                        break;
                    case CyAnalogDeviceAdaptor.CyLockedState.PartiallyLocked:
                        _lockedState = CyAutoLockedState.PartiallyLocked;
                        break;
                    default:
                        // Any adaptor state without a mapping surfaces as an error, and
                        // lockedState is left NotLocked.
                        return new CyAutoErr("This method has not been fully implemented.");
                }
                return CyAutoErr.Ok;
            }
                                    );
            lockedState = _lockedState;
            return err;
        }

        /// <summary>
        /// Checks whether the specified mux arm is locked within PSoC Creator only (i.e. not by some other function).
        /// </summary>
        /// <param name="muxRtlName">A valid mux name in the composite net list.</param>
        /// <param name="armIndex">The arm index to check.</param>
        /// <param name="lockedState"> 
        /// NotLocked if the net is unlocked, PartiallyLocked if some terminals are locked,
        /// FullyLocked if all terminals are locked.
        /// </param>
        /// <returns>
        /// Returns an error if the specified net name does not exist in the composite net list.
        /// Returns an error if the specified arm index is invalid.
        /// </returns>
        public CyAutoErr IsMuxArmLocked(string muxRtlName, int armIndex, out CyAutoLockedState lockedState)
        {
            CyAutoLockedState _lockedState = CyAutoLockedState.NotLocked;

            // These two lines run outside SafeCall, so a torn-down model or a failing lookup
            // throws to the caller instead of returning a CyAutoErr. A null muxInfo is passed
            // straight into the locked-state query.
            CyAnalogDeviceModel analog = GetAnalogModel();
            CyADVMuxInfo muxInfo = analog.GetMuxInfo(muxRtlName);

            CyAutoErr err = SafeCall(() =>
            {
                CyAnalogDeviceModel localAnalog = GetAnalogModel();

                // Re-fetches the model inside SafeCall, but uses the muxInfo captured before it.
                CyAnalogDeviceAdaptor.CyLockedState armLockedState = localAnalog.MuxArmLockedInternally(muxInfo, armIndex);
                switch (armLockedState)
                {
                    case CyAnalogDeviceAdaptor.CyLockedState.NotLocked:
                        _lockedState = CyAutoLockedState.NotLocked;
                        break;
                    case CyAnalogDeviceAdaptor.CyLockedState.FullyLocked:
                        _lockedState = CyAutoLockedState.FullyLocked;
                        break;
                    case CyAnalogDeviceAdaptor.CyLockedState.PartiallyLocked:
                        _lockedState = CyAutoLockedState.PartiallyLocked;
                        break;
                    default:
                        return new CyAutoErr("This method has not been fully implemented.");
                }
                return CyAutoErr.Ok;
            }
                                    );
            lockedState = _lockedState;
            return err;
        }

        /// <summary>
        /// Checks whether the specified RTLName is locked by a system external to PSoC Creator (i.e. not within PSoC Creator).
        /// </summary>
        /// <param name="rtlName">RTL Name of the component.</param>
        /// <param name="isLocked">True if the RTL Name is locked, false otherwise.</param>
        /// <returns>
        /// Returns an error if the specified RTL name does not exist in the current device editor.
        /// </returns>
        public CyAutoErr IsComponentLockedExternally(string rtlName, out bool isLocked)
        {
            bool _isLocked = false;
            CyAutoErr err = SafeCall(() =>
                {
                    CyAnalogDeviceModel analog = GetAnalogModel();
                    CyPkLocation loc = analog.GetLocation(rtlName);

                    CyAnalogDeviceAdaptor.CyLockedSource source;
                    if (analog.Locked(loc, out source))
                    {
                        // Only locks from the External source count here; DEG locks report false.
                        if (source == CyAnalogDeviceAdaptor.CyLockedSource.External)
                        {
                            _isLocked = true;
                        }
                        else
                        {
                            _isLocked = false;
                        }
                    }
                    else
                    {
                        _isLocked = false;
                    }
                    return CyAutoErr.Ok;
                }
                                    );
            isLocked = _isLocked;
            return err;
        }

        /// <summary>
        /// Checks whether the specified net name is locked by a system external to PSoC Creator (i.e. not within PSoC Creator).
        /// External to PSoC Creator means either from an item inside of a top design that was routed in some
        /// automated fashion or from some other external function outside of PSoC Creator.
        /// </summary>
        /// <param name="netName">A valid net name in the composite net list.</param>
        /// <param name="lockedState"> 
        /// NotLocked if the net is unlocked, FullyLocked if all terminals are locked.
        /// PartiallyLocked is not supported in this method. If the net is only partially locked
        /// then it is important to use the IsNetLocked() method instead.</param>
        /// <returns>
        /// Returns an error if the specified net name does not exist in the composite net list.
        /// </returns>
        public CyAutoErr IsNetLockedExternally(string netName, out CyAutoLockedState lockedState)
        {
            CyAutoLockedState _lockedState = CyAutoLockedState.NotLocked;
            CyAutoErr err = SafeCall(() =>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();

                // Only full external locks are detectable; a partial external lock reads as
                // NotLocked.
                if (analog.IsFullyLockedByMars(netName))
                {
                    _lockedState = CyAutoLockedState.FullyLocked;
                }
                else
                {
                    _lockedState = CyAutoLockedState.NotLocked;
                }

                return CyAutoErr.Ok;
            });
            lockedState = _lockedState;
            return err;
        }

        /// <summary>
        /// Checks whether the specified mux arm is locked by a system external to PSoC Creator (i.e. not within PSoC Creator).
        /// External to PSoC Creator means either from an item inside of a top design that was routed in some
        /// automated fashion or from some other external function outside of PSoC Creator.
        /// </summary>
        /// <param name="muxRtlName">A valid mux name in the composite net list.</param>
        /// <param name="armIndex">The arm index to check.</param>
        /// <param name="lockedState">
        /// NotLocked if the net is unlocked, FullyLocked if all terminals are locked.
        /// PartiallyLocked is not supported in this method. If the net is only partially locked
        /// then it is important to use the IsNetLocked() method instead.
        /// </param>
        /// <returns>
        /// Returns an error if the specified net name does not exist in the composite net list.
        /// Returns an error if the specified arm index is invalid.
        /// </returns>
        public CyAutoErr IsMuxArmLockedExternally(string muxRtlName, int armIndex, out CyAutoLockedState lockedState)
        {
            CyAutoLockedState _lockState = CyAutoLockedState.NotLocked;
            CyAutoErr err = SafeCall(() =>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();

                CyADVMuxInfo muxInfo = analog.GetMuxInfo(muxRtlName);

                if (muxInfo == null)
                {
                    return new CyAutoErr("{0} is not a valid mux rtlName.", muxRtlName);
                }

                // The arm index is not range checked here; an invalid index fails inside Arm and
                // comes back through SafeCall as an error.
                string muxArmName = muxInfo.Arm(armIndex);
                if (analog.IsArmFullyLockedByMars(muxArmName))
                {
                    _lockState = CyAutoLockedState.FullyLocked;
                }
                else
                {
                    _lockState = CyAutoLockedState.NotLocked;
                }
                return CyAutoErr.Ok;
            });
            lockedState = _lockState;
            return err;
        }

        /// <summary>
        /// This method returns the composite net name that corresponds to the given mux rtlName.
        /// </summary>
        /// <param name="muxRtlName">A valid mux name in the composite net list.</param>
        /// <param name="muxNetName">The name of the composite net that muxRtlName corresponds to.</param>
        /// <returns>
        /// Returns an error if the specified mux rtl name is invalid.
        /// </returns>
        public CyAutoErr GetMuxNetName(string muxRtlName, out string muxNetName)
        {
            string _muxNetName = null;
            CyAutoErr err = SafeCall(()=>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();
                CyADVMuxInfo muxInfo = analog.GetMuxInfo(muxRtlName);

                if (muxInfo == null)
                {
                    return new CyAutoErr("{0} is not a valid mux rtlName.", muxRtlName);
                }
                _muxNetName = muxInfo.Guts();
                return CyAutoErr.Ok;
            });
            muxNetName = _muxNetName;
            return err;
        }
        
        /// <summary>
        /// This method returns the number of arms that a given mux instance contains (such as an analog mux, a differentiator amplifier, a SC/CT block, or a DSM block).
        /// </summary>
        /// <param name="muxRtlName">A valid mux name in the composite net list.</param>
        /// <param name="count">The count of mux arms.</param>
        /// <returns>
        /// Returns an error if the specified mux rtl name is invalid.
        /// </returns>
        public CyAutoErr GetMuxArmCount(string muxRtlName, out int count)
        {
            // -1 marks "not obtained" when the mux name is invalid or the lookup throws.
            int _count = -1;
            CyAutoErr err = SafeCall(()=>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();
                CyADVMuxInfo muxInfo = analog.GetMuxInfo(muxRtlName);

                if (muxInfo == null)
                {
                    return new CyAutoErr("{0} is not a valid mux rtlName.", muxRtlName);
                }

                _count = muxInfo.ArmCount;
                return CyAutoErr.Ok;
            });
            count = _count;
            return err;
        }

        /// <summary>
        /// This method locks a FFB component to a specific FFB location.
        /// </summary>
        /// <param name="rtlName">RTL Name of the FFB component.</param>
        /// <param name="ffbLocation">FFB location to lock to.</param>
        /// <returns>This method returns an error if the provided parameters are invalid. Locking the component is a full
        /// lock, and this means that the component will ignore other constraints.</returns>
        public CyAutoErr LockFfbComponentTo(string rtlName, object ffbLocation)
        {
            CyAutoErr err = SafeCall(() =>
            {
                // Only location objects of CyPkFFBLocation are accepted, such as those returned by
                // GetLocationOfFfbComponent. Any other object, or null, is rejected before the
                // model is touched.
                CyPkFFBLocation loc = ffbLocation as CyPkFFBLocation;
                if (loc == null)
                {
                    return new CyAutoErr("Invalid FFB location provided.");
                }

                CyAnalogDeviceModel analog = GetAnalogModel();
                analog.Lock(loc, rtlName);

                return CyAutoErr.Ok;
            });
            return err;
        }

        /// <summary>
        /// This method queries the location of a specific FFB component during run-time.
        /// </summary>
        /// <param name="rtlName">RTL Name of the analog component.</param>
        /// <param name="ffbLocation">Object representing the FFB location.</param>
        /// <returns>This method returns an error if the provided parameters are invalid.</returns>
        public CyAutoErr GetLocationOfFfbComponent(string rtlName, out object ffbLocation)
        {
            object _ffbLocation = null;
            CyAutoErr err = SafeCall(()=>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();

                CyPkLocation analogLoc = analog.GetLocation(rtlName);
                // A component placed at a non-FFB location, or a name with no location, is
                // reported as an invalid name.
                CyPkFFBLocation loc = analogLoc as CyPkFFBLocation;

                if (loc == null)
                {
                    return new CyAutoErr("Invalid rtlName provided.");
                }

                // Goes through the device-specific wrapper so scripts get that device's location
                // object rather than the internal one.
                _ffbLocation = GetFfbLocation(loc.BlkType, loc.BlkId);
                return CyAutoErr.Ok;
            });
            ffbLocation = _ffbLocation;
            return err;
        }

        /// <summary>
        /// This method queries what FFB component is located at the given FFB location.
        /// </summary>
        /// <param name="ffbLocation">FFB location to query.</param>
        /// <param name="rtlName">RTL Name of the component at the location.</param>
        /// <returns>This method returns an error if the provided parameters are invalid.</returns>
        public CyAutoErr GetFfbComoponentAt(object ffbLocation, out string rtlName)
        {
            string _rtlName = null;
            CyAutoErr err = SafeCall(()=>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();
                CyPkFFBLocation loc = ffbLocation as CyPkFFBLocation;

                if (loc == null)
                {
                    return new CyAutoErr("Invalid FFB location provided.");
                }

                _rtlName = analog.GetRtlNameAt(loc);

                return CyAutoErr.Ok;
            });
            rtlName = _rtlName;
            return err;
        }

        /// <summary>
        /// This method queries what the pin location is of a single pin analog component.
        /// </summary>
        /// <param name="rtlName">RTL Name of the single pin component.</param>
        /// <param name="port">This value says what port the location of the instance is on, with 0 corresponding to port 0, 1
        /// corresponding to port 1, etc.</param>
        /// <param name="index">This value says what pin of the associated bit the single pin is, with 0 corresponding to pin 0, 1
        /// corresponding to pin 1, etc.</param>
        /// <returns>This method returns an error if the provided parameters are invalid.</returns>
        public CyAutoErr GetLocationOfPin(string rtlName, out int port, out int index)
        {
            int _port = -1;
            int _index = -1;
            CyAutoErr err = SafeCall(()=>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();

                CyPkLocation analogLoc = analog.GetLocation(rtlName);
                CyPkIOBoxLocation loc = analogLoc as CyPkIOBoxLocation;

                // A name with no location at all is not an error: the call succeeds with port and
                // index left at -1. Only a location of another kind is rejected.
                if (analogLoc != null && loc == null)
                {
                    return new CyAutoErr("Invalid rtlName provided.");
                }

                if (loc != null)
                {
                    // Uses the real port id, which is what scripts see as the port number.
                    _port = loc.RealPortId;
                    _index = loc.IoId;
                }

                return CyAutoErr.Ok;
            });
            port = _port;
            index = _index;
            return err;
        }

        /// <summary>
        /// This method returns a list of access points corresponding to the names of the component terminals currently
        /// connected to a selected net. To get the most accurate results, the user should ensure that the device editor is up to date by calling the EditComplete() method if one has
        /// just finished routing nets, etc.
        /// </summary>
        /// <param name="netName">Valid net name selected from the composite net list</param>
        /// <returns>This method returns an error if the provided parameters are invalid.</returns>
        public CyAutoErr GetConnectedTerminals(string netName, out List<object> accessPoints)
        {
            List<object> _accessPoints = new List<object>();
            CyAutoErr err = SafeCall(()=>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();

                // The terminal names are added as plain strings, so every entry of accessPoints is
                // a string.
                List<string> terms = analog.GetConnectedTerminals(netName, true);

                foreach (string term in terms)
                {
                    _accessPoints.Add(term);
                }

                return CyAutoErr.Ok;
            });
            accessPoints = _accessPoints;
            return err;
        }

        /// <summary>
        /// This method rips up a specified net in the device editor.
        /// </summary>
        /// <param name="netName">Valid net name in the composite net list.</param> 
        /// <returns>This method returns an error if the provided parameters are invalid.</returns>
        public CyAutoErr RipupNet(string netName)
        {
            CyAutoErr err = SafeCall(()=>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();
                analog.RipUpRoute(netName);
                return CyAutoErr.Ok;
            });
            return err;
        }

        /// <summary>
        /// This method updates the visual affects of a net rip-up or mux arm selection.
        /// </summary>
        /// <returns>This method returns an error if something unexpected happens.</returns>
        public CyAutoErr EditComplete()
        {
            CyAutoErr err = SafeCall(() =>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();
                analog.CompleteEditingAction();
                return CyAutoErr.Ok;
            });
            return err;
        }

        /// <summary>
        /// This method routes a given net in the device editor. If the net has sub-nets, it is rerouted as an ultra-net.
        /// </summary>
        /// <param name="netName">Valid net name from the composite net list.</param>
        /// <returns>This method returns an error if the provided parameters are invalid or the route fails.</returns>
        public CyAutoErr ReRouteNet(string netName)
        {
            CyAutoErr err = SafeCall(()=>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();
                // The changed arms are collected but not returned, so scripts must call
                // EditComplete to refresh the view.
                CyVector<CyADVentName> muxArmConnectionsChanged = new CyVector<CyADVentName>();

                // A net with sub-nets must be rerouted as a whole ultra-net; routing it as a plain
                // net is a separate path.
                if (analog.NetHasSubNets(netName))
                {
                    if (analog.ReRouteUltraNet(netName, muxArmConnectionsChanged))
                    {
                        return CyAutoErr.Ok;
                    }
                    else
                    {
                        return new CyAutoErr("ReRoute ultra-net {0} failed", netName);
                    }
                }
                else
                {
                    if (analog.ReRouteNet(netName, muxArmConnectionsChanged))
                    {
                        return CyAutoErr.Ok;
                    }
                    else
                    {
                        return new CyAutoErr("ReRoute {0} failed", netName);
                    }
                }
            });

            return err;
        }

        /// <summary>
        /// This method reroutes a mux arm in the device editor.
        /// </summary>
        /// <param name="instanceName">The RTL Name of the mux instance specified by the user.</param>
        /// <param name="arm">The zero-based index of the arm to select.</param>
        /// <returns>This method returns an error if the provided parameters are invalid.</returns>
        public CyAutoErr ReRouteMuxArm(string instanceName, int arm)
        {
            CyAutoErr err = SafeCall(() =>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();
                CyVector<CyADVentName> muxArmConnectionsChanged = new CyVector<CyADVentName>();
                // muxInfo is not null-checked here; an unknown instance fails inside ReRouteMux
                // and is reported by SafeCall.
                CyADVMuxInfo muxInfo = analog.GetMuxInfo(instanceName);
                analog.ReRouteMux(muxInfo, arm, muxArmConnectionsChanged);
                return CyAutoErr.Ok;
            }
            );
            return err;
        }
        
        
        /// <summary>
        /// This method adds a given switch to the editing route in the device editor, or removes it if it is already
        /// part of the route.
        /// </summary>
        /// <param name="switchName">Name of the switch to toggle.</param>
        /// <param name="isNowOn">This bool flag will be true if the value of the switch is now route, or false if the switch has been ripped up.</param>
        /// <returns>This method returns an error if the provided parameters are invalid or if the switch cannot be toggled at the current
        /// time.</returns>
        public CyAutoErr ToggleSwitch(string switchName, out bool isNowOn)
        {
            bool _isNowOn = false;
            CyAutoErr err = SafeCall(()=>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();
                CyADVentName cyAdvName = analog.GetCyAdventName(switchName);

                // Rejects names that resolve to something other than a switch before the editing
                // route is touched.
                if (cyAdvName == null || cyAdvName.Type != CyADVentNameType.Switch)
                {
                    return new CyAutoErr("{0} is not a valid switch name", switchName);
                }

                CyVector<CyADVentName> muxArmConnectionsChanged = new CyVector<CyADVentName>();

                // Toggles membership of the editing route: a switch is added if absent and removed
                // if present.
                if (!analog.EditingRouteContains(switchName))
                {
                    analog.AddSwitchToEditingRoute(switchName, muxArmConnectionsChanged);
                }
                else
                {
                    analog.RemoveSwitchFromRoute(switchName, muxArmConnectionsChanged);
                }

                // Read back after the edit rather than assumed, since adding or removing may not
                // take effect.
                _isNowOn = analog.EditingRouteContains(switchName);

                return CyAutoErr.Ok;
            });

            isNowOn = _isNowOn;
            return err;
        }

        /// <summary>
        /// This method returns the spice for a given access point in the engin report.
        /// </summary>
        /// <param name="accessPoint">Either an ICyTerm or string representing a valid access point present inside of the
        /// engin report.</param>
        /// <returns>Returns the spice for a given access point.</returns>
        public CyAutoErr GetSpice(object accessPoint, out string spice)
        {
            string _spice = string.Empty;
            CyAutoErr err = SafeCall(()=>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();
                CyRCGraph rcGraph = analog.RcGraph;

                // 1. Set the analog switches to match what is in the Editing route 
                // The switches that are on/off in the SC/CT blocks may have changed since the last time
                // the RcGraph was updated. Those don't have switch state registers so they might
                // not be otherwise reflected.
                CyRCGraph workingRcBranch;
                // SetSwitches produces a separate working branch. The queries below run on that
                // branch, so the shared RcGraph is left unmodified.
                CyErr err2 = rcGraph.SetSwitches(analog.GetActiveSwitches(), out workingRcBranch);
                if (err2.IsNotOk)
                {
                    return new CyAutoErr(err2.Message);
                }

                // SPICE output is always generated with the charge pumps on; only
                // GetPathResistance lets the caller choose.
                bool pumpsOn = true;
                double vdda = analog.VddaVolt;
                string accessPointString = accessPoint.ToString();

                Dictionary<string, string> compToChip = null;
                // The names are resolved against the working branch, so they match the switch set
                // applied above.
                err2 = analog.GetChipUserNames(workingRcBranch, accessPointString, out compToChip);
                if (err2.IsNotOk)
                {
                    return new CyAutoErr(err2.Message);
                }

                List<CySelectiveSpiceData> data0;
                List<CySelectiveSpiceData> remainingData;
                err2 = workingRcBranch.GetSelectiveSpice(pumpsOn, vdda, accessPointString, compToChip, out data0,
                                                         out remainingData);
                if (err2.IsNotOk)
                {
                    return new CyAutoErr(err2.Message);
                }

                _spice = analog.GetSpice(data0, remainingData);

                return CyAutoErr.Ok;
            });
            spice = _spice;
            return err;
        }

        /// <summary>
        /// This method returns a list of reachable terminals for a given access point. If the access point is a component terminal, the method will return a
        /// subset of all the valid component terminals that the service subroutine could be routed to. The same principle holds if the access point is routing point.
        /// </summary>
        /// <param name="accessPoint">Either an ICyTerm or string variable representing a valid access point present
        /// inside of the engin report.</param>
        /// <returns>Returns a list of valid access points</returns>
        public CyAutoErr GetReachableTerminals(object accessPoint, out List<object> reachableTerminals)
        {
            List<object> _reachableTerminals = new List<object>();
            CyAutoErr err = SafeCall(() =>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();
                CyRCGraph rcGraph = analog.RcGraph;

                // 1. Set the analog switches to match what is in the Editing route 
                // The switches that are on/off in the SC/CT blocks may have changed since the last time
                // the RcGraph was updated. Those don't have switch state registers so they might
                // not be otherwise reflected.
                CyRCGraph workingRcBranch;
                CyErr err2 = rcGraph.SetSwitches(analog.GetActiveSwitches(), out workingRcBranch);
                if (err2.IsNotOk)
                {
                    return new CyAutoErr(err2.Message);
                }

                List<string> accessPointList = new List<string> { accessPoint.ToString() };

                Dictionary<string, string> termToChip;
                err2 = workingRcBranch.GetReachableTerminals(accessPointList, out termToChip);
                if (err2.IsNotOk)
                {
                    return new CyAutoErr(err2.Message);
                }

                // Only the terminal names (the dictionary keys) are returned; their chip-side
                // mappings are dropped.
                foreach (string terminal in termToChip.Keys)
                {
                    _reachableTerminals.Add(terminal);
                }

                return CyAutoErr.Ok;
            });
            reachableTerminals = _reachableTerminals;
            return err;
        }

        /// <summary>
        /// This method returns the path resistance of a specific point within the engin report.
        /// </summary>
        /// <param name="accessPoint1">Either an ICyTerm or string variable representing a valid access point 
        /// present inside of the engin report</param>
        /// <param name="accessPoint2">Either an ICyTerm or string variable representing a valid access point 
        /// present inside of the engin report</param>
        /// <param name="pumpsOn">Whether the charge pumps are on.</param>
        /// <param name="resistance">This will be a negative value if the GetPathResistance is unable to successfully shortest path search,
        /// otherwise this will be the expected resistance of the path</param>
        public CyAutoErr GetPathResistance(object accessPoint1, object accessPoint2, bool pumpsOn, out double resistance)
        {
            // Stays -1 unless the search writes a value, so a negative result means no resistance
            // was obtained, as the documentation states.
            double _resistance = -1;
            CyAutoErr err = SafeCall(() =>
            {
                CyAnalogDeviceModel analog = GetAnalogModel();
                CyRCGraph rcGraph = analog.RcGraph;

                // 1. Set the analog switches to match what is in the Editing route 
                // The switches that are on/off in the SC/CT blocks may have changed since the last time
                // the RcGraph was updated. Those don't have switch state registers so they might
                // not be otherwise reflected.
                CyRCGraph workingRcBranch;
                CyErr err2 = rcGraph.SetSwitches(analog.GetActiveSwitches(), out workingRcBranch);
                if (err2.IsNotOk)
                {
                    return new CyAutoErr(err2.Message);
                }

                string accessPointString1 = accessPoint1.ToString();
                string accessPointString2 = accessPoint2.ToString();

                List<CyPair<string, double>> path;
                // The out parameter writes the captured local directly. The path list is computed
                // but discarded.
                err2 = workingRcBranch.GetPathResistance(accessPointString1, accessPointString2, pumpsOn, out _resistance, out path);
                if (!err2.IsOk)
                {
                    return new CyAutoErr(err2.Message);
                }

                return CyAutoErr.Ok;
            });
            resistance = _resistance;
            return err;
        }
    }
}
