/*
 * Holds fixed-function blocks keyed by block id and passes code generation, bitstream generation
 * and architecture-model generation on to them. Blocks are registered with AddFFb. Header and
 * source generation visit only blocks whose IsCarryingCell is true. Bitstream generation appends
 * the bits of each block whose Carrying object implements ICyPhysicalBitstreamGenerator.
 * GenerateForArch builds a container block type and instance named after the container, plus a
 * single block type that all contained blocks share. The routing callbacks at the end accept every
 * switch and terminal.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
	[System.Diagnostics.DebuggerDisplay("Name={Name}")]
	internal class CyPkFFbHod : CyHod, ICyPhysicalBitstreamGenerator, IEnumerable<CyPkFixedFunctionBlockBox>, ICyPkCgSpecialCodeCell, ICySjArchMember
	{
		public CyPkFFbHod(CyHod owner, CyPkFFbHodLocation loc)
			: base(owner, loc)
		{
			// The name is the block type's text followed by "container", so a type whose ToString
			// gives "Foo" yields "Foocontainer".
			m_name = GetName(loc.BlkType);
			m_ffbs = new Dictionary<int, CyPkFixedFunctionBlockBox>();
		}

		public static String GetName(CyPkFFBLocation.FFBType type)
		{
			return type + "container";
		}

		public new CyPkFFbHodLocation Location
		{
			get { return (CyPkFFbHodLocation)m_location; }
		}

		public int BlockCount
		{
			get { return m_ffbs.Count; }
		}

		public CyPkFixedFunctionBlockBox this[int index]
		{
			get { return m_ffbs[index]; }
		}

		public bool TryGetValue(int index, out CyPkFixedFunctionBlockBox block)
		{
			return m_ffbs.TryGetValue(index, out block);
		}
		
		public void AddFFb(CyPkFixedFunctionBlockBox ffb)
		{
			// Blocks are keyed by their Location.BlkId, so adding a second block with the same id
			// throws from Dictionary.Add.
			m_ffbs.Add(ffb.Location.BlkId, ffb);
		}

		public override void Initialize()
		{
			base.Initialize();

			// The base initialization runs first, then CleanupConnections, which does nothing here
			// but can be overridden.
			CleanupConnections();
		}

		public virtual void GenerateHeader(Dictionary<String, String> cgDict)
		{
			foreach (var v in m_ffbs.Values)
			{
				if (v.IsCarryingCell)
				{
					v.GenerateHeader(cgDict);
				}
			}
		}

		public virtual IEnumerable<Tuple<string, CyBuildItem>> GenerateSource()
		{
			// Source items are gathered in the dictionary's enumeration order, skipping blocks
			// that carry no cell.
			var result = new List<Tuple<string, CyBuildItem>>();
			foreach (var v in m_ffbs.Values)
			{
				if (v.IsCarryingCell)
				{
					result.AddRange(v.GenerateSource());
				}
			}

			return result;
		}

		protected internal virtual void CleanupConnections()
		{
		}

		#region ICyPhysicalBitstreamGenerator Members

		public virtual CyConfigBits GeneratePhysicalBitstream()
		{
			var result = new CyConfigBits();

			foreach (var v in m_ffbs.Values)
			{
				// A null Carrying object, or one that is not a generator, adds no bits.
				var carrying = v.Carrying as ICyPhysicalBitstreamGenerator;
				if (carrying != null)
				{
					CyConfigBits bits = carrying.GeneratePhysicalBitstream();
					result.Append(bits);
				}
			}

			return result;
		}

		#endregion

		#region IEnumerable<CyPkFixedFunctionBlockBox> Members

		public IEnumerator<CyPkFixedFunctionBlockBox> GetEnumerator()
		{
			return m_ffbs.Values.GetEnumerator();
		}

		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
		
		public virtual IEnumerable<String> GenerateBlocksForArch(CySjArch arch, CySjBlockType parent)
		{
			// Returns only the container instance's name, even when per-block instances were
			// created inside its type.
			var inst = GenerateForArch(arch, parent, true);
			return new[] {inst.Name};
		}

		public virtual void GenerateConnectionsForArch(CySjArch arch, CySjBlockType parent)
		{
		}

		#region ICySjArchMember Members
		
		protected virtual HashSet<String> ExcludedPortDefs
		{
			// By default no ports are excluded, and each call returns a new set.
			get { return new HashSet<String>(); }
		}

		protected CySjInst GenerateForArch(CySjArch arch, CySjBlockType parent, Boolean generateInst)
		{
			CySjBlockType choppedType = null;

			var hodType = arch.CreateBlockType(m_name);
			var hodInst = parent.CreateInst(m_name, hodType);

			// The cast throws if the mapped design's chip is not a CyPkChip.
			var chip = (CyPkChip) Owner.DB.MappedDesign.Chip;

			var ffbCompDefs = new Dictionary<CyPkFFBLocation.FFBType, CyPkFFBCompDef>();
			var compDefs = Owner.DB.MappedDesign.CompDefMgr;
			foreach (CyCompDef ffbDef in compDefs)
			{
				var ffbCompDef = ffbDef as CyPkFFBCompDef;

				if (ffbCompDef != null && chip.IsValidFFBCompForArch(ffbCompDef))
				{
					// Add throws if two valid component definitions share an FFBType.
					ffbCompDefs.Add(ffbCompDef.FFBType, ffbCompDef);
				}
			}

			var portNamesToExclude = ExcludedPortDefs;

			foreach (var kvp in m_ffbs)
			{
				int idx = kvp.Key;
				var ffb = kvp.Value;

				// The shared type is created only for the first block, named from the container's
				// BlkType. Its ports come from that first block's definition, and later blocks
				// reuse it whatever their own BlkType.
				if (choppedType == null)
				{
					choppedType = arch.CreateBlockType(Location.BlkType.ToString());
					CyPkFFBCompDef ffbCompDef;
					if (ffbCompDefs.TryGetValue(ffb.Location.BlkType, out ffbCompDef))
					{
						// Exclude signals common to all HODs
						CyPkSjArchGeneratorBase.AddPortsForBlock(choppedType, ffbCompDef, portNamesToExclude);
					}
					else
					{
						// In debug builds a missing definition is allowed only for types in
						// DrcPrepRouteExcludedFfbTypes. Such a type gets no ports.
						System.Diagnostics.Debug.Assert(CyStaticUtilityDrc.Instance.DrcPrepRouteExcludedFfbTypes.Contains(ffb.Location.BlkType), 
                $"Unable to locate component definition for FFB type {ffb.Location.BlkType}");
					}
				}

				// With generateInst false, the types are still built, but no per-block instances
				// are.
				if (generateInst)
				{
					GenerateInstance(hodType, choppedType, ffb, idx);
				}
			}

			return hodInst;
		}

		protected virtual CySjInst GenerateInstance(CySjBlockType hodType, CySjBlockType ffbType, CyPkFixedFunctionBlockBox box,
		                                            int idx)
		{
			var inst = hodType.CreateInst(box.BaseName.ToString(), ffbType);
			// Row and column are set to -1. CompIdx takes the dictionary key, which is the block
			// id.
			inst.CompRow = (inst.CompCol = -1);
			inst.CompIdx = idx;

			// Each port of the block type gets a port and net of the same direction on the
			// container type. The instance terminal is bound to that net, so the container exposes
			// every block port.
			foreach (CySjPort port in ffbType.Ports.Values)
			{
				String portName = CyPkSjArchGeneratorBase.GetBlockWrapperPortName(inst, port);

				CySjPort newPort = hodType.CreatePortAndNet(portName, port.Direction);
				inst.CreateTerm(port, newPort.Net);
			}

			return inst;
		}

		/// <summary>
		/// Routing results are accepted without change; both callbacks always return true.
		/// </summary>
		public virtual Boolean ApplySwitch(CySignal sig, CySjRoutedSwitch sw, Boolean from, Boolean routeSuccess)
		{
			return true;
		}

		public virtual Boolean ApplyTerminal(CySignal sig, CySjRoutedTerminal term, Boolean routeSuccess)
		{
			return true;
		}

		#endregion
		
		protected readonly String m_name;
		private Dictionary<int, CyPkFixedFunctionBlockBox> m_ffbs;
	}
}
