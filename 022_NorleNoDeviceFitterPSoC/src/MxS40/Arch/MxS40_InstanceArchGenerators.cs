/*
 * Places drq boxes onto DW blocks and channels, writes header entries for each placed cell, and
 * builds the DMA part of the architecture graph. A drq index is split into block index / CH_NR and
 * channel index % CH_NR, where CH_NR comes from the m4cpuss IP block's DW.CH_NR parameter.
 * GenerateBlocksForArch adds a DMAC instance inside the CPUSS wrapper block type and wires two
 * ports per drq box up to the parent. GenerateConnectionsForArch then finds that DMAC instance by
 * name and moves each DW interrupt net onto it, so it must run after GenerateBlocksForArch. The
 * smart I/O wrapper adds no blocks.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitterPSoC.M0S8.Arch;

namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
	internal class CyMxS40DrqHod : CyM0S8DrqHod, ICySjArchMember
	{
		#region Constructors and Destructor

		internal const string TERM_TR_TO_UDB = "tr_in";
		internal const string TERM_UDB_TO_TR_TR_UDB = "tr_udb";
		internal const string TERM_UDB_TO_TR_DSI_OUT_TR = "dsi_out_tr";
		private const string DMA_TYPE = "drqcell";
		internal const string DMAC_TYPE = "DMAC";
		/// <summary>
		/// Channels per DW block, read once when the object is built; Int32.Parse throws if the
		/// parameter is not an integer.
		/// </summary>
		private readonly int CH_NR;
		public CyMxS40DrqHod(CyHod owner, CyPkDrqHodLocation loc, CyPkChipParams parms, string drqName) : base(owner, loc, parms, drqName)
		{
			ICyHardwareIPBlock m4cpuss = parms.Device.IpBlocks.GetIPBlockInfo("m4cpuss");
			CH_NR = Int32.Parse(m4cpuss.GetParameterValueDie(0, "DW.CH_NR"));
		}

		#endregion

		#region HOD Implementation

		public override void GenerateHeader(Dictionary<string, string> cgDict)
		{
			CyPkDesignMapped designMapped = (CyPkDesignMapped) Owner.DB.MappedDesign;
			ICyHardwareIPBlock m4cpuss = designMapped.Chip.DeviceNode.IpBlocks.GetIPBlockInfo("m4cpuss");
			// Re-reads the parameters from the mapped design's chip; DW_NR is not used below.
			int DW_NR = Int32.Parse(m4cpuss.GetParameterValueDie(0, "DW.NR"));
			int CH_NR = Int32.Parse(m4cpuss.GetParameterValueDie(0, "DW.CH_NR"));

			// Only boxes that carry a cell add entries. Dictionary.Add throws if two cells give
			// the same hierarchical name.
			foreach (CyPkDrqBox box in Drqs)
			{
				if (box.IsCarryingCell)
				{
					string drqName = CyRTLUtils.ConvertRTLNameToHierName(box.CarriedAsCell.Name);
					// With CH_NR = 16 and DrqId = 18: blkIdx = 1 and chIdx = 2, which gives "DW1"
					// and "DW1_CH_STRUCT2".
					int blkIdx = box.Location.DrqId / CH_NR;
					int chIdx = box.Location.DrqId % CH_NR;
					cgDict.Add(drqName + "__BLOCK_NUMBER", string.Format("{0}u", blkIdx));
					cgDict.Add(drqName + "__CHANNEL_NUMBER", string.Format("{0}u", chIdx));
					cgDict.Add(drqName + "__BLOCK_HW", string.Format("DW{0}", blkIdx));
					cgDict.Add(drqName + "__CHANNEL_HW", string.Format("DW{0}_CH_STRUCT{1}", blkIdx, chIdx));
				}
			}
		}


		/// <summary>
		/// For "dw1_tr_out", the first token "dw1" becomes "1", which returns 1. A name without an
		/// underscore, or a first token that does not parse, returns 0.
		/// </summary>
		internal static int GetBlockIdxFromSignalName(string signal)
		{
			string[] tokens = signal.Split('_');
			int blkIdx = 0;
			if (tokens.Length > 1)
			{
				Int32.TryParse(tokens[0].Replace("dw", ""), out blkIdx);
			}
			return blkIdx;
		}

		private static string GetDwTrOut(int blkIdx, int wireIdx)
		{
			string rrgName = String.Format("dw{0}_tr_out", blkIdx);
			return CyPkSjArchGeneratorBase.CreateSignalName(rrgName, wireIdx);
		}

		private static string GetDwTrIn(int blkIdx, int wireIdx)
		{
			string rrgName = String.Format("dw{0}_tr_in", blkIdx);
			return CyPkSjArchGeneratorBase.CreateSignalName(rrgName, wireIdx);
		}
		private static string GetDwTrOutCellName(int wireIdx)
		{
			// Cell port names use the overall drq index, not the channel index within a block.
			return String.Format("dma_{0}termout", wireIdx);
		}

		private static string GetDwTrInCellName(int wireIdx)
		{
			return String.Format("dma_{0}dmareq", wireIdx);
		}

		public IEnumerable<string> GenerateBlocksForArch(CySjArch arch, CySjBlockType parent)
		{
			CyPkDesignMapped designMapped = (CyPkDesignMapped) Owner.DB.MappedDesign;
			// With no drq boxes, no DMAC instance is created and an empty list is returned.
			if (DrqBoxCount > 0)
			{
				string cpuSsBlkType = CyPkFFBLocation.FFBType.CPUSS.ToString();
				string cpuSsHodBlockName = CyPkFFbHod.GetName(CyPkFFBLocation.FFBType.CPUSS);
				CySjBlockType cpuSsHodBlockType = arch.GetBlockType(cpuSsHodBlockName);
				CySjInst cpuSsHodInst = parent.Insts[cpuSsHodBlockName];
				var cpuSsInst = cpuSsHodInst.Block.Insts[CyPkSjArchGeneratorBase.CreateInstanceName(cpuSsBlkType, 0)];
				CyPkCompDefDrqCell compDefDrqCell = designMapped.CompDefDrqCell;
				var dmccBlockType = CyMxS40IrqDrqHodHelper.GenerateForArch(arch, DMAC_TYPE, DMA_TYPE, compDefDrqCell, Drqs);
				string dmacInstName = CyPkSjArchGeneratorBase.CreateInstanceName(DMAC_TYPE, 0);
				CySjInst dmacInst = cpuSsHodBlockType.CreateInst(dmacInstName, dmccBlockType);
				// For each drq box we create two ports and nets, one for signals coming from the cell to the DW and
				// one for the opposite direction.
				for (int i = 0; i < DrqBoxCount; i++)
				{
					// Unlike GenerateHeader, which uses each box's DrqId, this uses the loop index
					// i.
					int blkIdx = i/ CH_NR;
					int chIdx = i % CH_NR;
					string cellName = GetDwTrInCellName(i);
					CreatePorts(parent, cpuSsHodBlockType, cpuSsHodInst, cpuSsInst, dmacInst, GetDwTrIn(blkIdx, chIdx), cellName, CyDirection.INPUT);
					cellName = GetDwTrOutCellName(i);
					CreatePorts(parent, cpuSsHodBlockType, cpuSsHodInst, cpuSsInst, dmacInst, GetDwTrOut(blkIdx, chIdx), cellName, CyDirection.OUTPUT);
				}

				return new[] { dmacInst.Name };
			}
			return new string[0];
		}




		public void GenerateConnectionsForArch(CySjArch arch, CySjBlockType parent)
		{
			NumberFormatInfo n = NumberFormatInfo.InvariantInfo;
			CySjBlockType cpuSsHodBlockType = arch.GetBlockType(CyPkFFbHod.GetName(CyPkFFBLocation.FFBType.CPUSS));
			string cpuSsBlkType = CyPkFFBLocation.FFBType.CPUSS.ToString();
			var cpuSsInst = cpuSsHodBlockType.Insts[CyPkSjArchGeneratorBase.CreateInstanceName(cpuSsBlkType, 0)];
			var dmacInst = cpuSsHodBlockType.Insts[CyPkSjArchGeneratorBase.CreateInstanceName(DMAC_TYPE, 0)];
			for (int i = 0; i < DrqBoxCount; i++)
			{
				// With CH_NR = 16 and i = 18, this gives "interrupts_dw1_2", and the net moves to
				// DMAC port "dma_18interrupt".
				string interruptName = String.Format(n, "interrupts_dw{0}_{1}", i / CH_NR, i % CH_NR);
				CySjTerm cpuSsInterruptTerm = cpuSsInst.Terminals[interruptName];
				CySjNet interruptNet = cpuSsInterruptTerm.Net;
				// Detaching the net before removing the terminal keeps the existing interrupt net,
				// which is then reused on the DMAC terminal.
				cpuSsInterruptTerm.Net = null;
				cpuSsInst.Terminals.Remove(interruptName);
				dmacInst.CreateTerm(dmacInst.Block.Ports[String.Format(n, "dma_{0}interrupt", i)], interruptNet);
			}
		}

		/// <summary>
		/// Creates a wrapper port and its inner net on the hod type, named from the CPUSS instance
		/// and the signal name. It joins the DMAC cell port to that inner net, then links the
		/// wrapper instance to a parent net of the same name.
		/// </summary>
		private void CreatePorts(CySjBlockType parent, CySjBlockType hodType, CySjInst hodInst, CySjInst blkInst, CySjInst dmaInst, string rrgName, string cellName, CyDirection direction)
		{
			string parentPortName = CyPkSjArchGeneratorBase.GetBlockWrapperPortName(blkInst.Name, rrgName);
			CySjPort port = hodType.CreatePortAndNet(parentPortName, direction);
			dmaInst.CreateTerm(dmaInst.Block.Ports[cellName], port.Net);
			CySjNet parentNet = parent.CreateNet(parentPortName);
			hodInst.CreateTerm(port, parentNet);
		}



		/// <summary>
		/// Creates a port on the block type and a matching wrapper port, then ties the block
		/// instance's terminal to the wrapper's inner net.
		/// </summary>
		private void CreatePorts(CySjBlockType hodType, CySjBlockType blkType, CySjInst blkInst, string name, CyDirection direction)
		{
			CySjPort blkPort = blkType.CreatePort(name, direction);
			string hodPortName = CyPkSjArchGeneratorBase.GetBlockWrapperPortName(blkInst, blkPort);
			CySjPort hodPort = hodType.CreatePortAndNet(hodPortName, direction);

			blkInst.CreateTerm(blkPort, hodPort.Net);
		}

		/// <summary>
		/// Routing callbacks are not supported for this hod; any call throws.
		/// </summary>
		public bool ApplySwitch(CySignal sig, CySjRoutedSwitch sw, bool from, bool routeSuccess)
		{
			throw new NotSupportedException();
		}

		public bool ApplyTerminal(CySignal sig, CySjRoutedTerminal term, bool routeSuccess)
		{
			throw new NotSupportedException();
		}

		#endregion
	}

	[DebuggerDisplay("Name={Name}")]
	internal class CyMxS40SmartIoHod : CyPkFFbHod
	{
		#region Constructors and Destructor

		public CyMxS40SmartIoHod(CyHod owner, CyPkFFbHodLocation loc) : base(owner, loc)
		{
		
		}

		public override IEnumerable<string> GenerateBlocksForArch(CySjArch arch, CySjBlockType parent)
		{
			return new string[0];
		}

		#endregion

	}
}
