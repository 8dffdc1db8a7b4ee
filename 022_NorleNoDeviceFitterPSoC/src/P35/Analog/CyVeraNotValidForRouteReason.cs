using System;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
	/// <summary>
	/// This allows bit testing for a virtual analog edge.  The current fitter code (3.20 at time of writing)
	/// tests node via virtualAnalogEdge.Sides()) and expects a legal edge except for a router of type
	/// E_EDGE_AMUXBUS_(RIGHT or LEFT).  This extension is to allow edges to exists in the tree for timing 
	/// reporting when they are not route blockers.  Otherwise, the timing path to the edge is dangling.
	/// </summary>
	[Flags]
    internal enum CyVeraNotValidForRouteReason
	{
		/// <summary>
		/// A valid edge with nothing in it.
		/// </summary>
		None = 0,
		
		/// <summary>
		/// general containment reason, when only a single reason
		/// applies, and nothing else... use this (not const string).
		/// </summary>
		CONTAINS_CELL = 0x0001,
		
		/// <summary>
		/// virtual edge is a dead end due to some reservation.
		/// </summary>
		RESERVED_RESOURCE = 0x0002,

		/// <summary>
		/// virtual edge does not allow user .
		/// </summary>
		USER_DISALLOW = 0x0004,

		/// <summary>
		/// only one vIDAC is allowed dropped (placed), others trimmed after bit streaming.
		/// </summary>
		ONE_VIDAC_PLACED = 0x0008,

		/// <summary>
		/// neither end of this edge has vDAC Drive on any signal
		/// </summary>
		SCCT_DRIVE_OUT = 0x0010,
		
		/// <summary>
		/// there is already an input connected that does not inherit vref
		/// at timing reporting time as it is not flat text for tracability this is
		/// set in the box when adding the cell to a box (or clearing) to keep it
		/// separate from other output edge status
		/// </summary>
		SAR_INPUT = 0x0020,
		
		/// <summary>
		/// Two DAC drives are present at that switch and something has to be in the way.
		/// </summary>
		VREF_DRIVE_OUT = 0x0040,

		/// <summary>
		/// VDDA or VDDA 2 is not being used - pin is reserved for other related GPIO - should not be used.
		/// </summary>
		VDDA_VDDA2_UNUSED = 0x0080,

		/// <summary>
		/// Pins used for opamps are preperty input via opamps/comparators
		/// must declare these to keep outputs from being landed on the pin.
		/// </summary>
		IO_BURN_OPAMP = 0x0100,

		/// <summary>
		/// Pins used for CY_MHZ_OSCILLATOR - 24 MHz - must declare these to keep outputs from being landed on the pin.
		/// </summary>
		IO_BURN_MHZ_OSCILLATOR = 0x0200,

		/// <summary>
		/// Pins used for CY_KHZ_OSCILLATOR - 32 KHz - must declare these to keep outputs from being landed on the pin.
		/// </summary>
		IO_BURN_KHZ_OSCILLATOR = 0x0400,

		/// <summary>
		/// Pins used for Extarnal Reset can not be declare - must declare these to keep outputs from being landed on the pin.
		/// </summary>
		IO_BURN_XRES = 0x0800,

		/// <summary>
		/// Pins used for USB should not be used - must declare these to keep outputs from being landed on the pin.
		/// </summary>
		IO_BURN_USB = 0x1000,

		/// <summary>
		/// Pins used for SWD should not be used - must declare these to keep outputs from being landed on the pin.
		/// </summary>
		IO_BURN_SWD_DEBUG = 0x2000,

		/// <summary>
		/// If there analog switches and the tms or tck pins on tje Buses these should not be used - must declare these to keep outputs from being landed on the pin.
		/// </summary>
		IO_BURN_JTAG_DEBUG = 0x4000,

		/// <summary>
		/// Bit 15, 0x8000; each reason holds one bit, so any new reason needs a new power of two.
		/// </summary>
		IO_BURN_TRACK_JUMP = 0x8000,

		/// <summary>
		/// if trace was in use and pins should not be used - must declare these to keep outputs from being landed on the pin.
		/// </summary>
		IO_BURN_TRACE_ENABLED = 0x00010000,
		
		/// <summary>
		/// Pins used for this should not be used - must declare these to keep outputs from being landed on the pin.
		/// </summary>
		IO_BURN_EXT_CLK_ENABLED = 0x00020000,

		/// <summary>
		/// Pins that are used to wire a set of pins that were labeled for a different fucntion in silicon must not be used
		/// as general purpose analog busses any more.
		/// </summary>
		IO_BURN_LOCKED_ANALOG_ROUTE = 0x00040000,
	}
}
