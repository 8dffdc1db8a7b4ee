/*
 * Shows a container's signals in a details list, one row per signal. Each row is tagged with its
 * signal, colored from the signal's appearance, and put in a frames or pocket group by the
 * signal's owner. Initialize must run first, because it stores the container, frames set and
 * pocket that the other methods use. Highlighting and editing go to the frames set when the
 * signal's owner is a frame and to the pocket otherwise. Edits, highlights and selection changes
 * are raised as events.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

namespace LIN_v5_0
{
    /// <summary>
    /// Lists signals (name, ID, length, location), grouped by where they lie: in a frame or in the
    /// pocket. A double click edits the signal's properties; selecting one reports it.
    /// </summary>
    public class CySignalLegend : UserControl
    {
        public enum CySignalsGroups { LOCATION }

        private readonly ListView m_list = new ListView { Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, HideSelection = false, MultiSelect = false };
        private GarbeRiaFramesSet m_framesSet;
        private CySignalPocket m_pocket;
        private CySignalContainer m_container;

        public event Action<CySignal> SignalEdited;
        public event Action<CySignal> SignalHighlighted;
        public event Action<CySignal> SelectedSignalChanged;

        public bool AllowOnSignalChanged { get; set; }
        public bool ColorAllLine { get; set; }
        public CySignalsGroups Group { get; set; }
        public SynchronizationContext Context { get; private set; }

        public CySignal SelectedSignal
        {
            // MultiSelect is off, so the first selected item is the only one, and each item's Tag
            // holds its CySignal.
            get { return m_list.SelectedItems.Count > 0 ? (CySignal)m_list.SelectedItems[0].Tag : null; }
        }

        public CySignalLegend()
        {
            // Keeps the constructing thread's context, or a new Windows Forms context when that
            // thread has none.
            Context = SynchronizationContext.Current ?? new WindowsFormsSynchronizationContext();
            m_list.Columns.Add("Name", 160);
            m_list.Columns.Add("ID", 50);
            m_list.Columns.Add("Length", 60);
            m_list.Columns.Add("Location", 120);
            m_list.SelectedIndexChanged += (s, e) => { if (SelectedSignalChanged != null) SelectedSignalChanged(SelectedSignal); };
            m_list.DoubleClick += (s, e) => User_EditSignalProperties(SelectedSignal);
            Controls.Add(m_list);
        }

        public void Initialize(CySignalContainer container, GarbeRiaFramesSet framesSet, CySignalPocket pocket)
        {
            m_container = container;
            m_framesSet = framesSet;
            m_pocket = pocket;
            UpdateLegendFull();
        }

        /// <summary>Shows every signal of the container: frame signals first, then the pocket's.</summary>
        public void UpdateLegendFull()
        {
            // Items are rebuilt before the groups are recreated, and only then is each item
            // assigned, because the assignment looks groups up by name and they must already
            // exist.
            ClearLegend();
            if (m_container != null)
                AddSignalsItems(m_container.GetAllSignals());
            CreateGroups();
            ReSetItemsGroups();
        }

        public void ClearLegend()
        {
            m_list.Items.Clear();
        }

        public void AddSignalsItems(List<CySignal> signals)
        {
            foreach (CySignal signal in signals)
            {
                ListViewItem item = new ListViewItem(new string[] { signal.Name, signal.ID.ToString(), signal.LengthInBits.ToString(), Location(signal) });
                item.Tag = signal;
                // With ColorAllLine false, subitems keep their own style, so the colors below
                // reach only the first column.
                item.UseItemStyleForSubItems = ColorAllLine;
                item.BackColor = signal.Appearance.FillBrush.Color;
                item.ForeColor = signal.Appearance.NameBrush.Color;
                m_list.Items.Add(item);
            }
        }

        public void CreateGroups()
        {
            m_list.Groups.Clear();
            m_list.Groups.Add("frames", "Signals in frames");
            m_list.Groups.Add("pocket", "Signals in the pocket");
        }

        public void ReSetItemsGroups()
        {
            foreach (ListViewItem item in m_list.Items)
                item.Group = m_list.Groups[((CySignal)item.Tag).Owner is GarbeRiaFrame ? "frames" : "pocket"];
        }

        public void User_HighlightSignal(CySignal signal)
        {
            if (signal == null)
                return;
            if (signal.Owner is GarbeRiaFrame)
                m_framesSet.ScrollToSignal(signal);
            else
                m_pocket.ScrollToSignal(signal);
            if (SignalHighlighted != null)
                SignalHighlighted(signal);
        }

        public void User_EditSignalProperties(CySignal signal)
        {
            if (signal == null)
                return;
            // The owner picks which editor runs, and SignalEdited is raised only when that editor
            // returns true.
            bool edited = signal.Owner is GarbeRiaFrame ? m_framesSet.User_EditSignalProperties(signal) : m_pocket.User_EditSignalProperties(signal);
            if (edited && SignalEdited != null)
                SignalEdited(signal);
        }

        private static string Location(CySignal signal)
        {
            GarbeRiaFrame frame = signal.Owner as GarbeRiaFrame;
            // A signal owned by a frame named Frame1 shows "Frame1"; any other owner shows
            // "Pocket".
            return frame != null ? frame.Name : "Pocket";
        }
    }
}
