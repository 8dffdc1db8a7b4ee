/*
 * Reads a router result file, one keyword and name per line ("net", "switch", "term", "end"), into
 * a list of routed nets, then maps the instance paths of the routed items to device carriers.
 * ParseOutputFile drives the read. It keeps one open net at a time and closes it on "end". Each
 * switch or terminal name is split into path pieces as soon as it is added. The Find*Carrier
 * methods take a parsed terminal or switch and pick its instance path. They then dispatch on the
 * first path element to DSI, UDB or fixed-function lookups against the chip in the given database.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Linq;

using System.IO;

using NorleNo.Device.FitterPSoC.Common.Arch;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

using NorleNo.Device.FitterPSoC.Common.Placer;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.Router
{
    /// <summary>
    /// Holds the nets from one parsed file; instances come only from ParseOutputFile, because the
    /// constructor is private.
    /// </summary>
    class CyPkSjRouterOutput
    {
        /// <summary>
        /// Nets in the order their "end" lines were read; only closed nets with at least one switch
        /// or terminal are added.
        /// </summary>
        public readonly IEnumerable<CyPkSjRoutedNet> RoutedNets;
        private CyPkSjRouterOutput(List<CyPkSjRoutedNet> nets)
        {
            RoutedNets = nets;
        }

        /// <summary>
        /// Returns the first error that stops the loop; on success routerOutput holds every closed
        /// net. Any exception, including a failed file read, gives a null routerOutput and an error
        /// wrapping the exception. When an error such as an unknown keyword breaks the loop,
        /// routerOutput is still built from the nets closed before it.
        /// </summary>
        public static CyErr ParseOutputFile(string file, out CyPkSjRouterOutput routerOutput)
        {
            CyErr err = CyErr.Ok;
            try
            {
                string[] lines = File.ReadAllLines(file);

                List<CyPkSjRoutedNet> nets = new List<CyPkSjRoutedNet>();
                // The net open between its "net" and "end" lines; nesting is rejected, so one slot
                // is enough.
                CyPkSjRoutedNet curNet = null;
                foreach (string rawLine in lines)
                {
                    string line = rawLine.Trim();
                    // The keyword is everything before the first space, e.g. "term a:b.pin" gives
                    // keyword "term" and name text "a:b.pin". A line with no space, including an
                    // empty line, makes Substring throw, and the catch below turns that into the
                    // returned error.
                    int idx = line.IndexOf(' ');
                    string keyword = line.Substring(0, idx);
                    string name;
                    // A line whose name fails to parse is skipped without stopping the loop; the
                    // next line's GetName overwrites err, so such a failure reaches the caller
                    // only when it is on the last line.
                    err = GetName(line.Substring(idx + 1), out name);
                    if (!err.IsOk)
                        continue;

                    switch (keyword)
                    {
                        case "net":
                            if (curNet != null)
                            {
                                err = new CyErr("Net '{0}' is nested inside Net '{1}'", name, curNet.Name);
                            }
                            else
                            {
                                curNet = new CyPkSjRoutedNet(name);
                            }
                            
                            break;

                        case "end":
                            // An "end" closes whatever net is open; its name is not compared with
                            // the open net's name.
                            if (curNet == null)
                                err = new CyErr("Unable to end Net '{0}'", name);
                            else
                            {
                                // A net with no switches or terms is an error rather than being
                                // dropped.
                                if (!curNet.HasElements)
                                    err = new CyErr("Net '{0}' does not have any routing resources");
                                else
                                {
                                    // Only here does the net join the result, and clearing the
                                    // slot lets the next "net" line open a new one.
                                    nets.Add(curNet);
                                    curNet = null;
                                }
                            }
                            break;

                        case "switch":
                            if (curNet == null)
                                err = new CyErr("Switch '{0}' is not part of a Net", name);
                            else
                            {
                                // Input and output stub switches are left out of the net; continue
                                // moves on to the next line while err is still Ok from GetName.
                                if (name.StartsWith("IStub-") || name.StartsWith("OStub-"))
                                    continue;

                                // Stub markers are stripped at the start and after the arrow, so
                                // "Stub-a==>Stub-b" becomes "a==>b" before CyPkSjRoutedSwitch
                                // splits it into from and to sides.
                                if (name.StartsWith("Stub-"))
                                    name = name.Substring(5);
                                if (name.Contains("==>Stub-"))
                                    name = name.Replace("==>Stub-", "==>");
                                curNet.AddSwitch(name);
                            }
                            break;

                        case "term":
                            if (curNet == null)
                                err = new CyErr("Term '{0}' is not part of a Net", name);
                            else
                                curNet.AddTerminal(name);
                            break;

                        default:
                            err = new CyErr("Unknown keyword '{0}'", keyword);
                            break;
                    }

                    if (err.IsNotOk)
                        break;
                }

                // A net still open at end of file is reported only when no earlier error was
                // found.
                if (err.IsOk && curNet != null)
                    err = new CyErr("Unclosed block for net '{0}'", curNet.Name);

                routerOutput = new CyPkSjRouterOutput(nets);
            }
            catch (Exception e)
            {
                routerOutput = null;
                err = new CyErr(e);
            }

            return err;
        }

        /// <summary>
        /// Trims the text and removes one pair of surrounding double quotes, so "\"a b\"" gives a
        /// b; unquoted text is returned trimmed. Empty text, or an opening quote with no closing
        /// quote, gives an error.
        /// </summary>
        private static CyErr GetName(string line, out string name)
        {
            name = line.Trim();
            CyErr err = CyErr.Ok;
            if (String.IsNullOrEmpty(name))
                err = new CyErr("Line is null or empty");
            else if (name[0] == '"')
            {
                if (name[name.Length - 1] != '"')
                    err = new CyErr("Line '{0}' is not properly formated, it must be properly quoted", name);
                else
                    name = name.Substring(1, name.Length - 2);
            }
            return err;
        }

        /// <summary>
        /// Looks up the carrier from the terminal's instance path; gives null when the terminal has
        /// no name.
        /// </summary>
        public CyCarrier FindTerminalCarrier(CyPkDB db, CyPkSjRoutedTerminal term)
        {
            return term.Name == null ? null : FindCarrier(db, term.InstancePath);
        }

        /// <summary>
        /// Looks up the carrier for the destination side of the switch; null when the switch has no
        /// to name.
        /// </summary>
        public CyCarrier FindSwitchToCarrier(CyPkDB db, CyPkSjRoutedSwitch sw)
        {
            return sw.To == null ? null : FindCarrier(db, sw.ToPath);
        }

        /// <summary>
        /// Looks up the carrier for the source side; null for a switch with no "==&gt;", whose From
        /// is null.
        /// </summary>
        public CyCarrier FindSwitchFromCarrier(CyPkDB db, CyPkSjRoutedSwitch sw)
        {
            return sw.From == null ? null : FindCarrier(db, sw.FromPath);
        }

        /// <summary>
        /// Dispatches on the first path element. One containing "DSI" goes to the DSI lookup and
        /// one containing "UDB" to the UDB lookup, matched case-sensitively. Anything else goes to
        /// the fixed-function lookup. An empty path gives null.
        /// </summary>
        private CyCarrier FindCarrier(CyPkDB db, string[] instPath)
        {
            CyCarrier carrier = null;
            if (instPath.Length > 0)
            {
                string item = instPath[0];
                if (item.Contains("DSI"))
                    carrier = FindDSIItem(db, instPath);
                else if (item.Contains("UDB"))
                    carrier = FindUDBItem(db, instPath);
                else
                    carrier = FindFFBItem(db, instPath);
            }
            return carrier;
        }

        /// <summary>
        /// Reads coordinates from an element such as "dsiswitch(3,4)". Splitting on '(', ')' and
        /// ',' gives ["dsiswitch","3","4"], so x is 3 and y is 4. Missing or non-numeric
        /// coordinates, or any exception from the chip query, give null.
        /// </summary>
        private static CyCarrier FindDSIItem(CyPkDB db, string[] path)
        {
            if (!path[0].StartsWith("dsiswitch"))
                return null;
            CyPkChip chip = db.MappedDesign.Chip;
            
            string[] vals = path[0].Split(new[] { '(', ')', ',' }, StringSplitOptions.RemoveEmptyEntries);
            CyCarrier cell = null;
            try
            {
                int x = int.Parse(vals[1]);
                int y = int.Parse(vals[2]);
                cell = chip.GetDsiSwitchAt(x, y);
            }
            catch
            {
                cell = null;
            }
            return cell;
        }

        /// <summary>
        /// Parses x and y from the first element the same way as FindDSIItem and returns null if
        /// that fails, then picks the block by prefix. "udbswitch" must be tested before "udb"
        /// because it also starts with "udb".
        /// </summary>
        private CyCarrier FindUDBItem(CyPkDB db, string[] path)
        {
            CyCarrier carrier = null;            
            CyPkChip chip = db.MappedDesign.Chip;

            string[] vals = path[0].Split(new[] {'(', ')', ','}, StringSplitOptions.RemoveEmptyEntries);

            int x, y;         
            try
            {
                x = int.Parse(vals[1]);
                y = int.Parse(vals[2]);
            }
            catch
            {
                return carrier;
            }

            if (path[0].StartsWith("hvswitch"))
            {
                string side = ParseSide(path[0]);
                chip.GetHVSwitchAt(x, y, side == "left");
            }
            else if (path[0].StartsWith("udbswitch"))
            {
                string side = ParseSide(path[0]);
                carrier = chip.GetUdbSwitchAt(x, y);
            }
            else if (path[0].StartsWith("udb"))
            {
                CyPkUdb udb = chip.GetUdbAt(x, y);
                // For a UDB, the last path element names the cell inside it. For macrocells "mc0"
                // to "mc3", the element before it chooses the LAB: "pld0" gives LAB 0 and any
                // other value LAB 1. Cell names not listed leave the result null.
                string type = path[path.Length - 1];
                switch (type)
                {
                    case "mc0":
                    case "mc1":
                    case "mc2":
                    case "mc3":
                        if (path[path.Length - 2] == "pld0")
                        {
                            carrier = udb.GetLabAt(0);
                        }
                        else
                        {
                            carrier = udb.GetLabAt(1);
                        }
                        break;
                    case "datapathcell":
                        carrier = udb.Dp;
                        break;
                    case "controlcell":
                    case "count7cell":
                        carrier = udb.Control;
                        break;
                    case "statuscell":
                    case "statusicell":
                    case "sync0":
                    case "sync1":
                    case "sync2":
                    case "sync3":
                        carrier = udb.Status;
                        break;
                    case "clockreset":
                        carrier = udb.ClkReset;
                        break;
                }
            }
    
            return carrier;
        }

        /// <summary>
        /// Handles the clock block, taken as clock-type FFB 0, and I/O ports. For "ioport2", the
        /// text after the six-character prefix gives port 2. A second element "pin5" gives pin 5 of
        /// that port, and no second element gives the port itself. Any other second element, and
        /// any parse or lookup exception, give null.
        /// </summary>
        private static CyCarrier FindFFBItem(CyPkDB db, string[] path)
        {
            if (path[0].StartsWith("clockblock"))
            {
                return db.MappedDesign.Chip.GetFFBAt(CyPkFFBLocation.FFBType.Clock, 0);
            }
            if (path[0].StartsWith("ioport"))
            {
                try
                {
                    int portVal = int.Parse(path[0].Substring(6));
                    CyPkIOPort port = db.MappedDesign.Chip.GetPortAt(portVal);
                    if (path.Length > 1)
                    {
                        if (path[1].StartsWith("pin"))
                        {
                            int pin = int.Parse(path[1].Substring(3));
                            return port.GetIo(pin);
                        }
                        if (path[1].StartsWith("enables"))
                        {
                            return null;
                        }
                        if (path[1].StartsWith("inputs"))
                        {
                            return null;
                        }
                    }
                    else
                    {
                        return port;
                    }
                }
                catch
                {
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the bracketed side setting, e.g. "hvswitch(1,2)[side=left]" splits on the
        /// brackets and yields "left"; null when no piece starts with "side=".
        /// </summary>
        private static string ParseSide(string term)
        {
            var vals = term.Split(new[] { '[', ']' }, StringSplitOptions.RemoveEmptyEntries);
            foreach(var v in vals)
            {
                if (v.StartsWith("side="))
                    return v.Substring(5);
            }
            return null;
        }
    }

    /// <summary>
    /// One routed net: its switches and terminals in file order, plus the first terminal added as
    /// its driver.
    /// </summary>
    class CyPkSjRoutedNet
    {
        public readonly string Name;
        List<CyPkSjRoutedItem> m_items;
        /// <summary>
        /// Set by the first AddTerminal call and never replaced.
        /// </summary>
        CyPkSjRoutedTerminal m_driver;
        public CyPkSjRoutedNet(string name)
        {
            Name = name;
            m_items = new List<CyPkSjRoutedItem>();
        }

        public bool HasElements
        {
            get { return m_items.Count > 0; }
        }

        public IEnumerable<CyPkSjRoutedItem> Items
        {
            get { return m_items; }
        }

        public CyPkSjRoutedTerminal Driver
        {
            get { return m_driver; }
        }

        /// <summary>
        /// Filters Items lazily, keeping file order; each enumeration walks the list again.
        /// </summary>
        public IEnumerable<CyPkSjRoutedSwitch> Switches
        {
            get
            {
                foreach (CyPkSjRoutedItem item in Items)
                {
                    if (item is CyPkSjRoutedSwitch)
                        yield return item as CyPkSjRoutedSwitch;
                }
            }
        }

        public IEnumerable<CyPkSjRoutedTerminal> Terminals
        {
            get
            {
                foreach (CyPkSjRoutedItem item in Items)
                {
                    if (item is CyPkSjRoutedTerminal)
                        yield return item as CyPkSjRoutedTerminal;
                }
            }
        }

        internal void AddSwitch(string name)
        {
            m_items.Add(new CyPkSjRoutedSwitch(name));
        }

        /// <summary>
        /// The first terminal added becomes the driver with direction OUTPUT and every later one
        /// gets INPUT, so the order of "term" lines in the file decides which pin drives the net.
        /// </summary>
        internal void AddTerminal(string name)
        {
            CyDirection dir = CyDirection.INPUT;
            if (m_driver == null)
                dir = CyDirection.OUTPUT;

            CyPkSjRoutedTerminal term = new CyPkSjRoutedTerminal(name, dir);
            m_items.Add(term);
            if (m_driver == null)
                m_driver = term;
        }
    }

    /// <summary>
    /// Keeps the name as read; each subclass parses it in its constructor into path and pin parts.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("{Fullname}")]
    abstract class CyPkSjRoutedItem
    {
        public readonly string Fullname;
        public CyPkSjRoutedItem(string name)
        {
            Fullname = name;
        }
    }

    /// <summary>
    /// A routing switch named "from==&gt;to" or just "to"; each side becomes an instance path plus
    /// a final name.
    /// </summary>
    class CyPkSjRoutedSwitch : CyPkSjRoutedItem
    {
        public string From { get; private set; }
        public string[] FromPath { get; private set; }
        public string To { get; private set; }
        public string[] ToPath { get; private set; }

        public CyPkSjRoutedSwitch(String name)
            : base(name)
        {
            Parse();
        }

        /// <summary>
        /// Splits on "==&gt;" first; with no arrow, the whole name is the to side and From and
        /// FromPath stay null. Each side is then split at '.', and its left part at ':'. For
        /// "a:b.out==&gt;c:d.in", ToPath is ["c","d"], To is "in", FromPath is ["a","b"] and From
        /// is "out". Without exactly one dot, as in "c:d:e", the last colon piece "e" becomes the
        /// name and the path shrinks to ["c","d"].
        /// </summary>
        private void Parse()
        {
            string fromName = null;
            string toName = null;
            string[] chunks = Fullname.Split(new [] { "==>" }, StringSplitOptions.RemoveEmptyEntries);
            if (chunks.Length == 1)
                toName = Fullname;
            else
            {
                fromName = chunks[0];
                toName = chunks[1];
            }

            chunks = toName.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            string[] parts = chunks[0].Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
            if (chunks.Length == 2)
                To = chunks[1];
            else
            {
                To = parts[parts.Length - 1];
                Array.Resize(ref parts, parts.Length - 1);
            }
            ToPath = parts;

            if (fromName != null)
            {
                chunks = fromName.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
                parts = chunks[0].Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
                if (chunks.Length == 2)
                    From = chunks[1];
                else
                {
                    From = parts[parts.Length - 1];
                    Array.Resize(ref parts, parts.Length - 1);
                }
                FromPath = parts;
            }
            else
                From = null;
        }
    }

    /// <summary>
    /// A net terminal named "instance:path.pin"; its direction is set by the net when the terminal
    /// is added.
    /// </summary>
    class CyPkSjRoutedTerminal : CyPkSjRoutedItem
    {
        public string Name { get; private set; }
        public string[] InstancePath { get; private set; }
        public CyDirection Direction { get; private set; }

        public CyPkSjRoutedTerminal(String name, CyDirection dir)
            : base(name)
        {
            Parse();
            Direction = dir;
        }

        /// <summary>
        /// For "a:b.pin", Name is "pin" and InstancePath is ["a","b"]. A name without a dot becomes
        /// Name whole and leaves InstancePath null. With more than one dot, only the first two
        /// pieces are used.
        /// </summary>
        private void Parse()
        {
            string[] parts = Fullname.Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length == 1)
            {
                Name = parts[0];
                return;
            }
            Name = parts[1];
            InstancePath = parts[0].Split(new[] { ':' }, StringSplitOptions.RemoveEmptyEntries);
        }
    }

}
