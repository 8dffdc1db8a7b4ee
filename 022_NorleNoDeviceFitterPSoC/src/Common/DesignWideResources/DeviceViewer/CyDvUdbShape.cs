/*
 * Builds the on-screen drawing of one UDB tile at a given row and column. The constructor picks
 * top or bottom orientation from the row's parity and lays out two PLDs, a datapath, a status, a
 * control and a clock/reset block side by side. It then places labelled terminals along the tile's
 * edges. UpdateUsed, ToggleSelection, GetProperties and GetSignals fan out to those child shapes,
 * so the children must exist first, which the constructor ensures.
 */
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Device.FitterPSoC.Common.Arch;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceViewer
{
	internal class CyDvUdbShape : CyDvElementShape<CyPkUdb>
	{
		#region Constructor
		/// <summary>
		/// Even rows become top tiles and odd rows bottom tiles; the name passed to the base reads
		/// like "UDB(2,5)".
		/// </summary>
		public CyDvUdbShape(int row, int col, System.Drawing.RectangleF bounds)
			: base(string.Format("UDB({0},{1})", row, col), bounds, 15f, GetStringFormat(row))
		{
			m_row = row;
			m_col = col;
			m_isTop = row % 2 == 0;

			m_numInputs = 42;
			m_numOutputs = 22;

			CreateSubBlocks();
			CreateJacks();
		}

		/// <summary>
		/// Even rows put the label at the near (top) edge and odd rows at the far edge, on the side
		/// without the sub-blocks' band.
		/// </summary>
		private static StringFormat GetStringFormat(int row)
		{
			return new StringFormat
			{
				Alignment = StringAlignment.Center,
				LineAlignment = (row % 2 == 0) ? StringAlignment.Near : StringAlignment.Far
			};
		}
		#endregion

		/// <summary>
		/// With 42 inputs and 22 outputs, totalPins is 64, so the centering span is (64*2-1)*3 =
		/// 381. Blocks are laid out left to right at widths 96, 96, 72, 48, 48 and 24 (384 in
		/// total), each starting where the previous one ended.
		/// </summary>
		private void CreateSubBlocks()
		{
			int totalPins = m_numInputs + m_numOutputs;						// Total number of pins in datapath

			float left = RegularBounds.Left + (RegularBounds.Width - ((totalPins * 2) - 1) * 3f) / 2;
			// Top tiles start 3 units further left than bottom tiles.
			if (m_isTop) { left -= 3f; }
			float sideHeight = AlignBounds.Height / 5f;
			float pldHeight = 6f;
			float top;											// Top of the PLD sub-blocks
			float bottom;										// Bottom of the PLD sub-blocks

			// A fifth of the height is kept free for the terminal band: above the blocks on top
			// tiles, below them on bottom tiles.
			if (m_isTop)
			{
				top = AlignBounds.Top + sideHeight;
				bottom = AlignBounds.Bottom;
			}
			else
			{
				top = AlignBounds.Top;
				bottom = AlignBounds.Bottom - sideHeight;
			}

			RectangleF bnds = new RectangleF(left, top, 16f * pldHeight, bottom - top);
			m_udbPlds = new CyDvUdbPldShape[2];

			for (int idx = 0; idx < m_udbPlds.Length; idx++)
			{
				m_udbPlds[idx] = new CyDvUdbPldShape(idx, 12, 4, m_isTop, bnds);
				// Shifting X by the current width makes the next rectangle start at this one's
				// right edge; the later widths are set before each next shape is built.
				bnds.X = bnds.Right;
			}

			bnds.Width = 12f * pldHeight;
			m_udbDatapath = new CyDvUdbDatapathShape(6, 6, m_isTop, bnds);
			bnds.X = bnds.Right;
			bnds.Width = 8f * pldHeight;
			m_udbStatus = new CyDvUdbStatusShape(8, m_isTop, bnds);
			bnds.X = bnds.Right;
			bnds.Width = 8f * pldHeight;
			m_udbControl = new CyDvUdbControlShape(8, m_isTop, bnds);
			bnds.X = bnds.Right;
			bnds.Width = 4f * pldHeight;
			m_udbClockReset = new CyDvUdbClkRstShape(4, m_isTop, bnds);
		}

		/// <summary>
		/// Terminals go on the edge where the band lies. Bottom tiles start at the bottom edge with
		/// a negative sideHeight, so y steps upward.
		/// </summary>
		private void CreateJacks()
		{
			float sideHeight = AlignBounds.Height / 5f;
			float width = AlignBounds.Width;
			float top;
			if (m_isTop)
			{
				top = AlignBounds.Top;
			}
			else
			{
				top = AlignBounds.Bottom;
				sideHeight *= -1;
			}

			// Both side lists hold 9 labels, so the band height is split into 9 slots and each
			// terminal sits at a slot centre (half a slot from the edge).
			float leftSpacing = sideHeight / Math.Max(FF_CONNECT_LEFT.Length, FF_CONNECT_RIGHT.Length);
			// The 57 top labels share the full width; for a width of 570, spacing is 10 and the
			// first terminal is at Left+5.
			float topSpacing = width / FF_CONNECT_TOP.Length;
			// 9 + 9 + 57 = 75 terminals, filled in order left, right, top.
			m_ffJacks = new CyShape[FF_CONNECT_LEFT.Length + FF_CONNECT_RIGHT.Length + FF_CONNECT_TOP.Length];

			int shapeIdx = 0;
			float y = top + leftSpacing / 2;
			foreach (string label in FF_CONNECT_LEFT)
			{
				m_ffJacks[shapeIdx++] = CyDvUtils.CreateTerminal(AlignBounds.Left, y, label);
				y += leftSpacing;
			}
			y = top + leftSpacing / 2;
			foreach (string label in FF_CONNECT_RIGHT)
			{
				m_ffJacks[shapeIdx++] = CyDvUtils.CreateTerminal(AlignBounds.Left + width, y, label);
				y += leftSpacing;
			}
			float x = AlignBounds.Left + topSpacing / 2;
			foreach (string label in FF_CONNECT_TOP)
			{
				// The top labels all sit on the same edge as the side band: the top edge for top
				// tiles, the bottom edge for bottom tiles.
				m_ffJacks[shapeIdx++] = CyDvUtils.CreateTerminal(x, top, label);
				x += topSpacing;
			}
		}

		#region Members
		private readonly bool m_isTop;
		private readonly int m_row;
		private readonly int m_col;
		private readonly int m_numInputs;
		private readonly int m_numOutputs;

		private CyDvUdbPldShape[] m_udbPlds;
		private CyDvUdbDatapathShape m_udbDatapath;
		private CyDvUdbStatusShape m_udbStatus;
		private CyDvUdbControlShape m_udbControl;
		private CyDvUdbClkRstShape m_udbClockReset;
		private CyShape[] m_ffJacks;

		private static readonly string[] FF_CONNECT_LEFT = { "ce0, ce1, cl0, cl1", "z0, z1, ff0, ff1", "c0_msb, sol_msb, cfbo", "pld_co, cap0, cap1", "cmsbi, sil", "sel_next_udb", "udb_id_out", "sel_udb_if[0]", "sel_udb_if[1]" };
		private static readonly string[] FF_CONNECT_RIGHT = { "ce0i, ce1i, cl0i, cl1i", "z0i, z1i, ff0i, ff1i", "ci, sir, cfbi", "pld_ci, cap0i, cap1i", "cmsbo, sor", "sel_this_udb", "udb_id_in", "sel_udb_if_in[0]", "sel_udb_if_in[1]" };

		private static readonly string[] FF_CONNECT_TOP = {	
		"sysreset_ret", "bus_clk_app", "gclks[0]", "gclks[1]", "gclks[2]", "gclks[3]", "gclks[4]", "gclks[5]", "gclks[6]", "gclks[7]", 
		"bus_data[0]", "bus_data[1]", "bus_data[2]", "bus_data[3]", "bus_data[4]", "bus_data[5]", "bus_data[6]", "bus_data[7]",
		"bus_data[8]", "bus_data[9]", "bus_data[10]", "bus_data[11]", "bus_data[12]", "bus_data[13]", "bus_data[14]", "bus_data[15]", 
		"bus_addr[0]", "bus_addr[1]", "bus_addr[2]", "bus_addr[3]", "bus_addr[4]", "bus_addr[5]", "bus_addr[6]", "bus_addr[7]", "bus_addr[8]", "bus_addr[9]", "bus_addr[10]", "bus_addr[11]", 
		"bus_size", "bus_clk", "bus_last", "wr", "wr_ram", "rd", "rd_ram", "cfg_space", "wrk_space_8", "wrk_space_16", "udb_id0", "udb_id1", "udb_id2", "udb_id3", "sleep", "dparam_entr", "disable_cor", 
        "force_lat_open", "dft_global_write" };
		#endregion

		/// <summary>
		/// Yields each block followed directly by its own sub-shapes: both PLDs first, then
		/// datapath, status, control and clock/reset.
		/// </summary>
		public override IEnumerable<CyShape> AllSubShapes
		{
			get
			{
				foreach (CyDvUdbPldShape shape in m_udbPlds)
				{
					yield return shape;

					foreach (CyShape sub in shape.AllSubShapes)
					{
						yield return sub;
					}
				}

				yield return m_udbDatapath;

				foreach (CyShape sub in m_udbDatapath.AllSubShapes)
				{
					yield return sub;
				}

				yield return m_udbStatus;

				foreach (CyShape sub in m_udbStatus.AllSubShapes)
				{
					yield return sub;
				}

				yield return m_udbControl;

				foreach (CyShape sub in m_udbControl.AllSubShapes)
				{
					yield return sub;
				}

				yield return m_udbClockReset;

				foreach (CyShape sub in m_udbClockReset.AllSubShapes)
				{
					yield return sub;
				}
			}
		}

		/// <summary>
		/// Each child gets its matching part of the carrier. A PLD's Index (0 or 1, as set at
		/// creation) selects its LAB via GetLabAt.
		/// </summary>
		public override void UpdateUsed(CyPkUdb dvCarrier, ref SortedDictionary<string, CyNetInfo> nets)
		{
			foreach (CyDvUdbPldShape shape in m_udbPlds)
			{
				shape.UpdateUsed(dvCarrier.GetLabAt(shape.Index), ref nets);
			}

			m_udbDatapath.UpdateUsed(dvCarrier.Dp, ref nets);
			m_udbStatus.UpdateUsed(dvCarrier.Status, ref nets);
			m_udbControl.UpdateUsed(dvCarrier.Control, ref nets);
			m_udbClockReset.UpdateUsed(dvCarrier.ClkReset, ref nets);
			base.UpdateUsed(dvCarrier, ref nets);

			// The tile's own used state comes from the carrier, not from its children. The style
			// and label colour are chosen from it afterwards.
			IsUsed = dvCarrier.InUse;

			CyStyle[] style = IsUsed ? CyDvStyles.BLOCK_USED_STYLE : CyDvStyles.BLOCK_UNUSED_STYLE;
			LabelColor = IsUsed ? CyDvStyles.USED_TEXT_COLOR = Color.White : CyDvStyles.UNUSED_TEXT_COLOR;

			CyDvStyles.SetObjectStyles(style, this);
		}

		protected override CyShape GetJack(int jack)
		{
			return null;
		}

	    /// <summary>
	    /// Forwards the same nets and flag to every sub-block; the tile itself is not restyled
	    /// here.
	    /// </summary>
	    public override void ToggleSelection(IEnumerable<CyPair<CyNetInfo, CyStyle>> nets, bool select)
		{
			foreach (CyDvUdbPldShape shape in m_udbPlds)
			{
				shape.ToggleSelection(nets, select);
			}

			m_udbDatapath.ToggleSelection(nets, select);
			m_udbControl.ToggleSelection(nets, select);
			m_udbStatus.ToggleSelection(nets, select);
			m_udbClockReset.ToggleSelection(nets, select);
		}

		/// <summary>
		/// One line per PLD, then datapath, status and control, each showing "Name=" plus its
		/// resource name or "Unused".
		/// </summary>
		public override string GetProperties()
		{
			StringBuilder sb = new StringBuilder();
			sb.AppendLine(Name + " contains the following resources:");
			sb.AppendLine();

			foreach (CyDvUdbPldShape pldShape in m_udbPlds)
			{
				sb.AppendFormat("PLD{0}: {1}", pldShape.Index, pldShape.IsUsed ? "Name=" + pldShape.ResourceName : "Unused");
				sb.AppendLine();
			}

			sb.AppendLine("Datapath: " + (m_udbDatapath.IsUsed ? "Name=" + m_udbDatapath.ResourceName : "Unused"));
			sb.AppendLine();
			sb.AppendLine(string.Format("{0}: {1}", m_udbStatus.Name, m_udbStatus.IsUsed ? "Name=" + m_udbStatus.ResourceName : "Unused"));
			sb.AppendLine();
			sb.AppendLine(string.Format("{0}: {1}", m_udbControl.Name, m_udbControl.IsUsed ? "Name=" + m_udbControl.ResourceName : "Unused"));

			return sb.ToString();
		}

		/// <summary>
		/// Only used blocks contribute, in this order: control, datapath, status, then the PLDs by
		/// index.
		/// </summary>
		public override CyVector<string> GetSignals()
		{
			CyVector<string> signals = new CyVector<string>();

			if (m_udbControl.IsUsed) { signals.AddRange(m_udbControl.GetSignals()); }
			if (m_udbDatapath.IsUsed) { signals.AddRange(m_udbDatapath.GetSignals()); }
			if (m_udbStatus.IsUsed) { signals.AddRange(m_udbStatus.GetSignals()); }

			foreach (CyDvUdbPldShape pldShape in m_udbPlds)
			{
				if (pldShape.IsUsed) { signals.AddRange(pldShape.GetSignals()); }
			}

			return signals;
		}

		/// <summary>
		/// Top tiles map to even indices and bottom tiles to odd ones; jackIdx 3 gives 6 on a top
		/// tile and 7 on a bottom tile.
		/// </summary>
		public int GetHSwitchJack(int jackIdx)
		{
			return m_isTop ? jackIdx * 2 : jackIdx * 2 + 1;
		}
	}
}
