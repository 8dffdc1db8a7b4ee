/*
 * Turns a flattened design into a mapped design. Each flattened instance becomes a cell built from
 * the device primitive for its component. Each two-terminal signal then links a source terminal to
 * a sink terminal. Every missing primitive is reported, and wiring runs only if all cells were
 * created.
 */
using System;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.Models;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.DWR;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitLib.DesignWideResources.Pins;

#region Code
namespace NorleNo.Device.FitterFM
{
    internal class CyFmMapper
    {

        public static CyRsltOrErr<CyFmMappedDesign> Map(ICyDcDevice device, CyFlatDesign flatDesign)
        {
                        
            CyErr err = CyErr.Ok;
            LanlaToProjectPSoCExe prj = (LanlaToProjectPSoCExe)flatDesign.ElabRoot.Project;
            CyFmMappedDesign design = new CyFmMappedDesign(prj);

            foreach (var inst in flatDesign.Insts)
            {
                CyPrimitiveBlockDef def = device.DeviceParams.GetPrimitive(inst.ElabInst.ComponentName);
                CyParam driverDefines = inst.ElabInst.GetParamByName("driver_defines");
                // Driver defines are passed only when the instance has a driver_defines parameter.
                // Otherwise the default empty string gives an empty Defines array.
                var cell = (driverDefines != null)
                    ? CyFmCell.CreateCell(def, inst.Name, inst.ElabInst.PartialFitterName, driverDefines.ValueAsString)
                    : CyFmCell.CreateCell(def, inst.Name, inst.ElabInst.PartialFitterName);

                if (cell != null)
                    design.AddCell(cell);
                else
                {
                    fmf.MapperUnableToFindPrimitive(CyApp.GetCurrentApp().MessageManager, CyApp.Current.ExecutableName, inst.ElabInst.ComponentName);
                    // The loop keeps going after a failure, so each unmappable instance gets its
                    // own message.
                    err = new CyErr("Mapper error");
                }
            }

            if (err.IsOk)
            {
                foreach (var flatSig in flatDesign.Signals)
                {
                    // Only signals with exactly two terminals are wired here. Signals with any
                    // other terminal count stay unconnected.
                    if (2 == flatSig.TerminalCount)
                    {
                        CyFmTerminal term1 = GetTerminal(design, flatSig, 0);
                        CyFmTerminal term2 = GetTerminal(design, flatSig, 1);

                        // If the second terminal is an output, it becomes the source. Otherwise
                        // the first terminal is the source.
                        if (term2.Direction == CyDirection.CY_OUT)
                            CyFmTerminal.Connect(term2, term1, flatSig.Name);
                        else
                            CyFmTerminal.Connect(term1, term2, flatSig.Name);
                    }
                }
            }

            if (!err.IsOk)
                return new CyRsltOrErr<CyFmMappedDesign>(err);
            else
                return new CyRsltOrErr<CyFmMappedDesign>(design);
        }
        private static CyFmTerminal GetTerminal(CyFmMappedDesign design, CyFlatSignal flatSig, int idx)
        {
            var cell = design.GetCell(flatSig.GetTerminal(idx).Inst.Name);
            CyFlatTerminal flatTerm = flatSig.GetTerminal(idx);
            int flatIdx = flatSig.GetTerminalIndex(idx);
            // One trailing 0 is stripped, and then wide terminals get the bit index appended. For
            // example, data0 of width 4 at index 2 becomes data[2], and en0 of width 1 becomes en.
            // The result is null when the cell has no terminal of that name.
            string name = flatTerm.Name.EndsWith("0") ? flatTerm.Name.Substring(0, flatTerm.Name.Length - 1) : flatTerm.Name;
            var pdlName = (1 == flatTerm.Width) ? name : CyFmTerminal.GetWideName(name, (uint) flatIdx);
            var cellTerm = cell.TryGetTerminal(pdlName);
            return cellTerm;
        }
    }
}
#endregion
