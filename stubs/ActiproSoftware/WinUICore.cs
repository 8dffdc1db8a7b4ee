// Stand-in for the Actipro WinUICore owner-draw menus (WinForms context menus with an image list)
// and the SyntaxEditor product's message strings.
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace ActiproSoftware.WinUICore
{
    public class OwnerDrawContextMenu : ContextMenu
    {
        public ImageList ImageList { get; set; }
    }

    public class OwnerDrawMenuItem : MenuItem
    {
        public OwnerDrawMenuItem(string text) : base(text) { }

        public OwnerDrawMenuItem(string text, int imageIndex, EventHandler onClick, Shortcut shortcut, object tag)
            : base(text, onClick, shortcut)
        {
            ImageIndex = imageIndex;
            Tag = tag;
        }

        /// <summary>
        /// This stub only stores the image index and draws a plain WinForms menu item with no
        /// image, unlike the owner-draw item, which draws the indexed image from the menu's
        /// ImageList.
        /// </summary>
        public int ImageIndex { get; set; }
    }
}

namespace ActiproSoftware.Products.SyntaxEditor
{
    /// <summary>The SyntaxEditor's UI strings, by key.</summary>
    public static class SR
    {
        private static readonly Dictionary<string, string> strings = new Dictionary<string, string>
        {
            { "FindReplaceForm_Error_Message", "An error occurred while searching:" },
            { "FindReplaceForm_NotFound_Message", "The search text was not found." },
            { "FindReplaceForm_PastSearchStartOffset_Message", "Find reached the starting point of the search." },
            { "FindReplaceForm_OccurrencesReplaced_Message", "occurrence(s) replaced." },
        };

        public static string GetString(string key)
        {
            string text;
            return strings.TryGetValue(key, out text) ? text : key;
        }
    }
}
