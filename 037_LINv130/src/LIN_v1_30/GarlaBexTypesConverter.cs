/*
 * Converts between the wizard's GarlaBexProperties model and parsed LIN file models.
 * ConvertFromNCFinfo and ConvertFromLDFinfo copy one node's settings into the object returned by
 * Clone on the current properties, while ConvertToNodeSlaveInfo builds a CyNcfNodeInfo from the
 * properties for export. Each method also fills an out report through string appends. The report
 * lists the settings the conversion left unfilled and the file sections it ignores, grouped under
 * headings framed by the two separator constants. Frames and signals are linked by number: a
 * signal's m_frameID holds its frame's m_defaultID, and the export pairs them back by the same
 * comparison. The imports return null when any step throws, and the NCF import can add default
 * service IDs to the input model it was given.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Diagnostics;
using System.Globalization;

namespace LIN_v1_30
{
    /// <summary>
    /// Stateless helper: all members are static and share only the two separator constants, so the
    /// methods can be called in any order.
    /// </summary>
    public static class GarlaBexTypesConverter
    {
        /// <summary>
        /// A heading is SEPARATORSTR1, then a title wrapped in newlines, then SEPARATORSTR2, which
        /// leaves each title on its own line between two dashed lines.
        /// </summary>
        private const string SEPARATORSTR1 = "\n----------------------------------------------------------";
        private const string SEPARATORSTR2 = "----------------------------------------------------------\n";

        /// <summary>
        /// Imports one node from a parsed NCF model into a copy of the current wizard properties.
        /// The work runs tab by tab: general, baud rate, frames and signals, transport layer, then
        /// configuration services. Under each tab heading the report names the wizard settings the
        /// file did not configure, and it ends with a fixed list of file parameters that are never
        /// imported. Returns the filled copy, or null if any step throws; in that case
        /// importInfoList keeps the partial report plus the exception message.
        /// </summary>
        public static GarlaBexProperties ConvertFromNCFinfo(GarlaBexProperties currentWizardProperties, CyNcfNodeInfo ncfNodeInfo, out string importInfoList)
        {
            // The report starts empty and only grows by appending; callers can read it even when
            // null is returned.
            importInfoList = string.Empty;
            // All edits below go to this clone, so settings the file does not cover keep the
            // values taken from currentWizardProperties.
            GarlaBexProperties result = (GarlaBexProperties) currentWizardProperties.Clone();
            // J2602 compliance is switched off on every import, and the report below lists it as
            // not configured.
            result.m_propertiesGeneral.J2602Compliance = false;
            try
            {
                importInfoList += "LIN parameters which weren't configured by NCF file during importing: \n";
                importInfoList += SEPARATORSTR1;
                importInfoList += "\nGeneral tab\n";
                importInfoList += SEPARATORSTR2;
                // Accepts the version with or without surrounding double quotes; any other text,
                // such as 2.1, turns LIN 2.0 compatibility off. This flag later picks the default
                // service IDs when the file lists none.
                result.m_propertiesGeneral.Lin20Compatibility = ncfNodeInfo.General.ProtocolVersion == "\"2.0\"" || ncfNodeInfo.General.ProtocolVersion == "2.0";
                importInfoList += "Enable J2602-1 Compliance\n";
                importInfoList += SEPARATORSTR1;
                importInfoList += "\nBaud Rate tab\n";
                importInfoList += SEPARATORSTR2;

                //BaudRate
                if (ncfNodeInfo.General.Bitrate.Type.Equals("NONE"))
                {
                    // Only the first entry of Birates is read; indexing an empty collection
                    // throws, and the whole import returns null.
                    string birtateStr = ncfNodeInfo.General.Bitrate.Birates[0];
                    decimal birtate;
                    // Parsed with en-US rules, so a dot is the decimal separator whatever the
                    // machine culture. The TryParse result is ignored: on failure birtate stays 0
                    // and the baud rate becomes 0.
                    decimal.TryParse(birtateStr, NumberStyles.Number, new CultureInfo("en-US"), out birtate);
                    // The file value is scaled by 1000 to fill NomBaudRate; for example "19.2"
                    // becomes 19200.
                    birtate *= 1000;
                    // The decimal-to-ushort cast drops any fraction and throws OverflowException
                    // above 65535. For example "70" gives 70000, which throws and ends the import
                    // with null.
                    result.m_propertiesBaudRate.NomBaudRate = (ushort) birtate;
                }
                else
                {
                    // Any Type other than exactly "NONE" (string.Equals is case-sensitive) falls
                    // back to 1000, and the report notes it.
                    result.m_propertiesBaudRate.NomBaudRate = 1000;
                    importInfoList += "Bitrate wasn't imported (wrong format)\n";
                }

                importInfoList += "Automatic Baud Rate Synchronization\n";
                importInfoList += SEPARATORSTR1;
                importInfoList += "\nFrames / Signals tab\n";
                importInfoList += SEPARATORSTR2;
                // The array is first sized from the file's frame count. It is replaced below once
                // event-triggered frames have been added, because those raise the count.
                result.m_propertiesFrames.Frames = new CyFrameInfo[ncfNodeInfo.Frames.Count];
                if ((ncfNodeInfo.Frames == null) || (ncfNodeInfo.Frames.Count == 0))
                {
                    // With no frames, Frames stays an empty array and Signals keeps its cloned
                    // value.
                    importInfoList += "Signals weren't found\n";
                }
                else
                {
                    if (ncfNodeInfo.Frames.Count != 0)
                    {
                        // Both lists accumulate across all frames: frameInfoList takes the regular
                        // frames and their event-triggered companions, and signalInfoList takes
                        // every signal of every frame.
                        List<CyFrameInfo> frameInfoList = new List<CyFrameInfo>();
                        List<CySignalInfo> signalInfoList = new List<CySignalInfo>();
                        foreach (CyNcfFrameInfo ncfFrameInfo in ncfNodeInfo.Frames)
                        {
                            CyFrameInfo frameInfo = new CyFrameInfo();
                            // Numbering comes from the list size at this moment, so an
                            // event-triggered frame added for an earlier frame shifts the numbers
                            // of every later one. m_index is 1-based, while m_defaultID and
                            // m_messageID are 0-based.
                            frameInfo.m_index = frameInfoList.Count + 1;
                            frameInfo.m_defaultID = frameInfoList.Count;
                            frameInfo.m_messageID = (uint) frameInfoList.Count;
                            frameInfo.m_association = "None";
                            frameInfo.m_name = ncfFrameInfo.Name;
                            // Any kind other than PUBLISH is imported as SUBSCRIBE.
                            frameInfo.m_direction = ncfFrameInfo.Kind == CyFrameDirection.PUBLISH ? CyFrameDirection.PUBLISH : CyFrameDirection.SUBSCRIBE;
                            // Length is read through .Value, so a frame without a length throws
                            // and the import returns null.
                            int valInt = (ncfFrameInfo.Length).Value;
                            frameInfo.m_length = valInt;
                            // A frame that names an event-triggered frame gets a separate
                            // EVENT_TRIGGERED entry, linked back through m_association and taking
                            // the next index and IDs after its frame.
                            if (ncfFrameInfo.EventTriggeredFrame != null)
                            {
                                CyFrameInfo eventFrameInfo = new CyFrameInfo();
                                eventFrameInfo.m_name = ncfFrameInfo.EventTriggeredFrame;
                                eventFrameInfo.m_type = CyFrameType.EVENT_TRIGGERED;
                                eventFrameInfo.m_length = frameInfo.m_length;
                                eventFrameInfo.m_association = frameInfo.m_name;
                                // Example: the first frame gets index 1 and IDs 0, and its event
                                // frame gets index 2 and IDs 1. The event frame enters the list
                                // first, so the next file frame is numbered from a list of two and
                                // gets index 3 and IDs 2.
                                eventFrameInfo.m_index = frameInfo.m_index + 1;
                                eventFrameInfo.m_defaultID = frameInfo.m_defaultID + 1;

                                eventFrameInfo.m_messageID = frameInfo.m_messageID + 1;
                                // The event frame is added before its own frame, which is why the
                                // list is sorted by m_index afterwards.
                                frameInfoList.Add(eventFrameInfo);
                            }
                            if ((ncfFrameInfo.Signals != null) && (ncfFrameInfo.Signals.Count != 0))
                            {
                                foreach (CyNcfSignalInfo ncfSignalInfo in ncfFrameInfo.Signals)
                                {
                                    CySignalInfo signalInfo = new CySignalInfo();
                                    signalInfo.m_appearance = new CySignalInfoApp().Default();
                                    // Links the signal to its frame by the frame's 0-based default
                                    // ID; ConvertToNodeSlaveInfo pairs signals with frames by this
                                    // same value.
                                    signalInfo.m_frameID = frameInfo.m_defaultID;

                                    signalInfo.m_signalName = ncfSignalInfo.Name;
                                    // Array signals are sized in bits in the file and in bytes in
                                    // the wizard, so 16 becomes 2; scalars keep their size in
                                    // bits. ConvertToNodeSlaveInfo multiplies byte-array lengths
                                    // by 8 on the way back.
                                    if ((ncfSignalInfo.InitValue.Type == CyInitValueType.ARRAY) && (ncfSignalInfo.InitValue.Type != null))
                                    {
                                        signalInfo.m_length = ncfSignalInfo.Size.Value / 8;
                                    }
                                    else
                                    {
                                        signalInfo.m_length = ncfSignalInfo.Size.Value;
                                    }
                                    // Any init-value type other than SCALAR is treated as a byte
                                    // array here.
                                    if ((ncfSignalInfo.InitValue.Type == CyInitValueType.SCALAR) &&
                                        (ncfSignalInfo.InitValue.Type != null))
                                    {
                                        signalInfo.m_type = CySignalType.SCALAR;
                                        // A scalar keeps only the first initial value; an empty
                                        // Values collection throws and ends the import with null.
                                        int[] DefaultValue = {ncfSignalInfo.InitValue.Values[0]};
                                        signalInfo.m_defaultValue = DefaultValue;
                                    }
                                    else
                                    {
                                        signalInfo.m_type = CySignalType.BYTE_ARRAY;
                                        // A byte array copies every initial value in order; for
                                        // example, three bytes give a three-element default.
                                        int[] signalInfoDefaultValue = new int[ncfSignalInfo.InitValue.Values.Count];
                                        ncfSignalInfo.InitValue.Values.CopyTo(signalInfoDefaultValue, 0);
                                        signalInfo.m_defaultValue = signalInfoDefaultValue;
                                    }
                                    // Offset is the signal's start position in the frame and must
                                    // be present, or .Value throws.
                                    signalInfo.m_startingIndex = ncfSignalInfo.Offset.Value;
                                    signalInfoList.Add(signalInfo);
                                }
                                // Signals is rebuilt after each frame that has signals, from the
                                // list holding all signals so far, so after the loop it holds
                                // every imported signal. If no frame has signals, Signals keeps
                                // its cloned value.
                                result.m_propertiesSignals.Signals = new CySignalInfo[signalInfoList.Count];
                                signalInfoList.CopyTo(result.m_propertiesSignals.Signals, 0);
                            }
                            frameInfoList.Add(frameInfo);
                        }
                        result.m_propertiesFrames.Frames = new CyFrameInfo[frameInfoList.Count];
                        // Sorting by m_index puts each event-triggered frame right after the frame
                        // it belongs to, undoing the order in which they were added; the indexes
                        // are distinct, so the order is fixed.
                        frameInfoList.Sort((f1,f2) => 
                            {
                                return f1.m_index.CompareTo(f2.m_index);
                            });                        
                        frameInfoList.CopyTo(result.m_propertiesFrames.Frames, 0);
                        {
                            // When status management names a response-error signal, the first
                            // imported signal with exactly that name is marked RESPONSE_ERROR and
                            // automatic response-error handling is switched on. A name that
                            // matches no signal changes nothing.
                            if (ncfNodeInfo.StatusManagement.ResponseError != string.Empty)
                            {
                                string responseError = ncfNodeInfo.StatusManagement.ResponseError;
                                for (int i = 0; i < result.m_propertiesSignals.Signals.Length; i++)
                                {
                                    if (result.m_propertiesSignals.Signals[i].m_signalName == responseError)
                                    {
                                        result.m_propertiesSignals.Signals[i].m_attribute = CySignalAttribute.RESPONSE_ERROR;
                                        result.m_propertiesGeneral.AutoRespError = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        importInfoList += "Frames were not found\n";
                    }
                }
                importInfoList += SEPARATORSTR1;
                importInfoList += "\nTransport Layer tab\n";
                importInfoList += SEPARATORSTR2;
                {
                    importInfoList += "Use Transport Layer\n";
                    // The transport layer is enabled on every NCF import, and the report lists it
                    // as a setting the file did not configure.
                    result.m_propertiesTransportLayer.UseTransportLayer = true;
                    byte tmpNAD = 0;
                    try
                    {
                        // A value containing "0x" is parsed as hexadecimal, and Convert.ToByte
                        // with base 16 accepts that prefix, so "0x0A" gives 10. Any other value is
                        // read as decimal, so "10" also gives 10.
                        if(ncfNodeInfo.Diagnostic.NAD.Contains("0x"))
                        {
                            tmpNAD = Convert.ToByte(ncfNodeInfo.Diagnostic.NAD, 16);
                        }
                        else
                        {
                            tmpNAD = Convert.ToByte(ncfNodeInfo.Diagnostic.NAD);
                        }
                        // InitialNad is assigned only after a successful parse, so a failed parse
                        // leaves the cloned value in place.
                        result.m_propertiesTransportLayer.InitialNad = tmpNAD;
                    }
                    catch
                    {
                        // Parse failures, including values above 255 or a missing NAD string, are
                        // caught here so the import continues; NAD is then listed in the report.
                        importInfoList += "NAD\n";
                    }
                    importInfoList += "API Format Selection\n";
                    // When the file gives no max message length, the buffer length defaults to 8.
                    result.m_propertiesTransportLayer.MaxDataBufLenTransportLayer = ncfNodeInfo.Diagnostic.MaxMessageLength.HasValue ?
                        (ushort) ncfNodeInfo.Diagnostic.MaxMessageLength.Value : (ushort)8;

                    result.m_propertiesConfigServices.AutoConfigServiceHandling = true;
                    importInfoList += SEPARATORSTR1;
                    importInfoList += "\nConfiguration Services\n";
                    importInfoList += SEPARATORSTR2;
                    // Supplier, variant and function are read through .Value, so a missing one
                    // throws and ends the import with null.
                    result.m_propertiesConfigServices.SupplierID = (ushort) ncfNodeInfo.General.Supplier.Value;
                    result.m_propertiesConfigServices.Variant = (byte) ncfNodeInfo.General.Variant.Value;
                    result.m_propertiesConfigServices.FunctionID = (ushort) ncfNodeInfo.General.Function.Value;
                    importInfoList += "Automatic Configuration Request Handling\n";
                    importInfoList += "Configuration Service Selection\n";
                    // When the file lists no supported service IDs, defaults are written into the
                    // input model itself, which changes the caller's ncfNodeInfo. LIN 2.0 gets 177
                    // and 178, which the checks below map to services 0xB1 and 0xB2; other
                    // versions get 178 and 183, which map to 0xB2 and 0xB7.
                    if (ncfNodeInfo.Diagnostic.SupporSid == null)
                    {
                        ncfNodeInfo.Diagnostic.SupporSid = new Collection<int>();
                        if (result.m_propertiesGeneral.Lin20Compatibility)
                        {
                            ncfNodeInfo.Diagnostic.SupporSid.Add(177);
                            ncfNodeInfo.Diagnostic.SupporSid.Add(178);
                        }
                        else
                        {
                            ncfNodeInfo.Diagnostic.SupporSid.Add(178);
                            ncfNodeInfo.Diagnostic.SupporSid.Add(183);
                        }
                    }
                    {
                        // Each of the IDs 176 to 183 (0xB0 to 0xB7) switches on its matching
                        // service flag; an ID that is not listed leaves its flag off and adds that
                        // service to the report.
                        if (ncfNodeInfo.Diagnostic.SupporSid.IndexOf(176) != -1)
                        {
                            result.m_propertiesConfigServices.Service0xB0AssignNad = true;
                        }
                        else
                        {
                            importInfoList += "  Service 0xB0 - \"Assign NAD\"\n";
                            result.m_propertiesConfigServices.Service0xB0AssignNad = false;
                        }
                    }
                    if (ncfNodeInfo.Diagnostic.SupporSid.IndexOf(177) != -1)
                    {
                        result.m_propertiesConfigServices.Service0xB1AssignFrameIdent = true;
                    }
                    else
                    {
                        importInfoList += "  Service 0xB1 - \"Assign Frame Identifier\"\n";
                        result.m_propertiesConfigServices.Service0xB1AssignFrameIdent = false;
                    }
                    if (ncfNodeInfo.Diagnostic.SupporSid.IndexOf(178) != -1)
                    {
                        result.m_propertiesConfigServices.Service0xB2ReadByIdent = true;
                    }
                    else
                    {
                        importInfoList += "  Service 0xB2 - \"Read by identifier\" \n";
                        result.m_propertiesConfigServices.Service0xB2ReadByIdent = false;
                    }
                    if (ncfNodeInfo.Diagnostic.SupporSid.IndexOf(179) != -1)
                    {
                        result.m_propertiesConfigServices.Service0xB3CondChangeNad = true;
                    }
                    else
                    {
                        importInfoList += "  Service 0xB3 - \"Conditional Change NAD\"\n";
                        result.m_propertiesConfigServices.Service0xB3CondChangeNad = false;
                    }
                    if (ncfNodeInfo.Diagnostic.SupporSid.IndexOf(180) != -1)
                    {
                        result.m_propertiesConfigServices.Service0xB4DataDump = true;
                    }
                    else
                    {
                        importInfoList += "  Service 0xB4 - \"Data Dump\"\n";
                        result.m_propertiesConfigServices.Service0xB4DataDump = false;
                    }
                    if (ncfNodeInfo.Diagnostic.SupporSid.IndexOf(181) != -1)
                    {
                        result.m_propertiesConfigServices.Service0xB5AssignNadViaSnpd = true;
                    }
                    else
                    {
                        importInfoList += "  Service 0xB5 - \"Assign NAD via SNPD\" \n";
                        result.m_propertiesConfigServices.Service0xB5AssignNadViaSnpd = false;
                    }
                    if (ncfNodeInfo.Diagnostic.SupporSid.IndexOf(182) != -1)
                    {
                        result.m_propertiesConfigServices.Service0xB6SaveConfiguration = true;
                    }
                    else
                    {
                        importInfoList += "  Service 0xB6 - \"Save Configuration\" \n";
                        result.m_propertiesConfigServices.Service0xB6SaveConfiguration = false;
                    }
                    if (ncfNodeInfo.Diagnostic.SupporSid.IndexOf(183) != -1)
                    {
                        result.m_propertiesConfigServices.Service0xB7AssignFrameIdentRange = true;
                    }
                    else
                    {
                        // This line has no trailing newline; the newline that starts the next
                        // heading ends it.
                        importInfoList += "  Service 0xB7 - \"Assign frame identifier range\"";
                        result.m_propertiesConfigServices.Service0xB7AssignFrameIdentRange = false;
                    }
                    // From here the report lists a fixed set of NCF parameters that this importer
                    // never reads; the text is the same for every file.
                    importInfoList += "\nParameters of NCF file which weren't imported\n";
                    importInfoList += SEPARATORSTR1;
                    importInfoList += "\nGlobal definition\n";
                    importInfoList += SEPARATORSTR2;
                    importInfoList += "LIN_language_version\n";

                    importInfoList += SEPARATORSTR1;
                    importInfoList += "\nGeneral\n";
                    importInfoList += SEPARATORSTR2;
                    importInfoList += "sends_wake_up_signal\n";

                    importInfoList += SEPARATORSTR1;
                    importInfoList += "\nDiagnostic\n";
                    importInfoList += SEPARATORSTR2;
                    importInfoList += "diagnostic_class\n";
                    importInfoList += "P2_min\n";
                    importInfoList += "ST_min\n";
                    importInfoList += "N_As_timeout\n";
                    importInfoList += "N_Cr_timeout\n";
                    importInfoList += "max_message_length\n";

                    importInfoList += SEPARATORSTR1;
                    importInfoList += "\nFrames\n";
                    importInfoList += SEPARATORSTR2;
                    importInfoList += "min_period\n";
                    importInfoList += "max_period\n";

                    importInfoList += SEPARATORSTR1;
                    importInfoList += "\nSignals\n";
                    importInfoList += SEPARATORSTR2;
                    importInfoList += "encoding_name\n";

                    importInfoList += SEPARATORSTR1;
                    importInfoList += "\nEncoding\n";
                    importInfoList += SEPARATORSTR2;
                    importInfoList += "logical_value\n";
                    importInfoList += "physical_range\n";
                    importInfoList += "bcd_value\n";
                    importInfoList += "ascii_value\n";

                    importInfoList += SEPARATORSTR1;
                    importInfoList += "\nStatus management\n";
                    importInfoList += SEPARATORSTR2;
                    importInfoList += "fault_state_signals\n";

                    importInfoList += SEPARATORSTR1;
                    importInfoList += "\nFree text\n";
                    importInfoList += SEPARATORSTR2;
                    importInfoList += "not imported\n";

                }
            }
            catch (Exception ex)
            {
                // Any exception raised above lands here: its message is appended to the partial
                // report, and the null result tells the caller the import failed.
                importInfoList += "Exception: Message-> " + ex.Message;
                result = null;
            }
            return (result);
        }

        /// <summary>
        /// Imports the node named selectedNodeName from a parsed LDF cluster into a copy of the
        /// current wizard properties. Signals are chosen by publisher and subscriber. Frames come
        /// from the node's configurable-frame list or, when the node has no attribute entry, from
        /// the frames that carry one of its signals; event-triggered frames are added after the
        /// frames the node publishes. Service flags come from the protocol version, not from the
        /// file. On any exception it returns null and replaces the report with an error line.
        /// </summary>
        public static GarlaBexProperties ConvertFromLDFinfo(GarlaBexProperties currentWizardProperties, string selectedNodeName, CyLdfLANInfo ldfLanInfo, out string importInfoList)
        {
            // Stays false when the node has no attribute entry; it later selects the default
            // configuration services.
            bool clasicLINVersion = false;
            importInfoList = string.Empty;
            GarlaBexProperties result = (GarlaBexProperties)currentWizardProperties.Clone();
            result.m_propertiesGeneral.J2602Compliance = false;
            try
            {
                importInfoList += "LIN parameters which weren't configured by node \"" + selectedNodeName + "\" during importing: \n";
                CyLdfNodeInfo ldfNodeInfo = new CyLdfNodeInfo();
                ldfNodeInfo = null;
                // Finds the first attribute entry whose name matches exactly. When none matches,
                // ldfNodeInfo stays null and the code below falls back to cluster-wide data.
                if(ldfLanInfo.NodesAttributes != null)
                {
                    for (int j = 0; j < ldfLanInfo.NodesAttributes.Count; j++)
                    {
                        if(ldfLanInfo.NodesAttributes[j].NodeName == selectedNodeName)
                        {
                            ldfNodeInfo = ldfLanInfo.NodesAttributes[j];
                            break;
                        }
                    }
                }
                //General
                //Collect not imported parametr info
                importInfoList += SEPARATORSTR1;
                importInfoList += "\nGeneral tab\n";
                importInfoList += SEPARATORSTR2;
                if (ldfNodeInfo != null)
                {
                    // Same rule as the NCF import: "2.0", with or without quotes, means LIN 2.0.
                    clasicLINVersion = ((ldfNodeInfo.LINProtocol == "\"2.0\"") || (ldfNodeInfo.LINProtocol == "2.0"));
                    result.m_propertiesGeneral.Lin20Compatibility = clasicLINVersion;
                }
                else
                {
                    result.m_propertiesGeneral.Lin20Compatibility = false;
                }
                importInfoList += "Enable J2602-1 Compliance\n";

                importInfoList += SEPARATORSTR1;
                importInfoList += "\nBaud Rate tab\n";
                importInfoList += SEPARATORSTR2;
                //Baud rate
                decimal val = ldfLanInfo.LINSpeed.Value * 1000;
                result.m_propertiesBaudRate.NomBaudRate = (ushort)val;
                importInfoList += "Automatic Baud Rate Synchronization\n";
                importInfoList += SEPARATORSTR1;
                importInfoList += "\nFrames / Signals tab\n";
                importInfoList += SEPARATORSTR2;
                // Holds every signal the selected node publishes or subscribes to, keyed by name;
                // a duplicate name makes Add throw and the import fail.
                Dictionary<string, CySignalInfo> mapSignalsByName = new Dictionary<string, CySignalInfo>();
                for (int i = 0; i < ldfLanInfo.Signals.Count; i++)
                {
                    if ((ldfLanInfo.Signals[i].PublishedBy == selectedNodeName) || (ldfLanInfo.Signals[i].SubscribedBy.Contains(selectedNodeName) == true))
                    {
                        CySignalType signaltype = ldfLanInfo.Signals[i].InitValue.Type == CyInitValueType.SCALAR ? CySignalType.SCALAR : CySignalType.BYTE_ARRAY;
                        CySignalInfo signalInfo = new CySignalInfo(ldfLanInfo.Signals[i].SignalName, ldfLanInfo.Signals[i].SignalSize.Value, signaltype);
                        // Every initial value is copied here; the per-frame pass below trims
                        // scalars to their first value.
                        signalInfo.m_defaultValue = new int[ldfLanInfo.Signals[i].InitValue.Values.Count];
                        ldfLanInfo.Signals[i].InitValue.Values.CopyTo(signalInfo.m_defaultValue, 0);
                        mapSignalsByName.Add(ldfLanInfo.Signals[i].SignalName, signalInfo);
                    }
                }
                // Maps each frame the node uses to its message ID and publisher. Entries come from
                // the node's configurable frames when the node was found, otherwise from any frame
                // carrying at least one of the node's signals.
                Dictionary<string, CyFrameLDFInfo> mapMessageIDsByFrameName = new Dictionary<string, CyFrameLDFInfo>();
                if (ldfNodeInfo != null)
                {
                    for (int i = 0; i < ldfNodeInfo.ConfigurableFrames.Count; i++)
                    {
                        CyFrameLDFInfo frameLDF = new CyFrameLDFInfo();
                        // LIN 2.0 keeps the message IDs written in the file. Other versions number
                        // the configurable frames 0, 1, 2 in list order, using the map size before
                        // each Add.
                        if (result.m_propertiesGeneral.Lin20Compatibility)
                        {
                            frameLDF.MessageID = ldfNodeInfo.ConfigurableFrames[i].MessageId.Value;
                        }
                        else
                        {
                            frameLDF.MessageID = mapMessageIDsByFrameName.Keys.Count;
                        }
                        // The publisher is filled in later, when the frame itself is met in the
                        // cluster's frame list.
                        frameLDF.PublishedBy = "None";
                        mapMessageIDsByFrameName.Add(ldfNodeInfo.ConfigurableFrames[i].FrameName, frameLDF);
                    }
                }
                else
                {
                    // Without node attributes, a frame qualifies if any of its signals is in
                    // mapSignalsByName. The first match adds the frame with the next sequential ID
                    // and its publisher, and break stops further checks for that frame.
                    for (int i = 0; i < ldfLanInfo.Frames.Count; i++)
                    {
                        CyFrameLDFInfo frameLDF = new CyFrameLDFInfo();
                        //only if node uses signal FOR frame
                        for (int j = 0; j < ldfLanInfo.Frames[i].SignalName.Count; j++)
                        {
                            if (mapSignalsByName.ContainsKey(ldfLanInfo.Frames[i].SignalName[j]))
                            {
                                frameLDF.MessageID = mapMessageIDsByFrameName.Keys.Count;
                                frameLDF.PublishedBy = ldfLanInfo.Frames[i].PublishedBy;
                                mapMessageIDsByFrameName.Add(ldfLanInfo.Frames[i].FrameName, frameLDF);
                                break;
                            }
                        }

                    }
                }
                // Stays empty unless the node was found; only scalar signals are compared with it
                // below.
                string responseErrorSignalName = string.Empty;
                if (ldfNodeInfo != null)
                {
                    responseErrorSignalName = ldfNodeInfo.ResponseError;
                }
                List<CyFrameInfo> frameInfoList = new List<CyFrameInfo>();
                List<CySignalInfo> signalInfoList = new List<CySignalInfo>();
                // Walks the cluster's frames in file order, so imported frames keep that order and
                // get 1-based indexes from the list size.
                for (int i = 0; i < ldfLanInfo.Frames.Count; i++)
                {
                    if (mapMessageIDsByFrameName.ContainsKey(ldfLanInfo.Frames[i].FrameName) == true)
                    {
                        // Each frame is built from the running index, the file's frame ID and its
                        // size; the length is also set directly.
                        CyFrameInfo frameInfo = new CyFrameInfo(frameInfoList.Count + 1, ldfLanInfo.Frames[i].FrameId.Value, ldfLanInfo.Frames[i].FrameSize.Value);
                        frameInfo.m_length = ldfLanInfo.Frames[i].FrameSize.Value;
                        // The map entry is read, updated with the frame's publisher and stored
                        // back, so the event-triggered pass below can check who publishes each
                        // frame.
                        CyFrameLDFInfo temp = mapMessageIDsByFrameName[ldfLanInfo.Frames[i].FrameName];
                        temp.PublishedBy = ldfLanInfo.Frames[i].PublishedBy;
                        mapMessageIDsByFrameName[ldfLanInfo.Frames[i].FrameName] = temp;
                        frameInfo.m_messageID = (uint)mapMessageIDsByFrameName[ldfLanInfo.Frames[i].FrameName].MessageID;
                        frameInfo.m_name = ldfLanInfo.Frames[i].FrameName;
                        frameInfo.m_type = CyFrameType.UNCONDITIONAL;
                        frameInfo.m_association = "None";
                        // Frames the node publishes become PUBLISH; every other frame, including
                        // ones the node only receives, becomes SUBSCRIBE.
                        if (selectedNodeName == ldfLanInfo.Frames[i].PublishedBy)
                        {
                            frameInfo.m_direction = CyFrameDirection.PUBLISH;
                        }
                        else
                        {
                            frameInfo.m_direction = CyFrameDirection.SUBSCRIBE;
                        }
                        frameInfoList.Add(frameInfo);
                        // SignalName and SignalOffset are parallel lists: the signal at position j
                        // starts at SignalOffset[j].
                        for (int j = 0; j < ldfLanInfo.Frames[i].SignalName.Count; j++)
                        {
                            if (mapSignalsByName.ContainsKey(ldfLanInfo.Frames[i].SignalName[j]))
                            {
                                // This is the object held in mapSignalsByName, so the edits below
                                // also change the map's entry.
                                CySignalInfo signalInfo = mapSignalsByName[ldfLanInfo.Frames[i].SignalName[j]];
                                signalInfo.m_appearance = new CySignalInfoApp().Default();
                                // Ties the signal to its frame by m_defaultID, the same value the
                                // export uses to pair signals with frames.
                                signalInfo.m_frameID = frameInfo.m_defaultID;
                                signalInfo.m_length = mapSignalsByName[ldfLanInfo.Frames[i].SignalName[j]].m_length;
                                signalInfo.m_startingIndex = ldfLanInfo.Frames[i].SignalOffset[j];
                                // For byte arrays, the size in bits becomes bytes, so 64 becomes
                                // 8, and the default values are copied into a new array of the
                                // same length.
                                if (signalInfo.m_type == CySignalType.BYTE_ARRAY)
                                {
                                    signalInfo.m_length = signalInfo.m_length / 8;
                                    int[] byteArrayEmbededDefaultValue = new int[signalInfo.m_defaultValue.Length];
                                    signalInfo.m_defaultValue.CopyTo(byteArrayEmbededDefaultValue, 0);
                                    signalInfo.m_defaultValue = byteArrayEmbededDefaultValue;
                                }
                                else
                                {
                                    // The response-error signal is matched only among scalars; a
                                    // match also turns on automatic response-error handling.
                                    if (responseErrorSignalName == signalInfo.m_signalName)
                                    {
                                        signalInfo.m_attribute = CySignalAttribute.RESPONSE_ERROR;
                                        result.m_propertiesGeneral.AutoRespError = true;
                                    }
                                    // A scalar keeps only its first initial value; an empty list
                                    // throws and the import fails.
                                    int[] scalarEmbededDefaultValue = {signalInfo.m_defaultValue[0]};
                                    signalInfo.m_defaultValue = scalarEmbededDefaultValue;
                                }
                                signalInfoList.Add(signalInfo);
                            }
                        }
                    }                                                

                }
                // For each event-triggered frame, every associated frame that was mapped and that
                // the selected node publishes gets an EVENT_TRIGGERED entry, added after all
                // unconditional frames.
                if (ldfLanInfo.EventTriggeredFrames != null)
                {
                    for (int i = 0; i < ldfLanInfo.EventTriggeredFrames.Count; i++)
                    {
                        for (int j = 0; j < ldfLanInfo.EventTriggeredFrames[i].Frames.Count; j++)
                        {
                            if ((mapMessageIDsByFrameName.ContainsKey(ldfLanInfo.EventTriggeredFrames[i].Frames[j]) == true) && (mapMessageIDsByFrameName[ldfLanInfo.EventTriggeredFrames[i].Frames[j]].PublishedBy == selectedNodeName))
                            {
                                CyFrameInfo frameInfo = new CyFrameInfo(frameInfoList.Count + 1, ldfLanInfo.EventTriggeredFrames[i].Frame_Id.Value, frameInfoList[i].m_length);
                                frameInfo.m_name = ldfLanInfo.EventTriggeredFrames[i].Name;
                                // Direction, association and length are copied from the
                                // unconditional frame with the associated name, taken from the
                                // frames built above.
                                CyFrameInfo associatedFrameInfo = frameInfoList.Find(fi => fi.m_name == ldfLanInfo.EventTriggeredFrames[i].Frames[j]);
                                frameInfo.m_direction = associatedFrameInfo.m_direction;
                                frameInfo.m_association = associatedFrameInfo.m_name;
                                frameInfo.m_length = associatedFrameInfo.m_length;
                                // The message ID is the 1-based position this frame takes in the
                                // list; for example, it is 4 when three frames are already listed.
                                frameInfo.m_messageID = (uint)frameInfoList.Count + 1;
                                frameInfo.m_type = CyFrameType.EVENT_TRIGGERED;
                                frameInfoList.Add(frameInfo);
                            }
                        }
                    }
                }
                // Frames and Signals are replaced outright, so nothing from the cloned properties
                // survives on these tabs.
                result.m_propertiesFrames.Frames = new CyFrameInfo[frameInfoList.Count];
                result.m_propertiesSignals.Signals = new CySignalInfo[signalInfoList.Count];
                frameInfoList.CopyTo(result.m_propertiesFrames.Frames);
                signalInfoList.CopyTo(result.m_propertiesSignals.Signals);
                //Transport layer
                importInfoList += SEPARATORSTR1;
                importInfoList += "\nTransport Layer tab\n";
                importInfoList += SEPARATORSTR2;
                importInfoList += "Use Transport Layer\n";
                result.m_propertiesTransportLayer.UseTransportLayer = true;
                // initial_NAD wins over configured_NAD. With neither, or with no node entry,
                // InitialNad keeps its cloned value and is listed in the report.
                if (ldfNodeInfo != null && ldfNodeInfo.InitialNAD.HasValue == true)
                {
                    result.m_propertiesTransportLayer.InitialNad = (byte)ldfNodeInfo.InitialNAD.Value;
                }
                else if (ldfNodeInfo != null && ldfNodeInfo.ConfiguredNAD.HasValue == true)
                { 
                    result.m_propertiesTransportLayer.InitialNad = (byte)ldfNodeInfo.ConfiguredNAD.Value;
                }
                else
                {
                    importInfoList += "Init NAD\n";
                }
                importInfoList += "Transport Layer Data Buffers Length\n";
                importInfoList += "API Format Selection\n";

                //Services Configuration
                importInfoList += SEPARATORSTR1;
                importInfoList += "\nConfiguration Services\n";
                importInfoList += SEPARATORSTR2;
                // Service flags are cleared through the m_service0xB* fields and then set only
                // from the protocol version: LIN 2.0 gets 0xB1 and 0xB2, and other versions get
                // 0xB2 and 0xB7.
                result.m_propertiesConfigServices.AutoConfigServiceHandling = true;
                result.m_propertiesConfigServices.m_service0xB0 = false;
                result.m_propertiesConfigServices.m_service0xB1 = false;
                result.m_propertiesConfigServices.m_service0xB2 = false;
                result.m_propertiesConfigServices.m_service0xB3 = false;
                result.m_propertiesConfigServices.m_service0xB4 = false;
                result.m_propertiesConfigServices.m_service0xB5 = false;
                result.m_propertiesConfigServices.m_service0xB6 = false;
                result.m_propertiesConfigServices.m_service0xB7 = false;  
                if(clasicLINVersion == true)
                {
                    result.m_propertiesConfigServices.m_service0xB1 = true;
                    result.m_propertiesConfigServices.m_service0xB2 = true;
                }
                else
                {
                    result.m_propertiesConfigServices.m_service0xB2 = true;
                    result.m_propertiesConfigServices.m_service0xB7 = true;
                }
                {
                    // Product identity comes from the node entry. Supplier and function must be
                    // present or .Value throws, while a missing variant becomes 0.
                    if (ldfNodeInfo != null)
                    {
                        result.m_propertiesConfigServices.SupplierID = (ushort)ldfNodeInfo.ProductId.SupplierId.Value;
                        result.m_propertiesConfigServices.FunctionID = (ushort)ldfNodeInfo.ProductId.FunctionId.Value;
                        result.m_propertiesConfigServices.Variant = ldfNodeInfo.ProductId.Variant.HasValue ? (byte)ldfNodeInfo.ProductId.Variant.Value : (byte)0;
                    }
                    else
                    {
                        importInfoList += "Supplier ID\n";
                        importInfoList += "Function ID\n";
                        importInfoList += "Variant\n";
                    }
                }
                importInfoList += "Automatic Configuration Request Handling\n";
                importInfoList += "Configuration Service Selection\n";
                // These service lines are added to the report every time, whatever flags were set
                // above.
                importInfoList += "  Service OxB0 - \"Assign NAD\"\n";
                importInfoList += "  Service OxB1 - \"Assign Frame Identifier\"\n";
                importInfoList += "  Service OxB2 - \"Read by identifier\" \n";
                importInfoList += "  Service OxB3 - \"Conditional Change NAD\"\n";
                importInfoList += "  Service OxB4 - \"Data Dump\"\n";
                importInfoList += "  Service OxB5 - \"Assign NAD via SNPD\" \n";
                importInfoList += "  Service OxB6 - \"Save Configuration\" \n";

                // The rest of the report lists LDF sections that this importer never reads. Only
                // two parts vary: the NAD entries depend on the node's data, and one entry depends
                // on whether event-triggered frames exist.
                importInfoList += "\nParameters of LDF node \"" + selectedNodeName + "\" which weren't imported:\n";

                importInfoList += SEPARATORSTR1;
                importInfoList += "\nGlobal definition\n";
                importInfoList += SEPARATORSTR2;
                importInfoList += "LIN_protocol_version\n";
                importInfoList += "LIN_language_version\n";

                importInfoList += SEPARATORSTR1;
                importInfoList += "\nChannel postfix name definition\n";
                importInfoList += SEPARATORSTR2;
                importInfoList += "Channel_name\n";

                importInfoList += SEPARATORSTR1;
                importInfoList += "\nNode defenition\n";
                importInfoList += SEPARATORSTR2;
                importInfoList += "Master\n";

                importInfoList += SEPARATORSTR1;
                importInfoList += "\nNode Attributes\n";
                importInfoList += SEPARATORSTR2;
                // When the node entry lacks initial_NAD, initial_NAD is reported, and
                // configured_NAD is reported too if it is also missing. When the node is unknown,
                // or its initial_NAD was used, only configured_NAD is reported.
                if (ldfNodeInfo != null && ldfNodeInfo.InitialNAD.HasValue == false)
                {
                    importInfoList += "initial_NAD\n";
                    if (ldfNodeInfo != null && ldfNodeInfo.ConfiguredNAD.HasValue == false)
                    {
                        importInfoList += "configured_NAD\n";
                    }
                }
                else
                {
                    importInfoList += "configured_NAD\n";
                }

                importInfoList += "fault_state_signals\n";
                importInfoList += "P2_min\n";
                importInfoList += "ST_min\n";
                importInfoList += "N_As_timeout\n";
                importInfoList += "N_Cr_timeout\n";

                importInfoList += SEPARATORSTR1;
                importInfoList += "\nNode composition definition\n";
                importInfoList += SEPARATORSTR2;
                importInfoList += "configuration\n";

                importInfoList += SEPARATORSTR1;
                importInfoList += "\nDiagnostic signals definitions\n";
                importInfoList += SEPARATORSTR2;
                importInfoList += "Diagnostic_signals\n";

                importInfoList += SEPARATORSTR1;
                importInfoList += "\nSignal groups definitions\n";
                importInfoList += SEPARATORSTR2;
                importInfoList += "Signal_groups\n";

                importInfoList += SEPARATORSTR1;
                importInfoList += "\nEvent triggered frames definitions\n";
                importInfoList += SEPARATORSTR2;
                // Event_triggered_frames is reported only when the cluster defines none; the
                // collision resolving table is reported every time.
                if (ldfLanInfo.EventTriggeredFrames == null)
                {
                    importInfoList += "Event_triggered_frames\n";
                }
                importInfoList += "collision_resolving_schedule_table\n";

                importInfoList += SEPARATORSTR1;
                importInfoList += "\nDiagnostic frames definitions\n";
                importInfoList += SEPARATORSTR2;
                importInfoList += "Diagnostic_frames\n";

                importInfoList += SEPARATORSTR1;
                importInfoList += "\nSchedule table definition\n";
                importInfoList += SEPARATORSTR2;
                importInfoList += "Schedule_tables\n";

                importInfoList += SEPARATORSTR1;
                importInfoList += "\nSchedule table definition\n";
                importInfoList += SEPARATORSTR2;
                importInfoList += "Schedule_tables\n";

                importInfoList += SEPARATORSTR1;
                importInfoList += "\nSignal encoding type definition\n";
                importInfoList += SEPARATORSTR2;
                importInfoList += "Signal_encoding_types\n";

                importInfoList += SEPARATORSTR1;
                importInfoList += "\nSignal representation definition\n";
                importInfoList += SEPARATORSTR2;
                importInfoList += "Signal_representation\n";
                
            }
            catch (Exception ex)
            {
                // StackTrace(ex, true) asks for file information. Frame 0 is the method where the
                // exception was thrown, and line and column come out as 0 when no debug symbols
                // are available.
                StackTrace st = new StackTrace(ex, true);
                // Unlike the NCF import, this discards the partial report and replaces it with a
                // single error line.
                importInfoList = "Failed to convert \"" + selectedNodeName + "\" node. " +
                    "Method " + st.GetFrame(0).GetMethod().Name + ". " +
                    "Line: " + st.GetFrame(0).GetFileLineNumber() + ". " +
                    "Column: " + st.GetFrame(0).GetFileColumnNumber() + ". " +
                    "Message: " + ex.Message;
                return (null);
            }
            return (result);
        }

        /// <summary>
        /// Builds an NCF node description from the wizard properties for export. General, bitrate,
        /// diagnostic, frame and encoding sections are filled in that order. Event-triggered frames
        /// are folded into the frames they are associated with, and signals are attached to frames
        /// by matching m_frameID to m_defaultID. On success exportInfo receives one string listing
        /// the NCF parameters not written; on any exception it receives an error line instead and
        /// null is returned.
        /// </summary>
        public static CyNcfNodeInfo ConvertToNodeSlaveInfo(GarlaBexProperties linsWizardProperties, out List<string> exportInfo)
        {
            CyNcfNodeInfo nodeInfo = new CyNcfNodeInfo();
            string parametersOfMasterWhichWasntExported = string.Empty;
            // exportInfo ends with exactly one entry: the full report on success, or the error
            // text on failure.
            exportInfo = new List<string>();
            parametersOfMasterWhichWasntExported = parametersOfMasterWhichWasntExported + "NCF parameters which weren't exported in file: \n";
            try
            {
                nodeInfo.General = new CyNcfGeneralInfo();
                // Every export uses the fixed node name node_slave.
                nodeInfo.Name = "node_slave";
                // Only two protocol versions are written: 2.0 when LIN 2.0 compatibility is on,
                // otherwise 2.1.
                nodeInfo.General.ProtocolVersion = linsWizardProperties.m_propertiesGeneral.Lin20Compatibility ? "2.0" : "2.1";
                nodeInfo.General.Supplier = (int)linsWizardProperties.m_propertiesConfigServices.SupplierID;
                nodeInfo.General.Function = (int)linsWizardProperties.m_propertiesConfigServices.FunctionID;
                nodeInfo.General.Variant = (int)linsWizardProperties.m_propertiesConfigServices.Variant;
                CyNcfBitrateInfo birateInfo = new CyNcfBitrateInfo();
                birateInfo.Birates = new Collection<string>();
                // The bitrate is written with type "None" and a single value: NomBaudRate as a
                // plain integer string such as "19200", with no scaling.
                birateInfo.Type = "None";
                birateInfo.Birates.Add(linsWizardProperties.m_propertiesBaudRate.NomBaudRate.ToString());
                nodeInfo.General.Bitrate = birateInfo;
                // The wake-up signal and the diagnostic class are written as fixed values, not
                // taken from the properties.
                nodeInfo.General.SendsWakeupSignal = "yes";
                //Diagnostic info
                nodeInfo.Diagnostic = new CyNcfDiagnosticInfo();
                nodeInfo.Diagnostic.DiagnosticClass = 1;
                // Service IDs are listed only when both the transport layer and automatic
                // configuration handling are on; otherwise SupporSid is not set here.
                if (linsWizardProperties.m_propertiesTransportLayer.UseTransportLayer && linsWizardProperties.m_propertiesConfigServices.AutoConfigServiceHandling)
                {
                    nodeInfo.Diagnostic.SupporSid = new Collection<int>();
                    // Each enabled service flag adds its ID in ascending order, from 0xB0 as 176
                    // through 0xB7 as 183, the same mapping the NCF import reads back.
                    if (linsWizardProperties.m_propertiesConfigServices.Service0xB0AssignNad)
                    {
                        nodeInfo.Diagnostic.SupporSid.Add(176);
                    }
                    if (linsWizardProperties.m_propertiesConfigServices.Service0xB1AssignFrameIdent)
                    {
                        nodeInfo.Diagnostic.SupporSid.Add(177);
                    }
                    if (linsWizardProperties.m_propertiesConfigServices.Service0xB2ReadByIdent)
                    {
                        nodeInfo.Diagnostic.SupporSid.Add(178);
                    }
                    if (linsWizardProperties.m_propertiesConfigServices.Service0xB3CondChangeNad)
                    {
                        nodeInfo.Diagnostic.SupporSid.Add(179);
                    }
                    if (linsWizardProperties.m_propertiesConfigServices.Service0xB4DataDump)
                    {
                        nodeInfo.Diagnostic.SupporSid.Add(180);
                    }
                    if (linsWizardProperties.m_propertiesConfigServices.Service0xB5AssignNadViaSnpd)
                    {
                        nodeInfo.Diagnostic.SupporSid.Add(181);
                    }
                    if (linsWizardProperties.m_propertiesConfigServices.Service0xB6SaveConfiguration)
                    {
                        nodeInfo.Diagnostic.SupporSid.Add(182);
                    }
                    if (linsWizardProperties.m_propertiesConfigServices.Service0xB7AssignFrameIdentRange)
                    {
                        nodeInfo.Diagnostic.SupporSid.Add(183);
                    }
                }
                parametersOfMasterWhichWasntExported += SEPARATORSTR1;
                parametersOfMasterWhichWasntExported += "\nDiagnostic definition: \n"; 
                parametersOfMasterWhichWasntExported += SEPARATORSTR2;
                parametersOfMasterWhichWasntExported += "P2_min \n";
                parametersOfMasterWhichWasntExported += "ST_min \n";
                parametersOfMasterWhichWasntExported += "N_As_timeout \n";
                parametersOfMasterWhichWasntExported += "N_Cr_timeout \n";
                // Buffer length and NAD are written even when the transport layer is off. The NAD
                // is written in decimal, such as "10", which the NCF import reads back through its
                // decimal branch.
                nodeInfo.Diagnostic.MaxMessageLength = linsWizardProperties.m_propertiesTransportLayer.MaxDataBufLenTransportLayer;
                nodeInfo.Diagnostic.NAD = linsWizardProperties.m_propertiesTransportLayer.InitialNad.ToString();
                //Frame info
                parametersOfMasterWhichWasntExported += SEPARATORSTR1;
                parametersOfMasterWhichWasntExported += "\nFrames definition: \n";
                parametersOfMasterWhichWasntExported += SEPARATORSTR2;
                parametersOfMasterWhichWasntExported += "min_period \n";
                parametersOfMasterWhichWasntExported += "max_period \n";
                //Signal info
                parametersOfMasterWhichWasntExported += SEPARATORSTR1;
                parametersOfMasterWhichWasntExported += "\nSignals definition: \n";
                parametersOfMasterWhichWasntExported += SEPARATORSTR2;
                parametersOfMasterWhichWasntExported += "encoding_name \n";

                // Maps each associated frame name to its event-triggered frame name; two
                // event-triggered frames naming the same frame make Add throw and the export fail.
                Dictionary<string, string> mapEventNameByFrameName = new Dictionary<string, string>();
                for (int j = 0; j < linsWizardProperties.m_propertiesFrames.Frames.Length; j++)
                {
                    if (linsWizardProperties.m_propertiesFrames.Frames[j].m_type == CyFrameType.EVENT_TRIGGERED)
                    {
                        mapEventNameByFrameName.Add(linsWizardProperties.m_propertiesFrames.Frames[j].m_association, linsWizardProperties.m_propertiesFrames.Frames[j].m_name);
                    }
                }
                nodeInfo.Frames = new Collection<CyNcfFrameInfo>();
                foreach (CyFrameInfo frameInfo in linsWizardProperties.m_propertiesFrames.Frames)
                {
                    // Event-triggered frames are not written as frames of their own; they appear
                    // only as the EventTriggeredFrame of the frame they are associated with.
                    if (frameInfo.m_type != CyFrameType.EVENT_TRIGGERED)
                    {
                        CyNcfFrameInfo ncfFrameInfo = new CyNcfFrameInfo();
                        ncfFrameInfo.Kind = frameInfo.m_direction == CyFrameDirection.PUBLISH ? CyFrameDirection.PUBLISH : CyFrameDirection.SUBSCRIBE;
                        ncfFrameInfo.Name = frameInfo.m_name;
                        ncfFrameInfo.Signals = new Collection<CyNcfSignalInfo>();
                        ncfFrameInfo.Length = frameInfo.m_length;
                        if (mapEventNameByFrameName.ContainsKey(frameInfo.m_name) == true)
                        {
                            ncfFrameInfo.EventTriggeredFrame = mapEventNameByFrameName[frameInfo.m_name];
                        }
                        // Every signal is checked against every frame, so the work grows with
                        // frames times signals.
                        foreach (CySignalInfo signalInfo in linsWizardProperties.m_propertiesSignals.Signals)
                        {
                            if (signalInfo.m_frameID == frameInfo.m_defaultID)
                            {
                                CyNcfSignalInfo ncfSignalInfo = new CyNcfSignalInfo();
                                ncfSignalInfo.Name = signalInfo.m_signalName;
                                ncfSignalInfo.InitValue = new CyNcfInitValueInfo();
                                ncfSignalInfo.InitValue.Values = new Collection<int>();
                                // Initial values are copied in order, one per element.
                                foreach (int value in signalInfo.m_defaultValue)
                                {
                                    ncfSignalInfo.InitValue.Values.Add(value);
                                }
                                // Byte-array length goes back to bits, so 2 bytes becomes 16;
                                // scalar length is already in bits.
                                if (signalInfo.m_type == CySignalType.BYTE_ARRAY)
                                {
                                    ncfSignalInfo.Size = signalInfo.m_length * 8;
                                    ncfSignalInfo.InitValue.Type = CyInitValueType.ARRAY;
                                }
                                else
                                {
                                    ncfSignalInfo.Size = signalInfo.m_length;
                                    ncfSignalInfo.InitValue.Type = CyInitValueType.SCALAR;
                                }
                                ncfSignalInfo.Description = signalInfo.m_description;
                                ncfSignalInfo.Offset = signalInfo.m_startingIndex;
                                ncfFrameInfo.Signals.Add(ncfSignalInfo);
                            }
                            // This check runs for every signal in every frame, whether or not the
                            // signal belongs to that frame. StatusManagement is therefore rebuilt
                            // each time and ends up naming the last response-error signal in the
                            // array; with no such signal it is not set here.
                            if (signalInfo.m_attribute == CySignalAttribute.RESPONSE_ERROR)
                            {
                                nodeInfo.StatusManagement = new CyNcfStatusManagementInfo();
                                nodeInfo.StatusManagement.ResponseError = signalInfo.m_signalName; 

                            }
                        }
                        nodeInfo.Frames.Add(ncfFrameInfo);
                    }
                }
                //Encoding
                parametersOfMasterWhichWasntExported += SEPARATORSTR1;
                parametersOfMasterWhichWasntExported += "\nEncoding definition: \n";
                parametersOfMasterWhichWasntExported += SEPARATORSTR2;
                parametersOfMasterWhichWasntExported += "all parameters \n";
                // A single fixed encoding entry is written on every export.
                nodeInfo.Encodings = new Collection<CyNcfEncodingInfo>();
                CyNcfEncodingInfo encInfo = new CyNcfEncodingInfo();
                encInfo.Name = "Default_Encoding";
                encInfo.Value = "bcd_value";
                nodeInfo.Encodings.Add(encInfo);
                //free Text
                parametersOfMasterWhichWasntExported += SEPARATORSTR1;
                parametersOfMasterWhichWasntExported += "\nFree Text definition : \n";
                parametersOfMasterWhichWasntExported += SEPARATORSTR2;
                parametersOfMasterWhichWasntExported += "free_text \n";
                // The report is added as one string, and only after every section above has
                // succeeded.
                exportInfo.Add(parametersOfMasterWhichWasntExported);
            }
            catch (Exception ex)
            {
                // On failure only this message reaches the caller, and null signals that nothing
                // was exported.
                exportInfo.Add("Failed to import project. Error: " + ex.Message);
                return (null);
            }
            return (nodeInfo);
        }
    }
}
