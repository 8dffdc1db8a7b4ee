namespace CapSense
{
    using System;
    using System.ComponentModel;
    using System.Text;
    using System.Xml.Serialization;
    using NorleNo.Extensions.Common;
    using NorleNo.Extensions.Gde;

    /// <summary>
    /// Stores the IDAC for each of the configurations.
    /// </summary>
    [TypeConverter(typeof(CyIdacConverter))]
    public class CyIdac
    {
        #region IDAC properties

        /// <summary>
        /// Initializes a new instance of the <see cref="CyIdac"/> class.
        /// </summary>
        public CyIdac()
        {
            // All three channels are always stored and start at 32. Length decides how many of
            // them are used.
            Idac0 = 32;
            Idac1 = 32;
            Idac2 = 32;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CyIdac"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        public CyIdac(string name)
            : this()
        {
            Name = name;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CyIdac"/> class.
        /// </summary>
        /// <param name="values">The values.</param>
        public CyIdac(params int[] values)
            : this()
        {
            // Values past the third are ignored, and missing ones stay 32. For example, (10, 20)
            // gives 10, 20, 32.
            for (int i = 0; i < values.Length && i < 3; i++)
            {
                this[i] = values[i];
            }
        }

        /// <summary>
        /// Gets or sets the IDAC for the first configuration.
        /// </summary>
        /// <value>The IDAC for the first configuration.</value>
        [XmlElement("Idac0")]
        [CyPropertyId(CyEPropertyId.Idac0)]
        [DisplayName("Channel 0")]
        [CyDefaultValue(32)]
        [NotifyParentProperty(true)]
        public int Idac0 { get; set; }

        /// <summary>
        /// Gets or sets the IDAC for the second configuration.
        /// </summary>
        /// <value>The IDAC for the second configuration.</value>
        [CyPropertyId(CyEPropertyId.Idac1)]
        [XmlElement("Idac1")]
        [DisplayName("Channel 1")]
        [NotifyParentProperty(true)]
        [CyDefaultValue(32)]
        public int Idac1 { get; set; }

        /// <summary>
        /// Gets or sets the IDAC for the third configuration.
        /// </summary>
        /// <value>The IDAC for the third configuration.</value>
        [DisplayName("Channel 2")]
        [XmlElement("Idac2")]
        [CyPropertyId(CyEPropertyId.Idac2)]
        [NotifyParentProperty(true)]
        [CyDefaultValue(32)]
        public int Idac2 { get; set; }

        /// <summary>
        /// Gets or sets the <see cref="System.Int32"/> with the specified index.
        /// </summary>
        public int this[int index]
        {
            get
            {
                // Indexes 0 to 2 are valid whatever Length is. Any other index throws.
                switch (index)
                {
                    case 0:
                        return Idac0;
                    case 1:
                        return Idac1;
                    case 2:
                        return Idac2;
                    default:
                        throw new ArgumentOutOfRangeException("index");
                }
            }
            set
            {
                switch (index)
                {
                    case 0:
                        Idac0 = value;
                        break;
                    case 1:
                        Idac1 = value;
                        break;
                    case 2:
                        Idac2 = value;
                        break;
                    default:
                        throw new ArgumentOutOfRangeException("index");
                }
            }
        }
        #endregion
        
        #region Helper properties
        /// <summary>
        /// Gets or sets a value indicating whether this instance is multi freq scan.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is multi freq scan; otherwise, <c>false</c>.
        /// </value>
        [Browsable(false)]
        [XmlIgnore]
        public bool IsMultiFreqScan { get; set; }

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>The length.</value>
        [Browsable(false)]
        [XmlIgnore]
        public int Length { get { return CySettings.GetNumScanFreqs(IsMultiFreqScan); } }

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        [XmlIgnore]
        [Browsable(false)]
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this instance is readonly.
        /// </summary>
        /// <value><c>true</c> if this instance is readonly; otherwise, <c>false</c>.</value>
        [Browsable(false)]
        [XmlIgnore]
        public bool IsReadonly { get; set; }
        #endregion


        #region IDAC methods

        /// <summary>
        /// Gets the idacs.
        /// </summary>
        /// <returns>The IDAC values of the used frequencies</returns>
        public int[] GetIdacs()
        {
            // Only the first Length channels are returned. Later channels keep their values but
            // are left out.
            int[] values = new int[Length];
            for (int i = 0; i < Length; i++)
            {
                values[i] = this[i];
            }

            return values;
        }

        /// <summary>
        /// Gets the default idacs.
        /// </summary>
        /// <returns>The default IDAC values of the used frequencies</returns>
        public int[] GetDefaultIdacs()
        {
            int[] values = new int[Length];
            for (int i = 0; i < Length; i++)
            {
                values[i] = 32;
            }

            return values;
        }

        /// <summary>
        /// Determines whether [has default value].
        /// </summary>
        /// <returns>
        ///   <c>true</c> if [has default value]; otherwise, <c>false</c>.
        /// </returns>
        public bool HasDefaultValue()
        {
            // Channels past Length are not checked.
            for (int i = 0; i < Length; i++)
            {
                if (this[i] != 32)
                {
                    return false;
                }
            }

            return true;
        }

        #endregion

        /// <summary>
        /// Checks the valid value.
        /// </summary>
        /// <param name="idacRange">The IDAC range.</param>
        /// <returns>An error if a value is out of range</returns>
        public CyCustErr CheckValidValue(CyRange idacRange)
        {
            // This stops at the first out-of-range channel. The message uses Name, which stays
            // null unless it was set.
            for (int i = 0; i < Length; i++)
            {
                if (!idacRange.CheckRange(this[i]))
                {
                    return new CyCustErr(idacRange.GetErrorMessage(Name));
                }
            }

            return CyCustErr.Ok;
        }

        #region ToString/FromString Methods

        /// <summary>
        /// Converts to string.
        /// </summary>
        /// <returns>Comma separated IDAC values</returns>
        public override string ToString()
        {
            // Gives the used channels, for example "32, 40, 50".
            StringBuilder result = new StringBuilder();
            for (int i = 0; i < Length; i++)
            {
                if (result.Length > 0)
                {
                    result.Append(", ");
                }
                result.Append(this[i]);
            }

            return result.ToString();
        }

        /// <summary>
        /// Parses the string.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <returns>The parsed IDAC</returns>
        public static CyIdac FromString(string value)
        {
            CyIdac result = new CyIdac();
            // A null value throws here. An empty string is one chunk that fails to parse, so all
            // channels stay 32.
            String[] chuncks = value.Split(',');
            if (chuncks.Length == 1)
            {
                // A single number turns multi-frequency off and is written to all three channels.
                result.IsMultiFreqScan = false;
                int valInt;
                string str = chuncks[0];
                if (Int32.TryParse(str, out valInt))
                {
                    result.SetValue(valInt);
                }
            }
            else
            {
                // This must be set before the loop, because Length depends on it. Chunks that fail
                // to parse leave that channel at 32.
                result.IsMultiFreqScan = true;
                for (int i = 0; (i < chuncks.Length) && (i < result.Length); i++)
                {
                    int valInt;
                    string str = chuncks[i];
                    if (Int32.TryParse(str.Trim(), out valInt))
                    {
                        result[i] = valInt;
                    }
                }
            }
            
            return result;
        }
        #endregion

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="idac">Idac</param>
        public void SetValue(CyIdac idac)
        {
            if (idac != null)
            {
                // All three channels are copied regardless of Length. A null argument changes
                // nothing.
                for (int i = 0; i < 3; i++)
                {
                    this[i] = idac[i];
                }
            }
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="value">The value.</param>
        public void SetValue(int value)
        {
            for (int i = 0; i < 3; i++)
            {
                this[i] = value;
            }
        }

        /// <summary>
        /// Sets the values.
        /// </summary>
        /// <param name="values">The values.</param>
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

        #region Equals/GetHashCode
        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="other">Another object</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
        public bool Equals(CyIdac other)
        {
            // Only the first Length channels are compared, and both sides must have the same
            // Length. Instances that differ only past Length compare equal.
            if (other == null || Length != other.Length)
            {
                return false;
            }

            for (int i = 0; i < Length; i++)
            {
                if (this[i] != other[i])
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified <see cref="System.Object"/> is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="System.Object"/> to compare with this instance.</param>
        /// <returns><c>true</c> if the specified <see cref="System.Object"/> is equal to this instance; otherwise, <c>false</c>.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as CyIdac);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion
    }
}
