/*
 * Wraps file reading, file writing and the open and save dialogs so that each one returns a
 * CyCustErr value on failure instead of throwing. It also adds WinForms extension helpers. The
 * layout helpers either hide a run of controls and close the vertical gap they leave, or lay a
 * hidden labelled panel over a control. Other helpers fill combo boxes, find tagged or focused
 * controls, expand a property grid category and colour read-only grid cells.
 */
namespace CapSense_P4_v3_0
{
	using System;
	using System.IO;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Collections.Generic;

	using NorleNo.Extensions.Common;

	public static class CyFileUtils
	{
		/// <summary>
		/// Content is set to empty first so it has a value even when the read throws, and any
		/// exception becomes the returned error.
		/// </summary>
		public static CyCustErr ReadFromFile(string fileName, out string content)
		{
			content = String.Empty;
			try
			{
				using (StreamReader sr = new StreamReader(fileName))
				{
					content = sr.ReadToEnd();
				}
				return CyCustErr.Ok;
			}
			catch (Exception ex)
			{
				return new CyCustErr(ex);
			}
		}

		public static CyCustErr WriteToFile(string fileName, string content)
		{
			try
			{
				using (StreamWriter sw = new StreamWriter(fileName))
				{
					sw.Write(content);
				}
				return CyCustErr.Ok;
			}
			catch (Exception ex)
			{
				return new CyCustErr(ex);
			}
		}

		/// <summary>
		/// On OK the chosen name is kept in fileName even when the file does not exist, so callers
		/// must check the returned result before using it.
		/// </summary>
		public static CyCustErr TryOpenFileDialog(string filter, out string fileName)
		{
			using (OpenFileDialog ofd = new OpenFileDialog())
			{
				ofd.Filter = filter;
				ofd.AddExtension = true;
				if (ofd.ShowDialog() == DialogResult.OK)
				{
					fileName = ofd.FileName;

					if (!File.Exists(fileName))
						return new CyCustErr("File doesn't exist");
				}
				else
				{
					fileName = null;
					return new CyCustErr("User cancelled");
				}
			}

			return CyCustErr.Ok;

		}

		/// <summary>
		/// fileName seeds the dialog and is replaced only when the user confirms, so on cancel it
		/// keeps the caller's value.
		/// </summary>
		public static CyCustErr TrySaveFileDialog(string filter, ref string fileName)
		{
			using (SaveFileDialog sfd = new SaveFileDialog())
			{
				sfd.Filter = filter;
				sfd.AddExtension = true;
				sfd.RestoreDirectory = true;
				sfd.FileName = fileName;

				if (sfd.ShowDialog() == DialogResult.OK)
				{
					fileName = sfd.FileName;
					if (string.IsNullOrEmpty(fileName))
						return new CyCustErr("Empty file name");
				}
				else
					return new CyCustErr("User cancelled");
			}

			return CyCustErr.Ok;
		}
	}

	public static class CyGuiExtensions
	{
		/// <summary>
		/// Shrinks the bounds inward by the padding, e.g. (10,10,100,50) with padding 5 on every
		/// side gives (15,15,90,40).
		/// </summary>
		private static Rectangle GetPaddedBounds(Rectangle bounds, Padding padding)
		{
			return new Rectangle(bounds.X + padding.Left,
				bounds.Y + padding.Top,
				bounds.Width - padding.Horizontal,
				bounds.Height - padding.Vertical);
		}

		/// <summary>
		/// The panel is added to the control's parent, so the control must already have one. The
		/// panel starts hidden and on top, so callers can show it to cover the control.
		/// </summary>
		public static Panel GetInvisiblePanel(this Control control, string labelText)
		{
			Panel panel = new Panel();
			panel.Bounds = GetPaddedBounds(control.Bounds, control.Padding);

			Label label = new Label();
			label.Text = labelText;
			label.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			label.AutoSize = false;
			label.MaximumSize = panel.Size;
			label.Dock = DockStyle.Fill;
			panel.Controls.Add(label);

			panel.Visible = false;
			control.Parent.Controls.Add(panel);
			panel.BringToFront();
			return panel;
		}

		/// <summary>
		/// Returns the height removed. The gap runs from the first passed control's top to the top
		/// of the control that follows the highest tab index, e.g. tops 40 and 100 give 60. Each
		/// child of the parent with a higher tab index then moves up by that amount.
		/// </summary>
		public static int HideControls(this Control parentCtl, params Control[] controls)
		{
			// find the last control (by tab order) to hide in the parentCtl
			Control rightMostControl = null;
			foreach (Control ctl in controls)
			{
				ctl.Visible = false;
				if (rightMostControl == null || ctl.TabIndex > rightMostControl.TabIndex)
				{
					rightMostControl = ctl;
				}
			}

			// move up ctls below in the parent by the height of the ctl
			if (rightMostControl != null)
			{
				int hiddenControlsTop = controls[0].Top;
				Control nextControl = parentCtl.GetNextControl(rightMostControl, true);
				// With no following control, the gap reaches the parent's inner bottom edge, no
				// child moves and only the parent shrinks.
				int nextControlTop = (nextControl != null) ? nextControl.Top : parentCtl.Height - parentCtl.Padding.Bottom;
				int vertDelta = nextControlTop - hiddenControlsTop;
				if (nextControl != null)
				{
					foreach (Control ctl in parentCtl.Controls)
					{
						if (ctl.TabIndex > rightMostControl.TabIndex)
						{
							ctl.Top -= vertDelta;
						}
					}
				}
				parentCtl.Height -= vertDelta;
				return vertDelta;
			}
			return 0;
		}

		/// <summary>
		/// Location is in this control's coordinates, and the recursion descends through visible
		/// children until one of them has a tag.
		/// </summary>
		public static Control FindTagAtLocation(this Control ctl, Point location)
		{
			if (!ctl.Visible) return null;

			// if this control has a tag return this control
			if (ctl.Tag != null) return ctl;

			// check the child that has the location
			Control child = ctl.GetChildAtPoint(location, GetChildAtPointSkip.Invisible);
			if (child == null) return null;

			if (child.Tag != null) return child;

			// offset for the child coordinate system
			location.X -= child.Location.X;
			location.Y -= child.Location.Y;

			return child.FindTagAtLocation(location);
		}

		/// <summary>
		/// Follows ActiveControl through nested containers and returns the innermost one, or null
		/// when a container has no active control.
		/// </summary>
		public static Control FindFocusedControl(this Control control)
		{
			var container = control as ContainerControl;
			while (container != null)
			{
				control = container.ActiveControl;
				container = control as ContainerControl;
			}
			return control;
		}

		public static void FillEnum(this ComboBox cb, Type enumType)
		{
			cb.Items.Clear();
			foreach (Object obj in Enum.GetValues(enumType))
			{
				cb.Items.Add(obj);
			}
		}

		public static void FillCollection(this ComboBox cb, System.Collections.IEnumerable collection)
		{
			cb.Items.Clear();
			foreach (Object obj in collection)
			{
				cb.Items.Add(obj);
			}
		}

		/// <summary>
		/// Walks depth-first in pre-order, so each item is yielded before its descendants.
		/// </summary>
		private static IEnumerable<GridItem> EnumerateItems(this GridItem item)
		{
			foreach (GridItem childItem in item.GridItems)
			{
				yield return childItem;
				foreach (GridItem childItem1 in childItem.EnumerateItems())
				{
					yield return childItem1;
				}
			}
		}

		public static void ExpandAllCategories(this PropertyGrid propertyGrid)
		{
			// find the root grid item
			GridItem item = propertyGrid.SelectedGridItem;
			// Climbs to the root so the whole tree is enumerated, not just the selected branch.
			while (item != null)
			{
				if (item.Parent == null)
					break;

				item = item.Parent;
			}

			if (item == null)
				return;

			var gridItems = item.EnumerateItems();
			foreach (GridItem gridItem in gridItems)
			{
				if (gridItem.GridItemType == System.Windows.Forms.GridItemType.Category)
				{
					gridItem.Expanded = true;
					// Stops after the first match, so only the first category in depth-first order
					// is expanded.
					break;
				}
			}
		}

		public static void SetReadonly(this DataGridViewCell cell, bool isReadonly)
		{ 
			cell.ReadOnly = isReadonly;
			// The background colour follows the read-only state so locked cells look different
			// from editable ones.
			cell.Style.BackColor = isReadonly ? System.Drawing.SystemColors.ControlLight : System.Drawing.SystemColors.Window;
		}
	}
}
