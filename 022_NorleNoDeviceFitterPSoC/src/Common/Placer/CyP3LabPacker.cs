/*
 * Packs the design's macrocells into PLD logic array blocks (LABs) in stages, then writes a
 * packing summary. Pack runs user-fixed macrocells first, then named groups, then carry chains,
 * and finally a greedy seed-and-grow pass for whatever is left. Every stage removes the macrocells
 * it places from the shared work list m_mcellsToPack, and each later stage runs only while that
 * list is non-empty. All stages append to the shared m_labs, and the greedy pass fills the LABs
 * that already exist before it creates new ones. Fixed carry-chain heads are removed from
 * m_carrySubChainHeads once placed, so PackCarryChains handles only the rest.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    internal class CyP3LabPacker
    {
        private const string MODULENAME = "pk";

        private CyPkDesignMapped m_mapped;
        /// <summary>
        /// Work list of macrocells not yet placed in any LAB. Every packing stage shrinks it, and
        /// its final count gives the number left unpacked.
        /// </summary>
        private CyVector<CyP3PlcMC> m_mcellsToPack;
        private CyVector<CyP3PlcLab> m_labs;
        private CyIdMap<CySignal> m_signals;
        private CyIdMap<CyPterm> m_pterms;
        private TextWriter m_rpt;
        /// <summary>
        /// Each entry's Second is the first sub-chain of a carry chain. The sub-chains are linked
        /// through Next, and each one lands in its own LAB, joined to its neighbours by
        /// PrevCarry/NextCarry.
        /// </summary>
        private CyVector<CySortedPair<int, CyP3PlcCarrySubChain>> m_carrySubChainHeads;
        private int m_verboseLevel;

        public CyP3LabPacker(CyPkDesignMapped mapped, CyVector<CyP3PlcMC> mcellsToPack, CyVector<CySortedPair<int, CyP3PlcCarrySubChain>> carrySubChainHeads,
                             CyIdMap<CySignal> signals, CyIdMap<CyPterm> pterms, TextWriter rpt, int verboseLevel)
        {
            m_mapped = mapped;
            m_mcellsToPack = mcellsToPack;
            m_carrySubChainHeads = carrySubChainHeads;
            m_signals = signals;
            m_pterms = pterms;
            m_rpt = rpt;
            m_verboseLevel = verboseLevel;
            m_labs = new CyVector<CyP3PlcLab>();
        }

        //=======================================================================================
        public CyVector<CyP3PlcLab> PackedLabs
        {
            get { return m_labs; }
        }

        //=======================================================================================
        // This function packs the macrocells into the LABs
        public bool Pack(CyBookmarkWriter bmw)
        {
            // Kept so the report can state how many macrocells this call packed: the starting
            // count minus what is still left.
            int formerMcCount = m_mcellsToPack.Count;

            if (formerMcCount == 0)
            {
                // With nothing to pack, m_labs is still empty, so the report takes its "No PLDs
                // were packed." branch.
                WriteReport(bmw, formerMcCount);
                return true; // All done
            }

            // We have to deal with the fact that some macrocells may have fixed location constraints.

            // Locations are fixed by user
            CyVector<CyP3PlcMC> fixedMCs = new CyVector<CyP3PlcMC>();

            // User has grouped macrocells by grouping names
            CyDictionary<string, CyPair<bool, CyLinkedList<CyP3PlcMC>>> mcGroups = 
                new CyDictionary<string, CyPair<bool, CyLinkedList<CyP3PlcMC>>>();

            // One macrocell can land in both collections: fixedMCs when it is fixed, and a group
            // list when it has a group name.
            GatherFixedAndGroups(fixedMCs, mcGroups);

            // Fixed macrocells go first because PackGroup later looks up each fixed member's Owner
            // LAB, which is only set once that member has been inserted here.
            bool success = PackFixed(fixedMCs);

            if (success && m_mcellsToPack.Count > 0)
            {
                success = PackGrouped(mcGroups);
            }

            if (success && m_mcellsToPack.Count > 0)
            {
                success = PackCarryChains();
            }

            if (success && m_mcellsToPack.Count > 0)
            {
                // i walks the LABs made by the earlier stages so they are topped up first. For
                // example, with 3 existing LABs, PackLab fills LABs 0, 1 and 2, and only then are
                // new LABs created until the work list is empty.
                int i = 0;
                int count = m_labs.Count;
                
                do
                {
                    CyP3PlcLab labToPackInto;

                    if (i < count)
                        labToPackInto = m_labs[i++];
                    else
                    {
                        // A new LAB is made with null as the third Init argument, the same way as
                        // every other LAB created in this class.
                        labToPackInto = new CyP3PlcLab();
                        labToPackInto.Init(m_signals, m_pterms, null);
                        m_labs.Add(labToPackInto);
                    }
                    
                    // PackLab rebuilds m_mcellsToPack without the macrocells it placed, which is
                    // what lets the do-while reach zero.
                    success = PackLab(labToPackInto);
                    
                    if (!success)
                    {
                       CyApp app = CyApp.GetCurrentApp();
                       plm.InternalError(CyFitter.DsFitMsgMgr, app.ExecutableName, "Unexpected pld packing failure.");
                       break;
                    }
                }
                while (m_mcellsToPack.Count > 0);
            }

            // Reports only the macrocells that left the work list during this call.
            WriteReport(bmw, formerMcCount - m_mcellsToPack.Count);

            return success;
        }
        
        //=======================================================================================
        private void GatherFixedAndGroups(CyVector<CyP3PlcMC> fixedMCs, CyDictionary<string, CyPair<bool, CyLinkedList<CyP3PlcMC>>> mcGroups)
        {
            // Iterate through the macrocells figuring out which is and is not fixed.

            // Locations are fixed by user
            foreach (CyP3PlcMC p3mc in m_mcellsToPack)
            {
                // Fixed macrocells are collected here and packed by PackFixed. Their group
                // membership is still recorded below.
                if (p3mc.IsFixed)
                    fixedMCs.Add(p3mc);
                // A null or empty group name means the macrocell is not grouped.
                if (p3mc.Group != null && p3mc.Group != string.Empty)
                {
                    // Macrocell was assigned to group.
                    CyPair<bool, CyLinkedList<CyP3PlcMC>> mcGroupFixedLinkedList;
                    if (!mcGroups.TryGetValue(p3mc.Group, out mcGroupFixedLinkedList))
                    {
                        mcGroupFixedLinkedList = new CyPair<bool, CyLinkedList<CyP3PlcMC>>(false, new CyLinkedList<CyP3PlcMC>());
                        mcGroups[p3mc.Group] = mcGroupFixedLinkedList;
                    }
                    // AddFirst stores each group's members in reverse order of how they appear in
                    // m_mcellsToPack.
                    mcGroupFixedLinkedList.Second.AddFirst(p3mc);

                    // A group counts as fixed if any one of its members is fixed.
                    if (p3mc.IsFixed)
                        mcGroupFixedLinkedList.First = true;
                }
            }

        }

        //=======================================================================================
        public bool PackFixed(CyVector<CyP3PlcMC> fixedMcellsToPack)
        {
            // Fixed macrocells go through three passes. First come those whose MC.Location is set,
            // then those that head a carry chain, then all the rest. Any failed placement stops
            // packing at once.
            CyVector<CyP3PlcMC> notFixedChainLocation = new CyVector<CyP3PlcMC>();

            foreach (CyP3PlcMC p3MC in fixedMcellsToPack)
            {
                if (p3MC.MC.Location != null)
                {
                    if (!PackFixedMC(p3MC))
                    {
                        return false;
                    }
                }
                else
                    notFixedChainLocation.Add(p3MC);
            }

            // process fixed carry chains at head of the chain

            fixedMcellsToPack = notFixedChainLocation;
            // Leftovers from the first pass are split again: carry-chain heads are packed now, and
            // the remainder goes to the third pass.
            notFixedChainLocation = new CyVector<CyP3PlcMC>();
            foreach (CyP3PlcMC p3MC in fixedMcellsToPack)
            {
                CySortedPair<int, CyP3PlcCarrySubChain> chainHead;
                if(IsHeadOfChain(p3MC, out chainHead))
                {
                    if (!PackFixedMC(p3MC))
                    {
                        return false;
                    }
                }
                else
                    notFixedChainLocation.Add(p3MC);
            }

            fixedMcellsToPack = notFixedChainLocation;
            foreach (CyP3PlcMC p3MC in fixedMcellsToPack)
            {
                if (!PackFixedMC(p3MC))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Places one fixed macrocell, or a whole fixed carry chain if the macrocell heads one. On
        /// failure it logs a message and writes the macrocell and the destination LAB contents to
        /// the report.
        /// </summary>
        private bool PackFixedMC(CyP3PlcMC fixedMC)
        {
            bool success;

            CySortedPair<int, CyP3PlcCarrySubChain> chainHead;

            // Returns the user-fixed LAB at this location, creating it and adding it to m_labs if
            // no such LAB exists yet.
            CyP3PlcLab destLab = FindFixedLabForLocation(fixedMC.Location);
            CyPkLabLocation locOffs = fixedMC.Location;

            // It is the head of a fixed carry chain.
            if (IsHeadOfChain(fixedMC, out chainHead))
            {
                // The head carries its whole chain with it. Later sub-chains go into the LABs at
                // successive offsets after destLab.
                success = PackFixedCarryChain(chainHead.Second, destLab);
                // Removing the head keeps PackCarryChains from packing this chain a second time.
                m_carrySubChainHeads.Remove(chainHead); // Made progress on packing.

            }
            // fixed & non-fixed mcs
            else
            {
                // -1 lets the LAB pick any slot. A macrocell-level location pins the slot to its
                // MacroCellId.
                int mcOffs = -1;
                if (locOffs is CyPkMacroCellLocation)
                {
                    mcOffs = ((CyPkMacroCellLocation) locOffs).MacroCellId;
                }

                success = destLab.WillFit(fixedMC, mcOffs);

                if (success)
                {
                    success = destLab.Insert(fixedMC, mcOffs);
                    // Only a macrocell that was actually inserted leaves the work list.
                    m_mcellsToPack.Remove(fixedMC); // Made progress on packing.
                }
            }

            if (!success)
            {
                CyApp currentApp = CyApp.GetCurrentApp();
                plm.MacrocellToLabFixedFail(CyFitter.DsFitMsgMgr, currentApp.ExecutableName);
                m_rpt.Write("ERROR: Fixed location constraints could not be satisfied ");
                m_rpt.WriteLine("during macrocell->PLD packing.");
                m_rpt.Write("Constraint failure occurred when trying to place the ");
                m_rpt.WriteLine("following macrocell");
                m_rpt.WriteLine("into the PLD at location " + locOffs.ToString() + ":");
                m_rpt.WriteLine();
                CyPrintStyle pstyle = new CyPrintStyle();
                pstyle.IncrIndent();
                fixedMC.MC.PrintUser(m_rpt, pstyle);
                m_rpt.WriteLine();
                pstyle.DecrIndent();
                m_rpt.WriteLine("Destination PLD had the following contents:");
                destLab.Print(m_rpt, pstyle);
                return false;
            }

            return true;
        }

        //=======================================================================================
        protected bool PackGrouped(CyDictionary<string, CyPair<bool, CyLinkedList<CyP3PlcMC>>> mcGroups)
        {
            // Fixed groups are packed before non-fixed ones so their members join the LAB already
            // holding the fixed member. Groups with fewer than two members are left for the greedy
            // pass.
            bool success = true;

            // First pack the fixed group but don't pack singletons
            foreach (KeyValuePair<string, CyPair<bool, CyLinkedList<CyP3PlcMC>>> pair in mcGroups)
            {
                CyPair<bool, CyLinkedList<CyP3PlcMC>> mcGroupFixedLinkedList = pair.Value;
                if (!mcGroupFixedLinkedList.First)
                    continue; // Only want fixed groups

                if (mcGroupFixedLinkedList.Second.Count < 2)
                    continue; // Don't pack singletons

                // &= lets every fixed group be tried even after one fails. Any failure then skips
                // the non-fixed pass.
                success &= PackGroup(mcGroupFixedLinkedList.Second, mcGroupFixedLinkedList.First);
            }

            if (success)
            {
                // Now pack the non-fixed group but don't pack singletons
                foreach (KeyValuePair<string, CyPair<bool, CyLinkedList<CyP3PlcMC>>> pair in mcGroups)
                {
                    CyPair<bool, CyLinkedList<CyP3PlcMC>> mcGroupFixedLinkedList = pair.Value;
                    if (mcGroupFixedLinkedList.First)
                        continue; // Already packed it
                    if (mcGroupFixedLinkedList.Second.Count < 2)
                        continue; // Don't pack singletons
                    success &= PackGroup(mcGroupFixedLinkedList.Second, mcGroupFixedLinkedList.First);
                }
            }

            return success;
        }

        //=======================================================================================
        protected bool PackGroup(CyLinkedList<CyP3PlcMC> grp, bool fixedGroup)
        {
            // Loop until all macrocells in this group are packed (or it can not be packed)
            do
            {
                // Each outer pass fills one LAB. Members that don't fit stay in grp and are tried
                // in the next pass.
                CyP3PlcLab labToPackInto = null;
                LinkedListNode<CyP3PlcMC> ploc = null;

                // We have to check whether we can pack a fixed mc into this lab
                if (fixedGroup)
                {
                    // Look in the group for the first fixed macrocell.  
                    // If we find one, pack the group into it's LAB.
                    LinkedListNode<CyP3PlcMC> iter = null;
                    // The first fixed member still in the list supplies the target LAB through
                    // Owner, which PackFixed set. That member is then taken out of the list, so
                    // the next pass uses the next fixed member's LAB.
                    for (ploc = grp.First; ploc != null; ploc = ploc.Next)
                    {
                        if (ploc.Value.IsFixed)
                        {
                            iter = ploc;
                            labToPackInto = ploc.Value.Owner;
                            break;
                        }
                    }
                    // extract this one from the group since it is already packed.
                    if (iter != null)
                        grp.Remove(iter);
                }

                // At this point we are either packing a non-fixed group or we are packing a fixed
                // group and we couldn't find the already packed fixed mc.
                if (grp.Count > 0 && labToPackInto == null)
                {
                    // Create a new empty LAB
                    labToPackInto = new CyP3PlcLab();
                    labToPackInto.Init(m_signals, m_pterms, null);
                    m_labs.Add(labToPackInto);
                }

                // Iterate thru the macrocells packing them into the lab.
                ploc = grp.First;
                while (ploc != null)
                {
                    CyP3PlcMC p3mc = ploc.Value;

                    // Fixed members were already inserted by PackFixed, so they are only skipped
                    // here.
                    if (p3mc.IsFixed)   // Already packed.  Only not fixed ones need to be packed.
                    {
                        ploc = ploc.Next;
                        continue;
                    }

                    // A member that fits is inserted, removed from both the work list and the
                    // group, and the next node is saved before the removal.
                    if (labToPackInto.WillFit(p3mc))
                    {
                        // An Insert that fails after WillFit said yes ends group packing with
                        // failure.
                        if (!labToPackInto.Insert(p3mc))
                            return false;

                        m_mcellsToPack.Remove(p3mc);

                        LinkedListNode<CyP3PlcMC> iter = ploc;
                        ploc = ploc.Next;
                        grp.Remove(iter);
                    }
                    else
                        ploc = ploc.Next;
                }
            } while (grp.Count > 0);

            return true;
        }

        //=======================================================================================
        protected bool PackCarryChains()
        {
            // Visits only the chain heads left after PackFixed removed the fixed ones.
            for (int i = 0; i < m_carrySubChainHeads.Count; ++i)
            {
                CyP3PlcCarrySubChain p3csc = m_carrySubChainHeads[i].Second;
                bool createNewLab = true;

                // pack a non-fixed 2-depth carry chain in a non-empty lab
                if (p3csc.Length == 2)
                {
                    for (int labInd = 0; labInd < m_labs.Count; ++labInd)
                    {
                        if (m_labs[labInd].WillFit(p3csc))
                        {
                            m_labs[labInd].Insert(p3csc);
                            createNewLab = false;
                            break;
                        }                        
                    }
                }

                // Each sub-chain gets its own new LAB, and consecutive LABs are linked through
                // PrevCarry/NextCarry. For example, a chain of three sub-chains yields three new
                // LABs linked A->B->C.
                if (createNewLab)
                {
                    // use a new LAB for each subchain
                    CyP3PlcCarrySubChain scToPack = p3csc;
                    CyP3PlcLab prevCarryLab = null;
                    CyP3PlcLab labToPackInto = null;
                    do
                    {
                        labToPackInto = new CyP3PlcLab();
                        labToPackInto.Init(m_signals, m_pterms, null);
                        m_labs.Add(labToPackInto);
                        labToPackInto.Insert(scToPack);
                        labToPackInto.PrevCarry = prevCarryLab;
                        if (prevCarryLab != null)
                            prevCarryLab.NextCarry = labToPackInto;
                        prevCarryLab = labToPackInto;

                        scToPack = scToPack.Next;
                    } while (scToPack != null);
                }

                // Every macrocell of every sub-chain in this chain is removed from the work list.
                for (CyP3PlcCarrySubChain s = p3csc; s != null; s = s.Next)
                {
                    foreach (CyP3PlcMC p3MC in s)
                    {
                        m_mcellsToPack.Remove(p3MC);
                    }   
                }
            }

            // This stage returns true in every case.
            return true;
        }

        //=======================================================================================
        protected bool PackFixedCarryChain(CyP3PlcCarrySubChain csc, CyP3PlcLab destLab)
        {
            //fixed carry chain
            if (destLab.WillFit(csc))
            {
                destLab.Insert(csc);
            }
            else
            {
                return false;
            }

            CyP3PlcCarrySubChain nextCSC = csc.Next;
            CyP3PlcLab nextLab = null;
            CyP3PlcLab prevLab = destLab;
            while (nextCSC != null)
            {
                // A null result means there is no LAB after the previous one, so the chain cannot
                // continue and packing fails.
                CyPkLabLocation nextLocOffs = m_mapped.Chip.GetLabLocationAtOffset(prevLab.Location, 1);
                if (nextLocOffs == null)
                {
                    // no next carry lab
                    return false;
                }

                // Reuses a user-fixed LAB at that location or creates one, so the LAB that
                // receives the chain also becomes fixed.
                nextLab = FindFixedLabForLocation(nextLocOffs);

                if (nextLab != null)
                {
                    if (nextLab.WillFit(nextCSC))
                        nextLab.Insert(nextCSC);
                    else
                        return false;
                }
                else
                {
                    return false;
                }

                // Links neighbouring LABs in both directions, the same way as for non-fixed
                // chains.
                nextLab.PrevCarry = prevLab;
                if (prevLab != null)
                    prevLab.NextCarry = nextLab;

                prevLab = nextLab;
                nextCSC = nextCSC.Next;
            }

            // Macrocells leave the work list only after every sub-chain has been placed.
            for (CyP3PlcCarrySubChain s = csc; s != null; s = s.Next)
            {
                foreach (CyP3PlcMC p3MC in s)
                {
                    m_mcellsToPack.Remove(p3MC);
                }
            }

            return true;
        }

        //=======================================================================================
        protected bool IsHeadOfChain(CyP3PlcMC mc, out CySortedPair<int, CyP3PlcCarrySubChain> chainHead)
        {
            // Compares by reference against the first macrocell of each chain head's first
            // sub-chain, scanning every entry in order.
            chainHead = null;

            // Is this a fixed chain ?
            for (int i = 0; i < m_carrySubChainHeads.Count; ++i)
            {
                CyP3PlcCarrySubChain csc = m_carrySubChainHeads[i].Second;
                if (ReferenceEquals(csc.GetAt(0), mc))
                {
                    chainHead = m_carrySubChainHeads[i];
                    return true;
                }
            }
            return false;
        }

        //=======================================================================================
        protected CyP3PlcLab FindFixedLabForLocation(CyPkLabLocation fixedLoc)
        {
            CyPkLabLocation p3lLoc;
            // A macrocell-level location is turned into the location of the LAB that holds it,
            // using offset 0.
            if (fixedLoc is CyPkMacroCellLocation)
            {
                p3lLoc = m_mapped.Chip.GetLabLocationAtOffset(fixedLoc, 0);
            }
            else
            {
                p3lLoc = fixedLoc;
            }

            if (p3lLoc != null)
            {
                foreach (CyP3PlcLab lbs in m_labs)
                {
                    // Only user-fixed LABs are matched here, so repeated lookups of the same
                    // location share one LAB and never claim a LAB made by the other stages.
                    if (lbs.IsFixed && lbs.Location.CompareTo(p3lLoc) == 0)
                        return lbs;
                }

                // No matching LAB exists, so a new one is created and marked as fixed by the user
                // at this location.
                CyP3PlcLab newLab = new CyP3PlcLab();
                newLab.Init(m_signals, m_pterms, null);
                m_labs.Add(newLab);
                newLab.Location = p3lLoc;
                newLab.FixedByUser = true;
                return newLab;
            }
            // null means the macrocell location did not map to any LAB.
            return null;
        }

        //=======================================================================================
        protected bool PackLab(CyP3PlcLab lab)
        {
            // The bit sets are indexed by position in m_mcellsToPack. The list is not modified
            // until the rebuild at the end, so those indices stay valid.
            int mcCount = m_mcellsToPack.Count;
            int mcStatusCount = mcCount;
            // Built with initial values 0 (packed) and 1 (available). The test below considers a
            // macrocell only if it is unpacked and available.
            CyBitSet mcellsPacked = new CyBitSet(mcCount, mcCount, 0);
            CyBitSet mcellsAvail = new CyBitSet(mcCount, mcCount, 1);

            int idxSeedMC;
            CyP3PlcMC mc;
            bool success;

            // An empty LAB is seeded with the highest-scoring macrocell before growing. A LAB that
            // already has contents is just extended.
            if (lab.MacrocellCount == 0)
            {
                idxSeedMC = FindSeedMacrocellIdx();
                mc = m_mcellsToPack[idxSeedMC];
                success = lab.Insert(mc);

                if (!success)
                    return false;

                mcellsPacked[idxSeedMC] = true;
                mcellsAvail[idxSeedMC] = false;
                --mcStatusCount;
            }

            // select additional macrocells
            bool doneAdding = false;
            while (!doneAdding)
            {
                // The list is not shortened inside this loop, so this catches only a list that was
                // empty on entry.
                if (m_mcellsToPack.Count == 0)
                {
                    doneAdding = true;
                    break;
                }

                int bestFitMCIdx = -1;
                double bestFitMCScore = -1000.0;

                for (int mcInd = 0; mcInd < m_mcellsToPack.Count; ++mcInd)
                {
                    if (!mcellsPacked[mcInd] && mcellsAvail[mcInd])
                    {
                        CyP3PlcMC mcToTest = m_mcellsToPack[mcInd];

                        // A candidate that doesn't fit is dropped for this LAB. Once the LAB holds
                        // 4 macrocells, the scan stops at the first candidate that doesn't fit.
                        if (!lab.WillFit(mcToTest))
                        {
                            mcellsAvail[mcInd] = false;
                            --mcStatusCount;
                            if (lab.MacrocellCount == 4)
                                break;
                            else
                                continue;
                        }

                        // Greedy choice: the highest FitGoodness wins, and because the comparison
                        // is strict, ties keep the lower index.
                        double mcFitScore = FitGoodness(lab, mcToTest);

                        if (mcFitScore > bestFitMCScore)
                        {
                            bestFitMCIdx = mcInd;
                            bestFitMCScore = mcFitScore;
                        }
                    }
                }

                // No candidate fits, so this LAB is done.
                if (bestFitMCIdx >= 0)
                {
                    CyP3PlcMC bestFitMc = m_mcellsToPack[bestFitMCIdx];

                    success = lab.Insert(bestFitMc);
                    if (!success)
                        return false;

                    mcellsPacked[bestFitMCIdx] = true;
                    mcellsAvail[bestFitMCIdx] = false;
                    --mcStatusCount;
                }
                else
                    doneAdding = true;
            }

            // Rebuilds the work list without the packed entries. Pack depends on this to finish.
            CyVector<CyP3PlcMC> newMcsToPack = new CyVector<CyP3PlcMC>(
                m_mcellsToPack.Count - mcellsPacked.Count);

            for (int mcInd = 0; mcInd < m_mcellsToPack.Count; ++mcInd)
            {
                if (!mcellsPacked[mcInd])
                    newMcsToPack.Add(m_mcellsToPack[mcInd]);
            }

            m_mcellsToPack.Clear();
            m_mcellsToPack.AddRange(newMcsToPack);

            return true;
        }

        //=======================================================================================
        public double FitGoodness(CyP3PlcLab lab, CyP3PlcMC mc)
        {
            // Weighted score of 50% shared inputs over 12, 40% shared pterms over 8, and 10% of
            // the macrocell's own input count over 12. For example, 6 shared inputs, 4 shared
            // pterms and 6 inputs give 0.25 + 0.2 + 0.05 = 0.5.
            double term1 = lab.Inputs.IntersectionWeight(mc.Inputs) / 12.0;
            double term2 = lab.Pterms.IntersectionWeight(mc.Pterms) / 8.0;
            double term3 = ((double)mc.Inputs.Count) / 12.0;

            double fitWeight = (0.5 * term1) + (0.4 * term2) + (0.1 * term3);
            return fitWeight;
        }

        //=======================================================================================
        public int FindSeedMacrocellIdx()
        {
            // Needs a non-empty list, since index 0 is read before the loop. Strict > keeps the
            // earliest macrocell on ties.
            int idxSeedMC = 0;
            CyP3PlcMC mc = m_mcellsToPack[idxSeedMC];
            double sscore = SeedScore(mc);

            for (int mcellInd = 1; mcellInd < m_mcellsToPack.Count; ++mcellInd)
            {
                double score2 = SeedScore(m_mcellsToPack[mcellInd]);
                if (score2 > sscore)
                {
                    sscore = score2;
                    idxSeedMC = mcellInd;
                }
            }
            return idxSeedMC;
        }

        //=======================================================================================
        private double SeedScore(CyP3PlcMC mc)
        {
            CyPolarity polarity;

            // Has a range of 0 to 2: one for a clock, and one if there is a reset or a preset.
            int clkRstCount = 0;

            if (mc.MC.GetClock(out polarity) != null)
                ++clkRstCount;
            if (mc.MC.GetReset(out polarity) != null || mc.MC.GetPreset(out polarity) != null)
                ++clkRstCount;

            double term1 = ((double)clkRstCount) / 2.0;
            double term2 = ((double) mc.Inputs.Count) / 12.0;
            double term3 = ((double) mc.MC.PtermCount) / 8.0;

            // For example, a clock plus reset, 6 inputs and 4 pterms give 1.0*0.4 + 0.5*0.4 +
            // 0.5*0.2 = 0.7.
            double seedScore = (term1 * 0.4) + (term2 * 0.4) + (term3 * 0.2);

            return seedScore;
        }

        //=======================================================================================
        protected void WriteReport(
            CyBookmarkWriter bmw,
            int totalMCs
            )
        {
            CyDcDeviceParams dcP = m_mapped.Chip.DeviceNode.DeviceParams;

            // The maximum LAB count is 2 per UDB in the wound area. For example, 4 rows by 6
            // columns give 24 UDBs and 48 LABs.
            int udbPerPLA = dcP.UDBRowsInWound * dcP.UDBColumnsInWound;
            int maxLABs = udbPerPLA * 2;

            int inputCount = 0;
            int ptermCount = 0;

            for (int labInd = 0; labInd < m_labs.Count; ++labInd)
            {
                inputCount += m_labs[labInd].Inputs.Count;
                ptermCount += m_labs[labInd].PtermCount;
            }

            // The summary is recorded even when no LABs were packed.
            m_mapped.DB.DataReporter.RecordPackingSummary(m_labs.Count, totalMCs, inputCount, ptermCount);

            if (m_labs.Count == 0)
            {
                bmw.WriteStart("PLD Packing Summary", null, CyBookmarkWriter.Icon.PLD, "", false);
                m_rpt.WriteLine("No PLDs were packed.");
            }
            else
            {
                bmw.WriteStart("PLD Packing Summary", null, CyBookmarkWriter.Icon.PLD, "", true);
                CyPrintStyle pstyle = new CyPrintStyle();
                CyPrintStyle.PrintHeader(m_rpt, pstyle, "PLD Packing Summary");

                const String HDR_FMT_STR = "{0,25} : {1,4} : {2,4} : {3,4} : ";
                String val1 = "Resource Type";
                String val2 = "Used";
                String val3 = "Free";
                String val4 = "Max";
                String outStr = string.Format(HDR_FMT_STR, val1, val2, val3, val4);
                outStr += " % Used";
                m_rpt.WriteLine(outStr);

                m_rpt.Write("    "); // extra space accounting for hdrBase add'l spaces
                // The 4 spaces plus outStr.Length - 4 equal signs make an underline as long as the
                // header line.
                int i = outStr.Length - 4; // extra space accounting for hdrBase add'l spaces
                while (i-- != 0)
                    m_rpt.Write('=');
                m_rpt.WriteLine();

                outStr = String.Format(HDR_FMT_STR, "PLDs", m_labs.Count, (maxLABs - m_labs.Count), maxLABs);
                m_rpt.Write(outStr);

                // For example, 12 LABs out of 48 gives "25.00%".
                double usedPercent = m_labs.Count * 100.00 / maxLABs;
                outStr = String.Format("{0:F2}", usedPercent);
                m_rpt.WriteLine("{0,6}%", outStr);

                // The over-limit message is skipped only when there is exactly one LAB and the
                // hidden-use check at (0,0) passes.
                if (m_labs.Count != 1 || !dcP.IsSoftwareWoundedUdbAllowedForHiddenUse(0, 0))
                {
                    if (m_labs.Count > maxLABs)
                    {
                        CyApp currentApp = CyApp.GetCurrentApp();
                        plm.ResourceLimitExceeded(CyFitter.DsFitMsgMgr, currentApp.ExecutableName, "PLDs", maxLABs, m_labs.Count);
                    }
                }
                m_rpt.WriteLine();


                bmw.WriteStart("PLD Statistics");

                const String HDR2_FMT_STR = "{0,25} : {1, 15}";
                String val1_2 = "PLD Resource Type";
                String val2_2 = "Average/LAB";
                outStr = string.Format(HDR2_FMT_STR, val1_2, val2_2);
                m_rpt.WriteLine();
                m_rpt.WriteLine(outStr);
                m_rpt.Write("    "); // extra space accounting for hdrBase add'l spaces
                i = outStr.Length - 4; // extra space accounting for hdrBase add'l spaces
                while (i-- != 0)
                    m_rpt.Write('=');
                m_rpt.WriteLine();

                // m_labs.Count is non-zero in this branch, so the averages divide by at least 1.
                double inputsPerLAB = ((double)inputCount/(double)m_labs.Count);
                outStr = String.Format(HDR2_FMT_STR, "Inputs", inputsPerLAB.ToString("N2"));
                m_rpt.WriteLine(outStr);

                double ptermPerLAB = ((double)ptermCount / (double)m_labs.Count);
                outStr = String.Format(HDR2_FMT_STR, "Pterms", ptermPerLAB.ToString("N2"));
                m_rpt.WriteLine(outStr);

                // totalMCs is the number packed during this call, so the average counts only
                // those.
                double mcPerLAB = ((double)totalMCs / (double)m_labs.Count);
                outStr = String.Format(HDR2_FMT_STR, "Macrocells", mcPerLAB.ToString("N2"));
                m_rpt.WriteLine(outStr);

                bmw.WriteEnd();

                bmw.WriteStart("Packed PLD Contents");
                // The full contents of each LAB are printed only at verbose level 3 or higher.
                if (m_verboseLevel >= 3)
                {
                    CyPrintStyle.PrintHeader(m_rpt, pstyle, "Packed PLD Contents");

                    for (int pldInd = 0; pldInd < m_labs.Count; ++pldInd)
                    {
                        CyPrintStyle.PrintIndent(m_rpt, pstyle);
                        m_rpt.WriteLine("[Packed PLD {0} of {1}]", pldInd + 1, m_labs.Count);
                        m_labs[pldInd].Print(m_rpt, pstyle);
                        m_rpt.WriteLine();
                    }
                }
                else
                {
                    m_rpt.Write("Packed PLD Contents not displayed at this verbose level.");
                }
                bmw.WriteEnd();
            }

            // Closes the "PLD Packing Summary" bookmark opened in either branch above.
            bmw.WriteEnd();
        }

    }
}
