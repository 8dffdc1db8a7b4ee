using System;
using System.Collections.Generic;
using ActiproSoftware.UIStudio.Bar;

namespace NorleNo.Framework
{
    /// <summary>
    /// The IDE framework handed to each plug-in's Init: its commands by ID, the main menu that plug-ins
    /// merge their menus into, and the command handlers a click runs.
    /// </summary>
    public class NorleNoFramework
    {
        public static readonly CyCommandID HelpId = CyCommandID.ObtainID("Help", "Help");
        public static readonly CyCommandID DocumentationsId = CyCommandID.ObtainID("Help", "Documentation");
        public static readonly CyCommandID RegisterId = CyCommandID.ObtainID("Help", "Registration");

        private readonly Dictionary<CyCommandID, BarCommand> m_commands = new Dictionary<CyCommandID, BarCommand>();

        public NorleNoFramework()
        {
            MainMenu = new CyMenuBar("Main Menu");
            BarPopupButtonLink help = AddPopup(MainMenu.CommandLinks, HelpId, "&Help");
            AddPopup(help.CommandLinks, DocumentationsId, "&Documentation");
            AddPopup(help.CommandLinks, RegisterId, "&Registration");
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

        /// <summary>A click on the command runs the handler through the target, while it takes the ID.</summary>
        public void RegisterCommandHandler(CyCommandID id, ICyCommandTarget target, EventHandler<CyCommandClickedEventArgs> handler)
        {
            BarCommand command = GetCommand(id);
            EventHandler click = (sender, e) =>
            {
                if (target.IsValid(id))
                {
                    target.Execute(handler, sender, new CyCommandClickedEventArgs(id));
                }
            };
            command.Click += click;
            List<KeyValuePair<BarCommand, EventHandler>> registered;
            if (!m_handlers.TryGetValue(target, out registered))
            {
                registered = new List<KeyValuePair<BarCommand, EventHandler>>();
                m_handlers[target] = registered;
            }
            registered.Add(new KeyValuePair<BarCommand, EventHandler>(command, click));
        }

        private readonly Dictionary<ICyCommandTarget, List<KeyValuePair<BarCommand, EventHandler>>> m_handlers =
            new Dictionary<ICyCommandTarget, List<KeyValuePair<BarCommand, EventHandler>>>();

        /// <summary>Clicks no longer reach the target through any command.</summary>
        public void UnregisterAllCommandHandlers(ICyCommandTarget target)
        {
            List<KeyValuePair<BarCommand, EventHandler>> registered;
            if (m_handlers.TryGetValue(target, out registered))
            {
                foreach (KeyValuePair<BarCommand, EventHandler> pair in registered)
                {
                    pair.Key.Click -= pair.Value;
                }
                m_handlers.Remove(target);
            }
        }

        /// <summary>Takes the user to the places that messages and links name.</summary>
        public CyDocLocMgr DocLocMgr { get; } = new CyDocLocMgr();
    }
}
