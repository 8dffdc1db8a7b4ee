using System;
using System.ComponentModel;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Extensions.Gde;

namespace NorleNo.Gde.Symbol
{
    /// <summary>
    /// Defines a property decriptor for the CySymParamVldEditProxy class.  This is required so that we
    /// can reset the parent class on done editing to prevent the serialization of the proxy class
    /// </summary>
    public class CySymParamVldPropDesc : CyPropDescriptor
    {
        /// <summary>
        /// Defines a Property Decriptor for the Proxy Class.  This is mainly used to override the
        /// Should Serialize Value method so that this property will not be serialized since the grid template
        /// does not know how to serialize the proxy class
        /// </summary>
        /// <param name="propType">will be the proxy class object type</param>
        /// <param name="name">"Validators"</param>
        /// <param name="defValue">Null</param>
        /// <param name="descr">Manifest Descr</param>
        /// <param name="category">Misc</param>
        /// <param name="editor">CySymParamVldEdit</param>
        /// <param name="converter">TypeConverter</param>
        /// <param name="insenName">"Validators"</param>
        public CySymParamVldPropDesc(Type propType,
                                    string name,
                                    object defValue,
                                    string descr,
                                    string category,
                                    object editor,
                                    TypeConverter converter,
                                    string insenName)
            : base(propType,
            name,
            defValue,
            descr,
            category,
            editor,
            converter,
            (CyPropValidator)null,
            false,
            null,
            CySerializationMode.NoSerialization,
            insenName, 
            false)
        {
        }

        /// <summary>
        /// Overrides the base classes implementent of ShouldSerializeValue and instead returns false if the
        /// proxy class contails no validators.
        /// </summary>
        /// <param name="component">Instance Object of the Class</param>
        /// <returns>true for serializable else false</returns>
        public override bool ShouldSerializeValue(object component)
        {
            // This reads the descriptor's own m_value, not the component argument, so the answer
            // depends on the value the descriptor holds.
            CySymParamVldEditProxy proxy = m_value as CySymParamVldEditProxy;
            if (proxy == null)
            {
                // Values that are not a proxy fall back to the base rule.
                return base.ShouldSerializeValue(component);
            }
            else if (proxy.Validators.Count == 0)
            {
                // An empty validator list counts as default, so the grid shows it as not modified.
                return false;
            }
            return true;
        }
    }
}
