// Written from its callers (absent from the first commit): what a component's customizer is
// handed about an instance while it is called: the instance's name, component and parameters,
// and, while its parameters are edited, the edit object the customizer sets them through.
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// The instance query, and the edit object of a parameter edit: the customizer sets expressions
    /// (SetParamExpr) and commits them (CommitParamExprs) into the edit's own copy of the parameters,
    /// which the instance takes on Apply or OK (ApplyEdits); Cancel leaves the instance as it was.
    /// </summary>
    public class CyInstMgr : IDisposable, ICyInstEdit_v1, ICyTerminalQuery_v1, ICyExpressMgr_v1,
        ICyDRCProviderArgs_v1, ICyContextMenuItemArgs_v1, ICyInstNameCustomizerArgs_v1, ICyShapeCustomizeArgs_v1, ICyTerminalEdit_v1
    {
        private CyInst m_inst;
        private readonly CyInstBindContext m_bindContext;
        private CyParamSet m_edited;
        private readonly Dictionary<string, string> m_pending = new Dictionary<string, string>();
        private readonly List<DralaLixUpdated_v1> m_designUpdated = new List<DralaLixUpdated_v1>();
        private CyTabbedParamEditor m_editor;

        public CyInstMgr(CyInst inst, CyInstBindContext bindContext)
        {
            m_inst = inst;
            m_bindContext = bindContext;
        }

        /// <summary>The manager of an instance whose symbol's shapes a shape customizer edits through shapeEdit (none: null).</summary>
        public CyInstMgr(CyInst inst, CyInstBindContext bindContext, ICySymbolShapeEdit_v2 shapeEdit)
            : this(inst, bindContext)
        {
            ShapeEdit = shapeEdit;
        }

        /// <summary>The query the customizer gets; it answers only while the manager lives.</summary>
        public ICyInstQuery_v1 GetInstQueryV1()
        {
            return this;
        }

        /// <summary>The edit object of a parameter edit, over a copy of the instance's parameters.</summary>
        public ICyInstEdit_v1 GetInstEditV1()
        {
            if (m_edited == null)
            {
                m_edited = Inst.ActiveParams.DeepCopy();
            }
            return this;
        }

        public ICyTerminalQuery_v1 GetTerminalQueryV1()
        {
            return this;
        }

        /// <summary>The instance's query, as the arguments of a customizer's DRCs, context-menu items and name prefix.</summary>
        public ICyInstQuery_v1 InstQuery
        {
            get { return this; }
        }

        public ICyInstQuery_v1 InstQueryV1
        {
            get { return this; }
        }

        public ICyTerminalQuery_v1 TermQueryV1
        {
            get { return this; }
        }

        /// <summary>The symbol's shapes, as the arguments of a shape customizer.</summary>
        public ICySymbolShapeEdit_v2 ShapeEdit { get; set; }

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

        /// <summary>The parameters as the customizer sees them: the edit's copy while one is open.</summary>
        private CyParamSet Params
        {
            get { return m_edited ?? Inst.ActiveParams; }
        }

        public string InstanceName
        {
            get { return Inst.GetUserGivenName(Params); }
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

        /// <summary>A parameter of the instance, or its built-in name (INSTANCE_NAME).</summary>
        public bool ContainsParam(string paramName)
        {
            return Params[paramName] != null || paramName == "INSTANCE_NAME";
        }

        public CyCompDevParam GetCommittedParam(string paramName)
        {
            CyParam param = Params[paramName];
            if (paramName == "INSTANCE_NAME")
            {
                // The built-in parameter of every instance: its name (a symbol's own evaluates to NAME_N).
                string name = InstanceName;
                return new CyCompDevParam(paramName, name, "string", name, "string", name, "", "", "", false, true, false, true, true, 0, name, null);
            }
            return param == null ? null : CyInstValidateMgr.ToCompDevParam(param, GetDef(paramName));
        }

        private CyParamDef GetDef(string paramName)
        {
            CySymbol master = Inst.SharedMaster;
            return master == null ? null : master.ParamDefSet[paramName];
        }

        public IEnumerable<string> GetParamNames()
        {
            foreach (CyParam param in Params.Params)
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
            get { return new CyDesignQuery(m_bindContext); }
        }

        public ICyVoltageQuery_v1 VoltageQuery
        {
            get { return new CyDesignQuery(m_bindContext); }
        }

        #region ICyInstEdit_v1

        /// <summary>Sets the expression of a parameter of the instance; it counts once committed.</summary>
        public bool SetParamExpr(string paramName, string expr)
        {
            if (Params[paramName] == null)
            {
                return false;
            }
            m_pending[paramName] = expr;
            if (m_editor != null)
            {
                m_editor.ParamDataChanged(true);
            }
            return true;
        }

        /// <summary>
        /// Evaluates the set expressions with the other parameters; they join the edit's parameters,
        /// where an erroneous one shows its errors. False when a parameter is in error.
        /// </summary>
        public bool CommitParamExprs()
        {
            GetInstEditV1();
            if (m_pending.Count == 0)
            {
                return Errors.Count == 0;
            }
            CyParamSet trial = new CyParamSet();
            foreach (CyParam param in m_edited.Params)
            {
                string expr;
                CyParamDef def = GetDef(param.CanonicalName);
                if (def != null && m_pending.TryGetValue(param.CanonicalName, out expr))
                {
                    trial.Add(new CyParam(def, expr));
                }
                else
                {
                    param.DeepCopy(trial);
                }
            }
            m_pending.Clear();
            CyErr err = Inst.EvaluateParams(trial, m_bindContext);
            m_edited = trial;
            return err.IsOk;
        }

        /// <summary>The errors of the edit's parameters, each with its parameter's name.</summary>
        public List<string> Errors
        {
            get
            {
                var errors = new List<string>();
                foreach (CyParam param in Params.Params)
                {
                    foreach (string error in param.Errors)
                    {
                        errors.Add(param.CanonicalName + ": " + error);
                    }
                }
                return errors;
            }
        }

        /// <summary>The instance takes the edit's parameters, unless one is in error.</summary>
        public CyErr ApplyEdits()
        {
            if (!CommitParamExprs())
            {
                return new CyErr(string.Join(Environment.NewLine, Errors.ToArray()));
            }
            CyErr err = Inst.pvt_SetParams(m_edited.DeepCopy(), m_bindContext, true);
            if (err.IsOk)
            {
                Inst.pvt_CompletedParamEdits();
            }
            return err;
        }

        public ICyTabbedParamEditor CreateTabbedParamEditor()
        {
            GetInstEditV1();
            CyTabbedParamEditor editor = m_editor = new CyTabbedParamEditor(this);
            editor.ApplyButtonPressedDelegate = delegate { editor.ShowApplyResult(ApplyEdits()); };
            return editor;
        }

        /// <summary>The callback runs when the design the instance is in is updated, and once as the editor opens.</summary>
        public void NotifyWhenDesignUpdates(DralaLixUpdated_v1 callback)
        {
            m_designUpdated.Add(callback);
        }

        public void RaiseDesignUpdated()
        {
            foreach (DralaLixUpdated_v1 callback in m_designUpdated)
            {
                callback(this, this);
            }
        }

        /// <summary>The path as the design keeps it: relative to the folder of the instance's schematic when inside it.</summary>
        public string CreateDesignPersistantPath(string path)
        {
            CySchematic host = Inst.Host;
            if (string.IsNullOrEmpty(path) || host == null || string.IsNullOrEmpty(host.FileName))
            {
                return path;
            }
            string dir = Path.GetDirectoryName(Path.GetFullPath(host.FileName)) + Path.DirectorySeparatorChar;
            string full = Path.GetFullPath(path);
            return full.StartsWith(dir, StringComparison.Ordinal) ? full.Substring(dir.Length) : path;
        }
        #endregion

        #region ICyTerminalQuery_v1

        /// <summary>The clocks reaching a terminal: those the elaborated design knows; an editor's instance has none yet.</summary>
        public List<CyClockData> GetClockData(string termName, int termIndex)
        {
            return new List<CyClockData>();
        }

        public List<CyClockData> GetClockData(string instPath, string termName, int termIndex)
        {
            return GetClockData(termName, termIndex);
        }

        public CyClockData GetSourceClockData(CyClockData clock)
        {
            return null;
        }
        #endregion
    }

    /// <summary>What the instance's customizer adds to the schematic editor: the name prefix, the tooltip, context-menu items, DRCs.</summary>
    public partial class CyInst
    {
        private CyInstCustomizerProvider GetProvider(CyInstBindContext bindContext)
        {
            CyInstCustomizerProvider provider = new CyInstCustomizerProvider();
            GetCustomizerProvider(bindContext, ref provider);
            return provider;
        }

        /// <summary>The prefix the customizer gives the instance's name; null when it gives none.</summary>
        public string GetDefaultInstNamePrefix(CyInstBindContext bindContext)
        {
            ICyInstNameCustomizer_v1 names = GetProvider(bindContext).GetInstNameCustomizer_v1();
            string prefix = null;
            if (names != null)
            {
                using (CyInstMgr mgr = new CyInstMgr(this, bindContext))
                {
                    names.GetDefaultInstNamePrefix(mgr, out prefix);
                }
            }
            return string.IsNullOrEmpty(prefix) ? null : prefix;
        }

        /// <summary>The tooltip over the instance: the customizer's, else the host's default.</summary>
        public string GetToolTipText(CyInstBindContext bindContext)
        {
            ICyToolTipCustomize_v1 tip = GetProvider(bindContext).GetToolTipCustomize_v1();
            using (CyInstMgr mgr = new CyInstMgr(this, bindContext))
            {
                return tip == null ? mgr.DefaultToolTipText : tip.CustomizeToolTip(mgr, mgr);
            }
        }

        /// <summary>The items the customizer adds to the instance's context menu.</summary>
        public IEnumerable<CyContextMenuItem_v1> GetContextMenuItems(CyInstBindContext bindContext)
        {
            ICyContextMenuItemProvider_v1 menu = GetProvider(bindContext).GetContextMenuItemProvider_v1();
            if (menu == null)
            {
                return new CyContextMenuItem_v1[0];
            }
            using (CyInstMgr mgr = new CyInstMgr(this, bindContext))
            {
                return new List<CyContextMenuItem_v1>(menu.GetContextMenuItems(mgr));
            }
        }

        /// <summary>The design rule checks of the instance's customizer; none where it makes none.</summary>
        public IEnumerable<CyDRCInfo_v1> GetDRCs(CyInstBindContext bindContext)
        {
            ICyDRCProvider_v1 drc = GetProvider(bindContext).GetDRCProvider_v1();
            using (CyInstMgr mgr = new CyInstMgr(this, bindContext))
            {
                return drc == null ? new List<CyDRCInfo_v1>() : new List<CyDRCInfo_v1>(drc.GetDRCs(mgr));
            }
        }

        /// <summary>A context-menu item of the customizer picked for the instance.</summary>
        public CyErr ClickContextMenuItem(CyContextMenuItem_v1 item, CyInstBindContext bindContext)
        {
            using (CyInstMgr mgr = new CyInstMgr(this, bindContext))
            {
                return CyCustHost.CreateCyErr(item.OnClicked(mgr));
            }
        }
    }

    /// <summary>
    /// The design-wide clocks and supply voltages a customizer asks for, from the project's
    /// design-wide resources: the system model that answers them, where the project has one.
    /// </summary>
    public class CyDesignQuery : IDralaLixQuery_v1, ICyVoltageQuery_v1
    {
        /// <summary>VDDA of a design whose system settings are not changed.</summary>
        public const double DefaultVdda = 5.0;

        private readonly IDralaLixQuery_v1 m_clocks;
        private readonly IGarreTecSystemQuery m_system;

        public CyDesignQuery(CyInstBindContext bindContext)
        {
            var project = bindContext == null || bindContext.ComponentManager == null ? null :
                bindContext.ComponentManager.Project as NorleNo.Common.ProjMgmt.Model.LanlaToProjectPSoCExe;
            if (project != null && project.DWRMgr != null)
            {
                foreach (object model in project.DWRMgr.AllModels)
                {
                    m_clocks = m_clocks ?? model as IDralaLixQuery_v1;
                    m_system = m_system ?? model as IGarreTecSystemQuery;
                }
            }
        }

        public IEnumerable<string> ClockIDs
        {
            get { return m_clocks == null ? new string[0] : m_clocks.ClockIDs; }
        }

        public string GetClockName(string clockId)
        {
            return m_clocks == null ? null : m_clocks.GetClockName(clockId);
        }

        public void GetClockActualFreq(string clockId, out double frequency, out byte exponent)
        {
            frequency = 0;
            exponent = 0;
            if (m_clocks != null)
            {
                m_clocks.GetClockActualFreq(clockId, out frequency, out exponent);
            }
        }

        public uint GetClockDivider(string clockId)
        {
            return m_clocks == null ? 0 : m_clocks.GetClockDivider(clockId);
        }

        public double GetClockPlusAccuracyPercent(string clockId)
        {
            return m_clocks == null ? 0 : m_clocks.GetClockPlusAccuracyPercent(clockId);
        }

        public double VDDA
        {
            get { return m_system == null ? DefaultVdda : m_system.GetVoltageConfigurationVdda(); }
        }
    }
}
