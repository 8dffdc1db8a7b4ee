using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using PortLibrary;
using USBtoI2C;

namespace I2C_ScriptEngine
{
    // The script language of the command editor. A line holds transfers and comments:
    //   w AA dd dd ...   write bytes dd to the device at 8-bit address AA (hex)
    //   r AA x @v @1v    read one byte per x or variable; @v is a 1-byte variable, @1v byte 1 of v
    //   p                stop; a transfer that follows one without p is sent with a restart
    //   ; ...            comment to the end of the line
    // Under SPI every byte after w is sent, and the bytes clocked back are shown.

    public enum LexemType { Command, Byte, ReadByte, Variable, Comment, Error }

    public class Lexem
    {
        public LexemType Type;
        public string Text;
        public int Pos;        // zero-based column
    }

    public class CLexemTable
    {
        public List<Lexem> Lexems = new List<Lexem>();
    }

    /// <summary>Splits one script line into lexems.</summary>
    public class CLexemAnalizer
    {
        CLexemTable table;
        public CLexemAnalizer(CLexemTable table) { this.table = table; }

        public void Analize(string line)
        {
            table.Lexems.Clear();
            int i = 0;
            while (i < line.Length)
            {
                if (char.IsWhiteSpace(line[i])) { i++; continue; }
                int start = i;
                if (line[i] == ';' || (line[i] == '/' && i + 1 < line.Length && line[i + 1] == '/'))
                {
                    table.Lexems.Add(new Lexem { Type = LexemType.Comment, Text = line.Substring(i), Pos = i });
                    return;
                }
                while (i < line.Length && !char.IsWhiteSpace(line[i]) && line[i] != ';') i++;
                string t = line.Substring(start, i - start);
                table.Lexems.Add(new Lexem { Type = Classify(t), Text = t, Pos = start });
            }
        }

        static LexemType Classify(string t)
        {
            string u = t.ToUpper();
            if (u == "W" || u == "R" || u == "P") return LexemType.Command;
            if (u == "X") return LexemType.ReadByte;
            int v;
            if (t.Length <= 2 && int.TryParse(t, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out v)) return LexemType.Byte;
            if (t.Length > 1 && t[0] == '@' && (char.IsLetter(t.Last()) || t.Last() == '_')) return LexemType.Variable;
            return LexemType.Error;
        }
    }

    public enum enumCmdType { I2CCmd, I2CParamCmd, RX8Cmd }

    [Flags]
    public enum enumVarMode { None = 0, Read = 0x01, MultipleReadFirst = 0x03, MultipleReadLast = 0x05 }

    /// <summary>One byte of a transfer: a byte to write, or a byte to read into a variable.</summary>
    public class CDataItem
    {
        public byte value;
        public enumVarMode mode;
        public string varName;     // null: shown only
        public int byteIndex;
    }

    public abstract class CmdInfo
    {
        public int Line;
        public abstract enumCmdType GetCmdType();
    }

    /// <summary>An I2C transfer; Address -1 is a lone stop.</summary>
    public class CommandInfoI2C : CmdInfo
    {
        public int Address;
        public bool Stop;
        public List<CDataItem> dataIn = new List<CDataItem>();
        public override enumCmdType GetCmdType() { return enumCmdType.I2CCmd; }
    }

    /// <summary>Checks the lexems of one line and builds its transfers.</summary>
    public class CSyntaxAnalizer
    {
        CLexemTable table;
        public int ErrorPos = -1;
        public string ErrorText = "";

        public CSyntaxAnalizer(CLexemTable table) { this.table = table; }

        /// <summary>True when the line is correct; else ErrorPos is the zero-based column of the fault.</summary>
        public bool AnalizeCommand()
        {
            List<CmdInfo> cmds = new List<CmdInfo>();
            return Build(0, cmds);
        }

        public bool Build(int line, List<CmdInfo> cmds)
        {
            ErrorPos = -1;
            ErrorText = "";
            CommandInfoI2C cur = null;
            var lex = table.Lexems.Where(l => l.Type != LexemType.Comment).ToList();
            for (int i = 0; i < lex.Count; i++)
            {
                Lexem l = lex[i];
                string u = l.Text.ToUpper();
                if (l.Type == LexemType.Error) return Fail(l, "Unknown word '" + l.Text + "'");
                if (l.Type == LexemType.Command && u == "P")
                {
                    if (cur != null) cur.Stop = true;
                    else cmds.Add(new CommandInfoI2C { Line = line, Address = -1, Stop = true });
                    cur = null;
                    continue;
                }
                if (l.Type == LexemType.Command)
                {
                    if (i + 1 >= lex.Count || lex[i + 1].Type != LexemType.Byte)
                        return Fail(i + 1 < lex.Count ? lex[i + 1] : l, "Address expected");
                    int addr = Convert.ToInt32(lex[++i].Text, 16);
                    bool read = u == "R";
                    cur = new CommandInfoI2C { Line = line, Address = read ? addr | 1 : addr & 0xFE };
                    cmds.Add(cur);
                    continue;
                }
                if (cur == null) return Fail(l, "w or r expected");
                bool isRead = (cur.Address & 1) != 0;
                if (l.Type == LexemType.Byte)
                {
                    if (isRead) return Fail(l, "x or a variable expected in a read");
                    cur.dataIn.Add(new CDataItem { value = Convert.ToByte(l.Text, 16) });
                }
                else
                {
                    if (!isRead) return Fail(l, "A byte expected in a write");
                    var item = new CDataItem { mode = enumVarMode.Read };
                    if (l.Type == LexemType.Variable)
                    {
                        string v = l.Text.Substring(1);
                        int n = 0;
                        while (n < v.Length - 1 && char.IsDigit(v[n])) n++;
                        item.byteIndex = n > 0 ? int.Parse(v.Substring(0, n)) : 0;
                        item.varName = v.Substring(n);
                    }
                    cur.dataIn.Add(item);
                }
            }
            return true;
        }

        bool Fail(Lexem l, string text)
        {
            ErrorPos = l.Pos;
            ErrorText = text;
            return false;
        }
    }

    public class RunResult
    {
        public int result;     // 0 ok, -1 syntax error, -2 busy
        public int RowPos;     // 1-based line of the first error
        public int ColPos;     // 1-based column
        public string Message = "";
    }

    public enum enumAxisXUnits { Counts_enum, Time_enum }

    public delegate void LineCompiledHandler(int totalCount, int lineNumber, bool fCancel);

    /// <summary>Compiles a script and runs it on the open port, once or repeatedly.</summary>
    public class CScriptEngine
    {
        IPort port;
        Log log;
        ConfigData vars;
        string portName = "";
        enum_Interfaces protocol = enum_Interfaces.I2C;
        enumAxisXUnits axisX = enumAxisXUnits.Counts_enum;
        bool optimization;
        Thread worker;
        volatile bool cancel, waiting;

        public event LineCompiledHandler OnLineCompiled;

        public void SetPort(IPort port) { this.port = port; }
        public void SetPortName(string name) { portName = name; }
        public void SetProtocol(enum_Interfaces p) { protocol = p; }
        public void SetLog(Log log) { this.log = log; }
        public void SetVariables(ConfigData data) { vars = data; }
        public void SetAxisXType(enumAxisXUnits t) { axisX = t; }
        /// <summary>Kept for bridges that join a write and the following read in one call; the transfers are sent one by one.</summary>
        public void DoOptimization(bool on) { optimization = on; }

        public bool IsBusy() { return worker != null && worker.IsAlive; }
        public bool IsBusyWaiting() { return IsBusy() && waiting; }

        /// <summary>Stops a running script; -101 when one was running and got cut off.</summary>
        public int Stop()
        {
            if (!IsBusy()) return 0;
            cancel = true;
            while (worker.IsAlive)
            {
                System.Windows.Forms.Application.DoEvents();
                worker.Join(10);
            }
            return -101;
        }

        RunResult Compile(string script, List<CmdInfo> cmds, bool events)
        {
            var table = new CLexemTable();
            var lexer = new CLexemAnalizer(table);
            var syntax = new CSyntaxAnalizer(table);
            string[] lines = script.Replace("\r", "").Split('\n');
            var r = new RunResult();
            for (int i = 0; i < lines.Length && r.result == 0; i++)
            {
                if (events && OnLineCompiled != null) OnLineCompiled(lines.Length, i, false);
                lexer.Analize(lines[i]);
                if (!syntax.Build(i, cmds))
                    r = new RunResult { result = -1, RowPos = i + 1, ColPos = syntax.ErrorPos + 1, Message = syntax.ErrorText };
            }
            // Also after a bad line: the form ends its busy state (and its input filter) on the last line.
            if (events && OnLineCompiled != null) OnLineCompiled(lines.Length, lines.Length, false);
            return r;
        }

        public RunResult GetPreparsedInfo(string script, ref List<CmdInfo> info)
        {
            info = new List<CmdInfo>();
            return Compile(script, info, false);
        }

        /// <summary>
        /// Checks every line first: a script with a bad line is not sent. Runs once on this thread
        /// when repeat is 1 and period 0, else in the background (repeat 0: until Stop).
        /// </summary>
        public RunResult RunScript(string script, int repeat, int period)
        {
            if (IsBusy()) return new RunResult { result = -2 };
            var cmds = new List<CmdInfo>();
            RunResult r = Compile(script, cmds, true);
            if (r.result < 0) return r;
            RunCommands(cmds, repeat, period);
            return r;
        }

        /// <summary>False when another script is running.</summary>
        public bool RunCommands(List<CmdInfo> cmds, int repeat, int period)
        {
            if (IsBusy()) return false;
            cancel = false;
            if (repeat == 1 && period == 0)
            {
                Iterate(cmds, 0, Stopwatch.StartNew());
                return true;
            }
            worker = new Thread(() =>
            {
                var clock = Stopwatch.StartNew();
                for (int n = 0; !cancel && (repeat == 0 || n < repeat); n++)
                {
                    Iterate(cmds, n, clock);
                    waiting = true;
                    for (int t = 0; t < period && !cancel; t += 10) Thread.Sleep(Math.Min(10, period - t));
                    waiting = false;
                    if (period == 0) Thread.Sleep(1);
                }
            }) { IsBackground = true };
            worker.Start();
            return true;
        }

        /// <summary>Runs the transfers once; each script line gives one line of results.</summary>
        void Iterate(List<CmdInfo> cmds, int n, Stopwatch clock)
        {
            var lines = new List<string>();
            var values = new Dictionary<string, byte[]>();
            bool busOpen = false;
            int line = -1;
            string text = "";
            foreach (CommandInfoI2C c in cmds.OfType<CommandInfoI2C>())
            {
                if (cancel) break;
                if (c.Line != line && text != "") { lines.Add(text.Trim()); text = ""; }
                line = c.Line;
                text += " " + (protocol == enum_Interfaces.SPI ? RunSpi(c) : RunI2C(c, ref busOpen, values));
            }
            if (text != "") lines.Add(text.Trim());
            if (busOpen) RunI2C(new CommandInfoI2C { Address = -1, Stop = true }, ref busOpen, values);
            if (log != null)
                log.Report(lines, values, axisX == enumAxisXUnits.Counts_enum ? n : clock.Elapsed.TotalMilliseconds);
        }

        string RunI2C(CommandInfoI2C c, ref bool busOpen, Dictionary<string, byte[]> values)
        {
            string err;
            object dataOut;
            if (port == null) return "Port is not open!";
            if (c.Address < 0)
            {
                port.I2C_DataTransfer(0, 0x08, 0, null, out dataOut, out err);
                busOpen = false;
                return "p";
            }
            bool read = (c.Address & 1) != 0;
            int mode = (read ? 0x01 : 0) | (busOpen ? 0x04 : 0x02) | (c.Stop ? 0x08 : 0);
            byte[] data = read ? null : c.dataIn.Select(d => d.value).ToArray();
            int hr = port.I2C_DataTransfer(c.Address >> 1, mode, read ? c.dataIn.Count : 0, data, out dataOut, out err);
            busOpen = !c.Stop && hr >= 0;
            string s = (read ? "r " : "w ") + c.Address.ToString("X2");
            if (hr < 0)
            {
                if (!c.Stop) port.I2C_DataTransfer(0, 0x08, 0, null, out dataOut, out err);
                busOpen = false;
                return s + "- p";
            }
            s += "+";
            byte[] got = dataOut as byte[] ?? new byte[0];
            for (int i = 0; i < c.dataIn.Count; i++)
            {
                if (!read)
                {
                    s += " " + data[i].ToString("X2") + (i < got.Length && got[i] != 0 ? "+" : "-");
                    continue;
                }
                byte b = i < got.Length ? got[i] : (byte)0;
                s += " " + b.ToString("X2");
                CDataItem d = c.dataIn[i];
                if (d.varName != null && d.byteIndex < 4)
                {
                    if (!values.ContainsKey(d.varName)) values[d.varName] = new byte[4];
                    values[d.varName][d.byteIndex] = b;
                }
            }
            return s + (c.Stop ? " p" : "");
        }

        string RunSpi(CommandInfoI2C c)
        {
            if (c.Address < 0 || port == null) return "p";
            byte[] data = new[] { (byte)c.Address }.Concat(c.dataIn.Select(d => d.value)).ToArray();
            object dataOut;
            string err;
            if (port.SPI_DataTransfer(0, data, out dataOut, out err) < 0) return "w " + err;
            return "w " + string.Join(" ", data.Select(b => b.ToString("X2"))) + " (" +
                   string.Join(" ", ((dataOut as byte[]) ?? new byte[0]).Select(b => b.ToString("X2"))) + ")";
        }
    }
}
