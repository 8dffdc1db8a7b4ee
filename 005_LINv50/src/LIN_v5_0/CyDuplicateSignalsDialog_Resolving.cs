/*
 * Shows the dialog for resolving duplicate signals. The constructor builds the heading from a
 * resource template, chooses which resolution option starts checked from the two permission flags,
 * and passes the signals to the embedded duplicates list.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LIN_v5_0.Properties;


namespace LIN_v5_0
{
    public partial class CyDuplicateSignalsDialog_Resolving : Form
	{
		public CyDuplicateSignalsDialog_Resolving(CySignal editingSignal, List<CySignal> duplicateSignals, bool canChangeDups, bool canChangeEditing)
		{
            InitializeComponent();

			string text = string.Empty;
			if ((duplicateSignals != null) && (duplicateSignals.Count > 0))
			{
				// The template is chosen by count, one wording for a single duplicate and another
				// for two or more, before both placeholders are replaced.
				if(duplicateSignals.Count == 1)
				{
					text = Resources.AskDuplicatesFound1;
				}
				else
				{
					text = Resources.AskDuplicatesFound2;
				}

				text = text.Replace("[SIGNAL_NAME]", editingSignal.Name);
				text = text.Replace("[DUPLICATES_COUNT]", duplicateSignals.Count.ToString());

                labTopMain.Text = text;				
			}

			rbGet.Enabled = canChangeEditing;
			rbApply.Enabled = canChangeDups;

			// Getting properties wins when both options are allowed. With neither allowed, nothing
			// is checked and Accept is disabled, so only the No-result button can close the
			// dialog.
			if (canChangeEditing)
			{
				rbGet.Checked = true;
			}
			else if (canChangeDups)
			{
				rbApply.Checked = true;
			}
			else
			{
				rbApply.Checked = rbGet.Checked = butAccept.Enabled = false;
			}

			dupsGUI.Initialize(editingSignal, duplicateSignals);

		}
	}
}
