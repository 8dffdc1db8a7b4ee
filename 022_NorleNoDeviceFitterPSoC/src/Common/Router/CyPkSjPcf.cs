/*
 * Writes a text file of placement constraints for a mapped chip design: first the resources that
 * must not be used, then one location line per placed cell. GeneratePcf builds a timing model only
 * to filter out ignored components. It writes a header, then calls WriteDisabled, which walks the
 * chip's carrier tree recursively and emits dont_use lines. After that it passes each cell to
 * WriteLocation. Every output line comes from a type-specific Get...Loc formatter, which starts
 * the line through Command and Escape. DoNotUse caches, per FFB block type, the matching component
 * definition names in m_ffbTypeToCompDef, so the definitions are scanned at most once per type for
 * each instance.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;
using NorleNo.Device.FitterPSoC.Common.Placer;
#endregion

namespace NorleNo.Device.FitterPSoC.Common.Router
{
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal class CyPkSjPcf
    {
        private CyPkDB DB { get; set; }
        /// <summary>
        /// When true, WriteLocation writes a comment line for each component that has no location
        /// and adds it to the caller's list; when false, such components produce no output at all.
        /// </summary>
        private bool RequireLocation { get; set; }
        /// <summary>
        /// Filled lazily by DoNotUse and never cleared, so it lasts for the life of the instance
        /// and assumes the design's component definitions do not change meanwhile.
        /// </summary>
        private readonly IDictionary<CyPkFFBLocation.FFBType, ICollection<string>> m_ffbTypeToCompDef =
        new Dictionary<CyPkFFBLocation.FFBType, ICollection<string>>();

        internal CyPkSjPcf(CyPkDB db, bool requireLocation)
        {
            DB = db;
            RequireLocation = requireLocation;
        }

        public const string COMMENT_PREFIX = "#";
        private const CySjPcfCommand set_location = CySjPcfCommand.set_location;
        private const CySjPcfCommand set_io = CySjPcfCommand.set_io;

        /// <summary>
        /// Only IOException is caught and turned into the returned CyErr; other exceptions
        /// propagate to the caller, such as the ArgumentException from Escape or an
        /// InvalidCastException from WriteLocation. Any existing file at filename is overwritten.
        /// </summary>
        public CyErr GeneratePcf(string filename, CyStaFileCache fileCache)
        {
            CyErr rv = CyErr.Ok;

            try
            {
                CyPkChip chip = DB.MappedDesign.Chip;
                // The model's text output goes to TextWriter.Null, and the model is used below
                // only through IsIgnoredComp.
                CyStaModel model = CyPkFactory.CreateStaModel(
                    DB,
                    new CyStaCondition(String.Empty),
                    chip.DeviceNode,
                    TextWriter.Null,
                    new CyConfigBits(),
                    fileCache
                );

                using (StreamWriter writer = new StreamWriter(filename))
                {
                    if (DB.TopProject != null)
                    {
                        writer.Write("# ");
                        writer.WriteLine(DB.TopProject.DisplayName);
                    }
                    writer.Write("# ");
                    // The "u" format with the invariant culture keeps the timestamp's layout the
                    // same in every locale.
                    writer.WriteLine(DateTime.UtcNow.ToString("u", CultureInfo.InvariantCulture));
                    writer.WriteLine();
                    // Blocked resources are written before any location line. Starting from the
                    // chip with disable false means only carriers marked disabled, reserved or
                    // outside the usable UDB area are listed.
                    WriteDisabled(chip, false, writer);

                    // WriteLocation and the carrier fallback below append component names to these
                    // lists as they find problems.
                    List<String> compsWithUnknownLoc = new List<String>();
                    List<String> compsWithMissingLoc = new List<String>();
                    List<String> compsInMultipleParentBoxes = new List<String>();

                    foreach (CyComp comp in ((DralaLix)DB.MappedDesign).CompMgr)
                    {
                        if (model != null && model.IsIgnoredComp(comp.CompDef.Name))
                        {
                            // virtual component: do not route, do not save location: skip it
                            continue;
                        }

                        // The escaped identifier is the name written to the file, and Command
                        // later wraps it in quotes as well.
                        String verilogCompName = CyPkVh2Gen.EscapeIdentifier(comp.Name);
                        String compDefName = comp.CompDef.Name;

                        // Only CyPkCell components get a line; any other component is passed over.
                        CyPkCell pkCell = comp as CyPkCell;
                        if (pkCell != null)
                        {
                            CyLocation loc = pkCell.Location;

                            // A macrocell without a location falls back to its placement_force
                            // property, whose label is parsed into a lab location on this chip.
                            if (loc == null && (pkCell is CyPkMacroCell))
                            {
                                if (pkCell.IsPropSet)
                                {
                                    CyProp placementForce = pkCell.PropSet.Locate("placement_force");

                                    if (placementForce != null)
                                    {
                                        String label = placementForce.GetAs<CyName>().Value;

                                        loc = CyPkLabLocation.CreateFromString(label, chip.Location.ChipId);
                                    }
                                }
                            }

                            // Check for a parent carrier's location.
                            CyCarrier carrier = FindCarrier(comp);
                            // As a last resort, the cell takes the location of the nearest carrier
                            // found through its owner chain. If that location is not a lab
                            // location, the name is recorded in compsInMultipleParentBoxes.
                            if (loc == null && carrier != null)
                            {
                                loc = carrier.Location;

                                if (!(loc is CyPkLabLocation))
                                {
                                    compsInMultipleParentBoxes.Add(verilogCompName);
                                }
                            }

                            // Cells whose definition is "iocell" get set_io; all others get
                            // set_location.
                            WriteLocation(compDefName == "iocell" ? CySjPcfCommand.set_io : CySjPcfCommand.set_location,
                                writer, verilogCompName, compDefName, loc, compsWithMissingLoc, compsWithUnknownLoc, comp);
                        }
                    }
                }
            }
            catch (IOException e)
            {
                rv = new CyErr(e);
            }

            return rv;
        }

        /// <summary>
        /// Picks a formatter by component definition name and writes one line. For example, command
        /// set_location, name "isr", definition "interrupt" and IntrId 6 give: set_location "isr"
        /// interrupt -1 -1 6. The two lists and comp are optional; when a list is null, the problem
        /// is only written as a comment.
        /// </summary>
        public void WriteLocation(CySjPcfCommand command, TextWriter writer, String name, String compDefName,
                                          CyLocation loc, ICollection<String> compsWithMissingLoc = null, ICollection<String> compsWithUnknownLoc = null, CyComp comp = null)
        {
            if (loc != null)
            {
                CyPkMacroCellLocation mcLoc = loc as CyPkMacroCellLocation;
                CyPkLabLocation labLoc = loc as CyPkLabLocation;

                switch (compDefName)
                {
                    // Carry cells produce no output even when they have a location.
                    case "carrycell":
                        break;
                    // The macrocell case tries an explicit macrocell location, then a lab
                    // location, and then a location computed from the cell itself. If none
                    // applies, nothing is written.
                    case "macrocell":
                        if (mcLoc != null)
                        {
                            writer.WriteLine(GetMacrocellLoc(command, name, mcLoc));
                            return;
                        }
                        if (labLoc != null)
                        {
                            writer.WriteLine(GetLabLoc(command, name, labLoc));
                            return;
                        }
                        if (comp != null)
                        {
                            writer.WriteLine(GetMacrocellLoc(command, DB.MappedDesign.Chip, name, (CyPkMacroCell)(comp)));
                            return;
                        }
                        //else should not be:
                        break;
                    case "iocell":
                        // This and the next two cases cast directly, so a location of another type
                        // throws InvalidCastException.
                        CyPkIOBoxLocation ioLoc = (CyPkIOBoxLocation)loc;
                        writer.WriteLine(GetIoLoc(command, name, ioLoc));
                        return;
                    case "interrupt":
                        CyPkIntrBoxLocation intrLoc = (CyPkIntrBoxLocation)loc;
                        writer.WriteLine(GetIntrLoc(command, name, intrLoc));
                        return;
                    case "drqcell":
                        CyPkDrqBoxLocation drqLoc = (CyPkDrqBoxLocation)loc;
                        writer.WriteLine(GetDrqLoc(command, name, drqLoc));
                        return;
                    default:
                        CyPkUdbLocation udbLoc = loc as CyPkUdbLocation;
                        CyPkFFBLocation ffbLoc = loc as CyPkFFBLocation;

                        if (udbLoc != null)
                        {
                            writer.WriteLine(GetUdbLoc(command, name, compDefName, udbLoc));
                        }
                        else if (ffbLoc != null)
                        {
                            // On devices where IsP35 or IsM0S8 holds, the component definition
                            // name is written. Otherwise the name of the FFB block-type enum value
                            // is written.
                            bool isP35Style = CyDcUtils.IsP35(DB.MappedDesign.Chip.DeviceNode) || CyDcUtils.IsM0S8(DB.MappedDesign.Chip.DeviceNode);
                            string typeName = isP35Style ? compDefName : ffbLoc.BlkType.ToString();
                            writer.WriteLine(GetFFBLoc(command, name, typeName, ffbLoc));
                        }
                        else
                        {
                            writer.WriteLine("# Location for {0} not recognized: {1}", name, loc);
                            if (compsWithUnknownLoc != null)
                            {
                                compsWithUnknownLoc.Add(name);
                            }
                        }
                        return;
                }
            }//end if location
            else
            {
                // A missing location is reported only in RequireLocation mode.
                if (RequireLocation)
                {
                    writer.WriteLine("# {0} ({1}) does not have a location", name, compDefName);
                    if (compsWithMissingLoc != null)
                    {
                        compsWithMissingLoc.Add(name);
                    }
                }
            }
        }

        /// <summary>
        /// Recursive. The disable flag is passed down, so every box under a disabled container is
        /// listed as well.
        /// </summary>
        public void WriteDisabled(CyCarrier car, bool disable, TextWriter writer)
        {
            CyPkUdb udb = car as CyPkUdb;

            if (udb != null)
            {
                CyPkChipParams p = ((CyPkChip)udb.Chip).Params;
                int r = udb.Location.RowId;
                int c = udb.Location.ColId;
                // The usable UDB area is rows [start, start+rows) and columns [start+chop,
                // start+chop+columns). For example, with start row 0 and 4 rows, a UDB in row 4 is
                // outside the area.
                if (r < p.UDBWoundStartRow || r >= p.UDBWoundStartRow + p.UDBRowsInWound ||
                    c < p.UDBWoundStartColumn + p.UdbDsiGridUdbChopStartColumn ||
                    c >= p.UDBWoundStartColumn + p.UdbDsiGridUdbChopStartColumn + p.UDBColumnsInWound)
                {
                    // An outside UDB that may not be used even for hidden purposes is blocked, and
                    // the early return skips any box or child handling for it.
                    if (!p.IsSoftwareWoundedUdbAllowedForHiddenUse(r,c))
                    {
                        writer.WriteLine(DoNotUse(udb));
                        return;
                    }
                }
            }

            CyBox box = car as CyBox;
            
            if (box != null)
            {
                if (disable || box.IsDisabled)
                {
                    writer.WriteLine(DoNotUse(box));
                }
                else
                {
                    // if it's IOCell and has Burned field set, let's exclude it from Dont_Use section as well.
                    CyPkIOBox io = box as CyPkIOBox;

                    // An IO box held by a burn reason, and not carrying a cell, is written as
                    // reserved, with a comment naming the reason.
                    if (io != null && io.Burned != CyPkIOBox.BurnReason.NotBurned && !io.IsCarryingCell)
                    {
                        writer.WriteLine("# {0} is reserved: {1}", io.Name, io.Burned);
                        writer.WriteLine(DoNotUse(io));
                    }
                }
            }

            CyHod hod = car as CyHod;
            
            if (hod != null)
            {
                foreach (CyCarrier child in hod.Owned)
                {
                    WriteDisabled(child, disable || hod.IsDisabled, writer);
                }
            }
        }

        /// <summary>
        /// Produces "dont_use_location row col" with no name and no sub-cell field.
        /// </summary>
        private string DoNotUse(CyPkUdb udb)
        {
            return string.Format("{0} {1} {2}", CySjPcfCommand.dont_use_location, (udb).Location.RowId, (udb).Location.ColId);
        }

        /// <summary>
        /// Chooses the formatter by the runtime type of the box's location. For FFB locations the
        /// result may span several lines, one per matching definition, and it is empty when no
        /// definition matches.
        /// </summary>
        private string DoNotUse(CyBox box)
        {
            CyLocation box_loc = box.Location;
            CyPkFFBLocation ffb = box_loc as CyPkFFBLocation;
            if (ffb != null)
            {
                ICollection<string> types;
                // On the first request for a block type, all component definitions are scanned for
                // FFB definitions of that type, and the result is cached.
                if (!m_ffbTypeToCompDef.TryGetValue(ffb.BlkType, out types))
                {
                    types = new List<string>();

                    foreach (CyCompDef compDef in ((DralaLix)DB.MappedDesign).CompDefMgr)
                    {
						var ffbdev = compDef as CyPkFFBCompDef;

                        if (ffbdev != null && ffbdev.FFBType == ffb.BlkType)
                        {
                            types.Add(ffbdev.Name);
                        }
                    }

                    m_ffbTypeToCompDef.Add(ffb.BlkType, types);
                }

                // The lines are joined with newlines and no trailing newline, because the caller's
                // WriteLine adds the last one.
                StringBuilder rv = new StringBuilder();
                bool first = true;
                foreach (string type in types)
                {
                    if (first)
                    {
                        first = false;
                    }
                    else
                    {
                        rv.AppendLine();
                    }
                    // The null name is fine because Command drops the name for dont_use commands.
                    rv.Append(GetFFBLoc(CySjPcfCommand.dont_use_location, null, type, ffb));
                }
                return rv.ToString();
            }

            CyPkMacroCellLocation mc_loc = box_loc as CyPkMacroCellLocation;
            if (mc_loc != null)
            {
                return GetMacrocellLoc(CySjPcfCommand.dont_use_location, null, mc_loc);
            }

            CyPkUdbLocation udb_loc = box_loc as CyPkUdbLocation;
            if (udb_loc != null)
            {
                return GetUdbLoc(CySjPcfCommand.dont_use_location, null, box.BaseName, udb_loc);
            }

            CyPkIntrBoxLocation intr_loc = box_loc as CyPkIntrBoxLocation;
            if (intr_loc != null)
            {
                return GetIntrLoc(CySjPcfCommand.dont_use_location, null, intr_loc);
            }

            CyPkDrqBoxLocation drq_loc = box_loc as CyPkDrqBoxLocation;
            if (drq_loc != null)
            {
                return GetDrqLoc(CySjPcfCommand.dont_use_location, null, drq_loc);
            }

            CyPkIOBoxLocation io_loc = box_loc as CyPkIOBoxLocation;
            if (io_loc != null)
            {
                // IO boxes use dont_use_io rather than dont_use_location.
                return GetIoLoc(CySjPcfCommand.dont_use_io, null, io_loc);
            }

            return "# unsupported location: " + box_loc;
        }

        /// <summary>
        /// Only the four set commands carry a quoted name, and for those name must not be null
        /// because Escape iterates over it. Every other command is written as its bare enum name.
        /// </summary>
        private static string Command(CySjPcfCommand command, String name)
        {
            if (command == CySjPcfCommand.set_io || command == set_location
                || command == CySjPcfCommand.set_io_hint || command == CySjPcfCommand.set_location_hint)
            {
                return String.Format("{0} {1}", command, Escape(name));
            }
            return command.ToString();
        }

        /// <summary>
        /// The two -1 fields fill the row and group slots that drq and interrupt locations do not
        /// use, as the format examples below show.
        /// </summary>
        private string GetDrqLoc(CySjPcfCommand command, String name, CyPkDrqBoxLocation loc)
        {
            //set_location "drq_N" drqcell row group drq
            //set_location "drq_N" drqcell -1 -1 6
            //dont_use_location drqcell -1 -1 6
            return String.Format("{0} {1} -1 -1 {2}", Command(command, name), "drqcell", loc.DrqId);
        }

        private string GetIntrLoc(CySjPcfCommand command, String name, CyPkIntrBoxLocation loc)
        {
            return String.Format("{0} {1} -1 -1 {2}", Command(command, name), "interrupt", loc.IntrId);
        }

        /// <summary>
        /// PICU block ids are translated to the chip's real port id before writing; other block
        /// types are written unchanged.
        /// </summary>
        private string GetFFBLoc(CySjPcfCommand command, String name, String typeName, CyPkFFBLocation loc)
        {
            
            int blkId = loc.BlkId;
            if (loc.BlkType == CyPkFFBLocation.FFBType.PICU)
            {
                blkId = DB.MappedDesign.Chip.GetRealPortId(blkId);
            }
            return string.Format("{0} {1} -1 -1 {2}", Command(command, name), typeName, blkId);
        }

        /// <summary>
        /// Turns the cell type into a numeric sub-cell code (datapathcell 2 through cr 8). For
        /// example, Timer_0 as a datapathcell at row 1, column 6 gives: set_location "Timer_0" 1 6
        /// 2. A synccell adds its sync slot as a fifth field, and its location must be a
        /// CyPkSyncLocation. An unknown type yields a comment line.
        /// </summary>
        private string GetUdbLoc(CySjPcfCommand command, String name, String typeName, CyPkUdbLocation udbLoc)
        {
            //set_location "statuscell_2" statuscell 1 6 5 7
            //set_location "Counter_0" count7cell 1 6 6 1
            //set_location "Timer_0" datapathcell 1 6 2 5

            int subCellType;
            switch (typeName)
            {
                case "datapathcell":
                    subCellType = 2;
                    break;
                case "statuscell":
                    subCellType = 3;
                    break;
                case "statusicell":
                    subCellType = 4;
                    break;
                case "synccell":
                    subCellType = 5;
                    return String.Format("{0} {1} {2} {3} {4}",
                                    Command(command, name), udbLoc.RowId, udbLoc.ColId, subCellType, 
                                    ((CyPkSyncLocation)udbLoc).SyncSlot);
                case "controlcell":
                    subCellType = 6;
                    break;
                case "count7cell":
                    subCellType = 7;
                    break;
                case "cr":
                    subCellType = 8;
                    break;
                default:
                    return String.Format("# {0} has unsupported location: {1}",
                                 name, udbLoc);
            }
            return String.Format("{0} {1} {2} {3}",
                                    Command(command, name), udbLoc.RowId, udbLoc.ColId, subCellType);
        }

        private string GetIoLoc(CySjPcfCommand command, String name, CyPkIOBoxLocation loc)
        {
            // The port id is translated through the chip, while the IO id is written as stored.
            int portId = DB.MappedDesign.Chip.GetRealPortId(loc.PortId);
            return String.Format("{0} {1} {2} {3}", Command(command, name), "iocell", portId, loc.IoId);
        }

        /// <summary>
        /// Gets the pcf string for the supplied macrocell
        /// </summary>
        /// <param name="chip">chip</param>
        /// <param name="name">cell name</param>
        /// <param name="mc">macrocell</param>
        /// <returns>pcf info</returns>
        private string GetMacrocellLoc(CySjPcfCommand command, CyPkChip chip, String name, CyPkMacroCell mc)
        {
            CyPkLabLocation labLoc;
            int macroId;
            const int mcPerLab = 4;

            CyPkMacroCellLocation mcLoc = mc.Location;
            // When the cell has its own macrocell location, it is used directly.
            if (mc.Location != null && mcLoc != null)
            {
                macroId = mcLoc.MacroCellId;
                labLoc = mc.Location;
            }
            else
            {
                // Otherwise the owner's location must be a lab location, and the lab box at that
                // row, column and logical block gives the cell's index. An index of -1 means the
                // cell is not placed.
                labLoc = (CyPkLabLocation)mc.Owner.Location;
                CyPkLabBox lab = chip.GetUdbAt(labLoc.RowId, labLoc.ColId).GetLabAt(labLoc.LogBlkId);
                macroId = lab.MacrocellLocation(mc);

                if (macroId == -1)
                {
                    return String.Format("# macrocell not placed: {0}", name);
                }
            }
            // Tracing the arithmetic: index 1 in logical block 2 gives 1 + 4*2 = 9, and 9 % 4 = 1
            // becomes the macrocell id written.
            macroId += mcPerLab * labLoc.LogBlkId;
            return GetMacrocellLoc(command, name, new CyPkMacroCellLocation(labLoc, (byte)(macroId % mcPerLab)));
        }

        /// <summary>
        /// Writes five fields: row, column, logical block and macrocell id.
        /// </summary>
        private string GetMacrocellLoc(CySjPcfCommand command, String name, CyPkMacroCellLocation mcLoc)
        {
            return string.Format("{0} {1} {2} {3} {4}", Command(command, name), mcLoc.RowId, mcLoc.ColId,
                                 mcLoc.LogBlkId, mcLoc.MacroCellId);
        }

        /// <summary>
        /// Get pcf info from a lab. A lab is not a placeable element, but the pcf supports putting
        /// a lab in a location.
        /// </summary>
        /// <param name="cmd">set or dont use</param>
        /// <param name="labLoc">lab</param>
        /// <returns>PCF string</returns>
        private string GetLabLoc(CySjPcfCommand cmd, String name, CyPkLabLocation labLoc)
        {
            // A lab line has only row, column and logical block, with no macrocell field.
            return String.Format("{0} {1} {2} {3}", Command(cmd, name), labLoc.RowId, labLoc.ColId, labLoc.LogBlkId);
        }

        /// <summary>
        /// Rejects any character that is not printable ASCII, or is a double quote, with an
        /// ArgumentException showing its code (a tab gives 0x09). Because quotes are rejected, the
        /// value can be wrapped in quotes without escaping anything inside.
        /// </summary>
        protected static String Escape(String value)
        {
            foreach (char c in value)
            {
                if (!CyBasic.IsASCIIPrintable(c) || c == '"')
                {
                    throw new ArgumentException(String.Format("Character not allowed in name: 0x{0:X2}", (int)c));
                }
            }

            // surround value with quotes
            return '"' + value + '"';
        }

        /// <summary>
        /// Find the carrier that encompasses whatever we're looking at
        /// </summary>
        /// <param name="comp">an object that may or may not know its carrier</param>
        /// <returns>the owning carrier, or null if we don't have one</returns>
        private static CyCarrier FindCarrier(CyLogObject comp)
        {
            // Climbs the Owner chain until an object has a carrier or there is no owner, then
            // returns that object's Carrier, which may be null. comp itself must not be null.
            for (; comp.Carrier == null && comp.Owner != null; comp = comp.Owner)
            {
            }
            return comp.Carrier;
        }

        #region unit test

        /// <summary>
        /// Test entry points: test_Create always turns on RequireLocation, and the others forward
        /// directly to the private formatters.
        /// </summary>
        public static CyPkSjPcf test_Create(CyPkDB db)
        {
            return new CyPkSjPcf(db, true);
        }

        public string test_Escape(String value)
        {
            return Escape(value);
        }

        public string test_GetMacrocellLoc(CySjPcfCommand command, String name, CyPkMacroCellLocation mcLoc)
        {
            return GetMacrocellLoc(command, name, mcLoc);
        }

        public string test_GetIoLoc(CySjPcfCommand command, String name, CyPkIOBoxLocation io)
        {
            return GetIoLoc(command, name, io);
        }

        public string test_GetFFBLoc(CySjPcfCommand command, String name, String typeName, CyPkFFBLocation loc)
        {
            return GetFFBLoc(command, name, typeName, loc);
        }

        public string test_GetUdbLoc(CySjPcfCommand command, String name, String typeName, CyPkUdbLocation udbLoc)
        {
            return GetUdbLoc(command, name, typeName, udbLoc);
        }

        #endregion
    }
}
