/*
 * Builds and edits the ordered list of scan slots from the widgets held in shared parameters, and
 * checks it for design issues. In dual-block mode each widget's SlotIndex and CsdBlock are what
 * count: slot assignment and the move methods mostly rewrite only those two properties.
 * UpdateScanSlots then rebuilds the list by placing each widget's sensors in consecutive slots
 * starting at SlotIndex. In single-block mode positions are ignored and sensors fill slots one
 * after another in widget order. Each Can... and action pair shares one private routine, differing
 * only in whether widget properties are changed.
 */
using System.Collections.Generic;
using System.Text;
using NorleNo.Extensions.Gde;

namespace CapSense
{
    //==================================================================================================================
    // CyScanSlotData
    //==================================================================================================================
    /// <summary>
    /// The list of scan slots.
    /// Each scan slot belongs to single CSD block, or shared between two CSD blocks (in dual block mode).
    /// Sensors can be unpacked: sensor from each widget is placed into individual scan slot.
    /// However, it is reasonable to group sensors into slots to lower resource consumption.
    /// E.g. usually a slider has 5 sensors, it is logical to place them into one slot.
    /// Making slots as full as possible is also require to get general resource consumption on the possible minimum.
    /// The main idea behind using scan slots is that sensors from one scan slot can be scanned simultaneously
    /// w/o affecting on each other.
    /// </summary>
    public class CyScanSlotData : List<CyScanSlot>
    {
        /// <summary>
        /// Shared design settings. This class reads widgets, sensors and electrodes from it and
        /// writes back widget SlotIndex and CsdBlock values, which UpdateScanSlots later reads.
        /// </summary>
        private readonly CyParameters m_parameters;

        //--------------------------------------------------------------------------------------------------------------
        // CyScanSlotData
        //--------------------------------------------------------------------------------------------------------------
        public CyScanSlotData(CyParameters parameters) { m_parameters = parameters; }

        public void UpdateScanSlots()
        {
            // Rebuilds from scratch on every call, so slot objects from earlier calls are no
            // longer part of the list afterwards.
            Clear();

            // Reassign scan slots in case when some widgets were added/deleted, or number of widget changed
            // (a user may change the number of button in button widget at any time).
            if (m_parameters.IsDualBlock())
                AssignScanSlots();

            // The count must come after AssignScanSlots because in dual-block mode it depends on
            // the reassigned SlotIndex values.
            int scanSlotCount = GetScanSlotCount();
            for (int slotIndex = 0; slotIndex < scanSlotCount; slotIndex++)
                Add(new CyScanSlot(m_parameters, slotIndex));

            // Move sensors from widget into proper scan slot
            CyECsdBlock csdBlock;
            // Running position used only in single-block mode, where widgets are packed one sensor
            // per slot in enumeration order regardless of their SlotIndex; e.g. widgets with 3 and
            // 2 sensors fill slots 0-2 and 3-4.
            int slotIndex2 = 0;
            foreach (CyWidget widget in m_parameters.Widgets)
            {
                for (int sensorIndex = 0; sensorIndex < widget.SensorCount; sensorIndex++)
                {
                    CySensor sensor = widget.Sensors[sensorIndex];
                    if (m_parameters.IsDualBlock())
                    {
                        // A widget occupies consecutive slots from SlotIndex; e.g. SlotIndex 2
                        // with 3 sensors puts them in slots 2, 3 and 4 of its block. After
                        // AssignScanSlots no two widgets of the same block overlap, so no sensor
                        // is overwritten, and the index stays below the count computed above.
                        int absSlotIndex = widget.SlotIndex + sensorIndex;
                        csdBlock = widget.CsdBlock;
                        switch (csdBlock)
                        {
                            case CyECsdBlock.CSD0:
                                this[absSlotIndex].Csd0Sensor = sensor;
                                break;
                            case CyECsdBlock.CSD1:
                                this[absSlotIndex].Csd1Sensor = sensor;
                                break;
                        }
                    }
                    else
                    {
                        this[slotIndex2++].Csd0Sensor = sensor;
                    }
                }
            }
        }

        /// <summary>
        /// The result time is in [us].
        /// </summary>
        public double CalculateTotalScanTimeUsec()
        {
            // An empty list, or one where every slot is empty, yields 0, the same value used for
            // the error case below.
            double scanTimeUsec = 0;
            foreach (CyScanSlot scanSlot in this)
            {
                if (scanSlot.SlotEmpty)
                    continue;
                // Any non-empty slot whose time is at or below 1e-05 us aborts the whole sum with
                // 0, so no partial total is returned; e.g. slots of 10 and 0 us give 0, not 10.
                double slotScanTimeUsec = scanSlot.CalculateScanTimeUsec();
                // Return error by indicated unset parameters
                if (slotScanTimeUsec <= 1e-05)
                    return 0;
                else
                    scanTimeUsec += slotScanTimeUsec;
            }
            return scanTimeUsec;
        }

        /// <summary>
        /// Returns true when none of the slotCount slots starting at firstSlot is listed as busy; a
        /// slotCount of 0 always counts as free.
        /// </summary>
        private static bool IsFreeSlotGroup(List<int> busySlots, int firstSlot, int slotCount)
        {
            for (int slotIndex = firstSlot; slotIndex < firstSlot + slotCount; slotIndex++)
                if (busySlots.Contains(slotIndex))
                    return false;
            return true;
        }

        /// <summary>
        /// Keeps the suggested start if its whole group is free, otherwise returns the lowest start
        /// whose group is free. The open loop always ends because busySlots is finite. E.g. busy
        /// {0,1,2,5}, suggested 4, count 2: slots 4-5 include 5, so the scan tries 0, 1 and 2 and
        /// returns 3.
        /// </summary>
        private static int FindFreeSlotGroup(List<int> busySlots, int suggestedFirstSlot, int slotCount)
        {
            // Check if new position is valid
            if (IsFreeSlotGroup(busySlots, suggestedFirstSlot, slotCount))
                return suggestedFirstSlot;

            // Seek next free slot group
            for (int slotIndex = 0; ; slotIndex++)
                if (IsFreeSlotGroup(busySlots, slotIndex, slotCount))
                    return slotIndex;
        }

        /// <summary>
        /// Collects every slot covered by widgets currently in the given block; overlapping widgets
        /// produce repeated entries, which the Contains checks tolerate.
        /// </summary>
        private List<int> GetBusySlots(CyECsdBlock block)
        {
            List<int> busySlots = new List<int>();
            foreach(CyWidget widget in m_parameters.Widgets)
            {
                if (widget.CsdBlock == block)
                {
                    int firstSlot = widget.SlotIndex;
                    int slotCount = widget.SensorCount;
                    for (int slot = firstSlot; slot < firstSlot + slotCount; slot++)
                        busySlots.Add(slot);
                }
            }
            return busySlots;
        }

        private void AssignScanSlots()
        {
            // Busy lists are built only from widgets already processed, so widget order decides
            // priority: an earlier widget keeps its position and a later one that overlaps it is
            // moved.
            Dictionary<CyECsdBlock, List<int>> busySlots = new Dictionary<CyECsdBlock, List<int>>();
            busySlots.Add(CyECsdBlock.CSD0, new List<int>());
            busySlots.Add(CyECsdBlock.CSD1, new List<int>());

            // Group widgets into free slots of corresponding CSD blocks
            foreach (CyWidget widget in m_parameters.Widgets)
            {
                CyECsdBlock csdBlock = widget.CsdBlock;
                int newCount = widget.SensorCount;
                int oldFirstSlot = widget.SlotIndex;
                // Example: widget A in CSD0 at slot 0 with 3 sensors is placed first; widget B in
                // CSD0 at slot 2 with 2 sensors then overlaps slot 2 and is moved to slot 3, the
                // first start where two slots are free.
                int firstSlot = FindFreeSlotGroup(busySlots[csdBlock], oldFirstSlot, newCount);
                widget.SlotIndex = firstSlot;
                for (int slot = widget.SlotIndex; slot < widget.SlotIndex + newCount; slot++)
                    busySlots[csdBlock].Add(slot);
            }
        }

        private int GetScanSlotCount()
        {
            // In dual-block mode the length is the furthest slot end over all widgets of either
            // block; e.g. a widget at slot 3 with 2 sensors needs 5 slots. Gaps left by moves stay
            // as slots with no sensor in that block. No widgets give 0.
            if (m_parameters.IsDualBlock())
            {
                int scanSlotCount = 0;
                foreach (CyWidget widget in m_parameters.Widgets)
                {
                    int newMaxCount = widget.SlotIndex + widget.SensorCount;
                    if (newMaxCount > scanSlotCount)
                        scanSlotCount = newMaxCount;
                }
                return scanSlotCount;
            }
            else
                return m_parameters.Sensors.Count;
        }

        /// <summary>
        /// Returns true only if slotIndex is inside the list and that slot holds, in the widget's
        /// own block, a sensor whose widget name matches case-insensitively. Out-of-range indexes
        /// act as the boundary that stops the scans in the move methods.
        /// </summary>
        private bool CheckSameWidget(CyWidget widget, int slotIndex)
        {
            // Check if new slot exists then
            if (slotIndex < 0 || slotIndex >= this.Count)
                return false;

            // Check if new slot is from the same widget
            CySensor sensor = this[slotIndex].GetSensor(widget.CsdBlock);
            if (sensor == null)
                return false;
            return string.Equals(sensor.Widget.Name, widget.Name, System.StringComparison.OrdinalIgnoreCase);
        }

        //--------------------------------------------------------------------------------------------------------------
        // MoveWidget...
        //--------------------------------------------------------------------------------------------------------------
        public bool CanMoveWidgetUp(CyWidget currWidget)
        {
            return MoveWidgetUp(currWidget, false);
        }

        public bool MoveWidgetUp(CyWidget currWidget)
        {
            return MoveWidgetUp(currWidget, true);
        }

        /// <summary>
        /// Moves the widget one slot up into a free slot, or swaps it with the whole widget
        /// directly above in the same block. A widget whose SlotIndex lies outside the current list
        /// cannot move. Only SlotIndex values change; the slot list takes the new order on the next
        /// UpdateScanSlots.
        /// </summary>
        private bool MoveWidgetUp(CyWidget currWidget, bool doMove)
        {
            // Sanity check
            if (currWidget == null)
                return false;
            CyECsdBlock csdBlock = currWidget.CsdBlock;
            int slotIndex = currWidget.SlotIndex;
            int slotCount = currWidget.SensorCount;
            if (slotIndex < 0 || slotIndex >= this.Count)
                return false;

            if (slotIndex == 0)
                return false;

            // Check if new slot exists then
            int newSlotIndex = slotIndex - 1;
            CySensor sensor = this[newSlotIndex].GetSensor(csdBlock);
            if (sensor == null)
            {
                if (doMove)
                    currWidget.SlotIndex = newSlotIndex;
                return true;
            }

            CyWidget newWidget = sensor.Widget;
            // Walks up to the first slot of the neighbour widget, then places the current widget
            // there and the neighbour right after it. E.g. neighbour B in slots 2-4 and current A
            // with 2 sensors at slot 5: the walk stops at slot 2, so A moves to 2-3 and B to 4-6.
            // The walk stops at slot 0 at the latest, since slot -1 never matches.
            for (int slot = newSlotIndex; slot >= 0; slot--)
            {
                if (!CheckSameWidget(newWidget, slot - 1))
                {
                    if (doMove)
                    {
                        currWidget.SlotIndex = slot;
                        newWidget.SlotIndex = slot + slotCount;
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
        /// Moves the widget one slot down into a free slot, or swaps it with the widget directly
        /// below in the same block. Without doMove, the only test is that the slot right after the
        /// widget lies within the list or just past its end; no sensor is inspected.
        /// </summary>
        private bool MoveWidgetDown(CyWidget currWidget, bool doMove)
        {
            // Sanity check
            if (currWidget == null)
                return false;
            CyECsdBlock csdBlock = currWidget.CsdBlock;
            int slotIndex = currWidget.SlotIndex;
            int slotCount = currWidget.SensorCount;
            int newSlotIndex = slotIndex + slotCount;
            if (newSlotIndex < 0 || newSlotIndex > this.Count)
                return false;

            if (doMove)
            {
                // Create a new slot if needed
                if (newSlotIndex == this.Count) {
                    CyScanSlot scanSlot = new CyScanSlot(m_parameters, newSlotIndex);
                    this.Add(scanSlot);
                }

                // Check if new slot exists then
                CySensor sensor = this[newSlotIndex].GetSensor(csdBlock);
                if (sensor == null)
                {
                    if (doMove)
                        currWidget.SlotIndex++;
                    return true;
                }

                CyWidget newWidget = sensor.Widget;
                // The loop runs until slot+1 falls outside the neighbour or the list, which must
                // happen since the list is finite. The swap uses the neighbour's SensorCount: e.g.
                // A at slot 2 with 2 sensors and B at 4-6 give B slot 2 and A slot 5.
                for (int slot = newSlotIndex; ; slot++)
                {
                    // Check if the next slot belongs the widget we move itself down
                    if (!CheckSameWidget(newWidget, slot + 1))
                    {
                        newWidget.SlotIndex = slotIndex;
                        currWidget.SlotIndex = slotIndex + newWidget.SensorCount;
                        break;
                    }
                }
            }

            return true;
        }

        //--------------------------------------------------------------------------------------------------------------
        // CanMoveWidget..CsdBlock
        //--------------------------------------------------------------------------------------------------------------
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
        /// The Can checks succeed whenever the widget exists and is in the other block. A move puts
        /// the widget at the lowest free group of the target block, not at its old index; its old
        /// slots stop counting as busy in the source block, and the slot list changes only on the
        /// next UpdateScanSlots.
        /// </summary>
        private bool MoveWidgetToCsdBlock(CyWidget currWidget, CyECsdBlock toBlock, bool doMove)
        {
            // Sanity check
            if (currWidget == null)
                return false;
            CyECsdBlock fromBlock = currWidget.CsdBlock;
            if (fromBlock == toBlock)
                return false;
            int sensorCount = currWidget.SensorCount;

            if (doMove)
            {
                // Place the widget into a free slot group of the target CSD block
                int newSlotIndex = FindFreeSlotGroup(GetBusySlots(toBlock), 0, sensorCount);
                currWidget.CsdBlock = toBlock;
                currWidget.SlotIndex = newSlotIndex;
            }

            return true;
        }

        /// <summary>
        /// Find all issues related to whole design
        /// </summary>
        public IEnumerable<CyDRCInfo_v1> GetDRCs()
        {
            // Declared outside the loop and captured by the Find delegate; Find runs the delegate
            // at once, so it sees the current ganged pin name.
            string pinName;

            // Iterator: nothing runs until enumeration, and each enumeration re-reads the current
            // slots and electrodes. Slot-level issues come first, then at most one error per
            // electrode.
            foreach (CyScanSlot slot in this)
                foreach (CyDRCInfo_v1 drc in slot.GetDRCs())
                    yield return drc;
            foreach (CyElectrode e in m_parameters.Electrodes)
            {
                CyECsdBlock block = e.Widget.CsdBlock;
                StringBuilder ganged = null;
                // Gathers ganged pins that name another electrode (matched case-insensitively)
                // whose widget is in a different CSD block; unknown names and pins in the same
                // block are skipped. E.g. pins Y and Z both in the other block give "Y, Z".
                foreach (string gangedPinName in e.Properties.GangedPins)
                {
                    pinName = gangedPinName;
                    CyElectrode other = m_parameters.Electrodes.Find(delegate(CyElectrode el) {
                        return string.Equals(el.Name, pinName, System.StringComparison.OrdinalIgnoreCase);
                    });
                    if (other == null)
                        continue;
                    CyECsdBlock otherBlock = other.Widget.CsdBlock;
                    if (block == otherBlock)
                        continue;
                    if (ganged == null)
                        ganged = new StringBuilder();
                    else
                        ganged.Append(", ");
                    ganged.Append(other.Name);
                }
                if (ganged == null)
                    continue;

                // Lists the indexes of slots where this electrode is used in its own block, as a
                // CSD electrode or as a CSX Rx or Tx; these names compare case-sensitively, unlike
                // the ganged-pin lookup.
                List<string> slots = new List<string>();
                foreach (CyScanSlot slot in this)
                {
                    CySensor sensor = slot.GetSensor(block);
                    if (sensor == null)
                        continue;
                    CyCsdSensor csdSensor = sensor as CyCsdSensor;
                    if (csdSensor != null && csdSensor.Electrode.Name == e.Name)
                        slots.Add(slot.SlotIndex.ToString());
                    CyCsxSensor csxSensor = sensor as CyCsxSensor;
                    if (csxSensor != null && (csxSensor.Rx.Name == e.Name || csxSensor.Tx.Name == e.Name))
                        slots.Add(slot.SlotIndex.ToString());
                }

                yield return new CyDRCInfo_v1(
                    CyDRCInfo_v1.CyDRCType_v1.DRCType_Error,
                    string.Format(Resources.DrcSlotGangedFmt, e.Name, ganged.ToString()),
                    slots);
            }
        }
    }
}
