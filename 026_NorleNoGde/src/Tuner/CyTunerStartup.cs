/*
 * Opens a component instance's tuner editor on its own STA thread and writes the values it returns
 * back into the schematic. TunerSetup finds the instance's tuner assembly and copies the
 * instance's active parameters into a CyTunerParams_v1. It passes them, with a commit callback, to
 * a startup routine. Both startup routines start _StartTuner, which loads the assembly into a
 * separate AppDomain through CyTunerAssemblyLoader and runs the tuner. When the tuner reports
 * success, _StartTuner calls the callback, and CommitTunerParams applies the result on the UI
 * thread as one undoable change.
 */
using System;
using System.Threading;

using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Extensions.Tuner;
using NorleNo.Framework;
using NorleNo.Gde.Common.Properties;

namespace NorleNo.Gde.Tuner
{
	public static class CyTunerStartup
	{
		/// <summary>
		/// Callback that receives a tuner's result; CommitTunerParams uses the instance GUID and
		/// the document file path to look both up again.
		/// </summary>
		public delegate void ParamCommit(string instId, string editorFile, CyTunerParams_v1 newParameters);

		/// <summary>
		/// Holds everything _StartTuner needs as one object, because ParameterizedThreadStart
		/// passes a single argument.
		/// </summary>
		class CyTunerStartData
		{
			public readonly string AssemblyPath;
			public readonly ICyTunerCommApi_v2 Communications;
            public readonly CyTunerParams_v1 Parameters;
			public string InstGuid;
			public string EditorPath;
			public ParamCommit CommitDelegate;
            /// <summary>
            /// Null on the interactive path; only StartTunerAutomation supplies a handshake.
            /// </summary>
            public readonly Gde.Common.CyTunerAutomationHandshake Handshake;

            public CyTunerStartData(string editor, string guid, string assemblyPath, ICyTunerCommApi_v2 comm, CyTunerParams_v1 parameters, Gde.Common.CyTunerAutomationHandshake handshake)
			{
				AssemblyPath = assemblyPath;
				Communications = comm;
                Parameters = parameters;
				EditorPath = editor;
				InstGuid = guid;
                Handshake = handshake;
			}
		};
        /// <summary>
        /// Created inside the tuner AppDomain and called from the tuner thread through a remoting
        /// proxy, so the tuner assembly is loaded into that domain and not the caller's.
        /// </summary>
        class CyTunerAssemblyLoader : MarshalByRefObject
        {
            CyTunerProviderBase_v1 m_tuner;
            /// <summary>
            /// Instantiates each concrete subclass of CyTunerProviderBase_v1 in the assembly,
            /// keeping the last one created; returns OK when one was kept and TunerNoClass when
            /// none was.
            /// </summary>
            public CyAutomation.CyAutoErr LoadTunerAssembly(string path)
            {
                try
                {
                    Type type = typeof(CyTunerProviderBase_v1);
                    System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFrom(path);
                    foreach (Type loadedType in assembly.GetTypes())
                    {
                        if ((loadedType.IsClass == true) && (loadedType.IsAbstract == false) && loadedType.IsSubclassOf(type))
                            m_tuner = (CyTunerProviderBase_v1)Activator.CreateInstance(loadedType);
                    }

                    return m_tuner != null ? CyAutomation.CyAutoErr.OK : new CyAutomation.CyAutoErr(ValleRixResource.TunerNoClass);
                }
                catch (System.Reflection.ReflectionTypeLoadException ex)
                {
                    // GetTypes fails as a whole when some types can't load, so the individual
                    // loader messages are joined, one per line, into the returned error.
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    foreach (Exception exSub in ex.LoaderExceptions)
                    {
                        sb.AppendLine(exSub.Message);
                    }
                    return new CyAutomation.CyAutoErr(ex, "Error loading {0}: {1}", path, sb.ToString());
                }
                catch (Exception ex)
                {
                    return new CyAutomation.CyAutoErr(ex, "Error loading {0}: {1}", path, ex);
                }
            }

            /// <summary>
            /// Returns true with the tuner's parameters only when the tuner's LaunchTuner reports
            /// success; otherwise newParameters stays null. A provider that is only v1 leaves
            /// tunerV2 null, so the v1 branch runs.
            /// </summary>
            internal bool LaunchTuner(CyTunerParams_v1 parameters, ICyTunerCommApi_v2 comm, Gde.Common.CyTunerAutomationHandshake handshake, out CyTunerParams_v1 newParameters, Gde.Common.CyTunerActive ActiveTuners)
            {
                bool ok = false;
                newParameters = null;
                CyTunerProviderBase_v2 tunerV2 = m_tuner as CyTunerProviderBase_v2;
                // The handshake receives the provider before the launch call; this is how
                // StartTunerAutomation's waiting call obtains it.
                if (handshake != null && tunerV2 != null)
                    handshake.TunerLoadedAndReadyForAutomation(tunerV2);

                // Registered for the length of the launch; the finally removes it even when the
                // tuner throws.
                ActiveTuners.AddTuner(tunerV2);
                try
                {
                    
                    if (tunerV2 != null && tunerV2.LaunchTuner(parameters, comm, CyTunerGUIMode_v1.PARAMETER_MODE))
                    {
                        newParameters = tunerV2.GetParameters();
                        ok = true;
                    }
                    else if (m_tuner != null && m_tuner.LaunchTuner(parameters, comm, CyTunerGUIMode_v1.PARAMETER_MODE))
                    {
                        newParameters = m_tuner.GetParameters();
                        ok = true;
                    }
                }
                finally
                {
                    ActiveTuners.RemoveTuner(tunerV2);
                }
                return ok;
            }

            /// <summary>
            /// A null lease keeps the remoting object alive until its AppDomain is unloaded, so the
            /// proxy is not disconnected while a tuner stays open.
            /// </summary>
            public override object InitializeLifetimeService()
            {
                return null;
            }
        }

		/// <summary>
		/// Returns once the tuner thread starts; setup errors are reported through the message
		/// manager, not returned.
		/// </summary>
		public static void StartTuner(CyInst tunerInst)
		{
			TunerSetup(tunerInst, StartTunerAsync);
		}

        /// <summary>
        /// Runs the same setup as StartTuner but waits for the tuner thread to hand over its
        /// provider, then wraps provider, communication object and thread. If TunerSetup fails
        /// before calling the delegate, both stay null in the wrapper.
        /// </summary>
        public static CyRsltOrErr<Gde.Schematic.CyAutoGdeTunerWrapper> StartTunerAutomation(CyInst tunerInst)
        {
            CyTunerProviderBase_v2 tunerRslt = null;
            Thread newThread = null;

            ICyTunerCommApi_v2 comm = new CyTunerComm();
            TunerSetup(tunerInst, delegate(string file, string guid, string assemblyPath, CyTunerParams_v1 parameters, ParamCommit paramCommitDelegate)
            {
                using (Gde.Common.CyTunerAutomationHandshake handshake = new Gde.Common.CyTunerAutomationHandshake())
                {
                    CyTunerStartData cyTunerStartData = new CyTunerStartData(file, guid, assemblyPath, comm, parameters, handshake);
                    cyTunerStartData.CommitDelegate = paramCommitDelegate;
                    
                    // The load request is prepared before the thread starts, and
                    // AcquireTunerForAutomation below then obtains the provider through it.
                    Gde.Common.ICyTunerLoading requestLoad = handshake.PrepareToLoadTuner();
                    newThread = CyBasic.CreateThreadWithInvariantCulture(new ParameterizedThreadStart(_StartTuner));
                    newThread.SetApartmentState(ApartmentState.STA);
                    newThread.Name = "Tuner";
                    newThread.Start(cyTunerStartData);

                    tunerRslt = requestLoad.AcquireTunerForAutomation();

                    // Pauses five seconds after the provider arrives, before the handshake is
                    // disposed at the end of the using block.
                    System.Threading.Thread.Sleep(5000);
                }
            });

            return new CyRsltOrErr<Gde.Schematic.CyAutoGdeTunerWrapper>(new Gde.Schematic.CyAutoGdeTunerWrapper(tunerRslt, comm as CyTunerComm, newThread));
        }

        /// <summary>
        /// Nothing is returned or joined; the thread owns the start data and a new communication
        /// object.
        /// </summary>
        static void StartTunerAsync(string file, string guid, string assemblyPath, CyTunerParams_v1 parameters, ParamCommit paramCommitDelegate)
        {
            ICyTunerCommApi_v2 comm = new CyTunerComm();
            
            CyTunerStartData cyTunerStartData = new CyTunerStartData(file, guid, assemblyPath, comm, parameters, null);
            cyTunerStartData.CommitDelegate = paramCommitDelegate;
            
            Thread newThread = CyBasic.CreateThreadWithInvariantCulture(new ParameterizedThreadStart(_StartTuner));
            // The apartment state must be set before Start, and Windows Forms UI on this thread
            // needs STA.
            newThread.SetApartmentState(ApartmentState.STA);
            newThread.Name = "Tuner";
            newThread.Start(cyTunerStartData);
        }

        /// <summary>
        /// Any failure, including an exception thrown by startup, is kept in err and reported once
        /// at the end instead of being thrown.
        /// </summary>
        static void TunerSetup(CyInst tunerInst, Action<string, string, string, CyTunerParams_v1, ParamCommit> startup)
		{
			CyErr err = CyErr.Ok;
            if (tunerInst != null && tunerInst.Host != null)
            {
                NorleNo.Common.ProjMgmt.Library.CyComponentMaster cm = tunerInst.Host.ComponentManager.Library.GetComponentMaster(tunerInst.ComponentName, tunerInst.Host.ComponentSelector);
                if (cm != null)
                {
                    string assemblyPath = cm.GetFileName(NorleNo.Common.ProjMgmt.Model.CyComponentRepTypeEnum.REP_TUNER);
                    // CyFile.Exists fills err, but a false result replaces it with
                    // TunerFileNotFound naming the path.
                    if (assemblyPath != null && CyFile.Exists(assemblyPath, out err))
                    {
                        try
                        {
                            CyTunerParams_v1 parameters = new CyTunerParams_v1();
                            // Each active parameter is passed as its string value under its
                            // canonical name, the key CommitTunerParams later merges by.
                            foreach (CyParam param in tunerInst.ActiveParams.Params)
                            {
                                parameters.SetParameter(param.CanonicalName, param.ValueAsString);
                            }

                            ParamCommit paramCommitDelegate = new ParamCommit(CommitTunerParams);

                            string guid = tunerInst.InstGuid;
                            startup(tunerInst.Host.FileName, guid, assemblyPath, parameters, paramCommitDelegate);
                        }
                        catch (Exception e)
                        {
                            err = new CyErr(e);
                        }
                    }
                    else
                    {
                        err = new CyErr(string.Format(ValleRixResource.TunerFileNotFound, assemblyPath));
                    }
                }
                else
                {
                    err = new CyErr(ValleRixResource.TunerNullItem);
                }
            }
            else
            {
                err = new CyErr(ValleRixResource.TunerNullItem);
            }

            if (err.IsNotOk)
            {
                CyStsMsgMgr msg = CyApp.GetCurrentApp().MessageManager;
                string instanceName = tunerInst != null ? tunerInst.GetUserGivenName() : "null";
                gde.TunerCannotBeLoaded(msg, instanceName, err.Message);
            }
		}

		/// <summary>
		/// Thread body for both startup paths: load, run, commit, disconnect, and unload the tuner
		/// domain in every case.
		/// </summary>
		static void _StartTuner(object data)
		{
            AppDomain tunerDomain = null;
            Gde.Common.CyTunerActive ActiveTuners = Gde.Common.ValleRixPlugin.GetAppPlugin().ActiveTuners;
			try
			{
				CyTunerStartData tunerData = (CyTunerStartData)data;
                Type LastUsedType = typeof(CyTunerAssemblyLoader);
                AppDomain CurrentDomain = AppDomain.CurrentDomain;
                // The new domain reuses the current domain's evidence and setup information.
                tunerDomain = AppDomain.CreateDomain("Tuner AppDomain", CurrentDomain.Evidence, CurrentDomain.SetupInformation);
                // Creates the loader from its own assembly inside the new domain and unwraps a
                // proxy, so its calls run in the tuner domain.
                CyTunerAssemblyLoader loader = (CyTunerAssemblyLoader)tunerDomain.CreateInstanceAndUnwrap(LastUsedType.Assembly.FullName, LastUsedType.FullName);
                CyAutomation.CyAutoErr errLoad = loader.LoadTunerAssembly(tunerData.AssemblyPath);
                if (errLoad.IsOk)
                {
                    CyTunerParams_v1 newParameters;
                    if (loader.LaunchTuner(tunerData.Parameters, tunerData.Communications, tunerData.Handshake, out newParameters, ActiveTuners))
                    {
                        // Runs on the tuner thread; CommitTunerParams moves itself to the UI
                        // thread.
                        tunerData.CommitDelegate(tunerData.InstGuid, tunerData.EditorPath, newParameters);
                    }
                }
                else
                {
                    System.Windows.Forms.MessageBox.Show(errLoad.Message, CyCmBaseResources.error);
                }

                // Reached after both the success and load-failure branches, but skipped when an
                // exception jumps to the catch.
                tunerData.Communications.Disconnect();
			}
			catch (Exception e)
			{
                new CyRsltOrErr<CyTunerProviderBase_v1>(new CyErr("Unable to start tuner: " + e.Message));
                CyApp.CurrentMsgMgr.WriteLine(e.ToString());
                System.Windows.Forms.MessageBox.Show(string.Format(ValleRixResource.TunerCrash, e.Message), CyCmBaseResources.error);
            }
            finally
            {
                if (tunerDomain != null)
                {
                    // Unload errors are swallowed so a failed unload does not throw out of the
                    // thread body.
                    try { AppDomain.Unload(tunerDomain); }
                    catch (Exception) { }
                }
            }
        }

		/// <summary>
		/// Applies a tuner result to the instance with GUID instId in the schematic at editorPath,
		/// opening that file when it is not already open.
		/// </summary>
		static void CommitTunerParams(string instId, string editorPath, CyTunerParams_v1 newParameters)
		{
			CyApp app = CyApp.GetCurrentApp();
			if (app == null || app.AppForm == null)
			{
				System.Windows.Forms.MessageBox.Show(ValleRixResource.TunerCannotSave);
			}
            // From the tuner thread it posts itself to the UI thread and returns at once; the
            // posted call does the work.
            if (app.InvokeRequired)
            {
                app.BeginInvoke(new ParamCommit(CommitTunerParams), new object[] { instId, editorPath, newParameters } );

                return;
            }

			CyErr err;
			CyDocumentManager docMgr = NorleNoFramework.MainFramework.DocumentManager;
			ICyDocument doc;
			
            docMgr.TryGetDocument(editorPath, out doc);
			if (doc == null)
			{
                docMgr.OpenFile(editorPath, out err);
				// If opening fails, the error is reported and the second lookup still runs; a null
				// doc then skips the update.
				if (err.IsNotOk)
				{
                    gde.ErrorOpeningFile(CyApp.CurrentMsgMgr, editorPath, err.Message);
				}
                docMgr.TryGetDocument(editorPath, out doc);
			}
			// A non-schematic document, or an instance no longer found by GUID, leaves the model
			// untouched.
			NorleNo.Gde.Schematic.CySchematicDocument schematicDoc = doc as NorleNo.Gde.Schematic.CySchematicDocument;
			if (schematicDoc != null)
			{
				CySchematic model = schematicDoc.Model;
				CyInst inst = model.GetInstByGuid(instId);
				if (inst != null)
				{
                    // The scope groups the undo record and the change into one step; PushModify
                    // records the instance before it is modified.
                    using (Gde.Common.ValleRixSessionScope scope = Gde.Common.ValleRixSessionScope.Create(schematicDoc.UndoStack, schematicDoc.ActiveEditor.UndoHelper))
					{
						schematicDoc.UndoStack.PushModify(inst, schematicDoc.ActiveEditor.UndoHelper);
						CyParamSet parms = new CyParamSet();
						// Converts the tuner's string values into typed parameters using the
						// instance's parameter definitions.
						parms.Import(newParameters, inst.SharedMaster.ParamDefSet, inst.GetUserGivenName());
						// The tuner hands back only the parameters it writes; the instance keeps the others.
						foreach (CyParam param in inst.ActiveParams.Params)
						{
							if (parms[param.CanonicalName] == null)
							{
								param.DeepCopy(parms);
							}
						}
                        CyEditorInstBindContext context = new CyEditorInstBindContext(inst.Host);
                        // Replaces the instance's parameters with the merged set, then refreshes
                        // the model and its connections so the schematic shows the new values.
                        inst.pvt_SetParams(parms, context, true);
						model.MakeAllUpToDate(schematicDoc);
						model.MakeConnUpToDate();
					}
				}
			}
		}
	}
}
