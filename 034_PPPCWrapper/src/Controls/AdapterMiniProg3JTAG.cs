/*
 * Binds the MiniProg3 JTAG settings panel to an XML CONTROL document that carries the port type,
 * protocol, clock frequency, acquire mode and power. The constructor and GetControl attach one
 * change handler to the clock combo box and to each voltage and acquire-mode radio button. GetData
 * reads each control group through its Get*Values helper and writes a GUI, HW and PH value triple
 * under FREQUENCY, ACQUIRE_MODE and POWER. SetData walks those children and uses only each
 * PH_Value to select a control. GetControl replaces the form held in m_form, so handlers are
 * attached again to the new instance.
 */
using System.Windows.Forms;
using System.Xml;
using PP_Accessor;



namespace PP_PC_Wrapper.Controls
{
	/// <summary>
	/// Defines methods to work with UI for MiniProg3 JTAG
	/// </summary>
	public class AdapterMiniProg3JTAG : AdapterBase
	{
		/// <summary>
		/// Form whose controls every getter and setter reads and writes; GetControl swaps it for a
		/// new instance.
		/// </summary>
		ControlsMiniProg3 m_form;
		/// <summary>
		/// Sender of the previous Handler_OnControlChanged call, used to restore the selection when
		/// a 5V choice is refused; null when that sender was the combo box.
		/// </summary>
		RadioButton m_lastCheckedVoltageRb;


		#region Public methods


		/// <summary>
		/// Sets the PortType and Protocol that GetData writes as root attributes, then subscribes
		/// the same controls that GetControl subscribes; the two lists must stay in step.
		/// </summary>
		public AdapterMiniProg3JTAG( ControlsMiniProg3 form )
		{
			PortType = "MiniProg3";
			Protocol = CyTransferProtocol.JTAG;
			m_form = form;
	
			m_form.cbClkSpeed_JTAG.SelectedIndexChanged += new System.EventHandler(Handler_OnControlChanged);

			//Update Power
			m_form.rb50V_JTAG.CheckedChanged	+= new System.EventHandler(Handler_OnControlChanged);
			m_form.rb33V_JTAG.CheckedChanged	+= new System.EventHandler(Handler_OnControlChanged);
			m_form.rb25V_JTAG.CheckedChanged	+= new System.EventHandler(Handler_OnControlChanged);
			m_form.rb18V_JTAG.CheckedChanged	+= new System.EventHandler(Handler_OnControlChanged);
			m_form.rbExt_JTAG.CheckedChanged	+= new System.EventHandler(Handler_OnControlChanged);

			// Update Acquire mode 
			m_form.rbReset_JTAG.CheckedChanged			+= new System.EventHandler(Handler_OnControlChanged);
			m_form.rbPowerCycle_JTAG.CheckedChanged		+= new System.EventHandler(Handler_OnControlChanged);

		}


		#endregion


		#region Private methods

		/// <summary>
		/// Converting of physical freqs values from file to values for UI control
		/// </summary>
		/// <param name="phValue">Physical value</param>
		/// <param name="guiValue">Value for UI control</param>
		private CyErrorCode ConvertPhFreqToHw( string phValue, out string guiValue )
		{
			// Stays OK unless no branch matches, in which case guiValue remains the empty string.
			CyErrorCode retCode = CyErrorCode.OK;
			guiValue	= "";

			// Maps a PH_Value frequency string to a combo item by fixed position, descending from
			// Items[0] to Items[12], so the combo's item order must match this table. Example:
			// "12000000" yields the text of Items[2]. The compare is exact, so "12000000 " or "12
			// MHz" falls through to the error.
			if ("24000000" == phValue)
			{
				guiValue = m_form.cbClkSpeed_JTAG.Items[0].ToString();
			}
			else if ("16000000" == phValue)
			{
				guiValue = m_form.cbClkSpeed_JTAG.Items[1].ToString();
			}
			else if ("12000000" == phValue)
			{
				guiValue = m_form.cbClkSpeed_JTAG.Items[2].ToString();
			}
			else if ("8000000" == phValue)
			{
				guiValue = m_form.cbClkSpeed_JTAG.Items[3].ToString();
			}
			else if ("6000000" == phValue)
			{
				guiValue = m_form.cbClkSpeed_JTAG.Items[4].ToString();
			}
			else if ("4000000" == phValue)
			{
				guiValue = m_form.cbClkSpeed_JTAG.Items[5].ToString();
			}
			else if ("3200000" == phValue)
			{
				guiValue = m_form.cbClkSpeed_JTAG.Items[6].ToString();
			}
			else if ("3000000" == phValue)
			{
				guiValue = m_form.cbClkSpeed_JTAG.Items[7].ToString();
			}
			else if ("1600000" == phValue)
			{
				guiValue = m_form.cbClkSpeed_JTAG.Items[8].ToString();
			}
			else if ("1500000" == phValue)
			{
				guiValue = m_form.cbClkSpeed_JTAG.Items[9].ToString();
			}
			else if ("800000" == phValue)
			{
				guiValue = m_form.cbClkSpeed_JTAG.Items[10].ToString();
			}
			else if ("400000" == phValue)
			{
				guiValue = m_form.cbClkSpeed_JTAG.Items[11].ToString();
			}
			else if ("200000" == phValue)
			{
				guiValue = m_form.cbClkSpeed_JTAG.Items[12].ToString();
			}		
			else
			{
				retCode = new CyErrorCode( "Incorrect frequency value found" );
			}
			
			return retCode;			
		}

		/// <summary>
		/// Gets frequency parameters from the UI
		/// </summary>
		/// <param name="guiValue">UI control value</param>
		/// <param name="hwValue">HW value</param>
		/// <param name="phValue">Firmware value</param>
		private void GetFrequencyValues(	out string guiValue,
											out string hwValue,
											out string phValue)
		{
			
			// Combo text is compared with each item's text; the index-to-PH pairs mirror
			// ConvertPhFreqToHw, so a GetData then SetData round trip selects the same item.
			guiValue = m_form.cbClkSpeed_JTAG.Text;

			if (m_form.cbClkSpeed_JTAG.Items[0].ToString() == guiValue)
			{
				hwValue = "04";
				phValue = "24000000";
			}
			else if (m_form.cbClkSpeed_JTAG.Items[1].ToString() == guiValue)
			{
				hwValue = "10";
				phValue = "16000000";
			}
			else if (m_form.cbClkSpeed_JTAG.Items[2].ToString() == guiValue)
			{
				hwValue = "84";
				phValue = "12000000";
			}
			else if (m_form.cbClkSpeed_JTAG.Items[3].ToString() == guiValue)
			{
				hwValue = "90";
				phValue = "8000000";
			}
			else if (m_form.cbClkSpeed_JTAG.Items[4].ToString() == guiValue)
			{
				hwValue = "60";
				phValue = "6000000";
			}
			else if (m_form.cbClkSpeed_JTAG.Items[5].ToString() == guiValue)
			{
				hwValue = "91";
				phValue = "4000000";
			}
			else if (m_form.cbClkSpeed_JTAG.Items[6].ToString() == guiValue)
			{
				hwValue = "18";
				phValue = "3200000";
			}
			else if (m_form.cbClkSpeed_JTAG.Items[7].ToString() == guiValue)
			{
				hwValue = "E0";
				phValue = "3000000";
			}
			else if (m_form.cbClkSpeed_JTAG.Items[8].ToString() == guiValue)
			{
				hwValue = "98";
				phValue = "1600000";
			}
			else if (m_form.cbClkSpeed_JTAG.Items[9].ToString() == guiValue)
			{
				hwValue = "C0";
				phValue = "1500000";
			}
			else if (m_form.cbClkSpeed_JTAG.Items[10].ToString() == guiValue)
			{
				hwValue = "99";
				phValue = "800000";
			}
			else if (m_form.cbClkSpeed_JTAG.Items[11].ToString() == guiValue)
			{
				hwValue = "1A";
				phValue = "400000";
			}
			else if (m_form.cbClkSpeed_JTAG.Items[12].ToString() == guiValue)
			{
				hwValue = "9A";
				phValue = "200000";
			}
			else
			{
				// Text matching no item, such as typed text, gets the same HW and PH values as
				// Items[7], while guiValue keeps the raw text.
				hwValue = "E0";
				phValue = "3000000";
			}			
		}

		/// <summary>
		/// Gets acquire mode parameters from the UI
		/// </summary>
		/// <param name="guiValue">UI control value</param>
		/// <param name="hwValue">HW value</param>
		/// <param name="phValue">Firmware value</param>
		private void GetAcquireModeValues(	out string guiValue, 
											out string hwValue,
											out string phValue )
		
		{
			// Only Reset is tested; any other state, including neither button checked, reports
			// PowerCycle. The PH value comes from the button's Tag, so each Tag must be set.
			if (m_form.rbReset_JTAG.Checked)
			{
				guiValue = m_form.rbReset_JTAG.Text;
				hwValue = "Reset";
				phValue = m_form.rbReset_JTAG.Tag.ToString();

			}
			else
			{
				guiValue = m_form.rbPowerCycle_JTAG.Text;
				hwValue = "Power";
				phValue = m_form.rbPowerCycle_JTAG.Tag.ToString();
			}
		}

		/// <summary>
		/// Gets power parameters from the UI
		/// </summary>
		/// <param name="guiValue">UI control value</param>
		/// <param name="hwValue">HW value</param>
		/// <param name="phValue">Firmware value</param>
		private void GetPowerValues(	out string guiValue,
										out string hwValue,
										out string phValue)
		{
			// Checks run in the order 5.0, 3.3, 1.8, 2.5, Ext; the PH value is the checked
			// button's Tag.
			if (m_form.rb50V_JTAG.Checked)
			{
				guiValue = m_form.rb50V_JTAG.Text;
				hwValue = "5.0";
				phValue = m_form.rb50V_JTAG.Tag.ToString();
			}
			else if (m_form.rb33V_JTAG.Checked)
			{
				guiValue = m_form.rb33V_JTAG.Text;
				hwValue = "3.3";
				phValue = m_form.rb33V_JTAG.Tag.ToString();
			}
			else if (m_form.rb18V_JTAG.Checked)
			{
				guiValue = m_form.rb18V_JTAG.Text;
				hwValue = "1.8";
				phValue = m_form.rb18V_JTAG.Tag.ToString();
			}
			else if (m_form.rb25V_JTAG.Checked)
			{
				guiValue = m_form.rb25V_JTAG.Text;
				hwValue = "2.5";
				phValue = m_form.rb25V_JTAG.Tag.ToString();
			}
			else if (m_form.rbExt_JTAG.Checked)
			{
				guiValue = m_form.rbExt_JTAG.Text;
				hwValue = "Ext";
				phValue = m_form.rbExt_JTAG.Tag.ToString();
			}
			else 
			{
				// With no voltage button checked, the 5V values are reported, so GetData never
				// leaves POWER empty.
				guiValue = m_form.rb50V_JTAG.Text;
				hwValue = "5.0";
				phValue = m_form.rb50V_JTAG.Tag.ToString();
			}
		}

		/// <summary>
		/// Sets required frequency value by xml node
		/// </summary>
		/// <param name="controlNode">Node to set value from</param>
		private CyErrorCode SetFrequency(XmlNode controlNode)
		{
			// Receives the CONTROL node, not the FREQUENCY child, and uses only the first
			// FREQUENCY element found under it.
			XmlNodeList xmlDataList = controlNode.SelectNodes("FREQUENCY");

			if (null == xmlDataList || 0 >= xmlDataList.Count)
			{
				return new CyErrorCode("Incorrect xml structure");
			}
			else
			{
				XmlNode node = xmlDataList[0];
				// An element with no attributes is rejected here; GUI_Value and HW_Value are never
				// read, only PH_Value.
				if (null == node.Attributes || 0 >= node.Attributes.Count)
				{
					return new CyErrorCode("Incorrect xml structure");
				}

				string guiValue;
				// Using physical values only for configuration
				CyErrorCode retCode = ConvertPhFreqToHw(node.Attributes["PH_Value"].Value,
														out guiValue);				

				if (retCode.IsNotOk)
				{
					return retCode;
				}

				// Assigning Text selects the matching item, which can raise SelectedIndexChanged
				// and thus the change notification.
				m_form.cbClkSpeed_JTAG.Text = guiValue;
			}

			return CyErrorCode.OK;
		}

		/// <summary>
		/// Sets required aquire mode by xml node
		/// </summary>
		/// <param name="controlNode">Node to set value from</param>
		private CyErrorCode SetAcquireMode(XmlNode controlNode)
		{
			// Same lookup as SetFrequency: the first ACQUIRE_MODE child of the CONTROL node is
			// used.
			XmlNodeList xmlDataList = controlNode.SelectNodes("ACQUIRE_MODE");

			if (null == xmlDataList || 0 >= xmlDataList.Count)
			{
				return new CyErrorCode("Incorrect xml structure");
			}
			else
			{
				XmlNode node = xmlDataList[0];
				if (null == node.Attributes || 0 >= node.Attributes.Count)
				{
					return new CyErrorCode("Incorrect xml structure");
				}
				// Setting aquire modes values
				// Using physical values only for configuration
				string phValue = node.Attributes["PH_Value"].Value.ToUpper();
				// Both sides are upper-cased, so this match ignores case, unlike SetPower, which
				// compares exactly.
				if (phValue ==  m_form.rbReset_JTAG.Tag.ToString().ToUpper())
				{
					m_form.rbReset_JTAG.Checked = true;
				}
				else if (phValue == m_form.rbPowerCycle_JTAG.Tag.ToString().ToUpper())
				{
					m_form.rbPowerCycle_JTAG.Checked = true;
				}
				else
				{
					// An unmatched value leaves both acquire buttons as they were.
					return new CyErrorCode("Not valid acquire mode attribute value");
				}
			}

			return CyErrorCode.OK;
		}

		/// <summary>
		/// Sets required power by xml node
		/// </summary>
		/// <param name="controlNode">Node to set value from</param>
		private CyErrorCode SetPower(XmlNode controlNode)
		{
			// Same lookup as SetFrequency: the first POWER child of the CONTROL node is used.
			XmlNodeList xmlDataList = controlNode.SelectNodes("POWER");

			if (null == xmlDataList || 0 >= xmlDataList.Count)
			{
				return new CyErrorCode("Incorrect xml structure");
			}
			else
			{
				XmlNode node = xmlDataList[0];
				if (null == node.Attributes || 0 >= node.Attributes.Count)
				{
					return new CyErrorCode("Incorrect xml structure");
				}

				// Setting power values
				// Using physical values only for configuration
				string phValue = node.Attributes["PH_Value"].Value;
				// Exact, case-sensitive match against each button's Tag. Checking rb50V_JTAG
				// raises CheckedChanged, so the over-voltage check in the handler runs and may
				// revert the choice.
				if (phValue == m_form.rb50V_JTAG.Tag.ToString())
				{
					m_form.rb50V_JTAG.Checked = true;
				}
				else if (phValue == m_form.rb33V_JTAG.Tag.ToString())
				{
					m_form.rb33V_JTAG.Checked = true;
				}
				else if (phValue == m_form.rb18V_JTAG.Tag.ToString())
				{
					m_form.rb18V_JTAG.Checked = true;
				}
				else if (phValue == m_form.rb25V_JTAG.Tag.ToString())
				{
					m_form.rb25V_JTAG.Checked = true;
				}
				else if (phValue == m_form.rbExt_JTAG.Tag.ToString())
				{
					m_form.rbExt_JTAG.Checked = true;
				}
				else
				{
					return new CyErrorCode("Not valid power attribute value");
				}
			}

			return CyErrorCode.OK;
		}
		#endregion


		#region Override

		/// <summary>
		/// Gets all UI information and packs it into xml node
		/// </summary>
		/// <returns>Document to get packed data from</returns>
		public override XmlDocument GetData()
		{
			string guiValue;
			string hwValue;
			string phValue;
			// Builds a root CONTROL element with PORT_TYPE and PROTOCOL, then FREQUENCY,
			// ACQUIRE_MODE and POWER children in that order, each with GUI_Value, HW_Value and
			// PH_Value.
			XmlDocument xmldoc = new XmlDocument();

			// Create and setting up attributes of the main xml node
			xmldoc.AppendChild( xmldoc.CreateElement("", "CONTROL", "" ) );
			XmlNode mainNode = xmldoc.LastChild;

			XmlAttributeCollection xmlMainNodeAttrCollection = mainNode.Attributes;
			// Attribute values are set by index, which works because each attribute is appended to
			// an empty collection: [0], then [1], then [2] is always the attribute just added.
			if (null != xmlMainNodeAttrCollection)
			{
				xmlMainNodeAttrCollection.Append(xmldoc.CreateAttribute("PORT_TYPE"));
				xmlMainNodeAttrCollection[0].Value = PortType;

				xmlMainNodeAttrCollection.Append(xmldoc.CreateAttribute("PROTOCOL"));
				xmlMainNodeAttrCollection[1].Value = Protocol.ToString();
			}

			// Sending frequency parameters from UI
			// Creating main node containing UI values
			mainNode.AppendChild( xmldoc.CreateElement("", "FREQUENCY", "" ) );
			// The out variables are reused for every group, so each Get*Values call must come
			// right before its own attributes are written.
			XmlNode typeNode = mainNode.LastChild;
			GetFrequencyValues( out	guiValue, out hwValue,
								out	phValue );

			// Adding needed attributes for this node
			XmlAttributeCollection xmlControlAttrCollection = typeNode.Attributes;
			if (null != xmlControlAttrCollection)
			{
				xmlControlAttrCollection.Append(xmldoc.CreateAttribute("GUI_Value"));
				xmlControlAttrCollection[0].Value = guiValue;

				xmlControlAttrCollection.Append(xmldoc.CreateAttribute("HW_Value"));
				xmlControlAttrCollection[1].Value = hwValue;

				xmlControlAttrCollection.Append(xmldoc.CreateAttribute("PH_Value"));
				xmlControlAttrCollection[2].Value = phValue;
			}

			// Sending aquire mode parameters from UI
			// Creating main node containing UI values
			mainNode.AppendChild( xmldoc.CreateElement("", "ACQUIRE_MODE", "" ) );
			XmlNode validationNode = mainNode.LastChild;
			GetAcquireModeValues(	out	guiValue, out hwValue,
									out	phValue );

			// Adding needed attributes for this node
			xmlControlAttrCollection = validationNode.Attributes;
			if (null != xmlControlAttrCollection)
			{
				xmlControlAttrCollection.Append(xmldoc.CreateAttribute("GUI_Value"));
				xmlControlAttrCollection[0].Value = guiValue;

				xmlControlAttrCollection.Append(xmldoc.CreateAttribute("HW_Value"));
				xmlControlAttrCollection[1].Value = hwValue;

				xmlControlAttrCollection.Append(xmldoc.CreateAttribute("PH_Value"));
				xmlControlAttrCollection[2].Value = phValue;
			}

			// Sending power parameters from UI
			// Creating main node containing UI values
			mainNode.AppendChild( xmldoc.CreateElement("", "POWER", "" ) );
			XmlNode powerNode = mainNode.LastChild;
			GetPowerValues(	out	guiValue, out hwValue,
							out	phValue );

			// Adding needed attributes for this node
			xmlControlAttrCollection = powerNode.Attributes;
			if (null != xmlControlAttrCollection)
			{
				xmlControlAttrCollection.Append(xmldoc.CreateAttribute("GUI_Value"));
				xmlControlAttrCollection[0].Value = guiValue;

				xmlControlAttrCollection.Append(xmldoc.CreateAttribute("HW_Value"));
				xmlControlAttrCollection[1].Value = hwValue;

				xmlControlAttrCollection.Append(xmldoc.CreateAttribute("PH_Value"));
				xmlControlAttrCollection[2].Value = phValue;
			}

			return xmldoc;
		}


		/// <summary>
		/// Sets UI information by xml node
		/// </summary>
		/// <param name="xmldoc">Document to set UI values from</param>
		public override CyErrorCode SetData(XmlDocument xmldoc)
		{
			// FAIL is only the starting value; every loop pass overwrites it, and the check on the
			// root's children ensures at least one pass.
			CyErrorCode retCode = CyErrorCode.FAIL;

			// Only the document's first child is treated as the CONTROL root, so a document whose
			// first child is an XML declaration or comment has no usable children and fails here.
			if (0 >= xmldoc.ChildNodes.Count)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			int xmlChildCount = xmldoc.ChildNodes[0].ChildNodes.Count;

			if (0 >= xmlChildCount)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			XmlNode controlNode = xmldoc.ChildNodes[0];

			// Children are applied in document order and the loop stops at the first failure, so
			// settings applied before a bad tag stay in the UI. Example: POWER, then an unknown
			// tag, then FREQUENCY sets power and then returns "Not valid xml tag found".
			for (int i = 0; i < xmlChildCount; ++i)
			{
				XmlNode node = controlNode.ChildNodes[i];
				switch (node.Name)
				{
					case "FREQUENCY":
						{
							// The whole CONTROL node is passed, so a repeated FREQUENCY tag
							// applies the first FREQUENCY element again rather than the one found
							// at this position.
							retCode = SetFrequency(controlNode);
							break;
						}
					case "ACQUIRE_MODE":
						{
							retCode = SetAcquireMode(controlNode);
							break;
						}				
					case "POWER":
						{
							retCode = SetPower(controlNode);
							break;
						}
					default:
						{				
							retCode = new CyErrorCode("Not valid xml tag found");
							break;
						}
				}

				if (retCode.IsNotOk)
				{
					break;
				}
			}		

			return retCode;
		}

		/// <summary>
		/// Returns control to display
		/// </summary>
		/// <returns>UI control</returns>
		public override Control GetControl()
		{
			// Each call builds a new form from the current one and must resubscribe, because the
			// handlers belong to control instances; ctrl_MP3_JTAG is what the caller displays.
			m_form = new ControlsMiniProg3(m_form);

			m_form.cbClkSpeed_JTAG.SelectedIndexChanged += new System.EventHandler(Handler_OnControlChanged);

			//Update Power
			m_form.rb50V_JTAG.CheckedChanged	+= new System.EventHandler(Handler_OnControlChanged);
			m_form.rb33V_JTAG.CheckedChanged	+= new System.EventHandler(Handler_OnControlChanged);
			m_form.rb25V_JTAG.CheckedChanged	+= new System.EventHandler(Handler_OnControlChanged);
			m_form.rb18V_JTAG.CheckedChanged	+= new System.EventHandler(Handler_OnControlChanged);
			m_form.rbExt_JTAG.CheckedChanged	+= new System.EventHandler(Handler_OnControlChanged);

			// Update Acquire mode 
			m_form.rbReset_JTAG.CheckedChanged			+= new System.EventHandler(Handler_OnControlChanged);
			m_form.rbPowerCycle_JTAG.CheckedChanged		+= new System.EventHandler(Handler_OnControlChanged);

			return m_form.ctrl_MP3_JTAG;
		}
		
		#endregion

		
		#region Handlers

		/// <summary>
		/// Handles OnControlChanged event
		/// </summary>
		private void Handler_OnControlChanged(object sender, System.EventArgs e)
		{
			// The cast gives null when the sender is the clock combo box, which skips the voltage
			// check.
			RadioButton checkedRb = sender as RadioButton;
			bool needToOnChange = true;
			// if it is voltage change event then we should check it
			if (null != checkedRb && checkedRb.Visible && checkedRb.Checked && checkedRb == m_form.rb50V_JTAG)
			{
				// when user checks 5V we should show him warning about 5V
				CyErrorCode crt = CyPortManager.CheckOverVoltage(true);
				// When the over-voltage check does not return OK, the notification for this event
				// is suppressed and the previous button is checked again. That assignment
				// re-enters this handler through the restored button's CheckedChanged, and the
				// nested call raises the notification.
				if (crt.IsNotOk)
				{
					needToOnChange = false;
					m_lastCheckedVoltageRb.Checked = true;
				}
			}
			// Records every sender, including acquire-mode buttons and null for the combo box, not
			// only voltage buttons.
			m_lastCheckedVoltageRb = checkedRb;

			if (needToOnChange)
			{
				// Raises the base class notification so listeners can read fresh values through
				// GetData.
				Fire_OnControlChanged();
			}
		 
		}
		#endregion

	}
}
