using System.Xml.Serialization;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System;

namespace LIN_v5_0
{
    /// <summary>
    /// This class encapsulates all the properties which are enabling and disabling the compononent.
    /// </summary>
    [XmlRoot("ProjectSettings")]
    public class GarlaBexProperties : IComparable<GarlaBexProperties>, ICloneable, INotifyPropertyChanged
    {
        #region Xml_public_Properties
        /// <summary>
        /// Gets or sets the general tab properties.
        /// </summary>
        [XmlElement("PropertiesGeneral")]
        public GarlaBexPropertiesGeneral m_propertiesGeneral;
        /// <summary>
        /// Gets or sets the baud rate tab properties.
        /// </summary>
        [XmlElement("PropertiesBaudRate")]
        public GarlaBexPropertiesBaudRate m_propertiesBaudRate;
        /// <summary>
        /// Gets or sets the frames tab properties.
        /// </summary>
        [XmlElement("PropertiesFrames")]
        public GarlaBexPropertiesFrames m_propertiesFrames;
        /// <summary>
        /// Gets or sets the signals tab properties.
        /// </summary>
        [XmlElement("PropertiesSignals")]
        public GarlaBexPropertiesSignals m_propertiesSignals;
        /// <summary>
        /// Gets or sets the transport layer tab properties.
        /// </summary>
        [XmlElement("PropertiesTransportLayer")]
        public GarlaBexPropertiesTransportLayer m_propertiesTransportLayer;
        /// <summary>
        /// Gets or sets the diagnostics properties.
        /// </summary>
        [XmlElement("PropertiesDiagnostics")]
        public GarlaBexPropertiesDiagnostics m_propertiesDiagnostics;
        /// <summary>
        /// Element name of the configuration services section in the saved XML.
        /// </summary>
        [XmlElement("ConfigServices")]
        public GarlaBexPropertiesConfigServices m_propertiesConfigServices;

        #endregion Xml_public_Properties

        #region EventHandler
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion EventHandler;

        #region public_methods

        /// <summary>
        /// Every section is created here so that none is null, and each is linked back to this
        /// object through m_parent.
        /// </summary>
        public GarlaBexProperties()
        {
            m_propertiesGeneral = new GarlaBexPropertiesGeneral();
            m_propertiesBaudRate = new GarlaBexPropertiesBaudRate();
            m_propertiesFrames = new GarlaBexPropertiesFrames();
            m_propertiesSignals = new GarlaBexPropertiesSignals();
            m_propertiesTransportLayer = new GarlaBexPropertiesTransportLayer();
            m_propertiesDiagnostics = new GarlaBexPropertiesDiagnostics();
            m_propertiesConfigServices = new GarlaBexPropertiesConfigServices();
            AssignParents();
        }

        /// <summary>
        /// Must be run again after any deserialization. Deserialization creates new section objects
        /// with no parent link, so their SetValue calls could not reach this object's
        /// PropertyChanged.
        /// </summary>
        public void AssignParents()
        {
            m_propertiesGeneral.m_parent = this;
            m_propertiesBaudRate.m_parent = this;
            m_propertiesFrames.m_parent = this;
            m_propertiesSignals.m_parent = this;
            m_propertiesTransportLayer.m_parent = this;
            m_propertiesDiagnostics.m_parent = this;
            m_propertiesConfigServices.m_parent = this;
        }

        /// <summary>
        /// Equality is judged by comparing the serialized XML text. The result is 0 when the texts
        /// match and 1 otherwise. It does not give an ordering, so it is not suitable for sorting.
        /// </summary>
        public int CompareTo(GarlaBexProperties other)
        {
            string xmlText = CySerializeDeserializeObject.SerializeObject(other, false);
            string xmlText1 = CySerializeDeserializeObject.SerializeObject(this, false);
            return xmlText == xmlText1 ? 0 : 1;
        }

        /// <summary>
        /// A deep copy made by a serialization round-trip. Fields that are not serialized are not
        /// copied, and the clone starts with no PropertyChanged subscribers.
        /// </summary>
        public object Clone()
        {
            string xmlText = CySerializeDeserializeObject.SerializeObject(this, false);
            GarlaBexProperties rv = CySerializeDeserializeObject.DeserializeObject<GarlaBexProperties>(xmlText, false);
            // Important after deserialization.
            rv.AssignParents();
            return rv;
        }

        private void NotifyPropertyChanged(String info)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// Does nothing when the old and new values have the same string form, so no event is
        /// raised and the parameter is not rewritten. Both values must be non-null, because
        /// ToString is called on each.
        /// </summary>
        public void SetValue<T>(ref T field, T value, string paramName)
        {
            // T is enum value. So comparing enums as strings to find if value has changed.
            // This is easiest and foolproof way of finding out whether values changed for enums and primitives unless we
            // implement iEquatable.
            if (field.ToString() != value.ToString())
            {
                field = value;
                // Second param splits the value if its delimited.
                NotifyPropertyChanged(string.Format("{0},{1}", paramName, value.ToString()));
            }
        }

        /// <summary>
        /// Always assigns and always raises the event, even when nothing has changed. The value is
        /// sent on as serialized text after the first comma.
        /// </summary>
        public void SetArrayValue<T>(ref T field, T value, string paramName)
        {
            field = value;

            string paramValue = CySerializeDeserializeObject.SerializeObject<T>(field, true);
            // Second param splits the value if its delimited.
            NotifyPropertyChanged(string.Format("{0},{1}", paramName, paramValue));
        }


        /// <summary>
        /// Creates new object with all the properties copied. Works on simple nested objects.
        /// <param name="baseType">Type of an instance of properties class which are explicitly excluded while cloning. Set it to class which holds destination and source instances.</param>
        /// </summary>
        [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public static void PropertiesClone(object source, object destination, Type baseType)
        {
            // Copies from source into the existing object graph of destination. Nothing is copied
            // unless both objects are non-null and of exactly the same class type.
            if (source != null && destination != null)
            {
                // Sets both instances have same type.
                if (source.GetType() == destination.GetType())
                {
                    if (source.GetType().IsClass)
                    {
                        object propertyValue;

                        // Handling nested object class types. They dont come out as properties or arrays.
                        if (source.GetType() == baseType)
                        {
                            FieldInfo[] fields = source.GetType().GetFields();
                            for (int countOfFields = 0; countOfFields < fields.Length; countOfFields++)
                            {
                                // For baseType, each serialized field that is not itself of
                                // baseType is copied recursively into the matching destination
                                // field, which must already exist.
                                if (!fields[countOfFields].IsNotSerialized)
                                {
                                    if (fields[countOfFields].FieldType != baseType)
                                    {
                                        FieldInfo field = fields[countOfFields];
                                        propertyValue = field.GetValue(source);
                                        PropertiesClone(propertyValue, field.GetValue(destination), baseType);
                                    }
                                }
                            }
                        }

                        PropertyInfo[] properties = source.GetType().GetProperties();
                        for (int countOfProperties = 0; countOfProperties < properties.Length; countOfProperties++)
                        {
                            PropertyInfo property = properties[countOfProperties];
                            propertyValue = property.GetValue(source, null);
                            // Class-typed properties that are not arrays are descended into rather
                            // than replaced. Arrays, strings and value types are assigned
                            // directly, so arrays end up shared between source and destination,
                            // not copied.
                            if (property.PropertyType.IsClass &&
                                !property.PropertyType.IsArray)
                            {
                                // If type is same as base then we are done (no more deeper objects to find), else
                                // go thru all the properties of this object and see if there are
                                // any nested classes.
                                if (property.PropertyType != baseType)
                                    PropertiesClone(propertyValue,
                                        property.GetValue(destination, null),
                                        baseType);
                            }
                            else
                            {
                                property.SetValue(destination, propertyValue, null);
                            }
                        }
                    }
                }
            }
        }
        #endregion public_methods
    }
}
