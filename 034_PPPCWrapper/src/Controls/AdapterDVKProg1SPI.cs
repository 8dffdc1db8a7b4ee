/*
 * Bridges the SPI panel of a DVKProg1 settings form and an XML description of its settings.
 * GetData reads the frequency box and the shift-direction, mode and power radio buttons through
 * the Get*Values helpers. Each helper yields a display text, a fixed hardware code and the
 * button's Tag, and GetData writes these as attributes under a CONTROL element. SetData walks the
 * children of such a document and hands each known tag to a Set* method, which finds the matching
 * item or button and selects it. The form held in m_form is the state all of these share, and each
 * watched control's change event is forwarded as the adapter's own change notification.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using PP_Accessor;
using ProgrammerLibrary;

namespace PP_PC_Wrapper.Controls
{
    public class AdapterDVKProg1SPI : AdapterBase
    {
        #region Data

        /// <summary>
        /// Form whose SPI controls are read and written; GetControl replaces it with a new
        /// instance, and from then on all getters and setters act on that instance.
        /// </summary>
        private ControlsDVKProg1 m_form;

        #endregion

        #region Constructors

        /// <summary>
        /// Subscribes one handler to the frequency box and all eight SPI radio buttons, so any
        /// change raises a change notification, whether the user makes it or SetData does.
        /// Switching a radio button fires CheckedChanged on both the old and the new button, which
        /// gives two notifications.
        /// </summary>
        public AdapterDVKProg1SPI(ControlsDVKProg1 form)
        {
            PortType = "DVKProg1";
            Protocol = CyTransferProtocol.CY_SPI;
            m_form = form;
            EventHandler OnControlChangedHandler = Handler_OnControlChanged;
            m_form.cbFreq.SelectedIndexChanged += OnControlChangedHandler;
            m_form.rbMSB.CheckedChanged += OnControlChangedHandler;
            m_form.rbLSB.CheckedChanged += OnControlChangedHandler;
            m_form.rbMode00.CheckedChanged += OnControlChangedHandler;
            m_form.rbMode01.CheckedChanged += OnControlChangedHandler;
            m_form.rbMode02.CheckedChanged += OnControlChangedHandler;
            m_form.rbMode03.CheckedChanged += OnControlChangedHandler;
            m_form.rbInt_SPI.CheckedChanged += OnControlChangedHandler;
            m_form.rbExt_SPI.CheckedChanged += OnControlChangedHandler;
        }
        #endregion

        #region IPPCustomControl Members

        /// <summary>
        /// The combo box text is the display value and is parsed as a decimal integer for the other
        /// two; for example text "12" gives hwValue "c" (lowercase hex) and phValue "12". int.Parse
        /// throws if the text is empty or not an integer.
        /// </summary>
        private void GetFrequencyValues(out string guiValue, out string hwValue, out string phValue)
        {
            guiValue = m_form.cbFreq.Text;

            int intIndex = int.Parse(m_form.cbFreq.Text);

            hwValue = Convert.ToString(intIndex, 16);

            phValue = intIndex.ToString(); 
       }

        /// <summary>
        /// Maps the checked direction button to its text, a two-digit code and its Tag; if neither
        /// button is checked it reports MSB, so all three outputs are always set.
        /// </summary>
        private void GetShiftDirValues(out string guiValue, out string hwValue, out string phValue)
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
                guiValue = m_form.rbMSB.Text;
                hwValue = "00";
                phValue = m_form.rbMSB.Tag.ToString();
            }
        }

        /// <summary>
        /// Same pattern for the four modes: the code is the mode number as two digits, for example
        /// rbMode02 gives "02", and with none checked Mode00 is reported.
        /// </summary>
        private void GetModeValues(out string guiValue, out string hwValue, out string phValue)
        {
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
                guiValue = m_form.rbMode00.Text;
                hwValue = "00";
                phValue = m_form.rbMode00.Tag.ToString();
            }
        }

        /// <summary>
        /// External is tested first; when neither button is checked the internal values are
        /// reported.
        /// </summary>
        private void GetPowerValues(out string guiValue, out string hwValue, out string phValue)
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
                guiValue = m_form.rbInt_SPI.Text;
                hwValue = "Int";
                phValue = m_form.rbInt_SPI.Tag.ToString();
            }
        }

        /// <summary>
        /// Searches the combo box items in order for one whose string form equals phValue exactly,
        /// case and spacing included, and returns that item's string through guiValue; on no match
        /// guiValue stays empty and an error is returned.
        /// </summary>
        private CyErrorCode ConvertPhFreqToHw(string phValue, out string guiValue)
        {
            guiValue = "";
            for (int i = 0; i < m_form.cbFreq.Items.Count; i++)
            {
                if (m_form.cbFreq.Items[i].ToString() == phValue)
                {
                    guiValue = m_form.cbFreq.Items[i].ToString();
                    return CyErrorCode.OK;
                }
            }
            return new CyErrorCode("Incorrect frequency parameter specified.");
        }

        /// <summary>
        /// Receives the CONTROL node rather than the FREQUENCY element itself and uses the first
        /// FREQUENCY child, so with repeated tags only the first one's value is applied.
        /// </summary>
        private CyErrorCode SetFrequency(XmlNode controlNode)
        {
            XmlNodeList nodeList = controlNode.SelectNodes("FREQUENCY");
            if (nodeList == null || nodeList.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            XmlNode freqNode = nodeList[0];

            // Only checks that some attribute exists; PH_Value is then read by name.
            if (freqNode.Attributes == null || freqNode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            string GUIValue;
            CyErrorCode errorCode = ConvertPhFreqToHw(freqNode.Attributes["PH_Value"].Value, out GUIValue);
            if (errorCode.IsNotOk)
            {
                return errorCode;
            }
            m_form.cbFreq.Text = GUIValue;

            return CyErrorCode.OK;
        }

        private CyErrorCode SetShiftDir(XmlNode controlNode)
        {
            XmlNodeList nodeList = controlNode.SelectNodes("SHIFT_DIR");
            if (nodeList == null || nodeList.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            XmlNode shift_dirNode = nodeList[0];

            if (shift_dirNode.Attributes == null || shift_dirNode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            // Both the attribute and each button's Tag are upper-cased, so the comparison ignores
            // case; a value matching neither Tag is rejected without changing the selection.
            string phValue = shift_dirNode.Attributes["PH_Value"].Value.ToUpper();
            if (phValue == m_form.rbMSB.Tag.ToString().ToUpper())
            {
                m_form.rbMSB.Checked = true;
            }
            else if (phValue == m_form.rbLSB.Tag.ToString().ToUpper())
            {
                m_form.rbLSB.Checked = true;
            }
            else
            {
                return new CyErrorCode("Not valid shift direction attribute value");
            }

            return CyErrorCode.OK;
        }

        private CyErrorCode SetMode(XmlNode controlNode)
        {
            XmlNodeList nodeList = controlNode.SelectNodes("MODE");
            if (nodeList == null || nodeList.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            XmlNode modeNode = nodeList[0];

            if (modeNode.Attributes == null || modeNode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            // Unlike the shift direction, mode values are compared with the Tags case-sensitively.
            string phValue = modeNode.Attributes["PH_Value"].Value;
            if (phValue == m_form.rbMode00.Tag.ToString())
            {
                m_form.rbMode00.Checked = true;
            }
            else if (phValue == m_form.rbMode01.Tag.ToString())
            {
                m_form.rbMode01.Checked = true;
            }
            else if (phValue == m_form.rbMode02.Tag.ToString())
            {
                m_form.rbMode02.Checked = true;
            }
            else if (phValue == m_form.rbMode03.Tag.ToString())
            {
                m_form.rbMode03.Checked = true;
            }
            else
            {
                return new CyErrorCode("Not valid mode attribute value");
            }

            return CyErrorCode.OK;
        }

        private CyErrorCode SetPower(XmlNode controlNode)
        {
            XmlNodeList nodeList = controlNode.SelectNodes("POWER");
            if (nodeList == null || nodeList.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            XmlNode powerNode = nodeList[0];

            if (powerNode.Attributes == null || powerNode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            // PH_Value must parse as an integer first, so non-numeric text fails here and only
            // numeric text reaches the Ext comparison below.
            int pIntValue;
            if (!int.TryParse(powerNode.Attributes["PH_Value"].Value, out pIntValue))
            {
                return new CyErrorCode("Incorrect format value specified.");
            }

            string phValue = powerNode.Attributes["PH_Value"].Value;
            // Any positive number selects internal power, for example "1" or "5". Zero or a
            // negative number selects external only if its text equals rbExt_SPI's Tag exactly, so
            // two spellings of the same number, such as "0" and "00", cannot both match.
            if (pIntValue > 0)
            {
                m_form.rbInt_SPI.Checked = true;
            }
            else if (phValue == m_form.rbExt_SPI.Tag.ToString())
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

        #region Overrides of AdapterBase

        /// <summary>
        /// Builds a new document whose root CONTROL carries PORT_TYPE and PROTOCOL. The root is
        /// followed by FREQUENCY, SHIFT_DIR, MODE and POWER elements in that order, each with
        /// GUI_Value, HW_Value and PH_Value attributes taken from the current form state.
        /// </summary>
        public override XmlDocument GetData()
        {
            string guiValue;
            string hwValue;
            string phValue;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateElement("", "CONTROL", ""));
            // LastChild is the element just appended; the same idiom fetches each child element
            // below.
            XmlNode xmlControlNode = xmlDoc.LastChild;
            XmlAttributeCollection contrAttrs = xmlControlNode.Attributes;

            if (contrAttrs != null)
            {
                // Attributes are addressed by position right after each Append, so the index must
                // follow the append order: 0 for the first attribute added, 1 for the second.
                contrAttrs.Append(xmlDoc.CreateAttribute("PORT_TYPE"));
                contrAttrs[0].Value = PortType;
                contrAttrs.Append(xmlDoc.CreateAttribute("PROTOCOL"));
                contrAttrs[1].Value = Protocol.ToString();
            }

            xmlControlNode.AppendChild(xmlDoc.CreateElement("", "FREQUENCY", ""));
            XmlNode xmlFreqNode = xmlControlNode.LastChild;
            // int.Parse inside this call throws if the frequency text is not numeric, and then no
            // document is returned.
            GetFrequencyValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection freqAttrs = xmlFreqNode.Attributes;
            if (freqAttrs != null)
            {
                freqAttrs.Append(xmlDoc.CreateAttribute("GUI_Value"));
                freqAttrs[0].Value = guiValue;
                freqAttrs.Append(xmlDoc.CreateAttribute("HW_Value"));
                freqAttrs[1].Value = hwValue;
                freqAttrs.Append(xmlDoc.CreateAttribute("PH_Value"));
                freqAttrs[2].Value = phValue;
            }

            xmlControlNode.AppendChild(xmlDoc.CreateElement("", "SHIFT_DIR", ""));
            XmlNode xmlShiftDirectionNode = xmlControlNode.LastChild;
            GetShiftDirValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection shift_dirAttrs = xmlShiftDirectionNode.Attributes;
            if (shift_dirAttrs != null)
            {
                shift_dirAttrs.Append(xmlDoc.CreateAttribute("GUI_Value"));
                shift_dirAttrs[0].Value = guiValue;
                shift_dirAttrs.Append(xmlDoc.CreateAttribute("HW_Value"));
                shift_dirAttrs[1].Value = hwValue;
                shift_dirAttrs.Append(xmlDoc.CreateAttribute("PH_Value"));
                shift_dirAttrs[2].Value = phValue;
            }

            xmlControlNode.AppendChild(xmlDoc.CreateElement("", "MODE", ""));
            XmlNode xmlModeNode = xmlControlNode.LastChild;
            GetModeValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection modeAttrs = xmlModeNode.Attributes;
            if (modeAttrs != null)
            {
                modeAttrs.Append(xmlDoc.CreateAttribute("GUI_Value"));
                modeAttrs[0].Value = guiValue;
                modeAttrs.Append(xmlDoc.CreateAttribute("HW_Value"));
                modeAttrs[1].Value = hwValue;
                modeAttrs.Append(xmlDoc.CreateAttribute("PH_Value"));
                modeAttrs[2].Value = phValue;
            }

            xmlControlNode.AppendChild(xmlDoc.CreateElement("", "POWER", ""));
            XmlNode xmlPowerNode = xmlControlNode.LastChild;
            GetPowerValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection powerAttrs = xmlPowerNode.Attributes;
            if (powerAttrs != null)
            {
                powerAttrs.Append(xmlDoc.CreateAttribute("GUI_Value"));
                powerAttrs[0].Value = guiValue;
                powerAttrs.Append(xmlDoc.CreateAttribute("HW_Value"));
                powerAttrs[1].Value = hwValue;
                powerAttrs.Append(xmlDoc.CreateAttribute("PH_Value"));
                powerAttrs[2].Value = phValue;
            }

            return xmlDoc;
        }

        /// <summary>
        /// Takes the document's first child as the CONTROL element without checking its name, and
        /// applies that element's children one by one in document order.
        /// </summary>
        public override CyErrorCode SetData(XmlDocument xmldoc)
        {
            // FAIL is only a starting value: the child count check below ensures the loop runs and
            // overwrites it at least once.
            CyErrorCode errorCode = CyErrorCode.FAIL;

            if (xmldoc.ChildNodes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            int childCnt = xmldoc.ChildNodes[0].ChildNodes.Count;
            if (childCnt <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            XmlNode xmlControlNode = xmldoc.ChildNodes[0];
            // The loop stops at the first failing child, and the children handled before it stay
            // applied to the form, so a partly bad document leaves a partly changed form. Any
            // child that is not one of the four tags, including comment or whitespace nodes, ends
            // the load with "Not valid xml tag found".
            for (int i = 0; i < childCnt; i++)
            {
                XmlNode childNode = xmlControlNode.ChildNodes[i];
                switch (childNode.Name)
                {
                    case "FREQUENCY":
                        // Each setter gets the whole CONTROL node and looks up its own tag, so the
                        // loop order decides only which setting is applied first.
                        errorCode = SetFrequency(xmlControlNode);
                        break;
                    case "SHIFT_DIR":
                        errorCode = SetShiftDir(xmlControlNode);
                        break;
                    case "MODE":
                        errorCode = SetMode(xmlControlNode);
                        break;
                    case "POWER":
                        errorCode = SetPower(xmlControlNode);
                        break;
                    default:
                        errorCode = new CyErrorCode("Not valid xml tag found");
                        break;
                }
                if (errorCode.IsNotOk)
                {
                    break;
                }
            }

            return errorCode;
        }

        /// <summary>
        /// Each call builds a new ControlsDVKProg1 from the current form, stores it in m_form and
        /// wires the handler to the new instance's controls, since the constructor's subscriptions
        /// belong to the previous one. The returned SPI panel is part of that new form.
        /// </summary>
        public override Control GetControl()
        {
            m_form = new ControlsDVKProg1(m_form);

            EventHandler OnControlChangedHandler = Handler_OnControlChanged;
            m_form.cbFreq.SelectedIndexChanged += OnControlChangedHandler;
            m_form.rbMSB.CheckedChanged += OnControlChangedHandler;
            m_form.rbLSB.CheckedChanged += OnControlChangedHandler;
            m_form.rbMode00.CheckedChanged += OnControlChangedHandler;
            m_form.rbMode01.CheckedChanged += OnControlChangedHandler;
            m_form.rbMode02.CheckedChanged += OnControlChangedHandler;
            m_form.rbMode03.CheckedChanged += OnControlChangedHandler;
            m_form.rbInt_SPI.CheckedChanged += OnControlChangedHandler;
            m_form.rbExt_SPI.CheckedChanged += OnControlChangedHandler;

            return m_form.ctrl_DVKProg1_SPI;
        }

        /// <summary>
        /// Turns every control event into the base class notification without inspecting sender, so
        /// listeners learn that something changed but not what.
        /// </summary>
        private void Handler_OnControlChanged(object sender, EventArgs e)
        {
            Fire_OnControlChanged();
        }

        #endregion
    }
}
