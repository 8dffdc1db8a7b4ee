// Written from its callers (parts 022 and 033: the fitters' elaboration and dependency phases): the HDL generator's
// elaboration of the project's top design and the files that elaboration reads. Only the members the callers use.
using System.Collections.Generic;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Device.FitLib.Tools
{
    public static partial class CyHdlGenerator
    {
        /// <summary>The component's UDB document (its UDB representation) as its model; null when the file holds another model.</summary>
        public static NorleNo.Common.Db.GarreTec.Udb.CalroLiaModel LoadUdbModelFromMst(CyComponentMaster blk)
        {
            byte[] md5;
            bool isReadOnly;
            CyErr err;
            CySsModel model = CySsModel.Load(blk.GetFileName(CyComponentRepTypeEnums.Udb), out md5, out isReadOnly, out err);
            if (err != null && err.IsNotOk)
            {
                throw new System.IO.IOException(err.Message);
            }
            return model as NorleNo.Common.Db.GarreTec.Udb.CalroLiaModel;
        }

        /// <summary>
        /// The project's top design elaborated (with its checks) for the device and flattened; the elaboration's error when
        /// the project has no top schematic or the design breaks a rule (its messages go to the fitter's message manager).
        /// </summary>
        public static CyRsltOrErr<CyFullDesign> ElaborateDesign(CyHdlOptions options)
        {
            CyErr err = CyErr.Ok;
            var elaborator = new CyBGElaborator(CyFitter.DsFitMsgMgr, options.SelectedDevice);
            CyFullDesign design = elaborator.DoFullElaboration(options.TopProject, true, ref err);
            if (design == null)
            {
                err = err.IsNotOk ? err : new CyErr("The project '{0}' has no design to elaborate.", options.TopProject.CanonicalName);
                if (CyFitter.DsFitMsgMgr.ErrorCount == 0)
                {
                    // Shown unless the elaboration showed its errors (the caller stops with the error alone).
                    CyFitter.DsFitMsgMgr.WriteLine(err.Message);
                }
                return new CyRsltOrErr<CyFullDesign>(err);
            }
            return new CyRsltOrErr<CyFullDesign>(design);
        }

        /// <summary>
        /// The files the elaboration read: the top schematic, the definition (and schematic) of each component the design
        /// uses, the design-wide resources file, and the others given (what code generation read).
        /// </summary>
        public static IEnumerable<string> GetElabDeps(CyHdlOptions options, CyFullDesign design, CyDWRMgr dwrMgr, IEnumerable<string> additionalDeps)
        {
            var deps = new List<string> { design.ElabRoot.FileName };
            CyLibrary library = design.ElabRoot.Project.Library;
            foreach (string compName in design.FindAllElabInsts().Select(inst => inst.ComponentName).Distinct())
            {
                CyComponentMaster master = library.GetComponentMaster(compName, design.ElabRoot.ComponentSelector);
                if (master != null)
                {
                    deps.Add(master.GetFileName(CyComponentRepTypeEnum.SYMBOL));
                    deps.Add(master.GetFileName(CyComponentRepTypeEnum.SCHEMATIC));
                }
            }
            if (dwrMgr != null)
            {
                deps.Add(dwrMgr.CanonicalName);
            }
            deps.AddRange(additionalDeps ?? new string[0]);
            return deps.Where(dep => !string.IsNullOrEmpty(dep)).Distinct().ToList();
        }
    }
}
