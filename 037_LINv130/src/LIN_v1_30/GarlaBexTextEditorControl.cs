/*
 * Wraps a syntax editor that fills this user control and exposes text access, language selection,
 * word wrap, caret placement and line highlighting. SetFileType loads an XML language definition
 * from a string resource, while HighlightLines and ClearAllHighlightedLines set and reset per-line
 * colors. Row numbers passed in are 1-based and are converted to the editor's 0-based lines, with
 * values below 1 clamped to the first line. Text, language and highlight changes run between
 * SuspendPainting and ResumePainting so the editor redraws once, and then focus the editor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Windows;

using ActiproSoftware.SyntaxEditor;
using System.IO;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Controls;

using LIN_v1_30.LINFileEnhancedEditor;

namespace LIN_v1_30
{
    public class GarlaBexTextEditorControl : UserControl
    {
        /// <summary>
        /// Backing value for WordWrap. It starts false and changes only through that setter.
        /// </summary>
        private Boolean _wordWrap;
        /// <summary>
        /// Set only at the end of SetFileType. Until then it holds the default value of
        /// GarlaBexFileType.
        /// </summary>
        private GarlaBexFileType _currFileType;

        /// <summary>
        /// Write-only. Reading the text goes through GetText instead.
        /// </summary>
        public String SetText
        {
            set
            {
                _syntaxEditor.SuspendPainting();

                this._syntaxEditor.Text = value;

                _syntaxEditor.ResumePainting();
                _syntaxEditor.Focus();
            }
        }

        public String GetText()
        {
            return this._syntaxEditor.Text;
        }

        public void SetFileType(GarlaBexFileType linsFileType)
        {
            _syntaxEditor.SuspendPainting();

            // Only LDF is tested, so every other file type gets the NCF language.
            if (linsFileType == GarlaBexFileType.LDF)
            {
                // Encoding.ASCII turns any non-ASCII character in the resource into '?' before the
                // XML is parsed.
                Byte[] ldfData = System.Text.Encoding.ASCII.GetBytes(LanguageResource.LDF_Language);
                MemoryStream stream = new MemoryStream(ldfData);

                _syntaxEditor.Document.LoadLanguageFromXml(stream, 0);
            }
            else
            {
                Byte[] ncfData = System.Text.Encoding.ASCII.GetBytes(LanguageResource.NCF_Language);
                MemoryStream stream = new MemoryStream(ncfData);

                _syntaxEditor.Document.LoadLanguageFromXml(stream, 0);
            }
            _syntaxEditor.ResumePainting();
            _syntaxEditor.Focus();

            // Recorded after the load, so if loading throws, the previous type stays.
            _currFileType = linsFileType;
        }

        public GarlaBexFileType GetFileType
        {
            get { return _currFileType; }
        }

        public Boolean WordWrap
        {
            get { return _wordWrap; }
            set
            {
                _wordWrap = value;

                if (_wordWrap)
                {
                    _syntaxEditor.WordWrap = WordWrapType.Word;
                }
                else
                {
                    _syntaxEditor.WordWrap = WordWrapType.None;
                }
            }
        }

        private Color _highlightLineColorBackground = Color.Moccasin;
        private Color _highlightLineColorBorderTop = Color.Salmon;
        private Color _highlightLineColorBorderBottom = Color.Salmon;

        /// <summary>
        /// These private properties wrap the fields, but HighlightLines reads the fields directly.
        /// </summary>
        private Color HighlightLineColorBackground
        {
            get { return _highlightLineColorBackground; }
            set { _highlightLineColorBackground = value; }
        }

        private Color HighlightLineColorBorderTop
        {
            get { return _highlightLineColorBorderTop; }
            set { _highlightLineColorBorderTop = value; }
        }

        private Color HighlightLineColorBorderBottom
        {
            get { return _highlightLineColorBorderBottom; }
            set { _highlightLineColorBorderBottom = value; }
        }

        public Document Document
        {
            get { return _syntaxEditor.Document; }
        }

        public EditorView SelectedView
        {
            get { return _syntaxEditor.SelectedView; }
        }

        public GarlaBexTextEditorControl()
        {
            this.InitializeComponent();
        }

        public void HighlightLines(List<Int32> rowIndexes)
        {
            _syntaxEditor.SuspendPainting();

            for (Int32 i = 0; i < rowIndexes.Count; i++)
            {
                _syntaxEditor.SelectedView.GoToLine(rowIndexes[i] - 1 < 0 ? 0 : rowIndexes[i] - 1);

                _syntaxEditor.SelectedView.CurrentDocumentLine.BackColor = _highlightLineColorBackground;
                _syntaxEditor.SelectedView.CurrentDocumentLine.BorderTopColor = _highlightLineColorBorderTop;
                _syntaxEditor.SelectedView.CurrentDocumentLine.BorderBottomColor = _highlightLineColorBorderBottom;
            }

            _syntaxEditor.ResumePainting();
            _syntaxEditor.Focus();
        }

        /// <summary>
        /// The row is 1-based and the column is used as given. For example, (3, 4) becomes
        /// EditPosition(2, 4), which is turned into a character offset for the caret.
        /// </summary>
        public void SetCursorToPosition(Int32 rowIndex, Int32 columnIndex)
        {
            _syntaxEditor.Focus();

            EditPosition position = new EditPosition(rowIndex - 1 < 0 ? 0 : rowIndex - 1, columnIndex);
            Int32 caretPosition = _syntaxEditor.SelectedView.PositionToOffset(position);
            _syntaxEditor.Caret.Offset = caretPosition;
        }

        /// <summary>
        /// Resets the three colors that HighlightLines sets, plus SelectionMarginMarkColor, on
        /// every document line. The Empty checks skip writes to lines that are already clear.
        /// </summary>
        public void ClearAllHighlightedLines()
        {
            _syntaxEditor.SuspendPainting();

            foreach (DocumentLine line in _syntaxEditor.Document.Lines)
            {
                if (line.BackColor != Color.Empty)
                {
                    line.BackColor = Color.Empty;
                }

                if (line.BorderTopColor != Color.Empty)
                {
                    line.BorderTopColor = Color.Empty;
                }

                if (line.BorderBottomColor != Color.Empty)
                {
                    line.BorderBottomColor = Color.Empty;
                }

                if (line.SelectionMarginMarkColor != Color.Empty)
                {
                    line.SelectionMarginMarkColor = Color.Empty;
                }
            }

            _syntaxEditor.ResumePainting();
            _syntaxEditor.Focus();
        }
        
        private System.ComponentModel.IContainer components = null;
        private ActiproSoftware.SyntaxEditor.SyntaxEditor _syntaxEditor;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            ActiproSoftware.SyntaxEditor.Document document1 = new ActiproSoftware.SyntaxEditor.Document();
            this._syntaxEditor = new ActiproSoftware.SyntaxEditor.SyntaxEditor();
            this.SuspendLayout();
            // 
            // _syntaxEditor
            // 
            this._syntaxEditor.BracketHighlightingInclusive = true;
            this._syntaxEditor.BracketHighlightingVisible = true;
            this._syntaxEditor.CurrentLineHighlightingVisible = true;
            this._syntaxEditor.Dock = DockStyle.Fill;
            this._syntaxEditor.Document = document1;
            this._syntaxEditor.LineNumberMarginVisible = true;
            this._syntaxEditor.Location = new System.Drawing.Point(0, 0);
            this._syntaxEditor.Name = "_syntaxEditor";
            this._syntaxEditor.SelectionMarginWidth = 6;
            this._syntaxEditor.Size = new System.Drawing.Size(368, 150);
            this._syntaxEditor.TabIndex = 0;
            this._syntaxEditor.UseDisabledRenderingForReadOnlyMode = true;
            this._syntaxEditor.Font = new System.Drawing.Font("Courier New", 9.75f);
            this.Controls.Add(this._syntaxEditor);
            this.Name = "LINTextEditorControl";
            this.Size = new System.Drawing.Size(368, 150);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
