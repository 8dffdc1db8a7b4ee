using System;
using System.Collections.Generic;

using NorleNo.Common;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Toolchains;

namespace NorleNo.Common.ProjMgmt.Toolchains.KeilPk51	//Keil 9.51
{
	/// <summary>
	/// PK51 9.51 toolchain: fixes its name, description and output folder, and resolves tool
	/// folders under the install location.
	/// </summary>
	public class CyDp8051Pk51LatestToolchain : CyDp8051Pk51ToolChain
	{
		public CyDp8051Pk51LatestToolchain(Guid guid) : base(TOOLCHAIN_NAME, OUTPUT_FOLDER, TOOLCHAIN_DESC, guid)
		{ }
		
		const string KEIL_TOOL_BINARIES_PATH = "import/keil/pk51/9.51/C51/BIN";
		
		public const string TOOLCHAIN_NAME = "DP8051 Keil 9.51";
        const string TOOLCHAIN_DESC = "Keil PK51 9.51 Platform";
        const string OUTPUT_FOLDER = "DP8051_Keil_951";

		public override IList<string> GetToolBinDirs(CyToolChainTool tool)
		{
			CyApp currentApp = CyApp.GetCurrentApp();
			string installLocation = currentApp.InstallLocation;
			
	    	string keilBinDirs;
			CyErr	err;
	    	keilBinDirs = currentApp.PathUtil.CreateCanonical(KEIL_TOOL_BINARIES_PATH, installLocation, out err);

			// The assembler also needs the PSoC3 bin folder, placed after the Keil folder; every
			// other tool gets only the Keil folder.
			if (CyToolChainTool.ASSEMBLER == tool)
			{
				string psoc3BinDir = CyExternalExecutables.PSOC3_BIN;
				return new string[] { keilBinDirs, psoc3BinDir };
			}

			return new string[] { keilBinDirs };
		}
		

	} //CyDp8051Pk51ToolChain
}
