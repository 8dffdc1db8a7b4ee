/*******************************************************************************
File Name: AdapterKitProg2SPI.cs
Version 3.29

Description:
Encapsulates the KitProg2SPI-specific controls.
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
    /// Maps the SPI settings of a KitProg2 form to and from a CONTROL XML element: a frequency
    /// combo box plus radio buttons for shift direction, mode and power. GetData asks four getters
    /// for a display text, a hardware code and a numeric value per setting and writes them as
    /// FREQUENCY, SHIFT_DIR, MODE and POWER children. SetData dispatches each child by name to a
    /// setter that finds its node and selects the matching control. All nine controls share one
    /// handler that forwards every change to the host with no checks. GetControl replaces the form,
    /// and later reads and writes go to the replacement.
    /// </summary>
    public class AdapterKitProg2SPI : AdapterBase
    {
        /// <summary>
        /// Holds the current SPI controls; getters read it, setters write it, and GetControl
        /// replaces it.
        /// </summary>
        private ControlsKitProg2 m_form;

        public AdapterKitProg2SPI(ControlsKitProg2 form)
            : base()
        {
            //Initialization
            PortType = "KitProg2";
            Protocol = (CyTransferProtocol)CyCommunicationProtocols.KITPROG2_SPI;
            m_form = form;
            // One delegate covers the frequency combo and all eight radio buttons, so any edit
            // reaches Fire_OnControlChanged.
            EventHandler newHandler = new System.EventHandler(Handler_OnControlChanged);
            m_form.cbFreq.SelectedIndexChanged += newHandler;
            m_form.rbMSB.CheckedChanged += newHandler;
            m_form.rbLSB.CheckedChanged += newHandler;
            m_form.rbMode00.CheckedChanged += newHandler;
            m_form.rbMode01.CheckedChanged += newHandler;
            m_form.rbMode02.CheckedChanged += newHandler;
            m_form.rbMode03.CheckedChanged += newHandler;
            m_form.rbInt_SPI.CheckedChanged += newHandler;
            m_form.rbExt_SPI.CheckedChanged += newHandler;
        }

        #region Get Protocol Settings Values

        /// <summary>
        /// The combo text must be a plain decimal integer, or int.Parse throws and GetData fails.
        /// Example: "1000000" yields hardware value "f4240" (lowercase hex, no padding) and numeric
        /// value "1000000".
        /// </summary>
        private void GetFrequencyValues(out string guiValue, out string hwValue, out string phValue)
        {
            guiValue = m_form.cbFreq.Text;
            int iFreq = int.Parse(m_form.cbFreq.Text);
            hwValue = Convert.ToString(iFreq, 16);
            phValue = iFreq.ToString();
        }
        /// <summary>
        /// MSB gives hardware code "00" and LSB "01"; the numeric value is the checked button's Tag
        /// text.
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
                // With neither button checked the MSB values are used.
                guiValue = m_form.rbMSB.Text;
                hwValue = "00";
                phValue = m_form.rbMSB.Tag.ToString();
            }
        }
        /// <summary>
        /// Modes 0 to 3 map to hardware codes "00" to "03" in button order; numeric values come
        /// from each button's Tag.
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
                // With no mode checked, mode 0 is reported.
                guiValue = m_form.rbMode00.Text;
                hwValue = "00";
                phValue = m_form.rbMode00.Tag.ToString();
            }
        }
        /// <summary>
        /// Ext is checked first and gives "Ext"; otherwise the Int values are used, whether or not
        /// Int is checked.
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
        #endregion

        #region Set Protocol Settings Values
        /// <summary>
        /// Despite the out name, this only confirms that phValue equals an item's text exactly and
        /// returns that text as guiValue; no hardware value is produced. On no match guiValue stays
        /// empty and an error is returned.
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
        /// Takes PH_Value of the first FREQUENCY child; the lookup only succeeds for values that
        /// are already items of cbFreq.
        /// </summary>
        CyErrorCode SetFrequency(XmlNode controlNode)
        {
            XmlNodeList xmlNodeList = controlNode.SelectNodes("FREQUENCY");
            if (xmlNodeList == null || xmlNodeList.Count <= 0) return new CyErrorCode("Incorrect xml structure");

            XmlNode param_item = (XmlNode)xmlNodeList[0];
            if (param_item.Attributes == null || param_item.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            string guiValue;
            CyErrorCode retCode = ConvertPhFreqToHw(param_item.Attributes["PH_Value"].Value, out guiValue);
            if (retCode.IsNotOk) return retCode;

            // Selection is made by setting Text, which picks the item whose text equals guiValue.
            m_form.cbFreq.Text = guiValue;
            return CyErrorCode.OK;
        }

        /// <summary>
        /// Matches PH_Value against the MSB and LSB Tag texts after upper-casing both sides, so
        /// "msb" and "MSB" are equal.
        /// </summary>
        CyErrorCode SetShiftDir(XmlNode controlNode)
        {
            XmlNodeList xmlNodeList = controlNode.SelectNodes("SHIFT_DIR");

            if (xmlNodeList == null || xmlNodeList.Count <= 0) return new CyErrorCode("Incorrect xml structure");

            XmlNode param_item = (XmlNode)xmlNodeList[0];
            if (param_item.Attributes == null || param_item.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");

            string phVal = param_item.Attributes["PH_Value"].Value.ToUpper();
            if (phVal == m_form.rbMSB.Tag.ToString().ToUpper())
            {
                m_form.rbMSB.Checked = true;
            }
            else if (phVal == m_form.rbLSB.Tag.ToString().ToUpper())
            {
                m_form.rbLSB.Checked = true;
            }
            else
            {
                // A value matching neither tag returns an error and leaves the buttons as they
                // were.
                return new CyErrorCode("Not valid shift direction attribute value");
            }
            return CyErrorCode.OK;
        }

        /// <summary>
        /// Unlike SetShiftDir, mode matching compares PH_Value with each button's Tag text exactly,
        /// including case.
        /// </summary>
        CyErrorCode SetMode(XmlNode controlNode)
        {
            XmlNodeList xmlNodeList = controlNode.SelectNodes("MODE");

            if (xmlNodeList == null || xmlNodeList.Count <= 0) return new CyErrorCode("Incorrect xml structure");

            XmlNode param_item = (XmlNode)xmlNodeList[0];
            if (param_item.Attributes == null || param_item.Attributes.Count <= 0)
                return new CyErrorCode("Incorrect xml structure");
            string phValue = param_item.Attributes["PH_Value"].Value;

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

        /// <summary>
        /// PH_Value must parse as an integer before any check. A positive number selects Int;
        /// otherwise the raw text must equal the Ext button's Tag text.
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

            string phStrVal = param_item.Attributes["PH_Value"].Value;
            // Example: "2" selects Int. "0" selects Ext only if Ext's Tag text is "0", and any
            // other value returns an error.
            if (phPowerVal > 0)
            {
                m_form.rbInt_SPI.Checked = true;
            }
            else if (phStrVal == m_form.rbExt_SPI.Tag.ToString())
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

        #region Public AdapterBase Methods

        /// <summary>
        /// Used to export a xml document with control printable data (current values of the control).
        /// </summary>
        public override XmlDocument GetData()
        {
            // Each getter call overwrites these three outputs before they are written.
            string guiValue;
            string hwValue;
            string phValue;

            XmlDocument xmldoc = new XmlDocument();
            xmldoc.AppendChild(xmldoc.CreateElement("", "CONTROL", ""));
            XmlNode controlNode = xmldoc.LastChild;

            // Attributes are written by index right after being appended; this relies on each new
            // element starting with no attributes.
            XmlAttributeCollection attributes = controlNode.Attributes;
            if (attributes != null)
            {
                attributes.Append(xmldoc.CreateAttribute("PORT_TYPE"));
                attributes[0].Value = PortType;

                attributes.Append(xmldoc.CreateAttribute("PROTOCOL"));
                attributes[1].Value = Protocol.ToString();
            }

            // GetFrequencyValues can throw here if the combo text is not an integer, and then no
            // document is returned.
            controlNode.AppendChild(xmldoc.CreateElement("", "FREQUENCY", ""));
            XmlNode param_item = controlNode.LastChild;
            GetFrequencyValues(out guiValue, out hwValue, out phValue);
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

            // Children are emitted in the order FREQUENCY, SHIFT_DIR, MODE, POWER; SetData accepts
            // any order.
            controlNode.AppendChild(xmldoc.CreateElement("", "SHIFT_DIR", ""));
            param_item = controlNode.LastChild;
            GetShiftDirValues(out guiValue, out hwValue, out phValue);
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

            controlNode.AppendChild(xmldoc.CreateElement("", "MODE", ""));
            param_item = controlNode.LastChild;
            GetModeValues(out guiValue, out hwValue, out phValue);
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

            return xmldoc;
        }

        /// <summary>
        /// Used to import a xml document with control printable data and set the initial values of the control.
        /// </summary>
        /// <param name="xmldoc">Xml document with control programming data</param>
        public override CyErrorCode SetData(XmlDocument xmldoc)
        {
            // Remains FAIL only if no child is visited; otherwise it carries the last setter's
            // result.
            CyErrorCode retErrorCode = CyErrorCode.FAIL;

            //Verify there are some child nodes at all and take the first which must be "CONTROL"
            if (xmldoc.ChildNodes.Count <= 0) return new CyErrorCode("Incorrect xml structure");
            // The first node of the document is treated as CONTROL; its child count bounds the
            // loop.
            int paramCounter = xmldoc.ChildNodes[0].ChildNodes.Count;
            if (paramCounter <= 0) return new CyErrorCode("Incorrect xml structure");

            XmlNode controlNode = (XmlNode)xmldoc.ChildNodes[0];
            XmlNode param_item;
            for (int i = 0; i < paramCounter; i++)
            {
                // Setters search CONTROL for their own tag, so a duplicated tag reapplies its
                // first node rather than the one at this position.
                param_item = controlNode.ChildNodes[i];
                switch (param_item.Name)
                {
                    case "FREQUENCY":
                        retErrorCode = SetFrequency(controlNode);
                        break;
                    case "SHIFT_DIR":
                        retErrorCode = SetShiftDir(controlNode);
                        break;
                    case "MODE":
                        retErrorCode = SetMode(controlNode);
                        break;
                    case "POWER":
                        retErrorCode = SetPower(controlNode);
                        break;
                    default:
                        // An unexpected tag stops processing with an error; settings applied
                        // before it remain on the form.
                        retErrorCode = new CyErrorCode("Not valid xml tag found");
                        break;
                }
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
            // Replaces the form with a new instance built from the current one and subscribes the
            // handler on its controls; the old instance keeps its subscriptions.
            m_form = new ControlsKitProg2(m_form);
            EventHandler newHandler = new System.EventHandler(Handler_OnControlChanged);
            m_form.cbFreq.SelectedIndexChanged += newHandler;
            m_form.rbMSB.CheckedChanged += newHandler;
            m_form.rbLSB.CheckedChanged += newHandler;
            m_form.rbMode00.CheckedChanged += newHandler;
            m_form.rbMode01.CheckedChanged += newHandler;
            m_form.rbMode02.CheckedChanged += newHandler;
            m_form.rbMode03.CheckedChanged += newHandler;
            m_form.rbInt_SPI.CheckedChanged += newHandler;
            m_form.rbExt_SPI.CheckedChanged += newHandler;

            // The SPI panel of the new form is handed to the caller.
            return m_form.ctrl_Kitprog2_SPI;
        }
        #endregion

        #region Private
        /// <summary>
        /// No validation here: every SPI control change is forwarded, unlike the voltage check on
        /// the I2C side.
        /// </summary>
        void Handler_OnControlChanged(object sender, EventArgs e)
        {
            Fire_OnControlChanged();
        }
        #endregion
    }
}
