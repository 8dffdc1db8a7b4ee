/*
 * Describes the M0S8 chip that the rest of the fitter queries. During setup it creates
 * fixed-function blocks: a boost block, analog blocks read from the placement XML, one UAB per
 * half-UAB found, and a HOD block if none exists yet. It then decides which CSD and current-DAC
 * blocks to disable from the device's removed resources. The HOD block at index 0, when it carries
 * a clock block cell, gives the clock IDs that are combined with the clock model's IDs for clock
 * placement and clock domain reports. AddClkHeader writes one clock's frequency into a header
 * dictionary as Hz, kHz and MHz entries.
 */
using System;
using System.Collections.Generic;
using System.IO;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitterPSoC.M0S8.Mapped;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using System.Xml;

namespace NorleNo.Device.FitterPSoC.M0S8.Arch
{
	abstract class CyHobtoChip : CyPkChip
	{
		#region Constructor
		/// <summary>
		/// Full constructor.
		/// </summary>
		/// <param name="chipName">The name of the chip object.</param>
		/// <param name="design">The parent design.</param>
		/// <param name="loc">The location of the chip</param>
		/// <param name="chipParams">chip specific params.</param>
		/// <param name="devNode">The device definition for the design.</param>
		protected CyHobtoChip(string chipName, DralaLix design, CyLocation loc, CyPkChipParams chipParams, ICyDcDevice devNode)
			: base(chipName, design, loc, chipParams, devNode)
		{
		}
		#endregion

        #region GenHeader

        public override string GenStbyInit(string indent)
        {
            return String.Empty;
        }

		#endregion

        /// <summary>
        /// Builds the name by appending the index, for example 2 gives "UDB_DSI2".
        /// </summary>
        public override string GetDSIBlockName(int dsi)
        {
            return "UDB_DSI" + dsi;
        }

		public override void GenerateChipDebugHeaders(Dictionary<string, string> cgDict)
		{
		}

		#region Initialize
		/// <summary>
		/// Initializes the chip object.  Finding and registering fixed resources.
		/// </summary>
		public override void Initialize()
		{
			// Fixed pins are found only after the base initialization has run.
			base.Initialize();

			FindFixedPins();
		}

		protected override void CreateBoxesFFB()
		{
			base.CreateBoxesFFB();
			CyPkFFBLocation BoostLocation = new CyPkFFBLocation(Location.ChipId, CyPkFFBLocation.FFBType.BOOST, 0);
			CreateFFB(BoostLocation, new CySortedDictionary<string, CyDSILocation>());


			CreateBoxesAnalog();
			// The HOD block is created only if no HOD entry already exists after the base and
			// analog block creation.
			if (!this.m_ffbHods.ContainsKey(CyPkFFBLocation.FFBType.HOD))
			{
				CreateFFB(new CyPkFFBLocation(Location.ChipId, CyPkFFBLocation.FFBType.HOD, 0), new CySortedDictionary<string, CyDSILocation>());
			}
		}

		private void CreateBoxesAnalog()
		{
			// Devices without analog get no analog boxes.
			if (!HasAnalog)
			{
				return;
			}

			CyErr err;
			using (Stream resourceStream = GarbeRiaFile.ReadFile(Params.AnalogPlacementFile, out err))
			{
				XmlReaderSettings settings = new XmlReaderSettings();
				settings.IgnoreComments = true;
				settings.IgnoreWhitespace = true;
				XmlReader reader = XmlReader.Create(resourceStream, settings);
				
				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element && reader.Name == "slot")
					{
						reader.GetAttribute("name");
						string location = reader.GetAttribute("location");

						// Slot locations that start with "PORT" are skipped. Each remaining
						// location is parsed into a hierarchical block location and created only
						// once per block type and index.
						if (location != null && !location.StartsWith("PORT"))
						{
							CyPkFFBLocation locationItem = CyHierarchicalFFBLocation.CreateFromString(location, Location.ChipId);
							if (!WasFFBCreated(locationItem.BlkType, locationItem.BlkId))
							{
								CreateFFB(locationItem, new CySortedDictionary<string, CyDSILocation>());
							}					
						}
					}
				}
			}

			// One UAB is created for each half-UAB index, counting up from 0 and stopping at the
			// first index with no half-UAB. For example, half-UABs 0 and 1 give UABs 0 and 1.
			for (int i = 0; WasFFBCreated(CyPkFFBLocation.FFBType.HALFUAB, i); i++)
			{
				CyPkFFBLocation location = new CyPkFFBLocation(0, CyPkFFBLocation.FFBType.UAB, i);
				CreateFFB(location, new CySortedDictionary<string, CyDSILocation>());
			}
		}

		protected override void CreateFFB(CyPkFFBLocation boxLoc, CySortedDictionary<string, CyDSILocation> dsiCon)
		{
			CyHierarchicalFFBLocation hLoc = CyHierarchicalFFBLocation.CreateFromFFBLoc(boxLoc.ChipId, boxLoc.BlkType, boxLoc.BlkId);
			// The block location is turned into a hierarchical location before the base creates
			// the box.
			base.CreateFFB(CyHierarchicalFFBLocation.TryMakeFromFFBLoc(boxLoc), dsiCon);
		}

		protected override void DisableFFB(CyPkFixedFunctionBlockBox box)
		{
			bool m0s8CsdV2 = DeviceNode != null && DeviceNode.IpBlocks.GetIPBlockInfo("m0s8csdv2").HwCount > 0;
			bool mxCsdV2 = DeviceNode != null && DeviceNode.IpBlocks.GetIPBlockInfo("mxcsdv2").HwCount > 0;
			// The CSD counts as version 2 when either CSD IP block has at least one hardware
			// instance.
			bool isV2Csd = m0s8CsdV2 || mxCsdV2;

			if (box.Location.BlkType == CyPkFFBLocation.FFBType.CSD)
			{
				bool cshifoDesign = DeviceNode != null && 
									DeviceNode.HasResource(CyDevCatRsc.CshifoTrimUser3) && 
									!IsResourceRemoved(CyDevCatRsc.CshifoTrimUser4, box.Location.BlkId);
				// A CSD box is disabled only if all three hold: it is not a version 2 CSD, its
				// CsdSpCap1 resource is removed, and it is not a shield-IFO design. A shield-IFO
				// design is one where the device has CshifoTrimUser3 and this block keeps
				// CshifoTrimUser4.
				if (!isV2Csd && IsResourceRemoved(CyDevCatRsc.CsdSpCap1, box.Location.BlkId) && !cshifoDesign)
				{
					box.SetDisabledState(CyDisabled.DISABLED);
				}
			}
			else if (box.Location.BlkType == CyPkFFBLocation.FFBType.CSIDAC7 || box.Location.BlkType == CyPkFFBLocation.FFBType.CSIDAC8)
			{
				DeviceNode.GetResource(CyDevCatRsc.CsidacGain1);
				int blkId = box.Location.BlkId;
				if (!isV2Csd)
				{
					// Without version 2, each CSD block has two current DACs that share one gain
					// resource index. CSIDAC8 takes the even slot and CSIDAC7 the odd slot, so
					// block 1 checks index 2 for CSIDAC8 and 3 for CSIDAC7.
					blkId = box.Location.BlkId * 2 + (box.Location.BlkType == CyPkFFBLocation.FFBType.CSIDAC8 ? 0 : 1);
				}

				if (IsResourceRemoved(CyDevCatRsc.CsidacGain1, blkId))
				{
					box.SetDisabledState(CyDisabled.DISABLED);
				}
			}
			else
			{
				base.DisableFFB(box);
			}
		}
		#endregion

		#region Graphical Display
		public override CyDictionary<string, CyClockPlacement> GetClockResults()
		{
			// Returns null when there is no clock model. Otherwise the HOD block's clock cell is
			// read for digital, analog and fixed-function clocks, and the first entry for each ID
			// wins.
			CyDWRMgr dwrMgr = (Chip.DB as CyPkDB).DWRMgr;
			ICyClockModel model = dwrMgr.GetResourceModel<ICyClockModel>(CyResourceType.Clock);
			if (model == null)
			{
				return null;
			}
			CyDictionary<string, CyClockPlacement> clocks = new CyDictionary<string, CyClockPlacement>();

			CyPkFixedFunctionBlockBox box = GetFFBAt(CyPkFFBLocation.FFBType.HOD, 0);
            if (box != null && box.IsCarryingCell)
			{
                CyHOBTOClockBlockCell clkCell = box.CarriedAsCell as CyHOBTOClockBlockCell;
				for (int i = 0; i < Params.NumDigitalClocks; i++)
				{
					CyHobtoClockInfo info = clkCell.GetDigitalClockInfo(i);
					if (info != null)
					{
						if (!clocks.ContainsKey(info.Id))
						{
							clocks.Add(info.Id, CyClockPlacement.Digital);
						}
					}
				}

				for (int i = 0; i < Params.NumAnalogClocks; i++)
				{
					CyHobtoClockInfo info = clkCell.GetAnalogClockInfo(i);
					if (info != null)
					{
						if (!clocks.ContainsKey(info.Id))
						{
							clocks.Add(info.Id, CyClockPlacement.Digital);
						}
					}
				}

				for (int i = 0; i < Params.ClockDistribution.FFClockCount; i++)
				{
                    CyHobtoClockInfo info = clkCell.GetFixedFunctionClockInfo(i);
					if (info != null)
					{
						if (!clocks.ContainsKey(info.Id))
						{
							clocks.Add(info.Id, CyClockPlacement.Digital);
						}
					}
				}
			}
            // Model clocks not already listed are added here. Global-scope clocks are marked
            // Digital and all others Analog.
            foreach (string id in model.ClockIDs)
			{
					if (!clocks.ContainsKey(id))
					{
						ICyClockInfoQuery query = model.GetClockInfoQueryByID(id);
						if (query.Scope == CyClockScope.Global)
						{
							clocks.Add(id, CyClockPlacement.Digital);
						}
						else
						{
							clocks.Add(id, CyClockPlacement.Analog);
						}
					}
			}
			return clocks;
		}

		public override CyDictionary<string, CyClockDomains> GetClockDomainResults()
		{
			CyDWRMgr dwrMgr = (Chip.DB as CyPkDB).DWRMgr;
			CyM0S8ClockModel model = dwrMgr.GetResourceModel<CyM0S8ClockModel>(CyResourceType.Clock);
			if (model == null)
			{
				return null;
			}
			CyDictionary<string, CyClockDomains> clocks = new CyDictionary<string, CyClockDomains>();

			CyPkFixedFunctionBlockBox box = GetFFBAt(CyPkFFBLocation.FFBType.HOD, 0);
			// Domains are OR-ed together, so an ID found in both the digital and analog lists ends
			// up Global | Regional.
			if (box != null && box.IsCarryingCell)
			{
                CyHOBTOClockBlockCell clkCell = box.CarriedAsCell as CyHOBTOClockBlockCell;
				for (int i = 0; i < Params.NumDigitalClocks; i++)
				{
					CyHobtoClockInfo info = clkCell.GetDigitalClockInfo(i);
					if (info != null)
					{
						if (!clocks.ContainsKey(info.Id))
						{
							clocks.Add(info.Id, CyClockDomains.Global);
						}
						else
						{
							clocks[info.Id] |= CyClockDomains.Global;
						}
					}
				}

				for (int i = 0; i < Params.NumAnalogClocks; i++)
				{
                    CyHobtoClockInfo info = clkCell.GetAnalogClockInfo(i);
					if (info != null)
					{
						if (!clocks.ContainsKey(info.Id))
						{
							clocks.Add(info.Id, CyClockDomains.Regional);
						}
						else
						{
							clocks[info.Id] |= CyClockDomains.Regional;
						}
					}
				}

				for (int i = 0; i < Params.ClockDistribution.FFClockCount; i++)
				{
                    CyHobtoClockInfo info = clkCell.GetFixedFunctionClockInfo(i);
					if (info != null)
					{
						if (!clocks.ContainsKey(info.Id))
						{
							clocks.Add(info.Id, CyClockDomains.FixedFunction);
						}
						else
						{
							clocks[info.Id] |= CyClockDomains.FixedFunction;
						}
					}
				}
			}

            // Model clocks not seen in the HOD block are reported as ChipWide.
            foreach (string id in model.ClockIDs)
			{
					if (!clocks.ContainsKey(id))
					{
						clocks.Add(id, CyClockDomains.ChipWide);
					}
			}
			return clocks;
		}
		#endregion

		protected void AddClkHeader(ICyHobtoClockInfoQuery clk, Dictionary<string, string> cgDict, string name, string baseName = "CLK")
		{
			// Disabled clocks add no entries. Keys look like CYDEV_{baseName}_{name}__HZ, and
			// because Dictionary.Add throws on a duplicate key, each baseName/name pair can be
			// added only once per dictionary.
			if (clk.Enabled)
			{
				CyFrequency freq = CyFrequency.PeriodToFreq(clk.ActualPeriod);

				uint hz = (uint)freq.GetFrequencyIn(CyFrequency.HZ_UNIT);
				cgDict.Add(String.Format("CYDEV_{0}_{1}__HZ", baseName, name), hz + "U");

				// Each step divides by 1000 and drops the remainder. For example, 24000000 Hz
				// gives 24000 kHz and 24 MHz, while 32768 Hz gives 32 kHz and 0 MHz.
				hz = hz / 1000;
				cgDict.Add(String.Format("CYDEV_{0}_{1}__KHZ", baseName, name), hz + "U");

				hz = hz / 1000;
				cgDict.Add(String.Format("CYDEV_{0}_{1}__MHZ", baseName, name), hz + "U");
			}

		}
	}
}
