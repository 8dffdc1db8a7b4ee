/*
 * Base for objects edited in a property grid. It implements ICustomTypeDescriptor so the grid
 * receives descriptors filtered by each subclass's FilterProperties. It also implements
 * IDataErrorInfo so bound editors can request per-property error text. The constructor applies
 * CyDefaultValue attributes by reflection. ApplyAttributes wraps descriptors with default,
 * read-only, display-name and description attributes. GetError checks the subclass range first and
 * then the subclass's own error. SetParameters must run before filtering or ApplyAttributes,
 * because both read m_parameters.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Reflection;
using System.Xml.Serialization;
using CapSense.Tuner;
using NorleNo.Extensions.Common;

namespace CapSense
{
    [XmlInclude(typeof (CyIsxSensorProperties))]
    public abstract class CyProperties : ICustomTypeDescriptor, IDataErrorInfo
    {
        /// <summary>
        /// Requesting only browsable properties keeps members marked Browsable(false), such as
        /// Enabled, Name and Widget, out of every listing.
        /// </summary>
        public static readonly Attribute[] ATTRS_BROWSABLE = new Attribute[] {BrowsableAttribute.Yes};
        
        protected CyParameters m_parameters;
        protected CySettings m_settings;

        /// <summary>
        /// SetDefaultPropertyValues uses GetType, so defaults declared on subclass properties are
        /// assigned here, before the subclass constructor body runs.
        /// </summary>
        public CyProperties()
        {
            SetDefaultPropertyValues();
        }

        /// <summary>
        /// In tuner mode ApplyAttributes reads each property's default from this object instead of
        /// using the passed default.
        /// </summary>
        [XmlIgnore]
        [Browsable(false)]
        public CyProperties DefaultValues { get; set; }

        [Browsable(false)]
        [XmlIgnore]
        public CyProperties SavedValues { get; set; }

        #region ICustomTypeDescriptor Interface

        /// <summary>
        /// Passing true for noCustomTypeDesc makes TypeDescriptor use plain reflection rather than
        /// calling back into this object's own descriptor methods.
        /// </summary>
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }

        public string GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }

        public string GetComponentName()
        {
            return TypeDescriptor.GetComponentName(this, true);
        }

        public TypeConverter GetConverter()
        {
            return TypeDescriptor.GetConverter(this, true);
        }

        public EventDescriptor GetDefaultEvent()
        {
            return TypeDescriptor.GetDefaultEvent(this, true);
        }

        public PropertyDescriptor GetDefaultProperty()
        {
            return TypeDescriptor.GetDefaultProperty(this, true);
        }

        public object GetEditor(Type editorBaseType)
        {
            return TypeDescriptor.GetEditor(this, editorBaseType, true);
        }

        public EventDescriptorCollection GetEvents(Attribute[] attributes)
        {
            return TypeDescriptor.GetEvents(this, attributes, true);
        }

        public EventDescriptorCollection GetEvents()
        {
            return TypeDescriptor.GetEvents(this, true);
        }

        /// <summary>
        /// Properties come from the runtime type, so subclass properties are included before
        /// FilterProperties removes or wraps them.
        /// </summary>
        public virtual PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection props = TypeDescriptor.GetProperties(GetType(), attributes);
            return FilterProperties(props);
        }

        public PropertyDescriptorCollection GetProperties()
        {
            return GetProperties(ATTRS_BROWSABLE);
        }

        /// <summary>
        /// Routes through GetOwner so a subclass can hand the grid a different object that actually
        /// holds the value.
        /// </summary>
        public object GetPropertyOwner(PropertyDescriptor pd)
        {
            return GetOwner(pd);
        }

        #endregion

        #region IDataErrorInfo Interface

        [XmlIgnore]
        [Browsable(false)]
        public string Error
        {
            // Always empty: errors are reported only per property, through the indexer.
            get { return string.Empty; }
        }

        /// <summary>
        /// Returns null for a valid property and the error message otherwise, as IDataErrorInfo
        /// expects.
        /// </summary>
        public string this[string columnName]
        {
            get { return GetError(columnName); }
        }

        #endregion

        protected abstract PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection input);

        public abstract IEnumerable<CyDiffItem> GetDiffItems(CyProperties srcObj);

        public void SetParameters(CyParameters parameters)
        {
            m_parameters = parameters;
            m_settings = m_parameters.Settings;
        }

        public virtual CyProperties GetOwner(PropertyDescriptor pd)
        {
            return this;
        }

        /// <summary>
        /// Searches only the filtered list, so a property hidden for the current widget yields
        /// null, and GetError then reports it as valid.
        /// </summary>
        protected PropertyDescriptor GetPropertyDescriptor(string propertyName)
        {
            foreach (PropertyDescriptor pd in GetProperties())
            {
                if (pd.Name == propertyName)
                {
                    return pd;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches on the CyPropertyId attribute and returns the first hit, or null when no
        /// browsable property carries that id.
        /// </summary>
        public PropertyDescriptor GetPropertyDescriptor(CyEPropertyId propId)
        {
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(this, ATTRS_BROWSABLE))
            {
                Attribute attr = pd.Attributes[typeof (CyPropertyIdAttribute)];
                if (attr != null)
                {
                    CyEPropertyId id = ((CyPropertyIdAttribute) attr).Id;
                    if (id == propId)
                    {
                        return pd;
                    }
                }
            }
            return null;
        }

        public string GetPropertyDisplayName(CyEPropertyId propId)
        {
            PropertyDescriptor pd = GetPropertyDescriptor(propId);
            if (pd == null)
            {
                return null;
            }

            return pd.DisplayName;
        }

        protected PropertyDescriptor ApplyAttributes(PropertyDescriptor pd, bool isReadonly, object readonlyValue = null,
                                                     object defaultValue = null, string displayName = null)
        {
            CyEPropertyId id = CyPropertyIdAttribute.GetPropertyId(pd);
            List<Attribute> attrs = new List<Attribute>();
            // In the tuner the value held by DefaultValues replaces any defaultValue argument, so
            // DefaultValues must be set before filtering.
            if (m_parameters.IsTuner)
            {
                defaultValue = pd.GetValue(DefaultValues);
            }
            if (defaultValue != null)
            {
                attrs.Add(new CyDefaultValueAttribute(defaultValue));
            }
            ReadOnlyAttribute rAttr = new ReadOnlyAttribute(isReadonly);
            attrs.Add(rAttr);
            // A read-only value is attached only to read-only properties; passing one for an
            // editable property has no effect.
            if (isReadonly && readonlyValue != null)
            {
                var roAttr = new CyReadOnlyValueAttribute(readonlyValue);
                attrs.Add(roAttr);
            }
            if (displayName != null)
            {
                DisplayNameAttribute dnAttr = new DisplayNameAttribute(displayName);
                attrs.Add(dnAttr);
            }
            // The description comes from the resource database by property id; when none exists
            // the wrapper carries no description attribute.
            string descr = m_parameters.ResourceDb.GetPropertyDescription(id);
            if (descr != null)
            {
                DescriptionAttribute descrAttr = new DescriptionAttribute(descr);
                attrs.Add(descrAttr);
            }
            // The wrapper adds the collected attributes on top of the original descriptor.
            CyCustomPropertyDescriptor custDesc = new CyCustomPropertyDescriptor(pd, attrs.ToArray());
            return custDesc;
        }

        /// <summary>
        /// Assigns each CyDefaultValue attribute's value to its property on this instance, for
        /// example 30 for F1_Click_XMaxPosDisplacement.
        /// </summary>
        private void SetDefaultPropertyValues()
        {
            PropertyDescriptorCollection pdc = TypeDescriptor.GetProperties(GetType());
            foreach (PropertyDescriptor pd in pdc)
            {
                CyDefaultValueAttribute attr = (CyDefaultValueAttribute) pd.Attributes[typeof (CyDefaultValueAttribute)];
                if (attr != null)
                {
                    pd.SetValue(this, attr.Value);
                }
            }
        }

        protected virtual CyRange GetPropertyRange(CyEPropertyId propId)
        {
            return null;
        }

        /// <summary>
        /// The checks run in a fixed order. A null descriptor or a read-only property is treated as
        /// valid without further checks. Otherwise the value is tested against the range from
        /// GetPropertyRange. Only if it passes is the subclass's GetPropertyError consulted.
        /// </summary>
        public virtual CyCustErr GetError(PropertyDescriptor pd)
        {
            if (pd == null)
            {
                return CyCustErr.Ok;
            }

            // If readonly skip property
            if (pd.IsReadOnly)
            {
                return CyCustErr.Ok;
            }
            CyEPropertyId id = CyPropertyIdAttribute.GetPropertyId(pd);
            CyRange range = GetPropertyRange(id);
            if (range != null)
            {
                // The value is read from this object itself, not from GetOwner.
                var val = pd.GetValue(this);
                if (!range.CheckRange(val))
                {
                    string msg = range.GetErrorMessage(pd.DisplayName);
                    return new CyCustErr(msg);
                }
            }
            CyCustErr error = GetPropertyError(id);
            if (error.IsNotOk)
            {
                return error;
            }
            return CyCustErr.Ok;
        }

        protected abstract CyCustErr GetPropertyError(CyEPropertyId propId);

        public CyCustErr GetError(CyEPropertyId propId)
        {
            PropertyDescriptor pd = GetPropertyDescriptor(propId);
            CyCustErr error = GetError(pd);
            return error;
        }

        public string GetError(string propertyName)
        {
            PropertyDescriptor pd = GetPropertyDescriptor(propertyName);
            CyCustErr error = GetError(pd);
            // Maps the result to null on success, so the grid shows no error text.
            return !error.IsNotOk ? null : error.Message;
        }

        /// <summary>
        /// Lists error messages for the visible properties in order, leaving out any message that
        /// begins with the warning prefix, so warnings do not count as errors.
        /// </summary>
        public IEnumerable<string> GetErrors()
        {
            var pdc = GetProperties();
            foreach (PropertyDescriptor pd in pdc)
            {
                CyCustErr err = GetError(pd);
                if (err.IsNotOk && !err.Message.StartsWith(Resources.WarningPrefix))
                {
                    yield return err.Message;
                }
            }
        }
    }
}
