// Written from their callers (026's component update tool): an instance as the tool lists it, and a design
// document whose instances it moves to other versions of their components.
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Framework;

namespace NorleNo.Common.Db.GarreTec
{
    public partial class CyInst : ICyCutInst
    {
    }

    public abstract partial class CySsModel : ICyComponentUpdateDocument
    {
        /// <summary>
        /// The document's instance of each listed one (the same GUID) becomes one of the version named, bound to that
        /// component of the project's library. A document open in the framework's editor is left modified for the
        /// user to save; any other is saved.
        /// </summary>
        public CyErr UpdateComponentVersions(IEnumerable<KeyValuePair<ICyCutInst, CyCompName>> updates, NorleNoFramework fwk)
        {
            foreach (KeyValuePair<ICyCutInst, CyCompName> update in updates)
            {
                CySchematic schematic = this as CySchematic;
                CyInst inst = schematic == null ? null : schematic.GetInstByGuid(((CyInst)update.Key).InstGuid);
                if (inst == null)
                {
                    return new CyErr("The instance {0} is not in {1}.", update.Key.GetUserGivenName(), FileName);
                }
                CyComponentMaster master = Project == null ? null : Project.Library.GetComponentMaster(update.Value.Name, ComponentSelector);
                if (master == null)
                {
                    return new CyErr("The component {0} is not in the library of {1}.", update.Value.Name, FileName);
                }
                inst.pvt_SetComponentName(update.Value.Name);
                inst.SharedMaster = CyInst.CreateSymbol(master, Project);
            }
            ICyDocument open;
            CyErr err = CyErr.Ok;
            if (fwk == null || !fwk.DocumentManager.TryGetDocument(FileName, out open))
            {
                Save(FileName, true, out err);
            }
            return err;
        }
    }
}
