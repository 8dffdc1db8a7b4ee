using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using ActiproSoftware.UIStudio.Bar;
using NorleNo.Common.Base;

namespace NorleNo.Framework
{
    /// <summary>
    /// The IDE framework handed to each plug-in's Init: its commands by ID, the main menu that plug-ins
    /// merge their menus into, and the command handlers a click runs.
    /// </summary>
    public partial class NorleNoFramework
    {
        public static readonly CyCommandID HelpId = CyCommandID.ObtainID("Help", "Help");
        public static readonly CyCommandID DocumentationsId = CyCommandID.ObtainID("Help", "Documentation");
        public static readonly CyCommandID RegisterId = CyCommandID.ObtainID("Help", "Registration");
        public static readonly CyCommandID ViewZoomToSelection = CyCommandID.ObtainID("View", "Zoom To Selection");
        public static readonly CyCommandID ViewZoomToPage = CyCommandID.ObtainID("View", "Zoom To Page");
        public static readonly CyCommandID ViewZoomTo100 = CyCommandID.ObtainID("View", "Zoom To 100%");

        private readonly Dictionary<CyCommandID, BarCommand> m_commands = new Dictionary<CyCommandID, BarCommand>();

        public NorleNoFramework()
        {
            DocLocMgr = new CyDocLocMgr(DocumentManager);
            MainMenu = new CyMenuBar("Main Menu");
            BarPopupButtonLink help = AddPopup(MainMenu.CommandLinks, HelpId, "&Help");
            AddPopup(help.CommandLinks, DocumentationsId, "&Documentation");
            AddPopup(help.CommandLinks, RegisterId, "&Registration");
            // The Tools menu: in the main menu once a plug-in merges its entries into it (no entry of its own).
            CyPopupButtonCommand.Obtain(this, MenuToolsId, "&Tools");

            // The Edit and View commands every editor handles for its own selection and canvas.
            CyButtonCommand.Obtain(this, CyCommandIDs.EditUndo, "&Undo");
            CyButtonCommand.Obtain(this, CyCommandIDs.EditRedo, "&Redo");
            CyButtonCommand.Obtain(this, CyCommandIDs.EditCut, "Cu&t");
            CyButtonCommand.Obtain(this, CyCommandIDs.EditCopy, "&Copy");
            CyButtonCommand.Obtain(this, CyCommandIDs.EditPaste, "&Paste");
            CyButtonCommand.Obtain(this, CyCommandIDs.EditDelete, "&Delete");
            CyButtonCommand.Obtain(this, CyCommandIDs.EditSelectAll, "Select &All");
            ViewToolbar = new CyToolBar(this);
            foreach (CyCommandID id in new[] { ViewZoomToSelection, ViewZoomToPage, ViewZoomTo100 })
            {
                ViewToolbar.CommandLinks.Add(CyButtonCommand.Obtain(this, id, id.Name).CreateCommandLink());
            }
            CreateMainWindow();
        }

        /// <summary>The View tool bar (the zoom commands).</summary>
        public CyToolBar ViewToolbar { get; private set; }

        /// <summary>The open documents.</summary>
        public CyDocumentManager DocumentManager { get; } = new CyDocumentManager();

        /// <summary>The messages the status bar shows, latest last.</summary>
        public List<CyStatusBarMessageSection> StatusBarMessages { get; } = new List<CyStatusBarMessageSection>();

        /// <summary>Raised when the application has finished its work and waits for input.</summary>
        public event EventHandler Idle
        {
            add { Application.Idle += value; }
            remove { Application.Idle -= value; }
        }

        private readonly Dictionary<string, List<CyToolBar>> m_modeToolbars = new Dictionary<string, List<CyToolBar>>();

        /// <summary>A mode is what the active document's tab asks the framework to show (tool bars, shortcuts).</summary>
        public void RegisterNewMode(string mode)
        {
            if (!m_modeToolbars.ContainsKey(mode))
            {
                m_modeToolbars.Add(mode, new List<CyToolBar>());
            }
        }

        /// <summary>The tool bars are shown while a document of the mode is active.</summary>
        public void RequestVisible(string mode, CyToolBar[] toolbars)
        {
            RegisterNewMode(mode);
            foreach (CyToolBar toolbar in toolbars)
            {
                if (toolbar != null && !m_modeToolbars[mode].Contains(toolbar))
                {
                    m_modeToolbars[mode].Add(toolbar);
                }
            }
        }

        /// <summary>The tool bars shown for the mode.</summary>
        public IEnumerable<CyToolBar> GetVisibleToolbars(string mode)
        {
            List<CyToolBar> toolbars;
            return m_modeToolbars.TryGetValue(mode, out toolbars) ? toolbars : new List<CyToolBar>();
        }

        /// <summary>Runs the command as a click on it would.</summary>
        public void RaiseCommand(BarCommand command)
        {
            command.PerformClick();
        }

        /// <summary>Runs the command registered under the ID; false when there is none.</summary>
        public bool RaiseCommand(CyCommandID id)
        {
            BarCommand command = GetCommand(id);
            if (command != null)
            {
                RaiseCommand(command);
            }
            return command != null;
        }

        /// <summary>Each command is enabled while one of the targets that registered for it takes it.</summary>
        public void UpdateCommandValidity()
        {
            foreach (CyCommandID id in new List<CyCommandID>(m_commands.Keys))
            {
                UpdateCommandValidity(id);
            }
        }

        public void UpdateCommandValidity(BarCommand command)
        {
            foreach (KeyValuePair<CyCommandID, BarCommand> pair in m_commands)
            {
                if (pair.Value == command)
                {
                    UpdateCommandValidity(pair.Key);
                    return;
                }
            }
        }

        private void UpdateCommandValidity(CyCommandID id)
        {
            List<KeyValuePair<ICyCommandTarget, EventHandler<CyCommandClickedEventArgs>>> registered;
            if (m_handlers.TryGetValue(id, out registered))
            {
                m_commands[id].Enabled = registered.Exists(pair => pair.Key.IsValid(id));
            }
        }

        /// <summary>Clicking a command of a check group checks it alone.</summary>
        internal void CheckInGroup(CyButtonCommand command)
        {
            foreach (BarCommand other in m_commands.Values)
            {
                CyButtonCommand button = other as CyButtonCommand;
                if (button != null && button.CheckGroup == command.CheckGroup)
                {
                    button.Checked = button == command;
                }
            }
        }

        /// <summary>Lets the user pick a color, starting from the given one; an error when cancelled.</summary>
        public CyRsltOrErr<Color> PromptForCustomColor(IWin32Window owner, Color initialColor)
        {
            using (ColorDialog dialog = new ColorDialog { Color = initialColor, FullOpen = true })
            {
                if (dialog.ShowDialog(owner) == DialogResult.OK)
                {
                    return new CyRsltOrErr<Color>(dialog.Color);
                }
            }
            return new CyRsltOrErr<Color>(new CyErr("No color was chosen."));
        }


        public CyMenuBar MainMenu { get; private set; }

        public CyImageStripDirectory ImageStrips { get; } = new CyImageStripDirectory();

        private readonly List<Func<NorleNoFramework, CyOptionsTreeNode>> m_optionsPages = new List<Func<NorleNoFramework, CyOptionsTreeNode>>();

        /// <summary>The options dialog builds each registered page's tree, in registration order, when it opens.</summary>
        public void RegisterOptionsPage(Func<NorleNoFramework, CyOptionsTreeNode> createNode)
        {
            m_optionsPages.Add(createNode);
        }

        /// <summary>The trees of the registered options pages, built now.</summary>
        public IEnumerable<CyOptionsTreeNode> CreateOptionsNodes()
        {
            foreach (Func<NorleNoFramework, CyOptionsTreeNode> createNode in m_optionsPages)
            {
                yield return createNode(this);
            }
        }

        private BarPopupButtonLink AddPopup(BarCommandLinkCollection links, CyCommandID id, string text)
        {
            CyPopupButtonCommand command = new CyPopupButtonCommand(id, text);
            AddCommand(id, command);
            BarPopupButtonLink link = (BarPopupButtonLink)command.CreateCommandLink();
            links.Add(link);
            return link;
        }

        internal void AddCommand(CyCommandID id, BarCommand command)
        {
            m_commands[id] = command;
            command.Click += (sender, e) => Dispatch(id, command, sender);
        }

        /// <summary>The command registered under the ID, or null.</summary>
        public BarCommand GetCommand(CyCommandID id)
        {
            BarCommand command;
            m_commands.TryGetValue(id, out command);
            return command;
        }

        public void RequestMenuMerge(CyMenuBar menuBar)
        {
            MainMenu.CommandLinks.Merge(menuBar.CommandLinks);
        }

        /// <summary>The target takes part in the command's validity; the command itself is handled where it is shown (a tool palette).</summary>
        public void RegisterCommandHandler(CyCommandID id, ICyCommandTarget target)
        {
            RegisterCommandHandler(id, target, (sender, e) => { });
        }

        /// <summary>
        /// A click on the command runs the handler through the target, while it takes the ID; the
        /// command may be made after its handlers are registered.
        /// </summary>
        public void RegisterCommandHandler(CyCommandID id, ICyCommandTarget target, EventHandler<CyCommandClickedEventArgs> handler)
        {
            List<KeyValuePair<ICyCommandTarget, EventHandler<CyCommandClickedEventArgs>>> registered;
            if (!m_handlers.TryGetValue(id, out registered))
            {
                registered = new List<KeyValuePair<ICyCommandTarget, EventHandler<CyCommandClickedEventArgs>>>();
                m_handlers[id] = registered;
            }
            registered.Add(new KeyValuePair<ICyCommandTarget, EventHandler<CyCommandClickedEventArgs>>(target, handler));
        }

        private readonly Dictionary<CyCommandID, List<KeyValuePair<ICyCommandTarget, EventHandler<CyCommandClickedEventArgs>>>> m_handlers =
            new Dictionary<CyCommandID, List<KeyValuePair<ICyCommandTarget, EventHandler<CyCommandClickedEventArgs>>>>();

        private void Dispatch(CyCommandID id, BarCommand command, object sender)
        {
            CyButtonCommand button = command as CyButtonCommand;
            if (button != null && button.Checkable)
            {
                button.Checked = !button.Checked;
            }
            List<KeyValuePair<ICyCommandTarget, EventHandler<CyCommandClickedEventArgs>>> registered;
            if (m_handlers.TryGetValue(id, out registered))
            {
                foreach (KeyValuePair<ICyCommandTarget, EventHandler<CyCommandClickedEventArgs>> pair in registered.ToArray())
                {
                    if (pair.Key.IsValid(id))
                    {
                        pair.Key.Execute(pair.Value, sender, new CyCommandClickedEventArgs(id, command, sender as BarCommandLink));
                    }
                }
            }
        }

        /// <summary>Clicks no longer reach the target through any command.</summary>
        public void UnregisterAllCommandHandlers(ICyCommandTarget target)
        {
            foreach (List<KeyValuePair<ICyCommandTarget, EventHandler<CyCommandClickedEventArgs>>> registered in m_handlers.Values)
            {
                registered.RemoveAll(pair => pair.Key == target);
            }
        }

        /// <summary>Takes the user to the places that messages and links name.</summary>
        public CyDocLocMgr DocLocMgr { get; }
    }
}
