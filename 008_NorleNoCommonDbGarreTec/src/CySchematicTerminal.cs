/*
 * Models a terminal drawn directly on a schematic and gives it an identity string in m_guid.
 * Create builds the terminal and applies the name, then inserts it into the schematic only if
 * naming succeeded; on failure it returns the error and a null terminal. Undo and redo go through
 * the host cast to the typed undo host. The shape is fixed up after remove and modify, and
 * CopyForUndo makes a copy that keeps the same guid. For paste, the terminal is serialized without
 * its guid. PasteIntoTarget then renames any clashing HDL or shape name, records each rename in
 * the name map, and assigns a fresh guid before inserting. GuidPath joins the ancestor instance
 * guids, outermost first, with this terminal's guid.
 */
namespace NorleNo.Common.Db.GarreTec
{
	using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;

	using NorleNo.Common.Base;
	
	/// <summary>
	/// A terminal on a schematic
	/// </summary>
	[CySerializable(Version = 3)]
    [DebuggerDisplay("SchTerm Name={CanonicalName} TermType={TermType} Dir={Direction}")]
    [System.Runtime.InteropServices.Guid("AA03B17E-E168-4df7-B299-8AD1C35CD56E")]
    [CyTypeMapperAttribute]
    public class CySchematicTerminal : CyTerminal, ICySchematicItem, ICyDisableable
    {
        #region Static creator

        /// <summary>
        /// Insertion happens only after naming succeeds, so a failed name leaves the schematic
        /// untouched.
        /// </summary>
        public static CyErr Create(CySchematic schem, string name, CyTermDir direction, CyTermType type, out CySchematicTerminal schmTerm)
        {
            schmTerm = new CySchematicTerminal(schem, direction, type);
            CyErr err = schmTerm.JamUserGivenName(name);
            if (err.IsNotOK)
            {
                schmTerm = null;
                return err;
            }

            // Assign it to the schematic
            schem.InsertTerminal(schmTerm);
            return CyErr.Ok;
        }
        #endregion

        #region Ctors

        /// <summary>
        /// Each new terminal gets a fresh guid, and the base receives null for its default value.
        /// </summary>
        protected CySchematicTerminal(CySchematic schem, CyTermDir direction, CyTermType type)
            : base(schem, direction, type, null)
        {
            InitGuid();
        }

        /// <summary>
        /// The copy keeps the source guid so that an undo copy stands for the same terminal.
        /// </summary>
        protected CySchematicTerminal(CySchematicTerminal copy)
            : base(copy)
        {
            m_guid = copy.m_guid;
        }

        /// <summary>
        /// Sets a fresh guid once the base constructor has run on the archive.
        /// </summary>
        protected CySchematicTerminal(CyArchiver ar)
            : base(ar)
        {
            InitGuid();
        }

        /// <summary>
        /// Blank form used by CopyForElaboration, which copies the guid and shape name itself.
        /// </summary>
        private CySchematicTerminal() { }

        private void InitGuid()
        {
            m_guid = Guid.NewGuid().ToString();
        }

        #endregion

		#region IsInstTerminal & IsSchematicTerminal
		public override bool IsInstTerminal
		{
			get { return false; }
		}

		public override bool IsSchematicTerminal
		{
			get { return true; }
		}
		#endregion

		#region Schematic sugar
        private CySchematic Schematic
		{
			// Direct cast: a Model that is set but not a CySchematic throws InvalidCastException.
			get { return (CySchematic) Model; }
		}
		#endregion

        #region Terminal Guid

        // This variable is serialized
        // Please use Terminal GuidPath when communicating with the outside
        private string m_guid;

        /// <summary>
        /// The bare guid of this terminal; GuidPath prefixes it with the ancestor instance guids.
        /// </summary>
        public string TermGuid
        {
            get { return m_guid; }
        }

        #endregion

        #region Remove/Insert Common
        
        /// <summary>
        /// Unlike instance terminals, schematic terminals report insert and remove to the owning
        /// schematic.
        /// </summary>
        protected override void RemoveCommon()
		{
            ((CySchematic)Model).RemoveCommon(this);
		}

		protected override void InsertCommon()
		{
            ((CySchematic)Model).InsertCommon(this);
		}
		#endregion

		#region Undo/Redo

		#region Insert/Remove/Modify
		public override ICyUndoObj UndoInsert(ICyUndoHost host)
		{
			// Requires a host implementing ICyUndoHost of CySchematicTerminal; any other host
			// leaves hst null.
			var hst = host as ICyUndoHost<CySchematicTerminal>;
			return hst.UndoInsert(this);
		}

		public override ICyUndoObj UndoRemove(ICyUndoHost host)
		{
			var hst = host as ICyUndoHost<CySchematicTerminal>;
			// After the host restores the terminal, its shape is fixed up the same way as after a
			// paste.
			CySchematicTerminal undoObj = hst.UndoRemove(this);
			if (TermShape != null)
			{
				TermShape.FixupAfterPasteOrUndo();
			}
			return undoObj;
		}

		public override ICyUndoObj UndoModify(ICyUndoHost host)
		{
			var hst = host as ICyUndoHost<CySchematicTerminal>;
			CyTerminal undoObj = hst.UndoModify(this);
			if (TermShape != null)
			{
				TermShape.FixupAfterPasteOrUndo();
			}
			return undoObj;
		}
		#endregion

        public override ICyUndoObj CopyForUndo()
		{
			var cpy = new CySchematicTerminal(this);
			
			// Copy the index to the carton so it knows which terminal index it belongs to
			cpy.TermShape.pvt_SetTerminal(cpy);
			// Checks the copy's invariants before returning it.
			cpy.AssertValid();
			return cpy;
		}

        public override void AcceptOwner()
        {
            base.AcceptOwner();

            if (TermShape != null)
            {
                TermShape.AcceptConnectable();
            }
        }

        public override void RejectOwner()
        {
			base.RejectOwner();
			
			if (TermShape != null)
			{
				TermShape.RejectConnectable();
			}
        }
		#endregion

		#region Removable
        /// <summary>
        /// Remove this item from the given host
        /// </summary>
        /// <param name="host">host to remove this item from</param>
        public override void RemoveFromHost(ICyUndoHost host)
        {
            // A host that is not a CySchematic throws InvalidCastException.
            var schem = (CySchematic)host;
			schem.RemoveTerminal(this);
        }
		#endregion

		#region Paste
		#region Paste - Serialization
		public override void SerializeForPaste(CyArchiver ar)
		{
            // The carton is stripped and m_guid cleared so that pasted data carries no guid.
            // Afterwards the guid is put back first and the carton cleaned up last.
            var state = new CyWhackState();
			m_carton.WhackForPaste(state);
            string guid = m_guid;
            m_guid = null;
            ar.Serialize(this);
            m_guid = guid;
			m_carton.CleanupAfterPaste(state);
		}
		#endregion

        public override bool CanPasteIntoTarget(ICyPasteTarget tgt)
		{
            // Only a schematic accepts a pasted schematic terminal.
            return tgt is CySchematic;
		}
		

		public override CyErr PasteIntoTarget(ICyPasteTarget tgt, PointF delta, CyNameChangeMap nameMap, CyPasteType type)
		{
            var host = tgt as CySchematic;

			// On an HDL clash, a new base is derived from the old base with its counter suffix
			// stripped and made available by the target, and the terminal's NameSuffix is
			// appended. The old-to-new pair is recorded under the HDL namespace of the map.
			if (!host.IsAvailableHdlName(UserGivenBaseName))
			{
				// Strip the suffix from "UserGivenName"
				string newName = CyBasic.StripCounterSuffix(UserGivenBaseName.Trim());

				// Now we have e.g. Pin_0 => baseName == "Pin_", suffix == "0"
				string newHdlName = host.GetAvailableHdlName(newName + "_") + NameSuffix;

				nameMap.Add(CyNamespace.HDL, UserGivenName, newHdlName);
				SetUserGivenName(newHdlName);
			}

			// Shape names are checked separately; a clash takes a fresh name from the target, and
			// that rename is recorded under the shape namespace.
			if (!host.IsAvailableShapeName(Carton.ShapeName))
			{
				string shapeName = host.GetAvailableShapeName();
				nameMap.Add(CyNamespace.SHAPE, Carton.ShapeName, shapeName);
				Carton.ShapeName = shapeName;
			}

			// The z-order is cleared and the shape fixed up before the annotation and position
			// change, so the shape shows the new name and moves by the paste offset.
			if (TermShape != null)
			{
				TermShape.ClearZorder();
				TermShape.FixupAfterPasteOrUndo();

				// Annotation has to follow the name
				TermShape.Annotation.JamEditText(UserGivenName);

				// move the destination terminal
				TermShape.MoveBy(delta.X, delta.Y);
			}

			// create a new guid
			m_guid = Guid.NewGuid().ToString();

            // Insertion comes last, after the names, shape and guid are final.
            host.InsertTerminal(this);
			AssertValid();
			return CyErr.OK;
		}

        /// <summary>
        /// Renames are already applied during PasteIntoTarget, so nothing is done here.
        /// </summary>
        public override void PastedItemsRenamed(CyNameChangeMap nameMap)
        {
           
        }
        #endregion

        #region Elaborate

        /// <summary>
        /// The shape name is saved in m_shapeName, so ShapeName can still answer if the copy has no
        /// carton.
        /// </summary>
        internal CySchematicTerminal CopyForElaboration(CySsModel modelCopy)
        {
            var result = new CySchematicTerminal();
            result.m_shapeName = ShapeName;
            result.m_guid = m_guid;
            CopyForElaboration(result, modelCopy);
            return result;
        }

        /// <summary>
        /// remembers shape for undo
        /// </summary>
        [CyNonSerializable]
        private string m_shapeName = string.Empty;

        /// <summary>
        /// Reads the carton when one is present; otherwise returns the value saved at elaboration
        /// copy, which is empty for any other terminal.
        /// </summary>
        public string ShapeName
        {
            get 
            {
                if (Carton != null)
                {
                    return Carton.ShapeName;
                }
                else
                {
                    return m_shapeName;
                }
            }
        }
        #endregion

        #region Create DocLoc

        /// <summary>
        /// Returns null when the terminal has no schematic.
        /// </summary>
        public CyDocLoc CreateDocLoc()
        {
            if (Schematic != null)
            {
                return Schematic.CreateDocLoc(this);
            }
            return null;
        }

        #endregion

        #region ICySchematicItem Members

        /// <summary>
        /// This is the Guid path of this schematic terminal
        /// </summary>
        string ICySchematicItem.GuidPath
        {
            get
            {                
                // Example: a terminal with guid T inside instance B, which sits inside instance A
                // on the top sheet, gives guidA/guidB/T; a top-level terminal gives just T.
                var sb = new System.Text.StringBuilder();

                // Create stack and collect ancestors in top-down order
                var ancestors = new Stack<CyInst>();

                // Walks upward from the schematic's parent instance through each host's parent
                // until none is left; the stack reverses this into outermost-first order.
                CyInst ancestor = Schematic != null ? Schematic.ParentInst : null;
                while (ancestor != null)
                {
                    ancestors.Push(ancestor);
                    ancestor = ancestor.Host.ParentInst;
                }

                // Pop terminal instances in top-down order and combine GUIDs for the path
                while (ancestors.Count > 0)
                {
                    ancestor = ancestors.Pop();
                    sb.Append(ancestor.InstGuid).Append(GuidPathSeperator);
                }

                sb.Append(TermGuid);

                return sb.ToString();
            }
        }

        private const string GuidPathSeperator = "/";

        public void EnableOnSheet(CySchematic schematic)
        {
            schematic.EnableSchematicTerm(this);
        }

        public CyMergeInfo GetMergeInfo(CySchematic schematic)
        {
            return new CyMergeInfo(CyMergeInfo.InfoType.SCH_TERM, "Terminal", 
                CanonicalName, string.Empty, this);
        }

        /// <summary>
        /// Renames the terminal for a merge and sets the shown annotation text to the same name.
        /// </summary>
        public void ApplyMergeInfo(string newName)
        {
            JamUserGivenName(newName);
            TermShape.Annotation.JamDisplayText(newName);
        }

        #endregion

        #region ICyDisableable Members

        public void DisableOnSheet(CySchematic schematic)
        {
            schematic.DisableSchematicTerm(this);
        }

        /// <summary>
        /// The z-order is read from the shape, but a set takes effect only while the shape is not
        /// on the canvas.
        /// </summary>
        int ICyDisableable.Zorder
        {
            get
            {
                return TermShape.Zorder;
            }
            set
            {
                if (!TermShape.IsOnCanvas)
                {
                    TermShape.pvt_SetZorder(value);
                }
            }
        }

        #endregion
    }
}
