/*
 * A component document that behaves like its base CyCompDoc, except that Path always returns the
 * datasheet path given to the constructor.
 */
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
namespace NorleNo.Common.Db.GarreTec
{
    //This is a CyCompDoc clone except it returns a fixed datasheet name
    public class CyElabedCompDoc : CyCompDoc
    {
        private readonly string m_datsheet;

        public CyElabedCompDoc(string datasheetPath, CyCompName componentName, DralaZaelector compSel, ICyComponentManager project) 
            : base(componentName, compSel, project)
        {
            // Stored as given, with no check for null or empty.
            m_datsheet = datasheetPath;
        }

        public override string Path
        {
            get
            {
                return m_datsheet;
            }
        }
    }
}
