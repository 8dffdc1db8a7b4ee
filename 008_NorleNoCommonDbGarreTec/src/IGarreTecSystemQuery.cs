/*
 * System settings: pin supply voltages as string-decimal pairs per key, Vdda and system reference
 * as doubles, and a CyDocLoc per entry key.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    public interface IGarreTecSystemQuery
    {
        IDictionary<string, CyPair<string, decimal>> GetPinSupplyVoltages();
        double GetVoltageConfigurationVdda();
        double GetVoltageConfigurationSystemReference();
        CyDocLoc CreateDocLoc(string entryKey);
    }
}
