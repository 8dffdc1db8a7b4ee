// Written from its callers (absent from the first commit): the carton that ties a shape on a
// sheet to the model object that owns it, and the crate, a carton that owns itself (a plain shape
// or a sheet connector).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Holds one shape of a model: its name in the model, the sheet and layer it is drawn on, its
    /// visibility expression and tags, the owner that answers for it (a terminal, wire, instance,
    /// or the carton itself) and the undo object that records its changes. The shape's Tag points
    /// back at the carton.
    /// </summary>
    [CyTypeMapper]
    [Guid("5E3A1B7C-2D4F-4A6B-9C8E-1F0A2B3C4D51")]
    [CySerializable(Version = 1)]
    public class CyCarton
    {
        private ICyGdeShape m_gdeShape;
        private string m_shapeName = string.Empty;
        private int m_sheetIndex;
        private GarreTecLayers m_layer = GarreTecLayers.Default;
        private string m_visibilityExpression = string.Empty;
        private CyVector<string> m_shapeTags = new CyVector<string>();
        private ICyS3Owner m_owner;
        private ICyUndoObj m_undoObj;

        [CyNonSerializable]
        private CySsModel m_ssModel;

        protected CyCarton(CyArchiver ar)
        {
        }

        /// <summary>A carton whose owner and undo object are given (an instance for its terminals).</summary>
        public CyCarton(ICyGdeShape shape, ICyS3Owner owner, ICyUndoObj undoObj)
        {
            m_owner = owner;
            m_undoObj = undoObj;
            SetShape(shape);
        }

        /// <summary>A carton that owns itself: it must be an ICyS3Owner.</summary>
        protected CyCarton(ICyGdeShape shape)
        {
            m_owner = this as ICyS3Owner;
            m_undoObj = this as ICyUndoObj;
            SetShape(shape);
        }

        /// <summary>A copy for undo: the shape is cloned, the names and place are kept.</summary>
        protected CyCarton(CyCarton copy)
        {
            m_owner = ReferenceEquals(copy.m_owner, copy) ? this as ICyS3Owner : copy.m_owner;
            m_undoObj = ReferenceEquals(copy.m_undoObj, copy) ? this as ICyUndoObj : copy.m_undoObj;
            m_shapeName = copy.m_shapeName;
            m_sheetIndex = copy.m_sheetIndex;
            m_layer = copy.m_layer;
            m_visibilityExpression = copy.m_visibilityExpression;
            m_shapeTags = new CyVector<string>(copy.m_shapeTags);
            m_ssModel = copy.m_ssModel;
            if (copy.m_gdeShape != null)
            {
                SetShape((ICyGdeShape)copy.m_gdeShape.Shape.Clone());
            }
        }

        /// <summary>A copy for the undo copy of its owner: the shape is cloned, owner and undo object are given.</summary>
        public CyCarton(CyCarton copy, ICyS3Owner owner, ICyUndoObj undoObj) : this(copy)
        {
            m_owner = owner;
            m_undoObj = undoObj;
        }

        private void SetShape(ICyGdeShape shape)
        {
            m_gdeShape = shape;
            if (shape != null && shape.Shape != null)
            {
                shape.Shape.Tag = this;
            }
        }

        [CyOnDeserializationFixupV2]
        private void FixUp(CyInstanceDesc id, CyClassDesc cd)
        {
            SetShape(m_gdeShape);
        }

        public ICyGdeShape GdeShape
        {
            get { return m_gdeShape; }
        }

        public CyShape Shape
        {
            get { return m_gdeShape == null ? null : m_gdeShape.Shape; }
        }

        public string ShapeName
        {
            get { return m_shapeName; }
            set { m_shapeName = value ?? string.Empty; }
        }

        /// <summary>The model the carton is in; null while it is in none.</summary>
        public CySsModel SsModel
        {
            get { return m_ssModel; }
            internal set { m_ssModel = value; }
        }

        public int SheetIndex
        {
            get { return m_sheetIndex; }
            set { m_sheetIndex = value; }
        }

        /// <summary>The sheet the shape is drawn on.</summary>
        public CySheet Sheet
        {
            get { return m_ssModel == null ? null : m_ssModel.SheetMgr[m_sheetIndex]; }
        }

        public GarreTecLayers Layer
        {
            get { return m_layer; }
            set { m_layer = value; }
        }

        /// <summary>The expression that decides whether the shape is shown.</summary>
        public string VisibilityExpression
        {
            get { return m_visibilityExpression; }
            set { m_visibilityExpression = value ?? string.Empty; }
        }

        public CyVector<string> ShapeTags
        {
            get { return m_shapeTags; }
        }

        /// <summary>The tags as one comma-separated string.</summary>
        public string ShapeTagsAsString
        {
            get { return string.Join(",", m_shapeTags.ToArray()); }
            set
            {
                m_shapeTags = new CyVector<string>();
                foreach (string tag in (value ?? string.Empty).Split(','))
                {
                    if (tag.Trim().Length > 0)
                    {
                        m_shapeTags.Add(tag.Trim());
                    }
                }
            }
        }

        public ICyS3Owner Owner
        {
            get { return m_owner; }
        }

        /// <summary>What records the shape's changes for undo: the owner of the shape.</summary>
        public ICyUndoObj UndoObj
        {
            get { return m_undoObj; }
        }

        /// <summary>A copy of the undo object, for the undo history.</summary>
        public ICyUndoObj CopyForUndo()
        {
            return m_undoObj.CopyForUndo();
        }

        /// <summary>
        /// Deletes the shape through the editor that shows it, as one undoable step: a shape whose
        /// delete is treated as a change is changed, any other is taken out of its model.
        /// </summary>
        public static void DeleteShapeFromHost(IDrateZaupporter host, CyShape shape)
        {
            CyCarton carton = shape.Tag as CyCarton;
            if (carton == null)
            {
                return;
            }
            if (shape.IsDeleteTreatedAsModify)
            {
                host.StartingUndoableModify(carton.UndoObj);
                shape.DoDeleteAsModify();
                host.FinishedUndoableModify();
            }
            else
            {
                host.PushRemove(carton.UndoObj);
                carton.DeleteShapeFromHost();
            }
        }

        /// <summary>Takes the shape's owner out of the model it is in.</summary>
        public void DeleteShapeFromHost()
        {
            if (m_ssModel != null)
            {
                m_undoObj.RemoveFromHost(m_ssModel);
            }
        }

        /// <summary>Before a paste copy is stored: leaves out the model it sits in.</summary>
        public void WhackForPaste(CyWhackState state)
        {
            state.Model = m_ssModel;
            m_ssModel = null;
        }

        /// <summary>After the paste copy is stored: puts back what WhackForPaste left out.</summary>
        public void CleanupAfterPaste(CyWhackState state)
        {
            m_ssModel = state.Model;
        }
    }

    /// <summary>What a carton leaves out while it is stored for a paste.</summary>
    public class CyWhackState
    {
        internal CySsModel Model;
    }

    /// <summary>
    /// A carton that is its own owner and undo object: a shape of the model with nothing else
    /// behind it. Undo goes through the model (ICyUndoHost of the crate's type).
    /// </summary>
    [CyTypeMapper]
    [Guid("7A9C2E41-0B3D-4F58-8E6A-2C1D3B4F5A62")]
    [CySerializable(Version = 1)]
    public class CyCrate : CyCarton, ICyS3Owner, ICyPastable, ICyUndoObj
    {
        [CyNonSerializable]
        private int m_undoObjId;

        [CyNonSerializable]
        private ICyUndoHost m_undoHost;

        protected CyCrate(CyArchiver ar) : base(ar)
        {
        }

        public CyCrate(ICyGdeShape shape) : base(shape)
        {
        }

        protected CyCrate(CyCrate copy) : base(copy)
        {
            m_undoObjId = copy.m_undoObjId;
        }

        #region ICyUndoObj
        public int UndoObjId
        {
            get { return m_undoObjId; }
            set { m_undoObjId = value; }
        }

        public ICyUndoHost UndoHost
        {
            get { return m_undoHost; }
            set { m_undoHost = value; }
        }

        public void SetIsModified()
        {
            if (m_undoHost != null)
            {
                m_undoHost.SetIsModified(this);
            }
        }

        public virtual ICyUndoObj UndoInsert(ICyUndoHost host)
        {
            return ((ICyUndoHost<CyCrate>)host).UndoInsert(this);
        }

        public virtual ICyUndoObj UndoRemove(ICyUndoHost host)
        {
            return ((ICyUndoHost<CyCrate>)host).UndoRemove(this);
        }

        public virtual ICyUndoObj UndoModify(ICyUndoHost host)
        {
            return ((ICyUndoHost<CyCrate>)host).UndoModify(this);
        }

        public virtual ICyUndoObj CopyForUndo()
        {
            return new CyCrate(this);
        }

        public virtual void RemoveFromHost(ICyUndoHost host)
        {
            ((CySsModel)host).RemoveCrate(this);
        }
        #endregion

        #region ICyS3Owner
        public virtual void AcceptOwner()
        {
        }

        public virtual void RejectOwner()
        {
        }

        public CyCarton Carton
        {
            get { return this; }
        }

        public virtual void Dispose()
        {
            if (GdeShape != null)
            {
                GdeShape.Dispose();
            }
        }
        #endregion

        #region ICyPastable
        public virtual void SerializeForPaste(CyArchiver ar)
        {
            var state = new CyWhackState();
            WhackForPaste(state);
            ar.Serialize(this);
            CleanupAfterPaste(state);
        }

        /// <summary>Moves the shape by delta, then lets the crate's kind put itself into the target.</summary>
        public virtual CyErr PasteIntoTarget(ICyPasteTarget tgt, PointF delta, CyNameChangeMap nameMap, CyPasteType type)
        {
            if (Shape != null)
            {
                Shape.MoveBy(delta.X, delta.Y);
            }
            return _pasteIntoTarget(tgt, nameMap, type);
        }

        /// <summary>A plain shape takes a free name in the model and joins it.</summary>
        protected virtual CyErr _pasteIntoTarget(ICyPasteTarget tgt, CyNameChangeMap nameMap, CyPasteType type)
        {
            CySsModel model = (CySsModel)tgt;
            if (!model.IsAvailableShapeName(ShapeName))
            {
                string newName = model.GetAvailableShapeName();
                nameMap.Add(CyNamespace.SHAPE, ShapeName, newName);
                ShapeName = newName;
            }
            model.InsertCrate(this);
            return CyErr.OK;
        }

        public virtual bool CanPasteIntoTarget(ICyPasteTarget tgt)
        {
            return tgt is CySsModel;
        }

        public virtual void PastedItemsRenamed(CyNameChangeMap nameMap)
        {
        }

        public virtual CyShape GetTemporaryShape(ICyPasteTarget tgt)
        {
            return Shape;
        }
        #endregion

        #region Sheets (ICyDisableable, for the crates that are)
        public virtual void EnableOnSheet(CySchematic schematic)
        {
        }

        public virtual void DisableOnSheet(CySchematic schematic)
        {
        }

        public virtual CyMergeInfo GetMergeInfo(CySchematic schematic)
        {
            return new CyMergeInfo(CyMergeInfo.InfoType.NONE, "Shape", ShapeName, string.Empty, this as ICyDisableable);
        }

        public virtual void ApplyMergeInfo(string newName)
        {
            ShapeName = newName;
        }

        public int Zorder
        {
            get { return Shape.Zorder; }
            set
            {
                if (!Shape.IsOnCanvas)
                {
                    Shape.pvt_SetZorder(value);
                }
            }
        }
        #endregion

        public void AssertValid()
        {
            System.Diagnostics.Debug.Assert(GdeShape == null || ReferenceEquals(Shape.Tag, this));
        }
    }
}
