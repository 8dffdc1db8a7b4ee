/*******************************************************************************
File Name: AdapterKitProg2I2C.cs
Version 3.29

Description:
Encapsulates the KitProg2I2C-specific controls.
It can be used in the host or in the plugin context
in a consistent way in the sense that the same methods are used cross contexts.

*******************************************************************************/
using System;
using System.Windows.Forms;
using PP_Accessor;
using System.Xml;

namespace PP_PC_Wrapper.Controls
{
    /// <summary>
    /// Maps the I2C settings of a KitProg2 form to and from a CONTROL XML element: speed and power
    /// radio buttons plus a voltage combo box. GetData asks three getters for a display text, a
    /// hardware code and a numeric value per setting and writes them as FREQUENCY, POWER and
    /// VOLTAGE children. SetData walks those children and calls the matching setter, which checks a
    /// radio button or selects a combo item. Every control change passes one handler that can
    /// revert an over-voltage pick before Fire_OnControlChanged runs. The form field is shared
    /// state that GetControl replaces, so later reads and writes use the new instance.
    /// </summary>
    public class AdapterKitProg2I2C : AdapterBase
    {
        /// <summary>
        /// Single source of truth for the settings: the getters read it, the setters write it, and
        /// GetControl swaps it for a fresh instance.
        /// </summary>
        private ControlsKitProg2 m_form;

        public AdapterKitProg2I2C(ControlsKitProg2 form)
            : base()
        {
            //Initialization
            PortType = "KitProg2";
            Protocol = (CyTransferProtocol)CyCommunicationProtocols.KITPROG2_I2C;
            m_form = form;
            // One delegate serves all seven controls, so any speed, power or voltage change
            // reaches Handler_OnControlChanged and, unless vetoed there, the host.
            EventHandler newHandler = new System.EventHandler(Handler_OnControlChanged);            
            m_form.rb1MHz.CheckedChanged += newHandler;
            m_form.rb400K.CheckedChanged += newHandler;
            m_form.rb100K.CheckedChanged += newHandler;
            m_form.rb50K.CheckedChanged += newHandler;            
            m_form.cbVoltage_I2C.SelectedIndexChanged += newHandler;
            m_form.rbPowerOn_I2C.CheckedChanged += newHandler;
            m_form.rbPowerOff_I2C.CheckedChanged += newHandler;
        }
                
        #region Get Protocol Settings Values

        /// <summary>
        /// Returns the first checked speed button in the order 1 MHz, 400K, 100K, 50K. For example,
        /// with 400K checked the outputs are its caption, hardware code "02" and "400000".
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
                // With no button checked the result falls back to the 100K triple, so GetData
                // always has a frequency to write.
                guiValue = m_form.rb100K.Text;
                hwValue = "01";
                phValue = "100000";
            }
        }

        /// <summary>
        /// Power On maps to hardware "Int" and Off to "Ext"; the numeric value comes from the
        /// chosen button's Tag text rather than a constant.
        /// </summary>
        private void GetPowerValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rbPowerOn_I2C.Checked)
            {
                guiValue = m_form.rbPowerOn_I2C.Text;
                hwValue = "Int";
                phValue = m_form.rbPowerOn_I2C.Tag.ToString();
            }
            else if (m_form.rbPowerOff_I2C.Checked)
            {
                guiValue = m_form.rbPowerOff_I2C.Text;
                hwValue = "Ext";
                phValue = m_form.rbPowerOff_I2C.Tag.ToString();
            }
            else
            {
                // With neither button checked the On values are reported.
                guiValue = m_form.rbPowerOn_I2C.Text;
                hwValue = "Int";
                phValue = m_form.rbPowerOn_I2C.Tag.ToString();
            }
        }

        /// <summary>
        /// The display and hardware values are the combo text unchanged; the numeric value is that
        /// text with the dot removed and "00" appended.
        /// </summary>
        private void GetVoltageValue(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.cbVoltage_I2C.SelectedIndex >= 0)
            {
                guiValue = m_form.cbVoltage_I2C.Text;
                hwValue = m_form.cbVoltage_I2C.Text;
                try
                {
                    // Example: "3.3" splits into "3" and "3", giving "3300"; "1.8" gives "1800".
                    // Text without a dot leaves only one part, so strArr[1] throws and the catch
                    // writes "0".
                    String[] strArr = m_form.cbVoltage_I2C.Text.Split('.');
                    phValue = strArr[0] + strArr[1] + "00";
                }
                catch (Exception)
                {
                    phValue = "0";
                }
            }
            else
            {
                // With no item selected, all three values are "0".
                guiValue = "0";
                hwValue = "0";
                phValue = "0";
            }
        }
        #endregion

        #region Set Protocol Settings Values

        /// <summary>
        /// Reads PH_Value from the first FREQUENCY child and checks the speed button whose Tag text
        /// equals it exactly; the comparison is case- and format-sensitive.
        /// </summary>
        CyErrorCode SetSpeed(XmlNode controlNode)
        {
            XmlNodeList xmlNodeList = controlNode.SelectNodes("FREQUENCY");
            if (xmlNodeList == null || xmlNodeList.Count <= 0) return new CyErrorCode("Incorrect xml structure");

            // Only the first FREQUENCY node counts; further ones are ignored.
            XmlNode param_item = (XmlNode)xmlNodeList[0];
            if (param_item.Attributes == null || param_item.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");
            string phValue = param_item.Attributes["PH_Value"].Value;

            if (m_form.rb1MHz.Tag.ToString() == phValue)
            {
                m_form.rb1MHz.Checked = true;
            }
            else if (m_form.rb400K.Tag.ToString() == phValue)
            {
                m_form.rb400K.Checked = true;
            }
            else if (m_form.rb100K.Tag.ToString() == phValue)
            {
                m_form.rb100K.Checked = true;
            }
            else if (m_form.rb50K.Tag.ToString() == phValue)
            {
                m_form.rb50K.Checked = true;
            }
            else
            {
                // An unmatched value returns an error and leaves the current selection alone.
                return new CyErrorCode("Not valid speed attribute value");
            }
            return CyErrorCode.OK;
        }

        /// <summary>
        /// Expects PH_Value to be an integer: a positive number selects Power On, zero selects Off,
        /// and a negative number is rejected. For example "1" gives On, "0" gives Off, "-1" and
        /// "abc" give errors.
        /// </summary>
        CyErrorCode SetPower(XmlNode controlNode)
        {
            XmlNodeList xmlNodeList = controlNode.SelectNodes("POWER");
            if (xmlNodeList == null || xmlNodeList.Count <= 0) return new CyErrorCode("Incorrect xml structure");

            XmlNode param_item = (XmlNode)xmlNodeList[0];
            if (param_item.Attributes == null || param_item.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            int phPowerVal;
            if (!int.TryParse(param_item.Attributes["PH_Value"].Value, out phPowerVal))
            {
                return new CyErrorCode("Incorrect format value specified.");
            }

            if (phPowerVal > 0)
            {
                m_form.rbPowerOn_I2C.Checked = true;
            }
            else if (phPowerVal == 0)
            {
                m_form.rbPowerOff_I2C.Checked = true;
            }
            else
            {
                return new CyErrorCode("Not valid power attribute value");
            }
            return CyErrorCode.OK;
        }

        /// <summary>
        /// Selects the voltage by GUI_Value; FindString does a case-insensitive prefix match and
        /// returns the first matching item index, or -1 if none.
        /// </summary>
        CyErrorCode SetVoltage(XmlNode controlNode)
        {
            XmlNodeList xmlNodeList = controlNode.SelectNodes("VOLTAGE");
            if (xmlNodeList == null || xmlNodeList.Count <= 0) return new CyErrorCode("Incorrect xml structure");

            XmlNode param_item = (XmlNode)xmlNodeList[0];
            if (param_item.Attributes == null || param_item.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");
            string guiValue = param_item.Attributes["GUI_Value"].Value;

            int index = m_form.cbVoltage_I2C.FindString(guiValue);
            if (index > 0)
            {
                m_form.cbVoltage_I2C.SelectedIndex = index;
            }
            else
            {
                //Default state. Some value needs to be selected anyway
                m_form.cbVoltage_I2C.SelectedIndex = 0;
                return new CyErrorCode("Bad voltage value provided for KitProg2_I2C!");
            }
            return CyErrorCode.OK;
        }
        #endregion

        #region Public AdapterBase Methods

        /// <summary>
        /// Used to export a xml document with control printable data (current values of the control).
        /// </summary>
        public override XmlDocument GetData()
        {
            string guiValue;
            string hwValue;
            string phValue;

            // The shape written is a CONTROL root with PORT_TYPE and PROTOCOL attributes and three
            // children, each with GUI_Value, HW_Value and PH_Value.
            XmlDocument xmldoc = new XmlDocument();
            xmldoc.AppendChild(xmldoc.CreateElement("", "CONTROL", ""));
            XmlNode controlNode = xmldoc.LastChild;

            // Attributes are set by position right after being appended, which works because each
            // freshly created element starts with none.
            XmlAttributeCollection attributes = controlNode.Attributes;
            if (attributes != null)
            {
                attributes.Append(xmldoc.CreateAttribute("PORT_TYPE"));
                attributes[0].Value = PortType;

                attributes.Append(xmldoc.CreateAttribute("PROTOCOL"));
                attributes[1].Value = Protocol.ToString();
            }

            // Children are written in the order FREQUENCY, POWER, VOLTAGE; SetData does not depend
            // on this order.
            controlNode.AppendChild(xmldoc.CreateElement("", "FREQUENCY", ""));
            XmlNode param_item = controlNode.LastChild;
            GetSpeedValues(out guiValue, out hwValue, out phValue);
            attributes = param_item.Attributes;
            if (attributes != null)
            {
                attributes.Append(xmldoc.CreateAttribute("GUI_Value"));
                attributes[0].Value = guiValue.ToString();

                attributes.Append(xmldoc.CreateAttribute("HW_Value"));
                attributes[1].Value = hwValue.ToString();

                attributes.Append(xmldoc.CreateAttribute("PH_Value"));
                attributes[2].Value = phValue.ToString();
            }

            controlNode.AppendChild(xmldoc.CreateElement("", "POWER", ""));
            param_item = controlNode.LastChild;
            GetPowerValues(out guiValue, out hwValue, out phValue);
            attributes = param_item.Attributes;
            if (attributes != null)
            {
                attributes.Append(xmldoc.CreateAttribute("GUI_Value"));
                attributes[0].Value = guiValue.ToString();

                attributes.Append(xmldoc.CreateAttribute("HW_Value"));
                attributes[1].Value = hwValue.ToString();

                attributes.Append(xmldoc.CreateAttribute("PH_Value"));
                attributes[2].Value = phValue.ToString();
            }

            controlNode.AppendChild(xmldoc.CreateElement("", "VOLTAGE", ""));
            param_item = controlNode.LastChild;
            GetVoltageValue(out guiValue, out hwValue, out phValue);
            attributes = param_item.Attributes;
            if (attributes != null)
            {
                attributes.Append(xmldoc.CreateAttribute("GUI_Value"));
                attributes[0].Value = guiValue.ToString();

                attributes.Append(xmldoc.CreateAttribute("HW_Value"));
                attributes[1].Value = hwValue.ToString();

                attributes.Append(xmldoc.CreateAttribute("PH_Value"));
                attributes[2].Value = phValue.ToString();
            }
            return xmldoc;
        }

        /// <summary>
        /// Used to import a xml document with control printable data and set the initial values of the control.
        /// </summary>
        /// <param name="xmldoc">Xml document with control programming data</param>        
        public override CyErrorCode SetData(XmlDocument xmldoc)
        {
            // Stays FAIL only if the loop never runs. Otherwise it holds the result of the last
            // setter called.
            CyErrorCode retErrorCode = CyErrorCode.FAIL;

            //Verify there are some child nodes at all and take the first which must be "CONTROL"
            if (xmldoc.ChildNodes.Count <= 0) return new CyErrorCode("Incorrect xml structure");
            // The first child of the document is taken as CONTROL, and the number of its children
            // bounds the loop.
            int paramCounter = xmldoc.ChildNodes[0].ChildNodes.Count;
            if (paramCounter <= 0) return new CyErrorCode("Incorrect xml structure");

            XmlNode controlNode = (XmlNode)xmldoc.ChildNodes[0];
            XmlNode param_item;            
            // Each setter looks up its own tag under CONTROL by name, so the loop position only
            // decides which setter runs. A repeated tag reapplies its first occurrence.
            for (int i = 0; i < paramCounter; i++)
            {
                param_item = controlNode.ChildNodes[i];
                switch (param_item.Name)
                {
                    case "FREQUENCY":
                        retErrorCode = SetSpeed(controlNode);
                        break;
                    case "POWER":
                        retErrorCode = SetPower(controlNode);
                        break;
                    case "VOLTAGE":
                        retErrorCode = SetVoltage(controlNode);
                        break;
                    default:
                        // Any unknown child name stops processing with an error, so settings after
                        // it are not applied.
                        retErrorCode = new CyErrorCode("Not valid xml tag found");
                        break;
                }
                // Stops at the first failure; settings applied before it stay on the form.
                if (retErrorCode.IsNotOk)
                    break;
            }
            return retErrorCode;
        }

        /// <summary>
        /// Used to get a instance of the control
        /// </summary>
        /// <returns>Panel user control</returns>
        public override System.Windows.Forms.Control GetControl()
        {
            // Replaces the form with a new instance built from the current one and wires the
            // handler to its controls. Subscriptions on the previous instance are not removed.
            m_form = new ControlsKitProg2(m_form);
            EventHandler newHandler = new System.EventHandler(Handler_OnControlChanged);
            m_form.rb1MHz.CheckedChanged += newHandler;
            m_form.rb400K.CheckedChanged += newHandler;
            m_form.rb100K.CheckedChanged += newHandler;
            m_form.rb50K.CheckedChanged += newHandler;
            m_form.cbVoltage_I2C.SelectedIndexChanged += newHandler;
            m_form.rbPowerOn_I2C.CheckedChanged += newHandler;
            m_form.rbPowerOff_I2C.CheckedChanged += newHandler;
            return m_form.ctrl_KitProg2_I2C;
        }
        #endregion

        #region Private
        /// <summary>
        /// Gatekeeper between the form and the host: radio button changes pass straight through,
        /// while a new voltage pick is first checked with CyPortManager.CheckOverVoltage.
        /// </summary>
        void Handler_OnControlChanged(object sender, EventArgs e)
        {
            // Setting SelectedIndex during a revert raises SelectedIndexChanged again; this flag
            // swallows that one nested call so it is neither checked nor forwarded.
            if (m_revertingVoltage)
            {
                m_revertingVoltage = false;
                return;
            }

            // Only a visible, enabled voltage combo is checked; radio buttons have no ComboBox
            // sender and fall through to Fire_OnControlChanged.
            ComboBox control = sender as ComboBox;
            // for the combo box, check whether the selection has changed
            // if it has, verify that it is acceptable
            if (control != null && control.Visible && control.Enabled
                && control == m_form.cbVoltage_I2C)
            {
                if (control.SelectedIndex != m_prevVoltageIndex)
                {
                    // Example: previous index 2, user picks 4, and the check fails. The flag is
                    // set, the index goes back to 2, the nested event clears the flag, and the
                    // host is not told.
                    CyErrorCode error = CyPortManager.CheckOverVoltage(control.Text, true);
                    if (error.IsNotOk)
                    {
                        m_revertingVoltage = true;
                        // When nothing had been accepted before (index -1), the revert target is
                        // item 0.
                        control.SelectedIndex = (m_prevVoltageIndex < 0) ? 0 : m_prevVoltageIndex;

                        // do not send the changed event to the host
                        return;
                    }
                }

                // Records the accepted index so the next rejected pick knows where to return and
                // an unchanged index skips the check.
                m_prevVoltageIndex = control.SelectedIndex;
            }
            Fire_OnControlChanged();
        }
        /// <summary>
        /// Set just before a programmatic revert and cleared by the next handler call.
        /// </summary>
        bool m_revertingVoltage = false;
        /// <summary>
        /// Last voltage index that passed the check or that the handler saw unchanged; -1 until
        /// then.
        /// </summary>
        int m_prevVoltageIndex = -1; // default is no item selected
        #endregion
    }
}
