using System;
using System.Collections.Generic;
using ActiproSoftware.UIStudio.Bar;

namespace NorleNo.Framework
{
    /// <summary>
    /// Names a command by category and name; ObtainID hands out one instance per pair, so IDs compare
    /// by reference.
    /// </summary>
    public sealed class CyCommandID
    {
        private static readonly Dictionary<string, CyCommandID> s_ids = new Dictionary<string, CyCommandID>();

        private CyCommandID(string category, string name)
        {
            Category = category;
            Name = name;
        }

        public string Category { get; private set; }
        public string Name { get; private set; }

        public static CyCommandID ObtainID(string category, string name)
        {
            lock (s_ids)
            {
                string key = category + "\n" + name;
                CyCommandID id;
                if (!s_ids.TryGetValue(key, out id))
                {
                    id = new CyCommandID(category, name);
                    s_ids.Add(key, id);
                }
                return id;
            }
        }

        public override string ToString()
        {
            return Category + "." + Name;
        }
    }

    public class CyCommandClickedEventArgs : EventArgs
    {
        public CyCommandClickedEventArgs(CyCommandID commandId)
        {
            CommandID = commandId;
        }

        public CyCommandID CommandID { get; private set; }
    }

    /// <summary>Handles the commands it registered with the framework.</summary>
    public interface ICyCommandTarget
    {
        void Execute(EventHandler<CyCommandClickedEventArgs> handler, object sender, CyCommandClickedEventArgs e);
        bool IsValid(CyCommandID commandId);
    }

    public class CyButtonCommand : BarButtonCommand
    {
        private CyButtonCommand(CyCommandID id, string text) : base(id.Category, id.Name, text)
        {
            ID = id;
        }

        public CyCommandID ID { get; private set; }

        /// <summary>The framework's command for the ID, made and registered on first use.</summary>
        public static CyButtonCommand Obtain(NorleNoFramework framework, CyCommandID id, string text)
        {
            CyButtonCommand command = framework.GetCommand(id) as CyButtonCommand;
            if (command == null)
            {
                command = new CyButtonCommand(id, text);
                framework.AddCommand(id, command);
            }
            return command;
        }
    }

    public class CyPopupButtonCommand : BarPopupButtonCommand
    {
        public CyPopupButtonCommand(CyCommandID id, string text) : base(id.Category, id.Name, text)
        {
            ID = id;
        }

        public CyCommandID ID { get; private set; }
    }

    /// <summary>A menu a plug-in hands to NorleNoFramework.RequestMenuMerge.</summary>
    public class CyMenuBar
    {
        public CyMenuBar(string name)
        {
            Name = name;
            CommandLinks = new BarCommandLinkCollection();
        }

        public string Name { get; private set; }
        public BarCommandLinkCollection CommandLinks { get; private set; }
    }
}
