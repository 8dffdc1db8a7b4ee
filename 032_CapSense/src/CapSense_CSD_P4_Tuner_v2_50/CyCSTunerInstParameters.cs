/*
 * Adapts a tuner parameter set to the CyCSInstParameters interface, so shared CapSense code can
 * read and write parameters while the tuner runs. Each override forwards to the CyTunerParams_v1
 * passed in through the constructor. Most of them report a missing set by returning false or null.
 */
using System;
using System.Collections.Generic;
using NorleNo.Extensions.Tuner;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using CapSense_CSD_P4_v2_50;


namespace CapSense_CSD_P4_Tuner_v2_50
{
    public class CyCSTunerInstParameters : CyCSInstParameters
    {
        public CyCSTunerInstParameters(CyTunerParams_v1 parameters) : base()
        {
            m_tunerParameters = parameters;
        }

        private CyTunerParams_v1 m_tunerParameters;
        public CyTunerParams_v1 TunerParameters
        {
            get
            {
                return m_tunerParameters;
            }
        }

        public override bool SetParamExpr(string paramName, string expr)
        {
            if (m_tunerParameters != null)
            {
                m_tunerParameters.SetParameter(paramName, expr);
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// The stored string is passed in several of the constructor's argument positions and empty
        /// strings in the others, so the record carries the same text in each of those slots.
        /// </summary>
        public override CyCompDevParam GetCommittedParam(string paramName)
        {
            if (m_tunerParameters != null)
            {
                string val = m_tunerParameters.GetParameter(paramName);
                return new CyCompDevParam(paramName, val, String.Empty, val, 
                    String.Empty, val, String.Empty, String.Empty, String.Empty, 
                    true, false, true, false, true, 
                    0, val, new string[] { });
            }
            else
                return null;
        }

        /// <summary>
        /// Names absent from the set leave the result at default(T), for example 0 for int or null
        /// for string. Present names are converted from their stored string by
        /// GetValueBasedOnAnalysis.
        /// </summary>
        public override T GetValueFromInstQuery<T>(string paramName)
        {
            T val = default(T);

            if (m_tunerParameters.ParamExists(paramName))
            {
                string param = m_tunerParameters.GetParameter(paramName);
                val = CyCSInstParameters.GetValueBasedOnAnalysis<T>(param);
            }

            return val;
        }

        public override IEnumerable<string> GetParamNames()
        {
            if (m_tunerParameters != null)
            {
                return m_tunerParameters.GetAllParameterNames();
            }
            else
                return null;
        }
    }
}
