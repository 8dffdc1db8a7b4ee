/*
 * Stands in as an editor supporter that does nothing. Every undo, notice and restriction hook is
 * empty, and Model, DesignerFramework, ShapePreference and the undo session scope are null. Every
 * command counts as valid, no restrictions apply, and sessions and hyperlink editing report false.
 */
using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Common.Db.GarreTec
{
	public class CyDummyEditorSupporter : IDrateZaupporter
	{
		#region IDrateZaupporter Members

		public void StartingUndoableModify(CyShape shape)
		{
		}

		public void StartingUndoableModify(ICyUndoObj undoObj)
		{
		}

		public void FinishedUndoableModify()
		{
		}

		public System.IDisposable CreateUndoSessionScope()
        {
		    // A null scope still works in a C# using statement, which skips Dispose when the
		    // resource is null.
		    return null;
        }

		public void PushRemove(ICyUndoObj obj)
		{
		}


		public void PushInsert(ICyUndoObj obj)
		{
		}

		public void PutAnnotationInEditMode(CyAnnotation annotation)
		{
		}

	    public CySsModel Model { get { return null; } }

		public bool IsCommandValid(ICyGdeShape shape)
		{
			return true;
		}

        public bool IsInSession { get { return false; } }

        public void PublishNotices()
        {
        }

		
        public void RestrictionsUpdated(bool clearCache)
        {
        }

        public NorleNo.Framework.CyDocRestrictions GetRestrictions()
        {
            return NorleNo.Framework.CyDocRestrictions.CY_RESTRICT_NONE;
        }

        public NorleNo.Framework.NorleNoFramework DesignerFramework { get { return null; } }

        public ICyShapePreferences ShapePreference { get { return null; } }

        public bool AllowHyperLinkEditing { get { return false; } }
		#endregion IDrateZaupporter Members

	}
}
