/*
 * Holds one MFT unit as a fixed, ordered list of channel blocks and passes most operations on to
 * them in that order. The order is 3 FRT, 6 OCU, 4 ICU, 6 ADCMP, 3 WFG and one NZCL. Saved
 * settings live in a nested dictionary under this unit's own key, and each block reads and writes
 * its own entries there. Property access finds one block by its data key. Header and source
 * generation walk the blocks in order and insert one shared ICU data object right after the ICU
 * run. Instance generation creates the MFT instance and three nets, then lets each block add
 * instances wired to those nets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using System.ComponentModel;
using System.Diagnostics;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.CyAutomation;

namespace NorleNo.Device.FitterFM.DesignWideResources.MFT
{
	/// <summary>
	/// The code generators depend on the block order set in the constructor: all ICU blocks must be
	/// contiguous and followed by at least one non-ICU block.
	/// </summary>
	internal class CyMftData
	{
		private const byte NUM_FRT = 3;
		private const byte NUM_OCU = 6;
		private const byte NUM_ICU = 4;
		private const byte NUM_ADCMP = 6;
		
		/// <summary>
		/// Passed with the instance name "CyMft&lt;n&gt;" to CyNameBasedUUID in GenerateInsts to
		/// form the MFT instance's identifier.
		/// </summary>
		internal readonly static Guid MFT_GUID_NAMESPACE = new Guid("780DD15D-35F5-401C-88D9-6CC1B0F7B938");
		
		/// <summary>
		/// MFT index; it appears in the data key, generated variable names, pin macros, PPG output
		/// names and instance names.
		/// </summary>
		public readonly uint Number;

		internal const string DTTIX_TERM_NAME = "DTTIX";
		internal const string IC_TERM_NAME = "IC";
		internal const string RTO_TERM_NAME = "RTO";
		
		/// <summary>
		/// Has the form "MFT &lt;num&gt;"; it is the key of this unit's nested dictionary inside
		/// the shared resource dictionary.
		/// </summary>
		private readonly string m_dataKey;
		internal readonly  CyMftModel ResModel;

		private readonly List<CyMftBlock> m_blocks;
		public IEnumerable<CyMftBlock> Blocks { get { return m_blocks; } }
		
		/// <summary>
		/// Maps a config value to the data key of the matching block. The WFG numbers 10, 32 and 54
		/// must match those given to the WFG blocks in the constructor. Any other value returns
		/// null, which GetBlock will not match to any block whose key is non-null.
		/// </summary>
		public static string GetDataKey(CyAutoDwrCategoryMftConfig config)
		{
			switch (config)
			{
				case CyAutoDwrCategoryMftConfig.Frt0:
					return CyChBlock.CreateDataKey("FRT", 0);
				case CyAutoDwrCategoryMftConfig.Frt1:
					return CyChBlock.CreateDataKey("FRT", 1);
				case CyAutoDwrCategoryMftConfig.Frt2:
					return CyChBlock.CreateDataKey("FRT", 2);
				case CyAutoDwrCategoryMftConfig.Ocu0:
					return CyChBlock.CreateDataKey("OCU", 0);
				case CyAutoDwrCategoryMftConfig.Ocu1:
					return CyChBlock.CreateDataKey("OCU", 1);
				case CyAutoDwrCategoryMftConfig.Ocu2:
					return CyChBlock.CreateDataKey("OCU", 2);
				case CyAutoDwrCategoryMftConfig.Ocu3:
					return CyChBlock.CreateDataKey("OCU", 3);
				case CyAutoDwrCategoryMftConfig.Ocu4:
					return CyChBlock.CreateDataKey("OCU", 4);
				case CyAutoDwrCategoryMftConfig.Ocu5:
					return CyChBlock.CreateDataKey("OCU", 5);
				case CyAutoDwrCategoryMftConfig.Icu0:
					return CyChBlock.CreateDataKey("ICU", 0);
				case CyAutoDwrCategoryMftConfig.Icu1:
					return CyChBlock.CreateDataKey("ICU", 1);
				case CyAutoDwrCategoryMftConfig.Icu2:
					return CyChBlock.CreateDataKey("ICU", 2);
				case CyAutoDwrCategoryMftConfig.Icu3:
					return CyChBlock.CreateDataKey("ICU", 3);
				case CyAutoDwrCategoryMftConfig.Adcmp0:
					return CyChBlock.CreateDataKey("ADCMP", 0);
				case CyAutoDwrCategoryMftConfig.Adcmp1:
					return CyChBlock.CreateDataKey("ADCMP", 1);
				case CyAutoDwrCategoryMftConfig.Adcmp2:
					return CyChBlock.CreateDataKey("ADCMP", 2);
				case CyAutoDwrCategoryMftConfig.Adcmp3:
					return CyChBlock.CreateDataKey("ADCMP", 3);
				case CyAutoDwrCategoryMftConfig.Adcmp4:
					return CyChBlock.CreateDataKey("ADCMP", 4);
				case CyAutoDwrCategoryMftConfig.Adcmp5:
					return CyChBlock.CreateDataKey("ADCMP", 5);
				case CyAutoDwrCategoryMftConfig.Wfg0:
					return CyChBlock.CreateDataKey("WFG", 10);
				case CyAutoDwrCategoryMftConfig.Wfg1:
					return CyChBlock.CreateDataKey("WFG", 32);
				case CyAutoDwrCategoryMftConfig.Wfg2:
					return CyChBlock.CreateDataKey("WFG", 54);
				case CyAutoDwrCategoryMftConfig.Nzcl:
					return "NZCL";
				default:
					return null;
			}
		}

		/// <summary>
		/// Linear search that returns the first block whose key matches, or null; the property
		/// methods below turn null into a "block not found" error.
		/// </summary>
		public CyMftBlock GetBlock(string dataKey)
		{
			foreach (var block in m_blocks)
			{
				if (block.DataKey == dataKey)
				{
					return block;
				}
			}

			return null;
		}
		
		public CyMftData(uint num, NorleNo.Common.Db.DeviceDb.Catalog.ICyDcDevice device, CyMftModel resModel)
		{
			Number = num;
			m_dataKey = "MFT " + num;
			this.ResModel = resModel;
			
			m_blocks = new List<CyMftBlock>();
			
			for (byte n = 0; n < NUM_FRT; ++n)
			{
				m_blocks.Add(new CyFrtChBlock(n, device, this));
			}
			
			for (byte n = 0; n < NUM_OCU; ++n)
			{
				m_blocks.Add(new CyOcuChBlock(n, device, this));
			}

			for (byte n = 0; n < NUM_ICU; ++n)
			{
				m_blocks.Add(new CyIcuChBlock(n, device, this));
			}

			for (byte n = 0; n < NUM_ADCMP; ++n)
			{
				m_blocks.Add(new CyAdcmpChBlock(n, device, this));
			}
			
			// WFG blocks are numbered 10, 32 and 54 rather than by a loop index; GetDataKey uses
			// the same numbers.
			m_blocks.Add(new CyWfgChBlock(10, device, this));
			m_blocks.Add(new CyWfgChBlock(32, device, this));
			m_blocks.Add(new CyWfgChBlock(54, device, this));

			m_blocks.Add(new CyNzclBlock(device, this));
		}
		
		/// <summary>
		/// Reuses the existing nested dictionary when it is present and of the right type, so
		/// entries that no block writes survive. Otherwise it starts a fresh one.
		/// </summary>
		internal void WriteData(CyDictionary<string, NorleNo.Common.Db.DeviceDb.Catalog.CyResourceEntry> dict)
		{
			CyDictionary<string, CyResourceEntry> mftDict;
			CyResourceEntry dataEntry;
			
			if (dict.TryGetValue(m_dataKey, out dataEntry) && dataEntry.IsType<CyDictionary<string, CyResourceEntry>>())
			{
				mftDict = dataEntry.GetValueAs<CyDictionary<string, CyResourceEntry>>();
			}
			else
			{
				mftDict = new CyDictionary<string, CyResourceEntry>();
			}

			foreach (var block in m_blocks)
			{
				block.WriteData(mftDict);
			}
			
			// Reassigning the entry is what stores a newly created nested dictionary; without it,
			// a first write would be lost.
			dict[m_dataKey] = new CyResourceEntry(mftDict);
		}

		/// <summary>
		/// A missing or wrongly typed entry gives the blocks an empty dictionary rather than null,
		/// so every block still runs its read against absent keys.
		/// </summary>
		internal void ReadData(CyDictionary<string, CyResourceEntry> dict)
		{
			CyDictionary<string, CyResourceEntry> mftDict;
			CyResourceEntry dataEntry;
			if (dict.TryGetValue(m_dataKey, out dataEntry) && dataEntry.IsType<CyDictionary<string, CyResourceEntry>>())
			{
				mftDict = dataEntry.GetValueAs<CyDictionary<string, CyResourceEntry>>();
			}
			else
			{
				mftDict = new CyDictionary<string, CyResourceEntry>();
			}

			foreach (var block in m_blocks)
			{
				block.ReadData(mftDict);
			}
		}
        
		/// <summary>
		/// Results are concatenated in block order; this method adds no checks of its own.
		/// </summary>
		internal IEnumerable<CyValidationData> Validate()
		{
			var allData = new List<CyValidationData>();
			
			foreach (var block in m_blocks)
			{
				allData.AddRange(block.Validate());
			}
			
			return allData;
		}
		
		/// <summary>
		/// Parse into MFTN, dataKey, propertyDisplayName
		/// </summary>
		/// <param name="resInfo"></param>
		/// <returns></returns>
		internal static Tuple<int, string, string> ParseResInfo(string resInfo)
		{
			// Needs exactly three colon-separated parts with an integer first part. For example,
			// "1:key:Name" gives (1, "key", "Name"). A data key or display name containing ':'
			// produces more parts, and the method returns null.
			var subStrings = resInfo.Split(':');
			int mftNum;
			if (subStrings.Length == 3 && int.TryParse(subStrings[0], out mftNum))
			{
				return new Tuple<int, string, string>(mftNum, subStrings[1], subStrings[2]);
			}
			
			return null;
		}
		
		internal static string CreateResInfo(uint mftNum, string dataKey, CyPropDescriptor desc)
		{
			// Produces the string that ParseResInfo splits back apart.
			return string.Format("{0}:{1}:{2}", mftNum, dataKey, desc.DisplayName);
		}
		
		/// <summary>
		/// Gets the name of the PPG output with the given index on this MFT.
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		public string GetPpgOutFor(uint index)
		{
			// Each MFT spans eight PPG numbers and each index steps by two. For example, Number 1
			// and index 2 give 8 + 4 = 12, so the result is "PPG12".
			var ppgNum = 8*Number + 2*index;
			
			return "PPG" + ppgNum;
		}
		
		internal void GetHeaderIncludes(HashSet<string> headerIncludes)
		{
			foreach (var block in m_blocks)
			{
				block.GetHeaderIncludes(headerIncludes);
			}
		}
		
		internal void EnableDefinesInPdlUserFile(HashSet<string> defines)
		{
			foreach (var block in m_blocks)
			{
				block.EnableDefinesInPdlUserFile(defines);
			}
		}
		
		/// <summary>
		/// The ICU data declaration is written only if some ICU block should be configured. It is
		/// written once, just before the first non-ICU block after the ICUs, which is ADCMP0 in the
		/// constructor's order. If no non-ICU block followed the ICUs, it would never be written.
		/// </summary>
		internal void GenerateHeaderCode(StringBuilder sb)
		{
			bool icuFound = false;
			bool isConfigurationConstant = true;
			bool shouldConfigure = false;
			bool intDriverAdded = false;
			
			foreach (var block in m_blocks)
			{
				var icuBlock = block as CyIcuChBlock;
				if (icuBlock != null)
				{
					icuFound = true;
					shouldConfigure |= icuBlock.ShouldConfigure;
					// Constness is the AND over all ICU blocks, so one non-constant ICU makes the
					// shared declaration non-const.
					isConfigurationConstant &= icuBlock.IsConfigurationConstant;
				}
				
				
				// Set up the internal data for the ICU only once, and right before the first non-ICU block
				// that follows the ICUs.
				if (shouldConfigure && !intDriverAdded) 
				{
					// By the time a non-ICU block is reached, every ICU block has already been
					// folded into the two flags.
					if (icuFound && !(block is CyIcuChBlock))
					{
						intDriverAdded = true;
											
						var cw = new CyCodeWriter(sb, isConfigurationConstant);
						cw.AddHeaderVarDecl("stc_mft_icu_intern_data_t", GenerateVarName("ICU_InternData"));
						
						sb.AppendLine();
					}
				}

				block.GenerateHeaderCode(sb);
			}
		}

		/// <summary>
		/// Uses the same trigger conditions as GenerateHeaderCode, so the definition appears only
		/// when the header has declared it; changing one requires changing the other.
		/// </summary>
		internal void GenerateImplCode(StringBuilder sb)
		{
			// This is needed to generate the IrqCodeCb for the ICUs.
			var icuBlocks = new List<CyIcuChBlock>();

			bool anyIcuBlocks = false;
			bool isConfigurationConstant = true;
			bool icuFound = false;
			bool intDriverAdded = false;
			
			foreach (var block in m_blocks)
			{
				var icuBlock = block as CyIcuChBlock;
				if (icuBlock != null)
				{
					icuBlocks.Add(icuBlock);
					
					icuFound = true;
					anyIcuBlocks |= icuBlock.ShouldConfigure;
					isConfigurationConstant &= icuBlock.IsConfigurationConstant;
				}
				
				if (anyIcuBlocks && !intDriverAdded)
				{
					if (icuFound && !(block is CyIcuChBlock))
					{
						intDriverAdded = true;
						
						var cw = new CyCodeWriter(sb, isConfigurationConstant);
						int longestName = 13;
						
						// Icu Internal Data
						cw.AddStructImplStart("stc_mft_icu_intern_data_t", GenerateVarName("ICU_InternData"));
						// Indexes icuBlocks 0 to 3 directly; this works only because all four ICU
						// blocks were collected before the first non-ICU block.
						for (byte n = 0; n < 4; ++n)
						{
							cw.AddStructImplValue(string.Format("pfnIcu{0}IrqCb", n), longestName,
							                      CyMftBlock.GetIrqCallbackValue(icuBlocks[n].PfnIrqCb));
						}
						cw.AddEndStruct();

						
						sb.AppendLine();
					}
				} 
				
				
				
				block.GenerateImplCode(sb);
			}
		}
		
		/// <summary>
		/// Writes one macro per pin per block. For example, Number 0 and pin "X" give "#define
		/// CyMft0_SetPinFunc_X() CYDEV_SetPinFunc__CyMft0__CyMft0_X()".
		/// </summary>
		internal void GeneratePinDefineMacros(StringBuilder sb)
		{
			sb.AppendLine("/*Pin function macros*/");
			
			foreach (var block in m_blocks)
			{
				foreach (var pin in block.GetPins())
				{
					sb.Append("#define ")
						.AppendFormat("CyMft{0}_SetPinFunc_{1}()", Number, pin)
						.Append(" ")
						.AppendFormat("CYDEV_SetPinFunc__CyMft{0}__CyMft{0}_{1}()", Number, pin)
						.AppendLine();
				}
			}
			
			sb.AppendLine();
		}
		
		/// <summary>
		/// For example, Number 2 and "ICU_InternData" give "Mft2_ICU_InternData".
		/// </summary>
		internal string GenerateVarName(string postFix)
		{
			return string.Format("Mft{0}_{1}", Number, postFix);
		}

		/// <summary>
		/// True as soon as any block needs configuration; GenerateInsts uses it to skip the whole
		/// MFT otherwise.
		/// </summary>
		internal bool ShouldConfigure
		{
			get
			{
				foreach (var block in Blocks)
				{
					if (block.ShouldConfigure)
					{
						return true;
					}
				}

				return false;
			}
		}
		
		internal IEnumerable<CyInst> GenerateInsts(CySchematic topSchematic)
		{
			var returned = new List<CyInst>();
			
			// If no instances need to be configured, we don't add the MFT or DTTIX...
			if (!ShouldConfigure) 
			{
				return returned;
			}

			// Add the MFT
			var mftName = "CyMft" + Number;
			// Always uses the latest MFT component available to the project.
			var mftCompVer = CySystemComponents.GetLatest(CySystemComponents.CompName.Mft, topSchematic.Project);

			// Create instance
			var paramValues = new Dictionary<string, string>();
			// Asks the schematic for a free HDL name in case "CyMft<n>" is already taken.
			paramValues["INSTANCE_NAME"] = topSchematic.GetAvailableHdlName(mftName);
			CyErr err;
			var mftInst = CyInst.CreateBgeInjectableInst(new CyNameBasedUUID(MFT_GUID_NAMESPACE, mftName), mftCompVer.ComponentName, new CyElabInstBindContext(ResModel.DWRMgr.GetOwningProject<LanlaToProjectPSoCExe>()), paramValues, out err);
			// The error is checked only by a debug assertion; otherwise execution continues with
			// the returned instance.
			Debug.Assert(err.IsOk);
			
			// Add DTTIX
			string unAliasedNetName;
			
			var mftTerminal = mftInst.GetTerminalByBaseName(DTTIX_TERM_NAME);
			unAliasedNetName = topSchematic.GetAvailableHdlName("CyMft" + Number + "_" + DTTIX_TERM_NAME + "_Net");
			// The net name carries the terminal's bit range, giving "<net>[left:right]" taken from
			// the terminal's full name.
			var dttixNet = new GarreTecName(string.Format("{0}[{1}:{2}]", unAliasedNetName, mftTerminal.FullName.LeftIndex, mftTerminal.FullName.RightIndex));

			mftTerminal = mftInst.GetTerminalByBaseName(IC_TERM_NAME);
			unAliasedNetName = topSchematic.GetAvailableHdlName("CyMft" + Number + "_" + IC_TERM_NAME + "_Net");
			var icNet = new GarreTecName(string.Format("{0}[{1}:{2}]", unAliasedNetName, mftTerminal.FullName.LeftIndex, mftTerminal.FullName.RightIndex));
			
			mftTerminal = mftInst.GetTerminalByBaseName(RTO_TERM_NAME);
			unAliasedNetName = topSchematic.GetAvailableHdlName("CyMft" + Number + "_" + RTO_TERM_NAME + "_Net");
			var rtoNet = new GarreTecName(string.Format("{0}[{1}:{2}]", unAliasedNetName, mftTerminal.FullName.LeftIndex, mftTerminal.FullName.RightIndex));
			
			// Connects each net to the matching MFT terminal; the blocks then get the same three
			// nets to wire their own instances.
			AddSigSegToTerminal(topSchematic, mftInst, DTTIX_TERM_NAME, dttixNet);
			AddSigSegToTerminal(topSchematic, mftInst, IC_TERM_NAME, icNet);
			AddSigSegToTerminal(topSchematic, mftInst, RTO_TERM_NAME, rtoNet);
			
			returned.Add(mftInst);
			
			foreach (var block in m_blocks)
			{
				returned.AddRange(block.GenerateInsts(topSchematic, mftInst, dttixNet, icNet, rtoNet));
			}

			return returned;
		}
		
		/// <summary>
		/// returns true if the signal segment is brand new
		/// </summary>
		internal static bool AddSigSegToTerminal(CySchematic topSchematic, CyInst inst, string termBaseName, GarreTecName sigSegName)
		{
			var addedSignal = false;
			var signal = topSchematic.GrabSignal(sigSegName.BaseName);
			if (signal.Creator == CySignalCreator.None)
			{
				signal.pvt_Acquire(CySignalCreator.Designer);
				addedSignal = true;
			}
			var sigSeg = signal.pvt_GrabSigSeg(sigSegName.CanonicalName);
			
			var terminal = inst.GetTerminalByBaseName(termBaseName);
			sigSeg.pvt_InsertTerminal(terminal);
			
			return addedSignal;
		}
		
		/// <summary>
		/// Unknown data keys give an error result; all other handling belongs to the block.
		/// </summary>
		internal CyRsltOrErr<string> GetValue(string dataKey, string propertyDisplayName)
		{
			var block = GetBlock(dataKey);
			if (block == null)
			{
				return new CyRsltOrErr<string>(new CyErr("MFT block not found: " + dataKey));
			}
			
			return block.GetValue(propertyDisplayName);
		}

		internal CyErr SetValue(string dataKey, string propertyDisplayName, string value)
		{
			var block = GetBlock(dataKey);
			if (block == null)
			{
				return new CyErr("MFT block not found: " + dataKey);
			}
			
			return block.SetValue(propertyDisplayName, value);
		}
		
		
		internal CyRsltOrErr<IEnumerable<string>> GetLegalValues(string dataKey, string propertyDisplayName)
		{
			var block = GetBlock(dataKey);
			if (block == null)
			{
				return new CyRsltOrErr<IEnumerable<string>>(new CyErr("MFT block not found: " + dataKey));
			}
			
			return block.GetLegalValues(propertyDisplayName);
		}

		/// <summary>
		/// Calls ResetValue(null) on every property of the block. The results are not checked, so
		/// Ok is returned whenever the block exists.
		/// </summary>
		internal CyErr ResetToDefaults(string dataKey)
		{
			var block = GetBlock(dataKey);
			if (block == null)
			{
				return new CyErr("MFT block not found: " + dataKey);
			}
			
			foreach (var prop in block.Properties)
			{
				prop.ResetValue(null);
			}
			
			return CyErr.Ok;
		}
	}
}
