/*
 * Exposes a CyTunerParams_v1 store through the CyCSInstParameters interface, so parameter code
 * written for that interface reads and writes the tuner's values by name. Each member forwards to
 * the wrapped store; when the store is null, the setter returns false and the getters return null.
 */
using System;
using System.Collections.Generic;
using NorleNo.Extensions.Tuner;
using NorleNo.Extensions.Gde;
using CapSense_CSD_v3_40;

namespace CapSense_CSD_Tuner_v3_40
{
    public class CyCSTunerInstParameters : CyCSInstParameters
    {
        CyTunerParams_v1 m_tunerParameters = null;

        public CyCSTunerInstParameters(CyTunerParams_v1 parameters)
        {
            m_tunerParameters = parameters;
        }

        public CyTunerParams_v1 TunerParameters
        {
            get { return m_tunerParameters; }
        }

        /// <summary>
        /// Returns true whenever a store exists; the outcome of the store's own SetParameter is not
        /// checked here.
        /// </summary>
        public override bool SetParamExpr(String paramName, String expr)
        {
            if (m_tunerParameters != null)
            {
                m_tunerParameters.SetParameter(paramName, expr);
                return true;
            }
            return false;
        }

        public override CyCompDevParam GetCommittedParam(String paramName)
        {
            if (m_tunerParameters != null)
            {
                String paramValue = m_tunerParameters.GetParameter(paramName);

                // The fetched string fills every value and expression slot of the result, so
                // callers see the same text whichever field they read; the other arguments are
                // fixed.
                return new CyCompDevParam(paramName, paramValue, String.Empty, paramValue, String.Empty, paramValue, String.Empty,
                   String.Empty, String.Empty, true, false, true, false, true, 0, paramValue, new String[0]);
            }
            return null;
        }

        public override IEnumerable<string> GetParamNames()
        {
            if (m_tunerParameters != null)
                return m_tunerParameters.GetAllParameterNames();

            return null;
        }
    }
}
