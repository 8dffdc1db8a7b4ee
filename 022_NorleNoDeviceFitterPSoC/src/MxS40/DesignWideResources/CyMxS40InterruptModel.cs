/*
 * Adapts the generic interrupt model to MxS40 devices with a CM4 and a CM0+ core. Vector counts
 * and the CM4 priority width come from parameters of the selected device's "m4cpuss" IP block, and
 * the constructor rewrites the base priority limits for each core from them. The fitter places CM4
 * vectors itself. CM0+ vectors are either chosen by the user or picked here by scanning a mask of
 * taken slots in the user range 3 to 29. Error checks, slot ranges, deep-sleep ranges and usage
 * counts all follow that same split between the two core types.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Interrupts;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources {
    /// <summary>
    /// Represents the NVIC block found in MxS40 devices.
    /// </summary>
    public class CyMxS40InterruptModel : CyInterruptModel {
        /// <summary>
        /// Lowest CM0+ vector that a user or the vector search may take. Slot ranges, validation
        /// and FindFirstAvailableVector all start here, so vectors 0 to 2 are never handed out.
        /// </summary>
        private const int MIN_USER_INTR_VECTOR_CM0P = 3;
        public int NumCM0pVectors { get { return 32; } }
        public int MaxUserSelectableCM0InterruptMuxes { get { return 30; } }
        public int NumInterruptSources { get { return GetCPUSSParamValue("IRQ_NR"); } }
        public int NumDeepSleepWakeupSources { get { return GetCPUSSParamValue("DPSLP_IRQ_NR"); } }
        public int NumCM0pDeepSleepWakeupVectors { get { return GetCPUSSParamValue("CM0_DPSLP_IRQ_NR"); } }
        public int CM4LevelWidth { get { return GetCPUSSParamValue("CM4_LVL_WIDTH"); } }

        /// <summary>
        /// Reads one parameter of the "m4cpuss" IP block at index 0 and parses it as an integer. A
        /// value that does not parse yields 0, because TryParse sets the out value to 0 on failure,
        /// so each count property above can be 0 rather than throwing.
        /// </summary>
        private int GetCPUSSParamValue(string param) {
            ICyHardwareIPBlock cpuss = ((ICySelectedDeviceQuery)DWRMgr).SelectedDevice.IpBlocks.GetIPBlockInfo("m4cpuss");
            string valueStr = cpuss.GetParameterValue(0, param);
            int value;
            int.TryParse(valueStr, out value);
            return value;
        }

        public CyMxS40InterruptModel(ICyResourceModelMgr dwrMgr, NorleNo.Framework.NorleNoFramework framework)
            : base(dwrMgr, framework) {
            // Changes only processors that already have a base priority entry. For CM4, the
            // maximum and default both become 2^CM4LevelWidth - 1: a width of 3 gives 7, and a
            // width of 0 gives 0. For CM0+, the minimum is raised to 1 and the base maximum and
            // default are kept, which matches the later error for priority 0.
            foreach (CyDcProcessor cur in ((ICySelectedDeviceQuery)dwrMgr).SelectedDevice.HardwareDie.AllProcessors) {
                CyPriorityInfo oldInfo;

                if (cur.Type == CyDcProcessorType.PROCESSOR_CM4 && PriorityInfo.TryGetValue(cur, out oldInfo)) {
                    int maxPriority = (int)Math.Pow(2, CM4LevelWidth) - 1;
                    PriorityInfo[cur] = new CyPriorityInfo(oldInfo.Minimum, maxPriority, maxPriority, oldInfo.Direction);
                    continue;
                }
                if (cur.Type == CyDcProcessorType.PROCESSOR_CM0PLUS && PriorityInfo.TryGetValue(cur, out oldInfo)) {
                    PriorityInfo[cur] = new CyPriorityInfo(1, oldInfo.Maximum, oldInfo.Default, oldInfo.Direction);
                    continue;
                }
            }

        }

        /// <summary>
        /// CM4 instances start out assigned, and so does any processor that is the only usable one.
        /// </summary>
        protected override bool IsAssignedByDefault(CyDcProcessor processor) {
            return (processor.Type == CyDcProcessorType.PROCESSOR_CM4 ||
                    ((ICySelectedDeviceQuery)DWRMgr).SelectedDevice.UsableProcessors.Count == 1);
        }

        /// <summary>
        /// Only CM0+ vectors are left to the user or to GetUnassignedVector; the fitter places
        /// vectors for every other core type.
        /// </summary>
        public override bool DoesFitterPlaceVector(CyDcProcessor processor) {
            return (processor.Type != CyDcProcessorType.PROCESSOR_CM0PLUS);
        }

        protected override void UpdateErrors() {
            Dictionary<string, Dictionary<CyDcProcessor, CyInterruptData>> dict = GetInterruptData();

            base.UpdateErrors(dict);

            foreach (CyDcProcessor processor in ((ICySelectedDeviceQuery)DWRMgr).SelectedDevice.UsableProcessors) {
                if (processor.Type == CyDcProcessorType.PROCESSOR_CM0PLUS) {
                    foreach (string instId in InstIDs) {
                        CyInterruptData intr = GetInterruptData(dict, processor, instId);
                        if (!intr.Assigned)
                            continue;
                        CyInst inst = GetInstance(instId);

                        // Value must be between 3 and MaxUserSelectableCM0InterruptMuxes - 1
                        if ((intr.Vector < MIN_USER_INTR_VECTOR_CM0P) ||
                            (intr.Vector >= MaxUserSelectableCM0InterruptMuxes)) {
                            List<CyDocLoc> badLocs = new List<CyDocLoc>();
                            badLocs.Add(DWRMgr.CreateDocLoc(this.ResourceLocalizedName, instId, inst.HierName));
                            CyStsMsg msg = fit.VectorOutOfRange(NoticeSet, CyResourceModel.GetProjectId(this), this, badLocs,
                                                                intr.Vector, CyDcProcessorType.PROCESSOR_CM0PLUS.ToShortString(false), MIN_USER_INTR_VECTOR_CM0P, MaxUserSelectableCM0InterruptMuxes - 1);
                            AddError(instId, processor, CyInterruptMsgSource.UI, msg.MsgSummary);
                        }

                        // This check is independent of the vector check, so one instance can
                        // collect both errors. Only priority 0 is rejected here; other values are
                        // not range checked in this method.
                        int priority = intr.Priority.Priority;
                        if (priority == 0) {
                            List<CyDocLoc> badLocs = new List<CyDocLoc>();
                            badLocs.Add(DWRMgr.CreateDocLoc(this.ResourceLocalizedName, instId, inst.HierName));
                            CyStsMsg msg = pft.MxS40CM0pPriority0IsReservedForSysCall(NoticeSet, CyResourceModel.GetProjectId(this), this, badLocs);
                            AddError(instId, processor, CyInterruptMsgSource.Priority, msg.MsgSummary);
                        }
                    }
                }
            }
        }

        protected override void ReloadDesignInfo(CyFullDesign design) {
            base.ReloadDesignInfo(design);

            // when only CM0+ is enabled, the base class does not handle the single-CPU case where the CPU cannot participate in NVIC (CM0+)
            CyDcProcessor processor = ((ICySelectedDeviceQuery)DWRMgr).SelectedDevice.UsableProcessors[0];
            // When the only usable processor is one whose vectors the fitter does not place, every
            // instance is marked assigned to it.
            if (((ICySelectedDeviceQuery)DWRMgr).SelectedDevice.UsableProcessors.Count == 1 &&
                !DoesFitterPlaceVector(processor)) {
                SetAssigned(processor, InstIDs, true);
            }

        }

        protected override int GetUnassignedVector(Dictionary<string, Dictionary<CyDcProcessor, CyInterruptData>> dict, CyDcProcessor processor, bool isDeepSleepInst) {
            if (processor.Type != CyDcProcessorType.PROCESSOR_CM0PLUS) {
                return -1;
            }

            bool[] assignMask = new bool[MaxUserSelectableCM0InterruptMuxes];

            foreach (string instId in InstIDs) {
                CyInterruptData intr = GetInterruptData(dict, processor, instId);
                // Marks vectors held by assigned instances. A value of -1 (no vector yet) and
                // values of 30 or more are skipped, so they never index past the mask.
                if (intr.Assigned
                    && intr.Vector != -1 && intr.Vector < assignMask.Length) {
                    assignMask[intr.Vector] = true;
                }
            }

            return FindFirstAvailableVector(assignMask, GetDeepSleepRange(processor), isDeepSleepInst);
        }

        /// <summary>
        /// A non-deep-sleep instance first looks above the deep-sleep range, starting at max(3,
        /// Item2 + 1). With a range of (3, 7), the scan starts at 8 and returns the first free slot
        /// up to 29. If that fails, or if the instance is deep-sleep, the scan restarts at 3, so
        /// deep-sleep slots are filled first. Returns -1 when slots 3 to 29 are all taken.
        /// </summary>
        internal static int FindFirstAvailableVector(bool[] assignMask, Tuple<int, int> deepSleepRange, bool isDeepSleepInst) {
            if (!isDeepSleepInst) { // ignore if already deep-sleep
                int ignore = Math.Max(MIN_USER_INTR_VECTOR_CM0P, deepSleepRange.Item2 + 1);
                for (int i = ignore; i < assignMask.Length; i++) {
                    if (!assignMask[i]) {
                        return i;
                    }
                }
            }

            // now try deep-sleep (they will go first since Item1/min is MIN_USER_INTR_VECTOR_CM0P)
            for (int i = MIN_USER_INTR_VECTOR_CM0P; i < assignMask.Length; i++) {
                if (!assignMask[i]) {
                    return i;
                }
            }
            return -1;
        }
        
        /// <summary>
        /// Returns (used, total). Used counts the instances assigned to this processor. For CM0+,
        /// the slots outside the user range also count as used: 32 - (30 - 3) = 5 are added, so
        /// four assigned instances give (9, 32). CM4 reports IRQ_NR as its total, and other core
        /// types report 0.
        /// </summary>
        public override Tuple<int, int> GetNumVectorsAndUsed(CyDcProcessor processor) {
            int numVectors = 0, used = 0;
            Dictionary<string, Dictionary<CyDcProcessor, CyInterruptData>> dict = GetInterruptData();
            foreach (string instId in dict.Keys) {
                CyInterruptData intr = GetInterruptData(dict, processor, instId);
                if (intr.Assigned) {
                    used++;
                }
            }

            if (processor.Type == CyDcProcessorType.PROCESSOR_CM4) {
                numVectors = NumInterruptSources;
            }
            else if (processor.Type == CyDcProcessorType.PROCESSOR_CM0PLUS) {
                // for CM0+, special dynamic border
                if (MaxUserSelectableCM0InterruptMuxes < NumCM0pVectors) {
                    // do not count border vectors
                    used += NumCM0pVectors - (MaxUserSelectableCM0InterruptMuxes - MIN_USER_INTR_VECTOR_CM0P);
                }  
                numVectors = NumCM0pVectors;
            }

            return Tuple.Create(used, numVectors);
        }

        /// <summary>
        /// Inclusive range: 3 to 29 for CM0+, and 0 to IRQ_NR - 1 for other cores.
        /// </summary>
        public override Tuple<int, int> GetSlotRange(CyDcProcessor processor) {
            if (processor.Type == CyDcProcessorType.PROCESSOR_CM0PLUS)
                return Tuple.Create(MIN_USER_INTR_VECTOR_CM0P, MaxUserSelectableCM0InterruptMuxes - 1);
            return Tuple.Create(0, NumInterruptSources - 1);
        }

        /// <summary>
        /// Inclusive range of deep-sleep vectors. For CM0+ it runs from 3 to CM0_DPSLP_IRQ_NR - 1,
        /// and FindFirstAvailableVector uses its upper end to skip past it.
        /// </summary>
        public override Tuple<int, int> GetDeepSleepRange(CyDcProcessor processor) {
            if (processor.Type == CyDcProcessorType.PROCESSOR_CM0PLUS)
                return Tuple.Create(MIN_USER_INTR_VECTOR_CM0P, NumCM0pDeepSleepWakeupVectors - 1);
            return Tuple.Create(0, NumDeepSleepWakeupSources - 1);
        }
    }
}
