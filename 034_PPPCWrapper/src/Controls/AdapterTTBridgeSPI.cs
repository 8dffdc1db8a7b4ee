/*
 * Connects the SPI page of a TrueTouchBridge settings form to an XML description, in both
 * directions. GetData reads the frequency combo and the shift-direction, mode and power radio
 * buttons through the internal getters. It writes each setting as a child of a CONTROL element,
 * with GUI_Value, HW_Value and PH_Value attributes. SetData walks the children of an incoming
 * CONTROL element and passes each known name to a setter. Each setter matches the PH_Value
 * attribute against combo items or radio-button Tag strings and checks the matching control. Every
 * watched control change is passed to the owner, and GetControl swaps in a new form instance, so
 * all later reads and writes go to that instance.
 */
using System;
using System.Xml;
using System.Windows.Forms;

using PP_Accessor;

namespace PP_PC_Wrapper.Controls
{
    public class AdapterTTBridgeSPI : AdapterBase
    {
        /// <summary>
        /// Form whose SPI controls are read and written. GetControl replaces it, so every helper
        /// works on whichever instance was assigned last.
        /// </summary>
        ControlsTTBridge m_form;

        /// <summary>
        /// The PortType and Protocol set here are what GetData writes as the CONTROL element's
        /// PORT_TYPE and PROTOCOL attributes. Handlers are attached only to the form passed in.
        /// </summary>
        public AdapterTTBridgeSPI(ControlsTTBridge form)
        {
            PortType = "TrueTouchBridge";
            Protocol = CyTransferProtocol.CYRF_SPI;
            m_form = form;
            

            // Subscribe events
            EventHandler evHandler = new EventHandler(Handler_OnControlChanged);

            // All nine controls share one handler. A radio button raises CheckedChanged both when
            // it becomes checked and when it becomes unchecked, so one switch within a group can
            // notify the owner twice.
            m_form.cbFreq.SelectedIndexChanged += evHandler;
            m_form.rbMSB.CheckedChanged += evHandler;
            m_form.rbLSB.CheckedChanged += evHandler;
            m_form.rbMode00.CheckedChanged += evHandler;
            m_form.rbMode01.CheckedChanged += evHandler;
            m_form.rbMode02.CheckedChanged += evHandler;
            m_form.rbMode03.CheckedChanged += evHandler;
            m_form.rbInt_SPI.CheckedChanged += evHandler;
            m_form.rbExt_SPI.CheckedChanged += evHandler;
        }
        
        #region internal methods
        /// <summary>
        /// Produces the three FREQUENCY values from the combo text: gui is the text as shown, hw is
        /// the same number in lowercase hexadecimal, and ph is its decimal form. For example, text
        /// 1000000 gives hw f4240 and ph 1000000.
        /// </summary>
        void GetFrequencyValues(out string guiValue, out string hwValue, out string phValue)
        {
            guiValue = m_form.cbFreq.Text;
            
            // The combo text must be a decimal integer within int range; int.Parse throws on
            // anything else, including empty text.
            int freqHz = int.Parse(m_form.cbFreq.Text);

            hwValue = System.Convert.ToString(Convert.ToInt32(freqHz), 16);

            phValue = freqHz.ToString();            
        }

        /// <summary>
        /// Maps the checked shift-direction button to hw code 00 for MSB or 01 for LSB. The ph
        /// value is the button's Tag, which SetShiftDir later compares against. With neither button
        /// checked, the MSB values are reported.
        /// </summary>
        void GetShiftDirValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rbMSB.Checked)
            {
                guiValue = m_form.rbMSB.Text;
                hwValue = "00";
                phValue = m_form.rbMSB.Tag.ToString();
            }
            else if (m_form.rbLSB.Checked)
            {
                guiValue = m_form.rbLSB.Text;
                hwValue = "01";
                phValue = m_form.rbLSB.Tag.ToString();
            }
            else
            {
                // default settings
                guiValue = m_form.rbMSB.Text;
                hwValue = "00";
                phValue = m_form.rbMSB.Tag.ToString();
            }
        }

        void GetModeValues(out string guiValue, out string hwValue, out string phValue)
        {
            // Modes are tested in order from 00 to 03, and the first checked one wins. hw is the
            // two-digit mode number, and ph is the button's Tag, which SetMode matches exactly.
            // With none checked, mode 00 is reported.
            if (m_form.rbMode00.Checked)
            {
                guiValue = m_form.rbMode00.Text;
                hwValue = "00";
                phValue = m_form.rbMode00.Tag.ToString();
            }
            else if (m_form.rbMode01.Checked)
            {
                guiValue = m_form.rbMode01.Text;
                hwValue = "01";
                phValue = m_form.rbMode01.Tag.ToString();
            }
            else if (m_form.rbMode02.Checked)
            {
                guiValue = m_form.rbMode02.Text;
                hwValue = "02";
                phValue = m_form.rbMode02.Tag.ToString();
            }
            else if (m_form.rbMode03.Checked)
            {
                guiValue = m_form.rbMode03.Text;
                hwValue = "03";
                phValue = m_form.rbMode03.Tag.ToString();
            }
            else
            {
                // default settings
                guiValue = m_form.rbMode00.Text;
                hwValue = "00";
                phValue = m_form.rbMode00.Tag.ToString();
            }
        }

        /// <summary>
        /// External power is tested before internal. With neither checked, the internal values are
        /// reported, so the POWER element always describes one of the two buttons.
        /// </summary>
        void GetPowerValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rbExt_SPI.Checked)
            {
                guiValue = m_form.rbExt_SPI.Text;
                hwValue = "Ext";
                phValue = m_form.rbExt_SPI.Tag.ToString();                
            }
            else if (m_form.rbInt_SPI.Checked)
            {
                guiValue = m_form.rbInt_SPI.Text;
                hwValue = "Int";
                phValue = m_form.rbInt_SPI.Tag.ToString();
            }
            else
            {
                // default settings
                guiValue = m_form.rbInt_SPI.Text;
                hwValue = "Int";
                phValue = m_form.rbInt_SPI.Tag.ToString();
            }
        }

        /// <summary>
        /// Looks for a combo item whose text equals phValue exactly, with case and spacing
        /// significant, and returns that item's text as guiValue; no numeric conversion takes
        /// place. No match, including an empty item list, returns an error and leaves guiValue
        /// empty.
        /// </summary>
        CyErrorCode ConvertPhFreqToHw(string phValue, out string guiValue)
        {
            guiValue = "";

            // convert freq from PhValue to Hw value
            int itemCount = m_form.cbFreq.Items.Count;
            for (int i = 0; i < itemCount; i++)
            {
                if (m_form.cbFreq.Items[i].ToString() == phValue)
                {
                    guiValue = m_form.cbFreq.Items[i].ToString();
                    return CyErrorCode.OK;
                }
            }

            return new CyErrorCode("Incorrect frequency parameter specified.");            
        }
               
        #endregion

        #region overriden methods
        /// <summary>
        /// Each setter receives the CONTROL element, not the child that triggered it, and calls
        /// SelectNodes on it. When a name appears more than once, the first child with that name is
        /// applied each time.
        /// </summary>
        CyErrorCode SetFrequency(XmlNode controlNode)
        {
            XmlNodeList frequNodeList = controlNode.SelectNodes("FREQUENCY");
            if (frequNodeList == null || frequNodeList.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            XmlNode frequNode = frequNodeList[0];
            // Only the presence of at least one attribute is checked here; the PH_Value attribute
            // itself must exist for the lookup below to work.
            if (frequNode.Attributes == null || frequNode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            string guiValue;
            CyErrorCode retVal = ConvertPhFreqToHw(frequNode.Attributes["PH_Value"].Value, out guiValue);
            if (retVal.IsNotOk)
            {
                return retVal;
            }
            // Assigning the matched item text to the combo can raise SelectedIndexChanged, which
            // notifies the owner while settings are being loaded.
            m_form.cbFreq.Text = guiValue;
            return CyErrorCode.OK;
        }

        CyErrorCode SetShiftDir(XmlNode controlNode)
        {
            XmlNodeList shiftDirNodeList = controlNode.SelectNodes("SHIFT_DIR");
            if (shiftDirNodeList == null || shiftDirNodeList.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            XmlNode shiftDirNode = shiftDirNodeList[0];
            if (shiftDirNode.Attributes == null || shiftDirNode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            // Both sides are upper-cased, so shift direction is matched without regard to case,
            // unlike mode and power.
            string shiftDir = shiftDirNode.Attributes["PH_Value"].Value.ToUpper();
            if (shiftDir == m_form.rbMSB.Tag.ToString().ToUpper())
            {
                m_form.rbMSB.Checked = true;               
            }
            else if (shiftDir == m_form.rbLSB.Tag.ToString().ToUpper())
            {
                m_form.rbLSB.Checked = true;
            }
            else
            {
                return new CyErrorCode("Not valid shift direction attribute value");
            }
            return CyErrorCode.OK;
        }

        CyErrorCode SetMode(XmlNode controlNode)
        {
            XmlNodeList modeNodeList = controlNode.SelectNodes("MODE");
            if (modeNodeList == null || modeNodeList.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            XmlNode modeNode = modeNodeList[0];
            if (modeNode.Attributes == null || modeNode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }           
            
            string mode = modeNode.Attributes["PH_Value"].Value;
            // Mode values are compared case-sensitively against each Tag. An unmatched value
            // returns an error and leaves the current mode checked.
            if (mode == m_form.rbMode00.Tag.ToString())
            {
                m_form.rbMode00.Checked = true;
            }
            else if (mode == m_form.rbMode01.Tag.ToString())
            {
                m_form.rbMode01.Checked = true;
            }
            else if (mode == m_form.rbMode02.Tag.ToString())
            {
                m_form.rbMode02.Checked = true;
            }
            else if (mode == m_form.rbMode03.Tag.ToString())
            {
                m_form.rbMode03.Checked = true;
            }
            else
            {
                return new CyErrorCode("Not valid mode attribute value");
            }
            return CyErrorCode.OK;
        }

        CyErrorCode SetPower(XmlNode controlNode)
        {
            XmlNodeList powerNodeList = controlNode.SelectNodes("POWER");
            if (powerNodeList == null || powerNodeList.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            XmlNode powerNode = powerNodeList[0];
            if (powerNode.Attributes == null || powerNode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            int voltage;
            // PH_Value must parse as an integer before any comparison, so a non-numeric value
            // fails here even if it equals the external button's Tag.
            if (!int.TryParse(powerNode.Attributes["PH_Value"].Value, out voltage))
            {
                return new CyErrorCode("Incorrect format value specified.");
            }

            string powerValue = powerNode.Attributes["PH_Value"].Value;
            // Any positive number selects internal power; for example, 33 selects internal. Zero
            // or a negative number selects external power only if its text equals rbExt_SPI's Tag
            // exactly: 0 matches a Tag of 0, but 00 does not.
            if (voltage > 0)
            {
                m_form.rbInt_SPI.Checked = true;
            }
            else if (powerValue == m_form.rbExt_SPI.Tag.ToString())
            {
                m_form.rbExt_SPI.Checked = true;
            }
            else
            {
                return new CyErrorCode("Not valid power attribute value");
            }

            return CyErrorCode.OK;
        }

            #endregion

        #region IControlAdapter
        /// <summary>
        /// Builds a new document on every call from the current control state. Child order is
        /// FREQUENCY, SHIFT_DIR, MODE, POWER, which is also the order in which SetData applies them
        /// when this output is fed back.
        /// </summary>
        public override XmlDocument GetData()
        {
            string guiValue;
            string hwValue;
            string phValue;

            XmlDocument xmldoc = new XmlDocument();
            // The document gets no XML declaration, so CONTROL is its first child, which is where
            // SetData looks for it.
            xmldoc.AppendChild(xmldoc.CreateElement("", "CONTROL", ""));
            XmlNode xmldocParentNode = xmldoc.LastChild;

            // PortType and Protocol
            XmlAttributeCollection portTypeAttribs = xmldocParentNode.Attributes;
            if (portTypeAttribs != null)
            {
                // Attributes are appended to a newly created element, so the first one lands at
                // index 0 and the second at index 1; the indexed writes rely on that.
                portTypeAttribs.Append(xmldoc.CreateAttribute("PORT_TYPE"));
                portTypeAttribs[0].Value = PortType;
                portTypeAttribs.Append(xmldoc.CreateAttribute("PROTOCOL"));
                portTypeAttribs[1].Value = Protocol.ToString();
            }

            // FREQUENCY
            xmldocParentNode.AppendChild(xmldoc.CreateElement("", "FREQUENCY", ""));
            XmlNode tmpNode = xmldocParentNode.LastChild;
            
            // If the combo text is not numeric, GetData throws here and returns no document.
            GetFrequencyValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection attribs = tmpNode.Attributes;
            if (attribs != null)
            {
                attribs.Append(xmldoc.CreateAttribute("GUI_Value"));
                attribs[0].Value = guiValue;
                attribs.Append(xmldoc.CreateAttribute("HW_Value"));
                attribs[1].Value = hwValue;
                attribs.Append(xmldoc.CreateAttribute("PH_Value"));
                attribs[2].Value = phValue;
            }

            // SHIFT DIR
            xmldocParentNode.AppendChild(xmldoc.CreateElement("", "SHIFT_DIR", ""));
            XmlNode tmpNodeShiftDir = xmldocParentNode.LastChild;
            // The remaining children follow the same pattern: append a new element, fill the three
            // values from its getter, then write the GUI, HW and PH attributes at indices 0 to 2.
            GetShiftDirValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection shiftDirAttribs = tmpNodeShiftDir.Attributes;
            if (shiftDirAttribs != null)
            {
                shiftDirAttribs.Append(xmldoc.CreateAttribute("GUI_Value"));
                shiftDirAttribs[0].Value = guiValue;
                shiftDirAttribs.Append(xmldoc.CreateAttribute("HW_Value"));
                shiftDirAttribs[1].Value = hwValue;
                shiftDirAttribs.Append(xmldoc.CreateAttribute("PH_Value"));
                shiftDirAttribs[2].Value = phValue;
            }

            // MODE
            xmldocParentNode.AppendChild(xmldoc.CreateElement("", "MODE", ""));
            XmlNode tmpNodeMode = xmldocParentNode.LastChild;
            GetModeValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection modeAttribs = tmpNodeMode.Attributes;
            if (modeAttribs != null)
            {
                modeAttribs.Append(xmldoc.CreateAttribute("GUI_Value"));
                modeAttribs[0].Value = guiValue;
                modeAttribs.Append(xmldoc.CreateAttribute("HW_Value"));
                modeAttribs[1].Value = hwValue;
                modeAttribs.Append(xmldoc.CreateAttribute("PH_Value"));
                modeAttribs[2].Value = phValue;
            }
                        
            // POWER
            xmldocParentNode.AppendChild(xmldoc.CreateElement("", "POWER", ""));
            XmlNode powerNode = xmldocParentNode.LastChild;
            GetPowerValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection powerAttribs = powerNode.Attributes;
            if (powerAttribs != null)
            {
              powerAttribs.Append(xmldoc.CreateAttribute("GUI_Value"));
                powerAttribs[0].Value = guiValue;
                powerAttribs.Append(xmldoc.CreateAttribute("HW_Value"));
                powerAttribs[1].Value = hwValue;
                powerAttribs.Append(xmldoc.CreateAttribute("PH_Value"));
                powerAttribs[2].Value = phValue;
            }            
            
            return xmldoc;
        }

        /// <summary>
        /// Applies a CONTROL document to the form element by element. Settings applied before a
        /// failing element stay applied, because nothing is rolled back.
        /// </summary>
        public override CyErrorCode SetData(XmlDocument xmldoc)
        {
            // FAIL is only a starting value. The loop runs at least once because the child count
            // is checked above, so the returned code always comes from the last element processed.
            CyErrorCode error = CyErrorCode.FAIL;

            // check for The "CONTROL" root element
            if (xmldoc.ChildNodes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            // The document's first child node is used as the control element without checking its
            // name, and it must have at least one child.
            int controlNodesCount = xmldoc.ChildNodes[0].ChildNodes.Count;
            if (controlNodesCount <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            XmlNode controlNode = xmldoc.ChildNodes[0];
            
            // process the "CONTROL" element's child nodes
            for (int i = 0; i < controlNodesCount; i++)
            {
                XmlNode tmpNode = controlNode.ChildNodes[i];
                // Dispatch is on the node name, so comment or whitespace nodes, which carry names
                // such as #comment, fall into the default branch and stop processing with an
                // error.
                switch (tmpNode.Name)
                {
                    case "FREQUENCY":
                        error = SetFrequency(controlNode);
                        break;
                    case "SHIFT_DIR":
                        error = SetShiftDir(controlNode);
                        break;
                    case "MODE":
                        error = SetMode(controlNode);
                        break;
                    case "POWER":
                        error = SetPower(controlNode);
                        break;
                    default:
                        error = new CyErrorCode("Not valid xml tag found");
                        break;
                } // switch

                // Processing stops at the first failure, and later children are not examined.
                if (error.IsNotOk) 
                    break;
            } // for

            return error;
        }

        public override Control GetControl()
        {
            // A new form is built from the current one and takes its place. Handlers are attached
            // to the new instance, while the previous form keeps the handlers it already had.
            m_form = new ControlsTTBridge(m_form);

            EventHandler evHandler = new EventHandler(Handler_OnControlChanged);

            m_form.cbFreq.SelectedIndexChanged += evHandler;
            m_form.rbMSB.CheckedChanged += evHandler;
            m_form.rbLSB.CheckedChanged += evHandler;
            m_form.rbMode00.CheckedChanged += evHandler;
            m_form.rbMode01.CheckedChanged += evHandler;
            m_form.rbMode02.CheckedChanged += evHandler;
            m_form.rbMode03.CheckedChanged += evHandler;
            m_form.rbInt_SPI.CheckedChanged += evHandler;
            m_form.rbExt_SPI.CheckedChanged += evHandler;

            // Only the SPI page of the new form is returned to the caller.
            return m_form.ctrl_TTBridge_SPI;
        }
        #endregion

        /// <summary>
        /// Callback from Form
        /// </summary>
        private void Handler_OnControlChanged(object sender, EventArgs e)
        {
            // Tell the owner that the GUI has changed
            Fire_OnControlChanged();
        }
    }
}
