/*
 * Bridges the SWD panel of a DVKProg1 form and an XML description of its acquire-mode and power
 * choices. GetData reads the two radio-button pairs through the Get*Values helpers and writes each
 * pair as an element with display text, hardware code and Tag. SetData hands each child of a
 * CONTROL document to SetAcquireMode or SetPower, which check the matching button. All of them act
 * on the form held in m_form, and the four watched buttons forward their changes as the adapter's
 * change notification.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using PP_Accessor;
using ProgrammerLibrary;

namespace PP_PC_Wrapper.Controls
{
    public class AdapterDVKProg1SWD : AdapterBase
    {
        #region Data

        /// <summary>
        /// Form whose SWD controls are read and written; GetControl replaces it with a new
        /// instance.
        /// </summary>
        private ControlsDVKProg1 m_form;

        #endregion

        #region Constructors

        /// <summary>
        /// Sets the fixed port type and the SWD protocol and subscribes the handler to all four SWD
        /// radio buttons, so selections made by SetAcquireMode and SetPower also raise
        /// notifications.
        /// </summary>
        public AdapterDVKProg1SWD(ControlsDVKProg1 form)
        {
            PortType = "DVKProg1";
            Protocol = CyTransferProtocol.CY_SWD;
            m_form = form;
            EventHandler OnControlChangedHandler = Handler_OnControlChanged;
            m_form.rbReset_SWD.CheckedChanged += OnControlChangedHandler;
            m_form.rbPowerCycle_SWD.CheckedChanged += OnControlChangedHandler;
            m_form.rbExt_SWD.CheckedChanged += OnControlChangedHandler;
            m_form.rbInt_SWD.CheckedChanged += OnControlChangedHandler;
        }

        #endregion

        #region IPPCustomControl Members

        /// <summary>
        /// Only rbReset_SWD is tested: whenever it is not checked the power-cycle values are
        /// reported, even if neither button is checked.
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
        /// External is tested first; with neither button checked the internal values are reported.
        /// </summary>
        private void GetPowerValues(out string guiValue, out string hwValue, out string phValue)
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
                guiValue = m_form.rbInt_SWD.Text;
                hwValue = "Int";
                phValue = m_form.rbInt_SWD.Tag.ToString();
            }
        }

        private CyErrorCode SetAcquireMode(XmlNode controlNode)
        {
            XmlNodeList nodeList = controlNode.SelectNodes("ACQUIRE_MODE");
            if (nodeList == null || nodeList.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            XmlNode freqNode = nodeList[0];

            if (freqNode.Attributes == null || freqNode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }
            // The comparison ignores case because both the attribute and each Tag are upper-cased;
            // an unmatched value returns an error and leaves the selection as it was.
            string phValue = freqNode.Attributes["PH_Value"].Value.ToUpper();
            if (phValue == m_form.rbReset_SWD.Tag.ToString().ToUpper())
            {
                m_form.rbReset_SWD.Checked = true;
            }
            else if (phValue == m_form.rbPowerCycle_SWD.Tag.ToString().ToUpper())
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
            // A non-numeric PH_Value fails here, so only numeric text reaches the Ext comparison.
            // Any positive number selects internal power, and zero or below selects external only
            // if its text equals rbExt_SWD's Tag exactly.
            int pIntValue;
            if (!int.TryParse(powerNode.Attributes["PH_Value"].Value, out pIntValue))
            {
                return new CyErrorCode("Incorrect format value specified.");
            }

            string phValue = powerNode.Attributes["PH_Value"].Value;
            if (pIntValue > 0)
            {
                m_form.rbInt_SWD.Checked = true;
            }
            else if (phValue == m_form.rbExt_SWD.Tag.ToString())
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

        #region Overrides of AdapterBase

        /// <summary>
        /// Writes a CONTROL root with PORT_TYPE and PROTOCOL, then ACQUIRE_MODE and POWER elements,
        /// each with GUI_Value, HW_Value and PH_Value. Attributes are set by index right after
        /// being appended, so index and append order must agree.
        /// </summary>
        public override XmlDocument GetData()
        {
            string guiValue;
            string hwValue;
            string phValue;

            XmlDocument xmlDoc = new XmlDocument();
            xmlDoc.AppendChild(xmlDoc.CreateElement("", "CONTROL", ""));
            XmlNode xmlControlNode = xmlDoc.LastChild;
            XmlAttributeCollection contrAttrs = xmlControlNode.Attributes;

            if (contrAttrs != null)
            {
                contrAttrs.Append(xmlDoc.CreateAttribute("PORT_TYPE"));
                contrAttrs[0].Value = PortType;
                contrAttrs.Append(xmlDoc.CreateAttribute("PROTOCOL"));
                contrAttrs[1].Value = Protocol.ToString();
            }

            xmlControlNode.AppendChild(xmlDoc.CreateElement("", "ACQUIRE_MODE", ""));
            XmlNode xmlAmNode = xmlControlNode.LastChild;
            GetAcquireModeValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection amAttrs = xmlAmNode.Attributes;
            if (amAttrs != null)
            {
                amAttrs.Append(xmlDoc.CreateAttribute("GUI_Value"));
                amAttrs[0].Value = guiValue;
                amAttrs.Append(xmlDoc.CreateAttribute("HW_Value"));
                amAttrs[1].Value = hwValue;
                amAttrs.Append(xmlDoc.CreateAttribute("PH_Value"));
                amAttrs[2].Value = phValue;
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
        /// Takes the document's first child as CONTROL, applies its children in order and stops at
        /// the first error, keeping whatever was applied before it. Any other tag name, including
        /// non-element nodes, is an error. Each setter gets the whole CONTROL node and reads the
        /// first element with its tag, so a repeated tag applies the first copy again.
        /// </summary>
        public override CyErrorCode SetData(XmlDocument xmldoc)
        {
            // Overwritten on the first loop pass, which the child count check ensures runs.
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
            for (int i = 0; i < childCnt; i++)
            {
                XmlNode childNode = xmlControlNode.ChildNodes[i];
                switch (childNode.Name)
                {
                    case "ACQUIRE_MODE":
                        errorCode = SetAcquireMode(xmlControlNode);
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
        /// Each call builds a new ControlsDVKProg1 from the current form, makes it m_form and
        /// subscribes the handler to its SWD buttons, since the constructor's subscriptions are on
        /// the previous instance. The returned panel belongs to the new form.
        /// </summary>
        public override Control GetControl()
        {
            m_form = new ControlsDVKProg1(m_form);
            EventHandler OnControlChangedHandler = Handler_OnControlChanged;
            m_form.rbReset_SWD.CheckedChanged += OnControlChangedHandler;
            m_form.rbPowerCycle_SWD.CheckedChanged += OnControlChangedHandler;
            m_form.rbExt_SWD.CheckedChanged += OnControlChangedHandler;
            m_form.rbInt_SWD.CheckedChanged += OnControlChangedHandler;

            return m_form.ctrl_DVKProg1_SWD;
        }

        /// <summary>
        /// Forwards any SWD button change to the base notification without saying which control
        /// changed.
        /// </summary>
        private void Handler_OnControlChanged(object sender, EventArgs e)
        {
            Fire_OnControlChanged();
        }

        #endregion
    }
}
