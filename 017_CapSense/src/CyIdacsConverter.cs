/*
 * Lets a PropertyGrid show an array of CyIdac objects as one comma-separated string and expand it
 * into one editable row per element. ConvertTo joins each element's ToString text. ConvertFrom
 * parses typed text and writes the numbers straight into the CyIdac objects held by the
 * CyElectrodeProperties being edited, then returns a new array holding those same objects.
 * GetProperties builds one nested CyIdacPropertyDescriptor per element, and each descriptor writes
 * edits back into the element at its own index of the array it is given.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Text;


namespace CapSense
{
    /// <summary>
    /// Helps editing an array of <see cref="CyIdac"/>-s in <see cref="PropertyGrid"/>
    /// </summary>
    class CyIdacsConverter : TypeConverter
    {
        /// <summary>
        /// No list of standard values is offered
        /// </summary>
        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            // The array is edited as free text or through its expanded rows, so no drop-down list
            // is shown.
            return false;
        }

        /// <summary>
        /// Allows converting array to/from <see cref="String"/> type
        /// </summary>
        public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                return true;
            }
            return base.CanConvertTo(context, destinationType);
        }

        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture,
                                         object value, Type destinationType)
        {
            if (destinationType == typeof(string))
            {
                // Values that are not CyIdac arrays are returned unchanged rather than passed to
                // the base converter.
                CyIdac[] src = value as CyIdac[];
                if (src != null)
                {
                    StringBuilder sb = new StringBuilder();
                    foreach (CyIdac idac in src)
                    {
                        // The separator goes in only once text exists, so there is no leading ",
                        // ".
                        if (sb.Length > 0)
                        {
                            sb.Append(", ");
                        }
                        // Null entries add no text of their own.
                        if (idac!=null)
                        sb.Append(idac.ToString());
                    }
                    return sb.ToString();
                }
                return value;
            }
            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            if (sourceType == typeof(string))
            {
                return true;
            }
            return base.CanConvertFrom(context, sourceType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Parsing needs the object that owns the array, because the numbers are written into
            // its existing CyIdac objects rather than into new ones.
            CyElectrodeProperties instance = context.Instance as CyElectrodeProperties;
            if (instance == null)
            {
                // giving up
                return null;
            }

            CyIdac[] idacs = instance.Idacs;

            // Splitting on commas only; int.TryParse accepts the spaces left around each piece, so
            // "10, 20" parses as 10 and 20.
            string[] input = value.ToString().Split(',');

            // A single number is a broadcast: typing "30" sets every non-null CyIdac to 30 through
            // SetValue(int). Text that does not parse changes nothing.
            if (input.Length == 1)
            {
                // apply same value to all current and future idacs
                int val;
                if (int.TryParse(input[0], out val))
                {
                    foreach (CyIdac i in idacs)
                    {
                        if (i != null)
                        {
                            i.SetValue(val);
                        }
                    }
                }
            }
            else
            {
                // i_idac selects the CyIdac being filled and i_col selects the column inside it;
                // both advance only when a value is stored.
                int i_idac = 0;
                int i_col = 0;

                for (int i_val = 0; i_val < input.Length; i_val++)
                {
                    // Values beyond the total capacity of all CyIdac objects are ignored.
                    if (i_idac >= idacs.Length)
                    {
                        break;
                    }
                    int val;
                    // Pieces that do not parse are skipped without consuming a column.
                    if (int.TryParse(input[i_val], out val))
                    {
                        CyIdac idac = idacs[i_idac];
                        if (idac != null)
                        {
                            idac[i_col++] = val;
                            // Once a CyIdac's columns are full, filling moves on to the next one.
                            // With two columns per CyIdac, "10, 20, 30" sets idacs[0] to 10 and 20
                            // and the first column of idacs[1] to 30.
                            if (i_col >= idac.Length)
                            {
                                i_col = 0;
                                i_idac++;
                            }
                        }
                    }
                }
            }

            // Need to return new instance of the array, not a copy.
            // Otherwise designer does not call SetValue.
            CyIdac[] newIdacs = new CyIdac[idacs.Length];
            // Array.CopyTo copies references, so the new array holds the same CyIdac objects that
            // were just updated.
            idacs.CopyTo(newIdacs, 0);
            return newIdacs;
        }

        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            // The row can be expanded only when the property currently holds a non-empty CyIdac
            // array.
            CyIdac[] idacs = context.PropertyDescriptor.GetValue(context.Instance) as CyIdac[];
            return idacs != null && idacs.Length > 0;
        }

        /// <summary>
        /// Special <see cref="PropertyDescriptor"/> for clickable expanding the array down to individual idacs
        /// </summary>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attributes)
        {
            PropertyDescriptorCollection result = new PropertyDescriptorCollection(null);
            CyIdac[] ds = value as CyIdac[];
            // Each descriptor remembers its element and index; the descriptor constructor reads
            // the element's Name, so every element must be non-null here.
            for (int i = 0; i < ds.Length; i++)
            {
                CyIdacPropertyDescriptor pd =
                    new CyIdacPropertyDescriptor(ds[i], i);

                result.Add(pd);
            }

            return result;
        }

        /// <summary>
        /// Mechanism to edit one/some/all <see cref="CyIdac"/>-s
        /// </summary>
        class CyIdacPropertyDescriptor : PropertyDescriptor
        {
            private CyIdac m_idac;		// the idac value connected with this pd
            private int m_index;			// the index of this idac into the original array
                                            // of idacs

            public CyIdacPropertyDescriptor(CyIdac idac, int index)
                : base(idac.Name, new Attribute[] { new NotifyParentPropertyAttribute(true) })
            {
                // NotifyParentPropertyAttribute(true), passed to the base constructor, makes the
                // grid refresh the parent array row when this row changes.
                m_idac = idac;
                m_index = index;
            }

            public override Type PropertyType
            {
                get { return typeof(CyIdac); }
            }

            public override Type ComponentType
            {
                // The component passed to GetValue and SetValue is the whole CyIdac array, not a
                // single element.
                get { return typeof(CyIdac[]); }
            }

            public override object GetValue(object component)
            {
                // Returns the element captured when the descriptor was built, whatever component
                // is passed.
                return m_idac;
            }

            public override void SetValue(object component, object value)
            {
                Type valType = value.GetType();

                // Values of any other type are ignored.
                if (value is CyIdac)
                {
                    m_idac = value as CyIdac;

                    CyIdac[] idacs = component as CyIdac[];
                    if (idacs != null)
                    {
                        // The new value is copied into the existing element through SetValue, so
                        // the array keeps the same object at that index.
                        idacs[m_index].SetValue(m_idac);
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

            public override bool IsReadOnly
            {
                // Read-only state follows the element itself.
                get { return m_idac.IsReadonly; ; }
            }

            public override bool ShouldSerializeValue(object component)
            {
                // Only values that differ from their default are serialized, so default elements
                // are left out.
                return !m_idac.HasDefaultValue();
            }

            public override bool SupportsChangeEvents
            {
                get { return true; }
            }
        }
    }
}
