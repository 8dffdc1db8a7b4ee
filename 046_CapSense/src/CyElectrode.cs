/*
 * Represents one sensing electrode of a widget. Only the short id and Properties are written to
 * XML; Kind, Widget and FirstPinIndex must be set by the owning code after loading. The full Name
 * and the ElectrodeType are computed from the widget on each read, so the widget must be set
 * before either is used. ExecutePostDeserialization re-links whatever Properties object
 * deserialization assigned back to this electrode.
 */
namespace CapSense
{
    using System;
    using NorleNo.Extensions.Common;
    using System.Xml.Serialization;
    
    public class CyElectrode : ICyPostDeserialization
    {
        /// <summary>
        /// Every construction path creates a Properties object linked to this electrode; the public
        /// constructor chains to this one before setting Kind and Widget.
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

        [XmlAttribute("id")]
        public string ShortName { get; set; }

        [XmlIgnore]
        public string Name { get { return string.Format("{0}_{1}", Widget.Name, ShortName); } }

        [XmlElement("Properties")]
        public CyElectrodeProperties Properties { get; set; }

        [XmlIgnore]
        public CyEElectrodeKind Kind { get; set; }

        [XmlIgnore]
        public CyWidget Widget { get; set; }

        [XmlIgnore]
        public int FirstPinIndex { get; set; }

        [XmlIgnore]
        public CyEElectrodeType ElectrodeType { get { return GetElectrodeType(Widget.Mode, Kind); } }

        /// <summary>
        /// CSD electrodes are always Self regardless of kind. For CSX and ISX, Column maps to
        /// MutualRx and Row to MutualTx. Any other kind, or any other mode, throws
        /// ArgumentException.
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
        /// For index 2: None gives "Sns2"; a Row gives "Tx" on a button widget with no index,
        /// otherwise "Tx2" for CSX, "Lx2" for ISX or "Row2". A Column gives "Rx2" for CSX or ISX,
        /// else "Col2". The button check runs before the CSX check.
        /// </summary>
        private string GetDefaultShortName(int index)
        {
            switch (Kind)
            {
                case CyEElectrodeKind.None:
                    return "Sns" + index;
                case CyEElectrodeKind.Row:
                    if (Widget.IsButton)
                    {
                        return "Tx";
                    }
                    if (Widget.IsCsx)
                    {
                        return "Tx" + index;
                    }
                    if (Widget.IsIsx)
                    {
                        return "Lx" + index;
                    }
                    return "Row" + index;
                case CyEElectrodeKind.Column:
                    if (Widget.IsCsx || Widget.IsIsx)
                    {
                        return "Rx" + index;
                    }
                    return "Col" + index;
                default:
                    throw new ArgumentException("kind");
            }
        }

        internal void AssignName(int index)
        {
            // Overwrites any existing ShortName, including one restored from XML.
            ShortName = GetDefaultShortName(index);
        }

        public void ExecutePostDeserialization()
        {
            Properties.Electrode = this;
        }
    }
}
