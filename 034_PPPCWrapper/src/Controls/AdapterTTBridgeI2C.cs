/*
 * Binds a ControlsTTBridge panel's I2C radio buttons for bus frequency, power source and pin set
 * to an XML settings document. GetData writes a CONTROL element with PORT_TYPE and PROTOCOL
 * attributes and FREQUENCY, POWER and PINS children, each holding GUI_Value, HW_Value and
 * PH_Value. SetData reads such a document back and checks the matching buttons. Each getter falls
 * back to a default when none of its buttons is checked, while each setter rejects a value it
 * cannot match. Every button change simply raises the base change event, and GetControl swaps in a
 * new form built from the old one and attaches that handler again.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using PP_Accessor;

namespace PP_PC_Wrapper.Controls
{
    public class AdapterTTBridgeI2C : AdapterBase
    {
        #region Constructors

        /// <summary>
        /// All nine buttons share one handler that only forwards to Fire_OnControlChanged, so any
        /// checked-state change raises the event, including the unchecking half of a switch.
        /// </summary>
        public AdapterTTBridgeI2C(ControlsTTBridge form)
        {
            PortType = "TrueTouchBridge";
            Protocol = CyTransferProtocol.MP_I2C;
            m_form = form;
            EventHandler tmpHendler = Handler_OnControlChanged;
            m_form.rb1MHz.CheckedChanged += tmpHendler;
            m_form.rb400K.CheckedChanged += tmpHendler;
            m_form.rb100K.CheckedChanged += tmpHendler;
            m_form.rb50K.CheckedChanged += tmpHendler;
            m_form.rbInt_I2C.CheckedChanged += tmpHendler;
            m_form.rbExt_I2C.CheckedChanged += tmpHendler;
            m_form.rbPins68.CheckedChanged += tmpHendler;
            m_form.rbPins97.CheckedChanged += tmpHendler;
            m_form.rbPins1315.CheckedChanged += tmpHendler;
        }

        #endregion
        #region Private Fields

        /// <summary>
        /// GetControl replaces this form, and every getter and setter reads the form it currently
        /// holds.
        /// </summary>
        private ControlsTTBridge m_form;

        #endregion
        #region Private Methods

        /// <summary>
        /// HW_Value codes are not ordered by speed: 1MHz gives 05, 400K gives 02, 100K gives 01 and
        /// 50K gives 04. PH_Value is a literal number such as 1000000 rather than the button's Tag,
        /// while SetSpeed matches incoming PH_Value against Tags. With nothing checked, the 100K
        /// values are returned.
        /// </summary>
        private void GetSpeedValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rb1MHz.Checked)
            {
                guiValue = m_form.rb1MHz.Text;
                hwValue = "05";
                phValue = "1000000";
            }
            else if (m_form.rb400K.Checked)
            {
                guiValue = m_form.rb400K.Text;
                hwValue = "02";
                phValue = "400000";
            }
            else if (m_form.rb100K.Checked)
            {
                guiValue = m_form.rb100K.Text;
                hwValue = "01";
                phValue = "100000";
            }
            else if (m_form.rb50K.Checked)
            {
                guiValue = m_form.rb50K.Text;
                hwValue = "04";
                phValue = "50000";
            }
            else
            {
                guiValue = m_form.rb100K.Text;
                hwValue = "01";
                phValue = "100000";
            }
        }

        /// <summary>
        /// External is reported only when its button is checked; in every other case, checked or
        /// not, the internal button's Text, "Int" and Tag are returned.
        /// </summary>
        private void GetPowerValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rbExt_I2C.Checked)
            {
                guiValue = m_form.rbExt_I2C.Text;
                hwValue = "Ext";
                phValue = m_form.rbExt_I2C.Tag.ToString();
            }
            else if (m_form.rbInt_I2C.Checked)
            {
                guiValue = m_form.rbInt_I2C.Text;
                hwValue = "Int";
                phValue = m_form.rbInt_I2C.Tag.ToString();
            }
            else
            {
                guiValue = m_form.rbInt_I2C.Text;
                hwValue = "Int";
                phValue = m_form.rbInt_I2C.Tag.ToString();
            }
        }

        /// <summary>
        /// The pin sets map to HW_Value 00, 01 and 02, and with no button checked the first set,
        /// rbPins68, is reported.
        /// </summary>
        private void GetPinsValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rbPins68.Checked)
            {
                guiValue = m_form.rbPins68.Text;
                hwValue = "00";
                phValue = m_form.rbPins68.Tag.ToString();
            }
            else if (m_form.rbPins97.Checked)
            {
                guiValue = m_form.rbPins97.Text;
                hwValue = "01";
                phValue = m_form.rbPins97.Tag.ToString();
            }
            else if (m_form.rbPins1315.Checked)
            {
                guiValue = m_form.rbPins1315.Text;
                hwValue = "02";
                phValue = m_form.rbPins1315.Tag.ToString();
            }
            else
            {
                guiValue = m_form.rbPins68.Text;
                hwValue = "00";
                phValue = m_form.rbPins68.Tag.ToString();
            }
        }

        private CyErrorCode SetSpeed(XmlNode controlNode)
        {
            // Reads the first FREQUENCY element under CONTROL and checks the button whose Tag text
            // exactly equals its PH_Value.
            var resultNodeList = controlNode.SelectNodes("FREQUENCY");
            if (resultNodeList == null || resultNodeList.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            XmlNode frequency = resultNodeList[0];
            if (frequency.Attributes == null || frequency.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            string value = frequency.Attributes["PH_Value"].Value;
            if (m_form.rb1MHz.Tag.ToString() == value)
            {
                m_form.rb1MHz.Checked = true;
            }
            else if (m_form.rb400K.Tag.ToString() == value)
            {
                m_form.rb400K.Checked = true;
            }
            else if (m_form.rb100K.Tag.ToString() == value)
            {
                m_form.rb100K.Checked = true;
            }
            else if (m_form.rb50K.Tag.ToString() == value)
            {
                m_form.rb50K.Checked = true;
            }
            else
            {
                return new CyErrorCode("Not valid speed attribute value");
            }
            return CyErrorCode.OK;
        }

        private CyErrorCode SetPower(XmlNode controlNode)
        {
            var resultNodeList = controlNode.SelectNodes("POWER");
            if (resultNodeList == null || resultNodeList.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            XmlNode power = resultNodeList[0];
            if (power.Attributes == null || power.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            int dummyValue;
            // PH_Value must parse as an integer before anything is selected, so a non-numeric
            // value is rejected with a format error even if it equals the external button's Tag.
            if(!int.TryParse(power.Attributes["PH_Value"].Value, out dummyValue))
            {
                return new CyErrorCode("Incorrect format value specified.");
            }

            string value = power.Attributes["PH_Value"].Value;
            // Any positive number selects internal power whatever its size, for example "3300" or
            // "1". Zero or a negative number selects external only when its text equals
            // rbExt_I2C's Tag, so "0" works only if that Tag is "0".
            if (dummyValue > 0)
            {
                m_form.rbInt_I2C.Checked = true;
            }
            else if (value == m_form.rbExt_I2C.Tag.ToString())
            {
                m_form.rbExt_I2C.Checked = true;
            }
            else
            {
                return new CyErrorCode("Not valid power attribute value");
            }
            return CyErrorCode.OK;
        }

        private CyErrorCode SetPins(XmlNode controlNode)
        {
            var resultNodeList = controlNode.SelectNodes("PINS");
            if (resultNodeList == null || resultNodeList.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            XmlNode powerModeNode = resultNodeList[0];
            if (powerModeNode.Attributes == null || powerModeNode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            string value = powerModeNode.Attributes["PH_Value"].Value;
            // An unmatched pins value returns an error and leaves the current pin selection as it
            // was.
            if (value == m_form.rbPins68.Tag.ToString())
            {
                m_form.rbPins68.Checked = true;
            }
            else if (value == m_form.rbPins97.Tag.ToString())
            {
                m_form.rbPins97.Checked = true;
            }
            else if (value == m_form.rbPins1315.Tag.ToString())
            {
                m_form.rbPins1315.Checked = true;
            }
            else 
            {
                return new CyErrorCode("Not valid pins attribute value");
            }
            return CyErrorCode.OK;
        }

        #endregion
        #region Public Methods

        public override XmlDocument GetData()
        {
            string guiValue;
            string hwValue;
            string phValue;
            var document = new XmlDocument();
            // Attributes are set by index right after each Append, so the indexes follow append
            // order: PORT_TYPE 0 and PROTOCOL 1 on CONTROL, then GUI_Value 0, HW_Value 1 and
            // PH_Value 2 on every child.
            document.AppendChild(document.CreateElement("", "CONTROL", ""));
            XmlNode rootNode = document.LastChild;
            XmlAttributeCollection atrColl = rootNode.Attributes;
            if (atrColl != null)
            {
                atrColl.Append(document.CreateAttribute("PORT_TYPE"));
                atrColl[0].Value = PortType;
                atrColl.Append(document.CreateAttribute("PROTOCOL"));
                atrColl[1].Value = Protocol.ToString();
            }
            rootNode.AppendChild(document.CreateElement("", "FREQUENCY", ""));
            XmlNode clockNode = rootNode.LastChild;
            GetSpeedValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection clockColl = clockNode.Attributes;
            if (clockColl != null)
            {
                clockColl.Append(document.CreateAttribute("GUI_Value"));
                clockColl[0].Value = guiValue;
                clockColl.Append(document.CreateAttribute("HW_Value"));
                clockColl[1].Value = hwValue;
                clockColl.Append(document.CreateAttribute("PH_Value"));
                clockColl[2].Value = phValue;
            }
            rootNode.AppendChild(document.CreateElement("", "POWER", ""));
            XmlNode watchDogNode = rootNode.LastChild;
            // The out variables from the speed step are overwritten here and again for PINS, so
            // each element receives only its own group's values.
            GetPowerValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection powerColl = watchDogNode.Attributes;
            if (powerColl != null)
            {
                powerColl.Append(document.CreateAttribute("GUI_Value"));
                powerColl[0].Value = guiValue;
                powerColl.Append(document.CreateAttribute("HW_Value"));
                powerColl[1].Value = hwValue;
                powerColl.Append(document.CreateAttribute("PH_Value"));
                powerColl[2].Value = phValue;
            }
            rootNode.AppendChild(document.CreateElement("", "PINS", ""));
            XmlNode powerModeNode = rootNode.LastChild;
            GetPinsValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection pinsColl = powerModeNode.Attributes;
            if (pinsColl != null)
            {
                pinsColl.Append(document.CreateAttribute("GUI_Value"));
                pinsColl[0].Value = guiValue;
                pinsColl.Append(document.CreateAttribute("HW_Value"));
                pinsColl[1].Value = hwValue;
                pinsColl.Append(document.CreateAttribute("PH_Value"));
                pinsColl[2].Value = phValue;
            }
            return document;
        }

        public override CyErrorCode SetData(XmlDocument xmldoc)
        {
            CyErrorCode resultCode = CyErrorCode.FAIL;
            // The first top-level node is used as CONTROL without checking its name; an empty
            // document, or a CONTROL with no children, is rejected.
            if (xmldoc.ChildNodes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            int count = xmldoc.ChildNodes[0].ChildNodes.Count;
            if (count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            XmlNode controlNode = xmldoc.ChildNodes[0];
            // Children are visited in document order and dispatched on their names, but each
            // setter searches the CONTROL node for the first element of that name, so a duplicate
            // applies the first one again. The loop stops at the first error, including an unknown
            // tag, and returns it; settings already applied stay applied.
            for (int i = 0; i < count; i++)
            {
                XmlNode xmlNode = controlNode.ChildNodes[i];
                switch (xmlNode.Name)
                {
                    case "FREQUENCY":
                        resultCode = SetSpeed(controlNode);
                        break;
                    case "POWER":
                        resultCode = SetPower(controlNode);
                        break;
                    case "PINS":
                        resultCode = SetPins(controlNode);
                        break;
                    default:
                        resultCode = new CyErrorCode("Not valid xml tag found");
                        break;
                }
                if(resultCode.IsNotOk)
                {
                    break;
                }
            }
            return resultCode;
        }

        public override Control GetControl()
        {
            // Builds a new form from the current one and stores it in m_form, so the handler must
            // be attached to its buttons again; the I2C panel of that new form is returned.
            m_form = new ControlsTTBridge(m_form);
            EventHandler tmpHendler = Handler_OnControlChanged;
            m_form.rb1MHz.CheckedChanged += tmpHendler;
            m_form.rb400K.CheckedChanged += tmpHendler;
            m_form.rb100K.CheckedChanged += tmpHendler;
            m_form.rb50K.CheckedChanged += tmpHendler;
            m_form.rbInt_I2C.CheckedChanged += tmpHendler;
            m_form.rbExt_I2C.CheckedChanged += tmpHendler;
            m_form.rbPins68.CheckedChanged += tmpHendler;
            m_form.rbPins97.CheckedChanged += tmpHendler;
            m_form.rbPins1315.CheckedChanged += tmpHendler;
            return m_form.ctrl_TTBridge_I2C;
        }

        #endregion
        #region Private Methods

        private void Handler_OnControlChanged(object sender, EventArgs e)
        {
            // Forwards every event without checking the sender or its checked state.
            Fire_OnControlChanged();
        }

        #endregion
    }
}
