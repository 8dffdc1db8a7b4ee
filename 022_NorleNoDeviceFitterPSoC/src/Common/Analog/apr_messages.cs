using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using CyDialogResult = NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    internal static partial class apr 
    {
    #region UABOutputDrivingPin
        /// <summary>
        /// UAB output from component {0} cannot drive a pin ({1})
        /// </summary>
        internal static CyDialogResult M0102(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     comp
            , string     gpio
        )
        {
        // Each dialog method follows the same fixed order: fetch the localized texts, fill the
        // summary, build the formatted message and its documentation location, then show it. The
        // formatted message and the location are both passed to ShowMsg, so the later steps depend
        // on the earlier ones.
        CyDialogResult r;
        string localizedSummary;
        string localizedDetail;

            // Get localized summary
            localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0102", "UAB output from component {0} cannot drive a pin ({1})");
            // The verbatim default keeps its line breaks and leading spaces inside the text. It is
            // fetched under the same "apr" and "M0102" keys as the summary, so a translation of
            // one should come with a translation of the other.
            localizedDetail  = msgMgr.GetLocalizedDesc   ("apr", "M0102", @"
      The output terminal of this uab-based component connects to a GPIO, but UABs lack the drive strength to
      directly feed a pin. Please use an opamp to buffer the UAB output before driving a pin.
    ");
            // Both msg and docloc are needed by the ShowMsg call below. docloc is set through the
            // out parameter of CyFormatMsg, so CyFormatMsg has to run first.
            string  msg;
            CyDocLoc docloc;

            // Create locaized summary
            string localizedSummaryWithParams = String.Format(localizedSummary,  comp, gpio);

            //create documimentation link
            msg    = msgMgr.CyFormatMsg(out docloc, "apr", "M0102", CyStsMsgFormat.UTIL_INFO_LEVEL
                    , localizedSummaryWithParams
                    , msgAppName);

            // Show the message
            r = msgMgr.ShowMsg("apr", "M0102", msg, localizedSummaryWithParams, localizedDetail, null
                    , CyStsMsgLevel.WARNING, CyStsMsgType.MULTIPLE
                    , CyStsMsgResult.OK, docloc, null, null, null, null, null);

            // ShowMsg is only offered CyStsMsgResult.OK, so the caller receives whatever result
            // the manager reports for that choice.
            return r;
        }

        /// <summary>
        /// Calls apr.m0102 : UAB output from component {0} cannot drive a pin ({1})
        /// </summary>
        internal static CyDialogResult UABOutputDrivingPin(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     comp
            , string     gpio
        ) { return M0102( msgMgr, msgAppName, comp, gpio ); }
    #endregion

    #region MARSUnsupportedPSoC4
        /// <summary>
        /// The MARS component {0} is not supported on PSoC4
        /// </summary>
        internal static CyDialogResult M0103(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     mars
        )
        {
        // Same sequence as M0102, with one difference: the type argument is CyStsMsgType.ONCE
        // instead of MULTIPLE. That is the only shown difference in how this warning is handed to
        // the manager.
        CyDialogResult r;
        string localizedSummary;
        string localizedDetail;

            // Get localized summary
            localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0103", "The MARS component {0} is not supported on PSoC4");
            // The default detail says that routing constraints are ignored and the design is still
            // built. The call below shows it at WARNING level, not as an error.
            localizedDetail  = msgMgr.GetLocalizedDesc   ("apr", "M0103", @"
      MARS components other than net-join are not supported on PSoC4 due to differences in routing interconnect.
      Your design has been built but the routing constraints have been ignored. To manually control routing of your
      design, please use the analog device editor.
    ");
            // msg receives the CyFormatMsg result, and docloc is filled through its out parameter.
            // Both then go to ShowMsg.
            string  msg;
            CyDocLoc docloc;

            // Create locaized summary
            string localizedSummaryWithParams = String.Format(localizedSummary,  mars);

            //create documimentation link
            msg    = msgMgr.CyFormatMsg(out docloc, "apr", "M0103", CyStsMsgFormat.UTIL_INFO_LEVEL
                    , localizedSummaryWithParams
                    , msgAppName);

            // Show the message
            r = msgMgr.ShowMsg("apr", "M0103", msg, localizedSummaryWithParams, localizedDetail, null
                    , CyStsMsgLevel.WARNING, CyStsMsgType.ONCE
                    , CyStsMsgResult.OK, docloc, null, null, null, null, null);

            // The result is returned unchanged, so callers see exactly what ShowMsg produced.
            return r;
        }

        /// <summary>
        /// Calls apr.m0103 : The MARS component {0} is not supported on PSoC4
        /// </summary>
        internal static CyDialogResult MARSUnsupportedPSoC4(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     mars
        ) { return M0103( msgMgr, msgAppName, mars ); }
    #endregion

    #region NotUltraNet
        /// <summary>
        /// Locked supernet route exists for {0}, but it's just a regular net with no super-net.
        /// </summary>
        internal static CyDialogResult M0104(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     netName
        )
        {
        // The summary has one placeholder, which is filled with netName. If a localized summary
        // contains a placeholder with an index above {0}, String.Format will throw a
        // FormatException, because only one argument is supplied.
        CyDialogResult r;
        string localizedSummary;
        string localizedDetail;

            // Get localized summary
            localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0104", "Locked supernet route exists for {0}, but it's just a regular net with no super-net.");
            // Inside this verbatim string, the doubled quotes around super-nets become single
            // quote characters in the shown text.
            localizedDetail  = msgMgr.GetLocalizedDesc   ("apr", "M0104", @"
      Locked routes can be applied to either nets or ""super-nets"" (the collection of nets and the net-ties that
      connect them). Locking the super-net should only be done when nets have been joined (i.e. when there is a
      non-trivial super-net).
    ");
            // msg and docloc must be filled by CyFormatMsg before they are passed to ShowMsg.
            string  msg;
            CyDocLoc docloc;

            // Create locaized summary
            string localizedSummaryWithParams = String.Format(localizedSummary,  netName);

            //create documimentation link
            msg    = msgMgr.CyFormatMsg(out docloc, "apr", "M0104", CyStsMsgFormat.UTIL_INFO_LEVEL
                    , localizedSummaryWithParams
                    , msgAppName);

            // Show the message
            r = msgMgr.ShowMsg("apr", "M0104", msg, localizedSummaryWithParams, localizedDetail, null
                    , CyStsMsgLevel.WARNING, CyStsMsgType.MULTIPLE
                    , CyStsMsgResult.OK, docloc, null, null, null, null, null);

            // The ShowMsg result is passed straight back to the caller.
            return r;
        }

        /// <summary>
        /// Calls apr.m0104 : Locked supernet route exists for {0}, but it's just a regular net with no super-net.
        /// </summary>
        internal static CyDialogResult NotUltraNet(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     netName
        ) { return M0104( msgMgr, msgAppName, netName ); }
    #endregion

    #region UnlockedSubNet
        /// <summary>
        /// Not all nets joined to {0} have been locked. {1} is not locked.
        /// </summary>
        internal static CyDialogResult M0105(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     netName
            , string     unlockedNetName
        )
        {
        // Two placeholders are filled in order: {0} with netName and {1} with unlockedNetName. A
        // translation may reorder them in the text, but it must not use an index above {1}.
        CyDialogResult r;
        string localizedSummary;
        string localizedDetail;

            // Get localized summary
            localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0105", "Not all nets joined to {0} have been locked. {1} is not locked.");
            // The default detail names the rule this warning reports: for a locked super-net
            // route, each joined net must be locked as well.
            localizedDetail  = msgMgr.GetLocalizedDesc   ("apr", "M0105", @"
      In order to use locked routes for a super-net (a collection of nets joined by net-ties), each of the individual
      nets must be locked too.
    ");
            // Both locals are filled by the CyFormatMsg call and consumed by ShowMsg.
            string  msg;
            CyDocLoc docloc;

            // Create locaized summary
            string localizedSummaryWithParams = String.Format(localizedSummary,  netName, unlockedNetName);

            //create documimentation link
            msg    = msgMgr.CyFormatMsg(out docloc, "apr", "M0105", CyStsMsgFormat.UTIL_INFO_LEVEL
                    , localizedSummaryWithParams
                    , msgAppName);

            // Show the message
            r = msgMgr.ShowMsg("apr", "M0105", msg, localizedSummaryWithParams, localizedDetail, null
                    , CyStsMsgLevel.WARNING, CyStsMsgType.MULTIPLE
                    , CyStsMsgResult.OK, docloc, null, null, null, null, null);

            // The caller receives the dialog result unchanged.
            return r;
        }

        /// <summary>
        /// Calls apr.m0105 : Not all nets joined to {0} have been locked. {1} is not locked.
        /// </summary>
        internal static CyDialogResult UnlockedSubNet(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     netName
            , string     unlockedNetName
        ) { return M0105( msgMgr, msgAppName, netName, unlockedNetName ); }
    #endregion

    #region UnconnectedSuperNetRoute
        /// <summary>
        /// The locked super-net route for {0} is not a single fully connected route.
        /// </summary>
        internal static CyDialogResult M0106(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     netName
        )
        {
        // This method and M0107 take the same single argument and follow the same steps. They
        // differ only in their code and text, so they must be raised with different keys to keep
        // their translations apart.
        CyDialogResult r;
        string localizedSummary;
        string localizedDetail;

            // Get localized summary
            localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0106", "The locked super-net route for {0} is not a single fully connected route.");
            // The default detail ends without a period. Whatever the localization store returns
            // replaces this text as a whole.
            localizedDetail = msgMgr.GetLocalizedDesc("apr", "M0106", @"
      In order to use locked routes for a super-net(a collection of nets joined by net-ties), the locked route must
      connect all of the individual nets. At least one net has not been connected to the others by the locked route
    ");
            // docloc is assigned only through the out parameter of CyFormatMsg below.
            string  msg;
            CyDocLoc docloc;

            // Create locaized summary
            string localizedSummaryWithParams = String.Format(localizedSummary,  netName);

            //create documimentation link
            msg    = msgMgr.CyFormatMsg(out docloc, "apr", "M0106", CyStsMsgFormat.UTIL_INFO_LEVEL
                    , localizedSummaryWithParams
                    , msgAppName);

            // Show the message
            r = msgMgr.ShowMsg("apr", "M0106", msg, localizedSummaryWithParams, localizedDetail, null
                    , CyStsMsgLevel.WARNING, CyStsMsgType.MULTIPLE
                    , CyStsMsgResult.OK, docloc, null, null, null, null, null);

            // The ShowMsg result is returned without being examined.
            return r;
        }

        /// <summary>
        /// Calls apr.m0106 : The locked super-net route for {0} is not a single fully connected route.
        /// </summary>
        internal static CyDialogResult UnconnectedSuperNetRoute(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     netName
        ) { return M0106( msgMgr, msgAppName, netName ); }
    #endregion

    #region IncompleteSuperNetRoute
        /// <summary>
        /// The locked super-net route for {0} does not contain all of the sub-nets.
        /// </summary>
        internal static CyDialogResult M0107(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     netName
        )
        {
        // The sequence matches M0106. Only the "M0107" key and the texts differ.
        CyDialogResult r;
        string localizedSummary;
        string localizedDetail;

            // Get localized summary
            localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0107", "The locked super-net route for {0} does not contain all of the sub-nets.");
            // The default detail states the rule being reported: the locked super-net route must
            // contain at least all of the sub-nets.
            localizedDetail = msgMgr.GetLocalizedDesc("apr", "M0107", @"
      In order to use locked routes for a super-net(a collection of nets joined by net-ties), the locked route must
      contain at least all of the sub-nets.
    ");
            // msg and docloc are produced by CyFormatMsg and both are passed to ShowMsg.
            string  msg;
            CyDocLoc docloc;

            // Create locaized summary
            string localizedSummaryWithParams = String.Format(localizedSummary,  netName);

            //create documimentation link
            msg    = msgMgr.CyFormatMsg(out docloc, "apr", "M0107", CyStsMsgFormat.UTIL_INFO_LEVEL
                    , localizedSummaryWithParams
                    , msgAppName);

            // Show the message
            r = msgMgr.ShowMsg("apr", "M0107", msg, localizedSummaryWithParams, localizedDetail, null
                    , CyStsMsgLevel.WARNING, CyStsMsgType.MULTIPLE
                    , CyStsMsgResult.OK, docloc, null, null, null, null, null);

            // The result comes straight from ShowMsg.
            return r;
        }

        /// <summary>
        /// Calls apr.m0107 : The locked super-net route for {0} does not contain all of the sub-nets.
        /// </summary>
        internal static CyDialogResult IncompleteSuperNetRoute(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     netName
        ) { return M0107( msgMgr, msgAppName, netName ); }
    #endregion

    #region ADVLockedNetShort
        /// <summary>
        /// Locked nets {0} and {1} are shorted together at {2}
        /// </summary>
        internal static CyStsMsg M0108(
              CyStsMsgNoticeSet                      set
            , Guid?                                  projectID
            , Object                                 agent
            , IEnumerable<CyDocLoc>                  locs
            , string net1
            , string net2
            , string location
        )
        {
        // Notice methods take a CyStsMsgNoticeSet and return a CyStsMsg, not a dialog result. No
        // msgAppName is involved, and CyFormatMsg is called with ADVISORY rather than
        // UTIL_INFO_LEVEL.
        string localizedSummary;
        string localizedDetail;
        CyStsMsg s;
        // The manager is taken from the set, so set must not be null, or this line throws a
        // NullReferenceException before any message is built.
        CyStsMsgMgr msgMgr = set.MsgMgr;

            // Get localized summary
            localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0108", "Locked nets {0} and {1} are shorted together at {2}");
            // This default detail, together with the filled summary, is handed to ShowNotice along
            // with locs and agent.
            localizedDetail  = msgMgr.GetLocalizedDesc   ("apr", "M0108", @"
      The locked route of 2 different nets contain the same component (wire or switch) so they must be
      short circuited together.
    ");
            // CyFormatMsg sets docloc through its out parameter, and its return value is not kept
            // here.
            CyDocLoc docloc;

            // Create locaized summary
            string localizedSummaryWithParams = String.Format(localizedSummary,  net1, net2, location);

            //create documimentation link
            msgMgr.CyFormatMsg(out docloc, "apr", "M0108", CyStsMsgFormat.ADVISORY
                    , localizedSummaryWithParams
                    );

            // Show the notice
            s = msgMgr.ShowNotice(set, projectID, "apr", "M0108", localizedSummaryWithParams, localizedDetail, locs, agent
                    , CyStsMsgLevel.WARNING, CyStsMsgType.ONCE
            );
            // This notice is raised with type ONCE, and the CyStsMsg from ShowNotice is returned
            // to the caller.
            return s;
        }

        /// <summary>
        /// Calls apr.m0108 : Locked nets {0} and {1} are shorted together at {2}
        /// </summary>
        internal static CyStsMsg ADVLockedNetShort(
              CyStsMsgNoticeSet                      set
            , Guid?                                  projectID
            , Object                                 agent
            , IEnumerable<CyDocLoc>                  locs
            , string net1
            , string net2
            , string location
        ) { return M0108( set, projectID, agent, locs, net1, net2, location ); }
    #endregion

    #region ADVNotFixedLocation
        /// <summary>
        /// {0} has a locked route but {1} which is part of the signal does not have a fixed placement.
        /// </summary>
        internal static CyStsMsg M0109(
              CyStsMsgNoticeSet                      set
            , Guid?                                  projectID
            , Object                                 agent
            , IEnumerable<CyDocLoc>                  locs
            , string lockedNet
            , string missingItem
        )
        {
        // Two placeholders are used: {0} is lockedNet and {1} is missingItem. Notices use the type
        // COMPONENT here, where M0108 uses ONCE.
        string localizedSummary;
        string localizedDetail;
        CyStsMsg s;
        // set.MsgMgr is read first, so a null set throws here before any localized text is
        // fetched.
        CyStsMsgMgr msgMgr = set.MsgMgr;

            // Get localized summary
            localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0109", "{0} has a locked route but {1} which is part of the signal does not have a fixed placement.");
            // The default detail refers to apr.m0081 by its code. That text is shown to the user
            // only, and no code here depends on it.
            localizedDetail  = msgMgr.GetLocalizedDesc   ("apr", "M0109", @"
      A net with a locked route is connected to a component without a fixed placement. This will result in the locked
      route being extended. If seen in conjunction with apr.m0081 for the same net and component type this may indicate
      a component has been inadvertently unlocked.
    ");
            // docloc is filled by CyFormatMsg below.
            CyDocLoc docloc;

            // Create locaized summary
            string localizedSummaryWithParams = String.Format(localizedSummary,  lockedNet, missingItem);

            //create documimentation link
            msgMgr.CyFormatMsg(out docloc, "apr", "M0109", CyStsMsgFormat.ADVISORY
                    , localizedSummaryWithParams
                    );

            // Show the notice
            s = msgMgr.ShowNotice(set, projectID, "apr", "M0109", localizedSummaryWithParams, localizedDetail, locs, agent
                    , CyStsMsgLevel.WARNING, CyStsMsgType.COMPONENT
            );
            // The CyStsMsg returned by ShowNotice goes back to the caller.
            return s;
        }

        /// <summary>
        /// Calls apr.m0109 : {0} has a locked route but {1} which is part of the signal does not have a fixed placement.
        /// </summary>
        internal static CyStsMsg ADVNotFixedLocation(
              CyStsMsgNoticeSet                      set
            , Guid?                                  projectID
            , Object                                 agent
            , IEnumerable<CyDocLoc>                  locs
            , string lockedNet
            , string missingItem
        ) { return M0109( set, projectID, agent, locs, lockedNet, missingItem ); }
    #endregion

    #region ADVLockedRouteBurns
        /// <summary>
        /// 
        /// Locked route of {0} touches {1}. {2} will need to be relocated during the next build.
        /// 
        /// </summary>
        internal static CyStsMsg M0110(
              CyStsMsgNoticeSet                      set
            , Guid?                                  projectID
            , Object                                 agent
            , IEnumerable<CyDocLoc>                  locs
            , string lockedNet
            , string ffb
            , string cell
        )
        {
        // M0110 and M0111 take the same three strings in the same order: {0} is lockedNet, {1} is
        // ffb and {2} is cell. They differ in their text and in the notice type, COMPONENT here
        // and ONCE in M0111.
        string localizedSummary;
        string localizedDetail;
        CyStsMsg s;
        // A null set fails at this line, before any localized text is fetched.
        CyStsMsgMgr msgMgr = set.MsgMgr;

            // Get localized summary
            localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0110", "\n      Locked route of {0} touches {1}. {2} will need to be relocated during the next build.\n    ");
            // The default summary for this code begins and ends with a newline and spaces. That
            // whitespace stays in localizedSummaryWithParams unless the localized text leaves it
            // out.
            localizedDetail  = msgMgr.GetLocalizedDesc   ("apr", "M0110", @"
      A locked route makes a connection to something that is not part of the connectivity of the signal. Often this
      is intentional, but it does consume resources that might otherwise be available for automated place and route
    ");
            // CyFormatMsg assigns docloc through its out parameter, and its return value is
            // discarded.
            CyDocLoc docloc;

            // Create locaized summary
            string localizedSummaryWithParams = String.Format(localizedSummary,  lockedNet, ffb, cell);

            //create documimentation link
            msgMgr.CyFormatMsg(out docloc, "apr", "M0110", CyStsMsgFormat.ADVISORY
                    , localizedSummaryWithParams
                    );

            // Show the notice
            s = msgMgr.ShowNotice(set, projectID, "apr", "M0110", localizedSummaryWithParams, localizedDetail, locs, agent
                    , CyStsMsgLevel.WARNING, CyStsMsgType.COMPONENT
            );
            // The notice object from ShowNotice is returned unchanged.
            return s;
        }

        /// <summary>
        /// Calls apr.m0110 : 
        /// 
        /// Locked route of {0} touches {1}. {2} will need to be relocated during the next build.
        /// 
        /// </summary>
        internal static CyStsMsg ADVLockedRouteBurns(
              CyStsMsgNoticeSet                      set
            , Guid?                                  projectID
            , Object                                 agent
            , IEnumerable<CyDocLoc>                  locs
            , string lockedNet
            , string ffb
            , string cell
        ) { return M0110( set, projectID, agent, locs, lockedNet, ffb, cell ); }
    #endregion

    #region ADVLockedRouteShorts
        /// <summary>
        /// 
        /// Locked route of {0} touches {1}. {2} is locked in this location.
        /// 
        /// </summary>
        internal static CyStsMsg M0111(
              CyStsMsgNoticeSet                      set
            , Guid?                                  projectID
            , Object                                 agent
            , IEnumerable<CyDocLoc>                  locs
            , string lockedNet
            , string ffb
            , string cell
        )
        {
        // Same parameters and placeholder order as M0110. Only the key, the text and the ONCE type
        // differ.
        string localizedSummary;
        string localizedDetail;
        CyStsMsg s;
        // The manager comes from the set, so set must be non-null.
        CyStsMsgMgr msgMgr = set.MsgMgr;

            // Get localized summary
            localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0111", "\n      Locked route of {0} touches {1}. {2} is locked in this location.\n    ");
            // This default detail is word-for-word the same as M0110's. Each is stored under its
            // own key, so a translation of one does not carry over to the other.
            localizedDetail  = msgMgr.GetLocalizedDesc   ("apr", "M0111", @"
      A locked route makes a connection to something that is not part of the connectivity of the signal. Often this
      is intentional, but it does consume resources that might otherwise be available for automated place and route
    ");
            // docloc is set by the CyFormatMsg call below.
            CyDocLoc docloc;

            // Create locaized summary
            string localizedSummaryWithParams = String.Format(localizedSummary,  lockedNet, ffb, cell);

            //create documimentation link
            msgMgr.CyFormatMsg(out docloc, "apr", "M0111", CyStsMsgFormat.ADVISORY
                    , localizedSummaryWithParams
                    );

            // Show the notice
            s = msgMgr.ShowNotice(set, projectID, "apr", "M0111", localizedSummaryWithParams, localizedDetail, locs, agent
                    , CyStsMsgLevel.WARNING, CyStsMsgType.ONCE
            );
            // The ShowNotice result is returned to the caller.
            return s;
        }

        /// <summary>
        /// Calls apr.m0111 : 
        /// 
        /// Locked route of {0} touches {1}. {2} is locked in this location.
        /// 
        /// </summary>
        internal static CyStsMsg ADVLockedRouteShorts(
              CyStsMsgNoticeSet                      set
            , Guid?                                  projectID
            , Object                                 agent
            , IEnumerable<CyDocLoc>                  locs
            , string lockedNet
            , string ffb
            , string cell
        ) { return M0111( set, projectID, agent, locs, lockedNet, ffb, cell ); }
    #endregion

    #region LockedRouteMARSFailure
        /// <summary>
        /// 
        /// Locked route of {0} contains routing resources which conflict with net/mux constraint
        /// 
        /// </summary>
        internal static CyDialogResult M0112(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     lockedNet
        )
        {
        // This is a dialog warning, not a notice. It takes a single placeholder, {0}, which is
        // filled with lockedNet.
        CyDialogResult r;
        string localizedSummary;
        string localizedDetail;

            // Get localized summary
            localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0112", "\n      Locked route of {0} contains routing resources which conflict with net/mux constraint\n    ");
            // The default summary above carries a leading and trailing newline with spaces, and
            // those characters appear in the filled summary text.
            localizedDetail  = msgMgr.GetLocalizedDesc   ("apr", "M0112", @"
      A net or mux constraint has been applied to this net; however, the locked route contains routing locations 
      which conflict the constraint
    ");
            // msg and docloc come from CyFormatMsg and are both passed to ShowMsg.
            string  msg;
            CyDocLoc docloc;

            // Create locaized summary
            string localizedSummaryWithParams = String.Format(localizedSummary,  lockedNet);

            //create documimentation link
            msg    = msgMgr.CyFormatMsg(out docloc, "apr", "M0112", CyStsMsgFormat.UTIL_INFO_LEVEL
                    , localizedSummaryWithParams
                    , msgAppName);

            // Show the message
            r = msgMgr.ShowMsg("apr", "M0112", msg, localizedSummaryWithParams, localizedDetail, null
                    , CyStsMsgLevel.WARNING, CyStsMsgType.MULTIPLE
                    , CyStsMsgResult.OK, docloc, null, null, null, null, null);

            // The ShowMsg result is returned unchanged.
            return r;
        }

        /// <summary>
        /// Calls apr.m0112 : 
        /// 
        /// Locked route of {0} contains routing resources which conflict with net/mux constraint
        /// 
        /// </summary>
        internal static CyDialogResult LockedRouteMARSFailure(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     lockedNet
        ) { return M0112( msgMgr, msgAppName, lockedNet ); }
    #endregion

    #region LockedRouteStayAwakeFailure
        /// <summary>
        /// 
        /// Locked route of {0} contains routing resources which conflict with the stay awake constraint
        /// 
        /// </summary>
        internal static CyDialogResult M0113(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     lockedNet
        )
        {
        // Same structure as M0112, with its own "M0113" key and texts.
        CyDialogResult r;
        string localizedSummary;
        string localizedDetail;

            // Get localized summary
            localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0113", "\n      Locked route of {0} contains routing resources which conflict with the stay awake constraint\n    ");
            // The default detail has two spaces after the first sentence. That spacing is
            // reproduced as written.
            localizedDetail  = msgMgr.GetLocalizedDesc   ("apr", "M0113", @"
      Nets with stay awake constraints must use resources which remain active during sleep.  The net, however
      contains resources which become disconnected during sleep.
    ");
            // CyFormatMsg fills both locals before ShowMsg uses them.
            string  msg;
            CyDocLoc docloc;

            // Create locaized summary
            string localizedSummaryWithParams = String.Format(localizedSummary,  lockedNet);

            //create documimentation link
            msg    = msgMgr.CyFormatMsg(out docloc, "apr", "M0113", CyStsMsgFormat.UTIL_INFO_LEVEL
                    , localizedSummaryWithParams
                    , msgAppName);

            // Show the message
            r = msgMgr.ShowMsg("apr", "M0113", msg, localizedSummaryWithParams, localizedDetail, null
                    , CyStsMsgLevel.WARNING, CyStsMsgType.MULTIPLE
                    , CyStsMsgResult.OK, docloc, null, null, null, null, null);

            // Callers get the ShowMsg result directly.
            return r;
        }

        /// <summary>
        /// Calls apr.m0113 : 
        /// 
        /// Locked route of {0} contains routing resources which conflict with the stay awake constraint
        /// 
        /// </summary>
        internal static CyDialogResult LockedRouteStayAwakeFailure(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     lockedNet
        ) { return M0113( msgMgr, msgAppName, lockedNet ); }
    #endregion

    #region LockedPlacementDiffers
        /// <summary>
        /// 
        /// Placement of {0} was {1} in the last build, but the locked location is {2}
        /// 
        /// </summary>
        internal static CyStsMsg M0114(
              CyStsMsgNoticeSet                      set
            , Guid?                                  projectID
            , Object                                 agent
            , IEnumerable<CyDocLoc>                  locs
            , string lockedCell
            , string fitterLoc
            , string lockedLoc
        )
        {
        // Three placeholders are filled in this order: {0} is lockedCell, {1} is fitterLoc (the
        // location from the last build) and {2} is lockedLoc.
        string localizedSummary;
        string localizedDetail;
        CyStsMsg s;
        // Reading set.MsgMgr requires a non-null set.
        CyStsMsgMgr msgMgr = set.MsgMgr;

            // Get localized summary
            localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0114", "\n      Placement of {0} was {1} in the last build, but the locked location is {2}\n    ");
            // The default detail tells the user that building again removes this notice. The
            // notice type passed below is COMPONENT.
            localizedDetail  = msgMgr.GetLocalizedDesc   ("apr", "M0114", @"
      The location being displayed is based on the locked location not the location in the last build. Build again to
      remove this message.
    ");
            // docloc is filled through the out parameter of CyFormatMsg.
            CyDocLoc docloc;

            // Create locaized summary
            string localizedSummaryWithParams = String.Format(localizedSummary,  lockedCell, fitterLoc, lockedLoc);

            //create documimentation link
            msgMgr.CyFormatMsg(out docloc, "apr", "M0114", CyStsMsgFormat.ADVISORY
                    , localizedSummaryWithParams
                    );

            // Show the notice
            s = msgMgr.ShowNotice(set, projectID, "apr", "M0114", localizedSummaryWithParams, localizedDetail, locs, agent
                    , CyStsMsgLevel.WARNING, CyStsMsgType.COMPONENT
            );
            // The CyStsMsg from ShowNotice is returned.
            return s;
        }

        /// <summary>
        /// Calls apr.m0114 : 
        /// 
        /// Placement of {0} was {1} in the last build, but the locked location is {2}
        /// 
        /// </summary>
        internal static CyStsMsg LockedPlacementDiffers(
              CyStsMsgNoticeSet                      set
            , Guid?                                  projectID
            , Object                                 agent
            , IEnumerable<CyDocLoc>                  locs
            , string lockedCell
            , string fitterLoc
            , string lockedLoc
        ) { return M0114( set, projectID, agent, locs, lockedCell, fitterLoc, lockedLoc ); }
    #endregion

    #region SIOLocationConflict
        /// <summary>
        /// Cannot place {0} at SIO port "{1}"; {2} has already been placed there.
        /// </summary>
        internal static CyDialogResult M0115(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     sioCell
            , string     location
            , string     otherCell
        )
        {
        // Three placeholders: {0} is sioCell, {1} is location and {2} is otherCell.
        CyDialogResult r;
        string localizedSummary;
        string localizedDetail;

            // Get localized summary
            localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0115", @"Cannot place {0} at SIO port ""{1}""; {2} has already been placed there.");
            // The default summary above is a verbatim string, so each pair of doubled quotes
            // around {1} becomes a single quote character around the filled location.
            localizedDetail  = msgMgr.GetLocalizedDesc   ("apr", "M0115", @"
      The location for the SIO port is over constrained.  Remove the conflicting constraint(s).
    ");
            // Both msg and docloc are needed by ShowMsg and are set by CyFormatMsg.
            string  msg;
            CyDocLoc docloc;

            // Create locaized summary
            string localizedSummaryWithParams = String.Format(localizedSummary,  sioCell, location, otherCell);

            //create documimentation link
            msg    = msgMgr.CyFormatMsg(out docloc, "apr", "M0115", CyStsMsgFormat.UTIL_INFO_LEVEL
                    , localizedSummaryWithParams
                    , msgAppName);

            // Show the message
            r = msgMgr.ShowMsg("apr", "M0115", msg, localizedSummaryWithParams, localizedDetail, null
                    , CyStsMsgLevel.WARNING, CyStsMsgType.MULTIPLE
                    , CyStsMsgResult.OK, docloc, null, null, null, null, null);

            // The dialog result is returned unchanged.
            return r;
        }

        /// <summary>
        /// Calls apr.m0115 : Cannot place {0} at SIO port "{1}"; {2} has already been placed there.
        /// </summary>
        internal static CyDialogResult SIOLocationConflict(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     sioCell
            , string     location
            , string     otherCell
        ) { return M0115( msgMgr, msgAppName, sioCell, location, otherCell ); }
    #endregion

    #region SIOLocationBurnConflict
        /// <summary>
        /// Cannot place {0} at SIO port "{1}" as that location has already been reserved.
        /// </summary>
        internal static CyDialogResult M0116(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     sioCell
            , string     location
        )
        {
        // Only two placeholders, {0} sioCell and {1} location. A localized summary that uses {2}
        // would make String.Format throw.
        CyDialogResult r;
        string localizedSummary;
        string localizedDetail;

            // Get localized summary
            localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0116", @"Cannot place {0} at SIO port ""{1}"" as that location has already been reserved.");
            // This default detail has the same wording as M0115's, but with less indentation. The
            // leading whitespace is part of the text.
            localizedDetail  = msgMgr.GetLocalizedDesc   ("apr", "M0116", @"
    The location for the SIO port is over constrained.  Remove the conflicting constraint(s).
  ");
            // msg and docloc are produced by CyFormatMsg below.
            string  msg;
            CyDocLoc docloc;

            // Create locaized summary
            string localizedSummaryWithParams = String.Format(localizedSummary,  sioCell, location);

            //create documimentation link
            msg    = msgMgr.CyFormatMsg(out docloc, "apr", "M0116", CyStsMsgFormat.UTIL_INFO_LEVEL
                    , localizedSummaryWithParams
                    , msgAppName);

            // Show the message
            r = msgMgr.ShowMsg("apr", "M0116", msg, localizedSummaryWithParams, localizedDetail, null
                    , CyStsMsgLevel.WARNING, CyStsMsgType.MULTIPLE
                    , CyStsMsgResult.OK, docloc, null, null, null, null, null);

            // Returns whatever ShowMsg reports.
            return r;
        }

        /// <summary>
        /// Calls apr.m0116 : Cannot place {0} at SIO port "{1}" as that location has already been reserved.
        /// </summary>
        internal static CyDialogResult SIOLocationBurnConflict(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     sioCell
            , string     location
        ) { return M0116( msgMgr, msgAppName, sioCell, location ); }
    #endregion

    #region ADVLockedMuxIgnored
        /// <summary>
        /// 
        /// Channel {0} of mux {1} is locked but the router wont use the locked route because {2} is not locked.
        /// 
        /// </summary>
        internal static CyStsMsg M0117(
              CyStsMsgNoticeSet                      set
            , Guid?                                  projectID
            , Object                                 agent
            , IEnumerable<CyDocLoc>                  locs
            , int arm
            , string mux
            , string net
        )
        {
        // {0} receives arm, which is an int. String.Format converts it using the current culture,
        // while {1} and {2} take the mux and net strings.
        string localizedSummary;
        string localizedDetail;
        CyStsMsg s;
        // A null set throws here.
        CyStsMsgMgr msgMgr = set.MsgMgr;

            // Get localized summary
            localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0117", "\n      Channel {0} of mux {1} is locked but the router wont use the locked route because {2} is not locked.\n    ");
            // The default detail states the rule this notice reports: the router only uses a
            // locked mux route when both the input and output nets are locked.
            localizedDetail  = msgMgr.GetLocalizedDesc   ("apr", "M0117", @"
      The router will only use locked routes for muxes when both the input and output net have been locked. To use
      the locked route for the mux, you must also lock the net named in the error message. If you do not wish to lock the
      net, you should unlock the mux channel to remove this message.
    ");
            // docloc is assigned through the out parameter of CyFormatMsg.
            CyDocLoc docloc;

            // Create locaized summary
            string localizedSummaryWithParams = String.Format(localizedSummary,  arm, mux, net);

            //create documimentation link
            msgMgr.CyFormatMsg(out docloc, "apr", "M0117", CyStsMsgFormat.ADVISORY
                    , localizedSummaryWithParams
                    );

            // Show the notice
            s = msgMgr.ShowNotice(set, projectID, "apr", "M0117", localizedSummaryWithParams, localizedDetail, locs, agent
                    , CyStsMsgLevel.WARNING, CyStsMsgType.ONCE
            );
            // The notice is raised with type ONCE, and the resulting CyStsMsg is returned.
            return s;
        }

        /// <summary>
        /// Calls apr.m0117 : 
        /// 
        /// Channel {0} of mux {1} is locked but the router wont use the locked route because {2} is not locked.
        /// 
        /// </summary>
        internal static CyStsMsg ADVLockedMuxIgnored(
              CyStsMsgNoticeSet                      set
            , Guid?                                  projectID
            , Object                                 agent
            , IEnumerable<CyDocLoc>                  locs
            , int arm
            , string mux
            , string net
        ) { return M0117( set, projectID, agent, locs, arm, mux, net ); }
    #endregion

    #region ADVLockedDataIgnored
        /// <summary>
        /// 
        /// Locked route for {0} is ignored because it was not found in the design.
        /// 
        /// </summary>
        internal static CyStsMsg M0118(
              CyStsMsgNoticeSet                      set
            , Guid?                                  projectID
            , Object                                 agent
            , IEnumerable<CyDocLoc>                  locs
            , string net
        )
        {
        // There is a single placeholder, {0}, filled with net. The notice type passed below is
        // COMPONENT.
        string localizedSummary;
        string localizedDetail;
        CyStsMsg s;
        // set must be non-null for this read to succeed.
        CyStsMsgMgr msgMgr = set.MsgMgr;

            // Get localized summary
            localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0118", "\n      Locked route for {0} is ignored because it was not found in the design.\n    ");
            // The default detail says the locked route for a net that is no longer in the design
            // was ignored. That text belongs to this notice, and nothing else in this method
            // changes because of it.
            localizedDetail  = msgMgr.GetLocalizedDesc   ("apr", "M0118", @"
      While reading the locked routes a net name was encountered that no longer exists in the design. The locked route
      was ignored. This probably means you have deleted or renamed the net in the schematic. If you renamed the net,
      you might want to edit or lock it using the new name, otherwise it is safe to ignore this message.  
    ");
            // docloc is set by CyFormatMsg below.
            CyDocLoc docloc;

            // Create locaized summary
            string localizedSummaryWithParams = String.Format(localizedSummary,  net);

            //create documimentation link
            msgMgr.CyFormatMsg(out docloc, "apr", "M0118", CyStsMsgFormat.ADVISORY
                    , localizedSummaryWithParams
                    );

            // Show the notice
            s = msgMgr.ShowNotice(set, projectID, "apr", "M0118", localizedSummaryWithParams, localizedDetail, locs, agent
                    , CyStsMsgLevel.WARNING, CyStsMsgType.COMPONENT
            );
            // The CyStsMsg is returned unchanged.
            return s;
        }

        /// <summary>
        /// Calls apr.m0118 : 
        /// 
        /// Locked route for {0} is ignored because it was not found in the design.
        /// 
        /// </summary>
        internal static CyStsMsg ADVLockedDataIgnored(
              CyStsMsgNoticeSet                      set
            , Guid?                                  projectID
            , Object                                 agent
            , IEnumerable<CyDocLoc>                  locs
            , string net
        ) { return M0118( set, projectID, agent, locs, net ); }
    #endregion

    #region LackResourceToPlaceCsAbuf
        /// <summary>
        /// 
        /// Resource "{0}" must be placed on the same side of CapSense buffer "{1}" because only the same-side
        /// connections between them exist on the chip. The CapSense buffer is placed on the {2} side of the chip. There
        /// are not enough qualified resources of type {3} on the {2} side of the chip.
        /// 
        /// </summary>
        internal static CyDialogResult M0119(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string resourceName
            , string capsenseName
            , string chipSide
            , string resourceType
        )
        {
        // Four placeholders are filled in order: resourceName, capsenseName, chipSide and
        // resourceType. {2} appears twice in the default text and receives chipSide both times.
        CyDialogResult r;
        string localizedSummary;
        string localizedDetail;

            // Get localized summary
            localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0119", @"
      Resource ""{0}"" must be placed on the same side of CapSense buffer ""{1}"" because only the same-side
      connections between them exist on the chip. The CapSense buffer is placed on the {2} side of the chip. There
      are not enough qualified resources of type {3} on the {2} side of the chip.
    ");
            // The default detail is indented one space more than the others. That whitespace is
            // kept as written.
            localizedDetail  = msgMgr.GetLocalizedDesc   ("apr", "M0119", @"
       The CapSense buffer could not be placed because its bonded resource can't be placed on the same side with
       this CapSense buffer. You can reduce the number of CapSense buffer channels in your design, or select a different
       chip with enough resources. 
    ");
            // Both locals are filled by CyFormatMsg and consumed by ShowMsg.
            string  msg;
            CyDocLoc docloc;

            // Create locaized summary
            string localizedSummaryWithParams = String.Format(localizedSummary,  resourceName, capsenseName, chipSide, resourceType);

            //create documimentation link
            msg    = msgMgr.CyFormatMsg(out docloc, "apr", "M0119", CyStsMsgFormat.UTIL_INFO_LEVEL
                    , localizedSummaryWithParams
                    , msgAppName);

            // Show the message
            r = msgMgr.ShowMsg("apr", "M0119", msg, localizedSummaryWithParams, localizedDetail, null
                    , CyStsMsgLevel.WARNING, CyStsMsgType.MULTIPLE
                    , CyStsMsgResult.OK, docloc, null, null, null, null, null);

            // Returns the ShowMsg result.
            return r;
        }

        /// <summary>
        /// Calls apr.m0119 : 
        /// 
        /// Resource "{0}" must be placed on the same side of CapSense buffer "{1}" because only the same-side
        /// connections between them exist on the chip. The CapSense buffer is placed on the {2} side of the chip. There
        /// are not enough qualified resources of type {3} on the {2} side of the chip.
        /// 
        /// </summary>
        internal static CyDialogResult LackResourceToPlaceCsAbuf(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string resourceName
            , string capsenseName
            , string chipSide
            , string resourceType
        ) { return M0119( msgMgr, msgAppName, resourceName, capsenseName, chipSide, resourceType ); }
    #endregion

    #region LockedMuxRouteCanNotContain
        /// <summary>
        /// 
        /// Locked route for mux {0} channel {1} must not contain {2}.
        /// 
        /// </summary>
        internal static CyDialogResult M0120(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     mux
            , int        channel
            , string     wire
        )
        {
        // The channel is an int and is formatted by String.Format into {1}, between the mux string
        // in {0} and the wire string in {2}.
        CyDialogResult r;
        string localizedSummary;
        string localizedDetail;

            // Get localized summary
            localizedSummary = msgMgr.GetLocalizedSummary("apr", "M0120", @"Locked route for mux {0} channel {1} must not contain {2}.");
            // The default detail gives the rule this warning reports: a locked mux route must
            // connect to the input net and to the output net in exactly one place each.
            localizedDetail  = msgMgr.GetLocalizedDesc   ("apr", "M0120", @"
      The locked route for an analog mux must form a single connection between the input and output nets. It must connect
      to the input and output nets in exactly one place each. A mux channel that does not obey these restrictions will
      not be isolated correctly since at most only a single outer switch and single inner switch are controlled by the
      firmware generated for a mux.
    ");
            // msg and docloc are produced together by CyFormatMsg.
            string  msg;
            CyDocLoc docloc;

            // Create locaized summary
            string localizedSummaryWithParams = String.Format(localizedSummary,  mux, channel, wire);

            //create documimentation link
            msg    = msgMgr.CyFormatMsg(out docloc, "apr", "M0120", CyStsMsgFormat.UTIL_INFO_LEVEL
                    , localizedSummaryWithParams
                    , msgAppName);

            // Show the message
            r = msgMgr.ShowMsg("apr", "M0120", msg, localizedSummaryWithParams, localizedDetail, null
                    , CyStsMsgLevel.WARNING, CyStsMsgType.MULTIPLE
                    , CyStsMsgResult.OK, docloc, null, null, null, null, null);

            // The dialog result is returned unchanged.
            return r;
        }

        /// <summary>
        /// Calls apr.m0120 : 
        /// 
        /// Locked route for mux {0} channel {1} must not contain {2}.
        /// 
        /// </summary>
        internal static CyDialogResult LockedMuxRouteCanNotContain(
              CyStsMsgMgr msgMgr
            , string     msgAppName
            , string     mux
            , int        channel
            , string     wire
        ) { return M0120( msgMgr, msgAppName, mux, channel, wire ); }
    #endregion

    }
}
