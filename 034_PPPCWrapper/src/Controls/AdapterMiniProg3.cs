/*
 * Two adapters connect one MiniProg3 settings form to XML, one for the SWD protocol and one for
 * SWV. GetData reads the selected clock, connector, acquire or SWV mode and supply voltage, and
 * writes them into a CONTROL document that holds three strings per setting. SetData reads such a
 * document back and sets the matching controls. Every watched control raises its change events
 * through one handler, which can refuse a switch to 5.0 V after asking the port manager's
 * over-voltage check, and otherwise calls Fire_OnControlChanged. GetControl replaces the form with
 * a new instance and must subscribe the handler again on that instance.
 */
using PP_Accessor;
using PP_PC_Wrapper.Controls;
using System;
using System.Linq;
using System.Xml;

using System.Windows.Forms;

namespace PP_PC_Wrapper.Controls
{
    /// <summary>
    /// SWD adapter. PortType "MiniProg3" and CyTP_SWD become the PORT_TYPE and PROTOCOL attributes
    /// of every document GetData builds, and all reads and writes go through the _SWD controls of
    /// m_form.
    /// </summary>
    public class AdapterMiniProg3SWD : AdapterBase
    {
        #region Memebers

        /// <summary>
        /// The form whose controls hold all settings state. GetControl replaces it, so every method
        /// works on whichever instance is current at the time of the call.
        /// </summary>
        private ControlsMiniProg3 m_form;
        /// <summary>
        /// Holds the sender of the most recent change event, and is used to restore the earlier
        /// voltage when 5.0 V is refused. It is assigned on every event, so after a clock combo
        /// change it holds null, because the combo box is not a RadioButton.
        /// </summary>
        private RadioButton m_lastCheckedVoltageRb;

        #endregion

        #region Constructor(s)

        public AdapterMiniProg3SWD(ControlsMiniProg3 form)
        {
            this.PortType = "MiniProg3";
            this.Protocol = CyTransferProtocol.CyTP_SWD;
            this.m_form = form;

            // A single delegate is subscribed to the clock combo and to all ten SWD radio buttons,
            // so every user edit goes through Handler_OnControlChanged.
            EventHandler onControlChangedHandler = new EventHandler(Handler_OnControlChanged);
            m_form.cbClkSpeed_SWD.SelectedIndexChanged += onControlChangedHandler;
            m_form.rb5p_SWD.CheckedChanged += onControlChangedHandler;
            m_form.rb10p_SWD.CheckedChanged += onControlChangedHandler;
            m_form.rbReset_SWD.CheckedChanged += onControlChangedHandler;
            m_form.rbSoftReset_SWD.CheckedChanged += onControlChangedHandler;
            m_form.rbPowerCycle_SWD.CheckedChanged += onControlChangedHandler;
            m_form.rb50V_SWD.CheckedChanged += onControlChangedHandler;
            m_form.rb25V_SWD.CheckedChanged += onControlChangedHandler;
            m_form.rb33V_SWD.CheckedChanged += onControlChangedHandler;
            m_form.rb18V_SWD.CheckedChanged += onControlChangedHandler;
            m_form.rbExt_SWD.CheckedChanged += onControlChangedHandler;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Maps a saved PH frequency in Hz to a clock combo item by fixed position: the thirteen
        /// strings from "24000000" down to "200000" pair with Items[0] through Items[12]. Example:
        /// "12000000" yields the text of Items[2]. Any other string, including one with different
        /// formatting such as "12000000.0", returns an error and leaves guiValue empty. The order
        /// must stay in step with GetFrequencyValues and with the item order in the combo box.
        /// </summary>
        private CyErrorCode ConvertPhFreqToHw(string phValue, out string guiValue)
        {
            CyErrorCode errorCode = CyErrorCode.OK;
            guiValue = "";
            if ("24000000" == phValue)
            {
                guiValue = m_form.cbClkSpeed_SWD.Items[0].ToString();
            }
            else if ("16000000" == phValue)
            {
                guiValue = m_form.cbClkSpeed_SWD.Items[1].ToString();
            }
            else if ("12000000" == phValue)
            {
                guiValue = m_form.cbClkSpeed_SWD.Items[2].ToString();
            }
            else if ("8000000" == phValue)
            {
                guiValue = m_form.cbClkSpeed_SWD.Items[3].ToString();
            }
            else if ("6000000" == phValue)
            {
                guiValue = m_form.cbClkSpeed_SWD.Items[4].ToString();
            }
            else if ("4000000" == phValue)
            {
                guiValue = m_form.cbClkSpeed_SWD.Items[5].ToString();
            }
            else if ("3200000" == phValue)
            {
                guiValue = m_form.cbClkSpeed_SWD.Items[6].ToString();
            }
            else if ("3000000" == phValue)
            {
                guiValue = m_form.cbClkSpeed_SWD.Items[7].ToString();
            }
            else if ("1600000" == phValue)
            {
                guiValue = m_form.cbClkSpeed_SWD.Items[8].ToString();
            }
            else if ("1500000" == phValue)
            {
                guiValue = m_form.cbClkSpeed_SWD.Items[9].ToString();
            }
            else if ("800000" == phValue)
            {
                guiValue = m_form.cbClkSpeed_SWD.Items[10].ToString();
            }
            else if ("400000" == phValue)
            {
                guiValue = m_form.cbClkSpeed_SWD.Items[11].ToString();
            }
            else if ("200000" == phValue)
            {
                guiValue = m_form.cbClkSpeed_SWD.Items[12].ToString();
            }
            else
            {
                // This is the only failure path. SetFrequency sees IsNotOk and returns before it
                // writes to the combo.
                errorCode = new CyErrorCode("Incorrect frequency value found");
            }

            return errorCode;
        }

        /// <summary>
        /// The reverse mapping. It finds the item position whose text equals the combo text, then
        /// returns that position's hardware code and Hz string. Example: text equal to Items[2]
        /// gives hwValue "84" and phValue "12000000", and ConvertPhFreqToHw("12000000") returns
        /// Items[2] again, so saving and then loading restores the same choice.
        /// </summary>
        private void GetFrequencyValues(out string guiValue, out string hwValue, out string phValue)
        {
            // guiValue is the raw combo text, so it is written out even when it matches none of
            // the items.
            guiValue = m_form.cbClkSpeed_SWD.Text;
            if (m_form.cbClkSpeed_SWD.Items[0].ToString() == guiValue)
            {
                hwValue = "04";
                phValue = "24000000";
            }
            else if (m_form.cbClkSpeed_SWD.Items[1].ToString() == guiValue)
            {
                hwValue = "10";
                phValue = "16000000";
            }
            else if (m_form.cbClkSpeed_SWD.Items[2].ToString() == guiValue)
            {
                hwValue = "84";
                phValue = "12000000";
            }
            else if (m_form.cbClkSpeed_SWD.Items[3].ToString() == guiValue)
            {
                hwValue = "90";
                phValue = "8000000";
            }
            else if (m_form.cbClkSpeed_SWD.Items[4].ToString() == guiValue)
            {
                hwValue = "60";
                phValue = "6000000";
            }
            else if (m_form.cbClkSpeed_SWD.Items[5].ToString() == guiValue)
            {
                hwValue = "91";
                phValue = "4000000";
            }
            else if (m_form.cbClkSpeed_SWD.Items[6].ToString() == guiValue)
            {
                hwValue = "18";
                phValue = "3200000";
            }
            else if (m_form.cbClkSpeed_SWD.Items[7].ToString() == guiValue)
            {
                hwValue = "E0";
                phValue = "3000000";
            }
            else if (m_form.cbClkSpeed_SWD.Items[8].ToString() == guiValue)
            {
                hwValue = "98";
                phValue = "1600000";
            }
            else if (m_form.cbClkSpeed_SWD.Items[9].ToString() == guiValue)
            {
                hwValue = "C0";
                phValue = "1500000";
            }
            else if (m_form.cbClkSpeed_SWD.Items[10].ToString() == guiValue)
            {
                hwValue = "99";
                phValue = "800000";
            }
            else if (m_form.cbClkSpeed_SWD.Items[11].ToString() == guiValue)
            {
                hwValue = "1A";
                phValue = "400000";
            }
            else if (m_form.cbClkSpeed_SWD.Items[12].ToString() == guiValue)
            {
                hwValue = "9A";
                phValue = "200000";
            }
            else
            {
                // Text that matches no item falls back to the same pair as Items[7], "E0" and
                // "3000000", while guiValue still carries the unmatched text.
                hwValue = "E0";
                phValue = "3000000";
            }
        }

        /// <summary>
        /// The 10-pin values are reported whenever the 5-pin button is not checked, even when
        /// neither button is checked. The PH value is the button's Tag, and SetConnector compares
        /// against the same Tags on load, so the Tags define the strings stored in the file.
        /// </summary>
        private void GetConnectorValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rb5p_SWD.Checked)
            {
                guiValue = m_form.rb5p_SWD.Text;
                hwValue = "00";
                phValue = m_form.rb5p_SWD.Tag.ToString();
            }
            else
            {
                guiValue = m_form.rb10p_SWD.Text;
                hwValue = "01";
                phValue = m_form.rb10p_SWD.Tag.ToString();
            }
        }

        /// <summary>
        /// The buttons are tested in the order Reset, then SoftReset. Any other state reports power
        /// cycle, and the HW strings are fixed words rather than codes.
        /// </summary>
        private void GetAcquireModeValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rbReset_SWD.Checked)
            {
                guiValue = m_form.rbReset_SWD.Text;
                hwValue = "Reset";
                phValue = m_form.rbReset_SWD.Tag.ToString();
            }
            else if (m_form.rbSoftReset_SWD.Checked)
            {
                guiValue = m_form.rbSoftReset_SWD.Text;
                hwValue = "SoftReset";
                phValue = m_form.rbSoftReset_SWD.Tag.ToString();
            }
            else
            {
                guiValue = m_form.rbPowerCycle_SWD.Text;
                hwValue = "Power";
                phValue = m_form.rbPowerCycle_SWD.Tag.ToString();
            }
        }

        /// <summary>
        /// The buttons are tested in the order 5.0, 3.3, 1.8, 2.5, Ext. When none is checked, the
        /// 5.0 V values are reported, so the saved POWER element always names a voltage.
        /// </summary>
        private void GetPowerValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rb50V_SWD.Checked)
            {
                guiValue = m_form.rb50V_SWD.Text;
                hwValue = "5.0";
                phValue = m_form.rb50V_SWD.Tag.ToString();
            }
            else if (m_form.rb33V_SWD.Checked)
            {
                guiValue = m_form.rb33V_SWD.Text;
                hwValue = "3.3";
                phValue = m_form.rb33V_SWD.Tag.ToString();
            }
            else if (m_form.rb18V_SWD.Checked)
            {
                guiValue = m_form.rb18V_SWD.Text;
                hwValue = "1.8";
                phValue = m_form.rb18V_SWD.Tag.ToString();
            }
            else if (m_form.rb25V_SWD.Checked)
            {
                guiValue = m_form.rb25V_SWD.Text;
                hwValue = "2.5";
                phValue = m_form.rb25V_SWD.Tag.ToString();
            }
            else if (m_form.rbExt_SWD.Checked)
            {
                guiValue = m_form.rbExt_SWD.Text;
                hwValue = "Ext";
                phValue = m_form.rbExt_SWD.Tag.ToString();
            }
            else
            {
                guiValue = m_form.rb50V_SWD.Text;
                hwValue = "5.0";
                phValue = m_form.rb50V_SWD.Tag.ToString();
            }
        }

        /// <summary>
        /// Looks up the first FREQUENCY element under the CONTROL node itself. It rejects a missing
        /// element or one with no attributes, then reads PH_Value by name and converts it through
        /// the fixed table.
        /// </summary>
        private CyErrorCode SetFrequency(XmlNode controlNode)
        {
            XmlNodeList nodeList = controlNode.SelectNodes("FREQUENCY");
            if (null == nodeList || nodeList.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            XmlNode node = nodeList[0];
            if (null == node.Attributes || node.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            string guiValue;
            CyErrorCode errorCode = ConvertPhFreqToHw(node.Attributes["PH_Value"].Value, out guiValue);
            if (errorCode.IsNotOk)
                return errorCode;

            // Setting Text to an item's text selects that item. This can raise
            // SelectedIndexChanged, so the change handler may run during a load.
            m_form.cbClkSpeed_SWD.Text = guiValue;

            return CyErrorCode.OK;
        }

        /// <summary>
        /// Compares PH_Value with the two connector Tags, case-sensitive. Checking a button raises
        /// CheckedChanged, so the change handler also runs while a file is applied.
        /// </summary>
        private CyErrorCode SetConnector(XmlNode controlNode)
        {
            XmlNodeList nodeList = controlNode.SelectNodes("CONNECTOR");
            if (null == nodeList || nodeList.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            XmlNode node = nodeList[0];
            if (null == node.Attributes || node.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            string phValue = node.Attributes["PH_Value"].Value;
            if (phValue == m_form.rb5p_SWD.Tag.ToString())
                m_form.rb5p_SWD.Checked = true;
            else if (phValue == m_form.rb10p_SWD.Tag.ToString())
                m_form.rb10p_SWD.Checked = true;
            else
                return new CyErrorCode("Not valid connector attribute value");

            return CyErrorCode.OK;
        }

        /// <summary>
        /// Both sides are upper-cased, so "reset" and "RESET" match the same Tag. A saved soft
        /// reset falls back to Reset when the soft reset button is disabled on this form, and that
        /// fallback still returns OK.
        /// </summary>
        private CyErrorCode SetAcquireMode(XmlNode controlNode)
        {
            XmlNodeList nodeList = controlNode.SelectNodes("ACQUIRE_MODE");
            if (null == nodeList || nodeList.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            XmlNode node = nodeList[0];
            if (null == node.Attributes || node.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            string phValue = node.Attributes["PH_Value"].Value.ToUpper();
            if (phValue == m_form.rbReset_SWD.Tag.ToString().ToUpper())
                m_form.rbReset_SWD.Checked = true;
            else if (phValue == m_form.rbSoftReset_SWD.Tag.ToString().ToUpper())
            {
                // The fallback depends on the Enabled state at load time, so the same file can
                // select different modes on different forms.
                if (m_form.rbSoftReset_SWD.Enabled)
                    m_form.rbSoftReset_SWD.Checked = true;
                else
                    m_form.rbReset_SWD.Checked = true;
            }
            else if (phValue == m_form.rbPowerCycle_SWD.Tag.ToString().ToUpper())
                m_form.rbPowerCycle_SWD.Checked = true;
            else
                return new CyErrorCode("Not valid acquire mode attribute value");

            return CyErrorCode.OK;
        }

        /// <summary>
        /// Matches PH_Value exactly against each voltage Tag. Selecting 5.0 V here goes through the
        /// CheckedChanged handler, which may run the over-voltage check and switch back to the
        /// earlier button while still returning OK from this method.
        /// </summary>
        private CyErrorCode SetPower(XmlNode controlNode)
        {
            XmlNodeList nodeList = controlNode.SelectNodes("POWER");
            if (null == nodeList || nodeList.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            XmlNode node = nodeList[0];
            if (null == node.Attributes || node.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            string phValue = node.Attributes["PH_Value"].Value;
            if (phValue == m_form.rb50V_SWD.Tag.ToString())
                m_form.rb50V_SWD.Checked = true;
            else if (phValue == m_form.rb33V_SWD.Tag.ToString())
                m_form.rb33V_SWD.Checked = true;
            else if (phValue == m_form.rb18V_SWD.Tag.ToString())
                m_form.rb18V_SWD.Checked = true;
            else if (phValue == m_form.rb25V_SWD.Tag.ToString())
                m_form.rb25V_SWD.Checked = true;
            else if (phValue == m_form.rbExt_SWD.Tag.ToString())
                m_form.rbExt_SWD.Checked = true;
            else
                return new CyErrorCode("Not valid power attribute value");

            return CyErrorCode.OK;
        }

        #endregion

        #region IDataWindow Members

        /// <summary>
        /// Builds a new document. Its root is CONTROL with PORT_TYPE and PROTOCOL, followed by
        /// FREQUENCY, CONNECTOR, ACQUIRE_MODE and POWER in that order. Each child carries GUI_Value
        /// (control text), HW_Value (fixed code) and PH_Value (Tag or Hz string), and SetData
        /// accepts this shape back.
        /// </summary>
        public override XmlDocument GetData()
        {
            // For save to file options
            string guiValue;
            string hwValue;
            string phValue;

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.AppendChild(xmldoc.CreateElement("", "CONTROL", "")); //the main control node

            // In a new document with no declaration, LastChild is the CONTROL element just
            // appended.
            XmlNode node = xmldoc.LastChild;
            XmlAttributeCollection objAttrColl = node.Attributes;
			
			if (objAttrColl != null)
            {
                // Values are assigned by index right after each Append. This works because the new
                // element starts with no attributes, so indexes 0 and 1 are the attributes just
                // added.
                objAttrColl.Append(xmldoc.CreateAttribute("PORT_TYPE"));
                objAttrColl[0].Value = this.PortType;
                objAttrColl.Append(xmldoc.CreateAttribute("PROTOCOL"));
                objAttrColl[1].Value = this.Protocol.ToString();
            }

            node.AppendChild(xmldoc.CreateElement("", "FREQUENCY", ""));

            // node now points at FREQUENCY. Later sections climb back through ParentNode to add
            // siblings under CONTROL.
            node = node.LastChild;

            // The three out variables are reused for every section, and each Get...Values call
            // overwrites all three.
            GetFrequencyValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection attrCol = node.Attributes;
			
			if (attrCol != null)
            {
                attrCol.Append(xmldoc.CreateAttribute("GUI_Value"));
                attrCol[0].Value = guiValue;
                attrCol.Append(xmldoc.CreateAttribute("HW_Value"));
                attrCol[1].Value = hwValue;
                attrCol.Append(xmldoc.CreateAttribute("PH_Value"));
                attrCol[2].Value = phValue;
            }

            // Appended nodes go last, so ParentNode.LastChild on the following line is the
            // CONNECTOR element just added.
            node.ParentNode.AppendChild(xmldoc.CreateElement("", "CONNECTOR", ""));

            node = node.ParentNode.LastChild;

            GetConnectorValues(out guiValue, out hwValue, out phValue);
            attrCol = node.Attributes;
			
			if (attrCol != null)
            {
                attrCol.Append(xmldoc.CreateAttribute("GUI_Value"));
                attrCol[0].Value = guiValue;
                attrCol.Append(xmldoc.CreateAttribute("HW_Value"));
                attrCol[1].Value = hwValue;
                attrCol.Append(xmldoc.CreateAttribute("PH_Value"));
                attrCol[2].Value = phValue;
            }

            // The same append-then-step pattern adds ACQUIRE_MODE as the third child.
            node.ParentNode.AppendChild(xmldoc.CreateElement("", "ACQUIRE_MODE", ""));

            node = node.ParentNode.LastChild;

            GetAcquireModeValues(out guiValue, out hwValue, out phValue);
            attrCol = node.Attributes;
			
			if (attrCol != null)
            {
                attrCol.Append(xmldoc.CreateAttribute("GUI_Value"));
                attrCol[0].Value = guiValue;
                attrCol.Append(xmldoc.CreateAttribute("HW_Value"));
                attrCol[1].Value = hwValue;
                attrCol.Append(xmldoc.CreateAttribute("PH_Value"));
                attrCol[2].Value = phValue;
            }

            // POWER is the fourth and last child, giving the order SetData walks.
            node.ParentNode.AppendChild(xmldoc.CreateElement("", "POWER", ""));

            node = node.ParentNode.LastChild;

            GetPowerValues(out guiValue, out hwValue, out phValue);
            attrCol = node.Attributes;
			
			if (attrCol != null)
            {
                attrCol.Append(xmldoc.CreateAttribute("GUI_Value"));
                attrCol[0].Value = guiValue;
                attrCol.Append(xmldoc.CreateAttribute("HW_Value"));
                attrCol[1].Value = hwValue;
                attrCol.Append(xmldoc.CreateAttribute("PH_Value"));
                attrCol[2].Value = phValue;
            }

            return xmldoc;
        }

        /// <summary>
        /// Applies a document shaped like GetData's output. ChildNodes[0] must be the CONTROL
        /// element with at least one child; if an XML declaration comes first, ChildNodes[0] is the
        /// declaration, which has no children, and the call returns an error. Children are visited
        /// in document order, and the first error ends the loop with the earlier settings already
        /// applied. MODE is not a known name here, so a document saved by the SWV adapter stops at
        /// its MODE element.
        /// </summary>
        public override CyErrorCode SetData(XmlDocument xmldoc)
        {
            // FAIL is only a starting value. childNum is at least one past the check above, so the
            // loop always replaces it.
            CyErrorCode errorCode = CyErrorCode.FAIL;

            if (xmldoc.ChildNodes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            int childNum = xmldoc.ChildNodes[0].ChildNodes.Count;
            if (childNum <= 0)
                return new CyErrorCode("Incorrect xml structure");

            XmlNode controlNode = xmldoc.ChildNodes[0];
            for (int i = 0; i < childNum; i++)
            {
                XmlNode node = controlNode.ChildNodes[i];
                switch (node.Name)
                {
                    case "FREQUENCY":
                        // Each setter receives the CONTROL node rather than this child and looks
                        // up its element by name, so a repeated FREQUENCY element applies the
                        // first FREQUENCY again.
                        errorCode = SetFrequency(controlNode);
                        break;
                    case "CONNECTOR":
                        errorCode = SetConnector(controlNode);
                        break;
                    case "ACQUIRE_MODE":
                        errorCode = SetAcquireMode(controlNode);
                        break;
                    case "POWER":
                        errorCode = SetPower(controlNode);
                        break;
                    default:
                        // An unexpected element name ends the load with this error, even if it
                        // comes after valid sections.
                        errorCode = new CyErrorCode("Not valid xml tag found");
                        break;
                }

                if (errorCode.IsNotOk)
                    break;
            }

            return errorCode;
        }

        /// <summary>
        /// Builds a new ControlsMiniProg3 from the current one and stores it in m_form before
        /// subscribing, because the constructor's subscriptions belong to the earlier instance. It
        /// returns the SWD panel, and from then on GetData and SetData read and write the new
        /// form's controls.
        /// </summary>
        public override Control GetControl()
        {
            m_form = new ControlsMiniProg3(m_form);

            EventHandler onControlChangedHandler = new EventHandler(Handler_OnControlChanged);
            m_form.cbClkSpeed_SWD.SelectedIndexChanged += onControlChangedHandler;
            m_form.rb5p_SWD.CheckedChanged += onControlChangedHandler;
            m_form.rb10p_SWD.CheckedChanged += onControlChangedHandler;
            m_form.rbReset_SWD.CheckedChanged += onControlChangedHandler;
            m_form.rbSoftReset_SWD.CheckedChanged += onControlChangedHandler;
            m_form.rbPowerCycle_SWD.CheckedChanged += onControlChangedHandler;
            m_form.rb50V_SWD.CheckedChanged += onControlChangedHandler;
            m_form.rb25V_SWD.CheckedChanged += onControlChangedHandler;
            m_form.rb33V_SWD.CheckedChanged += onControlChangedHandler;
            m_form.rb18V_SWD.CheckedChanged += onControlChangedHandler;
            m_form.rbExt_SWD.CheckedChanged += onControlChangedHandler;

            return m_form.ctrl_MP3_SWD;
        }

        /// <summary>
        /// One handler serves all watched controls. Only a visible, newly checked 5.0 V button can
        /// be refused: CheckOverVoltage(true) is called, and if the result is not OK, the
        /// previously recorded button is checked again and no change is reported. Uncheck events,
        /// the combo box and all other buttons go straight to Fire_OnControlChanged.
        /// </summary>
        private void Handler_OnControlChanged(object sender, EventArgs e)
        {
            bool isNewValueAccepted = true;

            RadioButton currentRadioButton = sender as RadioButton;

            // A switch between radio buttons raises CheckedChanged twice, once for the button
            // losing the check and once for the button gaining it. Only the gaining event reaches
            // the voltage test.
            if (null != currentRadioButton && currentRadioButton.Visible && currentRadioButton.Checked)
            {
                if (currentRadioButton == m_form.rb50V_SWD)
                {
                   CyErrorCode result = CyPortManager.CheckOverVoltage(true);
                   if (result.IsNotOk)
                   {
                       isNewValueAccepted = false;
                       // Checking the earlier button again raises its own CheckedChanged, so this
                       // handler runs again, nested, before this call returns.
                       m_lastCheckedVoltageRb.Checked = true;
                   }
                }
            }

            // The field is updated only after the test, so during the 5.0 V check it still names
            // the previous sender. Example: moving from 3.3 V to 5.0 V raises "3.3 V unchecked"
            // first, which stores the 3.3 V button, then "5.0 V checked"; a refused check then
            // checks 3.3 V again.
            m_lastCheckedVoltageRb = currentRadioButton;

            // Only changes that were not refused are reported through Fire_OnControlChanged.
            if (isNewValueAccepted)
                Fire_OnControlChanged();
        }
        #endregion
    }

    /// <summary>
    /// SWV adapter. It follows the same layout, with protocol CyTP_SWV and the _SWV controls. A
    /// MODE section (TX8 or Manchester) replaces ACQUIRE_MODE, and the clock items hold the
    /// frequency number itself instead of a fixed position table.
    /// </summary>
    public class AdapterMiniProg3SWV : AdapterBase
    {
        #region Memebers

        /// <summary>
        /// The form whose _SWV controls hold this adapter's state. GetControl replaces it with a
        /// new instance.
        /// </summary>
        private ControlsMiniProg3 m_form;
        /// <summary>
        /// Holds the sender of the latest change event. It is null after a clock combo change, and
        /// is used to undo a refused 5.0 V selection.
        /// </summary>
        private RadioButton m_lastCheckedVoltageRb;

        #endregion

        #region Constructor(s)

        public AdapterMiniProg3SWV(ControlsMiniProg3 form)
        {
            this.PortType = "MiniProg3";
            this.Protocol = CyTransferProtocol.CyTP_SWV;
            this.m_form = form;

            // Subscribes one delegate to the clock combo and all nine SWV radio buttons.
            EventHandler onControlChangedHandler = new EventHandler(Handler_OnControlChanged);
            m_form.cbClkSpeed_SWV.SelectedIndexChanged += onControlChangedHandler;
            m_form.rb5p_SWV.CheckedChanged += onControlChangedHandler;
            m_form.rb10p_SWV.CheckedChanged += onControlChangedHandler;
            m_form.rbTX8_SWV.CheckedChanged += onControlChangedHandler;
            m_form.rbManchester_SWV.CheckedChanged += onControlChangedHandler;
            m_form.rb50V_SWV.CheckedChanged += onControlChangedHandler;
            m_form.rb25V_SWV.CheckedChanged += onControlChangedHandler;
            m_form.rb33V_SWV.CheckedChanged += onControlChangedHandler;
            m_form.rb18V_SWV.CheckedChanged += onControlChangedHandler;
            m_form.rbExt_SWV.CheckedChanged += onControlChangedHandler;
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Returns the text of the first combo item that equals the saved PH value exactly; if none
        /// matches, it returns an error with guiValue empty. Example: PH "1000" finds an item
        /// "1000". Because GetFrequencyValues saves val.ToString(), an item text such as "01000"
        /// would be saved as "1000" and then not be found on load.
        /// </summary>
        private CyErrorCode ConvertPhFreqToHw(string phValue, out string guiValue)
        {
            guiValue = "";
            for (int i = 0; i < m_form.cbClkSpeed_SWV.Items.Count; i++)
            {
                if (m_form.cbClkSpeed_SWV.Items[i].ToString() == phValue)
                {
                    guiValue = m_form.cbClkSpeed_SWV.Items[i].ToString();
                    return CyErrorCode.OK;
                }
            }

            return new CyErrorCode("Incorrect frequency parameter specified.");
        }

        /// <summary>
        /// Parses the combo text with Int32.Parse, so the text must be a plain decimal integer;
        /// empty or non-numeric text throws FormatException. HW is lowercase hex with no prefix and
        /// PH is decimal again. Example: "1000" gives hwValue "3e8" and phValue "1000".
        /// </summary>
        private void GetFrequencyValues(out string guiValue, out string hwValue, out string phValue)
        {
            guiValue = m_form.cbClkSpeed_SWV.Text;

            int val = Int32.Parse(m_form.cbClkSpeed_SWV.Text);
            hwValue = Convert.ToString(val, 16);
            phValue = val.ToString();
        }

        /// <summary>
        /// As in SWD: 10-pin values whenever the 5-pin button is unchecked, with each PH string
        /// taken from the button Tag.
        /// </summary>
        private void GetConnectorValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rb5p_SWV.Checked)
            {
                guiValue = m_form.rb5p_SWV.Text;
                hwValue = "00";
                phValue = m_form.rb5p_SWV.Tag.ToString();
            }
            else
            {
                guiValue = m_form.rb10p_SWV.Text;
                hwValue = "01";
                phValue = m_form.rb10p_SWV.Tag.ToString();
            }
        }

        /// <summary>
        /// TX8 gives HW "01". Anything else reports Manchester with "02", even when neither button
        /// is checked.
        /// </summary>
        private void GetModeValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rbTX8_SWV.Checked)
            {
                guiValue = m_form.rbTX8_SWV.Text;
                hwValue = "01";
                phValue = m_form.rbTX8_SWV.Tag.ToString();
            }
            else
            {
                guiValue = m_form.rbManchester_SWV.Text;
                hwValue = "02";
                phValue = m_form.rbManchester_SWV.Tag.ToString();
            }
        }

        /// <summary>
        /// Same order and 5.0 V default as the SWD version, so POWER always names a voltage.
        /// </summary>
        private void GetPowerValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rb50V_SWV.Checked)
            {
                guiValue = m_form.rb50V_SWV.Text;
                hwValue = "5.0";
                phValue = m_form.rb50V_SWV.Tag.ToString();
            }
            else if (m_form.rb33V_SWV.Checked)
            {
                guiValue = m_form.rb33V_SWV.Text;
                hwValue = "3.3";
                phValue = m_form.rb33V_SWV.Tag.ToString();
            }
            else if (m_form.rb18V_SWV.Checked)
            {
                guiValue = m_form.rb18V_SWV.Text;
                hwValue = "1.8";
                phValue = m_form.rb18V_SWV.Tag.ToString();
            }
            else if (m_form.rb25V_SWV.Checked)
            {
                guiValue = m_form.rb25V_SWV.Text;
                hwValue = "2.5";
                phValue = m_form.rb25V_SWV.Tag.ToString();
            }
            else if (m_form.rbExt_SWV.Checked)
            {
                guiValue = m_form.rbExt_SWV.Text;
                hwValue = "Ext";
                phValue = m_form.rbExt_SWV.Tag.ToString();
            }
            else
            {
                guiValue = m_form.rb50V_SWV.Text;
                hwValue = "5.0";
                phValue = m_form.rb50V_SWV.Tag.ToString();
            }
        }

        /// <summary>
        /// Same lookup as SWD, but the PH value is checked against the combo's own item texts
        /// instead of a fixed table.
        /// </summary>
        private CyErrorCode SetFrequency(XmlNode controlNode)
        {
            XmlNodeList nodeList = controlNode.SelectNodes("FREQUENCY");
            if (null == nodeList || nodeList.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            XmlNode node = nodeList[0];
            if (null == node.Attributes || node.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            string guiValue;
            CyErrorCode errorCode = ConvertPhFreqToHw(node.Attributes["PH_Value"].Value, out guiValue);
            if (errorCode.IsNotOk)
                return errorCode;

            // Setting Text to a matching item selects it, which can run the change handler during
            // the load.
            m_form.cbClkSpeed_SWV.Text = guiValue;

            return CyErrorCode.OK;
        }

        /// <summary>
        /// Case-sensitive match of PH_Value against the two connector Tags.
        /// </summary>
        private CyErrorCode SetConnector(XmlNode controlNode)
        {
            XmlNodeList nodeList = controlNode.SelectNodes("CONNECTOR");
            if (null == nodeList || nodeList.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            XmlNode node = nodeList[0];
            if (null == node.Attributes || node.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            string phValue = node.Attributes["PH_Value"].Value;
            if (phValue == m_form.rb5p_SWV.Tag.ToString())
                m_form.rb5p_SWV.Checked = true;
            else if (phValue == m_form.rb10p_SWV.Tag.ToString())
                m_form.rb10p_SWV.Checked = true;
            else
                return new CyErrorCode("Not valid connector attribute value");

            return CyErrorCode.OK;
        }

        /// <summary>
        /// Mode load upper-cases both sides like the SWD acquire mode. It has no fallback based on
        /// the Enabled state, and any other value is an error.
        /// </summary>
        private CyErrorCode SetMode(XmlNode controlNode)
        {
            XmlNodeList nodeList = controlNode.SelectNodes("MODE");
            if (null == nodeList || nodeList.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            XmlNode node = nodeList[0];
            if (null == node.Attributes || node.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            string phValue = node.Attributes["PH_Value"].Value.ToUpper();
            if (phValue == m_form.rbTX8_SWV.Tag.ToString().ToUpper())
                m_form.rbTX8_SWV.Checked = true;
            else if (phValue == m_form.rbManchester_SWV.Tag.ToString().ToUpper())
                m_form.rbManchester_SWV.Checked = true;
            else
                return new CyErrorCode("Not valid mode attribute value");

            return CyErrorCode.OK;
        }

        /// <summary>
        /// Exact match against each voltage Tag. Choosing 5.0 V here can still be refused by the
        /// handler's over-voltage check.
        /// </summary>
        private CyErrorCode SetPower(XmlNode controlNode)
        {
            XmlNodeList nodeList = controlNode.SelectNodes("POWER");
            if (null == nodeList || nodeList.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            XmlNode node = nodeList[0];
            if (null == node.Attributes || node.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            string phValue = node.Attributes["PH_Value"].Value;
            if (phValue == m_form.rb50V_SWV.Tag.ToString())
                m_form.rb50V_SWV.Checked = true;
            else if (phValue == m_form.rb33V_SWV.Tag.ToString())
                m_form.rb33V_SWV.Checked = true;
            else if (phValue == m_form.rb18V_SWV.Tag.ToString())
                m_form.rb18V_SWV.Checked = true;
            else if (phValue == m_form.rb25V_SWV.Tag.ToString())
                m_form.rb25V_SWV.Checked = true;
            else if (phValue == m_form.rbExt_SWV.Tag.ToString())
                m_form.rbExt_SWV.Checked = true;
            else
                return new CyErrorCode("Not valid power attribute value");

            return CyErrorCode.OK;
        }
        #endregion

        #region IDataWindow Members

        /// <summary>
        /// Same document shape as the SWD version, with MODE as the third child and the CyTP_SWV
        /// protocol in the root attributes.
        /// </summary>
        public override XmlDocument GetData()
        {
            // For save to file options
            string guiValue;
            string hwValue;
            string phValue;

            XmlDocument xmldoc = new XmlDocument();
            // Root element that SetData expects as the document's first child.
            xmldoc.AppendChild(xmldoc.CreateElement("", "CONTROL", "")); //the main control node

            XmlNode node = xmldoc.LastChild;
            XmlAttributeCollection objAttrColl = node.Attributes;
			
			if (objAttrColl != null)
            {
                objAttrColl.Append(xmldoc.CreateAttribute("PORT_TYPE"));
                objAttrColl[0].Value = this.PortType;
                objAttrColl.Append(xmldoc.CreateAttribute("PROTOCOL"));
                objAttrColl[1].Value = this.Protocol.ToString();
            }

            node.AppendChild(xmldoc.CreateElement("", "FREQUENCY", ""));

            node = node.LastChild;

            // The frequency values come from parsing the combo text, so this call throws if that
            // text is not an integer.
            GetFrequencyValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection attrCol = node.Attributes;
			
			if (attrCol != null)
            {
                attrCol.Append(xmldoc.CreateAttribute("GUI_Value"));
                attrCol[0].Value = guiValue;
                attrCol.Append(xmldoc.CreateAttribute("HW_Value"));
                attrCol[1].Value = hwValue;
                attrCol.Append(xmldoc.CreateAttribute("PH_Value"));
                attrCol[2].Value = phValue;
            }

            node.ParentNode.AppendChild(xmldoc.CreateElement("", "CONNECTOR", ""));

            node = node.ParentNode.LastChild;

            GetConnectorValues(out guiValue, out hwValue, out phValue);
            attrCol = node.Attributes;
			
			if (attrCol != null)
            {
                attrCol.Append(xmldoc.CreateAttribute("GUI_Value"));
                attrCol[0].Value = guiValue;
                attrCol.Append(xmldoc.CreateAttribute("HW_Value"));
                attrCol[1].Value = hwValue;
                attrCol.Append(xmldoc.CreateAttribute("PH_Value"));
                attrCol[2].Value = phValue;
            }

            // MODE takes the third position, where the SWD document has ACQUIRE_MODE.
            node.ParentNode.AppendChild(xmldoc.CreateElement("", "MODE", ""));

            node = node.ParentNode.LastChild;

            GetModeValues(out guiValue, out hwValue, out phValue);
            attrCol = node.Attributes;
			
			if (attrCol != null)
            {
                attrCol.Append(xmldoc.CreateAttribute("GUI_Value"));
                attrCol[0].Value = guiValue;
                attrCol.Append(xmldoc.CreateAttribute("HW_Value"));
                attrCol[1].Value = hwValue;
                attrCol.Append(xmldoc.CreateAttribute("PH_Value"));
                attrCol[2].Value = phValue;
            }

            node.ParentNode.AppendChild(xmldoc.CreateElement("", "POWER", ""));

            node = node.ParentNode.LastChild;

            GetPowerValues(out guiValue, out hwValue, out phValue);
            attrCol = node.Attributes;
			
			if (attrCol != null)
            {
                attrCol.Append(xmldoc.CreateAttribute("GUI_Value"));
                attrCol[0].Value = guiValue;
                attrCol.Append(xmldoc.CreateAttribute("HW_Value"));
                attrCol[1].Value = hwValue;
                attrCol.Append(xmldoc.CreateAttribute("PH_Value"));
                attrCol[2].Value = phValue;
            }

            return xmldoc;
        }

        /// <summary>
        /// Same walk as the SWD SetData, except that MODE is accepted and ACQUIRE_MODE is unknown.
        /// A document saved by the SWD adapter applies its FREQUENCY and CONNECTOR here, then stops
        /// with an error at ACQUIRE_MODE. Its FREQUENCY can only load if one of its Hz strings
        /// equals an item text in the SWV combo.
        /// </summary>
        public override CyErrorCode SetData(XmlDocument xmldoc)
        {
            // Starting value only; with at least one child, the loop always assigns a result.
            CyErrorCode errorCode = CyErrorCode.FAIL;

            if (xmldoc.ChildNodes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            int childNum = xmldoc.ChildNodes[0].ChildNodes.Count;
            if (childNum <= 0)
                return new CyErrorCode("Incorrect xml structure");

            XmlNode controlNode = xmldoc.ChildNodes[0];
            for (int i = 0; i < childNum; i++)
            {
                XmlNode node = controlNode.ChildNodes[i];
                switch (node.Name)
                {
                    case "FREQUENCY":
                        // The setter receives the CONTROL node and finds its own element by name,
                        // so a repeated element reapplies the first one.
                        errorCode = SetFrequency(controlNode);
                        break;
                    case "CONNECTOR":
                        errorCode = SetConnector(controlNode);
                        break;
                    case "MODE":
                        errorCode = SetMode(controlNode);
                        break;
                    case "POWER":
                        errorCode = SetPower(controlNode);
                        break;
                    default:
                        // Any other element name stops the load here.
                        errorCode = new CyErrorCode("Not valid xml tag found");
                        break;
                }

                if (errorCode.IsNotOk)
                    break;
            }

            return errorCode;
        }

        /// <summary>
        /// Same replacement as the SWD version. It rewires the handler on the new form's _SWV
        /// controls and returns the SWV panel.
        /// </summary>
        public override Control GetControl()
        {
            m_form = new ControlsMiniProg3(m_form);

            EventHandler onControlChangedHandler = new EventHandler(Handler_OnControlChanged);
            m_form.cbClkSpeed_SWV.SelectedIndexChanged += onControlChangedHandler;
            m_form.rb5p_SWV.CheckedChanged += onControlChangedHandler;
            m_form.rb10p_SWV.CheckedChanged += onControlChangedHandler;
            m_form.rbTX8_SWV.CheckedChanged += onControlChangedHandler;
            m_form.rbManchester_SWV.CheckedChanged += onControlChangedHandler;
            m_form.rb50V_SWV.CheckedChanged += onControlChangedHandler;
            m_form.rb25V_SWV.CheckedChanged += onControlChangedHandler;
            m_form.rb33V_SWV.CheckedChanged += onControlChangedHandler;
            m_form.rb18V_SWV.CheckedChanged += onControlChangedHandler;
            m_form.rbExt_SWV.CheckedChanged += onControlChangedHandler;

            return m_form.ctrl_MP3_SWV;
        }

        /// <summary>
        /// Same logic as the SWD handler, guarding rb50V_SWV. A refused 5.0 V check restores the
        /// recorded button and skips Fire_OnControlChanged.
        /// </summary>
        private void Handler_OnControlChanged(object sender, EventArgs e)
        {
            bool isNewValueAccepted = true;

            RadioButton currentRadioButton = sender as RadioButton;

            // Only the event for the button gaining the check is tested; the paired uncheck event
            // passes through.
            if (null != currentRadioButton && currentRadioButton.Visible && currentRadioButton.Checked)
            {
                if (currentRadioButton == m_form.rb50V_SWV)
                {
                    CyErrorCode result = CyPortManager.CheckOverVoltage(true);
                    if (result.IsNotOk)
                    {
                        isNewValueAccepted = false;
                        // Checking the earlier button raises CheckedChanged again, so this handler
                        // runs nested within this call.
                        m_lastCheckedVoltageRb.Checked = true;
                    }
                }
            }

            // Stored after the test, so the next 5.0 V check sees the sender of this event.
            m_lastCheckedVoltageRb = currentRadioButton;

            if (isNewValueAccepted)
                Fire_OnControlChanged();
        }
        #endregion
    }
}
