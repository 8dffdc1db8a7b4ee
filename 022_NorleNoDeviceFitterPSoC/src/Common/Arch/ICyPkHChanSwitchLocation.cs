/*
 * Locates a switch by a side byte and a column byte; the Guid attribute fixes the interface's COM
 * identity.
 */
using System;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;


namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    [CyTypeMapper]
    [Guid("5486FDCE-DC66-4d2a-86E0-E10B52F694B6")]
	interface ICyPkHChanSwitchLocation
	{
		byte Side { get; }
		byte ColId { get; }
    }
}
