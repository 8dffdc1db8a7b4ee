// Stand-in for the Actipro UIStudio bar model: commands, the links that place them in a menu, and the
// merging of a plug-in's popups into the menu that holds the same popup command. No drawing: a command
// is clicked through PerformClick.
using System;
using System.Collections.Generic;

namespace ActiproSoftware.ComponentModel
{
    public enum DefaultableBoolean
    {
        Default,
        True,
        False,
    }
}

namespace ActiproSoftware.UIStudio.Bar
{
    using ActiproSoftware.ComponentModel;

    public enum BarMergeAction
    {
        Add,
        MergePopup,
        /// <summary>Put the link before the link of the command its MergeTarget names (at the end when there is none).</summary>
        InsertBefore,
    }

    public abstract class BarCommand
    {
        protected BarCommand(string category, string name, string text)
        {
            Category = category;
            Name = name;
            Text = text;
            CanCustomizeCreate = true;
        }

        public string Category { get; private set; }
        public string Name { get; private set; }
        public string Text { get; set; }

        /// <summary>Whether the user may place the command on bars of their own.</summary>
        public bool CanCustomizeCreate { get; set; }

        /// <summary>Whether the user may give the command shortcuts of their own.</summary>
        public bool CanCustomizeKeyboardShortcuts { get; set; }

        /// <summary>The keys that run the command, each in its mode.</summary>
        public List<BarKeyboardShortcut> KeyboardShortcuts { get; } = new List<BarKeyboardShortcut>();

        /// <summary>Category and name together, the key of the command on bars.</summary>
        public string FullName
        {
            get { return Category + "." + Name; }
        }

        public bool Enabled { get; set; } = true;

        /// <summary>Data the code hands on with the command to its handler.</summary>
        public object Tag { get; set; }

        /// <summary>A check command shows a pressed state.</summary>
        public bool Checked { get; set; }

        public event EventHandler Click;

        public void PerformClick()
        {
            EventHandler click = Click;
            if (click != null)
            {
                click(this, EventArgs.Empty);
            }
        }

        public abstract BarCommandLink CreateCommandLink();

        /// <summary>A link that starts a new group of links.</summary>
        public BarCommandLink CreateCommandLink(bool beginGroup)
        {
            BarCommandLink link = CreateCommandLink();
            link.BeginGroup = beginGroup;
            return link;
        }
    }

    public class BarButtonCommand : BarCommand
    {
        public BarButtonCommand(string category, string name, string text) : base(category, name, text) { }

        public override BarCommandLink CreateCommandLink()
        {
            return new BarButtonLink(this);
        }
    }

    public class BarPopupButtonCommand : BarCommand
    {
        public BarPopupButtonCommand(string category, string name, string text) : base(category, name, text) { }

        public override BarCommandLink CreateCommandLink()
        {
            return new BarPopupButtonLink(this);
        }
    }

    /// <summary>A key, with its modifier, that runs a command while the mode is active.</summary>
    public class BarKeyboardShortcut
    {
        public BarKeyboardShortcut(string mode, System.Windows.Forms.Keys modifier, System.Windows.Forms.Keys key)
        {
            Mode = mode;
            Modifier = modifier;
            Key = key;
        }

        public string Mode { get; private set; }
        public System.Windows.Forms.Keys Modifier { get; private set; }
        public System.Windows.Forms.Keys Key { get; private set; }
    }

    /// <summary>A panel of a status bar: its text.</summary>
    public class StatusBarPanel
    {
        public string Text { get; set; }
    }

    public abstract class BarCommandLink
    {
        protected BarCommandLink(BarCommand command)
        {
            Command = command;
            Text = command.Text;
        }

        public BarCommand Command { get; private set; }
        /// <summary>The command the link shows (the same as Command).</summary>
        public BarCommand CommandCore
        {
            get { return Command; }
        }
        public bool BeginGroup { get; set; }
        public bool BeginAGroup
        {
            get { return BeginGroup; }
            set { BeginGroup = value; }
        }
        public string Text { get; set; }
        public object Tag { get; set; }
        /// <summary>Where the link is drawn on its bar.</summary>
        public System.Drawing.Rectangle Bounds { get; set; }

        public event System.Windows.Forms.MouseEventHandler MouseDown;
        public event System.Windows.Forms.MouseEventHandler MouseUp;
        public event System.Windows.Forms.MouseEventHandler MouseMove;
        public event System.Windows.Forms.MouseEventHandler DoubleClick;
        public DefaultableBoolean Enabled { get; set; }
        public BarMergeAction MergeAction { get; set; }
        /// <summary>The full name of the command an InsertBefore link goes before.</summary>
        public string MergeTarget { get; set; }
        public BarCommandLinkDisplayStyle DisplayStyle { get; set; }
        /// <summary>The image the link shows beside its text.</summary>
        public System.Drawing.Image Image { get; set; }
    }

    /// <summary>What a link shows of its command.</summary>
    public enum BarCommandLinkDisplayStyle
    {
        Default,
        TextOnly,
        ImageOnly,
        ImageAndText,
    }

    /// <summary>Whether a combo box command takes typed text or only its items.</summary>
    public enum BarComboBoxCommandStyle
    {
        DropDown,
        DropDownList,
    }

    public class BarButtonLink : BarCommandLink
    {
        public BarButtonLink(BarButtonCommand command) : base(command) { }
    }

    public class BarPopupButtonLink : BarCommandLink
    {
        public BarPopupButtonLink(BarPopupButtonCommand command) : base(command)
        {
            // A menu merged in opens the main menu's popup of the same command (View > Other Windows).
            MergeAction = BarMergeAction.MergePopup;
            CommandLinks = new BarCommandLinkCollection();
        }

        public BarCommandLinkCollection CommandLinks { get; private set; }
    }

    public class BarCommandLinkCollection : List<BarCommandLink>
    {
        /// <summary>Whether a link of the command with that full name is here.</summary>
        public bool Contains(string fullName)
        {
            return Exists(l => l.Command.FullName == fullName);
        }

        /// <summary>
        /// Adds the links of another menu: a MergePopup link whose command is already here as a popup
        /// merges its own links into that popup (and a set Enabled carries over); any other is added (an InsertBefore
        /// link before its target's link).
        /// </summary>
        public void Merge(IEnumerable<BarCommandLink> links)
        {
            foreach (BarCommandLink link in links)
            {
                BarPopupButtonLink popup = link as BarPopupButtonLink;
                BarPopupButtonLink target = popup == null || link.MergeAction != BarMergeAction.MergePopup ? null :
                    Find(l => l.Command == link.Command) as BarPopupButtonLink;
                if (target == null)
                {
                    int before = link.MergeAction == BarMergeAction.InsertBefore ? FindIndex(l => l.Command.FullName == link.MergeTarget) : -1;
                    Insert(before < 0 ? Count : before, link);
                    continue;
                }
                if (link.Enabled != DefaultableBoolean.Default)
                {
                    target.Enabled = link.Enabled;
                }
                target.CommandLinks.Merge(popup.CommandLinks);
            }
        }
    }
}
