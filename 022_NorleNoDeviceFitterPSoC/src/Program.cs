using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC
{
    public static class Program
    {
        public static int UnittestMain(string[] args, params CyMessageArbitrationArg[] arbitrationArgs)
        {
            return UnittestMain(args, false, true, false, arbitrationArgs);    
        }
        
        public static int UnittestMain(string[] args, bool doAssert, bool dispMsgs, params CyMessageArbitrationArg[] arbitrationArgs)
        {
            return UnittestMain(args, doAssert, dispMsgs, false, arbitrationArgs);
        }
        
        /// <summary>
        /// Every arbitration argument gets a disposable that lives until the run finishes, so the
        /// arbitration holds only for this one fitter run.
        /// </summary>
        public static int UnittestMain(string[] args, bool doAssert, bool dispMsgs, bool allDevices, params CyMessageArbitrationArg[] arbitrationArgs)
        {
			// The array is sized before the app exists so the finally block can dispose exactly as
			// many entries as were filled.
			IDisposable[] disps = new IDisposable[arbitrationArgs.Length];
            CyAppFeatureCfg[] featCfgs = null; 
            // A null feature list is passed unless all devices are requested.
            if (allDevices)
                featCfgs = new CyAppFeatureCfg[] { CyAppFeatureCfg.AllDevices };
            using (CyApp myApp = CyApp.CreateUnitTestApp(args, doAssert, dispMsgs, featCfgs))
            {
				for (int i = 0; i < disps.Length; i++)
					disps[i] = myApp.MessageManager.MessageArbitration(arbitrationArgs[i].Option, arbitrationArgs[i].MessageID);

				try
				{
					return InternalRun(myApp, myApp.CommandLineArgs);
				}
				finally
				{
					// Runs even when InternalRun throws, so the message arbitration set up above
					// never outlives the run.
					for (int i = 0; i < disps.Length; i++)
						disps[i].Dispose();
				}
            }
        }


        [STAThread]
        public static int Main(string[] args)
        {
            // The app data path argument must be added before the app is created, because the app
            // reads its command line at creation.
            args = CyApp.AddAppDataPathArg(args,"PSoC Creator");
            int retVal = 0;
            // To avoid having the application (esp. since the GUI thread holds the design server)
            // be attached to the project (i.e. owned by the project), the dispose MUST
            // get called to clean up all the resources that were allocated/instantiated
            // prior to the program returning
            using (CyApp myApp = CyApp.CreateConsoleUnattendedApp(args, new CyAppFeatureCfg[0]))
            {
                retVal = InternalRun(myApp, myApp.CommandLineArgs);
            }
        	return retVal;
        }

		/// <summary>
		/// Returns 0 on success and 1 on any failure, whether from the run's error id, an
		/// exception, or errors logged to the fitter message manager.
		/// </summary>
		private static int InternalRun(CyApp myApp, IList<String> args)
        {
			int retVal = 0;

            // catch all exception, an exception thrown in this function
            // can only be thrown in very exceptional situation
            //  Example: Index out of bounds, bad memory allocation, very rare cases
            //  by catching here, we don't have to worry about (too much) code
            //  that could throw exceptions since they leave the PROGRAM in an
            //  unstable state.

            try
            {
				// NOTE: Purposefully taking time to load the plugins here,
				// so that we can get detailed timing of the entire fitter
				DateTime start = DateTime.UtcNow;
			    // Plugin loading is timed apart from the run and the time is passed on, so fitter
			    // timing reports cover the whole job.
			    SellaNia.LoadPlugins();
                TimeSpan loadPluginTime = DateTime.UtcNow.Subtract(start);
				
                retVal = SellaNia.Run(args, loadPluginTime).ErrorId;
            }
            catch (Exception ex)
            {
                bse.InternalError(CyFitter.DsFitMsgMgr, myApp.ExecutableName, ex.Message);
                CyFitter.DsFitMsgMgr.WriteLine(ex.ToString());
                // Any exception becomes a nonzero result, so the failure path below always runs.
                retVal++;
            }

            // return non-zero value on error
            if (retVal != 0 || CyFitter.DsFitMsgMgr.ErrorCount > 0)
            {
				/// THIS LINE IS *NOT* REDUNDANT, and it doesn't just exist
				///    because of some stupid/silly CHE check
				///  The general rule of thumb is that we output this output BEFORE we
				///  HAVE OUTPUT ON STDERR. 

                fit.ProgramFailed(CyFitter.DsFitMsgMgr, myApp.ExecutableName);
                // Every failure yields 1, whatever error id or count caused it.
                return 1;
            }

            return 0;
        }
    }
}
