/*
 * Reads and writes NCF content for a single node. ImportFromNCFfile passes its input straight to
 * CyNCFFileParser. ExportInNCFFile writes the two header lines and then one node block built from
 * the first entry in Nodes, appending the general, diagnostic, frames, encoding, status management
 * and free text sections in that fixed order. Each static helper returns its whole section, braces
 * included. The encoding, status management and free text helpers return an empty string for null
 * input, so those sections are left out. Lines end in CRLF, and each nesting level adds one tab.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;

namespace LIN_v5_0
{
    public class CyNCFPresenter
    {
        /// <summary>
        /// Parse a NCF file in a CyNcfInfo structure.
        /// </summary>
        /// <param name="fileSrc">NCF file full path.</param>
        /// <param name="info">Return the CyNcfInfo structure with the NCF file parsed.</param>
        /// <param name="errorsList">Return the errors list that contains sintax.</param>
        public void ImportFromNCFfile(string fileSrc, out CyNcfInfo info, out List<GarlaBexFileError> errorsList)
        {
            CyNCFFileParser ncfFileParser = new CyNCFFileParser();
            ncfFileParser.ParseNCFFile(fileSrc, out info, out errorsList);
        }

        /// <summary>
        /// Convert a CyNcfInfo structure in a NCF format string.
        /// </summary>
        /// <param name="root">CyNcfInfo structure with the NCF parameters.</param>
        /// <returns>String with the NCF file format.</returns>
        public string ExportInNCFFile(CyNcfInfo root)
        {
            // Only the first node is written; any further entries in Nodes are ignored.
            CyNcfNodeInfo node = root.Nodes[0];

            string strSections = string.Empty;
            string strResult = string.Empty;

            // The file starts with the capability keyword and the language version in quotes, for
            // example LIN_language_version = "2.1";.
            strResult += "node_capability_file; \r\n";
            strResult += string.Format("LIN_language_version = \"{0}\"; \r\n\r\n", root.LanguageVersion);

            // The node name and the opening brace share a line, so a node named Sensor gives "node
            // Sensor{".
            strResult += string.Format("node {0}", node.Name);
            strResult += "{\r\n";

            // The general, diagnostic and frames helpers always return at least their header and
            // braces, so those sections are always written, even when empty.
            strSections = GenerateGeneralSection(node.General);
            if (!string.IsNullOrEmpty(strSections))
                strResult += strSections;

            strSections = GenerateDiagnosticSection(node.Diagnostic);
            if (!string.IsNullOrEmpty(strSections))
                strResult += strSections;

            strSections = GenerateFramesInfoString(node.Frames);
            if (!string.IsNullOrEmpty(strSections))
                strResult += strSections;

            strSections = GeneratEncodingString(node.Encodings);
            if (!string.IsNullOrEmpty(strSections))
                strResult += strSections;

            strSections = GeneratStatusManagementString(node.StatusManagement);
            if (!string.IsNullOrEmpty(strSections))
                strResult += strSections;

            strSections = GeneratFreeTextString(node.FreeText);
            if (!string.IsNullOrEmpty(strSections))
                strResult += strSections;

            strResult += "}\r\n";

            return strResult;
        }

        /// <summary>
        /// Each optional value is written only when it is set; the section header and braces are
        /// written even if none is.
        /// </summary>
        private static string GenerateGeneralSection(CyNcfGeneralInfo generalInfo)
        {
            string strResult = string.Empty;

            strResult += "\tgeneral\r\n";
            strResult += "\t{\r\n";

            if (generalInfo.ProtocolVersion != null)
                strResult += string.Format("\t\tLIN_protocol_version = \"{0}\";\r\n", generalInfo.ProtocolVersion);

            if (generalInfo.Supplier.HasValue)
                strResult += string.Format("\t\tsupplier = {0};\r\n", generalInfo.Supplier.Value);

            if (generalInfo.Function.HasValue)
                strResult += string.Format("\t\tfunction = {0};\r\n", generalInfo.Function.Value);

            if (generalInfo.Variant.HasValue)
                strResult += string.Format("\t\tvariant = {0};\r\n", generalInfo.Variant.Value);

            // Only the first bitrate is written. It is divided by 1000 as a decimal and formatted
            // with en-US rules, so 19200 gives "bitrate = 19.2 kbps;".
            if (generalInfo.Bitrate != null && generalInfo.Bitrate.Birates.Count > 0)
                strResult += string.Format(new CultureInfo("en-US"), "\t\tbitrate = {0} kbps;\r\n", Convert.ToDecimal(generalInfo.Bitrate.Birates[0]) / 1000);

            if (generalInfo.SendsWakeupSignal != null)
                strResult += string.Format("\t\tsends_wake_up_signal = \"{0}\";\r\n", generalInfo.SendsWakeupSignal);

            strResult += "\t}\r\n";

            return strResult;
        }

        /// <summary>
        /// Each value is written only when present; the diagnostic braces appear in every case.
        /// </summary>
        private static string GenerateDiagnosticSection(CyNcfDiagnosticInfo diagnosticInfo)
        {
            string strResult = string.Empty;

            strResult += "\tdiagnostic\r\n";
            strResult += "\t{\r\n";

            if (diagnosticInfo.NAD != null)
                strResult += string.Format("\t\tNAD = {0};\r\n", diagnosticInfo.NAD);

            if (diagnosticInfo.DiagnosticClass.HasValue)
                strResult += string.Format("\t\tdiagnostic_class = {0};\r\n", diagnosticInfo.DiagnosticClass.Value);

            if (diagnosticInfo.P2min.HasValue)
                strResult += string.Format("\t\tP2_min = {0} ms;\r\n", diagnosticInfo.P2min.Value);

            if (diagnosticInfo.STmin.HasValue)
                strResult += string.Format("\t\tST_min = {0} ms; \r\n", diagnosticInfo.STmin.Value);

            if (diagnosticInfo.SupporSid != null)
            {
                string sid = string.Empty;
                // Service ids are written in hex with at least two digits and separated by commas,
                // so 178 and 34 give "support_sid {0xB2, 0x22};".
                foreach (int si in diagnosticInfo.SupporSid)
                {
                    if (sid != string.Empty)
                        sid += ", ";
                    sid += "0x" + si.ToString("X2");
                }
                strResult += "\t\tsupport_sid {" + sid + "};\r\n";
            }

            if (diagnosticInfo.MaxMessageLength.HasValue)
                strResult += string.Format("\t\tmax_message_length = {0}; \r\n", diagnosticInfo.MaxMessageLength.Value);

            strResult += "\t}\r\n";

            return strResult;
        }

        /// <summary>
        /// Each frame becomes a block headed by its direction and name, holding its optional
        /// attributes and then its signals.
        /// </summary>
        private static string GenerateFramesInfoString(IEnumerable<CyNcfFrameInfo> frames)
        {
            string strResult = string.Empty;
            string strSection = string.Empty;

            strResult += "\tframes\r\n";
            strResult += "\t{\r\n";

            foreach (CyNcfFrameInfo f in frames)
            {
                // Any Kind other than PUBLISH is written as subscribe.
                strResult += string.Format("\t\t{0} {1}\r\n", (f.Kind == CyFrameDirection.PUBLISH) ? "publish" : "subscribe", f.Name);
                strResult += "\t\t{\r\n";

                if (f.Length.HasValue)
                    strResult += string.Format("\t\t\tlength = {0};\r\n", f.Length);

                if (f.MinPeriod.HasValue)
                    strResult += string.Format("\t\t\tmin_period = {0} ms;\r\n", f.MinPeriod);

                if (f.MaxPeriod.HasValue)
                    strResult += string.Format("\t\t\tmax_period = {0} ms;\r\n", f.MaxPeriod);

                if (f.EventTriggeredFrame != null)
                    strResult += string.Format("\t\t\tevent_triggered_frame = {0};\r\n", f.EventTriggeredFrame);

                // The signals block is added only when the frame has at least one signal.
                if (f.Signals != null && f.Signals.Count > 0)
                {
                    strSection = GenerateSignalsSection(f.Signals);
                    if (!string.IsNullOrEmpty(strSection))
                        strResult += strSection;
                }

                strResult += "\t\t}\r\n";
            }

            strResult += "\t}\r\n";

            return strResult;
        }

        /// <summary>
        /// A signal whose Name is null is skipped entirely, opening and closing braces included,
        /// because every line for it sits inside that check.
        /// </summary>
        private static string GenerateSignalsSection(IEnumerable<CyNcfSignalInfo> signals)
        {
            string strResult = string.Empty;

            strResult += "\t\t\tsignals\r\n";
            strResult += "\t\t\t{\r\n";

            foreach (CyNcfSignalInfo s in signals)
            {
                if (s.Name != null)
                {
                    strResult += string.Format("\t\t\t{0}\r\n", s.Name);
                    strResult += "\t\t\t{\r\n";

                if (s.Size.HasValue)
                    strResult += string.Format("\t\t\t\tsize = {0};\r\n", s.Size.Value);

                if (s.InitValue.Values != null && s.InitValue.Values.Count > 0)
                {
                    // A SCALAR init value writes only its first value. Any other type writes all
                    // values in braces, so 0 and 255 give "init_value = {0, 255};".
                    if (s.InitValue.Type == CyInitValueType.SCALAR)
                        strResult += string.Format("\t\t\t\tinit_value = {0};\r\n", s.InitValue.Values[0]);
                    else
                    {
                        string value = string.Empty;
                        foreach (int i in s.InitValue.Values)
                        {
                            if (value != string.Empty)
                                value += ", ";
                            value += i;
                        }

                        strResult += string.Format("\t\t\t\tinit_value = {0};\r\n", "{" + value + "}");
                    }
                }

                if (s.Offset != null)
                    strResult += string.Format("\t\t\t\toffset = {0};\r\n", s.Offset);
                    
                // The encoding name is written alone as a reference, so EncA gives "EncA;".
                if (s.EncodingName != null)
                    strResult += string.Format("\t\t\t\t{0};\r\n", s.EncodingName);

                    strResult += "\t\t\t}\r\n";
                }
            }

            strResult += "\t\t\t}\r\n";

            return strResult;
        }

        /// <summary>
        /// Each encoding becomes a block named after it that holds its Value followed by a
        /// semicolon.
        /// </summary>
        private static string GeneratEncodingString(Collection<CyNcfEncodingInfo> encodingInfos)
        {
            string strResult = string.Empty;

            if (encodingInfos == null)
                return strResult;


            strResult += "\tencoding\r\n";
            strResult += "\t{\r\n";

            foreach (CyNcfEncodingInfo encodingInfo in encodingInfos)
            {
                strResult += "\t\t" + encodingInfo.Name;
                strResult += "\r\n\t\t{\r\n";

                strResult += "\t\t\t" + encodingInfo.Value + ";";

                strResult += "\r\n\t\t}\r\n";
            }

            strResult += "\t}\r\n";

            return strResult;
        }

        private static string GeneratStatusManagementString(CyNcfStatusManagementInfo statusManagementInfo)
        {
            string strResult = string.Empty;

            if (statusManagementInfo == null)
                return strResult;

            strResult += "\tstatus_management\r\n";
            strResult += "\t{\r\n";

            // Only response_error is written from the status management data; the braces appear
            // even when it is null.
            if (statusManagementInfo.ResponseError != null)
                strResult += string.Format("\t\tresponse_error = {0};\r\n", statusManagementInfo.ResponseError);

            strResult += "\t}\r\n";

            return strResult;
        }

        /// <summary>
        /// A null text leaves out the whole section, while an empty string still writes an empty
        /// free_text block.
        /// </summary>
        private static string GeneratFreeTextString(string freeText)
        {
            string strResult = string.Empty;

            if (freeText == null)
                return strResult;

            strResult += "\tfree_text\r\n";
            strResult += "\t{\r\n";

            // Non-empty text is wrapped in double quotes as it is, with no escaping.
            if (!string.IsNullOrEmpty(freeText))
                strResult += string.Format("\t\t\"{0}\"\r\n", freeText);

            strResult += "\t}\r\n";

            return strResult;
        }
    }
}
