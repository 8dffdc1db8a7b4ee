// Written from its callers (part 033's MFT model): the automation category of the FM multi-function timers.
// Only the members the callers use.
using System.Collections.Generic;

namespace NorleNo.CyAutomation
{
    /// <summary>A configuration block of one multi-function timer.</summary>
    public enum CyAutoDwrCategoryMftConfig
    {
        Frt0, Frt1, Frt2,
        Ocu0, Ocu1, Ocu2, Ocu3, Ocu4, Ocu5,
        Icu0, Icu1, Icu2, Icu3,
        Adcmp0, Adcmp1, Adcmp2, Adcmp3, Adcmp4, Adcmp5,
        Wfg0, Wfg1, Wfg2,
        Nzcl,
    }

    /// <summary>The multi-function timers' settings, by timer, block and property display name.</summary>
    public interface ICyAutoDwrCategoryMft : ICyAutoDwrCategory
    {
        uint MftCount { get; }
        CyAutoErr GetValue(uint mft, CyAutoDwrCategoryMftConfig configBlock, string propertyDisplayName, out string value);
        CyAutoErr SetValue(uint mft, CyAutoDwrCategoryMftConfig configBlock, string propertyDisplayName, string value);
        CyAutoErr GetLegalValues(uint mft, CyAutoDwrCategoryMftConfig configBlock, string propertyDisplayName,
            out IEnumerable<string> legalValues);
        CyAutoErr ResetToDefaults(uint mft, CyAutoDwrCategoryMftConfig configBlock);
    }
}
