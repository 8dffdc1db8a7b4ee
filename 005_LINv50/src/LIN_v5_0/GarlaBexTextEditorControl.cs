/*
 * Wraps an Actipro SyntaxEditor in a WinForms user control so callers can load text, pick a file
 * type whose XML language definition drives syntax highlighting, toggle word wrap, color chosen
 * lines and move the caret. The constructor's InitializeComponent creates _syntaxEditor, so every
 * other member relies on it having run first. Methods that change many lines or the language wrap
 * the work in SuspendPainting and ResumePainting, then focus the editor. Lines colored by
 * HighlightLines keep their colors until ClearAllHighlightedLines resets them. The rest of the
 * file holds shared color constants and span indicators that style marked text ranges with a wavy
 * border, colors, a font and a round margin glyph.
 */
using System.Collections.Generic;
using System.Text;
using System.Drawing;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;
using ActiproSoftware.SyntaxEditor;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;

namespace LIN_v5_0
{
    public class GarlaBexTextEditorControl : UserControl
    {
        #region ***FIELDS***

        /// <summary>
        /// Remembers the last value given to WordWrap; only that setter writes it and pushes it to
        /// the editor.
        /// </summary>
        private bool _wordWrap = false;
        /// <summary>
        /// Fill color for rows marked by HighlightLines; the two fields below are the rows' top and
        /// bottom border colors.
        /// </summary>
        private Color _highlightLineColorBackground = Color.Moccasin;
        private Color _highlightLineColorBorderTop = Color.Salmon;
        private Color _highlightLineColorBorderBottom = Color.Salmon;
        /// <summary>
        /// Holds the enum's default value until SetFileType runs, and changes only after the new
        /// language has been loaded.
        /// </summary>
        private GarlaBexFileType _currFileType;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor _syntaxEditor;
        #endregion

        #region ***PROPERTIES***

            /// <summary>
            /// Write-only: replaces the whole document text with painting suspended so the editor
            /// redraws once, then gives it keyboard focus.
            /// </summary>
            public string SetText    
            {
                set
                {
                    //Context: Allows to set file content in the editor

                    _syntaxEditor.SuspendPainting();
                    _syntaxEditor.Text = value;
                    _syntaxEditor.ResumePainting();                                        
                    _syntaxEditor.Focus();
                }
            }

            /// <summary>
            /// Returns the editor's current text, so any edits the user typed are included.
            /// </summary>
            public string GetText()
            {
                return _syntaxEditor.Text;
            }

            /// <summary>
            /// Reads the language XML for the type from resources and loads it into the document,
            /// which re-highlights the current text with the new rules.
            /// </summary>
            public void SetFileType(GarlaBexFileType linsFileType)
            {
                //Context: sets the current file type (ldf, ncf) to have file specific language highlighting

                _syntaxEditor.SuspendPainting();//suspend painting of the editor while the document is loaded

                // Only LDF gets its own definition; any other enum value falls through to the NCF
                // language.
                if (linsFileType == GarlaBexFileType.LDF)
                {
                    //load the appropriate language definition from resources

                    byte[] buffer = System.Text.Encoding.ASCII.GetBytes(LIN_v5_0.LINFileEnhancedEditor.LanguageResource.LDF_Language);
                                            
                    MemoryStream memoryStreamBuffer = new MemoryStream(buffer);
               
                    _syntaxEditor.Document.LoadLanguageFromXml(memoryStreamBuffer, 0);
                }
                else
                {
                    //load the appropriate language definition from resources

                    byte[] buffer = System.Text.Encoding.ASCII.GetBytes(LIN_v5_0.LINFileEnhancedEditor.LanguageResource.NCF_Language);
                    
                    MemoryStream memoryStreamBuffer = new MemoryStream(buffer);
                
                    _syntaxEditor.Document.LoadLanguageFromXml(memoryStreamBuffer, 0);
                    
                }

                //resume painting of the editor after the changes of file type are applied
                _syntaxEditor.ResumePainting();

                //Focus to the editor
                _syntaxEditor.Focus();

                //Update the file type
                _currFileType = linsFileType;
            }

            /// <summary>
            /// Reports the type last passed to SetFileType, not anything detected from the text.
            /// </summary>
            public GarlaBexFileType GetFileType
            {
                get
                {
                    return _currFileType;
                }
            }

            public bool WordWrap
            {
                get
                {
                    return _wordWrap;
                }
                set
                {
                    _wordWrap = value;
                    // True maps to token-level wrapping, so lines wrap at token boundaries; false
                    // turns wrapping off.
                    if (_wordWrap)
                    {
                        _syntaxEditor.WordWrap = ActiproSoftware.SyntaxEditor.WordWrapType.Token;
                    }
                    else
                    {              
                        _syntaxEditor.WordWrap = ActiproSoftware.SyntaxEditor.WordWrapType.None;  
                    }     
                }
            }

            /// <summary>
            /// Private, so the highlight colors can only change inside this class; HighlightLines
            /// reads all three on each row.
            /// </summary>
            private Color HighlightLineColorBackground
            {
                get
                {
                    return _highlightLineColorBackground;
                }
                set
                {
                    _highlightLineColorBackground = value;
                }
            }

            private Color HighlightLineColorBorderTop
            {
                get
                {
                    return _highlightLineColorBorderTop;
                }
                set
                {
                    _highlightLineColorBorderTop = value;
                }
            }

            private Color HighlightLineColorBorderBottom
            {
                get
                {
                    return _highlightLineColorBorderBottom;
                }
                set
                {
                    _highlightLineColorBorderBottom = value;
                }
            }

            /// <summary>
            /// Gives callers the live document; changes made through it are not wrapped in the
            /// painting suspension this control uses.
            /// </summary>
            public Document Document
            {
                get
                {
                    return _syntaxEditor.Document;                    
                }
            }

            public EditorView SelectedView
            {
                get
                {
                    return _syntaxEditor.SelectedView;
                }
            }
       #endregion           

        #region *** METHODS ***

            public GarlaBexTextEditorControl()
            {                 
                InitializeComponent();
            }

            /// <summary>
            /// Colors each listed row by moving the caret there and styling the current document
            /// line, so after the call the caret sits on the last row in the list. Colors add up
            /// across calls. An empty list colors nothing but still focuses the editor, and
            /// duplicates just apply the same colors again.
            /// </summary>
            public void HighlightLines(System.Collections.Generic.List<int> rowIndexes)
            {
                //Context: marking corresponding rows in editor 

                _syntaxEditor.SuspendPainting();
            
                for (int i = 0; i < rowIndexes.Count; i++)
                {
                    //        
                    //# Selecting a specific line, row indexes are counted from 1
                    //          From within SyntaxEditor, edit position lines are 0-indexed,
                    //           so one needs to pass a value 1 less than we have on the screen
                    //
                    _syntaxEditor.SelectedView.GoToLine(rowIndexes[i] - 1 < 0 ? 0 : rowIndexes[i]- 1 );                    
                    // Relies on GoToLine having made the target line current, so the styling lands
                    // on the row just navigated to.
                    _syntaxEditor.SelectedView.CurrentDocumentLine.BackColor = HighlightLineColorBackground;
                    _syntaxEditor.SelectedView.CurrentDocumentLine.BorderTopColor = HighlightLineColorBorderTop;
                    _syntaxEditor.SelectedView.CurrentDocumentLine.BorderBottomColor = HighlightLineColorBorderBottom;                
                }

                _syntaxEditor.ResumePainting();
                _syntaxEditor.Focus();
            }

            public void SetCursorToPosition(int rowIndex, int columnIndex)
            {
                //Context: marking corresponding position in editor

                _syntaxEditor.Focus();                     
                // Only the row is shifted from 1-based to 0-based; the column is used as given and
                // only clamped. Example: row 3, column -2 becomes EditPosition(2, 0).
                EditPosition position = new EditPosition(rowIndex - 1 < 0? 0 : rowIndex - 1, columnIndex < 0 ? 0 : columnIndex);                               
                // Turns the line/column pair into a character offset in the document, which is
                // what the caret's Offset property takes.
                int offset = _syntaxEditor.SelectedView.PositionToOffset(position);
                _syntaxEditor.Caret.Offset = offset; 
            }

            public void ClearAllHighlightedLines()
            {
                //Context: clears highlighting all over the editor

                _syntaxEditor.SuspendPainting();//suspend painting of the editor to avoid flickering during clearing

                // Resets all four line colors, including the selection-margin mark that
                // HighlightLines never sets, so marks set through Document elsewhere are cleared
                // too.
                foreach (DocumentLine line in _syntaxEditor.Document.Lines)
                {
                    // Each color is only written when it is set, which skips assignments on lines
                    // that were never marked.
                    if (line.BackColor != Color.Empty)
                        line.BackColor = Color.Empty;

                    if (line.BorderTopColor != Color.Empty)
                        line.BorderTopColor = Color.Empty;

                    if (line.BorderBottomColor != Color.Empty)
                        line.BorderBottomColor = Color.Empty;

                    if (line.SelectionMarginMarkColor != Color.Empty)
                        line.SelectionMarginMarkColor = Color.Empty;
                }

                _syntaxEditor.ResumePainting();
                _syntaxEditor.Focus();
            }

            protected override void Dispose(bool disposing)
            {
                // The designer container is disposed only on explicit disposal; finalizer calls go
                // straight to the base class.
                if (disposing && (components != null))
                {
                    components.Dispose();
                }
                base.Dispose(disposing);
            }

            #region Component Designer generated code

                private System.ComponentModel.IContainer components = null;

                /// <summary>
                /// Builds the editor with its own document, docks it to fill the control, uses
                /// monospaced Courier New, shows line numbers and bracket highlighting, and uses
                /// the Visual Studio 2005 style renderer.
                /// </summary>
                private void InitializeComponent()
                {
                    Document document1 = new ActiproSoftware.SyntaxEditor.Document();
                    VisualStudio2005SyntaxEditorRenderer visualStudio2005SyntaxEditorRenderer1 = new VisualStudio2005SyntaxEditorRenderer();
                    this._syntaxEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
                    this.SuspendLayout();
                    // 
                    // _syntaxEditor
                    // 
                    this._syntaxEditor.BracketHighlightingInclusive = true;
                    this._syntaxEditor.BracketHighlightingVisible = true;
                    this._syntaxEditor.CurrentLineHighlightingVisible = true;
                    this._syntaxEditor.Dock = System.Windows.Forms.DockStyle.Fill;
                    this._syntaxEditor.Document = document1;
                    this._syntaxEditor.Font = new System.Drawing.Font("Courier New", 9.75F);
                    this._syntaxEditor.LineNumberMarginVisible = true;                                        
                    this._syntaxEditor.Location = new System.Drawing.Point(0, 0);
                    this._syntaxEditor.Name = "_syntaxEditor";
                    visualStudio2005SyntaxEditorRenderer1.ResetAllPropertiesOnSystemColorChange = false;
                    this._syntaxEditor.Renderer = visualStudio2005SyntaxEditorRenderer1;
                    this._syntaxEditor.SelectionMarginWidth = 6;
                    this._syntaxEditor.Size = new System.Drawing.Size(368, 150);
                    this._syntaxEditor.TabIndex = 0;
                    this._syntaxEditor.UseDisabledRenderingForReadOnlyMode = true;
                    // 
                    // GarlaBexTextEditorControl
                    // 
                    this.Controls.Add(this._syntaxEditor);
                    this.Name = "GarlaBexTextEditorControl";
                    this.Size = new System.Drawing.Size(368, 150);
                    this.ResumeLayout(false);
                    
                }

                #endregion            
       #endregion               
    }


    /// <summary>
    /// Static readonly colors: green for a header without errors, red for a header with errors and
    /// for error list text.
    /// </summary>
    public struct CyTextEditorCommon
    {
        // Header colors
        public static readonly Color HEADER_TEXT_NO_ERRORS_COLOR = Color.Green;
        public static readonly Color HEADER_TEXT_ERRORS_COLOR = Color.Red;
        public static readonly Color LIST_ERRORS_TEXT_COLOR = Color.Red;
    }

    /// <summary>
    /// Span indicator that gives a marked range a wavy border in the chosen color, a translucent
    /// yellow background, dark magenta Arial 10 text and a yellow round glyph; it registers under
    /// the name "Custom" with the base class.
    /// </summary>
    public class CyTextEditorSpanIndicatorLineToken : SpanIndicator
    {
        private Color color;

        #region Constructors

        /// <summary>
        /// With no color given, the border is red.
        /// </summary>
        public CyTextEditorSpanIndicatorLineToken() : this(Color.Red)
        {
        }

        public CyTextEditorSpanIndicatorLineToken(Color color) : base("Custom")
        {
            this.color = color;
        }

        #endregion

        #region Overridden Members

        protected override void ApplyHighlightingStyleAdornments(HighlightingStyleResolver resolver)
        {
            //applying the borders
            resolver.ApplyBorder(color, 
                ActiproSoftware.SyntaxEditor.HighlightingStyleLineStyle.WavyLine, 
                ActiproSoftware.SyntaxEditor.HighlightingStyleBorderCornerStyle.Angular);
        }
        protected override void ApplyHighlightingStyleColors(HighlightingStyleResolver resolver)
        {
            // Alpha 200 of 255 keeps the yellow slightly see-through, so some of what is drawn
            // beneath still shows.
            resolver.SetBackColor(Color.FromArgb(200, Color.Yellow));
            resolver.SetForeColor(Color.DarkMagenta);
        }
        protected override void ApplyHighlightingStyleFont(HighlightingStyleResolver resolver)
        {
            // Applied to the range because HasFontChange below returns true.
            resolver.SetFontFamilyName("Arial");
            resolver.SetFontSize(10.0f);
        }

        public override void DrawGlyph(PaintEventArgs e, Rectangle bounds)
        {
            // Shrinks the bounds by one pixel on every side so the black outline of the circle
            // stays inside the glyph area.
            bounds.Inflate(-1, -1);

            e.Graphics.FillEllipse(Brushes.Yellow, bounds);
            e.Graphics.DrawEllipse(Pens.Black, bounds);

            bounds.Inflate(-3, -3);
        }

        public override bool HasFontChange
        {
            get
            {
                return true;
            }
        }
        public override bool HasGlyph
        {
            get
            {
                return true;
            }
        }

        #endregion
    }

    /// <summary>
    /// Span indicator that only shows the yellow round glyph and reports a font change; it
    /// overrides none of the style methods, so the range's colors, border and font come from the
    /// base class.
    /// </summary>
    public class CyTextEditorSpanIndicatorLine : SpanIndicator
    {
        private Color color;

        #region Constructors

        public CyTextEditorSpanIndicatorLine() : this(Color.Red)
        {
        }

        public CyTextEditorSpanIndicatorLine(Color color)
            : base("Custom")
        {
            this.color = color;
        }

        #endregion

        #region Overridden Members

        public override void DrawGlyph(PaintEventArgs e, Rectangle bounds)
        {
            bounds.Inflate(-1, -1);

            e.Graphics.FillEllipse(Brushes.Yellow, bounds);
            e.Graphics.DrawEllipse(Pens.Black, bounds);

            bounds.Inflate(-3, -3);
        }

        public override bool HasFontChange
        {
            get
            {
                return true;
            }
        }
        public override bool HasGlyph
        {
            get
            {
                return true;
            }
        }

        #endregion
    }

    /// <summary>
    /// Span indicator with the same wavy border, translucent yellow background and Arial 10 magenta
    /// text as the line-token indicator; it reports a glyph but leaves drawing it to the base
    /// class.
    /// </summary>
    public class CyTextEditorSpanIndicatorToken : SpanIndicator
    {
        private Color color;

        #region Constructors

        /// <summary>
        /// With no color given, the wavy border is red.
        /// </summary>
        public CyTextEditorSpanIndicatorToken() : this(Color.Red)
        {
        }

        public CyTextEditorSpanIndicatorToken(Color color)
            : base("Custom")
        {
            this.color = color;
        }
        #endregion

        #region Overridden Members

        protected override void ApplyHighlightingStyleAdornments(HighlightingStyleResolver resolver)
        {
            // Draws the range's wavy underline-style border with angular corners in the color
            // given to the constructor.
            resolver.ApplyBorder(color, HighlightingStyleLineStyle.WavyLine, HighlightingStyleBorderCornerStyle.Angular);
        }

        protected override void ApplyHighlightingStyleColors(HighlightingStyleResolver resolver)
        {
            resolver.SetBackColor(Color.FromArgb(200, Color.Yellow));
            resolver.SetForeColor(Color.DarkMagenta);
        }

        protected override void ApplyHighlightingStyleFont(HighlightingStyleResolver resolver)
        {
            resolver.SetFontFamilyName("Arial");
            resolver.SetFontSize(10.0f);
        }

        public override bool HasFontChange
        {
            get
            {
                return true;
            }
        }

        public override bool HasGlyph
        {
            get
            {
                return true;
            }
        }

        #endregion
    }
}
