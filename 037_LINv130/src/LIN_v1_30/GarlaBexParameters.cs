/*
 * GarlaBexParameters links one component instance, its settings tree and its editor tabs. Reads go
 * through GetParams, which fans out to six of the seven property sheets (diagnostics is not read).
 * Writes start as PropertyChanged events from the settings tree, become SetParam calls, and are
 * committed to the instance at once. Tabs are refreshed from the properties with
 * m_propertiesLoading set to true for the duration.
 */
using System;
using System.Linq;
using NorleNo.Extensions;
using System.Timers;
using System.ComponentModel;
using System.Windows.Forms;
using System.Xml.Serialization;
using System.Collections.Generic;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using System.IO.Compression;

namespace LIN_v1_30
{
    public class GarlaBexParameters
    {
        /// <summary>
        /// Set only by the two-argument constructor with a non-null instance; when null, SetParam,
        /// CommitParams and InstanceName do nothing.
        /// </summary>
        public readonly ICyInstEdit_v1 m_inst;
        public readonly ICyTerminalQuery_v1 m_termQuery;

        public CyGeneralTab m_generalTab;
        public CyBaudRateTab m_baudRateTab;
        public CyFramesTab m_framesTab;
        public CySignalsTab m_signalsTab;
        public CyTransportLayerTab m_transportLayerTab;
        public CyConfigServicesTab m_configServicesTab;

        public readonly List<CyParamEditTemplate> m_tabs;

        #region Properties

        public GarlaBexProperties m_linProperties;

        #endregion

        #region Params Access

        public bool m_propertiesLoading;

        public string InstanceName
        {
            get
            {
                string instanceName = "";
                if (null != m_inst)
                {
                    instanceName = m_inst.GetCommittedParam("INSTANCE_NAME").Value;
                }
                return instanceName;
            }
        }

        #endregion

        public GarlaBexParameters()
        {
            m_linProperties = new GarlaBexProperties();
            m_tabs = new List<CyParamEditTemplate>();

            // Every instance listens to its own settings tree, so any SetValue or SetArrayValue
            // becomes an instance parameter write.
            m_linProperties.PropertyChanged +=
                new PropertyChangedEventHandler(m_wizardPropertiesCurrent_PropertyChanged);
        }

        public GarlaBexParameters(ICyInstEdit_v1 inst, ICyTerminalQuery_v1 termQuery) :
            this()
        {
            // A null inst leaves both m_inst and m_termQuery null, even if termQuery was supplied.
            if (null != inst)
            {
                m_termQuery = termQuery;
                m_inst = inst;

                GetParams(inst, null);
            }
        }

        public void AssignTabs()
        {
            m_tabs.Clear();
            m_tabs.Add(m_generalTab);
            m_tabs.Add(m_baudRateTab);
            m_tabs.Add(m_framesTab);
            m_tabs.Add(m_signalsTab);
            m_tabs.Add(m_transportLayerTab);
            m_tabs.Add(m_configServicesTab);
        }

        /// <summary>
        /// Tabs hold their own reference to the settings tree, so after m_linProperties is replaced
        /// this must run or the tabs keep editing the old object.
        /// </summary>
        public void ReassignPropertiesToTabs()
        {
            for (int i = 0; i < m_tabs.Count; i++)
            {
                m_tabs[i].m_linProperties = m_linProperties;
            }
        }

        /// <summary>
        /// param is passed to each sheet unchanged; through GetValue a non-null param narrows
        /// reading to the parameter with that name, and null reads all.
        /// </summary>
        public void GetParams(ICyInstQuery_v1 query, CyCompDevParam param)
        {
            if (null != query)
            {
                m_linProperties.m_propertiesGeneral.GetParams(query, param);
                m_linProperties.m_propertiesBaudRate.GetParams(query, param);
                m_linProperties.m_propertiesFrames.GetParams(query, param);
                m_linProperties.m_propertiesSignals.GetParams(query, param);
                m_linProperties.m_propertiesTransportLayer.GetParams(query, param);
                m_linProperties.m_propertiesConfigServices.GetParams(query, param);
            }
        }

        /// <summary>
        /// Each write commits all pending expressions right away rather than batching them.
        /// </summary>
        public void SetParam(string paramName, string value)
        {
            if (null != m_inst)
            {
                m_inst.SetParamExpr(paramName, value);
                CommitParams();
            }
        }

        public void CommitParams()
        {
            if (null != m_inst)
            {
                m_inst.CommitParamExprs();
            }
        }

        /// <summary>
        /// Splits the "name,value" text from SetValue. Example: "Foo,5" calls SetParam("Foo", "5").
        /// With "Foo,a,b" the split gives three parts, so the value becomes "a,b", everything after
        /// the first comma. Text without a comma is ignored.
        /// </summary>
        private void m_wizardPropertiesCurrent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string[] propArray = e.PropertyName.Split(new char[] { ',' });

            if (propArray.Length > 2)
            {
                propArray[1] = e.PropertyName.Substring(e.PropertyName.IndexOf(',') + 1);
            }

            if (propArray.Length >= 2)
            {
                SetParam(propArray[0], propArray[1]);
            }
        }

        public void UpdateTabsFromProperties()
        {
            m_propertiesLoading = true;

            for (int i = 0; i < m_tabs.Count; i++)
            {
                m_tabs[i].UpdateFromProperties();
            }

            m_propertiesLoading = false;
        }

        /// <summary>
        /// Only the first tab whose name matches is refreshed.
        /// </summary>
        public void UpdateTabFromProperties(string tabName)
        {
            m_propertiesLoading = true;

            for (int i = 0; i < m_tabs.Count; i++)
            {
                if (m_tabs[i].TabName == tabName)
                {
                    m_tabs[i].UpdateFromProperties();
                    break;
                }
            }

            m_propertiesLoading = false;
        }

        /// <summary>
        /// Leaves val untouched unless the committed parameter exists and matches paramToGet's name
        /// (when given). It must also have no errors and convert to T. Example: paramToGet "A" with
        /// paramName "B" keeps the old val.
        /// </summary>
        public static void GetValue<T>(
            ICyInstQuery_v1 inst, CyCompDevParam paramToGet, string paramName, ref T val)
        {
            CyCompDevParam param = inst.GetCommittedParam(paramName);

            if ((null == inst) || (null == param))
            {
                return;
            }

            bool bMatches = true;
            if (null != paramToGet)
            {
                if (paramToGet.Name != paramName)
                {
                    bMatches = false;
                }
            }

            T tmpVal;
            if (bMatches &&
                0 == param.ErrorCount &&
                CyCustErr.OK == param.TryGetValueAs<T>(out tmpVal) &&
                0 == new List<string>(param.Errors).Count)
            {
                val = tmpVal;
            }
        }

    }
}
