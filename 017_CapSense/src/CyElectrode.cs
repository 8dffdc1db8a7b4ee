/*
 * Models one sensing electrode of a widget. Only the id and Properties are XML-serialized; Kind
 * and Widget must be set by whoever creates or restores the electrode. The full name and the
 * self/mutual type are recomputed from the owning widget on each read. Properties holds a back
 * reference that is set in the constructor and set again in ExecutePostDeserialization.
 */
using System;
using System.Xml.Serialization;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense
{
	public class CyElectrode : ICyPostDeserialization
	{
        /// <summary>
        /// Both constructors pass through here, so Properties is never null and always refers back
        /// to this electrode.
        /// </summary>
        private CyElectrode()
        {
            Properties = new CyElectrodeProperties(this);
        }
		
        public CyElectrode(CyEElectrodeKind kind, CyWidget widget) : this()
        {
            Kind = kind;
            Widget = widget;
        }
	
		/// <summary>
		/// The electrode's unique ID
		/// </summary>
		[XmlAttribute("id")]
		public string ShortName { get; set; }

        [XmlIgnore]
        public string Name
        {
            // Joins the widget name and ShortName, so widget "Button0" with "Sns0" gives
            // "Button0_Sns0". CyPinData matches pins by this exact string.
            get { return String.Format("{0}_{1}", Widget.Name, ShortName); }
        }
		
       /// <summary>
		/// The electrode properties
		/// </summary>
		[XmlElement("Properties")]
		public CyElectrodeProperties Properties { get; set; }

		/// <summary>
		/// The electrode kind (Tx/Rx, Row/Column, etc)
		/// </summary>
		/// <see cref="CyEElectrodeKind"/>
		[XmlIgnore]
		public CyEElectrodeKind Kind { get; set; }

		/// <summary>
		/// Widget that owns this electrode
		/// </summary>
		[XmlIgnore]
		public CyWidget Widget { get; set; }
		
		/// <summary>
		/// The index of first pin used by this electrode
		/// </summary>
        [XmlIgnore]
		public int FirstPinIndex { get; set; }
		
		[XmlIgnore]
        public CyEElectrodeType ElectrodeType
        {
            // Computed on every read from the widget's mode, so it throws if Widget is unset or
            // the mode and kind are unsupported.
            get { return GetElectrodeType(Widget.Mode, Kind); }
        }

        /// <summary>
        /// A CSD electrode is always self-capacitance, whatever its kind. For CSX and ISX, Column
        /// maps to receive and Row to transmit; any other kind or mode throws.
        /// </summary>
        private static CyEElectrodeType GetElectrodeType(CyESensingMode mode, CyEElectrodeKind kind)
        {
            switch (mode)
            {
                case CyESensingMode.CSD:
                    return CyEElectrodeType.Self;
                case CyESensingMode.CSX:
                case CyESensingMode.ISX:
                    switch (kind)
                    {
                        case CyEElectrodeKind.Column:
                            return CyEElectrodeType.MutualRx;
                        case CyEElectrodeKind.Row:
                            return CyEElectrodeType.MutualTx;
                        default:
                            throw new ArgumentException("GetElectrodeType ISX kind");
                    }
                default:
                    throw new ArgumentException("GetElectrodeType mode");
            }
        }

        /// <summary>
        /// For rows the first matching test wins: ISX, then button, then CSX. Row 2 of a non-button
        /// CSX widget becomes "Tx2", while a button row is just "Tx".
        /// </summary>
        private string GetDefaultShortName(int index)
        {
            switch (Kind)
            {
                case CyEElectrodeKind.None:
                    return "Sns" + index;

                case CyEElectrodeKind.Row:
                    if (Widget.IsIsx)
                        return "Lx" + index;
                    else if (Widget.IsButton)
                        return "Tx";
                    else if (Widget.IsCsx)
                        return "Tx" + index;
                    else
                        return "Row" + index;

                case CyEElectrodeKind.Column:
                    if (Widget.IsCsx || Widget.IsIsx)
                        return "Rx" + index;
                    else
                        return "Col" + index;

                default:
                    throw new ArgumentException("kind");
            }
        }

        /// <summary>
        /// Set electrode name
        /// </summary>
        /// <param name="index"></param>
        internal void AssignName(int index)
        {
            // Overwrites any existing ShortName, including one read from XML.
            ShortName = GetDefaultShortName(index);
        }

        /// <summary>
        /// Post deserialization processing
        /// </summary>
        public void ExecutePostDeserialization()
        {
            Properties.Electrode = this;
        }
	}
} //namespace CapSense
