/*
 * Defines the 8051 toolchain that uses the bundled 9.51 tools. It passes the name, description and
 * output folder to the base toolchain and resolves the bundled binary and include folders under
 * the install location. For the code editor, it supplies predefined macros, keyword rewrites and
 * the system include path, so that C51 sources can be parsed.
 */
using System;
using System.Collections.Generic;

using NorleNo.Common;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Toolchains;

namespace NorleNo.Common.ProjMgmt.Toolchains.KeilPk51	//Keil 9.51
{
	public class CyDp8051Pk51LatestToolchain : CyDp8051Pk51ToolChain, ICyCodeEditorToolchainInfo
	{
		public CyDp8051Pk51LatestToolchain(Guid guid) : base(TOOLCHAIN_NAME, OUTPUT_FOLDER, TOOLCHAIN_DESC, guid)
		{ }
		
		/// <summary>
		/// Both paths are relative to the install location and are resolved with CreateCanonical.
		/// </summary>
		const string KEIL_TOOL_BINARIES_PATH = "import/keil/pk51/9.51/C51/BIN";
		const string KEIL_TOOL_INCLUDE_PATH = "import/keil/pk51/9.51/C51/INC";
		
		public const string TOOLCHAIN_NAME = "DP8051 Keil 9.51";
        const string TOOLCHAIN_DESC = "Keil PK51 9.51 Platform";
        const string OUTPUT_FOLDER = "DP8051_Keil_951";

		public override IList<string> GetToolBinDirs(CyToolChainTool tool)
		{
			CyApp currentApp = CyApp.GetCurrentApp();
			string installLocation = currentApp.InstallLocation;
			
	    	string keilBinDirs;
			CyErr	err;
	    	// The error from CreateCanonical is not checked, so the resolved path is used as is.
	    	keilBinDirs = currentApp.PathUtil.CreateCanonical(KEIL_TOOL_BINARIES_PATH, installLocation, out err);

			// The assembler also gets the external binary folder, listed after the toolchain's
			// own.
			if (CyToolChainTool.ASSEMBLER == tool)
			{
				string psoc3BinDir = CyExternalExecutables.PSOC3_BIN;
				return new string[] { keilBinDirs, psoc3BinDir };
			}

			return new string[] { keilBinDirs };
		}

		/// <summary>
		/// The generic name has no version suffix, unlike TOOLCHAIN_NAME.
		/// </summary>
		public string GenericName { get { return "DP8051_Keil"; } }

		// C51 compiles C90.
		public bool SupportsC99 { get { return false; } }

		/// <summary>C51's own macros (version 9.51, small memory model) and the standard ones it keeps.</summary>
		public IDictionary<string, string> GetDefines()
		{
			// __DATE__, __FILE__, __LINE__ and __TIME__ are declared with empty values; only the
			// first three macros carry numbers.
			return new Dictionary<string, string>
			{
				{ "__C51__", "951" }, { "__MODEL__", "0" }, { "__STDC__", "1" },
				{ "__DATE__", "" }, { "__FILE__", "" }, { "__LINE__", "" }, { "__TIME__", "" }
			};
		}

		/// <summary>C51's keywords as clang reads them: memory types, models and reentrant vanish; bit and SFR types are integers.</summary>
		public IEnumerable<KeyValuePair<string, string>> GetCustomKeywords()
		{
			// For example, "xdata int buf;" reads as "int buf;", "sbit P1_0" as "unsigned char
			// P1_0", and "sfr16 T2" as "unsigned short T2".
			foreach (string word in new[] { "code", "data", "idata", "xdata", "pdata", "bdata", "small", "compact", "large", "reentrant" })
				yield return new KeyValuePair<string, string>(word, null);
			foreach (string word in new[] { "bit", "sbit", "sfr" })
				yield return new KeyValuePair<string, string>(word, "unsigned char");
			yield return new KeyValuePair<string, string>("sfr16", "unsigned short");
		}

		public IEnumerable<string> GetSystemIncludePaths()
		{
			CyApp currentApp = CyApp.GetCurrentApp();
			CyErr err;
			// Yields a single path, and the resolution error is not checked.
			yield return currentApp.PathUtil.CreateCanonical(KEIL_TOOL_INCLUDE_PATH, currentApp.InstallLocation, out err);
		}
		

	} //CyDp8051Pk51ToolChain
}
