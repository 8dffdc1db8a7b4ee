/*
 * Satisfies ICyPlaceAndRoute for a design with no analog routing, so callers can run the usual
 * place, route and generate sequence: Place and Route do nothing and report success. Generate
 * always builds a results database from six new, empty dictionaries. CodeGen is always null, so
 * callers must check it before using it.
 */
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
	/// <summary>
	/// Null implementation of ICyPlaceAndRoute for store when no analog routing manager exists.
	/// </summary>
	internal class CyPkNoAnalogMgr : ICyPlaceAndRoute 
	{
        #region ICyPlaceAndRoute Members

        bool ICyPlaceAndRoute.Place()
        {
            return true;
        }

        bool ICyPlaceAndRoute.Route()
        {
            return true;
        }

        /// <summary>
        /// The error flag is not read, so the result is the same either way.
        /// </summary>
        bool ICyPlaceAndRoute.Generate(bool writeMinimumDataDueToErrors, out CyAnalogRoutingResultsDB routingDB)
        {
            routingDB = new CyPkAnalogResultsDB(new CyDictionary<string, CyVector<CyADVentName>>(),
                                                new CyDictionary<string, string>(),
                                                new CyDictionary<string, string>(),
                                                new CyDictionary<string, CyADVentMuxInfo>(),
                                                new CyDictionary<string, CyPkLocation>(),
                                                new CyDictionary<CyPkLocation, string>());
            return true;
        }

        ICyAnalogCodeGen ICyPlaceAndRoute.CodeGen
        {
            get
            {
                return null;
            }
        }

        #endregion
    }
}
