/*
 * Binds the I2C page of a ControlsKitProg3Bridge form to an XML settings document for the
 * KitProg3_Bridge port. GetData reads the bus speed, power and voltage controls through the
 * Get*Values helpers and writes each one as a GUI_Value/HW_Value/PH_Value triple under a CONTROL
 * root. SetData sends the root's FREQUENCY, POWER and VOLTAGE children to setters that update the
 * controls. Handler_OnControlChanged checks a new voltage choice with
 * CyPortManager.CheckOverVoltage and reverts a rejected one; otherwise it raises the base class
 * change notification. GetControl replaces the form and attaches again the same seven
 * subscriptions the constructor makes.
 */
using System;
using System.Xml;
using System.Windows.Forms;
using PP_Accessor;

namespace PP_PC_Wrapper.Controls
{
	public class AdapterKitProg3I2C: AdapterBase
	{
        #region members

        /// <summary>
        /// Form holding the speed, power and voltage controls. GetControl replaces it, and the
        /// handler compares incoming combo boxes against the instance held here.
        /// </summary>
        private ControlsKitProg3Bridge m_form;
        /// <summary>
        /// Marks that the next SelectedIndexChanged comes from the handler's own revert, so that
        /// event is dropped instead of being checked or reported.
        /// </summary>
        private bool m_revertingVoltage;
        /// <summary>
        /// Index the handler last accepted. It stays -1 before any acceptance, and in that case a
        /// rejected choice falls back to index 0. SetVoltage does not update it.
        /// </summary>
        private int m_prevVoltageIndex = -1;

        #endregion members

        #region constructors

        /// <summary>
        /// Fixes the port type and protocol written by GetData, and sends changes from the four
        /// speed buttons, the voltage box and both power buttons to one handler.
        /// </summary>
        public AdapterKitProg3I2C(ControlsKitProg3Bridge form)
		{
            PortType = "KitProg3_Bridge";
            Protocol = CyTransferProtocol.CY_PROTOCOL_I2C;
			m_form = form;
			m_form.rb1MHz.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rb400K.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rb100K.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rb50K.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.cbVoltage_I2C.SelectedIndexChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rbPowerOn_I2C.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rbPowerOff_I2C.CheckedChanged += new EventHandler(Handler_OnControlChanged);
		}
		#endregion constructors

        #region private property methods

        /// <summary>
        /// Each speed button maps to fixed hardware and PH strings, the PH string being the number
        /// that matches the button's rate: for example 400K gives "02" and "400000". With no button
        /// checked the 100K values are reported, so every field is always filled.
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
		/// Int when the power-on button is checked and Ext when the power-off button is; if neither
		/// is checked the power-on triple is used. The PH value comes from the chosen button's Tag.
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
				guiValue = m_form.rbPowerOn_I2C.Text;
				hwValue = "Int";
                phValue = m_form.rbPowerOn_I2C.Tag.ToString();
            }
		}

        /// <summary>
        /// An unselected box (index -1) yields "0" for all three values. A selected item's text is
        /// used unchanged for both the GUI value and the hardware value.
        /// </summary>
        private void GetVoltageValue(out string guiValue, out string hwValue, out string phValue)
        {
            if (m_form.cbVoltage_I2C.SelectedIndex >= 0)
            {
                guiValue = m_form.cbVoltage_I2C.Text;
                hwValue = m_form.cbVoltage_I2C.Text;

                // Painfully by old hardware requirement voltage value should be sent as a decimal integer...
                try
                {
                    // Joins the whole and fractional parts and adds two zeros, for example "1.8"
                    // -> "1"+"8"+"00" = "1800". Text with no dot makes split[1] throw, and the
                    // catch reports "0".
                    string[] split = m_form.cbVoltage_I2C.Text.Split('.');
                    phValue = split[0] + split[1] + "00";
                }
                catch
                {
                    phValue = "0";
                }
            }
            else
            {
                guiValue = "0";
                hwValue = "0";
                phValue = "0";
            }
        }

        #endregion private property methods


        #region private xml data methods

        /// <summary>
        /// Takes the first FREQUENCY element under controlNode and compares its PH_Value exactly,
        /// case included, against each speed button's Tag. The literals written by GetSpeedValues
        /// are not used here. The first matching button is checked, and no match returns an error
        /// without touching the form.
        /// </summary>
        private CyErrorCode SetSpeed(XmlNode controlNode)
		{
			XmlNodeList nodeSpeed = controlNode.SelectNodes("FREQUENCY");
			if ((nodeSpeed == null) || (nodeSpeed.Count <= 0)) return new CyErrorCode("Incorrect xml structure");
			XmlNode nodeSpeedType = nodeSpeed[0];
			if ((nodeSpeedType.Attributes == null) || (nodeSpeedType.Attributes.Count <= 0)) return new CyErrorCode("Incorrect xml structure");
			// Indexing a missing PH_Value yields null, so .Value would throw rather than return an
			// error code.
			string phValue = nodeSpeedType.Attributes["PH_Value"].Value;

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
                return new CyErrorCode(string.Format("Not valid {0} attribute value", "speed"));
            }
			return CyErrorCode.OK;
		}

		private CyErrorCode SetPower(XmlNode controlNode)
		{
			XmlNodeList nodePower = controlNode.SelectNodes("POWER");
			if ((nodePower == null) || (nodePower.Count <= 0)) return new CyErrorCode("Incorrect xml structure");
			XmlNode nodePowerType = nodePower[0];
			if ((nodePowerType.Attributes == null) || (nodePowerType.Attributes.Count <= 0)) return new CyErrorCode("Incorrect xml structure");

            // The value has to parse as an int. A positive number turns power on, zero turns it
            // off, and a negative number is an error.
            if (!Int32.TryParse(nodePowerType.Attributes["PH_Value"].Value, out int phValue)) return new CyErrorCode("Incorrect format value specified.");

            if (phValue > 0)
            {
                m_form.rbPowerOn_I2C.Checked = true;
            }
            else if (phValue == 0)
            {
                m_form.rbPowerOff_I2C.Checked = true;
            }
            else
            {
                return new CyErrorCode(string.Format("Not valid {0} attribute value", "power"));
            }

			return CyErrorCode.OK;
		}

		private CyErrorCode SetVoltage(XmlNode controlNode)
		{
			XmlNodeList nodeVoltage = controlNode.SelectNodes("VOLTAGE");
			if ((nodeVoltage == null) || (nodeVoltage.Count <= 0)) return new CyErrorCode("Incorrect xml structure");
			XmlNode nodeVoltageType = nodeVoltage[0];
			if ((nodeVoltageType.Attributes == null) || (nodeVoltageType.Attributes.Count <= 0)) return new CyErrorCode("Incorrect xml structure");
			// Looked up by GUI_Value text through FindString, a case-insensitive prefix search
			// over the items.
			string guiValue = nodeVoltageType.Attributes["GUI_Value"].Value;

			int ind = m_form.cbVoltage_I2C.FindString(guiValue);
            if (ind > 0)
            {
                // m_prevVoltageIndex is left as it is here. When the box is visible and enabled
                // and the index differs, the SelectedIndexChanged raised by this assignment runs
                // the overvoltage check on the loaded voltage. A rejection reverts the selection
                // while this method still returns OK.
                m_form.cbVoltage_I2C.SelectedIndex = ind;
            }
            else
            {
                // Anything else selects the first item through the same event path and returns an
                // error, which ends SetData.
                m_form.cbVoltage_I2C.SelectedIndex = 0;
                return new CyErrorCode("Bad voltage value provided for KitProg3_I2C!");
            }
            return CyErrorCode.OK;
		}

		#endregion private xml data methods

		#region overrides

		/// <summary>
		/// Returns a new document on each call. The positional attribute writes below rely on each
		/// Append adding after the previous one on a freshly created element.
		/// </summary>
		public override XmlDocument GetData()
		{
			XmlNode rootNode;
			XmlNode childNode;
			XmlDocument xmlDocCtrl = new XmlDocument();

			// create a root node
            xmlDocCtrl.AppendChild(xmlDocCtrl.CreateElement(String.Empty, "CONTROL", String.Empty));
			rootNode = xmlDocCtrl.LastChild;
			// add root node attributes
			if (rootNode.Attributes != null)
			{
				rootNode.Attributes.Append(xmlDocCtrl.CreateAttribute("PORT_TYPE"));
				rootNode.Attributes[0].Value = PortType;
				rootNode.Attributes.Append(xmlDocCtrl.CreateAttribute("PROTOCOL"));
				rootNode.Attributes[1].Value = Protocol.ToString();
			}
			// speed node
            rootNode.AppendChild(xmlDocCtrl.CreateElement(String.Empty, "FREQUENCY", String.Empty));
			childNode = rootNode.LastChild;
			// guiValue, hwValue and phValue are declared here and reused by the POWER and VOLTAGE
			// blocks below.
			GetSpeedValues(out string guiValue, out string hwValue, out string phValue);
			if (childNode.Attributes != null)
			{
				childNode.Attributes.Append(xmlDocCtrl.CreateAttribute("GUI_Value"));
				childNode.Attributes[0].Value = guiValue;
				childNode.Attributes.Append(xmlDocCtrl.CreateAttribute("HW_Value"));
				childNode.Attributes[1].Value = hwValue;
				childNode.Attributes.Append(xmlDocCtrl.CreateAttribute("PH_Value"));
				childNode.Attributes[2].Value = phValue;
			}
			// power node
            rootNode.AppendChild(xmlDocCtrl.CreateElement(String.Empty, "POWER", String.Empty));
			childNode = rootNode.LastChild;
			GetPowerValues(out guiValue, out hwValue, out phValue);
			if (childNode.Attributes != null)
			{
				childNode.Attributes.Append(xmlDocCtrl.CreateAttribute("GUI_Value"));
				childNode.Attributes[0].Value = guiValue;
				childNode.Attributes.Append(xmlDocCtrl.CreateAttribute("HW_Value"));
				childNode.Attributes[1].Value = hwValue;
				childNode.Attributes.Append(xmlDocCtrl.CreateAttribute("PH_Value"));
				childNode.Attributes[2].Value = phValue;
			}
			// voltage node
            rootNode.AppendChild(xmlDocCtrl.CreateElement(String.Empty, "VOLTAGE", String.Empty));
            childNode = rootNode.LastChild;
            GetVoltageValue(out guiValue, out hwValue, out phValue);
            if (childNode.Attributes != null)
            {
                childNode.Attributes.Append(xmlDocCtrl.CreateAttribute("GUI_Value"));
                childNode.Attributes[0].Value = guiValue;
                childNode.Attributes.Append(xmlDocCtrl.CreateAttribute("HW_Value"));
                childNode.Attributes[1].Value = hwValue;
                childNode.Attributes.Append(xmlDocCtrl.CreateAttribute("PH_Value"));
                childNode.Attributes[2].Value = phValue;
            }

            return xmlDocCtrl;
		}

		/// <summary>
		/// Treats the document's first child node as the CONTROL root, so a leading declaration or
		/// comment would be picked instead and fail the structure check. Each child is sent to a
		/// setter by its name. The setter is given the root and re-selects the first element of
		/// that name, so a duplicate tag applies the first element again. The loop stops at the
		/// first unknown tag or failed setter and returns that result.
		/// </summary>
		public override CyErrorCode SetData(XmlDocument xmldoc)
		{
            // Overwritten on the first pass, since the optionsCount check guarantees at least one
            // iteration.
            CyErrorCode setResult = CyErrorCode.FAIL;
			if (xmldoc.ChildNodes.Count <= 0) return new CyErrorCode("Incorrect xml structure");
			XmlNode rootNode = xmldoc.ChildNodes[0];
			int optionsCount = xmldoc.ChildNodes[0].ChildNodes.Count;
			if (optionsCount <= 0) return new CyErrorCode("Incorrect xml structure");
			for (int i = 0; i < optionsCount; i++)
			{
				XmlNode node = rootNode.ChildNodes[i];
				switch (node.Name)
				{
					case "FREQUENCY":
						setResult = SetSpeed(rootNode);
						break;
					case "POWER":
						setResult = SetPower(rootNode);
						break;
					case "VOLTAGE":
                        setResult = SetVoltage(rootNode);
                        break;
					default:
						setResult = new CyErrorCode("Not valid xml tag found");
						break;
				}
				if (setResult.IsNotOk) break;
			}
			return setResult;
        }

		public override Control GetControl()
		{
            // The new form is assigned before the subscriptions, so they land on its controls and
            // the handler's ReferenceEquals check matches its voltage box.
            m_form = new ControlsKitProg3Bridge(m_form);
			m_form.rb1MHz.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rb400K.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rb100K.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rb50K.CheckedChanged += new EventHandler(Handler_OnControlChanged);
            m_form.cbVoltage_I2C.SelectedIndexChanged += new EventHandler(Handler_OnControlChanged);
            m_form.rbPowerOn_I2C.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rbPowerOff_I2C.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			// The returned control belongs to the new form, not to the one passed to the
			// constructor.
			return m_form.ctrl_KitProg3_I2C;
		}
		#endregion overrides

        #region handlers

        /// <summary>
        /// Radio buttons skip the voltage logic and go straight to Fire_OnControlChanged. So does a
        /// voltage box that is hidden, disabled, or not the current form's.
        /// </summary>
        private void Handler_OnControlChanged(object sender, EventArgs e)
        {
            // Swallows the event raised by the revert below and clears the flag so the next change
            // is handled normally.
            if (m_revertingVoltage)
            {
                m_revertingVoltage = false;
                return;
            }

            if (sender is ComboBox cb)
            {
                if (cb.Visible && cb.Enabled && ReferenceEquals(cb, m_form.cbVoltage_I2C))
                {
                    // An index equal to the accepted one, such as a re-selection, is not checked
                    // again.
                    if (cb.SelectedIndex != m_prevVoltageIndex)
                    {
                        CyErrorCode checkOvervoltage = CyPortManager.CheckOverVoltage(cb.Text, true);
                        if (checkOvervoltage.IsNotOk)
                        {
                            // The flag has to be set before SelectedIndex is assigned, because
                            // that assignment raises SelectedIndexChanged synchronously. The
                            // nested call then returns early, and this call returns without firing
                            // a change.
                            m_revertingVoltage = true;
                            cb.SelectedIndex = m_prevVoltageIndex < 0 ? 0 : m_prevVoltageIndex;
                            return;
                        }
                    }

                    // Only a voltage that passed the check, or an unchanged one, becomes the
                    // revert target for the next rejection.
                    m_prevVoltageIndex = cb.SelectedIndex;
                }
            }

            Fire_OnControlChanged();
        }

        #endregion
	}
}
