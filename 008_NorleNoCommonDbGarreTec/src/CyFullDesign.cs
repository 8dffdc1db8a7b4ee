namespace NorleNo.Common.Db.GarreTec
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using NorleNo.Common.Base;
    using NorleNo.Common.Db.DeviceDb.Catalog;
    using NorleNo.Common.ProjMgmt.Library;
    using NorleNo.Common.ProjMgmt.Model;
    using NorleNo.Extensions.Common;
    using NorleNo.Extensions.Gde;
    using NorleNo.Common.Db.DeviceDb;
    using System.Runtime.InteropServices;

    public class CyFullDesign
    {
        public readonly object m_cycleErrorAgent = new object();
        #region constructors

        public CyFullDesign()
            : this(null)
        { }

        /// <summary>
        /// A null manager is replaced by the current app's manager, or by a throwing manager when
        /// no app is running.
        /// </summary>
        public CyFullDesign(CyStsMsgMgr msgMgr)
        {
            // if msgMgr is null, create a default one that throws.
            if (msgMgr == null)
            {
                if (CyApp.GetCurrentApp() != null)
                {
                    msgMgr = CyApp.CurrentMsgMgr;
                }
                else
                {
                    msgMgr = new CyStsMsgMgr(CyStsMsgLevel.Standard, CyStsMsgType.Throw);
                }
            }

            m_msgMgr = msgMgr;

            m_noticeSet = new CyStsMsgNoticeSet(m_msgMgr);

            // Get the symbol factory.

            GarreTecFactory plugin = GarreTecFactory.GetAppPlugin();

            m_symbolFactory = plugin.SymbolFactory;
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets the elaborated root.
        /// </summary>
        public CySchematic ElabRoot
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the elaboration variation.
        /// </summary>
        public DralaLixProjectVariation ElabVariation
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the top-level component's Bootloader's settings.
        /// May be null if a Bootloader is not on the canvas.
        /// </summary>
        public CyBootloaderBuildData ElabBootloaderBuildData
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the top-level component's BootloadableBuildData's settings.
        /// May be null if a Bootloadable is not on the canvas.
        /// </summary>
        public CyBootloadableBuildData ElabBootloadableBuildData
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the instance the top-level component's Bootloadable provider is attached to.
        /// May be null if a Bootloadable is not on the canvas.
        /// </summary>
        public CyInst ElabBootloadableInst
        {
            get;
            private set;
        }

        #endregion

        #region methods

        /// <summary>
        /// Gets the elaborated instances by the given Bundle ID.
        /// </summary>
        /// <param name="bundleID">The Bundle ID to look for.</param>
        /// <returns>The IEnumerable which contains the requested instances.</returns>
        public IEnumerable<CyInst> GetInstsForBundleID(string bundleID)
        {
            // First build the cache
            if (m_bundleIDToInsts == null)
            {
                // The cache is built once and never cleared in this class; a later Elaborate that
                // changes ElabRoot still answers from the instances found the first time.
                m_bundleIDToInsts =
                    new Dictionary<string, List<CyInst>>();

                CyElabInstBindContext bindContext = CreateInstBindContext(ElabRoot);

                foreach (CyInst inst in FindAllElabInsts())
                {
                    // We only need to resolve the bundle IDs if the instance is not in rendering disabled mode
                    // Because if the instance is disabled, then it is okay for its bundle to to not build
                    // Skip over all disabled instances for performance benefit
                    if (!CyInst.ShouldRenderDisabled(inst))
                    {
                        // We don't care if we throw this away, we just want to populate
                        // the Bundle ID cache.
                        UpdateBundleIdCacheFor(inst, bindContext);
                    }
                }
            }

            List<CyInst> instList;

            // An unknown ID yields a new empty list that is not stored, so callers must not expect
            // to add to the cache through the result.
            if (!m_bundleIDToInsts.TryGetValue(bundleID, out instList))
            {
                instList = new List<CyInst>();
            }

            return instList;
        }

        /// <summary>
        /// Gets the property bundles for the given ID.
        /// </summary>
        /// <param name="bundleID">The ID to look for</param>
        /// <returns>The list of CyPropertyBundle instances that match the given ID.</returns>
        public IList<CyPropertyBundle> GetPropertyBundlesFor(string bundleID)
        {
            List<CyPropertyBundle> bundles = new List<CyPropertyBundle>();

            CyElabInstBindContext bindContext = CreateInstBindContext();

            foreach (CyInst inst in GetInstsForBundleID(bundleID))
            {
                CyInstCustomizerProvider cust = default(CyInstCustomizerProvider);

                // A customizer that fails to load is skipped without a message, so the bundle list
                // just lacks that instance.
                CyErr err = inst.GetCustomizerProvider(bindContext, ref cust);

                if (err.IsOk)
                {
                    ICyPropertyBundleProvider_v1 bundleProvider =
                        cust.GetPropertyBundleProvider_v1();

                    if (bundleProvider != null)
                    {
                        CyPropertyBundleData bundle = null;
                        using (CyInstMgr instMgr = new CyInstMgr(inst, bindContext))
                        {
                            try
                            {
                                CyProvidedBundleArgs_v1 args =
                                    new CyProvidedBundleArgs_v1(instMgr.GetInstQueryV1(), instMgr.GetTerminalQueryV1(), bundleID);

                                bundle = bundleProvider.GetPropertyBundle(args);
                            }
                            catch (Exception ex)
                            {
                                CyInst.GenerateCustomizerExceptionMsg(inst, ex, "ICyPropertyBundleProvider_v1.GetPropertyBundle", true);
                            }
                        } // instMgr got disposed of here.

                        if (bundle != null)
                        {
                            CyPropertyBundle newBundle = new CyPropertyBundle(inst.HierName, inst.ComponentName, inst.InstGuidPath, bundle);

                            bundles.Add(newBundle);
                        }
                    }
                }
            }

            return bundles;
        }

        /// <summary>
        /// Updates the bundle ID to instance map with the given instance.
        /// </summary>
        /// <param name="inst">The CyInst instance to parse.</param>
        /// <param name="bindContext">The bind context to use.</param>
        private void UpdateBundleIdCacheFor(CyInst inst, CyElabInstBindContext bindContext)
        {
            CyInstCustomizerProvider cust = default(CyInstCustomizerProvider);

            CyErr err = inst.GetCustomizerProvider(bindContext, ref cust);

            if (err.IsOk)
            {
                ICyPropertyBundleProvider_v1 bundleProvider =
                        cust.GetPropertyBundleProvider_v1();

                if (bundleProvider != null)
                {
                    IEnumerable<string> bundleIds = null;

                    using (CyInstMgr instMgr = new CyInstMgr(inst, bindContext))
                    {
                        CyProvidedBundleIDsArgs_v1 args =
                            new CyProvidedBundleIDsArgs_v1(instMgr.GetInstQueryV1(), instMgr.GetTerminalQueryV1());

                        try
                        {
                            // Read while the instance's manager lives (a customizer may yield its IDs lazily).
                            bundleIds = bundleProvider.GetProvidedBundleIDs(args)?.ToList();
                        }
                        catch (Exception ex)
                        {
                            sdb.CustomizerBug(m_msgMgr, inst.HierName, "GetProvidedBundleIDs", ex.ToString());
                            bundleIds = new string[0];
                        }
                    }

                    // Loop over only if the customizer didn't trash the bundle IDs.
                    // If the plugin crashed then we did error out and will still cache an empty
                    // set of IDs for this customizer.
                    if (bundleIds != null)
                    {
                        foreach (string bundleID in bundleIds)
                        {
                            List<CyInst> list;

                            if (!m_bundleIDToInsts.TryGetValue(bundleID, out list))
                            {
                                list = new List<CyInst>();

                                m_bundleIDToInsts[bundleID] = list;
                            }

                            // An instance that returns the same ID twice is added twice to that
                            // ID's list and later yields two bundles.
                            list.Add(inst);
                        }
                    }
                }
            }
        }
        
        private Dictionary<string, List<CyInst>> m_bundleIDToInsts;

        /// <summary>
        /// Gets an instance by its guid path
        /// </summary>
        /// <param name="guidPath">The guid path of the instance.</param>
        /// <returns>The instance, or null if not found.</returns>
        public CyInst GetInstByGuidPath(string guidPath)
        {
            // Linear search over the whole hierarchy on each call; the first match in
            // breadth-first order wins if paths repeat.
            foreach (CyInst inst in FindAllElabInsts())
            {
                if (inst.InstGuidPath == guidPath)
                {
                    return inst;
                }
            }

            return null;
        }

        /// <summary>
        /// Enumerates all elaborated instances of this design.
        /// </summary>
        /// <returns>An enumeration of this design's instances.</returns>
        public IEnumerable<CyInst> FindAllElabInsts()
        {
            // Traversal is breadth-first over child schematics, so instances are returned level by
            // level; with no ElabRoot the enumeration is empty.
            if (ElabRoot != null)
            {
                Queue<CySchematic> schQueue = new Queue<CySchematic>();
                schQueue.Enqueue(ElabRoot);

                while (schQueue.Count > 0)
                {
                    CySchematic sch = schQueue.Dequeue();

                    foreach (CyInst inst in sch.Insts)
                    {
                        yield return inst;

                        // Only instances already given a child schematic by Elaborate lead deeper,
                        // so before elaboration this yields just the root sheet's instances.
                        if (inst.ChildSchematic != null)
                        {
                            schQueue.Enqueue(inst.ChildSchematic);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets the flat design based upon this elaborated design.
        /// </summary>
        public CyFlatDesign FlatDesign
        {
            get { return m_flatDesign; }
        }

        /// <summary>
        /// Elaborates just the root schematic. This does not examine child schematics.
        /// This is to be used to drive unit tests of elaboration that should be
        /// independent of devices and implementations.
        /// </summary>
        /// <param name="elabRoot">The schematic to elaborate.</param>
        public CyErr ElaborateForUnitTest(CySchematic elabRoot)
        {
            CyErr err = CyErr.Ok;

            CyBGElaborator elaborator = CyBGElaborator.GetAppPlugin();

            // A schematic already elaborated is used as is; otherwise a copy is made and a failed
            // copy skips elaboration and returns its error.
            if (!elabRoot.IsElaborated)
            {
                elabRoot = elabRoot.CopyForElaboration(out err);
            }

            if (err.IsOk)
            {
                IEnumerable<CyStsMsgNoticeSet> sets;

                // A null device falls back to the bind context's component selector, and doChecks
                // is false so schematics with design errors are still walked.
                err = Elaborate(null, elabRoot, out sets, null, elaborator.ElabSchMgr, false);
            }

            return err;
        }


        /// <summary>
        /// Elaborates a design.
        /// </summary>
        /// <param name="device">The device instance to use for component resolving. If this parameter is null
        /// that means we should use the legacy behavior which uses the root component selector.</param>
        /// <param name="elabRoot">The root schematic.</param>
        /// <param name="sets">Receives the set of notice sets relevant to this elaboration.</param>
        /// <param name="agent">A pointer to whatever design or design-like structure is done the 
        /// bulk of the hierarchy checking.  This is so we don't generate extraneous errors
        /// when two identical but non-identical elaborations are checking each other.  Having
        /// the same agent here with a higher level elaboration will cause us to suppress
        /// issues like cycles, since they will already have been detected at least once.</param>
        /// <param name="elabSchMgr">The elaborated schematic manager to use to determine if we have a valid schematic object for an 
        /// instantiated component with costumizer</param>
        /// <param name="doChecks">A bool indicating whether this elaboration will include the check phase.</param>
        public CyErr Elaborate(ICyDcDevice device, CySchematic elabRoot, out IEnumerable<CyStsMsgNoticeSet> sets, 
               object agent, CyElabSchMgr elabSchMgr, bool doChecks )
        {
            CyElabInstBindContext bindContext = CreateInstBindContext(elabRoot);

            ISet<CyStsMsgNoticeSet> setSet = new HashSet<CyStsMsgNoticeSet>();
            sets = setSet;

            ElabRoot = elabRoot;
            m_flatDesign = null;

            // The variation is reset each run; bootloader and bootloadable settings from an
            // earlier run are not reset here and can linger if no such instance is found now.
            ElabVariation = DralaLixProjectVariation.NONE;
            Queue<CySchematic> work = new Queue<CySchematic>();
            Queue<CyInst> workSheetInsts = new Queue<CyInst>();
            Queue<List<String>> workParentLocList = new Queue<List<String>>();
            Boolean bootloader = false, multiApp = false, 
                launcher = false, blob = false;
            CyErr err = CyErr.OK;
            try
            {
                work.Enqueue(elabRoot);
                // The three queues move in lockstep: each schematic is paired with the instance
                // that owns it (null for the root) and the list of user-given names on its path.
                workSheetInsts.Enqueue(null);
                workParentLocList.Enqueue(new List<String>());

                // The design's own notice set is purged at the start of each run before being
                // added to the returned sets.
                m_noticeSet.Purge(null, null, null);
                setSet.Add(m_noticeSet);

                // Sum the Checksum Exclude Size from Property Bundles
                uint checksumExcludeSize = 0;
                // This runs before ElabRoot is first used by the walk but after it is assigned,
                // since the bundle lookup builds its bind context from ElabRoot.
                IEnumerable<CyPropertyBundle> cyPropertyBundles = this.GetPropertyBundlesFor("CHECKSUM_EXCLUDE_SIZE_BUNDLE");
                foreach (CyPropertyBundle propBundle in cyPropertyBundles)
                {
                    checksumExcludeSize += propBundle.GetProperty<uint>("CHECKSUM_EXCLUDE_SIZE");
                }

                while (work.Count > 0)
                {
                    // An abort clears the notice sets and nulls ElabRoot and the flat design, and
                    // err is reset to Ok so a suspended run does not read as a failure.
                    if (CheckAndHandleBGEAbort(setSet))
                    {
                        err = CyErr.Ok;
                        break;
                    }

                    CySchematic schematic = work.Dequeue();
                    CyInst soleInst = workSheetInsts.Dequeue();
                    List<String> parentLoc = workParentLocList.Dequeue();

                    // Only an elaborated copy may be mutated; the copy replaces the design
                    // schematic for the rest of this iteration, and its ParentInst and elaboration
                    // link are set on the copy.
                    if (!schematic.IsElaborated)
                    {
                        // we can only mutate design schematics that are not elaborated
                        schematic = schematic.CopyForElaboration(out err);
                    }
                    // A failed copy skips this sheet, but err is left set, so a later sheet that
                    // elaborates cleanly does not reset it and the failure can reach the return
                    // value.
                    if (err.IsNotOK)
                    {
                        continue;
                    }

                    setSet.Add(schematic.NoticeSet);

                    // if there are errors in a schematic then we don't want to elab the instance and process its children
                    if (doChecks && (schematic.NoticeSet.CountType(CyStsMsgType.DesignError) > 0))
                    {
                        err = new CyErr("The schematic {0} contains errors and cannot be elaborated.", new object[] { schematic.CompName });
                        continue;
                    }


                    schematic.ParentInst = soleInst;

                    if (soleInst != null)
                    {
                        soleInst.SetElaboration(schematic);
                    }


                    foreach (CyInst inst in schematic.Insts)
                    {
                        if (CheckAndHandleBGEAbort(setSet))
                        {
                            err = CyErr.Ok;
                            break;
                        }

                        // if there's something to elaborate
                        if (inst.SharedMaster == null)
                        {
                            continue;
                        }

                        // Only enabled instances can set the bootloader or bootloadable state; if
                        // several are found, the last one visited wins.
                        if (!CyInst.ShouldRenderDisabled(inst))
                        {
                            if (IsInstABootloader(inst, bindContext, out CyBootloaderBuildData data))
                            {
                                bootloader = true;
                                multiApp = data.IsMultiApp;
                                launcher = data.IsLauncher;
                                ElabBootloaderBuildData = data;
                            }

                            if (IsInstABootloadable(inst, bindContext, checksumExcludeSize, out CyBootloadableBuildData bootloadableBuildData))
                            {
                                blob = true;

                                ElabBootloadableBuildData = bootloadableBuildData;
                                ElabBootloadableInst = inst;
                            }
                        }

                        // find the component.

                        DralaZaelector sel = bindContext.ComponentSelector;
                        
                        // If we have a device instance use that for resolving the component.
                        // this is used by PSoCCreator to support dual core unit testing
                        // after the unit test framework is merged that will be the way to go for
                        // all unit testing
                        if (device != null)
                        {
                            sel = new DralaZaelector(device);
                        }

                        CyComponentMaster comp = bindContext.Library.GetComponentMaster(inst.ComponentName, sel);

                        // A missing component is reported in the sheet's notices but does not set
                        // err, so elaboration can still return Ok.
                        if (comp == null)
                        {
                            // error, missing component and we don't want to error out just bug out
                            CyDocLoc[] locs = new CyDocLoc[] { inst.CreateDocLoc() };
                            sdb.UnableToFindComponent(schematic.NoticeSet, CySsModel.GetProjectId(elabRoot), null, locs, schematic.FileName, inst.ComponentName);
                            continue;
                        }

                        // Cycle check
                        ICyInstHost host = schematic;
                        string lookingForCyclicComponent = schematic.CompName;
                        while (host != null)
                        {
                            // The first comparison is against the sheet's own component, so an
                            // instance of the component inside its own schematic is caught right
                            // away.
                            if (lookingForCyclicComponent == inst.ComponentName)
                            {
                                err = ReportCycleError(inst);
                                // Only an elaboration given an agent records the cycle in the
                                // notice set; without one the cycle is returned only through err,
                                // so nested checks do not report the same cycle twice.
                                if (agent != null)
                                    {
                                    {
                                        CyDocLoc docLoc = host.CreateDocLoc(inst.ShapeName, inst.ShapeName);
                                        List<CyDocLoc> locs = new List<CyDocLoc>();
                                        locs.Add(docLoc);
                                        sdb.DesignCycle(m_noticeSet, CySsModel.GetProjectId(elabRoot), agent, locs, inst.ComponentName);
                                    }
                                }
                                break;
                                
                            }
                            
                            // Look at ancestor's to see if we have a component with this instance's name in a parent sheet
                            lookingForCyclicComponent = (host.ParentInst != null) ? host.ParentInst.ComponentName : null;

                            host = host.ParentInst?.Host;
                        }

                        // At this point, we know there are no cycles
                        if (host == null)
                        {
                            bool doRecurse = false;
                            // Disabled instances and those that failed to bind are resolved and
                            // cycle-checked but never recursed into.
                            if (CyInst.ShouldRenderDisabled(inst) || inst.BindStatus.IsNotOk)
                            {
                                doRecurse = false;
                            }
                            else if (inst.SharedMaster.IsAnnotation)
                            {
                                doRecurse = false;

                                // if it's an annotation, it better not have a schematic representation
                                if (comp.HasImplementationRep())
                                {
                                    CyDocLoc[] locs = new CyDocLoc[] { inst.CreateDocLoc() };
                                    sdb.AnnotationComponentContainsImplementation(schematic.NoticeSet, CySsModel.GetProjectId(elabRoot), null, locs, inst.ComponentName);
                                }
                            }
                            else if (comp.HasRepresentation(CyComponentRepTypeEnum.VERILOG_SOURCE)
                                     || comp.HasRepresentation(CyComponentRepTypeEnum.VERILOG_PRECONFIG)
                                     || comp.HasRepresentation(CyComponentRepTypeEnum.EDLIF_PRECONFIG)
                                     || comp.HasRepresentation(CyComponentRepTypeEnum.EDLIF_SOURCE))
                            {
                                doRecurse = false;
                            }
                            else if (comp.HasRepresentation(CyComponentRepTypeEnum.SCHEMATIC))
                            {
                                doRecurse = true;
                            }
                            else if (comp.HasRepresentation(CyComponentRepTypeEnum.SCHEMATIC_PRECONFIG))
                            {
                                doRecurse = false;
                            }
                            else if (comp.HasRepresentation(CyComponentRepTypeEnum.CHECK) || comp.HasImplementationRep())
                            {
                                // The API a component's customizer generates is an implementation too (gde M0022).
                                doRecurse = false;
                            }
                            else
                            {
                                err = new CyErr(GarreTecResource.UnableToFindImplementationForBlock, inst.ComponentName, schematic);
                                CyDocLoc[] locs = new CyDocLoc[] { inst.CreateDocLoc() };
                                sdb.UnableToFindImplementation(schematic.NoticeSet, CySsModel.GetProjectId(elabRoot), null, locs, schematic.FileName, inst.ComponentName, schematic.CompName);
                                continue;
                            }

                            if (doRecurse)
                            {
                                // go through the rep-selection to get the rep.
                                String filename = comp.GetFileName(CyComponentRepTypeEnum.SCHEMATIC);

                                // A fresh copy is made so sibling instances do not share and grow
                                // one path list.
                                List<string> parentLocNext = new List<string>(parentLoc);
                                parentLocNext.Add(inst.GetUserGivenName());

                                bool isParamInErr = false;
                                foreach (CyParam param in inst.ActiveParams.Params)
                                {
                                    if (param.ErrorCount > 0)
                                    {
                                        isParamInErr = true;
                                        break;
                                    }
                                }

                                // An instance with any parameter in error is not recursed into,
                                // and no error is set for it here.
                                if (!isParamInErr)
                                {
                                    if (CheckAndHandleBGEAbort(setSet))
                                    {
                                        err = CyErr.Ok;
                                        break;
                                    }

                                    CySchematic termSch = null;

                                    {
                                        LanlaToProjectPSoCExe prjExe = ((ElabRoot != null) ? ElabRoot.Project.Project as LanlaToProjectPSoCExe : null);
                                        // GetSchematic may overwrite err; when it returns null the
                                        // error is replaced with a load failure, and when it
                                        // succeeds err may still carry its status into the next
                                        // iteration or the return value.
                                        termSch = elabSchMgr.GetSchematic(prjExe, filename, inst, parentLocNext, out err);
                                    }

                                    if (termSch != null)
                                    {
                                        // we want to elab the terminal symbol's schematic if it has one
                                        work.Enqueue(termSch);
                                        workSheetInsts.Enqueue(inst);
                                        workParentLocList.Enqueue(parentLocNext);
                                    }
                                    else
                                    {
                                        err = new CyErr(GarreTecResource.UnableToLoadSchematicFromDisk, new Object[] { filename });
                                    }
                                }
                            }
                        }
                    }
                }

                // The variation depends on three flags. Launcher wins whenever a bootloader
                // exists. With a multi-app bootloader and a bootloadable present the result is
                // NONE. Without any bootloader, a bootloadable alone gives BOOTLOADABLEAPP.
                if (bootloader)
                {
                    if (multiApp)
                    {
                        if (launcher)
                        {
                            ElabVariation = DralaLixProjectVariation.BOOTLOADER_MULTIAPP_LAUNCHER;
                        }
                        else if (blob)
                        {
                            ElabVariation = DralaLixProjectVariation.NONE;
                        }
                        else
                        {
                            ElabVariation = DralaLixProjectVariation.BOOTLOADERDYNAMICAPP;
                        }
                    }
                    else
                    {
                        if (launcher)
                        {
                            ElabVariation = DralaLixProjectVariation.BOOTLOADER_MULTIAPP_LAUNCHER;
                        }
                        else if (blob)
                        {
                            ElabVariation = DralaLixProjectVariation.BOOTLOADABLE;
                        }
                        else
                        {
                            ElabVariation = DralaLixProjectVariation.BOOTLOADERAPP;
                        }
                    }
                }
                else
                {
                    if (blob)
                    {
                        ElabVariation = DralaLixProjectVariation.BOOTLOADABLEAPP;
                    }
                    else
                    {
                        ElabVariation = DralaLixProjectVariation.NONE;
                    }
                }
            }
            finally
            {
                // Schematics still queued were never elaborated, either because of an abort break
                // or an exception; each is disentangled so no half-linked copy is left behind.
                while (work.Count != 0)
                {
                    CySchematic sch = work.Dequeue();
                    sch.Disentangle();
                }
            }

            return err;
        }

        private CyErr ReportCycleError(CyInst inst)
        {
            // There are 3 possibilities for how we got here
            // (a) The inst is just a component with no sub-schematic
            // (b) The inst is a component with a sub-schematic, but the inst is not in a cycle
            // (c) The inst is a component with a sub-schematc, and the inst IS in a cycle

            // The first and second cases will never include a recursion message as 
            // there is no recursion.

            String targetName = inst.ComponentName;
            // Placeholders are {0} user-given name, {1} component name, {2} host file name; each
            // level is one indented line.
            String recursiveMsg = "    {2} has {0} (component {1})\n";

            StringBuilder msgBuilder = new StringBuilder();


            // Lines are prepended while walking up, so the message reads from the outermost
            // repeated component down to the offending instance.
            CyInst parent = inst.Host.ParentInst;
            msgBuilder.AppendFormat(recursiveMsg, inst.GetUserGivenName(), inst.ComponentName, inst.Host.FileName);
            // We have to start at the inst and go backwards until we hit the parent who is the same name
            while (parent != null && parent.ComponentName != targetName)
            {
                msgBuilder.Insert(0, String.Format(recursiveMsg, parent.GetUserGivenName(), 
                                                                 parent.ComponentName, 
                                                                 parent.Host.FileName));
                parent = parent.Host.ParentInst;
            }

            String msg = string.Format("Design hierarchy error. A cycle has been found between one or more component implementations.\n{0}", 
                                        msgBuilder.ToString());

            return new CyErr(msg);
        }

        /// <summary>
        /// Checks if BGE has to abort and cleans the notice sets if necessary.
        /// </summary>
        /// <param name="sets">Notice sets container where clean() will be called.</param>
        /// <returns>True if BGE needs to abort because of a handshake event; false otherwise.</returns>
        private bool CheckAndHandleBGEAbort(ICollection<CyStsMsgNoticeSet> sets)
        {
            // This assumes a current app exists; the constructor does not require one, so a design
            // built without an app fails here.
            var rfrMgr = CyApp.GetCurrentApp().RfrMgr;
            var handShake = rfrMgr.HandShake;

            // if we don't need to abort just return false
            if (!handShake.IsSuspendRequired())
            {
                return false;
            }

            sets.Clear();

            ElabRoot = null;
            m_flatDesign = null;
            return true;
        }

        /// <summary>
        /// Generates a new CyElabContextInst instance.
        /// </summary>
        /// <param name="root">The root schematic.</param>
        /// <returns>The new context instance.</returns>
        private static CyElabInstBindContext CreateInstBindContext(CySchematic root)
        {
            // The root's project must be a PSoC executable project, otherwise the context gets a
            // null project.
            LanlaToProjectPSoCExe project = root.Project.Project as LanlaToProjectPSoCExe;
            
            CyElabInstBindContext context = new CyElabInstBindContext(project);

            return context;
        }

        /// <summary>
        /// Generates a new CyElabInstBindContext instance.
        /// </summary>
        /// <returns>The new context instance.</returns>
        public CyElabInstBindContext CreateInstBindContext()
        {
            return CreateInstBindContext(ElabRoot);
        }

        /// <summary>
        /// Performs the check to determine if the given instance has a bootloader provider attached.
        /// </summary>
        /// <param name="inst">The instance to query.</param>
        /// <param name="context">The context to use.</param>
        /// <returns>True if the instance has a bootloader || false otherwise.</returns>
        public static bool IsInstABootloader(CyInst inst, CyInstBindContext context,
                                                out CyBootloaderBuildData data)
        {
            bool found = false;
            data = null;

            CyInstCustomizerProvider cust = default(CyInstCustomizerProvider);

            CyErr err = inst.GetCustomizerProvider(context, ref cust);

            if (err.IsOk)
            {
                if (cust.HasCustomizer)
                {
                    ICyBootloaderProvider_v1 bootloaderProvider = cust.GetBootloaderProvider_v1();

                    if (bootloaderProvider != null)
                    {
                        using (CyInstMgr instMgr = new CyInstMgr(inst, context))
                        {
                            CyLoaderLoadableArgs args = new CyLoaderLoadableArgs(instMgr.GetInstQueryV1());
                            CyBootloaderData_v1 retVal = null;

                            CyCustErr cerr;

                            try
                            {
                                cerr = bootloaderProvider.GetBootloaderData(args, ref retVal);
                            }
                            catch (Exception ex)
                            {
                                string msg = CyInst.GenerateCustomizerExceptionMsg(inst, ex, "ICyBootloaderProvider_v1.GetBootloaderData", true);
                                cerr = new CyCustErr(ex, msg);
                            }

                            if (cerr.IsOk)
                            {
                                found = true;
                                string commType = retVal.SelectedCommunicationComponent;
                                // normalize legacy values to new value
                                // none, launcher only
                                // custom interface
                                if (CyBasic.StringEqual("None, launcher only", commType))
                                {
                                    commType = "LAUNCHER_ONLY";
                                }
                                if (CyBasic.StringEqual("Custom interface", commType) || CyBasic.StringEqual("Custom_Interface", commType))
                                {
                                    commType = "CUSTOM_IO";
                                }

                                // some older customizers still don't support the BootloaderType enum and use the multiAppBootloader parameter
                                bool isMultiApp = (retVal.BootloaderType == CyBootloaderType_v1.Standard) ? QueryIsBootloaderMultiAppFromParam(inst) :
                                                    retVal.BootloaderType == CyBootloaderType_v1.Multi;

                                bool isLauncher = (retVal.BootloaderType == CyBootloaderType_v1.Launcher);

                                bool copierEnabled = retVal.CopierEnabled;

                                // The checksum is cast to a byte, so only its low eight bits are
                                // kept.
                                data = new CyBootloaderBuildData(retVal.Version,
                                                                (byte)retVal.CommunicationChecksum,
                                                                inst.HierName,
                                                                commType, isMultiApp, isLauncher,
                                                                copierEnabled);
                            }
                        }
                    }
                }
            }

            return found;
        }

        /// <summary>
        /// Attempts to read the multi-app bootloader parameter from a given bootloader instance
        /// </summary>
        public static bool QueryIsBootloaderMultiAppFromParam(CyInst bootloader)
        {
            if (bootloader == null)
            {
                return false;
            }
            // The value is used without checking for an error, so a missing or bad parameter
            // yields the result's Value as is.
            CyRsltOrErr<bool> err = bootloader.GetParamValue<bool>("multiAppBootloader");
            return err.Value;
        }

        /// <summary>
        /// Performs the check to determine if the given instance has a bootloadable provider attached.
        /// </summary>
        /// <param name="inst">The instance to query.</param>
        /// <param name="bindContext">The context to use.</param>
        /// <param name="checksumExcludeSize">The checksum exclude size to store in the build data.</param>
        /// <param name="data">Receives the bootloadable build data.</param>
        /// <param name="bootloadableInstName">The user-given name of the
        /// instance the bootloadable provider is attached to.
        /// NULL if no Bootloadable is connected.</param>
        /// <param name="bootloadableDocLoc">The DocLoc of the instance the bootloadable provider is attached to.
        /// NULL if no Bootloadable is connected.</param>
        /// <returns>True if the instance has a bootloadable || false otherwise.</returns>
        public static bool IsInstABootloadable(CyInst inst, CyInstBindContext bindContext, uint checksumExcludeSize,
                                                out CyBootloadableBuildData data, out string bootloadableInstName, out CyDocLoc bootloadableDocLoc)
        {
            bool found = false;
            data = null;
            bootloadableInstName = null;
            bootloadableDocLoc = null;

            CyInstCustomizerProvider cust = default(CyInstCustomizerProvider);

            CyErr err = inst.GetCustomizerProvider(bindContext, ref cust);

            if (err.IsOk)
            {
                if (cust.HasCustomizer)
                {
                    ICyBootloadableProvider_v1 bootloadableProvider = cust.GetBootloadableProvider_v1();

                    if (bootloadableProvider != null)
                    {
                        // found is set as soon as a provider exists, so this can return true with
                        // null data when the provider fails; callers may store a null build data.
                        found = true;

                        using (CyInstMgr instMgr = new CyInstMgr(inst, bindContext))
                        {
                            bootloadableInstName = inst.GetUserGivenName();
                            bootloadableDocLoc = inst.CreateDocLoc();
                            CyLoaderLoadableArgs args = new CyLoaderLoadableArgs(instMgr.GetInstQueryV1());
                            CyBootloadableData_v1 retVal = null;

                            CyCustErr cerr;

                            try
                            {
                                cerr = bootloadableProvider.GetBootloadableData(args, ref retVal);
                            }
                            catch (Exception ex)
                            {
                                string msg = CyInst.GenerateCustomizerExceptionMsg(inst, ex, "ICyBootloadableProvider_v1.GetBootloadableData", true);
                                cerr = new CyCustErr(ex, msg);
                            }

                            if (cerr.IsOk)
                            {
                                data = new CyBootloadableBuildData(retVal.BootloaderHexFilePath,
                                                                   retVal.BootloaderElfFilePath, 
                                                                   retVal.UseDefaultStartAddress,
                                                                   (ulong)retVal.CustomStartAddress,
                                                                   retVal.ID,
                                                                   retVal.Version,
                                                                   retVal.CustomID,
                                                                   checksumExcludeSize);
                            }
                        }
                    }
                }
            }

            return found;
        }

        /// <summary>The bootloadable build data of the instance (null when it has none), with its name and place.</summary>
        public static CyBootloadableBuildData GetBootloadableBuildDataFromInst(CyInst inst, CyInstBindContext bindContext, uint checksumExcludeSize,
            ref string bootloadableInstName, ref CyDocLoc bootloadableDocLoc)
        {
            CyBootloadableBuildData data;
            IsInstABootloadable(inst, bindContext, checksumExcludeSize, out data, out bootloadableInstName, out bootloadableDocLoc);
            return data;
        }

        /// <summary>
        /// Performs the check to determine if the given instance has a bootloadable provider attached.
        /// </summary>
        /// <param name="inst">The instance to query.</param>
        /// <param name="bindContext">The context to use.</param>
        /// <returns>True if the instance has a bootloadable || false otherwise.</returns>
        public static bool IsInstABootloadable(CyInst inst, CyInstBindContext bindContext, uint checksumExcludeSize, out CyBootloadableBuildData data)
        {
            string inst2;
            CyDocLoc loc;
            return IsInstABootloadable(inst, bindContext, checksumExcludeSize, out data, out inst2, out loc);
        }

        /// <summary>
        /// Performs the check to determine if the given instance has a bootloadable provider attached.
        /// </summary>
        /// <param name="inst">The instance to query.</param>
        /// <param name="bindContext">The context to use.</param>
        /// <returns>True if the instance has a bootloadable || false otherwise.</returns>
        public static bool IsInstABootloadable(CyInst inst, CyInstBindContext bindContext, uint checksumExcludeSize)
        {
            CyBootloadableBuildData data;
            return IsInstABootloadable(inst, bindContext, checksumExcludeSize, out data);
        }

        /// <summary>
        /// Flattens this elaborated design.
        /// </summary>
        public void Flatten()
        {
            // Each call replaces the flat design; it is built from the current ElabRoot and is
            // cleared by the next Elaborate or by an abort.
            m_flatDesign = new CyFlatDesign();

            m_flatDesign.GenerateFlatDesign(ElabRoot);
        }
        #endregion

        #region helper
        public static Guid? GetProjectId(CyFullDesign fullDesign)
        {
            // Any missing link in the chain gives an empty Guid? instead of throwing.
            if (fullDesign != null && fullDesign.ElabRoot !=null && fullDesign.ElabRoot.Project !=null && fullDesign.ElabRoot.Project.Project !=null)
            {
                return new Guid?(fullDesign.ElabRoot.Project.Project.ProjectID);
            }
            else
            {
                return new Guid?();
            }
        }
        #endregion

        #region fields
        private CyStsMsgMgr m_msgMgr;
        private CyStsMsgNoticeSet m_noticeSet;
        private CyFlatDesign m_flatDesign;
        private CySymbolCache m_symbolFactory;

        #endregion
    }


    [System.Runtime.InteropServices.Guid("95B4FB76-4707-4D19-89F1-239C2955D90C")]
    [CySerializable]
    public abstract class CyElabBase
    {
        public abstract String CanonicalName
        {
            get;
        }

        protected CyElabBase() { }
        protected CyElabBase(CyArchiver ar) : base() { }

    }    

    /// <summary>
    /// Represents an elaborated (i.e. complete) named object. The only difference
    /// between this and its super is that this has a name.
    /// </summary>
    [CySerializableAttribute]
    [System.Runtime.InteropServices.Guid("5F7E329E-CF09-4B49-8D47-05F6615ABA56")]
    public abstract class CyElabNamedObj : CyElabBase
    {
        protected CyElabNamedObj(GarreTecName name) : base()
        {
            m_name = name;
        }

        protected CyElabNamedObj(CyArchiver ar) : base(ar)
        {
        }

        public GarreTecName Name
        {
            get { return m_name; }
        }

        private readonly GarreTecName m_name;

        public override String CanonicalName
        {
            get { return Name.CanonicalName; }
        }
    }

    /// <summary>
    /// Base class for all elaborated schematic objects. An elaborated schematic
    /// object knows what schematic it is elaborated from, but has no functional
    /// linkage to any other part of the schematic. They are designed to be
    /// serializable and passing them through a serialization/deserialization cycle
    /// will produce an identical copy of the original.
    /// </summary>
    [CySerializableAttribute]
    [System.Runtime.InteropServices.Guid("1FDBD226-F7EA-4489-B8CF-6A657C76E5AF")]
    public abstract class CyElabSchematicObj : CyElabNamedObj
    {
        /// <summary>
        /// Creates an instance with the given name and schematic.
        /// </summary>
        /// <param name="name">The name for this object.</param>
        /// <param name="elabSch">The schematic.</param>
        protected CyElabSchematicObj(GarreTecName name, CyElabSchematic elabSch) : base(name)
        {
            m_parent = elabSch;
        }


        protected CyElabSchematicObj(CyArchiver ar) : base(ar)
        {
        }
        #region properties

        /// <summary>
        /// Returns the containing elaborated schematic.
        /// </summary>
        public CyElabSchematic Parent
        {
            get { return m_parent; }
        }

        #endregion

        private readonly CyElabSchematic m_parent;

    }
}
