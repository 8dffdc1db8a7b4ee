using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.CodeDom;
using System.CodeDom.Compiler;
using System.Collections;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    // This class represents a partition of an analog routing network.  The partition can contain slots to hold digital cells
    // and digital wires.  It can also contain other partitions to contain subnetworks.  Some partitions can hold special resources
    // that have restrictions (like SUART/ESCs or digital clocks) and there might be restrictions among all resources that enter
    // or exit the partition.

    /// <summary>
    /// A partition of the analog routing network that contains slots for digital cells and digital resources, and might also
    /// contain sub-networks of slots and subpartitions.
    /// </summary>
    public class CyPkPlcPartition : ICyPkFMPartition<CyPkPlcCell, CyPkPlcNet>, ICyPkFMPartition<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet>
    {
        CyPkAnalogPlacer m_placer = null;
        Dictionary<CyPkPlcModeType, CyPkPartitionWideMode> m_partitionWideModes;
        readonly Dictionary<CyPkPlcModeType, int> m_modeRefCounts;

        #region Constructors, Properties and Initializers
        
        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="name"></param>
        public CyPkPlcPartition(string name)
            : this()
        {
            Name = name;
            SubPartitions = new List<CyPkPlcPartition>();
            Slots = new List<CyPkPlcSlot>();
        }

        /// <summary>
        /// Construct a partition from an XML reader.
        /// </summary>
        /// <param name="reader">Reader to read from</param>
        internal CyPkPlcPartition(XmlReader reader, CyPkChip chip)
            : this()
        {
            ReadXml(reader, chip);
        }

        /// <summary>
        /// This constructor basically initializes the ref counts and partition-wide modes.  it's private so that all other constructors
        /// need to chain to it.
        /// </summary>
        private CyPkPlcPartition()
        {
            m_partitionWideModes = new Dictionary<CyPkPlcModeType, CyPkPartitionWideMode>();
            m_modeRefCounts = new Dictionary<CyPkPlcModeType, int>();

            // Every mode type gets an entry and a zero count up front, so lookups by mode type in
            // the settings methods never miss a key.
            foreach (CyPkPlcModeType mode in Enum.GetValues(typeof(CyPkPlcModeType)))
            {
                m_partitionWideModes[mode] = new CyPkPartitionWideMode(mode);
                m_modeRefCounts[mode] = 0;
            }
        }

        /// <summary>
        /// Property to set the placer for this partition (and, recursively, all of its subpartitions).
        /// </summary>
        internal CyPkAnalogPlacer Placer
        {
            set
            {
                // The placer is pushed down to every slot and subpartition; slots or subpartitions
                // added after this set do not receive it.
                m_placer = value;

                // Pass this information down to all my contents.
                foreach (CyPkPlcSlot slot in Slots)
                {
                    slot.Placer = value;     
                }
                foreach (CyPkPlcPartition partition in SubPartitions)
                {
                    partition.Placer = value;
                }
            }
        }

        /// <summary>
        /// Name of the partition, used for print().
        /// </summary>
        public string Name
        {
            get;
            set;
        }

        /// <summary>
        /// The subpartitions of this particular partition.  Most often, will be empty (or will be only at the lowest level).
        /// </summary>
        public List<CyPkPlcPartition> SubPartitions
        {
            get;
            set;
        }
        /// <summary>
        /// The slots belonging to this partition.  Most often, will be not empty unless this is a subpartition of a containing
        /// network.
        /// </summary>
        public List<CyPkPlcSlot> Slots
        {
            get;
            set;
        }
        
        /// <summary>
        /// True if and only if there are no slots and no subpartitions.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return Slots.Count == 0 && SubPartitions.Count == 0;
            }
        }

        #endregion

        #region Cell Swap, Add, Remove Methods

        /// <see cref="CyHFiducciaMattheyses.MoveWith"/>
        public CyVector<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>> MoveWith(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> primary)
        {
            CyVector<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>> nodes = new CyVector<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>();
            Queue<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>> queue = new Queue<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>();

            queue.Enqueue(primary);

            while (queue.Count > 0)
            {
                CyHGraphNode<CyPkPlcCell, CyPkPlcNet> curNode = queue.Dequeue();
                nodes.Add(curNode);

                // Every node in the Cout lists is queued and added; the walk has no visited set,
                // so a cycle in Cout would never end and a shared neighbour would appear more than
                // once.
                foreach (CyHGraphNode<CyPkPlcCell, CyPkPlcNet> neighbor in curNode.Data.Cout.SelectMany(n => n.Value))
                {
                    queue.Enqueue(neighbor);
                }
            }

            return nodes;
        }

        /// <see cref="CyHFiducciaMattheyses.CanSwap"/>
        public bool CanSwap(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> toAdd, CyHGraphNode<CyPkPlcCell, CyPkPlcNet> toRemove)
        {
            if (ContainsInSlots(toRemove))
            {
                return CanSwapSlots(toAdd, toRemove);
            }
            foreach (CyPkPlcPartition partition in SubPartitions)
            {
                if (partition.Contains(toRemove))
                {
                    return partition.CanSwap(toAdd, toRemove);
                }
            }

            return false;
        }

        /// <see cref="CyHFiducciaMattheyses.Swap"/>
        public void Swap(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> toAdd, CyHGraphNode<CyPkPlcCell, CyPkPlcNet> toRemove)
        {
            if (ContainsInSlots(toRemove))
            {
                SwapSlots(toAdd, toRemove);
            }
            else
            {
                foreach (CyPkPlcPartition partition in SubPartitions)
                {
                    if (partition.Contains(toRemove))
                    {
                        partition.Swap(toAdd, toRemove);
                        break;
                    }
                }
            }
        }

        /// <see cref="CyHFiducciaMattheyses.TrySwap"/>
        public CyVector<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>> TrySwap(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> cell)
        {
            CyVector<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>> nodes = new CyVector<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>();

            CyVector<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>> slotNodes = TrySwapSlots(cell);
            if (slotNodes != null)
            {
                nodes.AddRange(slotNodes);
            }
            foreach (CyPkPlcPartition partition in SubPartitions)
            {
                CyVector<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>> partitionNodes = partition.TrySwap(cell);
                if (partitionNodes != null)
                {
                    nodes.AddRange(partitionNodes);
                }
            }

            // An empty result becomes null so callers can treat "nothing to swap" and "already
            // fits" the same way.
            if (nodes.Count == 0)
            {
                return null;
            }

            return nodes;
        }

        /// <see cref="CyHFiducciaMattheyses.Contains"/>
        public bool Contains(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> cell)
        {
            if (ContainsInSlots(cell))
            {
                return true;
            }

            foreach (CyPkPlcPartition partition in SubPartitions)
            {
                if (partition.Contains(cell))
                {
                    return true;
                }
            }

            return false;
        }

        /// <see cref="CyHFiducciaMattheyses.CanAdd"/>
        public bool CanAdd(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> cell)
        {
            if (CanAddToSlots(cell))
            {
                return true;
            }

            foreach (CyPkPlcPartition partition in SubPartitions)
            {
                if (partition.CanAdd(cell))
                {
                    return true;
                }
            }

            return false;
        }

        /// <see cref="CyHFiducciaMattheyses.CanRemove"/>
        public bool CanRemove(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> cell)
        {
            return CanRemove(cell.Data);
        }
        private bool CanRemove(CyPkPlcCell cell)
        {
            if (CanRemoveFromSlots(cell))
            {
                return true;
            }

            foreach (CyPkPlcPartition partition in SubPartitions)
            {
                if (partition.CanRemove(cell))
                {
                    return true;
                }
            }
            return false;
        }

        /// <see cref="CyHFiducciaMattheyses.Add"/>
        public void Add(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> cell)
        {
            Add(cell, true);
        }
        private void Add(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> node, bool forReal)
        {
            if (CanAddToSlots(node))
            {
                AddToSlots(node, forReal);
            }
            else
            {
                // When several subpartitions can take the cell, the one whose modes it would
                // change least is chosen; if none can, the add silently does nothing.
                CyPkPlcPartition bestPartition = FindFewestNewConstraints(SubPartitions, node);
                if (bestPartition != null)
                {
                    bestPartition.Add(node, forReal);
                    return;
                }
                // This is for sanity's sake - as long as this method is not called when canAdd() is false,
                // somewhere down the pipeline we should be able to add.
            }
        }

        /// <see cref="CyHFiducciaMattheyses.Remove"/>
        public void Remove(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> cell)
        {
            Remove(cell, true);
        }
        private void Remove(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> cell, bool forReal)
        {
            if (CanRemoveFromSlots(cell))
            {
                RemoveFromSlots(cell, forReal);
            }
            else
            {
                foreach (CyPkPlcPartition partition in SubPartitions)
                {
                    if (partition.CanRemove(cell))
                    {
                        partition.Remove(cell, forReal);
                        break;
                    }
                }
            }
        }

        private static bool TrueForAllContents(
            CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> node,
            Predicate<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>> test)
        {
            // A group with no cells yields false, so an empty group is never contained, removable
            // or addable.
            bool result = false;
            foreach (CyHGraphNode<CyPkPlcCell, CyPkPlcNet> cell in node.Data)
            {
                if (test(cell))
                {
                    result = true;
                }
                else
                {
                    result = false;
                    break;
                }
            }

            return result;
        }

        /// <see cref="CyHFiducciaMattheyses.MoveWith"/>
        public CyVector<CyHGraphNode<List<CyHGraphNode<CyPkPlcCell,CyPkPlcNet>>, CyPkPlcNet>> MoveWith(CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> primary)
        {
            CyVector<CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet>> nodes
                = new CyVector<CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet>>();
            nodes.Add(primary);
            return nodes;
        }
        
        /// <see cref="CyHFiducciaMattheyses.Swap"/>
        public void Swap(CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> toAdd,
                         CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> toRemove)
        {
            Remove(toRemove);
            Add(toAdd);
        }

        /// <see cref="CyHFiducciaMattheyses.CanSwap"/>
        public bool CanSwap(CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> toAdd,
                            CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> toRemove)
        {
            // The snapshot undoes the tentative remove after the check, so CanSwap never changes
            // the real placement.
            using (GenerateSnapshot())
            {
                // The whole group must be removable from these slots; otherwise the check is
                // delegated to the subpartition that contains every cell of the group.
                if (TrueForAllContents(toRemove, CanRemoveFromSlots))
                {
                    Remove(toRemove, false);
                    return CanAddToSlots(toAdd);
                }
                foreach (CyPkPlcPartition partition in SubPartitions)
                {
                    if (partition.Contains(toRemove))
                    {
                        return partition.CanSwap(toAdd, toRemove);
                    }
                }

                return false;
            }
        }

        /// <see cref="CyHFiducciaMattheyses.TrySwap"/>
        public CyVector<CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet>> TrySwap(
            CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> cell)
        {
            if (CanAdd(cell))
            {
                return null;
            }
            
            CyVector<CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet>> result
                = new CyVector<CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet>>();

            foreach (CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> otherCell
                in m_placer.GetNodesFromContents(this))
            {
                // Each candidate is tried on its own snapshot so removals from earlier candidates
                // do not carry over.
                using (GenerateSnapshot())
                {
                    // A null entry from the placer ends the search with no result, even if earlier
                    // candidates were collected.
                    if (otherCell == null)
                    {
                        return null;
                    }
                    if (CanRemove(otherCell))
                    {
                        Remove(otherCell, false);
                    }
                    if (CanAdd(cell) && !result.Contains(otherCell))
                    {
                        result.Add(otherCell);
                    }
                }
            }

            if (result.Count == 0)
            {
                result = null;
            }

            return result;
        }
        
        /// <see cref="CyHFiducciaMattheyses.Contains"/>
        public bool Contains(CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> cell)
        {
            return TrueForAllContents(cell, Contains);
        }

        /// <see cref="CyHFiducciaMattheyses.CanRemove"/>
        public bool CanRemove(CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> cell)
        {
            return TrueForAllContents(cell, CanRemove);
        }
        
        /// <see cref="CyHFiducciaMattheyses.CanAdd"/>
        public bool CanAdd(CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> cell)
        {
            if (CanAddToSlots(cell))
            {
                return true;
            }

            foreach (CyPkPlcPartition partition in SubPartitions)
            {
                if (partition.CanAdd(cell))
                {
                    return true;
                }
            }
            

            return false;
        }
        
        /// <see cref="CyHFiducciaMattheyses.CanAdd"/>
        public bool CanAddToSlots(CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> node)
        {
            bool result = false;

            // Test each of them in sequence.  This is a down-and-dirty two-phase thing.  In the first phase, assume
            // they all get where they're going and see if they fit in the hole.  In the second phase, put them
            // in just for real and then take them back out.  This implements the "I can cover you" philosophy.
            // All or nothing.
            using (GenerateSnapshot())
            {
                foreach (CyHGraphNode<CyPkPlcCell, CyPkPlcNet> cell in node.Data)
                {
                    if (CanAddToSlots(cell))
                    {
                        AddToSlots(cell, false);
                        result = true;
                    }
                    else
                    {
                        result = false;
                        break;
                    }
                }
            }

            return result;
        }
        
        /// <see cref="CyHFiducciaMattheyses.Add"/>
        public void Add(CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> cell)
        {
            Add(cell, true);
        }
        ///<summary>
        /// Internal add method, that takes "forReal" as a parameter.  If true, will make the change.  If false, will just test.  *Do not* call this
        /// method with forReal == false from production code.  It is only intended to assist in testing.
        ///</summary>
        public void Add(CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> node, bool forReal)
        {
            // The group is added to these slots only if each cell fits on its own; cells are not
            // checked against each other here, unlike CanAddToSlots for a group.
            if (TrueForAllContents(node, CanAddToSlots))
            {
                foreach (CyHGraphNode<CyPkPlcCell, CyPkPlcNet> cell in node.Data)
                {
                    AddToSlots(cell, forReal);
                }
            }
            else // (can't add to slots)
            {
                foreach (CyPkPlcPartition partition in SubPartitions)
                {
                    if (partition.CanAdd(node))
                    {
                        partition.Add(node, forReal);
                        break;
                    }
                }
                // This is for sanity's sake - as long as this method is not called when canAdd() is false,
                // somewhere down the pipeline we should be able to add.
            }
        }
        
        /// <see cref="CyHFiducciaMattheyses.Remove"/>
        public void Remove(CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> cell)
        {
            Remove(cell, true);
        }
        private void Remove(CyHGraphNode<List<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>>, CyPkPlcNet> node, bool forReal)
        {
            // Each cell of a group is removed on its own, so a group may be taken from several
            // partitions.
            foreach (CyHGraphNode<CyPkPlcCell, CyPkPlcNet> cell in node.Data)
            {
                if (CanRemoveFromSlots(cell))
                {
                    RemoveFromSlots(cell, forReal);
                }
                else
                {
                    foreach (CyPkPlcPartition partition in SubPartitions)
                    {
                        if (partition.CanRemove(cell))
                        {
                            partition.Remove(cell, forReal);
                            break;
                        }
                    }
                }
            }
        }
        #endregion

        #region Print methods
        
        /// <summary>
        /// Assemble the placement map as a dictionary from cell name to slot name.
        /// </summary>
        /// <returns>COuples the cell name to the slot or partition name.</returns>
        public CyDictionary<string, string> GetPlacement()
        {
            CyDictionary<string, string> placement = new CyDictionary<string, string>();

            placement.Append(GetPlacementSlots());

            foreach (CyPkPlcPartition subpartition in SubPartitions)
            {
                placement.Append(subpartition.GetPlacement());
            }

            return placement;
        }

        /// <summary>
        /// Print this partition to a writer.
        /// </summary>
        /// <param name="writer">An indented text writer for prettifying output.</param>
        public void Print(IndentedTextWriter writer)
        {
            writer.WriteLine("Begin Partition " + Name);
            PrintSlots(writer);
            writer.Indent += 1;
            foreach (CyPkPlcPartition partition in SubPartitions)
            {
                partition.Print(writer);
            }
            writer.Indent -= 1;
            writer.WriteLine("End Partition " + Name);
        }
        #endregion

        #region Slots Operations
        /// <summary>
        /// Try to generate a list of cell nodes that would allow <paramref name="node"/> to be placed in this partition.
        /// </summary>
        /// <param name="node">The cell we want to move in.</param>
        /// <returns>A list of cell nodes that would be displaced (without recursion) if node were to be placed here.</returns>
        public CyVector<CyHGraphNode<CyPkPlcCell, CyPkPlcNet>> TrySwapSlots(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> node)
        {
            // If we could already do it, then we can handle it.
            if (CanAdd(node))
            {
                return null;
            }

            // Get the unique cells in each slot in the slot queue (these are potential candidates to move)
            CyVector<CyPkCell> options = new CyVector<CyPkCell>();
            foreach (CyPkPlcSlot slot in Slots)
            {
                // Each candidate is cleared tentatively inside a snapshot; the contents reference
                // remains readable after a tentative clear, which lets the displaced inner cell be
                // recorded.
                if (slot.Contents != null && CanRemove(slot.Contents))
                {
                    using (GenerateSnapshot())
                    {
                        slot.ClearContents(false);
                        if (slot.CanAdd(node.Data))
                        {
                            options.Add(slot.Contents.InnerCell);
                        }
                    }
                }
            }
            return m_placer.ConstructNodeList(options);
        }

        /// <summary>
        /// Try to swap a cell in the queue for the one provided.
        /// </summary>
        /// <param name="toAdd">Cell to try to add to the queue.</param>
        /// <param name="toRemove">Cell to try to remove from the queue.</param>
        /// <returns>True iff toRemove is in the queue and toAdd can be added to the queue instead.</returns>
        private bool CanSwapSlots(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> toAdd, CyHGraphNode<CyPkPlcCell, CyPkPlcNet> toRemove)
        {
            using (GenerateSnapshot())
            {
                RemoveFromSlots(toRemove, false);

                return CanAdd(toAdd);
            }
        }

        /// <summary>
        /// Swap a node into the place of the node to remove.
        /// </summary>
        /// <param name="toAdd">Node to add.</param>
        /// <param name="toRemove">Node to remove.</param>
        public void SwapSlots(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> toAdd, CyHGraphNode<CyPkPlcCell, CyPkPlcNet> toRemove)
        {
            RemoveFromSlots(toRemove, true);
            AddToSlots(toAdd, true);
        }

        /// <summary>
        /// Tests whether a node is represented in the slots.
        /// </summary>
        /// <param name="node">Node to look for.</param>
        /// <returns>True iff the node is in this analog network.</returns>
        public bool ContainsInSlots(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> node)
        {
            return ContainsInSlots(node.Data);
        }
        private bool ContainsInSlots(CyPkPlcCell cell)
        {
            foreach (CyPkPlcSlot slot in Slots)
            {
                // A slot whose contents reference the cell still does not count if its fake status
                // is EMPTY, since tentative removals leave the contents reference in place.
                if (slot.Contents == cell && slot.FakeStatus != CyPkPlcSlot.Status.EMPTY)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Is there room for this node in the network?
        /// </summary>
        /// <param name="node">Node to check.</param>
        /// <returns>True iff the node will fit.</returns>
        private bool CanAddToSlots(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> node)
        {           
            CyPkPlcCell cell = node.Data;
            foreach (CyPkPlcSlot slot in Slots)
            {
                if (slot.CanAdd(cell))
                {
                    return true;
                }                
            }
            return false;
        }

        /// <summary>
        /// Test if this node can be removed.
        /// </summary>
        /// <param name="node">Node to test.</param>
        /// <returns>True iff the node belongs here and can be removed.</returns>
        private bool CanRemoveFromSlots(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> node)
        {
            return CanRemoveFromSlots(node.Data);
        }
        private bool CanRemoveFromSlots(CyPkPlcCell cell)
        {
            // Fixed cells and non-head cells can never be removed; non-head cells are expected to
            // move together with their head.
            if (cell.InnerCell.IsFixed)
            {
                return false;
            }
            if (!cell.IsHead)
            {
                return false;
            }
            if (!ContainsInSlots(cell))
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Actually add a node to the list, in a deterministic order, either on the last free analog column (if it can fit)
        /// or the least free analog column (if it can fit).
        /// </summary>
        /// <param name="node">The node to add.</param>
        /// <param name="forReal">True iff the add should really happen, false otherwise.</param>
        private void AddToSlots(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> node, bool forReal)
        {
            // The iterative methods of the FM algorithm need to be deterministic, but the method, as written, doesn't
            // garuantee that.  Consider this case:
            //
            // Slot 1 can hold contents A, and contains no contents
            // Slot 2 can hold contents A and B, and contains contents B
            //
            // If we call AddToSlots(A), slot.CanHold() will return true for A in slot1 (because it's empty)
            // and also for slot 2 (because B could be moved out of slot 2 into slot 1).  CanHold() will not indicate
            // which of the two places should be preferred.  But we *must* have a unique way to choose which place,
            // or we can't expect AddToSlots(X) to *equal* RemoveFromSlots(X), so FM will continuously fail.
            //
            // The deterministic way to approach this is on a first-fit basis in the order that the DAP slots are
            // arranged.  So slot 1 (analog core 0) should stay empty, because slot 2 can hold A without moving
            // anything out of the way.
            
            CyPkPlcSlot toUse = null;
            CyPkPlcSlot toDisplace = null;
            bool displaceValid = false;
            // PreferredIdx below zero means the node has no required global index, so the first
            // slot that can take it is used immediately.
            int mustUseGlobal = node.Data.PreferredIdx;
            foreach (CyPkPlcSlot slot in Slots)
            {
                bool canAdd = slot.CanAdd(node.Data);
                if (canAdd)
                {
                    toUse = slot;
                    // IO box slots also end the search at the first fit, because the global index
                    // check below only applies to hierarchical FFB locations.
                    if (mustUseGlobal < 0 || slot.Location is CyPkIOBoxLocation)
                    {
                        // Take the first valid slot we can find that is the same global index as this node
                        break;
                    }                    
                }
                if (slot.Location is CyHierarchicalFFBLocation)
                { 
                    int globalIndex = ((CyHierarchicalFFBLocation)slot.Location).IdInHod;
                    // CanHold without CanAdd means the slot is occupied but could take the node if
                    // its contents moved; only a slot whose IdInHod equals the node's preferred
                    // index is a displacement target.
                    if (slot.CanHold(node.Data) && globalIndex == mustUseGlobal)
                    {
                        // The slot this node fits in, because we can pull something out of it to make room.
                        toDisplace = slot;
                        // displaceValid starts true only when the target slot could take the node
                        // directly, so no displacement is needed.
                        displaceValid = canAdd;

                        if (toUse != null)
                        {
                            // Stop when the first one is  found
                            break;
                        }
                    }
                }
            }
            bool added = false;
            if (toDisplace != null)
            {
                // If the slot that this node can't fit in does not already have a valid assignment (i.e. one that we were able to confirm
                // could be displaced), then we should see if we can displace it.  If we can, displace it and put this in its place.
                if (!displaceValid && toDisplace.Contents != null)
                {
                    if (forReal)
                    {
                        // We only displace if we're trying to add but we don't care otherwise.
                        bool displace = false;
                        CyPkPlcCell displacedNode = toDisplace.Contents;
                        // Only displace the node if it can be removed and stay in a valid place.
                        if(toDisplace.Contents.PreferredIdx != mustUseGlobal)
                        {
                            if (CanRemoveFromSlots(toDisplace.Contents))
                            {
                                // Ok, we can remove the node from the slot.  Remove it tentatively from the slot (without a side effect)
                                // Try to add it to the current node's preferred slot.  If the add works we can keep doing this kind of swap.
                                using (new CyPkFakeStatusSnapshot(this))
                                {
                                    toDisplace.ClearContents(false);
                                    if (toUse.CanAdd(displacedNode))
                                    {
                                        displace = true; 
                                    }
                                }
                            }
                        }

                        if (displace)
                        {
                            // The displaced cell goes into the free slot found earlier, and the
                            // new node then takes its old slot below.
                            toDisplace.ClearContents(true);
                            toUse.SetContents(displacedNode, true);
                            displaceValid = true;
                        }
                    }
                }
                // If we are done iterating through the slots and we found a new spot that already contains something ... and the thing
                // can be moved out, then this is what gets preference
                if (displaceValid)
                {
                    toDisplace.SetContents(node.Data, forReal);
                    added = true;
                }
            }
            // If we either didn't find anything to displace, or we did find something to displace but couldn't move it, or forReal == false (so we can't move stuff)
            // and we found an empty spot, then move the empty spot.
            if (!added && toUse != null)
            {
                toUse.SetContents(node.Data, forReal);
            }
        }

        /// <summary>
        /// Internal removal method.  Called by the external remove method.  Distinguishes forReal = true or false, which allows for
        /// testing add/remove.
        /// </summary>
        /// <param name="node">Node to remove.</param>
        /// <param name="forReal">True iff the remove should really happen, false otherwise.</param>
        private CyPkPlcSlot RemoveFromSlots(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> node, bool forReal)
        {
            foreach (CyPkPlcSlot slot in Slots)
            {
                if (slot.Contents == node.Data)
                {
                    slot.ClearContents(forReal);
                    return slot;
                }
            }
            return null;
        }

        public void ClearSlots()
        {
            foreach (CyPkPlcSlot slot in Slots)
            {
                slot.ClearContents();
            }

            foreach (CyPkPlcPartition partition in SubPartitions)
            {
                partition.ClearSlots();
            }
        }
        #endregion

        #region Partition-Wide Settings
        /// <summary>
        /// A cell fits the partition-wide settings only if every mode it requires is compatible
        /// with the current value for that mode type; a cell with no required modes always matches.
        /// </summary>
        internal bool MatchesPartitionWideSettings(CyPkPlcCell cell)
        {
            foreach (CyPkPartitionWideMode mode in cell.ModesRequired)
            {
                if (!mode.IsCompatible(m_partitionWideModes[mode.ModeType]))
                {
                    return false;
                }
            }
            return true;
        }
        internal void AddSettingsForCell(CyPkPlcCell cell)
        {
            foreach (CyPkPartitionWideMode mode in cell.ModesRequired)
            {
                // DONT_CARE requirements neither set a value nor take a reference, so they never
                // hold a mode in place.
                if (mode.Value != CyPkPlcModeValue.DONT_CARE)
                {
                    // The mode value is overwritten by the latest cell and the count goes up by
                    // one; this relies on MatchesPartitionWideSettings having already confirmed
                    // compatibility, since nothing here checks it.
                    m_partitionWideModes[mode.ModeType].Value = mode.Value;
                    m_modeRefCounts[mode.ModeType]++;
                }
            }
        }
        internal void RemoveSettingsForCell(CyPkPlcCell cell)
        {
            foreach (CyPkPartitionWideMode mode in cell.ModesRequired)
            {
                if (mode.Value != CyPkPlcModeValue.DONT_CARE)
                {
                    // The mode only returns to DONT_CARE when the last cell that required a
                    // concrete value leaves; e.g. two cells set a mode, removing one leaves the
                    // count at 1 and the value unchanged.
                    int refCount = --m_modeRefCounts[mode.ModeType];
                    if (refCount == 0)
                    {
                        m_partitionWideModes[mode.ModeType].Value = CyPkPlcModeValue.DONT_CARE;
                    }
                }
            }
        }
#endregion

        #region Network Dumping/Loading
        
        /// <summary>
        /// Construct a minimal arch file representing the wires in the cell.
        /// </summary>
        /// <param name="writer">Writer to print the arch to.</param>
        public void PrintSlots(IndentedTextWriter writer)
        {
            writer.WriteLine("Begin Slots {0}", this.Name);
            writer.Indent++;
            foreach (CyPkPlcSlot slot in Slots)
            {
                slot.Print(writer);
            }
            writer.Indent--;
            writer.WriteLine("End Slots {0}", this.Name);
        }

        /// <summary>
        /// Get a map (name, group) -> (name, id) of all placements in this slot.  Does not include subpartitions.
        /// </summary>
        public CyDictionary<string, string> GetPlacementSlots()
        {
            CyDictionary<string, string> placement = new CyDictionary<string, string>();

            foreach (CyPkPlcSlot slot in this.Slots)
            {
                if (slot.Contents != null)
                {
                    // Cell names are keys, so a cell name appearing in two slots would collide in
                    // the dictionary.
                    placement.Add(slot.Contents.InnerCell.Name, slot.Name);
                }
            }

            return placement;
        }

        /// <summary>
        /// Get the Xml schema from this type.
        /// </summary>
        /// <returns></returns>
        public System.Xml.Schema.XmlSchema GetSchema()
        {    
            return null;    
        }

        /// <summary>
        /// Read data from XML.
        /// </summary>
        /// <param name="reader">Reader to read from.</param>
        internal void ReadXml(XmlReader reader, CyPkChip chip)
        {
            Name = reader.GetAttribute("id");
            Slots = new List<CyPkPlcSlot>();
            SubPartitions = new List<CyPkPlcPartition>();
            var nameToSlot = new Dictionary<string, CyPkPlcSlot>();
            // Connections are stored here until all of the nodes are constructed in
            // case the referenced node is loaded after the slot.
            //
            // Slot, Cout Port Name, Cout Source Port
            List<Tuple<CyPkPlcSlot,string,string>> doneLater = new List<Tuple<CyPkPlcSlot,string,string>>();
            
            while (reader.Read())
            {                
                if (reader.NodeType == XmlNodeType.EndElement && reader.Name == "partition")
                {
                    break;
                }
                else if (reader.NodeType == XmlNodeType.Element)
                {
                    if (reader.Name == "slot")
                    {
                        string name = reader.GetAttribute("name");
                        string locStr = reader.GetAttribute("location");
                        // The location is parsed as an IO box location first and as a hierarchical
                        // FFB location only if that yields null.
                        CyPkLocation location = CyPkIOBoxLocation.CreateFromString(locStr, chip) as
                                                        CyPkLocation ?? CyHierarchicalFFBLocation.CreateFromString(locStr, chip.Location.ChipId) as
                                                        CyPkLocation;
                        CyPkPlcSlot slot = new CyPkPlcSlot(name, location, this);
                        Slots.Add(slot);
                        // Slot names must be unique within a partition; Dictionary.Add throws on a
                        // duplicate.
                        nameToSlot.Add(slot.Name, slot);
                        // Whether an empty element or not, we do the following they are the same
                        if (!reader.IsEmptyElement)
                        {
                            // Read until the slot's tag ends
                            while (reader.NodeType != XmlNodeType.EndElement)
                            {
                                reader.Read();
                                if (reader.Name == "cout")
                                {
                                    var nodeName = reader.GetAttribute("name");
                                    var sourcePort = reader.GetAttribute("sourcePort") ?? string.Empty;
                                    // A cout without a name is ignored; a missing sourcePort
                                    // becomes an empty string.
                                    if (!string.IsNullOrEmpty(nodeName))
                                    {
                                        doneLater.Add(Tuple.Create<CyPkPlcSlot, string, string>(slot, nodeName, sourcePort));
                                    }
                                }
                            }
                        }                                    
                    }
                    // A nested partition reads to its own end tag, so this loop continues after it
                    // with the next sibling.
                    if (reader.Name == "partition")
                    {
                        SubPartitions.Add(new CyPkPlcPartition(reader, chip));
                    }
                }
                
            }
            // Connect any cells that couldn't be connected while the slots were being loaded.  Technically, connections
            // should be resolved by here, since they're consolidated at the top level of the plc, but botching it a little
            // bit isn't a end of the world.
            foreach (var cout in doneLater)
            {
                var slot = cout.Item1;
                var name = cout.Item2;
                var sourcePort = cout.Item3;
                CyPkPlcSlot other;
                // cout links naming a slot outside this partition are skipped silently.
                if (nameToSlot.TryGetValue(name, out other))
                {
                    slot.Cout.AddToList(sourcePort, other);
                }
            }
        }
        
        /// <summary>
        /// Write out an Xml representation of the object.
        /// </summary>
        /// <param name="writer">Writer to write to.</param>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("partition");
            writer.WriteAttributeString("id", Name);

            foreach (CyPkPlcSlot slot in Slots)
            {
                slot.WriteXml(writer);
            }
            foreach (CyPkPlcPartition partition in SubPartitions)
            {
                partition.WriteXml(writer);
            }

            writer.WriteEndElement();
        }
#endregion

        #region Fake Status Methods

        /// <summary>
        /// Take a snapshot of the fake status of this partition and its subpartitions; disposing it restores them.
        /// </summary>
        public IDisposable GenerateSnapshot()
        {
            return new CyPkFakeStatusSnapshot(this);
        }

        /// <summary>
        /// There are times when we want to take a "snapshot" of the state of the fake status variables so that we can perform
        /// destructive operations and put things back the way they were.  This interface, and these methods, allow us to accomplish
        /// this using Disposable and the using statement, e.g.:
        /// using(GenerateSnapshot())
        /// {
        /// } // Fake status objects all reset here by dispose method.
        /// </summary>
        private class CyPkFakeStatusSnapshot : IDisposable
        {
            Dictionary<CyPkPlcSlot, CyPkPlcSlot.Status> m_previousStatus;
            Dictionary<CyPkPlcModeType, CyPkPlcModeValue> m_previousModes;
            Dictionary<CyPkPlcModeType, int> m_previousRefCounts;
            CyPkPlcPartition m_partition;
            List<IDisposable> m_subpartitionSnapshots;
            
            public CyPkFakeStatusSnapshot(CyPkPlcPartition partition)
            {
                m_partition = partition;

                m_previousStatus = new Dictionary<CyPkPlcSlot, CyPkPlcSlot.Status>();
                foreach (CyPkPlcSlot slot in partition.Slots)
                {
                    m_previousStatus[slot] = slot.FakeStatus;
                }

                m_previousModes = new Dictionary<CyPkPlcModeType, CyPkPlcModeValue>();
                // The ref counts are copied into a new dictionary here because the live dictionary
                // keeps being mutated by tentative adds and removes until Dispose puts these
                // values back.
                m_previousRefCounts = new Dictionary<CyPkPlcModeType, int>(partition.m_modeRefCounts);
                foreach (CyPkPartitionWideMode mode in partition.m_partitionWideModes.Values)
                {
                    m_previousModes[mode.ModeType] = mode.Value;
                }

                m_subpartitionSnapshots = new List<IDisposable>();
                foreach (CyPkPlcPartition subpartition in partition.SubPartitions)
                {
                    // We need to keep track of the snapshots of subpartitions.  We can get away with this because
                    // we allow the subpartition objects to actually die (we only pass in a read only reference to
                    // the hypergraph).  Since we allow the GC to destroy the subpartition objects, we have to
                    // hold on to this information (the fake statuses) using some other mechanism, and they are referenced
                    // in the m_subpartitionSnapshots list.  The list will remain in scope until the client is done with it,
                    // but the subpartition objects can go away in the meantime.
                    m_subpartitionSnapshots.Add(subpartition.GenerateSnapshot());
                }
            }
            
            /// <summary>
            /// Reset the snapshot.
            /// </summary>
            public void Dispose()
            {
                // Subpartition snapshots are disposed first, then this partition's slot statuses
                // and modes; each level restores only what it captured itself.
                foreach (IDisposable subpartitionSnapshot in m_subpartitionSnapshots)
                {
                    subpartitionSnapshot.Dispose();
                }

                foreach (KeyValuePair<CyPkPlcSlot, CyPkPlcSlot.Status> snapshot in m_previousStatus)
                {
                    CyPkPlcSlot slot = snapshot.Key;
                    CyPkPlcSlot.Status status = snapshot.Value;
                    
                    slot.FakeStatus = status;
                }

                foreach (KeyValuePair<CyPkPlcModeType, CyPkPlcModeValue> snapshot in m_previousModes)
                {
                    CyPkPlcModeType modeType = snapshot.Key;
                    CyPkPlcModeValue modeValue = snapshot.Value;

                    m_partition.m_partitionWideModes[modeType].Value = modeValue;
                    // Ref counts are restored per mode type alongside the value, so a snapshot
                    // undoes both the mode value and how many cells hold it; restoring only the
                    // value would leave counts that later clear or keep a mode wrongly.
                    m_partition.m_modeRefCounts[modeType] = m_previousRefCounts[modeType];
                }
            }
        }
        #endregion

        public int NewSettingsImposedBy(CyHGraphNode<CyPkPlcCell, CyPkPlcNet> node)
        {
            if (CanAddToSlots(node))
            {
                int numConstraints = 0;
                foreach(CyPkPartitionWideMode mode in node.Data.ModesRequired)
                {
                    CyPkPartitionWideMode modeCurVal = m_partitionWideModes[mode.ModeType];
                    if (!mode.IsCompatible(modeCurVal))
                    {
                        // -1 marks an incompatible mode; since -1 is below every real count,
                        // FindFewestNewConstraints would prefer such a partition over a compatible
                        // one.
                        return -1;
                    }
                    // A mode counts as a new constraint only when the cell demands a concrete
                    // value that differs from the current one; e.g. current DONT_CARE and required
                    // value X counts 1, while an equal value counts 0.
                    if(mode.Value != CyPkPlcModeValue.DONT_CARE && mode.Value != modeCurVal.Value)
                    {
                        ++numConstraints;
                    }
                    
                }
                return numConstraints;
            }
            else
            {
                int numConstraints;
                // When the node does not fit these slots, the cost is the best cost among
                // subpartitions; if none can take it, numConstraints stays int.MaxValue.
                FindFewestNewConstraints(SubPartitions, node, out numConstraints);
                return numConstraints;
            }
        }

        public static CyPkPlcPartition FindFewestNewConstraints(IEnumerable<CyPkPlcPartition> partitions,
                CyHGraphNode<CyPkPlcCell, CyPkPlcNet> node)
        {
            int temp;
            return FindFewestNewConstraints(partitions, node, out temp);
        }

        private static CyPkPlcPartition FindFewestNewConstraints(IEnumerable<CyPkPlcPartition> partitions, CyHGraphNode<CyPkPlcCell, CyPkPlcNet> node, out int numConstraints)
        {
            CyPkPlcPartition result = null;
            // Starting at int.MaxValue makes the first partition that can take the node win; if no
            // partition can, the result is null.
            numConstraints = int.MaxValue;
            foreach (CyPkPlcPartition partition in partitions)
            {
                if (partition != null)
                {
                    if (partition.CanAdd(node))
                    {
                        int curConstraints = partition.NewSettingsImposedBy(node);
                        // Strict less-than keeps the first partition among equal costs, so the
                        // choice depends on the order of the list.
                        if (curConstraints < numConstraints)
                        {
                            numConstraints = curConstraints;
                            result = partition;
                        }
                    }
                }
            }
            return result;
        }

        public IEnumerable<CyPkCell> GetMoveableContents()
        {
            foreach (CyPkPlcCell cell in GetMoveableContentsSlots())
            {
                yield return cell.InnerCell;
            }
            foreach (CyPkPlcPartition subpartition in SubPartitions)
            {
                foreach (CyPkCell cell in subpartition.GetMoveableContents())
                {
                    yield return cell;
                }
            }
        }

        /// <summary>
        /// Get the contents of all slots.
        /// </summary>
        /// <returns>All PLC cells in this partition.</returns>
        internal IEnumerable<CyPkPlcCell> GetMoveableContentsSlots()
        {
            foreach (CyPkPlcSlot slot in Slots)
            {
                // Only contents that this partition or a subpartition may remove are listed, so
                // fixed and non-head cells are left out.
                if (slot.Contents != null && CanRemove(slot.Contents))
                {
                    yield return slot.Contents;
                }
            }
        }

        /// <summary>
        /// Get all of the contents of this partition and its subpartitions.
        /// </summary>
        /// <typeparam name="T">Type to filter on.</typeparam>
        public IEnumerable<T> GetAll<T>() where T : CyPkCell
        {
            foreach (CyPkPlcSlot slot in Slots)
            {
                if (slot.Contents != null)
                {
                    // The cast is tried twice; inner cells that are not of type T are skipped.
                    if (slot.Contents.InnerCell as T != null)
                    {
                        yield return slot.Contents.InnerCell as T;
                    }
                }
            }
            foreach(CyPkPlcPartition subpartition in SubPartitions)
            {
                foreach (T cell in subpartition.GetAll<T>())
                {
                    yield return cell;
                }
            }
        }
    }
}
