/*
 * Parses the command line of a console tool that checks an IDE project against a target device and
 * its Flash and SRAM address ranges, then reports the outcome. Main creates an unattended console
 * app and loads the device catalog. It then walks the arguments, setting one bit per recognised
 * switch and storing that switch's value. The first error stops the scan; after it, a bitmask
 * check demands all six switches before the project, device and four ranges go to the build
 * manager's validation. Any error message is written to standard error and the process exits with
 * code 1.
 */
using System;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.IDE;

namespace NorleNo.IDE.ValidateIde
{
    /// <summary>
    /// Holds only the switch names, the usage text and Main; the usage text doubles as the error
    /// for any missing or unparsable value and for any absent switch.
    /// </summary>
    internal class CyProgram
    {
        #region Argument Constants

        // Constant to denote which IDE project to validate
        private const String ARG_IDE = "-ide";

        // Constant to designator which device to validate against
        private const String ARG_DEVICE = "-dev";

        // Constant to denote the Flash start address
        private const String ARG_FLS_ADDR = "-flsAddr";

        // Constant to denote the Flash size
        private const String ARG_FLS_SIZE = "-flsSize";

        // Constant to denote the SRAM start address
        private const String ARG_SRAM_ADDR = "-sramAddr";

        // Constant to denote the SRAM size
        private const String ARG_SRAM_SIZE = "-sramSize";

        #endregion

        #region Strings

        /// <summary>
        /// Constant String Used to Relay Tool Command Line Usage.
        /// </summary>
        private static readonly String USAGE = String.Format("USAGE: cyidevalidate.exe " + Environment.NewLine
            + "\t{0} [IDE Project to validate]" + Environment.NewLine
            + "\t{1} [Target device name]" + Environment.NewLine
            + "\t{2} [Flash start address]" + Environment.NewLine
            + "\t{3} [Flash size]" + Environment.NewLine
            + "\t{4} [SRAM start address]" + Environment.NewLine
            + "\t{5} [SRAM size]",
            ARG_IDE, ARG_DEVICE, ARG_FLS_ADDR, ARG_FLS_SIZE, ARG_SRAM_ADDR, ARG_SRAM_SIZE);

        #endregion

        #region Application Entry Point

        /// <summary>
        /// Application entry point for the program.
        /// </summary>
        /// <param name="args">Command line arguments.</param>
        private static void Main(String[] args)
        {
            using (CyApp app = CyApp.CreateConsoleUnattendedApp(args))
            {
                // The catalog is loaded before the plugin is fetched so that DeviceCatalog can
                // resolve the -dev name in the loop below.
                CyDcPlugin.ManuallyLoadCatalog();
                
                CyDcPlugin cyDcPlugin = CyDcPlugin.GetAppPlugin();
                CyErr cyErr = CyErr.Ok;
                String ideFileName = String.Empty;
                ICyDcDevice targetDevice = null;
                UInt32 flsStartAddr = 0;
                UInt32 flsSize = 0;
                UInt32 sramStartAddr = 0;
                UInt32 sramSize = 0;

                // Six bits, one per switch, totalling 0x3F (63), and the check after the loop
                // needs exact equality. Example: passing only -dev, -ide, -flsAddr and -flsSize
                // gives 0x1|0x2|0x4|0x8 = 0xF, which is not 0x3F, so the usage text is reported.
                const UInt32 REQUIRED_CL_ARGS = 0x1 | 0x2 | 0x4 | 0x8 | 0x10 | 0x20;
                UInt32 clArgs = 0;

                // Stops at the first error, so cyErr keeps the earliest message. Tokens that match
                // no switch are ignored because there is no default case, and a repeated switch
                // overwrites the earlier value.
                for (Int32 i = 0; cyErr.IsOk && i < args.Length; i++)
                {
                    switch (args[i])
                    {
                        case ARG_DEVICE:
                            // A switch in last position has no value after it, which yields the
                            // usage error.
                            if (args.Length > i + 1)
                            {
                                // A name the catalog does not know comes back as null and is
                                // reported together with that name.
                                targetDevice = cyDcPlugin.DeviceCatalog.GetDevice(args[i + 1]);

                                if (targetDevice == null)
                                {
                                    cyErr = new CyErr("Unknown device {0} selected.  Specify a valid device.", args[i + 1]);
                                }
                            }
                            else
                            {
                                cyErr = new CyErr(USAGE);
                            }
                            // The bit is set even when the value was bad, but the loop stops on
                            // the error, so the failure is still reported.
                            clArgs = clArgs | 0x1;
                            break;
                        case ARG_IDE:
                            if (args.Length > i + 1)
                            {
                                ideFileName = args[i + 1];
                            }
                            else
                            {
                                cyErr = new CyErr(USAGE);
                            }
                            clArgs = clArgs | 0x2;
                            break;
                        case ARG_FLS_ADDR:
                            // The length test runs first and guards args[i + 1] before the strict
                            // unsigned parse; a missing or unparsable value gives the usage error.
                            if (args.Length <= i + 1
                                || !CyBasic.ParseUnsignedIntegerStrict(args[i + 1], out flsStartAddr))
                            {
                                cyErr = new CyErr(USAGE);
                            }
                            clArgs = clArgs | 0x4;
                            break;
                        case ARG_FLS_SIZE:
                            if (args.Length <= i + 1
                                || !CyBasic.ParseUnsignedIntegerStrict(args[i + 1], out flsSize))
                            {
                                cyErr = new CyErr(USAGE);
                            }
                            clArgs = clArgs | 0x8;
                            break;
                        case ARG_SRAM_ADDR:
                            if (args.Length <= i + 1
                                || !CyBasic.ParseUnsignedIntegerStrict(args[i + 1], out sramStartAddr))
                            {
                                cyErr = new CyErr(USAGE);
                            }
                            clArgs = clArgs | 0x10;
                            break;
                        case ARG_SRAM_SIZE:
                            if (args.Length <= i + 1
                                || !CyBasic.ParseUnsignedIntegerStrict(args[i + 1], out sramSize))
                            {
                                cyErr = new CyErr(USAGE);
                            }
                            clArgs = clArgs | 0x20;
                            break;
                    }
                }

                if (cyErr.IsOk)
                {
                    // Reached only when no parse error occurred, so a mismatch here means at least
                    // one switch never appeared.
                    if (clArgs != REQUIRED_CL_ARGS)
                    {
                        cyErr = new CyErr(USAGE);
                    }
                    else
                    {
                        // The validation result replaces cyErr and decides the process outcome.
                        cyErr = CyIdeLibProjectBuildMgr.ValidateIdeProjectDevice(ideFileName,
                            targetDevice,
                            flsStartAddr,
                            flsSize,
                            sramStartAddr,
                            sramSize);
                    }
                }

                // On success nothing is printed and Main returns normally.
                if (cyErr.IsNotOk)
                {
                    Console.Error.WriteLine(cyErr.Message);
                    Environment.Exit(1);
                }
            }
        }

        #endregion
    }
}
