// Written from 043's application and 022's callers: the IDE's output window, its panes and the
// message display that writes a message manager's messages into a pane.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.CyAutomation;

namespace NorleNo.Framework
{
    /// <summary>The plug-in that gives the IDE its output window.</summary>
    public class CyOutputPlugin : ICyPlugin
    {
        private static readonly Guid m_guid = new Guid("{2F7C9A15-8B3E-4D61-9E0A-5C4B7D2E1F83}");

        public CyOutputPlugin()
        {
            PluginInfo = new CyPluginInfo(typeof(CyOutputPlugin), m_guid, CyPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(GetType())),
                "Output", "Galdenia", "Shows the output of the tools");
        }

        public CyPluginInfo PluginInfo { get; private set; }

        /// <summary>The output window; null until Init.</summary>
        public CyOutputWindow OutputWindow { get; private set; }

        /// <summary>The plug-in kept in the current application under its GUID; null when not loaded.</summary>
        public static CyOutputPlugin GetAppPlugin()
        {
            object plugin;
            CyApp app = CyApp.GetCurrentApp();
            return app != null && app.DataRepository.TryGetValue(m_guid.ToString(), out plugin) ? plugin as CyOutputPlugin : null;
        }

        public void Init(NorleNoFramework framework)
        {
            OutputWindow = new CyOutputWindow(framework) { AlwaysShowOnStart = true };
        }

        public void PostPluginsLoadedInit() { }
        public CyClosingResult Closing() { return CyClosingResult.Ok; }

        public void Closed()
        {
            OutputWindow.Dispose();
        }
    }

    /// <summary>The output window: one pane of output shown at a time, chosen from a list.</summary>
    public class CyOutputWindow : CyToolWindow
    {
        private readonly Dictionary<CyAutoFwkOutputDisplay, CyOutputWindowPane> m_panes = new Dictionary<CyAutoFwkOutputDisplay, CyOutputWindowPane>();
        private readonly ComboBox m_selector = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly Panel m_paneArea = new Panel { Dock = DockStyle.Fill };

        public CyOutputWindow(NorleNoFramework framework)
            : base(framework, new CyUniqueID("Output", new Guid("{8D1E4C72-3A5B-4F90-B6C7-1E2D3F4A5B6C}"), "Output window"), "Output")
        {
            Controls.Add(m_paneArea);
            Controls.Add(m_selector);
            m_selector.SelectedIndexChanged += (sender, e) => ShowPane();
        }

        /// <summary>Adds the pane under the display's name; selected, it shows at once.</summary>
        public void AddOutputLog(CyAutoFwkOutputDisplay display, CyOutputWindowPane pane, bool select)
        {
            m_panes[display] = pane;
            pane.Dock = DockStyle.Fill;
            m_selector.Items.Add(display);
            if (select)
            {
                SetSelectedDisplay(display);
            }
        }

        public void SetSelectedDisplay(CyAutoFwkOutputDisplay display)
        {
            m_selector.SelectedItem = display;
        }

        /// <summary>The pane shown now; null when none is.</summary>
        public CyOutputWindowPane SelectedPane
        {
            get { return m_paneArea.Controls.Count > 0 ? (CyOutputWindowPane)m_paneArea.Controls[0] : null; }
        }

        private void ShowPane()
        {
            m_paneArea.Controls.Clear();
            m_paneArea.Controls.Add(m_panes[(CyAutoFwkOutputDisplay)m_selector.SelectedItem]);
        }
    }

    /// <summary>A pane of text output; text written from any thread is added on the pane's own.</summary>
    public class CyOutputWindowPane : TextBox
    {
        private bool m_autoScroll;

        public CyOutputWindowPane(string name)
        {
            Name = name;
            Multiline = true;
            ReadOnly = true;
            ScrollBars = ScrollBars.Both;
            WordWrap = false;
            CreateHandle();
        }

        public void Append(string text)
        {
            if (IsDisposed)
            {
                return;
            }
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(Append), text);
                return;
            }
            AppendText(text);
            if (m_autoScroll)
            {
                SelectionStart = TextLength;
                ScrollToCaret();
            }
        }

        /// <summary>From now on the pane keeps its last line in view.</summary>
        public void StartAutoScroll()
        {
            m_autoScroll = true;
        }
    }

    /// <summary>Writes a message manager's messages and text into an output pane, up to a level (LEVEL_NONE: all).</summary>
    public class CyStsMsgDispOutputLog : CyStsMsgDisp
    {
        private readonly CyOutputWindowPane m_pane;
        private readonly CyStsMsgLevel m_level;

        public CyStsMsgDispOutputLog(CyOutputWindowPane pane, CyStsMsgLevel level)
        {
            m_pane = pane;
            m_level = level;
        }

        public override CyDialogResult DisplayMsg(CyStsMsgMgr msgMgr, string module, CyStsMsg msg, string msgSummary, string msgDesc)
        {
            Write(msgSummary + Environment.NewLine, msg.Level);
            return DefaultResult(msg.Result);
        }

        public override void Write(string msg, CyStsMsgLevel level)
        {
            if (m_level == CyStsMsgLevel.LEVEL_NONE || level <= m_level)
            {
                m_pane.Append(msg);
            }
        }
    }
}
