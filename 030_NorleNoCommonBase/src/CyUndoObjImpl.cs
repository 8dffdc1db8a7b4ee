/*
 * Abstract base for undoable objects: it holds the undo id and the host the object is attached to,
 * and leaves the undo operations to subclasses. Neither field is archived.
 */
using System;

namespace NorleNo.Common.Base
{
	[CyTypeMapper]
	[System.Runtime.InteropServices.Guid("fcbe21f5-a04a-4bad-b089-eaf13281caba")]
	[CySerializable(Version=1)]
	public abstract class CyUndoObjImpl : ICyUndoObj
	{
		#region Data Memebers
		[CyNonSerializable()]
		private int m_undoObjId;
		[CyNonSerializable()]
		private ICyUndoHost m_undoHost;
		#endregion

		#region Operations

		public abstract ICyUndoObj UndoInsert(ICyUndoHost host);
		public abstract ICyUndoObj UndoRemove(ICyUndoHost host);
		public abstract ICyUndoObj UndoModify(ICyUndoHost host);
		public abstract ICyUndoObj CopyForUndo();
		public abstract void RemoveFromHost(ICyUndoHost host);
		#endregion

		#region Constructors
		protected CyUndoObjImpl(CyArchiver ar)
		{ }
		protected CyUndoObjImpl()
		{ }
		/// <summary>
		/// A copy keeps the id but starts unattached to any host.
		/// </summary>
		protected CyUndoObjImpl(CyUndoObjImpl copy)
		{
			m_undoObjId = copy.m_undoObjId;
			m_undoHost = null;
		}
		/// <summary>
		/// Registers the source-to-copy mapping with the clone helper; the id and host keep their
		/// defaults.
		/// </summary>
		protected CyUndoObjImpl(CyUndoObjImpl src, ICyCloneHelper helper)
		{
			helper.AddToMap(src, this);
		}
		#endregion

		#region ICyUndoObj Members

		public int UndoObjId
		{
			get
			{
				return m_undoObjId;
			}
			set
			{
				m_undoObjId = value;
			}
		}

		public ICyUndoHost UndoHost
		{
			get
			{
				return m_undoHost;
			}
			set
			{
				m_undoHost = value;
			}
		}
		public void SetIsModified()
		{
			// Without a host, the call does nothing.
			if (m_undoHost != null)
			{
				m_undoHost.SetIsModified(this);
			}
		}

		#endregion
	}
}
