/*
 * Connects the four I2C speed buttons on a ControlsKitProg1 form to an XML settings document.
 * GetData reads the checked button through GetSpeedValues and writes a CONTROL element. That
 * element carries port type and protocol attributes and one FREQUENCY child, which holds the speed
 * as display text, hardware code and plain number. SetData walks the children of CONTROL and,
 * through SetSpeed, checks the button whose Tag equals the FREQUENCY PH_Value. The constructor and
 * GetControl attach one handler to every speed button, so any user change raises the base class
 * notification. GetControl swaps in a new form, so later reads and writes use that form.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using PP_Accessor;

namespace PP_PC_Wrapper.Controls
{
    public class AdapterKitProg1I2C : AdapterBase
    {
        /// <summary>
        /// Form whose radio buttons hold the current speed; the reading and writing paths both use
        /// it, and GetControl replaces it with a new instance.
        /// </summary>
        private ControlsKitProg1 m_form;

        #region " Constructor "

        /// <summary>
        /// One shared handler goes on all four speed buttons, so a CheckedChanged on any of them
        /// raises the adapter's change event.
        /// </summary>
        public AdapterKitProg1I2C(ControlsKitProg1 form)
        {
            PortType = "KitProg";
            Protocol = CyTransferProtocol.I2C;

            m_form = form;

            // Subscribe to get control back.
            EventHandler controlChanged = new EventHandler(Handler_OnControlChanged);
            m_form.rb1MHz.CheckedChanged += controlChanged;
            m_form.rb400K.CheckedChanged += controlChanged;
            m_form.rb100K.CheckedChanged += controlChanged;
            m_form.rb50K.CheckedChanged += controlChanged;
        }

        #endregion

        #region " Private methods "

        /// <summary>
        /// Maps the checked button to three strings: the button text, a two-digit hardware code and
        /// the speed in hertz. For example, 400K gives its text, "02" and "400000". With no button
        /// checked it reports the 100K values, so all three out values are always set.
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
        /// Reads the first FREQUENCY element under the given node and compares its PH_Value exactly
        /// with each button's Tag string. Checking a button raises CheckedChanged and so the change
        /// event. A value that matches no Tag leaves the buttons as they were and returns an error.
        /// </summary>
        private CyErrorCode SetSpeed(XmlNode controlNode)
        {
            XmlNodeList speedNodes = controlNode.SelectNodes("FREQUENCY");
            if (speedNodes == null || speedNodes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            XmlNode speedNode = speedNodes[0];
            if (speedNode.Attributes == null || speedNode.Attributes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            string speed = speedNode.Attributes["PH_Value"].Value;

            if (m_form.rb1MHz.Tag.ToString() == speed)
            {
                m_form.rb1MHz.Checked = true;
            }
            else if (m_form.rb400K.Tag.ToString() == speed)
            {
                m_form.rb400K.Checked = true;
            }
            else if (m_form.rb100K.Tag.ToString() == speed)
            {
                m_form.rb100K.Checked = true;
            }
            else if (m_form.rb50K.Tag.ToString() == speed)
            {
                m_form.rb50K.Checked = true;
            }
            else
            {
                return new CyErrorCode("Not valid speed attribute value");
            }

            return CyErrorCode.OK;
        }

        #endregion

        /// <summary>
        /// Builds a fresh document on each call. Attributes are filled by position, so the Append
        /// order must stay in step with the indexes 0, 1 and 2 used right after it.
        /// </summary>
        public override XmlDocument GetData()
        {
            string guiValue, hwValue, phValue;
            XmlDocument xmlDoc = new XmlDocument();

            xmlDoc.AppendChild(xmlDoc.CreateElement("", "CONTROL", ""));

            XmlNode portSettings = xmlDoc.LastChild;
            XmlAttributeCollection xmlattc = portSettings.Attributes;
            if (xmlattc != null)
            {
                xmlattc.Append(xmlDoc.CreateAttribute("PORT_TYPE"));
                xmlattc[0].Value = PortType;

                xmlattc.Append(xmlDoc.CreateAttribute("PROTOCOL"));
                xmlattc[1].Value = Protocol.ToString();
            }
            
            portSettings.AppendChild(xmlDoc.CreateElement("", "FREQUENCY", ""));
            XmlNode portSpeed = portSettings.LastChild;
            GetSpeedValues(out guiValue, out hwValue, out phValue);
            XmlAttributeCollection speedCollection = portSpeed.Attributes;
            if (speedCollection != null)
            {
                speedCollection.Append(xmlDoc.CreateAttribute("GUI_Value"));
                speedCollection[0].Value = guiValue;

                speedCollection.Append(xmlDoc.CreateAttribute("HW_Value"));
                speedCollection[1].Value = hwValue;

                speedCollection.Append(xmlDoc.CreateAttribute("PH_Value"));
                speedCollection[2].Value = phValue;
            }

            return xmlDoc;
        }

        /// <summary>
        /// Updates specific parameters of port.
        /// </summary>
        /// <param name="xmldoc">
        /// I2C-specific parameters:
        ///  FREQUENCY
        /// </param>
        /// <returns>CyErrorCode: if failed</returns>
        public override CyErrorCode SetData(XmlDocument xmldoc)
        {
            // The FAIL start value is never returned, since the count check below guarantees at
            // least one pass through the switch.
            CyErrorCode err = CyErrorCode.FAIL;
            if (xmldoc.ChildNodes.Count <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            int childCount = xmldoc.ChildNodes[0].ChildNodes.Count;
            if (childCount <= 0)
            {
                return new CyErrorCode("Incorrect xml structure");
            }

            XmlNode ctrlNode = xmldoc.ChildNodes[0];
            {
                // Children are handled in document order. Any tag other than FREQUENCY stops the
                // loop with an error, but settings applied by earlier children stay on the form.
                for (int i = 0; i < childCount; ++i)
                {
                    XmlNode xmltmp = ctrlNode.ChildNodes[i];
                    switch (xmltmp.Name)
                    {
                        case "FREQUENCY":
                            err = SetSpeed(ctrlNode);
                            break;

                        default:
                            err = new CyErrorCode("Not valid xml tag found");
                            break;
                    }

                    // Interrupt loop if error occur.
                    if (err.IsNotOk)
                    {
                        break;
                    }
                }
            }

            return err;
        }

        public override Control GetControl()
        {
            // The new form is built from the current one and replaces it, so the handlers are
            // attached to its buttons here. The returned control belongs to the new form.
            m_form = new ControlsKitProg1(m_form);

            // Subscribe to get control back
            EventHandler controlChanged = new EventHandler(Handler_OnControlChanged);
            m_form.rb1MHz.CheckedChanged += controlChanged;
            m_form.rb400K.CheckedChanged += controlChanged;
            m_form.rb100K.CheckedChanged += controlChanged;
            m_form.rb50K.CheckedChanged += controlChanged;

            return m_form.ctrl_TTBridge_I2C;
        }

        #region " Events "

        /// <summary>
        /// Forwards every speed button change to the base class without filtering. Switching
        /// buttons raises CheckedChanged on both the unchecked and the checked one, so one click
        /// notifies twice.
        /// </summary>
        private void Handler_OnControlChanged(object sender, EventArgs e)
        {
            Fire_OnControlChanged();
        }

        #endregion
    }
}
