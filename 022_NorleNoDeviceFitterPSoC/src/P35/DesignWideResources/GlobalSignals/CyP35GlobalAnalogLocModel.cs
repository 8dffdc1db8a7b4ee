/*
 * Gives the base global analog location model a fixed table that maps GUID strings to a full
 * display name and a short abbreviation. The table covers analog mux buses, analog globals and
 * analog local buses, each in left, right and unsided forms, plus an "Auto" entry. The public
 * constants let other code use the same GUIDs and labels without repeating the literals.
 * GetMapping builds the table and hands it to the base through the constructor chain.
 */
using NorleNo.Device.FitLib.DesignWideResources.GlobalSignals;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.GlobalSignals
{
    internal class CyP35GlobalAnalogLocModel : CyGlobalAnalogLocModel
    {
        #region naming constants

        /// <summary>
        /// GUID strings are the mapping keys; each GUID constant in the mux, global and local bus
        /// blocks has NAME and ABBR constants with the same suffix.
        /// </summary>
        public const string GBLANALOC_GUID_AmuxBusL = "ECB2CB7E-4E44-4cf8-B066-7EB6C9177158";
        /// <summary>
        /// The right-side mux bus uses the same suffix pattern, so GUID_AmuxBusR pairs with "Analog
        /// Mux Bus Right" and "AMUXBUSR".
        /// </summary>
        public const string GBLANALOC_GUID_AmuxBusR = "CB515D77-AAA3-4686-A6D2-4E89635EA052";

        /// <summary>
        /// Left analog globals, eight of them with suffixes 0 to 7; the suffix equals the index in
        /// the display name and the bracketed abbreviation.
        /// </summary>
        public const string GBLANALOC_GUID_AGL0  = "7B83A77E-B9DC-45c7-84D4-71697F97203C";
        public const string GBLANALOC_GUID_AGL1  = "408FFB4E-ADCB-4719-91D5-5C69839AF5E4";
        public const string GBLANALOC_GUID_AGL2  = "22672ADB-F0E5-4d07-B1F3-FDDE4FF75473";
        public const string GBLANALOC_GUID_AGL3  = "901E5D49-5CB8-42cc-84D2-2C92243CCFA6";
        public const string GBLANALOC_GUID_AGL4  = "7193A738-480A-43cc-B1D6-3BF92EB75F4F";
        public const string GBLANALOC_GUID_AGL5  = "351A76C8-883D-4ad3-831D-8E7B04666FCB";
        public const string GBLANALOC_GUID_AGL6  = "285C9552-5AC7-4226-8B4D-9E0422D254C5";
        public const string GBLANALOC_GUID_AGL7  = "B36CB33E-F08B-4185-A02F-B780E8D40670";
        /// <summary>
        /// Right analog globals, also 0 to 7, in the same order as the left ones.
        /// </summary>
        public const string GBLANALOC_GUID_AGR0  = "3BECFF17-1700-4a64-B106-A86A50FC5D99";
        public const string GBLANALOC_GUID_AGR1  = "DF58B3BA-14BB-47a7-B214-6FAC1C138DE3";
        public const string GBLANALOC_GUID_AGR2  = "2169FBA3-96F0-4444-8C7F-F4511E3922D9";
        public const string GBLANALOC_GUID_AGR3  = "5A17D341-1B9E-4e65-A9A0-4D8CE295365F";
        public const string GBLANALOC_GUID_AGR4  = "36ECA65A-66B9-4b13-A2CB-26B9C138B52A";
        public const string GBLANALOC_GUID_AGR5  = "333A7203-CB72-4e00-85B1-C16890FDB4AD";
        public const string GBLANALOC_GUID_AGR6  = "AC2BD68F-653C-4cee-AB8D-D2961D87242F";
        public const string GBLANALOC_GUID_AGR7  = "5C64DACA-5213-4963-84E6-F630C56DC630";

        /// <summary>
        /// The unsided mux bus, next to the left and right pair; its abbreviation AMUXBUS has no
        /// trailing side letter.
        /// </summary>
        public const string GBLANALOC_GUID_AmuxBus = "01183C71-A4AF-4703-8180-E36813D914A2";

        /// <summary>
        /// Unsided analog globals 0 to 7, abbreviated AG[n] in the same bracketed style as AGL[n]
        /// and AGR[n].
        /// </summary>
        public const string GBLANALOC_GUID_AG0 = "1F322E1E-3D02-47d5-A75E-1E7A998E489C";
        public const string GBLANALOC_GUID_AG1 = "0FFD3841-F45B-4fa3-9C15-FEF9D468081A";
        public const string GBLANALOC_GUID_AG2 = "8BDCAD22-CC41-47e8-9455-5FD8C80E924C";
        public const string GBLANALOC_GUID_AG3 = "7F31D532-B279-431f-A046-07C3728F308E";
        public const string GBLANALOC_GUID_AG4 = "1105D274-637A-4049-A0FB-1A07F414BF8D";
        public const string GBLANALOC_GUID_AG5 = "BA7D2C0D-6D63-4a32-8EFF-9BBB6CF32117";
        public const string GBLANALOC_GUID_AG6 = "6E2AAFF3-5C0A-47eb-A1BE-51127D07C1A8";
        public const string GBLANALOC_GUID_AG7 = "075F45C0-50E9-4a25-BE2B-085F858560CB";

        /// <summary>
        /// Left analog local buses; the local bus families have four members, 0 to 3, not eight as
        /// the globals do.
        /// </summary>
        public const string GBLANALOC_GUID_abusL0 = "8F0DED57-7685-40d2-BA55-3A21A2F5B27B";
        public const string GBLANALOC_GUID_abusL1 = "58EDBE38-8752-48de-9177-34A2D120FD5C";
        public const string GBLANALOC_GUID_abusL2 = "D00C23B6-F144-484f-9C68-820361CCC702";
        public const string GBLANALOC_GUID_abusL3 = "616BC63E-7047-45fa-AB73-E1B2A9EE3F81";

        /// <summary>
        /// Right local buses, with the same four-member layout as the left ones.
        /// </summary>
        public const string GBLANALOC_GUID_abusR0 = "FF72FEB2-8B95-45b5-AF11-0871AB11740C";
        public const string GBLANALOC_GUID_abusR1 = "C4AC0506-AB93-4b15-9B1B-58998DF57933";
        public const string GBLANALOC_GUID_abusR2 = "51E612B0-00C5-4a8c-921A-6FD14FB9A8F2";
        public const string GBLANALOC_GUID_abusR3 = "CFD488AA-D6DF-4a50-9337-EC30336A27BD";

        /// <summary>
        /// Unsided local buses 0 to 3, completing three families of four, or twelve local bus
        /// entries.
        /// </summary>
        public const string GBLANALOC_GUID_abus0 = "347CDB8F-2717-41ab-98CE-0EECC33A96B7";
        public const string GBLANALOC_GUID_abus1 = "C0EC0B37-8A80-4043-8BAC-500E236255C1";
        public const string GBLANALOC_GUID_abus2 = "A318099F-D0C9-45c3-8BC4-8EAC35C055DB";
        public const string GBLANALOC_GUID_abus3 = "792D96B8-EEEA-43a7-90CE-3CE3CB14EC4E";

        public const string GBLANALOC_GUID_IDAC0_hi = "05247F8C-721B-4324-9553-1D8E8A389AFF";
        public const string GBLANALOC_GUID_IDAC1_hi = "271C83CC-5A0A-4f47-B4EC-E4E310E9B5E6";
        public const string GBLANALOC_GUID_IDAC2_hi = "E0B4232F-E5DD-454d-BE80-B97746D9EC78";
        public const string GBLANALOC_GUID_IDAC3_hi = "9040B678-819A-46e0-B5C5-462418F0D8A6";

        /// <summary>
        /// Full names, which become the first element of each pair built by GetMapping.
        /// </summary>
        public const string GBLANALOC_NAME_AmuxBusL = "Analog Mux Bus Left";
        public const string GBLANALOC_NAME_AmuxBusR = "Analog Mux Bus Right";

        /// <summary>
        /// Global names follow the pattern "Analog Global Left n" or "Analog Global Right n", with
        /// n equal to the constant's numeric suffix.
        /// </summary>
        public const string GBLANALOC_NAME_AGL0 = "Analog Global Left 0";
        public const string GBLANALOC_NAME_AGL1 = "Analog Global Left 1";
        public const string GBLANALOC_NAME_AGL2 = "Analog Global Left 2";
        public const string GBLANALOC_NAME_AGL3 = "Analog Global Left 3";
        public const string GBLANALOC_NAME_AGL4 = "Analog Global Left 4";
        public const string GBLANALOC_NAME_AGL5 = "Analog Global Left 5";
        public const string GBLANALOC_NAME_AGL6 = "Analog Global Left 6";
        public const string GBLANALOC_NAME_AGL7 = "Analog Global Left 7";
        /// <summary>
        /// The right-side names differ from the left only in the side word.
        /// </summary>
        public const string GBLANALOC_NAME_AGR0 = "Analog Global Right 0";
        public const string GBLANALOC_NAME_AGR1 = "Analog Global Right 1";
        public const string GBLANALOC_NAME_AGR2 = "Analog Global Right 2";
        public const string GBLANALOC_NAME_AGR3 = "Analog Global Right 3";
        public const string GBLANALOC_NAME_AGR4 = "Analog Global Right 4";
        public const string GBLANALOC_NAME_AGR5 = "Analog Global Right 5";
        public const string GBLANALOC_NAME_AGR6 = "Analog Global Right 6";
        public const string GBLANALOC_NAME_AGR7 = "Analog Global Right 7";

        /// <summary>
        /// The unsided mux bus name simply drops the side word.
        /// </summary>
        public const string GBLANALOC_NAME_AmuxBus = "Analog Mux Bus";

        /// <summary>
        /// Unsided global names omit the side word entirely: "Analog Global 0" to "Analog Global
        /// 7".
        /// </summary>
        public const string GBLANALOC_NAME_AG0 = "Analog Global 0";
        public const string GBLANALOC_NAME_AG1 = "Analog Global 1";
        public const string GBLANALOC_NAME_AG2 = "Analog Global 2";
        public const string GBLANALOC_NAME_AG3 = "Analog Global 3";
        public const string GBLANALOC_NAME_AG4 = "Analog Global 4";
        public const string GBLANALOC_NAME_AG5 = "Analog Global 5";
        public const string GBLANALOC_NAME_AG6 = "Analog Global 6";
        public const string GBLANALOC_NAME_AG7 = "Analog Global 7";

        /// <summary>
        /// Local bus names add the word "Local", which separates them from the global names of the
        /// same side and index.
        /// </summary>
        public const string GBLANALOC_NAME_abusL0 = "Analog Local Bus Left 0";
        public const string GBLANALOC_NAME_abusL1 = "Analog Local Bus Left 1";
        public const string GBLANALOC_NAME_abusL2 = "Analog Local Bus Left 2";
        public const string GBLANALOC_NAME_abusL3 = "Analog Local Bus Left 3";

        /// <summary>
        /// Right local bus names mirror the left ones with "Right" in place of "Left".
        /// </summary>
        public const string GBLANALOC_NAME_abusR0 = "Analog Local Bus Right 0";
        public const string GBLANALOC_NAME_abusR1 = "Analog Local Bus Right 1";
        public const string GBLANALOC_NAME_abusR2 = "Analog Local Bus Right 2";
        public const string GBLANALOC_NAME_abusR3 = "Analog Local Bus Right 3";

        /// <summary>
        /// Unsided local bus names have no side word, matching the unsided globals.
        /// </summary>
        public const string GBLANALOC_NAME_abus0 = "Analog Local Bus 0";
        public const string GBLANALOC_NAME_abus1 = "Analog Local Bus 1";
        public const string GBLANALOC_NAME_abus2 = "Analog Local Bus 2";
        public const string GBLANALOC_NAME_abus3 = "Analog Local Bus 3";

        /// <summary>
        /// Abbreviations, the second element of each pair; mux bus abbreviations are upper case
        /// with L or R appended.
        /// </summary>
        public const string GBLANALOC_ABBR_AmuxBusL = "AMUXBUSL";
        public const string GBLANALOC_ABBR_AmuxBusR = "AMUXBUSR";

        /// <summary>
        /// Global abbreviations are upper case with the index in square brackets, for example
        /// "AGL[0]".
        /// </summary>
        public const string GBLANALOC_ABBR_AGL0 = "AGL[0]";
        public const string GBLANALOC_ABBR_AGL1 = "AGL[1]";
        public const string GBLANALOC_ABBR_AGL2 = "AGL[2]";
        public const string GBLANALOC_ABBR_AGL3 = "AGL[3]";
        public const string GBLANALOC_ABBR_AGL4 = "AGL[4]";
        public const string GBLANALOC_ABBR_AGL5 = "AGL[5]";
        public const string GBLANALOC_ABBR_AGL6 = "AGL[6]";
        public const string GBLANALOC_ABBR_AGL7 = "AGL[7]";
        /// <summary>
        /// Right globals use AGR with the same bracketed index.
        /// </summary>
        public const string GBLANALOC_ABBR_AGR0 = "AGR[0]";
        public const string GBLANALOC_ABBR_AGR1 = "AGR[1]";
        public const string GBLANALOC_ABBR_AGR2 = "AGR[2]";
        public const string GBLANALOC_ABBR_AGR3 = "AGR[3]";
        public const string GBLANALOC_ABBR_AGR4 = "AGR[4]";
        public const string GBLANALOC_ABBR_AGR5 = "AGR[5]";
        public const string GBLANALOC_ABBR_AGR6 = "AGR[6]";
        public const string GBLANALOC_ABBR_AGR7 = "AGR[7]";

        /// <summary>
        /// The unsided mux bus abbreviation has no side letter.
        /// </summary>
        public const string GBLANALOC_ABBR_AmuxBus = "AMUXBUS";

        /// <summary>
        /// Unsided globals are abbreviated AG[0] to AG[7].
        /// </summary>
        public const string GBLANALOC_ABBR_AG0 = "AG[0]";
        public const string GBLANALOC_ABBR_AG1 = "AG[1]";
        public const string GBLANALOC_ABBR_AG2 = "AG[2]";
        public const string GBLANALOC_ABBR_AG3 = "AG[3]";
        public const string GBLANALOC_ABBR_AG4 = "AG[4]";
        public const string GBLANALOC_ABBR_AG5 = "AG[5]";
        public const string GBLANALOC_ABBR_AG6 = "AG[6]";
        public const string GBLANALOC_ABBR_AG7 = "AG[7]";

        /// <summary>
        /// Local bus abbreviations are all lower case with no brackets, including the side letter.
        /// GBLANALOC_ABBR_abusL0 is therefore "abusl0", so a case-sensitive comparison with
        /// "abusL0" would not match.
        /// </summary>
        public const string GBLANALOC_ABBR_abusL0 = "abusl0";
        public const string GBLANALOC_ABBR_abusL1 = "abusl1";
        public const string GBLANALOC_ABBR_abusL2 = "abusl2";
        public const string GBLANALOC_ABBR_abusL3 = "abusl3";

        /// <summary>
        /// Right local buses use lower-case "abusr" plus the index.
        /// </summary>
        public const string GBLANALOC_ABBR_abusR0 = "abusr0";
        public const string GBLANALOC_ABBR_abusR1 = "abusr1";
        public const string GBLANALOC_ABBR_abusR2 = "abusr2";
        public const string GBLANALOC_ABBR_abusR3 = "abusr3";

        /// <summary>
        /// Unsided local buses are "abus0" to "abus3", with no side letter.
        /// </summary>
        public const string GBLANALOC_ABBR_abus0 = "abus0";
        public const string GBLANALOC_ABBR_abus1 = "abus1";
        public const string GBLANALOC_ABBR_abus2 = "abus2";
        public const string GBLANALOC_ABBR_abus3 = "abus3";

        #endregion

        /// <summary>
        /// The mapping reaches the base before this constructor body runs, and the body has nothing
        /// more to set up.
        /// </summary>
        public CyP35GlobalAnalogLocModel(ICyResourceModelMgr dwrMgr, NorleNoFramework framework)
            : base(dwrMgr, framework, GetMapping())
        {
        }

        /// <summary>
        /// This method is static because arguments in a base-constructor call cannot use instance
        /// members. Each call builds a new dictionary, so every model instance gets its own table.
        /// </summary>
        static CyDictionary<string, CyPair<string,string>> GetMapping()
        {
            // The 40 entries are: Auto, two sided mux buses, eight left and eight right globals,
            // one unsided mux bus, eight unsided globals and twelve local buses. The Auto key is a
            // literal rather than a named constant, and its name and abbreviation are both "Auto".
            return new CyDictionary<string, CyPair<string,string>> {
                { "5EB32E90-88C3-4d0f-8294-C4FCE73C6495", new CyPair<string,string>("Auto", "Auto") },
                { GBLANALOC_GUID_AmuxBusL    , new CyPair<string,string>(GBLANALOC_NAME_AmuxBusL     , GBLANALOC_ABBR_AmuxBusL) },
                { GBLANALOC_GUID_AmuxBusR    , new CyPair<string,string>(GBLANALOC_NAME_AmuxBusR     , GBLANALOC_ABBR_AmuxBusR) },
                { GBLANALOC_GUID_AGL0        , new CyPair<string,string>(GBLANALOC_NAME_AGL0         , GBLANALOC_ABBR_AGL0) },
                { GBLANALOC_GUID_AGL1        , new CyPair<string,string>(GBLANALOC_NAME_AGL1         , GBLANALOC_ABBR_AGL1) },
                { GBLANALOC_GUID_AGL2        , new CyPair<string,string>(GBLANALOC_NAME_AGL2         , GBLANALOC_ABBR_AGL2) },
                { GBLANALOC_GUID_AGL3        , new CyPair<string,string>(GBLANALOC_NAME_AGL3         , GBLANALOC_ABBR_AGL3) },
                { GBLANALOC_GUID_AGL4        , new CyPair<string,string>(GBLANALOC_NAME_AGL4         , GBLANALOC_ABBR_AGL4) },
                { GBLANALOC_GUID_AGL5        , new CyPair<string,string>(GBLANALOC_NAME_AGL5         , GBLANALOC_ABBR_AGL5) },
                { GBLANALOC_GUID_AGL6        , new CyPair<string,string>(GBLANALOC_NAME_AGL6         , GBLANALOC_ABBR_AGL6) },
                { GBLANALOC_GUID_AGL7        , new CyPair<string,string>(GBLANALOC_NAME_AGL7         , GBLANALOC_ABBR_AGL7) },
                { GBLANALOC_GUID_AGR0        , new CyPair<string,string>(GBLANALOC_NAME_AGR0         , GBLANALOC_ABBR_AGR0) },
                { GBLANALOC_GUID_AGR1        , new CyPair<string,string>(GBLANALOC_NAME_AGR1         , GBLANALOC_ABBR_AGR1) },
                { GBLANALOC_GUID_AGR2        , new CyPair<string,string>(GBLANALOC_NAME_AGR2         , GBLANALOC_ABBR_AGR2) },
                { GBLANALOC_GUID_AGR3        , new CyPair<string,string>(GBLANALOC_NAME_AGR3         , GBLANALOC_ABBR_AGR3) },
                { GBLANALOC_GUID_AGR4        , new CyPair<string,string>(GBLANALOC_NAME_AGR4         , GBLANALOC_ABBR_AGR4) },
                { GBLANALOC_GUID_AGR5        , new CyPair<string,string>(GBLANALOC_NAME_AGR5         , GBLANALOC_ABBR_AGR5) },
                { GBLANALOC_GUID_AGR6        , new CyPair<string,string>(GBLANALOC_NAME_AGR6         , GBLANALOC_ABBR_AGR6) },
                { GBLANALOC_GUID_AGR7        , new CyPair<string,string>(GBLANALOC_NAME_AGR7         , GBLANALOC_ABBR_AGR7) },
                { GBLANALOC_GUID_AmuxBus      , new CyPair<string,string>(GBLANALOC_NAME_AmuxBus       , GBLANALOC_ABBR_AmuxBus) },
                { GBLANALOC_GUID_AG0          , new CyPair<string,string>(GBLANALOC_NAME_AG0           , GBLANALOC_ABBR_AG0) },
                { GBLANALOC_GUID_AG1          , new CyPair<string,string>(GBLANALOC_NAME_AG1           , GBLANALOC_ABBR_AG1) },
                { GBLANALOC_GUID_AG2          , new CyPair<string,string>(GBLANALOC_NAME_AG2           , GBLANALOC_ABBR_AG2) },
                { GBLANALOC_GUID_AG3          , new CyPair<string,string>(GBLANALOC_NAME_AG3           , GBLANALOC_ABBR_AG3) },
                { GBLANALOC_GUID_AG4          , new CyPair<string,string>(GBLANALOC_NAME_AG4           , GBLANALOC_ABBR_AG4) },
                { GBLANALOC_GUID_AG5          , new CyPair<string,string>(GBLANALOC_NAME_AG5           , GBLANALOC_ABBR_AG5) },
                { GBLANALOC_GUID_AG6          , new CyPair<string,string>(GBLANALOC_NAME_AG6           , GBLANALOC_ABBR_AG6) },
                { GBLANALOC_GUID_AG7          , new CyPair<string,string>(GBLANALOC_NAME_AG7           , GBLANALOC_ABBR_AG7) },
                { GBLANALOC_GUID_abusL0      , new CyPair<string,string>(GBLANALOC_NAME_abusL0       , GBLANALOC_ABBR_abusL0) },
                { GBLANALOC_GUID_abusL1      , new CyPair<string,string>(GBLANALOC_NAME_abusL1       , GBLANALOC_ABBR_abusL1) },
                { GBLANALOC_GUID_abusL2      , new CyPair<string,string>(GBLANALOC_NAME_abusL2       , GBLANALOC_ABBR_abusL2) },
                { GBLANALOC_GUID_abusL3      , new CyPair<string,string>(GBLANALOC_NAME_abusL3       , GBLANALOC_ABBR_abusL3) },
                { GBLANALOC_GUID_abusR0      , new CyPair<string,string>(GBLANALOC_NAME_abusR0       , GBLANALOC_ABBR_abusR0) },
                { GBLANALOC_GUID_abusR1      , new CyPair<string,string>(GBLANALOC_NAME_abusR1       , GBLANALOC_ABBR_abusR1) },
                { GBLANALOC_GUID_abusR2      , new CyPair<string,string>(GBLANALOC_NAME_abusR2       , GBLANALOC_ABBR_abusR2) },
                { GBLANALOC_GUID_abusR3      , new CyPair<string,string>(GBLANALOC_NAME_abusR3       , GBLANALOC_ABBR_abusR3) },
                { GBLANALOC_GUID_abus0        , new CyPair<string,string>(GBLANALOC_NAME_abus0         , GBLANALOC_ABBR_abus0) },
                { GBLANALOC_GUID_abus1        , new CyPair<string,string>(GBLANALOC_NAME_abus1         , GBLANALOC_ABBR_abus1) },
                { GBLANALOC_GUID_abus2        , new CyPair<string,string>(GBLANALOC_NAME_abus2         , GBLANALOC_ABBR_abus2) },
                { GBLANALOC_GUID_abus3        , new CyPair<string,string>(GBLANALOC_NAME_abus3         , GBLANALOC_ABBR_abus3) },
            };
        }
    }
}
