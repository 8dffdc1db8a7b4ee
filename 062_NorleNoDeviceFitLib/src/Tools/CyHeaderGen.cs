// Written from its caller (absent from the first commit; 022's CyPkHeaderGen): the defines that every
// fitter's generated header (cyfitter.h) shares, before the fitter adds its mapped design's.
using System;
using System.Collections.Generic;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources;

namespace NorleNo.Device.FitLib.Tools
{
    public static class CyHeaderGen
    {
        /// <summary>
        /// Adds the chip members and revisions of the catalog (each die numbered from 1 in catalog order,
        /// 0 is unknown), the member and revision the device uses (the names the fitter's die defines and
        /// the generated Verilog compare against: CYDEV_CHIP_MEMBER_USED, CYDEV_CHIP_REVISION_USED), then
        /// each design-wide resource model's macros. A name given twice throws, as in the fitter's own.
        /// </summary>
        public static void AddCommonHeaders(LanlaToProjectPSoCExe proj, ICyDcDevice device,
            IEnumerable<ICyResourceModel> models, Dictionary<string, string> cgDict)
        {
            cgDict.Add("CYDEV_CHIP_MEMBER_UNKNOWN", "0u");
            var i = 1;
            foreach (var arch in CyDcPlugin.GetAppPlugin().DeviceCatalog.HardwareArchitectures)
            {
                foreach (var die in arch.HardwareDies)
                {
                    string member = MemberName(die);
                    cgDict.Add(member, String.Format("{0}u", i++));
                    foreach (var rev in die.SiliconRevisions)
                    {
                        cgDict.Add(RevisionName(die, rev), String.Format("{0}u", die.GetSiliconRevMapping(rev)));
                    }
                }
            }

            ICyDcHardwareDie usedDie = device != null ? device.HardwareDie : null;
            cgDict.Add("CYDEV_CHIP_MEMBER_USED", usedDie != null ? MemberName(usedDie) : "CYDEV_CHIP_MEMBER_UNKNOWN");
            cgDict.Add("CYDEV_CHIP_REVISION_USED", usedDie != null ? RevisionName(usedDie, device.Revision) : "0u");

            if (models == null)
            {
                return;
            }
            foreach (ICyResourceModel model in models)
            {
                if (model is CyResourceModel resourceModel)
                {
                    foreach (KeyValuePair<string, string> header in resourceModel.GetHeaders())
                    {
                        cgDict.Add(header.Key, header.Value);
                    }
                }
            }
        }

        private static string MemberName(ICyDcHardwareDie die)
        {
            return "CYDEV_CHIP_MEMBER_" + die.Name.ToUpperInvariant();
        }

        private static string RevisionName(ICyDcHardwareDie die, CyDcSiliconRev rev)
        {
            return "CYDEV_CHIP_REVISION_" + die.Name.ToUpperInvariant() + "_" + rev.ToString().ToUpperInvariant();
        }
    }
}
