using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Pins;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins
{
    /// <summary>
    /// Fallback guidance for a package pin model: every bound pin segment gets a rating for each
    /// pad set that could host it.
    /// </summary>
    internal class CyPkFallbackPinGuidance : ICyFallbackPinGuidance
    {
        #region constructors

        internal CyPkFallbackPinGuidance(CyPkPinModel pinModel)
        {
            m_pinModel = pinModel;
        }

        #endregion

        #region ICyFallbackPinGuidance Members

        public List<CyContiguousLogicalSegment> GenerateSegments(IEnumerable<CyInst> insts, CyFullDesign design, IEnumerable<CyContiguousLogicalSegment> oldData)
        {
            List<CyContiguousLogicalSegment> pinSegments = new List<CyContiguousLogicalSegment>();

            // This function generates segments for each pin instance and applies fallback guidance to each found package pin of this device

            if (design != null && design.ElabRoot != null)
            {
                // Get information for this instance
                IList<CyPinInstance> pinInsts = GetPinInstances(insts, design);

                // All the IO cells that will actually be used by the design
                IList<CySchematicIO> allIOs = GetSchematicIOs(pinInsts);

                foreach(CyPinInstance pinInst in pinInsts)
                {
                    foreach(CyContiguousLogicalSegment seg in pinInst.Segments)
                    {
                        // Set user data
                        bool hasUserPlacement = false;
                        CyPadCollection userCandidates = m_pinModel.GetLogicalPinAssignment(seg, out hasUserPlacement);
                        seg.SetAssignment(userCandidates, hasUserPlacement);

                        // Use old guidance instead of fallback
                        CyContiguousLogicalSegment oldSeg = CyContiguousLogicalSegment.Find(seg.ID, oldData);

                        // See which of the pad combos match this logical pin
                        var pinGuidance = oldSeg != null && !oldSeg.Guidance.IsFallback ? oldSeg.Guidance : GetGuidance(pinInst, seg, allIOs);

                        // reset segment phases
                        pinGuidance = CyPinGuidanceCollection.SetPhases(pinGuidance, CyGuidedPinPhase.None);

                        // set the guidance data
                        seg.SetGuidanceData(pinGuidance);

                        // Element has been successfully created; add to list
                        pinSegments.Add(seg);
                    }
                }
            }

            return pinSegments;
        }

        private IList<CyPinInstance> GetPinInstances(IEnumerable<CyInst> insts, CyFullDesign design)
        {
            List<CyPinInstance> pinInsts = new List<CyPinInstance>();

            foreach (CyInst inst in insts)
            {
                // If we have unfit a pin inst because it was not ok,
                // do not be showing it as a pin max anymore.
                if (inst.BindStatus.IsNotOk)
                {
                    continue;
                }

                CyPinInstance p = new CyPinInstance(m_pinModel, design, inst);
                pinInsts.Add(p);
            }
            return pinInsts;
        }

        /// <summary>
        /// Returns a list of all the schematic IO cells that will actually be using the CYIO w/ fallback guidance.
        /// </summary>
        /// <returns>List of all used IO cells</returns>
        private IList<CySchematicIO> GetSchematicIOs(IEnumerable<CyPinInstance> pinInsts)
        {
            List<CySchematicIO> schematicIOs = new List<CySchematicIO>();

            foreach(CyPinInstance pinInst in pinInsts)
            {
                schematicIOs.AddRange(pinInst.GetSchematicIOs());
            }

            return schematicIOs;
        }

        private CyPinGuidanceCollection GetGuidance(CyPinInstance inst, CyContiguousLogicalSegment seg, IEnumerable<CySchematicIO> allIOs)
        {
            CyPinGuidanceCollection collectionsRS = new CyPinGuidanceCollection(true);

            // "For each CYIO, enumerate possible locations for the vector pin"
            foreach (CyPad pad in m_pinModel.PinPackage.BondedPads)
            {
                // enumerate possible locations for the vector pin
                CyPadCollection collection = CyGuidedPinData.GetCollection(seg.Width, pad, m_pinModel.PinPackage);

                // if we found some candidates, generate guidance
                if (collection.Count > 0)
                {
                    // get the SchematicIO's which attach to this piece of the vector
                    List<ICyPkIOCell> segmentIOs = inst.GetIOsForSegment(seg).ConvertAll<ICyPkIOCell>(io => io);

                    // construct a guidance (Some voltage restrictions are not met, and so on)
                    CyGuidedPinData pinData = GetCollectionGuidance(inst, seg, allIOs, collection, segmentIOs);

                    collectionsRS.AddGuidance(new CyPinGuidance(collection, pinData));
                }
            }

            return collectionsRS;
        }

        /// <summary>
        /// Virtual so a derived pin model can change how a single pad set is rated.
        /// </summary>
        protected virtual CyGuidedPinData GetCollectionGuidance(CyPinInstance inst, CyContiguousLogicalSegment seg, IEnumerable<CySchematicIO> allIOs, CyPadCollection collection, List<ICyPkIOCell> segmentIOs)
        {
            CyGuidedPinData data;
            CyErr err;
            // Structural problems (port rules or missing pad capabilities) make a pad set
            // Incompatible; they are checked before the softer checks so a set failing both kinds
            // is never reported as merely Unsafe. The first failing check's message becomes the
            // guidance text.
            if ((err = CyGuidedPinPlacerUtils.CheckPortRestrictions(collection, segmentIOs.Count, m_pinModel.PinPackage)).IsNotOk ||
                (err = IOCompatabilitiesMatch(collection, seg, inst)).IsNotOk)
            {
                data = new CyGuidedPinData(CyGuidedPinState.Incompatible,
                                           err.Message,
                                           false,
                                           CyGuidedPinPhase.None);
            }
            else if((err = CyGuidedPinPlacerUtils.CheckReservedStatus(m_pinModel.DWRMgr, collection)).IsNotOk ||
                    (err = MinIOVoltageRestrictionMet(seg, inst)).IsNotOk ||
                    (err = USBPinRestrictionsMet(inst, seg)).IsNotOk ||
                    (err = ValidatePortWideSettings(segmentIOs , collection, allIOs)).IsNotOk)
            {
                data = new CyGuidedPinData(CyGuidedPinState.Unsafe,
                                           err.Message,
                                           false,
                                           CyGuidedPinPhase.None);
            }
            else
            {
                data = new CyGuidedPinData(CyGuidedPinState.Ok, string.Empty, false, CyGuidedPinPhase.None);
            }
            return data;
        }

        private CyErr MinIOVoltageRestrictionMet(CyContiguousLogicalSegment seg, CyPinInstance inst)
        {
            // Supply voltage is checked against each IO's current placement, not against the
            // candidate pads, and the first failing IO decides the result.
            foreach (CySchematicIO io in inst.GetIOsForSegment(seg))
            {
                CyErr err = CyGuidedPinPlacer.CheckMinSupplyVoltage(io.Placement, io, m_pinModel.DWRMgr);
                if (err.IsNotOk)
                {
                    return err;
                }
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// Validate the IO against port-wide contraints
        /// 
        /// Port-wide constraint are CyBuss, CyPort, CyMasterClk, and SlaveClk. This method will aggregate all 
        /// port-wide constraints in the design, including the proposed pin placement, and verify that the 
        /// port-wide constraint is valid.
        /// </summary>
        /// <param name="ios">The ios to verify</param>
        /// <param name="candidates">The pin candidates for those ios</param>
        /// <param name="allIOs">All IO cells used by the design</param>
        /// <returns>A CyErr.Error if the proposed candidates would violate a constraint</returns>
        private CyErr ValidatePortWideSettings(IList<ICyPkIOCell> ios, CyPadCollection candidates, IEnumerable<CySchematicIO> allIOs)
        {
            // this is a list of the port-wide constraints, where the index is the port number
            // every IO which has a guidance generated for it accepts a set of pads. This pad collection represents all the pad combos
            // which would satisfy the IO it's logical functionality (i.e. analog pin with analog SIO)
            List<CyPkPortWideConstraint> constraints = GatherPortWideConstraints(allIOs);

            // Pads are paired with IO cells by position: io i is tried on candidates[i], so the
            // candidate collection must hold at least as many pads as ios. For example, three ios
            // test the first three pads of the set.
            for (int i = 0; i < ios.Count; i++)
            {
                ICyPkIOCell io = ios[i];
                CyPad pad = candidates[i];

                int port = pad.Port;
                int pin = pad.PortPin;

                // Constraints are indexed by port number, so the list is grown to cover this port
                // before it is indexed; a port beyond the current count would otherwise throw.
                CyPkPortWideConstraint.EnsureConstraintsForPort(constraints, m_pinModel, port);

                CyErr err = constraints[port].CanAdd(io, pin, null);

                if (err.IsNotOk)
                {
                    // we've found an error with an existing pin guidance, hence invalidating every pin collection in
                    // this pin instance.
                    return err;
                }
                // Each accepted io is added before the next is tested, so later ios in the same
                // segment are checked against the ones already placed on the same port, not only
                // against the rest of the design.
                constraints[port].Add(io, pin);
            }

            return CyErr.Ok;  
        }

        private List<CyPkPortWideConstraint> GatherPortWideConstraints(IEnumerable<CySchematicIO> schematicIOs)
        {
            // Prepopulate the list of places
            // this is a list of the port-wide constraints, where the index is the port number
            // every IO which has a guidance generated for it accepts a set of pads. This pad collection represents all the pad combos
            // which would satisfy the IO it's logical functionality (i.e. analog pin with analog SIO)
            List<CyPkPortWideConstraint> constraints = new List<CyPkPortWideConstraint>();

            // Get constraint information about other IOs in the design
            foreach (CySchematicIO io in schematicIOs)
            {
                // Unplaced IOs take no part in port-wide constraints; only IOs that already have a
                // pad constrain their port.
                if (io.Placement != null)
                {
                    CyPkPortWideConstraint.EnsureConstraintsForPort(constraints, m_pinModel, io.Placement.Port);
                    constraints[io.Placement.Port].Add(io, io.Placement.PortPin);
                }

            }

            return constraints;
        }

        private CyErr USBPinRestrictionsMet(CyPinInstance inst, CyContiguousLogicalSegment seg)
        {
            foreach (CySchematicIO io in inst.GetIOsForSegment(seg))
            {
                CyPad pad = io.Placement;
                
                // IOs without a placement are skipped, so the USB check passes for a segment that
                // has not been placed yet.
                if (pad != null)
                {
                    CyErr err = CyGuidedPinPlacer.CheckUSBPinRestrictions(pad, io, m_pinModel.PinPackage.Device);
                    
                    if (err.IsNotOk)
                    {
                        return err;
                    }
                }
            }

            return CyErr.Ok;
        }

        private static CyErr IOCompatabilitiesMatch(CyPadCollection pins, CyContiguousLogicalSegment seg, CyPinInstance inst)
        {
               // for each physical pin in the collection, verify that compatible com instrinsics are provided
            foreach (int i in seg.Indexes)
            {
                CyIOCapability capsNeeded = inst.GetIOCap(i);

                // This pad we're checking to see if it's compatible with the logical pin
                CyPad querryPad = CyContiguousLogicalSegment.GetAssociatedPad(seg.Indexes, pins, i);

                CyIOCapability capsProvided = querryPad.IOCapabilities;

                CyErr err = CyGuidedPinPlacer.GetIOCapGuidance(capsProvided, capsNeeded, querryPad.Name);

                if (err.IsNotOk)
                {
                    return err;
                }
            }

            return CyErr.Ok;
        }

        #endregion

        #region Member Variables

        protected CyPkPinModel m_pinModel;

        #endregion
    }
}
