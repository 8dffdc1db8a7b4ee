// Written from their callers (026's component update tool, 008's design documents): what the component update
// tool asks of an instance and of a design document, the design-wide components' check, the build output the
// tool writes its result to, and the archive it offers to make first.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Framework;

namespace NorleNo.Common.ProjMgmt.Model
{
    /// <summary>An instance the component update tool lists: its component (name and version) and its name.</summary>
    public interface ICyCutInst
    {
        string ComponentName { get; }
        string GetUserGivenName();
        bool IsDesignWideComp { get; }
    }

    /// <summary>A design document whose instances the component update tool moves to other versions of their components.</summary>
    public interface ICyComponentUpdateDocument : IDisposable
    {
        CyErr UpdateComponentVersions(IEnumerable<KeyValuePair<ICyCutInst, CyCompName>> updates, NorleNoFramework fwk);
    }

    /// <summary>The design-wide components (one instance a component, kept in the design-wide resources).</summary>
    public interface IDralaZaModel
    {
        /// <summary>For each design-wide component, whether it can be used with the design's components (an error says why not).</summary>
        IDictionary<CyCompName, CyErr> CheckIsValid(ISet<CyCompName> designComps, IEnumerable<CyCompName> dwComps);

        /// <summary>The design-wide components selected that the device can use, by base name.</summary>
        IDictionary<string, CyCompName> GetSelectedSupportedComponents();
    }

    public partial class CyCompName
    {
        /// <summary>The version as the component catalog shows it: [v5.0].</summary>
        public string BracketedVersion
        {
            get { return string.Format("[v{0}]", Version.AsNumber); }
        }

        /// <summary>A component's name (LIN_v5_0) split into its base name (LIN) and version (5.0).</summary>
        public static void ParseCompName(string name, out string baseName, out CyVersion version)
        {
            var compName = new CyCompName(name);
            baseName = compName.BaseName;
            version = compName.Version;
        }
    }
}

namespace NorleNo.Common.ProjMgmt
{
    /// <summary>The build's status lines (where the project manager writes its builds').</summary>
    public static class BuildStsMsgWriter
    {
        /// <summary>The output follows what is written next (it shows the end of the text).</summary>
        public static void StartOutputWindowAutoScroll()
        {
        }

        public static void Write(string text)
        {
            CallaLio.BuildStsMsgWriter.Write(text);
        }
    }
}

namespace NorleNo.Common.ProjMgmt.GUI
{
    /// <summary>Asks where to archive the workspace (a zip, or a copy of its files) and makes the archive there.</summary>
    public class CyArchivingWizard : IDisposable
    {
        private readonly List<LanlaToBaseContainer> m_items;
        private readonly CyArchiverLevel m_level;
        private readonly Form m_form = new Form { Text = "Create Archive", Size = new System.Drawing.Size(520, 170), StartPosition = FormStartPosition.CenterParent };
        private readonly TextBox m_folder = new TextBox { Left = 12, Top = 12, Width = 480 };
        private readonly CheckBox m_zip = new CheckBox { Text = "Zip the archive", Left = 12, Top = 44, Width = 200, Checked = true };
        private readonly CheckBox m_open = new CheckBox { Text = "Show the archive when done", Left = 220, Top = 44, Width = 260 };

        public CyArchivingWizard(IEnumerable<LanlaToBaseContainer> topLevelItems, LanlaToBaseContainer workspace, CyArchiverLevel level)
        {
            m_items = topLevelItems.ToList();
            m_level = level;
            m_folder.Text = Path.Combine(workspace.VirtualDirectoryName, "Archive");
            var ok = new Button { Text = "Archive", Left = 336, Top = 88, DialogResult = DialogResult.OK };
            var cancel = new Button { Text = "Cancel", Left = 416, Top = 88, DialogResult = DialogResult.Cancel };
            m_form.Controls.AddRange(new Control[] { m_folder, m_zip, m_open, ok, cancel });
            m_form.AcceptButton = ok;
            m_form.CancelButton = cancel;
        }

        /// <summary>The last archive made (the zip file or the folder of the copy); null when none was.</summary>
        public string ArchivePath { get; private set; }

        public bool OpenInExplorer { get; private set; }

        public DialogResult ShowDialog(IWin32Window owner)
        {
            DialogResult result = m_form.ShowDialog(owner);
            if (result == DialogResult.OK)
            {
                Directory.CreateDirectory(m_folder.Text);
                foreach (LanlaToBaseContainer item in m_items)
                {
                    ArchivePath = RalvoLinWrkSpcArchiver.CreateArchive(item, m_folder.Text, m_level, m_zip.Checked) ?? ArchivePath;
                }
                OpenInExplorer = m_open.Checked && ArchivePath != null;
            }
            return result;
        }

        public void Dispose()
        {
            m_form.Dispose();
        }
    }
}
