/*
 * Connects the I2C part of a MiniProg4 bridge form to the adapter interface, turning the form's
 * speed and voltage radio buttons into an XML settings document and back. GetData reads the
 * checked buttons through the two Get*Values helpers and writes a CONTROL element with FREQUENCY
 * and POWER children. SetData walks such a document and checks the matching buttons through
 * SetSpeed and SetPower. Every button change goes through Handler_OnControlChanged, which may
 * refuse a 5.0 V selection and otherwise fires Fire_OnControlChanged. GetControl swaps m_form for
 * a copy, so all later reads and writes act on the copy.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using PP_Accessor;

namespace PP_PC_Wrapper.Controls
{
	public class AdapterMiniProg4I2C : AdapterBase
	{
		/// <summary>
		/// Form whose I2C buttons are read and written. GetControl replaces it with a copy, so
		/// every method here works on the most recently returned form.
		/// </summary>
		private ControlsMiniProg4Bridge m_form;
		
		// For handling exceptional cases, when we should restore the last checked voltage radio button.
		private RadioButton m_lastCheckedVoltageRb = null;

		/// <summary>
		/// The same handler is attached to all four speed buttons and all five voltage buttons, so
		/// each selection change reaches Handler_OnControlChanged.
		/// </summary>
		public AdapterMiniProg4I2C(ControlsMiniProg4Bridge form)
		{
			this.PortType = "MiniProg4_Bridge";
			this.Protocol = CyTransferProtocol.CY_COMM_I2C;
			this.m_form = form;
			EventHandler handler = new EventHandler(Handler_OnControlChanged);
			this.m_form.rb1MHz.CheckedChanged   += handler;
			this.m_form.rb400K.CheckedChanged   += handler;
			this.m_form.rb100K.CheckedChanged   += handler;
			this.m_form.rb50K.CheckedChanged    += handler;
			this.m_form.rb25V_I2C.CheckedChanged += handler;
			this.m_form.rb33V_I2C.CheckedChanged += handler;
			this.m_form.rb50V_I2C.CheckedChanged += handler;
			this.m_form.rbExt_I2C.CheckedChanged += handler;
			this.m_form.rb18V_I2C.CheckedChanged += handler;
		}

		/// <summary>
		/// Returns the button caption, a hardware code string written verbatim, and the speed in
		/// Hz. Buttons are tested from fastest to slowest and the first checked one wins. If none
		/// is checked, the 100K triple is reported, so the output is never empty. For example, with
		/// rb400K checked the result is (rb400K.Text, "02", "400000").
		/// </summary>
		private void GetSpeedValues(out string guiValue, out string hwValue, out string phValue)
		{
			if (this.m_form.rb1MHz.Checked)
			{
				guiValue = this.m_form.rb1MHz.Text;
				hwValue  = "05";
				phValue  = "1000000";
			}
			else if (this.m_form.rb400K.Checked)
			{
				guiValue = this.m_form.rb400K.Text;
				hwValue  = "02";
				phValue  = "400000";
			}
			else if (this.m_form.rb100K.Checked)
			{
				guiValue = this.m_form.rb100K.Text;
				hwValue  = "01";
				phValue  = "100000";
			}
			else if (this.m_form.rb50K.Checked)
			{
				guiValue = this.m_form.rb50K.Text;
				hwValue  = "04";
				phValue  = "50000";
			}
			else
			{
				guiValue = this.m_form.rb100K.Text;
				hwValue  = "01";
				phValue  = "100000";
			}
		}

		/// <summary>
		/// Unlike the speed values, the PH value is taken from the button's Tag rather than a
		/// literal. If none of the four fixed voltages is checked, the external option is reported.
		/// </summary>
		private void GetPowerValues(out string guiValue, out string hwValue, out string phValue)
		{
			if (this.m_form.rb50V_I2C.Checked)
			{
				guiValue = this.m_form.rb50V_I2C.Text;
				hwValue  = "5.0";
				phValue  = this.m_form.rb50V_I2C.Tag.ToString();
			}
			else if (this.m_form.rb33V_I2C.Checked)
			{
				guiValue = this.m_form.rb33V_I2C.Text;
				hwValue  = "3.3";
				phValue  = this.m_form.rb33V_I2C.Tag.ToString();
			}
			else if (this.m_form.rb18V_I2C.Checked)
			{
				guiValue = this.m_form.rb18V_I2C.Text;
				hwValue  = "1.8";
				phValue  = this.m_form.rb18V_I2C.Tag.ToString();
			}
			else if (this.m_form.rb25V_I2C.Checked)
			{
				guiValue = this.m_form.rb25V_I2C.Text;
				hwValue  = "2.5";
				phValue  = this.m_form.rb25V_I2C.Tag.ToString();
			}
			else
			{
				guiValue = this.m_form.rbExt_I2C.Text;
				hwValue  = "Ext";
				phValue  = this.m_form.rbExt_I2C.Tag.ToString();
			}
		}
		
		/// <summary>
		/// Receives the CONTROL node rather than the FREQUENCY child, and reads the first FREQUENCY
		/// element's PH_Value. That value is matched against each speed button's Tag as an exact
		/// string. Checking a button raises CheckedChanged and so reaches the handler. If no Tag
		/// matches, an error is returned and the current selection stays as it was.
		/// </summary>
		private CyErrorCode SetSpeed(XmlNode controlNode)
		{
			XmlNodeList nodeList = controlNode.SelectNodes("FREQUENCY");
			if (nodeList == null || nodeList.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}
			XmlNode frequencyNode = nodeList[0];
			if (frequencyNode.Attributes == null || frequencyNode.Attributes.Count <= 0 ||
				frequencyNode.Attributes["PH_Value"] == null)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			string speedValue = frequencyNode.Attributes["PH_Value"].Value;
			
			if (this.m_form.rb1MHz.Tag.ToString() == speedValue)
			{
				this.m_form.rb1MHz.Checked = true;
			}
			else if (this.m_form.rb400K.Tag.ToString() == speedValue)
			{
				this.m_form.rb400K.Checked = true;
			}
			else if (this.m_form.rb100K.Tag.ToString() == speedValue)
			{
				this.m_form.rb100K.Checked = true;
			}
			else if (this.m_form.rb50K.Tag.ToString() == speedValue)
			{
				this.m_form.rb50K.Checked = true;
			}
			else
			{
				return new CyErrorCode(string.Format("Not valid {0} attribute value", "speed"));
			}
			return CyErrorCode.OK;
		}
		
		/// <summary>
		/// Checking the 5.0 V button here raises the same over-voltage check in the handler, which
		/// can put the previous button back even though this method then returns OK.
		/// </summary>
		private CyErrorCode SetPower(XmlNode controlNode)
		{
			XmlNodeList nodeList = controlNode.SelectNodes("POWER");
			if (nodeList == null || nodeList.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}
			XmlNode powerNode = nodeList[0];
			if (powerNode.Attributes == null || powerNode.Attributes.Count <= 0 ||
				powerNode.Attributes["PH_Value"] == null)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			string powValue = powerNode.Attributes["PH_Value"].Value;
			if (powValue == this.m_form.rb50V_I2C.Tag.ToString())
			{
				this.m_form.rb50V_I2C.Checked = true;
			}
			else if (powValue == this.m_form.rb33V_I2C.Tag.ToString())
			{
				this.m_form.rb33V_I2C.Checked = true;
			}
			else if (powValue == this.m_form.rb18V_I2C.Tag.ToString())
			{
				this.m_form.rb18V_I2C.Checked = true;
			}
			else if (powValue == this.m_form.rb25V_I2C.Tag.ToString())
			{
				this.m_form.rb25V_I2C.Checked = true;
			}
			else if (powValue == this.m_form.rbExt_I2C.Tag.ToString())
			{
				this.m_form.rbExt_I2C.Checked = true;
			}
			else
			{
				return new CyErrorCode(string.Format("Not valid {0} attribute value", "power"));
			}
			return CyErrorCode.OK;
		}
		
		#region IPPAdapter implementation

		/// <summary>
		/// Attributes are filled by index right after each Append, so the order of the Append calls
		/// decides which index holds which attribute. SetData later reads only PH_Value.
		/// </summary>
		public override XmlDocument GetData()
		{
			XmlDocument xmldoc = new XmlDocument();
			xmldoc.AppendChild(xmldoc.CreateElement(string.Empty, "CONTROL", string.Empty));
			XmlNode controlNode = xmldoc.LastChild;
			XmlAttributeCollection controlNodeAttr = controlNode.Attributes;
			if (controlNodeAttr != null)
			{
				controlNodeAttr.Append(xmldoc.CreateAttribute("PORT_TYPE"));
				controlNodeAttr[0].Value = this.PortType;
				controlNodeAttr.Append(xmldoc.CreateAttribute("PROTOCOL"));
				controlNodeAttr[1].Value = this.Protocol.ToString();
			}

			controlNode.AppendChild(xmldoc.CreateElement(string.Empty, "FREQUENCY", string.Empty));
			string guiValue, hwValue, phValue;
			XmlNode childNode = controlNode.LastChild;
			GetSpeedValues(out guiValue, out hwValue, out phValue);
			XmlAttributeCollection childNodeAttr = childNode.Attributes;
			if (childNodeAttr != null)
			{
				childNodeAttr.Append(xmldoc.CreateAttribute("GUI_Value"));
				childNodeAttr[0].Value = guiValue;
				childNodeAttr.Append(xmldoc.CreateAttribute("HW_Value"));
				childNodeAttr[1].Value = hwValue;
				childNodeAttr.Append(xmldoc.CreateAttribute("PH_Value"));
				childNodeAttr[2].Value = phValue;
			}

			controlNode.AppendChild(xmldoc.CreateElement(string.Empty, "POWER", string.Empty));
			childNode = controlNode.LastChild;
			GetPowerValues(out guiValue, out hwValue, out phValue);
			childNodeAttr = childNode.Attributes;
			if (childNodeAttr != null)
			{
				childNodeAttr.Append(xmldoc.CreateAttribute("GUI_Value"));
				childNodeAttr[0].Value = guiValue;
				childNodeAttr.Append(xmldoc.CreateAttribute("HW_Value"));
				childNodeAttr[1].Value = hwValue;
				childNodeAttr.Append(xmldoc.CreateAttribute("PH_Value"));
				childNodeAttr[2].Value = phValue;
			}

			return xmldoc;
		}

		/// <summary>
		/// Children of the first root node are handled in document order, and the loop stops at the
		/// first non-OK result. Each setter is given the CONTROL node, so a repeated tag re-applies
		/// the first element of that name. Any other child, including a comment node, gives "Not
		/// valid xml tag found". The earlier count checks ensure the loop runs at least once, so
		/// the initial FAIL is always overwritten.
		/// </summary>
		public override CyErrorCode SetData(XmlDocument xmldoc)
		{
			CyErrorCode error = CyErrorCode.FAIL;
			if (xmldoc.ChildNodes.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}
			int nChildCountCONTROL= xmldoc.ChildNodes[0].ChildNodes.Count;
			if (nChildCountCONTROL <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}
			XmlNode rootNode = xmldoc.ChildNodes[0];// CONTROL
			
			for (int j = 0; j < nChildCountCONTROL; j++)
			{
				XmlNode childNode = rootNode.ChildNodes[j];
				switch (childNode.Name)
				{
					case "FREQUENCY":
						//# Setting current speed from XmlDoc object
						error = SetSpeed(rootNode);
						break;
					case "POWER":
						//# Setting current voltage from XmlDoc object
						error = SetPower(rootNode);
						break;
						
					default:
						error = new CyErrorCode("Not valid xml tag found");
						break;
				}
				if (error.IsNotOk)
				{
					break;
				}
			}
			return error;
		}

		/// <summary>
		/// After the copy, the handler is attached to the new form's buttons. The handler's 5.0 V
		/// comparison also uses m_form, so it only recognises the copy's button.
		/// </summary>
		public override Control GetControl()
		{
			// We need to clone the user control for multi tab functionality in the Bridge Control Panel.
			this.m_form = new ControlsMiniProg4Bridge(this.m_form);
			EventHandler handler = new EventHandler(Handler_OnControlChanged);
			this.m_form.rb1MHz.CheckedChanged   += handler;
			this.m_form.rb400K.CheckedChanged   += handler;
			this.m_form.rb100K.CheckedChanged   += handler;
			this.m_form.rb50K.CheckedChanged    += handler;
			this.m_form.rb25V_I2C.CheckedChanged += handler;
			this.m_form.rb33V_I2C.CheckedChanged += handler;
			this.m_form.rb50V_I2C.CheckedChanged += handler;
			this.m_form.rbExt_I2C.CheckedChanged += handler;
			this.m_form.rb18V_I2C.CheckedChanged += handler;
			return this.m_form.ctrl_MP4_I2C;
		}

		#endregion

		/// <summary>
		/// A group change raises CheckedChanged on both the button losing the check and the one
		/// gaining it, so a notification fires for each. When 5.0 V becomes checked and
		/// CyPortManager.CheckOverVoltage returns an error, the notification is suppressed and the
		/// remembered button is checked again. That re-check raises its own CheckedChanged, which
		/// re-enters this handler and fires for that button.
		/// </summary>
		private void Handler_OnControlChanged(object sender, EventArgs e)
		{
			RadioButton rb = sender as RadioButton;
			bool fireEvent = true;
			if (rb != null && rb.Visible && rb.Checked)
			{
				if (rb == this.m_form.rb50V_I2C)
				{
					CyErrorCode error = CyPortManager.CheckOverVoltage(true);
					if (error.IsNotOk)
					{
						fireEvent = false;
						if (this.m_lastCheckedVoltageRb != null)
						{
							this.m_lastCheckedVoltageRb.Checked = true;
						}
					}
				}
			}
			// The sender is stored whatever happened, including a button that was just unchecked
			// or a speed button.
			this.m_lastCheckedVoltageRb = rb;
			if (fireEvent)
			{
				Fire_OnControlChanged();
			}
		}
	}
}
