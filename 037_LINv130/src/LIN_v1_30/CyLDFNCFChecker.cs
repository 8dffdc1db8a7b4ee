/*
 * Validates parsed LIN description data, either one NCF node-capability set or one LDF cluster
 * description, and returns a list of error entries instead of throwing. Each public check walks
 * its structure, adds an entry for every range, uniqueness or cross-reference rule that fails, and
 * hands the shared list by ref to private helpers for frame, signal and response error checks. The
 * LDF path first collects response error names per node and then checks them against the signal
 * table in the helper. An exception stops the check in progress and is turned into one extra error
 * entry built from its stack trace.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using System.Reflection;
using System.Diagnostics;

using System.Collections.ObjectModel;

namespace LIN_v1_30
{
    /// <summary>
    /// Holds no instance state; each public call builds a fresh error list, and the private helpers
    /// only add to the list passed to them by ref.
    /// </summary>
    public static class CyLDFNCFChecker
    {
        /// <summary>
        /// Orders NCF signals by ascending bit offset, so each signal needs to be compared only
        /// with the next one to find overlaps; Offset.Value is read directly, so a signal without
        /// an offset throws and the caller's catch records it.
        /// </summary>
        private static Comparison<CyNcfSignalInfo> sortListOfSignalInfo = delegate(CyNcfSignalInfo s1, CyNcfSignalInfo s2)
        {
            return s1.Offset.Value.CompareTo(s2.Offset.Value);
        };

        /// <summary>
        /// Same ascending offset order for the name and offset pairs built per LDF frame, used by
        /// the overlap check at the end of each frame.
        /// </summary>
        private static Comparison<CyLDFSignalNameOffset> sortListOfSignalNameInfo = delegate(CyLDFSignalNameOffset s1, CyLDFSignalNameOffset s2)
        {
            return s1.Offset.CompareTo(s2.Offset);
        };

        /// <summary>
        /// Checks NCF file for mistakes
        /// </summary>
        /// <param name="ncfInfo">NCF info</param>
        /// <returns>A list of errors and warnings</returns>
        public static List<GarlaBexFileError> CheckNCFSyntax(CyNcfInfo ncfInfo)
        {
            // Receives the errors of each node only after that node has been fully checked.
            List<GarlaBexFileError> nodesError = new List<GarlaBexFileError>();

            // Any exception in the node loop or in the helpers it calls ends the check for all
            // remaining nodes.
            try
            {
                //NCF Check
                for (int nodeIndex = 0; nodeIndex < ncfInfo.Nodes.Count; nodeIndex++)
                {
                    // A new list per node; when an exception interrupts a node, the errors found
                    // so far for that node are dropped and only the exception entry is added.
                    List<GarlaBexFileError> errorList = new List<GarlaBexFileError>();
                    CyNcfNodeInfo node = ncfInfo.Nodes[nodeIndex];
                    //Check the range of a bitrate
                    if (node.General.Bitrate.Type.Equals("NONE"))
                    {
                        // Only the first bitrate entry is range-checked, and only when the bitrate
                        // type is "NONE"; other types skip this check.
                        string bitrateStr = node.General.Bitrate.Birates[0];
                        decimal bitrateDec;
                        // A fixed en-US culture makes "19.2" parse with a dot as the decimal
                        // separator whatever the machine's regional settings are.
                        if (Decimal.TryParse(bitrateStr, NumberStyles.Number, new CultureInfo("en-US"), out bitrateDec))
                        {
                            // The parsed value is in kbit/s and is scaled to bit/s before the
                            // bounds check: "19.2" gives 19200 and passes, "25" gives 25000 and
                            // "0.5" gives 500, and both are reported.
                            bitrateDec *= 1000;
                            if (bitrateDec < 1000 || bitrateDec > 20000)
                            {
                                errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.BITRATE_OUT_OF_RANGE, node.Name)));
                            }
                        }
                        else
                        {
                            // Text that does not parse as a number gets its own message, separate
                            // from the out-of-range one.
                            errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.BITRATE_RANGE, node.Name)));
                        }
                    }

                    // Frame and signal checks run before the response error lookup; each helper
                    // handles a null frame collection in its own way.
                    CheckNCFFramesData(node.Name, node.Frames, ref errorList);
                    // The response error signal named by the node's status management must be
                    // found among its frame signals, or a not-exist error is added.
                    CheckNCF_RESignalData(node.Name, node.StatusManagement.ResponseError, node.Frames, ref errorList);

                    //diagnostic settings
                    //supplier id ID_RANGE 0x0000-0x7FFF
                    if (node.General.Supplier < 0 || node.General.Supplier > 0x7FFF)
                    {
                        errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SUPPLIER_ID_OUT_OF_RANGE, node.Name)));
                    }
                    //variant ID_RANGE 0x00-0xFF
                    if (node.General.Variant < 0 || node.General.Variant > 0xFF)
                    {
                        errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.VARIANT_OUT_OF_RANGE, node.Name)));
                    }
                    //function id ID_RANGE 0x0000-0xFFFF
                    if (node.General.Function < 0 || node.General.Function > 0xFFFF)
                    {
                        errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.FUNCTION_ID_OUT_OF_RANGE, node.Name)));
                    }
                    //message buffer size RANGE: 6 - 4095
                    if (node.Diagnostic.MaxMessageLength != null)
                    {
                        // Both bounds are inclusive, so 6 and 4095 are accepted while 5 or 4096
                        // are reported; a node without a maximum message length skips this check.
                        if (node.Diagnostic.MaxMessageLength < 6 || node.Diagnostic.MaxMessageLength > 4095)
                        {
                            errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.MESSAGE_BUFF_OUT_OF_RANGE, node.Name)));
                        }
                    }
                    // Reached only when the whole node was checked without an exception.
                    nodesError.AddRange(errorList);
                }
                // An empty list means every node passed all checks.
                return nodesError;
            }
            catch (Exception e)
            {
                // Frame 0 of a stack trace built from the exception is where it was thrown, which
                // may be one of the helpers; line and column read as 0 when no debug symbols are
                // available.
                StackTrace stackTrace = new StackTrace(e, true);
                nodesError.Add(CyCreateLINFileError.WithOutLinePosition(String.Concat("Checking NCF exception. Method ",stackTrace.GetFrame(0).GetMethod().Name,
                    ". Line: " , stackTrace.GetFrame(0).GetFileLineNumber() , ". Column: ", stackTrace.GetFrame(0).GetFileColumnNumber(), ". Message: ", e.Message)));
                // Returns the errors of all nodes finished before the exception, plus the
                // exception entry.
                return nodesError;
            }
        }

        /// <summary>
        /// Checks LDF file for mistakes.
        /// </summary>
        /// <param name="ldfLanInfo">LDF structure data.</param>
        /// <returns>A list of errors and warnings.</returns>
        public static List<GarlaBexFileError> CheckLDFSyntax(CyLdfLANInfo ldfLanInfo)
        {
            // Unlike the NCF check, errors go straight into this list, so entries found before an
            // exception are kept.
            List<GarlaBexFileError> linFileError = new List<GarlaBexFileError>();
            // Maps each node's response error signal name to that node's name; filled in the node
            // loop and checked against the signal table in CheckLDFFramesSignalData.
            Dictionary<string, string> reDictionary = new Dictionary<string, string>();
            try
            {
                //NetworkAttributesCheck
                //Checking lin speed 1000<=x<=20000
                decimal linSpeed = ldfLanInfo.LINSpeed.Value * 1000;
                if (linSpeed < 1000 || linSpeed > 20000)
                {
                    linFileError.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.LIN_SPEED_RAMGE));
                }
                // node attributes check
                if (ldfLanInfo.NodesAttributes != null)
                {
                    // Each node attribute block is checked on its own; a null attribute collection
                    // skips both the node checks and the response error collection.
                    for (int x = 0; x < ldfLanInfo.NodesAttributes.Count; x++)
                    {
                        CyLdfNodeInfo node = ldfLanInfo.NodesAttributes[x];

                        //NAD 1-127
                        if (node.ConfiguredNAD.Value < 1 || node.ConfiguredNAD.Value > 127)
                        {
                            // The configured NAD must lie between 1 and 127 inclusive, so 0 and
                            // 128 are reported.
                            linFileError.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.NAD_OUT_OF_RANGE, node.NodeName)));
                        }

                        //function id ID_RANGE 0x0000-0xFFFF
                        if (node.ProductId.FunctionId < 0 || node.ProductId.FunctionId > 0xFFFF)
                        {
                            linFileError.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.FUNCTION_ID_OUT_OF_RANGE, node.NodeName)));
                        }

                        //supplier id ID_RANGE 0x0000-0x7FFF
                        if (node.ProductId.SupplierId < 0 || node.ProductId.SupplierId > 0x7FFF)
                        {
                            linFileError.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SUPPLIER_ID_OUT_OF_RANGE, node.NodeName)));
                        }
                        //variant ID_RANGE 0x00-0xFF
                        if (node.ProductId.Variant != null)
                        {
                            // The variant is optional; when absent, no range check is done.
                            if (node.ProductId.Variant < 0 || node.ProductId.Variant > 0xFF)
                            {
                                linFileError.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.VARIANT_OUT_OF_RANGE, node.NodeName)));
                            }
                        }

                        // Dictionary.Add throws on a response error name already used by an
                        // earlier node, which ends the whole LDF check through the catch below, so
                        // the frame and signal checks never run.
                        reDictionary.Add(node.ResponseError, node.NodeName);

                        // Both tables are recreated per node, so frame names and message IDs must
                        // be unique only within one node's configurable frames, not across nodes;
                        // the stored values are unused and the dictionaries act as sets.
                        Dictionary<int, int> msgIdDictionary = new Dictionary<int, int>();
                        Dictionary<string, int> frameNameDictionary = new Dictionary<string, int>();

                        //for uniqueness
                        for (int y = 0; y < node.ConfigurableFrames.Count; y++)
                        {
                            if (!frameNameDictionary.ContainsKey(node.ConfigurableFrames[y].FrameName))
                            {
                                frameNameDictionary.Add(node.ConfigurableFrames[y].FrameName, 0);
                            }
                            else
                            {
                                // The message names neither the frame nor the node, and one entry
                                // is added per repeat, so a name listed three times gives two
                                // entries.
                                linFileError.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.FRAME_UNIQUENESS));
                            }

                            //only LIN 2.0
                            if (node.LINProtocol == "2.0")
                            {
                                // The protocol is compared as the exact string "2.0", so other
                                // versions skip the message ID check; MessageId.Value throws when
                                // a 2.0 frame has no message ID.
                                if (!msgIdDictionary.ContainsKey(node.ConfigurableFrames[y].MessageId.Value))
                                {
                                    msgIdDictionary.Add(node.ConfigurableFrames[y].MessageId.Value, 0);
                                }
                                else
                                {
                                    linFileError.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.MSG_ID_UNIQUENESS));
                                }
                            }
                        }
                    }
                }
                //end node attributes check

                //checking ldf signals and frames
                CheckLDFFramesSignalData(ldfLanInfo, reDictionary, ref linFileError);
            }
            catch (Exception e)
            {
                // Same stack-trace based entry as in the NCF check; the check stops at the first
                // exception.
                StackTrace stackTrace = new StackTrace(e, true);
                linFileError.Add(CyCreateLINFileError.WithOutLinePosition(String.Concat("Checking LDF exeption. Method ",stackTrace.GetFrame(0).GetMethod().Name,
                    ". Line: ", stackTrace.GetFrame(0).GetFileLineNumber(), ". Column: ", stackTrace.GetFrame(0).GetFileColumnNumber(), ". Message: ", e.Message)));
            }

            // Holds every error found up to the end or up to the first exception.
            return linFileError;
        }

        /// <summary>
        /// Checks a signals data in every frame.
        /// </summary>
        /// <param name="currNodeName">Name of a node.</param>
        /// <param name="frame">Frame data.</param>
        /// <param name="errorList">List of errors which is updated in the method.</param>
        private static void CheckNCFSignalsData(string currNodeName, CyNcfFrameInfo frame, ref List<GarlaBexFileError> errorList)
        {
            // A frame with a null signal list gets one error and no further signal checks; an
            // empty list passes without any entry.
            if (frame.Signals == null)
            {
                errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.FRAME_MUST_CONTAIN_SIGNAL, currNodeName, frame.Name)));
                return;
            }

            // Sorting a copy leaves the frame's own signal order unchanged.
            List<CyNcfSignalInfo> sortedSignalsInfo = new List<CyNcfSignalInfo>();
            sortedSignalsInfo.AddRange(frame.Signals);
            // After sorting, index i and i + 1 are neighbours in bit position, which the overlap
            // check at the end of the loop relies on.
            sortedSignalsInfo.Sort(sortListOfSignalInfo);

            for (int i = 0; i < sortedSignalsInfo.Count; i++)
            {
                CyNcfSignalInfo currSignal = sortedSignalsInfo[i];
                // Assigned and used only in the scalar branch.
                int maxBitRangeInFrame;
                // The maximum value of an offset.
                if (currSignal.Offset.Value + currSignal.Size.Value > frame.Length * 8)
                {
                    // The signal's end bit must not pass the frame's bit length: for a 2-byte
                    // frame (16 bits), offset 10 with size 8 ends at 18 and is reported, while
                    // offset 8 with size 8 ends at 16 and passes.
                    errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_OFFSET_OUT_OF_RANGE, currSignal.Name, frame.Name, currNodeName)));
                }

                // For array
                if (currSignal.InitValue.Type == CyInitValueType.ARRAY)
                {
                    // array has to consists from whole bytes
                    if (currSignal.Size.Value % 8 != 0)
                    {
                        // A size that is not whole bytes, such as 12 bits, is reported here.
                        errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_ARRAY_LENGTH, currSignal.Name, frame.Name, currNodeName)));
                    }

                    // cheching a length of values
                    if (currSignal.InitValue.Values.Count != currSignal.Size.Value / 8)
                    {
                        // One init value is expected per byte, for example size 24 needs 3 values;
                        // with size 12 the integer division gives 1, so a single value passes this
                        // check even though the length check above already failed.
                        errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_ARRAY_INIT_VALUES, currSignal.Name, frame.Name, currNodeName)));
                    }

                    // offset has to be multiple of 8
                    if (currSignal.Offset.Value % 8 != 0)
                    {
                        // An array must start on a byte boundary, so offset 8 passes and offset 4
                        // is reported.
                        errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_ARRAY_OFFSET, currSignal.Name, frame.Name, currNodeName)));
                    }

                    // everything has to be from 1 byte
                    for (int j = 0; j < currSignal.InitValue.Values.Count; j++)
                    {
                        // Each array element must fit in a byte; the reported position is 1-based,
                        // so the first element is reported as 1.
                        if (currSignal.InitValue.Values[j] > 255)
                        {
                            // One entry is added per oversize element.
                            errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_ARRAY_INIT_OUT_OF_RANGE, (j + 1).ToString(), currSignal.Name, frame.Name, currNodeName)));
                        }
                    }
                }
                // for scalar
                else
                {
                    // Scalars over 16 bits are reported, but the init value check below still runs
                    // for them.
                    if (currSignal.Size > 16)
                    {
                        errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_SCALAR_LENGTH, currSignal.Name, frame.Name, currNodeName)));
                    }

                    // The largest value the size can hold: size 1 gives 1, size 8 gives 255, size
                    // 16 gives 65535.
                    maxBitRangeInFrame = (int)(Math.Pow(2, currSignal.Size.Value) - 1);
                    // Only the first init value is checked, and it throws when the value list is
                    // empty; for an 8-bit signal, 256 is reported while 255 passes.
                    if (currSignal.InitValue.Values[0] > maxBitRangeInFrame)
                    {
                        errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_SCALAR_INIT_OUT_OF_RANGE, currSignal.Name, frame.Name, currNodeName)));
                    }
                }

                //Overlapping signals
               
                if (i + 1 < sortedSignalsInfo.Count)
                {
                    // Each signal is compared only with its successor in offset order: offset 0
                    // with size 8 against a next offset of 4 gives 8 > 4 and is reported, while a
                    // next offset of 8 passes.
                    if (currSignal.Size.Value + currSignal.Offset.Value > sortedSignalsInfo[i + 1].Offset.Value)
                    {
                        errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_COVERING,
                            currSignal.Name, sortedSignalsInfo[i + 1].Name, frame.Name, currNodeName)));
                    }
                }
            }// for
        }

        /// <summary>
        /// Checks a frames data
        /// </summary>
        /// <param name="currNodeName">Name of a node.</param>
        /// <param name="frameColletion">Collection of checking frames.</param>
        /// <param name="errorList">List of errors which has to be updated in this method.</param>
        private static void CheckNCFFramesData(string currNodeName, Collection<CyNcfFrameInfo> frameColletion, ref List<GarlaBexFileError> errorList)
        {
            // A null frame collection adds one error and skips all frame and signal checks for the
            // node; an empty collection returns with no entry.
            if (frameColletion == null)
            {
                errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.FRAME_COUNT, currNodeName)));
                return;
            }

            for (int i = 0; i < frameColletion.Count; i++)
            {
                CyNcfFrameInfo frame = frameColletion[i];
                // Frame Length
                if (frame.Length < 1 || frame.Length > 8)
                {
                    // Frame length is in bytes and must be 1 to 8 inclusive; later signal bounds
                    // use this same length, even when it is out of range.
                    errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.FRAME_LENGTH_OUT_OF_RANGE, frame.Name, currNodeName)));
                }

                // Frame Kind
                if (frame.Kind == CyFrameDirection.SUBSCRIBE && frame.EventTriggeredFrame != null)
                {
                    // A frame the node subscribes to must not carry event-triggered frame data.
                    errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.FRAME_SUBSCRIBE_CANT_BE_ET, frame.Name, currNodeName)));
                }

                // check a signal data
                CheckNCFSignalsData(currNodeName, frame, ref errorList);
            }//for "i"
            // Errors reach the caller only through the list passed by ref.
            return;
        }

        /// <summary>
        /// Check a response error data. It must exist in a signal collection.
        /// </summary>
        /// <param name="nodeName">Name of a node.</param>
        /// <param name="RESignalName">Response error signal name</param>
        /// <param name="frameColletion">Frames collection</param>
        /// <param name="errorList">List of errors which is updated in the method.</param>
        private static void CheckNCF_RESignalData(string nodeName, string RESignalName, Collection<CyNcfFrameInfo> frameColletion, ref List<GarlaBexFileError> errorList)
        {
            // Frames and signals are searched in order, and the first signal whose name matches is
            // the one validated.
            if (frameColletion != null)
            {
                for (int frameIndex = 0; frameIndex < frameColletion.Count; frameIndex++)
                {
                    if (frameColletion[frameIndex].Signals != null)
                    {
                        for (int signalIndex = 0; signalIndex < frameColletion[frameIndex].Signals.Count; signalIndex++)
                        {
                            CyNcfSignalInfo signal = frameColletion[frameIndex].Signals[signalIndex];
                            // The name match is exact and case-sensitive; later signals with the
                            // same name are never examined.
                            if (signal.Name == RESignalName)
                            {
                                // Checking the response error length.
                                if (signal.Size.Value != 1)
                                {
                                    // A response error signal must be exactly 1 bit long.
                                    errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.RE_SIGNAL_LENGTH, RESignalName, nodeName)));
                                }
                                // Checking the response error type.
                                if (signal.InitValue.Type.Value != CyInitValueType.SCALAR)
                                {
                                    // Its init value must be scalar; Type.Value throws when the
                                    // type is unset, and the caller's catch records it.
                                    errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.RE_SIGNAL_TYPE, RESignalName, nodeName)));
                                }
                                // Checking is the signal attached  a publish frame.
                                if (frameColletion[frameIndex].Kind != CyFrameDirection.PUBLISH)
                                {
                                    // The frame holding the signal must be one the node publishes.
                                    errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.RE_SIGNAL_NOT_PUBLISH_FRAME, RESignalName, nodeName)));
                                }
                                // The return skips the not-exist error below once the signal has
                                // been found.
                                return;//the signal is found
                            }
                        }
                    }
                }

            }
            // Reached when the frame collection is null, when no frame has signals, or when no
            // signal name matches.
            errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.RE_SIGNAL_NOT_EXIST, RESignalName, nodeName)));
        }

        /// <summary>
        /// Checks signal data in the ldf file.
        /// </summary>
        /// <param name="ldfLanInfo">Infromation about the ldf file.</param>
        /// <param name="errorList">List of errors.</param>
        private static void CheckLDFFramesSignalData(CyLdfLANInfo ldfLanInfo, Dictionary<string, string> reDictionary, ref List<GarlaBexFileError> errorList)
        {
            // Name-to-frame table used later to resolve event-triggered frame references; only the
            // first frame of each name is kept.
            Dictionary<string, CyLdfFrameInfo> frameDictionary = new Dictionary<string, CyLdfFrameInfo>();
            // IDs of unconditional frames only; event-triggered frame IDs are checked against it
            // but never added.
            Dictionary<int, int> frameIdDictionary = new Dictionary<int, int>();
            // The set of defined node names, master and slaves, used to validate publishers and
            // subscribers.
            Dictionary<string, int> masterSlaveDictionary = new Dictionary<string, int>();
            // The first definition of each signal name; later duplicates are reported and ignored.
            Dictionary<string, CyLdfSignalInfo> signalDictionary = new Dictionary<string, CyLdfSignalInfo>();
            //for uniqueness
            masterSlaveDictionary.Add(ldfLanInfo.Master, 0);

            // The master is added before the slaves, so a slave sharing the master's name is also
            // reported as a duplicate.
            for (int y = 0; y < ldfLanInfo.Slaves.Count; y++)
            {
                if (!masterSlaveDictionary.ContainsKey(ldfLanInfo.Slaves[y]))
                {
                    masterSlaveDictionary.Add(ldfLanInfo.Slaves[y], 0);
                }
                else
                {
                    errorList.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.MASTER_SLAVE_UNIQUENESS));
                }
            }

            if (ldfLanInfo.Signals != null)
            {
                for (int i = 0; i < ldfLanInfo.Signals.Count; i++)
                {
                    if (!signalDictionary.ContainsKey(ldfLanInfo.Signals[i].SignalName))
                    {
                        signalDictionary.Add(ldfLanInfo.Signals[i].SignalName, ldfLanInfo.Signals[i]);
                    }
                    else
                    {
                        errorList.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.SIGNALS_UNIQUENESS));
                    }
                }
            }
            else
            {
                // A null signal table leaves signalDictionary empty, so every signal a frame uses
                // is later reported as not defined.
                errorList.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.SIGNALS_STRUCT_COUNT));
            }

            if (ldfLanInfo.Frames == null)
            {
                // Adds an entry, but the loop below still reads Frames.Count, so a null frame list
                // then throws and the exception entry is added as well.
                errorList.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.FRAME_COUNT_IN_FILE));
            }

            for (int j = 0; j < ldfLanInfo.Frames.Count; j++)
            {
                CyLdfFrameInfo frameInfo = ldfLanInfo.Frames[j];
                
                // Duplicate frame names are reported, and the later frame is still checked in full
                // below.
                if (!frameDictionary.ContainsKey(frameInfo.FrameName))
                {
                    frameDictionary.Add(frameInfo.FrameName, frameInfo);
                }
                else
                {
                    errorList.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.FRAME_STRUCTURE_UNIQUENESS));
                }

                // FrameId.Value throws when a frame has no ID, ending the check through the
                // caller's catch.
                if (!frameIdDictionary.ContainsKey(frameInfo.FrameId.Value))
                {
                    frameIdDictionary.Add(frameInfo.FrameId.Value, 0);
                }
                else
                {
                    errorList.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.FRAME_STRUCTURE_ID_UNIQUENESS));
                }
   
                // Frame size is in bytes, 1 to 8 inclusive.
                if (frameInfo.FrameSize.Value < 1 || frameInfo.FrameSize.Value > 8)
                {
                    errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.FRAME_LENGTH_OUT_OF_RANGE_1, frameInfo.FrameName)));
                }

                // Frame IDs from 0 to 59 inclusive pass, and 60 is reported.
                if ((frameInfo.FrameId < 0 && frameInfo.FrameId != null) || frameInfo.FrameId > 59)
                {
                    errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.FRAME_ID_OUT_OF_RANGE, frameInfo.FrameName)));
                }

                // The publisher must be the master or one of the slaves.
                if (!masterSlaveDictionary.ContainsKey(frameInfo.PublishedBy))
                {
                    errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.FRAME_USED_NOT_DEFINED_NODE, frameInfo.FrameName)));
                }


                Dictionary<string, int> signalsAddedDictionary = new Dictionary<string, int>(); // signals can be added to frame in several place (once for a pusblisher/several for subscribers)
                // Name and offset pairs for this frame, sorted later for the overlap check.
                List<CyLDFSignalNameOffset> frameSigList = new List<CyLDFSignalNameOffset>();
                // SignalName and SignalOffset are read at the same index, so the two lists are
                // treated as parallel.
                for (int i = 0; i < frameInfo.SignalName.Count; i++)
                {
                    // check a signal in a signal structure
                    if (signalDictionary.ContainsKey(frameInfo.SignalName[i]))
                    {
                        // Reaching here means the signal is defined in the signal table.
                        CyLdfSignalInfo signalInfo = signalDictionary[frameInfo.SignalName[i]];
                        CyLDFSignalNameOffset newSigForFrame = new CyLDFSignalNameOffset(frameInfo.SignalName[i], frameInfo.SignalOffset[i]);

                        // add a signal name to frame name signals if it is not exist
                        if (!signalsAddedDictionary.ContainsKey(newSigForFrame.Name))
                        {
                            // Only the first occurrence of a signal name in this frame goes into
                            // the overlap list, with that occurrence's offset; every occurrence
                            // still runs the checks below.
                            frameSigList.Add(newSigForFrame);
                            signalsAddedDictionary.Add(newSigForFrame.Name, 0);

                        }

                        // Each subscriber of the signal must be a defined node; one entry is added
                        // per unknown subscriber, and this repeats for every frame that uses the
                        // signal.
                        for (int i2 = 0; i2 < signalInfo.SubscribedBy.Count; i2++)
                        {
                            if (!masterSlaveDictionary.ContainsKey(signalInfo.SubscribedBy[i2]))
                            {
                                errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_USED_NOT_DEFINED_NODE, signalInfo.SignalName)));
                            }
                        }

                        // compare publish nodes names in frame and signal structure
                        if (signalInfo.PublishedBy != frameInfo.PublishedBy)
                        {
                            // The signal's publisher in the signal table must match the frame's
                            // publisher.
                            errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_SAME_PUBLISHER, signalInfo.SignalName, frameInfo.FrameName)));
                        }

                        // check signal out of frame range
                        int? sigEndOffset = newSigForFrame.Offset + signalInfo.SignalSize;
                        // Nullable arithmetic: for FrameSize 2 the frame ends at bit 16, so offset
                        // 8 with size 12 ends at 20 and is reported; if any operand is null the
                        // result is null and the comparison is false, so no entry is added.
                        int? frameEndOffset = frameInfo.FrameSize * 8;
                        if (sigEndOffset > frameEndOffset)
                        {
                            errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_OFFSET_OUT_OF_RANGE_1,
                                    signalInfo.SignalName, frameInfo.FrameName)));
                        }

                        // if initial value is an array
                        if (signalInfo.InitValue.Type == CyInitValueType.ARRAY)
                        {
                            // array has to consists from whole bytes
                            if (signalInfo.SignalSize % 8 != 0)
                            {
                                // An array size must be whole bytes, for example 16 passes and 12
                                // is reported.
                                errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_ARRAY_LENGTH_1, signalInfo.SignalName, frameInfo.FrameName)));
                            }

                            // offset has to be multiple of 8
                            if (newSigForFrame.Offset % 8 != 0)
                            {
                                // A misaligned array offset is reported with the same message as a
                                // signal past the frame end.
                                errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_OFFSET_OUT_OF_RANGE_1, newSigForFrame.Name, frameInfo.FrameName)));
                            }

                            // cheching a length of values
                            if (signalInfo.InitValue.Values.Count != signalInfo.SignalSize.Value / 8)
                            {
                                // The number of init values must equal the byte count, for example
                                // 3 values for size 24.
                                errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_ARRAY_INIT_VALUES_1, signalInfo.SignalName, frameInfo.FrameName)));
                            }

                            // everything has to be from 1 byte
                            for (int y = 0; y < signalInfo.InitValue.Values.Count; y++)
                            {
                                // Each element must fit in one byte; the reported position is
                                // 1-based.
                                if (signalInfo.InitValue.Values[y] > 255)
                                {
                                    errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_ARRAY_INIT_OUT_OF_RANGE_1, (y + 1).ToString(), signalInfo.SignalName, frameInfo.FrameName)));
                                }
                            }
                        }
                        // for scalar
                        else
                        {
                            // Scalars over 16 bits are reported, and the init value check still
                            // runs.
                            if (signalInfo.SignalSize > 16)
                            {
                                errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_SCALAR_LENGTH_1, newSigForFrame.Name, frameInfo.FrameName)));
                            }

                            // Largest value for the size, for example 4 bits gives 15;
                            // SignalSize.Value throws when the size is missing.
                            int maxBitRangeInFrame = (int)(Math.Pow(2, signalInfo.SignalSize.Value) - 1);
                            // Only the first init value is checked, so 16 for a 4-bit signal is
                            // reported.
                            if (signalInfo.InitValue.Values[0] > maxBitRangeInFrame)
                            {
                                errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_SCALAR_INIT_OUT_OF_RANGE_1, signalInfo.SignalName, frameInfo.FrameName)));
                            }
                        }
                    }
                    else
                    {
                        // A frame refers to a signal missing from the signal table; none of the
                        // signal checks run for it.
                        errorList.Add(CyCreateLINFileError.WithOutLinePosition(
                            string.Format(Properties.Resources.FRAME_USED_NOT_DEFINED_SIGNAL, frameInfo.FrameName, frameInfo.SignalName[i])));
                    }
                }

                // Orders this frame's signals by offset so neighbours can be compared.
                frameSigList.Sort(sortListOfSignalNameInfo);

                for (int sigInd = 0; sigInd < frameSigList.Count; sigInd++)
                {
                    // Always true, because entries are added to the list only for known signals.
                    if (signalDictionary.ContainsKey(frameSigList[sigInd].Name))
                    {
                        CyLdfSignalInfo curSignal = signalDictionary[frameSigList[sigInd].Name];

                        // Overlapping signals
                        if (sigInd + 1 < frameSigList.Count)
                        {
                            // The same neighbour-only comparison as for NCF: size 8 at offset 0
                            // against a next offset of 6 is reported.
                            if (curSignal.SignalSize + frameSigList[sigInd].Offset > frameSigList[sigInd + 1].Offset)
                            {
                                errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_COVERING_1,
                                    frameSigList[sigInd].Name, frameSigList[sigInd + 1].Name, frameInfo.FrameName)));
                            }
                        }
                    }
                }
            }

            // Event-triggered frames are optional; a null list skips these checks.
            if (ldfLanInfo.EventTriggeredFrames != null)
            {
                for (int i = 0; i < ldfLanInfo.EventTriggeredFrames.Count; i++)
                {
                    CyLdfEventTriggeredFrameInfo etInfo = ldfLanInfo.EventTriggeredFrames[i];

                    // checking Frame ID Uniqueness
                    if (frameIdDictionary.ContainsKey(etInfo.Frame_Id.Value))
                    {
                        // An event-triggered frame must not reuse an unconditional frame's ID;
                        // since event-triggered IDs are never added to the table, two
                        // event-triggered frames are not compared with each other.
                        errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.ET_UNIQUENESS, etInfo.Name)));
                    }

                    // checking new signals
                    string signalName = string.Empty;
                    // The variable holds the name of each frame the event-triggered frame lists.
                    for (int y = 0; y < etInfo.Frames.Count; y++)
                    {
                        signalName = etInfo.Frames[y];
                        if (frameDictionary.ContainsKey(signalName))
                        {
                            // A referenced frame with no signals passes without a publisher
                            // comparison.
                            if (frameDictionary[signalName].SignalName != null && frameDictionary[signalName].SignalName.Count != 0)
                            {
                                if (signalDictionary.ContainsKey(frameDictionary[signalName].SignalName[0]))
                                {
                                    // Only the first signal of the referenced frame is compared
                                    // with that frame's publisher; an unknown first signal is
                                    // skipped here, since the frame loop already reported it.
                                    if (signalDictionary[frameDictionary[signalName].SignalName[0]].PublishedBy != frameDictionary[signalName].PublishedBy)
                                    {
                                        errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.ET_WRONG_REFER, etInfo.Name))); 
                                    }
                                }
                            }
                        }
                        else
                        {
                            // The referenced frame is not defined among the unconditional frames.
                            errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.ET_REFER_TO_NOT_DEFINED_FRAME, etInfo.Name, signalName)));
                        }                      
                    }
                }// for
            }

            // Each response error signal collected from the node attributes is checked against the
            // signal table.
            foreach (KeyValuePair<string, string> pair in reDictionary)
            {
                if (signalDictionary.ContainsKey(pair.Key))
                {
                    CyLdfSignalInfo reSignalInfo = signalDictionary[pair.Key];

                    //Checking the response error length.
                    if (reSignalInfo.SignalSize.Value != 1)
                    {
                        // A response error signal must be exactly 1 bit long.
                        errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.RE_SIGNAL_LENGTH_1, reSignalInfo.SignalName)));
                    }
                    // Checking the response error type.
                    if (reSignalInfo.InitValue.Type.Value != CyInitValueType.SCALAR)
                    {
                        // Its init value must be scalar; an unset type throws, and the catch
                        // records it.
                        errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.RE_SIGNAL_TYPE_1, reSignalInfo.SignalName)));
                    }
                    //Checking is the signal attached  a publish frame.
                    if (reSignalInfo.PublishedBy != pair.Value)
                    {
                        // The signal must be published by the node that declared it: if node "A"
                        // names "A_err" but the signal table lists "B" as its publisher, this is
                        // reported.
                        errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.RE_SIGNAL_NOT_PUBLISH_FRAME_1, reSignalInfo.SignalName)));
                    }
                }
                else
                {
                    // The named response error signal is absent from the signal table, which also
                    // happens when that table is null.
                    errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.RE_SIGNAL_NOT_DEFINED_IN_SIGNAL_STRUCT, pair.Key)));
                }
            }

            // All results are returned through the list passed by ref.
            return;
        }
       
    }
}
