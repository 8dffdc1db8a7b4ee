/*
 * Describes one terminal of a cell. Its fixed properties come from the device primitive, and two
 * links are set later: the owning cell and the signal the terminal is on. Connect joins two
 * terminals through one shared signal, and FollowTerminal walks from one end to the other.
 * GetWideName and GetBaseName convert between a bus's base name and its per-bit names.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;

#region Code
namespace NorleNo.Device.FitterFM
{
    [DebuggerDisplay("{Name} Signal={Signal}")]
    internal class CyFmTerminal
    {
        public readonly string Name;
        public readonly string PdlName;
        public readonly CyDirection Direction;
        /// <summary>
        /// Bit position for a terminal expanded from a wide definition, or -1 for a single-bit
        /// terminal.
        /// </summary>
        public readonly int Index;
        public readonly int MinPaddingWidth;
        public readonly bool IsPermutable;
        public readonly bool PerformAltIDMatch;
        public readonly bool AlwaysGenerateInst;
        public readonly bool NeverPad;

        public CyFmCell Cell { get; set; }

        public CyFmTerminal(string name, string pdlName, CyDirection direction, int index, int minPaddingWidth, bool isPermutable, bool performAltIDMatch, bool alwaysGenerateInst, bool neverPad)
        {
            this.Name = name;
            this.PdlName = pdlName;
            this.Direction = direction;
            this.Index = index;
            this.MinPaddingWidth = minPaddingWidth;
            this.IsPermutable = isPermutable;
            this.PerformAltIDMatch = performAltIDMatch;
            this.AlwaysGenerateInst = alwaysGenerateInst;
            this.NeverPad = neverPad;
        }
        public CyFmSignal Signal { get; private set; }
        /// <summary>
        /// Both terminals get the same signal object, and any signal they had before is replaced.
        /// </summary>
        public static void Connect(CyFmTerminal source, CyFmTerminal sink, string signalName)
        {
            var sig = new CyFmSignal(signalName, source, sink);
            source.Signal = sink.Signal = sig;
        }

        /// <summary>
        /// For example, base d with index 2 gives d[2], the key CyFmCell stores that bit under.
        /// </summary>
        public static string GetWideName(string baseName, uint index)
        {
            return String.Format("{0}[{1}]", baseName, index);
        }

        /// <summary>
        /// Accepts a base without [ plus an optional [digits] suffix. data[3] and data both give
        /// data, while a[b] and x[1][2] give an error.
        /// </summary>
        public static CyRsltOrErr<string> GetBaseName(string name)
        {
            var match = Regex.Match(name, @"^([^\[]+)(\[\d+\])?$");
            if (!match.Success)
                return new CyRsltOrErr<string>(new CyErr("Invalid terminal name format"));

            var baseName = match.Groups[1].Value;
            return new CyRsltOrErr<string>(baseName);
        }
        /// <summary>
        /// Relies on Cell having been set by the owning CyFmCell constructor.
        /// </summary>
        public override string ToString()
        {
            return Cell.Name + "." + Name;
        }
        /// <summary>
        /// Returns the other end of the terminal's signal, or null when the terminal is null or
        /// unconnected.
        /// </summary>
        public static CyFmTerminal FollowTerminal(CyFmTerminal terminal)
        {
            CyFmSignal sig;
            CyFmTerminal follow = null;
            if (terminal != null && (sig = terminal.Signal) != null)
                follow = (terminal == sig.Source) ? sig.Sink : sig.Source;
            return follow;
        }
    }
}
#endregion
