/*
 * Chooses the device-family-specific implementation of each fitter stage (chip model, mapper,
 * physical bitstream, timing model, timing parameters, bitstream verifier and external placer) by
 * testing the given device node. Each method checks the families in a fixed order and builds the
 * first match, so a device that passes more than one test gets the earlier branch. Most methods
 * return null when no family matches, and callers must handle that result. CreateChip differs: it
 * also initializes the chip it builds before returning it.
 */
namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    using System.IO;
    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Arch;
    using NorleNo.Common.Db.DeviceDb.Catalog;
    using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
    using NorleNo.Device.FitterPSoC.Common.BitStream;
    using NorleNo.Device.FitterPSoC.Common.BitStreamVerifier;
    using NorleNo.Device.FitterPSoC.Common.Mapped;
    using NorleNo.Device.FitterPSoC.Common.Mapper;
    using NorleNo.Device.FitterPSoC.Common.Placer;
    using NorleNo.Device.FitterPSoC.Common.TimingAnalyzer;
    using NorleNo.Device.FitterPSoC.M0S8.Arch;
    using NorleNo.Device.FitterPSoC.M0S8.BitStream;
    using NorleNo.Device.FitterPSoC.M0S8.BitStreamVerifier;
    using NorleNo.Device.FitterPSoC.M0S8.Mapper;
    using NorleNo.Device.FitterPSoC.M0S8.TimingAnalyzer;
    using NorleNo.Device.FitterPSoC.MxS40.Arch;
    using NorleNo.Device.FitterPSoC.MxS40.BitStream;
    using NorleNo.Device.FitterPSoC.MxS40.Mapper;
    using NorleNo.Device.FitterPSoC.MxS40.TimingAnalyzer;
    using NorleNo.Device.FitterPSoC.P35.Arch;
    using NorleNo.Device.FitterPSoC.P35.BitStream;
    using NorleNo.Device.FitterPSoC.P35.BitStreamVerifier;
    using NorleNo.Device.FitterPSoC.P35.Mapper;
    using NorleNo.Device.FitterPSoC.P35.TimingAnalyzer;

    internal static class CyPkFactory
    {
        public static CyPkChip CreateChip(ICyDcDevice devNode, CyPkDesignMapped design)
        {
            // The parameters are derived from the device node once and passed to whichever chip
            // class is chosen.
            CyPkChipParams cpp = new CyPkChipParams(devNode);
            CyPkChip chip = null;
            // The P35, Gen4 and pre-HOBTO checks come before the IP-block tests, so those devices
            // never reach the SRSS-based branches below, even if they have those blocks.
            if (CyDcUtils.IsP35(devNode))
            {
                chip = new CyP3Chip(design, new CyPkChipLocation((byte)0), cpp, devNode);
            } 
            else if (CyDcUtils.IsPSoC4Gen4(devNode))
            {
                chip = new CyGen4Chip(design, new CyPkChipLocation((byte)0), cpp, devNode);
            } 
            else if (CyDcUtils.IsPreHobto(devNode))
            {
                chip = new CyP4PreHOBTOChip(design, new CyPkChipLocation((byte)0), cpp, devNode);
            } 
            else if (devNode.IpBlocks.GetIPBlockInfo("s8srsslt").DeviceCount > 0 ||
                devNode.IpBlocks.GetIPBlockInfo("m0s8srssult").DeviceCount > 0)
            {
                // Either of the two lite SRSS IP blocks selects the same chip class. A block
                // counts as present when its DeviceCount is above zero.
                chip = new CyM0S8SrssLiteChip(design, new CyPkChipLocation((byte)0), cpp, devNode);
            }
            else if (devNode.IpBlocks.GetIPBlockInfo("m0s8srssv2").DeviceCount > 0)
            {
                chip = new CyP4SrssV2Chip(design, new CyPkChipLocation((byte)0), cpp, devNode);
            }
            else if (devNode.IpBlocks.GetIPBlockInfo("mxs40srss").DeviceCount > 0)
            {
                chip = new CyMxS40SrssChip(design, new CyPkChipLocation((byte)0), cpp, devNode);
            }
            // Initialization runs here so every caller gets a chip that is ready to use. It
            // assumes one of the branches above assigned a chip.
            chip.Initialize();
            return chip;
        }

        /// <summary>
        /// Uses the coarser M0S8 and MxS40 family checks rather than the IP-block tests used by
        /// CreateChip. Returns null for a device in none of the three families.
        /// </summary>
        internal static CyPkMapInternal CreateMapper(DralaLixRtl rtl, TextWriter rptout, CyOptions options, CyDictionary<string, object> archParamSubs, ICyDcDevice devNode)
        {
            CyPkMapInternal mapper = null;
            if (CyDcUtils.IsP35(devNode))
            {
                mapper = new CyP3MapInternal(rtl, rptout, options, archParamSubs, devNode);
            } 
            else if (CyDcUtils.IsM0S8(devNode))
            {
                mapper = new CyM0S8MapInternal(rtl, rptout, options, archParamSubs, devNode);
            } 
            else if (CyDcUtils.IsMxS40(devNode))
            {
                mapper = new CyMxS40MapInternal(rtl, rptout, options, archParamSubs, devNode);
            }
            return mapper;
        }

        /// <summary>
        /// Each bitstream class receives the same database and report writer; only the family test
        /// decides which one is built.
        /// </summary>
        public static CyPkPhysicalBitstream CreatePhysicalBitstream(CyPkDB db, TextWriter rptOutput, ICyDcDevice devNode)
        {
            CyPkPhysicalBitstream pb = null;
            if (CyDcUtils.IsP35(devNode))
            {
                pb = new CyP35PhysicalBitstream(db, rptOutput);
            } 
            else if (CyDcUtils.IsM0S8(devNode))
            {
                pb = new CyM0S8PhysicalBitstream(db, rptOutput);
            } 
            else if (CyDcUtils.IsMxS40(devNode))
            {
                pb = new CyMxS40PhysicalBitstream(db, rptOutput);
            }
            return pb;
        }
        
        /// <summary>
        /// Returns null when the device matches no family.
        /// </summary>
        internal static CyStaModel CreateStaModel(CyPkDB db, CyStaCondition condition, ICyDcDevice device, TextWriter rptFile, CyConfigBits bitstream, CyStaFileCache fileCache)
        {
            CyStaModel mdl = null;
            if (CyDcUtils.IsP35(device))
            {
                mdl = new CyP35StaModel(db, condition, rptFile);
            }
            else if (CyDcUtils.IsM0S8(device))
            {
                mdl = new CyM0S8StaModel(db, condition, rptFile);
            } 
            else if (CyDcUtils.IsMxS40(device))
            {
                // Only the MxS40 model is given the configuration bitstream and the file cache.
                // The other two families build their timing model from the database, condition and
                // report file alone.
                mdl = new CyMxS40StaModel(db, condition, rptFile, bitstream, fileCache);
            }
            return mdl;
        }

        /// <summary>
        /// Returns a new parameter factory for the matched family, or null if none matches.
        /// </summary>
        public static CyStaParamFactory CreateStaParamFactory(ICyDcDevice device)
        {
            if (CyDcUtils.IsP35(device))
            {
                return new CyP3StaParamFactory();
            } 
            else if (CyDcUtils.IsM0S8(device))
            {
                return new CyM0S8StaParamFactory();
            } 
            else if (CyDcUtils.IsMxS40(device))
            {
                return new CyMxS40StaParamFactory();
            }
            return null;
        }

        /// <summary>
        /// The family is read from the mapped design's chip rather than from a device argument, so
        /// the design must already be mapped. A log is created and configured from the database
        /// options before the verifier chip that uses it.
        /// </summary>
        internal static CyPkBitstreamVerifier GetBitStreamVerifier(CyPkDB db, CyConfigBits bitstream)
        {
            CyPkBVLog bvl = new CyPkBVLog();
            bvl.Initialize(db.Options);
            CyPkChip ppc = db.MappedDesign.Chip;
            CyPkBVChip bwv = null;
            if (CyDcUtils.IsP35(ppc.DeviceNode))
            {
                // The UDB row count is halved with integer division before use, so an odd count
                // such as 5 gives 2.
                bwv = new CyP3BVChip(ppc.Params.UDBRowsInChop / 2, ppc.Params.UDBColumnsInChop, ppc, bvl);
            }
            else if (CyDcUtils.IsM0S8(ppc.DeviceNode))
            {
                bwv = new CyM0S8BVChip(ppc.Params.UDBRowsInChop / 2, ppc.Params.UDBColumnsInChop, (CyM0S8Chip)ppc, bvl);
            }
            // Only P35 and M0S8 have a verifier chip. For any other family, MxS40 included, no
            // verifier is built and null is returned.
            if (bwv == null)
            {
                return null;
            }
            return new CyPkBitstreamVerifier(bitstream, bwv, bvl);
        }

        // This factory is only being used by the external placer.  If the placer does work akin
        // to this, it needs to be moved away from here.
        public static CySjPlacer CreateExternalPlacer(CyPkDB db, TextWriter reportFile, ICyDcDevice device)
        {
            // Dispatches on the same three families as the mapper, and returns null for any other
            // device.
            if (CyDcUtils.IsP35(device))
            {
                return new CyP35SjPlacer(db, reportFile);
            } 
            else if (CyDcUtils.IsM0S8(device))
            {
                return new CyM0S8SjPlacer(db, reportFile);
            } 
            else if (CyDcUtils.IsMxS40(device))
            {
                return new CyMxS40SjPlacer(db, reportFile);
            }
            return null;
        }
    }
}
