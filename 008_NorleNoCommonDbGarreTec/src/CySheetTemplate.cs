/*
 * The sheet template model keeps its geometry, display name and file names in one data object,
 * m_data, and undo swaps that object out whole. The constructor builds the data, marks the model
 * modified, registers an undo proxy with a new sheet manager, adds the display-name document
 * property and then sets the file name, which writes the current DisplayName into that property.
 * Edits to the property flow back into m_data through UpdateCachedValues unless
 * m_internallySettingDocPropValue marks the write as internal. The file also declares small
 * sheet-size, sheet undo-info and merge-info types.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt;
using System.ComponentModel;
using System.IO;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Serialized at version 2; DeserializationFixup adds the display-name document property to
    /// archives read at version 1.
    /// </summary>
    [CySerializable(Version = 2), Guid("F57DC232-6CFF-4fab-B4D9-D7087451BAF9"),CyTypeMapper()]
    public class CySheetTemplate : CySsModel, ICyUndoHost<CySheetTemplateData>, ICyCloneable<CySheetTemplate>
    {
        public static string Extension { get { return ".cysheet"; } }

        public PointF SheetLocation { get { return m_data.Location.PointF; } }
        public SizeF SheetSize { get { return m_data.SheetSize.Size; } }
        public CySheetSize.Units Units { get { return m_data.SheetSize.SizeUnits; } }
        public RectangleF DrawingBounds { get { return m_data.DrawingBounds.RectangleF; } }
        public string ShortFilename { get { return m_data.ShortFilename; } set { m_data.ShortFilename = value; } }
        public string CanonicalFilename { get { return m_data.CanonicalFilename; } set { m_data.CanonicalFilename = value; } }
        /// <summary>
        /// When no name is stored but FileName is set, the name comes from the file, so FileName
        /// "sheets/Letter.cysheet" gives "Letter"; when both are empty the stored null or empty
        /// value is returned.
        /// </summary>
        public string DisplayName
        {
            get
            {
                // if no name is set come up with something reasonable
                if (string.IsNullOrEmpty(m_data.DisplayName) && !string.IsNullOrEmpty(FileName))
                    return Path.GetFileNameWithoutExtension(FileName);

                return m_data.DisplayName;
            }
        }

        /// <summary>
        /// The base setter runs first so that DisplayName can fall back to the new file name before
        /// it is copied into the document property.
        /// </summary>
        public override void pvt_SetFileName(string filename)
        {
            base.pvt_SetFileName(filename);

            // for some esoteric reason the doc prop's setter erases the file name
            m_internallySettingDocPropValue = true;
            // Lookup depends on the property that SetupDocProps added, so the constructor calls
            // SetupDocProps before pvt_SetFileName.
            ICyDocProp prop = DocProps.Lookup(kDisplayNameKey);
            prop.Value = DisplayName;
            // Clearing the flag lets later user edits of the property reach m_data again.
            m_internallySettingDocPropValue = false;
        }

        /// <summary>
        /// For example, DisplayName "Letter" with a size of 8.5 by 11 gives "Letter (8.5" x 11")".
        /// </summary>
        public string CompleteDisplayName { get { return string.Format("{0} {1}", DisplayName, FormatSize(SheetSize)); } }        
        
        public object Tag { get { return m_tag; } set { m_tag = value; } }

        /// <summary>
        /// Inch marks are written whatever the units are; Units currently has only Inches.
        /// </summary>
        public static string FormatSize(SizeF size)
        {
            return string.Format("(" + "{0}\" x {1}\")", size.Width, size.Height);
        }

        protected CySheetTemplate(CyArchiver ar) : base(ar) { }
        /// <summary>
        /// The base is given an empty file name, and the real one is applied last through
        /// pvt_SetFileName after the document properties exist.
        /// </summary>
        public CySheetTemplate(SizeF sheetSize, RectangleF drawingBounds, CySheetSize.Units units, string displayName, PointF sheetLocation, string fileName, string canonicalFileName)
            : base(string.Empty, null, canonicalFileName)
        {
            m_data = new CySheetTemplateData();
            m_data.Location = new CyPointF(sheetLocation);
            m_data.SheetSize = new CySheetSize(string.Empty, sheetSize, units);
            m_data.DrawingBounds = new CyRectangleF(drawingBounds);
            m_data.DisplayName = displayName;
            m_data.ShortFilename = string.Empty;

            // A new template counts as modified until it is saved.
            SetIsModifiedState(true);
            SheetMgr = new CySheetMgr(this);
            // Undo for this template goes through the sheet manager and the proxy, and ends in
            // UndoModify, the only undo method here that does not throw.
            SheetMgr.Insert(new CySheetTemplateUndoProxy(this));
            SetupDocProps();

            pvt_SetFileName(fileName);
        }

        protected CySheetTemplate(CySheetTemplate src, ICyCloneHelper helper) : base(src, helper)
        {
            // Only m_data is set from the source here; the tag and the guard flag start at their
            // defaults.
            m_data = (CySheetTemplateData)helper.GetClonedItem(src.m_data);
        }

        /// <summary>
        /// Used by the clone helper framework, as opposed to Clone() below, which copies by
        /// serializing.
        /// </summary>
        [CyClonerV2]
        private CySheetTemplate Cloner(ICyCloneHelper helper)
        {
            CySheetTemplate sheetTemplate = new CySheetTemplate(this, helper);
            return sheetTemplate;
        }

        /// <summary>
        /// This is a lazy iterator, so no shape is cloned until the caller enumerates it. When
        /// m_data is null it yields nothing. The shapes come in the order of
        /// GetAllSortedCartons(true), and each copy is locked against editing and selection and has
        /// its z-order cleared.
        /// </summary>
        public IEnumerable<CyShape> GetClonedShapes()
        {
            if (m_data != null)
            {
                // clone shapes and make sure they are locked.
                foreach (CyCarton carton in GetAllSortedCartons(true))
                {
                    CyShape cartonShape = (CyShape)carton.GdeShape.Shape.Clone();
                    cartonShape.Editable = false;
                    cartonShape.Selectable = false;
                    cartonShape.ClearZorder();

                    yield return cartonShape;
                }
            }
        }

        #region ICyUndoHost<CySheetTemplateData> Members

        public CySheetTemplateData UndoInsert(CySheetTemplateData obj)
        {
            throw new Exception("This method is not used. Calling it is a mistake on the caller's part. UndoModified should be the only ICyUndoHost method used.");
        }

        public CySheetTemplateData UndoRemove(CySheetTemplateData obj)
        {
            throw new Exception("This method is not used. Calling it is a mistake on the caller's part. UndoModified should be the only ICyUndoHost method used.");
        }

        /// <summary>
        /// Fetches the current data by undo id, detaches it from this host and installs obj. It
        /// returns the displaced data so the sheet manager can reapply it later.
        /// </summary>
        public CySheetTemplateData UndoModify(CySheetTemplateData obj)
        {
            // Since this is an undo and not a redo we know that the CySheetMgr
            // has an undo history. To get to where we are now, the CySheetMgr
            // has first called this object's CopyForUndo() method to make a copy of 
            // ourself and stick it in our undo history and then finally come 
            // in here to set us back to the past version of ourself.
            //
            // Therefore all we have to do here in the body of UndoModified(), is 
            // set ourself back to the appropriate history version.

            // current version of our data
            CySheetTemplateData ret = (CySheetTemplateData)GetUndoObj(obj.UndoObjId);
            // m_data stays null until the end of the method, so the geometry properties must not
            // be read while the swap is in progress.
            m_data = null;
            ret.UndoHost = null;

            // this future past version
            SetUndoObj(obj);
            // The modified state is taken from the restored version, not from the version it
            // replaces.
            SetIsModified(obj);
            m_data = obj;

            return ret;
        }

        #endregion

        /// <summary>
        /// Records the current DisplayName under the "Sheet Template" category. It is called from
        /// the constructor and from the version-1 deserialization fixup.
        /// </summary>
        private void SetupDocProps()
        {
            DocProps.Add(new CyDocProp<string>(kDisplayNameKey, string.Empty, DisplayName, false, "Sheet Template"));
        }

        protected override void UpdateCachedValues(ICyDocProp changedProperty)
        {
            // While the flag is set, every property change is ignored here, including changes the
            // base class would otherwise handle.
            if (!m_internallySettingDocPropValue)
            {
                switch (changedProperty.Name)
                {
                    case kDisplayNameKey:
                        m_data.DisplayName = changedProperty.Value.ToString();
                        break;
                    default:
                        base.UpdateCachedValues(changedProperty);
                        break;
                }
            }
        }

        /// <summary>
        /// Adds PaperSize and Margins entries to the description. Margins assume DrawingBounds uses
        /// the same units as SheetSize. Example: sheet 8.5 by 11 with bounds (0.5, 0.25, 7.5, 10.5)
        /// gives Top 0.25, Left 0.5, Right 8.5-7.5-0.5=0.5, Bottom 11-10.5-0.25=0.25.
        /// </summary>
        protected override System.Collections.Generic.SortedDictionary<ICyDocProp, TypeConverter> GetSemanticDescriptionFileDocProps()
        {
            SortedDictionary<ICyDocProp, TypeConverter> __value = base.GetSemanticDescriptionFileDocProps();

            CyDocProp<string> paperSpecificationProp = new CyDocProp<string>("PaperSize", string.Empty, FormatSize(this.SheetSize), false, "Sheet Template");
            __value[paperSpecificationProp] = TypeDescriptor.GetConverter(paperSpecificationProp.Value);

            float top = this.DrawingBounds.Top;
            float bottom = this.SheetSize.Height - this.DrawingBounds.Height - top;
            float left = this.DrawingBounds.Left;
            float right = this.SheetSize.Width - this.DrawingBounds.Width - left;
            string marginInfo = string.Format("Top: {0}, Left: {1}, Right: {2}, Bottom: {3}", top, left, right, bottom);

            CyDocProp<string> marginProp = new CyDocProp<string>("Margins", string.Empty, marginInfo, false, "Sheet Template");

            __value[marginProp] = TypeDescriptor.GetConverter(marginProp.Value);

            return __value;
        }

        /// <summary>
        /// Looks up the current workspace for a file whose canonical name is the absolute form of
        /// FileName. It returns null when no workspace is open or no file matches.
        /// </summary>
        protected override LanlaToProject FindOwningProject()
        {
            LanlaToProject ret = null;

            CallaLio prjMgr = CallaLio.GetAppPlugin();

            if (prjMgr.CurrentWrkspc != null)
            {
                LanlaToFile file = prjMgr.CurrentWrkspc.FindItemByCanonicalName<LanlaToFile>( CyAbsPath.Convert(FileName).Value, false);
                if (file != null)
                    ret = file.Project;
            }

            return ret;
        }

        [CyOnDeserializationFixup()]
        void DeserializationFixup(CyInstanceDesc id, CyClassDesc cd)
        {
            // Only version-1 archives need extra work; later versions rely on schema evolution.
            uint version = cd.Version;

            switch (version)
            {
                case 1:
                    SetupDocProps();
                    break;

                default:
                    // no special processing required, handled by schema evolution
                    break;
            }
        }

        /// <summary>
        /// Copies by serializing to memory and reading back, so the non-serializable tag and guard
        /// flag are not carried over. The stream is rewound before deserializing because writing
        /// leaves it at the end.
        /// </summary>
        public CySheetTemplate Clone()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                CyArchiver.CreateAndSerialize(stream, this);
                stream.Position = 0;
                return (CySheetTemplate)CyArchiver.CreateAndDeserialize(stream);
            }
        }

        object System.ICloneable.Clone()
        {
            return this.Clone();
        }

        /// <summary>
        /// The only serialized field of the template itself; the tag and the flag below are
        /// runtime-only.
        /// </summary>
        private CySheetTemplateData m_data;
        [CyNonSerializable] private const string kDisplayNameKey = "Doc.DisplayName";
        [CyNonSerializable] private object m_tag;

        /// <summary>
        /// True only inside pvt_SetFileName, while it writes the display-name property itself.
        /// </summary>
        [CyNonSerializable] private bool m_internallySettingDocPropValue;
    }


    [Guid("F7246BAB-4834-4a2b-9B3F-01C459A2FFC5")]
    [CySerializable(Version = 1), CyTypeMapper()]
    public class CySheetSize
    {
        [Guid("3E04DC51-E0C8-48f5-A109-1CFFAB503B13"), CyTypeMapper()]
        public enum Units
        {
            Inches
        }

        public CySheetSize(string displayName, SizeF size, Units units)
        {
            m_displayName = displayName;
            m_size = new CySizeF(size);
            m_units = units;
        }

        public CySheetSize(CySheetSize src)
        {
            m_size = src.m_size;
            m_units = src.m_units;
            m_displayName = src.m_displayName;
        }

        public SizeF Size { get { return m_size.SizeF; } }
        public Units SizeUnits { get { return m_units; } }
        public string DisplayName { get { return m_displayName; } }

        /// <summary>
        /// Used by the archiver, which fills the fields.
        /// </summary>
        protected CySheetSize(CyArchiver ar) { }

        CySizeF m_size;
        Units m_units;
        string m_displayName;
    }

    /// <summary>
    /// Undo record for a sheet operation on a schematic; only insert and remove do any work.
    /// </summary>
    public class CySheetUndoInfo : CyUndoObjImpl
    {
        public enum OperationType
        {
            DISABLE = 0,
            ENABLE,
            /// <summary>
            /// The mixed-case names are aliases with the same values as the upper-case ones.
            /// </summary>
            Disable = DISABLE,
            Enable = ENABLE
        }

        public readonly string SheetName;

        public OperationType Operation { get; private set; }

        public CySheetUndoInfo(string sheetname, OperationType operationToUndo)
        {
            SheetName = sheetname;
            Operation = operationToUndo;
        }

        /// <summary>
        /// The host must be a CySchematic; any other host makes the cast give null and the call
        /// fail.
        /// </summary>
        public override ICyUndoObj UndoInsert(ICyUndoHost host)
        {
            // Only methods producing new UndoObjects should return zero;
            CySchematic sch = host as CySchematic;
            sch.UndoInsert(this);
            return this;
        }

        public override ICyUndoObj UndoRemove(ICyUndoHost host)
        {
            // Only methods producing new UndoObjects should return zero;
            CySchematic sch = host as CySchematic;
            sch.UndoRemove(this);
            return this;
        }

        /// <summary>
        /// Modify and copy are not supported and return null.
        /// </summary>
        public override ICyUndoObj UndoModify(ICyUndoHost host)
        {
            return null;
        }

        public override ICyUndoObj CopyForUndo()
        {
            return null;
        }

        public override void RemoveFromHost(ICyUndoHost host)
        {
        }
    }

    /// <summary>
    /// Pairs an item with its current name and a proposed new name; only NewName can change after
    /// construction.
    /// </summary>
    public class CyMergeInfo
    {
        public enum InfoType
        {
            NONE = 0,
            INSTANCE,
            WIRE,
            SCH_TERM,
        }

        public InfoType Type { get; private set; }
        public string TypeName { get; private set; }
        public string CurrentName { get; private set; }
        public string NewName { get; set; }
        public ICyDisableable Item { get; private set; }

        public CyMergeInfo(InfoType type, string typeName, string currentName, string newName, ICyDisableable item)
        {
            Type = type;
            TypeName = typeName;
            CurrentName = currentName;
            NewName = newName;
            Item = item;
        }
    }
}
