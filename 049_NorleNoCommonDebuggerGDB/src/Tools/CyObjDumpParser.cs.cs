/*
 * Runs objdump -S on a target file and turns its text output into a CyDisassembly. RunObjDump
 * resets the parser and passes each stdout line to AddLine. AddLine first looks only for the
 * file-format line, which sets Endian, and then treats every later line as an instruction, a
 * symbol label or source text. Source lines wait in m_pendingSrc until the next instruction, whose
 * address they take. Results are read through Endian and DisassemblyInfo after the run.
 */
using System.Text.RegularExpressions;
using NorleNo.Common.Debugger.GDB.Tools;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ComponentModel;
using System.IO;
using System.Globalization;
using NorleNo.Common.Transport;
using System.Text;


namespace NorleNo.Common.Debugger.GDB.Tools
{
    public class CyObjDumpParser
    {
        /// <summary>
        /// False until the format line is seen; until then, no line is parsed as disassembly.
        /// </summary>
        private bool m_parsedEndian = false;
        private Regex m_endianMatcher = new Regex(@":\s*file format (?<format>.+)", RegexOptions.Compiled);
        private Regex m_symbolMatcher = new Regex(@"^(?<addr>([a-f]|[0-9])+)\s<(?<symbol>\S+)>", RegexOptions.Compiled);
        /// <summary>
        /// Hex address, colon and tab, the byte groups, then the instruction; because the bytes
        /// group is greedy, it ends at the last space that is followed by more whitespace.
        /// </summary>
        private Regex m_assemblyMatcher = new Regex(@"\s?(?<addr>([a-f]|[0-9])+):\t(?<bytes>.+) \s+(?<insn>.+)", RegexOptions.Compiled);
        private CyDisassembly m_disassembly = null;
        /// <summary>
        /// Source lines seen since the last instruction, kept in order.
        /// </summary>
        private List<string> m_pendingSrc = null; 

        private GarbeRiaEncoding m_endian;

        public NorleNo.Common.Transport.GarbeRiaEncoding Endian
        {
            get { return m_endian; }
        }

        public CyDisassembly DisassemblyInfo
        {
            get { return m_disassembly; }
        }

        /// <summary>
        /// Runs objdump using the specified location of the exe and the filepath to parse
        /// </summary>
        /// <param name="exePath">The path of the objdump exe</param>
        /// <param name="targetPath">The filepath to work with</param>
        public uint RunObjDump(string exePath, string targetPath)
        {
            // Returns 0 on success; any non-zero exit code, a failed start or a read error gives
            // UInt32.MaxValue, e.g. exit code 1 becomes 0xFFFFFFFF. Other exceptions propagate.
            uint rc = 0;
            try
            {
                // Each run starts fresh, so the results of an earlier run are replaced.
                m_parsedEndian = false;
                m_pendingSrc = new List<string>();
                m_disassembly = new CyDisassembly();
                using (Process exe = new Process())
                {
                    exe.StartInfo.FileName = exePath;
                    // Embedded quotes are backslash-escaped, and a null path becomes an empty
                    // quoted argument.
                    exe.StartInfo.Arguments = " -S \"" + (targetPath ?? string.Empty).Replace("\"", "\\\"") + "\"";
                    exe.StartInfo.UseShellExecute = false;
                    exe.StartInfo.CreateNoWindow = true;
                    exe.StartInfo.RedirectStandardOutput = true;
                    exe.Start();

                    StreamReader reader = exe.StandardOutput;
                    string line;
                    // Stdout is read to its end before WaitForExit, so the child cannot block on a
                    // full output pipe while this side waits.
                    while ((line = reader.ReadLine()) != null)
                    {
                        AddLine(line);
                    }

                    reader.Close();
                    exe.WaitForExit();
                    rc = (uint)exe.ExitCode;
                }
            }
            catch (Win32Exception)
            {
                rc = UInt32.MaxValue;
            }
            catch (IOException)
            {
                rc = UInt32.MaxValue;
            }

            if (rc != 0)
            {
                // something bad happened
                rc = UInt32.MaxValue;
            }
            return rc;
        }

        /// <summary>
        /// Takes in the string and configures the data structure accordingly.  It assumes that there is no error with the data 
        /// returned from the cmd line program
        /// </summary>
        /// <param name="input">Takes in a line of objdump text</param>
        private void AddLine(string input)
        {
            if (!m_parsedEndian)
            {
                ParseEndian(input);
            }
            else
            {
                ParseAssembly(input);
            }
        }

        private void ParseEndian(string input)
        {
            Match result = m_endianMatcher.Match(input);

            if (result.Success)
            {
                // Any format line containing "big" selects big-endian; every other format is taken
                // as little-endian.
                m_endian = (input.Contains("big")) ? GarbeRiaEncoding.BigEndian : GarbeRiaEncoding.LittleEndian;
                m_parsedEndian = true;
            }
        }

        private void ParseAssembly(string input)
        {
            Match result;
            // Instruction lines are tried first, and a symbol label only when that fails.
            if ((result = m_assemblyMatcher.Match(input)).Success)
            {
                // Spaces between the byte groups are removed before hex decoding, e.g. "00 bf"
                // becomes "00bf" before CyDebugUtil.FromHex.
                byte[] temp = Encoding.ASCII.GetBytes(result.Groups["bytes"].Value.Replace(" ", string.Empty));
                byte[] data;
                CyDebugUtil.FromHex(temp, out data);
                ulong addr = Convert.ToUInt64(result.Groups["addr"].Value, 16);
                string insn = ConvertConstantsToHex(result.Groups["insn"].Value);
                // Held source lines get this instruction's address and are added ahead of it, so
                // source comes before the code it produced; lines after the last instruction are
                // never added.
                foreach (string srcLine in m_pendingSrc)
                {
                    m_disassembly.AddDisassemblyData(new CyDisassemblySource(addr, srcLine));
                }
                m_pendingSrc.Clear();
                m_disassembly.AddDisassemblyData(new CyDisassemblyAssembly(addr, data, insn));
            }
            else if ((result = m_symbolMatcher.Match(input)).Success)
            {
                ulong addr = UInt64.Parse(result.Groups["addr"].Value, System.Globalization.NumberStyles.HexNumber);
                m_disassembly.AddDisassemblyData(new CyDisassemblySymbol(addr, result.Groups["symbol"].Value));
            }
            else
            {
                // Anything else, including blank lines and headings, is kept as source text.
                m_pendingSrc.Add(input);
            }
        }

        /// <summary>
        /// Rewrites decimal immediates after '#' as lowercase hex, e.g. "#255" becomes "#ff"; a '#'
        /// that no digit follows gets "0" inserted, so "#-4" becomes "#0-4".
        /// </summary>
        private static string ConvertConstantsToHex(string input)
        {
            int decValue;
            int i = 0;
            StringBuilder result = new StringBuilder(input.Length);

            while (i < input.Length)
            {
                if ('#' == input[i])
                {
                    decValue = 0;
                    result.Append(input[i]);
                    // The pre-increment steps past the '#' and then over each digit, leaving i on
                    // the first non-digit for the outer loop.
                    while ((++i < input.Length) && char.IsDigit(input[i]))
                    {
                        decValue = (decValue * 10) + (input[i] - '0');
                    }
                    result.Append(decValue.ToString("x"));
                }
                else
                {
                    result.Append(input[i++]);
                }
            }

            return result.ToString();
        }
    }
}
