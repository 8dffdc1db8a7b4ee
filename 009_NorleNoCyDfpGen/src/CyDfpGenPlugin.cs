using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using NorleNo.Common.Base;
using NorleNo.CyAutomation;
using NorleNo.Common.ProjMgmt.IDE.CmsisPack;
using NorleNo.Framework;

namespace NorleNo.CyDfpGen
{
    /// <summary>
    /// Automation plug-in that turns every visible, valid kit in the kit browser into pack examples
    /// and then builds one pack. Kits accumulate in m_kits across ProcessKits, so Execute is meant
    /// to run once per plug-in instance; a second run would add the same kits again.
    /// </summary>
    class CyDfpGenPlugin : MarshalByRefObject, ICyAutoPlugin
    {
        //==============================================
        //  USER MANUAL
        //
        // Summary
        // --------------------------------------------
        // CyDfpGenPlugin is a plug-in for DFP is a tool 
        // that creates CMSIS-DFP device family packs. 
        //
        // The common scenario to use DFP tool:
        // Place the wanted examples in the Kit Browser
        // and run the tool.
        //
        // The result of the tool's activity will be:
        // The pdsc file that contains information that needed 
        // to create the pack 
        // and
        // The pack itself.
        // 
        // The pack file will be located in 
        // desktop\[pack name].pack
        //
        // The example workspaces will be located in
        // the Examples subfolder of the pack working directory.
        //
        // Navigating through the script:
        // ---------------------------------------------
        // The method that needs attention  is Execute.
        // It calls other methods along it's execution.
        //
        //--------------------------------------------------------------------
        // As all the ICyAutoPlugin classes, the inherited entry points 
        // for plugins are Execute, Cleanup and Initialize.
        //
        //===============================================
        #region Data Members


        readonly List<CyDfpKit> m_kits = new List<CyDfpKit>();
     
        #region Private Members
        /// <summary>
        /// Allows easy access to shared data through an "autonamed variable".
        /// </summary>
        private CyDfpSharedData Shared
        {
            get
            {
                // Lazy fetch from the AppDomain slot. If nothing was stored there this stays null
                // and is fetched again on every access, so any member call on the result throws
                // NullReferenceException.
                if ( null == m_shared )
                {
                    m_shared = GetSharedData();
                }
                return ( m_shared );
            }
        }
        private CyDfpSharedData m_shared;

        #endregion


        #endregion
        #region ICyAutoPlugin Members

        /// <summary>
        ///  Called when associated script's 'Initialize' toolbar button is clicked.
        ///  Initializes the plug-in after creation.
        /// </summary>
        public void Initialize( ICyAutoAppInit init )
        {
            // Every status prompt raised by the tool during this run is routed to
            // StatusMessageHandler, so unattended runs never block on a dialog.
            init.StatusMessageManager.SetStatusMsgHandler( StatusMessageHandler );
        }

        /// <summary>
        /// We use this method to send provide answers to expected 
        /// questions that pop up during the execution of the Kit project.
        /// And to send the messages (warning or error messages) that
        /// found in the debug options.
        /// </summary>
        /// <param name="info">
        /// A class containing the following information:
        /// string info.MessageID		- ID used for sorting and response handling
        /// string info.MessageModule	- Module associated with this message
        /// string info.Description		- primary message text to show user
        /// string[] info.Details		- more detailed message text
        /// CyAutoStsMsgResponseType info.ResponseType
        /// </param>
        /// <returns> A CyAutoStsMsgResponse </returns>
        private CyAutoStsMsgResponse StatusMessageHandler( CyAutoStsMsgInfo info )
        {
            // Recognized message codes
            #region StatusMessageHandler Codes
            //
            //
            // prj.M0213
            //
            // This message shows when the tool tries to check if the design needs migration
            // Stated in the Known Tool Limitations document: 
            //      Kit design projects will not be migrated from pre-3.1 project formats. 
            //
            // prj.M0262 
            //
            // This message pops up when we try to close the project
            // The problem was stated in the Known Tool Limitations document.
            //
            // prj.M0039
            // This message pops up when the design import a schematic component 
            // from an old kit. Stated in the Known Tool Limitations document.
            //
            // fmk.M0008
            // This message pops up when there is a request for application restart. 
            // One of the scenarios is the arising of the prj.M0039 message.
            //
            // pft.M0114
            // pops up while creating a pack
            //

            #endregion

            string id = info.MessageID;
            // The tool reports the module and the ID separately. They are joined as "module.id"
            // (for example "prj" and "M0262" give "prj.M0262") to match the case labels below and
            // the keys of preset responses.
            string module = info.MessageModule;
            string msg = info.Description;
            List<string> details = info.Details;
            CyAutoStsMsgResponseType ssType = info.ResponseType;

            string messageID = module + "." + id;
            
            // Check if we've been preset with an answer for any/all messages, then that 
            // has precedence over anything else.
            CyAutoStsMsgResponse retVal = Shared.GetUserResponse( messageID );
            // A preset answer from the shared data overrides every hard-coded answer below; only
            // NoAnswer falls through to the switch.
            if ( retVal == CyAutoStsMsgResponse.NoAnswer )
            {
                // No answer preset. Act depending on message ID:
                string s;
                switch ( messageID )
                {
                    // The next message codes indicate questions that come
                    // up often from kit projects.  I'm just going to answer
                    // these questions as per simplest route for normal kit creation.

                    case "pft.M0114":  // "Export to PSoC Creator Library...-Y/N"
                        // Respond "OK" (Export of DFP projects 
                        // is not performed by this tool!) 
                        retVal = CyAutoStsMsgResponse.OK;
                        break;
                    case "prj.M0213":  
                        // CMSIS-PACK only works with V3.2 Designs (which only exist on 3.2),
                        // So if a design tries to migrate, that would be an error.
                        retVal = CyAutoStsMsgResponse.Yes;
                        break;

                    case "prj.M0262":
                        // "Project is currently in use by the build system. Continue?"  - Always Yes
                        retVal = CyAutoStsMsgResponse.AlwaysYes;
                        break;

                    // These three answers let PSoC Creator upgrade the kits, app notes, and lib, 
                    // replacing outdated components as needed.  This shouldn't occur for new kits.
                    // One message means some components been replaced 
                    // other message -- components that are missing/non-replaceable --            
                    // Answering "OK" here because otherwise the top design.cydwr
                    // file becomes wired to dwrSharedCM3.cydwr which is not what we want.  Specify this
                    // yourself in the example workspace if needed.
                    case "prj.M0039":      // -Y/N                 
                    {
                        retVal = CyAutoStsMsgResponse.OK;
                        break;
                    }
                    case "fmk.M0008":   // Restart now? Yes/No
                    {
                        // For "You must restart... because new version of schematic components
                        // are being used", respond ALWAYS_YES because otherwise,
                        // the design will not build successfully.
                        retVal = CyAutoStsMsgResponse.AlwaysYes;
                        break;
                    }
                    default:
                        // We didn't see this message coming (surprise!), but we got some info that
                        // hopefully helps shed some light on the cirumstances.
                        s = "Unexpected status message '" + module + "." + id + "' -- " + msg;
                        // Unknown prompts are logged as warnings, not errors, so they never make
                        // ShouldProceed fail or exclude an example.
                        Shared.Log.LogWarning( s );
                        // if the UI allows responding with <NO> or <CANCEL> just reply with "OK"
                        switch ( ssType )
                        {
                            // OK and CANCEL dialogs both get OK.
                            case CyAutoStsMsgResponseType.OK:
                            case CyAutoStsMsgResponseType.CANCEL:
                                Shared.Log.Indent++;
                                Shared.Log.WriteLine( "Responding with 'OK'" );
                                retVal = CyAutoStsMsgResponse.OK;
                                Shared.Log.Indent--;
                                break;

                            // For yes/no/cancel prompts the answer is Cancel.
                            case CyAutoStsMsgResponseType.YES_NO_CANCEL:
                                Shared.Log.Indent++;
                                Shared.Log.WriteLine( "Responding with 'CANCEL'" );
                                retVal = CyAutoStsMsgResponse.Cancel;
                                Shared.Log.Indent--;
                                break;

                            // RETRY_CANCEL dialogs are answered with Yes, not Retry.
                            case CyAutoStsMsgResponseType.RETRY_CANCEL:
                            case CyAutoStsMsgResponseType.YES_NO:
                                Shared.Log.Indent++;
                                Shared.Log.WriteLine( "Responding with 'YES'" );
                                retVal = CyAutoStsMsgResponse.Yes;
                                Shared.Log.Indent--;
                                break;

                            // Any other response type gets OK without a log line.
                            default:
                                retVal = CyAutoStsMsgResponse.OK;
                                break;
                        }
                        break;
                }
            }

            return retVal;
        }

        #region Top-level
        /// <summary>
        /// This is the main method for the plug-in.
        /// </summary>
        public void Execute( ICyAutoApp app )
        {
            //   Set the DFP project name suffix to be "_Kit"
            //   Since the kit projects names end with "_Kit"
            //   we need the same suffix to appear in the DFP
            //   otherwise the assertion in the end of every
            //   project will fail ( because the DFP project name
            //   is a part of the example path)
            Environment.SetEnvironmentVariable("CY_CMSIS_PACK_DEVICE_NAME_SUFFIX", "_Kit" );
            
            // Extract the shared data.
            // 
            var shared = GetSharedData();
            // and the log output goes to the application.
           
            using ( shared.Log.StartLoggingToApp( app ) )
            {
                try
                {                 
                    // Go over the kits (projects) in the Kit Browser,
                    // and process every listed kit.
                    //
                    ProcessKits( app, shared );
                    
                    // In case that any kits were collected,                    
                    // create CMSIS-PACK files.
                    //
                    if ( m_kits.Count > 0 )
                    {
                        // The helper is fetched only when at least one kit was collected. With no
                        // kits, no PDSC and no pack are produced and the run just exits.
                        CyDfpHelper app_helper = CyDfpHelper.GetAppPlugin();


                        // Vendor, name and the three version parts form the pack identity. The
                        // same major, minor and revision numbers are used for every example pack
                        // name and for the export.
                        CyPackName packName = new CyPackName(
                            "Galdenia",
                            shared.DfpName,
                            shared.Major,
                            shared.Minor,
                            shared.Revision
                        );
                        
                        //
                        // create PDSC file.
                        //
                        CreatePdscFile( shared, app_helper, packName );

                        // Copy kit designs
                        //
                        app_helper.CopyAllDesignsFiles(
                            shared.PackWorkingDir, 
                            m_kits
                        );

                        // Verify that the PDSC file is not malformed.
                        // If the PDSC is bad, any PACK with that PDSC will always fail the
                        // PackChk utility erroneously, but silently (zip will still succeed).
                        string pathToPdsc = Path.Combine( shared.PackWorkingDir, packName.PDSCName ) + ".pdsc";
                        // The PDSC is written before the designs are copied, but it is only
                        // verified after both steps. A failed verification skips pack creation
                        // entirely and leaves only the logged error.
                        CyAutoErr err = app_helper.VerifyPdscFile( pathToPdsc );
                        if ( err.IsNotOk )
                        {
                            shared.Log.LogError( err, "PDSC file failed verification." );
                        }
                        else
                        {
                            // Verify the PDSC file is acceptable,
                            // Now try to create the DFP file.
                            string pathToPack = Path.Combine( 
                                                Environment.GetFolderPath( Environment.SpecialFolder.Desktop ), 
                                                packName.FullPackName ) + ".pack";
                                                    
                            // The pack is written straight to the current user's desktop under
                            // FullPackName plus ".pack".
                            err = app_helper.CreatePackFile( 
                                                shared.PackWorkingDir, 
                                                pathToPack,
                                                packName
                                                );
                            if ( err.IsNotOk )
                            {
                                shared.Log.LogError( err, "PACK file creation failed." );
                            }
                        }
                    }
                }
                    // Whatever terrible happened above, catch it so we get some kind of output.
                catch ( Exception ex )
                {
                    // Any exception, including the cleanup abort thrown in ProcessKitWorkspace,
                    // ends all remaining processing. It is logged as an internal error, and the
                    // code still falls through to app.Exit.
                    shared.Log.LogException( ex );
                }
            }


            // Exit is always reached, whether the run succeeded or not. After it, the shared data
            // is told that the tool has exited so that the host side can stop waiting.
            app.Exit();
            shared.SignalCreatorExited();
        } // Execute method end
     #endregion

     #region  PDSC creation

     /// <summary>
     /// The helper function that wraps  creation of the PDSC file.
     /// </summary>
     private void CreatePdscFile( 
                  CyDfpSharedData         shared, 
                  CyDfpHelper             helper, 
         CyPackName                       name
                  )
    {         
         // Get the text of the PDSC file from the tool.
         //
         string pdsc_text = helper.GeneratePDSC(                                                      
                                        name,                                        
                                        GetKitExamples( shared, m_kits ),                        
                                        m_kits
                                        );


        // Write PDSC file to specified temporary directory.
        string pdsc_path = Path.Combine( shared.PackWorkingDir, name.PDSCName ) + ".pdsc";
        // StreamWriter overwrites any existing file at this path. It writes with its default UTF-8
        // encoding.
        using ( StreamWriter pdsc_file = new StreamWriter( pdsc_path ) )
        {
            pdsc_file.Write( pdsc_text );
        }
    }
     #endregion 

     # region Some private methods
     /// <summary>
     /// Builds one pair of (source path, pack name) for each example across all kits, in kit order.
     /// The vendor comes from each kit, while the version comes from the shared data. A kit with no
     /// examples contributes nothing.
     /// </summary>
     private IEnumerable<CyReadOnlyPair<string, CyPackName>>  GetKitExamples( CyDfpSharedData shared, List<CyDfpKit> kits)
    {
        List<CyReadOnlyPair<string, CyPackName>> values = new List<CyReadOnlyPair<string, CyPackName>>();
        foreach (var kit in kits)
        {
            foreach (var kitExample in kit.Examples)
            {
                values.Add(
                    new CyReadOnlyPair<string, CyPackName>(
                        kitExample.ProjectSrcPath,
                        new CyPackName(kit.VendorName, kitExample.Name, shared.Major, shared.Minor, shared.Revision)
                        )
                    );
            }
        }
        return values;
    }
    #endregion
        /// <summary>
        /// Gets shared data from the AppDomain data.
        /// </summary>
        /// <returns>null if there is no shared data.</returns>
      static private CyDfpSharedData GetSharedData()
        {
            // Returns null both when the slot is empty and when it holds a different type.
            return AppDomain.CurrentDomain.GetData( "AUTOMATION_SHARED_DATA" ) as CyDfpSharedData;
        }    
        
        # region assist methods for if statements
        /// <summary>
        /// Determines if the script should proceed or abort early from its operations.
        /// An entire workspace will be skipped if this method returns false
        /// </summary>
        static private bool ShouldProceed( CyDfpSharedData shared, CyAutoErr err, int startErrorCount )
        {
            // Proceed only while err is OK and no error has been logged since startErrorCount was
            // taken. An error logged by any step, even one that returned OK, stops every later
            // step for this workspace.
            return err.IsOk && ( shared.Log.ErrorCount <= startErrorCount );
        }

        /// <summary>
        /// An overloaded version of the first ShouldProceed() method above
        /// that just takes CyErr instead of CyAutoErr.
        /// </summary>
        static private bool ShouldProceed( CyDfpSharedData shared, CyErr err, int startErrorCount )
        {
            return err.IsOk && ( shared.Log.ErrorCount <= startErrorCount );
        }

        #endregion

        private void ProcessKits( ICyAutoApp app, CyDfpSharedData shared )
        {
            // ctr is the display index in the log. Invalid kits and added kits advance it, but
            // hidden kits do not, so a hidden kit shares its number with the next kit.
            int ctr = 0;
            
            // go over all kits in the kit browser
            //
            foreach ( ICyAutoPmKit kit in app.ProjectManager.KitBrowser.Kits ) 
            {
                // kit may be tagged as invalid 
                //
                if ( !kit.Valid )
                {
                    shared.Log.WriteLine( "[{0}] {1} <marked invalid, skipping>", ctr, kit.Name );
                    ctr++;
                    continue; //[invalid kit]
                }
                
                // kit may be tagged as hidden (by the developer?)
                //
                if ( !kit.ShowOnStartPage )
                {
                    shared.Log.WriteLine( "[{0}] {1} <marked hidden, skipping>", ctr, kit.Name );
                    continue; //[hidden kit]
                }
                
                // process the kit by adding it to the list of the current
                // kits and iterate over all the workspaces in it.
                //
                shared.Log.WriteLine( "[{0}] {1} <added>", ctr, kit.Name );                
                // The kit is added before any of its workspaces are processed. It stays in m_kits
                // even if every workspace fails and it ends up with no examples.
                CyDfpKit dfpKit = new CyDfpKit( kit );
                m_kits.Add( dfpKit ); // add kit to the kit list;

                // Indent is raised for the workspace output and then lowered again. An exception
                // thrown inside the loop skips the decrease, but Execute stops logging at that
                // point anyway.
                shared.Log.Indent++;
                // and iterate over kit workspaces
                foreach ( string kitWks in kit.Workspaces )
                {
                    // Go over this kit's workspace
                    ProcessKitWorkspace( app, shared, dfpKit, kitWks );
                }
                shared.Log.Indent--;
                ctr++;
            }
        } // ProcessKits method end.


        /// <summary>
        /// Main workspace processing.  1) Create an examples workspace from the kit workspace,
        /// 2) Build the example projects, 
        /// 3) Create documentation, Export the project,
        /// 4) cleanup, 5) Add example info to the kit.
        /// </summary>
        private void ProcessKitWorkspace(
            ICyAutoApp  app, 
            CyDfpSharedData shared, 
            CyDfpKit dfpKit,
            string kitWks 
        )
        {                    
            // Taking the error count at the start makes each workspace judge only its own errors,
            // so an earlier failed workspace does not block later ones.
            int startErrorCount = shared.Log.ErrorCount;
            shared.Log.WriteLine( "" );
            shared.Log.WriteLine( "**********************************************************" );
            shared.Log.WriteLine( "* {0}", Path.GetFileNameWithoutExtension( kitWks ) );

            // First, create a new workspace for the pack example from the kit workspace
            //
            string wsRelativePath = Path.Combine( "Examples", dfpKit.Name );
            // Every workspace of a kit is created under the same Examples\<kit name> folder inside
            // the pack working directory.
            var packWsDir = Path.Combine( shared.PackWorkingDir, wsRelativePath );
            
            // The project created here becomes CurrentWks, and all later ProjectManager calls act
            // on it.
            CyAutoErr err = app.ProjectManager.KitBrowser.CreateKitProject( kitWks, packWsDir);
            if (err.IsNotOk) { 
                shared.Log.LogError("Unable to create kit workspace from '{0}' : '{1}'", kitWks, err.Message); 
            }
            
            // There should be only ONE project per DFP kit workspace.
            //
            if ( ShouldProceed( shared, err, startErrorCount ) && app.ProjectManager.CurrentWks.ProjectCount != 1 )
            {
                    // Logging this error is what stops the later steps, because it raises
                    // ErrorCount above startErrorCount; err itself is still OK.
                    shared.Log.LogError("CMSIS-PACK examples only support 1 project per example '{0}' has {1}.", 
                                      kitWks, app.ProjectManager.CurrentWks.ProjectCount);  
            }
            
            
            // We dont include any projects that are not design projects.
            //
            ICyAutoPmDsnPrj prj = null;
            if ( ShouldProceed( shared, err, startErrorCount ) )
            {
                // If there are several design projects, the last one found wins. The count check
                // above has already limited this to one project.
                foreach ( ICyAutoPmPrj p in app.ProjectManager.CurrentWks.Projects )
                {
                    if ( p.IsPmDsnPrj )
                    {
                        prj = p.AsPmDsnPrj;
                    }
                }
                if ( prj == null )
                {                                
                        // Logging this error keeps prj from being dereferenced below, because
                        // ShouldProceed turns false.
                        shared.Log.LogError( "CMSIS-PACK examples only support design projects." );                    
                }
            }

            // MDK is the default; keep the compiler setting consistent with what's set in the kit browser for MDK.
            //
            if (ShouldProceed(shared, err, startErrorCount))
                err = prj.SetToolchain(NorleNo.Common.ProjMgmt.Toolchains.CyToolchainMgr.TOOLCHAIN_GUID_ARM_MDK_GENERIC.ToString());

                        
            // Start the build on the workspace
            //
            if ( ShouldProceed( shared, err, startErrorCount ) )
            {
                // Building starts only after the toolchain has been set, so the build uses MDK
                // settings.
                err = app.ProjectManager.StartBuildWks();
                if ( err.IsNotOk )
                {
                    shared.Log.LogError("Unable to start building the workspace '{0}' : '{1}'", kitWks, err.Message); 
                }
            }
            
            // Wait for the build to complete
            //
            if (ShouldProceed(shared, err, startErrorCount))
            {
                err = app.ProjectManager.WaitForBuild();
                if (err.IsNotOk)
                {
                    shared.Log.LogError("Unable to wait for build to stop for workspace '{0}' : '{1}'", kitWks, err.Message);
                }
            }
            
            // In the end of the building process 
            // we'll print the notices.
            //
            if ( ShouldProceed( shared, err, startErrorCount ) )
            {
                // Errors shown in the notice window after the build are counted by ProcessNotices.
                // A build that ends with error notices therefore excludes the example.
                ProcessNotices( app, shared );
            }
            
            // Save the processing results. 
            // Without the application's proper closing, some of the examples 
            // resided on disk remain in non-exportable state, 
            // violating the external-host model.
            if ( ShouldProceed( shared, err, startErrorCount ) )
            {
                // Saving has to come before closing and export, so that the files on disk match
                // the in-memory project.
                err = app.DocumentManager.SaveAll();
            }

            // Generate datasheet for this example 
            // note that we generate the datasheet
            // after the example build.
            if ( ShouldProceed( shared, err, startErrorCount ) )
            {
                // The datasheet is generated after the build and waited for before export.
                // FindExampleDatasheet reads its path later.
                err = app.ProjectManager.StartGenerateProjectDatasheet(prj);
            }
            if ( ShouldProceed( shared, err, startErrorCount ) )
            {
                err = app.ProjectManager.WaitForProjectDatasheetGeneration();
            }



            // We're going to focus on this one project, "prj"
            //
            CyDfpHelper app_helper = CyDfpHelper.GetAppPlugin();
            {



                // In order to be able to pick up the project in the CMSIS-PACK installer, 
                // it has to be exported.
                //
                if (ShouldProceed(shared, err, startErrorCount))
                {
                    // The export folder name is the project name cut to at most 28 characters. For
                    // example, a 35-character name keeps its first 28 characters.
                    var exportedProjectDirRelativePath = prj.Name.Length <= 28 
                                                       ? prj.Name 
                                                       : prj.Name.Remove(28);

                    CyAutoPmIdeExportInfo exportInfo = new CyAutoPmIdeExportInfo(
                        Path.GetDirectoryName(prj.CanonicalName),
                        prj.Workspace.Name,
                        prj.Name,
                        app_helper.GetApplicationFiles(prj),
                        true,
                        shared.MdkToolsIniPath,
                        false,
                        "Galdenia",
                        exportedProjectDirRelativePath,
                        shared.Major,
                        shared.Minor,
                        shared.Revision
                    );
                    err = prj.ExportPrj( exportInfo );
                    if (err.IsNotOk)
                    {
                        shared.Log.LogError("Unable to export '{0}'. {1}", prj.CanonicalName, err.Message); 
                    }
                    else
                    {
                        // Notices are read again after export so that export errors count toward
                        // exclusion. The notice list may still contain the notices from the build,
                        // which are then counted a second time.
                        ProcessNotices(app, shared);
                    }
                }


                // Save these for later reference, we will close the workspace now,
                // since the export happens outside the microkernel (and there may be races
                // between the open in-memory project and the project data saved from disk.)
                //
                IEnumerable<string> staticLibs = app_helper
                                          .GetStaticLibraries( 
                                              prj, 
                                              prj.CurrentToolchainName );

                // These values are read while the workspace is still open; once CloseWks runs, prj
                // can no longer be used.
                string partNumber = prj.PartNumber;
                string prjCanonicalName = prj.CanonicalName;
                string wsCanonicalName = prj.Workspace.CanonicalName;
                var wsDirectory = Path.GetDirectoryName( wsCanonicalName );
                var outputDirs = prj.OutputDirectories;
                string datasheetPath = FindExampleDatasheet( prj );
                //
                // We're done with the design project, close it up
                //
                err = app.ProjectManager.CloseWks();
                if ( err.IsNotOk )
                {
                    // CurrentWks is read after a failed close, so it should still name the
                    // workspace that stayed open.
                    shared.Log.LogError( "Unable to close project '{0}'", app.ProjectManager.CurrentWks.CanonicalName );
                }

                // Finally, delete the extra stuff -- put this after all error checking
                //
                if ( ShouldProceed( shared, err, startErrorCount ) )
                {
                    // Delete this workspace and project share user file.
                    string exampleProjectDirectory = Path.GetDirectoryName(prjCanonicalName);
                    if (ShouldProceed(shared, err, startErrorCount))
                        err = DeleteFile(shared, wsCanonicalName + "." + Environment.UserName);
                    if (ShouldProceed(shared, err, startErrorCount))
                        err =  DeleteFile(shared, prjCanonicalName + "." + Environment.UserName);

                    // Remove the Backup directory with all addition files.
                    if ( ShouldProceed( shared, err, startErrorCount ) )
                    {
                        // DeleteDirectory's return value is discarded in these calls. A failed
                        // delete is reported only through the logged error, which ShouldProceed
                        // then sees through ErrorCount.
                        DeleteDirectory(shared, err,
                        Path.Combine( wsDirectory, "Backup" ) );
                    }


                    // Remove the code generation temporary directory.
                    if ( ShouldProceed( shared, err, startErrorCount ) )
                    {
                        DeleteDirectory(shared, err,
                        Path.Combine( exampleProjectDirectory, "codegentemp" ) );
                    }


                    // Remove the Export\Pack  with its ini data.
                    if ( ShouldProceed( shared, err, startErrorCount ) )
                    {
                        DeleteDirectory(shared, err,
                        Path.Combine( Path.Combine( exampleProjectDirectory,
                            "Export" ), "Pack" ) );
                    }


                    // Remove the exe build target directories.
                    if ( ShouldProceed( shared, err, startErrorCount ) )
                    {
                        foreach ( string tmp in outputDirs )
                        {
                            // The parent of each output directory is removed, which deletes the
                            // whole build target folder, not just the output leaf.
                            DeleteDirectory(shared, err, Path.GetDirectoryName( tmp ) );
                        }
                    }
                }


                // Save the results of the successful kit processing
                // by updating the kit with the current example.
                //
                if ( ShouldProceed( shared, err, startErrorCount ) )
                {
                    // The example is recorded only when every step, including cleanup, finished
                    // without a new error.
                    dfpKit.AddExample(
                        partNumber,
                        prjCanonicalName,
                        app_helper.GetDatasheetPackPath(prjCanonicalName,datasheetPath ),
                        staticLibs
                     );


                    return;
                }
                // Errors were detected, so remove the example workspace.

                shared.Log.WriteLine(
                    "Errors detected. Excluding '{0}' from the device family pack.",
                    kitWks );
                try
                {
                    // On failure the whole example workspace directory is deleted, so failed
                    // examples never reach the pack.
                    Directory.Delete( wsDirectory, true );                        
                }
                catch ( Exception fail_ex )
                {
                    shared.Log.LogError("Unable to remove directory '{0}' : {1}", wsDirectory, fail_ex.Message);  
                    // Being unable to remove the directory aborts the whole run: the exception
                    // reaches the catch in Execute, which skips the PDSC and the pack.
                    throw new Exception( "Unable to clean temporary directory -- aborting.", fail_ex );
                }
            }
        } // Method ProcessKitWorkspace end

        private string FindExampleDatasheet( ICyAutoPmDsnPrj dsn)
        {            
            CyAutoPmProjectDatasheetDoc ds;
            CyAutoErr err = dsn.GetProjectDatasheet( out ds );
            // Returns null when no project datasheet is available; that null is passed on to
            // GetDatasheetPackPath.
            return err.IsOk ? ds.Path : null;  
        }

        // Used to call out multiple times for file/directory deletion
        // The "local" CyErr's are just a vehicle to pass exception info
        // back into the CyDfpOutput.LogError() method.
        private static CyAutoErr DeleteFile(CyDfpSharedData shared, String fileName)
        {
            CyErr localErr;
            // Wraps the delete error into a CyAutoErr so that callers can chain the result through
            // ShouldProceed.
            localErr = CyFile.DeleteIfExists(fileName);
            if (localErr.IsNotOk)
                shared.Log.LogError("Unable to delete '{0}' -- '{1}'", fileName, localErr.Message);
            return NorleNo.Framework.CyAutoHost.CreateAutoErr(localErr);

        }

        private static CyAutoErr DeleteDirectory(CyDfpSharedData shared, CyAutoErr err, String dirName)
        {
            CyErr localErr = CyErr.Ok;
            // A directory that does not exist counts as success. The delete is also skipped when
            // err is already not OK, and then only the result of the existence check is returned.
            if (CyDirectory.Exists(dirName, out localErr))
            {
                if (err.IsOk)
                {
                    localErr = CyDirectory.Delete(dirName, true);
                    if (localErr.IsNotOk)
                        shared.Log.LogError("Unable to delete '{0}' -- '{1}'", dirName, localErr.Message);
                }
            }
            return NorleNo.Framework.CyAutoHost.CreateAutoErr(localErr);
        }


        /// <summary>
        /// Plugin level method to process kit notices
        /// </summary>               
        static private void ProcessNotices( ICyAutoApp app, CyDfpSharedData shared )
        {
            // Only error and warning notices are counted. Plain messages are dropped, and any
            // other notice type fails the debug trace.
            foreach ( ICyAutoFwkNotice notice in app.NoticeWindow.DisplayedNotices )
            {
                switch ( notice.NoticeType )
                {
                    case CyAutoFwkNoticeType.CYNTC_TYPE_ENUM_ERROR:
                        shared.Log.LogError( notice.ToString() );
                        break;
                    case CyAutoFwkNoticeType.CYNTC_TYPE_ENUM_WARNING:
                        shared.Log.LogWarning( notice.ToString() );
                        break;
                    case CyAutoFwkNoticeType.CYNTC_TYPE_ENUM_MESSAGE:
                        // hide this message
                        break;
                    default:
                        Trace.Fail( "Unexpected notice type " + notice.NoticeType );
                        break;
                }
            }
        }


        public void Cleanup()
        {
        }

        // We only need this plugin to live for the duration of one run
        // MarshalByRefObject has an infinite lifetime by default which
        // actually doesnt function as expected and causes strange powercycling
        // problems
        public override object InitializeLifetimeService()
        {
            // Returning null gives the remote object an infinite lease, so cross-domain calls
            // never fail because the lease has timed out.
            return null;
        }
        #endregion
    }
}
