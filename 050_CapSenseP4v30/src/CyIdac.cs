/*
 * Holds up to three integer IDAC values, one per scan frequency, and lets property grids show and
 * edit them. Each value defaults to 32. The indexer always covers three slots, but Length comes
 * from IsMultiFreqScan through CySettings, and every loop that reads, copies, compares or formats
 * values stops at Length. CyIdacConverter turns one CyIdac into comma-separated text and back, and
 * it can expand the object into its channels. CyIdacsConverter does the same for a CyIdac array
 * taken from one or more selected CyElectrodeProperties, and it writes parsed numbers into those
 * existing objects.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

using NorleNo.Extensions.Common;
using System.Text;
using System.Globalization;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// The converter gives the grid comma-separated text to show, and it rebuilds the object from
    /// edited text through FromString.
    /// </summary>
    [TypeConverter(typeof(CyIdacConverter))]
    public class CyIdac
    {
        #region Constructors
        /// <summary>
        /// Fixes the slot count used by the values constructor. The indexer handles the same three
        /// slots.
        /// </summary>
        private const int NUM_SCAN_FREQS = 3;

        /// <summary>
        /// The 32 set here matches the CyDefaultValue attributes, GetDefaultIdacs and
        /// HasDefaultValue.
        /// </summary>
        public CyIdac()
        {
            Idac0 = 32;
            Idac1 = 32;
            Idac2 = 32;
        }

        public CyIdac(string name) : this()
        {
            Name = name;
        }

        /// <summary>
        /// Copies at most three values, and any slots left over keep 32. For example, CyIdac(10,
        /// 20) holds 10, 20, 32. IsMultiFreqScan stays false, so Length and ToString still follow
        /// the single-frequency setting.
        /// </summary>
        public CyIdac(params int[] values) : this()
        {
            int maxLen = Math.Min(values.Length, NUM_SCAN_FREQS);
            for (int i = 0; i < maxLen; ++i)
            {
                this[i] = values[i];
            }
        }
        #endregion

        #region Properties

        [XmlElement("Idac0")]
        [CyDefaultValue(32)]
        [CyPropertyId(CyEPropertyId.Idac0)]
        [DisplayName("Channel 0")]
        [NotifyParentProperty(true)]
        public int Idac0 { get; set; }

        [XmlElement("Idac1")]
        [CyDefaultValue(32)]
        [CyPropertyId(CyEPropertyId.Idac1)]
        [DisplayName("Channel 1")]
        [NotifyParentProperty(true)]
        public int Idac1 { get; set; }

        [XmlElement("Idac2")]
        [CyDefaultValue(32)]
        [CyPropertyId(CyEPropertyId.Idac2)]
        [DisplayName("Channel 2")]
        [NotifyParentProperty(true)]
        public int Idac2 { get; set; }

        /// <summary>
        /// Only indexes 0 to 2 are valid, and any other index throws. The check does not use
        /// Length, so slots past Length can still be read and written here.
        /// </summary>
        public int this[int index]
        {
            get
            {
                switch (index)
                {
                    case 0: return Idac0;
                    case 1: return Idac1;
                    case 2: return Idac2;
                    default: throw new ArgumentOutOfRangeException("index");
                }
            }
            set
            {
                switch (index)
                {
                    case 0: Idac0 = value; break;
                    case 1: Idac1 = value; break;
                    case 2: Idac2 = value; break;
                    default: throw new ArgumentOutOfRangeException("index");
                }
            }
        }
        
        #endregion
        
        #region Xml Methods

        /// <summary>
        /// This flag decides Length, so it must be set before the methods below are used.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public bool IsMultiFreqScan { get; set; }

        /// <summary>
        /// The value is not stored. It is recomputed from IsMultiFreqScan on each read.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public int Length { get { return CySettings.GetNumScanFreqs(IsMultiFreqScan); } }

        [XmlIgnore, Browsable(false)]
        public string Name { get; set; }

        [XmlIgnore, Browsable(false)]
        public bool IsReadonly { get; set; }

        /// <summary>
        /// Only the first Length slots are copied, so hidden slots are left out of the result.
        /// </summary>
        public int[] GetIdacs()
        {
            int[] idacs = new int[this.Length];

            for (int i = 0; i < this.Length; i++)
                idacs[i] = this[i];

            return idacs;
        }

        public int[] GetDefaultIdacs()
        {
            int[] idacs = new int[this.Length];

            for (int i = 0; i < this.Length; i++)
                idacs[i] = 32;

            return idacs;
        }

        /// <summary>
        /// Slots past Length are not checked, so a hidden slot with a value other than 32 still
        /// counts as default.
        /// </summary>
        public bool HasDefaultValue()
        {
            for (int i = 0; i < this.Length; i++)
            {
                if (this[i] != 32)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Stops at the first value outside the range and returns an error built from Name. If no
        /// value fails, it returns CyCustErr.Ok.
        /// </summary>
        public CyCustErr CheckValidValue(CyRange idacRange)
        {
            for (int i = 0; i < this.Length; i++)
            {
                if (!idacRange.CheckRange(this[i]))
                    return new CyCustErr(idacRange.GetErrorMessage(this.Name));
            }

            return CyCustErr.Ok;
        }

        /// <summary>
        /// For example, with Length 3 and values 10, 20, 32 the result is "10, 20, 32".
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            for (int i = 0; i < this.Length; i++)
            {
                if (sb.Length > 0)
                    sb.Append(", ");
                sb.Append(this[i]);
            }

            return sb.ToString();
        }

        /// <summary>
        /// One token means single-frequency mode, and that number is applied to every slot within
        /// Length. More tokens turn on multi-frequency mode and fill the slots in order. For
        /// example, "5, 7" gives 5, 7, 32. Any token that fails int.TryParse is skipped, and its
        /// slot keeps 32. The result is always a new object, so Name and IsReadonly are not set.
        /// </summary>
        public static CyIdac FromString(string value)
        {
            CyIdac idac = new CyIdac();
            string[] values = value.Split(',');

            if (values.Length == 1)
            {
                idac.IsMultiFreqScan = false;

                int value1;
                string value0 = values[0];
                if (int.TryParse(value0, out value1))
                {
                    idac.SetValue(value1);
                }
            }
            else
            {
                // The flag is set before the loop because idac.Length, which bounds the loop,
                // depends on it.
                idac.IsMultiFreqScan = true;

                for (int i = 0; i < values.Length && i < idac.Length; ++i)
                {
                    int value1;
                    string value0 = values[i];
                    if (int.TryParse(value0, out value1))
                    {
                        idac[i] = value1;
                    }
                }
            }

            return idac;
        }

        /// <summary>
        /// Copies up to the shorter of the two Lengths. A null argument changes nothing.
        /// </summary>
        public void SetValue(CyIdac idac)
        {
            if (idac != null)
            {
                for (int i = 0; i < this.Length && i < idac.Length; i++)
                    this[i] = idac[i];
            }
        }

        public void SetValue(int value)
        {
            for (int i = 0; i < this.Length; i++)
                this[i] = value;
        }

        /// <summary>
        /// A shorter array leaves the remaining slots unchanged, and extra entries are ignored. A
        /// null array changes nothing.
        /// </summary>
        public void SetValues(int[] values)
        {
            if (values != null)
            {
                for (int i = 0; i < this.Length && i < values.Length; i++)
                    this[i] = values[i];
            }
        }

        /// <summary>
        /// Two objects match only if their Lengths are equal and their first Length values are
        /// equal. Slots past Length, Name and IsReadonly are not compared.
        /// </summary>
        public bool Equals(CyIdac other)
        {
            if (other == null || this.Length != other.Length)
                return false;

            for (int i = 0; i < this.Length; i++)
            {
                if (this[i] != other[i])
                    return false;
            }
            return true;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as CyIdac);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion

    }

    #region Type Converters
    /// <summary>
    /// Converts a single CyIdac for the property grid, and can show its channels as child
    /// properties.
    /// </summary>
    class CyIdacConverter : TypeConverter
    {
        #region Checks for drop down arrows
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return false;
        }
        #endregion

        #region Convert to string (used to display)
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            // This method formats only int values itself. A CyIdac value goes to base.ConvertTo,
            // which produces its ToString text.
            if (destinationType == typeof(string) && value is int)
            {
                return value.ToString();
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion

        #region Convert from string (used to set new values)
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture, object value)
        {
            // Builds a new object from the text instead of changing the current one.
            return CyIdac.FromString(value.ToString());
        }
        #endregion

        #region Utility methods

        /// <summary>
        /// One shared attribute array is given to every child descriptor. It marks each channel so
        /// that editing a channel refreshes the parent row.
        /// </summary>
        private static Attribute NOTIFY_ATTR = new NotifyParentPropertyAttribute(true);
        private static Attribute[] NOTIFY_ATTRS = new Attribute[] { NOTIFY_ATTR };
        #endregion

        /// <summary>
        /// When several objects are selected, the first one in the array decides. The row expands
        /// only if it is editable and in multi-frequency mode.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            var instance = context.PropertyDescriptor.GetValue(context.Instance) as CyIdac;

            if (instance == null)
            {
                var instances = context.Instance as CyIdac[];
                if (instances != null && instances.Length > 0)
                    instance = instances[0];
            }

            return instance != null && !context.PropertyDescriptor.IsReadOnly && instance.IsMultiFreqScan;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
            object value, Attribute[] attributes)
        {
            // Takes the value's own properties, such as Idac0 to Idac2, and wraps each one so that
            // it notifies its parent.
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value, attributes);

            var pdc = new PropertyDescriptorCollection((PropertyDescriptor[])null);

            foreach (PropertyDescriptor pd in props)
            {
                var newPd = new CyCustomPropertyDescriptor(pd, NOTIFY_ATTRS);
                pdc.Add(newPd);
            }
            return pdc;
        }
    }

    /// <summary>
    /// Converts a whole CyIdac array. It shows every element's values in one comma-separated line
    /// and writes edited text back into the arrays of the selected electrodes.
    /// </summary>
    class CyIdacsConverter : TypeConverter
    {
        #region Checks for drop down arrows
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return false;
        }
        #endregion

        #region Convert to string (used to display)
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
                return true;
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture, object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // For example, two elements that each hold 1, 2, 3 display as "1, 2, 3, 1, 2, 3".
                // A value that is not a CyIdac array is returned unchanged.
                CyIdac[] idacs = value as CyIdac[];
                if (idacs != null)
                {
                    var sb = new StringBuilder();

                    foreach (CyIdac idac in idacs)
                    {
                        if (sb.Length > 0)
                            sb.Append(", ");
                        sb.Append(idac.ToString());
                    }

                    return sb.ToString();
                }

                return value;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }
        #endregion

        #region Convert from string (used to set new values)
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
                return true;
            return base.CanConvertFrom(context, sourceType);
        }

        /// <summary>
        /// Parses the text into the existing CyIdac objects of every selected electrode, changing
        /// them in place, and then returns a new array built from the first electrode's array.
        /// </summary>
        public override object ConvertFrom(ITypeDescriptorContext context,
            System.Globalization.CultureInfo culture, object value)
        {
            List<CyIdac[]> idacList = new List<CyIdac[]>();

            // When several electrodes are selected, the grid passes them as an array, and each
            // one's Idacs array is edited.
            if (context.Instance.GetType().IsArray)
            {
                CyElectrodeProperties[] instances = context.Instance as CyElectrodeProperties[];
                if (instances != null)
                {
                    foreach (CyElectrodeProperties instance in instances)
                    {
                        idacList.Add(instance.Idacs);
                    }
                }
            }
            else
            {
                CyElectrodeProperties instance = context.Instance as CyElectrodeProperties;
                idacList.Add(instance.Idacs);
            }

            string values = value.ToString();
            string[] splitValues = values.Split(',');
            // A single number is written into every slot within Length of every non-null CyIdac,
            // across all the selected electrodes.
            if (splitValues.Length == 1)
            {
                int tVal;
                string val = splitValues[0];
                if (int.TryParse(val, out tVal))
                {
                    foreach (CyIdac[] idacs in idacList)
                    {
                        foreach (CyIdac idac in idacs)
                        {
                            if (idac != null)
                            {
                                idac.SetValue(tVal);
                            }
                        }
                    }
                }
            }
            else
            {
                // Several numbers fill the CyIdac objects one after another, moving on to the next
                // object after Length values. For example, with Length 3 and two objects,
                // "1,2,3,4" gives 1, 2, 3 and 4, x, x, where x keeps its old value. An unparsable
                // token uses up no slot, and tokens left over after the last object are ignored.
                foreach (CyIdac[] idacs in idacList)
                {
                    int idacIndex = 0;
                    int valuesIndex = 0;
                    for (int i = 0; i < splitValues.Length; i++)
                    {
                        if (idacIndex >= idacs.Length)
                            break;
                        string val = splitValues[i];
                        int tVal;
                        if (int.TryParse(val, out tVal))
                        {
                            var idac = idacs[idacIndex];
                            idac[valuesIndex++] = tVal;
                            if (valuesIndex >= idac.Length)
                            {
                                valuesIndex = 0;
                                ++idacIndex;
                            }
                        }
                    }
                }
            }

            // CopyTo copies references, so the returned array holds the same CyIdac objects that
            // were just edited.
            var retval = new CyIdac[idacList[0].Length];

            idacList[0].CopyTo(retval, 0);

            return retval;
        }
        #endregion

        /// <summary>
        /// The array expands into child rows whenever it has at least one element.
        /// </summary>
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            var instance = context.PropertyDescriptor.GetValue(context.Instance) as CyIdac[];
            return instance != null && instance.Length > 0;
        }

        /// <summary>
        /// Creates one child row per element, named after that element's Name.
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
            object value, Attribute[] attributes)
        {
            var pdc = new PropertyDescriptorCollection((PropertyDescriptor[])null);

            var idacs = value as CyIdac[];

            for (int i = 0; i < idacs.Length; ++i)
            {
                var pd = new CyIdacPropertyDescriptor(idacs[i], i);
                pdc.Add(pd);
            }

            return pdc;
        }

        #region Inner Classes
        /// <summary>
        /// Describes one element of the array, identified by its position m_index.
        /// </summary>
        private class CyIdacPropertyDescriptor : PropertyDescriptor
        {
            private CyIdac m_idac;
            private int m_index;

            public CyIdacPropertyDescriptor(CyIdac idac, int index) : base(idac.Name, new Attribute[] { new NotifyParentPropertyAttribute(true) })
            {
                m_idac = idac;
                m_index = index;
            }

            public override Type PropertyType
            {
                get { return typeof(CyIdac); }
            }

            public override Type ComponentType
            {
                get { return typeof(CyIdac[]); }
            }

            /// <summary>
            /// Returns the stored CyIdac and ignores the component.
            /// </summary>
            public override object GetValue(object component)
            {
                return m_idac;
            }

            /// <summary>
            /// A new CyIdac from the grid, such as one made by CyIdacConverter.ConvertFrom, has its
            /// values copied into the existing element at m_index, so the array keeps its original
            /// objects. m_idac is switched to the new object.
            /// </summary>
            public override void SetValue(object component, object value)
            {
                value.GetType();
                if (value is CyIdac)
                {
                    m_idac = value as CyIdac;
                    var instances = component as CyIdac[];
                    if (instances != null)
                    {
                        instances[m_index].SetValue(m_idac);
                    }
                }
            }

            public override bool CanResetValue(object component)
            {
                return false;
            }

            public override void ResetValue(object component)
            {
            }

            /// <summary>
            /// Whether the row is read-only comes from the element's own IsReadonly flag.
            /// </summary>
            public override bool IsReadOnly
            {
                get { return m_idac.IsReadonly; }
            }

            /// <summary>
            /// The value is marked for serialization only when some slot within Length differs from
            /// 32.
            /// </summary>
            public override bool ShouldSerializeValue(object component)
            {
                return !m_idac.HasDefaultValue();
            }

            public override bool SupportsChangeEvents
            {
                get { return true; }
            }
        }
        #endregion
    }
    #endregion
}
