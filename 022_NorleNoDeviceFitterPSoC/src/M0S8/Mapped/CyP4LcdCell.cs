/*
 * Describes and maps an LCD block: CyP4CompDefLcdCell declares a 16-wide "com" output bus, a
 * 64-wide "seg" output bus and a clock input, and CyP4LcdCell is the mapped instance that records
 * how many of those lines the design uses. During fitting, RequiredIOFeatures tells which pin
 * capability each LCD signal needs. GenerateHeader later walks the used common and segment
 * signals, follows each one to the IO cell that receives it, and looks up the pad's fixed function
 * wire to emit one header define per line.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [Guid("029223D0-0F43-438b-9EE3-5D8B0AE3FAD0")]
    [CyTypeMapper, CySerializable(Version = 1)]
    internal class CyP4CompDefLcdCell : CyPkFFBCompDef
    {
        public const string RawName = "m0s8lcdcell";

        #region Construction

        protected CyP4CompDefLcdCell(CyArchiver ar)
            : base(ar)
        {
        }

        public CyP4CompDefLcdCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.opamp0)
        {
            // These bus widths cap the signal indices; COMMON_WIDTH and SEGMENT_WIDTH in
            // CyP4LcdCell hold the same numbers.
            Common = AddPortDef("com", CyDirection.OUTPUT, null, 16);
            Segment = AddPortDef("seg", CyDirection.OUTPUT, null, 64);

            Clock = AddPortDef("clock", CyDirection.INPUT, CySignalType.CLOCK);
            Clock.ClockFlags = PortDefClockFlags.FFB_CLOCK | PortDefClockFlags.TERMINAL_CLOCK | PortDefClockFlags.ASYNCHRONOUS_CLOCK;
        }

        #endregion

        #region Port Definitions

        public readonly CyPortDef Clock;
        public readonly CyPortDef Common;
        public readonly CyPortDef Segment;

        #endregion
    }

    [CyTypeMapper, CySerializable(Version = 1)]
    [Guid("3D7440AC-A7F2-476f-A1CC-550ECC7D2192")]
    internal class CyP4LcdCell : CyPkFFBCell, ICyPkCgCell, ICyPkCgSpecialCell
    {
        protected CyP4LcdCell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// The widths are stored as given, without comparison to COMMON_WIDTH or SEGMENT_WIDTH, so
        /// they alone bound what GetCommon, GetSegment and GenerateHeader visit.
        /// </summary>
        public CyP4LcdCell(DralaLix design, CyName name, int commonWidth, int segmentWidth)
            : base(design, design.CompDefMgr.Locate(CyP4CompDefLcdCell.RawName), name)
        {
            m_numCommon = commonWidth;
            m_numSegment = segmentWidth;
        }

        #region Member shortcuts
        public const int COMMON_WIDTH = 16;
        public const int SEGMENT_WIDTH = 64;

        private int m_numCommon;
        private int m_numSegment;

        public CyP4CompDefLcdCell MyCompDef
        {
            get { return (CyP4CompDefLcdCell)base.CompDef; }
        }

        public int NumCommon
        {
            get { return m_numCommon; }
        }

        public int NumSegment
        {
            get { return m_numSegment; }
        }

        /// <summary>
        /// Matches the signal's source port by reference: com lines need LCD_COM pins, seg lines
        /// need LCD_SEG pins, and any other signal, such as the clock, gets 0, meaning no special
        /// capability.
        /// </summary>
        public override CyIOCapability RequiredIOFeatures(CySignal sig)
        {
            CyIOCapability io = 0;

            if (sig.Source.PortDef == MyCompDef.Common)
            {
                io = CyIOCapability.LCD_COM;
            }
            else if (sig.Source.PortDef == MyCompDef.Segment)
            {
                io = CyIOCapability.LCD_SEG;
            }

            return io;
        }

        /// <summary>
        /// Returns null for any index at or above NumCommon; with NumCommon 4, for example,
        /// GetCommon(4) is null while GetCommon(3) reads bit 3 of the com bus.
        /// </summary>
        public CySignal GetCommon(int i)
        {
            if (i >= NumCommon) return null;

            return GetSignal(MyCompDef.Common, i);
        }

        /// <summary>
        /// Same bound as GetCommon, checked against NumSegment instead.
        /// </summary>
        public CySignal GetSegment(int i)
        {
            if (i >= NumSegment) return null;

            return GetSignal(MyCompDef.Segment, i);
        }

        #endregion

        #region ICyPkCgCell
        public IEnumerable<string> RDLNames
        {
            get { yield return "LCD"; }
        }

        public IEnumerable<string> TrimPrefixes
        {
            get { yield break; }
        }

        /// <summary>
        /// Produces no defines unless the cell sits in a fixed function block box, because the pad
        /// lookup below needs that placement.
        /// </summary>
        public void GenerateHeader(Dictionary<string, string> cgDict)
        {
            if (!(Carrier is CyPkFixedFunctionBlockBox))
                return;

            CyPkChip chip = Carrier.Chip as CyPkChip;
            int id = ((CyPkFixedFunctionBlockBox)Carrier).Location.BlkId;
            // This converted name prefixes every key the method adds.
            string cellName = CyRTLUtils.ConvertRTLNameToHierName(Name);

            // COM
            for (int i = 0; i < NumCommon; i++)
            {
                CySignal sig = GetCommon(i);
                // Skips signals that are null, have no targets, or whose first target is not an IO
                // cell; only that first target is ever examined.
                if (sig == null || sig.Targets.Count <= 0 || !(sig.Targets[0].Comp is CyPkIOCell)) continue;
                {
                    CyPkIOBoxLocation loc = (CyPkIOBoxLocation)((CyPkIOCell)sig.Targets[0].Comp).Carrier.Location;
                    CyPad pad = chip.DeviceNode.PinPackage.GetPad(loc.PortId, (int)loc.IoId);
                    // The FFB type name together with "com" selects which fixed function of the
                    // pad applies; a pad offering none yields no define for this line.
                    CyFixedFunction sign = pad.GetFFBFromPad(this.FFBType.ToString(), "com");
                    if (sign != null)
                    {
                        // For cell name X and i 2 the key is "X__COMMON_2", and the value is the
                        // wire number with a "u" suffix; Dictionary.Add throws if the key is
                        // already present.
                        cgDict.Add(cellName + "__" + "COMMON_" + i, sign.Wire.ToString() + "u");
                    }
                }
            }

            // SEG
            for (int i = 0; i < NumSegment; i++)
            {
                CySignal sig = GetSegment(i);
                if (sig == null || sig.Targets.Count <= 0 || !(sig.Targets[0].Comp is CyPkIOCell)) continue;
                {
                    CyPkIOBoxLocation loc = (CyPkIOBoxLocation)((CyPkIOCell)sig.Targets[0].Comp).Carrier.Location;
                    CyPad pad = chip.DeviceNode.PinPackage.GetPad(loc.PortId, (int)loc.IoId);
                    CyFixedFunction sign = pad.GetFFBFromPad(this.FFBType.ToString(), "seg");
                    if (sign != null)
                    {
                        // Builds keys like "X__SEGMENT_5" in the same way as the common lines,
                        // using the pad's "seg" function.
                        cgDict.Add(cellName + "__" + "SEGMENT_" + i, sign.Wire.ToString() + "u");
                    }
                }
            }
        }
        #endregion
    }
}
