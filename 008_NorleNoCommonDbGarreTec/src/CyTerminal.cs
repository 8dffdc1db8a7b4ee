using System;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec
{
    /// <summary>
    /// Convenience struct to be use to query information about a terminal
    /// </summary>
    public struct CyTerminalInfo
    {
        /// <summary>
        /// Small immutable pair of direction and type, set only by the constructor.
        /// </summary>
        private CyTermDir m_dir;
        private CyTermType m_type;

        public CyTermType Type { get { return m_type; } }
        public CyTermDir Direction { get { return m_dir; } }

        public CyTerminalInfo(CyTermDir direction, CyTermType type)
        {
            m_dir = direction;
            m_type = type;
        }
    }

    #region Annotation Editor
    /// <summary>
    /// Annotation editor for terminal names.
    /// </summary>
    public class CyTerminalNameEditor : ICyAnnotationEditor
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public CyTerminalNameEditor()
        {
        }

        /// <summary>
        /// Performs the edit
        /// </summary>
        /// <param name="ann">The annotation to edit</param>
        public string Edit(CyAnnotation ann)
        {
            // A new dialog is made for each edit; the returned string is whatever the dialog
            // yields for the annotation.
            var nameDialog = new CyTermNameDialog();
            return nameDialog.ShowNameDialog(ann);
        }
    }

    #endregion
}
