/*
 * Adapts the host's tuner parameter set to the read-only ICyInstParameters interface. Values are
 * raw strings converted on request. Any attempt to edit or commit expressions is refused. The
 * constructor rewrites the stored WidgetData entry, so later readers see the tuner's copy of the
 * widget data whenever one exists.
 */
using System.Collections.Generic;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Tuner;

namespace CapSense_P4_v3_0.Tuner
{
    public class CyTunerInstParameters : ICyInstParameters
    {
        /// <summary>
        /// This object is not copied, so the SetParameter call in the constructor changes the
        /// caller's parameter set.
        /// </summary>
        private readonly CyTunerParams_v1 m_tunerParameters; // set once, never changes

        public CyTunerInstParameters(CyTunerParams_v1 parameters)
        {
            m_tunerParameters = parameters;

            string widgetData = this.GetValue<string>("TunerWidgetData");
            // The tuner's saved widget data wins. The plain WidgetData entry is the fallback, and
            // it is written back to itself when TunerWidgetData is empty.
            if (string.IsNullOrEmpty(widgetData))
            {
                widgetData = this.GetValue<string>("WidgetData");
            }
            m_tunerParameters.SetParameter("WidgetData", widgetData);
        }

        /// <summary>
        /// The single raw string fills the default, value, edit and tuner value alike, with empty
        /// expressions, so all four views of the parameter agree.
        /// </summary>
        public CyCompDevParam GetCommittedParam(string paramName)
        {
            string paramValue = m_tunerParameters.GetParameter(paramName);

            CyCompDevParam param = new CyCompDevParam(
                paramName, // Name
                paramValue, // DefaultValue
                "", // DefaultValueExpr
                paramValue, // Value
                "", // ValueExpr
                paramValue, // EditValue
                "", // EditValueExpr
                "", // Units
                "", // Description
                true, // Editable
                false, // Expression
                true, // EnabledForEdit
                false, // Hidden
                true, // Persist
                0, // SerialNum
                paramValue, // TunerValue
                new string[] { } // AllowedValuesIfEnumerated
            );

            return param;
        }

        public T GetValue<T>(string paramName)
        {
            // default(T) is returned when the parameter is absent. Otherwise the result is
            // whatever TryGetValueAs gives back, because its success flag is ignored.
            T value = default(T);
            if (m_tunerParameters.ParamExists(paramName))
            {
                string paramValue = m_tunerParameters.GetParameter(paramName);
                CyUtils.TryGetValueAs<T>(paramValue, out value);
            }
            return value;
        }

        public IEnumerable<string> GetParamNames()
        {
            return m_tunerParameters.GetAllParameterNames();
        }

        public bool Editable
        {
            // Together with the two methods below, this reports that nothing can be edited or
            // committed through this object.
            get { return false; }
        }

        public bool SetParamExpr(string paramName, string expr)
        {
            return false;
        }

        public bool CommitParamExprs()
        {
            return false;
        }

        /// <summary>
        /// Builds a new adapter over the same parameter set, so the constructor's WidgetData
        /// resolution runs again on the current values.
        /// </summary>
        public ICyInstParameters GetInitialParams()
        {
            return new CyTunerInstParameters(m_tunerParameters);
        }
    }
}
