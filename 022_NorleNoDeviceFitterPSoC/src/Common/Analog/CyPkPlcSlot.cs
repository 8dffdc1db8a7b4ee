/*
 * Models one placement position in a partition and decides whether an analog cell, together with
 * the cells it drives, fits there. Each slot keeps its downstream slots per output port in Cout.
 * CanHold tests one cell against the slot's own limits and the partition's settings, and CanAdd
 * also trial-places the cell's children into those downstream slots. SetContents and ClearContents
 * walk the same port-keyed tree to place or remove a cell and its descendants, registering or
 * removing each cell's settings with the owning partition. A trial mode, driven by FakeStatus,
 * lets feasibility checks mark slots full or empty without touching Contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.CodeDom.Compiler;
using System.Xml.Schema;

using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    public class CyPkPlcSlot
    {
        #region Constructors
        /// <summary>
        /// Starts enabled, with no trial status, an empty blacklist and no downstream links;
        /// Contents and GrayList stay null until they are assigned.
        /// </summary>
        internal CyPkPlcSlot(string name, CyPkLocation loc, CyPkPlcPartition owner)
        {
            Name = name;
            Location = loc;
            FakeStatus = Status.NONE;
            Enabled = true;
            Blacklist = new HashSet<CyPkCell>();
            Cout = new Dictionary<string, HashSet<CyPkPlcSlot>>();

            m_owner = owner;
        }
        #endregion

        #region properties
        public string Name
        {
            get;
            private set;
        }
        internal CyPkLocation Location
        {
            get;
            private set;
        }
        internal CyPkPlcCell Contents
        {
            get;
            private set;
        }
        /// <summary>
        /// Maps an output port name to the slots that a child cell on that port may occupy.
        /// Placement and clearing both look children up by this port key.
        /// </summary>
        public Dictionary<string, HashSet<CyPkPlcSlot>> Cout
        {
            get;
            private set;
        }
        public ISet<CyPkCell> Blacklist
        { // set of blacklisted cells. This slot cannot contain any of the cells in this set.
            get;
            private set;
        }
        public List<CyPkCell> GrayList
        { // list of allowed cells. This slot can only contain the cells in the list, if this list is indeed populated.
            get;
            set;
        }
        /// <summary>
        /// Write-only property: assigning a placer also registers this slot with it under the
        /// slot's Name.
        /// </summary>
        internal CyPkAnalogPlacer Placer
        {
            set 
            { 
                m_placer = value;
                m_placer.RegisterSlot(this.Name, this);
            }
        }
        /// <summary>
        /// NONE means availability is judged from Contents. FULL or EMPTY overrides Contents during
        /// trial placement.
        /// </summary>
        public Status FakeStatus
        {
            get;
            set;
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Non-fixed cells fit any slot. A fixed cell fits only when its location compares equal to
        /// this slot's location.
        /// </summary>
        internal bool MatchesFixedPlacement(CyPkPlcCell cell)
        {
            CyPkCell plcCell = cell.InnerCell;
            if (!plcCell.IsFixed)
                return true;

            return plcCell.Location.CompareTo(this.Location) == 0;
        }

        /// <summary>
        /// Applies the checks in order and rejects at the first failure: enabled, blacklist,
        /// graylist, fixed location, partition-wide settings, then location kind.
        /// </summary>
        internal bool CanHold(CyPkPlcCell cell)
        {
            if (!this.Enabled)
                return false;

            if (this.Blacklist.Contains(cell.InnerCell))
                return false;

            // A null or empty graylist imposes no restriction. A populated one admits only its
            // listed cells.
            if (this.GrayList != null && this.GrayList.Count > 0)
                if (!this.GrayList.Contains(cell.InnerCell))
                    return false;

            if (!this.MatchesFixedPlacement(cell))
                return false;

            if (!m_owner.MatchesPartitionWideSettings(cell))
                return false;

            // IO cells need an IO-box location whose pad exists in the package and offers every
            // capability the cell requires. Any other cell needs an FFB location of the same block
            // type.
            CyPkIOCell ioCell = cell.InnerCell as CyPkIOCell;
            if (ioCell != null)
            {
                CyPkIOBoxLocation loc = this.Location as CyPkIOBoxLocation;
                if (loc == null)
                    return false;

                CyPkChip chip = ((NorleNo.Common.Db.DeviceDb.Arch.DralaLix)ioCell.DB.MappedDesign).Chip as CyPkChip;
                CyPad pad = chip.DeviceNode.PinPackage.GetPad(loc.RealPortId, (int)loc.IoId);
                if (pad == null)
                    return false;

                // does the pad have all the capabilities needed by the ioCell?
                if (!pad.HasIoCapability(ioCell.RequiredCapabilities))
                    return false;
            }
            else
            {
                CyPkFFBCell ffbCell = cell.InnerCell as CyPkFFBCell;

                if (!(this.Location is CyPkFFBLocation))
                    return false;

                // is the sum block of the right type ?
                if ((this.Location as CyPkFFBLocation).BlkType != ffbCell.FFBType)
                    return false;
            }

            return true;
        }
        /// <summary>
        /// Checks that the slot is free and can hold the cell. If the cell drives children, it also
        /// checks that each child can be trial-placed in a downstream slot on the matching port.
        /// </summary>
        internal bool CanAdd(CyPkPlcCell cell)
        {
            // For example, FakeStatus NONE with Contents null gives true. FULL gives false. EMPTY
            // gives true even when Contents is set.
            bool isSlotAvailable = FakeStatus != Status.NONE ? FakeStatus == Status.EMPTY : (this.Contents == null);


            bool canAdd = isSlotAvailable && CanHold(cell);
            if (canAdd)
            {
                bool haveChildren = cell.Cout.Any(item => item.Value.Count > 0);
                if (haveChildren)
                {
                    // A cell with children cannot go in a slot that has no downstream slots.
                    if (Cout.Count == 0)
                        return false;
                    
                    // place all cells recursively to ensure that you have enough space
                    using (IDisposable snapshot = m_owner.GenerateSnapshot())
                    {
                        foreach (var item in cell.Cout)
                        {
                            string port = item.Key;
                            HashSet<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>> coutSet = item.Value;

                            HashSet<CyPkPlcSlot> slotSet;
                            if (this.Cout.TryGetValue(port, out slotSet))
                            {
                                foreach (var coutNode in coutSet)
                                {
                                    // Takes the first slot on this port that accepts the child,
                                    // which recurses into the child's own children. The slot is
                                    // then filled with forReal false, so only its FakeStatus
                                    // changes.
                                    CyPkPlcSlot pSlot = slotSet.FirstOrDefault(slot => slot.CanAdd(coutNode.Data));
                                    if (pSlot != null)
                                    {
                                        pSlot.SetContents(coutNode.Data, false);
                                    }
                                    else
                                    {
                                        // One child with nowhere to go makes the whole cell
                                        // unplaceable. A port missing from this slot's Cout fails
                                        // the same way.
                                        canAdd = false;
                                        break;
                                    }
                                }
                            }
                            else
                            {
                                canAdd = false;
                                break;
                            }
                        }
                    }
                }
            } 
            return canAdd;
        }

        /// <summary>
        /// With forReal false, only FakeStatus becomes FULL and Contents is left as it was. The
        /// partition settings are still added in both modes.
        /// </summary>
        internal void SetContents(CyPkPlcCell cell, bool forReal)
        {
            if (forReal)
                this.Contents = cell;
            else
                // trial basis. for checking feasibility of partition placement without applying the placement.
                FakeStatus = Status.FULL;

            // Records the cell's settings on the partition, which later
            // MatchesPartitionWideSettings checks use.
            m_owner.AddSettingsForCell(cell);

            // set my children
            if (cell.Cout.Count > 0)
            {
                foreach (var item in cell.Cout)
                {
                    string port = item.Key;                                // name of the port of my child. 
                    HashSet<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>> coutSet = item.Value;    // set of nets, each net leading to a child

                    foreach (var tail in coutSet)
                    {
                        if (tail.Data != null)
                        {
                            HashSet<CyPkPlcSlot> slotSet;
                            if (this.Cout.TryGetValue(port, out slotSet))
                            {
                                // Children go to the first accepting slot on their port. A child
                                // with no accepting slot, or on a port missing from Cout, is
                                // skipped without any error.
                                CyPkPlcSlot child = slotSet.FirstOrDefault(slot => slot.CanAdd(tail.Data));
                                if (child != null)
                                {
                                    child.SetContents(tail.Data, forReal);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Removes the cell and, depth-first, every downstream slot holding one of its children. It
        /// then drops the cell's settings from the partition, undoing SetContents.
        /// </summary>
        internal void ClearContents(bool forReal)
        {
            // Returns at once when Contents is null, in either mode.
            if (Contents == null)
                return;
            
            foreach (var item in Contents.Cout)
            {
                for (int i = 0; i < Contents.Cout.Count; i++)
                {
                    string port = item.Key;
                    HashSet<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>> children = item.Value;

                    HashSet<CyPkPlcSlot> slotSet;
                    if (Cout.TryGetValue(port, out slotSet))
                    {
                        foreach (CyHGraphNode<CyPkPlcCell, CyPkPlcNet> child in children)
                        {
                            foreach (CyPkPlcSlot s in slotSet)
                            {
                                // A downstream slot is matched by reference equality between its
                                // contents and the child cell.
                                if (s.Contents == child.Data)
                                    s.ClearContents(forReal);
                            }
                        }
                    }
                }
            }
            // Runs before Contents is cleared, because it needs the cell being removed.
            m_owner.RemoveSettingsForCell(this.Contents);

            if (forReal)
                this.Contents = null;
            else
                this.FakeStatus = Status.EMPTY;
        }

        /// <summary>
        /// Clears the slot and its descendants for real.
        /// </summary>
        internal void ClearContents()
        {
            ClearContents(true);
        }
        #endregion

        /// <summary>
        /// NONE is the neutral value that the constructor sets.
        /// </summary>
        public enum Status { FULL = 0, EMPTY = 1, NONE = 2 };
        readonly CyPkPlcPartition m_owner;
        private CyPkAnalogPlacer m_placer;
        /// <summary>
        /// When false, CanHold rejects every cell.
        /// </summary>
        public bool Enabled;

        #region required of IXmlSerializable
        public void Print(IndentedTextWriter writer)
        {
            writer.WriteLine(ToString());
        }
        public override string ToString()
        {
            // Prints the slot name and the held cell's name, or "Empty" when no cell is held.
            return string.Format("{0} ==> {1}", Name, Contents != null ? (string)Contents.InnerCell.Name : "Empty");
        }
        public XmlSchema GetSchema()
        {
            return null;
        }
        /// <summary>
        /// Reading is not supported, and any call throws.
        /// </summary>
        public void ReadXml(System.Xml.XmlReader reader)
        {
            CyDebug.SuppressUnused(reader);
            throw new NotImplementedException();
        }
        /// <summary>
        /// Writes a slot element with name and location. It then writes one cout element per
        /// downstream slot, giving that slot's name and the port it is reached from.
        /// </summary>
        public void WriteXml(System.Xml.XmlWriter writer)
        {
            writer.WriteStartElement("slot");
            writer.WriteAttributeString("name", Name);

            string loc = Location.LocationForCtl;
            writer.WriteAttributeString("location", loc);

            foreach (var item in Cout)
            {
                string sourcePort = item.Key;
                HashSet<CyPkPlcSlot> set = item.Value;

                foreach (var pSlot in set)
                {
                    writer.WriteStartElement("cout");
                    writer.WriteAttributeString("name", pSlot.Name);
                    // The sourcePort attribute is omitted when the port key is null or empty.
                    if (!string.IsNullOrEmpty(sourcePort))
                        writer.WriteAttributeString("sourcePort", sourcePort);
                    writer.WriteEndElement();
                }
            }
            
            writer.WriteEndElement();
        }
        #endregion
    }
}
