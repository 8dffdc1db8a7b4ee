/*
 * Finds the address of one named symbol in an ELF file and prints it as a decimal number, either
 * to the console or to a file. Main creates a console app context and calls Run, which parses the
 * command-line switches into private properties. Run then has the inherited readelf runner fill
 * Symbols and searches that list by exact name. It optionally XORs the found address with a base
 * value given in hex, and returns 0, 1 or the readelf error id as the process exit code.
 */
namespace NorleNo.Common.ProjMgmt.SymbolFinder
{
    using System;
    using System.Globalization;

    using NorleNo.Common.Debugger;
    using NorleNo.Common.Base;
    using NorleNo.Common.Debugger.GDB.Tools;
    using System.IO;

    internal class CySymbolFinder : CyReadElfParser
    {
        /// <summary>
        /// Set from the -f switch; ParseArgs rejects the run if it is still null or empty after all
        /// switches are read.
        /// </summary>
        private string ElfFile { get; set; }
        private string SymbolName { get; set; }
        private string ReadElfExe { get; set; }
        private string PrintFile { get; set; }
        /// <summary>
        /// Value XORed onto the symbol address; it stays 0 unless -l is given, and XOR with 0
        /// leaves the address unchanged.
        /// </summary>
        private uint StripAddr { get; set; }

        private CySymbolFinder()
        {
            // The readelf executable path is fixed here and no switch changes it.
            ReadElfExe = CyExternalExecutables.PSOC3_EXEPATH_READELF;
            StripAddr = 0;
        }

        private const string ELF_FILE_SWITCH = "-f";
        private const string SYMBOL_SWITCH = "-s";
        private const string OUT_FILE_SWITCH = "-p";
        private const string STRIP_ADDR_SPACE = "-l";

        /// <summary>
        /// Process exit codes; Run may also return a readelf error id, so callers can see values
        /// other than these two.
        /// </summary>
        private const uint SUCCESS = 0;
        private const uint FAILURE = 1;

        private uint Run(string[] args)
        {
            // Parsing stops at the first bad switch, so readelf is never run on incomplete or
            // invalid input.
            uint retCode = ParseArgs(args);

            if (retCode != SUCCESS)
            {
                return retCode;
            }

            CyErr readStatus = RunReadElf(ReadElfExe, ElfFile, CyReadElfData.SYMBOLS);

            if (readStatus.IsNotOk)
            {
                return (uint)readStatus.ErrorId;
            }

            ulong symbolAddr = 0;
            bool symbolFound = false;

            // The loop does not stop at a match, so if several symbols share the name, the last
            // one's address is kept.
            foreach (CyDebugSymbolData symbol in Symbols)
            {
                if (symbol.Name == SymbolName)
                {
                    symbolFound = true;
                    // Example: Addr 0x80001234 with -l 80000000 gives 0x80001234 ^ 0x80000000 =
                    // 0x1234, which is printed as 4660.
                    symbolAddr = symbol.Addr ^ StripAddr;
                }
            }

            if (!symbolFound)
            {
                SymbolNotFound();
                return FAILURE;
            }

            if (string.IsNullOrEmpty(PrintFile))
            {
                // The address is written in decimal, not hex, even though -l takes its base in
                // hex.
                Console.WriteLine("{0}", symbolAddr);
            }
            else
            {
                retCode = PrintAddressToFile(symbolAddr);

                if (retCode != SUCCESS)
                {
                    return retCode;
                }
            }

            return SUCCESS; 
        }

        /// <summary>
        /// Overwrites PrintFile with the decimal address; any exception while opening or writing is
        /// reported with its message and turned into FAILURE rather than being rethrown.
        /// </summary>
        private uint PrintAddressToFile(ulong address)
        {
            try
            {
                using (StreamWriter outputWriter = new StreamWriter(PrintFile))
                {
                    outputWriter.WriteLine(address.ToString());
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(Resource1.FailedWriteAddress, ex.Message, PrintFile);
                return FAILURE;
            }

            return SUCCESS;
        }

        private void SymbolNotFound()
        {
            Console.WriteLine(Resource1.SymbolNotFound, SymbolName, ElfFile);
        }

        /// <summary>
        /// Each switch consumes the next argument as its value, so the index moves forward by one
        /// extra step. A switch given twice keeps its last value. Any token that is not a known
        /// switch, including a stray value, ends parsing with FAILURE and the help text.
        /// </summary>
        private uint ParseArgs(string[] args)
        {
            uint retCode = SUCCESS;
            for (int argIdx = 0; argIdx < args.Length; ++argIdx)
            {
                switch (args[argIdx])
                {
                    case ELF_FILE_SWITCH:
                        argIdx++;
                        retCode = ProcessElfFileOption(args, argIdx);

                        if (retCode == SUCCESS)
                        {
                            continue;
                        }

                        return retCode;
                    case SYMBOL_SWITCH:
                        argIdx++;
                        retCode = ProcessSymbolOption(args, argIdx);

                        if (retCode == SUCCESS)
                        {
                            continue;
                        }

                        return retCode;
                    case OUT_FILE_SWITCH:
                        argIdx++;
                        retCode = ProcessOutputFileOption(args, argIdx);

                        if (retCode == SUCCESS)
                        {
                            continue;
                        }

                        return retCode;
                    case STRIP_ADDR_SPACE:
                        argIdx++;
                        retCode = ProcessStripAddrOption(args, argIdx);

                        if (retCode == SUCCESS)
                        {
                            continue;
                        }

                        return retCode;
                    default:
                        InvalidArg(args[argIdx]);
                        ShowHelp();

                        return FAILURE;
                }               
            }

            // These required-switch checks run only after the loop, so -f and -s may appear in any
            // order.
            if (string.IsNullOrEmpty(ElfFile))
            {
                Console.WriteLine(Resource1.NoFileProvided, ELF_FILE_SWITCH);
                ShowHelp();

                return FAILURE;
            }

            if (string.IsNullOrEmpty(SymbolName))
            {
                Console.WriteLine(Resource1.NoSymbolProvided, SYMBOL_SWITCH);
                ShowHelp();

                return FAILURE;
            }
            
            return SUCCESS;
        }

        private uint ProcessOutputFileOption(string[] args, int idx)
        {
            // A switch that is the last argument has no value; idx then equals args.Length.
            if (idx >= args.Length)
            {
                MissingPrintOption();
                ShowHelp();

                return FAILURE;
            }

            PrintFile = args[idx];
            return SUCCESS;
        }

        private uint ProcessSymbolOption(string[] args, int idx)
        {
            if (idx >= args.Length)
            {
                MissingSymbolOption();
                ShowHelp();

                return FAILURE;
            }

            SymbolName = args[idx];
            return SUCCESS;
        }

        private uint ProcessElfFileOption(string[] args, int idx)
        {
            if (idx >= args.Length)
            {
                MissingElfFileOption();
                ShowHelp();

                return FAILURE;
            }

            ElfFile = args[idx];

            // The ELF path is checked for existence while parsing, so a missing file fails before
            // readelf is started.
            if (!File.Exists(ElfFile))
            {
                NoElfFileFound();
                return FAILURE;
            }

            return SUCCESS;
        }

        private uint ProcessStripAddrOption(string[] args, int idx)
        {
            if (idx >= args.Length)
            {
                MissingStripAddrOption();
                ShowHelp();

                return FAILURE;
            }

            uint stripAddr;
            // The base is parsed as hex digits only, for example "80000000"; a "0x" prefix is not
            // accepted by HexNumber and makes the parse fail.
            bool parseOk = uint.TryParse(args[idx], NumberStyles.HexNumber, null, out stripAddr);
            // On a failed parse TryParse yields 0, which is stored, but FAILURE ends parsing
            // anyway.
            StripAddr = stripAddr;

            if (!parseOk)
            {
                return FAILURE;
            }
            return SUCCESS;
        }

        private void MissingPrintOption()
        {
            Console.WriteLine(Resource1.ArgumentIncomplete, OUT_FILE_SWITCH, Resource1.OutputFile);
        }

        private void MissingSymbolOption()
        {
            Console.WriteLine(Resource1.ArgumentIncomplete, SYMBOL_SWITCH, Resource1.SymbolName);
        }

        private void MissingStripAddrOption()
        {
            Console.WriteLine(Resource1.ArgumentIncomplete, STRIP_ADDR_SPACE, "base addr");
        }

        private void NoElfFileFound()
        {
            Console.WriteLine(Resource1.FileNotFound, ELF_FILE_SWITCH, ElfFile);
        }

        private void MissingElfFileOption()
        {
            Console.WriteLine(Resource1.ArgumentIncomplete, ELF_FILE_SWITCH, Resource1.ElfFile);
        }

        private void ShowHelp()
        {
            // The program name shown comes from the CyApp created in Main, so this works only
            // while that app is current.
            Console.Write("{0} ", CyApp.GetCurrentApp().ExecutableName);
            Console.WriteLine("-f <elffile> -s <symbol> [-p <outputfile>] [-l]");
            Console.WriteLine();

            Console.WriteLine("    -f <elffile>      Specify the name of elf file whose symbols we will search.");            
            Console.WriteLine("    -s <symbol>       Specify the name of the symbol whose address we are finding.");
            Console.WriteLine("    -p <outputfile>   Specify the name of the file to print the results to.");
            Console.WriteLine("    -l <base addr>    Indicates that the provided base addr should be stripped out.");
        }

        private void InvalidArg(string arg)
        {
            Console.WriteLine(Resource1.UnknownArgument, arg);
        }

        /// <summary>
        /// The main entry point of the symbol address finder.
        /// </summary>
        /// <param name="args">The command line arguments.</param>
        /// <returns>Success or failure of finding the symbol address.</returns>
        private static int Main(string[] args)
        {
            uint result = SUCCESS;
            // The app context is disposed after Run returns, so all symbol work happens inside its
            // lifetime.
            using (CyApp app = CyApp.CreateConsoleUnattendedApp(args, new CyAppFeatureCfg[0]))
            {
                CySymbolFinder symbolFinder = new CySymbolFinder();
                result = symbolFinder.Run(args);
            }
            
            // The uint result is cast to int for the exit code; a readelf error id therefore
            // passes through to the process unchanged when it fits.
            return (int)result;
        }
    }
}
