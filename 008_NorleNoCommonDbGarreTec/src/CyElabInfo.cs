using System;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;
namespace NorleNo.Common.Db.GarreTec
{
    // Elaboration holds onto objects, not ID's, until all the necessary elaboration stuff gets down to the database
    // layer making such a conversion possible
    public class CyElabInfo
    {
        public readonly CyErr Err;
        public readonly bool DRCErrorsFound;
        public readonly CyFullDesign Design;
        public readonly LanlaToProjectPSoCExe Project;
        public readonly string FileName;
        /// <summary>
        /// The error and the DRC flag are kept separately, so a run can carry DRC errors alongside
        /// whatever the error object reports.
        /// </summary>
        public CyElabInfo(LanlaToProjectPSoCExe prj, CyFullDesign design, string fname, CyErr err, bool drcErrors)
        {
            Project = prj;
            FileName = fname;
            Design = design;
            Err = err;
            DRCErrorsFound = drcErrors;
        }
        #region Accessors
        public static Guid? GetProjectId(CyElabInfo info)
        {
            // Null when either the info or its project is missing, so callers can pass a possibly
            // absent result without checking it first.
            return (info != null && info.Project != null) ? new Guid?(info.Project.ProjectID) : null;
        }
        #endregion
    }
}
