// Written from its callers (absent from the first commit): what a component's customizer is
// handed about an instance while it is called: the instance's name, component and parameters.
using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace NorleNo.Common.Db.GarreTec
{
    public class CyInstMgr : IDisposable, ICyInstQuery_v1
    {
        private CyInst m_inst;
        private readonly CyInstBindContext m_bindContext;

        public CyInstMgr(CyInst inst, CyInstBindContext bindContext)
        {
            m_inst = inst;
            m_bindContext = bindContext;
        }

        /// <summary>The query the customizer gets; it answers only while the manager lives.</summary>
        public ICyInstQuery_v1 GetInstQueryV1()
        {
            return this;
        }

        public void Dispose()
        {
            m_inst = null;
        }

        private CyInst Inst
        {
            get
            {
                if (m_inst == null)
                {
                    throw new ObjectDisposedException("CyInstMgr");
                }
                return m_inst;
            }
        }

        public string InstanceName
        {
            get { return Inst.GetUserGivenName(); }
        }

        public string ComponentName
        {
            get { return Inst.ComponentName; }
        }

        public string SymbolFileName
        {
            get { return Inst.SharedMaster == null ? null : Inst.SharedMaster.FileName; }
        }

        public string DefaultToolTipText
        {
            get { return string.Format("{0} ({1})", InstanceName, ComponentName); }
        }

        /// <summary>The cores the design runs on; an instance outside a design knows of none.</summary>
        public string[] Cores
        {
            get { return new string[0]; }
        }

        public bool ContainsParam(string paramName)
        {
            return Inst.ActiveParams[paramName] != null;
        }

        public CyCompDevParam GetCommittedParam(string paramName)
        {
            CyParam param = Inst.ActiveParams[paramName];
            return param == null ? null : CyInstValidateMgr.ToCompDevParam(param);
        }

        public IEnumerable<string> GetParamNames()
        {
            foreach (CyParam param in Inst.ActiveParams.Params)
            {
                yield return param.CanonicalName;
            }
        }

        /// <summary>The device the design is built for, through the project's device selection.</summary>
        public ICyDeviceQuery_v1 DeviceQuery
        {
            get { return m_bindContext == null || m_bindContext.ComponentSelector == null ? null : new CyDeviceQuery(m_bindContext.ComponentSelector); }
        }

        public IDralaLixQuery_v1 DesignQuery
        {
            get { return null; }
        }

        public ICyVoltageQuery_v1 VoltageQuery
        {
            get { return null; }
        }
    }
}
