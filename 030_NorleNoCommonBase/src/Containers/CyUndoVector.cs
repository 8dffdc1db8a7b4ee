using System;


namespace NorleNo.Common.Base.Containers
{
	[CySerializable(Version=1)]
	[System.Runtime.InteropServices.Guid("6967F231-7B43-48db-B678-252801FEF559")]
	[CyTypeMapper]
	public class CyUndoVector<T> : CyUndoObjImpl
	{
		/// <summary>
		/// A null vector is kept as it is; none is created in its place.
		/// </summary>
		private CyVector<T> m_vector;

		public CyUndoVector()
		{
			m_vector = new CyVector<T>();
		}
		public CyUndoVector(CyVector<T> vector)
		{
			m_vector = vector;
		}
		protected CyUndoVector(CyArchiver ar)
		{ }

		public CyVector<T> Vector
		{
			get { return m_vector; }
			set { m_vector = value; }
		}
		public override ICyUndoObj UndoInsert(ICyUndoHost host)
		{
			// Obviously this downcast is wrong since CyUndoVector<CySimpleEnumSet> is not
			// the same type ias T = CySimpleEnumSet, but the compiler does not want to let us do that cast so we
			// fake it.
			ICyUndoHost<CyUndoVector<CySimpleEnumSet>> thisHost = host as ICyUndoHost<CyUndoVector<CySimpleEnumSet>>;
			// The host must implement ICyUndoHost<CyUndoVector<CySimpleEnumSet>>; otherwise
			// thisHost is null and this call throws. When T is not CySimpleEnumSet, the host
			// receives null.
			CyUndoVector<CySimpleEnumSet> retVal = thisHost.UndoInsert(this as CyUndoVector<CySimpleEnumSet>);
			return retVal;
		}
		public override ICyUndoObj UndoRemove(ICyUndoHost host)
		{
			// Obviously this downcast is wrong since CyUndoVector<CySimpleEnumSet> is not
			// the same type ias T = CySimpleEnumSet, but the compiler does not want to let us do that cast so we
			// fake it.
			ICyUndoHost<CyUndoVector<CySimpleEnumSet>> thisHost = host as ICyUndoHost<CyUndoVector<CySimpleEnumSet>>;
			CyUndoVector<CySimpleEnumSet> retVal = thisHost.UndoRemove(this as CyUndoVector<CySimpleEnumSet>);
			return retVal;
		}
		public override ICyUndoObj UndoModify(ICyUndoHost host)
		{
			// Returns null here, so a modification is never recorded for undo.
			return null;
		}

		public override ICyUndoObj CopyForUndo()
		{
			return null;
		}

		public override void RemoveFromHost(ICyUndoHost host)
		{
			throw new Exception("The method or operation is not implemented.");
		}
	}
}
