/*
 * Builds and holds the device-viewer layout for one chip. The constructor copies grid sizes from
 * the chip parameters and then calls CreateChip. CreateChip sizes the drawing from switch patterns
 * and calls CreateFFBs, which places pins and fixed-function, DRQ and interrupt blocks. It then
 * calls CreateUdbArray, which fills grids of UDBs, horizontal switch boxes, HV switch boxes and
 * vertical channels. UpdateWithBuildResults walks the same grids to attach chip resources and
 * gather nets. ToggleSelection and AllShapes visit every stored shape, skipping grid cells that
 * were never created and so stay null.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Resources;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
	/// <summary>
	/// Diagram element
	/// </summary>
	internal class CyDvChip
	{
		#region Constructors

		/// <summary>
		/// Constructor for ChipShape
		/// </summary>
		/// <param name="model">The Device MOdel</param>
		/// <param name="chip">The chip that this chip shape will represent</param>
		public CyDvChip(CyDeviceModel model, CyPkChip chip)
		{
		    // Kept so later calls can ask whether the device has a P3_DMA block, which decides the
		    // bottom gap count and whether the DRQ block is updated.
		    Device = model.DWRMgr.SelectedDevice;
			RowsInChop = chip.Params.UDBRowsInChop;
			// The grid is as wide as the larger of the UDB and DSI column counts. Shapes are
			// placed only at j >= ColsInChop minus their own count, so the narrower kind leaves
			// its leftmost cells empty.
			ColsInChop = Math.Max(chip.Params.UDBColumnsInChop, chip.Params.NumDSIColumns);
			RowsInWound = chip.Params.UDBRowsInWound;
			ColsInWound = chip.Params.UDBColumnsInWound;

			// CreateChip reads the four grid-size fields, so they must be set before this call.
			CreateChip(model, chip);
		}

		private void CreateChip(CyDeviceModel model, CyPkChip chip)
		{
			// calculate the block item bounds
			float arWidth;
			float arSpan;
			float hcWidth;
			float hvHeight;
			float hvWidth;

			// All array sizes come from switch-pattern jack counts. Without DSI rows the array
			// area is a fixed 240 wide and 0 tall, and every other size is zero.
			if (chip.Params.NumDSIRows > 0)
			{
			    // A sample horizontal pattern sets the width of every HC column: the top DSI
			    // switch when that row is used, otherwise the UDB switch at (1, 0).
			    CySwitchPattern udbSwPattern;
			    if (chip.Params.UsesTopDSIRow)
			    {
				    udbSwPattern = chip.GetDsiSwitchAt(0, 0).SwitchPattern;
			    }
			    else
			    {
				    udbSwPattern = chip.GetUdbSwitchAt(1, 0).SwitchPattern;
			    }

			    // Null when the chip has no UDB columns; the HV sizes below are then meant to fall
			    // to zero.
			    CySwitchPattern hvSwPattern = chip.Params.UDBColumnsInChop > 0
				                                  ? chip.GetHVSwitchAt(new CyPkHVSwitchLocation(0, 0, 0, 0)).
					                                    SwitchPattern
				                                  : null;

			    // Each M jack takes 3 units plus a 30 unit margin, so 40 jacks give 150.
			    hcWidth = udbSwPattern.NumMJacks * 3.0f + 30.0f;

			    // Two sets of M jacks are drawn side by side, so 20 jacks give 20*2*3+30 = 150.
			    hvWidth = ColsInChop > 0
				              ? hvSwPattern.NumMJacks * 2 * 3.0f + 30.0f
				              : 0.0f;

				// The HV band height comes from the N jacks, and the HC switch rows reuse it as
				// their height.
				hvHeight = ColsInChop > 0
							  ? hvSwPattern.NumNJacks * 3.0f + 30.0f
							  : 0.0f;

			    // Counts the DSI rows actually drawn (0 to 2); each one adds an HV band of height.
			    int numDsiRowsUsed = 0;
			    if (chip.Params.UsesTopDSIRow)
			    {
				    numDsiRowsUsed++;
			    }
			    if (chip.Params.UsesBottomDSIRow)
			    {
				    numDsiRowsUsed++;
			    }
			    
				// Despite its name this is the vertical extent: one HV band per UDB pair (integer
				// RowsInChop/2), one per DSI row, every UDB height, and a vertical gap between
				// consecutive pairs.
				arWidth = hvHeight * (RowsInChop / 2) +
						  hvHeight * numDsiRowsUsed +
						  CyDvConstants.UDB_HEIGHT * RowsInChop +
						  CyDvConstants.UDB_SPACING_VERTICAL * ((RowsInChop / 2) - 1);

				// Horizontal extent: each column holds one HC box followed by one HV box.
				arSpan = (hcWidth + hvWidth) * ColsInChop;
			}
			else
			{
				arSpan = 240.0f;
				arWidth = hcWidth = hvWidth = hvHeight = 0.0f;
			}

			// calculate total width of all
			float totalHeight = 750.0f + arWidth;
			// Fixed margins around the array: 150 on the left side and 180 on the right for width,
			// and 750 of height for pins and fixed-function rows. The array itself starts at (165,
			// 375).
			float totalWidth = 150.0f + arSpan + 180.0f;

			RectangleF fullBounds = new RectangleF(0.0f, 0.0f, totalWidth, totalHeight);

			// calculate the bounds for the array sub chop
			RectangleF fullSubChopBounds = new RectangleF(
				165.0f,
				375.0f,
				arSpan,
				arWidth);

			// Pins and fixed-function rows are laid out against the full bounds, independent of
			// the array rectangle computed above.
			CreateFFBs(model, chip, fullBounds);

			//We have all of the information, create the correct array layout
			CreateUdbArray(chip, fullSubChopBounds, hvHeight, hvWidth, hcWidth);
		}

		/// <summary>
		/// Pins are inset 75 units; the top block row sits at the 165 margin, and the bottom row
		/// ends 75+90 units above the bottom edge.
		/// </summary>
		private void CreateFFBs(CyDeviceModel model, CyPkChip chip, RectangleF fullBounds)
		{
			// create the pin shapes
			m_ports = new CyDvChipPorts(model.PinModel, chip, fullBounds, 75.0f);

			RectangleF ffBounds;
			int topJacks;
			int bottomJacks;
			Dictionary<CyPkFFBLocation.FFBType, CyPair<int, int>> topHods;
			Dictionary<CyPkFFBLocation.FFBType, CyPair<int, int>> bottomHods;
			// Splits every fixed-function type into a top or bottom group and returns the jack
			// totals used to size the slots.
			GetNumFFOnSide(chip, out topJacks, out bottomJacks, out topHods, out bottomHods);

			const float ffiMargin = 165.0f;
			const float ffiHeight = 120.0f;
			m_ffbs = new CyDictionary<CyPkFFBLocation.FFBType, CyDvFFHod>();
			//Do the top devices
			ffBounds = new RectangleF(
                ffiMargin, 
                ffiMargin,
                fullBounds.Width - ffiMargin * 2.0f, ffiHeight);
			CreateFixedFunctionBlocks(topHods, true, topJacks, ffBounds);

			// Each DRQ takes three slots and each interrupt one, matching the widths used in
			// GetNumFFOnSide.
			int drqHodWidth = chip.Params.NumDrqsPerController*3;
			int interruptHodWidth = chip.Params.NumInterruptsPerController;    
			int numSpecialHod = drqHodWidth + interruptHodWidth;
			// One extra gap slot when a P3_DMA block exists, otherwise two.
			int numSpecialHodRows = Device.IpBlocks.GetIPBlockInfo("P3_DMA").DeviceCount != 0 ? 1 : 2;
			int totalHodRows = bottomJacks + numSpecialHod + bottomHods.Count + numSpecialHodRows;
			// The bottom row is cut into equal slots covering jacks, one gap per block, the DRQ
			// and interrupt widths and the extra gaps. For example, 10 jacks, 3 blocks, 12 DRQ
			// slots, 32 interrupt slots and 1 gap give 58 slots.
			float width = (fullBounds.Width - ffiMargin * 2.0f) / totalHodRows;

			//Do the bottom devices
			ffBounds = new RectangleF(
                ffiMargin, 
                fullBounds.Height - 75.0f - 90.0f - ffiHeight,
                width * (bottomJacks + bottomHods.Count), ffiHeight);
			// The ordinary bottom blocks get only their own jack and gap slots. The remaining
			// slots are used by the DRQ and interrupt blocks placed next.
			CreateFixedFunctionBlocks(bottomHods, false, bottomJacks, ffBounds);


			// The DRQ block starts one slot after the last fixed-function block, and the interrupt
			// block one slot after the DRQ block.
			ffBounds = new RectangleF(ffBounds.Right + width,
									  ffBounds.Y,
									  width * drqHodWidth,
									  ffiHeight);
			m_drqHod = new CyDvDrqHod(chip.Params, ffBounds);

			ffBounds = new RectangleF(ffBounds.Right + width,
									  ffBounds.Y,
									  width * interruptHodWidth,
									  ffiHeight);
			m_irqHod = new CyDvIrqHod(chip.Params, ffBounds);
		}

		/// <summary>
		/// Each block is as wide as its jack count (Second) in slots, with a one-slot gap between
		/// blocks but none after the last; hence the "- 1". With 4 and 6 jacks in 990 units, a slot
		/// is 90, the blocks are 360 and 540 wide, and the second one starts 450 in. With an empty
		/// dictionary nothing is added, so the slot width goes unused.
		/// </summary>
		private void CreateFixedFunctionBlocks(Dictionary<CyPkFFBLocation.FFBType, CyPair<int, int>> ffbData, bool top, int totalJacks, RectangleF bounds)
		{
			RectangleF cur = bounds;
			float width = bounds.Width / (totalJacks + ffbData.Count - 1);
			foreach (KeyValuePair<CyPkFFBLocation.FFBType, CyPair<int, int>> items in ffbData)
			{
				cur.Width = items.Value.Second*width;
				m_ffbs.Add(items.Key,
						   new CyDvFFHod(items.Key, top, items.Value.First, items.Value.Second, cur));
				cur.X += cur.Width + width;
			}
		}

		/// <summary>
		/// Shapes are created only where the chop and wound tests allow, and the other cells stay
		/// null. UpdateWithBuildResults, ToggleSelection and AllShapes all depend on those nulls.
		/// </summary>
		private void CreateUdbArray(CyPkChip chip, RectangleF fullBounds, float hvHeight, float hvWidth, float hcWidth)
		{
			// create the UDB array chip shapes
			if (ColsInChop > 0)
			{
				//Assumes at least one set of HC and HV switchboxes
				int numDsiRows = 0;
				if (chip.Params.UsesTopDSIRow)
				{
					numDsiRows++;
				}
				if (chip.Params.UsesBottomDSIRow)
				{
					numDsiRows++;
				}
				// One HC switch row per UDB pair plus one per DSI row; 4 UDB rows with both DSI
				// rows give 4 switch rows.
				int hcSwitchRows = numDsiRows + RowsInChop / 2;

				int numDsiColumns = chip.Params.NumDSIColumns;
				int numUdbColumns = chip.Params.UDBColumnsInChop;

				m_udbs = new CyDvUdbShape[RowsInChop, ColsInChop];
				m_hcSwitches = new CyDvSwitchboxBaseShape[hcSwitchRows, ColsInChop];
				m_hvSwitches = new CyDvHvSwitchShape[hcSwitchRows, ColsInChop];
				// One vertical-channel row fits between each pair of neighbouring switch rows.
				m_vChans = new CyDvVChanShape[hcSwitchRows - 1, ColsInChop];

				// Patterns are sampled from the first column that actually holds that kind of
				// switch.
				CySwitchPattern dsiSwitch = chip.Params.UsesTopDSIRow
					? chip.GetDsiSwitchAt(0, ColsInChop - numDsiColumns).SwitchPattern
					: chip.GetUdbSwitchAt(1, ColsInChop - numDsiColumns).SwitchPattern;

				CySwitchPattern hSwitch = RowsInChop > 0
					? chip.GetUdbSwitchAt(0, ColsInChop - numUdbColumns).SwitchPattern
					: null;

				CySwitchPattern[] hvSwitchOdd =
					RowsInChop > 0
					? new[]
					{
						chip.GetHVSwitchAt(new CyPkHVSwitchLocation(0, 0, 0, 0)).SwitchPattern,
						chip.GetHVSwitchAt(new CyPkHVSwitchLocation(0, 0, 0, 2)).SwitchPattern,
					}
					: null;

				CySwitchPattern[] hvSwitchEven =
					RowsInChop > 0
					? new[]
					{
						chip.GetHVSwitchAt(new CyPkHVSwitchLocation(0, 0, 1, 0)).SwitchPattern,
						chip.GetHVSwitchAt(new CyPkHVSwitchLocation(0, 0, 1, 2)).SwitchPattern,
					}
					: null;


				RectangleF bounds = fullBounds;
				// create UDBs
				for (int i = 0; i < RowsInChop; i++)
				{
					for (int j = 0; j < ColsInChop; j++)
					{
						// create drawing bounds
						bounds = new RectangleF(
							fullBounds.X + j * (hvWidth + hcWidth),
							fullBounds.Y,
							hcWidth,
							CyDvConstants.UDB_HEIGHT);

						// calculate the y offset taking into account the hc channels
						bounds.Y += i * CyDvConstants.UDB_HEIGHT +
									(i / CyDvConstants.UDBS_IN_PAIR) * CyDvConstants.UDB_SPACING_VERTICAL +
									((i + 1) / CyDvConstants.UDBS_IN_PAIR) * hvHeight;

						// add offset to top if dsi is on top
						bounds.Y += chip.Params.UsesTopDSIRow ? hvHeight : 0.0f;

						// only create it if its in the chop
						if (i >= (RowsInChop - RowsInWound) && j >= (ColsInChop - ColsInWound))
						{
							m_udbs[i, j] = new CyDvUdbShape(i, j, bounds);
						}
					}
				}

				// create switches
				bool dsiOnTop = chip.Params.UsesTopDSIRow;
				for (int i = 0; i < m_hcSwitches.GetLength(0); ++i)
				{
					for (int j = 0; j < ColsInChop; ++j)
					{
						// create bounds
						float shapeY = fullBounds.Y;
						// With a top DSI row, row 0 sits at the array top and every later row is
						// pushed down by one HV band.
						if (dsiOnTop && i != 0)
						{
							shapeY += hvHeight;
						}

						// user wants a gap on the second switch box if the dsi is on the bottom
						if (i == m_hcSwitches.GetLength(0) - 1 &&
						    chip.Params.UsesBottomDSIRow)
						{
							// Cancels one UDB height and one gap for the last row, so the bottom
							// DSI switch row is drawn one UDB plus a gap higher than the pair
							// stride alone would place it.
							shapeY -= (CyDvConstants.UDB_HEIGHT + CyDvConstants.UDB_SPACING_VERTICAL);
						}

						if (i != 0 || !dsiOnTop)
						{
							// calcIdx counts UDB switch rows. Each step is two UDBs, a gap and an
							// HV band, plus one UDB so the row sits between the UDBs of a pair.
							// Without top DSI, row 1 lands at Y + (2H + S + hv) + H.
							int calcIdx = dsiOnTop ? i - 1 : i;
							shapeY +=
								calcIdx * (2 * CyDvConstants.UDB_HEIGHT + CyDvConstants.UDB_SPACING_VERTICAL +
								           hvHeight) +
								CyDvConstants.UDB_HEIGHT;
						}

						bounds = new RectangleF(
							fullBounds.X + j * (hvWidth + hcWidth),
							shapeY,
							hcWidth,
							hvHeight);

						// The first row is a DSI switch when the top DSI row is used, and the last
						// row is one when the bottom DSI row is used.
						bool drawDsiHCSwitch = i == 0 && dsiOnTop != false ||
						                       i == hcSwitchRows - 1 && 
											   chip.Params.UsesBottomDSIRow;
						if (drawDsiHCSwitch)
						{
							if (j >= (ColsInChop - numDsiColumns))
							{
								// DSI switches are indexed 0 for the top row and 1 for the bottom
								// row.
								m_hcSwitches[i, j] = new CyDvDsiSwitchShape(
									dsiSwitch, i == 0 ? 0 : 1, j, chip.Params, bounds);
							}
						}
						else
						{
							if (j >= (ColsInChop - numUdbColumns))
							{
								// The UDB switch row index leaves out the top DSI row.
								m_hcSwitches[i, j] = new CyDvHSwitchShape(
									hSwitch, dsiOnTop ? i - 1 : i, j, bounds);
							}
						}

						// create hv boxes
						if (drawDsiHCSwitch && j >= ColsInChop - numDsiColumns ||
						    j >= ColsInChop - numUdbColumns)
						{
							bounds = new RectangleF(
								bounds.X + hcWidth,
								bounds.Y,
								hvWidth,
								bounds.Height);

							CySwitchPattern[] temp = (i + j)%2 == 0 ? hvSwitchOdd : hvSwitchEven;
							m_hvSwitches[i, j] = new CyDvHvSwitchShape(
								temp, i, j, drawDsiHCSwitch, dsiOnTop, bounds);
						}

						// create vchans
						if (i > 0 && j >= ColsInChop - numUdbColumns)
						{
							// Every row gets an HV box in UDB columns, so both lookups find a
							// shape. The channel runs from the bottom of the box above to the top
							// of this one.
							bounds = new RectangleF(
								bounds.X,
								m_hvSwitches[i - 1, j].AlignBounds.Bottom,
								hvWidth,
								0.0f);
							bounds.Height = m_hvSwitches[i, j].AlignBounds.Y - m_hvSwitches[i - 1, j].AlignBounds.Bottom;
							m_vChans[i - 1, j] = new CyDvVChanShape(i - 1, j, bounds);
						}
					}
				}

			}
			else
			{
				// Empty grids let the update, selection and enumeration loops run zero times; the
				// pin, block, DRQ and interrupt shapes are still built.
				m_vChans = new CyDvVChanShape[0, 0];
				m_hvSwitches = new CyDvHvSwitchShape[0, 0];
				m_hcSwitches = new CyDvSwitchboxBaseShape[0, 0];
				m_udbs = new CyDvUdbShape[0, 0];
			}
		}

		#endregion

		#region Misc. Methods

		/// <summary>
		/// Updates the chip and all of the selectable elements with their respective usage counts
		/// </summary>
		/// <param name="chip"></param>
		/// <param name="nets"></param>
		public void UpdateWithBuildResults(CyPkChip chip, out SortedDictionary<string, CyNetInfo> nets)
		{
			// Starts empty; each UpdateUsed call below adds the nets it finds through the ref
			// argument.
			nets = new SortedDictionary<string, CyNetInfo>();

			// update the udb items
			int udbColumnsInChop = chip.Params.UDBColumnsInChop;
			for (int i = 0; i < RowsInChop; ++i)
			{
				// Columns are walked from the chip's UDB chop start column over UDBColumnsInChop,
				// and the guard skips rows and columns outside the wound.
				for (int j = chip.Params.UdbDsiGridUdbChopStartColumn;
					j < chip.Params.UdbDsiGridUdbChopStartColumn + chip.Params.UDBColumnsInChop;
					j++)
				{
					// it might not be created
					if (i >= RowsInChop - RowsInWound && j >= udbColumnsInChop - ColsInWound)
					{
						m_udbs[i, j].UpdateUsed(chip.GetUdbAt(i, j), ref nets);
					}
				}
			}

			// update hc switches
			// update hv switches
			// update vchans
			for (int i = 0; i < m_hcSwitches.GetLength(0); ++i)
			{
				for (int j = 0; j < ColsInChop; ++j)
				{
					if (m_hcSwitches[i, j] != null)
					{
						CySwitchBox temp;
						// Chooses the backing switch by the same top and bottom DSI test used in
						// construction. In a UDB row the index is doubled; with a top DSI row, i =
						// 2 looks up UDB switch row 2.
						if (i == 0 && chip.Params.UsesTopDSIRow ||
						    i == m_hcSwitches.GetLength(0) - 1 && chip.Params.UsesBottomDSIRow)
						{
							temp = chip.GetDsiSwitchAt(i == 0 ? 0 : 1, j);
						}
						else
						{
							temp =
								chip.GetUdbSwitchAt(
									(chip.Params.UsesTopDSIRow ? i - 1 : i)*2, j);
						}

						m_hcSwitches[i, j].UpdateUsed(temp, ref nets);
					}

					// Positions 0 and 2 are fetched for every cell and reused below, both for the
					// HV box and as the upper ends of the vertical channel.
					CyPkHVSwitch t1 =
						chip.GetHVSwitchAt(new CyPkHVSwitchLocation(chip.Location.ChipId, (byte) i, (byte) j, 0));
					CyPkHVSwitch t2 =
						chip.GetHVSwitchAt(new CyPkHVSwitchLocation(chip.Location.ChipId, (byte) i, (byte) j, 2));

					if (m_hvSwitches[i, j] != null)
					{
						// Only UDB columns have a vertical channel; DSI-only columns pass null.
						CyPkBus vchan = j < chip.Params.UDBColumnsInChop ? chip.GetVerticalChannel(j) : null;
						m_hvSwitches[i, j].UpdateUsed(t1,
													  t2,
													  vchan,
													  chip.GetHorizontalChannel(i),
													  ref nets);
					}

					// The last switch row has no channel below it. The channel joins this row's HV
					// switches to those of row i+1.
					if (i < (m_hcSwitches.GetLength(0) - 1) && m_vChans[i, j] != null)
					{
						CyPkHVSwitch b1 =
							chip.GetHVSwitchAt(new CyPkHVSwitchLocation(chip.Location.ChipId, (byte) (i + 1), (byte) j,
																		0));
						CyPkHVSwitch b2 =
							chip.GetHVSwitchAt(new CyPkHVSwitchLocation(chip.Location.ChipId, (byte) (i + 1), (byte) j,
																		2));

						m_vChans[i, j].UpdateUsed(
							chip.GetVerticalChannel(j),
							t1,
							t2,
							b1,
							b2,
							ref nets);
					}
				}
			}

			// Interrupts are always updated; the DRQ block only when a P3_DMA block exists.
			m_irqHod.UpdateUsed(chip.GetInterruptAt(0), ref nets);
            //Only update DRQ HOD if this device has a DMA
		    if (Device.IpBlocks.GetIPBlockInfo("P3_DMA").DeviceCount != 0)
		    {
			    m_drqHod.UpdateUsed(chip.GetDrqAt(0), ref nets);
            }        
			
			foreach (CyDvFFHod ffBlock in m_ffbs.Values)
			{
				ffBlock.UpdateUsed(chip, ref nets);
			}

			m_ports.UpdateUsed(chip, ref nets);
		}

		public void ToggleSelection(IEnumerable<CyPair<CyNetInfo, CyStyle>> nets, bool select)
		{
			// Selection is forwarded to every created shape in each grid, then to the interrupt,
			// DRQ, port and fixed-function holders.
			foreach (CyDvUdbShape udb in m_udbs)
			{
				if (udb != null)
				{
					udb.ToggleSelection(nets, select);
				}
			}
			foreach (CyDvSwitchboxBaseShape sb in m_hcSwitches)
			{
				if (sb != null)
				{
					sb.ToggleSelection(nets, select);
				}
			}
			foreach (CyDvHvSwitchShape sb in m_hvSwitches)
			{
				if (sb != null)
				{
					sb.ToggleSelection(nets, select);
				}
			}

			foreach (CyDvVChanShape chan in m_vChans)
			{
				if (chan != null)
				{
					chan.ToggleSelection(nets, select);
				}
			}

			m_irqHod.ToggleSelection(nets,select);
			m_drqHod.ToggleSelection(nets, select);
			m_ports.ToggleSelection(nets, select);

			foreach (CyDvFFHod blocks in m_ffbs.Values)
			{
				blocks.ToggleSelection(nets, select);
			}
		}

		#endregion

		#region IShape Interface

		/// <summary>
		/// Gets all of the sub shapes of this shape
		/// </summary>
		public IEnumerable<CyShape> AllShapes
		{
			// A lazy iterator: pins, fixed-function boxes, DRQ boxes, interrupt boxes, vertical
			// channels, HV switches, HC switches, then UDBs. Each shape is followed by its
			// sub-shapes, and null grid cells are skipped.
			get
			{
			    foreach (CyDvPinShape pin in m_ports.Elements)
			    {
			        yield return pin;
			        foreach (CyShape subShape in pin.AllSubShapes)
			        {
			            yield return subShape;
			        }
                }

			    foreach (CyDvFFHod element in m_ffbs.Values)
		        {
				    foreach (CyDvFFBoxShape elem in element.Elements)
				    {
						yield return elem;
						foreach (CyShape subShape in elem.AllSubShapes)
						{
							yield return subShape;
						}
					}
				}

                foreach (CyDvIDBoxShape<CyPkDrqBox> element in m_drqHod.Elements)
                {
                    yield return element;
                    foreach (CyShape subShape in element.AllSubShapes)
                    {
                        yield return subShape;
                    }
                }

                foreach (CyDvIDBoxShape<CyPkIntrBox> element in m_irqHod.Elements)
                {
                    yield return element;
                    foreach (CyShape subShape in element.AllSubShapes)
                    {
                        yield return subShape;
                    }
                }

			    foreach (CyDvVChanShape element in m_vChans)
			    {
			        if (element != null)
			        {
			            yield return element;
			            foreach (CyShape subShape in element.AllSubShapes)
			            {
			                yield return subShape;
			            }
			        }
                }

		        foreach (CyDvHvSwitchShape element in m_hvSwitches)
		        {
		            if (element != null)
		            {
		                yield return element;
		                foreach (CyShape subShape in element.AllSubShapes)
		                {
		                    yield return subShape;
		                }
		            }
                }

                foreach (CyDvSwitchboxBaseShape element in m_hcSwitches)
                {
	                if (element != null)
	                {
		                yield return element;
		                foreach (CyShape subShape in element.AllSubShapes)
		                {
			                yield return subShape;
		                }
	                }
                }

			    foreach (CyDvUdbShape element in m_udbs)
			    {
                    if (element != null)
                    {
                        yield return element;
                        foreach (CyShape subShape in element.AllSubShapes)
                        {
                            yield return subShape;
                        }
                    }
                }
            }
		}



        #endregion

        #region Private Functions

        /// <summary>
        /// Places each fixed-function type on the top or bottom row and totals the jacks per side.
        /// For each placed type, the pair holds its count (First) and its jack count (Second).
        /// </summary>
        private static void GetNumFFOnSide(CyPkChip chip, out int topJacks, out int bottomJacks, out Dictionary<CyPkFFBLocation.FFBType, CyPair<int, int>> topHods, out Dictionary<CyPkFFBLocation.FFBType, CyPair<int, int>> bottomHods)
        {
            topJacks = bottomJacks = 0;
            int drqHodWidth = chip.Params.NumDrqsPerController * 3;
            int interruptHodWidth = chip.Params.NumInterruptsPerController;
            int numSpecialHod = drqHodWidth + interruptHodWidth;

            topHods = new Dictionary<CyPkFFBLocation.FFBType, CyPair<int, int>>();
            bottomHods = new Dictionary<CyPkFFBLocation.FFBType, CyPair<int, int>>();
            Dictionary<CyPkFFBLocation.FFBType, CyPair<int, int>> bothHods = new Dictionary<CyPkFFBLocation.FFBType, CyPair<int, int>>();
            int jackIndex;
            foreach (CyPkFFBLocation.FFBType item in Enum.GetValues(typeof (CyPkFFBLocation.FFBType)))
            {
                // Reset on every pass because LocationOnDSI fills it by reference.
                jackIndex = 0;
                int count = CyResourceUsage.GetMax(chip, item);
                CyDcDeviceParams.RowsUsed row = count > 0 ? chip.Params.LocationOnDSI(item.ToString(), ref jackIndex) : CyDcDeviceParams.RowsUsed.Top;

                // Types the chip cannot use, or that have no DSI jacks, get no block.
                if (count == 0 || jackIndex == 0) continue;

                if (row == CyDcDeviceParams.RowsUsed.Top)
                {
                    topJacks += jackIndex;
                    topHods.Add(item, new CyPair<int, int>(count, jackIndex));
                }
                else if (row == CyDcDeviceParams.RowsUsed.Bottom)
                {
                    bottomJacks += jackIndex;
                    bottomHods.Add(item, new CyPair<int, int>(count, jackIndex));
                }
                else
                {
                    bothHods.Add(item, new CyPair<int, int>(count, jackIndex));
                }
            }
            // A type that may go on either side goes to the top while the top's jacks plus blocks
            // are fewer than the bottom's jacks, special slots and blocks. Top 10+2 = 12 against
            // bottom 8+44+3 = 55 sends it to the top.
            foreach (var item in bothHods)
            {
                if (topJacks + topHods.Count < bottomJacks + numSpecialHod + bottomHods.Count)
                {
                    topJacks += item.Value.Second;
                    topHods.Add(item.Key, item.Value);
                }
                else
                {
                    bottomJacks += item.Value.Second;
                    bottomHods.Add(item.Key, item.Value);
                }
            }
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Indexed [UDB row, column]; only wound cells are filled.
        /// </summary>
        private CyDvUdbShape[,] m_udbs;
        private CyDvHvSwitchShape[,] m_hvSwitches;
        /// <summary>
        /// Holds both DSI and UDB switch shapes, indexed [switch row, column].
        /// </summary>
        private CyDvSwitchboxBaseShape[,] m_hcSwitches;
        /// <summary>
        /// Row i holds the channel between switch rows i and i+1.
        /// </summary>
        private CyDvVChanShape[,] m_vChans;
        private CyDvChipPorts m_ports;
        internal readonly int RowsInChop;
        internal readonly int ColsInChop;
        internal readonly int RowsInWound;
        internal readonly int ColsInWound;
        private CyDvIrqHod m_irqHod;
        private CyDvDrqHod m_drqHod;
        /// <summary>
        /// Keyed by fixed-function type, and holds both top and bottom blocks.
        /// </summary>
        private CyDictionary<CyPkFFBLocation.FFBType, CyDvFFHod> m_ffbs;
        internal readonly ICyDcDevice Device;

        #endregion
	}
}
