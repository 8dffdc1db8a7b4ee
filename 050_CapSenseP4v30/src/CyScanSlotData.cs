/*
 * Keeps the ordered list of scan slots and rebuilds it from the widgets in the parameters. In
 * dual-block mode each widget owns a run of consecutive slots in its CsdBlock, starting at its
 * SlotIndex, and AssignScanSlots first moves widgets so that no runs overlap. In single-block mode
 * the sensors fill CSD0 one per slot, in widget order. The Move methods change only the widgets'
 * SlotIndex and CsdBlock (MoveWidgetDown can also append an empty slot), so the slot contents stay
 * stale until UpdateScanSlots runs again. Each Move method has a Can twin that calls the same
 * routine with doMove false, so nothing changes.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace CapSense_P4_v3_0
{
    public class CyScanSlotData : List<CyScanSlot>
    {
        /// <summary>
        /// This object supplies the widgets, sensors, electrodes and the dual-block flag.
        /// </summary>
        readonly CyParameters m_parameters;

        public CyScanSlotData(CyParameters parameters)
        {
            m_parameters = parameters;
        }

        /// <summary>
        /// The steps run in this order: slot positions are made consistent first, then the slot
        /// count is derived from them, then sensors are written into the new slots.
        /// </summary>
        public void UpdateScanSlots()
        {
            // All old slots are discarded, so any CyScanSlot held elsewhere is no longer part of
            // this list.
            Clear();

            if (m_parameters.IsDualBlock())
            {
                AssignScanSlots();
            }

            int slotCount = GetScanSlotCount();
            for (int i = 0; i < slotCount; ++i)
            {
                Add(new CyScanSlot(m_parameters, i));
            }

            int defaultSlotIndex = 0;
            for (int w = 0; w < m_parameters.Widgets.Count; ++w)
            {
                CyWidget widget = m_parameters.Widgets[w];
                for (int s = 0; s < widget.SensorCount; ++s)
                {
                    CySensor sensor = widget.Sensors[s];

                    if (m_parameters.IsDualBlock())
                    {
			// Sensor s of a widget goes to slot SlotIndex + s in the widget's block; for example,
			// a widget at slot 3 with 2 sensors fills slots 3 and 4. A block other than CSD0 or
			// CSD1 is skipped.
			int slotIndex = widget.SlotIndex + s;
                        switch (widget.CsdBlock)
                        {
                            case CyECsdBlock.CSD0: this[slotIndex].Csd0Sensor = sensor; break;
                            case CyECsdBlock.CSD1: this[slotIndex].Csd1Sensor = sensor; break;
                            default: break;
                        }
		    }
                    else
                    {
                         // Sensors.Count, which sets the slot count here, must be at least the
                         // total number of widget sensors, or the indexer throws
                         // ArgumentOutOfRangeException.
                         this[defaultSlotIndex++].Csd0Sensor = sensor;
                    }
                }
            }
        }

        /// <summary>
        /// Adds up the slot times in microseconds and skips empty slots. A non-empty slot with no
        /// usable time makes the whole result 0, such as a CSD slot under IsSmartSenseEnabled. For
        /// example, slots of 40 and 333.3 µs give 373.3 µs, but 40 and 0 give 0.
        /// </summary>
        public double CalculateTotalScanTimeUsec()
        {
            double total_time_usec = 0;
            foreach (var slot in this)
            {
                if (!slot.SlotEmpty)
                {
                    double slot_time_usec = slot.CalculateScanTimeUsec();
                    if (slot_time_usec > 0.00001)
                    {
                        total_time_usec += slot_time_usec;
                    }
                    else
                    {
                        return 0;
                    }
                }
            }
            return total_time_usec;
        }

        /// <summary>
        /// Returns true when none of the slotCount indices starting at firstSlot is in busySlots; a
        /// slotCount of 0 is always free.
        /// </summary>
        private static bool IsFreeSlotGroup(List<int> busySlots, int firstSlot, int slotCount)
        {
            for (int slotIndex = firstSlot; slotIndex < firstSlot + slotCount; ++slotIndex)
            {
                if (busySlots.Contains(slotIndex))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Keeps the suggested start when the whole group fits there, otherwise returns the lowest
        /// free start. For example, with busy slots {0, 1, 2}, suggested start 1 and count 2, the
        /// scan tries 0, 1 and 2 and returns 3. The open loop always ends, because any start past
        /// the largest busy index is free.
        /// </summary>
        private static int FindFreeSlotGroup(List<int> busySlots, int suggestedFirstSlot, int slotCount)
        {
            if (IsFreeSlotGroup(busySlots, suggestedFirstSlot, slotCount))
            {
                return suggestedFirstSlot;
            }

            for (int firstSlot = 0; ; ++firstSlot)
            {
                if (IsFreeSlotGroup(busySlots, firstSlot, slotCount))
                {
                    return firstSlot;
                }
            }
        }

        /// <summary>
        /// Returns an unordered list of busy slot indices for a given CSD block
        /// </summary>
        List<int> GetBusySlots(CyECsdBlock block)
        {
            List<int> busySlots = new List<int>();

            foreach (var widget in m_parameters.Widgets)
            {
                if (widget.CsdBlock == block)
                {
                    int firstSlot = widget.SlotIndex;
                    int slotCount = widget.SensorCount;
                    // Overlapping widgets can add the same index twice; the list is only used for
                    // membership tests.
                    for (int offset = firstSlot; offset < firstSlot + slotCount; offset++)
                    {
                        busySlots.Add(offset);
                    }
                }
            }
            return busySlots;
        }

        /// <summary>
        /// Assigns or reassigns scan slots for each widget in Dual Block mode.
        /// </summary>
        void AssignScanSlots()
        {
            // Busy sets are kept per block, because CSD0 and CSD1 slots with the same index do not
            // conflict.
            Dictionary<CyECsdBlock, List<int>> busySlots = new Dictionary<CyECsdBlock, List<int>>()
            {
                { CyECsdBlock.CSD0, new List<int>() },
                { CyECsdBlock.CSD1, new List<int>() },
            };

            // Widgets are handled in list order, so an earlier widget keeps its slot and a later
            // overlapping one moves to the first free group. For example, if A sits at 0 with 2
            // sensors and B sits at 1 with 1 sensor in the same block, A stays at 0 and B moves to
            // 2.
            foreach (var widget in m_parameters.Widgets)
            {
                CyECsdBlock block = widget.CsdBlock;
                int slotCount = widget.SensorCount;

                int currSlot = widget.SlotIndex;
                int newSlot = FindFreeSlotGroup(busySlots[block], currSlot, slotCount);
                widget.SlotIndex = newSlot;

                for (int slotIndex = widget.SlotIndex; slotIndex < widget.SlotIndex + slotCount; ++slotIndex)
                {
                    busySlots[block].Add(slotIndex);
                }
            }
        }

        /// <summary>
        /// In dual-block mode the count is the highest end index (SlotIndex + SensorCount) over all
        /// widgets, and any gaps become empty slots. For example, widgets ending at 3 and at 5 give
        /// 5 slots. With no widgets the count is 0.
        /// </summary>
        int GetScanSlotCount()
        {
            if (m_parameters.IsDualBlock())
            {
                int maxSlotIndex = 0;
                foreach (var widget in m_parameters.Widgets)
                {
                    int lastSlotIndex = widget.SlotIndex + widget.SensorCount;
                    if (lastSlotIndex > maxSlotIndex)
                    {
                        maxSlotIndex = lastSlotIndex;
                    }
                }
                return maxSlotIndex;
            }
            else
            {
                return m_parameters.Sensors.Count;
            }
        }

        /// <summary>
        /// Returns false for an index outside the list or for an empty side, which is what stops
        /// the slot walks in both move routines. Widgets are matched by name, ignoring case, within
        /// the widget's own block.
        /// </summary>
        bool CheckSameWidget(CyWidget widget, int slotIndex)
        {
            if (slotIndex < 0 || slotIndex >= this.Count)
            {
                return false;
            }
            var sensor = this[slotIndex].GetSensor(widget.CsdBlock);
            if (sensor == null)
            {
                return false;
            }
            return string.Equals(sensor.Widget.Name, widget.Name, StringComparison.OrdinalIgnoreCase);
        }

        public bool CanMoveWidgetUp(CyWidget currWidget)
        {
            return MoveWidgetUp(currWidget, false);
        }

        public bool MoveWidgetUp(CyWidget currWidget)
        {
            return MoveWidgetUp(currWidget, true);
        }

        /// <summary>
        /// A widget at slot 0, or with a SlotIndex outside the list, cannot move up. If the slot
        /// above is empty, the widget moves up by one. Otherwise it swaps with the widget above: it
        /// takes that widget's first slot and places that widget right after its own sensors. For
        /// example, with A in slots 0–1 and B (3 sensors) in 2–4, moving B up sets B to 0 and A to
        /// 3.
        /// </summary>
        bool MoveWidgetUp(CyWidget currWidget, bool doMove)
        {
            if (currWidget == null)
            {
                return false;
            }

            CyECsdBlock block = currWidget.CsdBlock;
            int slotIndex = currWidget.SlotIndex;
            int slotCount = currWidget.SensorCount;
            if (slotIndex < 0 || slotIndex >= Count)
            {
                return false;
            }
            
            if (slotIndex == 0)
            {
                return false;
            }

            int nextSlotIndex = slotIndex - 1;
            CyScanSlot nextScanSlot = this[nextSlotIndex];
            CySensor nextSensor = nextScanSlot.GetSensor(block);
            if (nextSensor == null)
            {
                // adjacent slot is empty, move by one slot
                if (doMove)
                {
                    currWidget.SlotIndex = nextSlotIndex;
                }
                return true;
            }

            CyWidget nextWidget = nextSensor.Widget;

            // find the first slot occupied by the widget above the current one
            for (int idx = nextSlotIndex; idx >= 0; --idx)
            {
                // The walk goes up while the previous slot still holds nextWidget; at index 0 the
                // check of -1 is false, so it always stops inside the list.
                if (!CheckSameWidget(nextWidget, idx - 1))
                {
                    // this is the first slot in nextWidget
                    if (doMove)
                    {
                        currWidget.SlotIndex = idx;
                        nextWidget.SlotIndex = idx + slotCount;
                    }
                    return true;
                }
            }

            return false;
        }

        public bool CanMoveWidgetDown(CyWidget currWidget)
        {
            return MoveWidgetDown(currWidget, false);
        }

        public bool MoveWidgetDown(CyWidget currWidget)
        {
            return MoveWidgetDown(currWidget, true);
        }

        /// <summary>
        /// nextSlotIndex is the first slot after the widget and may equal Count, in which case an
        /// empty slot is appended before the move. With doMove false only the range check runs, so
        /// the Can variant never looks at the neighbouring widget.
        /// </summary>
        bool MoveWidgetDown(CyWidget currWidget, bool doMove)
        {
            if (currWidget == null)
            {
                return false;
            }

            CyECsdBlock block = currWidget.CsdBlock;
            int slotIndex = currWidget.SlotIndex;
            int slotCount = currWidget.SensorCount;
            int nextSlotIndex = slotIndex + slotCount;
            if (nextSlotIndex < 0 || nextSlotIndex > Count)
            {
                return false;
            }

            if (doMove)
            {
                if (nextSlotIndex == Count)
                {
                    CyScanSlot slot = new CyScanSlot(m_parameters, nextSlotIndex);
                    Add(slot);
                }

                CyScanSlot nextScanSlot = this[nextSlotIndex];
                CySensor nextSensor = nextScanSlot.GetSensor(block);
                // If the neighbouring slot is empty, the widget slides down by one.
                if (nextSensor == null)
                {
                    // adjacent slot is empty, move by one slot
                    if (doMove)
                    {
                        currWidget.SlotIndex = currWidget.SlotIndex + 1;
                    }
                }
                else
                {
                    CyWidget nextWidget = nextSensor.Widget;

                    // find the last slot occupied by the widget below the current one
                    for (int idx = nextSlotIndex; ; ++idx)
                    {
                        // The walk stops at the end of the list at the latest, and the swap uses
                        // only nextWidget.SensorCount. For example, with A in 0–1 and B (3
                        // sensors) in 2–4, moving A down sets B to 0 and A to 3.
                        if (!CheckSameWidget(nextWidget, idx + 1))
                        {
                            // this is the last slot in nextWidget
                            nextWidget.SlotIndex = slotIndex;
                            currWidget.SlotIndex = slotIndex + nextWidget.SensorCount;
                            break;
                        }
                    }
                }
            }

            return true;
        }

        public bool CanMoveWidgetLeft(CyWidget currWidget)
        {
            return MoveWidgetToCsdBlock(currWidget, CyECsdBlock.CSD0, false);
        }

        public bool MoveWidgetLeft(CyWidget currWidget)
        {
            return MoveWidgetToCsdBlock(currWidget, CyECsdBlock.CSD0, true);
        }

        public bool CanMoveWidgetRight(CyWidget currWidget)
        {
            return MoveWidgetToCsdBlock(currWidget, CyECsdBlock.CSD1, false);
        }

        public bool MoveWidgetRight(CyWidget currWidget)
        {
            return MoveWidgetToCsdBlock(currWidget, CyECsdBlock.CSD1, true);
        }

        /// <summary>
        /// A move to the widget's current block is refused. Otherwise the widget takes the lowest
        /// free group of its size in the target block, whatever its current SlotIndex. The check
        /// variant accepts any change of block.
        /// </summary>
        bool MoveWidgetToCsdBlock(CyWidget currWidget, CyECsdBlock toBlock, bool doMove)
        {
            if (currWidget == null)
            {
                return false;
            }

            CyECsdBlock fromBlock = currWidget.CsdBlock;
            if (fromBlock == toBlock)
            {
                return false;
            }

            if (doMove)
            {
                int fromSlot = currWidget.SlotIndex;
                int slotCount = currWidget.SensorCount;

                List<int> busySlots = GetBusySlots(toBlock);
                // Find the earliest available slot group in toBlock
                int toSlot = FindFreeSlotGroup(busySlots, 0, slotCount);

                currWidget.CsdBlock = toBlock;
                currWidget.SlotIndex = toSlot;
            }

            return true;
        }

        /// <summary>
        /// Per-slot entries come first, in slot order. Then one error is yielded for each electrode
        /// whose ganged pins belong to widgets in the other block.
        /// </summary>
        public IEnumerable<NorleNo.Extensions.Gde.CyDRCInfo_v1> GetDRCs()
        {
            foreach (var scanSlot in this)
            {
                foreach (var drc in scanSlot.GetDRCs())
                {
                    yield return drc;
                }
            }

            foreach (CyElectrode eltd in m_parameters.Electrodes)
            {
                CyECsdBlock eltdBlock = eltd.Widget.CsdBlock;
                StringBuilder pinListWriter = null;
                foreach (string pinName in eltd.Properties.GangedPins)
                {
                    // Ganged pin names are matched to electrode names ignoring case, and a name
                    // with no matching electrode is skipped.
                    CyElectrode pinEltd = m_parameters.Electrodes.Find(e => string.Equals(e.Name, pinName, StringComparison.OrdinalIgnoreCase));
                    if (pinEltd != null) 
                    {
                        CyECsdBlock pinEltdBlock = pinEltd.Widget.CsdBlock;
                        if (eltdBlock != pinEltdBlock)
                        {
                            // The builder is created only on the first mismatch, so null
                            // afterwards means none was found; names are joined with ", ".
                            if (pinListWriter == null)
                            {
                                pinListWriter = new StringBuilder();
                            }
                            else
                            {
                                pinListWriter.Append(", ");
                            }
                            pinListWriter.Append(pinEltd.Name);
                        }
                    }
                }
                if (pinListWriter != null)
                {
                    List<string> origins = new List<string>();
                    // The origins are the slots whose sensor in the electrode's block uses it,
                    // either as a CSD electrode or as CSX Rx or Tx. Names are compared exactly
                    // here, unlike in the ganged pin lookup.
                    foreach (var scanSlot in this)
                    {
                        var sensor = scanSlot.GetSensor(eltdBlock);
                        if (sensor != null)
                        {
                            if (sensor is CyCsdSensor)
                            {
                                CyCsdSensor csdSensor = sensor as CyCsdSensor;
                                if (csdSensor.Electrode.Name == eltd.Name)
                                {
                                    origins.Add(scanSlot.SlotIndex.ToString());
                                }
                            }
                            else if (sensor is CyCsxSensor)
                            {
                                CyCsxSensor csxSensor = sensor as CyCsxSensor;
                                if (csxSensor.Rx.Name == eltd.Name || csxSensor.Tx.Name == eltd.Name)
                                {
                                    origins.Add(scanSlot.SlotIndex.ToString());
                                }
                            }
                        }
                    }
                    var drc = new NorleNo.Extensions.Gde.CyDRCInfo_v1(NorleNo.Extensions.Gde.CyDRCInfo_v1.CyDRCType_v1.Error, 
                        string.Format(ResourceGen.DrcSlotGangedFmt, eltd.Name, pinListWriter.ToString()), origins);
                    yield return drc;
                }
            }
        }
    }
}
