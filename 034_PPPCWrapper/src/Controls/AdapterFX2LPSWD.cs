/*
 * Bridges the SWD panel of an FX2LP form and an XML description with ACQUIRE_MODE and POWER
 * elements, using the port type passed in by the caller. Only rbReset_SWD and rb33V_SWD are
 * involved: the Get*Values helpers report those two buttons' text, a fixed code and Tag whatever
 * their state, and the setters accept only those buttons' Tags. GetData writes these values as
 * attributes under a CONTROL root. SetData passes each child of such a root to the matching setter
 * and stops at the first error, with m_form as the state they share.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using PP_Accessor;

namespace PP_PC_Wrapper.Controls
{
    public class AdapterFX2LPSWD : AdapterBase
    {
        #region Data

        /// <summary>
        /// Form whose SWD controls are read and written; GetControl replaces it with a new
        /// instance.
        /// </summary>
        private ControlsFX2LP m_form;

        #endregion

        #region Constructors

        /// <summary>
        /// PortType comes from the caller and is written as given into GetData's PORT_TYPE
        /// attribute; only the two buttons are watched for changes.
        /// </summary>
        public AdapterFX2LPSWD(ControlsFX2LP form, string portType)
        {
            PortType = portType;
            Protocol = CyTransferProtocol.CY_SWD;
            m_form = form;
            EventHandler OnControlChangedHandler = Handler_OnControlChanged;
            m_form.rbReset_SWD.CheckedChanged += OnControlChangedHandler;
            m_form.rb33V_SWD.CheckedChanged += OnControlChangedHandler;
        }

        #endregion

        #region IPPCustomControl Members

        /// <summary>
        /// Both branches produce the same values, so the result always describes rbReset_SWD with
        /// code "Reset", whether or not it is checked.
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
                guiValue = m_form.rbReset_SWD.Text;
                hwValue = "Reset";
                phValue = m_form.rbReset_SWD.Tag.ToString();
            }
        }

        /// <summary>
        /// Both branches give rb33V_SWD's text and Tag with code "Int", regardless of the button's
        /// state.
        /// </summary>
        private void GetPowerValues(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.rb33V_SWD.Checked)
            {
                guiValue = m_form.rb33V_SWD.Text;
                hwValue = "Int";
                phValue = m_form.rb33V_SWD.Tag.ToString();
            }
            else
            {
                guiValue = m_form.rb33V_SWD.Text;
                hwValue = "Int";
                phValue = m_form.rb33V_SWD.Tag.ToString();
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
            // Case-insensitive match against rbReset_SWD's Tag only; any other value returns an
            // error and the selection is left unchanged.
            string phValue = freqNode.Attributes["PH_Value"].Value.ToUpper();
            if (phValue == m_form.rbReset_SWD.Tag.ToString().ToUpper())
            {
                m_form.rbReset_SWD.Checked = true;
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
            // Compared exactly against rb33V_SWD's Tag, without integer parsing; any other value
            // is rejected and the selection is left unchanged.
            string phValue = powerNode.Attributes["PH_Value"].Value;
            if (phValue == m_form.rb33V_SWD.Tag.ToString())
            {
                m_form.rb33V_SWD.Checked = true;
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
        /// Produces a CONTROL root with PORT_TYPE and PROTOCOL, followed by ACQUIRE_MODE and POWER
        /// elements. Because the helpers ignore button state, the content depends only on PortType
        /// and on the two buttons' Text and Tag.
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
        /// Applies the children of the document's first node in order, stopping at the first error
        /// with earlier settings kept. Tag names other than ACQUIRE_MODE and POWER fail, and each
        /// setter reads the first element of its tag from the whole CONTROL node.
        /// </summary>
        public override CyErrorCode SetData(XmlDocument xmldoc)
        {
            // Replaced in the first loop pass, which the child count check ensures runs.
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
        /// Builds a new ControlsFX2LP from the current form, makes it m_form and subscribes the two
        /// buttons on it, since the constructor's subscriptions stay on the previous instance. The
        /// returned SWD panel is part of the new form.
        /// </summary>
        public override Control GetControl()
        {
            m_form = new ControlsFX2LP(m_form);

            EventHandler OnControlChangedHandler = Handler_OnControlChanged;
            m_form.rbReset_SWD.CheckedChanged += OnControlChangedHandler;
            m_form.rb33V_SWD.CheckedChanged += OnControlChangedHandler;

            return m_form.ctrl_FX2LP_SWD;
        }

        /// <summary>
        /// Forwards either button's change to the base notification without saying which one
        /// changed.
        /// </summary>
        private void Handler_OnControlChanged(object sender, EventArgs e)
        {
            Fire_OnControlChanged();
        }

        #endregion
    }
}
