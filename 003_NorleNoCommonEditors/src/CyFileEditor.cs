// Written from their callers (the clang and C# wrappers of this part): the source editor's snippet
// folder, its plug-in's reference reset and its font and colour settings.
using System;
using System.Collections.Generic;
using System.IO;
using ActiproSoftware.SyntaxEditor.Addons.DotNet.Dom;
using NorleNo.Common.Base;
using NorleNo.Framework.FontColor;

namespace NorleNo.Common.Editors
{
    /// <summary>The source editor.</summary>
    public class CyFileEditor
    {
        /// <summary>The code snippets folder of the installation: &lt;install&gt;/snippets, beside bin/.</summary>
        public static readonly string SNIPPET_LOC =
            Path.Combine(Path.GetDirectoryName(Path.GetDirectoryName(typeof(CyFileEditor).Assembly.Location)), "snippets");
    }

    /// <summary>The plug-in that makes source editors.</summary>
    public class CyFileEditorFactoryPlugin
    {
        /// <summary>Drops the resolver's assembly references and parsed source files.</summary>
        public static void ClearReferences(DotNetProjectResolver resolver)
        {
            resolver.ExternalReferences.Clear();
            resolver.SourceProjectContent.Clear();
        }
    }

    /// <summary>
    /// The user's font and colour for each highlighting style of each editor language, set from
    /// the options dialog.
    /// </summary>
    public sealed class CyFileEditorFontColorSettings : CyApplicationSettingsBase
    {
        private readonly Dictionary<string, CyFontColor> m_settings = new Dictionary<string, CyFontColor>();

        private static string KeyOf(string languageKey, string styleKey)
        {
            return languageKey + "/" + styleKey;
        }

        public void SetSetting(string languageKey, string styleKey, CyFontColor fontColor)
        {
            m_settings[KeyOf(languageKey, styleKey)] = fontColor;
        }

        public bool TryGetSetting(string languageKey, string styleKey, out CyFontColor fontColor)
        {
            return m_settings.TryGetValue(KeyOf(languageKey, styleKey), out fontColor);
        }
    }
}
