using System;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.Mapped {

    //
    // pmp:
    //
    //		This mapped.h for Post Map Processors
    //
    internal static class pmp
    {

		/// <summary>
		/// Shows warning M0112 for a Reset, Preset or Clock found in combinatorial mode, located at
		/// the given source file and line.
		/// </summary>
		internal static CyStsMsgDisp.CyDialogResult M0112(CyStsMsgMgr msgMgr, String msgSrcFile, Int32 msgSrcLine, String nonPLD)
		{
			// This default summary has no {0} placeholder, so nonPLD is never part of the text
			// unless a localized summary adds one.
			const string defaultSummary = @"Not expecting a Reset/Preset/Clock in combinatorial mode.";
			const string defaultDescription = @"blah";

			// Every message looks up its text by the "pmp" group and its own ID, falling back to
			// the built-in default when no localized text exists, so the ID string must stay the
			// same in both lookups and in the calls below.
			String description = msgMgr.GetLocalizedSummary("pmp", "M0112", defaultSummary); 
			String details = msgMgr.GetLocalizedDesc("pmp", "M0112", defaultDescription);
			
			// The localized summary is used as a composite format string, so a translation must
			// keep the {0} placeholder and must not add any other brace; otherwise String.Format
			// throws FormatException and no message is shown.
			String summary = String.Format(description, nonPLD);
			CyDocLoc location;
			// File_Line_Text_Format places the message at msgSrcFile and msgSrcLine, while every
			// other message in this class uses No_Location_Top_Design_Text with the app name and
			// carries no file position.
			String text = msgMgr.CyFormatMsg(out location, "pmp", "M0112",
			                                 CyStsMsgFormat.File_Line_Text_Format, summary, msgSrcFile, msgSrcLine);

			// A null owner window is passed, so the dialog has no parent form; OK is the only
			// result offered, and the returned dialog result is handed back to the caller as is.
			return msgMgr.ShowMsg("pmp", "M0112", 
				                  text, 
				                  summary, 
				                  details, 
				                  null, 	// dialogOwnerWnd 
				                  CyStsMsgLevel.StsMsgLevelNormal,
				                  CyStsMsgType.Warning,
				                  CyStsMsgResult.OK,
				                  location);
		}

        //InvalidRegisterValue
		internal static CyStsMsgDisp.CyDialogResult M0113(CyStsMsgMgr msgMgr, String msgAppName, String regvalue, String regname, String instname)
		{
			// Doubled quotes inside a verbatim string produce literal quote marks around each
			// placeholder.
			const String defaultSummary = @"Value indicated ""{0}"" for register ""{1}"" on instance ""{2}"" could not be parsed.";
			// The leading newline and indentation are part of this verbatim string and so part of
			// the default details text.
			const String defaultDescription = @"
      Value associated with the given register in the cy_registers property could not be converted into an integer.
    ";
			
			String description = msgMgr.GetLocalizedSummary("pmp", "M0113", defaultSummary);
			String details = msgMgr.GetLocalizedDesc("pmp", "M0113", defaultDescription);
			
			// A localized summary must keep {0}, {1} and {2} in use and add no higher index, since
			// String.Format throws FormatException on an index past the three arguments given.
			String summary = String.Format(description, regvalue, regname, instname);
			CyDocLoc location;
			String text = msgMgr.CyFormatMsg( out location, "pmp", "M0113",
			                                 CyStsMsgFormat.No_Location_Top_Design_Text, summary, msgAppName);

			return msgMgr.ShowMsg( "pmp", "M0113",
				                  text, 
				                  summary,					 
				                  details,
				                  null, 	// dialogOwnerWnd 	                  
				                  CyStsMsgLevel.StsMsgLevelNormal,
				                  CyStsMsgType.Warning,
				                  CyStsMsgResult.OK,
				                  location);
		}
		
		//
		// InvalidRegisterValue  --  "Value indicated "{0}" for register "{1}" on instance "{2}" could not be parsed."
		// description: "Value associated with the given register in the cy_registers property could not be converted into an integer."
		//
		// INFO: Display this message when the register value specified in the cy_registers property could not be translated into a usable value.
		internal static CyStsMsgDisp.CyDialogResult InvalidRegisterValue(CyStsMsgMgr msgMgr, String msgAppName, String regvalue, String regname, String instname)
		{
			// Named entry point that only forwards to M0113, so both names always show the same
			// message.
			return M0113(msgMgr, msgAppName, regvalue, regname, instname);
		}
        
        //InvalidRegisterFormat
		internal static CyStsMsgDisp.CyDialogResult M0114(CyStsMsgMgr msgMgr, String msgAppName, String regvalue, String instname)
		{
			const String defaultSummary = @"Value given ""{0}"" for a register on instance ""{1}"" was not in the correct format.";
			const String defaultDescription = @"
      The value listed in the cy_registers property was not in the correct format. The values should be in the form of 'reg_name=hex_value'.
    ";
			String description = msgMgr.GetLocalizedSummary("pmp", "M0114", defaultSummary);
			String details = msgMgr.GetLocalizedDesc("pmp", "M0114", defaultDescription);
			
			// Only two arguments are passed here, so a localized summary with {2} or above throws
			// FormatException.
			String summary = String.Format(description, regvalue, instname);
			CyDocLoc location;
			String text = msgMgr.CyFormatMsg( out location, "pmp", "M0114",
			                                 CyStsMsgFormat.No_Location_Top_Design_Text, summary, msgAppName);

			return msgMgr.ShowMsg("pmp", "M0114", 
				                  text, 
				                  summary, 
				                  details,
				                  null, 	// dialogOwnerWnd 	
				                  CyStsMsgLevel.StsMsgLevelNormal,
				                  CyStsMsgType.Warning,
				                  CyStsMsgResult.OK,
				                  location);
		}
		
		//
		// InvalidRegisterFormat  --  "Value given "{0}" for a register on instance "{1}" was not in the correct format."
		// description: "The value listed in the cy_registers property was not in the correct format.The values should be in the form of 'reg_name=hex_value'."
		//
		// INFO: Display this message when an incorrect format is detected in the cy_registers property.
		internal static CyStsMsgDisp.CyDialogResult InvalidRegisterFormat(CyStsMsgMgr msgMgr, String msgAppName, String regvalue, String instname)
		{
			return M0114(msgMgr, msgAppName, regvalue, instname);
		}

		//InvalidRegisterSetting
		internal static CyStsMsgDisp.CyDialogResult M0115(CyStsMsgMgr msgMgr, String msgAppName, String propvalue, String instname)
		{
			const String defaultSummary = @"Value given ""{0}"" for the cy_registers property on instance ""{1}"" was not in the correct format.";
			const String defaultDescription = @"
      The value listed in the cy_registers property was not in the correct format. The values should be in the form of 'reg_name=hex_value[,reg_name=hex_value...]'.
    ";
			
			String description = msgMgr.GetLocalizedSummary("pmp", "M0115", defaultSummary);
			String details = msgMgr.GetLocalizedDesc("pmp", "M0115", defaultDescription);
			
			// Two arguments only: regvalue style {0} is the whole property value and {1} is the
			// instance, so a translation may reorder them but not add a third index.
			String summary = String.Format(description, propvalue, instname);
			CyDocLoc location;
			String text = msgMgr.CyFormatMsg( out location, "pmp", "M0115",
			                                 CyStsMsgFormat.No_Location_Top_Design_Text, summary, msgAppName);

			return msgMgr.ShowMsg("pmp", "M0115", 
				                  text, 
				                  summary, 
				                  details,
				                  null, 	// dialogOwnerWnd 	
				                  CyStsMsgLevel.StsMsgLevelNormal,
				                  CyStsMsgType.Warning,
				                  CyStsMsgResult.OK,
				                  location);
		}
		
		//
		// InvalidRegisterSetting  --  "Value given "{0}" for the cy_registers property on instance "{1}" was not in the correct format."
		// description: "The value listed in the cy_registers property was not in the correct format.The values should be in the form of 'reg_name=hex_value[,reg_name=hex_value...]'."
		//
		// INFO: Display this message when an incorrect format is detected in the cy_registers property.
		internal static CyStsMsgDisp.CyDialogResult InvalidRegisterSetting(CyStsMsgMgr msgMgr, String msgAppName, String propvalue, String instname)
		{
			return M0115(msgMgr, msgAppName, propvalue, instname);
		}

        //RegisterNotFound
		internal static CyStsMsgDisp.CyDialogResult M0116(CyStsMsgMgr msgMgr, String msgAppName, String regname, String instname)
		{
			const String defaultSummary = @"Register ""{0}"" was not found as part of the definition of instance ""{1}"".";
			const String defaultDescription = @"
      The register name listed in the cy_registers property was not discovered in the definition of the instance. Review the datasheet and the TRM to verify the name of the register.
    ";
			
			String description = msgMgr.GetLocalizedSummary("pmp", "M0116", defaultSummary);
			String details = msgMgr.GetLocalizedDesc("pmp", "M0116", defaultDescription);
			
			// Register name is {0} and instance is {1}; a localized summary with a higher index
			// throws FormatException.
			String summary = String.Format(description, regname, instname);
			CyDocLoc location;
			String text = msgMgr.CyFormatMsg( out location, "pmp", "M0116",
			                                 CyStsMsgFormat.No_Location_Top_Design_Text, summary, msgAppName);

			return msgMgr.ShowMsg("pmp", "M0116", 
				                  text, 
				                  summary, 
				                  details,
				                  null, 	// dialogOwnerWnd 	
				                  CyStsMsgLevel.StsMsgLevelNormal,
				                  CyStsMsgType.Warning,
				                  CyStsMsgResult.OK,
				                  location);
		}
		
		//
		// RegisterNotFound  --  "Register "{0}" was not found as part of the definition of instance "{1}"."
		// description: "The register name listed in the cy_registers property was not discovered in the definition of the instance."
		//
		// INFO: Display this message when the register name specified in the cy_registers property
		// could not be matched to one of the registers in the instance.
		internal static CyStsMsgDisp.CyDialogResult RegisterNotFound(CyStsMsgMgr msgMgr, String msgAppName, String regname, String instname)
		{
			return M0116(msgMgr, msgAppName, regname, instname);
		}
        
		#region Clock Route management
		
		/// <summary>
		/// Shows error M0117 when an attribute on a component holds a value that is not allowed.
		/// </summary>
		internal static CyStsMsgDisp.CyDialogResult M0117(CyStsMsgMgr msgMgr, String msgAppName, String attrName, String compName, String attrValue)
		{
			const String defaultSummary = @"Attribute ""{0}"" on component ""{1}"" was assigned an invalid value ""{2}"".";
			const String defaultDescription = @"The attribute listed contained an invalid value.  Review the component and the value of the attribute and rebuild.";
			
			String description = msgMgr.GetLocalizedSummary("pmp", "M0117", defaultSummary);
			String details = msgMgr.GetLocalizedDesc("pmp", "M0117", defaultDescription);
			
			// The argument order here is name, component, value, matching the {0}, {1}, {2} order
			// of the default text; the public wrapper takes them in the same order.
			String summary = String.Format(description, attrName, compName, attrValue);
			CyDocLoc location;
			String text = msgMgr.CyFormatMsg( out location, "pmp", "M0117",
			                                 CyStsMsgFormat.No_Location_Top_Design_Text, summary, msgAppName);

			// This is the only message in the class raised as an Error; all the others are
			// Warnings.
			return msgMgr.ShowMsg("pmp", "M0117", 
				                  text, 
				                  summary, 
				                  details, 		// details
				                  null, 	// dialogOwnerWnd
				                  CyStsMsgLevel.StsMsgLevelNormal,
				                  CyStsMsgType.Error,
				                  CyStsMsgResult.OK,
				                  location);
		}
		
		/// <summary>
		/// Named entry point that only forwards to M0117.
		/// </summary>
		internal static CyStsMsgDisp.CyDialogResult InvalidAttribute(this CyStsMsgMgr msgMgr, String msgAppName, String attrName, String compName, String attrValue) {
			return M0117(msgMgr, msgAppName, attrName, compName, attrValue);
		}
		
		#endregion
        
    }    
    
}
