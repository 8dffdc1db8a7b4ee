/*
 * Models both sides of placement: the cells a design needs, the physical blocks a chip offers, and
 * a mapped design that indexes cells by type, name and partial fitter name. CyFmChip builds its
 * block table once, from the device's bonded pads, fixed-function instances and resource counts.
 * It then disables GPIO blocks reserved for system or clock use. A backtracking placer reaches
 * cells and blocks through the interface implementations. CyFmPlacementOutput carries the placer's
 * cell-to-block map together with its error.
 */
using System;
using System.Linq;
using System.Diagnostics;
using System.Windows.Forms;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitLib.Tools.Placer;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.Systems;


#region Code
namespace NorleNo.Device.FitterFM
{
    /// <summary>
    /// A cell to be placed, one per flattened instance. Its terminals point back to it through
    /// their Cell property.
    /// </summary>
    [DebuggerDisplay("{Name}( {BlockType} )")]
    internal class CyFmCell : ICyBacktrackingPlacerCell
    {
        public readonly string BlockType;
        public readonly string Name;
        public readonly string PdscGroup;
        public readonly string PartialFitterName;

        /// <summary>
        /// Keyed by terminal name. Each bit of a wide terminal is stored under its own name[bit]
        /// key.
        /// </summary>
        private readonly IDictionary<string, CyFmTerminal> m_terminals;
        /// <summary>
        /// Driver define names from a comma-separated list, with spaces removed and empty entries
        /// dropped.
        /// </summary>
        public readonly string[] Defines;
        
        private CyFmCell(string blockType, string name, string partialFitterName, string pdscgroup, IDictionary<string, CyFmTerminal> terminals, string[] defines)
        {
            this.BlockType = blockType;
            this.Name = name;
            this.PartialFitterName = partialFitterName;
            this.PdscGroup = pdscgroup;
            this.Defines = defines;
            // The terminals are copied into a sorted dictionary, so Terminals enumerates them in
            // key order. Each terminal's Cell is set here, and CyFmTerminal.ToString relies on it.
            m_terminals = new SortedDictionary<string, CyFmTerminal>(terminals);
            foreach (var term in m_terminals.Values)
                term.Cell = this;
        }
        /// <summary>
        /// Returns null when def is null, and the mapper reports that as a missing primitive. A
        /// width-3 terminal d becomes d[0], d[1] and d[2] with Index 0 to 2. A width-1 terminal
        /// keeps its name with Index -1. Duplicate terminal names make Dictionary.Add throw.
        /// </summary>
        public static CyFmCell CreateCell(CyPrimitiveBlockDef def, string name, string partialFitterName, string defines = "")
        {
            CyFmCell cell;
            if (def != null)
            {
                var terminals = new Dictionary<string, CyFmTerminal>();

                foreach (var defTerm in def.Terminals)
                {
                    if (defTerm.Width > 1)
                    {
                        for (uint ii = 0; ii < defTerm.Width; ii++)
                        {
                            var subName = CyFmTerminal.GetWideName(defTerm.Name, ii);
                            terminals.Add(subName, new CyFmTerminal(subName, defTerm.PdlName, defTerm.Direction, (int)ii, defTerm.MinPaddingWidth, defTerm.IsPermutable, defTerm.PerformAltIDMatch, defTerm.AlwaysGenerateInst,defTerm.NeverPad));
                        }
                    }
                    else
                        terminals.Add(defTerm.Name, new CyFmTerminal(defTerm.Name, defTerm.PdlName, defTerm.Direction, -1, defTerm.MinPaddingWidth, defTerm.IsPermutable, defTerm.PerformAltIDMatch, defTerm.AlwaysGenerateInst, defTerm.NeverPad));
                }

                // A defines string " A, B,,C" gives the array A, B, C, and an empty string gives
                // an empty array.
                cell = new CyFmCell(def.Name.BaseName, name, partialFitterName, def.PdscGroup, terminals, defines.Replace(" ", "").Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
            }
            else
                cell = null;

            return cell;
        }

        public IEnumerable<CyFmTerminal> Terminals { get { return m_terminals.Values; } }
        /// <summary>
        /// Returns null for an unknown name instead of throwing.
        /// </summary>
        public CyFmTerminal TryGetTerminal(string name)
        {
            CyFmTerminal terminal;
            m_terminals.TryGetValue(name, out terminal);
            return terminal;
        }
        public override string ToString()
        {
            return Name + "( " + BlockType + " )";
        }
        #region ICyBacktrackingPlacerCell implementation
        string ICyBacktrackingPlacerCell.Name { get { return Name; } }
        string ICyBacktrackingPlacerCell.BlockType { get { return BlockType; } }
        string ICyBacktrackingPlacerCell.PartialFitterName { get { return PartialFitterName; } }
        #endregion
    }

    /// <summary>
    /// Identifies a physical block by its type and instance number. Ordering, equality and hashing
    /// all use both fields, and the type is compared ordinally.
    /// </summary>
    internal class CyFmBlockLocation : IComparable<CyFmBlockLocation>, IEquatable<CyFmBlockLocation>
    {
        public readonly string BlockType;
        public readonly int Instance;

        public CyFmBlockLocation(string blockType, int instance)
        {
            // A type ending in a digit is rejected, which keeps ToString unambiguous. Otherwise
            // type x1 with instance 2 and type x with instance 12 would both print x12. An empty
            // type is rejected too.
            if (blockType.Length == 0 || Char.IsDigit(blockType[blockType.Length - 1]))
                throw new ArgumentException("Invalid block type", "blockType");

            if (instance < 0)
                throw new ArgumentOutOfRangeException("instance");

            this.BlockType = blockType;
            this.Instance = instance;
        }
        #region Comparison
        public int CompareTo(CyFmBlockLocation other)
        {
            int diff = String.Compare(this.BlockType, other.BlockType, StringComparison.Ordinal);
            if (diff == 0)
                diff = Comparer<int>.Default.Compare(this.Instance, other.Instance);
            return diff;
        }
        public bool Equals(CyFmBlockLocation other)
        {
            return other != null && this.CompareTo(other) == 0;
        }
        public override bool Equals(Object obj)
        {
            return (this.Equals(obj as CyFmBlockLocation));
        }
        public override int GetHashCode()
        {
            // Equal locations share the same type string and instance, so they give the same hash.
            return this.BlockType.GetHashCode() * 7541 + this.Instance;
        }
        #endregion
        #region Miscellaneous
        public override string ToString()
        {
            return this.BlockType + this.Instance;
        }
        #endregion
    }
    /// <summary>
    /// A physical block slot. IsEnabled starts true, and CyFmChip.Create switches it off for
    /// instances the device cannot use or has reserved.
    /// </summary>
    [DebuggerDisplay("{Location.ToString()}")]
    internal class CyFmBlock : ICyBacktrackingBlock
    {
        public readonly CyFmBlockLocation Location;

        public string BlockType { get { return Location.BlockType; } }
        public int Instance { get { return Location.Instance; } }
        public bool IsEnabled { get; set; }

        internal CyFmBlock(string blockType, int instance)
        {
            this.Location = new CyFmBlockLocation(blockType, instance);
            this.IsEnabled = true;
        }
        public override string ToString()
        {
            return Location.ToString();
        }
        #region ICyBacktrackingBlock implementation
        object ICyBacktrackingBlock.Location { get { return Location;} }
        #endregion
    }

    /// <summary>
    /// Physical resource table of one device. It holds one array per block type, indexed by
    /// instance, plus the list of GPIO pads, where a pad's position is its fm_gpio instance number.
    /// </summary>
    internal class CyFmChip : ICyBacktrackingBlockProvider
    {
        public readonly ICyDcDevice Device;

        readonly IDictionary<string, CyFmBlock[]> Blocks;
        readonly IList<CyPad> PinInstanceMap;
        /// <summary>
        /// For each fixed-function type, the instances GetAvailableFFBInsts found usable. Each set
        /// also decides the size of that type's block array.
        /// </summary>
        public readonly IDictionary<string, SortedSet<int>> FFBInstMap;

        private readonly uint m_reservedIoCount;

        private CyFmChip(ICyDcDevice device, IDictionary<string, CyFmBlock[]> blocks, IList<CyPad> pinInstanceMap, IDictionary<string, SortedSet<int>> ffbInstMap, uint reservedIOcount)
        {
            this.Device = device;
            Blocks = blocks;
            PinInstanceMap = pinInstanceMap;
            this.FFBInstMap = ffbInstMap;
            m_reservedIoCount = reservedIOcount;
        }

        /// <summary>
        /// Builds the table in a fixed order. Pad-derived types come first, then the remaining
        /// types from the resource counts, then GPIO enabling, then reservations. With a null
        /// dwrmgr the reservation step is skipped and the reserved count stays 0.
        /// </summary>
        public static CyFmChip Create(ICyDcDevice device, CyDWRMgr dwrmgr)
        {
            var plugin = CyDWRPlugin.GetAppPlugin();
            SortedDictionary<string, CyFmBlock[]> blocks = new SortedDictionary<string, CyFmBlock[]>();

            List<CyPad> pinInstanceMap = CreatePinInstanceMap(device);
            IDictionary<string, SortedSet<int>> ffbInstToIgnoreMap = GetAvailableFFBInsts(device);


            foreach (var ffbInst in ffbInstToIgnoreMap)
            {
                string key = ffbInst.Key;
                // The array runs up to the largest usable instance, so gaps become disabled
                // blocks. For example, the set {0, 2} gives three blocks with instance 1 disabled.
                // SortedSet.Max of an empty set is 0, which gives one disabled block.
                int max = ffbInst.Value.Max;
                CyFmBlock[] arr = new CyFmBlock[max + 1];

                for (int ii = 0; ii <= max; ii++)
                {
                    arr[ii] = new CyFmBlock(ffbInst.Key, ii);
                    // set gpio to always available on device, the pin locking will taken
                    // care of the constraint, however, we still need to keep track of
                    // FFBs that must not place outside of there device resource boundaries
                    if(key != "fm_gpio")
                    {
                        arr[ii].IsEnabled = ffbInst.Value.Contains(ii);
                    }
                }
                blocks.Add(key, arr);
            }

            // Types in the resource counts that no pad offers get count blocks, all enabled.
            foreach (var resource in device.DeviceParams.FmData.ResourceCounts)
            {
                if (!blocks.ContainsKey(resource.Key))
                {
                    string key = resource.Key;
                    uint count = resource.Value;
                    CyFmBlock[] arr = new CyFmBlock[count];
                    for (uint ii = 0; ii < count; ii++)
                        arr[ii] = new CyFmBlock(key, (int)ii);
                    blocks.Add(key, arr);
                }
            }
            // fm_gpio instance ii is the ii-th GPIO bonded pad, the same numbering
            // GetAvailableFFBInsts used. This loop therefore expects the fm_gpio array to be at
            // least as long as the pad list.
            for(int ii = 0; ii < pinInstanceMap.Count; ii++)
                blocks["fm_gpio"][ii].IsEnabled = (pinInstanceMap[ii] != null);

            uint reservedIo = dwrmgr == null ? 0 : ReserveIoforDebugAndClocks(dwrmgr, pinInstanceMap, ref blocks);
            return new CyFmChip(device, blocks, pinInstanceMap, ffbInstToIgnoreMap, reservedIo);
        }

        #region ICyBacktrackingBlockProvider members
        public IEnumerable<string> GetBlockTypes()
        {
            return Blocks.Keys;
        }
        /// <summary>
        /// An unknown type gives an empty array instead of null, so callers can iterate without a
        /// check.
        /// </summary>
        public IList<CyFmBlock> GetBlocks(string blockType)
        {
            CyFmBlock[] blocks;
            if (!Blocks.TryGetValue(blockType, out blocks))
                blocks = new CyFmBlock[0];
            return blocks;
        }

        /// <summary>
        /// Returns null when idx is out of range, or when the block is disabled and requireEnabled
        /// is true. Pass false to reach disabled blocks.
        /// </summary>
        public CyFmBlock GetBlock(string blockType, int idx, bool requireEnabled = true)
        {
            CyFmBlock block = null;

            var blocks = GetBlocks(blockType);
            if (idx >= 0 && idx < blocks.Count)
            {
                if (blocks[idx].IsEnabled || !requireEnabled)
                    block = blocks[idx];
            }
            return block;
        }

        public CyFmBlock GetBlock(CyFmBlockLocation location, bool requireEnabled = true)
        {
            return GetBlock(location.BlockType, location.Instance, requireEnabled);
        }
        #endregion

        /// <summary>
        /// Keeps only GPIO pads, in bonded-pad order. A pad's position in this list is its fm_gpio
        /// instance.
        /// </summary>
        static List<CyPad> CreatePinInstanceMap(ICyDcDevice device)
        {
            var gpios = new List<CyPad>();
            foreach (var pad in device.PinPackage.BondedPads)
            {
                if (!pad.IsGPIO)
                    continue;
                gpios.Add(pad);
            }
            return gpios;
        }

        /// <summary>
        /// Disables each GPIO block whose pad is reserved by the system model or the clock model,
        /// and returns how many were disabled. The reason text from both checks is discarded.
        /// </summary>
        private static uint ReserveIoforDebugAndClocks(CyDWRMgr dwrmgr, IList<CyPad> pinInstanceMap, ref SortedDictionary<string, CyFmBlock[]> blocks)
        {
            string unused = null;            
            uint reservedIo = 0;
            var sysModel = dwrmgr.GetResourceModel<CySystemModel>(CyResourceType.CY_RESOURCE_TYPE_SYSTEM);
            var clkModel = dwrmgr.GetResourceModel<CyClockModel<CyClockInfo>>(CyResourceType.CY_RESOURCE_TYPE_DCT_DCLK);

            for (int ii = 0; ii < pinInstanceMap.Count; ii++)
                if (sysModel.IsReservedForSystem(pinInstanceMap[ii], out unused) || clkModel.ReservedForClockUse(pinInstanceMap[ii], out unused))
                {
                    blocks["fm_gpio"][ii].IsEnabled = false;
                    reservedIo++;
                }
            return reservedIo;
        }
        /// <summary>
        /// Collects, for each fixed-function type, the instance numbers that bonded pads expose.
        /// Types the resource counts list as zero are skipped. GPIO pads are numbered 0, 1, 2 and
        /// onward in pad order under fm_gpio.
        /// </summary>
        private static IDictionary<string, SortedSet<int>> GetAvailableFFBInsts(ICyDcDevice device)
        {
            var ffbInstMap = new Dictionary<string, SortedSet<int>>();

            int gpioCount = 0;

            foreach (var pad in device.PinPackage.BondedPads)
            {
                for (int ii = 0; pad.FixedFunctions.Count > ii; ii++)
                {
                    if (device.DeviceParams.FmData.GetResourceCount(pad.FixedFunctions[ii].FFB) == 0)
                        continue;

                    if (!ffbInstMap.ContainsKey(pad.FixedFunctions[ii].FFB))
                        ffbInstMap.Add(pad.FixedFunctions[ii].FFB, new SortedSet<int> { pad.FixedFunctions[ii].Inst });
                    else
                        ffbInstMap[pad.FixedFunctions[ii].FFB].Add(pad.FixedFunctions[ii].Inst);
                }
                if (pad.IsGPIO)
                {
                    if (!ffbInstMap.ContainsKey("fm_gpio"))
                        ffbInstMap.Add("fm_gpio", new SortedSet<int> { gpioCount++ });
                    else
                        ffbInstMap["fm_gpio"].Add(gpioCount++);
                }
            }
            foreach (var resource in device.DeviceParams.FmData.ResourceCounts)
            {//enumerate systemwith a max instance based on device params;
                // Applies to types that map to a device catalog resource the device has. The
                // pad-derived set is replaced by 0 to max-1 when the block lacks a required
                // terminal, or when the pads list more instances than the device count. For
                // example, pads giving {0,1,2,3} with a count of 2 yield {0,1}.
                if (ffbInstMap.ContainsKey(resource.Key))
                {
                    CyDevCatRsc rsc = CyResourceMap.MapFFBTypeToDevCatWoundingResource(resource.Key);
                    
                    if (rsc != CyDevCatRsc.CY_RSC_COUNT)	// gpio functions, such as UART return CyDevCatRsc.CY_RSC_COUNT
                    {
						if (device.GetResource(rsc) != null)	//check if device supports that resource for post FM06 devices
						{
							CyDcResource resc = device.GetResource(rsc);
							int max = CyResourceMap.GetCount(resc);
											
							if(!device.DeviceParams.GetBlock(resource.Key).HasRequiredTerminal || max < ffbInstMap[resource.Key].Count)
							{
								var s = new SortedSet<int>();
								for (int ii = 0; ii < max; ii++)
								{
									s.Add(ii);
								}
								ffbInstMap[resource.Key] = s;
							}
						}
					}
                }
            }
            return ffbInstMap;
        }

        /// <summary>
        /// Returns null for an instance past the end of the GPIO list.
        /// </summary>
        public CyPad GetPad(int instance)
        {
            if (instance >= PinInstanceMap.Count)
                return null;
            return PinInstanceMap[instance];
        }
        /// <summary>
        /// Linear search by reference. Returns -1 when the pad is not a listed GPIO.
        /// </summary>
        public int GetInstance(CyPad pin)
        {
            for (int ii = 0; ii < PinInstanceMap.Count; ii++)
                if (PinInstanceMap[ii] == pin)
                    return ii;
            return -1;
        }

        /// <summary>
        /// Finds a GPIO by port and pin number. Returns -1 when none matches.
        /// </summary>
        public int GetInstance(int port, int portPin)
        {
            for (int ii = 0; ii < PinInstanceMap.Count; ii++)
                if (PinInstanceMap[ii].Port == port && PinInstanceMap[ii].PortPin == portPin)
                    return ii;
            return -1;
        }

        public uint ReservedIOCount { get { return m_reservedIoCount; } }

        /// <summary>
        /// Non-IO blocks show their instance number, and GPIO blocks show their pad's name.
        /// </summary>
        public string GetLocationDisplayName(ICyBacktrackingBlock blk)
        {
            var block = (CyFmBlock)blk;
            var isIo = IsIo(block.BlockType);
            var instance = block.Instance;
            if (!isIo)
                return instance.ToString();
            return this.GetPad(instance).Name;
        }

        #region ICyBacktrackingBlockProvider implementation
        ICyBacktrackingBlock ICyBacktrackingBlockProvider.GetBlock(object location, bool requireEnabled)
        {
            return GetBlock((CyFmBlockLocation)location, requireEnabled);
        }
        #endregion
        public bool IsIo(string blockType)
        {
            return blockType == "fm_gpio";
        }
    }
    /// <summary>
    /// Cells of a mapped design, indexed three ways. AddCell is the only writer.
    /// </summary>
    internal class CyFmMappedDesign : ICyMappedDesign
    {
        readonly IDictionary<string, IList<CyFmCell>> CellsByType = new SortedDictionary<string, IList<CyFmCell>>();
        readonly IDictionary<string, CyFmCell> CellsByName = new SortedDictionary<string, CyFmCell>();
        readonly IDictionary<string, CyFmCell> CellsByPartialFitterName = new SortedDictionary<string, CyFmCell>();
        readonly LanlaToProjectPSoCExe m_project;

        public CyFmMappedDesign(LanlaToProjectPSoCExe project = null)
        {
            m_project = project;
        }

        #region Building
        /// <summary>
        /// Names and partial fitter names must be unique, because Add throws on a repeated key in
        /// either dictionary.
        /// </summary>
        public void AddCell(CyFmCell cell)
        {
            IList<CyFmCell> list;
            if (!CellsByType.TryGetValue(cell.BlockType, out list))
                CellsByType[cell.BlockType] = list = new List<CyFmCell>();

            list.Add(cell);
            CellsByName.Add(cell.Name, cell);
            CellsByPartialFitterName.Add(cell.PartialFitterName, cell);
        }
        #endregion

        #region Queries
        public IEnumerable<string> GetBlockTypes()
        {
            return CellsByType.Keys;
        }

        /// <summary>
        /// For an unknown type this returns an empty fixed-size array, so nothing can be added to
        /// that result.
        /// </summary>
        public IList<CyFmCell> GetCells(string blockType)
        {
            IList<CyFmCell> cells;
            if (!CellsByType.TryGetValue(blockType, out cells))
                cells = new CyFmCell[0];
            return cells;
        }

        public ICollection<CyFmCell> GetCells()
        {
            return CellsByName.Values;
        }

        /// <summary>
        /// Without a project, no locations are returned. Otherwise the project's pin resource model
        /// builds them.
        /// </summary>
        public IEnumerable<CyDocLoc> CreateDocLocsForPin(string name)
        {
            if (m_project == null)
                return new CyDocLoc[0];
            return m_project.DWRMgr.GetResourceModel<CyPinModel>(CyResourceType.CY_RESOURCE_TYPE_IO).CreateDocLocFor(name);
        }

        public CyFmCell GetCell(string cellName)
        {
            CyFmCell cell;
            CellsByName.TryGetValue(cellName, out cell);
            return cell;
        }
        public CyFmCell GetCellByPartialFitterName(string cellName)
        {
            CyFmCell cell;
            CellsByPartialFitterName.TryGetValue(cellName, out cell);
            return cell;
        }

        #region ICyMappedDesign implementation
        IEnumerable<ICyBacktrackingPlacerCell> ICyMappedDesign.GetCells(string blkType) { return this.GetCells(blkType); }
        ICyBacktrackingPlacerCell ICyMappedDesign.GetCell(string cellName) { return this.GetCell(cellName); }
        IEnumerable<ICyBacktrackingPlacerCell> ICyMappedDesign.GetCells() { return this.GetCells(); }
        #endregion
        #endregion
    }
    #region Placement (placer to packing interface)
    /// <summary>
    /// The placer's result handed on to packing: the error and the cell-to-block assignments.
    /// </summary>
    internal class CyFmPlacementOutput
    {
        public readonly CyErr Error;
        public readonly IDictionary<CyFmCell, CyFmBlock> Placements;

        public CyFmPlacementOutput(CyErr error, IDictionary<CyFmCell, CyFmBlock> placements)
        {
            this.Error = error;
            this.Placements = placements;
        }
    }

    #endregion
}
#endregion
