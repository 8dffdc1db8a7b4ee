/***************************************************************************//**
* \file CySymStructs.cs
* \version 3.0
*
* \brief This file contains the implementation of ICyParams and
*  parameter interaction interface commands.
*
*******************************************************************************/

using System;
using System.Collections.Generic;
using System.Text;
using System.Xml.Serialization;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// Bridges component parameters between an instance query or edit interface and the parameter
    /// classes. CyInstParameters reads committed values, coercing enum parameters to a defined
    /// member, and writes expressions only when it was built from an edit interface.
    /// CyParamInteraction adds a temporary dictionary on top. While no editable instance is
    /// attached, SetValue stores values there, GetValue reads them first, and
    /// SetImportedDataToSymbol later replays them to the instance. No write of any kind happens
    /// unless GlobalEditMode is true.
    /// </summary>
    public class CyInstParameters: ICyInstParameters
    {
        private readonly ICyInstQuery_v1 m_instQuery;
        private readonly ICyInstEdit_v1 m_instEdit;

        private CyInstParameters(ICyInstQuery_v1 instQuery, ICyInstEdit_v1 instEdit)
        {
            m_instQuery = instQuery;
            m_instEdit = instEdit;
        }

        public CyInstParameters(ICyInstQuery_v1 instQuery) : this(instQuery, null){}
        /// <summary>
        /// The edit interface is also passed as the query, so edited instances can be read; the
        /// query-only constructor leaves Editable false.
        /// </summary>
        public CyInstParameters(ICyInstEdit_v1 instEdit) : this(instEdit, instEdit) { }
        
        public CyCompDevParam GetCommittedParam(string paramName)
        {
            return m_instQuery != null ? m_instQuery.GetCommittedParam(paramName) : null;
        }

        public T GetValue<T>(string paramName)
        {
            var param = GetCommittedParam(paramName);
            T value = default(T);
            CyCustErr err = CyCustErr.OK;

            // True for any enum type.
            if (typeof(T).BaseType == typeof(Enum))
            {
                err = param.TryGetValueAs<T>(out value);
                if (err == null || !err.IsOK || !Enum.IsDefined(typeof(T), value))
                {
                    // A failed conversion or an undefined member falls back to the first value
                    // Enum.GetValues returns and counts as success, so an enum read never yields
                    // an undefined member.
                    value = (T)Enum.GetValues(typeof(T)).GetValue(0); //NOTE: I'm assuming 0 is always going to be the default value, in the enum
                    err = CyCustErr.OK;
                }
            }
            else
            {
                err = param.TryGetValueAs<T>(out value);
            }

            // For non-enum types, a failed conversion or a null error object returns default(T).
            return err != null && err.IsOK ? value : default(T);
        }

        public IEnumerable<string> GetParamNames()
        {
            return m_instQuery != null ? m_instQuery.GetParamNames() : null;
        }

        public bool Editable
        {
            get { return m_instEdit != null; }
        }

        public bool SetParamExpr(string paramName, string expr)
        {
            if (m_instEdit == null)
                return false;

            return m_instEdit.SetParamExpr(paramName, expr);
        }

        public bool CommitParamExprs()
        {
            return m_instEdit != null ? m_instEdit.CommitParamExprs() : false;
        }

        public ICyInstParameters GetInitialParams()
        {
            throw new NotSupportedException();
        }
    }

    public abstract class CyParamInteraction
    {
        #region Members
        private Dictionary<string, object> m_tempStorage;
        #endregion

        #region Constructor
        /// <summary>
        /// The parameterless constructor enables writes at once. The constructor taking an instance
        /// leaves GlobalEditMode false, so SetValue does nothing until it is set to true.
        /// </summary>
        protected CyParamInteraction()
        {
            GlobalEditMode = true;
        } 
        protected CyParamInteraction(ICyInstParameters inst)
        {
            Inst = inst;
        } 
        #endregion

        #region Properties

        [XmlIgnore]
        public ICyInstParameters Inst { get; set; }

        // This is used so that the HandleEvent functions 
        // don't actually write to the symbol/schematic 
        // every time they are called. We don't want them
        // to write because there are a handful of cases
        // where we read in properties directly and have them
        // written out later. When we are done initializing
        // the properties for the first time, this gets set to
        // true.
        [XmlIgnore]
        public bool GlobalEditMode { get; set; } 
        #endregion

        protected T GetValue<T>(string paramName)
        {
            // Stored values take priority over the instance; if a stored value cannot be converted
            // to T, the committed instance value is read instead.
            if (m_tempStorage != null)
            {
                if (m_tempStorage.ContainsKey(paramName))
                {
                    object value = m_tempStorage[paramName];
                    T tempValue;
                    if (CyUtils.TryGetValueAs<T>(value, out tempValue))
                        return tempValue;
                }
            }

            return Inst != null ? Inst.GetValue<T>(paramName) : default(T);
        }

        protected void SetValue<T>(string paramName, T value)
        {
            if (!GlobalEditMode)
                return;

            if (Inst != null && Inst.Editable)
            {
                string expr = string.Empty;
                // Null is written as an empty expression, and bools are lowercased, so True
                // becomes true.
                if (value != null)
                {
                    expr = value.ToString();
                    if (value is bool)
                        expr = expr.ToLower();
                }
                // Commits only when the expression was accepted.
                if (Inst.SetParamExpr(paramName, expr))
                {
                    Inst.CommitParamExprs();
                }
            }
            else // if expression evaluation is disabled
            {
                // Without an editable instance, values are kept here, and a later write to the
                // same name overwrites the earlier one.
                if (m_tempStorage == null)
                    m_tempStorage = new Dictionary<string, object>();

                if (m_tempStorage.ContainsKey(paramName))
                    m_tempStorage[paramName] = value;
                else
                    m_tempStorage.Add(paramName, value);
            }
        }

        public CyCustErr SetImportedDataToSymbol()
        {
            if (m_tempStorage == null)
                return CyCustErr.Ok;

            StringBuilder strBuilder = new StringBuilder();

            foreach (string key in m_tempStorage.Keys)
            {
                try
                {
                    // Replays each stored value through SetValue, which writes to the instance
                    // when it is editable.
                    this.SetValue<object>(key, m_tempStorage[key]);
                }
                catch
                {
                    // Collects the names of keys whose write threw; for example, failures on A and
                    // B produce the message "A, B".
                    if (strBuilder.Length > 0)
                        strBuilder.Append(", ");

                    strBuilder.Append(key);
                }
            }

            // Storage is kept while no instance is attached, so the values remain available for a
            // later replay.
            if (Inst != null)
                m_tempStorage.Clear();

            if (strBuilder.Length > 0)
                return new CyCustErr(strBuilder.ToString());

            return CyCustErr.Ok;
        }
    }
}
