/*
 * Lists the duplicates of a signal, one row per signal, with each row's Tag holding its CySignal.
 * Initialize creates the rows. FillListViewItemsFromTag then sets each row's text, group and
 * colour from its Tag. The context-menu toggles later regroup or recolour the rows.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

namespace LIN_v5_0
{
    public partial class CyDuplicatesExtendedGUI : UserControl
    {
		public CyDuplicatesExtendedGUI()
		{
			InitializeComponent();
		}

		public void Initialize(CySignal editingSignal, List<CySignal> duplicateSignals)
		{
			lvDuplicates.ContextMenuStrip = cmnuSignalsList;
			lvDuplicates.View = View.Details;
			lvDuplicates.ShowGroups = cbShowColors.Checked;

			lvDuplicates.Items.Clear();

			if ((duplicateSignals != null) && (duplicateSignals.Count > 0))
			{
				for (int i = 0; i < duplicateSignals.Count; i++)
				{
					ListViewItem li = new ListViewItem();
					li.Tag = duplicateSignals[i];
					li.UseItemStyleForSubItems = true;                    
					lvDuplicates.Items.Add(li);
				}

				// The first row's untouched back colour is kept so rows can return to it when
				// colours are switched off.
				m_defaultBackColor = lvDuplicates.Items[0].BackColor;
			}

			FillListViewItemsFromTag();

			// The handlers are attached after the first fill, so they react only to later menu
			// clicks.
			cbGroupByLocation.CheckedChanged += OnCbShowGroups_CheckedChanged;
			cbShowColors.CheckedChanged += OnCbShowColors_CheckedChanged;
		}

		void OnCbShowGroups_CheckedChanged(object sender, EventArgs e)
		{
			lvDuplicates.ShowGroups = cbGroupByLocation.Checked;
		}

		void OnCbShowColors_CheckedChanged(object sender, EventArgs e)
		{
			FillListViewItemsFromTag();
		}

		private void FillListViewItemsFromTag()
		{
			for (int i = 0; i < lvDuplicates.Items.Count; i++)
			{
				ListViewItem li = lvDuplicates.Items[i];

				CySignal signal = li.Tag as CySignal;
				// A signal counts as placed only when FrameID is non-negative and its Owner is a
				// GarbeRiaFrame. Otherwise it goes to the pocket group with "-" for both ID and
				// frame.
				GarbeRiaFrame df = (signal.FrameID >= 0) ? signal.Owner as GarbeRiaFrame : null;

				// Sub-items are cleared so a repeated fill rebuilds the columns instead of
				// appending to them.
				li.SubItems.Clear();

				string frameName;

				if (df != null) 
				{
					li.Text = signal.ID.ToString();
					frameName = df.Name;
					li.Group = lvDuplicates.Groups["lvgPlaced"];

				}
				else
				{
					li.Text = frameName = "-";
					li.Group = lvDuplicates.Groups["lvgSignalsPocket"];
				}

				string type = signal.Type.ToString();
				string length = signal.Length.ToString();
				// Underscores become spaces, so an attribute printing as Response_Error shows as
				// Response Error.
				string attrib = signal.Attribute.ToString().Replace('_', ' ');
				string descript = signal.Description.ToString();

				li.SubItems.AddRange(new string[] { type, length, attrib, frameName, descript});

				li.BackColor = cbShowColors.Checked ? signal.Appearance.FillBrush.Color : m_defaultBackColor;
			}
		}
    }
}
