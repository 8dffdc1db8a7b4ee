namespace CapSense
{
    using System.ComponentModel;
    using System.Text;
    using NorleNo.Extensions.Common;

    /// <summary>
    /// Allows to manipulate a set of IDAC values.
    /// </summary>
    [TypeConverter(typeof(CyIdacConverter))]
    public class CyIdac
    {
        /// <summary>
        /// Initializes a new instance of the CyIdac class.
        /// </summary>
        public CyIdac()
        {
            // for SINGLE scanning frequency - 1 IDAC will be serialized to Xml
            // for MULTI scanning frequency - 3 IDACs will be serialized to Xml
            this.Idac0 = 32;
            this.Idac1 = 32;
            this.Idac2 = 32;
        }
        /// <summary>
        /// Creates a CyIdac with a specified name.
        /// </summary>
        /// <param name="name">The name of this IDAC.</param>
        public CyIdac(string name)
            : this()
        {
            Name = name;
        }
        /// <summary>
        /// Initializes a new instance of the CyIdac class.
        /// </summary>
        /// <param name="values">Idac values.</param>
        public CyIdac(params int[] values)
            : this()
        {
            // Only the first three values are used and any extras are ignored silently. Missing
            // ones keep the default of 32.
            for (int i = 0; i < values.Length && i < 3; ++i)
            {
                this[i] = values[i];
            }
        }

        /// <summary>
        /// Gets/Sets IDAC0 value.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Idac0")]
        [DisplayName("Channel 0")]
        [CyDefaultValue(32)]
        [NotifyParentProperty(true)]
        [CyPropertyId(CyEPropertyId.Idac0)]
        public int Idac0 {get; set;}

        /// <summary>
        /// Gets/Sets IDAC1 value.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Idac1")]
        [DisplayName("Channel 1")]
        [CyDefaultValue(32)]
        [NotifyParentProperty(true)]
        [CyPropertyId(CyEPropertyId.Idac1)]
        public int Idac1 {get; set;}

        /// <summary>
        /// Gets/Sets IDAC2 value.
        /// </summary>
        [System.Xml.Serialization.XmlElement("Idac2")]
        [DisplayName("Channel 2")]
        [CyDefaultValue(32)]
        [NotifyParentProperty(true)]
        [CyPropertyId(CyEPropertyId.Idac2)]
        public int Idac2 {get; set;}

        /// <summary>
        /// Gets IDAC value referred to by the schedule index.
        /// </summary>
        /// <param name="index">The scheduled index.</param>
        /// <returns>IDAC value.</returns>
        public int this[int index]
        {
            get
            {
                switch(index)
                {
                    case 0: return Idac0; 
                    case 1: return Idac1;
                    case 2: return Idac2;
                    default: throw new System.ArgumentOutOfRangeException("index");
                }
            }
            set
            {
                switch(index)
                {
                    case 0: Idac0 = value; break; 
                    case 1: Idac1 = value; break;
                    case 2: Idac2 = value; break;
                    default: throw new System.ArgumentOutOfRangeException("index");
                }
            }
        }

        /// <summary>
        /// Gets whether this instance is multi scanning frequency based or single.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool IsMultiFreqScan { get; set; }

        /// <summary>
        /// Gets length of the value collection, depending on current settings.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public int Length { get { return CySettings.GetNumScanFreqs(this.IsMultiFreqScan); } }

        /// <summary>
        /// Gets/Sets the name.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets whether to ignore DRC checking when on widget creation because Idac for Cmod
        /// property which point to this class instance is not meant to be used in widgets.
        /// </summary>
        [System.Xml.Serialization.XmlIgnore]
        [System.ComponentModel.Browsable(false)]
        public bool IsReadonly { get; set; }

        /// <summary>
        /// Enables to return the internal values in properly formatted collection.
        /// </summary>
        public int[] GetIdacs()
        {
            // Length is 1 or 3, depending on IsMultiFreqScan. In single-frequency mode Idac1 and
            // Idac2 are left out of this array, ToString, Equals and validation.
            int[] idacs = new int[this.Length];
            for (int i = 0; i < this.Length; i++)
            {
                idacs[i] = this[i];
            }
            return idacs;
        }

        /// <summary>
        /// Gets default idac values.
        /// </summary>
        public int[] GetDefaultIdacs()
        {
            int[] idacs = new int[this.Length];
            for (int i = 0; i < this.Length; i++)
            {
                idacs[i] = 32;
            }
            return idacs;
        }

        /// <summary>
        /// Check if has default values.
        /// </summary>
        public bool HasDefaultValue()
        {
            for (int i = 0; i < this.Length; i++)
            {
                if (this[i] != 32)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Checks whether input is a valid value according to the supplied range definition.
        /// </summary>
        /// <param name="idacRange">IDAC range definition</param>
        /// <returns>Instance of CyCustErr class.</returns>
        public CyCustErr CheckValidValue(CyRange idacRange)
        {
            for (int i = 0; i < this.Length; i++)
            {
                if (!idacRange.CheckRange(this[i]))
                {
                    return new CyCustErr(idacRange.GetErrorMessage(Name));
                }
            }
            return CyCustErr.Ok;
        }

        /// <summary>
        /// Creates a new string from the current values.
        /// </summary>
        /// <returns>Current values converted to string.</returns>
        public override string ToString()
        {
            StringBuilder buff = new StringBuilder();
            for (int i = 0; i < this.Length; i++)
            {
                if (buff.Length > 0)
                {
                    buff.Append(", ");
                }
                buff.Append(this[i]);
            }
            return buff.ToString();
        }

        /// <summary>
        /// Creates a new instance of the IDAC from a string.
        /// </summary>
        /// <param name="value">String which represents the values.</param>
        /// <returns>Instance of the IDAC class.</returns>
        /// <remarks>sscanf(&_bufferfreshvalue[yni],"%d, %d, %d",&_idac1[x],&_idac2[x],&_idac3[x])</remarks>
        public static CyIdac FromString(string value)
        {
            CyIdac result = new CyIdac();
            // A string with no comma switches to single-frequency mode. Any comma turns on
            // multi-frequency mode, so "5," yields IsMultiFreqScan true.
            string[] parts = value.Split(new char[] { ',' });
            if (parts.Length == 1)
            {
                int valueInt;
                result.IsMultiFreqScan = false;
                // Values that cannot be parsed, including an empty string, are skipped silently
                // and keep the default of 32 rather than failing.
                if (int.TryParse(parts[0], out valueInt))
                {
                    // Single-frequency input is copied to all three channels, so switching to
                    // multi-frequency later starts from the same value everywhere.
                    result.SetValue(valueInt);
                }
            }
            else
            {
                result.IsMultiFreqScan = true;
                // Result.Length reads IsMultiFreqScan, so that flag must be set before this loop
                // runs.
                for (int i = 0; i < parts.Length && i < result.Length; ++i)
                {
                    int valueInt;
                    if (int.TryParse(parts[i], out valueInt))
                    {
                        result[i] = valueInt;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Copies all values from another IDAC.
        /// </summary>
        /// <param name="idac">Source IDAC.</param>
        public void SetValue(CyIdac idac)
        {
            if (idac != null)
            {
                // All three channels are copied whatever the current mode, so hidden values carry
                // over. IsMultiFreqScan and Name are not copied.
                for (int i = 0; i < 3; i++)
                {
                    this[i] = idac[i];
                }
            }
        }

        /// <summary>
        /// Sets all values to the given value.
        /// </summary>
        /// <param name="value">New value.</param>
        public void SetValue(int value)
        {
            for (int i = 0; i < 3; i++)
            {
                this[i] = value;
            }
        }

        /// <summary>
        /// Sets values from a collection.
        /// </summary>
        /// <param name="values">New values.</param>
        public void SetValues(int[] values)
        {
            if (values != null)
            {
                for (int i = 0; i < 3 && i < values.Length; i++)
                {
                    this[i] = values[i];
                }
            }
        }

        /// <summary>
        /// Checks whether another IDAC holds the same values.
        /// </summary>
        /// <param name="other">IDAC to compare with.</param>
        /// <returns>True if the values are equal.</returns>
        public bool Equals(CyIdac other)
        {
            // Instances with different frequency modes are never equal, even when their visible
            // values match.
            if (other == null || this.Length != other.Length)
            {
                return false;
            }
            for (int i = 0; i < this.Length; i++)
            {
                if (this[i] != other[i])
                {
                    return false;
                }
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CyIdac);
        }

        public override int GetHashCode()
        {
            // This hash is reference-based, while Equals compares values, so two equal instances
            // can hash differently in dictionaries and sets.
            return base.GetHashCode();
        }
    }
}
