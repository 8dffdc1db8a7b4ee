/*
 * Represents a fitter block location as a place inside a container (a hod type such as CTB, UAB or
 * PRB, a hod index, and a block index within that hod), layered over the flat per-type FFB index
 * kept by the base location. The flat index and the pair of hod id and in-hod index convert both
 * ways through QuantityPerHod, which sets how many blocks of each type one hod holds. Instances
 * come from the static factories. CreateFromString parses either a base-format string or an F(...)
 * wrapped "HOD#.BLK#" or "BLK#" string, and CreateFromFFBLoc splits a flat index.
 * TryMakeFromFFBLoc falls back to the given location when the block type has no hod.
 */
using System;
using NorleNo.Common.Base;
using System.Text.RegularExpressions;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [NorleNo.Common.Base.CySerializable]
    [System.Runtime.InteropServices.Guid("968656C9-CE86-4a4c-8940-0937DDAF4366")]
    [CyTypeMapper]
    [System.Diagnostics.DebuggerDisplay("{LocationForName}")]
    internal class CyHierarchicalFFBLocation
        : CyPkFFBLocation
    {
        /// <summary>
        /// Splits a trailing name-and-number token anchored at the end, such as CTB0 into CTB and
        /// 0.
        /// </summary>
        private static readonly Regex TYPE_ID_EXP = new Regex(@"(\w+)(\d+)$", RegexOptions.Compiled);

        /// <summary>
        /// Captures the text inside a trailing F( ) wrapper, so F(CTB0.OA1) yields CTB0.OA1.
        /// </summary>
        private static readonly Regex CTRL_FILE_EXP = new Regex(@"F\((.*)\)$", RegexOptions.Compiled);

        [CyTypeMapper]
        [System.Runtime.InteropServices.Guid("78C23722-1DE3-41ec-BA84-B6A07D950DF1")]
        public enum AHodType : byte
        {
            CTB,
            UAB,
            SARMUX,
            CAPSENSE,
            PRB,
            SAR,
            PORT,
            CHIP,
            NA,
        }

        public CyHierarchicalFFBLocation.AHodType HodType { get; protected set; }
        public int HodId { get; protected set; }
        /// <summary>
        /// Index of the block within its hod, from 0 to QuantityPerHod minus one when built by
        /// CreateFromFFBLoc; Create stores the caller's value unchecked.
        /// </summary>
        private int m_trueId;
        public int IdInHod
        {
            get
            {
                return m_trueId;
            }
        }

        /// <summary>
        /// Takes both the in-hod index and the flat ffbId passed to the base; the factories compute
        /// one from the other so the two agree.
        /// </summary>
        private CyHierarchicalFFBLocation(byte chipId, AHodType hodType, int hodId, FFBType blkType, int blkId, int ffbId) : base(chipId, blkType, ffbId)
        {
            this.HodType = hodType;
            this.HodId = hodId;
            m_trueId = blkId;
        }

        /// <summary>
        /// Deserialization constructor; the body adds nothing to what the base constructor reads.
        /// </summary>
        protected CyHierarchicalFFBLocation(NorleNo.Common.Base.CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// format HOD_TYPE#.BLK_TYPE#  for external ffb or chip, or BLK_TYPE# for internal
        /// </summary>
        /// <param name="locStr"></param>
        /// <returns></returns>
        public static CyHierarchicalFFBLocation CreateFromString(string locStr, byte chipId)
        {
            // A string in the base format is tried first and converted to its hierarchical form,
            // which is null if the block type has no hod.
            CyPkFFBLocation baseLoc = CyPkFFBLocation.CreateFromString(locStr, chipId);
            if (baseLoc != null)
            {
                return CreateFromFFBLoc(chipId, baseLoc.BlkType, baseLoc.BlkId);
            }
            // Any other string must be wrapped as F(...), or it is rejected with null.
            Match m = CTRL_FILE_EXP.Match(locStr);
            if (!m.Success)
            {
                return null;
            }
            locStr = m.Groups[1].Value;
            string[] splitParts = locStr.Split('.');
            //Block type Block ID
            string blkString;
            AHodType hType;
            int hId;
            //Hod Type, Hod ID
            if (splitParts.Length == 2)
            {
                // For CTB0.OA1 the hod part gives CTB and 0; an unknown hod name makes Enum.Parse
                // throw ArgumentException, which becomes null.
                string hString = splitParts[0];
                blkString = splitParts[1];
                m = TYPE_ID_EXP.Match(hString);
                string hodName = m.Groups[1].Value;
                string hodIdName = m.Groups[2].Value;
                try
                {
                    hType = (AHodType)Enum.Parse(typeof(AHodType), hodName, true);
                    hId = int.Parse(hodIdName);
                }
                catch (ArgumentException)
                {
                    return null;
                }
            }
            else
            {
                // A single part names a block directly under the chip-level hod with hod id 0;
                // more than two parts are rejected.
                blkString = splitParts[0];
                hType = AHodType.CHIP;
                hId = 0;
                if (splitParts.Length != 1)
                {
                    return null;
                }
            }

            //Internal block, determine actual block specifics
            m = TYPE_ID_EXP.Match(blkString);
            // The block token is parsed the same way, with FFBType names matched
            // case-insensitively.
            string blockName = m.Groups[1].Value;
            string blockIdName = m.Groups[2].Value;
            FFBType blkType;
            int blkId;
            try
            {
                blkType = (FFBType)Enum.Parse(typeof(FFBType), blockName, true);
                blkId = int.Parse(blockIdName);
            }
            catch (ArgumentException)
            {
                return null;
            }
            // The hod type from the string is used as given, not checked against HodForBlock.
            return CyHierarchicalFFBLocation.Create(chipId, blkType, blkId, hType, hId);
        }

        public static CyHierarchicalFFBLocation Create(byte chipId, FFBType blkType, int blkId, AHodType hodType, int hodId)
        {
            // Example: OA in hod 1 at block 1 gives flat id 1 + 1 * 2 = 3.
            int ffbId = GetFFBId(hodId, blkType, blkId);
            return new CyHierarchicalFFBLocation(chipId, hodType, hodId, blkType, blkId, ffbId);
        }

        public override string LocationForName
        {
            get
            {
                // Non-chip blocks print as hod then block, e.g. CTB1.OA1; chip-level blocks use
                // the base name.
                if (HodType != AHodType.CHIP)
                {
                    return HodType.ToString() + HodId + "." + BlkType.ToString() + m_trueId;
                }
                else
                {
                    return base.LocationForName;
                }
            }
        }

        public override string LocationForCtl
        {
            get
            {
                return base.LocationForCtl;
            }
        }

        /// <summary>
        /// Types not listed count as one per hod, so their flat id equals the hod id.
        /// </summary>
        internal static int QuantityPerHod(FFBType blkType)
        {
            switch (blkType)
            {
                case FFBType.Decimator:
                case FFBType.LPCOMP:
                case FFBType.OA:
                case FFBType.HALFUAB:
                    return 2;

                case FFBType.REF:
                    return 4;

                default:
                    return 1;
            }
        }

        /// <summary>
        /// Maps a block type to the hod kind that holds it, or NA when there is none; OpAmp is also
        /// rewritten to OA through the ref parameter.
        /// </summary>
        private static AHodType HodForBlock(ref FFBType blkType)
        {
            switch (blkType)
            {
                case FFBType.Decimator:
                case FFBType.HALFUAB:
                    return AHodType.UAB;
                case FFBType.OpAmp:
                    blkType = FFBType.OA;
                    return AHodType.CTB;
                case FFBType.OA:
                case FFBType.RSB:
                case FFBType.LNFE:
                case FFBType.SAMPLEHOLD:
                    return AHodType.CTB;
                case FFBType.TEMP:
                    return AHodType.SARMUX;
                case FFBType.REF:
                    return AHodType.PRB;
                case FFBType.Vref:
                case FFBType.LPCOMP:
                case FFBType.CSD:
                case FFBType.CSIDAC8:
                case FFBType.CSIDAC7:
                case FFBType.SARADC:
                case FFBType.SRSS:
                case FFBType.CTDAC:
                    return AHodType.CHIP;

                default:
                    return AHodType.NA;
            }
        }

        public static CyHierarchicalFFBLocation CreateFromFFBLoc(byte chipId, FFBType ffbType, int ffbId)
        {
            int blkId, hodId;
            // The split uses the type as passed in, before HodForBlock rewrites OpAmp, so an OpAmp
            // index is divided by one.
            FFBIdToBlkHod(ffbId, ffbType, out blkId, out hodId);
            AHodType hType = HodForBlock(ref ffbType);
            // NA means the type has no hod, and the caller gets null.
            if (hType == AHodType.NA)
            {
                return null;
            }
            return new CyHierarchicalFFBLocation(chipId, hType, hodId, ffbType, blkId, ffbId);
        }

        private static void FFBIdToBlkHod(int ffbId, FFBType blkType, out int blkId, out int hodId)
        {
            int qperhod = QuantityPerHod(blkType);
            // Example: REF with flat id 6 gives hod 6 / 4 = 1 and block 6 % 4 = 2, the inverse of
            // GetFFBId.
            hodId = ffbId/qperhod;
            blkId = ffbId % qperhod;
        }

        public static int GetFFBId(int hodId, FFBType blkType, int blkId)
        {
            return blkId + hodId * QuantityPerHod(blkType);
        }


        public static CyPkFFBLocation TryMakeFromFFBLoc(CyPkFFBLocation loc)
        {
            if (loc == null)
            {
                return null;
            }
            // Types with no hod keep the original location instead of null, so only a null input
            // yields null.
            return CreateFromFFBLoc(loc.ChipId, loc.BlkType, loc.BlkId) ?? loc;
        }
    }
}
