/*
 * Keeps track of which IO cells sit on one physical port and checks whether another cell may join
 * them. Each cell is turned into named port-wide settings, such as its input threshold or its
 * interrupt source. The first setting recorded under a name becomes the port's reference, and
 * later candidates must be compatible with it. `CanAdd` is the check: it tests a candidate's
 * settings and its SIO pairing without changing any state. `Add` then records the settings and
 * puts the cell at its port index, and callers are expected to call `CanAdd` first, because `Add`
 * does not check anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins
{
    abstract class CyPkPortWideConstraint
    {
        /// <summary>
        /// Display names of the settings, which double as keys in the settings dictionary and as
        /// the setting label in error messages.
        /// </summary>
        protected const string SETTING_VTRIP = "Input Threshold";
        protected const string SETTING_INTERRUPT = "Interrupt Signal";

        /// <summary>
        /// Physical port number, used only to fill in error messages; `EnsureConstraintsForPort`
        /// relies on it matching the constraint's position in the list.
        /// </summary>
        internal readonly int PortNum;

        /// <summary>
        /// Cells on this port, indexed by port index; indexes with no cell hold null.
        /// </summary>
        protected List<ICyPkIOCell> m_contents;

        /// <summary>
        /// Port-wide settings keyed by display name; only the first setting added under each name
        /// is kept.
        /// </summary>
        private Dictionary<string, CyPortWideSetting> m_portWideSettings;

        internal abstract CyPkPortWideConstraint Clone();


        protected CyPkPortWideConstraint(int portNum)
        {
            PortNum = portNum;
            m_contents = new List<ICyPkIOCell>();
            m_portWideSettings = new Dictionary<string, CyPortWideSetting>();
        }

        /// <summary>
        /// Copy constructor for `Clone`: the new list holds the same cell references, while each
        /// setting is rebuilt through its copy constructor, so the clone's dictionary owns separate
        /// setting objects.
        /// </summary>
        protected CyPkPortWideConstraint(CyPkPortWideConstraint other) : this(other.PortNum)
        {
            this.m_contents = new List<ICyPkIOCell>( other.m_contents);
            this.m_portWideSettings = new Dictionary<string, CyPortWideSetting>(other.m_portWideSettings.Count);
            foreach (KeyValuePair<string, CyPortWideSetting> kvp in other.m_portWideSettings)
            {
                this.m_portWideSettings[kvp.Key] = new CyPortWideSetting(kvp.Value);
            }
        }

        /// <summary>
        /// Records the cell's settings (first one per name wins) and stores the cell at
        /// `portIndex`, replacing any cell already there; no compatibility check is made here.
        /// </summary>
        internal virtual void Add(ICyPkIOCell ioCell, int portIndex)
        {
            IList<CyPortWideSetting> settings = GetSettings(ioCell);
            foreach (CyPortWideSetting setting in settings)
            {
                AddSetting(setting);
            }

            // Make space to add this at the end.
            while (m_contents.Count <= portIndex)
            {
                // Pads with nulls: with Count 2 and portIndex 4, nulls go into indexes 2, 3 and 4,
                // and then index 4 is overwritten with the cell.
                m_contents.Add(null);
            }

            m_contents[portIndex] = ioCell;
        }

        protected void AddSetting(CyPortWideSetting setting)
        {
            // A setting whose name is already present is dropped, so later cells never change the
            // reference value that `CheckSettingCompatibility` compares against.
            if (!m_portWideSettings.ContainsKey(setting.DisplayName))
            {
                m_portWideSettings[setting.DisplayName] = setting;
            }
        }

        protected NorleNo.Common.Base.CyErr CheckSettingCompatibility(CyPortWideSetting setting)
        {
            CyPortWideSetting alreadyPlacedSetting;
            // Returns an error only when a setting of the same name exists and rejects the new
            // value; a name seen for the first time always passes.
            if (m_portWideSettings.TryGetValue(setting.DisplayName, out alreadyPlacedSetting) && !alreadyPlacedSetting.CompatibleWith(setting.Value))
            {
                string err = GenerateMixedPlacementError(setting.DisplayName, setting.Cause, setting.Value, this.PortNum, alreadyPlacedSetting.Cause, alreadyPlacedSetting.Value);
                return new NorleNo.Common.Base.CyErr(err);
            }

            return NorleNo.Common.Base.CyErr.Ok;
        }

        /// <summary>
        /// Returns the cause recorded on the port's existing setting of the same name, or an empty
        /// string if that name has not been recorded.
        /// </summary>
        protected string SettingCause(CyPortWideSetting setting)
        {
            CyPortWideSetting alreadyPlacedSetting;
            if (!m_portWideSettings.TryGetValue(setting.DisplayName, out alreadyPlacedSetting))
            {
                return string.Empty;
            }
            return alreadyPlacedSetting.Cause;
        }

        /// <summary>
        /// Read-only check: settings compatibility first, then SIO rules, and the first error found
        /// is returned. The optional cache stores each concrete cell's settings so that repeated
        /// trials across ports do not rebuild them.
        /// </summary>
        internal virtual NorleNo.Common.Base.CyErr CanAdd(ICyPkIOCell ioCell, int portIndex, Dictionary<CyPkIOCell, IList<CyPortWideSetting>> cache = null)
        {
            CyErr tmpErr;

            IList<CyPortWideSetting> settings;
            var ioPkCell = ioCell as CyPkIOCell;
            
            // Settings are computed fresh when there is no cache, when the cell is not a concrete
            // `CyPkIOCell`, or on a cache miss; they are stored only in the first two of the three
            // cases' complement, a miss with a cache and a concrete cell.
            if (cache == null || ioPkCell == null || !cache.TryGetValue(ioPkCell, out settings))
            {
                settings = GetSettings(ioCell);

                if (cache != null && ioPkCell != null)
                {
                    cache.Add(ioPkCell, settings);
                }
            }
            foreach (CyPortWideSetting setting in settings)
            {
                tmpErr = CheckSettingCompatibility(setting);
                if (tmpErr.IsNotOk)
                {
                    return tmpErr;
                }
            }

            tmpErr = SatisfiesSIOConstraints(ioCell, portIndex);
            if (tmpErr.IsNotOk)
            {
                return tmpErr;
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// A VTrip of EITHER adds no threshold setting, so such a cell never conflicts on
        /// threshold.
        /// </summary>
        protected virtual IList<CyPortWideSetting> GetSettings(ICyPkIOCell ioCell)
        {
            var settings = new List<CyPortWideSetting>(20);

            if (ioCell.VTrip != CyPkIOCell.VTripSetting.EITHER)
            {
                settings.Add(new CyPortWideSetting(SETTING_VTRIP, ioCell.VTrip.ToString(), ioCell.Name));
            }

            if (ioCell.GeneratesInterrupt)
            {
                CyPkIOCell mapped = ioCell as CyPkIOCell;
                // A concrete cell whose logical port has no port-specific interrupt contributes a
                // null value; every other interrupting cell, including non-concrete ones,
                // contributes its logical port name.
                if (mapped != null && !mapped.LogicalPort.GeneratesPortSpecificInterrupt)
                {
                    settings.Add(new CyPortWideSetting(SETTING_INTERRUPT, null, ioCell.Name));
                }
                else
                {
                    settings.Add(new CyPortWideSetting(SETTING_INTERRUPT, ioCell.LogicalPortName, ioCell.Name));
                }
            }

            return settings;
        }

        /// <summary>
        /// Grows the list so that index `portNum` exists, creating each missing constraint through
        /// the model. For example, with Count 3 and portNum 5, constraints are made for ports 3, 4
        /// and 5.
        /// </summary>
        internal static void EnsureConstraintsForPort(IList<CyPkPortWideConstraint> constraints, CyPkPinModel model, int portNum)
        {
            for (int ii = constraints.Count; ii <= portNum; ++ii)
            {
                constraints.Add(model.CreatePortWideConstraint(ii));
            }
        }

        private static CyErr IsValidSIOPairing(ICyPkIOCell ioCell, int index)
        {
            // SIOs must be placed such they correspond the the SIOs' pair index
            if (ioCell.IsSIO && ioCell.IsPairedSIO && (index % 2) != ioCell.SIOPairIdx)
            {
                return new CyErr("Cannot place SIO with pair index {0} at port index {1}", ioCell.SIOPairIdx, index);
            }

            return CyErr.Ok;
        }

        private CyErr SatisfiesSIOConstraints(ICyPkIOCell ioCell, int portIndex)
        {
            CyErr err = IsValidSIOPairing(ioCell, portIndex);
            if (err.IsNotOk)
            {
                return err;
            }

            // Compares the candidate with whatever cell already occupies the same port index, if
            // any.
            ICyPkIOCell ioOther = portIndex < m_contents.Count ? m_contents[portIndex] : null;
            if (ioOther != null)
            {
                return AreIOsPairableinSIO(ioCell, ioOther, PortNum);
            }

            return CyErr.Ok;
        }

        protected static bool IsSyncInput(CyPkIOCell ioCell)
        {
            return ioCell.InSyncMode != CyPkIOCell.InSyncModeSetting.NONE;
        }

        protected static bool IsSyncOutput(CyPkIOCell ioCell)
        {
            return ioCell.OutSyncOption != CyPkIOCell.SyncSetting.NOSYNC;
        }

        protected static bool IsSyncOE(CyPkIOCell ioCell)
        {
            return ioCell.OESyncOption != CyPkIOCell.SyncSetting.NOSYNC;
        }

        protected static bool IsSync(CyPkIOCell ioCell)
        {
            return IsSyncInput(ioCell) || IsSyncOutput(ioCell) || IsSyncOE(ioCell);
        }

        protected static bool IsNullOrEmpty(CySignal sig)
        {
            // Null and a signal with no targets are treated the same.
            return sig == null || sig.Targets.Count == 0;
        }

        protected static string GenerateMixedPlacementError(string settingDisplayName, string pinDisplayName, object settingValue, int port, string alreadyPlacedName, object alreadyPlacedSettingValue)
        {
            return string.Format("Mixed {0}. Cannot assign '{1}' with {0} {2} to physical port {3} where '{4}' with {0} {5} is already placed.", settingDisplayName, pinDisplayName, settingValue, port, alreadyPlacedName, alreadyPlacedSettingValue);
        }

        /// <summary>
        /// Convenience form that only reports pairability; it passes -1 as the port because the
        /// message is discarded.
        /// </summary>
        public static bool AreIOsPairableinSIO(CyPkIOCell io0, CyPkIOCell io1)
        {
            return AreIOsPairableinSIO(io0, io1, -1).IsOk;
		}

        /// <summary>
        /// No check is made when either cell is null, or when neither cell is SIO, since the else
        /// branch covers only the case where exactly one is SIO.
        /// </summary>
        public static CyErr AreIOsPairableinSIO(ICyPkIOCell candidate, ICyPkIOCell existing, int port)
        {
            if (candidate != null && existing != null)
            {
                if (candidate.IsSIO && existing.IsSIO)
                {
                    if (candidate.IsInputUsed && existing.IsInputUsed)
                    {
                        // `failed` starts true and is cleared for each mismatch found; an error is
                        // returned when it ends up false.
                        bool failed = true;
                        // Both inputs in use: the input buffers must match. Single-ended buffers
                        // may differ only if one VTrip is EITHER; other buffers must share the
                        // reference select and the vtrip multiplier.
                        if (candidate.SioInputBuf != existing.SioInputBuf)
                        {
                            failed = false;
                        }
                        else if (candidate.SioInputBuf == CyPkIOCell.SioInputBuffer.SINGLE_ENDED)
                        {
                            if (candidate.VTrip != CyPkIOCell.VTripSetting.EITHER && existing.VTrip != CyPkIOCell.VTripSetting.EITHER && candidate.VTrip != existing.VTrip)
                            {
                                failed = false;
                            }
                        }
                        else
                        {
                            if (candidate.SioRefSelSetting != existing.SioRefSelSetting || candidate.SioVtripSetting != existing.SioVtripSetting)
                            {
                                failed = false;
                            }
                        }

                        if (!failed)
                        {
                            string candidateVsetting = GetFriendlySioVtripSetting(candidate);
                            string existingVsetting = GetFriendlySioVtripSetting(existing);
                            return new CyErr(GenerateMixedPlacementError(SETTING_VTRIP, candidate.Name, candidateVsetting, port, existing.Name, existingVsetting));
                        }
                    }

                    var androidCandidate = candidate as CyPkIOCell;
                    var androidExisting = existing as CyPkIOCell;

                    if (candidate.IsOutputUsed && existing.IsOutputUsed)
                    {
                        // A high-frequency mismatch is reported under "Slew Rate" using the cells'
                        // `Slew` values.
                        if (candidate.SioHiFreqSetting != existing.SioHiFreqSetting)
                        {
                            return new CyErr(GenerateMixedPlacementError("Slew Rate", candidate.Name, candidate.Slew.ToString(), port, existing.Name, existing.Slew.ToString()));
                        }

                        // The output buffer is compared only when both cells are concrete
                        // `CyPkIOCell` instances.
                        if (androidCandidate != null && androidExisting != null)
                        {
                            if (androidCandidate.SioOutputBuf != androidExisting.SioOutputBuf)
                            {
                                return new CyErr(GenerateMixedPlacementError("Output Drive Level", candidate.Name, GetFriendlyDriveLevelSetting(androidCandidate), port, existing.Name, GetFriendlyDriveLevelSetting(androidExisting)));
                            }
                        }
                    }

                    // A cell counts as using the internal Vref when its reference is not VCC_IO
                    // and no Vref is routed to it. Both cells must agree on this, and two routed
                    // cells must also route the same Vref.
                    bool candidateUsesVref = candidate.SioRefSelSetting != CyPkIOCell.SioRefSel.VCC_IO && !candidate.HasRoutedVref;
                    bool existingUsesVref = existing.SioRefSelSetting != CyPkIOCell.SioRefSel.VCC_IO && !existing.HasRoutedVref;
                    bool vrefMismatch = androidCandidate != null && androidExisting != null && androidCandidate.SIOVref != androidExisting.SIOVref && candidate.HasRoutedVref && existing.HasRoutedVref;
                    if (vrefMismatch || candidateUsesVref != existingUsesVref)
                    {
                        string candidateVref = candidate.HasRoutedVref ? (androidCandidate == null ? "Routed" : androidCandidate.SIOVref.Name) : "Internal";
                        string existingVref = existing.HasRoutedVref ? (androidExisting == null ? "Routed" : androidExisting.SIOVref.Name) : "Internal";
                        return new CyErr(GenerateMixedPlacementError("Vref", candidate.Name, candidateVref, port, existing.Name, existingVref));
                    }
                    else if(androidCandidate != null && androidExisting != null && androidCandidate.SioVohSel != androidExisting.SioVohSel)
                    {
                        return new CyErr(GenerateMixedPlacementError("Vref Multiplier Index", candidate.Name, androidCandidate.SioVohSel, port, existing.Name, androidExisting.SioVohSel));
                    }
                }
                else
                {
                    // Exactly one cell is SIO here; `sio` and `other` pick it out regardless of
                    // which was the candidate.
                    ICyPkIOCell sio = candidate.IsSIO ? candidate : existing;
                    ICyPkIOCell other = candidate.IsSIO ? existing : candidate;

                    var androidSio = sio as CyPkIOCell;
                    var androidOther = other as CyPkIOCell;

                    if (sio.IsInputUsed && other.IsInputUsed)
                    {
                        bool failed = true;
                        // With both inputs in use, an error results when the SIO's input buffer is
                        // not single-ended, or when both VTrips are specific and differ.
                        if (sio.SioInputBuf != CyPkIOCell.SioInputBuffer.SINGLE_ENDED)
                        {
                            failed = false;
                        }
                        if (candidate.VTrip != CyPkIOCell.VTripSetting.EITHER && existing.VTrip != CyPkIOCell.VTripSetting.EITHER && candidate.VTrip != existing.VTrip)
                        {
                            failed = false;
                        }
                        if (!failed)
                        {
                            string candidateVsetting = GetFriendlySioVtripSetting(candidate);
                            string existingVsetting = GetFriendlySioVtripSetting(existing);
                            return new CyErr(GenerateMixedPlacementError(SETTING_VTRIP, candidate.Name, candidateVsetting, port, existing.Name, existingVsetting));
                        }
                    }
                    if (sio.IsOutputUsed && other.IsOutputUsed)
                    {
                        // With both outputs in use, the SIO must drive CMOS; this is checked only
                        // when both cells are concrete.
                        if (androidSio != null && androidOther != null && androidSio.SioOutputBuf != CyPkIOCell.SioOutputBuffer.CMOS)
                        {
                            return new CyErr(GenerateMixedPlacementError("Output Drive Level", androidSio.Name, GetFriendlyDriveLevelSetting(androidSio), port, androidOther.Name, GetFriendlyDriveLevelSetting(androidOther)));
                        }
                    }

                    // no problem with outputs for digital and super extended cells
                }
            }

            return CyErr.Ok;
        }

        private static string GetFriendlyDriveLevelSetting(CyPkIOCell io)
        {
            if (io.SioOutputBuf == CyPkIOCell.SioOutputBuffer.CMOS)
            {
                return "VDDIO";
            }

            // For example, a non-CMOS buffer with no routed Vref reads "Vref (Internal)".
            return "Vref" + (io.HasRoutedVref ? string.Empty : " (Internal)");
        }

        private static string GetFriendlySioVtripSetting(ICyPkIOCell io)
        {
            // for comparison we need to show what the user perceives wrt refselect reference and the use of routed vref
            bool cmosinSio = io.SioInputBuf == CyPkIOCell.SioInputBuffer.SINGLE_ENDED;
            // A single-ended SIO reports its VTrip, or "CMOS/LVTTL" when VTrip is EITHER.
            if (cmosinSio)
            {
                if (io.VTrip != CyPkIOCell.VTripSetting.EITHER)
                {
                    return io.VTrip.ToString();
                }
                else
                {
                    return "CMOS/LVTTL";
                }
            }
            else
            {
                switch (io.SioRefSelSetting)
                {
                    // Under the VCC_IO reference, each multiplier becomes a fraction of VDDIO; any
                    // other multiplier falls through to an empty string.
                    case CyPkIOCell.SioRefSel.VCC_IO:
                        switch (io.SioVtripSetting)
                        {
                            case CyPkIOCell.SioVtrip.MULTIPLIER_0_4_OR_1:
                                return "0.4 VDDIO";
                            case CyPkIOCell.SioVtrip.MULTIPLIER_0_5:
                                return "0.5 VDDIO";
                        }
                        break;
                    case CyPkIOCell.SioRefSel.INTERNAL:
                    // Any reference other than VCC_IO is shown as VREF, with " (Internal)" added
                    // when no Vref is routed.
                    default:
                        string hardOrInternal = io.HasRoutedVref ? string.Empty : " (Internal)";
                        switch (io.SioVtripSetting)
                        {
                            case CyPkIOCell.SioVtrip.MULTIPLIER_0_4_OR_1:
                                return "VREF" + hardOrInternal;
                            case CyPkIOCell.SioVtrip.MULTIPLIER_0_5:
                                return "0.5 VREF" + hardOrInternal;
                        }
                        break;
                }
            }

            // Reached only for combinations not matched above, which then show as blank in the
            // message.
            return string.Empty;
        }
    }
}
