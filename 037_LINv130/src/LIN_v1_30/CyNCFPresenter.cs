/*
 * Converts between NCF text and the CyNcfInfo / CyNcfNodeInfo model. Import hands the work to
 * CyNCFFileParser and passes its outputs through unchanged. Export builds the text of one node by
 * string concatenation: a fixed header, then the general, diagnostic, frames, encoding, status
 * management and free text sections in that order, then the closing brace. Each section comes from
 * a private static helper that returns a block of text or an empty string. Tab depth shows
 * nesting: one tab for a section, two for its entries, three or four inside frames and signals.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using cydsextensions;


namespace LIN_v1_30
{
    /// <summary>
    /// This class acts as presenter between ncf source and ncf data structure.
    /// </summary>
    public class CyNCFPresenter
    {
        /// <summary>
        /// Imports ncf source file.
        /// </summary>
        /// <param name="fileSrc">ncf file/folder path</param>
        public void ImportFromNCFfile(string fileSrc, out CyNcfInfo info, out List<GarlaBexFileError> errorsList)
        {
            CyNCFFileParser fileParser = new CyNCFFileParser();
           // The parser's Success/Fail value is discarded, so callers can tell that parsing failed
           // only by checking errorsList.Count.
           fileParser.ParseNCFFile(fileSrc, out info, out errorsList);

        }

        /// <summary>
        /// Create a ncf file source.
        /// </summary>
        /// <param name="nodeInfo"> ncf node info</param>
        public string ExportInNCFFile(CyNcfNodeInfo nodeInfo)
        {
            string nodeString = string.Empty;
            string accumulatvetstring = "";
            accumulatvetstring += "node_capability_file; \n";
            // The language version is written as "2.1" whatever the node data holds.
            accumulatvetstring += "LIN_language_version = \"2.1\"; \n\n";
            // The opening brace follows the name with no space, so a node named N starts as "node
            // N{" and then a newline.
            accumulatvetstring += string.Format("node {0}", nodeInfo.Name);
            accumulatvetstring += "{\n";

            //generate general section 
            nodeString = GenerateGeneralSection(nodeInfo.General);
            // General, diagnostic and frames are not null-checked before use, so nodeInfo.General,
            // Diagnostic and Frames must be non-null. Their helpers always return at least a
            // header and braces.
            if (!string.IsNullOrEmpty(nodeString))
            {
                accumulatvetstring += nodeString;
            }
            //genearte diagnostic section
            nodeString = GenerateDiagnosticSection(nodeInfo.Diagnostic);
            if (!string.IsNullOrEmpty(nodeString))
            {
                accumulatvetstring += nodeString;
            }

            // generate frames string
            nodeString = GenerateFramesInfoString(nodeInfo.Frames);
            if (!string.IsNullOrEmpty(nodeString))
            {
                accumulatvetstring += nodeString;
            }

            // generate encoding string

            nodeString = GeneratEncodingString(nodeInfo.Encodings);
            // GeneratEncodingString returns an empty string when Encodings is null, so the section
            // is left out. The same holds for StatusManagement and FreeText below.
            if (!string.IsNullOrEmpty(nodeString))
            {
                accumulatvetstring += nodeString;
            }

            // generate status management string
            nodeString = GeneratStatusManagementString(nodeInfo.StatusManagement);
            if (!string.IsNullOrEmpty(nodeString))
            {
                accumulatvetstring += nodeString;
            }

            //generate free tex string
            nodeString = GeneratFreeTextString(nodeInfo.FreeText);
            if (!string.IsNullOrEmpty(nodeString))
            {
                accumulatvetstring += nodeString;
            }

            accumulatvetstring += "}\n";

            return accumulatvetstring;
        }

        /// <summary>
        /// Generates general info string
        /// </summary>
        /// <param name="generalInfo"> general info</param>
        /// <returns> general string</returns>
        private static string GenerateGeneralSection(CyNcfGeneralInfo generalInfo)
        {
            string generalSectionString = string.Empty;
            generalSectionString += "\tgeneral\n";
            generalSectionString += "\t{\n";

            // Each entry is written only when its value is set, and always in this fixed order.
            if (generalInfo.ProtocolVersion != null)
            {
                generalSectionString += string.Format("\t\tLIN_protocol_version = \"{0}\";\n", generalInfo.ProtocolVersion);
            }
            if (generalInfo.Supplier != null)
            {
                // The int is written in decimal, so a supplier of 30 becomes "supplier = 30;".
                generalSectionString += string.Format("\t\tsupplier = {0};\n", generalInfo.Supplier.Value);
            }
            if (generalInfo.Function != null)
            {
                generalSectionString += string.Format("\t\tfunction = {0};\n", generalInfo.Function.Value);
            }
            if (generalInfo.Variant != null)
            {
                generalSectionString += string.Format("\t\tvariant = {0};\n", generalInfo.Variant.Value);
            }
            // Only the first bitrate entry is written. A Bitrate with an empty Birates list
            // produces no bitrate line.
            if (generalInfo.Bitrate != null &&
                generalInfo.Bitrate.Birates.Count  >0)
            {
                // The string is converted to decimal and divided by 1000, so "19200" becomes 19.2
                // and the line reads "bitrate = 19.2 kbps;". The en-US culture makes the separator
                // a period. A string that is not a number throws here.
                generalSectionString += string.Format(new System.Globalization.CultureInfo("en-US"),"\t\tbitrate = {0} kbps;\n", System.Convert.ToDecimal( generalInfo.Bitrate.Birates[0])/1000);
            }
            if (generalInfo.SendsWakeupSignal != null)
            {
                generalSectionString += string.Format("\t\tsends_wake_up_signal = \"{0}\";\n", generalInfo.SendsWakeupSignal);
            }
            generalSectionString += "\t}\n";
            return generalSectionString;
        }

        /// <summary>
        /// Generates diagnostic info string
        /// </summary>
        /// <param name="diagnosticInfo"> diagnositc info</param>
        /// <returns> diagnostic string</returns>
        private static string GenerateDiagnosticSection(CyNcfDiagnosticInfo diagnosticInfo)
        {
            string diagnosticSectionString = string.Empty;
            diagnosticSectionString += "\tdiagnostic\n";
            diagnosticSectionString += "\t{\n";

            if (diagnosticInfo.NAD != null)
            {
                // NAD is a string and is written as is, without quotes.
                diagnosticSectionString += string.Format("\t\tNAD = {0};\n", diagnosticInfo.NAD);
            }
            if (diagnosticInfo.DiagnosticClass != null)
            {
                diagnosticSectionString += string.Format("\t\tdiagnostic_class = {0};\n", diagnosticInfo.DiagnosticClass.Value);
            }
            if (diagnosticInfo.P2min != null)
            {
                // No culture is passed, so P2_min and ST_min are written with the current
                // culture's decimal separator, unlike bitrate.
                diagnosticSectionString += string.Format("\t\tP2_min = {0} ms;\n", diagnosticInfo.P2min.Value);
            }
            if (diagnosticInfo.STmin != null)
            {
                diagnosticSectionString += string.Format("\t\tST_min = {0} ms; \n", diagnosticInfo.STmin.Value);
            }
            if (diagnosticInfo.SupporSid != null)
            {
                string support_sidValues = string.Empty;
                // Each SID is written in uppercase hex with at least two digits. For example,
                // {178, 183} becomes "support_sid {0xB2, 0xB7};". An empty collection gives
                // "support_sid {};".
                foreach (int value in diagnosticInfo.SupporSid)
                {
                    // The accumulator is empty only before the first item, so a separator goes
                    // before every item except the first.
                    if (support_sidValues != string.Empty)
                    {
                        support_sidValues += ", ";
                    }

                    support_sidValues += "0x" + value.ToString("X2");

                }
                diagnosticSectionString += "\t\tsupport_sid {" + support_sidValues + "};\n";
            }
            if (diagnosticInfo.MaxMessageLength != null)
            {
                diagnosticSectionString += string.Format("\t\tmax_message_length = {0}; \n", diagnosticInfo.MaxMessageLength.Value);
            }
            diagnosticSectionString += "\t}\n";
            return diagnosticSectionString;

        }

        /// <summary>
        /// Generates frames info string
        /// </summary>
        /// <param name="frames">frame info</param>
        /// <returns> frames string</returns>
        private static string GenerateFramesInfoString(IEnumerable<CyNcfFrameInfo> frames)
        {
            string framesString = string.Empty;
            string singalsSectionString = string.Empty;
            framesString += "\tframes\n";
            framesString += "\t{\n";
            // The loop runs over frames with no null check, so a null Frames collection throws.
            foreach (CyNcfFrameInfo framInfo in frames)
            {
                // Any Kind other than Publish is written as "subscribe".
                framesString += string.Format("\t\t{0} {1}\n", framInfo.Kind == CyFrameDirection.Publish ? "publish" : "subscribe", framInfo.Name);

                // The doubled brace is a format escape and produces a single "{".
                framesString += string.Format("\t\t{{\n");

                if (framInfo.Length != null)
                {
                    framesString += string.Format("\t\t\tlength = {0};\n", framInfo.Length);
                }
                if (framInfo.MinPeriod != null)
                {
                    framesString += string.Format("\t\t\tmin_period = {0} ms;\n", framInfo.MinPeriod);
                }
                if (framInfo.MaxPeriod != null)
                {
                    framesString += string.Format("\t\t\tmax_period = {0} ms;\n", framInfo.MaxPeriod);
                }
                if (framInfo.EventTriggeredFrame != null)
                {
                    framesString += string.Format("\t\t\tevent_triggered_frame = {0};\n", framInfo.EventTriggeredFrame);
                }
                // A signals block is written only when the frame has at least one signal.
                if (framInfo.Signals != null && framInfo.Signals.Count > 0)
                {
                    singalsSectionString = GenerateSignalsSection(framInfo.Signals);
                    if (!string.IsNullOrEmpty(singalsSectionString))
                    {
                        framesString += singalsSectionString;
                    }
                }

                // The doubled brace is a format escape and produces a single "}".
                framesString += string.Format("\t\t}}\n");
            }
            framesString += "\t}\n";

            return framesString;

        }

        /// <summary>
        /// Generates signals info string
        /// </summary>
        /// <param name="signals">singal info</param>
        /// <returns> signals string</returns>
        private static string GenerateSignalsSection(IEnumerable<CyNcfSignalInfo> signals)
        {
            string signalSectionString = string.Empty;
            signalSectionString += "\t\t\tsignals\n";
            signalSectionString += "\t\t\t{\n";
            string initValuesString;
            foreach (CyNcfSignalInfo signalInfo in signals)
            {
                // A signal with a null Name is skipped entirely, including its braces.
                if (signalInfo.Name != null)
                {

                    signalSectionString += string.Format("\t\t\t{0}\n", signalInfo.Name);

                    signalSectionString += "\t\t\t{\n";

                    if (signalInfo.Size != null)
                    {
                        signalSectionString += string.Format("\t\t\t\tsize = {0};\n", signalInfo.Size.Value);
                    }
                    // InitValue is used without a null check, so every named signal needs one.
                    // When Values is null or empty, no init_value line is written.
                    if (signalInfo.InitValue.Values != null && signalInfo.InitValue.Values.Count > 0)
                    {
                        // Scalar writes only the first value, so Values {5, 6} gives "init_value =
                        // 5;". Any other Type, including null, writes the whole list.
                        if (signalInfo.InitValue.Type == CyInitValueType.Scalar )
                        {
                            signalSectionString += string.Format("\t\t\t\tinit_value = {0};\n", signalInfo.InitValue.Values[0]);
                        }
                        else
                        {
                            initValuesString = string.Empty;
                            foreach (int value in signalInfo.InitValue.Values)
                            {
                                if (initValuesString != string.Empty)
                                {
                                    initValuesString += ", ";
                                }
                                // The int is appended with its default decimal formatting. For
                                // example, {1, 2, 3} gives "1, 2, 3".
                                initValuesString += value;

                            }
                            // The braces are added to the argument, not the format string, so they
                            // need no escaping. The result is "init_value = {1, 2, 3};".
                            signalSectionString += string.Format("\t\t\t\tinit_value = {0};\n", "{" + initValuesString + "}");
                        }

                    }
                    if (signalInfo.Offset != null)
                    {
                        signalSectionString += string.Format("\t\t\t\toffset = {0};\n", signalInfo.Offset);
                    }
                    if (signalInfo.EncodingName != null)
                    {
                        // The encoding name is written on its own line as a statement, ending with
                        // a semicolon.
                        signalSectionString += string.Format("\t\t\t\t{0};\n", signalInfo.EncodingName);
                    }

                    signalSectionString += "\t\t\t}\n";
                }


            }
            signalSectionString += "\t\t\t}\n";
            return signalSectionString;

        }

        /// <summary>
        /// Generates encoding string
        /// </summary>
        /// <param name="encodingInfos">encoding info</param>
        /// <returns> encoding string</returns>
        private static string GeneratEncodingString(Collection<CyNcfEncodingInfo> encodingInfos)
        {
            string encodingstring = string.Empty;

            // A null collection leaves the section out. An empty collection still writes the
            // encoding header and an empty brace pair.
            if (encodingInfos == null)
            {
                return encodingstring;
            }
            encodingstring += "\tencoding\n";
            encodingstring += "\t{\n";
            foreach (CyNcfEncodingInfo encodingInfo in encodingInfos)
            {
                // The opening brace follows the name on the same line, after two tabs.
                encodingstring += "\t\t" + encodingInfo.Name;

                encodingstring += "\t\t{\n";

                // Value is written as is and ends with ";" but no newline, so the closing brace
                // below lands on the same line. A Name E with Value V gives
                // "\t\tE\t\t{\n\t\t\tV;\t\t}\n".
                encodingstring += "\t\t\t" + encodingInfo.Value + ";";

                encodingstring += "\t\t}\n";
            }
            encodingstring += "\t}\n";

            return encodingstring;
        }

        /// <summary>
        /// Generates status management string
        /// </summary>
        /// <param name="statusManagementInfo">status info</param>
        /// <returns>status string</returns>
        private static string GeneratStatusManagementString(CyNcfStatusManagementInfo statusManagementInfo)
        {
            string statusManagementString = string.Empty;

            // A null StatusManagement leaves the section out.
            if (statusManagementInfo == null)
            {
                return statusManagementString;
            }

            statusManagementString += "\tstatus_management\n";
            statusManagementString += "\t{\n";
            // Without a ResponseError, the section is written with an empty body.
            if (statusManagementInfo.ResponseError != null)
            {
                // The response_error value is written without quotes.
                statusManagementString += string.Format("\t\tresponse_error = {0};\n", statusManagementInfo.ResponseError);
            }
            statusManagementString += "\t}\n";
            return statusManagementString;
        }

        /// <summary>
        /// Generates free text string
        /// </summary>
        /// <param name="freeText">free text info</param>
        /// <returns>Free text string</returns>
        private static string GeneratFreeTextString(string freeText)
        {
            string FreeTextString = string.Empty;

            // Only null leaves the section out. An empty string still writes an empty free_text
            // block.
            if (freeText == null)
            {
                return FreeTextString;
            }

            FreeTextString += "\tfree_text\n";
            FreeTextString += "\t{\n";
            if (!string.IsNullOrEmpty(freeText))
            {
                // The text goes between double quotes as given.
                FreeTextString += string.Format("\t\t\"{0}\"\n", freeText);
            }
            FreeTextString += "\t}\n";
            return FreeTextString;
        }


    }


    
}
