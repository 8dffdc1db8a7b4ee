/*
 * Sorts configuration DMA transaction descriptors into six channel groups, chains them into one
 * numbered table behind per-channel setup descriptors, and emits the C source that declares that
 * table and the startup routine that loads and runs it. The constructor does all grouping and
 * numbering once, filling m_tdList, the per-channel enable flags and the first-TD ids; PrintTable,
 * PrintConfigData and PrintRoutineGuts only read that state. The generated routine programs
 * channel 0 to copy the table into TD memory, points each enabled channel at its first TD, starts
 * the copy and waits on the channels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.P35.BitStream
{
	internal class CyDmaTdList
	{
		/// <summary>
		/// Base names of emitted C arrays; the print methods build the same names from literals and
		/// append m_tableNum to each of them except the start-command array, which carries no
		/// suffix and is declared only by table 0.
		/// </summary>
		private const string TdListName = "CFG_TD_LIST";

		private const string TdAddrListName = "CFG_TD_ADDR";

		protected const string Ch1AddressData = "CH1_ADDR_DATA";

		protected const string Ch2AddressData = "CH2_ADDR_DATA";

		protected const string Ch3AddressData = "CH3_ADDR_DATA";

		protected const string Ch4AddressData = "CH4_ADDR_DATA";

		protected const string Ch5AddressData = "CH5_ADDR_DATA";

		protected const string Ch6AddressData = "CH6_ADDR_DATA";

		protected const string TdStartCmd = "DMA_TD_START_CMD";

		private readonly ICyDcDevice m_device;

		private readonly CyBlockRegMap m_regMap;

		private readonly bool m_isBigEndian;

		private readonly bool m_isPSoC5;

		private readonly List<CyDmaTd> m_tdList;

		/// <summary>
		/// Suffix on table-specific array names; table 0 alone also emits the shared start-command
		/// array, the DMA_ZERO_VAL declaration and assignment, and the PSoC5 loop counter.
		/// </summary>
		private readonly int m_tableNum;

		/// <summary>
		/// Set in SetupTds when the matching group is non-empty; a disabled channel gets no config
		/// array, setup TDs, first-TD write, wait loop or teardown line.
		/// </summary>
		private bool m_Ch1Enabled;

		private bool m_Ch2Enabled;

		private bool m_Ch3Enabled;

		private bool m_Ch4Enabled;

		private bool m_Ch5Enabled;

		private bool m_Ch6Enabled;

		/// <summary>
		/// Position in m_tdList, counted from 1 as in the "TD n" labels of PrintTable, of the
		/// channel's first descriptor; only written to the routine when the channel is enabled.
		/// </summary>
		private byte m_Ch1FirstTd;

		private byte m_Ch2FirstTd;

		private byte m_Ch3FirstTd;

		private byte m_Ch4FirstTd;

		private byte m_Ch5FirstTd;

		private byte m_Ch6FirstTd;

		/// <summary>
		/// Selects 254 instead of 255 as the end-of-chain NextTd value and makes PrintDmaTeardown
		/// return nothing.
		/// </summary>
		private readonly bool m_hasAutoChannelDisable;

		/// <summary>
		/// Always false, so PrintWhileLoops polls every enabled channel's status register instead
		/// of a single PHUB bit.
		/// </summary>
		public bool HasDmaIdleFlag
		{
			get
			{
                return false;
			}
		}

		public int TdCount
		{
			get
			{
				return m_tdList.Count;
			}
		}

		/// <summary>
		/// Builds the whole table here. With more than 110 input TDs it reports an internal error
		/// and returns before m_hasAutoChannelDisable and m_tdList are assigned.
		/// </summary>
		public CyDmaTdList(bool isBigEndian, bool isPSoC5, ICyDcDevice device, IDictionary<string, uint> eccSections, int tableNum,
            ICollection<CyDmaTd> tds)
		{
			m_regMap = device.RegisterMap;
			m_isBigEndian = isBigEndian;
			m_isPSoC5 = isPSoC5;
			m_device = device;
			m_tableNum = tableNum;
			// The cap keeps TD numbers within a byte: at most 12 setup TDs plus 110 inputs occupy
			// positions 1 to 122, so the next-free value peaks at 123, below the 254 end marker.
			if (tds.Count > 110)
			{
                var msgMgr = CyFitter.DsFitMsgMgr;
                var app = CyApp.GetCurrentApp();
              
                pft.InternalError(msgMgr, app.ExecutableName, "TD list exceeds max size");
                return;
			}
            // Assigned before SetupTds runs because SetupTds reads it to choose the end-of-chain
            // value.
            m_hasAutoChannelDisable = true;
			m_tdList = SetupTds(tds, eccSections);
		}

		/// <summary>
		/// Returns the final order, all setup TDs first and then groups ch1 to ch6, with NextTd
		/// links set by AddTds; also fills the enable flags and first-TD fields as side effects.
		/// </summary>
		private List<CyDmaTd> SetupTds(IEnumerable<CyDmaTd> tds, IDictionary<string, uint> eccSections)
		{
			List<CyDmaTd> setupTds = new List<CyDmaTd>();
			List<CyDmaTd> ch1Tds = new List<CyDmaTd>();
			List<CyDmaTd> ch2Tds = new List<CyDmaTd>();
			List<CyDmaTd> ch3Tds = new List<CyDmaTd>();
			List<CyDmaTd> ch4Tds = new List<CyDmaTd>();
			List<CyDmaTd> ch5Tds = new List<CyDmaTd>();
			List<CyDmaTd> ch6Tds = new List<CyDmaTd>();
			CyBlockInst clkDist = m_regMap.GetBlockByName("CLKDIST");
			foreach (CyDmaTd item in tds)
			{
				// Non-memcpy TDs go to channel 1 or 2, memcpy TDs whose DstDefineAddress is a key
				// of eccSections to 5 or 6, and the remaining memcpy TDs to 3 or 4; within each
				// pair the lower channel takes destinations whose high half matches CLKDIST.
				if (!item.IsMemCpy)
				{
					// The shift keeps bits 16 to 31 of the CLKDIST address; for 0x12345678 the
					// comparison value is 0x1234.
					if (item.DstAddrHigh == (ushort)((long)clkDist.Address >> 16))
					{
						ch1Tds.Add(item);
					}
					else
					{
						ch2Tds.Add(item);
					}
				}
                else if (eccSections.ContainsKey(item.DstDefineAddress))
                {
					if (item.DstAddrHigh == (ushort)((long)clkDist.Address >> 16))
					{
						ch5Tds.Add(item);
					}
					else
					{
						ch6Tds.Add(item);
					}
                }
                else if (item.DstAddrHigh == (ushort)((long)clkDist.Address >> 16))
				{
					ch3Tds.Add(item);
				}
				else
				{
					ch4Tds.Add(item);
				}
			}
			// These flags must be set before the setup TDs below, which are created only for
			// enabled channels.
			m_Ch1Enabled = ch1Tds.Count != 0;
			m_Ch2Enabled = ch2Tds.Count != 0;
			m_Ch3Enabled = ch3Tds.Count != 0;
			m_Ch4Enabled = ch4Tds.Count != 0;
			m_Ch5Enabled = ch5Tds.Count != 0;
			m_Ch6Enabled = ch6Tds.Count != 0;
			{
				CyBlockInst phub = m_regMap.GetBlockByName("PHUB");
				{
                    NorleNo.Common.Base.CyBlockElement ch1Cfg0 = phub.GetBlockByName("CFGMEM1").GetElementByName("CFG0");
					{
                        NorleNo.Common.Base.CyBlockElement ch2Cfg0 = phub.GetBlockByName("CFGMEM2").GetElementByName("CFG0");
						{
                            NorleNo.Common.Base.CyBlockElement ch3Cfg0 = phub.GetBlockByName("CFGMEM3").GetElementByName("CFG0");
							{
                                NorleNo.Common.Base.CyBlockElement ch4Cfg0 = phub.GetBlockByName("CFGMEM4").GetElementByName("CFG0");
								{
                                    NorleNo.Common.Base.CyBlockElement ch5Cfg0 = phub.GetBlockByName("CFGMEM5").GetElementByName("CFG0");
									{
                                        NorleNo.Common.Base.CyBlockElement ch6Cfg0 = phub.GetBlockByName("CFGMEM6").GetElementByName("CFG0");
										if (m_Ch1Enabled)
										{
											// Per enabled channel, a TD copies the 8-byte
											// CHn_ADDR_DATA array into PHUB CFGMEMn CFG0; 8
											// matches the length of the arrays built by
											// GenerateBaseAddrDataString.
											setupTds.Add(new CyDmaTd(m_regMap, m_isBigEndian, "CH1_ADDR_DATA" + m_tableNum, ch1Cfg0.DefineAddress, 8, true));
										}
										if (m_Ch2Enabled)
										{
											setupTds.Add(new CyDmaTd(m_regMap, m_isBigEndian, "CH2_ADDR_DATA" + m_tableNum, ch2Cfg0.DefineAddress, 8, true));
										}
										if (m_Ch3Enabled)
										{
											setupTds.Add(new CyDmaTd(m_regMap, m_isBigEndian, "CH3_ADDR_DATA" + m_tableNum, ch3Cfg0.DefineAddress, 8, true));
										}
										if (m_Ch4Enabled)
										{
											setupTds.Add(new CyDmaTd(m_regMap, m_isBigEndian, "CH4_ADDR_DATA" + m_tableNum, ch4Cfg0.DefineAddress, 8, true));
										}
										if (m_Ch5Enabled)
										{
											setupTds.Add(new CyDmaTd(m_regMap, m_isBigEndian, "CH5_ADDR_DATA" + m_tableNum, ch5Cfg0.DefineAddress, 8, true));
										}
										if (m_Ch6Enabled)
										{
											setupTds.Add(new CyDmaTd(m_regMap, m_isBigEndian, "CH6_ADDR_DATA" + m_tableNum, ch6Cfg0.DefineAddress, 8, true));
										}
                                        NorleNo.Common.Base.CyBlockElement ch1BasicCfg = phub.GetBlockByName("CH1").GetElementByName("BASIC_CFG");
										{
                                            NorleNo.Common.Base.CyBlockElement ch2BasicCfg = phub.GetBlockByName("CH2").GetElementByName("BASIC_CFG");
											{
                                                NorleNo.Common.Base.CyBlockElement ch3BasicCfg = phub.GetBlockByName("CH3").GetElementByName("BASIC_CFG");
												{
                                                    NorleNo.Common.Base.CyBlockElement ch4BasicCfg = phub.GetBlockByName("CH4").GetElementByName("BASIC_CFG");
													{
                                                        NorleNo.Common.Base.CyBlockElement ch5BasicCfg = phub.GetBlockByName("CH5").GetElementByName("BASIC_CFG");
														{
                                                            NorleNo.Common.Base.CyBlockElement ch6BasicCfg = phub.GetBlockByName("CH6").GetElementByName("BASIC_CFG");
															if (m_Ch1Enabled)
															{
                                                                // Then, per enabled channel, a TD copies the 5-byte
                                                                // start-command array into CHn BASIC_CFG; all CFGMEM
                                                                // writes come before any BASIC_CFG write in the
                                                                // chain.
                                                                setupTds.Add(new CyDmaTd(m_regMap, m_isBigEndian, "DMA_TD_START_CMD", ch1BasicCfg.DefineAddress, 5, true));
															}
															if (m_Ch2Enabled)
															{
                                                                setupTds.Add(new CyDmaTd(m_regMap, m_isBigEndian, "DMA_TD_START_CMD", ch2BasicCfg.DefineAddress, 5, true));
															}
															if (m_Ch3Enabled)
															{
                                                                setupTds.Add(new CyDmaTd(m_regMap, m_isBigEndian, "DMA_TD_START_CMD", ch3BasicCfg.DefineAddress, 5, true));
															}
															if (m_Ch4Enabled)
															{
                                                                setupTds.Add(new CyDmaTd(m_regMap, m_isBigEndian, "DMA_TD_START_CMD", ch4BasicCfg.DefineAddress, 5, true));
															}
															if (m_Ch5Enabled)
															{
                                                                setupTds.Add(new CyDmaTd(m_regMap, m_isBigEndian, "DMA_TD_START_CMD", ch5BasicCfg.DefineAddress, 5, true));
															}
															if (m_Ch6Enabled)
															{
                                                                setupTds.Add(new CyDmaTd(m_regMap, m_isBigEndian, "DMA_TD_START_CMD", ch6BasicCfg.DefineAddress, 5, true));
															}
															// Written into the last TD of each group instead of
															// a successor position, ending that channel's chain.
															byte finalNextTd = (byte)(m_hasAutoChannelDisable ? 254 : 255);
															{
																List<CyDmaTd> result = new List<CyDmaTd>();
																// Each call returns the next free position, which
																// becomes the following group's first TD. Example:
																// one enabled channel with 3 TDs gives 2 setup TDs
																// at positions 1 and 2, so m_Ch1FirstTd is 3, its
																// TDs sit at 3 to 5, and the later fields all hold 6
																// but are never emitted.
																m_Ch1FirstTd = AddTds(result, setupTds, 1, finalNextTd);
																m_Ch2FirstTd = AddTds(result, ch1Tds, m_Ch1FirstTd, finalNextTd);
																m_Ch3FirstTd = AddTds(result, ch2Tds, m_Ch2FirstTd, finalNextTd);
																m_Ch4FirstTd = AddTds(result, ch3Tds, m_Ch3FirstTd, finalNextTd);
																m_Ch5FirstTd = AddTds(result, ch4Tds, m_Ch4FirstTd, finalNextTd);
																m_Ch6FirstTd = AddTds(result, ch5Tds, m_Ch5FirstTd, finalNextTd);
																AddTds(result, ch6Tds, m_Ch6FirstTd, finalNextTd);
																return result;
															}
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Appends tdList to collection and links each item to the next position; the walk starts
		/// from firstTdId, the position the first item will occupy.
		/// </summary>
		private static byte AddTds(ICollection<CyDmaTd> collection, IEnumerable<CyDmaTd> tdList, byte firstTdId, byte finalNextTdValue)
		{
			byte tdId = firstTdId;
			CyDmaTd lastTd = null;
			foreach (CyDmaTd tgtItm in tdList)
			{
				// Incrementing before assigning gives each item the position of its successor; the
				// item at position 1 gets NextTd 2.
				tdId++;
				tgtItm.NextTd = tdId;
				collection.Add(tgtItm);
				lastTd = tgtItm;
			}
			// The last item's link is replaced by the end marker; an empty tdList leaves
			// everything untouched.
			if (lastTd != null)
			{
				lastTd.NextTd = finalNextTdValue;
			}
			// One past the last added position, or firstTdId unchanged when tdList was empty.
			return tdId;
		}

		/// <summary>
		/// Emits the CFG_TD_LIST array, one entry per TD in chain order, and for PSoC5 a parallel
		/// CFG_TD_ADDR array holding each TD's source address.
		/// </summary>
		public string PrintTable(bool adjustForPsoc5, string indent)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append(indent);
			stringBuilder.AppendLine("/* This table holds all of the initialization data necessary for the DMA").Append(indent).AppendLine("   process to transfer data from the source location to the destination. */");
			if (adjustForPsoc5)
			{
				stringBuilder.Append(indent).AppendLine("/* Source addresses can be relocated, but only when in 32bit addresses.").Append(indent).AppendLine("   Because the standard TD table only has 16bit addresses, we generate a")
					.Append(indent)
					.AppendFormat("   separate {0} table for the source addresses that supports 32bit", "CFG_TD_ADDR")
					.AppendLine()
					.Append(indent)
					.AppendLine("   addresses. */");
			}
			stringBuilder.Append(indent);
			stringBuilder.AppendFormat("DMAINITSEC static const struct td_t CYCODE {0}[] = {{", "CFG_TD_LIST" + m_tableNum);
			// The column header comes from the first TD only, and is skipped for an empty table.
			if (m_tdList.Count != 0)
			{
				stringBuilder.AppendLine().Append(indent).Append("\t/* ");
				stringBuilder.Append(m_tdList[0].Header());
				stringBuilder.Append(" */");
			}
			for (int i = 0; i < m_tdList.Count; i++)
			{
				CyDmaTd cyDmaTd = m_tdList[i];
				stringBuilder.Append(cyDmaTd.Print(indent + "\t", adjustForPsoc5));
				// Labels count from 1, matching the positions AddTds assigned, since position 0 is
				// channel 0's own TD in the routine.
				stringBuilder.AppendFormat("\t/* TD {0} */", i + 1);
			}
			stringBuilder.AppendLine().Append(indent).AppendLine("};")
				.AppendLine();
			if (adjustForPsoc5)
			{
				stringBuilder.Append(indent).AppendLine("/* Source addresses can be relocated, but only when in 32bit addresses.").Append(indent).AppendLine("   Because the standard TD table only has 16bit addresses, we generate a")
					.Append(indent)
					.AppendLine("   separate table for the source addresses that does use 32bit addresses. This")
					.Append(indent)
					.AppendFormat("   table will be re-merged with the corresponding {0} table during", "CFG_TD_LIST")
					.AppendLine()
					.Append(indent)
					.AppendLine("   initialization. */")
					.Append(indent)
					.AppendFormat("static const void * const {0}[] = {{", "CFG_TD_ADDR" + m_tableNum);
				for (int j = 0; j < m_tdList.Count; j++)
				{
					CyDmaTd cyDmaTd2 = m_tdList[j];
					stringBuilder.AppendLine();
					// A TD without a source define prints its numeric address as eight hex digits;
					// SrcAddr 0x1234 becomes 0x00001234u.
					string srcAddress = cyDmaTd2.SrcDefineAddress ?? string.Format("0x{0:X8}u", cyDmaTd2.SrcAddr);
					stringBuilder.AppendFormat("{0}\t(const void *)({1}),\t/* TD {2} */", indent, srcAddress, j + 1);
				}
				stringBuilder.AppendLine().Append(indent).AppendLine("};")
					.AppendLine();
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Emits the per-channel CFGMEM byte arrays and, for table 0 with declareZero, the
		/// DMA_ZERO_VAL declaration that PrintRoutineGuts assigns when its own flag is set.
		/// </summary>
		public string PrintConfigData(string indent, bool declareZero)
		{
			CyBlockInst clkDist = m_regMap.GetBlockByName("CLKDIST");
			CyBlockInst ucfg = m_regMap.GetBlockByName("UCFG");
			CyBlockElement sram;
			CyBlockInst flash;
			CyBlockInst ecc;
            // PSoC5 and other devices name the SRAM, flash and ECC regions differently; SRAM is an
            // element on PSoC5 and a block otherwise.
            if (m_isPSoC5)
			{
                sram = m_regMap.GetElementByFullName("SRAM_DATA");
				flash = m_regMap.GetBlockByName("FLASH");
                ecc = m_regMap.GetBlockByName("FLSECC");
			}
			else
			{
				sram = m_regMap.GetBlockByName("SRAM");
				flash = m_regMap.GetBlockByName("FLS");
				ecc = m_regMap.GetBlockByName("ECC");
			}
			// The pairs mirror the grouping in SetupTds: channels 1, 3 and 5 use CLKDIST as
			// destination, 2, 4 and 6 use UCFG, with SRAM, flash and ECC as sources.
			string ch1Data = GenerateBaseAddrDataString(clkDist, sram, (byte)1);
			string ch2Data = GenerateBaseAddrDataString(ucfg, sram, (byte)1);
			string ch3Data = GenerateBaseAddrDataString(clkDist, flash, (byte)1);
			string ch4Data = GenerateBaseAddrDataString(ucfg, flash, (byte)1);
			string ch5Data = GenerateBaseAddrDataString(clkDist, ecc, (byte)1);
			string ch6Data = GenerateBaseAddrDataString(ucfg, ecc, (byte)1);
			StringBuilder stringBuilder = new StringBuilder();
			PrintConfigArrays(stringBuilder, ch1Data, ch2Data, ch3Data, ch4Data, ch5Data, ch6Data, indent);
			if (m_tableNum == 0 && declareZero)
			{
                stringBuilder.AppendFormat("\t{1} static uint32 CYXDATA {0};", "DMA_ZERO_VAL", "CYALIGNED").AppendLine()
					.AppendLine();

			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Returns an empty string when m_hasAutoChannelDisable is set; otherwise writes zero to
		/// BASIC_CFG of channel 0 and each enabled channel.
		/// </summary>
		private string PrintDmaTeardown()
		{
			if (m_hasAutoChannelDisable)
			{
				return string.Empty;
			}
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("\t/* DMA initialization is complete, disable all channels */");
			stringBuilder.Append("\tCY_SET_REG8((void CYXDATA *)").Append("CYREG_PHUB_CH0_BASIC_CFG")
				.Append(", 0x00u);")
				.Append("\n");
			if (m_Ch1Enabled)
			{
				stringBuilder.Append("\tCY_SET_REG8((void CYXDATA *)").Append("CYREG_PHUB_CH1_BASIC_CFG")
					.Append(", 0x00u);")
					.Append("\n");
			}
			if (m_Ch2Enabled)
			{
				stringBuilder.Append("\tCY_SET_REG8((void CYXDATA *)").Append("CYREG_PHUB_CH2_BASIC_CFG")
					.Append(", 0x00u);")
					.Append("\n");
			}
			if (m_Ch3Enabled)
			{
				stringBuilder.Append("\tCY_SET_REG8((void CYXDATA *)").Append("CYREG_PHUB_CH3_BASIC_CFG")
					.Append(", 0x00u);")
					.Append("\n");
			}
			if (m_Ch4Enabled)
			{
				stringBuilder.Append("\tCY_SET_REG8((void CYXDATA *)").Append("CYREG_PHUB_CH4_BASIC_CFG")
					.Append(", 0x00u);")
					.Append("\n");
			}
			if (m_Ch5Enabled)
			{
				stringBuilder.Append("\tCY_SET_REG8((void CYXDATA *)").Append("CYREG_PHUB_CH5_BASIC_CFG")
					.Append(", 0x00u);")
					.Append("\n");
			}
			if (m_Ch6Enabled)
			{
				stringBuilder.Append("\tCY_SET_REG8((void CYXDATA *)").Append("CYREG_PHUB_CH6_BASIC_CFG")
					.Append(", 0x00u);")
					.Append("\n");
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Writes one named byte array per enabled channel; channelFormat adds a heading whose {2}
		/// is the channel number, while format alone is used for the start-command array.
		/// </summary>
		private void PrintConfigArrays(StringBuilder ret, string ch1_AddrDataString, string ch2_AddrDataString, string ch3_AddrDataString,
			string ch4_AddrDataString, string ch5_AddrDataString, string ch6_AddrDataString, string indent)
		{
			string format = Environment.NewLine + indent + "DMAINITSEC static const uint8 CYCODE {0}[] = {1};" + Environment.NewLine + Environment.NewLine;
			string channelFormat = indent + "/* PHUB_CH{2}_CFGMEM_CFG0/1 initialization data */" + format;
			if (m_Ch1Enabled)
			{
				ret.AppendFormat(channelFormat, "CH1_ADDR_DATA" + m_tableNum, ch1_AddrDataString, 1);
			}
			if (m_Ch2Enabled)
			{
				ret.AppendFormat(channelFormat, "CH2_ADDR_DATA" + m_tableNum, ch2_AddrDataString, 2);
			}
			if (m_Ch3Enabled)
			{
				ret.AppendFormat(channelFormat, "CH3_ADDR_DATA" + m_tableNum, ch3_AddrDataString, 3);
			}
			if (m_Ch4Enabled)
			{
				ret.AppendFormat(channelFormat, "CH4_ADDR_DATA" + m_tableNum, ch4_AddrDataString, 4);
			}
			if (m_Ch5Enabled)
			{
				ret.AppendFormat(channelFormat, "CH5_ADDR_DATA" + m_tableNum, ch5_AddrDataString, 5);
			}
			if (m_Ch6Enabled)
			{
				ret.AppendFormat(channelFormat, "CH6_ADDR_DATA" + m_tableNum, ch6_AddrDataString, 6);
			}
			// The start-command array has no table suffix, so only table 0 declares it and every
			// table's BASIC_CFG TDs read that one copy.
			if (m_tableNum == 0)
			{
				ret.Append(indent).Append("/* Initialization data for each DMA channel's TD registers */").AppendFormat(format, "DMA_TD_START_CMD", "{ 0x01u, 0x00u, 0x00u, 0x00u, 0x01u }")
					;
			}
		}

		/// <summary>
		/// Builds eight bytes: burstCnt, three zeros, then bits 16 to 23 and 24 to 31 of src
		/// followed by the same two bytes of dst. For a src Address of 0x12345678 the fifth and
		/// sixth bytes are 0x34u and 0x12u.
		/// </summary>
		private static string GenerateBaseAddrDataString(CyBlockElement dst, CyBlockElement src, byte burstCnt)
		{
			return string.Format("{{ 0x{0:X2}u, 0x00u, 0x00u, 0x00u, 0x{1:X2}u, 0x{2:X2}u, 0x{3:X2}u, 0x{4:X2}u }}", burstCnt, (byte)(src.Address >> 16), (byte)(src.Address >> 24),
				(byte)(dst.Address >> 16), (byte)(dst.Address >> 24));
		}

		/// <summary>
		/// Emits busy-wait loops on bit 0 of BASIC_STATUS for channel 0 and each enabled channel,
		/// followed by a blank line.
		/// </summary>
		private string PrintWhileLoops()
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.AppendLine("\t/* Wait for all DMA transfers to complete */");
			if (HasDmaIdleFlag)
			{
                stringBuilder.Append("\twhile (0u != (CY_GET_REG8((void CYXDATA *)(CYREG_PHUB_CFG+3u)) & 0x10u)){}\n\n");
			}
			else
			{
				stringBuilder.Append("\twhile(0u != (CY_GET_REG8((void CYXDATA *)").Append("CYREG_PHUB_CH0_BASIC_STATUS")
					.Append(") & 0x01u)){}")
					.Append("\n");
				if (m_Ch1Enabled)
				{
					stringBuilder.Append("\twhile(0u != (CY_GET_REG8((void CYXDATA *)").Append("CYREG_PHUB_CH1_BASIC_STATUS")
						.Append(") & 0x01u)){}")
						.Append("\n");
				}
				if (m_Ch2Enabled)
				{
					stringBuilder.Append("\twhile(0u != (CY_GET_REG8((void CYXDATA *)").Append("CYREG_PHUB_CH2_BASIC_STATUS")
						.Append(") & 0x01u)){}")
						.Append("\n");
				}
				if (m_Ch3Enabled)
				{
					stringBuilder.Append("\twhile(0u != (CY_GET_REG8((void CYXDATA *)").Append("CYREG_PHUB_CH3_BASIC_STATUS")
						.Append(") & 0x01u)){}")
						.Append("\n");
				}
				if (m_Ch4Enabled)
				{
					stringBuilder.Append("\twhile(0u != (CY_GET_REG8((void CYXDATA *)").Append("CYREG_PHUB_CH4_BASIC_STATUS")
						.Append(") & 0x01u)){}")
						.Append("\n");
				}
				if (m_Ch5Enabled)
				{
					stringBuilder.Append("\twhile(0u != (CY_GET_REG8((void CYXDATA *)").Append("CYREG_PHUB_CH5_BASIC_STATUS")
						.Append(") & 0x01u)){}")
						.Append("\n");
				}
				if (m_Ch6Enabled)
				{
					stringBuilder.Append("\twhile(0u != (CY_GET_REG8((void CYXDATA *)").Append("CYREG_PHUB_CH6_BASIC_STATUS")
						.Append(") & 0x01u)){}")
						.Append("\n");
				}
				stringBuilder.Append("\n");
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Emits the body of the startup routine; it relies on SetupTds having filled TdCount, the
		/// enable flags and the first-TD fields.
		/// </summary>
		public string PrintRoutineGuts(bool defineZero)
		{
			StringBuilder stringBuilder = new StringBuilder();
			// Flags are 0xA3 for big-endian and 0x23 otherwise; on PSoC5 the mask clears bit 5,
			// giving 0x83 or 0x03.
			byte tdFlags = (byte)(m_isBigEndian ? 163 : 35);
			if (m_isPSoC5)
			{
				if (m_tableNum == 0)
				{
					stringBuilder.Append("\n\tuint32 i;\n\n");
				}
				tdFlags = (byte)(tdFlags & 0xDF);
			}
			string srcHighAddr;
			if (m_isPSoC5)
			{
                srcHighAddr = string.Format("(uint16)({0} >> 16)", "CYDEV_FLASH_BASE");
			}
			else
			{
				srcHighAddr = string.Format("(uint16)({0} >> 16)", "CYDEV_FLS_BASE");
			}
			string dstHighAddr = string.Format("(uint16)({0} >> 16)", "CYDEV_PHUB_TDMEM1_BASE");
			// Starts at 1, which is odd, so the burst count written to CFGMEM0 is 16.
			byte burstCount = 1;
			if (burstCount % 2 != 0)
			{
				burstCount = 16;
			}
			// Same condition as the declaration in PrintConfigData; both calls need matching flags
			// so the variable is declared exactly when assigned.
			if (m_tableNum == 0 && defineZero)
			{
                stringBuilder.AppendFormat("\t{0} = 0u;", "DMA_ZERO_VAL")
					.AppendLine();
			}
			// Sets up channel 0 to copy TdCount*8 bytes from CFG_TD_LIST into TDMEM1 and link to
			// TD 1, where the setup TDs begin. Placeholders: {0} burst, {1} TD flags, {2} TdCount,
			// {3} table number, {4} and {5} source and destination high halves.
			stringBuilder.AppendFormat("\tCY_SET_REG8((void CYXDATA *)" + "CYREG_PHUB_CFGMEM0_CFG0" + ", 0x{0:X2}u);" +
                "\t/* set burstcnt */\r\n" +
                "\tCY_SET_REG8((void CYXDATA *)" + "CYREG_PHUB_CH0_BASIC_CFG" + ", 0x01u);" + "\t/* enable ch0 */\r\n" +
                "\tCY_SET_REG8((void CYXDATA *)(" + "CYREG_PHUB_CH0_BASIC_STATUS" + "+1u), 0x00u);\t/* set first TD to 0 */\r\n" +
                "\tCY_SET_REG16((void CYXDATA *)" + "CYREG_PHUB_TDMEM0_ORIG_TD0" + ", {2}u*8u);" + "\t/* transfer size */\r\n" +
                "\tCY_SET_REG8((void CYXDATA *)(" + "CYREG_PHUB_TDMEM0_ORIG_TD0" + "+2u), 0x01u);\t/* set next TD to 1 */\r\n" +
                "\tCY_SET_REG8((void CYXDATA *)(" + "CYREG_PHUB_TDMEM0_ORIG_TD0" + "+3u), 0x{1:X2}u);" + "\t/* set TD flags */\r\n" +
                "\tCY_SET_REG16((void CYXDATA *)" + "CYREG_PHUB_TDMEM0_ORIG_TD1" + ", (uint16)((uint32)" + "CFG_TD_LIST{3}" + " " +
					"& 0x0000FFFFu)" + ");\t" + "/* set td0's src addr */\r\n" +
                "\tCY_SET_REG16((void CYXDATA *)(" + "CYREG_PHUB_TDMEM0_ORIG_TD1" + "+2u), " + "CYDEV_PHUB_TDMEM1_BASE" + ");" +
					"\t" + "/* set td0's dst addr */\r\n" +
                "\tCY_SET_REG16((void CYXDATA *)" + "CYREG_PHUB_CFGMEM0_CFG1" + ", {4});\t" +
                "/* set ch0's src high addr */\r\n" +
                "\tCY_SET_REG16((void CYXDATA *)(" + "CYREG_PHUB_CFGMEM0_CFG1" + "+2u), {5});\t" +
					"/* set ch0's dst high addr */\r\n", burstCount, tdFlags, TdCount, m_tableNum, srcHighAddr, dstHighAddr);
			// Each write puts the channel's first-TD position in both hex and decimal; argument 0
			// is not referenced by the format.
			if (m_Ch1Enabled)
			{
                stringBuilder.AppendFormat("\tCY_SET_REG8((void CYXDATA *)(CYREG_PHUB_CH1_BASIC_STATUS+1u), 0x{1:X2}u);\t/* ch1 first TD: {1} */\n", 1, m_Ch1FirstTd);
			}
			if (m_Ch2Enabled)
			{
				stringBuilder.AppendFormat("\tCY_SET_REG8((void CYXDATA *)(CYREG_PHUB_CH2_BASIC_STATUS+1u), 0x{1:X2}u);\t/* ch2 first TD: {1} */\n", 2, m_Ch2FirstTd);
			}
			if (m_Ch3Enabled)
			{
				stringBuilder.AppendFormat("\tCY_SET_REG8((void CYXDATA *)(CYREG_PHUB_CH3_BASIC_STATUS+1u), 0x{1:X2}u);\t/* ch3 first TD: {1} */\n", 3, m_Ch3FirstTd);
			}
			if (m_Ch4Enabled)
			{
				stringBuilder.AppendFormat("\tCY_SET_REG8((void CYXDATA *)(CYREG_PHUB_CH4_BASIC_STATUS+1u), 0x{1:X2}u);\t/* ch4 first TD: {1} */\n", 4, m_Ch4FirstTd);
			}
			if (m_Ch5Enabled)
			{
				stringBuilder.AppendFormat("\tCY_SET_REG8((void CYXDATA *)(CYREG_PHUB_CH5_BASIC_STATUS+1u), 0x{1:X2}u);\t/* ch5 first TD: {1} */\n", 5, m_Ch5FirstTd);
			}
			if (m_Ch6Enabled)
			{
				stringBuilder.AppendFormat("\tCY_SET_REG8((void CYXDATA *)(CYREG_PHUB_CH6_BASIC_STATUS+1u), 0x{1:X2}u);\t/* ch6 first TD: {1} */\n", 6, m_Ch6FirstTd);
			}
            // Requests channel 0 between two memory barriers, so the register writes above land
            // before the transfer starts.
            stringBuilder.Append("\r\n" +
                "\tCY_CFG_MEMORY_BARRIER();\r\n" +
                "\tCY_SET_REG8((void CYXDATA *)CYREG_PHUB_CH0_ACTION, 0x01u); /* cpu_req */\r\n" +
                "\tCY_CFG_MEMORY_BARRIER();\r\n\r\n");
			// On PSoC5 the table is copied twice: first as built, then, once TD0's size reads
			// zero, each TD's source field in TDMEM1 is overwritten with the low 16 bits of its
			// CFG_TD_ADDR entry and channel 0 is requested again.
			if (m_isPSoC5)
			{
				stringBuilder.AppendLine("\t/* Wait for TDs to be copied into TDMEM */");
				stringBuilder.AppendLine("\twhile (CY_GET_REG16((void CYXDATA *)CYREG_PHUB_TDMEM0_ORIG_TD0) != 0u) { }");
				stringBuilder.AppendFormat("\r\n\t/* Recombine TD source table (CFG_TD_ADDR{2}) with full TD table (CFG_TD_LIST{2}) */\r\n\tfor (i = 0u; i < {0}u; i++)\r\n\t{{\r\n\t\tCY_SET_REG16((void CYXDATA *)(CYREG_PHUB_TDMEM1_ORIG_TD1 + (sizeof(struct td_t)*i)), (uint16)(uint32){1}{2}[i]);\r\n\t}}\r\n\r\n\tCY_CFG_MEMORY_BARRIER();\r\n\tCY_SET_REG8((void CYXDATA *)CYREG_PHUB_CH0_ACTION, 0x01u); /* cpu_req */\r\n\tCY_CFG_MEMORY_BARRIER();\r\n\r\n", TdCount, "CFG_TD_ADDR", m_tableNum);
			}
			// Teardown follows the waits so channels are disabled only after their transfers
			// finish; it is empty while m_hasAutoChannelDisable is set.
			stringBuilder.Append(PrintWhileLoops());
			stringBuilder.Append(PrintDmaTeardown());
			return stringBuilder.ToString();
		}
	}
}
