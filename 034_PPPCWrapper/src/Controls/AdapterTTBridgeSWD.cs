/*
 * Connects the SWD page of a TrueTouchBridge settings form to an XML description, in both
 * directions. GetData reads the acquire-mode and power radio buttons and writes them as
 * ACQUIRE_MODE and POWER children of a CONTROL element, each with GUI_Value, HW_Value and PH_Value
 * attributes. SetData applies each child of an incoming CONTROL element through the matching
 * setter, which checks a radio button whose Tag matches PH_Value. Watched control changes are
 * passed to the owner, and GetControl replaces the form instance that every other method uses.
 */
using System;
using System.Xml;
using System.Windows.Forms;

using PP_Accessor;

namespace PP_PC_Wrapper.Controls
{
    public class AdapterTTBridgeSWD : AdapterBase
    {
        /// <summary>
        /// Form whose SWD controls are read and written; GetControl replaces it with a new
        /// instance.
        /// </summary>
        ControlsTTBridge m_form;

        public AdapterTTBridgeSWD(ControlsTTBridge form)
        {
            // These values become the PORT_TYPE and PROTOCOL attributes of the CONTROL element in
            // GetData.
            PortType = "TrueTouchBridge";
            Protocol = CyTransferProtocol.CYRF_SWD;
            m_form = form;

            // Subscribe events
            EventHandler evHandler = new EventHandler(Handler_OnControlChanged);

            // Each of the four radio buttons shares one handler. Switching within a group changes
            // two buttons, so the owner can be notified twice.
            m_form.rbReset_SWD.CheckedChanged += evHandler;
            m_form.rbPowerCycle_SWD.CheckedChanged += evHandler;
            m_form.rbExt_SWD.CheckedChanged += evHandler;
            m_form.rbInt_SWD.CheckedChanged += evHandler;
        }
        
        #region internal methods
        
        /// <summary>
        /// Anything other than a checked reset button, including neither button checked, reports
        /// the power-cycle values. hw is Reset or Power, and ph is the button's Tag.
        /// </summary>
        void GetAcquireModeValues(out string guiValue, out string hwValue, out string phValue)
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
        /// External power is tested before internal. With neither checked, the internal values are
        /// reported.
        /// </summary>
        void GetPowerValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rbExt_SWD.Checked)
            {
                guiValue = m_form.rbExt_SWD.Text;
                hwValue = "Ext";
                phValue = m_form.rbExt_SWD.Tag.ToString();
            }
            else if (m_form.rbInt_SWD.Checked)
            {
                guiValue = m_form.rbInt_SWD.Text;
                hwValue = "Int";
                phValue = m_form.rbInt_SWD.Tag.ToString();
            }
            else
            {
                // default settings
                guiValue = m_form.rbInt_SWD.Text;
                hwValue = "Int";
                phValue = m_form.rbInt_SWD.Tag.ToString();
            }
        }

        #endregion

        #region overriden methods
        
        /// <summary>
        /// Uses the first ACQUIRE_MODE child of the CONTROL element passed in, even when SetData
        /// was triggered by a later duplicate.
        /// </summary>
        CyErrorCode SetAcquireMode(XmlNode controlNode)
        {
            XmlNodeList modeNodeList = controlNode.SelectNodes("ACQUIRE_MODE");
            if (modeNodeList == null || modeNodeList.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            XmlNode modeNode = modeNodeList[0];
            // The attribute collection only has to be non-empty; PH_Value itself must still be
            // present.
            if (modeNode.Attributes == null || modeNode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            // Both sides are upper-cased, so acquire mode matches without regard to case.
            string acquireMode = modeNode.Attributes["PH_Value"].Value.ToUpper();
            if (acquireMode == m_form.rbReset_SWD.Tag.ToString().ToUpper())
            {
                m_form.rbReset_SWD.Checked = true;
            }
            else if (acquireMode == m_form.rbPowerCycle_SWD.Tag.ToString().ToUpper())
            {
                m_form.rbPowerCycle_SWD.Checked = true;
            }
            else
            {
                return new CyErrorCode("Not valid acquire mode attribute value");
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
            // PH_Value must parse as an integer, so a non-numeric Tag on the external button could
            // never be matched.
            if (!int.TryParse(powerNode.Attributes["PH_Value"].Value, out voltage))
            {
                return new CyErrorCode("Incorrect format value specified.");
            }

            string powerValue = powerNode.Attributes["PH_Value"].Value;
            // A positive value such as 33 selects internal power. Zero or a negative value selects
            // external power only if its text equals rbExt_SWD's Tag exactly.
            if (voltage > 0)
            {
                m_form.rbInt_SWD.Checked = true;
            }
            else if (powerValue == m_form.rbExt_SWD.Tag.ToString())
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

        #region IControlAdapter
        /// <summary>
        /// Builds a new document from the current control state, with ACQUIRE_MODE before POWER;
        /// SetData applies them in that order.
        /// </summary>
        public override XmlDocument GetData()
        {
            string guiValue;
            string hwValue;
            string phValue;

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.AppendChild(xmldoc.CreateElement("", "CONTROL", ""));
            XmlNode xmldocParentNode = xmldoc.LastChild;

            // PortType and Protocol
            XmlAttributeCollection portTypeAttribs = xmldocParentNode.Attributes;
            if (portTypeAttribs != null)
            {
                // The new element has no attributes yet, so the appended ones take indices 0 and
                // 1.
                portTypeAttribs.Append(xmldoc.CreateAttribute("PORT_TYPE"));
                portTypeAttribs[0].Value = PortType;
                portTypeAttribs.Append(xmldoc.CreateAttribute("PROTOCOL"));
                portTypeAttribs[1].Value = Protocol.ToString();
            }

            // ACQUIRE_MODE
            xmldocParentNode.AppendChild(xmldoc.CreateElement("", "ACQUIRE_MODE", ""));
            XmlNode tmpNode = xmldocParentNode.LastChild;

            GetAcquireModeValues(out guiValue, out hwValue, out phValue);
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
        /// Applies a CONTROL document element by element. Changes made before an error stay
        /// applied.
        /// </summary>
        public override CyErrorCode SetData(XmlDocument xmldoc)
        {
            // Replaced on the first iteration, since the child count is checked to be positive.
            CyErrorCode error = CyErrorCode.FAIL;

            // check for The "CONTROL" root element
            if (xmldoc.ChildNodes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            // The first child node is taken as the control element without checking its name.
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
                // SPI names such as FREQUENCY, and non-element nodes like comments, land in the
                // default branch and end processing with an error.
                switch (tmpNode.Name)
                {
                    case "ACQUIRE_MODE":
                        error = SetAcquireMode(controlNode);
                        break;
                    case "POWER":
                        error = SetPower(controlNode);
                        break;
                    default:
                        error = new CyErrorCode("Not valid xml tag found");
                        break;
                } // switch

                // The first failure ends the loop, and its code is returned.
                if (error.IsNotOk)
                    break;
            } // for

            return error;
        }

        public override Control GetControl()
        {
            // The current form is replaced by a new one built from it. Only the new instance gets
            // handlers here, and it is what later GetData and SetData calls use.
            m_form = new ControlsTTBridge(m_form);

            EventHandler evHandler = new EventHandler(Handler_OnControlChanged);

            m_form.rbReset_SWD.CheckedChanged += evHandler;
            m_form.rbPowerCycle_SWD.CheckedChanged += evHandler;
            m_form.rbExt_SWD.CheckedChanged += evHandler;
            m_form.rbInt_SWD.CheckedChanged += evHandler;

            // Only the SWD page of the new form is returned.
            return m_form.ctrl_TTBridge_SWD;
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
