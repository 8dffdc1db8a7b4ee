using System;
using System.Xml.Serialization;
using System.Collections.Generic;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using System.Text;

namespace CapSense
{
    /// <summary>
    /// Represents the mediator class between the customizer and the symbol parameters
    /// </summary>
    public abstract class CyParamInteraction
    {
        #region Private Members

        /// <summary>
        /// Temp  Import Storage
        /// </summary>
        private Dictionary<string, object> m_tempStorage;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CyParamInteraction"/> class.
        /// </summary>
        protected CyParamInteraction()
        {
            // Initialize the global settings to true so that the exprs are set directly on their respective parameters.
            GlobalEditMode = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="CyParamInteraction"/> class.
        /// </summary>
        /// <param name="inst">The instance.</param>
        protected CyParamInteraction(ICyInstParameters inst)
        {
            // GlobalEditMode stays false here, so SetValue does nothing until it is turned on.
            Inst = inst;
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the instance.
        /// </summary>
        /// <value>The instance.</value>
        [XmlIgnore]
        public ICyInstParameters Inst { get; set; }

        /// <summary>
        /// Allows the Parameter Interaction to be in global edit mode for importing purposes
        /// </summary>
        [XmlIgnore]
        public bool GlobalEditMode
        {
            get;
            set;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Gets the specified param.
        /// </summary>
        /// <typeparam name="T">The type of the parameter</typeparam>
        /// <param name="paramName">parameter name</param>
        /// <returns>The pending or committed value of the parameter</returns>
        protected T GetValue<T>(string paramName)
        {
            // A pending temporary value takes priority over the committed one. If it cannot be
            // converted to T, the committed value is used.
            if (m_tempStorage != null && m_tempStorage.ContainsKey(paramName))
            {
                // If there is a temp yet to be committed then return that temp value
                var temp = m_tempStorage[paramName];
                
                T val;
                if (CyUtils.TryGetValueAs(temp, out val))
                {
                    return val;
                }
            }
            if (Inst != null)
            {
                // Always get the value from Inst as this is the currently committed value
                return Inst.GetValue<T>(paramName);
            }

            return default(T);
        }

        /// <summary>
        /// Sets the specified param.
        /// </summary>
        /// <typeparam name="T">The type of the parameter</typeparam>
        /// <param name="paramName">Name of the param.</param>
        /// <param name="value">The value.</param>
        protected void SetValue<T>(string paramName, T value)
        {
            // Imports need to be committed before anything else
            if (!GlobalEditMode)
            {
                // In this mode the value is neither written nor stored.
                return;
            }
            if (Inst != null && Inst.Editable)
            {
                // Null becomes an empty expression. A bool is lowered, so True becomes "true".
                string expr = String.Empty;
                if (value != null)
                {
                    expr = value.ToString();
                    if (value is bool)
                    {
                        expr = expr.ToLower();
                    }
                }
                // Each successful set is committed at once, one parameter at a time.
                if (Inst.SetParamExpr(paramName, expr))
                {
                    Inst.CommitParamExprs();
                }
            }
            else
            {
                // Without an editable instance, values are held until SetImportedDataToSymbol. A
                // later write to the same name replaces the earlier one.
                if (m_tempStorage == null)
                {
                    m_tempStorage = new Dictionary<string, object>();
                }
                if (m_tempStorage.ContainsKey(paramName))
                {
                    m_tempStorage[paramName] = value;
                }
                else
                {
                    m_tempStorage.Add(paramName, value);
                }
            }
        }

        /// <summary>
        /// Sets the imported data to symbol.
        /// </summary>
        /// <returns>An error naming the parameters that could not be set</returns>
        public CyCustErr SetImportedDataToSymbol()
        {
            if (m_tempStorage == null)
            {   
                return CyCustErr.Ok;
            }

            StringBuilder csbErrors = new StringBuilder();

            // Restore the parameters for the symbol by expressions
            foreach (string paramName in new List<string>(m_tempStorage.Keys))
            {
                try
                {
                    // The loop runs over a copy of the keys, because SetValue can write back into
                    // m_tempStorage while it runs.
                    this.SetValue(paramName, m_tempStorage[paramName]);
                }
                catch
                {
                    // The names of failed parameters are collected, for example "A, B".
                    if (csbErrors.Length > 0)
                    {
                        csbErrors.Append(", ");
                    }

                    csbErrors.Append(paramName);
                }
            }

            // Make sure m_tempStorage does not get cleared when inst is null
            if (Inst != null)
            {
                m_tempStorage.Clear();
            }

            if (csbErrors.Length > 0)
            {
                return new CyCustErr(csbErrors.ToString());
            }

            return CyCustErr.Ok;
        }

        #endregion
    }
}
