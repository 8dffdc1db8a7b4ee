#region Namespaces

using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Diagnostics;
using System.Reflection;
using System.Xml.Serialization;
using CapSense.RegisterMap;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

#endregion

namespace CapSense
{
    /// <summary>
    /// CyProperties is a base class for the CapSense element properties; implements 
    /// a custom property descriptor for it.
    /// The CyProperies class defines the widget properties.
    /// Provides the dynamic properties handling for readonly, hide
    /// and show operations. Every level of inheritance should be
    /// combined with the property provider function GetProperties().
    /// If a level is skipped then the properties of that level should
    /// be added to the next level provider.
    /// Applies the dynamic attributes.
    /// The special derived class is created for every widget or the
    /// some set of widgets based on this one. The CyDerivedProperties
    /// class is an example of such class. Thw widget selector script
    /// detects herarchy and can dynamically create a properties object
    /// depending on the inheritance level. Every new derived class
    /// should be added to the widget selector script.
    /// Extend this class to provost any dynamic properties operations
    /// for the element instance. The main task of this class is to
    /// provide the necessary data objects to the GetProperties() function.
    /// Implemnts IDataErrorInfo for properties grid.
    /// </summary>
    [XmlInclude(typeof(CyIsxSensorProperties))]
    public abstract class CyProperties : ICustomTypeDescriptor, IDataErrorInfo
    {
        /// <summary>
        /// The common abstract types of attributes
        /// </summary>
        public static readonly Attribute[] ATTRS_BROWSABLE = { BrowsableAttribute.Yes };

        #region Members
        // The list of the data models that the current element instance contains
        protected CyParameters m_parameters;
        protected CySettings m_settings;

        #endregion

        #region Constructor
        /// <summary>
        /// Initializes the properties with their default values.
        /// </summary>
        public CyProperties()
        {
            // This runs in the base constructor before any derived constructor body. A derived
            // constructor can therefore overwrite these defaults, and setters reached here run
            // while m_parameters is still null.
            SetDefaultPropertyValues();
        }
        #endregion

        #region Properties
        /// <summary>
        /// A place to store default values for properties.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public CyProperties DefaultValues { get; set; }

        /// <summary>
        /// Values of properties before a current customizer session.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public CyProperties SavedValues { get; set; }
        #endregion
        
        #region ICustomTypeDescriptor Members

        /// <summary>
        /// These members define attributes for the proerties grid
        /// </summary>
        #region Attributes

        /// <summary>
        /// Gets the attributes.
        /// </summary>
        /// <returns></returns>
        public AttributeCollection GetAttributes()
        {
            // Passing true makes TypeDescriptor skip this ICustomTypeDescriptor; otherwise the
            // call would come back here and recurse. The members below pass true for the same
            // reason.
            return TypeDescriptor.GetAttributes(this, true);
        }

        /// <summary>
        /// Gets the name of the class.
        /// </summary>
        /// <returns></returns>
        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        /// <summary>
        /// Gets the name of the component.
        /// </summary>
        /// <returns></returns>
        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        /// <summary>
        /// Gets the converter.
        /// </summary>
        /// <returns></returns>
        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }
        /// <summary>
        /// Gets the default event.
        /// </summary>
        /// <returns></returns>
        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        /// <summary>
        /// Gets the default property.
        /// </summary>
        /// <returns></returns>
        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        /// <summary>
        /// Gets the editor.
        /// </summary>
        /// <param name="editorBaseType">Type of the editor base.</param>
        /// <returns></returns>
        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }
        /// <summary>
        /// Gets the events.
        /// </summary>
        /// <param name="attributes">The attributes.</param>
        /// <returns></returns>
        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        /// <summary>
        /// Gets the events.
        /// </summary>
        /// <returns></returns>
        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }
        #endregion

        /// <summary>
        /// Provide the artificial properties that are added to the
        /// property grid for dynamic properties handling.
        /// </summary>
        /// <param name="attributes">
        /// Attributes attached to the properties. Note that the
        /// custom properties built by SetReadonly(), for example,
        /// will get all the attributes from the original properties and
        /// get one more added.
        /// </param>
        /// <returns></returns>
        public virtual PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            // Get original (non-artificial) properties
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(GetType(), attributes);
            // Asking by type rather than by instance keeps TypeDescriptor from calling back into
            // this method. The result then passes through FilterProperties, so derived classes
            // decide what the grid sees.
            return FilterProperties(props);
        }

        /// <summary>
        /// The parameterless GetProperties() method that returns original properties considering
        /// BrowsableAttribute attributes, for example.
        /// </summary>
        /// <returns></returns>
        public PropertyDescriptorCollection GetProperties()
        {
            // Limits the result to Browsable(true) properties, which leaves out DefaultValues,
            // SavedValues and Error.
            return GetProperties(ATTRS_BROWSABLE);
        }        

        /// <summary>
        /// Gets the property owner.
        /// </summary>
        /// <param name="pd">The pd.</param>
        /// <returns></returns>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return GetOwner(pd);
        }

        #endregion

        #region IDataErrorInfo Members
        /// <summary>
        /// Here all validations should be done.
        /// This implementation should not be used by Properties Grid.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public string Error
        {
            // Object-level errors are never reported here; only per-property errors are reported,
            // through the indexer.
            get { return string.Empty; }
        }

        /// <summary>
        /// Gets the specified column name.
        /// </summary>
        /// <value></value>
        public string this[string columnName]
        {
            get { return GetError(columnName); }
        }
        #endregion
        
        #region Internal Functions
        /// <summary>
        /// By default returns the passed property collection.
        /// Can be overriden in derived class to filter properties.
        /// Properties are used by a property grid control and also by
        /// CyParameters.GetAttributes(), which is used by the TopDesign
        /// file writer and parameter ranager (in depricated NorleNo style
        /// widget code). For example, CySgropProperties overrides this
        /// method to exclude IgnoreIfHiddenAttribute properties if
        /// a property grid is collecting them. Other ICustomTypeDescriptor
        /// members/ functions get properties via TypeDescriptor.
        /// </summary>
        /// <param name="input">The default properties of the type</param>
        /// <returns>Filtered properties.</returns>
        protected abstract PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input);

        /// <summary>
        /// Sets the parameters.
        /// </summary>
        /// <param name="parameters">The parameters.</param>
        public void SetParameters(CyParameters parameters)
        {
            // parameters must not be null. Settings is read once here, so if parameters later gets
            // a new Settings object, m_settings does not follow it.
            m_parameters = parameters;
            m_settings = m_parameters.Settings;
        }

        /// <summary>
        /// Gets the owner of the original properties.
        /// </summary>
        /// <param name="pd">The point descriptor</param>
        /// <returns></returns>
        public virtual CyProperties GetOwner(PropertyDescriptor pd)
        {
            return this;
        }

        /// <summary>
        /// Only properties considering BrowsableAttribute
        /// attribute are available.
        /// Should be overriden to provide property descriptor
        /// for a specific instance of properties.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        protected PropertyDescriptor GetPropertyDescriptor(string propertyName)
        {
            // Names that are hidden or filtered out return null, and GetError then reports no
            // error for them.
            foreach (PropertyDescriptor pd in GetProperties())
            {
                if (pd.Name == propertyName)
                    return pd;
            }

            return null;
        }

        /// <summary>
        /// Find the property descriptor for property by id.
        /// </summary>
        /// <param name="propId">The property id</param>
        /// <returns></returns>
        public PropertyDescriptor GetPropertyDescriptor(CyEPropertyId propId)
        {
            // Asking by instance goes through this object's GetProperties, so the descriptors
            // found are the filtered, possibly custom ones. If several carry the same id, the
            // first one wins; if none matches, null is returned.
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(this, CyProperties.ATTRS_BROWSABLE))
            {
                Attribute attr = pd.Attributes[typeof(CyPropertyIdAttribute)];
                if (attr != null && ((CyPropertyIdAttribute)attr).Id == propId)
                    return pd;
            }
            return null;
        }

        /// <summary>
        /// Gets the display name of the property by id.
        /// </summary>
        /// <param name="propId">The property id</param>
        /// <returns></returns>
        public string GetPropertyDisplayName(CyEPropertyId propId)
        {
            var pd = GetPropertyDescriptor(propId);
            return pd == null ? null : pd.DisplayName;
        }

        /// <summary>
        /// Applies attributes to a property descriptor.
        /// </summary>
        /// <param name="pd">The property descriptor</param>
        /// <param name="isReadonly">Read-only</param>
        /// <param name="readonlyValue">Read-only value to assign during read operations</param>
        /// <param name="defaultValue">Default value. If not specified the original value is used.</param>
        /// <param name="displayName">Display name. If not specified the original display name is used.</param>
        /// <returns>A new property desctiptor with the specific attributes</returns>
        protected PropertyDescriptor ApplyAttributes(PropertyDescriptor pd, bool isReadonly, object readonlyValue = null, 
            object defaultValue = null, string displayName = null)
        {
            // Get property ID from the original descriptor
            var propId = CyPropertyIdAttribute.GetPropertyId(pd);

            // SetParameters must have run first. In tuner mode, the value this property has on
            // DefaultValues replaces any default passed by the caller.
            if (m_parameters.IsTuner)
                defaultValue = pd.GetValue(DefaultValues); 
            
            // Modify the list of attributes of the original descriptor
            var attrs = new List<Attribute>();

            // When no default is given, no attribute is added. The descriptor then keeps any
            // CyDefaultValueAttribute declared on the original property, because the new
            // attributes are merged over the original ones.
            if (defaultValue != null)
            {
                // Necessary for cancel default operation
                var defAttr = new CyDefaultValueAttribute(defaultValue);
                attrs.Add(defAttr);
            }
            // Read-only property
            var roAttr = new ReadOnlyAttribute(isReadonly);
            // Always added, so it replaces any ReadOnlyAttribute declared on the original
            // property.
            attrs.Add(roAttr);

            // A null read-only value cannot be stored, so such a read-only property shows its real
            // value.
            if (isReadonly && readonlyValue != null)
            {
                // Special read-only value
                var readOnlyVal = new CyReadOnlyValueAttribute(readonlyValue);
                attrs.Add(readOnlyVal);
            }

            // Apply the new display name
            if (displayName != null)
            {
                var displayNameAttr = new DisplayNameAttribute(displayName);
                attrs.Add(displayNameAttr);
            }

            // Apply descritpion to property
            string desc = m_parameters.ResourceDb.GetPropertyDescription(propId);
            // Without a CSV entry for the property id, the original description stays. Properties
            // lacking a CyPropertyIdAttribute are looked up under None.
            if (desc != null)
            {
                var descAttr = new DescriptionAttribute(desc);
                attrs.Add(descAttr);
            }

            // Create a new property descriptor
            return new CyCustomPropertyDescriptor(pd, attrs.ToArray());
        }

        /// <summary>
        /// Sets default properties values.
        /// </summary>
        private void SetDefaultPropertyValues()
        {
            // Attributes are read through the type, not through this instance's GetProperties.
            // FilterProperties and the Browsable filter are therefore skipped, and every property
            // carrying a CyDefaultValueAttribute is set, hidden ones included.
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(GetType()))
            {
                var attr = (CyDefaultValueAttribute)pd.Attributes[typeof(CyDefaultValueAttribute)];
                if (attr != null)
                {
                    pd.SetValue(this, attr.Value);
                }
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the range for the property value.
        /// </summary>
        /// <param name="propId">Property ID</param>
        /// <returns></returns>
        protected virtual CyRange GetPropertyRange(CyEPropertyId propId)
        {
            return null;
        }
        
        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <param name="pd">The pd.</param>
        /// <returns></returns>
        public virtual CyCustErr GetError(PropertyDescriptor pd)
        {
            // Null and read-only descriptors never report errors. The range check runs first, so
            // an out-of-range value hides any property-specific error.
            if (pd == null) return CyCustErr.Ok;
            if (pd.IsReadOnly)
                return CyCustErr.Ok;

            CyEPropertyId id = CyPropertyIdAttribute.GetPropertyId(pd);
            
            // Check value range
            CyRange range = GetPropertyRange(id);
            if (range != null)
            {
                object value = pd.GetValue(this);

                if (!range.CheckRange(value))
                    return new CyCustErr(range.GetErrorMessage(pd.DisplayName));
            }

            // Check specific error
            CyCustErr err = GetPropertyError(id);
            if (err.IsNotOk)
                return err;

            // Fine
            return CyCustErr.Ok;
        }

        /// <summary>
        /// Gets the error for the property id.
        /// </summary>
        /// <param name="propId"></param>
        /// <returns></returns>
        public CyCustErr GetError(CyEPropertyId propId)
        {
            PropertyDescriptor pd = GetPropertyDescriptor(propId);
            return GetError(pd);
        }

        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        /// <returns></returns>
        public string GetError(string propertyName)
        {
            PropertyDescriptor pd = GetPropertyDescriptor(propertyName);
            CyCustErr err = GetError(pd);
            // Returns null on success, which IDataErrorInfo treats as no error.
            return err.IsNotOk ? err.Message : null;
        }

        /// <summary>
        /// Gets the errors.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetErrors()
        {
            foreach (PropertyDescriptor pd in GetProperties())
            {
                CyCustErr err = GetError(pd);
                // Messages beginning with the warning prefix are skipped, so only errors are
                // yielded. The sequence is lazy and reads the current values each time it is
                // enumerated.
                if (!err.IsNotOk || err.Message.StartsWith(Resources.WarningPrefix)) continue;
                yield return err.Message;
            }
        }

        public abstract IEnumerable<CyDiffItem> GetDiffItems(CyProperties srcObj);

        /// <summary>
        /// Gets the property error.
        /// </summary>
        /// <param name="propId">The prop id.</param>
        /// <returns></returns>
        protected abstract CyCustErr GetPropertyError(CyEPropertyId propId);
        
        #endregion
    }

    /// <summary>
    ///  The CCustomPropertyDescr class defines a custom
    ///  property descriptor.
    /// </summary>
    [DebuggerDisplay("Name={Name}")]
    public sealed class CyCustomPropertyDescriptor : PropertyDescriptor
    {
        #region Members

        private readonly PropertyDescriptor m_pd;
        private readonly bool m_isReadOnly;

        private readonly object m_readOnlyValue;
        private readonly object m_defaultValue;

        #endregion

        #region Constructor

        /// <summary>
        /// Custom property descriptor is based on the orifinal one.
        /// </summary>
        /// <param name="pd">The original property descriptor</param>
        /// <param name="attrs">Custom attributes</param>
        public CyCustomPropertyDescriptor(PropertyDescriptor pd, Attribute[] attrs) : base(pd, attrs)
        {
            m_pd = pd;

            // Attributes holds the merged set, so values declared on the original property count
            // as well as those passed in attrs.
            var defAttr = (CyDefaultValueAttribute)Attributes[typeof(CyDefaultValueAttribute)];
            if (defAttr != null)
            {
                m_defaultValue = defAttr.Value;
            }

            // Get the read-only property for this instance
            var roAttr = (ReadOnlyAttribute)Attributes[typeof(ReadOnlyAttribute)];
            if (roAttr != null)
            {
                m_isReadOnly = roAttr.IsReadOnly;
            }

            var readOnlyValAttr = (CyReadOnlyValueAttribute)Attributes[typeof(CyReadOnlyValueAttribute)];
            if (readOnlyValAttr != null)
                m_readOnlyValue = readOnlyValAttr.Value;
        }
        #endregion

        #region ICustomPropertyDescriptor Members

        /// <summary>
        /// Gets the type of the property.
        /// </summary>
        /// <value></value>
        public override Type PropertyType
        {
            get { return m_pd.PropertyType; }
        }

        /// <summary>
        /// Gets the type of the component.
        /// </summary>
        /// <value></value>
        public override Type ComponentType
        {
            get { return m_pd.ComponentType; }
        }

        /// <summary>
        /// Call the original attribute
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public override object GetValue(object component)
        {
            // Read-only property always reads the fixed value from the controled attribute
            if (m_isReadOnly)
            {
                // The fixed read-only value is returned for every component; GetRealValue reads
                // past it.
                if (m_readOnlyValue != null)
                    return m_readOnlyValue;
            }
            return m_pd.GetValue(component);
        }

        /// <summary>
        /// Sets the value.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <param name="value">The value.</param>
        public override void SetValue(object component, object value)
        {
            m_pd.SetValue(component, value);
        }


        /// <summary>
        /// Determines whether this instance can reset value.
        /// </summary>
        /// <param name="component">The component.</param>
        /// <returns>
        /// <c>true</c> if this instance can reset value; otherwise, <c>false</c>.
        /// </returns>
        public override bool CanResetValue(object component)
        {
            return m_pd.CanResetValue(component);
        }

        /// <summary>
        /// Resets the value.
        /// </summary>
        /// <param name="component">The component.</param>
        public override void ResetValue(object component)
        {
            m_pd.ResetValue(component);
        }


        /// <summary>
        /// Gets a value indicating whether this attribute is read only.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this attribute is read only; otherwise, <c>false</c>.
        /// </value>
        public override bool IsReadOnly
        {
            get { return m_isReadOnly; }
        }

        /// <summary>
        /// Determines whether [should serialize value] [the specified component].
        /// </summary>
        /// <param name="component">The component.</param>
        /// <returns>
        /// 	<c>true</c> if [should serialize value] [the specified component];
        /// otherwise, <c>false</c>.
        /// </returns>
        public override bool ShouldSerializeValue(object component)
        {
            // Returning false makes the grid show the value as unchanged and keeps it out of
            // serialization.
            if (m_isReadOnly)
            {
                if (m_readOnlyValue != null)
                    return false;
            }

            if (m_defaultValue != null)
            {
                object val = m_pd.GetValue(component);
                if (m_defaultValue.GetType().IsArray)
                {
                    if (val == null)
                        return false;

                    if (!val.GetType().IsArray) 
                        return false;

                    Array orig = (Array)m_defaultValue;
                    Array defVal = (Array)val;

                    if (orig.Length != defVal.Length)
                        return false;

                    for (int i = 0; i < orig.Length; i++)
                    {
                        // Arrays are compared element by element with Equals. Against a default of
                        // {1, 2}, the value {1, 3} returns true at index 1, while {1, 2} returns
                        // false.
                        if (!orig.GetValue(i).Equals(defVal.GetValue(i)))
                            return true;
                    }
                    return false;
                }
                // Boxed Equals requires matching types: against a default of int 5, a long 5
                // counts as changed. The default must therefore have the property's own type.
                return !m_defaultValue.Equals(val);
            }
            // Without a default, the original descriptor decides.
            return m_pd.ShouldSerializeValue(component);
        }
        #endregion

        /// <summary>
        /// Calls the real getter for the original property attribute.
        /// The method determines the original property descriptor in the custom one.
        /// </summary>
        /// <param name="component"></param>
        /// <returns></returns>
        public object GetRealValue(object component)
        {
            return m_pd.GetValue(component);
        }
    }

    /// <summary>
    /// Define an attribute for CySensor component property ID
    /// </summary>
    public sealed class CyPropertyIdAttribute : System.Attribute
    {
        #region CONSTURCTOR

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="id">The property ID</param>
        public CyPropertyIdAttribute(CyEPropertyId id)
        {
            m_id = id;
        }

        #endregion

        #region PROPERTIES

        public CyEPropertyId Id { get { return m_id; } }

        #endregion

        #region HELPERS

        public static CyEPropertyId GetPropertyId(PropertyDescriptor pd)
        {
            var attr = pd.Attributes[typeof(CyPropertyIdAttribute)] as CyPropertyIdAttribute;
            // Every property without the attribute maps to None.
            return attr != null ? attr.Id : CyEPropertyId.None;
        }

        #endregion

        #region MEMBERS

        private readonly CyEPropertyId m_id;

        #endregion
    }

    /// <summary>
    /// Define an attribute that saves the default value for property
    /// </summary>
    public sealed class CyDefaultValueAttribute : System.Attribute
    {
        private readonly object m_value;

        public CyDefaultValueAttribute(object value)
        {
            m_value = value;
        }

        public object Value { get { return m_value; } }
    }

    /// <summary>
    /// Define an attribute that stores a read-only value that does not depend on
    /// Writable Ram or two ram widget latest mode
    /// </summary>
    public sealed class CyReadOnlyValueAttribute : System.Attribute
    {
        public CyReadOnlyValueAttribute(object value)
        {
            m_value = value;
        }

        public object Value { get { return m_value; } }

        private readonly object m_value;
    }

    /// <summary>
    /// A CyCategory is used to sort the categories in order
    /// </summary>
    public class CyCategoryAttribute : CategoryAttribute
    {
        #region Fields

        //character used to pad string with
        private const char PAD_CHAR = '\t';
        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// padding the string sorts it, and it returns a
        /// reasonable string for display
        /// </summary>
        /// <param name="category">The category</param>
        /// <param name="priority">The priority</param>
        public CyCategoryAttribute(string category, int priority) :
            base(category.PadLeft(category.Length + priority, PAD_CHAR))
        {
        }

        #endregion

    }
}
