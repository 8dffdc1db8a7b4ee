/*
 * Runs readelf on an ELF file and parses its output into section rows, symbol rows, and a per-file
 * table of (address, line) pairs from the DWARF line program. RunReadElf clears earlier results,
 * builds the options from CyReadElfData flags and passes each stdout line to AddLine, which
 * dispatches on m_state. States advance on heading text: section rows until "Symbol table", symbol
 * rows until the .debug_line section, then an idle state. From the idle state the parser enters
 * the directory table, the file name table or opcode parsing, and returns to idle at empty lines
 * or at a sequence end. Results are read through FileLineInfo, Symbols and Sections.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using C = NorleNo.Common.Base;

namespace NorleNo.Common.Debugger.GDB.Tools
{
    /// <summary>
    /// Choose which readelf output to request; the flags can be combined, e.g. SECTIONS | SYMBOLS.
    /// </summary>
    [Flags]
    public enum CyReadElfData
    {
        SECTIONS = 1,
        SYMBOLS = 2,
    }

    public class CyReadElfParser
    {
        /// <summary>
        /// Which part of the readelf output the next line is expected to belong to.
        /// </summary>
        private enum CyReadElfState
        {
            SECTION_TABLE,
            SYMBOL_TABLE,
            UNKNOWN,
            DIRECTORY_TABLE,
            FILE_NAME_TABLE,
            EXTENDED_OPCODE,
        }
        /// <summary>
        /// Reset to SECTION_TABLE by every RunReadElf and changed only by the parse methods.
        /// </summary>
        CyReadElfState m_state;

        private const string SYMBOL_TABLE_SECTION = "Symbol table";
        private const string DEBUG_LINE_SECTION = "section .debug_line";
        private const string LINE_ENTRY = "Line Number Statements";
        private static readonly Regex DIRECTORY_TABLE = new Regex(@"^\s*The Directory Table", RegexOptions.Compiled);
        private static readonly Regex FILE_TABLE = new Regex(@"^\s*The File Name Table", RegexOptions.Compiled);
        /// <summary>
        /// A wide section row after the bracketed index: name, type, then address, offset and size
        /// in hex, separated by single spaces.
        /// </summary>
        private static readonly Regex m_sectabMatcher = new Regex(@"\]\s(?<name>\S+)\s+(?<type>\w+)\s+(?<addr>([a-f]|[0-9])+)\s(?<off>([a-f]|[0-9])+)\s(?<size>([a-f]|[0-9])+)", RegexOptions.Compiled);
        /// <summary>
        /// Symbol row: hex value, decimal size, type, binding, two skipped words, then the rest of
        /// the line as the name.
        /// </summary>
        private static readonly Regex m_symtabMatcher = new Regex(@"(?<addr>([a-f]|[0-9])+)\s+(?<size>[0-9]+)\s+(?<type>\w+)\s+(?<bind>\w+)\s+\w+\s+\w+\s(?<name>.*)", RegexOptions.Compiled);
        /// <summary>
        /// An optional leading entry number is dropped, and the rest, from the first non-space, is
        /// the name, e.g. "  1\t/src/inc" gives "/src/inc".
        /// </summary>
        private static readonly Regex m_dictItemMatcher = new Regex(@"^\s*(?:[0-9]+\s*)?(?<name>\S.*)$", RegexOptions.Compiled);
        /// <summary>
        /// Tab-separated file row: entry number, directory index, time, size, name.
        /// </summary>
        private static readonly Regex m_fileItemMatcher = new Regex(@"\s?(?<entry>[0-9]+)\t(?<dir>[0-9]+)\t(?<time>[0-9]+)\t(?<size>[0-9]+)\t(?<name>.+)", RegexOptions.Compiled);
        private const string END_OF_SEQ = "End of Sequence";
        /// <summary>
        /// Special opcode lines carry both the new address and the new line.
        /// </summary>
        private static readonly Regex m_splOpcodeMatcher = new Regex(@"Special opcode .* advance Address .* to 0x(?<addr>([a-f]|[0-9])+) and Line .* to (?<line>[0-9]+)", RegexOptions.Compiled);
        private static readonly Regex m_extOpcodeAddrMatcher = new Regex(@"Extended .* Address.* to 0x(?<addr>([a-f]|[0-9])+).*", RegexOptions.Compiled);
        private static readonly Regex m_extOpcodeLineMatcher = new Regex(@" Line .* to (?<line>[0-9]+)", RegexOptions.Compiled);
        private static readonly Regex m_extOpcodeFileMatcher = new Regex(@" File Name to entry (?<file>[0-9]+)", RegexOptions.Compiled);

        /// <summary>
        /// File names stored at readelf entry number minus one; gaps are filled with empty strings.
        /// </summary>
        C.CyVector<string> m_files;
        /// <summary>
        /// Directory names of the current line program, stored at index minus one; replaced at each
        /// Directory Table heading.
        /// </summary>
        C.CyVector<string> m_directories;
        /// <summary>
        /// Each file name maps to its (address, line) pairs in the order read; every accepted file
        /// entry gets a key, even with no pairs.
        /// </summary>
        C.CyDictionary<string, List<C.CyPair<ulong, int>>> m_table;
        C.CyVector<CyElfSectionData> m_sections;
        C.CyVector<CyDebugSymbolData> m_symbols;

        /// <summary>
        /// Zero-based index into m_files of the file the line program is currently describing.
        /// </summary>
        int m_curFile;
        /// <summary>
        /// Address from the last extended set-address line; it is paired with later line-advance
        /// lines.
        /// </summary>
        ulong m_curAddr;
        int m_curLine;

        public CyReadElfParser()
        {
            m_files = new C.CyVector<string>();
            m_table = new C.CyDictionary<string, List<C.CyPair<ulong, int>>>();
            m_symbols = new C.CyVector<CyDebugSymbolData>();
            m_sections = new C.CyVector<CyElfSectionData>();
        }

        /// <summary>
        /// Builds a new dictionary on each get and copies each file's pair list to an array, so
        /// callers cannot change the parser's lists.
        /// </summary>
        public C.CyDictionary<string, NorleNo.Common.Base.CyPair<ulong, int>[]> FileLineInfo
        {
            get
            {
                var result = new C.CyDictionary<string, C.CyPair<ulong, int>[]>();
                foreach (var kvp in m_table)
                {
                    result.Add(kvp.Key, kvp.Value.ToArray());
                }
                return result;
            }
        }

        public CyDebugSymbolData[] Symbols
        {
            get { return m_symbols.ToArray(); }
        }

        public CyElfSectionData[] Sections
        {
            get { return m_sections.ToArray(); }
        }

        /// <summary>
        /// Returns CyErr.Ok on success. A non-zero exit gives a CyErr with the exit code and the
        /// collected stderr text, keeping what was parsed. An exception gives a CyErr built from it
        /// and clears all results.
        /// </summary>
        public C.CyErr RunReadElf(string exePath, string targetPath, CyReadElfData acquireData)
        {
            m_files.Clear();
            m_table.Clear();
            m_symbols.Clear();
            m_sections.Clear();
            C.CyErr result = C.CyErr.Ok;
            // Parsing always starts at the section table, even without SECTIONS; unmatched lines
            // there are skipped until "Symbol table" appears.
            m_state = CyReadElfState.SECTION_TABLE;
            try
            {
                using (Process exe = new Process())
                {
                    exe.StartInfo.FileName = exePath;
                    exe.StartInfo.Arguments = string.Empty;
                    // e.g. SECTIONS | SYMBOLS on "a.elf" gives the arguments " -S -s
                    // --debug-dump=line -W \"a.elf\"".
                    if ((acquireData & CyReadElfData.SECTIONS) > 0)
                    {
                        exe.StartInfo.Arguments += " -S";
                    }
                    if ((acquireData & CyReadElfData.SYMBOLS) > 0)
                    {
                        exe.StartInfo.Arguments += " -s --debug-dump=line";
                    }
                    // -W asks readelf for wide output, so a row is not split over several lines;
                    // quotes in the path are backslash-escaped.
                    exe.StartInfo.Arguments += " -W \"" + (targetPath ?? string.Empty).Replace("\"", "\\\"") + "\"";
                    exe.StartInfo.UseShellExecute = false;
                    exe.StartInfo.CreateNoWindow = true;
                    exe.StartInfo.RedirectStandardOutput = true;
                    exe.StartInfo.RedirectStandardError = true;
                    var stdErrSb = new StringBuilder();
                    // Stderr lines are joined without separators, only for the error text; the
                    // final null data appends nothing.
                    exe.ErrorDataReceived += delegate(object sender, DataReceivedEventArgs e) {
                        stdErrSb.Append(e.Data);
                    };
                    // The final null that marks the end of the stream is dropped before parsing.
                    exe.OutputDataReceived += (sender, e) => { if (e.Data != null) AddLine(e.Data); };
                    exe.Start();
                    exe.BeginOutputReadLine();
                    exe.BeginErrorReadLine();
                    // WaitForExit without a timeout also waits for the asynchronous output
                    // handlers to finish, so every line has been parsed when ExitCode is read.
                    exe.WaitForExit();
                    if (exe.ExitCode != 0)
                    {
                        result = new C.CyErr(exe.ExitCode, false, stdErrSb.ToString());
                    }
                }
            }
            catch (Exception err)
            {
                // A failed run leaves no partial results.
                result = new C.CyErr(err);
                m_files.Clear();
                m_table.Clear();
                m_symbols.Clear();
                m_sections.Clear();
            }
            return result;
        }

        private void AddLine(string input)
        {
            switch (m_state)
            {
                case CyReadElfState.SECTION_TABLE:
                    ParseSectionTable(input);
                    break;
                case CyReadElfState.SYMBOL_TABLE:
                    ParseSymbolTable(input);
                    break;
                case CyReadElfState.UNKNOWN:
                    ParseUnknownState(input);
                    break;
                case CyReadElfState.DIRECTORY_TABLE:
                    ParseDirectoryTable(input);
                    break;
                case CyReadElfState.FILE_NAME_TABLE:
                    ParseFileNameTable(input);
                    break;
                case CyReadElfState.EXTENDED_OPCODE:
                    ParseExtendedOpcode(input);
                    break;
            }
        }

        private void ParseSectionTable(string input)
        {
            Match result = m_sectabMatcher.Match(input);
            if (result.Success)
            {
                var name = result.Groups["name"].Value;
                var type = result.Groups["type"].Value;
                // Address, offset and size are all hex.
                var addr = UInt64.Parse(result.Groups["addr"].Value, System.Globalization.NumberStyles.HexNumber);
                var off = UInt64.Parse(result.Groups["off"].Value, System.Globalization.NumberStyles.HexNumber);
                var size = UInt64.Parse(result.Groups["size"].Value, System.Globalization.NumberStyles.HexNumber);
                var elfSecData = new CyElfSectionData(name, type, addr, off, size);
                m_sections.Add(elfSecData);
            }
            else if (input.Contains(SYMBOL_TABLE_SECTION))
            {
                m_state = CyReadElfState.SYMBOL_TABLE;
            }
        }

        private void ParseSymbolTable(string input)
        {
            Match result = m_symtabMatcher.Match(input);
            if (result.Success)
            {
                var name = result.Groups["name"].Value;
                var type = result.Groups["type"].Value;
                var bind = result.Groups["bind"].Value;
                var addr = UInt64.Parse(result.Groups["addr"].Value, System.Globalization.NumberStyles.HexNumber);
                // Size is decimal, unlike the hex address.
                var size = UInt64.Parse(result.Groups["size"].Value);
                var symbolData = new CyDebugSymbolData(name, type, bind, addr, size);
                m_symbols.Add(symbolData);
            }
            else if (input.Contains(DEBUG_LINE_SECTION))
            {
                m_state = CyReadElfState.UNKNOWN;
            }
        }

        private void ParseUnknownState(string input)
        {
            // Each directory table starts a new directory list and resets the current file to the
            // first entry.
            if (DIRECTORY_TABLE.IsMatch(input))
            {
                m_curFile = 0;
                m_directories = new C.CyVector<string>();
                m_state = CyReadElfState.DIRECTORY_TABLE;
            }
            else if (FILE_TABLE.IsMatch(input))
            {
                m_curFile = 0;
                m_state = CyReadElfState.FILE_NAME_TABLE;
            }
            else if (ParseExtendedOpcode(input))
            {
                m_state = CyReadElfState.EXTENDED_OPCODE;
            }
        }

        private void ParseDirectoryTable(string input)
        {
            Match dirMatch = m_dictItemMatcher.Match(input);
            if (dirMatch.Success)
            {
                m_directories.Add(dirMatch.Groups["name"].Value);
            }
            else if (string.IsNullOrEmpty(input))
            {
                m_state = CyReadElfState.UNKNOWN;
            }
        }

        private void ParseFileNameTable(string input)
        {
            Match fileMatch = m_fileItemMatcher.Match(input);
            if (fileMatch.Success)
            {
                var name = fileMatch.Groups["name"].Value;
                var dir = Int32.Parse(fileMatch.Groups["dir"].Value);
                // Directory index 0 means no directory; index n uses m_directories[n-1], e.g. dir
                // 1 holding "src" with name "main.c" gives "src/main.c".
                var dirname = dir == 0 ? string.Empty : m_directories[dir - 1];
                if (HasInvalidFileCharacters(name + dirname))
                {
                    // Probably the wrong format file.
                    return;
                }
                if (dir != 0)
                {
                    name = dirname + '/' + name;
                }
                // Entries are numbered from 1, so entry 2 lands in m_files[1], with m_files[0]
                // padded with "" if it is missing.
                var index = Int32.Parse(fileMatch.Groups["entry"].Value) - 1;
                while (m_files.Count <= index)
                {
                    m_files.Add("");
                }
                m_files[index] = name;
                if (!m_table.ContainsKey(name))
                {
                    m_table.Add(name, new List<C.CyPair<ulong, int>>());
                }
            }
            else if (input.Contains(LINE_ENTRY))
            {
                m_state = CyReadElfState.EXTENDED_OPCODE;
            }
        }

        /// <summary>
        /// Returns true when the line matched one of the four opcode patterns, tried in order; a
        /// sequence end or an empty line returns to the idle state, and other lines change nothing.
        /// </summary>
        private bool ParseExtendedOpcode(string input)
        {
            Match result;
            // Special opcode lines also contain " Line ... to N", so they are tested before the
            // line pattern; they record their own address and line and leave m_curAddr and
            // m_curLine unchanged.
            if ((result = m_splOpcodeMatcher.Match(input)).Success)
            {
                ulong addr = UInt64.Parse(result.Groups["addr"].Value, NumberStyles.HexNumber);
                int line = Int32.Parse(result.Groups["line"].Value);
                m_table[m_files[m_curFile]].Add(new C.CyPair<ulong, int>(addr, line));
            }
            else if ((result = m_extOpcodeLineMatcher.Match(input)).Success)
            {
                // m_files and m_table are grown so that the current file always has a key; a file
                // with no name uses the key "".
                while (m_files.Count <= m_curFile)
                {
                    m_files.Add("");
                }
                if (!m_table.ContainsKey(m_files[m_curFile]))
                {
                    m_table.Add(m_files[m_curFile], new List<C.CyPair<ulong, int>>());
                }
                m_curLine = Int32.Parse(result.Groups["line"].Value);
                // Pairs the new line with the last set address, e.g. setting the address to 0x200
                // and then the line to 8 records (0x200, 8).
                m_table[m_files[m_curFile]].Add(new C.CyPair<ulong, int>(m_curAddr, m_curLine));
            }
            else if ((result = m_extOpcodeAddrMatcher.Match(input)).Success)
            {
                m_curAddr = ulong.Parse(result.Groups["addr"].Value, NumberStyles.HexNumber);
            }
            else if ((result = m_extOpcodeFileMatcher.Match(input)).Success)
            {
                // File entries are 1-based, so entry 2 selects m_files[1].
                m_curFile = Int32.Parse(result.Groups["file"].Value) - 1;
            }
            else if (input.Contains(END_OF_SEQ) || string.IsNullOrEmpty(input))
            {
                m_state = CyReadElfState.UNKNOWN;
            }
            // When nothing matched, result holds the failed file-pattern match, so false is
            // returned.
            return result.Success;
        }

        /// <summary>
        /// True when the string shares any character with the platform's invalid path characters or
        /// '?'.
        /// </summary>
        private static bool HasInvalidFileCharacters(string str)
        {
            var invalidChars = new HashSet<char>(System.IO.Path.GetInvalidPathChars());
            invalidChars.Add('?');
            invalidChars.IntersectWith(str);
            return invalidChars.Count > 0;
        }
    }

    /// <summary>
    /// One section row from readelf; its fields are fixed at construction, and the debugger display
    /// shows its name.
    /// </summary>
    [DebuggerDisplay("{Name}")]
    public class CyElfSectionData
    {
        public readonly string Name;
        public readonly string Type;
        public readonly ulong Addr;
        public readonly ulong Offset;
        public readonly ulong Size;
        public CyElfSectionData(string name, string type, ulong addr, ulong offset, ulong size)
        {
            Name = name;
            Type = type;
            Addr = addr;
            Offset = offset;
            Size = size;
        }
    }
}
