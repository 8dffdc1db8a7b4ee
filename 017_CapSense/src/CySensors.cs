using System;
using System.Windows.Forms;
using System.Xml.Serialization;

using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense
{
    /// <summary>
    /// Encapsulates configuration data for physical sensor
    /// </summary>
    [XmlInclude(typeof(CyIsxSensor))]
    public abstract class CySensor : ICyPostDeserialization
    {
        /// <summary>
        /// Properties need the back-reference to this sensor; deserialization restores it again in
        /// ExecutePostDeserialization.
        /// </summary>
        public CySensor()
        {
            Properties = new CySensorProperties(this);
        }

        /// <summary>
        /// Sensor mode
        /// </summary>
        [XmlIgnore]
        public CyESensingMode Mode
        {
            // Widget must be set before Mode is read; it is not serialized.
            get { return Widget.Mode; }
        }

        /// <summary>
        /// Sensor short name, i.e. "B1", "S2", "TxRx1"
        /// </summary>
        [XmlAttribute("ShortName")]
        public string ShortName { get; set; }

        [XmlAttribute("Name")]
        public virtual string Name { get; set; }

        /// <summary>
        /// Widget that owns the sensor
        /// </summary>
        [XmlIgnore]
        public CyWidget Widget { get; set; }

        /// <summary>
        /// Configurable sensor properties
        /// </summary>
        [XmlElement("SensorProperties")]
        public CySensorProperties Properties { get; set; }

        /// <summary>
        /// Current Idac setting of the sensor.
        /// </summary>
        [XmlElement("Idac")]
        public abstract CyIdac Idac { get; set; }

        //UI only fields
        /// <summary>
        /// Indicates whether the sensor is turned on/off in the Tuning Page
        /// </summary>
        [XmlIgnore]
        public bool IsActive { get; set; }

        /// <summary>
        /// Indicates whether the sensor is turned on/off in the Proximity Page 
        /// </summary>
        [XmlIgnore]
        public bool IsProxActive { get; set; }

        /// <summary>
        /// The measured or simulated value
        /// </summary>
        [XmlIgnore]
        public int SignalValue { get; set; }

        /// <summary>
        /// XML deserialization does not restore the Properties back-reference, so it is reattached
        /// here; overrides must call this base.
        /// </summary>
        public virtual void ExecutePostDeserialization()
        {
            Properties.Sensor = this;
        }
    }

    /// <summary>
    /// Encapsulates data for a CSD sensor
    /// </summary>
    public class CyCsdSensor : CySensor
    {
        /// <summary>
        /// Electrode represents to a CSD sensor
        /// </summary>
        [XmlIgnore]
        public CyElectrode Electrode { get; private set; }

        /// <summary>
        /// Initializes a new instance of the CyCsdSensor class
        /// </summary>
        /// <param name="eltd"></param>
        public CyCsdSensor(CyElectrode eltd)
        {
            Electrode = eltd;
            Widget = eltd.Widget;
            ShortName = Electrode.ShortName;
            Name = String.Format("{0}_{1}", Widget.Name, ShortName);
        }

        /// <summary>
        /// A CSD sensor keeps no IDAC of its own; it reads and writes the electrode's compensation
        /// IDAC.
        /// </summary>
        public override CyIdac Idac
        {
            get { return Electrode.Properties.IdacComp; }
            set { Electrode.Properties.IdacComp = value; }
        }

        public override void ExecutePostDeserialization()
        {
            base.ExecutePostDeserialization();
        }
    }

    /// <summary>
    /// Encapsulates data for a XY crossing
    /// </summary>
    public class CyXSensor : CySensor
    {
        [XmlIgnore]
        public CyElectrode Rx { get; protected set; }
        [XmlIgnore]
        public int IndexRx { get; protected set; }

        [XmlIgnore]
        public CyElectrode Tx { get; protected set; }
        [XmlIgnore]
        public int IndexTx { get; protected set; }

        public CyXSensor()
        {
            
        }

        /// <summary>
        /// Initializes a new instance of the CyXSensor class.
        /// </summary>
        public CyXSensor(CyElectrode rx, CyElectrode tx)
        {
            // Widget comes from rx and is needed before the index lookups; tx is then checked to
            // share the same widget.
            Widget = rx.Widget;

            Rx = rx;
            if (Rx.Kind != CyEElectrodeKind.Column)
                throw new ArgumentException("First argument should be a RX electrode");
            IndexRx = Widget.Columns.IndexOf(Rx);
            if (IndexRx < 0)
                throw new ArgumentException("Rx not found in the widget");

            Tx = tx;
            if (Tx.Kind != CyEElectrodeKind.Row)
                throw new ArgumentException("Second argument should be a TX electrode");
            IndexTx = Widget.Rows.IndexOf(Tx);
            if (IndexTx < 0)
                throw new ArgumentException("Tx not found in the widget");
            if (Tx.Widget != Rx.Widget)
                throw new ArgumentException("Tx and Rx electrodes should belong to the same widget");
        }

        /// <summary>
        /// The IDAC settings for the current row
        /// </summary>
        public override CyIdac Idac
        {
            // The Rx column stores one IDAC per row, indexed by the Tx row index.
            get { return Rx.Properties.Idacs[IndexTx]; }
            set { Rx.Properties.Idacs[IndexTx] = value; }
        }

        public override void ExecutePostDeserialization()
        {
            base.ExecutePostDeserialization();
        }
    }

    /// <summary>
    /// Encapsulates data for a CSX X-Y sensor
    /// </summary>
    public class CyCsxSensor : CyXSensor
    {
        /// <summary>
        /// Initializes a new instance of the CyCsxSensor class
        /// </summary>
        public CyCsxSensor(CyElectrode rx, CyElectrode tx)
            : base(rx, tx)
        {
            if (!Widget.IsCsx)
                throw new ArgumentException("Electrodes should belong to CSX widget");              

            ShortName = Widget.IsCsxButton ? Rx.ShortName : String.Format("{0}_{1}", Rx.ShortName, Tx.ShortName);
            Name = String.Format("{0}_{1}", Widget.Name, ShortName);
        }
    }

    /// <summary>
    /// Encapsulates data for a ISX X-Y sensor
    /// </summary>
    public class CyIsxSensor : CyXSensor
    {
        /// <summary>
        /// Parameterless constructor for XML deserialization; gives m_idac a default before the
        /// Widget is known.
        /// </summary>
        public CyIsxSensor()
        {
            Idac = new CyIdac();
        }

        public CyIsxSensor(CyElectrode rx, CyElectrode lx) : base(rx, lx)
        {
            if (!Widget.IsIsx)
                throw new ArgumentException("Electrodes should belong to ISX widget");

            ShortName = Widget.IsIsxButton ? Rx.ShortName : String.Format("{0}_{1}", Rx.ShortName, Tx.ShortName);
            Name = String.Format("{0}_{1}", Widget.Name, ShortName);
            Properties = new CyIsxSensorProperties(this);
            // With a non-EncoderDial widget this writes the widget's modulator IDAC too,
            // overwriting any existing value.
            Idac = new CyIdac();
        }

        /// <summary>
        /// ISX IDAC name
        /// </summary>
        public override string Name
        {
            // Always derived, so the setter inherited from the base has no effect on what is read.
            get { return String.Format("{0}_{1}", Widget.Name, ShortName); } 
        }

        CyIdac m_idac;

        /// <summary>
        /// The IDAC settings for the ISX widget
        /// </summary>
        public override CyIdac Idac
        {
            get 
            {
                // EncoderDial widgets keep a per-sensor IDAC; other widget types share the
                // widget's modulator IDAC.
                if (Widget != null && Widget.Properties != null && Widget.Type != CyEWidgetType.EncoderDial)
                    return Widget.Properties.IdacMod;
                else
                    return m_idac;
            }
            set
            {
                // The local copy is updated even when the widget IDAC is written, so it stays
                // current if the widget type changes.
                if (Widget != null && Widget.Properties != null && Widget.Type != CyEWidgetType.EncoderDial)
                    Widget.Properties.IdacMod = value;
                if (m_idac != value)
                    m_idac = value;
            }
        }
    }
}
