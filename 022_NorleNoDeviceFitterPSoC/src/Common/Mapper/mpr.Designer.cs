using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    public static partial class mpr
    {
        internal static CyStsMsgDisp.CyDialogResult M0000
        (CyStsMsgMgr msgMgr, string msgAppName, string signame)
        {
            string msgSummary = "All chaining signals \"{0}\" must be " +
                "left unconnected or be connected to the corresponding " +
                "chaining signal of a paired datapath component.";
            string msgDesc = "When a datapath component is chained, the "
                 + "chaining signals that can be used "
                 + "to create larger functions must all be connected the same "
                 + "way. If they are connected to another component, it must "
                 + "be a datapath and all the chaining signals must be "
                 + "connected to the same datapath. For instance if a 16bit "
                 + "function is created using the chaining signals, then the "
                 + "LSB datapath's chaining-out signals must all be connected "
                 + "to the chaining-in signals "
                 + "of the MSB datapath. This is because these chaining "
                 + "signals are hardwired in hardware and cannot make use of "
                 + "the programmable connectivity.";
 

            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr","M0000",msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr","M0000",msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, signame);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0000",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0000",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.INFORMATIONAL, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult InvalidDatapathChaining
        (CyStsMsgMgr msgMgr, string msgAppName, string signame)
        {
            return M0000(msgMgr, msgAppName, signame);
        }

        internal static CyStsMsgDisp.CyDialogResult M0001
        (CyStsMsgMgr msgMgr, string msgAppName, string signame)
        {
            string msgSummary = "Expecting exactly two connections or none " +
                "on a datapath chaining signal \"{0}\".";
            string msgDesc = "Signals used to chain datapaths must have " +
                "exactly two connections (from chain-out of one datapath " +
                "component to chain-in of the corresponding connection of " +
                "the next datapath in the chain).";
 

            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr","M0001",msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr","M0001",msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, signame);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0001",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0001",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.INFORMATIONAL, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult ExpectingTwoConnsOnDPChaining
        (CyStsMsgMgr msgMgr, string msgAppName, string signame)
        {
            return M0001(msgMgr, msgAppName, signame);
        }

        internal static CyStsMsgDisp.CyDialogResult M0002
        (CyStsMsgMgr msgMgr, string msgAppName, string instname, string portname, string signame, string reason)
        {
            string msgSummary = "Datapath \"{0}\" chaining port \"{1}\" is {3} with signal \"{2}\". This is not allowed.";
            string msgDesc = "Datapath chaining ports cannot be tied high or connected to an external IO. The must be left unconnected or connect to appropriate datapath chaining ports.";

            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr", "M0002", msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr", "M0002", msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, instname, portname, signame, reason);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0002",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0002",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.INFORMATIONAL, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult BadCarryIn
        (CyStsMsgMgr msgMgr, string msgAppName, string instname, string portname, string signame, string reason)
        {
            return M0002(msgMgr, msgAppName, instname, portname, signame, reason);
        }

        internal static CyStsMsgDisp.CyDialogResult M0003
        (CyStsMsgMgr msgMgr, string msgAppName, string instname, string portname)
        {
            string msgSummary = "Unknown port name \"{1}\" used on datapath instance \"{0}\". ";

            string msgDesc = "There is a port connection defined for the datapath listed that does not exist on the component.  " +
                "Review any custom written Verilog if it is part of your project, if not, contact Customer Support.";	
			            

            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr", "M0003", msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr", "M0003", msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, instname, portname);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0003",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0003",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.INFORMATIONAL, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult UnknownDPPort
        (CyStsMsgMgr msgMgr, string msgAppName, string instname, string portname)
        {
            return M0003(msgMgr, msgAppName, instname, portname);
        }

        internal static CyStsMsgDisp.CyDialogResult M0004
        (CyStsMsgMgr msgMgr, string msgAppName, string instname, int exp, string lsb_or_msb, int got, string got_ports, string missing_ports)
        {
            string msgSummary = "Datapath instance \"{0}\" expected to have {1} chained signals from {2} side. Found {3} connections " +
                "for \"{4}\". Missing connections for \"{5}\".";

 
            string msgDesc = "When datapath components are chained, all the "  +
                "chaining signals must be connected the same way. This is " +
                "the way the hardware is built. Either leave all the chaining " +
                "ports for a given direction unconnected or connect them " +
                "to the corresponding port(s) of a paired datapath component.";


            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr", "M0004", msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr", "M0004", msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm,instname, exp, lsb_or_msb, got, got_ports, missing_ports );

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0004",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0004",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.INFORMATIONAL, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult WrongNumDPChainConns
        (CyStsMsgMgr msgMgr, string msgAppName, string instname, int exp, string lsb_or_msb, int got, string got_ports, string missing_ports)
        {
            return M0004(msgMgr, msgAppName, instname, exp, lsb_or_msb, got, got_ports, missing_ports);
        }

        internal static CyStsMsgDisp.CyDialogResult M0006
        (CyStsMsgMgr msgMgr, string msgAppName, string instname)
        {
            string msgSummary = "Datapath \"{0}\" found without a clock. This is not allowed.";
            string msgDesc = "The datapath component is a strictly sequential component. You must specify a clock.";
 
            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr","M0006",msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr","M0006",msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, instname);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0006",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0006",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.INFORMATIONAL, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult DatapathWithoutClk
        (this CyStsMsgMgr msgMgr, string msgAppName, string instname)
        {
            return M0006(msgMgr, msgAppName, instname);
        }

        internal static CyStsMsgDisp.CyDialogResult M0007
        (CyStsMsgMgr msgMgr, string msgAppName, string regtype, string instname, string masktype, int got, int exp)
        {
            string msgSummary = "{0} register mask {1}.{2} has {3} bits. Expecting {4} bits.";
            string msgDesc = "The mask(s) for the control and status registers much match the width of the register.";
 
            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr","M0007",msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr","M0007",msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, regtype, instname, masktype, got, exp);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0007",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0007",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.INFORMATIONAL, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult InvalidMaskWidth
        (CyStsMsgMgr msgMgr, string msgAppName, string regtype, string instname, string masktype, int got, int exp)
        {
            return M0007(msgMgr, msgAppName, regtype, instname, masktype, got, exp);
        }

        internal static CyStsMsgDisp.CyDialogResult M0008
        (CyStsMsgMgr msgMgr, string msgAppName, string instname, int got, int exp)
        {
            string msgSummary = "Datapath \"{0}\" has too many primary inputs ({1}). Max of ({2}) expected.";
            string msgDesc = "While the datapath has many inputs, you can only "
                + "select up to the maximum number listed to connect to other "
                + "things in the design.";
 
            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr","M0008",msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr","M0008",msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, instname, got, exp);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0008",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0008",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.INFORMATIONAL, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult TooManySignalsInGroupB
        (CyStsMsgMgr msgMgr, string msgAppName, string instname, int got, int exp)
        {
            return M0008(msgMgr, msgAppName, instname, got, exp);
        }

        internal static CyStsMsgDisp.CyDialogResult M0009
        (CyStsMsgMgr msgMgr, string msgAppName, string instname, int got, int exp)
        {
            string msgSummary = "Datapath \"{0}\" has too many primary outputs ({1}). Max of ({2}) expected.";
            string msgDesc = "While the datapath has many outputs, you can " +
                "only "  + 
                "select up to the maximum number listed to connect to other "  +
                "things in the design.";
 
            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr","M0009",msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr","M0009",msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, instname, got, exp);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0009",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0009",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.INFORMATIONAL, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult TooManyDPOutputs
        (CyStsMsgMgr msgMgr, string msgAppName, string instname, int got, int exp)
        {
            return M0009(msgMgr, msgAppName, instname, got, exp);
        }

        internal static CyStsMsgDisp.CyDialogResult M0010
        (CyStsMsgMgr msgMgr, string msgAppName, string sigName, string reason)
        {
            string msgSummary = "Bad carry chain COUT for signal \"{0}\". Reason: ({1}).";

            string msgDesc = "A macrocell-carry chain cell has limited "
                + "connectivity and it must connect to the appropriate port "
                + "(CIN) on another carry-chain cell or be left un-connected.";


            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr","M0010",msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr","M0010",msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, sigName, reason);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0010",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0010",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.INFORMATIONAL, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult BadCarryChain
        (CyStsMsgMgr msgMgr, string msgAppName, string sigName, string reason)
        {
            return M0010(msgMgr, msgAppName, sigName, reason);
        }

        internal static CyStsMsgDisp.CyDialogResult M0011
        (CyStsMsgMgr msgMgr, string msgAppName, string sigName)
        {
            string msgSummary = "Signal \"{0}\" has no source (no driver).";

            string msgDesc = "Most signals need to be driven by something. " +
                "It is an error to leave a signal floating.";


            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr","M0011",msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr","M0011",msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, sigName);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0011",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0011",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.INFORMATIONAL, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult FloatingSignalError
        (CyStsMsgMgr msgMgr, string msgAppName, string sigName)
        {
            return M0011(msgMgr, msgAppName, sigName);
        }

        internal static CyStsMsgDisp.CyDialogResult M0012
        (CyStsMsgMgr msgMgr, string msgAppName, string instName)
        {
            string msgSummary = "Unsupported connectivity for cy_psoc3_carry \"{0}\".";

            string msgDesc = "A carry chain component is used in an invalid "
                + "way. Carry chains must be connected to other carry chains "
                + "to form an arithmetic function.";


            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr","M0012",msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr","M0012",msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, instName);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0012",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0012",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.INFORMATIONAL, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult UnsupporedCarry
        (CyStsMsgMgr msgMgr, string msgAppName, string instName)
        {
            return M0012(msgMgr, msgAppName, instName);
        }

        internal static CyStsMsgDisp.CyDialogResult M0013
        (CyStsMsgMgr msgMgr, string msgAppName, string compType, string instName)
        {
            string msgSummary = "Unknown component type \"{0}\" encountered for instance \"{1}\".";
            string msgDesc = "This is an unsupported component type. It is " +
                "potentially a bug in the tool-chain for this device.";


            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr","M0013",msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr","M0013",msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, compType, instName);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0013",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0013",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.INFORMATIONAL, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult UnknownComponentType
        (CyStsMsgMgr msgMgr, string msgAppName, string compType, string instName)
        {
            return M0013(msgMgr, msgAppName, compType, instName);
        }

        internal static CyStsMsgDisp.CyDialogResult M0014
        (CyStsMsgMgr msgMgr, string msgAppName, string resType, int max, int needed)
        {
            string msgSummary = "Resource limit: Maximum number of {0} exceeded (max={1}, needed={2}).";

            string msgDesc = "The requested resource was not available the " +
                "quantity required by the design.  Update the design or " +
                "select a device with a greater number of the resource " +
                "requested.";


            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr","M0014",msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr","M0014",msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, resType, max,needed);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0014",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0014",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.INFORMATIONAL, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult ResourceLimitExceeded
        (CyStsMsgMgr msgMgr, string msgAppName, string resType, int max, int needed)
        {
            return M0014(msgMgr, msgAppName, resType, max, needed);
        }

        internal static CyStsMsgDisp.CyDialogResult M0016
        (CyStsMsgMgr msgMgr, string msgAppName, string compName, string eqn)
        {
            string msgSummary = "Macrocell: \"{0}\" Unhanded complex clock with equation \"{1}\".";

            string msgDesc = "A complex clock with the shown equation was unhanded.";


            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr","M0016",msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr","M0016",msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, compName, eqn);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0016",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0016",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.INFORMATIONAL, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult UnhandledComplexClock
        (CyStsMsgMgr msgMgr, string msgAppName, string compName, string eqn)
        {
            return M0016(msgMgr, msgAppName, compName, eqn);
        }

        internal static CyStsMsgDisp.CyDialogResult M0017
        (CyStsMsgMgr msgMgr, string msgAppName, string err)
        {
            string msgSummary = "Internal Mapper Error: ({0})";

            string msgDesc = "An internal mapper error occurred.";


            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr","M0017",msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr","M0017",msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, err);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0017",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0017",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.INFORMATIONAL, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult MapNote
        (CyStsMsgMgr msgMgr, string msgAppName, string err)
        {
            return M0017(msgMgr, msgAppName, err);
        }

        internal static CyStsMsgDisp.CyDialogResult M0018
        (CyStsMsgMgr msgMgr, string msgAppName, string attrName, string objName)
        {
            string msgSummary = "Directive/generic/attribute \"{0}\" on \"{1}\" must be a string; ignored.";

            string msgDesc = "Non-string directive/generic/attribute " +
                "encountered on object.";


            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr","M0018",msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr","M0018",msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, attrName, objName);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0018",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0018",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.WARNING, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult AttributeIgnoredNonStringWarning
        (CyStsMsgMgr msgMgr, string msgAppName, string attrName, string objName)
        {
            return M0018(msgMgr, msgAppName, attrName, objName);
        }

        internal static CyStsMsgDisp.CyDialogResult M0019
        (CyStsMsgMgr msgMgr, string msgAppName, string attrName, string objName)
        {
            string msgSummary = "Directive/generic/attribute \"{0}\" on \"{1}\" must be an integer; ignored.";

            string msgDesc = "Non-integer directive/generic/attribute " +
                "encountered on object.";


            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr","M0019",msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr","M0019",msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, attrName, objName);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0019",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0019",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.WARNING, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult AttributeIgnoredNonIntegerWarning
        (CyStsMsgMgr msgMgr, string msgAppName, string attrName, string objName)
        {
            return M0019(msgMgr, msgAppName, attrName, objName);
        }

        internal static CyStsMsgDisp.CyDialogResult M0020
        (CyStsMsgMgr msgMgr, string msgAppName, string attrName, string objName)
        {
            string msgSummary = "Directive/generic/attribute \"{0}\" on \"{1}\" must be a Boolean; ignored.";

            string msgDesc = "Non-Boolean directive/generic/attribute " +
                "encountered on object.";


            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr","M0020",msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr","M0020",msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, attrName, objName);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0020",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0020",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.WARNING, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult AttributeIgnoredNonBooleanWarning
        (CyStsMsgMgr msgMgr, string msgAppName, string attrName, string objName)
        {
            return M0020(msgMgr, msgAppName, attrName, objName);
        }

        internal static CyStsMsgDisp.CyDialogResult M0021
        (CyStsMsgMgr msgMgr, string msgAppName, string ctrlName, string sigName, string ctrlVal)
        {
            string msgSummary = "Control signal \"{0}\" driving signal \"{1}\" is always \"{2}\".";

            string msgDesc = "Signal driven by control with constant value.";

            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr","M0021",msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr","M0021",msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, ctrlName, sigName, ctrlVal);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0021",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0021",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.WARNING, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }

        internal static CyStsMsgDisp.CyDialogResult WarnControlAlwaysOff
        (CyStsMsgMgr msgMgr, string msgAppName, string ctrlName, string sigName, string ctrlVal)
        {
            return M0021(msgMgr, msgAppName, ctrlName, sigName, ctrlVal);
        }

		internal static CyStsMsgDisp.CyDialogResult M0022
        (CyStsMsgMgr msgMgr, string msgAppName, string pinName)
        {
            string msgSummary = "\"{0}\" is not a top level pin. Not expecting internal three-state signals.";

            string msgDesc = "Provided pin is not a top level pin and cannot be an internal three-state signal.";

            string summaryLocalizedForm = msgMgr.GetLocalizedSummary("mpr","M0022",msgSummary);
            string descLocalizedForm    = msgMgr.GetLocalizedDesc("mpr","M0022",msgDesc);

            string descFormatted = string.Format(summaryLocalizedForm, pinName);

            CyDocLoc docLocation;
            string msgText = msgMgr.CyFormatMsg(out docLocation, "mpr",
                                                 "M0022",
                                                 CyStsMsgFormat.SHORT,
                                                 descFormatted,
                                                 msgAppName);

            return msgMgr.ShowMsg("mpr",
                                   "M0022",
                                   msgText, 
                                   descFormatted, 
                                   descLocalizedForm, 
                                   null, 
                                   CyStsMsgLevel.ERROR, 
                                   CyStsMsgType.INFORMATIONAL, 
                                   CyStsMsgResult.OK, 
                                   docLocation, 
                                   null, 
                                   null, 
                                   null, 
                                   null, 
                                   null
                                   );
        }
	}
}
#pragma warning restore 1591
