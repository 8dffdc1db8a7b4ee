using System;
using System.Collections.Generic;
using System.Linq;

using NorleNo.Device.FitLib.DesignWideResources.Pins;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;

using NorleNo.Device.FitterFM;
using NorleNo.Common.Db.DeviceDb.Catalog;
using System.Diagnostics.CodeAnalysis;
using NorleNo.Device.FitLib;

namespace NorleNo.Device.FitterFM.DesignWideResources.Pins
{
    /// <summary>
    /// Builds per-pad guidance for each bound pin instance when the pin model falls back to its own
    /// checks; pads are judged against the block each pin is wired to.
    /// </summary>
    internal class CyFmPinGuidance : ICyFallbackPinGuidance
    {
        protected CyFmPinModel m_pinModel;
        internal CyFmPinGuidance(CyFmPinModel pinModel)
        {
            m_pinModel = pinModel;
        }

        /// <summary>
        /// The list built at the top is replaced by the one from
        /// CreateLockedPinsDictAndSegmentList, so the early return only covers a missing design or
        /// elaboration root.
        /// </summary>
        public List<CyContiguousLogicalSegment> GenerateSegments(IEnumerable<CyInst> insts, CyFullDesign design, IEnumerable<CyContiguousLogicalSegment> oldData)
        {
            var list = new List<CyContiguousLogicalSegment>();

            // if there is no design, return an empty list
            if (design == null || design.ElabRoot == null)
                return list;

            IDictionary<CyInst, CyPad> lockedPins;
            CreateLockedPinsDictAndSegmentList(insts, out list, out lockedPins);

            // create maps of who is implied by the locked pins 
            IDictionary<CyInst, IList<Tuple<int, CyInst>>> blockToIdxMap;
            IDictionary<Tuple<string, int>, Tuple<string, CyInst>> ffbToPinAndBlock;
            // Implied placement data must be built from the locked pins before any segment is
            // judged, because every pad check below reads these two maps.
            CreateImpliedPlacementData(design, lockedPins, out blockToIdxMap, out ffbToPinAndBlock);

            CyPinGuidanceCollection guidance;
            foreach (var segment in list)
            {
                guidance = GetGuidance(segment, design, blockToIdxMap, ffbToPinAndBlock);
                segment.SetGuidanceData(guidance);
            }
            return list;
            
        }

        private CyPinGuidanceCollection GetGuidance(CyContiguousLogicalSegment segment, CyFullDesign design, IDictionary<CyInst, IList<Tuple<int, CyInst>>> blockToIdxMap, IDictionary<Tuple<string, int>, Tuple<string, CyInst>> ffbToPinAndBlock)
        {
            var guidance = new CyPinGuidanceCollection(false);

            // for a pin instance, determine who are the directly connected block instances. 
            // We grab the first connected block instance that isn't this pin (there is a corner case
            // where a pin instance might be directly connected to another pin instance.)
            // also grab the terminal name.
            string termName;
            int termIndex;
            var block = GetBlockInstFromPinInstance(design, segment.Inst, out termName, out termIndex);

            // see if we can find anyone who implies this block instance. This means 
            // that the implied instance has placement locked to a FFB, and we get
            // the FFB to find this block
            Tuple<int, CyInst> implied = null;
            if (block != null && blockToIdxMap.ContainsKey(block))
            {
                // A block can be implied by several locked pins; the pin being judged is skipped
                // so it never constrains itself.
                implied = blockToIdxMap[block].FirstOrDefault(x => !ReferenceEquals(x.Item2, segment.Inst));
            }

            string compType = string.Empty;
            CyVersion version = null;
            bool isPermutable = false;
            if (block != null)
            {
                // compType and termName stay empty when no block is connected, so the FFB lookups
                // below run with empty names in that case.
                CyCompName.ParseCompName(block.ComponentName, out compType, out version);

                var primitive = m_pinModel.PinPackage.Device.DeviceParams.GetPrimitive(block.ComponentName);
                if (primitive != null)
                {
                    var terminal = primitive.Terminals.FirstOrDefault(x => x.Name == termName);
                    if (terminal != null)
                    {
                        isPermutable = terminal.IsPermutable;
                    }
                }
            }

            CyErr err;
            CyGuidedPinData spec;
            CyPadCollection padsForPin;

            // go over the possible FMLib pin locations

            foreach (var pad in m_pinModel.PinPackage.BondedPads)
            {
                // Port restrictions are checked first; a pad that fails them becomes an Error and
                // none of the block checks run for it.
                err = CyGuidedPinPlacerUtils.CheckPortRestrictions(new CyPadCollection(pad, m_pinModel.PinPackage), 1, m_pinModel.PinPackage);
                // create a padcollection for this one pad 
                padsForPin = new CyPadCollection(pad, m_pinModel.PinPackage);
                if (err.IsNotOk)
                {
                    spec = CyGuidedPinPlacerUtils.GetGuidanceFromErr(err, CyGuidedPinState.Error);
                }
                else
                {
                    Tuple<string, CyInst> ffbUsed = null;
                    var ffb = pad.GetFFBFromPad(compType, termName);
                    // A pad with no FFB for this component and terminal gets index -1, which only
                    // matches a map entry stored under -1.
                    int ffbIdx = ffb != null ? ffb.Inst : -1;
                    var ffbKey = new Tuple<string, int>(compType, ffbIdx);
                    ffbToPinAndBlock.TryGetValue(ffbKey, out ffbUsed);

                    // is this HotSpot accessible from the FFB
                    if (block != null && !pad.HasRequiredFunctions(compType, termName, -1, termIndex, isPermutable))
                    {
                        string msg = string.Format(cyfitlib.PinGuidanceMessage_Unreachable, compType, termName);
                        spec = new CyGuidedPinData(CyGuidedPinState.Error, msg, true, CyGuidedPinPhase.PlacePins);
                    }
                    else if(block != null && implied != null && pad.HasRequiredFunctions(compType, termName, implied.Item1, termIndex, isPermutable) == false )
                    {
                        // is there an implied placement  and is this HotSpot accessible from the FFB
                        string msg = string.Format(cyfitlib.PinGuidanceMessage_ConstrainedByOtherNotRecommended, compType, termName, 
                            implied.Item2.GetUserGivenName(), compType + implied.Item1);
                        spec = new CyGuidedPinData(CyGuidedPinState.Warning, msg, true, CyGuidedPinPhase.PlacePins);
                    }
                    // is it used by other block?
                    else if (block != null && ffbUsed != null && block != ffbUsed.Item2)
                    {
                        string msg = string.Format(cyfitlib.PinGuidanceMessage_FFBUsedByOther, block.HierName, compType, ffbIdx, ffbUsed.Item2.HierName, ffbUsed.Item1);
                        spec = new CyGuidedPinData(CyGuidedPinState.Warning, msg, true, CyGuidedPinPhase.PlacePins);
                    }
                    else if ((err = CyGuidedPinPlacerUtils.CheckReservedStatus(m_pinModel.DWRMgr, padsForPin)).IsNotOk)
                    {
                        spec = new CyGuidedPinData(CyGuidedPinState.Warning, err.Message, false, CyGuidedPinPhase.Synthesize);
                    }
                    else
                    {
                        string msg = block == null ? string.Format(cyfitlib.PinGuidanceMessage_Direct,compType, termName) : cyfitlib.PinGuidanceMessage_Generic;
                        spec = new CyGuidedPinData(CyGuidedPinState.Information, msg, true, CyGuidedPinPhase.PlacePins);
                    }
                }
                // add this pad with guidance to the collection we are going to return
                guidance.AddGuidance(new CyPinGuidance(padsForPin, spec));
            }
            return guidance;
        }

        /// <summary>
        /// Only instances whose binding is OK get a segment; unbound ones get no guidance at all.
        /// </summary>
        private void CreateLockedPinsDictAndSegmentList(IEnumerable<CyInst> insts, out List<CyContiguousLogicalSegment> logicalSegmentList, out IDictionary<CyInst, CyPad> lockedPins)
        {
            lockedPins = new Dictionary<CyInst, CyPad>();

            logicalSegmentList = new List<CyContiguousLogicalSegment>();
            CyContiguousLogicalSegment curCLS;
            bool isReservedByDWR;
            CyPadCollection padCol;

            foreach (var pinInst in insts)
            {
                if (pinInst.BindStatus.IsOk)
                {
                    curCLS = CyContiguousLogicalSegment.CreateCyContiguousLogicalSegmentFm(pinInst);

                    logicalSegmentList.Add(curCLS);

                    padCol = m_pinModel.GetLogicalPinAssignment(curCLS, out isReservedByDWR);
                    // set the assignment on the contiguous logical segment
                    curCLS.SetAssignment(padCol, isReservedByDWR);

                    // add to lockedPins
                    if (isReservedByDWR)
                    {
                        // Only pins reserved by design-wide resources count as locked, and only
                        // the first pad of their assignment is recorded. Dictionary.Add throws if
                        // an instance appears twice in insts.
                        lockedPins.Add(pinInst, padCol.Pads[0]);
                    }
                }
            }
        }
        
        [SuppressMessage("Microsoft.Globalization", "CA1307:SpecifyStringComparison", MessageId = "System.String.EndsWith(System.String,System.Boolean,System.Globalization.CultureInfo)", Justification = "Following Style here")]
        private IList<Tuple<int, CyInst>> GetImpliedPlacement(CyFlatInst ffbInst, IDictionary<CyInst, CyPad> lockedPins, string componentType)
        {
            var retVal = new List<Tuple<int, CyInst>>();
            CyFlatSignal signal;
            for (var i = 0; i < ffbInst.Terminals.Count; i++)
            {
                var terminal = ffbInst.Terminals[i];

                signal = terminal.GetSignal(0);
                // if the terminal is unattached, dont do anything
                if (signal != null)
                {
                    // look at all the other ends of the signal, if any of the signal ends is attached to a locked pin 
                    // then we move down in the list of ffbs 
                    for (var j = 0; j < signal.TerminalCount; j++)
                    {
                        var otherTerm = signal.GetTerminal(j);
                        CyPad pad;
                        if (lockedPins.TryGetValue(otherTerm.Inst.ElabInst, out pad))
                        {
                            // get an ffb for that pad 
                            var baseName = terminal.ElabTerm.BaseName.EndsWith("0") ? terminal.ElabTerm.BaseName.Substring(0, terminal.ElabTerm.BaseName.Length - 1) : terminal.ElabTerm.BaseName;
                            var ffb = pad.GetFFBFromPad(componentType, baseName);
                            if (ffb != null)
                            {
                                // this terminal implies this ffb index and this pin instance
                                retVal.Add(Tuple.Create(ffb.Inst, otherTerm.Inst.ElabInst));
                            }
                        }
                    }
                }
            }
            return retVal;
        }

        /// <summary>
        /// Only the first implied pair of each instance is used as the FFB key, and the first
        /// instance to claim a key keeps it; later claimants are only recorded in blockToIdxMap.
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private void CreateImpliedPlacementData(CyFullDesign design, IDictionary<CyInst, CyPad> lockedPins, out IDictionary<CyInst, IList<Tuple<int, CyInst>>> blockToIdxMap, out IDictionary<Tuple<string, int>, Tuple<string, CyInst>> ffbToPinAndBlock)
        {
            // map from block instance to ffb used + pin instance that implies it
            blockToIdxMap = new Dictionary<CyInst, IList<Tuple<int, CyInst>>>();

            // map from ffb used to instance used + pin instance that implies it
            ffbToPinAndBlock = new Dictionary<Tuple<string, int>, Tuple<string, CyInst>>();

            string compType;
            CyVersion version;
            IList<Tuple<int, CyInst>> impliedPlacement;
            Tuple<string, int> key;
            foreach (var inst in design.FlatDesign.Insts)
            {
                compType = string.Empty;
                version = null;
                CyCompName.ParseCompName(inst.ElabInst.ComponentName, out compType, out version);
                impliedPlacement = GetImpliedPlacement(inst, lockedPins, compType);
                // dont need to keep track of if there is nothing implied
                if (impliedPlacement.Count > 0)
                {
                    key = Tuple.Create(compType, impliedPlacement[0].Item1);
                    if (!ffbToPinAndBlock.ContainsKey(key))
                    {
                        ffbToPinAndBlock.Add(key, Tuple.Create(impliedPlacement[0].Item2.HierName, inst.ElabInst));
                    }
                    blockToIdxMap[inst.ElabInst] = impliedPlacement;
                }
            }
        }

        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        private CyInst GetBlockInstFromPinInstance(CyFullDesign design, CyInst pinInstance, out string termName, out int termIndex)
        {
            var flatInst = design.FlatDesign.GetInstByElabInst(pinInstance);
            CyFlatTerminal retVal = null;
            termIndex = -1;
            termName = string.Empty;
            CyFlatSignal signal;
            CyFlatTerminal term;

            foreach (var terminal in flatInst.Terminals)
            {
                signal = terminal.GetSignal(0);
                // Only bit 0 of each terminal's signal is examined.
                for (var j = 0; j < signal.TerminalCount; j++)
                {
                    term = signal.GetTerminal(j);
                    //find the other end of the signal
                    if (ReferenceEquals(term, terminal) == false)
                    {
                        retVal = term;
                        if (retVal.IsScalar == false)
                        {
                            termIndex = signal.GetTerminalIndex(j);
                        }
                        // A trailing "0" is dropped here as well, so that termName matches the FFB
                        // names used in GetImpliedPlacement.
                        termName = term.ElabTerm.BaseName.EndsWith("0") ? term.ElabTerm.BaseName.Substring(0, term.ElabTerm.BaseName.Length - 1) : term.ElabTerm.BaseName;
                        return retVal.Inst.ElabInst;
                    }
                }
            }

            return null;
        }

    }
}
