using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;
using System.Diagnostics;

namespace LIN_v5_0
{
    public class GarlaBexParameters
    {
        #region DEVICES
        /// <summary>
        /// Compared against the device's ArchFamilyMember in IsPSoC4000.
        /// </summary>
        private const string PSOC4000 = "PSoC4_1";
        /// <summary>
        /// Feature name used to query the device for serial communication blocks in
        /// MultiInstanceSupportDevice.
        /// </summary>
        private const string SCB_IP = "m0s8scb";
        private const string UART = "UART";

        /// <summary>
        /// Denotes the PSoC4A architechture family.
        /// </summary>
        public const string PSOC4A_ARCH_FAMILY = "PSoC4A";
        #endregion

        #region TABS
        /// <summary>
        /// GENERAL_SHEET_NAME_GENERAL_TAB.
        /// </summary>
        public CyGeneralTab m_generalTab;

        /// <summary>
        /// GENERAL_SHEET_NAME_BAUDRATE_TAB.
        /// </summary>
        public CyBaudRateTab m_baudRateTab;

        /// <summary>
        /// GENERAL_SHEET_NAME_FRAMES_TAB.
        /// </summary>
        public CyFramesTab m_framesTab;

        /// <summary>
        /// GENERAL_SHEET_NAME_SIGNALS_TAB.
        /// </summary>
        public CySignalsTab m_signalsTab;

        /// <summary>
        /// GENERAL_SHEET_NAME_TL_FUNCTIONALITY.
        /// </summary>
        public CyTransportLayerTab m_transportLayerTab;


        /// <summary>
        /// GENERAL_SHEET_NAME_CONFIG_SERVICES.
        /// </summary>
        public CyConfigServicesTab m_configServicesTab;
        /// <summary>
        /// The six tabs in the order AssignTabs adds them. Tab-wide updates and property
        /// reassignment walk this list in that order.
        /// </summary>
        public readonly List<CyParamEditTemplate> m_tabs;
        #endregion

        #region PRIVATE STATE MEMBERS
        /// <summary>
        /// Set only by the edit constructor and only when inst is not null. When it is null,
        /// SetParam, CommitParams and InstanceName do nothing or return an empty name.
        /// </summary>
        public readonly ICyInstEdit_v1 m_inst;
        public readonly ICyTerminalQuery_v1 m_termQuery;
        /// <summary>
        /// The ICyInstQuery_v1 object, available in the constructor.
        /// </summary>
        public ICyInstQuery_v1 m_instQuery;
        public GarlaBexProperties m_linProperties;
        /// <summary>
        /// Set to true while UpdateTabsFromProperties or UpdateTabFromProperties is refreshing
        /// tabs, and back to false afterwards.
        /// </summary>
        public bool m_propertiesLoading;
        #endregion

        #region PROPERTIES
        /// <summary>
        /// An instance of the ICyInstQuery_v1 object, which contains the query API.
        /// Use this API to retrieve information on your instance and its
        /// placements, as well as the schematic sheet.
        /// </summary>
        public ICyInstQuery_v1 instQuery
        {
            get { return m_instQuery; }
        }

        /// <summary>
        /// True only when the device has more than one such block and that block reports a UART
        /// parameter above zero. A device with exactly one block gives false.
        /// </summary>
        public bool MultiInstanceSupportDevice
        {
            get
            {
                return ((m_instQuery.DeviceQuery.GetFeatureCount(SCB_IP) > 1) &&
                        (m_instQuery.DeviceQuery.GetFeatureParameter(SCB_IP,UART) > 0));
            }
        }

        public bool IsPSoC4A
        {
            get
            {
                // Both conditions are needed: the device must be PSoC4, and its architecture
                // family member must match the PSoC4A string.
                return ((m_instQuery.DeviceQuery.IsPSoC4) &&
                    (m_instQuery.DeviceQuery.ArchFamilyMember == PSOC4A_ARCH_FAMILY));
            }
        }
        
        public bool IsPSoC4
        {
            get { return m_instQuery.DeviceQuery.IsPSoC4; }
        }

        public bool IsPSoC4000
        {
            get { return m_instQuery.DeviceQuery.ArchFamilyMember == PSOC4000; }
        }


        public bool IsPSoC3
        {
            get { return m_instQuery.DeviceQuery.IsPSoC3; }
        }

        public bool IsPSoC5
        {
            get { return m_instQuery.DeviceQuery.IsPSoC5; }
        }

        public string InstanceName
        {
            get
            {
                // An empty name is returned when there is no edit instance.
                string name = "";
                // Subsequent instantiations of the component doesnot have access to m_inst when
                // Getting Id for the new component.
                // If m_inst is null then do not check for the instance name against components.
                if (m_inst != null)
                    name = m_inst.GetCommittedParam("INSTANCE_NAME").Value;
                return name;
            }
        }
        #endregion

        /// <summary>
        /// The GarlaBexParameters constructor.
        /// </summary>
        /// <param name="query">An ICyInstQuery object bound to this component instance</param>
        public GarlaBexParameters(ICyInstQuery_v1 query)
        {
            // The query-only constructor leaves m_inst and m_termQuery unset. Properties are still
            // built so that tabs can bind to them.
            m_instQuery = query;
            m_linProperties = new GarlaBexProperties();
            m_tabs = new List<CyParamEditTemplate>();
            // Every property change is written straight back to the instance through SetParam.
            m_linProperties.PropertyChanged += new PropertyChangedEventHandler(m_wizardPropertiesCurrent_PropertyChanged);
        }

        /// <summary>
        /// The GarlaBexParameters constructor.
        /// </summary>
        /// <param name="inst">A ICyInstEdit object</param>
        /// <param name="termQuery">An ICyTerminalQuery object</param>
        public GarlaBexParameters(ICyInstEdit_v1 inst, ICyTerminalQuery_v1 termQuery)
            : this(inst)
        {

            // The edit constructor loads properties from the instance once the chained constructor
            // has created them. A null inst only asserts, and nothing is loaded.
            if (inst != null)
            {
                m_termQuery = termQuery;
                m_inst = inst;
                GetParams(inst, null);
            }
            else
                Debug.Assert(false);
        }

        /// <summary>
        /// Clears the list first so that calling this again does not add the tabs twice. Any tab
        /// that has not been created yet goes into the list as null.
        /// </summary>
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
        /// Must be called after m_linProperties is replaced, for example by a clone, so that every
        /// tab edits the same properties object that raises change events.
        /// </summary>
        public void ReassignPropertiesToTabs()
        {
            for (int countOfTabs = 0; countOfTabs < m_tabs.Count; countOfTabs++)
            {
                m_tabs[countOfTabs].m_linProperties = m_linProperties;
            }
        }

        #region METHODS
        /// <summary>
        /// Passing null for param loads every parameter. Passing a specific param restricts each
        /// section to that one (see GetValue).
        /// </summary>
        public void GetParams(ICyInstQuery_v1 query, CyCompDevParam param)
        {
            if (query != null)
            {
                m_linProperties.m_propertiesGeneral.GetParams(query, param);
                m_linProperties.m_propertiesBaudRate.GetParams(query, param);
                m_linProperties.m_propertiesFrames.GetParams(query, param); 
                m_linProperties.m_propertiesSignals.GetParams(query, param);
                m_linProperties.m_propertiesTransportLayer.GetParams(query, param);
                m_linProperties.m_propertiesConfigServices.GetParams(query, param); 
            }
            else
                Debug.Assert(false);
        }

        /// <summary>
        /// Each single change is committed at once, so N property changes make N commits.
        /// </summary>
        public void SetParam(string paramName, string value)
        {
            if (m_inst != null)
            {
                m_inst.SetParamExpr(paramName, value);
                CommitParams();
            }
        }

        public void CommitParams()
        {
            if (m_inst != null)
            {
                m_inst.CommitParamExprs();
            }
        }

        /// <summary>
        /// The event name has the form "paramName,value". The value may itself contain commas, as
        /// serialized arrays do. For example, "FRAMES,1,2,3" gives the name "FRAMES" and the value
        /// "1,2,3", because everything after the first comma is kept.
        /// </summary>
        private void m_wizardPropertiesCurrent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            string[] keyValuePair = e.PropertyName.Split(',');
            if (keyValuePair.Length > 2)
            {
                keyValuePair[1] = e.PropertyName.Substring(e.PropertyName.IndexOf(',') + 1);
            }
            // A name with no comma sets nothing.
            if (keyValuePair.Length >= 2)
                SetParam(keyValuePair[0], keyValuePair[1]);
        }

        /// <summary>
        /// Tabs can check m_propertiesLoading while they are being filled from the properties.
        /// </summary>
        public void UpdateTabsFromProperties()
        {
            m_propertiesLoading = true;
            for (int countOfTabs = 0; countOfTabs < m_tabs.Count; countOfTabs++)
            {
                m_tabs[countOfTabs].UpdateFromProperties();
            }
            m_propertiesLoading = false;
        }

        public void UpdateTabFromProperties(string tabName)
        {
            m_propertiesLoading = true;
            for (int countOfTabs = 0; countOfTabs < m_tabs.Count; countOfTabs++)
            {
                // Only the first tab with a matching name is updated. An unknown name updates
                // nothing, but the loading flag is still set and then cleared.
                if (m_tabs[countOfTabs].TabName == tabName)
                {
                    m_tabs[countOfTabs].UpdateFromProperties();
                    break;
                }
            }
            m_propertiesLoading = false;
        }


        /// <summary>
        /// Retrieve the param value requested.  If the param has an error the value will be left unchanged.
        /// If paramToGet is null the value will always be retrieved.  If paramToGet
        /// is not null the value will only be retrieved when the paramName matches that of the param.
        /// </summary>
        /// <typeparam name="T">The return value type</typeparam>
        /// <param name="inst">An instance of the ICyInstQuery_v1 object, which contains the query API.</param>
        /// <param name="paramToGet">The param to restrict the retrieval to, or null.</param>
        /// <param name="paramName">The param name of the param to retrieve.</param>
        /// <param name="val">The value to return.</param>
        public static void GetValue<T>(ICyInstQuery_v1 inst, CyCompDevParam paramToGet, string paramName, ref T val)
        {
            // If the lookup fails, or the value is filtered out by paramToGet, has errors, or will
            // not convert to T, then val keeps the value the caller passed in. Callers should
            // preset val to a default.
            CyCompDevParam param = inst.GetCommittedParam(paramName);
            if (inst == null || param == null)
            {
                Debug.Assert(false, String.Format("Getting parameter '{0}' failed.", paramName));
                return;
            }

            bool getValue = true;

            // Determine if we only want a specific value.
            if (paramToGet != null && paramToGet.Name != paramName)
                getValue = false;

            // Retrieve the value if we don't have an error.
            if (getValue && param.ErrorCount == 0)
            {
                T temp;
                // Conversion success alone is not enough. The value is taken only if the param's
                // Errors enumeration is also empty.
                if ((param.TryGetValueAs<T>(out temp) == CyCustErr.OK) &&
                    (new List<string>(param.Errors).Count == 0))
                {
                    val = temp;
                }
            }
        }

        /// <summary>
        /// Retrieves the Clock ID of the internal clock of this component instance
        /// through the Design Query API.
        /// </summary>
        /// <param name="query">An ICyInstQuery object bound to this component instance</param>
        /// <param name="termQuery">An ICyTerminalQuery object</param>
        public static string GetClockID(ICyInstQuery_v1 query, ICyTerminalQuery_v1 termQuery)
        {

            // 
            // Using Design Query API...It seems there are instances where clocks are created implicitly.
            //
            IDralaLixQuery_v1 designQuery = query.DesignQuery;
            // Any exception from the design query is swallowed, and the method then returns an
            // empty string, which is the same result as no matching clock.
            try
            {
                if (designQuery.ClockIDs != null)
                {
                    List<string> clocks = new List<string>(designQuery.ClockIDs);
                    for (int cnt = 0; cnt < clocks.Count; cnt++)
                    {
                        // The clock is found by the naming rule "<instance name>_IntClk". Renaming
                        // the clock would make this method return an empty string.
                        if (designQuery.GetClockName(clocks[cnt]) == (query.InstanceName + "_IntClk"))
                        {
                            return clocks[cnt];
                        }
                    }
                }
            }
            catch
            {
            }

            return "";
        }


        #endregion
    }
}
