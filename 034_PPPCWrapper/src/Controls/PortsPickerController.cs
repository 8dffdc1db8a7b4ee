using System;
using System.Xml;
using PP_Accessor;
using PP_COM_Wrapper;
using System.Windows.Forms;

namespace PP_PC_Wrapper.Controls
{
	/// <summary>
	/// This class derived from the IControlAdapter interface and implements
	/// all methods and properties for all types of the user controls in the 
	/// Ports Picker tool window in the Programmer GUI.
	/// </summary>
	public class AdapterBase : IControlAdapter
	{
		#region Protected variables
		/// <summary>
		/// PortType and Protocol are the pair sent with OnControlChanged and written as PORT_TYPE
		/// and PROTOCOL in GetData, so each derived constructor sets both before anything fires.
		/// </summary>
		protected string PortType = string.Empty;
		protected CyTransferProtocol Protocol;
		#endregion

		#region Protected variables
		/// <summary>
		/// Delegate type object for event OnControlChanged.
		/// </summary>
		public event PP_Accessor.DelegateControlChanged OnControlChanged;
		#endregion

		#region The object methods
		/// <summary>
		/// Returns this control configuration 
		/// parameters in XmlDocument format.
		/// </summary>
		/// <returns>
		/// The control configuration 
		/// parameters in XmlDocument format.
		/// </returns>
		public virtual System.Xml.XmlDocument GetData()
		{
			// The base adapter has no option buttons, so it returns no document; each derived
			// adapter overrides this with its own element layout.
			return null;
		}

		/// <summary>
		/// Sets a control parameters using the given 
		/// XmlDocument object.
		/// </summary>
		/// <param name="xmldoc">
		/// Contains this control configuration parameters
		/// in XmlDocument format.
		/// </param>
		/// <returns>
		/// Acknowledge code for an operation.
		/// </returns>
		public virtual CyErrorCode SetData(System.Xml.XmlDocument xmldoc)
		{
			// Reports success without reading the document, so an adapter that does not override
			// SetData accepts any saved settings.
			return CyErrorCode.OK;
		}

		/// <summary>
		/// Returns an a control programmer port type name 
		/// and Transfer Protocol Id.
		/// </summary>
		/// <param name="portType">
		/// Contains the programmer port type name.
		/// </param>
		/// <param name="protocol">
		/// Contains Transfer Protocol Id.
		/// </param>
		public virtual void GetID(out string portType, out CyTransferProtocol protocol)
		{
			portType = this.PortType;
			protocol = this.Protocol;
		}

		/// <summary>
		/// Returns an interface pointer to the System.Windows.Forms.Control
		/// object.
		/// </summary>
		/// <returns>
		/// The interface pointer to the System.Windows.Forms.Control object.
		/// </returns>
		public virtual Control GetControl()
		{
			// The base adapter owns no user control, so callers get null unless a derived adapter
			// overrides this.
			return null;
		}

		/// <summary>
		/// Checks a current control settings before they'll be apply to the project. 
		/// </summary>
		/// <returns>
		/// Acknowledge code for an operation.
		/// </returns>
		public virtual CyErrorCode CheckSettingsBeforeSave()
		{
			return CyErrorCode.OK;
		}

		/// <summary>
		/// Fires the OnControlChanged event.
		/// </summary>
		protected void Fire_OnControlChanged()
		{

			// The null check lets changes fire before any listener has subscribed; the listener
			// gets the port type and protocol to tell which adapter changed.
			if(OnControlChanged!=null)
				OnControlChanged(this.PortType, this.Protocol);
		}
		#endregion
	}

	/// <summary>
	/// This class implements methods and properties to work with the
	/// ControlsCmsisDap user control and for SWD protocol.
	/// </summary>
	public class AdapterCmsisDapSWD : AdapterBase
	{
		#region Private members
		private ControlsCmsisDap m_form;
		#endregion

		#region Constructors & Destructor
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="form">
		/// Link to the user control.
		/// </param>
		public AdapterCmsisDapSWD(ControlsCmsisDap form)
		{	
			// Protocol and PortType are set before the handlers are attached, so any change event
			// already carries the right identity.
			this.Protocol = PP_Accessor.CyTransferProtocol.SWD;
			this.PortType = "CMSIS-DAP";
			this.m_form = form;

			// Only these two buttons are watched, so only their CheckedChanged events raise
			// OnControlChanged.
			m_form.rbReset_SWD.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			m_form.rbExt_SWD.CheckedChanged += new EventHandler(Handler_OnControlChanged);
		}
		#endregion

		#region Public Functions
		/// <summary>
		/// This method finds selected values for acquire mode. 
		/// </summary>
		/// <param name="guiValue">
		/// Acquire mode GUI value
		/// </param>
		/// <param name="hwValue">
		/// Acquire mode HW value
		/// </param>
		/// <param name="phValue">
		/// Acquire mode PH value
		/// </param>
		private void GetAcquireModeValues( out string guiValue, out string hwValue, out string phValue )
		{
			// The acquire mode is always read from the Reset button, checked or not, so the saved
			// HW_Value is always "Reset".
			guiValue = m_form.rbReset_SWD.Text;
			hwValue = "Reset";
			phValue = m_form.rbReset_SWD.Tag.ToString();
		}

		/// <summary>
		/// This method finds selected values for power option. 
		/// </summary>
		/// <param name="guiValue">
		/// Power option GUI value
		/// </param>
		/// <param name="hwValue">
		/// Power option HW value
		/// </param>
		/// <param name="phValue">
		/// Power option PH value
		/// </param>
		private void GetPowerValues(out string guiValue, out string hwValue, out string phValue)
		{
			// The power values always come from the external-power button, so the saved HW_Value
			// is always "Ext".
			guiValue = m_form.rbExt_SWD.Text;
			hwValue = "Ext";
			phValue = m_form.rbExt_SWD.Tag.ToString();
		}

		/// <summary>
		/// This method checks  a control acquire mode parameters spepcified in the xmldocument. 
		/// If parameters are correct, then method stores new control settings in its caller. 
		/// </summary>
		/// <param name="controlNode">
		/// A control acquire mode parameters specified in the xmldocument.
		/// </param>
		/// <returns>
		/// Acknowledge code for an operation.
		/// </returns>
		private CyErrorCode SetAcquireMode(System.Xml.XmlNode controlNode)
		{
			System.Xml.XmlNodeList xnList;
			System.Xml.XmlNode setupNode;

			xnList = controlNode.SelectNodes("ACQUIRE_MODE");
			if(xnList == null || xnList.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			setupNode = xnList[0];
			if(setupNode.Attributes == null || setupNode.Attributes.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			// The match ignores case on both sides, so a saved "reset" still matches a tag
			// "Reset"; a missing PH_Value attribute throws here instead of returning an error
			// code.
			string phValue = setupNode.Attributes["PH_Value"].Value.ToUpper();

			if(phValue == m_form.rbReset_SWD.Tag.ToString().ToUpper())
				m_form.rbReset_SWD.Checked = true;
			else
				return new CyErrorCode("Not valid acquire mode attribute value");
			return CyErrorCode.OK;
		}

		/// <summary>
		/// This method checks  a control power option parameters spepcified in the xmldocument. 
		/// If parameters are correct, then method stores new control settings in its caller. 
		/// </summary>
		/// <param name="controlNode">
		/// A control power option parameters specified in the xmldocument.
		/// </param>
		/// <returns>
		/// Acknowledge code for an operation.
		/// </returns>
		private CyErrorCode SetPower(System.Xml.XmlNode controlNode)
		{
			System.Xml.XmlNodeList xnList;
			System.Xml.XmlNode setupNode;

			// SelectNodes matches only direct children named POWER, and only the first match is
			// used.
			xnList = controlNode.SelectNodes("POWER");
			if(xnList == null || xnList.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			setupNode = xnList[0];
			if(setupNode.Attributes == null || setupNode.Attributes.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			String powerVal = setupNode.Attributes["PH_Value"].Value;
			int phValue;
			// The saved value must parse as an integer; "abc" or an empty string is rejected
			// before the range check.
			if (!int.TryParse(powerVal, out phValue))
			{
				return new CyErrorCode("Incorrect format value specified.");
			}
			
			// Any positive integer, for example "1" or "5", selects external power; zero and
			// negatives are rejected.
			if(phValue > 0)
				m_form.rbExt_SWD.Checked = true;

			else
				return new CyErrorCode("Not valid power attribute value");
			return CyErrorCode.OK;
		}

		/// <summary>
		/// This method returns a control configuration in the format 
		/// of the XmlDocument object.
		/// </summary>
		/// <returns>
		/// Control configurationin XmlDocument format.
		/// </returns>
		public override XmlDocument GetData()
		{
			string guiValue;
			string hwValue;
			string phValue;
			XmlDocument xmlDocument = new XmlDocument();

			// The root CONTROL element carries the identity attributes that SetData ignores when
			// it restores settings.
			xmlDocument.AppendChild(xmlDocument.CreateElement(string.Empty, "CONTROL", string.Empty));
			XmlNode setupNode = xmlDocument.LastChild;
			XmlAttributeCollection setupAttrs = (XmlAttributeCollection)setupNode.Attributes;
			if(setupAttrs != null)
			{
				// Attributes are set by index, so index 0 and 1 rely on the order in which they
				// are appended.
				setupAttrs.Append(xmlDocument.CreateAttribute("PORT_TYPE"));
				setupAttrs[0].Value = this.PortType;
				setupAttrs.Append(xmlDocument.CreateAttribute("PROTOCOL"));
				setupAttrs[1].Value = this.Protocol.ToString();
			}

			setupNode.AppendChild(xmlDocument.CreateElement(string.Empty, "ACQUIRE_MODE", string.Empty));

			XmlNode xNode = setupNode.LastChild;
			GetAcquireModeValues(out guiValue, out hwValue, out phValue);
			setupAttrs = (XmlAttributeCollection)xNode.Attributes;
			if(setupAttrs != null)
			{
				// Indexes 0 to 2 follow the append order GUI_Value, HW_Value, PH_Value; moving an
				// Append breaks the index assignments.
				setupAttrs.Append(xmlDocument.CreateAttribute("GUI_Value"));
				setupAttrs[0].Value = guiValue;
				setupAttrs.Append(xmlDocument.CreateAttribute("HW_Value"));
				setupAttrs[1].Value = hwValue;
				setupAttrs.Append(xmlDocument.CreateAttribute("PH_Value"));
				setupAttrs[2].Value = phValue;
			}

			setupNode.AppendChild(xmlDocument.CreateElement(string.Empty, "POWER", string.Empty));

			xNode = setupNode.LastChild;
			GetPowerValues(out guiValue, out hwValue, out phValue);
			setupAttrs = (XmlAttributeCollection)xNode.Attributes;
			if (setupAttrs != null)
			{
				setupAttrs.Append(xmlDocument.CreateAttribute("GUI_Value"));
				setupAttrs[0].Value = guiValue;
				setupAttrs.Append(xmlDocument.CreateAttribute("HW_Value"));
				setupAttrs[1].Value = hwValue;
				setupAttrs.Append(xmlDocument.CreateAttribute("PH_Value"));
				setupAttrs[2].Value = phValue;
			}
			return xmlDocument;
		}

		/// <summary>
		/// Sets a control configuration parameters.
		/// </summary>
		/// <param name="xmldoc">
		/// The control configurationparameters in 
		/// XmlDocument format.
		/// </param>
		/// <returns>
		/// Acknowledge code for an operation.
		/// </returns>
		public override CyErrorCode SetData(System.Xml.XmlDocument xmldoc)
		{
			/* FAIL is set to indicate that data has not been set yet. */
			CyErrorCode retVal = CyErrorCode.FAIL;

			// An empty document has no root element, so it is rejected before ChildNodes[0] is
			// read.
			if(xmldoc.ChildNodes.Count <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			// The root must have at least one child; a CONTROL element with no settings is
			// rejected rather than returned as FAIL.
			int numNodes = xmldoc.ChildNodes[0].ChildNodes.Count;
			if(numNodes <= 0)
			{
				return new CyErrorCode("Incorrect xml structure");
			}

			System.Xml.XmlNode controlNode = xmldoc.ChildNodes[0];
			for(int j=0; j<numNodes; ++j)
			{
				System.Xml.XmlNode node = controlNode.ChildNodes[j];
				// Each child is checked by name, but the setters search the root again and always
				// use the first element of that name, so a duplicate tag is read twice from the
				// same element.
				switch(node.Name)
				{
					case "ACQUIRE_MODE": 
						retVal = SetAcquireMode(controlNode);
						break;

					case "POWER":
						retVal = SetPower(controlNode);
						break;

					default:
						// Any unknown child, including a comment or whitespace node, stops the
						// restore with an error.
						retVal = new CyErrorCode("Not valid xml tag found");
						break;
				}
				// The loop stops at the first failure, so settings applied before it stay on the
				// buttons.
				if (retVal.IsNotOk)
				{
					break;
				}
			}
			return retVal;
		}

		/// <summary>
		/// Returns an interface pointer to the user control of this adapter.
		/// </summary>
		/// <returns>
		/// The interface pointer to the user control of this adapter.
		/// </returns>
		public override Control GetControl()
		{
			// A new user control is built from the old one, so handlers are attached again to the
			// new buttons; the old buttons keep their handlers.
			this.m_form = new ControlsCmsisDap(m_form);
			this.m_form.rbReset_SWD.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			this.m_form.rbExt_SWD.CheckedChanged += new EventHandler(Handler_OnControlChanged);
			return m_form.ctrl_CmsisDap_SWD;
		}

		/// <summary>
		/// Event handler of the user control CheckedChanged event.
		/// </summary>
		/// <param name="sender">
		/// User data
		/// </param>
		/// <param name="e">
		/// Empty
		/// </param>
		private void Handler_OnControlChanged(object sender, System.EventArgs e)
		{
			this.Fire_OnControlChanged();
		}
		#endregion
	}
}
