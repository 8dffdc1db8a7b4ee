using NorleNo.Common.Base;



namespace NorleNo.Common.Db.GarreTec
{
    // Implements the interface that will generate the UI for editing an annotation.
    public class CySignalNameEditor : ICyAnnotationEditor
    {
        #region Constructor
        public CySignalNameEditor()
        { }
        #endregion

        #region ICyAnnotationEditor Members
        public string Edit(CyAnnotation ann)
        {
            // Each edit opens a new dialog, and the dialog's return value is passed back unchanged
            // as the annotation's new text.
            CySignalNameDialog signalNameDialog = new CySignalNameDialog();
            return signalNameDialog.ShowNameDialog(ann);
        }
        #endregion
    }
}
