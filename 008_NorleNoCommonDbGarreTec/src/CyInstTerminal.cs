/*
 * Models a terminal that belongs to an instance placed on a schematic, plus a small record of a
 * shape name and visibility. Terminals are built through the static Create overloads. These
 * construct the terminal, attach a carton (the given override, or a new one made from the shape
 * and instance), then set the canonical name and return either the terminal or the naming error in
 * a CyRsltOrErr. Shape name and visibility come from the live terminal shape unless the terminal
 * is an elaboration copy, which answers from a snapshot taken when it was copied. The undo, remove
 * and paste members only raise a trace failure for this kind.
 */
namespace NorleNo.Common.Db.GarreTec
{
	using System.Diagnostics;
	using System.Drawing;

	using NorleNo.Common.Base;

	/// <summary>
	/// A terminal on an instance
	/// </summary>
	[DebuggerDisplay("InstTerm Name={CanonicalName} TermType={TermType} Dir={Direction}")]
	public class CyInstTerminal : CyTerminal
	{
		#region Static creator
		/// <summary>
		/// Delegates to the basic overload and sets the two connection flags only when it succeeds;
		/// an error result is passed back with nothing set.
		/// </summary>
		public static CyRsltOrErr<CyInstTerminal> Create(CyInst inst, ICyHdlNameProvider nameProvider, 
			string canonicalName, CyTermShape shape, CyTermDir direction, 
			CyTermType type, string defVlogValue, bool requireConnectionIfVisible, bool isBuriedPin,
			CyCarton cartonOverride = null)
		{
			var result = Create(inst, nameProvider, canonicalName, shape, direction, type, defVlogValue, cartonOverride);

			if (result.IsOk)
			{
				result.Value.RequireConnectionIfVisible = requireConnectionIfVisible;
				result.Value.IsBuriedPin = isBuriedPin;
			}

			return result;
		}

		public static CyRsltOrErr<CyInstTerminal> Create(CyInst inst, ICyHdlNameProvider nameProvider,
			string canonicalName, CyTermShape shape, CyTermDir direction, 
			CyTermType type, string defVlogValue, CyCarton cartonOverride = null)
		{
			// Construction comes first so the carton and its shape already exist when the name is
			// applied.
			var result = new CyInstTerminal(inst, nameProvider, shape,
				direction, type, defVlogValue, cartonOverride);

			CyErr err = result.JamUserGivenName(canonicalName);
			if (err.IsNotOK)
			{
				// Should never happend since we pass in a canonic name...
				result = null;
				// A naming error discards the new terminal, and the caller gets only the error.
				return new CyRsltOrErr<CyInstTerminal>(err);
			}

			return new CyRsltOrErr<CyInstTerminal>(result);
		}
		#endregion

		#region Ctors

		/// <summary>
		/// The base model is the instance host cast with as to CySsModel, so a host of another type
		/// gives the base null.
		/// </summary>
		protected CyInstTerminal(CyInst inst, ICyHdlNameProvider nameProvider, CyTermShape shape,
			CyTermDir direction, CyTermType type, string defVlogValue, CyCarton cartonOverride)
            : base((inst.Host as CySsModel), direction, type, defVlogValue)
		{
			m_nameProvider = nameProvider;
			// A supplied carton replaces the default one, which is built from the shape with the
			// instance passed as both the second and third arguments.
			CyCarton carton = cartonOverride == null ? new CyCarton(shape, inst, inst) : cartonOverride;
            SetCarton(carton);
			// Hands this terminal to the shape of the carton just set.
			TermShape.pvt_SetTerminal(this);
		}

		/// <summary>
		/// Blank form, reachable only from CopyForElaboration, which fills in the state afterwards.
		/// </summary>
		private CyInstTerminal() : base() { }
		#endregion

		#region Qualified Name
		public override string QualifiedName
		{
            // Example: an instance named U1 with a terminal clk gives U1.clk.
            get { return Instance.GetUserGivenName() + "." + CanonicalName; }
		}
		#endregion

		#region Priv
		private ICyHdlNameProvider m_nameProvider;
		#endregion

		#region Shape
		/// <summary>
		/// Return the shape from the carton
		/// </summary>
		public string ShapeName
		{
            // Only an elaboration copy has m_elabShapeInfo set, so it answers from that snapshot;
            // every other terminal reads its live shape.
            get { return m_elabShapeInfo == null ? TermShape.ShapeName : m_elabShapeInfo.ElabShapeName; }
		}
        #endregion

        #region Visible
        public bool IsVisible
        {
            get { return m_elabShapeInfo == null ? TermShape.Visible : m_elabShapeInfo.IsVisible; }
        }
		#endregion

		#region IsInstTerminal && IsSchematicTerminal
		public override bool IsInstTerminal
		{
			get { return true; }
		}

		public override bool IsSchematicTerminal
		{
			get { return false; }
		}
        #endregion

        #region Remove/Insert Common
        /// <summary>
        /// Both hooks are empty, so inserting or removing an instance terminal does no extra model
        /// bookkeeping here.
        /// </summary>
        protected override void RemoveCommon()
		{
		}

		protected override void InsertCommon()
		{
		}
		#endregion

		#region Edit Name
		/// <summary>
		/// Syntax is checked first. A name with the same base as the current one skips the
		/// availability check, so keeping a name cannot collide with itself. Example: current base
		/// Pin with new input Pin passes directly, while Data is checked against the name provider.
		/// </summary>
		public override CyErr IsAssignableName(string userName, out GarreTecName name)
		{
			CyErr err = CyTerminal.IsValidUserName(userName, out name);
			if (err.IsNotOk)
			{
				return err;
			}
			
			return (FullName == null || FullName.BaseName != name.BaseName) ? 
				CyCentralHdlNameHelper.IsAvailableHdlName(m_nameProvider, name.BaseName) : CyErr.Ok;
		}

		public override CyErr SetUserGivenName(string userName)
		{
            return base.SetUserGivenName(userName);
		}
		#endregion

		#region Undo/Redo

		#region Insert/Remove/Modify
		/// <summary>
		/// The undo, undo-copy and remove members below are not expected for instance terminals;
		/// each raises a trace failure and returns null or nothing.
		/// </summary>
		public override ICyUndoObj UndoInsert(ICyUndoHost host)
		{
			Trace.Fail("Internal Error -- should never be called");
			return null;
		}

		public override ICyUndoObj UndoRemove(ICyUndoHost host)
		{
			Trace.Fail("Internal Error -- should never be called");
			return null;
		}

		public override ICyUndoObj UndoModify(ICyUndoHost host)
		{
			Trace.Fail("Internal Error -- should never be called");
			return null;
		}
		#endregion

        public override ICyUndoObj CopyForUndo()
		{
			Trace.Fail("Internal Error -- should never be called");
			return null;
		}

        public override void RemoveFromHost(ICyUndoHost host)
        {
            Trace.Fail("should never be called!");
        }

        /// <summary>
        /// After the base accepts the owner, the shape is made connectable again; RejectOwner
        /// mirrors this.
        /// </summary>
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

		#region Paste
        /// <summary>
        /// Paste is not supported here: the check returns false and the paste returns an error,
        /// both after a trace failure.
        /// </summary>
        public override bool CanPasteIntoTarget(ICyPasteTarget tgt)
        {
            Trace.Fail("should never be called!");
            return false;
        }

        public override CyErr PasteIntoTarget(ICyPasteTarget tgt, PointF delta, CyNameChangeMap nameMap, CyPasteType type)
        {
            Trace.Fail("should never be called!");
            return new CyErr("paste not supported for instance terminals");
        }

        public override void PastedItemsRenamed(CyNameChangeMap nameMap)
        {
            Trace.Fail("should never be called!");
        }
		#endregion

		#region Instance

		public CyInst Instance
		{
			// The owning instance is the carton's undo object; if that object is not a CyInst,
			// this yields null.
			get { return Carton.UndoObj as CyInst; }
		}
        #endregion

        #region Elaborate

        /// <summary>
        /// Copies base state into a blank terminal for the copied model and snapshots the current
        /// shape name and visibility, which the copy then reads from m_elabShapeInfo.
        /// </summary>
        internal CyInstTerminal CopyForElaboration(CySsModel modelCopy)
        {
            var result = new CyInstTerminal();
            CopyForElaboration(result, modelCopy);
            result.m_elabShapeInfo = new CyTerminalElabShapeInfo(TermShape.ShapeName, TermShape.Visible);
            return result;
        }

        /// <summary>
        /// remembers shape for Undo/Redo
        /// </summary>
        [CyNonSerializable]
        private CyTerminalElabShapeInfo m_elabShapeInfo = null;

        #endregion
    }

    /// <summary>
    /// Immutable pair holding a shape name and visibility, captured when an elaboration copy is
    /// made.
    /// </summary>
    internal class CyTerminalElabShapeInfo
    {
        public readonly string ElabShapeName;
        public readonly bool IsVisible;

        public CyTerminalElabShapeInfo(string shapeName, bool isVisible)
        {
            ElabShapeName = shapeName;
            IsVisible = isVisible;
        }
    }
}
