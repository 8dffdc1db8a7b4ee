/*
 * Provides the PSoC 4 GDB backend on top of the ARM GDB backend, using its own hardware
 * description and helper executable name. It derives the reset vector address from the program's
 * symbols and runs the shared PSoC session setup before the base session start.
 */
namespace NorleNo.PSoC.Debugger.PSoC4
{
	public class CyPSoC4Backend : NorleNo.Common.Debugger.ARM.CyArmGdbBackend
	{
		private const string START_SYMBOL = "Reset";
		private const string EXE_STUB = "callelor.exe";

		public CyPSoC4Backend()
			: base(new CyPSoC4Hardware(), EXE_STUB)
		{
		}

		public override string Name
		{
			get { return "PSoC4_GDB"; }
		}

		protected override ulong ResetVectorAddr
		{
			get
			{
				ulong defaultVal = 0xC0;
				// Try to find the entry point for the reset handler
				foreach( NorleNo.Common.Debugger.CyDebugSymbolData sym in base.ProgramData.Symbols)
				{
					if( sym.Name == START_SYMBOL )
					{
						// Clearing bit 0 drops the ARM Thumb bit, so 0x1C1 becomes 0x1C0. The
						// address of the instruction found at +2, or else +4, is returned; if
						// neither exists, the symbol's own address is kept.
						defaultVal = sym.Addr & 0xFFFFFFFE;
						var asm = base.ProgramData[defaultVal + 2];
						if( asm == null )
						{
							asm = base.ProgramData[defaultVal + 2 + 2];
						}
						if( asm == null )
						{
							break;
						}
						defaultVal = asm.Address;
						break;
					}
				}
				return defaultVal;
			}
		}

		public override NorleNo.Common.Base.CyErr StartSession(NorleNo.Common.Debugger.Extensions.Debugger.ICySupportedTarget device, bool reprogrammed, string debugFile, System.Collections.Generic.IEnumerable<string> sourcePaths)
		{
			NorleNo.Common.Base.CyErr err = CyPsocBackend.StartSession(device, null);
			if (err.IsOk)
			{
				err = base.StartSession(device, reprogrammed, debugFile, sourcePaths);
			}
			return err;
		}
	}
}
