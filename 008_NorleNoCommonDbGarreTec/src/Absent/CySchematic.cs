// Written from its callers (absent from the first commit): a schematic, and an instance of a
// component placed on one. An instance finds its component's customizer: the class marked
// [CyCompDevCustomizer] in the namespace named after the component (e.g. LIN_v5_0).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using System.Drawing;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// A schematic: instances, wires, terminals and sheet connectors on its sheets. Its
    /// connectivity is kept as connection nodes: a connectable that changed is a merge candidate,
    /// and MakeConnUpToDate finds again which end points meet.
    /// </summary>
    [CyTypeMapper]
    [Guid("C4E2A6B8-1D3F-4B5A-9E7C-3A2B4C6D8E95")]
    [CySerializable(Version = 1)]
    public partial class CySchematic : CySsModel, ICyUndoHost<CySchematicTerminal>, ICyUndoHost<CySheetConn>,
        ICyUndoHost<CyWire>, ICyUndoHost<CyInst>, ICyInstHost, ICyParamsDocument
    {
        private CyParamSet m_params = new CyParamSet();

        [CyNonSerializable] private readonly object m_invisibleInstAgent = new object();
        [CyNonSerializable] private readonly object m_visExprAgent = new object();

        /// <summary>The schematic's own parameters (its document parameters).</summary>
        public CyParamSet Params
        {
            get { return m_params; }
        }

        CySsModel ICyParamsDocument.SsModel
        {
            get { return this; }
        }

        public ICyParamsDocument ParamEvaluationDocument
        {
            get { return this; }
        }

        /// <summary>What editing an instance's parameters does; set by the editor that shows the schematic.</summary>
        public CyEditInstParams EditInstParamDelegate { get; set; }

        /// <summary>Whether this is an elaborated copy (the inside of an instance).</summary>
        public bool IsElaborated
        {
            get { return m_parentInst != null || m_isElabCopy; }
        }

        public ICyComponentManager ComponentManager
        {
            get { return Project; }
        }

        /// <summary>The agents the schematic's notices about hidden instances and visibility expressions are filed under.</summary>
        public object InvisibleInstAgent
        {
            get { return m_invisibleInstAgent; }
        }

        public object VisExprAgent
        {
            get { return m_visExprAgent; }
        }

        /// <summary>An instance was renamed: the schematic is modified.</summary>
        public void NotifyNameChange(CyInst inst, string newName)
        {
            SetIsModified(inst);
        }

        /// <summary>Where a message about the design's component versions takes the user: the Component Update Tool.</summary>
        public static CyDocLoc CreateDocLocForCut()
        {
            return new CyDocLoc(null, "ComponentUpdateTool", string.Empty, "Component Update Tool");
        }

        public CyDocLoc CreateDocLoc(CyInst inst)
        {
            return CreateDocLoc(inst.ShapeName, "Inst:" + inst.GetUserGivenName());
        }

        public CyDocLoc CreateDocLoc(CyInstTerminal term)
        {
            return CreateDocLoc(term.ShapeName, "InstTerm:" + term.QualifiedName);
        }
        private CyDictionary<string, CySchematicTerminal> m_terminals = new CyDictionary<string, CySchematicTerminal>(StringComparer.OrdinalIgnoreCase);
        private CyVector<CySheetConn> m_sheetConns = new CyVector<CySheetConn>();
        private CyVector<CyInst> m_insts = new CyVector<CyInst>();

        [CyNonSerializable] private CyInst m_parentInst;
        [CyNonSerializable] private List<CyConnNode> m_connNodes;
        [CyNonSerializable] private List<ICyConnectable> m_mergeCandidates;

        public CySchematic(string compName, ICyComponentManager project, string canonicalFileName)
            : base(compName, project, canonicalFileName)
        {
            InitConnectivity();
            // The name and number of the page shown, which the page's text (e.g. its title block) reads.
            DocProps.Add(new CyDocProp<string>("Doc.PageName", "Name of the page shown", string.Empty, true, "Page"));
            DocProps.Add(new CyDocProp<int>("Doc.PageNumber", "Number of the page shown", 1, true, "Page"));
        }

        protected CySchematic(CyArchiver ar) : base(ar)
        {
        }

        protected CySchematic(CySchematic src, ICyCloneHelper helper) : base(src, helper)
        {
            // The instances, terminals and sheet connectors are the copies of the cartons the base copied.
            m_params = (CyParamSet)helper.GetClonedItem(src.m_params);
            m_terminals = (CyDictionary<string, CySchematicTerminal>)helper.GetClonedItem(src.m_terminals);
            m_sheetConns = (CyVector<CySheetConn>)helper.GetClonedItem(src.m_sheetConns);
            m_insts = (CyVector<CyInst>)helper.GetClonedItem(src.m_insts);
            InitConnectivity();
        }

        [CyClonerV2]
        private CySchematic Cloner(ICyCloneHelper helper)
        {
            return new CySchematic(this, helper);
        }

        [CyOnDeserializationFixupV2]
        private void FixUpSchematic(CyInstanceDesc id, CyClassDesc cd)
        {
            InitConnectivity();
            // The connections are not stored: the instances' terminals and the wires join again.
            foreach (CyCarton carton in new List<CyCarton>(Cartons))
            {
                if (carton is CyInst || carton is CyWire)
                {
                    ((CyCrate)carton).AcceptOwner();
                }
            }
            MakeConnUpToDate();
        }

        private void InitConnectivity()
        {
            m_connNodes = new List<CyConnNode>();
            m_mergeCandidates = new List<ICyConnectable>();
        }

        /// <summary>
        /// The symbol of the host's component: the symbol file (.cysym) of the component's name
        /// beside the host's file; null when there is none.
        /// </summary>
        public static CySymbol GetSymbol(ICyInstHost host, CyInstBindContext bindContext)
        {
            if (host == null || string.IsNullOrEmpty(host.FileName))
            {
                return null;
            }
            string path = System.IO.Path.ChangeExtension(host.FileName, ".cysym");
            if (!System.IO.File.Exists(path))
            {
                return null;
            }
            byte[] md5;
            bool isReadOnly;
            CyErr err;
            var symbol = Load(path, out md5, out isReadOnly, out err) as CySymbol;
            if (symbol != null && symbol.Project == null)
            {
                symbol.Project = host.Project;
            }
            return symbol;
        }

        /// <summary>The project's top schematic, read from its file (to look at, not to edit).</summary>
        public static CySchematic GetTopSchematic_READONLY(LanlaToProjectPSoCExe project)
        {
            string path = project.GetBestFitFileForTopComponent(CyComponentRepTypeEnum.SCHEMATIC);
            if (path == null || !System.IO.File.Exists(path))
            {
                return null;
            }
            byte[] md5;
            bool isReadOnly;
            CyErr err;
            return Load(path, out md5, out isReadOnly, out err) as CySchematic;
        }

        /// <summary>The instance this schematic is the inside of (in an elaborated design); null at the top.</summary>
        public CyInst ParentInst
        {
            get { return m_parentInst; }
            set { m_parentInst = value; }
        }

        public IEnumerable<CySchematicTerminal> Terminals
        {
            get { return m_terminals.Values; }
        }

        public IEnumerable<CySheetConn> SheetConns
        {
            get { return m_sheetConns; }
        }

        public IEnumerable<CyInst> Insts
        {
            get { return m_insts; }
        }

        public IEnumerable<CyWire> Wires
        {
            get
            {
                foreach (CyCarton carton in Cartons)
                {
                    if (carton is CyWire)
                    {
                        yield return (CyWire)carton;
                    }
                }
            }
        }

        /// <summary>The instance of that GUID; null when the schematic has none.</summary>
        public CyInst GetInstByGuid(string instGuid)
        {
            return m_insts.Find(inst => inst.InstGuid == instGuid);
        }

        [CyNonSerializable] private string m_substitutedFonts;
        [CyNonSerializable] private string m_replaceFont;
        [CyNonSerializable] private readonly object m_missingFontAgent = new object();

        /// <summary>The fonts of the file this machine lacks, replaced by ReplaceFont; null when none was replaced.</summary>
        public string SubstitutedFonts
        {
            get { return m_substitutedFonts; }
            set { m_substitutedFonts = value; }
        }

        public string ReplaceFont
        {
            get { return m_replaceFont; }
            set { m_replaceFont = value; }
        }

        /// <summary>The agent the missing-font notices are filed under.</summary>
        public object MissingFontAgent
        {
            get { return m_missingFontAgent ?? m_invisibleInstAgent; }
        }

        /// <summary>The connections' dots are found again.</summary>
        public void UpdateSolderDots()
        {
            foreach (CyWire wire in Wires)
            {
                AddMergeCandidate(wire.WireShape);
            }
            MakeConnUpToDate();
        }

        /// <summary>
        /// With the sheet manager set to use canvases: each sheet that has none gets a canvas of the
        /// bounds set, with its page shape and the shapes of its cartons.
        /// </summary>
        public void SetupCanvas()
        {
            if (!SheetMgr.IsUseCanvas)
            {
                return;
            }
            if (SheetMgr.Count == 0)
            {
                SheetMgr.Insert(new CySheet("Page 1"));
            }
            RectangleF bounds = SheetMgr.CanvasBounds;
            foreach (CySheet sheet in SheetMgr.Sheets)
            {
                if (sheet.Canvas != null)
                {
                    continue;
                }
                sheet.Canvas = new NorleNo.Common.GdeGfxlib.NorleNoCanvas(null, 100, bounds, 0);
                if (sheet.PageShape == null)
                {
                    sheet.PageShape = new CyGdePageShape(bounds, bounds);
                }
                sheet.Canvas.Add(sheet.Canvas.BackgroundLayer, sheet.PageShape);
                foreach (CyCarton carton in Cartons)
                {
                    if (ReferenceEquals(carton.Sheet, sheet) && carton.Shape != null && !carton.Shape.IsOnCanvas)
                    {
                        sheet.Canvas.Add((int)carton.Layer, carton.Shape);
                    }
                }
            }
        }

        /// <summary>Each shape of the model takes the preferences' styles again.</summary>
        public void UpdateAllShapesFromPreferences()
        {
            foreach (CyCarton carton in Cartons)
            {
                if (carton.Shape != null)
                {
                    carton.Shape.UpdateFromPreferences();
                }
            }
        }

        /// <summary>After the instances' parameters changed: each instance is evaluated again, and the wires' connections found again.</summary>
        public void MakeAllUpToDate(IDrateZaupporter supporter)
        {
            BindToProject();
            var bindContext = new CyEditorInstBindContext(this);
            foreach (CyInst inst in m_insts)
            {
                inst.EvaluateParams(inst.ActiveParams, bindContext);
            }
            UpdateSolderDots();
        }

        /// <summary>
        /// The schematic's project: one read from a file (or a cache, which keeps it apart from its
        /// project) is joined to the open project that holds the file, and its instances to their
        /// library components' symbols (neither is stored).
        /// </summary>
        public ICyComponentManager BindToProject()
        {
            if (Project == null)
            {
                Project = FindOwningProject() as ICyComponentManager;
            }
            foreach (CyInst inst in m_insts)
            {
                CyComponentMaster master = inst.SharedMaster != null || Project == null ? null : Project.Library.GetComponentMaster(inst.ComponentName, ComponentSelector);
                if (master != null)
                {
                    inst.SharedMaster = CyInst.CreateSymbol(master, Project);
                }
            }
            return Project;
        }

        protected override Dictionary<int, List<CyCarton>> GatherCartonsBySheet()
        {
            Dictionary<int, List<CyCarton>> result = base.GatherCartonsBySheet();
            AddCartonsTo(result, m_terminals.Values);
            AddCartonsTo(result, m_sheetConns);
            AddCartonsTo(result, m_insts);
            return result;
        }

        /// <summary>Terminal and instance names are taken.</summary>
        public override CyErr IsInUseHdlName(string canonicalBaseName)
        {
            foreach (CySchematicTerminal term in m_terminals.Values)
            {
                if (string.Equals(term.BaseName, canonicalBaseName, StringComparison.OrdinalIgnoreCase))
                {
                    return new CyErr("The name '{0}' is already in use by a terminal.", canonicalBaseName);
                }
            }
            return base.IsInUseHdlName(canonicalBaseName);
        }

        /// <summary>Whether a wire may be given the name: well-formed as a net name.</summary>
        public bool IsAssignableWireName(string wireName, out CyErr err)
        {
            return GarreTecName.IsValidNetName(wireName, out err);
        }

        #region Terminals
        public void InsertTerminal(CySchematicTerminal term)
        {
            SetUndoObj(term);
            InsertCommon(term);
            term.AcceptOwner();
            SetIsModified(term);
        }

        public void RemoveTerminal(CySchematicTerminal term)
        {
            term.RejectOwner();
            RemoveCommon(term);
            UnsetUndoObj(term);
            SetIsModified(term);
        }

        internal void InsertCommon(CySchematicTerminal term)
        {
            term.Model = this;
            m_terminals[term.CanonicalName] = term;
            if (term.Carton != null)
            {
                InsertCommon(term.Carton);
                m_cartonsOfOwners.Add(term.Carton);
            }
        }

        internal void RemoveCommon(CySchematicTerminal term)
        {
            m_terminals.Remove(term.CanonicalName);
            if (term.Carton != null)
            {
                RemoveCommon(term.Carton);
                m_cartonsOfOwners.Remove(term.Carton);
            }
        }

        [CyNonSerializable]
        private readonly List<CyCarton> m_cartonsOfOwners = new List<CyCarton>();

        CySchematicTerminal ICyUndoHost<CySchematicTerminal>.UndoInsert(CySchematicTerminal obj)
        {
            obj = UndoInsertPrep(obj);
            obj.RejectOwner();
            RemoveCommon(obj);
            UndoInsertPost(obj);
            return obj;
        }

        CySchematicTerminal ICyUndoHost<CySchematicTerminal>.UndoRemove(CySchematicTerminal obj)
        {
            UndoRemovePrep(obj);
            InsertCommon(obj);
            obj.AcceptOwner();
            UndoRemovePost(obj);
            return obj;
        }

        CySchematicTerminal ICyUndoHost<CySchematicTerminal>.UndoModify(CySchematicTerminal newActive)
        {
            CySchematicTerminal oldActive = UndoModifyPrep(newActive);
            oldActive.RejectOwner();
            RemoveCommon(oldActive);
            UndoModifyPost(oldActive, newActive);
            InsertCommon(newActive);
            newActive.AcceptOwner();
            return oldActive;
        }

        public CyDocLoc CreateDocLoc(CySchematicTerminal term)
        {
            return CreateDocLoc(term.ShapeName, "SchTerm:" + term.BaseName);
        }
        #endregion

        #region Sheet connectors, wires and instances (crates of their own kinds)
        public void InsertSheetConn(CySheetConn conn)
        {
            InsertCrate(conn);
            m_sheetConns.Add(conn);
        }

        public void RemoveSheetConn(CySheetConn conn)
        {
            m_sheetConns.Remove(conn);
            RemoveCrate(conn);
        }

        CySheetConn ICyUndoHost<CySheetConn>.UndoInsert(CySheetConn obj)
        {
            m_sheetConns.Remove(UndoInsertPrep(obj));
            return (CySheetConn)((ICyUndoHost<CyCrate>)this).UndoInsert(obj);
        }

        CySheetConn ICyUndoHost<CySheetConn>.UndoRemove(CySheetConn obj)
        {
            m_sheetConns.Add(obj);
            return (CySheetConn)((ICyUndoHost<CyCrate>)this).UndoRemove(obj);
        }

        CySheetConn ICyUndoHost<CySheetConn>.UndoModify(CySheetConn newActive)
        {
            CySheetConn old = (CySheetConn)((ICyUndoHost<CyCrate>)this).UndoModify(newActive);
            m_sheetConns.Remove(old);
            m_sheetConns.Add(newActive);
            return old;
        }

        CyWire ICyUndoHost<CyWire>.UndoInsert(CyWire obj)
        {
            return (CyWire)((ICyUndoHost<CyCrate>)this).UndoInsert(obj);
        }

        CyWire ICyUndoHost<CyWire>.UndoRemove(CyWire obj)
        {
            return (CyWire)((ICyUndoHost<CyCrate>)this).UndoRemove(obj);
        }

        CyWire ICyUndoHost<CyWire>.UndoModify(CyWire newActive)
        {
            return (CyWire)((ICyUndoHost<CyCrate>)this).UndoModify(newActive);
        }

        /// <summary>Puts the wire into the schematic; the wire put in is returned.</summary>
        public CyWire InsertWire(CyWire wire)
        {
            InsertCrate(wire);
            return wire;
        }

        public CyErr InsertInst(CyInst inst)
        {
            InsertCrate(inst);
            m_insts.Add(inst);
            return CyErr.OK;
        }

        public CyErr RemoveInst(CyInst inst)
        {
            m_insts.Remove(inst);
            RemoveCrate(inst);
            return CyErr.OK;
        }

        CyInst ICyUndoHost<CyInst>.UndoInsert(CyInst obj)
        {
            m_insts.Remove(UndoInsertPrep(obj));
            return (CyInst)((ICyUndoHost<CyCrate>)this).UndoInsert(obj);
        }

        CyInst ICyUndoHost<CyInst>.UndoRemove(CyInst obj)
        {
            m_insts.Add(obj);
            return (CyInst)((ICyUndoHost<CyCrate>)this).UndoRemove(obj);
        }

        CyInst ICyUndoHost<CyInst>.UndoModify(CyInst newActive)
        {
            CyInst old = (CyInst)((ICyUndoHost<CyCrate>)this).UndoModify(newActive);
            m_insts.Remove(old);
            m_insts.Add(newActive);
            return old;
        }
        #endregion

        #region Sheets enabled and disabled
        public void EnableSheetCon(CySheetConn conn)
        {
            conn.Shape.Visible = true;
        }

        public void DisableSheetConn(CySheetConn conn)
        {
            conn.Shape.Visible = false;
        }

        public void EnableSchematicTerm(CySchematicTerminal term)
        {
            if (term.TermShape != null)
            {
                term.TermShape.Visible = true;
            }
        }

        public void DisableSchematicTerm(CySchematicTerminal term)
        {
            if (term.TermShape != null)
            {
                term.TermShape.Visible = false;
            }
        }

        /// <summary>Undoing a sheet's enabling or disabling does the opposite.</summary>
        public void UndoInsert(CySheetUndoInfo info)
        {
            SetSheetDisabled(info.SheetName, info.Operation == CySheetUndoInfo.OperationType.ENABLE);
        }

        public void UndoRemove(CySheetUndoInfo info)
        {
            SetSheetDisabled(info.SheetName, info.Operation == CySheetUndoInfo.OperationType.DISABLE);
        }

        private void SetSheetDisabled(string sheetName, bool disabled)
        {
            foreach (CySheet sheet in SheetMgr.Sheets)
            {
                if (sheet.Name == sheetName)
                {
                    sheet.Disabled = disabled;
                }
            }
        }
        #endregion

        #region Connectivity
        /// <summary>A new node for the connectable, which is dirty until the network is up to date.</summary>
        public CyConnNode GetConnNode(ICyConnectable connectable)
        {
            var node = new CyConnNode(connectable);
            m_connNodes.Add(node);
            return node;
        }

        /// <summary>Takes the node out of its network.</summary>
        public static void PutConnNode(CyConnNode node)
        {
            if (node != null)
            {
                node.pvt_CleanNeighbors();
                node.State = CyConnState.PURGE;
            }
        }

        public void AddMergeCandidate(ICyConnectable connectable)
        {
            if (!m_mergeCandidates.Contains(connectable))
            {
                m_mergeCandidates.Add(connectable);
            }
        }

        public void RemoveMergeCandidate(ICyConnectable connectable)
        {
            m_mergeCandidates.Remove(connectable);
        }

        /// <summary>
        /// Finds again the neighbours of every candidate: two connectables meet when an end point
        /// of one is an end point of the other. Connected end points get their dot.
        /// </summary>
        public void MakeConnUpToDate()
        {
            m_connNodes.RemoveAll(n => n.State == CyConnState.PURGE);
            if (m_mergeCandidates.Count == 0)
            {
                return;
            }
            foreach (ICyConnectable candidate in m_mergeCandidates)
            {
                var node = candidate.pvt_ConnNode as CyConnNode;
                if (node != null)
                {
                    node.pvt_CleanNeighbors();
                }
            }
            foreach (ICyConnectable candidate in m_mergeCandidates)
            {
                var node = candidate.pvt_ConnNode as CyConnNode;
                if (node == null)
                {
                    continue;
                }
                foreach (CyConnNode other in m_connNodes)
                {
                    if (ReferenceEquals(other, node) || !Meet(candidate, other.Connectable))
                    {
                        continue;
                    }
                    if (!node.Neighbors.Contains(other.Connectable))
                    {
                        node.Neighbors.Add(other.Connectable);
                    }
                    if (!other.Neighbors.Contains(candidate))
                    {
                        other.Neighbors.Add(candidate);
                    }
                    // What a candidate now meets (a terminal a new wire ends on) is connected too.
                    other.Connectable.IsConnected = true;
                }
            }
            foreach (ICyConnectable candidate in m_mergeCandidates)
            {
                var node = candidate.pvt_ConnNode as CyConnNode;
                if (node != null)
                {
                    candidate.IsConnected = node.Neighbors.Count > 0;
                    candidate.pvt_CleanConnectInfo();
                }
            }
            m_mergeCandidates.Clear();
        }

        private static bool Meet(ICyConnectable a, ICyConnectable b)
        {
            if (!ReferenceEquals(a.Sheet, b.Sheet))
            {
                return false;
            }
            foreach (PointF p in Ends(b))
            {
                if (Array.IndexOf(Ends(a), p) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>The end points of a connectable: a point (a terminal) has only its first.</summary>
        private static PointF[] Ends(ICyConnectable c)
        {
            return c.ConnType == CyConnType.POINT ? new[] { c.Point1 } : new[] { c.Point1, c.Point2 };
        }
        #endregion
    }

    /// <summary>
    /// The shape that draws an instance of a component on a schematic: the plain symbol (its name
    /// above a header with its component's name, over a body), or the shapes the component's
    /// shape customizer made from it.
    /// </summary>
    [CyTypeMapper]
    [Guid("8E0B6A41-5C27-4F0D-9A3E-2D7C1B9F4E63")]
    [CySerializable(Version = 1)]
    public class CyInstShape : CyGdeCompositeShape, ICyGdeShapeWithToolTip
    {
        /// <summary>The tags a shape customizer finds the plain symbol's parts by (ICySymbolShapeEdit_v2).</summary>
        public const string HeaderTag = "header", TitleTag = "title", BodyTag = "body";

        /// <summary>Where the symbol's origin is on the sheet: it moves with the shape.</summary>
        private PointF m_origin;

        protected CyInstShape(CyArchiver ar) : base(ar)
        {
        }

        public CyInstShape(NorleNo.Common.GdeGfxlib.CyShape[] shapes) : base(shapes)
        {
        }

        protected CyInstShape(CyInstShape src, ICyCloneHelper helper) : base(src, helper)
        {
            m_origin = src.m_origin;
        }

        // The copy constructor copies the sub-shapes; the composite's load fix-up would empty them.
        [CyClonerV2(CallFixup = false)]
        private CyInstShape Cloner(ICyCloneHelper helper)
        {
            return new CyInstShape(this, helper);
        }

        /// <summary>
        /// The shape of a new instance: the plain symbol, its box as high as its component's
        /// terminals need, inputs on the left edge and outputs on the right, their contact points
        /// on the 6-unit grid.
        /// </summary>
        public static CyInstShape Create(string instName, string compName, IEnumerable<CyComponentTerminal> terminals = null)
        {
            var parts = new List<NorleNo.Common.GdeGfxlib.CyShape>();
            float left = 48, right = 48;
            foreach (CyComponentTerminal t in terminals ?? new CyComponentTerminal[0])
            {
                CyTermDir dir = string.Equals(t.Direction, "output", StringComparison.OrdinalIgnoreCase) ? CyTermDir.OUTPUT :
                    string.Equals(t.Direction, "inout", StringComparison.OrdinalIgnoreCase) ? CyTermDir.INOUT : CyTermDir.INPUT;
                CyTermType type = string.Equals(t.Type, "analog", StringComparison.OrdinalIgnoreCase) ? CyTermType.ANALOG : CyTermType.DIGITAL;
                NorleNo.Common.GdeGfxlib.CyStyle labelStyle;
                CyAttachedAnnotation label = CyTermShape.CreateAnnotation(t.Name, out labelStyle);
                label.JamEditText(t.Name);
                float y = dir == CyTermDir.OUTPUT ? (right += 12) : (left += 12);
                parts.Add(new CySymbolTermShape(dir, type, label, dir == CyTermDir.OUTPUT ? 126 : -6, y, true));
            }
            var shape = new CyInstShape(parts.ToArray());
            shape.ReplaceParts(new CySymbolShapeEdit(instName, compName, shape.BoxHeight).Parts);
            return shape;
        }

        /// <summary>The height of the plain symbol's box: room below the names for the terminals of the longer side.</summary>
        public float BoxHeight
        {
            get
            {
                float left = 48, right = 48;
                foreach (CyTermShape term in TermShapes)
                {
                    if (term.Direction == CyTermDir.OUTPUT)
                    {
                        right += 12;
                    }
                    else
                    {
                        left += 12;
                    }
                }
                return Math.Max(left, right) + 12;
            }
        }

        /// <summary>The shape draws the parts, made at the origin, in place of its own; its terminals stay, drawn last.</summary>
        public void ReplaceParts(IEnumerable<NorleNo.Common.GdeGfxlib.CyShape> parts)
        {
            NorleNo.Common.GdeGfxlib.CyShape[] old = Shapes;
            var terms = new List<NorleNo.Common.GdeGfxlib.CyShape>();
            foreach (CyTermShape term in TermShapes)
            {
                terms.Add(term);
            }
            Remove(old);
            foreach (NorleNo.Common.GdeGfxlib.CyShape part in parts)
            {
                part.MoveBy(m_origin.X, m_origin.Y);
                Add(part);
            }
            Add(terms.ToArray());
            SetupStyles(this);
            foreach (NorleNo.Common.GdeGfxlib.CyShape part in old)
            {
                if (!terms.Contains(part))
                {
                    part.Dispose();
                }
            }
        }

        public override void pvt_SingleMoveBy(float deltaX, float deltaY)
        {
            base.pvt_SingleMoveBy(deltaX, deltaY);
            m_origin = new PointF(m_origin.X + deltaX, m_origin.Y + deltaY);
        }

        /// <summary>An instance is placed by its symbol's origin, the box's corner (on the grid, as its terminals are), not by its labels.</summary>
        public override PointF Location
        {
            get { return m_origin; }
        }

        /// <summary>The shapes of the instance's terminals.</summary>
        public IEnumerable<CyTermShape> TermShapes
        {
            get
            {
                foreach (NorleNo.Common.GdeGfxlib.CyShape part in Shapes)
                {
                    if (part is CyTermShape)
                    {
                        yield return (CyTermShape)part;
                    }
                }
            }
        }

        /// <summary>The instance the shape draws.</summary>
        public CyInst Instance
        {
            get { return Tag as CyInst; }
        }

        /// <summary>The state the instance shows: Disabled on a disabled sheet, else none.</summary>
        public string StateText
        {
            get { return Instance != null && CyInst.ShouldRenderDisabled(Instance) ? "Disabled" : string.Empty; }
        }

        /// <summary>Whether the shape shows the tooltip its instance's customizer gives (an editor that gives its own turns it off).</summary>
        public bool UseDefaultToolTip { get; set; } = true;

        /// <summary>The tooltip comes through the instance's customizer.</summary>
        public void UpdateToolTipText()
        {
            CyInst inst = Instance;
            if (UseDefaultToolTip && inst != null && inst.Host != null)
            {
                ToolTipText = inst.GetToolTipText(new CyEditorInstBindContext(inst.Host));
            }
        }

        /// <summary>Each part draws in its own style (black on white for the plain symbol's) whatever the shape's state; the terminals in theirs.</summary>
        public static void SetupStyles(CyInstShape shape)
        {
            var text = new NorleNo.Common.GdeGfxlib.CyStyle(new NorleNo.Common.GdeGfxlib.CyPen(Color.Black, 1f),
                new NorleNo.Common.GdeGfxlib.CySolidBrush(Color.Black));
            foreach (NorleNo.Common.GdeGfxlib.CyShape part in shape.Shapes)
            {
                if (part is CyTermShape)
                {
                    ((CyTermShape)part).SetupStyles();
                    if (((CyTermShape)part).Annotation != null)
                    {
                        ((CyTermShape)part).Annotation.SetAllStyles(text, text, text, text, text, false);
                    }
                    continue;
                }
                var s = part.StyleNormal;
                part.SetAllStyles(s, s, s, s, s, false);
            }
        }
    }

    /// <summary>An instance of a component on a schematic.</summary>
    [CyTypeMapper]
    [Guid("D5F3B7C9-2E4A-4C6B-8F1D-4B3C5D7E9FA6")]
    [CySerializable(Version = 1)]
    public partial class CyInst : CyCrate, ICyRestrictedParamAccess
    {
        private string m_componentName;
        private string m_instGuid = Guid.NewGuid().ToString();

        protected CyInst(CyArchiver ar) : base(ar)
        {
        }

        /// <summary>Whether the instance is drawn disabled: it sits on a disabled sheet.</summary>
        public static bool ShouldRenderDisabled(CyInst inst)
        {
            CySheet sheet = inst.Sheet;
            return sheet != null && sheet.Disabled;
        }

        public CyInst(ICyGdeShape shape, string componentName) : base(shape)
        {
            m_componentName = componentName;
        }

        protected CyInst(CyInst copy) : base(copy)
        {
            m_componentName = copy.m_componentName;
            m_instGuid = copy.m_instGuid;
            m_userGivenName = new GarreTecName(copy.m_userGivenName);
            m_sharedMaster = copy.m_sharedMaster;
            m_activeParams = copy.m_activeParams;
            m_terminals = copy.m_terminals;
        }

        public override ICyUndoObj CopyForUndo()
        {
            return new CyInst(this);
        }

        // An instance is undone as an instance of its schematic, which keeps its list of instances.
        public override ICyUndoObj UndoInsert(ICyUndoHost host)
        {
            return ((ICyUndoHost<CyInst>)host).UndoInsert(this);
        }

        public override ICyUndoObj UndoRemove(ICyUndoHost host)
        {
            return ((ICyUndoHost<CyInst>)host).UndoRemove(this);
        }

        public override ICyUndoObj UndoModify(ICyUndoHost host)
        {
            return ((ICyUndoHost<CyInst>)host).UndoModify(this);
        }

        public override void RemoveFromHost(ICyUndoHost host)
        {
            ((CySchematic)host).RemoveInst(this);
        }

        public string ComponentName
        {
            get { return m_componentName; }
        }

        /// <summary>The component's name as the instance shows it (the analog device picture's blocks: IOBoxS, ...).</summary>
        public string UserCompName
        {
            get { return ComponentName; }
        }

        /// <summary>The instance GUIDs of an instance GUID path, outermost first ("a/b/c").</summary>
        public static string[] SplitInstGuidPath(string instGuidPath)
        {
            return instGuidPath.Split('/');
        }

        /// <summary>
        /// The path a stored instance GUID path names after a copy-paste: a pasted instance keeps its GUID (the copy and
        /// the paste archive carry it; only a pasted schematic terminal takes a new one) and its path is read from the
        /// instances it is inside when asked, so a path stored for it names it still: the path as given.
        /// </summary>
        public static string GetCopyPasteFixedUpInstPath(string instGuidPath)
        {
            return instGuidPath;
        }

        /// <summary>The instance's terminal of the canonical name (e.g. a[3:0]); null when it has none.</summary>
        public CyInstTerminal GetTerminal(string canonicalName)
        {
            return Terminals.FirstOrDefault(t => t.CanonicalName == canonicalName);
        }

        /// <summary>The instance's terminal of the base name; null when it has none.</summary>
        public CyInstTerminal GetTerminalByBaseName(string baseName)
        {
            return Terminals.FirstOrDefault(t => t.BaseName == baseName);
        }

        private GarreTecName m_userGivenName = new GarreTecName();

        [CyNonSerializable]
        private string m_elabName;

        [CyNonSerializable]
        private CySymbol m_sharedMaster;

        private CyParamSet m_activeParams = new CyParamSet();

        /// <summary>Whether the instance may take the name: well-formed and free on its schematic.</summary>
        public CyErr IsAssignableName(string userName, out GarreTecName name)
        {
            CyErr err = IsValidUserName(userName, out name);
            if (err.IsNotOK || Host == null || string.Equals(name.BaseName, m_userGivenName.BaseName, StringComparison.OrdinalIgnoreCase))
            {
                return err;
            }
            return Host.IsInUseHdlName(name.BaseName.ToLowerInvariant());
        }

        /// <summary>The name of the instance, or when it has none, the name its parameters give it (INSTANCE_NAME).</summary>
        public string GetUserGivenName(CyParamSet instParams)
        {
            string name = GetUserGivenName();
            if (name == null && instParams != null && instParams["INSTANCE_NAME"] != null && instParams["INSTANCE_NAME"].Value.IsEvaluated)
            {
                name = instParams["INSTANCE_NAME"].Value.GetValueAsString();
            }
            return name;
        }

        /// <summary>The instance's name with those of the instances it is inside, outermost first (A_B_C).</summary>
        public string HierName
        {
            get
            {
                string name = GetUserGivenName();
                if (m_elabName != null || name == null)
                {
                    return name;
                }
                CyInst parent = Host == null ? null : Host.ParentInst;
                return parent == null ? name : parent.HierName + "_" + name;
            }
        }

        /// <summary>Whether the text is a well-formed instance name.</summary>
        public static CyErr IsValidUserName(string userName, out GarreTecName name)
        {
            name = new GarreTecName(userName);
            return name.Error;
        }

        /// <summary>The instance's name as its user gave it (the hierarchical name while it is elaborated).</summary>
        public string GetUserGivenName()
        {
            return m_elabName ?? m_userGivenName.UserGivenName;
        }

        /// <summary>Names the instance, as it is.</summary>
        public CyErr JamUserGivenName(string name)
        {
            var parsed = new GarreTecName(name);
            if (parsed.Error.IsOK)
            {
                m_userGivenName = parsed;
            }
            return parsed.Error;
        }

        /// <summary>For elaboration: the instance takes the hierarchical name of the path (A_B_C).</summary>
        public void pvt_JamNameForElab(List<string> elabInstNamePath)
        {
            m_elabName = string.Join("_", elabInstNamePath.ToArray());
        }

        /// <summary>The symbol the instance is an instance of.</summary>
        public CySymbol SharedMaster
        {
            get { return m_sharedMaster; }
            set { m_sharedMaster = value; }
        }

        /// <summary>The instance's parameters with their present values.</summary>
        public CyParamSet ActiveParams
        {
            get { return m_activeParams; }
        }

        /// <summary>
        /// Binds an instance to the context its parameters are evaluated in, for as long as the
        /// helper lives; the instance's previous binding comes back when it is disposed.
        /// </summary>
        public class CyInstEvalParamHelper : IDisposable
        {
            private readonly CyInst m_inst;
            private readonly CyInstBindContext m_previous;

            public CyInstEvalParamHelper(CyInst inst, CyInstBindContext bindContext)
            {
                m_inst = inst;
                if (inst != null)
                {
                    m_previous = inst.m_bindContext;
                    inst.m_bindContext = bindContext;
                }
            }

            void IDisposable.Dispose()
            {
                if (m_inst != null)
                {
                    m_inst.m_bindContext = m_previous;
                }
            }
        }

        [CyNonSerializable]
        private CyInstBindContext m_bindContext;

        /// <summary>The context the instance's parameters are being evaluated in; null outside an evaluation.</summary>
        public CyInstBindContext BindContext
        {
            get { return m_bindContext; }
        }

        public string InstGuid
        {
            get { return m_instGuid; }
        }

        /// <summary>The schematic the instance is on.</summary>
        public CySchematic Host
        {
            get { return SsModel as CySchematic; }
        }

        /// <summary>The instance's shape.</summary>
        public new CyInstShape Shape
        {
            get { return (CyInstShape)base.Shape; }
        }

        /// <summary>The symbol of a library component, made from its definition: its parameters (formal: the instance's settings), with their types, defaults and validators; or read from its symbol file.</summary>
        public static CySymbol CreateSymbol(CyComponentMaster master, ICyComponentManager project)
        {
            string symbolFile = master.GetFileName(CyComponentRepTypeEnum.SYMBOL);
            if (string.Equals(System.IO.Path.GetExtension(symbolFile), ".cysym", StringComparison.OrdinalIgnoreCase))
            {
                // A symbol saved by the symbol editor: its parameter definitions are the component's.
                byte[] md5;
                bool isReadOnly;
                CyErr loadErr;
                var saved = CySsModel.Load(symbolFile, out md5, out isReadOnly, out loadErr) as CySymbol;
                if (saved == null)
                {
                    throw new InvalidDataException(string.Format("{0}: {1}", symbolFile, loadErr == null ? "not a symbol" : loadErr.Message));
                }
                saved.Project = project;
                CyErr fixErr = saved.PostDeserializeFixup(symbolFile, new CySymExprEvalBindContext(saved), null);
                if (fixErr.IsNotOk)
                {
                    throw new InvalidDataException(string.Format("{0}: {1}", symbolFile, fixErr.Message));
                }
                return saved;
            }
            var symbol = new CySymbol(master.Name, project, symbolFile);
            symbol.DocProps.Lookup(CySymbol.DefaultInstanceNameKey).Value = master.DefaultInstanceName;
            foreach (CyComponentParam p in master.Params)
            {
                CyParamAttr attr = CyParamAttr.Formal | CyParamAttr.DisplayEvaluated | (p.Visible ? CyParamAttr.Visible : CyParamAttr.None) |
                    (p.ReadOnly ? CyParamAttr.ReadOnly : CyParamAttr.None);
                var validators = new List<CyParamValidator>();
                foreach (Tuple<string, string> v in p.Validators)
                {
                    validators.Add(new CyParamValidator(v.Item1, v.Item2));
                }
                CyErr err = CyParamDef.Create(symbol.ParamDefSet, p.Name, project.AggTypeMgr.GetExprType(p.Type) ?? project.AggTypeMgr.StringType,
                    p.Value, attr, p.Tab, p.Category, p.Description, validators);
                if (err.IsNotOk)
                {
                    throw new InvalidDataException(string.Format("{0}: parameter {1}: {2}", master.Name, p.Name, err.Message));
                }
            }
            return symbol;
        }

        /// <summary>
        /// A new instance of the library component for the host: the symbol's parameters at their
        /// defaults, evaluated, and the first free name with the prefix its customizer gives, else the
        /// component's (LIN_1, LIN_2, ...).
        /// </summary>
        public static CyInst Create(CyComponentMaster master, CySymbol symbol, ICyInstHost host, CyInstBindContext bindContext)
        {
            // The customizer may give the names' prefix, from the new instance's parameters.
            string prefix = Create(master, symbol, master.DefaultInstanceName, bindContext).GetDefaultInstNamePrefix(bindContext) ??
                master.DefaultInstanceName;
            string name = null;
            for (int i = 1; name == null; i++)
            {
                string candidate = prefix + "_" + i;
                bool used = false;
                foreach (CyInst other in host.Insts)
                {
                    used |= string.Equals(other.GetUserGivenName(), candidate, StringComparison.OrdinalIgnoreCase);
                }
                name = used ? null : candidate;
            }
            return Create(master, symbol, name, bindContext);
        }

        /// <summary>
        /// An instance a tool adds to the design as the background elaboration sees it: the newest library component
        /// of that name of the project, named by the parameter INSTANCE_NAME, its id the UUID, the other parameters
        /// set to the values given; its terminals those of its symbol. Null (the error given) when the project's
        /// library lacks the component or a parameter cannot be set.
        /// </summary>
        public static CyInst CreateBgeInjectableInst(CyNameBasedUUID uuid, string componentName, CyElabInstBindContext bindContext,
            Dictionary<string, string> paramValues, out CyErr err)
        {
            CyComponentMaster master = bindContext.Library == null ? null : bindContext.Library.GetComponentMaster(componentName, bindContext.ComponentSelector);
            if (master == null)
            {
                err = new CyErr("The library has no component '{0}'.", componentName);
                return null;
            }
            string name;
            if (!paramValues.TryGetValue("INSTANCE_NAME", out name))
            {
                name = master.DefaultInstanceName;
            }
            CyInst inst = Create(master, CreateSymbol(master, bindContext.ComponentManager), name, bindContext);
            inst.m_instGuid = uuid.ToString();
            err = CyErr.OK;
            foreach (KeyValuePair<string, string> param in paramValues)
            {
                if (param.Key != "INSTANCE_NAME" && (err = inst.SetParamExpr(param.Key, param.Value, bindContext)).IsNotOk)
                {
                    return null;
                }
            }
            inst.AcceptOwner();
            return inst;
        }

        private static CyInst Create(CyComponentMaster master, CySymbol symbol, string name, CyInstBindContext bindContext)
        {
            var inst = new CyInst(CyInstShape.Create(name, master.Name, master.Terminals), master.Name) { SharedMaster = symbol };
            inst.JamUserGivenName(name);
            foreach (CyParamDef def in symbol.ParamDefSet.ParamDefs)
            {
                CyParam.Create(inst.m_activeParams, def);
            }
            inst.EvaluateParams(inst.m_activeParams, bindContext);
            inst.CustomizeShapes(bindContext);
            return inst;
        }

        /// <summary>The count of the instance's parameters.</summary>
        public int ActiveParamCount
        {
            get { return m_activeParams.Count; }
        }

        [CyNonSerializable]
        private List<CyInstTerminal> m_terminals = new List<CyInstTerminal>();

        /// <summary>The terminals of the instance, one for each of its symbol's.</summary>
        public IEnumerable<CyInstTerminal> Terminals
        {
            get { return m_terminals ?? (m_terminals = new List<CyInstTerminal>()); }
        }

        /// <summary>
        /// In its schematic, the instance has a terminal for each terminal shape of its shape (its
        /// own carton on the instance's sheet), which joins the schematic's connectivity.
        /// </summary>
        public override void AcceptOwner()
        {
            m_terminals = new List<CyInstTerminal>();
            CyInstShape shape = GdeShape as CyInstShape;
            foreach (CyTermShape termShape in shape == null ? new CyTermShape[0] : shape.TermShapes)
            {
                var carton = new CyCarton(termShape, this, this) { SsModel = SsModel, SheetIndex = SheetIndex, ShapeName = ShapeName, Layer = Layer };
                string termName = termShape.Annotation == null ? "Terminal_" + m_terminals.Count : termShape.Annotation.EditText;
                CyRsltOrErr<CyInstTerminal> term = CyInstTerminal.Create(this, null, termName, termShape, termShape.Direction, termShape.TermType, null, carton);
                if (term.IsOk)
                {
                    m_terminals.Add(term.Value);
                    term.Value.AcceptOwner();
                }
            }
        }

        /// <summary>Out of its schematic, the instance's terminals leave its connectivity.</summary>
        public override void RejectOwner()
        {
            foreach (CyInstTerminal term in Terminals)
            {
                term.RejectOwner();
            }
            m_terminals = new List<CyInstTerminal>();
        }

        /// <summary>
        /// Evaluates the parameter set as the instance's: its symbol's definitions, the instance's
        /// context chain and its component's validation hook; the parameters in error carry their errors.
        /// </summary>
        public CyErr EvaluateParams(CyParamSet set, CyInstBindContext bindContext)
        {
            CySymbol master = SharedMaster;
            if (master == null)
            {
                return CyErr.OK;
            }
            CyInstCustomizerProvider prv = new CyInstCustomizerProvider();
            GetCustomizerProvider(bindContext, ref prv);
            var local = new CyInstanceLocalChain(this, set, bindContext) { InstCustomizerProvider = prv };
            var formal = new CyInstFormalsWithSymbolChain(this) { InstCustomizerProvider = prv };
            return set.EvaluateParams(local, formal, master.ParamDefSet, this, prv, bindContext);
        }

        /// <summary>
        /// The text of a file of the instance's component (e.g. its DMA capability file) with each `=expr` evaluated
        /// in the instance's context: its parameters as the bind context gives them, and its customizer's functions.
        /// </summary>
        public string TemplateProcessInstanceFile(CyInstBindContext bindContext, string text)
        {
            CyInstCustomizerProvider prv = new CyInstCustomizerProvider();
            GetCustomizerProvider(bindContext, ref prv);
            var local = new CyInstanceLocalChain(this, ActiveParams, bindContext) { InstCustomizerProvider = prv };
            return CyExprEval.Create(new CyExprTypeMgr(string.Empty)).Interpolate(text, local);
        }

        /// <summary>The ID of the project whose design holds the schematic (its instances' notices carry it); null outside a project.</summary>
        public static Guid? GetProjectId(CySchematic host)
        {
            return host == null ? null : CySsModel.GetProjectId(host);
        }

        /// <summary>Sets one parameter's expression and evaluates the parameters again (kept when they evaluate without error).</summary>
        void ICyRestrictedParamAccess.SetParamExprAndRebind(string paramName, string expr)
        {
            SetParamExpr(paramName, expr, null);
        }

        /// <summary>Sets one parameter's expression; the instance keeps it when the parameters evaluate without error.</summary>
        public CyErr SetParamExpr(string paramName, string expr, CyInstBindContext bindContext)
        {
            CyParamDef def = SharedMaster == null ? null : SharedMaster.ParamDefSet[paramName];
            if (def == null || m_activeParams[paramName] == null)
            {
                return new CyErr("The instance '{0}' has no parameter '{1}'.", GetUserGivenName(), paramName);
            }
            CyParamSet set = new CyParamSet();
            foreach (CyParam param in m_activeParams.Params)
            {
                if (param.CanonicalName == paramName)
                {
                    set.Add(new CyParam(def, expr));
                }
                else
                {
                    param.DeepCopy(set);
                }
            }
            return pvt_SetParams(set, bindContext, true);
        }

        /// <summary>The instance takes the parameter set; evaluated first when asked, and not taken when one is in error.</summary>
        public CyErr pvt_SetParams(CyParamSet set, CyInstBindContext bindContext, bool evaluate)
        {
            if (evaluate)
            {
                CyErr err = EvaluateParams(set, bindContext);
                if (err.IsNotOk)
                {
                    return err;
                }
            }
            m_activeParams = set;
            SetIsModified();
            CustomizeShapes(bindContext);
            return CyErr.OK;
        }

        /// <summary>After an edit of the parameters: the schematic is modified and the instance drawn again.</summary>
        public void pvt_CompletedParamEdits()
        {
            SetIsModified();
            Shape.Invalidate();
        }

        /// <summary>
        /// Opens the instance's parameter editor: the customizer's EditParams with the edit object
        /// over the instance, or the host's tabbed editor with the default page where the component
        /// has no customizer of its own. OK gives the instance the edited parameters; onStart and
        /// onEnd run around the edit (the caller's undo session).
        /// </summary>
        public static void LaunchInstParamEditor(CyInst inst, CyInstBindContext bindContext, NorleNo.Framework.NorleNoFramework framework,
            ICyParamEditHook_v1 customizer, System.Windows.Forms.MethodInvoker onStart, System.Windows.Forms.MethodInvoker onEnd)
        {
            if (onStart != null)
            {
                onStart();
            }
            try
            {
                using (CyInstMgr mgr = new CyInstMgr(inst, bindContext))
                {
                    ICyInstEdit_v1 edit = mgr.GetInstEditV1();
                    System.Windows.Forms.DialogResult result;
                    if (customizer != null)
                    {
                        result = customizer.EditParams(edit, mgr.GetTerminalQueryV1(), mgr);
                    }
                    else
                    {
                        ICyTabbedParamEditor editor = edit.CreateTabbedParamEditor();
                        editor.AddDefaultPage("Parameters");
                        result = editor.ShowDialog();
                    }
                    if (result == System.Windows.Forms.DialogResult.OK)
                    {
                        CyErr err = mgr.ApplyEdits();
                        if (err.IsNotOk)
                        {
                            sdb.ParamsNotCommitted(CyApp.CurrentMsgMgr, inst.GetUserGivenName(), err.Message);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                sdb.CustomizerBug(CyApp.CurrentMsgMgr, inst.ComponentName, "ICyParamEditHook_v1.EditParams", e.ToString());
            }
            finally
            {
                if (onEnd != null)
                {
                    onEnd();
                }
            }
        }

        /// <summary>
        /// The instance's datasheet: the file its CY_DATASHEET_FILE parameter names (overridePath),
        /// else the datasheet the component's library folder holds (NAME.pdf beside its definition).
        /// </summary>
        public static CyRsltOrErr<string> GetDataSheetPath(CyInstBindContext bindContext, CyInst inst, out string overridePath)
        {
            CyParam param = inst.ActiveParams[CySymbol.BUILTIN_DATASHEET_FILE];
            overridePath = param != null && param.IsEvaluated && !param.IsInErrorState && !string.IsNullOrEmpty(param.ValueAsString) ? param.ValueAsString : null;
            CyComponentMaster master = bindContext == null || bindContext.Library == null ? null :
                bindContext.Library.GetComponentMaster(inst.ComponentName, bindContext.ComponentSelector);
            string definition = master == null ? null : master.GetFileName(CyComponentRepTypeEnum.SYMBOL);
            string path = definition == null ? null : Path.ChangeExtension(definition, ".pdf");
            if (path == null || !File.Exists(path))
            {
                return new CyRsltOrErr<string>(new CyErr("No datasheet of '{0}' is installed.", inst.ComponentName));
            }
            return new CyRsltOrErr<string>(path);
        }

        /// <summary>The customizer of the instance's component (see the overload by component name).</summary>
        public CyErr GetCustomizerProvider(CyInstBindContext context, ref CyInstCustomizerProvider prv)
        {
            return GetCustomizerProvider(new CyCompName(ComponentName), context, out prv);
        }

        /// <summary>
        /// Finds and makes the customizer of the component: the class marked [CyCompDevCustomizer]
        /// in the namespace the component's name gives, in the loaded assemblies or those beside
        /// this one. A component without one gets a provider that has no customizer.
        /// </summary>
public static CyErr GetCustomizerProvider(CyCompName compName, CyInstBindContext context, out CyInstCustomizerProvider prv)
        {
            prv = new CyInstCustomizerProvider();
            Type type = FindCustomizerType(compName.Name);
            if (type == null)
            {
                return CyErr.OK;
            }
            try
            {
                prv = new CyInstCustomizerProvider(Activator.CreateInstance(type));
                return CyErr.OK;
            }
            catch (Exception e)
            {
                return new CyErr("The customizer of '{0}' could not be made: {1}", compName.Name, e.Message);
            }
        }


        [CyNonSerializable]
        private static readonly Dictionary<string, Type> s_customizerTypes = new Dictionary<string, Type>();

        private static Type FindCustomizerType(string componentName)
        {
            Type found;
            if (!s_customizerTypes.TryGetValue(componentName, out found))
            {
                found = LookUpCustomizerType(componentName);
                s_customizerTypes[componentName] = found;
            }
            return found;
        }

        private static Type LookUpCustomizerType(string componentName)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = FindCustomizerType(assembly, componentName);
                if (type != null)
                {
                    return type;
                }
            }
            string dir = Path.GetDirectoryName(typeof(CyInst).Assembly.Location);
            foreach (string file in Directory.GetFiles(dir, "*.dll"))
            {
                try
                {
                    Assembly assembly = Assembly.LoadFrom(file);
                    Type type = FindCustomizerType(assembly, componentName);
                    if (type != null)
                    {
                        return type;
                    }
                }
                catch (BadImageFormatException)
                {
                }
                catch (FileLoadException)
                {
                }
            }
            return null;
        }

        private static Type FindCustomizerType(Assembly assembly, string componentName)
        {
            Type[] types;
            try
            {
                types = assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException e)
            {
                types = e.Types;
            }
            foreach (Type type in types)
            {
                if (type != null && type.Namespace == componentName &&
                    type.IsDefined(typeof(CyCompDevCustomizerAttribute), false))
                {
                    return type;
                }
            }
            return null;
        }
    }
}
