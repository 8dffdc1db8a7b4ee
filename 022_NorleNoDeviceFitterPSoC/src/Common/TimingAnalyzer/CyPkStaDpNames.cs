/*
 * Holds the datapath port names and pairs each chain's input port with its output port. Every name
 * ending in i is built by appending "i" to its base name, so the two names stay in step.
 * GetLsbToMsbChains and GetMsbToLsbChains split the pairs between them, and GetChainPorts returns
 * all fifteen pairs in the same order. Each method builds a new array on every call, so a caller
 * can change its copy without affecting other callers.
 */
using System.Collections.Generic;

namespace NorleNo.Device.FitterPSoC.Common.TimingAnalyzer
{
    internal static class CyPkStaDpNames
    {
        #region Port Name Constants
        /// <summary>
        /// Each base name has an input counterpart with the suffix i. In the pair tables below, the
        /// input name is the key and the base name is the value.
        /// </summary>
        public const string CE0 = "ce0";
        public const string CE0I = CE0 + "i";
        public const string CL0 = "cl0";
        public const string CL0I = CL0 + "i";
        public const string CE1 = "ce1";
        public const string CE1I = CE1 + "i";
        public const string CL1 = "cl1";
        public const string CL1I = CL1 + "i";
        public const string Z0 = "z0";
        public const string Z0I = Z0 + "i";
        public const string FF0 = "ff0";
        public const string FF0I = FF0 + "i";
        public const string Z1 = "z1";
        public const string Z1I = Z1 + "i";
        public const string FF1 = "ff1";
        public const string FF1I = FF1 + "i";
        public const string CAP0 = "cap0";
        public const string CAP0I = CAP0 + "i";
        public const string CAP1 = "cap1";
        public const string CAP1I = CAP1 + "i";
        /// <summary>
        /// From here on, a chain's input and output names are not related by a suffix and are only
        /// paired in the tables, for example ci with co_msb.
        /// </summary>
        public const string CO_MSB = "co_msb";
        public const string CI = "ci";
        public const string SOL_MSB = "sol_msb";
        public const string SIR = "sir";
        public const string CFBO = "cfbo";
        public const string CFBI = "cfbi";
        public const string SOR = "sor";
        public const string SIL = "sil";
        public const string CMSBO = "cmsbo";
        public const string CMSBI = "cmsbi";
        /// <summary>The bus clock port the timing models give datapath and status/control cells.</summary>
        public const string BusClk = "busclk";
        // The names the design transform uses for the same ports.
        public const string Ce0 = CE0, Ce0I = CE0I, Cl0 = CL0, Cl0I = CL0I, Ff0 = FF0, Ff0I = FF0I;
        /// <summary>
        /// These aliases are the same constant strings under a second spelling, so the two sets are
        /// interchangeable. z0, z1, cap0 and cap1 have no alias.
        /// </summary>
        public const string Ce1 = CE1, Ce1I = CE1I, Cl1 = CL1, Cl1I = CL1I, Ff1 = FF1, Ff1I = FF1I;
        public const string CoMsb = CO_MSB, Ci = CI, SolMsb = SOL_MSB, Sir = SIR, Cfbo = CFBO, Cfbi = CFBI, Sor = SOR, Sil = SIL, Cmsbo = CMSBO, Cmsbi = CMSBI;

        #region Getting Chains
        /// <summary>
        /// Lists every chain as an (input, output) pair: the thirteen pairs of GetLsbToMsbChains
        /// followed by the two pairs of GetMsbToLsbChains. Any change to either of those lists must
        /// be copied here as well.
        /// </summary>
        public static KeyValuePair<string, string>[] GetChainPorts()
        {
            return new[] {
                            new KeyValuePair<string, string>(CE0I, CE0),
                            new KeyValuePair<string, string> (CL0I, CL0),
                            new KeyValuePair<string, string> (Z0I, Z0),
                            new KeyValuePair<string, string> (FF0I, FF0),
                            new KeyValuePair<string, string> (CE1I, CE1),
                            new KeyValuePair<string, string>  (CL1I, CL1),
                            new KeyValuePair<string, string> (Z1I, Z1),
                            new KeyValuePair<string, string> (FF1I, FF1),
                            new KeyValuePair<string, string> (CAP0I, CAP0),
                            new KeyValuePair<string, string> (CAP1I, CAP1),
                            new KeyValuePair<string, string> (CI, CO_MSB),
                            new KeyValuePair<string, string> (SIR, SOL_MSB),
                            new KeyValuePair<string, string> (CFBI, CFBO),
                            new KeyValuePair<string, string> (SIL, SOR),
                            new KeyValuePair<string, string> (CMSBI, CMSBO),
                         };
        }

        /// <summary>
        /// Holds the thirteen pairs that are not in GetMsbToLsbChains, with the input name first.
        /// </summary>
        public static KeyValuePair<string, string>[] GetLsbToMsbChains()
        {
            return new[] {
                            new KeyValuePair<string, string> (CE0I, CE0),
                            new KeyValuePair<string, string> (CL0I, CL0),
                            new KeyValuePair<string, string> (Z0I, Z0),
                            new KeyValuePair<string, string> (FF0I, FF0),
                            new KeyValuePair<string, string> (CE1I, CE1),
                            new KeyValuePair<string, string> (CL1I, CL1),
                            new KeyValuePair<string, string> (Z1I, Z1),
                            new KeyValuePair<string, string> (FF1I, FF1),
                            new KeyValuePair<string, string> (CAP0I, CAP0),
                            new KeyValuePair<string, string> (CAP1I, CAP1),
                            new KeyValuePair<string, string> (CI, CO_MSB),
                            new KeyValuePair<string, string> (SIR, SOL_MSB),
                            new KeyValuePair<string, string> (CFBI, CFBO),
                        };
        }

        /// <summary>
        /// Holds the remaining two pairs, sil with sor and cmsbi with cmsbo.
        /// </summary>
        public static KeyValuePair<string, string>[] GetMsbToLsbChains()
        {
            return new[] {
                            new KeyValuePair<string, string> (SIL, SOR),
                            new KeyValuePair<string, string> (CMSBI, CMSBO),
                        };
        }

        #endregion
        #endregion
    }
}
