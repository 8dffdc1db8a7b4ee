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

        public CyCommandClickedEventArgs(CyCommandID commandId, BarCommand command, BarCommandLink commandLink) : this(commandId)
        {
            Command = command;
            CommandLink = commandLink;
        }

        public CyCommandID CommandID { get; private set; }
        /// <summary>The command clicked.</summary>
        public BarCommand Command { get; private set; }
        /// <summary>The link clicked; null when the command itself was raised.</summary>
        public BarCommandLink CommandLink { get; private set; }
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
        public CyCommandID CommandID { get { return ID; } }

        /// <summary>A link that merges into a menu as the action says, placed by the command of mergeTarget (InsertBefore: before it).</summary>
        public BarCommandLink CreateCommandLink(bool beginGroup, CyCommandID mergeTarget, BarMergeAction mergeAction)
        {
            BarCommandLink link = CreateCommandLink(beginGroup);
            link.MergeAction = mergeAction;
            link.MergeTarget = mergeTarget.Category + "." + mergeTarget.Name;
            return link;
        }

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

        /// <summary>The command, drawn with the image at the index of the framework's image strip.</summary>
        public static CyButtonCommand Obtain(NorleNoFramework framework, CyCommandID id, string text, int imageIndex, CyUniqueID imageStripId)
        {
            CyButtonCommand command = Obtain(framework, id, text);
            command.ImageIndex = imageIndex;
            command.ImageStripID = imageStripId;
            return command;
        }

        /// <summary>
        /// A check command: clicking a command of a check group checks it and unchecks the others of
        /// the group.
        /// </summary>
        public static CyButtonCommand Obtain(NorleNoFramework framework, CyCommandID id, string text, int imageIndex, CyUniqueID imageStripId,
            bool isCheck, bool autoCheck, bool isChecked, string checkGroup)
        {
            CyButtonCommand command = Obtain(framework, id, text, imageIndex, imageStripId);
            if (command.CheckGroup == null)
            {
                command.Checked = isChecked;
                command.CheckGroup = checkGroup;
                if (isCheck && autoCheck)
                {
                    command.Click += (sender, e) => framework.CheckInGroup(command);
                }
            }
            return command;
        }

        public int ImageIndex { get; private set; }
        public CyUniqueID ImageStripID { get; private set; }
        public string CheckGroup { get; private set; }
        /// <summary>The text shown when the pointer rests on the command.</summary>
        public string ToolTipText { get; set; }
        /// <summary>A check command: each click checks or unchecks it (before its handlers run).</summary>
        public bool Checkable { get; set; }
    }

    /// <summary>A drop-down list command (font family, font size): the items and the value shown.</summary>
    public class CyComboBoxCommand : BarButtonCommand
    {
        private CyComboBoxCommand(CyCommandID id, string text) : base(id.Category, id.Name, text)
        {
            ID = id;
            Items = new List<object>();
            SelectedIndex = -1;
        }

        public CyCommandID ID { get; private set; }
        public List<object> Items { get; private set; }
        public int SelectedIndex { get; set; }
        /// <summary>Whether text may be typed, or only an item chosen.</summary>
        public BarComboBoxCommandStyle Style { get; set; }
        /// <summary>The text in the box, chosen or typed.</summary>
        public string ControlValue { get; set; }

        public static CyComboBoxCommand Obtain(NorleNoFramework framework, CyCommandID id, string text)
        {
            CyComboBoxCommand command = framework.GetCommand(id) as CyComboBoxCommand;
            if (command == null)
            {
                command = new CyComboBoxCommand(id, text);
                framework.AddCommand(id, command);
            }
            return command;
        }
    }

    /// <summary>A text on a tool bar (a caption before the command it names); clicking it does nothing.</summary>
    public class CyLabelCommand : BarButtonCommand
    {
        private CyLabelCommand(CyCommandID id, string text) : base(id.Category, id.Name, text)
        {
            ID = id;
        }

        public CyCommandID ID { get; private set; }
        /// <summary>Whether the label shows its text as a tool tip too.</summary>
        public bool ToolTipEnabled { get; set; } = true;

        public static CyLabelCommand Obtain(NorleNoFramework framework, CyCommandID id, string text)
        {
            CyLabelCommand command = framework.GetCommand(id) as CyLabelCommand;
            if (command == null)
            {
                command = new CyLabelCommand(id, text);
                framework.AddCommand(id, command);
            }
            return command;
        }
    }

    /// <summary>A button that applies its color, with a drop-down to choose another.</summary>
    public class CyColorSplitButtonCommand : BarButtonCommand
    {
        private CyColorSplitButtonCommand(CyCommandID id, string text) : base(id.Category, id.Name, text)
        {
            ID = id;
            SelectedColor = System.Drawing.Color.Black;
        }

        public CyCommandID ID { get; private set; }
        public System.Drawing.Color SelectedColor { get; set; }

        public static CyColorSplitButtonCommand Obtain(NorleNoFramework framework, CyCommandID id, string text)
        {
            CyColorSplitButtonCommand command = framework.GetCommand(id) as CyColorSplitButtonCommand;
            if (command == null)
            {
                command = new CyColorSplitButtonCommand(id, text);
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

        /// <summary>The framework's popup command for the ID, made and registered on first use.</summary>
        public static CyPopupButtonCommand Obtain(NorleNoFramework framework, CyCommandID id, string text)
        {
            CyPopupButtonCommand command = framework.GetCommand(id) as CyPopupButtonCommand;
            if (command == null)
            {
                command = new CyPopupButtonCommand(id, text);
                framework.AddCommand(id, command);
            }
            return command;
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
