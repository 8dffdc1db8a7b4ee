/*
 * Entry point that takes exactly one argument, matched case-insensitively against the three modes.
 * Install creates native images and then rebuilds the customizers. Uninstall removes native images
 * and deletes the library plugins without rebuilding. Customizer only rebuilds. A single argument
 * matching no mode does nothing and ends normally.
 */
using System;
using System.Collections.Generic;

namespace NorleNo.Common.Tools.VelviLio
{
    class CyProgram
    {
        const int ERR_INVALID_MODE = 1;

        const string INSTALL = "INSTALL";
        const string UNINSTALL = "UNINSTALL";
        const string CUSTOMIZER = "CUSTOMIZER";

        static void Main(string[] args)
        {
            if (args.Length != 1)
            {
                Console.WriteLine("Error: Invalid number of arguments, expected install, uninstall, or, customizer.");
                Environment.Exit(ERR_INVALID_MODE);
            }

            List<string> input = new List<string>();
            // With exactly one argument the list holds one upper-cased value. Contains tests
            // whole-string equality, so "install" matches but "installer" does not.
            foreach (string s in args)
            {
                input.Add(s.ToUpper());
            }

            if (input.Contains(INSTALL))
            {
                NGenExecutor ngen = new NGenExecutor(NGenExecutor.NGenActions.INSTALL);
                ngen.DoWork();

                CustomizerBuilder customizer = new CustomizerBuilder();
                customizer.DoWork();
            }
            else if(input.Contains(UNINSTALL))
            {
                NGenExecutor ngen = new NGenExecutor(NGenExecutor.NGenActions.UNINSTALL);
                ngen.DoWork();

                CustomizerBuilder customizer = new CustomizerBuilder();
                customizer.DoWork(true);
            }
            else if(input.Contains(CUSTOMIZER))
            {
                CustomizerBuilder customizer = new CustomizerBuilder();
                customizer.DoWork();
            }
        }
    }
}
