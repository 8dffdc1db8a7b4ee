using System;
using System.ComponentModel;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// Wraps another descriptor so the property grid can show a fixed read-only value and apply
    /// custom default rules, while the real value stays reachable through GetRealValue.
    /// </summary>
    public sealed class CyCustomPropertyDescriptor : PropertyDescriptor
    {
        private readonly PropertyDescriptor m_pd;
        private readonly Boolean m_isReadOnly;
        private readonly Object m_readOnlyValue;
        private readonly Object m_defaultValue;

        public CyCustomPropertyDescriptor(PropertyDescriptor pd, Attribute[] attrs)
            : base(pd, attrs)
        {
            // The pass-through members and all value access delegate to this wrapped descriptor.
            this.m_pd = pd;
            
            //
            // For CapSense components we need to provide support for default values.
            // Normal dot-Net approach to default value doesn't work correctly.
            //
            CyDefaultValueAttribute defaultValue = 
                (CyDefaultValueAttribute)this.Attributes[typeof(CyDefaultValueAttribute)];
            // Stays null when the attribute is absent or holds null; ShouldSerializeValue then
            // falls back to the wrapped descriptor.
            if (defaultValue != null) { m_defaultValue = defaultValue.Value; }

            //
            // Need to cache read-only state for little performance gain.
            // Also, because some calculated values may change during run-time,
            // and once readonly properties cannot be changed, we may not be
            // able to set the value on the property to make the state consistent.
            //
            ReadOnlyAttribute readOnly = 
                (ReadOnlyAttribute)this.Attributes[typeof(ReadOnlyAttribute)];
            // Without a ReadOnlyAttribute the property is treated as writable for the lifetime of
            // this descriptor.
            if (readOnly != null) { m_isReadOnly = readOnly.IsReadOnly; }

            CyReadOnlyValueAttribute roValue = 
                (CyReadOnlyValueAttribute)this.Attributes[typeof(CyReadOnlyValueAttribute)];
            // This value takes effect only when the property is also read-only; GetValue and
            // ShouldSerializeValue check both.
            if (roValue != null) { m_readOnlyValue = roValue.Value; }
        }

        #region Pass-through implementations

        public override Type PropertyType { get { return m_pd.PropertyType; } }
        public override Type ComponentType { get { return m_pd.ComponentType; } }
        public override bool CanResetValue(object component) { return m_pd.CanResetValue(component); }
        public override void ResetValue(object component) { m_pd.ResetValue(component); }

        #endregion

        #region GetXXX Methods

        /// <summary>
        /// A read-only property with a CyReadOnlyValueAttribute always shows that value; every
        /// other case reads the component.
        /// </summary>
        public override object GetValue(object component)
        {
            // return cached read-only value if applicable
            if (m_isReadOnly && (m_readOnlyValue != null)) { return m_readOnlyValue; }

            return m_pd.GetValue(component);            
        }

        #endregion

        #region SetXXX Methods

        public override void SetValue(object component, object value)
        {
            // do not use read-only value, as the calculated value may have been changed
            m_pd.SetValue(component, value);
        }

        #endregion

        #region Schedule Modifiers

        // readonly state is cached on construction, because
        // the ReadOnlyAttribute might become stale at some point
        public override bool IsReadOnly { get { return m_isReadOnly; } }

        /// <summary>
        /// Returns true when the value should be written out, i.e. it differs from the
        /// CyDefaultValueAttribute value.
        /// </summary>
        public override bool ShouldSerializeValue(object component)
        {
            // do not serialize read-only properties
            if (m_isReadOnly && (m_readOnlyValue != null)) { return false; }

            //
            // we just want to override the condition for default value
            // because it doesn't work correctly otherwise
            //
            if (m_defaultValue != null)
            {
                Object currValue = m_pd.GetValue(component);

                // Arrays are compared element by element, because Equals on arrays compares
                // references: default {1, 2} against a new {1, 2} counts as equal here.
                if (m_defaultValue.GetType().IsArray)
                {
                    if (currValue == null) { return false; } // because m_defaultValue != null
                    if (!currValue.GetType().IsArray) { return false; } // different arrays
                    
                    Array arr1 = (Array)m_defaultValue;
                    Array arr2 = (Array)currValue;

                    if (arr1.Length != arr2.Length) { return false; } // different arrays

                    for (int index = 0; index < arr1.Length; index++)
                    {
                        // Elements are compared with Equals, so boxed numbers match by value.
                        if (!arr1.GetValue(index).Equals(arr2.GetValue(index)))
                        {
                            return true; // if different -> serialize current array
                        }
                    }

                    return false; // we're here only if the arrays are the same
                }
                else
                {
                    // A null current value against a non-null default counts as different and is
                    // serialized.
                    return !m_defaultValue.Equals(currValue);
                }                
            }   
            
            // Without a CyDefaultValueAttribute the standard .NET default handling applies.
            return m_pd.ShouldSerializeValue(component);
        }

        #endregion

        #region Other Methods

        public Object GetRealValue(Object component)
        {
            // we need this method because of read-only values
            // instead of calculated values on property grid
            return m_pd.GetValue(component);
        }

        #endregion
    }
}
