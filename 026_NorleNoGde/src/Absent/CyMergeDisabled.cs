// Written from its caller (the schematic document's EnableSheet): the dialog that merges a disabled
// sheet back: the items on it whose names the enabled sheets now use get new names.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Db.GarreTec;

namespace NorleNo.Gde.Schematic
{
    public class CyMergeDisabled : Form
    {
        private readonly List<CyMergeInfo> m_renames = new List<CyMergeInfo>();

        public CyMergeDisabled(CySchematic model, CySheet sheet)
        {
            var others = new HashSet<string>(model.Cartons.Where(c => c is ICyDisableable && c.Sheet != sheet && (c.Sheet == null || !c.Sheet.Disabled))
                .Select(c => ((ICyDisableable)c).GetMergeInfo(model).CurrentName), System.StringComparer.OrdinalIgnoreCase);
            foreach (ICyDisableable item in model.Cartons.Where(c => c is ICyDisableable && c.Sheet == sheet).Cast<ICyDisableable>())
            {
                CyMergeInfo info = item.GetMergeInfo(model);
                if (others.Contains(info.CurrentName))
                {
                    int n = 1;
                    while (others.Contains(info.CurrentName + "_" + n))
                    {
                        n++;
                    }
                    info.NewName = info.CurrentName + "_" + n;
                    others.Add(info.NewName);
                    m_renames.Add(info);
                }
            }
            Text = "Enable Page";
            Size = new Size(420, 300);
            ListBox list = new ListBox { Dock = DockStyle.Fill };
            list.Items.AddRange(m_renames.Select(r => string.Format("{0} {1} -> {2}", r.TypeName, r.CurrentName, r.NewName)).ToArray());
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            buttons.Controls.Add(new Button { Text = "Cancel", DialogResult = DialogResult.Cancel });
            buttons.Controls.Add(new Button { Text = "OK", DialogResult = DialogResult.OK });
            Controls.Add(list);
            Controls.Add(buttons);
        }

        /// <summary>Names the enabled sheets use: the user confirms their renames.</summary>
        public bool SoftConflictsExist
        {
            get { return m_renames.Count > 0; }
        }

        /// <summary>Conflicts no rename resolves; renaming resolves every name clash.</summary>
        public bool HardConflictsExist
        {
            get { return false; }
        }

        /// <summary>Renames made without asking; every rename is shown.</summary>
        public bool SilentRenamesExist
        {
            get { return false; }
        }

        public IEnumerable<CyMergeInfo> Renames
        {
            get { return m_renames; }
        }
    }
}
