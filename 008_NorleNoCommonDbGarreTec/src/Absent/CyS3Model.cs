// Written from its callers (absent from the first commit): the model of the S3 database, the
// base of symbols and schematics, with its shapes (in cartons), sheets, document properties and
// the undo bookkeeping its editors rely on.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>What a paste puts its items into (a model).</summary>
    public interface ICyPasteTarget
    {
    }

    /// <summary>
    /// A document of the S3 database: a component's name, the project it belongs to, its file,
    /// its document properties, its sheets and the cartons of its shapes. It is the undo host of
    /// what it holds: each held undo object gets an id, and an undo swaps the object with that id.
    /// </summary>
    [CyTypeMapper]
    [Guid("9B1E4C27-5A3D-4E6F-8A7B-0C2D1E3F4A73")]
    [CySerializable(Version = 1)]
    public abstract partial class CySsModel : CyUndoObjImpl, ICyUndoHost, ICyUndoHost<CyCrate>, ICyCachedItem, ICyPasteTarget
    {
        public enum CyShapeFormatProperty
        {
            VISIBILITY_EXPR,
            SHAPE_TAGS,
            REQUIRES_CONNECTION,
            IS_BURIED_PIN,
            DEFAULT_VERILOG_VALUE,
        }

        private const string ShapeNamePrefix = "Shape_";

        private string m_compName;
        private CyDocPropSet m_docProps;
        private CyVector<CyCarton> m_cartons = new CyVector<CyCarton>();

        [CyNonSerializable] private ICyComponentManager m_project;
        [CyNonSerializable] private string m_fileName;
        [CyNonSerializable] private bool m_isModified;
        [CyNonSerializable] private Dictionary<int, ICyUndoObj> m_undoObjs;
        [CyNonSerializable] private int m_lastUndoObjId;
        [CyNonSerializable] private CySheetMgr m_sheetMgr;
        [CyNonSerializable] private IDrateZaupporter m_editorSupporter;
        [CyNonSerializable] private int m_annotationEvaluationSuspended;
        [CyNonSerializable] private Dictionary<string, CySignal> m_signals;
        [CyNonSerializable] private CyStsMsgNoticeSet m_noticeSet;

        protected CySsModel(string compName, ICyComponentManager project, string canonicalFileName)
        {
            m_compName = compName;
            m_project = project;
            m_fileName = canonicalFileName;
            m_docProps = new CyDocPropSet();
            InitNonSerializable();
        }

        protected CySsModel(CyArchiver ar) : base(ar)
        {
        }

        protected CySsModel(CySsModel src, ICyCloneHelper helper) : base(src, helper)
        {
            m_compName = src.m_compName;
            m_project = src.m_project;
            m_fileName = src.m_fileName;
            m_docProps = (CyDocPropSet)helper.GetClonedItem(src.m_docProps);
            m_cartons = new CyVector<CyCarton>();
            foreach (CyCarton carton in src.m_cartons)
            {
                m_cartons.Add((CyCarton)helper.GetClonedItem(carton));
            }
            InitNonSerializable();
        }

        private void InitNonSerializable()
        {
            m_signals = new Dictionary<string, CySignal>(StringComparer.OrdinalIgnoreCase);
            m_undoObjs = new Dictionary<int, ICyUndoObj>();
            m_sheetMgr = new CySheetMgr(this);
            m_sheetMgr.Insert(new CySheet("Page 1"));
            foreach (CyCarton carton in m_cartons)
            {
                carton.SsModel = this;
                ICyUndoObj undoObj = carton.UndoObj;
                if (undoObj != null && ReferenceEquals(undoObj, carton))
                {
                    SetUndoObj(undoObj);
                }
            }
        }

        [CyOnDeserializationFixupV2]
        private void FixUpModel(CyInstanceDesc id, CyClassDesc cd)
        {
            if (m_cartons == null)
            {
                m_cartons = new CyVector<CyCarton>();
            }
            if (m_docProps == null)
            {
                m_docProps = new CyDocPropSet();
            }
            InitNonSerializable();
        }

        #region Names, project, file
        public string CompName
        {
            get { return m_compName; }
            set { m_compName = value; }
        }

        public ICyComponentManager Project
        {
            get { return m_project; }
            set { m_project = value; }
        }

        public string FileName
        {
            get { return m_fileName; }
        }

        public virtual void pvt_SetFileName(string filename)
        {
            m_fileName = filename;
        }

        /// <summary>The component selector of the project the model belongs to.</summary>
        public NorleNo.Common.ProjMgmt.Library.DralaZaelector ComponentSelector
        {
            get { return m_project == null ? null : m_project.GetSelector(); }
        }

        /// <summary>The open project whose folder holds the file, or the project of the project file that lists it.</summary>
        protected virtual LanlaToProject FindOwningProject()
        {
            LanlaToPrjFactory factory = LanlaToPrjFactory.GetAppPlugin();
            CyRsltOrErr<LanlaToProject> project = factory == null || CallaLio.GetAppPlugin() == null || FileName == null ? null : factory.GetProjectInstanceFromPath(FileName);
            return project != null && project.IsOk ? project.Value : null;
        }

        public CyDocPropSet DocProps
        {
            get { return m_docProps; }
        }

        /// <summary>The catalog hierarchies the component is shown under (';'-separated).</summary>
        public string DisplayHierarchies { get; protected set; }

        public CySheetMgr SheetMgr
        {
            get { return m_sheetMgr; }
            protected set { m_sheetMgr = value; }
        }

        public virtual IDrateZaupporter EditorSupporter
        {
            get { return m_editorSupporter; }
            set { m_editorSupporter = value; }
        }

        public virtual void SetPreferenceDrivenStyles()
        {
        }
        #endregion

        #region Modified state
        public bool IsModified
        {
            get { return m_isModified; }
        }

        public void SetIsModifiedState(bool isModified)
        {
            m_isModified = isModified;
        }

        public virtual void SetIsModified(ICyUndoObj obj)
        {
            m_isModified = true;
        }
        #endregion

        #region Undo bookkeeping
        /// <summary>Makes this the host of obj, giving it an id when it has none.</summary>
        protected void SetUndoObj(ICyUndoObj obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj.UndoObjId == 0)
            {
                obj.UndoObjId = ++m_lastUndoObjId;
            }
            else if (obj.UndoObjId > m_lastUndoObjId)
            {
                m_lastUndoObjId = obj.UndoObjId;
            }
            obj.UndoHost = this;
            m_undoObjs[obj.UndoObjId] = obj;
        }

        protected void UnsetUndoObj(ICyUndoObj obj)
        {
            ICyUndoObj held;
            if (obj != null && m_undoObjs.TryGetValue(obj.UndoObjId, out held) && ReferenceEquals(held, obj))
            {
                m_undoObjs.Remove(obj.UndoObjId);
            }
            if (obj != null)
            {
                obj.UndoHost = null;
            }
        }

        /// <summary>The live object of that id; null when the model holds none.</summary>
        protected ICyUndoObj GetUndoObj(int undoObjId)
        {
            ICyUndoObj obj;
            return m_undoObjs.TryGetValue(undoObjId, out obj) ? obj : null;
        }

        /// <summary>Undoing an insert: the live object with obj's id, which is to be taken out.</summary>
        protected T UndoInsertPrep<T>(T obj) where T : ICyUndoObj
        {
            ICyUndoObj live = GetUndoObj(obj.UndoObjId);
            return live is T ? (T)live : obj;
        }

        protected void UndoInsertPost(ICyUndoObj obj)
        {
            UnsetUndoObj(obj);
            SetIsModified(obj);
        }

        /// <summary>Undoing a removal: obj comes back under its id.</summary>
        protected void UndoRemovePrep(ICyUndoObj obj)
        {
            SetUndoObj(obj);
        }

        protected void UndoRemovePost(ICyUndoObj obj)
        {
            SetIsModified(obj);
        }

        /// <summary>Undoing a modification: the live object newActive replaces.</summary>
        protected T UndoModifyPrep<T>(T newActive) where T : ICyUndoObj
        {
            ICyUndoObj live = GetUndoObj(newActive.UndoObjId);
            return live is T ? (T)live : newActive;
        }

        protected void UndoModifyPost(ICyUndoObj oldActive, ICyUndoObj newActive)
        {
            UnsetUndoObj(oldActive);
            SetUndoObj(newActive);
            SetIsModified(newActive);
        }

        public override ICyUndoObj UndoInsert(ICyUndoHost host) { return this; }
        public override ICyUndoObj UndoRemove(ICyUndoHost host) { return this; }
        public override ICyUndoObj UndoModify(ICyUndoHost host) { return this; }
        public override ICyUndoObj CopyForUndo() { return this; }
        public override void RemoveFromHost(ICyUndoHost host) { }
        #endregion

        #region Shapes
        /// <summary>Puts a plain shape into the model in a new crate with a free name.</summary>
        public CyCrate InsertShape(ICyGdeShape shape)
        {
            var crate = new CyCrate(shape);
            crate.ShapeName = GetAvailableShapeName();
            InsertCrate(crate);
            return crate;
        }

        public void InsertCrate(CyCrate crate)
        {
            SetUndoObj(crate);
            InsertCommon(crate);
            crate.AcceptOwner();
            SetIsModified(crate);
        }

        public void RemoveCrate(CyCrate crate)
        {
            crate.RejectOwner();
            RemoveCommon(crate);
            UnsetUndoObj(crate);
            SetIsModified(crate);
        }

        /// <summary>Adds the carton to the model and its shape to its sheet's canvas, if any.</summary>
        protected void InsertCommon(CyCarton carton)
        {
            m_cartons.Add(carton);
            carton.SsModel = this;
            CyShape shape = carton.Shape;
            if (shape != null)
            {
                shape.Tag = carton;
                CySheet sheet = carton.Sheet;
                if (sheet != null && sheet.Canvas != null && !shape.IsOnCanvas)
                {
                    sheet.Canvas.Add((int)carton.Layer, shape);
                }
            }
        }

        protected void RemoveCommon(CyCarton carton)
        {
            m_cartons.Remove(carton);
            CyShape shape = carton.Shape;
            if (shape != null && shape.IsOnCanvas)
            {
                shape.Canvas.Remove(shape);
            }
        }

        CyCrate ICyUndoHost<CyCrate>.UndoInsert(CyCrate obj)
        {
            obj = UndoInsertPrep(obj);
            obj.RejectOwner();
            RemoveCommon(obj);
            UndoInsertPost(obj);
            return obj;
        }

        CyCrate ICyUndoHost<CyCrate>.UndoRemove(CyCrate obj)
        {
            UndoRemovePrep(obj);
            InsertCommon(obj);
            obj.AcceptOwner();
            UndoRemovePost(obj);
            return obj;
        }

        CyCrate ICyUndoHost<CyCrate>.UndoModify(CyCrate newActive)
        {
            CyCrate oldActive = UndoModifyPrep(newActive);
            oldActive.RejectOwner();
            RemoveCommon(oldActive);
            UndoModifyPost(oldActive, newActive);
            InsertCommon(newActive);
            newActive.AcceptOwner();
            return oldActive;
        }

        /// <summary>The model's cartons, in the order they were put in.</summary>
        public IEnumerable<CyCarton> Cartons
        {
            get { return m_cartons; }
        }

        /// <summary>The shape of that name; null when there is none.</summary>
        public CyShape GetShape(string shapeName)
        {
            CySheet sheet;
            return GetShape(shapeName, out sheet);
        }

        /// <summary>The shape of that name and the sheet it is drawn on; null when there is none.</summary>
        public CyShape GetShape(string shapeName, out CySheet sheet)
        {
            foreach (CyCarton carton in m_cartons)
            {
                if (string.Equals(carton.ShapeName, shapeName, StringComparison.OrdinalIgnoreCase))
                {
                    sheet = carton.Sheet;
                    return carton.Shape;
                }
            }
            sheet = null;
            return null;
        }

        /// <summary>Every carton, by sheet and then by z-order; with includeAll false only the visible ones.</summary>
        public List<CyCarton> GetAllSortedCartons(bool includeAll)
        {
            var result = new List<CyCarton>();
            var bySheet = GatherCartonsBySheet();
            var sheets = new List<int>(bySheet.Keys);
            sheets.Sort();
            foreach (int sheet in sheets)
            {
                List<CyCarton> cartons = bySheet[sheet];
                var ordered = new List<CyCarton>(cartons);
                ordered.Sort((a, b) => (a.Shape == null ? 0 : a.Shape.Zorder).CompareTo(b.Shape == null ? 0 : b.Shape.Zorder));
                foreach (CyCarton carton in ordered)
                {
                    if (includeAll || carton.Shape == null || carton.Shape.Visible)
                    {
                        result.Add(carton);
                    }
                }
            }
            return result;
        }

        /// <summary>The cartons of the model grouped by the index of their sheet.</summary>
        protected virtual Dictionary<int, List<CyCarton>> GatherCartonsBySheet()
        {
            var result = new Dictionary<int, List<CyCarton>>();
            AddCartonsTo(result, m_cartons);
            return result;
        }

        /// <summary>Adds to result the carton of each item (an ICyS3Owner, or a carton).</summary>
        protected static void AddCartonsTo<T>(Dictionary<int, List<CyCarton>> result, IEnumerable<T> items)
        {
            foreach (T item in items)
            {
                CyCarton carton = item as CyCarton;
                if (carton == null && item is ICyS3Owner)
                {
                    carton = ((ICyS3Owner)item).Carton;
                }
                if (carton == null)
                {
                    continue;
                }
                List<CyCarton> list;
                if (!result.TryGetValue(carton.SheetIndex, out list))
                {
                    list = new List<CyCarton>();
                    result[carton.SheetIndex] = list;
                }
                if (!list.Contains(carton))
                {
                    list.Add(carton);
                }
            }
        }

        /// <summary>Hands each carton's shape to the shifter.</summary>
        protected virtual void GatherShapes(CyShapeShifter ss)
        {
            foreach (CyCarton carton in m_cartons)
            {
                ss.AddShape(carton, carton.GdeShape);
            }
        }

        public bool IsAvailableShapeName(string shapeName)
        {
            foreach (CyCarton carton in GetAllSortedCartons(true))
            {
                if (string.Equals(carton.ShapeName, shapeName, StringComparison.OrdinalIgnoreCase))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>The first free name of the form Shape_N.</summary>
        public string GetAvailableShapeName()
        {
            for (int i = 1; ; i++)
            {
                string name = ShapeNamePrefix + i.ToString(CultureInfo.InvariantCulture);
                if (IsAvailableShapeName(name))
                {
                    return name;
                }
            }
        }

        public virtual bool SupportsShapeFormatProperty(ICyGdeShape shape, CyShapeFormatProperty property)
        {
            return property == CyShapeFormatProperty.VISIBILITY_EXPR || property == CyShapeFormatProperty.SHAPE_TAGS;
        }
        #endregion

        #region Signals
        /// <summary>The segment of the signal of that name, made when the model has none.</summary>
        public CySigSeg GrabSigSeg(string name)
        {
            return GrabSignal(name).pvt_GrabSigSeg(name);
        }

        /// <summary>The signal of that name, made (held by nothing) when the model has none.</summary>
        public CySignal GrabSignal(string name)
        {
            CySignal signal;
            if (!m_signals.TryGetValue(name, out signal))
            {
                signal = new CySignal(name);
                m_signals[name] = signal;
            }
            return signal;
        }

        /// <summary>A name no signal of the model has: Net_1, Net_2, ...</summary>
        public string GetAvailableNetName()
        {
            for (int i = 1; ; i++)
            {
                string name = "Net_" + i.ToString(CultureInfo.InvariantCulture);
                if (!m_signals.ContainsKey(name) && IsAvailableHdlName(name))
                {
                    return name;
                }
            }
        }

        /// <summary>The model's crates (its wires, instances and plain shapes), in the order they were put in.</summary>
        public IEnumerable<CyCrate> Crates
        {
            get { return m_cartons.OfType<CyCrate>(); }
        }

        public IEnumerable<CySignal> Signals
        {
            get { return m_signals.Values; }
        }

        /// <summary>The messages about the model (design errors, missing fonts, ...).</summary>
        public CyStsMsgNoticeSet NoticeSet
        {
            get
            {
                if (m_noticeSet == null)
                {
                    m_noticeSet = new CyStsMsgNoticeSet(CyApp.CurrentMsgMgr);
                }
                return m_noticeSet;
            }
        }

        /// <summary>Writes the name, direction and type of a terminal as attributes of the open element.</summary>
        public static void WriteTerminalAttributes(System.Xml.XmlWriter writer, CyTerminal term)
        {
            writer.WriteAttributeString("name", term.UserGivenName ?? string.Empty);
            writer.WriteAttributeString("direction", CyTerminal.GetTermDirDisplayName(term.Direction));
            writer.WriteAttributeString("type", CyTerminal.GetTermTypeDisplayName(term.TermType));
        }
        #endregion

        #region Names in the HDL namespace
        /// <summary>Whether a terminal may take the (canonical) name.</summary>
        public virtual CyErr IsAvailableTermName(string canonicalName)
        {
            return IsInUseHdlName(canonicalName.ToLowerInvariant());
        }

        /// <summary>A location naming a shape of the model, for messages.</summary>
        public CyDocLoc CreateDocLoc(string shapeName, string readable)
        {
            return new CyDocLoc(m_fileName, "shape", shapeName, readable);
        }

        /// <summary>Whether the name is already used in the model; the base model uses none.</summary>
        public virtual CyErr IsInUseHdlName(string canonicalBaseName)
        {
            return CyErr.OK;
        }

        public bool IsAvailableHdlName(string name)
        {
            return IsInUseHdlName(name.ToLowerInvariant()).IsOK;
        }

        /// <summary>The first free name: baseName followed by 0, 1, 2, ...</summary>
        public string GetAvailableHdlName(string baseName)
        {
            for (int i = 0; ; i++)
            {
                string name = baseName + i.ToString(CultureInfo.InvariantCulture);
                if (IsAvailableHdlName(name))
                {
                    return name;
                }
            }
        }
        #endregion

        #region Annotations
        public bool DoEvaluateAnnotations
        {
            get { return m_annotationEvaluationSuspended == 0; }
        }

        public void SuspendAnnotationEvaluation()
        {
            m_annotationEvaluationSuspended++;
        }

        public void ResumeAnnotationEvaluation()
        {
            if (m_annotationEvaluationSuspended > 0)
            {
                m_annotationEvaluationSuspended--;
            }
            if (m_annotationEvaluationSuspended == 0)
            {
                EvaluateAllAnnotations();
            }
        }

        /// <summary>Evaluates every annotation of the model.</summary>
        public void EvaluateAllAnnotations()
        {
            foreach (CyCarton carton in m_cartons)
            {
                CyAnnotation annotation = carton.Shape as CyAnnotation;
                if (annotation != null)
                {
                    Evaluate(annotation);
                }
            }
        }

        /// <summary>Shows the annotation's text as the model evaluates it; the base model shows it as written.</summary>
        public virtual void Evaluate(CyAnnotation annotation)
        {
            if (DoEvaluateAnnotations)
            {
                annotation.JamDisplayText(Evaluate(annotation.EditText));
            }
        }

        public virtual string Evaluate(string text)
        {
            return text;
        }

        /// <summary>Writes the model's own part of its description file.</summary>
        protected virtual void GenerateSemanticDescriptionFile(System.Xml.XmlWriter writer)
        {
        }

        /// <summary>The document properties the description file holds, with the converter that writes each.</summary>
        protected virtual SortedDictionary<ICyDocProp, System.ComponentModel.TypeConverter> GetSemanticDescriptionFileDocProps()
        {
            var result = new SortedDictionary<ICyDocProp, System.ComponentModel.TypeConverter>(
                Comparer<ICyDocProp>.Create((a, b) => string.CompareOrdinal(a.Name, b.Name)));
            foreach (ICyDocProp prop in m_docProps)
            {
                result[prop] = System.ComponentModel.TypeDescriptor.GetConverter(prop.Value == null ? typeof(string) : prop.Value.GetType());
            }
            return result;
        }

        /// <summary>After loading: binds the model to its file and lets each kind of model fix itself up.</summary>
        public CyErr PostDeserializeFixup(string path, CyInstBindContext bindContext, CyParamSet schDocParams)
        {
            pvt_SetFileName(path);
            if (m_project == null && this is CySymbol)
            {
                // A symbol read from its file belongs to the project that holds the file.
                m_project = FindOwningProject() as ICyComponentManager;
            }
            return PostDeserializeFixup_DoWork(path, bindContext, schDocParams);
        }

        /// <summary>After loading a model cut to the clipboard: bound to its file, with no project context.</summary>
        public CyErr PostDeserializeFixupForCut(string path)
        {
            return PostDeserializeFixup(path, null, null);
        }

        public virtual CyErr PostDeserializeFixup_DoWork(string path, CyInstBindContext bindContext, CyParamSet schDocParams)
        {
            return CyErr.OK;
        }

        protected virtual void UpdateCachedValues(ICyDocProp changedProperty)
        {
        }

        protected virtual void OnDocPropSetSwapped(EventArgs e)
        {
        }
        #endregion

        /// <summary>The ID of the project the model belongs to, which its notices carry; null outside a project.</summary>
        public static Guid? GetProjectId(CySsModel model)
        {
            return model.Project == null || model.Project.Project == null ? (Guid?)null : model.Project.Project.ProjectGuid;
        }

        #region Loading and saving
        /// <summary>Restores a model saved with Save.</summary>
        public static CySsModel Load(string path, out byte[] md5, out bool isReadOnly, out CyErr err)
        {
            md5 = null;
            isReadOnly = false;
            try
            {
                isReadOnly = (System.IO.File.GetAttributes(path) & System.IO.FileAttributes.ReadOnly) != 0;
                byte[] bytes = System.IO.File.ReadAllBytes(path);
                using (var hash = System.Security.Cryptography.MD5.Create())
                {
                    md5 = hash.ComputeHash(bytes);
                }
                using (var stream = new System.IO.MemoryStream(bytes))
                {
                    CySsModel model = CyArchiver.CreateAndDeserialize(stream) as CySsModel;
                    if (model == null)
                    {
                        err = new CyErr("The file '{0}' holds no model.", path);
                        return null;
                    }
                    model.pvt_SetFileName(path);
                    err = CyErr.OK;
                    return model;
                }
            }
            catch (Exception e)
            {
                err = new CyErr("Unable to load '{0}': {1}", path, e.Message);
                return null;
            }
        }

        /// <summary>Restores a model saved with Save and has the loader fix it up (its error, the model kept); null when it does not load.</summary>
        public static CySsModel Load(string path, ICySsModelLoader loader, out CyErr err)
        {
            byte[] md5;
            bool isReadOnly;
            CySsModel model = Load(path, out md5, out isReadOnly, out err);
            if (model != null && loader != null)
            {
                err = loader.PerformFixup(model);
            }
            return model;
        }

        /// <summary>Stores the model in the file (not over an existing one unless overwrite).</summary>
        public virtual bool Save(string path, bool overwrite, out CyErr err)
        {
            if (!overwrite && System.IO.File.Exists(path))
            {
                err = new CyErr("The file '{0}' already exists.", path);
                return false;
            }
            try
            {
                using (var stream = System.IO.File.Create(path))
                {
                    CyArchiver.CreateAndSerialize(stream, this);
                }
                pvt_SetFileName(path);
                m_isModified = false;
                err = CyErr.OK;
                return true;
            }
            catch (Exception e)
            {
                err = new CyErr("Unable to save '{0}': {1}", path, e.Message);
                return false;
            }
        }

        public virtual CySsModelHeader CreateHeader()
        {
            return new CySsModelHeader(this);
        }
        #endregion

        #region ICyCachedItem
        public virtual bool IsUsingProject(ICyComponentManager prj)
        {
            return ReferenceEquals(m_project, prj);
        }

        /// <summary>Lets go of the project, so a cached model keeps no project alive.</summary>
        public virtual void Disentangle()
        {
            m_project = null;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser)
            {
                foreach (CyCarton carton in m_cartons)
                {
                    if (carton.GdeShape != null)
                    {
                        carton.GdeShape.Dispose();
                    }
                }
            }
        }
        #endregion
    }

    /// <summary>What a cache keeps of a model without loading it: its name and file.</summary>
    public class CySsModelHeader : ICyCachedItem
    {
        public CySsModelHeader(CySsModel model)
        {
            CompName = model.CompName;
            FileName = model.FileName;
        }

        public string CompName { get; private set; }
        public string FileName { get; private set; }

        public virtual void Dispose()
        {
        }

        public virtual bool IsUsingProject(ICyComponentManager prj)
        {
            return false;
        }

        public virtual void Disentangle()
        {
        }
    }

    /// <summary>Hands the shapes of a model to whoever gathers them.</summary>
    public class CyShapeShifter
    {
        private readonly List<KeyValuePair<CyCarton, ICyGdeShape>> m_shapes = new List<KeyValuePair<CyCarton, ICyGdeShape>>();

        public void AddShape(CyCarton carton, ICyGdeShape shape)
        {
            m_shapes.Add(new KeyValuePair<CyCarton, ICyGdeShape>(carton, shape));
        }

        public IEnumerable<KeyValuePair<CyCarton, ICyGdeShape>> Shapes
        {
            get { return m_shapes; }
        }
    }

    /// <summary>One sheet (page) of a model, drawn on the canvas its editor gives it.</summary>
    public partial class CySheet
    {
        public CySheet(string name)
        {
            Name = name;
            ZoomScale = "1";
        }

        /// <summary>A sheet being read back by the archiver.</summary>
        protected CySheet(CyArchiver ar)
        {
        }

        /// <summary>A sheet of the manager's model, at the zoom given (its number is its place, given when it is inserted).</summary>
        protected CySheet(CySheetMgr mgr, string name, int number, string zoomScale) : this(name)
        {
            SheetMgr = mgr;
            ZoomScale = zoomScale;
        }

        /// <summary>Whether the user may delete the sheet (a kind of sheet a model needs says no).</summary>
        public virtual bool SupportsBeingDeleted
        {
            get { return true; }
        }

        public virtual bool SupportsBeingRenamed
        {
            get { return true; }
        }

        public string Name { get; set; }

        public static readonly NorleNo.Framework.CyUniqueID AddPageImageId = new NorleNo.Framework.CyUniqueID("CySheet", new Guid("{3F6A1C2B-8D4E-4B7A-9E21-5C0D7F8A6B13}"), "Add page image");
        public static readonly NorleNo.Framework.CyUniqueID RenamePageImageId = new NorleNo.Framework.CyUniqueID("CySheet", new Guid("{3F6A1C2B-8D4E-4B7A-9E21-5C0D7F8A6B13}"), "Rename page image");
        public static readonly NorleNo.Framework.CyUniqueID DeletePageImageId = new NorleNo.Framework.CyUniqueID("CySheet", new Guid("{3F6A1C2B-8D4E-4B7A-9E21-5C0D7F8A6B13}"), "Delete page image");

        /// <summary>The canvas the sheet is shown on; null while no editor shows it.</summary>
        public NorleNoCanvas Canvas { get; set; }

        /// <summary>The page the sheet draws under its shapes (its size and border).</summary>
        public CyGdePageShape PageShape { get; set; }

        /// <summary>The zoom the sheet is shown at: the scale as text, or the zoom-to-page marker.</summary>
        public string ZoomScale { get; set; }

        /// <summary>A disabled sheet takes no part in the design.</summary>
        public bool Disabled { get; set; }

        public CySheetMgr SheetMgr { get; internal set; }

        public void DisableSheet()
        {
            Disabled = true;
            SetModelModified();
        }

        public void EnableSheet()
        {
            Disabled = false;
            SetModelModified();
        }

        private void SetModelModified()
        {
            if (SheetMgr != null && SheetMgr.Model != null)
            {
                SheetMgr.Model.SetIsModifiedState(true);
            }
        }
    }

    /// <summary>The sheets of a model, in order.</summary>
    public class CySheetMgr
    {
        private readonly List<CySheet> m_sheets = new List<CySheet>();

        public CySheetMgr(CySsModel model)
        {
            Model = model;
        }

        public CySsModel Model { get; private set; }

        public void Insert(CySheet sheet)
        {
            sheet.SheetMgr = this;
            m_sheets.Add(sheet);
        }

        public int Count
        {
            get { return m_sheets.Count; }
        }

        /// <summary>The sheet at the index; null when there is none.</summary>
        public CySheet this[int index]
        {
            get { return index >= 0 && index < m_sheets.Count ? m_sheets[index] : null; }
        }

        public IEnumerable<CySheet> Sheets
        {
            get { return m_sheets; }
        }

        /// <summary>The sheet an editor shows: the first unless one was set.</summary>
        public CySheet ActiveSheet
        {
            get { return m_activeSheet != null && m_sheets.Contains(m_activeSheet) ? m_activeSheet : this[0]; }
            set { m_activeSheet = value; }
        }
        private CySheet m_activeSheet;

        /// <summary>Whether the sheets are shown on canvases the model makes (SetupCanvas), for an editor that is no schematic editor.</summary>
        public bool IsUseCanvas { get; private set; }

        /// <summary>The page bounds of the canvases the model makes.</summary>
        public Rectangle CanvasBounds { get; private set; }

        public void SetIsUseCanvas(bool useCanvas, Rectangle bounds)
        {
            IsUseCanvas = useCanvas;
            CanvasBounds = bounds;
        }
    }

    /// <summary>Old name to new name, per namespace, of the items a paste renamed.</summary>
    public class CyNameChangeMap
    {
        private readonly Dictionary<CyNamespace, Dictionary<string, string>> m_map = new Dictionary<CyNamespace, Dictionary<string, string>>();

        public void Add(CyNamespace ns, string oldName, string newName)
        {
            Dictionary<string, string> names;
            if (!m_map.TryGetValue(ns, out names))
            {
                names = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                m_map[ns] = names;
            }
            names[oldName] = newName;
        }

        /// <summary>The name oldName was changed to; oldName when it was not changed.</summary>
        public string Lookup(CyNamespace ns, string oldName)
        {
            Dictionary<string, string> names;
            string newName;
            return m_map.TryGetValue(ns, out names) && names.TryGetValue(oldName, out newName) ? newName : oldName;
        }
    }
}
