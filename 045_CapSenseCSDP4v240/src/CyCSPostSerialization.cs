using System;
using System.Xml.Serialization;
using System.Reflection;
using System.Windows.Forms;

namespace CapSense_CSD_P4_v2_40
{
    /// <summary>
    /// Implement specific functionality, which should being executed in case of initialization or serialization
    /// in some object, witch is serialize as part of CyCSParameters.
    /// </summary>
    public class CyCSPostSerialization : ICyCSPostSerialization
    {
        // Store reference to parent root, for getting some global settings
        [XmlIgnore()]
        public CyCSSettings m_settings;

        /// <summary>
        /// Execute post-deserialization operation
        /// </summary>
        /// <param name="root">Reference to parent root object after deserialization</param>
        /// <returns></returns>
        public Boolean ExecutePostSerialization(Object root)
        {
            // Cleared first, so any root other than CyCSParameters leaves no settings and returns
            // false.
            m_settings = null;
            if (root is CyCSParameters)
            {
                m_settings = (root as CyCSParameters).m_settings;
            }

            return (null != m_settings);
        }

        public CyCsElement GetIdac1Range()
        {
            // Falls back to the 4x range when settings are unset or the range is not IDAC_8x.
            CyCsElement range = CyCsConst.C_IDAC1_4xSETTINGS;
            if (m_settings != null)
            {
                if (m_settings.m_idacRange == CyIdacRangeOptions.IDAC_8x)
                    range = CyCsConst.C_IDAC1_8xSETTINGS;
            }
            return range;
        }

        public CyWidgetResolution GetSytemWidgetResolution()
        {
            // Res8 is used until settings are attached.
            CyWidgetResolution res = CyWidgetResolution.Res8;
            if (m_settings != null)
            {
                res = m_settings.m_widgetResolution;
            }

            return res;
        }

        /// <summary>
        /// Update objectToUpdate with values from the another one, respecting only changeable properties by the serialization approach.
        /// Used in the cases when object between the design is realized by reference.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="objectToUpdate">Object to update its properties values</param>
        /// <param name="objectToAssign">Object to get values to updated object</param>
        /// <param name="updateInheritedProperties">Skip parent declared properties in the case when = false.</param>
        public static void UpdateProperties<T>(T objectToUpdate, T objectToAssign, Boolean updateInheritedProperties)
        {
            // Properties are read from runtime types, not from T. A derived object's own
            // properties are also copied when updateInheritedProperties is true.
            PropertyInfo[] pr1 = objectToUpdate.GetType().GetProperties(); //Methods, Properties, Events, Delegates
            PropertyInfo[] pr2 = objectToAssign.GetType().GetProperties(); //Methods, Properties, Events, Delegates
            foreach (PropertyInfo p1 in pr1)
            {
                foreach (PropertyInfo p2 in pr2)
                {
                    if (p1.Name == p2.Name)
                    {
                        // Properties marked XmlIgnore on the target are never overwritten.
                        if (Attribute.IsDefined(p1, typeof(XmlIgnoreAttribute)) == false)
                        {
                            if ((updateInheritedProperties == true) || (p1.DeclaringType == typeof(T)))
                            { 
                                // Each matched property needs a public setter, otherwise
                                // reflection throws.
                                p1.SetValue(objectToUpdate, p2.GetValue(objectToAssign, null), null);
                            }
                        }
                    }
                }
            }
        }
    }
    #region Class CyCSCompareEnable
    /// <summary>
    /// Used for showing property in the Compare Window.
    /// </summary>
    public class CyCSCompareEnableAttribute : Attribute
    {

    }
    #endregion
}
