/*
 * Moves a LIN slave configuration between the wizard's GarlaBexProperties and parsed description
 * files, and builds a readable report of what could not be carried over. The two import methods
 * take parsed NCF node data or LDF LAN data plus a node name. Each works on a clone of the current
 * wizard properties and overwrites the version flags, baud rate, frames, signals, transport layer
 * and configuration services. As it goes, it appends section headers and the names of unconfigured
 * or unimported items to an out string, and returns null if any step throws. The export method
 * builds a one-node NCF structure from the properties and returns its report as one list entry.
 * The class keeps no state beyond its constants.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Reflection;

namespace LIN_v5_0
{
    using System.Diagnostics;

    /// <summary>
    /// Converts between the wizard's GarlaBexProperties and parsed LDF/NCF data, building a text
    /// list of what could not be carried over in either direction.
    /// </summary>
    public static class GarlaBexTypesConverter
    {
        /// <summary>
        /// Version strings shared by both directions: imports pass them to
        /// CyLDFNCFChecker.IsVersion to pick the compatibility mode, and export writes them as the
        /// NCF language and protocol versions.
        /// </summary>
        public const string VERSION_1P3 = "1.3";
        public const string VERSION_2P0 = "2.0";
        public const string VERSION_2P2 = "2.2";
        public const string VERSION_J2602_1_1 = "J2602_1_1.0";
        public const string VERSION_ISO17987 = "ISO17987:2015";
        public const string VERSION_J2602_3_1 = "J2602_3_1.0";

        /// <summary>
        /// Each section of a report is written as SEPARATORSTR1, a "\n&lt;name&gt;\n" header and
        /// SEPARATORSTR2, so every header sits between two dashed lines with a newline on each
        /// side.
        /// </summary>
        private const string SEPARATORSTR1 = "\n----------------------------------------------------------";
        private const string SEPARATORSTR2 = "----------------------------------------------------------\n";

        /// <summary>
        /// Builds wizard properties from one NCF node. The properties returned by Clone are updated
        /// tab by tab: general version flags, baud rate, frames and signals, transport layer and
        /// configuration services. importInfoList gathers what the NCF did not configure, followed
        /// by a fixed list of NCF parameters that are never imported. On any exception the message
        /// is appended to the list and null is returned, so callers must check the result before
        /// use.
        /// </summary>
        public static GarlaBexProperties ConvertFromNCFinfo(GarlaBexProperties currentWizardProperties, CyNcfNodeInfo ncfNodeInfo, out string importInfoList)
        {
            importInfoList = string.Empty;
            bool isIso17987File = false;
            bool isJ2602File = false;
            bool isLin20File = false;
            bool isLin13File = false;

            // Every later assignment goes to the object returned by Clone, and that object is what
            // the caller gets back; settings the NCF does not touch keep their current wizard
            // values.
            GarlaBexProperties cyLDFProperties = (GarlaBexProperties)currentWizardProperties.Clone();
            cyLDFProperties.m_propertiesGeneral.J2602Compliance = false;

            try
            {
                /********************************** Import result information ***************************/
                {
                    // The report starts with this heading; the lines that follow it name wizard
                    // settings the NCF could not supply.
                    importInfoList += "LIN parameters which weren't configured by NCF file during importing: \n";
                    importInfoList += SEPARATORSTR1;

                    /******************************* General tab ******************************************/
                    importInfoList += "\nGeneral tab\n";
                    importInfoList += SEPARATORSTR2;
                }

                /************************************ General tab ***************************************/
                {
                    // All four version checks run against the node, but only the first match in
                    // the order below is used.
                    isIso17987File = CyLDFNCFChecker.IsVersion(ncfNodeInfo, GarlaBexTypesConverter.VERSION_ISO17987);
                    isJ2602File = CyLDFNCFChecker.IsVersion(ncfNodeInfo, GarlaBexTypesConverter.VERSION_J2602_1_1);
                    isLin20File = CyLDFNCFChecker.IsVersion(ncfNodeInfo, GarlaBexTypesConverter.VERSION_2P0);
                    isLin13File = CyLDFNCFChecker.IsVersion(ncfNodeInfo, GarlaBexTypesConverter.VERSION_1P3);
                        
                    // All five flags are cleared first so that exactly one mode is left set. The
                    // order is ISO 17987 (which also sets LIN 2.2), then J2602 (which also sets
                    // LIN 2.0), then LIN 2.0, then LIN 1.3, and LIN 2.2 when nothing matches. For
                    // example, a J2602 file ends with J2602Compliance and Lin20Compatibility true
                    // and the other three false.
                    cyLDFProperties.m_propertiesGeneral.ISO17987Compliance = false;
                    cyLDFProperties.m_propertiesGeneral.Lin22Compatibility = false;
                    cyLDFProperties.m_propertiesGeneral.J2602Compliance = false;
                    cyLDFProperties.m_propertiesGeneral.Lin20Compatibility = false;
                    cyLDFProperties.m_propertiesGeneral.Lin13Compatibility = false;
                    if (isIso17987File)
                    {
                        cyLDFProperties.m_propertiesGeneral.ISO17987Compliance = true;
                        cyLDFProperties.m_propertiesGeneral.Lin22Compatibility = true;
                    }
                    else if (isJ2602File)
                    {
                        cyLDFProperties.m_propertiesGeneral.J2602Compliance = true;
                        cyLDFProperties.m_propertiesGeneral.Lin20Compatibility = true;
                    }
                    else if (isLin20File)
                    {
                        cyLDFProperties.m_propertiesGeneral.Lin20Compatibility = true;
                    }
                    else if (isLin13File)
                    {
                        cyLDFProperties.m_propertiesGeneral.Lin13Compatibility = true;
                    }
                    else
                    {
                        cyLDFProperties.m_propertiesGeneral.Lin22Compatibility = true;
                    }
                }

                /********************************* BaudRate tab *****************************************/
                {
                    importInfoList += SEPARATORSTR1;
                    importInfoList += "\nBaud Rate tab\n";
                    importInfoList += SEPARATORSTR2;
                }

                {
                    // Only a bitrate of type "NONE" is read, and only its first listed value is
                    // used. Any other type sets 1000 and is reported as not imported.
                    if (ncfNodeInfo.General.Bitrate.Type.Equals("NONE"))
                    {
                        var bitrate = ncfNodeInfo.General.Bitrate.Birates[0];
                        decimal bitrateValue;
                        // The text is parsed with en-US rules so that "19.2" means nineteen point
                        // two on any machine locale. If parsing fails, bitrateValue stays 0 and
                        // the nominal rate becomes 0.
                        decimal.TryParse(bitrate, NumberStyles.Number, new CultureInfo("en-US"), out bitrateValue);
                        // Values under 1000 are taken as kbps and scaled: "19.2" gives 19.2 * 1000
                        // = 19200, while "19200" stays as is. The decimal-to-UInt16 cast throws
                        // for results above 65535, and that ends the import with null.
                        bitrateValue *= (bitrateValue < 1000 ? 1000 : 1);

                        cyLDFProperties.m_propertiesBaudRate.NomBaudRate = (UInt16)bitrateValue;
                    }
                    else
                    {
                        cyLDFProperties.m_propertiesBaudRate.NomBaudRate = 1000;
                        importInfoList += "Bitrate wasn't imported (wrong format)\n";
                    }

                    // Automatic baud rate synchronization is always listed as not configured by
                    // the NCF.
                    importInfoList += "Automatic Baud Rate Synchronization\n";
                }

                /******************************** Frames/signals tab ************************************/
                {
                    importInfoList += SEPARATORSTR1;
                    importInfoList += "\nFrames / Signals tab\n";
                    importInfoList += SEPARATORSTR2;
                }

                {
                    // The frame array gets a provisional size; when frames exist it is replaced
                    // below by an array sized to the built list, which can be larger because of
                    // event-triggered entries.
                    cyLDFProperties.m_propertiesFrames.Frames = new CyFrameInfo[(ncfNodeInfo.Frames != null) ? ncfNodeInfo.Frames.Count : 0];

                    if (ncfNodeInfo.Frames == null || ncfNodeInfo.Frames.Count == 0)
                    {
                        importInfoList += "Signals weren't found\n";
                    }
                    else if (ncfNodeInfo.Frames.Count != 0)
                    {
                        // frameInfos.Count drives the numbering. Each frame's index is Count + 1,
                        // and its default and message IDs are Count, so IDs start at 0 and indexes
                        // at 1.
                        var frameInfos = new List<CyFrameInfo>();
                        var signalInfos = new List<CySignalInfo>();

                        foreach (CyNcfFrameInfo frame in ncfNodeInfo.Frames)
                        {
                            CyFrameInfo newFrame = new CyFrameInfo();

                            newFrame.m_index = frameInfos.Count + 1;
                            newFrame.m_defaultID = frameInfos.Count;
                            newFrame.m_messageID = (uint)frameInfos.Count;
                            newFrame.m_association = "None";
                            newFrame.m_name = frame.Name;
                            // The NCF frame kind is mapped by raw value: 0 stays 0, and any other
                            // value becomes direction 1.
                            newFrame.m_direction = (CyFrameDirection)(((int)frame.Kind == 0) ? 0 : 1);
                            int frameLen = frame.Length.Value;
                            newFrame.m_length = frameLen;

                            // An event-triggered name on the frame becomes a separate
                            // EVENT_TRIGGERED entry, numbered one above its frame and linked to it
                            // by name. It is added to the list before the frame itself. With two
                            // frames where the first has one, the order is frame index 1/ID 0,
                            // event entry index 2/ID 1, next frame index 3/ID 2. The sort below
                            // puts them back in index order.
                            if (frame.EventTriggeredFrame != null)
                            {
                                var newEventTriggeredFrame = new CyFrameInfo();
                                newEventTriggeredFrame.m_name = frame.EventTriggeredFrame;
                                newEventTriggeredFrame.m_type = CyFrameType.EVENT_TRIGGERED;
                                newEventTriggeredFrame.m_length = newFrame.m_length;
                                newEventTriggeredFrame.m_association = newFrame.m_name;
                                newEventTriggeredFrame.m_index = newFrame.m_index + 1;
                                newEventTriggeredFrame.m_defaultID = newFrame.m_defaultID + 1;
                                newEventTriggeredFrame.m_messageID = newFrame.m_messageID + 1;
                                frameInfos.Add(newEventTriggeredFrame);
                            }

                            if (frame.Signals != null && frame.Signals.Count != 0)
                            {
                                foreach (CyNcfSignalInfo signal in frame.Signals)
                                {
                                    CySignalInfo newSignal = new CySignalInfo();
                                    // Each signal gets the default appearance and is tied to its
                                    // frame through the frame's default ID. Export uses the same
                                    // link to regroup signals under frames.
                                    newSignal.m_appearance = new CySignalInfoApp().Default();
                                    newSignal.m_frameID = newFrame.m_defaultID;
                                    newSignal.m_signalName = signal.Name;

                                    // Array signals have their size in bits turned into whole
                                    // bytes; for example, 16 becomes 2 and 12 becomes 1. Scalar
                                    // signals keep their bit size. Export multiplies array lengths
                                    // by 8 again.
                                    if (signal.InitValue.Type == CyInitValueType.ARRAY)
                                    {
                                        newSignal.m_length = signal.Size.Value / 8;
                                    }
                                    else
                                    {
                                        newSignal.m_length = signal.Size.Value;
                                    }

                                    // A scalar signal keeps only the first initial value. Any
                                    // other init type becomes a byte array holding all of the
                                    // values.
                                    if (signal.InitValue.Type == CyInitValueType.SCALAR)
                                    {
                                        newSignal.m_type = CySignalType.SCALAR;
                                        int[] signalInitValue = new int[] { signal.InitValue.Values[0] };
                                        newSignal.m_defaultValue = signalInitValue;
                                    }
                                    else
                                    {
                                        newSignal.m_type = CySignalType.BYTE_ARRAY;
                                        int[] vals = new int[signal.InitValue.Values.Count];
                                        signal.InitValue.Values.CopyTo(vals, 0);
                                        newSignal.m_defaultValue = vals;
                                    }

                                    newSignal.m_startingIndex = signal.Offset.Value;
                                    signalInfos.Add(newSignal);
                                }

                                // The signal array is rebuilt from the whole accumulated list
                                // after every frame that has signals, so after the loop it holds
                                // the signals of all such frames in file order.
                                cyLDFProperties.m_propertiesSignals.Signals = new CySignalInfo[signalInfos.Count];
                                signalInfos.CopyTo(cyLDFProperties.m_propertiesSignals.Signals, 0);
                            }

                            frameInfos.Add(newFrame);
                        }

                        cyLDFProperties.m_propertiesFrames.Frames = new CyFrameInfo[frameInfos.Count];
                        // Sorting by m_index puts each event-triggered entry after the frame it
                        // was created from, even though it was added to the list first.
                        frameInfos.Sort((f1, f2) => { return f1.m_index.CompareTo(f2.m_index); });
                        frameInfos.CopyTo(cyLDFProperties.m_propertiesFrames.Frames, 0);

                        // LIN 1.3 nodes skip the response-error lookup. Otherwise, the first
                        // signal whose name equals the status-management response_error name gets
                        // an attribute and turns on automatic response error handling. For J2602
                        // nodes that attribute is J2602_STATUS and the signal is locked; for other
                        // nodes it is RESPONSE_ERROR.
                        if (!CyLDFNCFChecker.IsVersion(ncfNodeInfo, GarlaBexTypesConverter.VERSION_1P3))
                            if (ncfNodeInfo.StatusManagement.ResponseError != string.Empty)
                            {
                                string responseErrorName = ncfNodeInfo.StatusManagement.ResponseError;
                                for (int i = 0; i < cyLDFProperties.m_propertiesSignals.Signals.Length; i++)
                                {
                                    if (cyLDFProperties.m_propertiesSignals.Signals[i].m_signalName == responseErrorName)
                                    {
                                        if (CyLDFNCFChecker.IsVersion(ncfNodeInfo, GarlaBexTypesConverter.VERSION_J2602_1_1))
                                        {
                                            cyLDFProperties.m_propertiesSignals.Signals[i].m_attribute = CySignalAttribute.J2602_STATUS;
                                            cyLDFProperties.m_propertiesSignals.Signals[i].m_locked = true;
                                        }
                                        else
                                        {
                                            cyLDFProperties.m_propertiesSignals.Signals[i].m_attribute = CySignalAttribute.RESPONSE_ERROR;
                                        }
                                        cyLDFProperties.m_propertiesGeneral.AutoRespError = true;
                                        break;
                                    }
                                }
                            }
                    }
                    else
                        importInfoList += "Frames were not found\n";

                    /************************ Transport Layer tab ***********************************************/
                    importInfoList += SEPARATORSTR1;
                    importInfoList += "\nTransport Layer tab\n";
                    importInfoList += SEPARATORSTR2;

                    // The transport layer is always enabled, and its use is still listed as not
                    // configured by the NCF.
                    importInfoList += "Use Transport Layer\n";
                    cyLDFProperties.m_propertiesTransportLayer.UseTransportLayer = true;

                    // A NAD that contains "0x" is parsed as hexadecimal, so "0x10" gives 16. Any
                    // other text is parsed as decimal, which matches the plain decimal text that
                    // export writes.
                    byte nadControl = 0x00;
                    try
                    {
                        if (ncfNodeInfo.Diagnostic.NAD.Contains("0x"))
                            nadControl = Convert.ToByte(ncfNodeInfo.Diagnostic.NAD, 16);
                        else
                            nadControl = Convert.ToByte(ncfNodeInfo.Diagnostic.NAD);

                        cyLDFProperties.m_propertiesTransportLayer.InitialNad = nadControl;
                    }
                    catch
                    {
                        importInfoList += "NAD\n";
                    }

                    importInfoList += "API Format Selection\n";

                    // Without max_message_length the transport buffer length defaults to 8.
                    // Otherwise the value is cast straight to UInt16.
                    cyLDFProperties.m_propertiesTransportLayer.MaxDataBufLenTransportLayer = (ncfNodeInfo.Diagnostic.MaxMessageLength != null) ? (UInt16)ncfNodeInfo.Diagnostic.MaxMessageLength.Value : (UInt16)8;

                    /************************ Configuration Services ********************************************/
                    {
                        cyLDFProperties.m_propertiesConfigServices.AutoConfigServiceHandling = true;

                        importInfoList += SEPARATORSTR1;
                        importInfoList += "\nConfiguration Services\n";
                        importInfoList += SEPARATORSTR2;

                        // Supplier, variant and function IDs are narrowed to the wizard field
                        // widths: 16 bits for supplier and function, and 8 bits for variant.
                        cyLDFProperties.m_propertiesConfigServices.SupplierID = (UInt16)ncfNodeInfo.General.Supplier.Value;
                        cyLDFProperties.m_propertiesConfigServices.Variant = (byte)ncfNodeInfo.General.Variant.Value;
                        cyLDFProperties.m_propertiesConfigServices.FunctionID = (UInt16)ncfNodeInfo.General.Function.Value;

                        importInfoList += "Automatic Configuration Request Handling\n";
                        importInfoList += "Configuration Service Selection\n";

                        // When the NCF lists no supported SIDs, a default set chosen by the mode
                        // found above is written into the caller's node info. LIN 2.0-compatible
                        // modes, including J2602, get 0xB1 and 0xB2, and all others get 0xB2 and
                        // 0xB7; J2602 also adds 0xB5. Because the caller's object is changed, a
                        // second call with it sees these SIDs as if they came from the file.
                        if (ncfNodeInfo.Diagnostic.SupporSid == null)
                        {
                            ncfNodeInfo.Diagnostic.SupporSid = new Collection<int>();

                            // add default configuration
                            if (cyLDFProperties.m_propertiesGeneral.Lin20Compatibility)
                            {
                                ncfNodeInfo.Diagnostic.SupporSid.Add(0xB1);
                                ncfNodeInfo.Diagnostic.SupporSid.Add(0xB2);
                            }
                            else
                            {
                                ncfNodeInfo.Diagnostic.SupporSid.Add(0xB2);
                                ncfNodeInfo.Diagnostic.SupporSid.Add(0xB7);
                            }

                            if (cyLDFProperties.m_propertiesGeneral.J2602Compliance)
                            {
                                ncfNodeInfo.Diagnostic.SupporSid.Add(0xB5);
                            }
                        }

                        // Each service flag from 0xB0 to 0xB7 is on only if its SID appears in the
                        // list. Each service that is missing is named in the report as not
                        // configured.
                        if (ncfNodeInfo.Diagnostic.SupporSid.IndexOf(0xB0) != -1)
                            cyLDFProperties.m_propertiesConfigServices.Service0xB0AssignNad = true;
                        else
                        {
                            importInfoList += "  Service 0xB0 - \"Assign NAD\"\n";
                            cyLDFProperties.m_propertiesConfigServices.Service0xB0AssignNad = false;
                        }

                        if (ncfNodeInfo.Diagnostic.SupporSid.IndexOf(0xB1) != -1)
                            cyLDFProperties.m_propertiesConfigServices.Service0xB1AssignFrameIdent = true;
                        else
                        {
                            importInfoList += "  Service 0xB1 - \"Assign Frame Identifier\"\n";
                            cyLDFProperties.m_propertiesConfigServices.Service0xB1AssignFrameIdent = false;
                        }

                        if (ncfNodeInfo.Diagnostic.SupporSid.IndexOf(0xB2) != -1)
                            cyLDFProperties.m_propertiesConfigServices.Service0xB2ReadByIdent = true;
                        else
                        {
                            importInfoList += "  Service 0xB2 - \"Read by identifier\" \n";
                            cyLDFProperties.m_propertiesConfigServices.Service0xB2ReadByIdent = false;
                        }

                        if (ncfNodeInfo.Diagnostic.SupporSid.IndexOf(0xB3) != -1)
                            cyLDFProperties.m_propertiesConfigServices.Service0xB3CondChangeNad = true;
                        else
                        {
                            importInfoList += "  Service 0xB3 - \"Conditional Change NAD\"\n";
                            cyLDFProperties.m_propertiesConfigServices.Service0xB3CondChangeNad = false;
                        }

                        if (ncfNodeInfo.Diagnostic.SupporSid.IndexOf(0xB4) != -1)
                            cyLDFProperties.m_propertiesConfigServices.Service0xB4DataDump = true;
                        else
                        {
                            importInfoList += "  Service 0xB4 - \"Data Dump\"\n";
                            cyLDFProperties.m_propertiesConfigServices.Service0xB4DataDump = false;
                        }

                        if (ncfNodeInfo.Diagnostic.SupporSid.IndexOf(0xB5) != -1)
                            cyLDFProperties.m_propertiesConfigServices.Service0xB5AssignNadViaSnpd = true;
                        else
                        {
                            importInfoList += "  Service 0xB5 - \"Assign NAD via SNPD\" \n";
                            cyLDFProperties.m_propertiesConfigServices.Service0xB5AssignNadViaSnpd = false;
                        }

                        if (ncfNodeInfo.Diagnostic.SupporSid.IndexOf(0xB6) != -1)
                            cyLDFProperties.m_propertiesConfigServices.Service0xB6SaveConfiguration = true;
                        else
                        {
                            importInfoList += "  Service 0xB6 - \"Save Configuration\" \n";
                            cyLDFProperties.m_propertiesConfigServices.Service0xB6SaveConfiguration = false;
                        }

                        if (ncfNodeInfo.Diagnostic.SupporSid.IndexOf(0xB7) != -1)
                            cyLDFProperties.m_propertiesConfigServices.Service0xB7AssignFrameIdentRange = true;
                        else
                        {
                            // This entry has no trailing newline; the next heading starts with
                            // "\n" to end the line.
                            importInfoList += "  Service 0xB7 - \"Assign frame identifier range\"";
                            cyLDFProperties.m_propertiesConfigServices.Service0xB7AssignFrameIdentRange = false;
                        }

                        /************************* Parameters of NCF file which werent imported *********************/
                        {
                            // From here on the report lists NCF keywords that are never imported,
                            // whatever the file contains. It closes with the "Free text" section,
                            // after which the cloned properties are returned.
                            importInfoList += "\nParameters of NCF file which weren't imported\n";
                        }

                        /**************************** Global definition **************************************************/
                        {
                            importInfoList += SEPARATORSTR1;
                            importInfoList += "\nGlobal definition\n";
                            importInfoList += SEPARATORSTR2;

                            importInfoList += "LIN_language_version\n";
                        }

                        /*************************** General tab parameters **********************************************/
                        {
                            importInfoList += SEPARATORSTR1;
                            importInfoList += "\nGeneral\n";
                            importInfoList += SEPARATORSTR2;

                            importInfoList += "sends_wake_up_signal\n";
                        }
                        /****************************** Diagnostic tab *********************************************************/
                        {
                            importInfoList += SEPARATORSTR1;
                            importInfoList += "\nDiagnostic\n";
                            importInfoList += SEPARATORSTR2;

                            importInfoList += "diagnostic_class\n";
                            importInfoList += "P2_min\n";
                            importInfoList += "ST_min\n";
                            importInfoList += "N_As_timeout\n";
                            importInfoList += "N_Cr_timeout\n";
                            importInfoList += "max_message_length\n";
                        }
                        /********************************** Frames section ******************************************************/
                        {
                            importInfoList += SEPARATORSTR1;
                            importInfoList += "\nFrames\n";
                            importInfoList += SEPARATORSTR2;

                            importInfoList += "min_period\n";
                            importInfoList += "max_period\n";
                        }
                        /************************************ Signals section *****************************************************/
                        {
                            importInfoList += SEPARATORSTR1;
                            importInfoList += "\nSignals\n";
                            importInfoList += SEPARATORSTR2;

                            importInfoList += "encoding_name\n";
                        }
                        /********************************* Encoding *******************************************************/
                        {
                            importInfoList += SEPARATORSTR1;
                            importInfoList += "\nEncoding\n";
                            importInfoList += SEPARATORSTR2;

                            importInfoList += "logical_value\n";
                            importInfoList += "physical_range\n";
                            importInfoList += "bcd_value\n";
                            importInfoList += "ascii_value\n";
                        }
                        /******************************** Status management ************************************************/
                        {
                            importInfoList += SEPARATORSTR1;
                            importInfoList += "\nStatus management\n";
                            importInfoList += SEPARATORSTR2;

                            importInfoList += "fault_state_signals\n";
                        }
                        /******************************* Free Text *********************************************************/
                        {
                            importInfoList += SEPARATORSTR1;
                            importInfoList += "\nFree text\n";
                            importInfoList += SEPARATORSTR2;

                            importInfoList += "not imported\n";
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception in the steps above (a missing value, an empty bitrate list, a cast
                // that does not fit) adds its message to the report and drops the partly built
                // properties.
                importInfoList += "Exception: Message-> " + exc.Message;
                cyLDFProperties = null;
            }

            return cyLDFProperties;
        }

        /// <summary>
        /// Builds wizard properties for the node named selectedNodeName from a parsed LDF LAN. The
        /// node's attribute block, if found, decides the version, frame list, NAD and product IDs;
        /// without it the method falls back to LAN-wide data and reports those items. Frames are
        /// taken in node or LAN order, signals are restricted to those the node publishes or
        /// subscribes, and event-triggered frames are slotted into place. On failure the report is
        /// replaced by one diagnostic line and null is returned.
        /// </summary>
        public static GarlaBexProperties ConvertFromLDFinfo(GarlaBexProperties currentWizardProperties, string selectedNodeName, CyLdfLANInfo ldfLanInfo, out string importInfoList)
        {
            importInfoList = string.Empty;
            bool isIso17987File = false;
            bool isJ2602File = false;
            bool isLin20File = false;
            bool isLin13File = false;
            
            GarlaBexProperties cyLDFProperties = (GarlaBexProperties)currentWizardProperties.Clone();
            cyLDFProperties.m_propertiesGeneral.J2602Compliance = false;

            try
            {
                /********************************** Import result information ***************************/
                importInfoList += "LIN parameters which weren't configured by node \"" + selectedNodeName + "\" during importing: \n";

                // The node attributes are found by exact name match, and the first match wins.
                // nodeInfo stays null when no entry matches or the LAN has no attribute list, and
                // each later step that needs it falls back in that case.
                CyLdfNodeInfo nodeInfo = null;

                if (ldfLanInfo.NodesAttributes != null)
                {
                    for (int i = 0; i < ldfLanInfo.NodesAttributes.Count; i++)
                    {
                        if (ldfLanInfo.NodesAttributes[i].NodeName == selectedNodeName)
                        {
                            nodeInfo = ldfLanInfo.NodesAttributes[i];
                            break;
                        }
                    }
                }

                /******************************* General tab ******************************************/
                {
                    importInfoList += SEPARATORSTR1;
                    importInfoList += "\nGeneral tab\n";
                    importInfoList += SEPARATORSTR2;
                }

                /************************************ General tab ***************************************/
                {
                    // Version detection uses the node's own attributes when they exist and the
                    // LAN-level info otherwise. The flags then go through the same priority as NCF
                    // import: ISO 17987, J2602, LIN 2.0, LIN 1.3, and LIN 2.2 when nothing
                    // matches.
                    if (nodeInfo != null)
                    {
                        isIso17987File = CyLDFNCFChecker.IsVersion(nodeInfo, GarlaBexTypesConverter.VERSION_ISO17987);
                        isJ2602File = CyLDFNCFChecker.IsVersion(nodeInfo, GarlaBexTypesConverter.VERSION_J2602_1_1);
                        isLin20File = CyLDFNCFChecker.IsVersion(nodeInfo, GarlaBexTypesConverter.VERSION_2P0);
                        isLin13File = CyLDFNCFChecker.IsVersion(nodeInfo, GarlaBexTypesConverter.VERSION_1P3);
                    }
                    else
                    {
                        isIso17987File = CyLDFNCFChecker.IsVersion(ldfLanInfo, GarlaBexTypesConverter.VERSION_ISO17987);
                        isJ2602File = CyLDFNCFChecker.IsVersion(ldfLanInfo, GarlaBexTypesConverter.VERSION_J2602_1_1);
                        isLin20File = CyLDFNCFChecker.IsVersion(ldfLanInfo, GarlaBexTypesConverter.VERSION_2P0);
                        isLin13File = CyLDFNCFChecker.IsVersion(ldfLanInfo, GarlaBexTypesConverter.VERSION_1P3);
                    }

                    cyLDFProperties.m_propertiesGeneral.ISO17987Compliance = false;
                    cyLDFProperties.m_propertiesGeneral.Lin22Compatibility = false;
                    cyLDFProperties.m_propertiesGeneral.J2602Compliance = false;
                    cyLDFProperties.m_propertiesGeneral.Lin20Compatibility = false;
                    cyLDFProperties.m_propertiesGeneral.Lin13Compatibility = false;
                    if (isIso17987File)
                    {
                        cyLDFProperties.m_propertiesGeneral.ISO17987Compliance = true;
                        cyLDFProperties.m_propertiesGeneral.Lin22Compatibility = true;
                    }
                    else if (isJ2602File)
                    {
                        cyLDFProperties.m_propertiesGeneral.J2602Compliance = true;
                        cyLDFProperties.m_propertiesGeneral.Lin20Compatibility = true;
                    }
                    else if (isLin20File)
                    {
                        cyLDFProperties.m_propertiesGeneral.Lin20Compatibility = true;
                    }
                    else if (isLin13File)
                    {
                        cyLDFProperties.m_propertiesGeneral.Lin13Compatibility = true;
                    }
                    else
                    {
                        cyLDFProperties.m_propertiesGeneral.Lin22Compatibility = true;
                    }
                }

                /********************************* BaudRate tab *****************************************/
                {
                    importInfoList += SEPARATORSTR1;
                    importInfoList += "\nBaud Rate tab\n";
                    importInfoList += SEPARATORSTR2;
                }

                /************************************* Import Baud Rate *******************************************/
                {
                    // LINSpeed uses the same scaling as the NCF path: 19.2 becomes 19200, and
                    // values of 1000 or more are taken as bps. A result above 65535 makes the
                    // UInt16 cast throw, which ends the import with null.
                    decimal bitrate = ldfLanInfo.LINSpeed.Value;
                    bitrate *= (bitrate < 1000 ? 1000 : 1);

                    cyLDFProperties.m_propertiesBaudRate.NomBaudRate = (UInt16)bitrate;

                    importInfoList += "Automatic Baud Rate Synchronization\n";
                }

                /******************************** Frames/signals tab ************************************/
                {
                    importInfoList += SEPARATORSTR1;
                    importInfoList += "\nFrames / Signals tab\n";
                    importInfoList += SEPARATORSTR2;
                }

                // Only signals that the selected node publishes or subscribes to go into this
                // name-keyed table. Init type 0 maps to signal type 0 and any other value to 1.
                // Two signals with the same name make Dictionary.Add throw, which ends the import
                // with null.
                Dictionary<string, CySignalInfo> availableSignals = new Dictionary<string, CySignalInfo>();
                for (int sin = 0; sin < ldfLanInfo.Signals.Count; sin++)
                {
                    if (ldfLanInfo.Signals[sin].PublishedBy == selectedNodeName ||
                        ldfLanInfo.Signals[sin].SubscribedBy.Contains(selectedNodeName))
                    {
                        CySignalType type = (CySignalType)(((int)ldfLanInfo.Signals[sin].InitValue.Type == 0) ? 0 : 1);
                        CySignalInfo signal = new CySignalInfo(ldfLanInfo.Signals[sin].SignalName, ldfLanInfo.Signals[sin].SignalSize.Value, type, 0, -1);
                        signal.m_defaultValue = new int[ldfLanInfo.Signals[sin].InitValue.Values.Count];
                        ldfLanInfo.Signals[sin].InitValue.Values.CopyTo(signal.m_defaultValue, 0);

                        availableSignals.Add(ldfLanInfo.Signals[sin].SignalName, signal);
                    }
                }

                // configurableFrames holds each chosen frame's message ID and publisher, keyed by
                // frame name. uniqFrameIDs records the position in which each name was chosen, and
                // both the frame ordering and the event-triggered insertion below rely on it.
                Dictionary<string, CyFrameLDFInfo> configurableFrames = new Dictionary<string, CyFrameLDFInfo>();
                Dictionary<string, int> uniqFrameIDs = new Dictionary<string, int>();

                // With node attributes (and not LIN 1.3), the node's configurable frame list sets
                // both which frames are used and their order. LIN 2.0-compatible modes keep the
                // message IDs from the file; others number the frames 0, 1, 2 in list order. The
                // "None" publisher is a placeholder that is overwritten once the frame is matched
                // to the LAN frame table.
                if (nodeInfo != null && !isLin13File)
                {
                    for (int fin = 0; fin < nodeInfo.ConfigurableFrames.Count; fin++)
                    {
                        CyFrameLDFInfo frameInfo = new CyFrameLDFInfo();

                        if (cyLDFProperties.m_propertiesGeneral.Lin20Compatibility)
                        {
                            frameInfo.MessageID = nodeInfo.ConfigurableFrames[fin].MessageId.Value;
                        }
                        else
                        {
                            frameInfo.MessageID = configurableFrames.Keys.Count;
                        }

                        frameInfo.PublishedBy = "None";
                        configurableFrames.Add(nodeInfo.ConfigurableFrames[fin].FrameName, frameInfo);
                        uniqFrameIDs.Add(nodeInfo.ConfigurableFrames[fin].FrameName, uniqFrameIDs.Count); // required for right order
                    }
                }
                else
                {
                    // Without usable node attributes, any LAN frame that carries at least one of
                    // the node's signals is chosen, in LAN order, with a sequential message ID.
                    // The break stops after the first matching signal, so each frame is added only
                    // once.
                    for (int fin = 0; fin < ldfLanInfo.Frames.Count; fin++)
                    {
                        CyFrameLDFInfo frameInfo = new CyFrameLDFInfo();

                        for (int sn = 0; sn < ldfLanInfo.Frames[fin].SignalName.Count; sn++)
                        {
                            if (availableSignals.ContainsKey(ldfLanInfo.Frames[fin].SignalName[sn]))
                            {
                                frameInfo.MessageID = configurableFrames.Keys.Count;
                                frameInfo.PublishedBy = ldfLanInfo.Frames[fin].PublishedBy;

                                configurableFrames.Add(ldfLanInfo.Frames[fin].FrameName, frameInfo);
                                uniqFrameIDs.Add(ldfLanInfo.Frames[fin].FrameName, uniqFrameIDs.Count); // required for right order

                                break;
                            }
                        }
                    }
                }

                // The response error signal name is known only from node attributes; without them
                // it stays empty, and no signal can match it later.
                string responseErrorSignalName = string.Empty;
                if (nodeInfo != null) { responseErrorSignalName = nodeInfo.ResponseError; }

                // LAN frames are placed at their uniqFrameIDs position, so the result follows the
                // configurable or discovery order rather than LAN order. A chosen name with no
                // unconditional LAN frame leaves a null slot that is skipped below. For example,
                // configurable [A, E, B] with only A and B in the frame table gives [A, null, B]
                // and then [A, B].
                CyLdfFrameInfo[] frames = new CyLdfFrameInfo[configurableFrames.Count];
                for (int frameIndex = 0; frameIndex < ldfLanInfo.Frames.Count; frameIndex++)
                {
                    if (configurableFrames.ContainsKey(ldfLanInfo.Frames[frameIndex].FrameName))
                    {
                        int frameInd = uniqFrameIDs[ldfLanInfo.Frames[frameIndex].FrameName];
                        frames[frameInd] = ldfLanInfo.Frames[frameIndex];
                    }
                }

                List<CyLdfFrameInfo> frameList = new List<CyLdfFrameInfo>();

                foreach (var frame in frames)
                {
                    if (frame != null) frameList.Add(frame);
                }

                var frameInfos = new List<CyFrameInfo>();
                var signalInfos = new List<CySignalInfo>();

                foreach (CyLdfFrameInfo frame in frameList)
                {
                    // Each frame is built with its 1-based position, the LDF frame ID and its
                    // size, and is marked unconditional with no association.
                    CyFrameInfo newFrame = new CyFrameInfo(frameInfos.Count + 1, (int)frame.FrameId.Value, frame.FrameSize.Value);
                    newFrame.m_length = frame.FrameSize.Value;

                    // The entry is read, changed and stored back under the same key so that the
                    // event-triggered pass below sees the LDF publisher instead of the "None"
                    // placeholder.
                    var minfo = configurableFrames[frame.FrameName];
                    minfo.PublishedBy = frame.PublishedBy;
                    configurableFrames[frame.FrameName] = minfo;

                    newFrame.m_messageID = (uint)configurableFrames[frame.FrameName].MessageID;
                    newFrame.m_name = frame.FrameName;
                    newFrame.m_type = CyFrameType.UNCONDITIONAL;
                    newFrame.m_association = "None";

                    // The frame's direction is publish when the selected node is its publisher,
                    // and subscribe otherwise.
                    if (selectedNodeName == frame.PublishedBy)
                        newFrame.m_direction = CyFrameDirection.PUBLISH;
                    else
                        newFrame.m_direction = CyFrameDirection.SUBSCRIBE;

                    frameInfos.Add(newFrame);

                    // Signal names and offsets are parallel lists on the LDF frame, so the offset
                    // at the same position gives the signal's starting index. Signals the node
                    // does not use are skipped. A new CySignalInfo is made for each occurrence, so
                    // a signal carried in two frames gets two entries, each tied to its own frame
                    // ID.
                    for (int sn = 0; sn < frame.SignalName.Count; sn++)
                    {
                        if (availableSignals.ContainsKey(frame.SignalName[sn]))
                        {
                            CySignalInfo signal = availableSignals[frame.SignalName[sn]];
                            CySignalInfo newSignal = new CySignalInfo();
                            
                            newSignal.m_attribute = signal.m_attribute;
                            newSignal.m_defaultValue = signal.m_defaultValue;
                            newSignal.m_description = signal.m_description;
                            newSignal.m_locked = signal.m_locked;
                            newSignal.m_signalName = signal.m_signalName;
                            newSignal.m_type = signal.m_type;
                            newSignal.m_appearance = new CySignalInfoApp().Default();

                            newSignal.m_frameID = newFrame.m_defaultID;
                            newSignal.m_length = signal.m_length;
                            newSignal.m_startingIndex = frame.SignalOffset[sn];

                            // Byte-array lengths go from bits to bytes, for example 32 becomes 4.
                            // Only scalar signals are checked against the response error name. In
                            // J2602 mode a match is kept as a user signal and automatic response
                            // error handling stays as cloned; otherwise it becomes RESPONSE_ERROR
                            // and automatic handling is turned on.
                            if (newSignal.m_type == CySignalType.BYTE_ARRAY)
                            {
                                newSignal.m_length = newSignal.m_length / 8;
                            }
                            else
                            {
                                if (responseErrorSignalName == newSignal.m_signalName)
                                {
                                    if (isJ2602File)
                                    {
                                        newSignal.m_attribute = CySignalAttribute.USER_SIGNAL;
                                    }
                                    else
                                    {
                                        newSignal.m_attribute = CySignalAttribute.RESPONSE_ERROR;
                                        cyLDFProperties.m_propertiesGeneral.AutoRespError = true;
                                    }
                                }
                            }

                            signalInfos.Add(newSignal);
                        }
                    }
                }

                // For each event-triggered frame, each associated frame that was chosen and is
                // published by the selected node adds an entry. That entry copies the associated
                // frame's length and direction and takes the event frame's own ID and name.
                if (ldfLanInfo.EventTriggeredFrames != null)
                {
                    for (int i = 0; i < ldfLanInfo.EventTriggeredFrames.Count; i++)
                    {
                        for (int j = 0; j < ldfLanInfo.EventTriggeredFrames[i].Frames.Count; j++)
                        {
                            if (configurableFrames.ContainsKey(ldfLanInfo.EventTriggeredFrames[i].Frames[j]) && configurableFrames[ldfLanInfo.EventTriggeredFrames[i].Frames[j]].PublishedBy == selectedNodeName)
                            {
                                CyFrameInfo association = frameInfos.Find(fi => { return fi.m_name == ldfLanInfo.EventTriggeredFrames[i].Frames[j]; });
                                CyFrameInfo newEvtTrigFrame = new CyFrameInfo(frameInfos.Count + 1, (int)ldfLanInfo.EventTriggeredFrames[i].Frame_Id.Value, association.m_length);
                                newEvtTrigFrame.m_name = ldfLanInfo.EventTriggeredFrames[i].Name;
                                newEvtTrigFrame.m_direction = association.m_direction;
                                newEvtTrigFrame.m_association = association.m_name;

                                // In LIN 2.0 files the event frame's message ID comes from the
                                // configurable entry under the event frame's own name; a missing
                                // entry throws and ends the import with null. In other versions
                                // the ID is the frame count plus one.
                                if (isLin20File)
                                    newEvtTrigFrame.m_messageID = (uint)configurableFrames[ldfLanInfo.EventTriggeredFrames[i].Name].MessageID;
                                else
                                    newEvtTrigFrame.m_messageID = (uint)(frameInfos.Count + 1);

                                newEvtTrigFrame.m_type = CyFrameType.EVENT_TRIGGERED;

                                // When the event frame name was in the configurable order, it is
                                // inserted at that position, clamped to the current list length.
                                // Configurable [A, E, B] builds [A, B] first, and E, recorded at
                                // position 1, is inserted to give [A, E, B]. A recorded position
                                // of 5 with two frames inserts at 2. Names with no recorded
                                // position go to the end.
                                if (uniqFrameIDs.ContainsKey(ldfLanInfo.EventTriggeredFrames[i].Name))
                                {
                                    int index = uniqFrameIDs[ldfLanInfo.EventTriggeredFrames[i].Name];
                                    index = Math.Min(index, frameInfos.Count);
                                    frameInfos.Insert(index, newEvtTrigFrame);
                                }
                                else
                                {
                                    frameInfos.Add(newEvtTrigFrame);
                                }
                            }
                        }
                    }
                }

                // Frames and signals replace the cloned arrays completely, so nothing from the
                // previous wizard configuration survives in these tabs.
                cyLDFProperties.m_propertiesFrames.Frames = new CyFrameInfo[frameInfos.Count];
                cyLDFProperties.m_propertiesSignals.Signals = new CySignalInfo[signalInfos.Count];
                frameInfos.CopyTo(cyLDFProperties.m_propertiesFrames.Frames);
                signalInfos.CopyTo(cyLDFProperties.m_propertiesSignals.Signals);

                /************************ Transport Layer tab ***********************************************/
                {
                    importInfoList += SEPARATORSTR1;
                    importInfoList += "\nTransport Layer tab\n";
                    importInfoList += SEPARATORSTR2;

                    importInfoList += "Use Transport Layer\n";
                    cyLDFProperties.m_propertiesTransportLayer.UseTransportLayer = true;

                    //for LIN 2.0 "Node Attributes" has attribute "configured_NAD"
                    if (nodeInfo != null && nodeInfo.InitialNAD != null)
                        cyLDFProperties.m_propertiesTransportLayer.InitialNad = (byte)nodeInfo.InitialNAD;
                    else
                        if (nodeInfo != null && nodeInfo.ConfiguredNAD != null)
                        {
                            cyLDFProperties.m_propertiesTransportLayer.InitialNad = (byte)nodeInfo.ConfiguredNAD;
                        }
                        else
                        {
                            importInfoList += "Init NAD\n";
                        }

                    // Buffer length and API format are never read from the LDF and are always
                    // reported.
                    importInfoList += "Transport Layer Data Buffers Length\n";
                    importInfoList += "API Format Selection\n";

                    /************************ Configuration Services ********************************************/
                    {
                        importInfoList += SEPARATORSTR1;
                        importInfoList += "\nConfiguration Services\n";
                        importInfoList += SEPARATORSTR2;

                        // All eight service fields are cleared and then set by file version. A LIN
                        // 2.0 file gets 0xB1 and 0xB2, a J2602 file gets 0xB1, 0xB2 and 0xB5, and
                        // any other file gets 0xB2 and 0xB7. Nothing from the LDF itself changes
                        // this selection.
                        cyLDFProperties.m_propertiesConfigServices.AutoConfigServiceHandling = true;
                        cyLDFProperties.m_propertiesConfigServices.m_service0xB0 = false;
                        cyLDFProperties.m_propertiesConfigServices.m_service0xB1 = false;
                        cyLDFProperties.m_propertiesConfigServices.m_service0xB2 = false;
                        cyLDFProperties.m_propertiesConfigServices.m_service0xB3 = false;
                        cyLDFProperties.m_propertiesConfigServices.m_service0xB4 = false;
                        cyLDFProperties.m_propertiesConfigServices.m_service0xB5 = false;
                        cyLDFProperties.m_propertiesConfigServices.m_service0xB6 = false;
                        cyLDFProperties.m_propertiesConfigServices.m_service0xB7 = false;

                        if (isLin20File)
                        {
                            cyLDFProperties.m_propertiesConfigServices.m_service0xB1 = true;
                            cyLDFProperties.m_propertiesConfigServices.m_service0xB2 = true;
                        }
                        else
                            if (isJ2602File)
                            {
                                cyLDFProperties.m_propertiesConfigServices.m_service0xB1 = true;
                                cyLDFProperties.m_propertiesConfigServices.m_service0xB2 = true;
                                cyLDFProperties.m_propertiesConfigServices.m_service0xB5 = true;
                            }
                            else
                            {
                                cyLDFProperties.m_propertiesConfigServices.m_service0xB2 = true;
                                cyLDFProperties.m_propertiesConfigServices.m_service0xB7 = true;
                            }


                        // Product IDs come only from LIN 2.x node attributes, and a missing
                        // variant becomes 0. Without them the three fields keep their cloned
                        // values and are reported.
                        if (nodeInfo != null && !isLin13File)
                        {
                            cyLDFProperties.m_propertiesConfigServices.SupplierID = (UInt16)nodeInfo.ProductId.SupplierId.Value;
                            cyLDFProperties.m_propertiesConfigServices.FunctionID = (UInt16)nodeInfo.ProductId.FunctionId.Value;
                            cyLDFProperties.m_propertiesConfigServices.Variant = (nodeInfo.ProductId.Variant != null) ? (byte)nodeInfo.ProductId.Variant.Value : (byte)0;
                        }
                        else
                        {
                            importInfoList += "Supplier ID\n";
                            importInfoList += "Function ID\n";
                            importInfoList += "Variant\n";
                        }

                        importInfoList += "Automatic Configuration Request Handling\n";

                        importInfoList += "Configuration Service Selection\n";

                        // Because the service selection above comes from version defaults rather
                        // than the file, services 0xB0 to 0xB6 are always reported as not
                        // configured.
                        importInfoList += "  Service 0xB0 - \"Assign NAD\"\n";
                        importInfoList += "  Service 0xB1 - \"Assign Frame Identifier\"\n";
                        importInfoList += "  Service 0xB2 - \"Read by identifier\" \n";
                        importInfoList += "  Service 0xB3 - \"Conditional Change NAD\"\n";
                        importInfoList += "  Service 0xB4 - \"Data Dump\"\n";
                        importInfoList += "  Service 0xB5 - \"Assign NAD via SNPD\" \n";
                        importInfoList += "  Service 0xB6 - \"Save Configuration\" \n";

                        /********************* Parameters of LDF file which weren't imported ************************/
                        {
                            importInfoList += "\nParameters of LDF node \"" + selectedNodeName + "\" which weren't imported:\n";

                            /***************************** Global definition ********************************************************/
                            {
                                importInfoList += SEPARATORSTR1;
                                importInfoList += "\nGlobal definition\n";
                                importInfoList += SEPARATORSTR2;

                                importInfoList += "LIN_protocol_version\n";
                                importInfoList += "LIN_language_version\n";
                            }

                            /***************************** Channel postfix name definition *******************************************/
                            {
                                importInfoList += SEPARATORSTR1;
                                importInfoList += "\nChannel postfix name definition\n";
                                importInfoList += SEPARATORSTR2;

                                importInfoList += "Channel_name\n";
                            }

                            /*************************** Node definition *********************************************************/
                            {
                                importInfoList += SEPARATORSTR1;
                                importInfoList += "\nNode definition\n";
                                importInfoList += SEPARATORSTR2;

                                importInfoList += "Master\n";
                            }

                            /************************* Node Attributes ******************************************************/
                            {
                                importInfoList += SEPARATORSTR1;
                                importInfoList += "\nNode Attributes\n";
                                importInfoList += SEPARATORSTR2;

                                // With node attributes and no initial NAD, initial_NAD is
                                // reported, and configured_NAD too when that is also missing. In
                                // every other case, including a missing node, only configured_NAD
                                // is reported.
                                if (nodeInfo != null && nodeInfo.InitialNAD == null)
                                {
                                    // for LIN2.0 file requered attribute the initial_NAD
                                    importInfoList += "initial_NAD\n";
                                   
                                    if (nodeInfo != null && nodeInfo.ConfiguredNAD == null)
                                    {
                                        // for LIN2.0 file requered attribute the configured_NAD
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
                            }

                            /************************ Node composition definition ************************************************/
                            {
                                importInfoList += SEPARATORSTR1;
                                importInfoList += "\nNode composition definition\n";
                                importInfoList += SEPARATORSTR2;

                                importInfoList += "configuration\n";
                            }

                            /*********************** Diagnostic signals definitions **********************************************/
                            {
                                importInfoList += SEPARATORSTR1;
                                importInfoList += "\nDiagnostic signals definitions\n";
                                importInfoList += SEPARATORSTR2;

                                importInfoList += "Diagnostic_signals\n";
                            }

                            /****************** Signal goups definitions *********************************************************/
                            {
                                importInfoList += SEPARATORSTR1;
                                importInfoList += "\nSignal groups definitions\n";
                                importInfoList += SEPARATORSTR2;

                                importInfoList += "Signal_groups\n";
                            }

                            /*********************** Event triggered frames definitions *****************************************/
                            {
                                importInfoList += SEPARATORSTR1;
                                importInfoList += "\nEvent triggered frames definitions\n";
                                importInfoList += SEPARATORSTR2;

                                // Event-triggered frames are reported as not imported only when
                                // the LAN defines none; otherwise they were handled above.
                                if (ldfLanInfo.EventTriggeredFrames == null)
                                {
                                    importInfoList += "Event_triggered_frames\n";
                                }
                            }

                            importInfoList += "collision_resolving_schedule_table\n";

                            /******************** Diagnostic frames definitions *******************************************************/
                            {
                                importInfoList += SEPARATORSTR1;
                                importInfoList += "\nDiagnostic frames definitions\n";
                                importInfoList += SEPARATORSTR2;

                                importInfoList += "Diagnostic_frames\n";
                            }

                            /********************* Schedule table definition ***********************************************/
                            {
                                importInfoList += SEPARATORSTR1;
                                importInfoList += "\nSchedule table definition\n";
                                importInfoList += SEPARATORSTR2;

                                importInfoList += "Schedule_tables\n";
                            }

                            /********************* Schedule table definition **********************************************/
                            {
                                importInfoList += SEPARATORSTR1;
                                importInfoList += "\nSchedule table definition\n";
                                importInfoList += SEPARATORSTR2;

                                importInfoList += "Schedule_tables\n";
                            }

                            /********************* Signal encoding type definition ***************************************/
                            {
                                importInfoList += SEPARATORSTR1;
                                importInfoList += "\nSignal encoding type definition\n";
                                importInfoList += SEPARATORSTR2;

                                importInfoList += "Signal_encoding_types\n";
                            }

                            /*********************** Signal representation definition ***************************************/
                            {
                                importInfoList += SEPARATORSTR1;
                                importInfoList += "\nSignal representation definition\n";
                                importInfoList += SEPARATORSTR2;

                                importInfoList += "Signal_representation\n";
                            }
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // The report is replaced, not appended to. It names the node plus the method, line
                // and column of the exception's innermost stack frame; line and column read 0 when
                // no debug symbols are available.
                StackTrace st = new StackTrace(exc, true);
                importInfoList = "Failed to convert \"" + selectedNodeName + "\" node. Method " + st.GetFrame(0).GetMethod().Name + ". Line: " + st.GetFrame(0).GetFileLineNumber() + ". Column: " + st.GetFrame(0).GetFileColumnNumber() + ". Message: " + exc.Message;
                cyLDFProperties = null;
            }

            return cyLDFProperties;
        }

        /// <summary>
        /// Builds NCF data for one node named "node_slave" from the wizard properties. It fills in
        /// the version, product IDs, bitrate, diagnostic SIDs, NAD, frames with their signals,
        /// status management, one fixed encoding and, for LIN 1.3, a free-text resource. On success
        /// exportInfo receives one text block naming NCF parameters that are never exported. On an
        /// exception it receives an error message and null is returned.
        /// </summary>
        public static CyNcfInfo ConvertToNCFInfo(GarlaBexProperties wizardProperties, out List<string> exportInfo)
        {
            CyNcfInfo ncfFileInfo = new CyNcfInfo();
            CyNcfNodeInfo ncfNodeInfo = new CyNcfNodeInfo();
            ncfFileInfo.Nodes = new Collection<CyNcfNodeInfo>() { ncfNodeInfo };
            exportInfo = new List<string>();

            /********************************** Export result information ***************************/
            string exportInformation = "NCF parameters which weren't exported in file: \n";

            try
            {
                /***************** Global definition *********************************/
                {
                    ncfNodeInfo.General = new CyNcfGeneralInfo();
                    ncfNodeInfo.Name = "node_slave";

                    // The wizard flags are checked in the same priority as import. J2602 writes
                    // language J2602_3_1.0 with protocol J2602_1_1.0, and LIN 1.3 writes language
                    // 2.2 with protocol 1.3. The other modes use one version string for both.
                    if (wizardProperties.m_propertiesGeneral.ISO17987Compliance)
                    {
                        ncfFileInfo.LanguageVersion = GarlaBexTypesConverter.VERSION_ISO17987;
                        ncfNodeInfo.General.ProtocolVersion = GarlaBexTypesConverter.VERSION_ISO17987;
                    }
                    else if(wizardProperties.m_propertiesGeneral.J2602Compliance)
                    {
                        ncfFileInfo.LanguageVersion = GarlaBexTypesConverter.VERSION_J2602_3_1;
                        ncfNodeInfo.General.ProtocolVersion = GarlaBexTypesConverter.VERSION_J2602_1_1;
                    }
                    else if (wizardProperties.m_propertiesGeneral.Lin20Compatibility)
                    {
                        ncfFileInfo.LanguageVersion = VERSION_2P0;
                        ncfNodeInfo.General.ProtocolVersion = VERSION_2P0;
                    }
                    else if (wizardProperties.m_propertiesGeneral.Lin13Compatibility)
                    {
                        ncfFileInfo.LanguageVersion = VERSION_2P2;
                        ncfNodeInfo.General.ProtocolVersion = VERSION_1P3;
                    }
                    else
                    {
                        ncfFileInfo.LanguageVersion = GarlaBexTypesConverter.VERSION_2P2;
                        ncfNodeInfo.General.ProtocolVersion = GarlaBexTypesConverter.VERSION_2P2;
                    }


                    ncfNodeInfo.General.Supplier = (int)wizardProperties.m_propertiesConfigServices.SupplierID;
                    ncfNodeInfo.General.Function = (int)wizardProperties.m_propertiesConfigServices.FunctionID;
                    ncfNodeInfo.General.Variant = (int)wizardProperties.m_propertiesConfigServices.Variant;

                    // The nominal rate is written as a single integer string, for example 19200
                    // becomes "19200". On import, a string of 1000 or more is taken without
                    // scaling.
                    CyNcfBitrateInfo ncfBitrate = new CyNcfBitrateInfo();
                    ncfBitrate.Birates = new Collection<string>();
                    ncfBitrate.Type = "None";
                    ncfBitrate.Birates.Add(wizardProperties.m_propertiesBaudRate.NomBaudRate.ToString());
                    ncfNodeInfo.General.Bitrate = ncfBitrate;
                }

                /********************** General tab ***********************************/
                {
                    // The wake-up flag and diagnostic class 1 are fixed values; no wizard property
                    // feeds them.
                    ncfNodeInfo.General.SendsWakeupSignal = "yes";
                }
                /******************* Diagnostic tab ************************************/
                {
                    ncfNodeInfo.Diagnostic = new CyNcfDiagnosticInfo();
                    ncfNodeInfo.Diagnostic.DiagnosticClass = 1;
                    // A SID list is written only when both the transport layer and automatic
                    // configuration handling are on. It holds exactly the enabled services, in
                    // ascending SID order.
                    if (wizardProperties.m_propertiesTransportLayer.UseTransportLayer)
                    {
                        if (wizardProperties.m_propertiesConfigServices.AutoConfigServiceHandling)
                        {
                            ncfNodeInfo.Diagnostic.SupporSid = new Collection<int>();
                            if (wizardProperties.m_propertiesConfigServices.Service0xB0AssignNad)
                                ncfNodeInfo.Diagnostic.SupporSid.Add(0xB0);
                            if (wizardProperties.m_propertiesConfigServices.Service0xB1AssignFrameIdent)
                                ncfNodeInfo.Diagnostic.SupporSid.Add(0xB1);
                            if (wizardProperties.m_propertiesConfigServices.Service0xB2ReadByIdent)
                                ncfNodeInfo.Diagnostic.SupporSid.Add(0xB2);
                            if (wizardProperties.m_propertiesConfigServices.Service0xB3CondChangeNad)
                                ncfNodeInfo.Diagnostic.SupporSid.Add(0xB3);
                            if (wizardProperties.m_propertiesConfigServices.Service0xB4DataDump)
                                ncfNodeInfo.Diagnostic.SupporSid.Add(0xB4);
                            if (wizardProperties.m_propertiesConfigServices.Service0xB5AssignNadViaSnpd)
                                ncfNodeInfo.Diagnostic.SupporSid.Add(0xB5);
                            if (wizardProperties.m_propertiesConfigServices.Service0xB6SaveConfiguration)
                                ncfNodeInfo.Diagnostic.SupporSid.Add(0xB6);
                            if (wizardProperties.m_propertiesConfigServices.Service0xB7AssignFrameIdentRange)
                                ncfNodeInfo.Diagnostic.SupporSid.Add(0xB7);
                        }
                    }

                    exportInformation += SEPARATORSTR1;
                    exportInformation += "\nDiagnostic definition: \n";
                    exportInformation += SEPARATORSTR2;

                    exportInformation += "P2_min \n";
                    exportInformation += "ST_min \n";
                    exportInformation += "N_As_timeout \n";
                    exportInformation += "N_Cr_timeout \n";
                }
                {
                    ncfNodeInfo.Diagnostic.MaxMessageLength = (int)wizardProperties.m_propertiesTransportLayer.MaxDataBufLenTransportLayer;
                    // The NAD is written in decimal, so 0x10 becomes "16". Import parses text
                    // without "0x" as decimal, so the value reads back unchanged.
                    ncfNodeInfo.Diagnostic.NAD = wizardProperties.m_propertiesTransportLayer.InitialNad.ToString();
                }
                {
                    exportInformation += SEPARATORSTR1;
                    exportInformation += "\nFrames definition: \n";
                    exportInformation += SEPARATORSTR2;

                    exportInformation += "min_period \n";
                    exportInformation += "max_period \n";
                }
                {
                    exportInformation += SEPARATORSTR1;
                    exportInformation += "\nSignals definition: \n";
                    exportInformation += SEPARATORSTR2;

                    exportInformation += "encoding_name \n";

                    // This maps each associated frame name to the name of its event-triggered
                    // frame. Two event frames linked to the same frame make Add throw, and the
                    // export returns null.
                    Dictionary<string, string> eventTriggered = new Dictionary<string, string>();
                    for (int frame = 0; frame < wizardProperties.m_propertiesFrames.Frames.Length; frame++)
                    {
                        if (wizardProperties.m_propertiesFrames.Frames[frame].m_type == CyFrameType.EVENT_TRIGGERED)
                        {
                            eventTriggered.Add(wizardProperties.m_propertiesFrames.Frames[frame].m_association, wizardProperties.m_propertiesFrames.Frames[frame].m_name);
                        }
                    }

                    ncfNodeInfo.Frames = new Collection<CyNcfFrameInfo>();
                    // Event-triggered entries are not written as frames of their own; each one
                    // appears as the EventTriggeredFrame name on the frame it is linked to.
                    foreach (var frame in wizardProperties.m_propertiesFrames.Frames)
                    {
                        if (frame.m_type == CyFrameType.EVENT_TRIGGERED)
                        {
                            continue;
                        }

                        CyNcfFrameInfo ncfFrame = new CyNcfFrameInfo();
                        // Direction is written by raw value: 0 stays 0, and any other value
                        // becomes 1.
                        ncfFrame.Kind = (CyFrameDirection)((int)frame.m_direction == 0 ? 0 : 1);
                        ncfFrame.Name = frame.m_name;
                        ncfFrame.Signals = new Collection<CyNcfSignalInfo>();
                        ncfFrame.Length = frame.m_length;

                        if (eventTriggered.ContainsKey(frame.m_name))
                        {
                            ncfFrame.EventTriggeredFrame = eventTriggered[frame.m_name];
                        }

                        foreach (var signal in wizardProperties.m_propertiesSignals.Signals)
                        {
                           
                            // Signals belong to the frame whose default ID equals their frame ID,
                            // which is the same link the imports set up.
                            if (signal.m_frameID == frame.m_defaultID)
                            {
                                CyNcfSignalInfo ncfSignal = new CyNcfSignalInfo();
                                ncfSignal.Name = signal.m_signalName;

                                ncfSignal.InitValue = new CyNcfInitValueInfo();
                                ncfSignal.InitValue.Values = new Collection<int>();
                                foreach (int initValue in signal.m_defaultValue)
                                {
                                    ncfSignal.InitValue.Values.Add(initValue);
                                }

                                // Byte-array lengths go back to bits, for example 2 bytes becomes
                                // Size 16 with an ARRAY init value. Scalars keep their bit length
                                // with a SCALAR init value.
                                if (signal.m_type == CySignalType.BYTE_ARRAY)
                                {
                                    ncfSignal.Size = (int)(signal.m_length * 8);
                                    ncfSignal.InitValue.Type = CyInitValueType.ARRAY;
                                }
                                else
                                {
                                    ncfSignal.Size = (int)signal.m_length;
                                    ncfSignal.InitValue.Type = CyInitValueType.SCALAR;
                                }

                                ncfSignal.Description = signal.m_description;
                                ncfSignal.Offset = signal.m_startingIndex;

                                ncfFrame.Signals.Add(ncfSignal);
                            }

                            // This check runs for every signal inside every frame's loop, whatever
                            // frame the signal is in. Status management is replaced each time a
                            // flagged signal is seen, so the last flagged signal in the array is
                            // the one named. With no flagged signal, StatusManagement is not set
                            // here.
                            if (signal.m_attribute == CySignalAttribute.RESPONSE_ERROR ||
                                signal.m_attribute == CySignalAttribute.J2602_STATUS)
                            {
                                ncfNodeInfo.StatusManagement = new CyNcfStatusManagementInfo();
                                ncfNodeInfo.StatusManagement.ResponseError = signal.m_signalName;
                            }
                        }

                        ncfNodeInfo.Frames.Add(ncfFrame);
                    }
                }

                exportInformation += SEPARATORSTR1;
                exportInformation += "\nEncoding definition: \n";
                exportInformation += SEPARATORSTR2;

                exportInformation += "all parameters \n";

                {
                    // A single encoding named "Default_Encoding" with value "bcd_value" is always
                    // written, regardless of the signals.
                    ncfNodeInfo.Encodings = new Collection<CyNcfEncodingInfo>();
                    CyNcfEncodingInfo encodingInfo = new CyNcfEncodingInfo();
                    encodingInfo.Name = "Default_Encoding";
                    encodingInfo.Value = "bcd_value";
                    ncfNodeInfo.Encodings.Add(encodingInfo);
                }

                exportInformation += SEPARATORSTR1;
                exportInformation += "\nFree Text definition : \n";
                exportInformation += SEPARATORSTR2;

                exportInformation += "free_text \n";

                // The report is added before the free text is set, so a LIN 1.3 project gets the
                // resource text without any change to the report.
                exportInfo.Add(exportInformation);
                if (wizardProperties.m_propertiesGeneral.Lin13Compatibility)
                    ncfNodeInfo.FreeText = Properties.Resources.NCF13_FREE_TEXT;

                return ncfFileInfo;
            }
            catch (Exception exc)
            {
                // On failure, the list holds this message, and the partly built NCF structure is
                // discarded in favor of null.
                exportInfo.Add("Failed to import project. Error: " + exc.Message);
                return null;
            }
        }
    }
}
