/*
 * Abstract base for objects shown in a property grid. It supplies default values, a filtered
 * property list and per-property error checking. The constructor assigns each CyDefaultValue. Most
 * ICustomTypeDescriptor calls go to the default TypeDescriptor behaviour, but GetProperties passes
 * its result through the subclass's FilterProperties. IDataErrorInfo uses GetError: read-only
 * properties never report an error, then a range from GetPropertyRange is checked, then the
 * subclass's GetPropertyError. SetParameters has to be called before ApplyAttributes, which reads
 * m_parameters.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using System.Collections.Generic;

using NorleNo.Extensions.Common;

namespace CapSense_P4_v3_0
{
    public abstract class CyProperties : ICustomTypeDescriptor, IDataErrorInfo
    {
        #region Fields/Properties
        /// <summary>
        /// Stays null until SetParameters runs, and ApplyAttributes dereferences it.
        /// </summary>
        protected CyParameters m_parameters;
        protected CySettings m_settings;

        public static readonly Attribute[] ATTRS_BROWSABLE = new Attribute[] { BrowsableAttribute.Yes };
        #endregion

        #region Constructors
        /// <summary>
        /// This runs before the derived constructor body, so a derived constructor can still change
        /// these defaults. GetType returns the derived type, so the derived class's properties are
        /// included.
        /// </summary>
        protected CyProperties()
        {
            SetDefaultPropertyValues();
        }
        #endregion

        #region ICustomTypeDescriptor Members

        /// <summary>
        /// In tuner mode, ApplyAttributes reads each property's default from this object, so it
        /// must be set first.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public CyProperties DefaultValues { get; set; }

        [XmlIgnore, Browsable(false)]
        public CyProperties SavedValues { get; set; }

        [XmlIgnore, Browsable(false)]
        public abstract string ObjectName { get; }

        /// <summary>
        /// Passing true makes TypeDescriptor ignore this object's own ICustomTypeDescriptor, which
        /// avoids calling back into these methods.
        /// </summary>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, /*noncustomTypeDescriptor:*/ true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, /*noncustomTypeDescriptor:*/ true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, /*noncustomTypeDescriptor:*/ true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, /*noncustomTypeDescriptor:*/ true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, /*noncustomTypeDescriptor:*/ true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, /*noncustomTypeDescriptor:*/ true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, /*noncustomTypeDescriptor:*/ true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, /*noncustomTypeDescriptor:*/ true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, /*noncustomTypeDescriptor:*/ true);
        }

        /// <summary>
        /// The descriptors are read from the type rather than the instance, so these members are
        /// not called again. The subclass can then drop properties or replace them, for example
        /// with ApplyAttributes.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(GetType(), attributes);

            props = FilterProperties(props);

            return props;
        }

        protected abstract System.ComponentModel.PropertyDescriptorCollection FilterProperties(System.ComponentModel.PropertyDescriptorCollection input);

        /// <summary>
        /// This overload lists only properties marked Browsable(true).
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(ATTRS_BROWSABLE);
        }

        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return this;
        }

        /// <summary>
        /// An empty string here means no error is reported for the object as a whole.
        /// </summary>
        [XmlIgnore, Browsable(false)]
        public string Error
        {
            get { return ""; }
        }

        /// <summary>
        /// Returns null when the property has no error.
        /// </summary>
        public string this[string columnName]
        {
            get { return GetError(columnName); }
        }
        #endregion

        #region Methods

        public void SetParameters(CyParameters parameters)
        {
            m_parameters = parameters;
            m_settings = m_parameters.Settings;
        }

        /// <summary>
        /// Searches only the filtered, browsable properties. An unknown name returns null, and
        /// GetError treats null as Ok.
        /// </summary>
        protected PropertyDescriptor GetPropertyDescriptor(string propertyName)
        {
            foreach (PropertyDescriptor pd in GetProperties())
            {
                if (pd.Name == propertyName)
                    return pd;
            }

            return null;
        }

        public abstract IEnumerable<PropertyDescriptor> GetMergeCandidates(CyEMergeStrategy strategy);

        /// <summary>
        /// TypeDescriptor.GetProperties on an ICustomTypeDescriptor calls back into
        /// GetProperties(attributes), so the match comes from the filtered list that may have been
        /// rebuilt by ApplyAttributes. The first property with the requested CyPropertyId is
        /// returned.
        /// </summary>
        public PropertyDescriptor GetPropertyDescriptor(CyEPropertyId propId)
        {
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(this, ATTRS_BROWSABLE))
            {
                var attr = pd.Attributes[typeof(CyPropertyIdAttribute)] as CyPropertyIdAttribute;
                if (attr != null)
                {
                    CyEPropertyId id = attr.Id;
                    if (id == propId)
                        return pd;
                }
            }
            return null;
        }

        public string GetPropertyDisplayName(CyEPropertyId propId)
        {
            var pd = GetPropertyDescriptor(propId);
            if (pd == null)
                return null;
            return pd.DisplayName;
        }

        /// <summary>
        /// Wraps pd with extra attributes. A ReadOnly attribute is always added, true or false. A
        /// read-only value is added only for read-only properties. The display name and description
        /// are added only when they are not null.
        /// </summary>
        protected PropertyDescriptor ApplyAttributes(PropertyDescriptor pd, bool isReadonly,
            object readonlyValue = null, object defaultValue = null, string displayName = null)
        {
            CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(pd);

            var attrList = new List<Attribute>();

            // In tuner mode, the property's value on DefaultValues replaces any defaultValue
            // passed in.
            if (m_parameters.IsTuner)
                defaultValue = pd.GetValue(DefaultValues);

            if (defaultValue != null)
                attrList.Add(new CyDefaultValueAttribute(defaultValue));
            
            var rAttr = new ReadOnlyAttribute(isReadonly);
            attrList.Add(rAttr);
            if (isReadonly && readonlyValue != null)
            {
                var val = new CyReadOnlyValueAttribute(readonlyValue);
                attrList.Add(val);
            }

            if (displayName != null)
            {
                var attr = new DisplayNameAttribute(displayName);
                attrList.Add(attr);
            }

            var description = m_parameters.Resources.GetPropertyDescription(propId);
            if (description != null)
            {
                var attr = new DescriptionAttribute(description);
                attrList.Add(attr);
            }

            var retval = new CyCustomPropertyDescriptor(pd, attrList.ToArray());
            return retval;
        }

        /// <summary>
        /// Assigns each property that carries CyDefaultValue its default through its descriptor.
        /// Properties without that attribute are left unchanged.
        /// </summary>
        private void SetDefaultPropertyValues()
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(GetType());
            foreach (PropertyDescriptor pd in props)
            {
                var defaultAttr = (pd.Attributes[typeof(CyDefaultValueAttribute)]) as CyDefaultValueAttribute;
                if (defaultAttr != null)
                {
                    pd.SetValue(this, defaultAttr.Value);
                }
            }
        }

        /// <summary>
        /// The base class has no ranges, so GetError skips the range check unless a subclass
        /// overrides this.
        /// </summary>
        protected virtual CyRange GetPropertyRange(CyEPropertyId propId)
        {
            return null;
        }

        /// <summary>
        /// A null descriptor or a read-only property returns Ok at once. A range failure returns
        /// before GetPropertyError is called.
        /// </summary>
        public CyCustErr GetError(PropertyDescriptor pd)
        {
            if (pd == null)
                return CyCustErr.Ok;

            if (pd.IsReadOnly)
                return CyCustErr.Ok;

            CyEPropertyId propId = CyPropertyIdAttribute.GetPropertyId(pd);

            CyRange range = GetPropertyRange(propId);
            if (range != null)
            {
                object value = pd.GetValue(this);
                if (!range.CheckRange(value))
                {
                    string msg = range.GetErrorMessage(pd.DisplayName);
                    return new CyCustErr(msg);
                }
            }

            CyCustErr err = GetPropertyError(propId);
            if (err.IsNotOk)
                return err;

            return CyCustErr.Ok;
        }

        public CyCustErr GetError(CyEPropertyId propId)
        {
            PropertyDescriptor pd = GetPropertyDescriptor(propId);

            CyCustErr err = GetError(pd);
            return err;
        }

        public string GetError(string propertyName)
        {
            PropertyDescriptor pd = GetPropertyDescriptor(propertyName);

            CyCustErr err = GetError(pd);
            if (err.IsNotOk)
                return (err.Message);
            return null;
        }

        /// <summary>
        /// Yields lazily, one message per failing browsable property. Messages that start with the
        /// warning prefix are left out, so only errors are returned.
        /// </summary>
        public IEnumerable<string> GetErrors()
        {
            PropertyDescriptorCollection pdc = GetProperties();

            foreach (PropertyDescriptor pd in pdc)
            {
                CyCustErr err = GetError(pd);
                if (err.IsNotOk && !err.Message.StartsWith(ResourceGen.WarningPrefix))
                {
                    yield return err.Message;
                }
            }
        }

        protected abstract CyCustErr GetPropertyError(CyEPropertyId propId);
        #endregion
    }
}
