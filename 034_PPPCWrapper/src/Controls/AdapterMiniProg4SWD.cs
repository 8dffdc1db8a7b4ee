/*
 * Binds a ControlsMiniProg4 panel's SWD radio buttons to an XML settings document in both
 * directions. GetData reads which acquire-mode and power buttons are checked. It writes a CONTROL
 * element that carries PORT_TYPE and PROTOCOL, with ACQUIRE_MODE and POWER children that each hold
 * GUI_Value, HW_Value and PH_Value attributes. SetData walks such a document and checks the button
 * whose Tag matches each PH_Value. Both paths go through m_form, so GetControl must attach the
 * change handlers again whenever it replaces that form. Every checked-state change passes through
 * Handler_OnControlChanged, which can veto a 5.0 V choice after an over-voltage check and
 * otherwise raises the base change event.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using PP_Accessor;

namespace PP_PC_Wrapper.Controls
{
    public class AdapterMiniProg4SWD : AdapterBase
    {
        #region Constructors

        /// <summary>
        /// The external-power button gets its own handler so it can toggle the power-cycle option
        /// before the shared handler runs; every other button goes straight to the shared handler.
        /// </summary>
        public AdapterMiniProg4SWD(ControlsMiniProg4 form)
        {
            PortType = "MiniProg4";
            Protocol = CyTransferProtocol.MP_SWD;
            m_form = form;
            EventHandler tmpHendler = Handler_OnControlChanged;
            EventHandler tmpHendlerExtSWD = Handler_OnRbExtSWDChanged;
            m_form.rbReset_SWD.CheckedChanged += tmpHendler;
            m_form.rbPowerCycle_SWD.CheckedChanged += tmpHendler;
            m_form.rb50V_SWD.CheckedChanged += tmpHendler;
            m_form.rb25V_SWD.CheckedChanged += tmpHendler;
            m_form.rb33V_SWD.CheckedChanged += tmpHendler;
            m_form.rb18V_SWD.CheckedChanged += tmpHendler;
            m_form.rbExt_SWD.CheckedChanged += tmpHendlerExtSWD;
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Returns the button's shown Text, a fixed hardware keyword and the button's Tag text for
        /// the acquire mode; anything other than Reset being checked is reported as power cycle, so
        /// an all-unchecked group still yields Power.
        /// </summary>
        private void GetAcquireModeValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rbReset_SWD.Checked)
            {
                guiValue = m_form.rbReset_SWD.Text;
                hwValue = "Reset";
                phValue = m_form.rbReset_SWD.Tag.ToString();
            }
            else
            {
                guiValue = m_form.rbPowerCycle_SWD.Text;
                hwValue = "Power";
                phValue = m_form.rbPowerCycle_SWD.Tag.ToString();
            }
        }

        /// <summary>
        /// Buttons are tested in the order 5.0, 3.3, 1.8, 2.5 and the code falls through to Ext, so
        /// Ext is reported whenever none of the four fixed voltages is checked. For example, with
        /// 1.8 V checked this yields that button's Text, "1.8" and its Tag.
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
            else
            {
                guiValue = m_form.rbExt_SWD.Text;
                hwValue = "Ext";
                phValue = m_form.rbExt_SWD.Tag.ToString();
            }
        }

        private CyErrorCode SetAcquireMode(XmlNode controlNode)
        {
            // The ACQUIRE_MODE element is looked up under the CONTROL node itself, and only the
            // first one found is used however many the document holds.
            var resultNodeList = controlNode.SelectNodes("ACQUIRE_MODE");
            if (resultNodeList == null || resultNodeList.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            XmlNode accuquireMode = resultNodeList[0];
            if (accuquireMode.Attributes == null || accuquireMode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            // Both sides are upper-cased, so "reset" and "RESET" both match a Reset tag; the
            // comparison in SetPower is case-sensitive by contrast.
            string value = accuquireMode.Attributes["PH_Value"].Value.ToUpper();
            if (value == m_form.rbReset_SWD.Tag.ToString().ToUpper())
            {
                // Setting Checked raises CheckedChanged, so loading data runs the same handlers as
                // a click and can raise the control-changed event.
                m_form.rbReset_SWD.Checked = true;
            }
            else if (value == m_form.rbPowerCycle_SWD.Tag.ToString().ToUpper())
            {
                m_form.rbPowerCycle_SWD.Checked = true;
            }
            else
            {
                return new CyErrorCode("Not valid acquire mode attribute value");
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
            XmlNode accuquireMode = resultNodeList[0];
            if (accuquireMode.Attributes == null || accuquireMode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            // Matched exactly against each button's Tag text; an unmatched value leaves the
            // current selection as it was and returns an error.
            string value = accuquireMode.Attributes["PH_Value"].Value;
            if (value == m_form.rb50V_SWD.Tag.ToString())
            {
                // Checking 5.0 V here goes through Handler_OnControlChanged like a click, so a
                // failed over-voltage check can revert the choice while this method still returns
                // OK.
                m_form.rb50V_SWD.Checked = true;
            }
            else if (value == m_form.rb33V_SWD.Tag.ToString())
            {
                m_form.rb33V_SWD.Checked = true;
            }
            else if (value == m_form.rb18V_SWD.Tag.ToString())
            {
                m_form.rb18V_SWD.Checked = true;
            }
            else if (value == m_form.rb25V_SWD.Tag.ToString())
            {
                m_form.rb25V_SWD.Checked = true;
            }
            else if (value == m_form.rbExt_SWD.Tag.ToString())
            {
                m_form.rbExt_SWD.Checked = true;
            }
            else 
            {
                return new CyErrorCode("Not valid power attribute value");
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
            // Attributes are filled by index right after each Append, so the indexes must follow
            // append order: PORT_TYPE is 0 and PROTOCOL is 1 here, and GUI_Value, HW_Value and
            // PH_Value are 0, 1 and 2 in each child.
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
            rootNode.AppendChild(document.CreateElement("", "ACQUIRE_MODE", ""));
            XmlNode clockNode = rootNode.LastChild;
            GetAcquireModeValues(out guiValue, out hwValue, out phValue);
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
            // The same three out variables are reused, and GetPowerValues overwrites all of them
            // before the POWER attributes are written.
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
            return document;
        }

        public override CyErrorCode SetData(XmlDocument xmldoc)
        {
            CyErrorCode resultCode = CyErrorCode.FAIL;
            // The first top-level node is treated as CONTROL without checking its name or its
            // PORT_TYPE and PROTOCOL attributes.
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
            // Each child's name selects a setter, but the setter receives the CONTROL node and
            // finds its own element there, so a repeated tag applies the first such element again.
            // The loop stops at the first error and returns it, and settings applied before that
            // stay applied. Otherwise the OK from the last child is returned; the FAIL initial
            // value cannot come back because count is at least one here.
            for (int i = 0; i < count; i++)
            {
                XmlNode xmlNode = controlNode.ChildNodes[i];
                switch (xmlNode.Name)
                {
                    case "ACQUIRE_MODE":
                        resultCode = SetAcquireMode(controlNode);
                        break;
                    case "POWER":
                        resultCode = SetPower(controlNode);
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
            // Wraps the current form in a new ControlsMiniProg4 built from it and makes that the
            // form every getter, setter and handler uses, which is why the handlers are attached
            // again here.
            m_form = new ControlsMiniProg4(m_form);
            EventHandler tmpHendler = Handler_OnControlChanged;
            EventHandler tmpHendlerExtSWD = Handler_OnRbExtSWDChanged;
            m_form.rbReset_SWD.CheckedChanged += tmpHendler;
            m_form.rbPowerCycle_SWD.CheckedChanged += tmpHendler;
            m_form.rb50V_SWD.CheckedChanged += tmpHendler;
            m_form.rb25V_SWD.CheckedChanged += tmpHendler;
            m_form.rb33V_SWD.CheckedChanged += tmpHendler;
            m_form.rb18V_SWD.CheckedChanged += tmpHendler;
            m_form.rbExt_SWD.CheckedChanged += tmpHendlerExtSWD;
            return m_form.ctrl_MP4_SWD;
        }

        #endregion
        #region Private Methods

        private void Handler_OnRbExtSWDChanged(object sender, EventArgs e)
        {
            // Power cycle is disabled while external power is selected and enabled again when Ext
            // is unchecked; the shared handler then runs for this event as well.
            var rb = sender as RadioButton;
            if (rb != null && rb == m_form.rbExt_SWD)
            {
                m_form.rbPowerCycle_SWD.Enabled = !rb.Checked;
            }
            Handler_OnControlChanged(sender, e);
        }
        
        /// <summary>
        /// CheckedChanged fires for buttons being unchecked as well as checked, so only a visible
        /// button becoming checked is examined, and only the 5.0 V button triggers
        /// CyPortManager.CheckOverVoltage.
        /// </summary>
        private void Handler_OnControlChanged(object sender, EventArgs e)
        {
            var rb = sender as RadioButton;
            bool result = true;
        
            if (rb != null && rb.Visible && rb.Checked)
            {
                if (rb == m_form.rb50V_SWD)
                {
                    CyErrorCode err = CyPortManager.CheckOverVoltage(true);
                    if (err.IsNotOk)
                    {
                        result = false;
                        // On a failed check, the button recorded at the previous event is checked
                        // again, which raises its own CheckedChanged, and this event is not
                        // forwarded.
                        m_lastCheckedVoltageRb.Checked = true;
                    }
                }
            }
                
            // Records the sender of every event, whether checked or unchecked and from either
            // group, as the target of the next revert.
            m_lastCheckedVoltageRb = rb;

            if (result)
            {
                Fire_OnControlChanged();
            }
        }

        #endregion
        #region Private Fields

        /// <summary>
        /// GetControl replaces this form, and every read and write of button state goes through
        /// whichever form it currently holds.
        /// </summary>
        private ControlsMiniProg4 m_form;
        /// <summary>
        /// Sender of the most recent change event; null until the first event arrives.
        /// </summary>
        private RadioButton m_lastCheckedVoltageRb;

        #endregion
    }
}
