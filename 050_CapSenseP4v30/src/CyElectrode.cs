using System;
using System.Linq;
using System.Xml.Serialization;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// Contains the CapSense sensor electrode settings that are stored in component instance symbol.
    /// NOTE: This class doesn't inherit <see cref="CyProperties"/> because we need specialization.
    /// </summary>
    public class CyElectrode : ICyPostDeserialization
    {
        #region Constructors.
        private CyElectrode()
        {
            // Properties keep a back-reference to this electrode; deserialization sets it again in
            // ExecutePostDeserialization.
            Properties = new CyElectrodeProperties(this);
        }
        public CyElectrode(CyEElectrodeKind kind, CyWidget widget) : this()
        {
            Kind = kind;
            Widget = widget;
        }
        #endregion
        #region Persistent properties.
        /// <summary>
        /// Gets or sets the short name of this sensor which might be customized by users before.
        /// </summary>
        /// <value>
        /// The short name.
        /// </value>
        [XmlAttribute("id")]
        public string ShortName { get; set; }
        #endregion
        #region Non-persistent properties.
        /// <summary>
        /// Gets the name - this is full name including widget name.
        /// Xml serialization need to be told explicitly not to serialize this.
        /// </summary>
        [XmlIgnore]
        public string Name
        {
            // The full name is also the dedicated pin's name, so renaming a widget or electrode
            // breaks ganged references to it until the next fixup.
            get { return string.Format("{0}_{1}", Widget.Name, ShortName); }
        }

        /// <summary>
        /// Gets the electrode properties which are to be serialized.
        /// </summary>
        [XmlElement("Properties")]
        public CyElectrodeProperties Properties { get; set; }

        /// <summary>
        /// Gets the electrode kind which will not be serialized.
        /// </summary>
        /// <value>
        /// The kind.
        /// </value>
        [XmlIgnore]
        public CyEElectrodeKind Kind { get; set; }

        /// <summary>
        /// Gets the (parent) widget which will not be serialized.
        /// </summary>
        /// <value>
        /// The widget.
        /// </value>
        [XmlIgnore]
        public CyWidget Widget { get; set; }

        /// <summary>
        /// Gets or sets the first io pin index.
        /// NOTE: This is updated by the pin data whenever the pin list is initialized.
        /// We always know the number of pins for each electrode (from electrode.Properties.PinCount),
        /// together with the pins array that has been mapped.
        /// For example, when first electrode is Sns0_3 with 3 pins and second electrode Sns0_0 with 1 pin,
        /// we have a pin array like {0, 1, 2, 3} mapped to {0,1,2,3}, then the FirstPinIndex of electrode 0s is 0 and electrode 1s is 3.
        /// NOTE: ADC electrodes don't care about this.
        /// </summary>
        [XmlIgnore]
        public int FirstPinIndex { get; set; }
        #endregion
        #region Overrides.
        /// <summary>
        /// Gets the type of the electrode.
        /// The type is determined as a combination of self/mutual sensing and widget kind, it is useful for HDL generation.
        /// </summary>
        [XmlIgnore]
        public CyEElectrodeType ElectrodeType
        {
            // For CSX, Kind must be Row or Column, otherwise an exception is thrown; CSD always
            // gives Self.
            get { return GetElectrodeType(Widget.Mode, Kind); }
        }

        /// <summary>
        /// Gets the type of the electrode based on the specified sensing mode and kind.
        /// </summary>
        /// <param name="mode">The sensing mode.</param>
        /// <param name="kind">The kind.</param>
        private static CyEElectrodeType GetElectrodeType(CyESensingMode mode, CyEElectrodeKind kind)
        {
            // Only the CSD and CSX modes are handled; any other mode throws.
            switch (mode)
            {
                case CyESensingMode.CSD:
                    return CyEElectrodeType.Self;
                case CyESensingMode.CSX:
                    switch (kind)
                    {
                        case CyEElectrodeKind.Column:
                            return CyEElectrodeType.MutualRx;
                        case CyEElectrodeKind.Row:
                            return CyEElectrodeType.MutualTx;
                        default:
                            throw new ArgumentException("kind");
                    }
                default:
                    throw new ArgumentException("mode");
            }
        }

        /// <summary>
        /// Gets the default short name of this sensor.
        /// </summary>
        /// <param name="index">The index.</param>
        private string GetDefaultShortName(int index)
        {
            switch (Kind)
            {
                case CyEElectrodeKind.None:
                    return "Sns" + index;
                case CyEElectrodeKind.Row:
                    // A button widget has only one Tx, so its row name carries no index.
                    if (Widget.IsButton)
                        return "Tx";	        // Button widget.
                    if (Widget.IsCsx)
                        return "Tx" + index; 	// CSX widget.
                    return "Row" + index;       // Matrix widget.
                case CyEElectrodeKind.Column:
                    if (Widget.IsCsx)
                        return "Rx" + index;    // CSX widget.
                    return "Col" + index;       // Matrix widget.
                default:
                    throw new ArgumentException("kind");
            }
        }

        /// <summary>
        /// Assigns the name.
        /// This is the only place where default short name is assigned.
        /// </summary>
        /// <param name="index">The index.</param>
        internal void AssignName(int index)
        {
            ShortName = GetDefaultShortName(index);
        }
        #endregion
        #region Interface implementation.
        /// <summary>
        /// Executes the post deserialization.
        /// Here we need to set up the owner instance for all property objects.
        /// </summary>
        public void ExecutePostDeserialization()
        {
            // The serializer uses the private constructor, which links Properties to this
            // instance, but the deserialized Properties object replaces that one. It is linked
            // again here so it points back to this electrode.
            Properties.Electrode = this;
        }
        #endregion
    }
}
