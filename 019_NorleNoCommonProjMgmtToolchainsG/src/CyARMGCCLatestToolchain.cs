using System;
using System.Collections.Generic;
using NorleNo.Common.Base;

namespace NorleNo.Common.ProjMgmt.Toolchains.GnuArmShipped
{
    public class CyARMGCCLatestToolchain : CyArmGccGenericToolChain
    {
        /// <summary>
        /// Resolved against the IDE install location, so the trailing backslash marks it as a
        /// folder rather than a file.
        /// </summary>
        const string SRC_PATH = @"import\gnu\arm\5.4.1\bin\";
        public const string TOOLCHAIN_NAME = "ARM GCC 5.4-2016-q2-update";
        private const string TOOLCHAIN_DESC = "ARM GNU 5.4-2016-q2-update Platform";
        const string OUTPUT_FOLDER = "ARM_GCC_541";

        internal CyARMGCCLatestToolchain(Guid guid) : base(TOOLCHAIN_NAME, OUTPUT_FOLDER, TOOLCHAIN_DESC, guid)
        { }

        /// <summary>
        /// Every tool of this toolchain gets the same single bin folder, whatever the tool argument
        /// is.
        /// </summary>
        public override IList<string> GetToolBinDirs(CyToolChainTool tool)
        {
            CyApp app = CyApp.GetCurrentApp();
            string installLocation = app.InstallLocation;
            CyPathUtil pathUtil = app.PathUtil;
            CyErr err;

            // SRC_PATH is relative to the install location
            string pathToolchain;
            // The error from canonicalisation is not checked, so the returned list always holds
            // exactly one entry.
            pathToolchain = pathUtil.CreateCanonical(SRC_PATH, installLocation, out err);

            return new string[] { pathToolchain };
        }
    }
}
