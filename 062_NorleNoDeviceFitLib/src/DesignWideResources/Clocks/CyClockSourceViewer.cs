// Written from its callers (part 022's clock editors, clock panels and clock automation): the dialog in which the
// user picks a signal or a pin of the design as a clock's source, with the frequency and accuracy it runs at; and
// the ids such a source has in a clock model.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Device.FitLib.DesignWideResources.Clocks
{
    /// <summary>
    /// The design's digital signals (the nets of its flat netlist that something drives) or its pins' inputs (each
    /// bit of a pin component's "fb" terminal) as clock sources. The frequency and accuracy shown for a source are
    /// the clock model's when it knows the source already (the caller's TryGet delegates), else what the user types.
    /// </summary>
    public class CyClockSourceViewer : Form
    {
        public delegate bool CyTryGetFreq(string clkId, out CyFrequency freq);
        public delegate bool CyTryGetAccuracy(string clkId, out double accuracyPercent);

        private const string PIN_FEEDBACK_TERMINAL = "fb";

        private readonly List<CySource> m_sources;
        private readonly ListView m_list = new ListView();
        private readonly TextBox m_freq = new TextBox();
        private readonly CyAccuracyControl m_accuracy = new CyAccuracyControl();
        private readonly Label m_error = new Label();
        private readonly Button m_ok = new Button();
        private readonly Button m_cancel = new Button();
        private CyFrequency m_sourceFreq = CyFrequency.UndefinedFreq;

        private CyClockSourceViewer(string title, IEnumerable<CySource> sources)
        {
            m_sources = sources.ToList();
            Text = title;
            ClientSize = new Size(420, 360);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;

            m_list.View = View.Details;
            m_list.FullRowSelect = true;
            m_list.HideSelection = false;
            m_list.MultiSelect = false;
            m_list.Columns.Add("Name", 200);
            m_list.Columns.Add("Netlist Name", 190);
            m_list.SetBounds(8, 8, 404, 220);
            foreach (CySource src in m_sources)
            {
                m_list.Items.Add(new ListViewItem(new[] { src.Name, src.NetlistName }) { Tag = src });
            }
            m_list.SelectedIndexChanged += (s, e) => OnSourceSelected();

            var freqLabel = new Label { Text = "Frequency:", AutoSize = true, Location = new Point(8, 240) };
            m_freq.SetBounds(80, 236, 120, 20);
            m_accuracy.GroupBoxText = "Accuracy";
            m_accuracy.SetBounds(8, 264, 190, 48);
            m_error.SetBounds(206, 240, 206, 70);
            m_error.ForeColor = Color.Red;
            m_ok.Text = "OK";
            m_ok.SetBounds(256, 324, 75, 25);
            m_ok.Click += OnOk;
            m_cancel.Text = "Cancel";
            m_cancel.DialogResult = DialogResult.Cancel;
            m_cancel.SetBounds(337, 324, 75, 25);
            AcceptButton = m_ok;
            CancelButton = m_cancel;
            Controls.AddRange(new Control[] { m_list, freqLabel, m_freq, m_accuracy, m_error, m_ok, m_cancel });
        }

        /// <summary>The signals of the design of the resources' project.</summary>
        public static CyClockSourceViewer CreateSignalViewer(ICyResourceModelMgr dwrMgr)
        {
            return CreateSignalViewer(dwrMgr != null ? dwrMgr.GetOwningProject<LanlaToProjectPSoCExe>() : null);
        }

        /// <summary>The signals of the design of the project (its project file).</summary>
        public static CyClockSourceViewer CreateSignalViewer(string projectPath)
        {
            return CreateSignalViewer(FindProject(projectPath));
        }

        /// <summary>The pins of the design of the resources' project.</summary>
        public static CyClockSourceViewer CreatePinViewer(ICyResourceModelMgr dwrMgr)
        {
            LanlaToProjectPSoCExe project = dwrMgr != null ? dwrMgr.GetOwningProject<LanlaToProjectPSoCExe>() : null;
            return new CyClockSourceViewer("Select Pin", GetPinSources(GetDesign(project)));
        }

        private static CyClockSourceViewer CreateSignalViewer(LanlaToProjectPSoCExe project)
        {
            return new CyClockSourceViewer("Select Signal", GetSignalSources(GetDesign(project)));
        }

        /// <summary>What the source's frequency is when the clock model knows it.</summary>
        public CyTryGetFreq TryGetFreqDelegate { get; set; }
        public CyTryGetAccuracy TryGetPlusAccuracy { get; set; }
        public CyTryGetAccuracy TryGetMinusAccuracy { get; set; }

        /// <summary>The chosen source's id; set, it selects that source (an unknown id selects none).</summary>
        public string SourceClockID
        {
            get { CySource src = Selected; return src != null ? src.Id : string.Empty; }
            set
            {
                foreach (ListViewItem item in m_list.Items)
                {
                    item.Selected = ((CySource)item.Tag).Id == value;
                }
            }
        }

        public string SourceClockName
        {
            get { CySource src = Selected; return src != null ? src.Name : string.Empty; }
        }

        public string SourceClockNetlistName
        {
            get { CySource src = Selected; return src != null ? src.NetlistName : string.Empty; }
        }

        /// <summary>The frequency the user gave the source (read when the dialog is closed with OK).</summary>
        public CyFrequency SourceClockFreq
        {
            get { return m_sourceFreq; }
        }

        public double PlusAccuracyPercent
        {
            get { return m_accuracy.PlusAccuracyAsPercent; }
        }

        public double MinusAccuracyPercent
        {
            get { return m_accuracy.MinusAccuracyAsPercent; }
        }

        /// <summary>The id and netlist name of the source of that name; false when the design has none.</summary>
        public bool GetSourceClkInfoFromName(string name, out string id, out string netlistName)
        {
            CySource src = m_sources.FirstOrDefault(s => s.Name == name);
            id = src != null ? src.Id : null;
            netlistName = src != null ? src.NetlistName : null;
            return src != null;
        }

        private CySource Selected
        {
            get { return m_list.SelectedItems.Count == 1 ? (CySource)m_list.SelectedItems[0].Tag : null; }
        }

        private void OnSourceSelected()
        {
            CySource src = Selected;
            if (src == null)
            {
                return;
            }
            CyFrequency freq;
            if (TryGetFreqDelegate != null && TryGetFreqDelegate(src.Id, out freq) && freq != null && !freq.Undefined)
            {
                m_freq.Text = freq.ToString();
            }
            double plus, minus;
            if (TryGetPlusAccuracy != null && TryGetPlusAccuracy(src.Id, out plus))
            {
                m_accuracy.PlusAccuracyAsPercent = plus;
            }
            if (TryGetMinusAccuracy != null && TryGetMinusAccuracy(src.Id, out minus))
            {
                m_accuracy.MinusAccuracyAsPercent = minus;
            }
        }

        /// <summary>Closes with OK only with a source chosen and a frequency above zero.</summary>
        private void OnOk(object sender, EventArgs e)
        {
            CyFrequency freq = null;
            CyErr err = Selected == null ? new CyErr("Select a source.")
                : m_freq.Text.Trim().Length == 0 ? new CyErr("Enter the source's frequency.")
                : CyFrequency.TryParse(m_freq.Text, out freq);
            if (err.IsOk && (freq == null || freq.Undefined || freq.FreqValue <= 0))
            {
                err = new CyErr("The frequency must be above zero.");
            }
            if (err.IsNotOk)
            {
                m_error.Text = err.Message;
                return;
            }
            m_sourceFreq = freq;
            DialogResult = DialogResult.OK;
        }

        /// <summary>The project of the open workspace with that project file, else the file read.</summary>
        private static LanlaToProjectPSoCExe FindProject(string projectPath)
        {
            if (string.IsNullOrEmpty(projectPath))
            {
                return null;
            }
            CallaLio plugin = CallaLio.GetAppPlugin();
            LanlaToWrkspc wrkspc = plugin != null ? plugin.CurrentWrkspc : null;
            LanlaToProjectPSoCExe project = wrkspc == null ? null : wrkspc.AllProjects.OfType<LanlaToProjectPSoCExe>()
                .FirstOrDefault(p => CyPathUtil.ArePathsTheSame(p.VirtualName, projectPath));
            if (project == null && File.Exists(projectPath))
            {
                CyRsltOrErr<LanlaToProject> loaded = LanlaToProject.Load(projectPath);
                project = loaded.IsOk ? loaded.Value as LanlaToProjectPSoCExe : null;
            }
            return project;
        }

        /// <summary>The project's design as the elaborator last made it; null without a project or a design.</summary>
        internal static CyFullDesign GetDesign(LanlaToProjectPSoCExe project)
        {
            if (project == null)
            {
                return null;
            }
            CyBGElaborator elaborator = CyBGElaborator.GetAppPlugin();
            if (elaborator != null)
            {
                CyElabInfo info = elaborator.GetElabResultsForProject(project);
                return info != null ? info.Design : null;
            }
            CyErr err = CyErr.OK;
            return new CyBGElaborator().DoFullElaboration(project, false, ref err);
        }

        internal static IEnumerable<CySource> GetSignalSources(CyFullDesign design)
        {
            if (design == null || design.FlatDesign == null)
            {
                yield break;
            }
            foreach (CyFlatSignal sig in design.FlatDesign.Signals.Where(s => s.FindDriver() != null).OrderBy(s => s.Name, StringComparer.Ordinal))
            {
                yield return new CySource(CySignalClockSource.ConstructClockID(sig.Name), sig.Name, sig.Name);
            }
        }

        private static IEnumerable<CySource> GetPinSources(CyFullDesign design)
        {
            if (design == null || design.FlatDesign == null)
            {
                yield break;
            }
            foreach (CyInst inst in CyResourceModel.GetAllInstancesOfComp(design,
                i => CySystemComponents.IsValidSystemComponent(i.ComponentName, CySystemComponents.Set.ePIN)))
            {
                CyFlatInst flat = design.FlatDesign.GetInstByElabInst(inst);
                CyFlatTerminal fb = flat != null ? flat.GetTerminalByName(PIN_FEEDBACK_TERMINAL) : null;
                for (int bit = 0; fb != null && bit < fb.Width; bit++)
                {
                    CyFlatSignal sig = fb.Width == 1 ? fb.GetSignal() : fb.GetSignal(bit);
                    string name = fb.Width == 1 ? inst.HierName : string.Format(CultureInfo.InvariantCulture, "{0}[{1}]", inst.HierName, bit);
                    yield return new CySource(CyPinClockSource.ConstructClockID(inst.InstGuidPath, bit), name, sig != null ? sig.Name : name);
                }
            }
        }

        /// <summary>A source the viewer offers.</summary>
        internal class CySource
        {
            public CySource(string id, string name, string netlistName)
            {
                Id = id;
                Name = name;
                NetlistName = netlistName;
            }

            public string Id { get; private set; }
            public string Name { get; private set; }
            public string NetlistName { get; private set; }
        }
    }

    /// <summary>The clock id of a signal of the design chosen as a clock's source: its netlist name, marked as a signal's.</summary>
    public static class CySignalClockSource
    {
        private const string PREFIX = "signal:";

        public static string ConstructClockID(string netlistName)
        {
            return PREFIX + netlistName;
        }

        /// <summary>The name the project's design gives the signal of the clock id now; false when it has none such.</summary>
        public static bool TryGetSourceName(string clockId, LanlaToProjectPSoCExe project, out string name)
        {
            name = null;
            if (clockId == null || !clockId.StartsWith(PREFIX, StringComparison.Ordinal))
            {
                return false;
            }
            CyClockSourceViewer.CySource src = CyClockSourceViewer.GetSignalSources(CyClockSourceViewer.GetDesign(project))
                .FirstOrDefault(s => s.Id == clockId);
            name = src != null ? src.Name : null;
            return src != null;
        }
    }

    /// <summary>The clock id of a pin chosen as a clock's source: the pin instance's GUID path and the pin's index.</summary>
    public static class CyPinClockSource
    {
        private const string PREFIX = "pin:";

        public static string ConstructClockID(string instGuidPath, int pinIndex)
        {
            return string.Format(CultureInfo.InvariantCulture, "{0}{1}:{2}", PREFIX, instGuidPath, pinIndex);
        }

        /// <summary>The pin instance's GUID path and the pin's index of the clock id; false (and -1) for another id.</summary>
        public static bool DeconstructClockID(string clockId, out string instGuidPath, out int pinIndex)
        {
            instGuidPath = null;
            pinIndex = -1;
            int sep = clockId == null ? -1 : clockId.LastIndexOf(':');
            if (sep <= PREFIX.Length || !clockId.StartsWith(PREFIX, StringComparison.Ordinal) ||
                !int.TryParse(clockId.Substring(sep + 1), NumberStyles.None, CultureInfo.InvariantCulture, out pinIndex))
            {
                pinIndex = -1;
                return false;
            }
            instGuidPath = clockId.Substring(PREFIX.Length, sep - PREFIX.Length);
            return true;
        }
    }
}
