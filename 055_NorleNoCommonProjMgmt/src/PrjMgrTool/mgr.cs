/*
 * Builds and shows the status messages of the project management tool, one method per id from
 * M0002 to M0043. Each id method gets a localized summary and description from the message
 * manager, passing its inline English text along with the id. It fills the summary placeholders
 * with its arguments through string.Format and has CyFormatMsg compose the full message and a
 * document location. It then passes everything to ShowMsg and returns the dialog result. Every id
 * method is followed by a descriptively named wrapper that forwards its arguments unchanged, and
 * no state is kept between calls except through the CyStsMsgMgr each caller passes in.
 */
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt ;
using NorleNo.Common.Utils ;
using NorleNo.Common.ProjMgmt.Model ;

namespace NorleNo.Common.ProjMgmt.PrjMgrTool
{
    /// <summary>
    /// Static and stateless. Every member takes the message manager as its first argument, so one
    /// class serves any number of managers and callers need no setup before a call. Methods come in
    /// pairs: the id method does the work, and the named wrapper after it only forwards, so text or
    /// severity changes belong in the id method.
    /// </summary>
    public static class mgr
    {

        /// <summary>
        /// Reports a switch that lacks its parameter. SwitchName fills {0}, so the switch "-w"
        /// yields "Parameter missing for switch -w". The message type is Error, and the block type
        /// passed to CyFormatMsg is LBLK_NOTSPEC, as in most methods here.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0002(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string SwitchName)
        {   
            	// Default English summary. Its single {0} matches the one argument given to
            	// string.Format below; a localized template that asks for {1} would make
            	// string.Format throw a FormatException.
            	string M0002_Summary = "Parameter missing for switch {0}" ;
            	// Verbatim literal: the leading line break, the indentation, and the trailing line
            	// break with spaces are all part of the default description text.
            	string M0002_Desc = @"
      A required parameter was not found on the command line. Provide the parameters and rerun the tool.
    " ;

			// The pair "mgr"/"M0002" and the inline default go to the manager, and the string that
			// comes back, not the inline default itself, becomes the format template below.
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0002", M0002_Summary);
			// The description takes the same lookup but is never run through string.Format here,
			// so it gets no argument values and braces in it are not parsed.
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0002", M0002_Desc);
			// Placeholders are filled after localization, so a translated template may move {0}
			// anywhere in its sentence. A null SwitchName is formatted as empty text.
			string csiSummary = (string.Format(summary, SwitchName));
			// Declared without a value; only the out argument of CyFormatMsg assigns it. That is
			// why the CyFormatMsg call must come before ShowMsg, or the code would not compile.
			CyDocLoc docLoc;
			// Composes the full message from the filled summary and msgAppName and returns the
			// location used by ShowMsg. M0025 and M0038 to M0043 pass other block types and
			// trailing arguments.
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0002", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			// The composed message, the bare filled summary and the description all go to ShowMsg,
			// with null in the sixth slot. LvlCustomCodegen and CyStsMsgResult.OK are passed by
			// every method in this class, and only the message type varies between them.
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0002", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  // The CyDialogResult from ShowMsg is returned unchanged; this method does nothing
		  // further with it.
		  return (result);
        }
	    



        /// <summary>
        /// Named entry for M0002. It forwards msgMgr, msgAppName and SwitchName in the same order
        /// and returns M0002's result.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult MissingParameter(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string SwitchName)
        { 
            return ( M0002( msgMgr,msgAppName, SwitchName )); 
        } 
	 

        /// <summary>
        /// Reports a switch given more than once. SwitchName fills {0}, so "-d" becomes "Multiple
        /// instances of switch -d". It uses the same Error type and step order as M0002.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0003(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string SwitchName)
        {   
            	string M0003_Summary = "Multiple instances of switch {0}" ;
            	// A plain literal, unlike M0002's verbatim one, so this description carries no
            	// extra line breaks or indentation.
            	string M0003_Desc = "There were more than one instances of the switch on the command line. Rerun the tool and use only one instance." ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0003", M0003_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0003", M0003_Desc);
			string csiSummary = (string.Format(summary, SwitchName));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0003", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0003", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards to M0003 unchanged. It concerns a repeated switch, while
        /// MultipleInstancesOfTool further down wraps M0015.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult MultipleInstances(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string SwitchName)
        { 
            return ( M0003( msgMgr,msgAppName, SwitchName )); 
        } 
	 

        /// <summary>
        /// Reports an invalid option. Option fills {0}, so "-x" gives "The option -x is invalid".
        /// The message type is Error.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0004(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string Option)
        {   
            	string M0004_Summary = "The option {0} is invalid" ;
            	// Verbatim literal again: the line breaks and indentation around the sentence, and
            	// the space after its last period, belong to the default text.
            	string M0004_Desc = @"
      The option provided on the command line is invalid. Please provide valid options. 
    " ;

			string summary = msgMgr.GetLocalizedSummary("mgr", "M0004", M0004_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0004", M0004_Desc);
			string csiSummary = (string.Format(summary, Option));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0004", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0004", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards Option to M0004 as its only format argument and returns M0004's dialog result.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidOption(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string Option)
        { 
            return ( M0004( msgMgr,msgAppName, Option )); 
        } 
	 

        /// <summary>
        /// Has two placeholders: ToolChain fills {0} and Device fills {1}, so ("tc1", "dev1")
        /// yields "The toolchain tc1 is not supported by the device dev1". Swapped arguments simply
        /// appear swapped in the text, because nothing checks which value is which.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0005(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ToolChain, string Device)
        {   
            	string M0005_Summary = "The toolchain {0} is not supported by the device {1}" ;
            	string M0005_Desc = "the toolchain and the device are incompatible" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0005", M0005_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0005", M0005_Desc);
			// The argument order here fixes which value lands in which placeholder. A localized
			// template may place {1} before {0} and still get the right values.
			string csiSummary = (string.Format(summary, ToolChain, Device));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0005", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0005", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Keeps M0005's argument order, toolchain first and device second, when forwarding.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult UnsupportedToolchain(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ToolChain, string Device)
        { 
            return ( M0005( msgMgr,msgAppName, ToolChain, Device )); 
        } 
	 

        /// <summary>
        /// Reports an invalid parameter name through {0}, so "speed" gives "The parameter speed is
        /// invalid". The message type is Error.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0006(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ParameterName)
        {   
            	string M0006_Summary = "The parameter {0} is invalid" ;
            	string M0006_Desc = "the parameter given on the command line is invalid. Please provide valid options and rerun the tool." ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0006", M0006_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0006", M0006_Desc);
			string csiSummary = (string.Format(summary, ParameterName));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0006", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0006", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards ParameterName to M0006 and returns its result. Nothing is validated here; the
        /// method only reports the name it is given.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidParameter(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ParameterName)
        { 
            return ( M0006( msgMgr,msgAppName, ParameterName )); 
        } 
	 

        /// <summary>
        /// Reports an option the project type does not accept. OptionName fills {0}; the project
        /// type itself does not appear in the text.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0007(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string OptionName)
        {   
            	string M0007_Summary = "The option {0} is not compatible with the type of Project" ;
            	string M0007_Desc = "the option is not supported by the project type." ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0007", M0007_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0007", M0007_Desc);
			string csiSummary = (string.Format(summary, OptionName));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0007", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0007", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards OptionName to M0007 unchanged and returns its result.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult IncomaptibleOption(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string OptionName)
        { 
            return ( M0007( msgMgr,msgAppName, OptionName )); 
        } 
	 

        /// <summary>
        /// DeviceName fills {0} and ProjectName fills {1}, so ("dev1", "prj") gives "The device
        /// dev1 is not supported by the project prj." with the final period taken from the
        /// template.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0008(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string DeviceName, string ProjectName)
        {   
            	string M0008_Summary = "The device {0} is not supported by the project {1}." ;
            	// Only the summary is formatted, so this description names no device or project.
            	// It is passed to ShowMsg exactly as looked up.
            	string M0008_Desc = "The device specified is not supported by PSoC Creator.  Use -d to specify a device to use, or open PSoC CReator and use the device selector to change the project's device." ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0008", M0008_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0008", M0008_Desc);
			string csiSummary = (string.Format(summary, DeviceName, ProjectName));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0008", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0008", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards the device and then the project to M0008, the same order the template expects.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult UnsupportedDevice(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string DeviceName, string ProjectName)
        { 
            return ( M0008( msgMgr,msgAppName, DeviceName, ProjectName )); 
        } 
	 

        /// <summary>
        /// Reports that the top block of a project has no schematic. ProjectName fills {0}, while
        /// the description stays generic and names no project.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0009(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ProjectName)
        {   
            	string M0009_Summary = "No schematic found in the Top Block of the Project {0}" ;
            	string M0009_Desc = "No schematic was found in the Top Block of the Target Project" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0009", M0009_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0009", M0009_Desc);
			string csiSummary = (string.Format(summary, ProjectName));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0009", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0009", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Wrapper for M0009. Compare SchematicUnavailable, which wraps M0036, takes a path as
        /// well, and is shown as a Warning rather than an Error.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult NoSchematicFound(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ProjectName)
        { 
            return ( M0009( msgMgr,msgAppName, ProjectName )); 
        } 
	 

        /// <summary>
        /// Reports a bad term in the params file. InvalidTerm fills {0}, so "a b" gives "Invalid
        /// term in the params file : a b". The default description is empty, so the summary is the
        /// only default text.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0010(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string InvalidTerm)
        {   
            	string M0010_Summary = "Invalid term in the params file : {0}" ;
            	string M0010_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0010", M0010_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0010", M0010_Desc);
			string csiSummary = (string.Format(summary, InvalidTerm));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0010", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0010", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards InvalidTerm to M0010. The term is inserted exactly as given, so any quoting
        /// around it is up to the caller.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidSyntaxInParamsFile(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string InvalidTerm)
        { 
            return ( M0010( msgMgr,msgAppName, InvalidTerm )); 
        } 
	 

        /// <summary>
        /// Reports a missing file. FilePath fills {0}, so "C:\a\b.txt" gives "File C:\a\b.txt not
        /// found on disk". Braces inside the path are not parsed, since only the template is
        /// scanned for placeholders.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0011(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string FilePath)
        {   
            	string M0011_Summary = "File {0} not found on disk" ;
            	string M0011_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0011", M0011_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0011", M0011_Desc);
			string csiSummary = (string.Format(summary, FilePath));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0011", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0011", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards FilePath to M0011 and returns its result.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult FileNotFound(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string FilePath)
        { 
            return ( M0011( msgMgr,msgAppName, FilePath )); 
        } 
	 

        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0012(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string InstanceName, int LineNum)
        {   
            	string M0012_Summary = "Multiple occurrences of {0} in the params file line {1}" ;
            	string M0012_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0012", M0012_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0012", M0012_Desc);
			string csiSummary = (string.Format(summary, InstanceName, LineNum));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0012", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0012", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards the instance name and line number to M0012 in template order.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult RepeatedInstanceInParamsFile(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string InstanceName, int LineNum)
        { 
            return ( M0012( msgMgr,msgAppName, InstanceName, LineNum )); 
        } 
	 

        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0013(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ParamName, string InstanceName, int LineNum)
        {   
            	string M0013_Summary = "Multiple occurrences of parameter {0} in instance {1} of the params file, line {2} " ;
            	string M0013_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0013", M0013_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0013", M0013_Desc);
			// LineNum is formatted as given, with no range check, so 0 or a negative number
			// appears in the text unchanged.
			string csiSummary = (string.Format(summary, ParamName, InstanceName, LineNum));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0013", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0013", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Passes the parameter, instance and line number straight to M0013 without reordering.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult RepeatedParameterInInstance(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ParamName, string InstanceName, int LineNum)
        { 
            return ( M0013( msgMgr,msgAppName, ParamName, InstanceName, LineNum )); 
        } 
	 

        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0014(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, int LineNum)
        {   
            	// The \" escapes put real double quotes around the equals sign. string.Format
            	// treats them as ordinary characters, because it only treats braces specially.
            	string M0014_Summary = "The name = value pairs in the params file should be separated by \"=\" in line {0}" ;
            	string M0014_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0014", M0014_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0014", M0014_Desc);
			string csiSummary = (string.Format(summary, LineNum));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0014", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0014", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards LineNum to M0014 and returns its result.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ParamsFileSeparatorError(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, int LineNum)
        { 
            return ( M0014( msgMgr,msgAppName, LineNum )); 
        } 
	 

        /// <summary>
        /// Reports that another instance of the tool is already running. It takes no text argument,
        /// and it is shown as a Warning, not an Error.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0015(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
        {   
            	string M0015_Summary = "An instance of callalio is already running" ;
            	string M0015_Desc = "Only one instance of the tool can run at a time" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0015", M0015_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0015", M0015_Desc);
			// string.Format with only the template still parses it. A localized summary containing
			// a lone brace or any placeholder would therefore throw a FormatException, so literal
			// braces must be written as {{ and }}.
			string csiSummary = (string.Format(summary));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0015", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			// CyStsMsgType.Warning is the only difference from the Error messages around it; the
			// other ShowMsg arguments follow the same pattern.
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0015", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Warning, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards only the manager and app name to M0015. Compare MultipleInstances, which wraps
        /// M0003 for repeated switches.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult MultipleInstancesOfTool(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
        { 
            return ( M0015( msgMgr,msgAppName)); 
        } 
	 

        /// <summary>
        /// Reports that no workspace was given. The template names the -w switch directly and has
        /// no placeholders, so the same format rule as in M0015 applies.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0016(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
        {   
            	string M0016_Summary = "Workspace not specified. Use -w to specify the workspace" ;
            	string M0016_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0016", M0016_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0016", M0016_Desc);
			string csiSummary = (string.Format(summary));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0016", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0016", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Wraps M0016 with no extra arguments.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult WorkspaceNotSpecified(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
        { 
            return ( M0016( msgMgr,msgAppName)); 
        } 
	 

        /// <summary>
        /// WorkspaceName fills {0} and errorMsg fills {1} inside single quotes, so ("w1", "access
        /// denied") gives "Workspace w1 could not be loaded from the disk. Error: 'access denied'".
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0017(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string WorkspaceName, string errorMsg)
        {   
            	string M0017_Summary = "Workspace {0} could not be loaded from the disk. Error: '{1}'" ;
            	string M0017_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0017", M0017_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0017", M0017_Desc);
			// A null or empty errorMsg leaves the quotes empty, giving "Error: ''" at the end of
			// the summary.
			string csiSummary = (string.Format(summary, WorkspaceName, errorMsg));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0017", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0017", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards the workspace name and error text to M0017 in that order.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult WorkspaceCouldNotBeLoaded(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string WorkspaceName, string errorMsg)
        { 
            return ( M0017( msgMgr,msgAppName, WorkspaceName, errorMsg )); 
        } 
	 

        /// <summary>
        /// The template is only "{0} already exists", so ItemName has to carry the whole subject.
        /// "prj1" gives "prj1 already exists".
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0018(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ItemName)
        {   
            	string M0018_Summary = "{0} already exists" ;
            	string M0018_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0018", M0018_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0018", M0018_Desc);
			string csiSummary = (string.Format(summary, ItemName));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0018", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0018", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards ItemName to M0018 and returns its result.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ItemAlreadyExists(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ItemName)
        { 
            return ( M0018( msgMgr,msgAppName, ItemName )); 
        } 
	 

        /// <summary>
        /// Reports a path that is not canonical, with Path filling {0}. Inside this method Path
        /// refers to the string argument, not to any path helper type.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0019(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string Path)
        {   
            	string M0019_Summary = "{0} is not a canonical path" ;
            	string M0019_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0019", M0019_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0019", M0019_Desc);
			string csiSummary = (string.Format(summary, Path));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0019", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0019", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards Path to M0019. No canonical check happens here; the method only reports the
        /// path it is given.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult PathNotCanonical(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string Path)
        { 
            return ( M0019( msgMgr,msgAppName, Path )); 
        } 
	 

        /// <summary>
        /// An Error with no arguments for a build stopped because no toolchain was chosen. Compare
        /// M0021, which reports the case where a default is used instead and is only Info.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0020(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
        {   
            	string M0020_Summary = "The build could not continue because no toolchain was selected" ;
            	string M0020_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0020", M0020_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0020", M0020_Desc);
			string csiSummary = (string.Format(summary));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0020", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0020", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Wraps M0020 with no extra arguments.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult NoToolChainSelected(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
        { 
            return ( M0020( msgMgr,msgAppName)); 
        } 
	 

        /// <summary>
        /// An Info message naming the toolchain used by default through {0}, so "tc1" gives "No
        /// toolchain selected. Defaulting to tc1".
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0021(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string DefaultToolchainName)
        {   
            	string M0021_Summary = "No toolchain selected. Defaulting to {0}" ;
            	string M0021_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0021", M0021_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0021", M0021_Desc);
			string csiSummary = (string.Format(summary, DefaultToolchainName));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0021", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			// CyStsMsgType.Info here, against Error in M0020, is the only severity difference
			// between the two toolchain messages.
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0021", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Info, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards the default toolchain name to M0021. It only reports the name it is given and
        /// selects nothing itself.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult SelectingDefaultToolchain(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string DefaultToolchainName)
        { 
            return ( M0021( msgMgr,msgAppName, DefaultToolchainName )); 
        } 
	 

        /// <summary>
        /// ItemToBeDeleted fills {0} and ErrorMessage fills {1} after a period and a space, so
        /// ("a.txt", "In use.") gives "a.txt cannot be deleted from disc. In use.".
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0022(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ItemToBeDeleted, string ErrorMessage)
        {   
            	string M0022_Summary = "{0} cannot be deleted from disc. {1}" ;
            	string M0022_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0022", M0022_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0022", M0022_Desc);
			string csiSummary = (string.Format(summary, ItemToBeDeleted, ErrorMessage));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0022", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0022", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards the item and the error text to M0022 in template order.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult CannotDeleteFromDisc(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ItemToBeDeleted, string ErrorMessage)
        { 
            return ( M0022( msgMgr,msgAppName, ItemToBeDeleted, ErrorMessage )); 
        } 
	 

        /// <summary>
        /// A Warning, not an Error: reports that File is read only and that its changes were not
        /// saved. "a.xml" gives "a.xml is readonly. The changes made are not saved.".
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0023(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string File)
        {   
            	string M0023_Summary = "{0} is readonly. The changes made are not saved." ;
            	string M0023_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0023", M0023_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0023", M0023_Desc);
			string csiSummary = (string.Format(summary, File));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0023", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			// The Warning type is passed here as in M0015, M0036 and M0038; the rest of the
			// ShowMsg call matches the Error messages.
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0023", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Warning, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards File to M0023. Within both methods, File is the string argument, not a file
        /// helper type.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult FileReadOnly(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string File)
        { 
            return ( M0023( msgMgr,msgAppName, File )); 
        } 
	 

        /// <summary>
        /// Reports an invalid device revision, with DeviceRevision filling {0}. The device it was
        /// checked against does not appear in the text.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0024(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string DeviceRevision)
        {   
            	string M0024_Summary = "The Device revision {0} is not valid for the specified device." ;
            	string M0024_Desc = "The device revision is not valid for the specified device." ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0024", M0024_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0024", M0024_Desc);
			string csiSummary = (string.Format(summary, DeviceRevision));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0024", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0024", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards DeviceRevision to M0024 and returns its result.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidDeviceRevision(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string DeviceRevision)
        { 
            return ( M0024( msgMgr,msgAppName, DeviceRevision )); 
        } 
	 
/// <summary>
/// Internal rather than public, and it takes msgSrcFile where most others take msgAppName.
/// paramName, instName and compName fill {0}, {1} and {2}, so ("p", "inst1", "comp") gives "Unable
/// to set parameter 'p' in instance 'inst1' (comp). Local parameters cannot be overridden.".
/// </summary>
internal	static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0025(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgSrcFile, string paramName, string instName, string compName){   
            	string M0025_Summary = "Unable to set parameter '{0}' in instance '{1}' ({2}). Local parameters cannot be overridden." ;
            	string M0025_Desc = @"
      Local parameters cannot be overridden. They are part of the component implementation and cannot be modified directly by users. Formal parameters store the component's user adjustable settings.
    " ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0025", M0025_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0025", M0025_Desc);
			string csiSummary = (string.Format(summary, paramName, instName, compName));
			CyDocLoc docLoc;
			// Passes LBLK_SCHEMATIC instead of LBLK_NOTSPEC and hands msgSrcFile to CyFormatMsg as
			// the final argument; it is the only method here that combines the two.
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0025", CyCompDevParam_v0.CyLocBlockTypes.LBLK_SCHEMATIC, csiSummary, msgSrcFile);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0025", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);}
	
	/// <summary>
	/// Internal like M0025, so it can only be called from inside its own assembly. It forwards all
	/// four arguments unchanged.
	/// </summary>
	internal static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult CanNotSetLocalParameter(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgSrcFile, string paramName, string instName, string compName){ 
        return ( M0025( msgMgr,msgSrcFile, paramName, instName, compName )); } 

        /// <summary>
        /// Reports a workspace name that is not canonical. Unlike M0019, it takes no argument, so
        /// the name itself is not shown.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0026(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
        {   
            	string M0026_Summary = "Workspace name is not canonical." ;
            	string M0026_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0026", M0026_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0026", M0026_Desc);
			string csiSummary = (string.Format(summary));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0026", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0026", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Wraps M0026 with no extra arguments.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult WrkspcNotCanonical(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
        { 
            return ( M0026( msgMgr,msgAppName)); 
        } 
	 

        /// <summary>
        /// The summary template is just "{0}", so the caller's text becomes the whole summary:
        /// "disk full" gives "disk full". A null erroMessage gives an empty summary.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0027(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string erroMessage)
        {   
            	string M0027_Summary = "{0}" ;
            	string M0027_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0027", M0027_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0027", M0027_Desc);
			// Braces inside erroMessage are not parsed, since it is an argument and not the
			// template, so any ready-made error text can be passed through.
			string csiSummary = (string.Format(summary, erroMessage));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0027", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0027", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Generic path for ready-made error text. It forwards to M0027 and returns its result.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult DisplayError(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string erroMessage)
        { 
            return ( M0027( msgMgr,msgAppName, erroMessage )); 
        } 
	 

        /// <summary>
        /// An Error with no arguments for a source directory name that is not canonical.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0028(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
        {   
            	string M0028_Summary = "source directory name not canonical" ;
            	string M0028_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0028", M0028_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0028", M0028_Desc);
			string csiSummary = (string.Format(summary));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0028", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0028", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Wraps M0028 with no extra arguments.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult SrcDirNotCanonical(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
        { 
            return ( M0028( msgMgr,msgAppName)); 
        } 
	 

        /// <summary>
        /// Same shape as M0028 but for the target directory; the two differ only in id and text.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0029(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
        {   
            	string M0029_Summary = "target directory name not canonical" ;
            	string M0029_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0029", M0029_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0029", M0029_Desc);
			string csiSummary = (string.Format(summary));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0029", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0029", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Wraps M0029 with no extra arguments.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult TargetDirNotCanonical(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
        { 
            return ( M0029( msgMgr,msgAppName)); 
        } 
	 

        /// <summary>
        /// An Error with no arguments reporting that the top project was not found.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0030(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
        {   
            	string M0030_Summary = "Top Project not found" ;
            	string M0030_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0030", M0030_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0030", M0030_Desc);
			string csiSummary = (string.Format(summary));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0030", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0030", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Wraps M0030 with no extra arguments.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult TopProjNotFound(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
        { 
            return ( M0030( msgMgr,msgAppName)); 
        } 
	 

        /// <summary>
        /// ProjectCanonicalName fills {0} and ProjectFileCanonicalName fills {1}, so ("prj1",
        /// "x/prj1.p") gives "Project prj1 Inconsistent : x/prj1.p is not at its canonical
        /// location".
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0031(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ProjectCanonicalName, string ProjectFileCanonicalName)
        {   
            	string M0031_Summary = "Project {0} Inconsistent : {1} is not at its canonical location" ;
            	string M0031_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0031", M0031_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0031", M0031_Desc);
			string csiSummary = (string.Format(summary, ProjectCanonicalName, ProjectFileCanonicalName));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0031", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0031", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards the project name and the file name to M0031 in template order.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ProjInconsistentNotCanLoc(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ProjectCanonicalName, string ProjectFileCanonicalName)
        { 
            return ( M0031( msgMgr,msgAppName, ProjectCanonicalName, ProjectFileCanonicalName )); 
        } 
	 

        /// <summary>
        /// An Info message with four placeholders: InstName, ProjectName, CurrentComponentName and
        /// UpdatedComponentName fill {0} to {3}. ("i1", "p1", "c_v1", "c_v2") gives "Instance i1 of
        /// project p1 is updated from c_v1 to c_v2".
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0032(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string InstName, string ProjectName, string CurrentComponentName, string UpdatedComponentName)
        {   
            	string M0032_Summary = "Instance {0} of project {1} is updated from {2} to {3}" ;
            	string M0032_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0032", M0032_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0032", M0032_Desc);
			// Four arguments are more than the fixed-argument overloads of string.Format take, so
			// they go through its params array; the formatting result is the same.
			string csiSummary = (string.Format(summary, InstName, ProjectName, CurrentComponentName, UpdatedComponentName));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0032", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0032", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Info, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards all four names to M0032 without reordering.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InstanceUpdated(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string InstName, string ProjectName, string CurrentComponentName, string UpdatedComponentName)
        { 
            return ( M0032( msgMgr,msgAppName, InstName, ProjectName, CurrentComponentName, UpdatedComponentName )); 
        } 
	 

        /// <summary>
        /// An Info message with the same argument layout as M0032, except that its first value is a
        /// component name rather than an instance name.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0033(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ComponentName, string ProjectName, string CurrentComponentName, string UpdatedComponentName)
        {   
            	string M0033_Summary = "Component {0} of project {1} is updated from {2} to {3}" ;
            	string M0033_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0033", M0033_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0033", M0033_Desc);
			string csiSummary = (string.Format(summary, ComponentName, ProjectName, CurrentComponentName, UpdatedComponentName));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0033", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0033", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Info, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards the four names to M0033 in template order.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ComponentUpdated(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ComponentName, string ProjectName, string CurrentComponentName, string UpdatedComponentName)
        { 
            return ( M0033( msgMgr,msgAppName, ComponentName, ProjectName, CurrentComponentName, UpdatedComponentName )); 
        } 
	 

        /// <summary>
        /// ProjectName fills {0} and FileName fills {1}, so ("p1", "a.c") gives "Project p1
        /// Inconsistent : Project does not know about a.c".
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0034(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ProjectName, string FileName)
        {   
            	string M0034_Summary = "Project {0} Inconsistent : Project does not know about {1}" ;
            	string M0034_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0034", M0034_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0034", M0034_Desc);
			string csiSummary = (string.Format(summary, ProjectName, FileName));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0034", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0034", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards the project name and the file name to M0034.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ProjInconsistentDontKnowAbout(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ProjectName, string FileName)
        { 
            return ( M0034( msgMgr,msgAppName, ProjectName, FileName )); 
        } 
	 

        /// <summary>
        /// The most general of the three inconsistency messages. Only the project name fills {0},
        /// with no file or location.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0035(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ProjectCanonicalName)
        {   
            	string M0035_Summary = "Project {0} Inconsistent" ;
            	string M0035_Desc = "" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0035", M0035_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0035", M0035_Desc);
			string csiSummary = (string.Format(summary, ProjectCanonicalName));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0035", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0035", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Wraps M0035; M0031 and M0034 report the more specific inconsistency cases.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult ProjInconsistent(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string ProjectCanonicalName)
        { 
            return ( M0035( msgMgr,msgAppName, ProjectCanonicalName )); 
        } 
	 

        /// <summary>
        /// A Warning naming both the schematic path {0} and the project {1}. M0009, by contrast, is
        /// an Error about the top block and names only the project.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0036(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string SchematicPath, string ProjectName)
        {   
            	string M0036_Summary = "Schematic is not found at {0} in the target Project {1}" ;
            	string M0036_Desc = "Schematic was not found in this Block of the Target Project" ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0036", M0036_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0036", M0036_Desc);
			string csiSummary = (string.Format(summary, SchematicPath, ProjectName));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0036", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0036", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Warning, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards the path and then the project name to M0036.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult SchematicUnavailable(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName, string SchematicPath, string ProjectName)
        { 
            return ( M0036( msgMgr,msgAppName, SchematicPath, ProjectName )); 
        } 
	 

        /// <summary>
        /// An Error with no arguments about the deprecated -rev switch. Its long description
        /// explains using -d instead.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0037(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
        {   
            	string M0037_Summary = "The -rev argument has been deprecated and is no longer supported for new devices." ;
            	// A verbatim literal spanning four source lines, so the line breaks and the
            	// leading spaces of each continuation line are part of the default description.
            	string M0037_Desc = @"The -rev argument for supplying device revisions has been deprecated and is invalid for new devices, 
    though it's usage with old devices should continue to remain the same. If you wish to use a specific device revision, 
    use the -d argument alone with a part number that specifies a part with the desired revision. Different revisions of the 
    same part will have different part numbers." ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0037", M0037_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0037", M0037_Desc);
			string csiSummary = (string.Format(summary));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0037", CyCompDevParam_v0.CyLocBlockTypes.LBLK_NOTSPEC, csiSummary, msgAppName);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0037", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Wraps M0037 with no extra arguments.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult RevArgDeprecated(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string msgAppName)
        { 
            return ( M0037( msgMgr,msgAppName)); 
        } 
	 

        /// <summary>
        /// A Warning for a copy that finished with files missing. It has no msgAppName parameter,
        /// and missingFiles arrives as one string, so any joining of names happens before the call;
        /// "a.c, b.h" appears at the end after the colon.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0038(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string missingFiles)
        {   
            	string M0038_Summary = "The copy succeeded with missing files. The following files were not found on disk and therefore could not be included in the copy: {0}" ;
            	string M0038_Desc = "The copy operation succeeded but not all files could be copied." ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0038", M0038_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0038", M0038_Desc);
			string csiSummary = (string.Format(summary, missingFiles));
			CyDocLoc docLoc;
			// From here to M0043, CyFormatMsg gets LBLK_SCHDOC and no trailing source or app name,
			// only the filled summary.
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0038", CyCompDevParam_v0.CyLocBlockTypes.LBLK_SCHDOC, csiSummary);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0038", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Warning, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards the missing-file text to M0038 and returns its result.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult CopySucceededWithMissingFiles(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string missingFiles)
        { 
            return ( M0038( msgMgr,missingFiles )); 
        } 
	 

        /// <summary>
        /// An Error naming the project path through {0} when 'Generate description files' is off.
        /// Like the rest of the LBLK_SCHDOC group, it takes no app name.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0039(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string prjPath)
        {   
            	string M0039_Summary = "'Generate description files' is not enabled for {0}." ;
            	string M0039_Desc = "Verification of 'Generate description files' enabled failed." ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0039", M0039_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0039", M0039_Desc);
			string csiSummary = (string.Format(summary, prjPath));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0039", CyCompDevParam_v0.CyLocBlockTypes.LBLK_SCHDOC, csiSummary);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0039", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards prjPath to M0039 and returns its result.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult DescriptionFilesNotEnabled(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string prjPath)
        { 
            return ( M0039( msgMgr,prjPath )); 
        } 
	 

        /// <summary>
        /// An Error naming, through {0}, the model path whose generated description files are out
        /// of date.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0040(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string modelPath)
        {   
            	string M0040_Summary = "Generated description files are not up-to-date for {0}." ;
            	string M0040_Desc = "Verification of generated description files being up-to-date with their source file failed." ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0040", M0040_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0040", M0040_Desc);
			string csiSummary = (string.Format(summary, modelPath));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0040", CyCompDevParam_v0.CyLocBlockTypes.LBLK_SCHDOC, csiSummary);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0040", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards modelPath to M0040 and returns its result.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult DescriptionFileContentOutOfSync(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string modelPath)
        { 
            return ( M0040( msgMgr,modelPath )); 
        } 
	 

        /// <summary>
        /// An Error for a check that could not finish, whereas M0040 reports a check that finished
        /// and failed. file fills {0} and errMsg fills {1}, so ("m1", "Timeout.") gives a summary
        /// ending "cannot be completed for m1. Timeout.".
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0041(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string file, string errMsg)
        {   
            	string M0041_Summary = "Verification of generated description files being up-to-date with their source file cannot be completed for {0}. {1}" ;
            	string M0041_Desc = "Verification of generated description files being up-to-date with their source file cannot be completed." ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0041", M0041_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0041", M0041_Desc);
			string csiSummary = (string.Format(summary, file, errMsg));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0041", CyCompDevParam_v0.CyLocBlockTypes.LBLK_SCHDOC, csiSummary);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0041", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards the file and the error text to M0041 in template order.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult DescriptionFileContentFailed(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string file, string errMsg)
        { 
            return ( M0041( msgMgr,file, errMsg )); 
        } 
	 

        /// <summary>
        /// An Error for failing to collect the related files. file fills {0}, and errMsg fills {1}
        /// after a period and a space.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0042(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string file, string errMsg)
        {   
            	string M0042_Summary = "Failed to gather 'Generate description file' related files for {0}. {1}" ;
            	string M0042_Desc = "Failed to gather 'Generate description file' related files. The requested operation cannot be completed. See summary for details." ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0042", M0042_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0042", M0042_Desc);
			string csiSummary = (string.Format(summary, file, errMsg));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0042", CyCompDevParam_v0.CyLocBlockTypes.LBLK_SCHDOC, csiSummary);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0042", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards the file and the error text to M0042 in template order.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult FailedToGatherModels(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string file, string errMsg)
        { 
            return ( M0042( msgMgr,file, errMsg )); 
        } 
	 

        /// <summary>
        /// An Error for a project that could not be loaded, with ProjectName filling {0}. The
        /// summary itself points the user to the other messages for the cause.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult M0043(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string ProjectName)
        {   
            	string M0043_Summary = "Could not load project {0} - this may be the result of an invalid or outdated device. Please review any other error messages to determine the cause." ;
            	// Verbatim literal: the line break and indentation before "Please" are kept in the
            	// default description.
            	string M0043_Desc = @"Could not load project in the workspace. This could be the result of an invalid or outdated device associated with the project.
    Please review any other error messages to determine the cause." ;
			string summary = msgMgr.GetLocalizedSummary("mgr", "M0043", M0043_Summary);
			string desc = msgMgr.GetLocalizedDesc("mgr", "M0043", M0043_Desc);
			string csiSummary = (string.Format(summary, ProjectName));
			CyDocLoc docLoc;
			string csiMessage = msgMgr.CyFormatMsg(out docLoc, "mgr", "M0043", CyCompDevParam_v0.CyLocBlockTypes.LBLK_SCHDOC, csiSummary);
			NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult result = msgMgr.ShowMsg("mgr", "M0043", csiMessage, csiSummary, desc, null, CyStsMsgLevel.LvlCustomCodegen, CyStsMsgType.Error, CyStsMsgResult.OK, docLoc);
		  return (result);
        }
	    



        /// <summary>
        /// Forwards ProjectName to M0043 and returns its result.
        /// </summary>
        public static  NorleNo.Common.Base.CyStsMsgDisp.CyDialogResult InvalidProject(NorleNo.Common.Base.CyStsMsgMgr msgMgr, string ProjectName)
        { 
            return ( M0043( msgMgr,ProjectName )); 
        } 
	 
    }
}
