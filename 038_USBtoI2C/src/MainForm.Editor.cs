using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using I2C_ScriptEngine;

namespace USBtoI2C
{
    public partial class MainForm
    {
        int checkedLine = -1;
        bool processing;

        /// <summary>Loads the lexems of one editor line into the editor's lexem table.</summary>
        private void GetCommand(int line)
        {
            checkedLine = line;
            string[] lines = richTextBoxInput.Lines;
            CLexemA.Analize(line >= 0 && line < lines.Length ? lines[line] : "");
        }

        private void UpdateTable()
        {
            List = new List<Lexem>(CLexemT.Lexems);
        }

        /// <summary>False when the checked line is wrong; line and col (1-based) then point at the fault.</summary>
        private bool VerifyCommand(out int line, out int col)
        {
            line = col = -1;
            if (CSyntaxA.ErrorPos < 0) return true;
            line = checkedLine + 1;
            col = CSyntaxA.ErrorPos + 1;
            return false;
        }

        public void SetInsertCmdLine(bool insert)
        {
            InsertCmdLine = insert;
        }

        /// <summary>The lines a Send without selection runs: the caret's line.</summary>
        private void GetCurrentCmdRange(ref int from, ref int to)
        {
            from = to = richTextBoxInput.GetLineFromCharIndex(richTextBoxInput.SelectionStart);
        }

        public void actShowExportDialog()
        {
            InitExportDialog();
            theExportDialog.InitSeriesData();
            theExportDialog.ShowDialog(this);
        }

        private void Process()
        {
            Process(null);
        }

        /// <summary>
        /// Colours the caret's line ("all": every line) by lexem: commands blue, variables green,
        /// comments grey, the first wrong word red. Lines added or pasted make it colour all.
        /// </summary>
        private void Process(string what)
        {
            if (processing || CLexemA == null) return;
            processing = true;
            string[] lines = richTextBoxInput.Lines;
            if (InsertCmdLine || EmptyRTB || lines.Length != LinesSize) what = "all";
            int start = 0, length = 0;
            StoreCurrent(ref start, ref length);
            int from = 0, to = lines.Length - 1;
            if (what != "all") GetCurrentCmdRange(ref from, ref to);
            for (int i = from; i <= to && i < lines.Length; i++)
            {
                int first = richTextBoxInput.GetFirstCharIndexFromLine(i);
                if (first < 0) continue;
                richTextBoxInput.Select(first, lines[i].Length);
                richTextBoxInput.SelectionColor = Color.Black;
                GetCommand(i);
                CSyntaxA.AnalizeCommand();
                foreach (Lexem l in CLexemT.Lexems)
                {
                    Color c = l.Pos == CSyntaxA.ErrorPos ? Color.Red
                        : l.Type == LexemType.Command ? Color.Blue
                        : l.Type == LexemType.Variable || l.Type == LexemType.ReadByte ? Color.Green
                        : l.Type == LexemType.Comment ? Color.Gray : Color.Black;
                    if (c == Color.Black) continue;
                    richTextBoxInput.Select(first + l.Pos, l.Text.Length);
                    richTextBoxInput.SelectionColor = c;
                }
            }
            RestoreCurrent(start, length);
            richTextBoxInput.SelectionColor = Color.Black;
            LinesSize = lines.Length;
            InsertCmdLine = EmptyRTB = false;
            processing = false;
        }
    }
}
