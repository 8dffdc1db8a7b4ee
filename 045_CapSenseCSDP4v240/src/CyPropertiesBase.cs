/*
 * Shows the properties of one or more selected objects as one flat set in a property grid and
 * collects their error messages. The abstract wrapper is its own type descriptor: it gathers
 * descriptors from every selected object, lets a subclass trim them in FilterProperties and routes
 * each property to the object that owns it. The generic converter takes that set and, for a
 * wrapper, marks tuning and filter properties read-only based on the component settings and the
 * first gesture trackpad. GetPropertyGridErrors steps the wrapper's selection through a list and
 * turns the error indexer's messages into one line per object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Text;
using System.Reflection;
using System.ComponentModel;

namespace CapSense_CSD_P4_v2_40
{
    #region CyPropertiesBaseWrapper
    /// <summary>
    /// Holds the component parameters and the current selection; GetProperties builds the grid's
    /// property set from the selected objects, and the two selection setters keep SelectedObject
    /// and SelectedObjects in step.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(CyCustomPropertiesTypeConverter<CyPropertiesBaseWrapper>))]
    public abstract class CyPropertiesBaseWrapper : Component, ICustomTypeDescriptor, IDataErrorInfo
    {
        #region Fileds/ const
        private CyCSParameters m_parameters;
        protected ICyPropertiesWrapper m_selectedObject;//parent objetc for additional propertyes
        /// <summary>
        /// Starts empty, so GetAdditionalProperties and GetProperties yield nothing until a
        /// selection is made.
        /// </summary>
        protected ICyPropertiesWrapper[] m_selectedObjects = new ICyPropertiesWrapper[0];//parent objetc for additional propertyes
        #endregion
        #region Constructors
        protected CyPropertiesBaseWrapper() { }
        public CyPropertiesBaseWrapper(CyCSParameters parameters)
        {
            m_parameters = parameters;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Copies the selection into a new array; a null selection gives an empty array, so callers
        /// can loop without a null check.
        /// </summary>
        public virtual object[] GetAdditionalProperties()
        {
            if (SelectedObjects != null)
            {
                List<object> list = new List<object>();
                list.AddRange(SelectedObjects);
                return list.ToArray();
            }
            return new object[0];//empty array
        }

        /// <summary>
        /// Returns the display name of the first property, in selection order, whose name or
        /// display name equals the argument, or an empty string when nothing matches or nothing is
        /// selected.
        /// </summary>
        public String GetPropertyDisplayName(String name)
        {
            String result = String.Empty;

            object[] properties = GetAdditionalProperties();

            foreach (object property in properties)
            {
                PropertyDescriptorCollection pc = TypeDescriptor.GetProperties(property.GetType());
                foreach (PropertyDescriptor pd in pc)
                {
                    if (pd.Name == name || pd.DisplayName == name)
                    {
                        result = pd.DisplayName;
                        return result;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Uses the same search as GetPropertyDisplayName and returns null when no selected object
        /// has a matching property.
        /// </summary>
        public object GetPropertyValue(String name)
        {
            object[] properties = GetAdditionalProperties();

            foreach (object property in properties)
            {
                PropertyDescriptorCollection pc = TypeDescriptor.GetProperties(property.GetType());
                foreach (PropertyDescriptor pd in pc)
                {
                    if (pd.Name == name || pd.DisplayName == name)
                    {
                        return pd.GetValue(this);
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// These ICustomTypeDescriptor members pass true for noCustomTypeDesc, so TypeDescriptor
        /// answers from the class's own metadata instead of calling back into this descriptor,
        /// which would recurse.
        /// </summary>
        public String GetClassName()
        {
            return TypeDescriptor.GetClassName(this, true);
        }
        public AttributeCollection GetAttributes()
        {
            return TypeDescriptor.GetAttributes(this, true);
        }
        public String GetComponentName()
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
        public Object GetEditor(Type editorBaseType)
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
        /// The grid asks for the owner before reading or writing a property; the first selected
        /// object exposing a property with the same display name is returned, otherwise the wrapper
        /// itself, also when pdi is null.
        /// </summary>
        public Object GetPropertyOwner(PropertyDescriptor pdi)
        {
            object[] additional = GetAdditionalProperties();
            if (pdi != null)
            {
                for (int i = 0; i < additional.Length; i++)
                {
                    object o = additional[i];
                    PropertyDescriptorCollection subCol = TypeDescriptor.GetProperties(o);
                    for (int j = 0; j < subCol.Count; j++)
                    {
                        if (subCol[j].DisplayName == pdi.DisplayName)
                        {
                            return o;
                        }
                    }
                }
            }
            return this;
        }
        /// <summary>
        /// The requested attributes are ignored here; the full filtered set is returned.
        /// </summary>
        public PropertyDescriptorCollection GetProperties(Attribute[] attributes)
        {
            PropertyDescriptorCollection list = GetProperties();
            return list;
        }
        /// <summary>
        /// Appends each selected object's descriptors in selection order, without merging
        /// same-named ones, then returns whatever FilterProperties makes of them; two objects with
        /// three properties each give six descriptors to the filter.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            object[] additional = GetAdditionalProperties();

            PropertyDescriptorCollection resultCol = new PropertyDescriptorCollection(null);
            for (int i = 0; i < additional.Length; i++)
            {
                PropertyDescriptorCollection subCol = TypeDescriptor.GetProperties(additional[i]);
                for (int j = 0; j < subCol.Count; j++)
                {
                    resultCol.Add(subCol[j]);
                }
            }

            resultCol = FilterProperties(resultCol);

            return resultCol;
        }
        /// <summary>
        /// Subclasses decide which gathered descriptors are shown; the returned collection replaces
        /// the gathered one.
        /// </summary>
        public abstract PropertyDescriptorCollection FilterProperties(PropertyDescriptorCollection pb);

        #endregion

        #region Properties
        public CyCSParameters Parameters
        {
            get
            {
                return m_parameters;
            }
            set
            {
                m_parameters = value;
            }
        }
        /// <summary>
        /// A non-empty array also makes its first element the SelectedObject; a null or empty array
        /// leaves SelectedObject as it was.
        /// </summary>
        public ICyPropertiesWrapper[] SelectedObjects
        {
            get
            {
                return m_selectedObjects;
            }
            set
            {
                m_selectedObjects = value;
                if (m_selectedObjects != null && m_selectedObjects.Length > 0)
                {
                    m_selectedObject = m_selectedObjects[0];
                }
            }
        }

        /// <summary>
        /// An object becomes the only element of SelectedObjects; null clears SelectedObjects to an
        /// empty array.
        /// </summary>
        public ICyPropertiesWrapper SelectedObject
        {
            get
            {
                return m_selectedObject;
            }
            set
            {
                m_selectedObject = value;
                if (m_selectedObject != null)
                {
                    m_selectedObjects = new ICyPropertiesWrapper[] { m_selectedObject };
                }
                else
                {
                    m_selectedObjects = new ICyPropertiesWrapper[0];
                }
            }
        }

        /// <summary>
        /// IDataErrorInfo member
        /// </summary>
        public String Error
        {
            get { return String.Empty; }
        }

        /// <summary>
        /// IDataErrorInfo member
        /// </summary>
        public virtual String this[String columnName]
        {
            // GetPropertyGridErrors reads this indexer by property name, so text a subclass
            // returns here for a property appears in the error list.
            get { return String.Empty; }
        }
        #endregion

        /// <summary>
        /// Return all design errors, which user need submit before generate code on Properties tab
        /// </summary>
        /// <param name="container">CyPropertiedBaseWrapper object which display are currently properties</param>
        /// <param name="listObj">Display objects</param>
        /// <returns>All Design errors</returns>
        public static IEnumerable<String> GetPropertyGridErrors(CyPropertiesBaseWrapper container, List<ICyPropertiesWrapper> listObj)
        {
            // Runs lazily as an iterator: nothing is checked until enumeration, and each step
            // reassigns container.SelectedObject, so after a full pass the container shows the
            // last listed object.
            StringBuilder builder = new StringBuilder();
            CyWidget widget = null;

            for (int i = 0; i < listObj.Count; i++)
            {
                // Selecting each object in turn makes the container's GetProperties and error
                // indexer answer for that object, or for the widget that owns a scan slot.
                container.SelectedObject = listObj[i];
                if (listObj[i] is CyWidget)
                {
                    widget = listObj[i] as CyWidget;
                }
                else if (listObj[i] is CyScanSlot)
                {
                    widget = (listObj[i] as CyScanSlot).m_widget;
                }

                // The builder is reused, so it is emptied for each object; a string is yielded
                // only for an object with at least one message.
                builder.Length = 0;
                // Only widgets whose type passes IsMainPartOfWidget are checked here; the widget
                // name prefix is added once, before the first message.
                if ((widget != null) && (CyCsConst.IsMainPartOfWidget(widget.m_type)))
                {
                    int widgetOrder = 0;
                    foreach (PropertyDescriptor pr in container.GetProperties())
                    {
                        if (string.IsNullOrEmpty(container[pr.Name]) == false)
                        {
                            if (widgetOrder == 0)
                            {
                                builder.AppendFormat(CyCsResource.WidgetErrorPointer, widget.m_name);
                            }
                            // A trailing period is dropped and "; " appended so messages chain on
                            // one line; e.g. "Value is too high." becomes "Value is too high; ".
                            string msg = container[pr.Name].EndsWith(".") ? container[pr.Name].TrimEnd('.') + "; " : container[pr.Name] + "; ";
                            builder.Append(msg);
                            widgetOrder++;
                        }
                    }
                }
                else if ((listObj[i] is CyOneFingerScrollGesturesProperties) ||
                        (listObj[i] is CyTwoFingerScrollGesturesProperties))
                {
                    int gestureProp = 0;
                    foreach (PropertyDescriptor pr in container.GetProperties())
                    {
                        if (string.IsNullOrEmpty(container[pr.Name]) == false)
                        {
                            if (gestureProp == 0)
                            {
                                // The header is added once per gesture object, before its first
                                // message; Trim('\t') strips the leading tabs so it reads "One
                                // Finger Scroll Parameters: ".
                                if (listObj[i] is CyOneFingerScrollGesturesProperties)
                                    builder.Append("\t\t\t\tOne Finger Scroll Parameters".Trim('\t') + ": ");
                                else if (listObj[i] is CyTwoFingerScrollGesturesProperties)
                                    builder.Append("\t\t\t\tTwo Finger Scroll Parameters".Trim('\t') + ": ");
                            }
                            string msg = container[pr.Name].EndsWith(".") ? container[pr.Name].TrimEnd('.') + "; " : container[pr.Name] + "; ";
                            // Unlike the widget branch, a message already in this object's line is
                            // not repeated.
                            if (builder.ToString().Contains(msg) == false)
                            {
                                builder.Append(msg);
                            }
                            gestureProp++;
                        }
                    }
                }

                if (builder.Length > 0)
                {
                    yield return builder.ToString();
                }
            }
        }
    }
    #endregion

    #region CyCustomPropertiesTypeConverter
    /// <summary>
    /// Returning true from GetPropertiesSupported makes the grid ask this converter for the
    /// object's properties through GetProperties.
    /// </summary>
    public class CyCustomPropertiesTypeConverter<T> : TypeConverter
    {
        public override bool GetPropertiesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context,
                                                                    object value,
                                                                    Attribute[] attribs_input)
        {
            //Normal behavior
            if (value == null)
            {
                // With no instance, the properties of type T filtered by the requested attributes
                // are returned.
                return TypeDescriptor.GetProperties(typeof(T), attribs_input, true);
            }

            T currentObject = (T)value;

            PropertyDescriptorCollection standardProperties;
            List<PropertyDescriptor> propertyOrder = new List<PropertyDescriptor>();

            //Parameters Ready only
            if (value is CyPropertiesBaseWrapper)
            {
                CyCSParameters parameters = (value as CyPropertiesBaseWrapper).Parameters;
                // Stays 0 without a generator, so the filter checks below then depend only on the
                // trackpad's own settings.
                Byte generatorFilterMask = 0;
                if (parameters.m_generator != null)
                {
                    generatorFilterMask = parameters.m_generator.m_touchPadFiltersInitialMask;
                }

                CyTuningMethodOptions tuningMethod = parameters.m_settings.TuningMethod;
                Boolean currentThresholdMode = parameters.m_settings.ThresholdMode;
                Boolean autoCalibrationEnabled = parameters.m_settings.EnableAutoCalibration;
                
                //normal
                standardProperties = (value as CyPropertiesBaseWrapper).GetProperties();
                propertyOrder = new List<PropertyDescriptor>(standardProperties.Count);
                CyTouchPad trackpad = null;
                // Only the first trackpad returned is used, and only if it is flagged as a gesture
                // trackpad; otherwise trackpad stays null and the position noise filter rules are
                // skipped.
                List<CyTouchPad> listTouch = parameters.m_widgets.GetTrackpadsGesture();
                if ((listTouch.Count > 0) && (listTouch[0].IsTrackpadGesture == true))
                    trackpad = listTouch[0];
                //now we have our own Standard properties and order.

                foreach (PropertyDescriptor standardProperty in standardProperties)//filter Read-Only Attributes
                {
                    // Empty by default, so a property matching no rule keeps its own attributes.
                    Attribute[] extraAttributes = new Attribute[] { };
                    if (parameters != null)
                    {
                        if (parameters.m_settings != null)
                        {
                            // Any category name ending in "Tuning" shares these rules, whatever
                            // its prefix.
                            if (standardProperty.Category.EndsWith("Tuning"))
                            {
                                switch (tuningMethod)
                                {
                                    case CyTuningMethodOptions.Tuning_Manual:
                                        // In manual tuning only the two IDAC properties are
                                        // locked, and only while auto calibration is on.
                                        if (autoCalibrationEnabled)
                                        {
                                            // Modulator IDAC and Compensation IDAC Read Only member
                                            if (standardProperty.DisplayName == "Modulation IDAC" || standardProperty.DisplayName == "Compensation IDAC")
                                            {
                                                extraAttributes = new Attribute[] { ReadOnlyAttribute.Yes };
                                            }
                                        }
                                        
                                        break;
                                    case CyTuningMethodOptions.Tuning_Auto:
                                        // In auto tuning everything in the category is locked
                                        // except names ending in "Debounce"; the next two checks
                                        // then unlock the finger threshold in threshold mode and
                                        // API resolution always, so their order matters. E.g. with
                                        // threshold mode on, "Finger threshold (FT)" is set
                                        // read-only here and then made editable again.
                                        if (!standardProperty.DisplayName.EndsWith("Debounce"))
                                        {
                                            extraAttributes = new Attribute[] { ReadOnlyAttribute.Yes };
                                        }
                                        if(currentThresholdMode && standardProperty.DisplayName.EndsWith("Finger threshold (FT)"))
                                        {
                                            extraAttributes = new Attribute[] { ReadOnlyAttribute.No };
                                        }
                                        if(standardProperty.DisplayName.EndsWith("API resolution"))
                                        {
                                            extraAttributes = new Attribute[] { ReadOnlyAttribute.No };
                                        }
                                        break;
                                }
                            }
                            else if (standardProperty.Category.Equals("\t\tPosition Noise Filters"))
                            {
                                // These rules apply only when a gesture trackpad was found and the
                                // settings mode equals JalvaLortate.TunerMode.
                                if ((trackpad != null) && (parameters.m_settings.m_mode == JalvaLortate.TunerMode))
                                {
                                    // Each filter is locked only when it is disabled on the
                                    // trackpad and its bit in the generator mask is clear: 0x80
                                    // for the adaptive IIR filter, 0x08 for the first order IIR
                                    // filter, 0x10 for the XY jitter filter. E.g. adaptive filter
                                    // disabled with mask 0x08 leaves bit 0x80 clear, so it becomes
                                    // read-only.
                                    if (standardProperty.DisplayName == "Adaptive IIR filter")
                                    {
                                        if ((trackpad.FilterProperties.AdaptiveIIRFilter == CyEnDis.Disabled) &&
                                            ((generatorFilterMask & 0x80) == 0))
                                            extraAttributes = new Attribute[] { ReadOnlyAttribute.Yes };
                                    }
                                    else if (standardProperty.DisplayName == "First order IIR filter")
                                    {
                                        if ((trackpad.FilterProperties.FirstOrderIIRFilter == CyETouchpadGesturesFirstOrderIIRFilter.Disabled) &&
                                            ((generatorFilterMask & 0x08) == 0))
                                            extraAttributes = new Attribute[] { ReadOnlyAttribute.Yes };
                                    }
                                    else if (standardProperty.DisplayName == "XY jitter filter")
                                    {
                                        if ((trackpad.FilterProperties.XYJitterFilter == CyEnDis.Disabled) &&
                                            ((generatorFilterMask & 0x10) == 0))
                                            extraAttributes = new Attribute[] { ReadOnlyAttribute.Yes };
                                    }

                                }
                            }
                            else if (standardProperty.Category.Equals("\tAdaptive IIR Filter Settings"))
                            {
                                // Settings in this category are locked while the trackpad
                                // extension's adaptive IIR filter is disabled.
                                if (trackpad.m_touchpadExtension.FilterProperties.AdaptiveIIRFilter == CyEnDis.Disabled)
                                    extraAttributes = new Attribute[] { ReadOnlyAttribute.Yes };
                            }
                            else if (standardProperty.Category.Equals("\tBallistic Multiplier Settings"))
                            {
                                // Likewise locked while the extension's ballistic multiplier is
                                // disabled.
                                if (trackpad.m_touchpadExtension.FilterProperties.BallisticMultiplier == CyEnDis.Disabled)
                                    extraAttributes = new Attribute[] { ReadOnlyAttribute.Yes };
                            }
                        }
                    }

                    // FromExisting merges the chosen attribute into the property's own, so a
                    // ReadOnlyAttribute here takes the place of the one the property declares.
                    AttributeCollection coll = AttributeCollection.FromExisting(standardProperty.Attributes, extraAttributes); 
                    // Only properties whose merged attributes match all requested attributes are
                    // kept.
                    if (coll.Contains(attribs_input))
                    {
                        Attribute[] attributesCollection = new Attribute[coll.Count];
                        coll.CopyTo(attributesCollection, 0);
                            // The wrapper descriptor carries the merged attributes so the grid
                            // sees the read-only state, while values still go through the original
                            // descriptor.
                            propertyOrder.Add(
                                new CyCustomPropertyDescriptor(standardProperty, attributesCollection)
                            );
                    }
                }
            }
            else//property Wrapper
            {
                // Objects that are not wrappers keep their default descriptors in their original
                // order, with no filtering by attribs_input.
                standardProperties = TypeDescriptor.GetProperties(value, true);
                propertyOrder = new List<PropertyDescriptor>();
                for (int i = 0; i < standardProperties.Count; i++)
                {
                    propertyOrder.Add(standardProperties[i]);
                }
            }

            // The result is read-only exactly when the source collection is.
            return new PropertyDescriptorCollection(propertyOrder.ToArray(), ((IList)standardProperties).IsReadOnly);
        }

        #region Nested classes
        /// <summary>
        /// Represents property of object, with specific attributes
        /// </summary>
        protected class CyCustomPropertyDescriptor : SimplePropertyDescriptor
        {
            /// <summary>
            /// Every get and set is forwarded to this original descriptor; this object contributes
            /// only the merged attributes.
            /// </summary>
            readonly PropertyDescriptor m_internalPD;

            public CyCustomPropertyDescriptor(PropertyDescriptor internalPD, Attribute[] attributes)
            : base(internalPD == null ? null : internalPD.ComponentType,
                            internalPD == null ? null : internalPD.Name,
                            internalPD == null ? null : internalPD.PropertyType,
                            attributes)
            {
                if (internalPD == null)
                {
                    throw new ArgumentNullException("internalPD");
                }

                m_internalPD = internalPD;
            }

            PropertyDescriptor InternalPropertyDescriptor
            {
                [System.Diagnostics.DebuggerStepThrough]
                get
                {
                    return m_internalPD;
                }
            }

            /// <summary>
            /// SimplePropertyDescriptor derives IsReadOnly from the attributes, so the
            /// ReadOnlyAttribute chosen by the converter controls editing while values pass through
            /// the original descriptor.
            /// </summary>
            public override object GetValue(Object component)
            {
                return InternalPropertyDescriptor.GetValue(component);
            }

            public override void SetValue(Object component, Object value)
            {
                InternalPropertyDescriptor.SetValue(component, value);
            }
        }
        #endregion
    }
    #endregion
}
