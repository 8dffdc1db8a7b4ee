// Written from its callers (absent from the first commit): the UDB document's model, which holds the
// datapaths, counters, control and status registers, state machine states and transitions, and
// the design's inputs, outputs and variables, each item on the model's sheet through its carton.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.ProjMgmt;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
    public abstract partial class CySsModel
    {
        /// <summary>The name without its trailing digits: the prefix that a new free name is made from ("Count7_12" gives "Count7_").</summary>
        public static string GetPrefix(string name)
        {
            return (name ?? string.Empty).TrimEnd('0', '1', '2', '3', '4', '5', '6', '7', '8', '9');
        }
    }
}

namespace NorleNo.Common.Db.GarreTec.Udb
{
    /// <summary>The text an enumeration's member shows.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class CyEnumDisplayNameAttribute : Attribute
    {
        public CyEnumDisplayNameAttribute(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; private set; }

        /// <summary>The member's display name, or its own name when it has none.</summary>
        public static string GetDisplayName(Enum value)
        {
            var field = value.GetType().GetField(value.ToString());
            var attr = field == null ? null : (CyEnumDisplayNameAttribute)GetCustomAttribute(field, typeof(CyEnumDisplayNameAttribute));
            return attr == null ? value.ToString() : attr.DisplayName;
        }
    }

    /// <summary>
    /// An item of a UDB document that has a shape on its sheet: the carton of its own shape, its
    /// own undo object, evaluated through the document's model.
    /// </summary>
    public abstract class CalroLiaItem<T> : CyCrate, ICyDocLocCreator where T : CalroLiaItem<T>
    {
        protected CalroLiaItem(CyArchiver ar) : base(ar)
        {
        }

        protected CalroLiaItem(ICyGdeShape shape, CalroLiaModel model) : base(shape)
        {
            SsModel = model;
        }

        protected CalroLiaItem(CalroLiaItem<T> src) : base(src)
        {
        }

        /// <summary>The document's model the item is in.</summary>
        public CalroLiaModel UdbModel
        {
            get { return SsModel as CalroLiaModel; }
        }

        /// <summary>Whether the expression holds a `...` part that the model's parameters fill in.</summary>
        protected static bool InterpolationUsed(string expr)
        {
            return expr != null && expr.IndexOf('`') >= 0;
        }

        /// <summary>The Verilog number the expression gives once its `...` parts are filled in: a zero of width 1 when it gives none.</summary>
        protected CyVerilogInt InterpolateAndCreateInt(string expr)
        {
            string text = UdbModel == null ? expr : UdbModel.Interpolate(expr);
            CyRsltOrErr<CyVerilogInt> rslt = CyVerilogInt.CreateFromVlogLiteral(text);
            return rslt.IsOk ? rslt.Value : new CyVerilogInt(1, 0);
        }

        /// <summary>Where the item is, for the messages of the model's checks.</summary>
        public virtual IEnumerable<CyDocLoc> CreateDocLocs()
        {
            yield return new CyDocLoc(UdbModel == null ? null : UdbModel.FileName, "shape", ShapeName, ShapeName);
        }
    }

    /// <summary>The model of a UDB document.</summary>
    [CyTypeMapper]
    [Guid("6B1F3C2E-8A4D-4E7B-9C1A-2D5E7F9B3A48")]
    [CySerializable(Version = 1)]
    public class CalroLiaModel : CySsModel, ICyHdlNameProvider,
        ICyUndoHost<CalroLiaInput>, ICyUndoHost<CalroLiaOutput>, ICyUndoHost<CalroLiaVariable>
    {
        /// <summary>The style of a shape while it is edited in place.</summary>
        public static readonly CyStyle EditingStlye = new CyStyle(new CyPen(System.Drawing.Color.Black, 1f), new CySolidBrush(System.Drawing.Color.White));

        private CyVector<CalroLiaInput> m_inputs = new CyVector<CalroLiaInput>();
        private CyVector<CalroLiaOutput> m_outputs = new CyVector<CalroLiaOutput>();
        private CyVector<CalroLiaVariable> m_variables = new CyVector<CalroLiaVariable>();

        protected CalroLiaModel(CyArchiver ar) : base(ar)
        {
        }

        public CalroLiaModel(string compName, ICyComponentManager project, string canonicalFileName)
            : base(compName, project, canonicalFileName)
        {
        }

        [CyOnDeserializationFixupV2]
        private void FixUpUdb(CyInstanceDesc id, CyClassDesc cd)
        {
            foreach (CalroLiaInput v in m_inputs) v.UdbModel = this;
            foreach (CalroLiaOutput v in m_outputs) v.UdbModel = this;
            foreach (CalroLiaVariable v in m_variables) v.UdbModel = this;
            foreach (var v in AllVars())
            {
                SetUndoObj(v);
            }
        }

        /// <summary>
        /// Writes the defines of the document's content for the instance's API (the fitter's &lt;instance&gt;_defs.h):
        /// each state machine state's encoding, as &lt;instance&gt;_&lt;machine&gt;_&lt;state&gt;, by machine and state name.
        /// </summary>
        public void GenerateHeaderFileContents(string instName, System.IO.TextWriter writer)
        {
            foreach (CalroLiaFsmState state in FsmStates.OrderBy(s => s.EffectiveMachineName.CanonicalName, StringComparer.Ordinal)
                .ThenBy(s => s.StateName.CanonicalName, StringComparer.Ordinal))
            {
                writer.WriteLine("#define {0}_{1}_{2} ({3}u)", instName, state.EffectiveMachineName.CanonicalName,
                    state.StateName.CanonicalName, state.Encoding.Value);
            }
        }

        /// <summary>Once the document is read: the datapaths' instructions point back at them and their shapes show them.</summary>
        public void PostDeserializeFixup()
        {
            foreach (CalroLiaDatapath dp in Datapaths)
            {
                dp.PostDeserializeFixup();
            }
        }

        private IEnumerable<ICyUndoObj> AllVars()
        {
            foreach (CalroLiaInput v in m_inputs) yield return v;
            foreach (CalroLiaOutput v in m_outputs) yield return v;
            foreach (CalroLiaVariable v in m_variables) yield return v;
        }

        #region Items
        private IEnumerable<T> Items<T>() where T : CyCarton
        {
            var items = new List<T>();
            foreach (CyCarton carton in Cartons)
            {
                if (carton is T)
                {
                    items.Add((T)carton);
                }
            }
            return items;
        }

        public IEnumerable<CalroLiaDatapath> Datapaths { get { return Items<CalroLiaDatapath>(); } }
        /// <summary>The model's items that are instances of library components (datapaths, counters, registers).</summary>
        public IEnumerable<ICalroLiaComponentItem> GetComponentInstances(CyInstBindContext bindContext) { return Items<CyCarton>().OfType<ICalroLiaComponentItem>(); }
        public IEnumerable<CalroLiaCount7> Count7s { get { return Items<CalroLiaCount7>(); } }
        public IEnumerable<CalroLiaControlReg> ControlRegs { get { return Items<CalroLiaControlReg>(); } }
        public IEnumerable<CalroLiaStatusReg> StatusRegs { get { return Items<CalroLiaStatusReg>(); } }
        public IEnumerable<CalroLiaStatusIntReg> StatusIntRegs { get { return Items<CalroLiaStatusIntReg>(); } }
        public IEnumerable<CalroLiaFsmState> FsmStates { get { return Items<CalroLiaFsmState>(); } }
        public IEnumerable<CalroLiaFsmTransition> FsmTransitions { get { return Items<CalroLiaFsmTransition>(); } }
        public IEnumerable<CalroLiaInput> Inputs { get { return m_inputs; } }
        public IEnumerable<CalroLiaOutput> Outputs { get { return m_outputs; } }
        public IEnumerable<CalroLiaVariable> Variables { get { return m_variables; } }

        /// <summary>Puts the item in the model (once) with its shape on its sheet.</summary>
        private void Add(CyCrate item)
        {
            if (!ReferenceEquals(item.SsModel, this) || !new List<CyCarton>(Cartons).Contains(item))
            {
                if (string.IsNullOrEmpty(item.ShapeName) || !IsAvailableShapeName(item.ShapeName))
                {
                    item.ShapeName = GetAvailableShapeName();
                }
                InsertCrate(item);
            }
        }

        public void AddDatapath(CalroLiaDatapath item) { Add(item); }
        public void AddCount7(CalroLiaCount7 item) { Add(item); }
        public void AddControlReg(CalroLiaControlReg item) { Add(item); }
        public void AddStatusReg(CalroLiaStatusReg item) { Add(item); }
        public void AddStatusIntReg(CalroLiaStatusIntReg item) { Add(item); }
        public void AddFsmState(CalroLiaFsmState item) { Add(item); }
        public void AddFsmTransition(CalroLiaFsmTransition item) { Add(item); }
        public void RemoveDatapath(CalroLiaDatapath item) { RemoveCrate(item); }
        public void RemoveCount7(CalroLiaCount7 item) { RemoveCrate(item); }
        public void RemoveControlReg(CalroLiaControlReg item) { RemoveCrate(item); }
        public void RemoveStatusReg(CalroLiaStatusReg item) { RemoveCrate(item); }
        public void RemoveStatusIntReg(CalroLiaStatusIntReg item) { RemoveCrate(item); }
        public void RemoveFsmState(CalroLiaFsmState item) { RemoveCrate(item); }
        public void RemoveFsmTransition(CalroLiaFsmTransition item) { RemoveCrate(item); }

        public CalroLiaFsmState GetStateByUniqueId(string uniqueId)
        {
            foreach (CalroLiaFsmState state in FsmStates)
            {
                if (state.UniqueId == uniqueId) return state;
            }
            return null;
        }

        public CalroLiaFsmTransition GetTransitionByUniqueId(string uniqueId)
        {
            foreach (CalroLiaFsmTransition trans in FsmTransitions)
            {
                if (trans.UniqueId == uniqueId) return trans;
            }
            return null;
        }
        #endregion

        #region Inputs, outputs and variables (undoable by their place in their list)
        public void AddInput(CalroLiaInput v) { AddVar(m_inputs, v); }
        public void AddOutput(CalroLiaOutput v) { AddVar(m_outputs, v); }
        public void AddVariable(CalroLiaVariable v) { AddVar(m_variables, v); }
        public void RemoveInput(CalroLiaInput v) { RemoveVar(m_inputs, v); }
        public void RemoveOutput(CalroLiaOutput v) { RemoveVar(m_outputs, v); }
        public void RemoveVariable(CalroLiaVariable v) { RemoveVar(m_variables, v); }

        public int GetIndex(CalroLiaInput v) { return m_inputs.IndexOf(v); }
        public int GetIndex(CalroLiaOutput v) { return m_outputs.IndexOf(v); }
        public int GetIndex(CalroLiaVariable v) { return m_variables.IndexOf(v); }

        private void AddVar<T>(CyVector<T> list, T v) where T : CalroLiaInOutVar<T>
        {
            v.UdbModel = this;
            SetUndoObj(v);
            list.Add(v);
            SetIsModified(v);
        }

        private void RemoveVar<T>(CyVector<T> list, T v) where T : CalroLiaInOutVar<T>
        {
            list.Remove(v);
            UnsetUndoObj(v);
            SetIsModified(v);
        }

        private static void Put<T>(CyVector<T> list, T v) where T : CalroLiaInOutVar<T>
        {
            int index = ((ICalroLiaInOutVarUndoHelper)v).IndexForUndoRedo;
            list.Insert(index < 0 || index > list.Count ? list.Count : index, v);
        }

        private T UndoInsertVar<T>(CyVector<T> list, T v) where T : CalroLiaInOutVar<T>
        {
            v = UndoInsertPrep(v);
            list.Remove(v);
            UndoInsertPost(v);
            return v;
        }

        private T UndoRemoveVar<T>(CyVector<T> list, T v) where T : CalroLiaInOutVar<T>
        {
            UndoRemovePrep(v);
            v.UdbModel = this;
            Put(list, v);
            UndoRemovePost(v);
            return v;
        }

        private T UndoModifyVar<T>(CyVector<T> list, T v) where T : CalroLiaInOutVar<T>
        {
            T old = UndoModifyPrep(v);
            list.Remove(old);
            UndoModifyPost(old, v);
            v.UdbModel = this;
            Put(list, v);
            return old;
        }

        CalroLiaInput ICyUndoHost<CalroLiaInput>.UndoInsert(CalroLiaInput v) { return UndoInsertVar(m_inputs, v); }
        CalroLiaInput ICyUndoHost<CalroLiaInput>.UndoRemove(CalroLiaInput v) { return UndoRemoveVar(m_inputs, v); }
        CalroLiaInput ICyUndoHost<CalroLiaInput>.UndoModify(CalroLiaInput v) { return UndoModifyVar(m_inputs, v); }
        CalroLiaOutput ICyUndoHost<CalroLiaOutput>.UndoInsert(CalroLiaOutput v) { return UndoInsertVar(m_outputs, v); }
        CalroLiaOutput ICyUndoHost<CalroLiaOutput>.UndoRemove(CalroLiaOutput v) { return UndoRemoveVar(m_outputs, v); }
        CalroLiaOutput ICyUndoHost<CalroLiaOutput>.UndoModify(CalroLiaOutput v) { return UndoModifyVar(m_outputs, v); }
        CalroLiaVariable ICyUndoHost<CalroLiaVariable>.UndoInsert(CalroLiaVariable v) { return UndoInsertVar(m_variables, v); }
        CalroLiaVariable ICyUndoHost<CalroLiaVariable>.UndoRemove(CalroLiaVariable v) { return UndoRemoveVar(m_variables, v); }
        CalroLiaVariable ICyUndoHost<CalroLiaVariable>.UndoModify(CalroLiaVariable v) { return UndoModifyVar(m_variables, v); }
        #endregion

        #region HDL names
        /// <summary>Every HDL name the model's items and signals hold.</summary>
        private IEnumerable<string> HdlNames()
        {
            foreach (CyCarton carton in Cartons)
            {
                var named = carton as ICalroLiaNamedEntity;
                if (named != null)
                {
                    foreach (CalroLiaHdlName name in named.GetHdlNames())
                    {
                        yield return name.Name.BaseName;
                    }
                }
            }
            foreach (var v in AllVars())
            {
                foreach (CalroLiaHdlName name in ((ICalroLiaNamedEntity)v).GetHdlNames())
                {
                    yield return name.Name.BaseName;
                }
            }
        }

        public CyErr IsInUseHdlName(string canonicalBaseName)
        {
            foreach (string name in HdlNames())
            {
                if (string.Equals(name, canonicalBaseName, StringComparison.OrdinalIgnoreCase))
                {
                    return new CyErr("The name '{0}' is already in use.", canonicalBaseName);
                }
            }
            return CyErr.Ok;
        }

        public bool IsAvailableHdlName(string baseName)
        {
            CyErr err;
            return IsAvailableHdlName(baseName, out err);
        }

        public bool IsAvailableHdlName(string baseName, out CyErr err)
        {
            err = IsInUseHdlName(baseName);
            return err.IsOk;
        }

        public string GetAvailableHdlName(string prefix)
        {
            return GetAvailableHdlName(this, prefix, 1);
        }

        public string GetAvailableHdlName(string prefix, int first)
        {
            return GetAvailableHdlName(this, prefix, first);
        }

        public string GetAvailableHdlName(ICyHdlNameProvider names, string prefix)
        {
            return GetAvailableHdlName(names, prefix, 1);
        }

        /// <summary>The prefix with the first number from first on that gives a name not in use.</summary>
        public static string GetAvailableHdlName(ICyHdlNameProvider names, string prefix, int first)
        {
            for (int i = first; ; i++)
            {
                string name = prefix + i;
                if (names.IsInUseHdlName(name).IsOk)
                {
                    return name;
                }
            }
        }
        #endregion

        /// <summary>The name of the component of that type in the project's library (the type is its name).</summary>
        public string GetLatestComponentName(string componentType)
        {
            return componentType;
        }

        /// <summary>The context the `...` parts of the model's expressions are evaluated in: none outside a component.</summary>
        public ICyExprContext EvalContext
        {
            get { return null; }
        }

        /// <summary>The text an ALU source shows.</summary>
        public static string GetDisplayString(Enum value)
        {
            return CyEnumDisplayNameAttribute.GetDisplayName(value);
        }

        /// <summary>Where an input, output or variable is, for the messages of the model's checks.</summary>
        public IEnumerable<CyDocLoc> CreateDocLocs<T>(CalroLiaInOutVar<T> v) where T : CalroLiaInOutVar<T>, ICyUndoObj
        {
            yield return new CyDocLoc(FileName, typeof(T).Name, v.Name.BaseName, v.Name.BaseName);
        }

        /// <summary>The text with its `...` parts filled in from the model's context; as it is when there is none.</summary>
        public string Interpolate(string text)
        {
            CyRsltOrErr<string> rslt = CalroLiaExpr.Interpolate(text, this);
            return rslt.IsOk ? rslt.Value : text;
        }
    }
}
