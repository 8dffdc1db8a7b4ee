/*
 * Provides a base class and three concrete kinds (input, output, variable) for named signals held
 * by a model, each with a net name and an expression string. The self-referencing type parameter
 * lets the undo methods pass the concrete type to an ICyUndoHost<T>. Each subclass's CopyForUndo
 * builds a copy whose constructor records the source's index in the model through PrepForUndo;
 * that index is exposed through IndexForUndoRedo. ValidateNewName and CreateLegalHdlNames check
 * names against, and if needed take new ones from, the model's available HDL names. RemoveFromHost
 * expects the host to be the CalroLiaModel.
 */
using NorleNo.Common.Base;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    /// <summary>
    /// T must be the concrete subclass itself, so "this as T" in the undo methods always yields a
    /// non-null reference.
    /// </summary>
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("d35ee70d-9a32-4229-a88b-26735dbafa8d")]
    public abstract class CalroLiaInOutVar<T>
        : CyUndoObjImpl,
        ICalroLiaNamedExpr,
        ICalroLiaNamedEntity,
        ICalroLiaInOutVarUndoHelper
        where T : CalroLiaInOutVar<T>, ICyUndoObj
    {
        protected CalroLiaModel m_model;
        
        private GarreTecName m_name;
        private string m_expression;

        /// <summary>
        /// Starts at -1 for newly built objects; undo copies hold their owner-list index instead.
        /// It is excluded from serialization.
        /// </summary>
        [CyNonSerializable]
        private int m_undoIndex;

        /// <summary>
        /// Delegates to the model, passing this as the concrete type, so a model must be attached.
        /// </summary>
        public IEnumerable<CyDocLoc> CreateDocLocs()
        {
            return UdbModel.CreateDocLocs<T>(this);
        }

        protected CalroLiaInOutVar(CyArchiver ar)
            : base(ar)
        { }

        protected CalroLiaInOutVar(CalroLiaInOutVar<T> src)
            :base(src)
        {
            m_name = src.m_name;
            m_expression = src.m_expression;
            m_undoIndex = src.m_undoIndex;
        }

        /// <summary>
        /// Names given here are always wrapped as NETNAME names.
        /// </summary>
        protected CalroLiaInOutVar(CalroLiaModel model, string name, string expression)
        {
            m_model = model;
            m_name = new GarreTecName(name, GarreTecNameType.NETNAME);
            m_expression = expression;
            m_undoIndex = -1;
        }

        internal CalroLiaModel UdbModel
        {
            get { return m_model; }
            set
            {
                if (m_model != value)
                {
                    m_model = value;
                }
            }
        }

        protected abstract string DefaultHdlName
        {
            get;
        }

        public GarreTecName Name
        {
            get
            {
                return m_name;
            }
        }

        public void SetName(string name)
        {
            m_name = new GarreTecName(name, GarreTecNameType.NETNAME);
        }

        public virtual CalroLiaSignalType SignalType
        {
            get { return CalroLiaSignalType.WIRE; }
        }

        public string Expression
        {
            get
            {
                return m_expression;
            }
            set
            {
                m_expression = value;
            }
        }

        public abstract CalroLiaNameSrc Src
        {
            get;
        }

        /// <summary>
        /// The host must implement ICyUndoHost&lt;T&gt; for the same concrete type; the insert,
        /// remove and modify methods below all share this cast.
        /// </summary>
        public override ICyUndoObj UndoInsert(ICyUndoHost host)
        {
            ICyUndoHost<T> udbHost = host as ICyUndoHost<T>;
            return udbHost.UndoInsert(this as T);
        }

        public override ICyUndoObj UndoRemove(ICyUndoHost host)
        {
            ICyUndoHost<T> udbHost = host as ICyUndoHost<T>;
            CalroLiaInOutVar<T> res = (CalroLiaInOutVar<T>)udbHost.UndoRemove(this as T);
            return res;
        }

        public override ICyUndoObj UndoModify(ICyUndoHost host)
        {
            ICyUndoHost<T> udbHost = host as ICyUndoHost<T>;
            CalroLiaInOutVar<T> res = (CalroLiaInOutVar<T>)udbHost.UndoModify(this as T);
            return res;
        }

        /// <summary>
        /// Each concrete subclass overrides this to return a copy-constructed object.
        /// </summary>
        public override ICyUndoObj CopyForUndo()
        {
            return null;
        }

        /// <summary>
        /// IndexOf gives -1 when this object is not in the list.
        /// </summary>
        internal void PrepForUndo(System.Collections.IList owner)
        {
            m_undoIndex = owner.IndexOf(this as T);
        }

        protected void PrepForUndo(int undoIndex)
        {
            m_undoIndex = undoIndex;
        }


        /// <summary>
        /// Renaming to the current base name, even in different case (e.g. "in_1" to "IN_1"), skips
        /// the model availability check. A null model skips it too. Otherwise the error from the
        /// user-name check or from the model is returned.
        /// </summary>
        internal static CyErr ValidateNewName(string newName, CalroLiaInOutVar<T> curVar, CalroLiaModel model)
        {
            GarreTecName newName2;
            CyErr err = CyTerminal.IsValidUserName(newName, out newName2);
            bool originalName = curVar != null
                && curVar.Name.BaseName.Equals(newName2.BaseName, StringComparison.InvariantCultureIgnoreCase);
            if (err.IsOK && !originalName && model != null)
            {
                model.IsAvailableHdlName(newName2.BaseName, out err);
            }
            return err;
        }

        /// <summary>
        /// An empty name is first replaced by the subclass default, such as "in_1". If the model
        /// reports the name as unavailable, the model generates a free one from the prefix that
        /// CySsModel.GetPrefix extracts from the base name.
        /// </summary>
        void ICalroLiaNamedEntity.CreateLegalHdlNames(CalroLiaModel model)
        {
            if (string.IsNullOrEmpty(Name.CanonicalName))
            {
                SetName(DefaultHdlName);
            }
            if (!model.IsAvailableHdlName(Name.BaseName))
            {
                SetName(model.GetAvailableHdlName(CySsModel.GetPrefix(Name.BaseName)));
            }
        }

        /// <summary>
        /// Each variable contributes exactly one name, always usable in expressions.
        /// </summary>
        IEnumerable<CalroLiaHdlName> ICalroLiaNamedEntity.GetHdlNames()
        {
            yield return new CalroLiaHdlName(Name, Src, true);
        }

        /// <summary>
        /// Always reported as selected.
        /// </summary>
        bool ICalroLiaNamedEntity.IsSelected
        {
            get { return true; }
        }

        int ICalroLiaInOutVarUndoHelper.IndexForUndoRedo
        {
            get { return m_undoIndex; }
        }
    }

    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("DB4920CF-82B7-4390-870E-722316169AF4")]
    public class CalroLiaInput
        : CalroLiaInOutVar<CalroLiaInput>
    {
        /// <summary>
        /// Set only by the constructors; the archiver constructor leaves it false.
        /// </summary>
        private readonly bool m_isReadOnly;
        public CalroLiaInput(CyArchiver ar)
            : base(ar)
        { }
        /// <summary>
        /// Needs src attached to a model, because the constructor asks that model for src's index.
        /// </summary>
        public CalroLiaInput(CalroLiaInput src)
            : base (src)
        {
            m_isReadOnly = src.m_isReadOnly;
            PrepForUndo(src.UdbModel.GetIndex(src));
        }
        public CalroLiaInput(CalroLiaModel model, string name)
            :this(model,name,false)
        { }

        /// <summary>
        /// Inputs always start with an empty expression.
        /// </summary>
        public CalroLiaInput(CalroLiaModel model, string name, bool isReadOnly)
            : base(model, name, string.Empty)
        {
            m_isReadOnly = isReadOnly;
        }

        protected override string DefaultHdlName
        {
            get { return "in_1"; }
        }

        public override CalroLiaNameSrc Src
        {
            get { return CalroLiaNameSrc.Input; }
        }

        /// <summary>
        /// The host is cast to CalroLiaModel, which removes the input from its own collection.
        /// </summary>
        public override void RemoveFromHost(ICyUndoHost host)
        {
            CalroLiaModel model = host as CalroLiaModel;
            model.RemoveInput(this);
        }

        public override ICyUndoObj CopyForUndo()
        {
            return new CalroLiaInput(this);
        }

        public bool IsReadOnly
        {
            get
            {
                return m_isReadOnly;
            }
        }
    }

    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("5860510D-3FB4-460b-BFFB-24A4053FC6D1")]
    public class CalroLiaOutput
        : CalroLiaInOutVar<CalroLiaOutput>
    {
        protected CalroLiaOutput(CyArchiver ar)
            : base(ar)
        { }
        /// <summary>
        /// Needs src attached to a model for the undo index lookup.
        /// </summary>
        public CalroLiaOutput(CalroLiaOutput src)
            : base(src)
        {
            PrepForUndo(src.UdbModel.GetIndex(src));
        }
        public CalroLiaOutput(CalroLiaModel model, string name, string expression)
            : base(model, name, expression)
        { }

        /// <summary>
        /// The host is cast to CalroLiaModel, which removes the output.
        /// </summary>
        public override void RemoveFromHost(ICyUndoHost host)
        {
            CalroLiaModel model = host as CalroLiaModel;
            model.RemoveOutput(this);
        }

        protected override string DefaultHdlName
        {
            get { return "out_1"; }
        }

        public override CalroLiaNameSrc Src
        {
            get { return CalroLiaNameSrc.Output; }
        }

        public override ICyUndoObj CopyForUndo()
        {
            return new CalroLiaOutput(this);
        }
    }

    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("D888FF3F-0C5C-4cdf-8851-3BC190019250")]
    public class CalroLiaVariable
        : CalroLiaInOutVar<CalroLiaVariable>
    {
        #region members

        private CalroLiaVariableType m_type;

        #endregion members

        protected CalroLiaVariable(CyArchiver ar)
            : base(ar)
        { }

        /// <summary>
        /// Needs src attached to a model for the undo index lookup.
        /// </summary>
        public CalroLiaVariable(CalroLiaVariable src)
            : base(src)
        {
            PrepForUndo(src.UdbModel.GetIndex(src));
            m_type = src.m_type;
        }
        public CalroLiaVariable(CalroLiaModel model, string name, string expression, CalroLiaVariableType type)
            : base(model, name, expression)
        {
            m_type = type;
        }

        #region Verilog Specific

        /// <summary>
        /// The host is cast to CalroLiaModel, which removes the variable.
        /// </summary>
        public override void RemoveFromHost(ICyUndoHost host)
        {
            CalroLiaModel model = host as CalroLiaModel;
            model.RemoveVariable(this);
        }

        public CalroLiaVariableType Type
        {
            get
            {
                return m_type;
            }
            set
            {
                m_type = value;
            }
        }

        /// <summary>
        /// Combinatorial variables are declared as wires; every other type is declared as a reg.
        /// </summary>
        public override CalroLiaSignalType SignalType
        {
            get
            {
                return Type == CalroLiaVariableType.Combinatorial ? CalroLiaSignalType.WIRE : CalroLiaSignalType.REG;
            }
        }

        protected override string DefaultHdlName
        {
            get { return "var_1"; }
        }

        public override CalroLiaNameSrc Src
        {
            get { return CalroLiaNameSrc.Variable; }
        }

        public override ICyUndoObj CopyForUndo()
        {
            return new CalroLiaVariable(this);
        }

        #endregion Verilog Specific
    }
}
