/*
 * Reads and writes component parameters, either through the instance editor reached via the
 * parameters object or, while no editor exists, through an in-memory dictionary. Writes made
 * without an editor are buffered, and the first value for each name is kept.
 * SetImportedDataToSymbol replays the buffered writes once a parameters object is supplied.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using NorleNo.Extensions.Gde;
using System.ComponentModel;
using NorleNo.Extensions.Common;

namespace CapSense_CSD_P4_v2_40
{
    public class CyParamInteraction
    {
        #region Constructors

        public CyParamInteraction()
        {
        }

        public CyParamInteraction(CyCSParameters parameters)
        {
            m_parameters = parameters;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Resolved through Parameters on every access, so it is null both when no parameters
        /// object is set and when that object has no editor.
        /// </summary>
        protected CyCSInstParameters Edit
        {
            get
            {
                if (Parameters == null)
                    return null;
                return Parameters.Edit;
            }
        }

        [Browsable(false)]
        [XmlIgnore]
        public CyCSParameters Parameters { get { return m_parameters; } set { m_parameters = value; } }
        #endregion

        #region Get Value
        protected T GetValue<T>(string paramName)
        {
            return GetValue<T>(Edit, paramName);
        }
        /// <summary>
        /// Returns false and leaves val at its default when a parameter is given whose name differs
        /// from paramName. A null prm means the value is read and true is returned.
        /// </summary>
        public bool GetValue<T>(CyCSInstParameters edit, NorleNo.Extensions.Gde.CyCompDevParam prm, string paramName, out T val)
        {
            val = default(T);
            if (prm != null && prm.Name != paramName)
                return false;
            val = GetValue<T>(edit, paramName);
            return true;
        }
        public T GetValue<T>(CyCSInstParameters edit, string paramName)
        {
            // The buffer is consulted only when the editor passed in is null. With an editor, any
            // buffered value is ignored and the live parameter is queried.
            if (edit == null && m_tempStorage != null && m_tempStorage.ContainsKey(paramName))
            {
                T val = (T)m_tempStorage[paramName];
                return val;
            }
            return edit.GetValueFromInstQuery<T>(paramName);
        }
        #endregion

        #region Set Value
        /// <summary>
        /// Helper function to set components value. It is applied only while component global edit mode is true and 
        /// value will be represented as parameter value.
        /// if m_tempStorage is used then null Edit, setting values and then setting edit will work.
        /// </summary>
        /// <param name="paramName">Name of the parameter to change</param>
        /// <param name="value">New value of parameter</param>
        public void SetValue<T>(string paramName, T value)
        {
            if (Edit == null)
            {
                if (m_tempStorage == null)
                    m_tempStorage = new Dictionary<string, object>();
                // A name already buffered keeps its first value, and later writes to it made
                // before an editor exists are dropped.
                if (m_tempStorage.ContainsKey(paramName) == false)
                {
                    m_tempStorage.Add(paramName, value);
                }
            }
            else if (m_parameters.GlobalEditMode)
            {
                // Values are written as expression text. Booleans are lowered, so true is written
                // as "true" rather than "True". The commit runs only if the expression was
                // accepted.
                string svalue = value != null ? value.ToString() : String.Empty;
                if (value is Boolean)
                    svalue = svalue.ToLower();
                if (Edit.SetParamExpr(paramName, svalue))
                    Edit.CommitParamExprs();
            }

        }
        Dictionary<string, object> m_tempStorage;
        private CyCSParameters m_parameters;
        /// <summary>
        /// Attaches the parameters object and replays each buffered value through SetValue. If the
        /// new object still has no editor, the names are already buffered, so the buffer stays
        /// unchanged.
        /// </summary>
        public void SetImportedDataToSymbol(CyCSParameters parameters)
        {
            m_parameters = parameters;
            if (m_tempStorage != null)
            {
                foreach (var prop in m_tempStorage.Keys)
                {
                    SetValue(prop, m_tempStorage[prop]);
                }
            }
        }
        #endregion
    }
}
