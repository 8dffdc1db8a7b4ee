/*
 * Exposes the tuner's parameter collection through the read-only instance-parameter interface used
 * to build CyParameters. At construction it writes TunerWidgetData into WidgetData when present,
 * otherwise WidgetData keeps its existing value, so later readers of WidgetData get the tuner's
 * version. Editable, SetParamExpr and CommitParamExprs always return false.
 */
using System.Collections.Generic;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Tuner;

namespace CapSense.Tuner
{
    public class CyTunerInstParameters : ICyInstParameters
    {
        private readonly CyTunerParams_v1 m_tunerParameters;

        public CyTunerInstParameters(CyTunerParams_v1 parameters)
        {
            m_tunerParameters = parameters;

            // When TunerWidgetData is null or empty, the existing WidgetData value is read and
            // written back unchanged.
            var expressions = GetValue<string>("TunerWidgetData");

            if (string.IsNullOrEmpty(expressions))
            {
                expressions = GetValue<string>("WidgetData");
            }
            m_tunerParameters.SetParameter("WidgetData", expressions);
        }

        #region ICyInstQuery_v1 API Members
        /// <summary>
        /// Gets the information about a committed parameter.
        /// </summary>
        /// <param name="paramName">The name of the parameter.</param>
        /// <returns>The requested parameter on success; otherwise null.</returns>
        public CyCompDevParam GetCommittedParam(string paramName)
        {
            // No existence check is made. The same raw string fills every value slot of the
            // result, with empty strings and fixed flags elsewhere.
            string param = m_tunerParameters.GetParameter(paramName);

            return new CyCompDevParam(paramName
                                      , param
                                      , string.Empty
                                      , param
                                      , string.Empty
                                      , param
                                      , string.Empty
                                      , string.Empty
                                      , string.Empty
                                      , true
                                      , false
                                      , true
                                      , false
                                      , true
                                      , 0
                                      , param
                                      , new string[0]);
        }

        /// <summary>
        /// Returns default(T) when the parameter does not exist. Otherwise it returns whatever
        /// CyUtils.TryGetValueAs produces from the raw string, and that call's success result is
        /// ignored.
        /// </summary>
        public T GetValue<T>(string paramName)
        {
            T value;
            value = default(T);
            if (m_tunerParameters.ParamExists(paramName))
            {
                string param = m_tunerParameters.GetParameter(paramName);

                CyUtils.TryGetValueAs(param, out value);
            }

            return value;
        }

        public IEnumerable<string> GetParamNames()
        {
            return m_tunerParameters.GetAllParameterNames();
        }
        #endregion ICyInstQuery_v1 API Members

        public bool Editable
        {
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
        /// Wraps the same tuner parameters again, which reruns the TunerWidgetData copy in the
        /// constructor.
        /// </summary>
        public ICyInstParameters GetInitialParams()
        {
            return new CyTunerInstParameters(m_tunerParameters);
        }
    }
}
