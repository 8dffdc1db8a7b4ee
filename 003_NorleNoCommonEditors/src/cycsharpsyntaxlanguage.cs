/*
 * Customizes the Actipro C# language so that automatic outlining finishes without further action,
 * and each token's highlighting style is replaced by user font and color settings when a matching
 * entry exists.
 */
using ActiproSoftware.SyntaxEditor;
using ActiproSoftware.SyntaxEditor.Addons.CSharp;
using NorleNo.Common.Base;
using NorleNo.Framework;
using NorleNo.Framework.FontColor;

namespace NorleNo.Common.Editors
{
    public class CyCSharpSyntaxLanguage : CSharpSyntaxLanguage
    {
        #region Methods

        protected override void OnDocumentAutomaticOutliningComplete(
            Document document,
            DocumentModificationEventArgs e)
        {
            // We override this method to NOT do whatever it does, which is collapse
            // the user code region.  We don't want that happening!
        }

        /// <summary>
        /// The base style is computed first because its Key selects the user setting; with no
        /// matching setting it is returned as is.
        /// </summary>
        public override HighlightingStyle GetHighlightingStyle(IToken token)
        {
            HighlightingStyle defaultStyle = base.GetHighlightingStyle(token);
            
            HighlightingStyle requestedStyle = GetRequestedHighlightingStyle(defaultStyle);

            return requestedStyle;
        }

        /// <summary>
        /// Settings are fetched through CyApp on every call and looked up by this language's Key
        /// plus the style's Key. A hit copies foreground, background, font family, size and four
        /// font flags onto the style.
        /// </summary>
        protected HighlightingStyle GetRequestedHighlightingStyle(HighlightingStyle defaultStyle)
        {
            var style = defaultStyle;

            CyFontColor fontColor;
            var settings = CyApp.AquireSettings<CyFileEditorFontColorSettings>();
            if (settings.TryGetSetting(Key, defaultStyle.Key, out fontColor))
            {
                style.ForeColor = fontColor.Foreground;
                style.BackColor = fontColor.Background;
                style.FontFamilyName = fontColor.FontType.FontFamily.Name;
                style.FontSize = fontColor.FontType.Size;
                // Each flag maps to an explicit True or False, or a Solid or Blank line, so a
                // matching setting always sets these values.
                style.Bold = fontColor.FontType.Bold ? ActiproSoftware.ComponentModel.DefaultableBoolean.True : ActiproSoftware.ComponentModel.DefaultableBoolean.False;
                style.Italic = fontColor.FontType.Italic ? ActiproSoftware.ComponentModel.DefaultableBoolean.True : ActiproSoftware.ComponentModel.DefaultableBoolean.False;
                style.StrikeOutStyle = fontColor.FontType.Strikeout ? HighlightingStyleLineStyle.Solid : HighlightingStyleLineStyle.Blank;
                style.UnderlineStyle = fontColor.FontType.Underline ? HighlightingStyleLineStyle.Solid : HighlightingStyleLineStyle.Blank;
            }

            return style;
        }

        #endregion
    }
}
