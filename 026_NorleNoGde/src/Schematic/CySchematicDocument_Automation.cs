/*
 * Exposes schematic instances and their parameters to automation clients, with each call wrapped
 * in SafeCall or SafeCallCustom. CyAutoGdeInst keeps only the instance's undo id and a weak
 * reference to its host. It finds the live instance again by that id on every access, so a wrapper
 * follows whichever object currently carries the id. CyAutoGdeParams stages expressions by
 * parameter name through SetParamExpression, and CommitParams writes them to the instance's active
 * parameters. Configure instead builds a whole new parameter set and applies it in one call.
 */
using System;
using System.Collections.Generic;

using NorleNo.Common.Base;
using NorleNo.CyAutomation;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;
using NorleNo.Gde.Common;
using NorleNo.Gde.Tuner;

namespace NorleNo.Gde.Schematic
{
    /// <summary>
    /// CyAutoGdeParams
    /// </summary>
    public class CyAutoGdeParams : CyAutoBase, ICyAutoGdeParams
    {
        public CyAutoGdeParams(CyAutoGdeInst inst)
        {
            m_inst = inst;
        }

        /// <summary>
        /// ParamCount
        /// </summary>
        public int ParamCount
        {
            get
            {
                // The count comes from ActiveParamCount and is read outside SafeCallCustom.
                return m_inst.GetInst().ActiveParamCount;
            }
        }
        
        /// <summary>
        /// Params
        /// </summary>
        public IEnumerable<ICyAutoGdeParam> Params
        {
            get
            {
                return SafeCallCustom<List<ICyAutoGdeParam>>(() =>
                {
                    List<ICyAutoGdeParam> retVal = new List<ICyAutoGdeParam>();
                    // The instance is resolved again here, and each parameter is wrapped in a new
                    // CyAutoGdeParam, which holds it weakly.
                    CyParamSet paramSet = m_inst.GetInst().Params;
                    foreach (CyParam p in paramSet)
                    {
                        retVal.Add(new CyAutoGdeParam(p));
                    }
                    return retVal;
                });
            }
        }

        /// <summary>
        /// SetParamExpression
        /// </summary>
        /// <param name="param"></param>
        /// <param name="expression"></param>
        /// <returns></returns>
        public CyAutoErr SetParamExpression(ICyAutoGdeParam param, string expression)
        {
            return SafeCall(() =>
            {
                // Staging only: nothing changes on the instance until CommitParams runs. If the
                // same name is staged twice, the later expression wins.
                if (!m_paramsToCommit.ContainsKey(param.ParamName))
                {
                    m_paramsToCommit.Add(param.ParamName, expression);
                }
                else
                {
                    m_paramsToCommit[param.ParamName] = expression;
                }
                return CyAutoErr.OK;
            });
        }

        /// <summary>
        /// CommitParams
        /// </summary>
        /// <returns></returns>
        public CyAutoErr CommitParams()
        {
            return SafeCall(() =>
            {
                // Staged entries are not cleared after a commit, so a later CommitParams applies
                // them again.
                foreach (string paramName in m_paramsToCommit.Keys)
                {
                    // Names are resolved against ActiveParams, and the instance is looked up again
                    // for each name.
                    CyParam p = m_inst.GetInst().ActiveParams[paramName];
                    p.SetStringValue(m_paramsToCommit[paramName]);
                }
                return CyAutoErr.OK;
            });
        }

        /// <summary>
        /// m_inst
        /// </summary>
        private CyAutoGdeInst m_inst;
        /// <summary>
        /// m_paramsToCommit
        /// </summary>
        private Dictionary<string, string> m_paramsToCommit = new Dictionary<string, string>();
    }

    /// <summary>
    /// CyAutoGdeInst
    /// </summary>
    public class CyAutoGdeInst : CyAutoFwkBase, ICyAutoGdeInst, ICyAutoGdeShape, ICyAutoGdeTermHost
    {
        #region Constructors
        /// <summary>
        /// CyAutoGdeInst
        /// </summary>
        /// <param name="inst"></param>
        /// <param name="fwk"></param>
        public CyAutoGdeInst(CyInst inst, NorleNoFramework fwk)
            : base(fwk)
        {
            // Only the undo id and the host are kept, not the instance itself, so GetInst can
            // locate the current object with that id.
            m_undoObjId = inst.UndoObjId;
            m_host = new WeakReference(inst.Host);
        }
        #endregion

        #region Helpers

        /// <summary>
        /// GetOwningHost
        /// </summary>
        /// <returns></returns>
        private ICyInstHost GetOwningHost()
        {
            // This fails with the given message once the host has been collected.
            return Strong<ICyInstHost>(m_host, "Cannot find backing schematic for this inst!");
        }
        
        /// <summary>
        /// GetInst
        /// </summary>
        /// <returns></returns>
        internal CyInst GetInst()
        {
            CyInst inst = null;
            ICyInstHost host = GetOwningHost();
            // The scan does not stop at the first match, so the last instance carrying the id
            // wins. If none carries it, the result is null.
            foreach (CyInst i in host.Insts)
            {
                if (i.UndoObjId == m_undoObjId)
                {
                    inst = i;
                }
            }
            return inst;
        }
        #endregion

        #region ICyInst

        /// <summary>
        /// ComponentName
        /// </summary>
        string ICyAutoGdeInst.ComponentName
        {
            get 
            {
                return SafeCallCustom<string>(() =>
                {
                    return GetInst().ComponentName;
                });
            }
        }

        /// <summary>
        /// SheetName
        /// </summary>
        public string SheetName
        {
            get 
            {
                return SafeCallCustom<string>(() =>
                {
                    CyInst instance = GetInst();
                    // Returns null when the instance has no carton or the carton has no sheet.
                    if(instance.Carton != null && instance.Carton.Sheet != null)
                    {
                        return instance.Carton.Sheet.Name;
                    }
                    return null;
                });
            }
        }

        /// <summary>
        /// InstName
        /// </summary>
        string ICyAutoGdeInst.InstName
        {
            get 
            {
                return SafeCallCustom<string>(() =>
                {
                    string name = string.Empty;

                    ICyInstHost host = GetOwningHost();
                    // Unlike GetInst, this scan stops at the first match and yields an empty
                    // string when no instance carries the id.
                    foreach (CyInst inst in host.Insts)
                    {
                        if (inst.UndoObjId == m_undoObjId)
                        {
                            name = inst.GetUserGivenName();
                            break;
                        }
                    }

                    return name;
                });
            }
        }

        /// <summary>
        /// ToolTip
        /// </summary>
        string ICyAutoGdeInst.ToolTip
        {
            get { 
                return SafeCallCustom<string>(() =>
                {
                    return GetInst().ToolTipText;
                });
            }
        }

        /// <summary>
        /// State
        /// </summary>
        string ICyAutoGdeInst.State
        {
            get { 
                return SafeCallCustom<string>(() =>
                {
                    return GetInst().Shape.StateText;
                });
            }
        }

        /// <summary>
        /// Params
        /// </summary>
        ICyAutoGdeParams ICyAutoGdeInst.Params
        {
            get
            {
                return SafeCallCustom<CyAutoGdeParams>(() =>
                {
                    // A new CyAutoGdeParams is created on each access. Expressions staged on one
                    // returned object are not visible through another.
                    return new CyAutoGdeParams(this);
                });
            }
        }

        /// <summary>
        /// Find Example Prj
        /// </summary>
        CyAutoErr ICyAutoGdeInst.FindExamplePrjs(out string[] result)
        {
            string[] _result = null;
            CyAutoErr err = SafeCall(() =>
                {
                    CyInst inst = GetInst();
                    // The instance's name variations are passed to the project manager's example
                    // browser. The browser's error code is what the caller receives.
                    IEnumerable<string> nameVariations = CySchematicEditor.GetNameVariationsForExPrjDialog(inst);
                    ICyAutoPmExPrjBrowser browser = GetFramework().AutomationHost.AutomationApp.ProjectManager.ExampleProjectBrowser;
                    CyAutoErr ret = browser.FilterComponentBasedExamplePrjs(nameVariations, out _result);
                    return ret;
                }
            );
            result = _result;
            return err;
        }

        /// <summary>
        /// Configure
        /// </summary>
        CyAutoErr ICyAutoGdeInst.Configure(IEnumerable<KeyValuePair<string, string>> paramValues)
        {
            return SafeCall(() =>
                {
                    // Copying into a dictionary means a key that appears twice keeps its last
                    // value.
                    Dictionary<string, string> pVals = new Dictionary<string, string>();
                    foreach (KeyValuePair<string, string> pair in paramValues)
                    {
                        // Keys that match no parameter on the instance are ignored without error.
                        pVals[pair.Key] = pair.Value;
                    }

                    CyInst inst = GetInst();
                    CyParamSet newSet = new CyParamSet();
                    foreach (CyParam p in inst.Params)
                    {
                        string expr;
                        if (pVals.TryGetValue(p.CanonicalName, out expr))
                        {
                            CyParam toMod = inst.GetParamByName(p.CanonicalName);
                            // Returns an error before anything is applied, so the instance keeps
                            // its old parameters.
                            if (toMod == null)
                            {
                                string msg = 
                                    string.Format("Parameter {0} does not exist on {1}", 
                                                  p.CanonicalName, inst.ComponentName);
                                return new CyAutoErr(msg);
                            }

                            // A parameter with a new value is deep-copied, with newSet passed in,
                            // and then given the expression. Parameters without a new value are
                            // added unchanged.
                            CyParam newP = toMod.DeepCopy(newSet);
                            newP.Expression = expr;
                        }
                        else
                        {
                            newSet.Add(p);
                        }
                    }

                    ICyInstHost host = inst.Host;
                    // The complete set is applied in one call against a bind context for the
                    // instance's host. The resulting CyErr is converted into an automation error.
                    CyErr err = inst.pvt_SetParams(newSet, new CyEditorInstBindContext(host), true);
                    
                    return CyAutoErr.CreateFromCyErr(err.ErrorId, err.StackTrace, err.WrappedException, err.Message);
                });
        }

        /// <summary>
        /// LaunchTuner
        /// </summary>
        /// <param name="tuner"></param>
        CyAutoErr ICyAutoGdeInst.LaunchTuner(out ICyAutoGdeTuner tuner)
        {
            CyAutoGdeTunerWrapper _tuner = null;
            CyAutoErr err = SafeCall(() =>
            {
                CyInst inst = GetInst();
                // On failure the out tuner stays null and the startup error is converted.
                CyRsltOrErr<CyAutoGdeTunerWrapper> result = CyTunerStartup.StartTunerAutomation(inst);
                if (result.IsOk)
                {
                    _tuner = result.Value;
                    return CyAutoErr.OK;
                }
                return CyAutoHost.CreateAutoErr(result.Error);
            });
            tuner = _tuner;
            return err;
        }

        #endregion

        #region Shape Interface

        System.Drawing.PointF ICyAutoGdeShape.Location
        {
            get {
                return SafeCallCustom<System.Drawing.PointF>(() =>
                {
                    return GetInst().Shape.Location;
                });
            }
        }

        System.Drawing.RectangleF ICyAutoGdeShape.Bounds
        {
            get
            {
                return SafeCallCustom<System.Drawing.RectangleF>(() =>
                {
                    // Reports the shape's EditBounds as the bounds.
                    return GetInst().Shape.EditBounds;
                });
            }
        }

        string ICyAutoGdeShape.ShapeName
        {
            get
            {
                return SafeCallCustom<string>(() =>
                {
                    return GetInst().ShapeName;
                });
            }
        }

        IEnumerable<string> ICyAutoGdeShape.Tags
        {
            get
            {
                return SafeCallCustom<IEnumerable<string>>(() =>
                {
                    // Tags are read from the instance's carton.
                    return GetInst().Carton.ShapeTags;
                });
            }
        }
        #endregion

        #region Private
        
        /// <summary>
        /// This id is the only link to the instance. GetInst and InstName match against it.
        /// </summary>
        readonly int m_undoObjId;
        /// <summary>
        /// Weak, so the wrapper does not keep a closed schematic alive.
        /// </summary>
        readonly WeakReference m_host;

        #endregion
    }
}
