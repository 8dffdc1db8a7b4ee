using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Common.Base;

namespace NorleNo.Common.ProjMgmt.CyKeilLic
{
    /// <summary>
    /// cykeillic: the Keil licence registration program that the Keil tool-chain plug-in starts.
    /// "-checkRegistered" only checks and answers with the exit code (10 and 15 make the plug-in
    /// open the dialog); with no argument (the plug-in's start-up launch) the dialog shows why it
    /// opened; "-isUser" (the user's menu command) opens it plainly.
    /// </summary>
    static class CyKeilLicApp
    {
        public const int EXIT_REGISTERED = 0;
        public const int EXIT_NOT_REGISTERED = 10;
        public const int EXIT_CANNOT_CHECK = 15;
        const string NOT_REGISTERED_REASON =
            "No Keil PK51 licence is installed on this computer. Register the compiler to build 8051 projects without the evaluation limits.";

        [STAThread]
        static int Main(string[] args)
        {
            List<string> argList = new List<string>(args);
            if (argList.Contains("-checkRegistered"))
            {
                return CheckRegistered();
            }
            using (CyApp app = CyApp.CreateDynamicAttendedApp(args))
            {
                Application.EnableVisualStyles();
                string reason = argList.Contains("-isUser") ? string.Empty : NOT_REGISTERED_REASON;
                using (CyKeilRegistrationDialog dialog = new CyKeilRegistrationDialog(new CyKeilDllLoader(), reason))
                {
                    Application.Run(dialog);
                }
            }
            return 0;
        }

        /// <summary>Registered when the Keil licence library lists at least one licensed product.</summary>
        static int CheckRegistered()
        {
            using (CyKeilDllLoader loader = new CyKeilDllLoader())
            {
                CyErr err;
                ICollection<CyKeilProductInfo> products = loader.GetAllProducts(out err);
                if (err.IsNotOk)
                {
                    Console.Error.WriteLine(err.Message);
                    return EXIT_CANNOT_CHECK;
                }
                return products.Count == 0 ? EXIT_NOT_REGISTERED : EXIT_REGISTERED;
            }
        }
    }
}
