/*
 * Builds the mapped CyComp for a given rtlComp, using the mapper passed in.
 */
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapper;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
	interface ICyMappable
	{
		CyComp CreateMappedComp(CyPkMapInternal mapper, CyComp rtlComp);
	}
}
