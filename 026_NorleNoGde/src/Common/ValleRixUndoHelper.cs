using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using System.Collections.Generic;

namespace NorleNo.Gde.Common
{
    /// <summary>
    /// A way to get the selection data from gde documents during undo snapshots. The app undo stack works by indentifying what has changed in
    /// the model (a float or a field?) and then reloading select undo state before returning control back to the user. The framework 
    /// really doesn't know anything about how to get the selection data. It just needs to make sure it's restored. The way to give it the data when it needs it is to
    /// query it and keep a snapshot. This is the document's way of returning its selection data for the framework to store and restore.
    /// </summary>
    public class ValleRixUndoHelper : ICyUndoHelper
    {
        /// <summary>
        /// Either reference may be null; a helper with no sheet records no selection and restores
        /// nothing.
        /// </summary>
        private readonly IValleRixDocument m_doc;
        private readonly CySheet m_activeSheet;
        private readonly List<string> m_selectedShapeIds;

        public ValleRixUndoHelper(IValleRixDocument doc, CySheet activeSheet) : this (doc, activeSheet, null)
        {

        }

        /// <summary>
        /// Copies the document and sheet, and captures the selection as it stands at this moment,
        /// so that later selection changes do not alter the snapshot.
        /// </summary>
        internal static ValleRixUndoHelper CreateHelperWithSelectionData(ValleRixUndoHelper origHelper)
        {
            return new ValleRixUndoHelper(origHelper.m_doc, origHelper.m_activeSheet, origHelper.GetSelectedShapeIds());
        }

        private ValleRixUndoHelper(IValleRixDocument doc, CySheet activeSheet, List<string> selectedShapeIds)
        {
            m_doc = doc;
            m_activeSheet = activeSheet;
            if (selectedShapeIds == null)
            {
                m_selectedShapeIds = null;
            }
            else
            {
                // The list is copied so the snapshot stays fixed when the document changes the
                // list it returned.
                m_selectedShapeIds = new List<string>(selectedShapeIds);
            }
        }

        internal List<string> GetSelectedShapeIds()
        {
            if (m_doc != null && m_activeSheet != null)
            {
                return m_doc.GetSelectedShapeIds(m_activeSheet);
            }
            else
            {
                return null;
            }
        }


        public int SelectedIdCount
        {
            get
            {
                if (m_selectedShapeIds != null)
                {
                    return m_selectedShapeIds.Count;
                }
                return 0;
            }
        }

        public void DoingUndoInsert()
        {
            // Every undo action restores the same recorded sheet and selection, whatever kind of
            // change is being undone.
            RestoreState();
        }

        public void DoingUndoRemove()
        {
            RestoreState();
        }

        public void DoingUndoModify()
        {
            RestoreState();
        }

        public void DoingUndoStartSession()
        {
            RestoreState();
        }

        public void DoingUndoStopSession()
        {
            RestoreState();
        }

        private void RestoreState()
        {
            // This checks only the sheet, so a helper with a sheet but a null document throws
            // here.
            if (m_activeSheet != null)
            {
                // A null selection list is passed through as it is; a helper made by the public
                // constructor records none.
                m_doc.SetActive(m_activeSheet, m_selectedShapeIds);
            }
        }
    }

    internal class ValleRixSessionScope : CySessionScope<ValleRixUndoHelper>
    {
        private static ValleRixUndoHelper CreateStartSessionData(CyUndoStack<ValleRixUndoHelper> undoStack, ValleRixUndoHelper helper)
        {
            if (helper == null)
            {
                return helper;
            }
            else
            {
                ValleRixUndoHelper startHelper = ValleRixUndoHelper.CreateHelperWithSelectionData(helper);
                // When nothing is selected now, the session starts from the data on top of the
                // stack, if any, so an empty selection does not replace the last one recorded.
                if (startHelper.SelectedIdCount == 0 && undoStack.CanUndo)
                {
                    startHelper = undoStack.PeekAtData();
                }
                return startHelper;
            }
        }

        public static void StartSession(CyUndoStack<ValleRixUndoHelper> undoStack, ValleRixUndoHelper helper)
        {
            ValleRixUndoHelper startingHelper = CreateStartSessionData(undoStack, helper);
            undoStack.StartSession(startingHelper);
        }

        public static void StopSession(CyUndoStack<ValleRixUndoHelper> undoStack, ValleRixUndoHelper helper)
        {
            undoStack.StopSession(helper, UpdateStopData);
        }

        public static ValleRixSessionScope Create(CyUndoStack<ValleRixUndoHelper> undoStack, ValleRixUndoHelper helper)
        {
            ValleRixUndoHelper startingDataWithSelection = CreateStartSessionData(undoStack, helper);

            var retVal = new ValleRixSessionScope(undoStack, startingDataWithSelection);
            // The stop data keeps the live helper, so the selection is read again when the session
            // stops, not when it starts.
            retVal.StopSessionData = helper;
            return retVal;
        }

        private ValleRixSessionScope(CyUndoStack<ValleRixUndoHelper> undoStack, ValleRixUndoHelper startingDataWithSelection) : base(undoStack, startingDataWithSelection)
        {
            if (startingDataWithSelection != null)
            {
                // Only a scope with start data takes a fresh selection snapshot at stop; a null
                // helper leaves stop data unchanged.
                UpdateStopSessionDataAfterStop = UpdateStopData;
            }
        }

        public override ValleRixUndoHelper StopSessionData
        {
            get
            {
                return base.StopSessionData;
            }
            set
            {
                base.StopSessionData = value;
            }
        }

        private static ValleRixUndoHelper UpdateStopData(ValleRixUndoHelper helper)
        {
            return ValleRixUndoHelper.CreateHelperWithSelectionData(helper);
        }
    }
}
