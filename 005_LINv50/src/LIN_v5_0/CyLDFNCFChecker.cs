/*
 * Checks parsed LIN node-capability (NCF) and network-description (LDF) data against numeric
 * ranges, uniqueness rules and cross-references, and reports each violation as an error record
 * rather than stopping. CheckNCFSyntax and CheckLDFSyntax are the entry points. They walk the
 * nodes and run private helpers that append to a list passed by reference, and they turn any
 * exception into one extra error entry. Both CheckVersionDiference overloads add checks only when
 * handed an empty error list. Some checks change the input: NCF frames named by another frame's
 * EventTriggeredFrame are removed from their node's frames, and under J2602 undeclared signal
 * names are removed from LDF frames.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace LIN_v5_0
{
  public static class CyLDFNCFChecker
  {
    /// <summary>
    /// Matches either the bare string or the string wrapped in double quotes. A test value of 2.0
    /// matches a stored 2.0 and a stored "2.0"; anything else, including surrounding spaces, fails.
    /// </summary>
    static bool CompareVersion(string testVer, string realVersion)
    {      
      return (realVersion == testVer) || (realVersion == string.Format("\"{0}\"", testVer));
    }

    /// <summary>
    /// The three overloads read the version from different places: an NCF node's general section,
    /// an LDF network, and an LDF node attribute entry.
    /// </summary>
    public static bool IsVersion(CyNcfNodeInfo ncfNodeInfo, string version)
    {
      return CompareVersion(version, ncfNodeInfo.General.ProtocolVersion);
    }

    public static bool IsVersion(CyLdfLANInfo ldfLanInfo, string version)
    {
      return CompareVersion(version, ldfLanInfo.LINProtocolVersion);
    }

    public static bool IsVersion(CyLdfNodeInfo selectedNodeAttrs, string version)
    {
      return CompareVersion(version, selectedNodeAttrs.LINProtocol);
    }
    /// <summary>
    /// Checks every NCF node in order and returns all errors found, so an empty list means every
    /// check passed. Each node's errors are gathered in a separate list and merged at the end of
    /// its iteration.
    /// </summary>
    public static List<GarlaBexFileError> CheckNCFSyntax (CyNcfInfo ncfInfo)
    {
      List<GarlaBexFileError> errorList = new List<GarlaBexFileError>();
      try
      {
        for (int i = 0; i < ncfInfo.Nodes.Count; i++)
        {
          List<GarlaBexFileError> tempErrorList = new List<GarlaBexFileError>();

          CyNcfNodeInfo currNode = ncfInfo.Nodes[i];

          //Bitrate
          if (currNode.General.Bitrate.Type.Equals("NONE")) {
            // Only the first listed bitrate is parsed. It uses en-US number rules, so the decimal
            // separator is a dot whatever the machine's culture.
            String strBitrate = currNode.General.Bitrate.Birates[0];
            Decimal temp;
            if (Decimal.TryParse(strBitrate, System.Globalization.NumberStyles.Number, new System.Globalization.CultureInfo("en-US"),out temp)) {
              // Values under 1000 are multiplied by 1000 before the 1000 to 20000 range test. So
              // 19.2 becomes 19200 and passes, 0.5 becomes 500 and fails, and 25 becomes 25000 and
              // fails. Text that does not parse reports BITRATE_RANGE instead.
              if (temp < 1000) temp *= 1000;
              if (temp < 1000 || temp > 20000) tempErrorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.BITRATE_OUT_OF_RANGE, currNode.Name)));
            } else 
              tempErrorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.BITRATE_RANGE, currNode.Name)));

          }

          // Runs before the response-error check because it removes frames named by another
          // frame's EventTriggeredFrame from currNode.Frames. The checks below therefore see the
          // reduced collection.
          CheckNCFFramesData(currNode.Name, currNode.Frames, ref tempErrorList);

          // Nodes declaring version 1.3 skip the response-error signal check; every other version
          // requires that signal.
          if (!IsVersion(currNode, "1.3"))
            CheckNCF_RESignalData(currNode.Name, currNode.General.ProtocolVersion, currNode.StatusManagement.ResponseError, currNode.Frames, ref tempErrorList);

          //Suppier ID
          if (currNode.General.Supplier < 0 || currNode.General.Supplier > 32767)
            tempErrorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SUPPLIER_ID_OUT_OF_RANGE, currNode.Name)));

          //Variant
          if (currNode.General.Variant < 0 || currNode.General.Variant > 255)
            tempErrorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.VARIANT_OUT_OF_RANGE, currNode.Name)));

          //Function
          if (currNode.General.Function < 0 || currNode.General.Function > 65535)
            tempErrorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.FUNCTION_ID_OUT_OF_RANGE, currNode.Name)));

          //Buffer
          if(currNode.Diagnostic.MaxMessageLength.HasValue)
          {
            // The smallest allowed maximum message length is 0 for J2602 nodes and 6 for all
            // others; both share the upper bound of 4095.
            int val1 = IsVersion(currNode, "J2602_1_1.0") ? 0 : 6;

            if (currNode.Diagnostic.MaxMessageLength.Value < val1 || currNode.Diagnostic.MaxMessageLength.Value > 4095)
            {
              tempErrorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.MESSAGE_BUFF_OUT_OF_RANGE, currNode.Name)));
            }
          }

          // Merging happens only after all checks on the node finish. If a check throws, the catch
          // below returns the earlier nodes' errors but not this node's partial ones.
          errorList.AddRange(tempErrorList);          
        }

        return errorList;
      }
      catch (System.Exception e)
      {
        // The top frame of the exception's stack trace is the method where it was thrown; it
        // supplies the method name, line and column for the single error entry. Line and column
        // come out as 0 when no debug symbols are available.
        StackTrace trace = new StackTrace(e, true);
        errorList.Add(CyCreateLINFileError.WithOutLinePosition
          ("Checking NCF exception. Method " + trace.GetFrame(0).GetMethod().Name + ". Line: " + trace.GetFrame(0).GetFileLineNumber() + 
          ". Column: " + trace.GetFrame(0).GetFileColumnNumber() + ". Message: " + e.Message));
        return errorList;
      }

    }

    /// <summary>
    /// Checks the LDF description in stages: bus speed first, then node attributes, then frames,
    /// signals, event-triggered frames and response-error signals through CheckLDFFramesSignalData.
    /// An exception ends the checks and is appended as one error, and the list gathered so far is
    /// returned.
    /// </summary>
    public static List<GarlaBexFileError> CheckLDFSyntax(CyLdfLANInfo ldfLanInfo)
    {
      List<GarlaBexFileError> reList = new List<GarlaBexFileError>();
      // Maps each node's response-error signal name to the node name, for the publisher check in
      // CheckLDFFramesSignalData. Dictionary.Add throws on a repeated key, so two nodes naming the
      // same response-error signal end in the catch below.
      Dictionary<string, string> reDictionary = new Dictionary<string, string>();
      try
      {
        //LinSpeed
        decimal tempLinSpeed = (decimal)ldfLanInfo.LINSpeed;
        // Uses the same scaling as the NCF bitrate: speeds below 1000 are multiplied by 1000, so
        // 19.2 becomes 19200 and passes the 1000 to 20000 test.
        tempLinSpeed *= ((decimal)ldfLanInfo.LINSpeed < 1000) ? 1000 : 1;
        if (tempLinSpeed < 1000 || tempLinSpeed > 20000)
          reList.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.LIN_SPEED_RAMGE));

        //NodeAttributes
        if (ldfLanInfo.NodesAttributes != null)
        {
          for (int i = 0; i < ldfLanInfo.NodesAttributes.Count; i++)
          {
            // The NAD range of 1 to 127 is tested on every node reached, including a version 1.3
            // node, because it runs before the version test below.
            CyLdfNodeInfo currNodeAttr = ldfLanInfo.NodesAttributes[i];

            //NAD
            if (currNodeAttr.ConfiguredNAD.Value < 1 || currNodeAttr.ConfiguredNAD.Value > 127)
            {
              reList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.NAD_OUT_OF_RANGE, currNodeAttr.NodeName)));
            }

            // This is break, not continue. The first node declaring version 1.3 ends the loop, so
            // neither it nor any later node gets the product ID, response-error or configurable
            // frame checks.
            if (IsVersion(currNodeAttr, "1.3")) {
              break;
            }

            //Function. Color_Id in older version
            if (currNodeAttr.ProductId.FunctionId != null && (currNodeAttr.ProductId.FunctionId < 0 || currNodeAttr.ProductId.FunctionId > 65535))
            {
              reList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.FUNCTION_ID_OUT_OF_RANGE, currNodeAttr.NodeName)));
            }

            //Supplier. Module family in older version
            if (currNodeAttr.ProductId.SupplierId != null && (currNodeAttr.ProductId.SupplierId < 0 || currNodeAttr.ProductId.SupplierId > 32767))
            {
              reList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SUPPLIER_ID_OUT_OF_RANGE, currNodeAttr.NodeName)));
            }
            
            //Variant. Color family in older version
            if (currNodeAttr.ProductId.Variant.HasValue)
            {
              // As with the function and supplier checks above, an absent value is skipped; a
              // present variant must lie between 0 and 255.
              if (currNodeAttr.ProductId.Variant.Value < 0 || currNodeAttr.ProductId.Variant.Value > 255)
                reList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.VARIANT_OUT_OF_RANGE, currNodeAttr.NodeName)));
            }
            //RE Singals
            reDictionary.Add(currNodeAttr.ResponseError, currNodeAttr.NodeName);
            // Within one node, configurable frame names must be unique, and for versions 2.0 and
            // J2602 so must message IDs. Each repeat adds one error, so three frames with the same
            // name give two errors. The dictionaries are created per node, so the same name in
            // different nodes is accepted.
            if (currNodeAttr.ConfigurableFrames != null)
            {
              Dictionary<int, int> temDuplisatedMsgId = new Dictionary<int, int>();
              Dictionary<string, int> temDuplisatedFrameName = new Dictionary<string, int>();
              for (int j = 0; j < currNodeAttr.ConfigurableFrames.Count; j++)
              {
                if (!temDuplisatedFrameName.ContainsKey(currNodeAttr.ConfigurableFrames[j].FrameName))
                {
                  temDuplisatedFrameName.Add(currNodeAttr.ConfigurableFrames[j].FrameName, 0);
                }
                else
                {
                  reList.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.FRAME_UNIQUENESS));
                }
                // LINProtocol is compared as an exact string here rather than through
                // CompareVersion, so only an unquoted 2.0 or J2602_1_1.0 enables the message ID
                // check.
                if (currNodeAttr.LINProtocol == "2.0" || currNodeAttr.LINProtocol == "J2602_1_1.0")
                {
                  if (!temDuplisatedMsgId.ContainsKey(currNodeAttr.ConfigurableFrames[j].MessageId.Value)) temDuplisatedMsgId.Add(currNodeAttr.ConfigurableFrames[j].MessageId.Value, 0);
                  else
                  {
                    reList.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.MSG_ID_UNIQUENESS));
                  }
                }
              }
            }
          }
        }

        // Also runs when NodesAttributes is null, with an empty response-error map, so the frame
        // and signal tables are still checked.
        CheckLDFFramesSignalData(ldfLanInfo, reDictionary, ref reList);
      }
      catch (System.Exception e)
      {
        // Builds the same stack-trace message as in CheckNCFSyntax. Unlike there, errors found
        // before the exception stay in the returned list, because every check appends to reList
        // directly.
        StackTrace trace = new StackTrace(e, true);
        reList.Add(CyCreateLINFileError.WithOutLinePosition
          ("Checking LDF exeption. Method " + trace.GetFrame(0).GetMethod().Name + ". Line: " + trace.GetFrame(0).GetFileLineNumber() +
          ". Column: " + trace.GetFrame(0).GetFileColumnNumber() + ". Message: " + e.Message));
      }
      return reList;
    }


    /// <summary>
    /// Checks one NCF frame's signals. Each must fit in the frame; arrays must be byte sized, byte
    /// aligned and match their initial values; scalars must be at most 16 bits with an initial
    /// value that fits; and neighbours must not overlap.
    /// </summary>
    private static void CheckNCFSignalsData(string currNodeName, CyNcfFrameInfo frame, ref List<GarlaBexFileError> errorList)
    {
      //Signals
      if (frame.Signals == null)
      {
        errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.FRAME_MUST_CONTAIN_SIGNAL, currNodeName, frame.Name)));
      }
      else
      {
        CyNcfSignalInfo temp;
        // The signals are copied into a new list before sorting, so the frame keeps its own order.
        List<CyNcfSignalInfo> tempSinals = new List<CyNcfSignalInfo>();
        tempSinals.AddRange(frame.Signals);
        // Sorting by offset lets the overlap test at the end compare each signal only with the
        // next one.
        tempSinals.Sort(delegate(CyNcfSignalInfo s1, CyNcfSignalInfo s2) { return s1.Offset.Value.CompareTo(s2.Offset.Value); });
        for (int j = 0; j < tempSinals.Count; j++)
        {
          temp = tempSinals[j];
          // Frame length is in bytes. A length of 2 gives 16 bits, so a signal at offset 10 with
          // size 8 ends at 18 and is reported.
          if (temp.Offset.Value + temp.Size.Value > (frame.Length * 8))
          {
            errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_OFFSET_OUT_OF_RANGE, temp.Name, frame.Name, currNodeName)));
          }
          // Array
          if (temp.InitValue.Type == CyInitValueType.ARRAY)
          {
            // Array size
            if (temp.Size.Value % 8 != 0)
            {
              // A 12-bit array fails here. Because 12 / 8 is 1 in integer division, the next test
              // then expects exactly one initial value.
              errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_ARRAY_LENGTH, temp.Name, frame.Name, currNodeName)));
            }
            // Array initialize size
            if (temp.InitValue.Values.Count != temp.Size.Value / 8)
            {
              // Size in bits divided by 8 gives the byte count, so a 16-bit array must list
              // exactly two initial values.
              errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_ARRAY_INIT_VALUES, temp.Name, frame.Name, currNodeName)));
            }
            // Array offset
            if (temp.Offset.Value % 8 != 0)
            {
              errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_ARRAY_OFFSET, temp.Name, frame.Name, currNodeName)));
            }
            // Array init value
            for (int i = 0; i < temp.InitValue.Values.Count; i++)
            {
              // Each array initial value is one byte, so anything above 255 is reported with its
              // 1-based position.
              if (temp.InitValue.Values[i] > 255)
              {
                errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_ARRAY_INIT_OUT_OF_RANGE, (i + 1).ToString(), temp.Name, frame.Name, currNodeName)));
              }
            }
          }
          // Scalar
          else
          {
            // Scalar stze
            if (temp.Size > 16)
            {
              errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_SCALAR_LENGTH, temp.Name, frame.Name, currNodeName)));
            }
            // This is the largest value the signal's bits can hold, 2 to the power of the size
            // minus 1: size 4 gives 15 and size 16 gives 65535. Only the first initial value is
            // compared.
            int tempMax = (int)(Math.Pow(2, temp.Size.Value) - 1);
            // Scalar init value
            if (temp.InitValue.Values[0] > tempMax)
            {
              errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_SCALAR_INIT_OUT_OF_RANGE, temp.Name, frame.Name, currNodeName)));
            }
          }

          // After sorting, a signal overlaps the next one when its end passes the next offset.
          // Offset 0 with size 8 ends at 8, so a next signal at offset 4 is reported but one at
          // offset 8 is not. Only adjacent pairs are compared.
          if (j + 1 < tempSinals.Count)
          {
            if (temp.Size.Value + temp.Offset.Value > tempSinals[j + 1].Offset.Value)
            {
              errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_COVERING, temp.Name, tempSinals[j + 1].Name, frame.Name, currNodeName)));
            }
          }
        }
      }

    }

    /// <summary>
    /// Checks each NCF frame's length and direction, then the signals of frames that are not
    /// themselves event-triggered, and finally compares same-named signals across the frames that
    /// remain.
    /// </summary>
    private static void CheckNCFFramesData(string currNodeName, System.Collections.ObjectModel.Collection<CyNcfFrameInfo> frameCollection, ref List<GarlaBexFileError> errorList)
    {

      //Frames
      if (frameCollection == null)
      {
        // A null collection ends the method here, so the duplicate signal check is skipped as
        // well.
        errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.FRAME_COUNT, currNodeName)));
        return;
      }

      for (int m = 0; m < frameCollection.Count; m++)
      {
        CyNcfFrameInfo frame = frameCollection[m];
        //Length
        if (frame.Length < 1 || frame.Length > 8)
        {
          // Frame length is in bytes and must be between 1 and 8.
          errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.FRAME_LENGTH_OUT_OF_RANGE, frame.Name, currNodeName)));
        }

        //Event Trigger
        if (frame.Kind == CyFrameDirection.SUBSCRIBE)
        {
          // A subscribed frame may not name an event-triggered frame.
          if (frame.EventTriggeredFrame != null)
            errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.FRAME_SUBSCRIBE_CANT_BE_ET, frame.Name, currNodeName)));
        }

        //Signals
        bool flag_1 = false;

        // If any frame names this frame as its EventTriggeredFrame, this frame is treated as the
        // event-triggered one. It is removed from the caller's collection and its signals are not
        // checked, though its length and direction checks above have already run.
        for (int k = 0; k < frameCollection.Count; k++)
        {
          if (frameCollection[k].EventTriggeredFrame == frame.Name)
          {
            // After the removal, the next frame moves into slot m. Decrementing m makes the outer
            // loop visit that frame instead of skipping it.
            frameCollection.Remove(frame);
            flag_1 = true;
            m--;
            break;
          }
        }

        if (flag_1 == false) //not event triggered frame
        {
          CheckNCFSignalsData(currNodeName, frame, ref errorList);
        }
      }

      // Runs on the collection after removals, so removed event-triggered frames take no part in
      // the duplicate signal comparison.
      CheckNCFDuplicateSignals(frameCollection, ref errorList);
    }

    /// <summary>
    /// Compares two arrays element by element, and two empty arrays count as equal. A null on
    /// either side raises a debug assertion in Debug builds and returns false.
    /// </summary>
    public static bool AreEqualInitValues(int[] a, int[] b)
    {
      if (a == null || b == null)
      {
        System.Diagnostics.Debug.Fail("AreEquelInitValues(): Object reference not set to an instance of an object.");
        return false;
      }

      if (a.Length != b.Length)
        return false;

      for (int i = 0; i < a.Length; i++)
        if (a[i] != b[i])
          return false;

      return true;
    }
    /// <summary>
    /// Does the same comparison for Collection&lt;int&gt;; CheckNCFDuplicateSignals uses this
    /// overload on signal initial values.
    /// </summary>
    public static bool AreEqualInitValues(System.Collections.ObjectModel.Collection<int> a, System.Collections.ObjectModel.Collection<int> b)
    {
      if (a == null || b == null)
      {
        System.Diagnostics.Debug.Fail("AreEquelInitValues(): Object reference not set to an instance of an object.");
        return false;
      }

      if (a.Count != b.Count)
        return false;

      for (int i = 0; i < a.Count; i++)
        if (a[i] != b[i])
          return false;

      return true;
    }
    /// <summary>
    /// A signal may repeat across one node's frames, but every copy with the same name must agree
    /// in size, initial value type and initial values.
    /// </summary>
    private static void CheckNCFDuplicateSignals(System.Collections.ObjectModel.Collection<CyNcfFrameInfo> frameCollection, ref List<GarlaBexFileError> errorList)
    {
      List<CyNcfSignalInfo> allSignalsList = new List<CyNcfSignalInfo>();

      //Collect all signals from all frames
      for (int k = 0; k < frameCollection.Count; k++)
      {
        // Get signals from the frame structure, then populate the signal structure list 
        allSignalsList.AddRange(frameCollection[k].Signals);
      }

      // Each pair is compared once because j starts after i, so n signals give n(n-1)/2
      // comparisons; three signals give three.
      for (int i = 0; i < allSignalsList.Count - 1; i++)
        for (int j = i + 1; j < allSignalsList.Count; j++)
          if (allSignalsList[i].Name == allSignalsList[j].Name)
          {
            // The first disagreeing pair adds one error and ends the method. A node therefore
            // reports at most one duplicate signal error, however many conflicts it has.
            if (allSignalsList[i].Size != allSignalsList[j].Size ||
              allSignalsList[i].InitValue.Type != allSignalsList[j].InitValue.Type)
            {
              errorList.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.ERR_MSG_DUPLICATES_SIGNALS));
              return;
            }
            else if (!AreEqualInitValues(allSignalsList[i].InitValue.Values, allSignalsList[j].InitValue.Values))
            {
              errorList.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.ERR_MSG_DUPLICATES_SIGNALS));
              return;
            }


          }

    }

    /// <summary>
    /// Looks up the node's response-error signal by name across its frames and checks it. Only the
    /// first signal with that name is examined.
    /// </summary>
    private static void CheckNCF_RESignalData(string nodeName, string protocolVersion, string RESignalName, System.Collections.ObjectModel.Collection<CyNcfFrameInfo> frameCollection, ref List<GarlaBexFileError> errorList)
    {
      if (frameCollection != null)
      {
        for (int m = 0; m < frameCollection.Count; m++)
        {
          if (frameCollection[m].Signals != null)
          {
            for (int i = 0; i < frameCollection[m].Signals.Count; i++)
            {
              CyNcfSignalInfo temSignal = frameCollection[m].Signals[i];
              if (temSignal.Name == RESignalName)
              { 
                // J2602 nodes expect a 3-bit response-error signal; all other versions expect a
                // 1-bit one.
                int val1 = CompareVersion("J2602_1_1.0", protocolVersion) ? 3 : 1;

                if (temSignal.Size.Value != val1)
                  errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.RE_SIGNAL_LENGTH, RESignalName, nodeName)));
                // The signal must be scalar and carried in a frame the node publishes.
                if (temSignal.InitValue.Type.Value != CyInitValueType.SCALAR)
                  errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.RE_SIGNAL_TYPE, RESignalName, nodeName)));
                if (frameCollection[m].Kind != CyFrameDirection.PUBLISH)
                {
                  errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.RE_SIGNAL_NOT_PUBLISH_FRAME, RESignalName, nodeName)));
                }
                // Returning here skips the not-exist error below. That error is reached only when
                // no signal matched or the collection is null.
                return;
              }
            }
          }
        }
      }
      errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.RE_SIGNAL_NOT_EXIST, RESignalName, nodeName)));
    }

    /// <summary>
    /// Check if .NCF file uses LIN 2.x and the corresponding lists of supported parameters
    /// </summary>
    public static void CheckVersionDiference(CyNcfInfo ncfInfo, List<GarlaBexFileError> ErrorList)
    {
      // Does nothing unless the list is empty, so version-specific errors never mix with earlier
      // ones.
      if (ErrorList.Count == 0)
      {
        for (int i = 0; i < ncfInfo.Nodes.Count; i++)
        {
          // Nodes at version 1.3, 2.0 or J2602 are exempt. Any other version must declare
          // encodings, the sends-wake-up-signal entry and a diagnostic class.
          if (!IsVersion(ncfInfo.Nodes[i], "1.3") && !IsVersion(ncfInfo.Nodes[i], "2.0") && !IsVersion(ncfInfo.Nodes[i],"J2602_1_1.0"))
          {
            if (ncfInfo.Nodes[i].Encodings == null)
            {
              // The error is a value type, filled field by field with line and column set to -1
              // instead of being built through CyCreateLINFileError.
              GarlaBexFileError reError;
              reError.m_lineNumber = -1;
              reError.m_charPositionInLine = -1;
              reError.m_message = Properties.Resources.ERR_ENCODING_ABSENT;
              ErrorList.Add(reError);
            }
            if (ncfInfo.Nodes[i].General.SendsWakeupSignal == null)
            {
              GarlaBexFileError reError;
              reError.m_lineNumber = -1;
              reError.m_charPositionInLine = -1;
              reError.m_message = Properties.Resources.ERR_SENDS_WAKE_UP_SIGNAL_ABSENT;
              ErrorList.Add(reError);
            }
            if (!ncfInfo.Nodes[i].Diagnostic.DiagnosticClass.HasValue)
            {
              GarlaBexFileError reError;
              reError.m_lineNumber = -1;
              reError.m_charPositionInLine = -1;
              reError.m_message = Properties.Resources.ERR_DIAGNOSTIC_CLASS__ABSENT;
              ErrorList.Add(reError);
            }
          }
        }
      }
    }

    /// <summary>
    /// Builds lookup tables of nodes, signals, frame names and frame IDs, then checks each frame's
    /// signals against them. It then checks event-triggered frames and finally the response-error
    /// map collected by CheckLDFSyntax. Frames are checked against the complete signal table, but
    /// their names and IDs only against frames listed before them.
    /// </summary>
    private static void CheckLDFFramesSignalData(CyLdfLANInfo ldfLanInfo, Dictionary<string, string> reDictionary, ref List<GarlaBexFileError> errorList)
    {
      // Keyed by frame name and used later to resolve event-triggered frame references; only the
      // first frame with a given name is kept.
      Dictionary<string, CyLdfFrameInfo> tempFramesDictionary = new Dictionary<string, CyLdfFrameInfo>();
      Dictionary<int, int> taFrameIdDictionary = new Dictionary<int, int>();
      Dictionary<string, int> taNodeDictionary = new Dictionary<string, int>();
      Dictionary<string, CyLdfSignalInfo> tempSignalsDictionary = new Dictionary<string, CyLdfSignalInfo>();

      //Nodes table
      taNodeDictionary.Add(ldfLanInfo.Master, 0);

      // The master is entered first, so a slave with the master's name, or a repeated slave name,
      // reports MASTER_SLAVE_UNIQUENESS.
      for (int n = 0; n < ldfLanInfo.Slaves.Count; n++)
      {
        if (!taNodeDictionary.ContainsKey(ldfLanInfo.Slaves[n]))
        {
          taNodeDictionary.Add(ldfLanInfo.Slaves[n], 0);
        }
        else
        {
          errorList.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.MASTER_SLAVE_UNIQUENESS));
        }
      }

      //Singals Table
      if (ldfLanInfo.Signals != null)
      {
        // Only the first signal with a given name enters the table; later ones are reported and
        // ignored.
        for (int m = 0; m < ldfLanInfo.Signals.Count; m++)
        {
          if (!tempSignalsDictionary.ContainsKey(ldfLanInfo.Signals[m].SignalName))
          {
            tempSignalsDictionary.Add(ldfLanInfo.Signals[m].SignalName, ldfLanInfo.Signals[m]);
          }
          else
          {
            errorList.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.SIGNALS_UNIQUENESS));
          }
        }
      }
      else
      {
        errorList.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.SIGNALS_STRUCT_COUNT));
      }

      //Frames Table
      if (ldfLanInfo.Frames == null) errorList.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.FRAME_COUNT_IN_FILE));
      CyLdfFrameInfo tempFrame;
      for (int i = 0; i < ldfLanInfo.Frames.Count; i++)
      {
        tempFrame = ldfLanInfo.Frames[i];
        //Frames
        if (!tempFramesDictionary.ContainsKey(tempFrame.FrameName))
        {
          tempFramesDictionary.Add(tempFrame.FrameName, tempFrame);
        }
        else
        {
          errorList.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.FRAME_STRUCTURE_UNIQUENESS));
        }
        //Frame Id
        if (!taFrameIdDictionary.ContainsKey(tempFrame.FrameId.Value))
        {
          // Frame IDs are recorded here so that event-triggered frames below can be checked
          // against them.
          taFrameIdDictionary.Add(tempFrame.FrameId.Value, 0);
        }
        else
        {
          errorList.Add(CyCreateLINFileError.WithOutLinePosition(Properties.Resources.FRAME_STRUCTURE_ID_UNIQUENESS));
        }
        //Frame LEngth
        if (tempFrame.FrameSize.Value < 1 || tempFrame.FrameSize.Value > 8)
        {
          errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.FRAME_LENGTH_OUT_OF_RANGE_1, tempFrame.FrameName)));
        }
        //Frame ID Range
        if (tempFrame.FrameId < 0 || tempFrame.FrameId > 59)
        {
          // Unconditional frame IDs must be between 0 and 59.
          errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.FRAME_ID_OUT_OF_RANGE, tempFrame.FrameName)));
        }
        //Publisher
        if (!taNodeDictionary.ContainsKey(tempFrame.PublishedBy))
        {
          errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.FRAME_USED_NOT_DEFINED_NODE, tempFrame.FrameName)));
        }
        //Check signals
        Dictionary<string, int> taCheckDctionary = new Dictionary<string, int>();
        // Holds the name and offset of each distinct signal in the frame, and feeds the overlap
        // test after the loop. A name listed twice keeps only its first offset.
        List<CyLDFSignalNameOffset> signalsOffsetList = new List<CyLDFSignalNameOffset>();
        CyLdfSignalInfo tempSignal;
        for (int j = 0; j < tempFrame.SignalName.Count; j++)
        {
          //Is the signal known?
          if (tempSignalsDictionary.ContainsKey(tempFrame.SignalName[j]))
          {
            tempSignal = tempSignalsDictionary[tempFrame.SignalName[j]];
            CyLDFSignalNameOffset tempSig = new CyLDFSignalNameOffset(tempFrame.SignalName[j], tempFrame.SignalOffset[j]);

            if (!taCheckDctionary.ContainsKey(tempSig.Name))
            {
              signalsOffsetList.Add(tempSig);
              taCheckDctionary.Add(tempSig.Name, 0);
            }

            // Every subscriber of the signal must be the master or a listed slave.
            for (int k = 0; k < tempSignal.SubscribedBy.Count; k++)
            {
              if (!taNodeDictionary.ContainsKey(tempSignal.SubscribedBy[k]))
              {
                errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_USED_NOT_DEFINED_NODE, tempSignal.SignalName)));
              }
            }
            //Check Signals
            if (tempSignal.PublishedBy != tempFrame.PublishedBy)
            {
              // A frame may carry only signals published by the frame's own publisher.
              errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_SAME_PUBLISHER, tempSignal.SignalName, tempFrame.FrameName)));
            }
            //Signal offset
            int tempOffset = (int)tempSig.Offset;
            // FrameSize is in bytes. A 2-byte frame has 16 bits, so offset 10 with size 8 ends at
            // 18 and is reported.
            if (tempOffset + tempSignal.SignalSize > tempFrame.FrameSize * 8)
            {
              errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_OFFSET_OUT_OF_RANGE_1, tempSignal.SignalName, tempFrame.FrameName)));
            }
            //Checking array signal data
            if (tempSignal.InitValue.Type == CyInitValueType.ARRAY)
            {
              // The array checks mirror the NCF ones: size a multiple of 8, byte-aligned offset,
              // one initial value per byte, and each value at most 255.
              if (tempSignal.SignalSize % 8 != 0)
              {
                errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_ARRAY_LENGTH_1, tempSignal.SignalName, tempFrame.FrameName)));
              }

              //Signal Offset for Array signal
              if (tempSig.Offset % 8 != 0)
              {
                // A misaligned array offset reports the same message as a signal that overruns the
                // frame.
                errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_OFFSET_OUT_OF_RANGE_1, tempSig.Name, tempFrame.FrameName)));
              }

              if (tempSignal.InitValue.Values.Count != tempSignal.SignalSize.Value / 8)
              {
                errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_ARRAY_INIT_VALUES_1, tempSignal.SignalName, tempFrame.FrameName)));
              }

              for (int k = 0; k < tempSignal.InitValue.Values.Count; k++)
              {
                if (tempSignal.InitValue.Values[k] > 255)
                {
                  errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_ARRAY_INIT_OUT_OF_RANGE_1, (k + 1).ToString(), tempSignal.SignalName, tempFrame.FrameName)));
                }
              }

            }
            else
            {
              if (tempSignal.SignalSize > 16)
              {
                errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_SCALAR_LENGTH_1, tempSig.Name, tempFrame.FrameName)));
              }
              // The scalar limit is 2 to the power of the size minus 1: size 3 gives 7, so an
              // initial value of 8 is reported.
              int tempMax = (int)(Math.Pow(2f, tempSignal.SignalSize.Value) - 1);
              if (tempSignal.InitValue.Values[0] > tempMax)
              {
                errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_SCALAR_INIT_OUT_OF_RANGE_1, tempSignal.SignalName, tempFrame.FrameName)));
              }
            }
          }
          else
          {
            // Under J2602, an unknown signal name is dropped from the frame's list and j is
            // decremented, so the name that moves into slot j is checked next. Other versions
            // report the name as undefined.
            if (IsVersion(ldfLanInfo, "J2602_1_1.0"))
            {
              //In J2602 the Raw Frames and Signals used not declared
              tempFrame.SignalName.RemoveAt(j--);
            }
            else
            {
              errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.FRAME_USED_NOT_DEFINED_SIGNAL, tempFrame.FrameName, tempFrame.SignalName[j])));
            }
          }
        }
        //Overlapping signals checking
        signalsOffsetList.Sort(delegate(CyLDFSignalNameOffset s1, CyLDFSignalNameOffset s2) { return s1.Offset.CompareTo(s2.Offset); });
        // Uses the same adjacent-pair overlap test as the NCF side, with the frame's offsets and
        // the table's signal sizes. Offset 0 with size 8 followed by offset 4 is reported.
        for (int n = 0; n < signalsOffsetList.Count; n++)
        {
          if (tempSignalsDictionary.ContainsKey(signalsOffsetList[n].Name))
          {
            tempSignal = tempSignalsDictionary[signalsOffsetList[n].Name];
            if (n + 1 < signalsOffsetList.Count)
            {
              if (tempSignal.SignalSize + signalsOffsetList[n].Offset > signalsOffsetList[n + 1].Offset)
              {
                errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.SIGNAL_COVERING_1, signalsOffsetList[n].Name, signalsOffsetList[n + 1].Name, tempFrame.FrameName)));
              }
            }
          }
        }
      }

      //Event Triggered Frame
      if (ldfLanInfo.EventTriggeredFrames != null)
      {
        CyLdfEventTriggeredFrameInfo tempET;
        for (int i = 0; i < ldfLanInfo.EventTriggeredFrames.Count; i++)
        {
          tempET = ldfLanInfo.EventTriggeredFrames[i];
          // An event-triggered frame may not reuse the ID of any unconditional frame.
          if (taFrameIdDictionary.ContainsKey((int)tempET.Frame_Id))
          {
            errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.ET_UNIQUENESS, tempET.Name)));
          }
          string tempFrameName = string.Empty;
          for (int j = 0; j < tempET.Frames.Count; j++)
          {
            tempFrameName = tempET.Frames[j];
            if (tempFramesDictionary.ContainsKey(tempFrameName))
            {
              // Only referenced frames with at least one signal are checked, and their first
              // signal's publisher must equal the frame's publisher.
              if (tempFramesDictionary[tempFrameName].SignalName != null && tempFramesDictionary[tempFrameName].SignalName.Count != 0)
              {

                if (tempSignalsDictionary.ContainsKey(tempFramesDictionary[tempFrameName].SignalName[0]))
                {
                  if (tempSignalsDictionary[tempFramesDictionary[tempFrameName].SignalName[0]].PublishedBy != tempFramesDictionary[tempFrameName].PublishedBy)
                  {
                    errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.ET_WRONG_REFER, tempET.Name)));
                  }
                }
              }
            }
            else
            {
              errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.ET_REFER_TO_NOT_DEFINED_FRAME, tempET.Name, tempFrameName)));
            }
          }
        }
      }

      //RE Signal
      if (IsVersion(ldfLanInfo, "J2602_1_1.0"))
      {
        /*
         * In J2602 the RE Signal is not mandatory
         * The Slave Nodes can have a Configurable Frame with different length and structure
         * So no sence to control this signal form this place
        */
        reDictionary.Clear();
      }

      // Each remaining entry pairs a response-error signal with the node that named it. The signal
      // must exist, be 1 bit, be scalar and be published by that node. Under J2602 the map was
      // just cleared, so nothing is checked.
      foreach (KeyValuePair<string, string> kvp in reDictionary)
      {
        if (tempSignalsDictionary.ContainsKey(kvp.Key))
        {
          CyLdfSignalInfo temSignal = tempSignalsDictionary[kvp.Key];
          if (temSignal.SignalSize.Value != 1)
          {
            errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.RE_SIGNAL_LENGTH_1, temSignal.SignalName)));
          }
          if (temSignal.InitValue.Type != CyInitValueType.SCALAR)
          {
            errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.RE_SIGNAL_TYPE_1, temSignal.SignalName)));
          }
          if (temSignal.PublishedBy != kvp.Value)
          {
            errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.RE_SIGNAL_NOT_PUBLISH_FRAME_1, temSignal.SignalName)));
          }
        }
        else
        {
          errorList.Add(CyCreateLINFileError.WithOutLinePosition(string.Format(Properties.Resources.RE_SIGNAL_NOT_DEFINED_IN_SIGNAL_STRUCT, kvp.Key)));
        }
      }
    }

    /// <summary>
    /// Check if .LDF file uses LIN 2.x and the corresponding lists of supported parameters
    /// </summary>
    public static void CheckVersionDiference(CyLdfLANInfo ldfLanInfo, List<GarlaBexFileError> ErrorList)
    {
      // As in the NCF overload, nothing is added unless the list is empty.
      if (ErrorList.Count == 0)
      {
        // Only versions other than 1.3 and 2.0, including J2602, are checked. Each event-triggered
        // frame then needs a collision resolving schedule table, and each missing table adds its
        // own error.
        if (!IsVersion(ldfLanInfo, "1.3") && !IsVersion(ldfLanInfo, "2.0"))
        {
          if (ldfLanInfo.EventTriggeredFrames != null)
          {
            for (int i = 0; i < ldfLanInfo.EventTriggeredFrames.Count; i++)
            {
              if (ldfLanInfo.EventTriggeredFrames[i].CollisionResolvingScheduleTable == null)
              {
                GarlaBexFileError reError;
                reError.m_lineNumber = -1;
                reError.m_charPositionInLine = -1;
                reError.m_message = Properties.Resources.ERR_EVENT_TRIGGERED_FRAMES_STRUCT;
                ErrorList.Add(reError);
              }
            }
          }
        }
      }
    }
  }

}
