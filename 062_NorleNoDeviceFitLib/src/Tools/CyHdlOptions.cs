// Written from its callers (parts 022 and 033: the fitters make it from their options and hand it to the HDL
// generator): what the HDL generator elaborates and where it writes.
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Device.FitLib.Tools
{
    /// <summary>The project whose top design is elaborated, the device its components are resolved for, the files written.</summary>
    public class CyHdlOptions
    {
        public CyHdlOptions(LanlaToProjectPSoCExe project, ICyDcDevice device, string workingDir, string verilogFile, string controlFile)
        {
            Project = project;
            Device = device;
            WorkingDir = workingDir;
            VerilogFile = verilogFile;
            ControlFile = controlFile;
        }

        public LanlaToProjectPSoCExe Project { get; private set; }
        public ICyDcDevice Device { get; private set; }
        public string WorkingDir { get; private set; }
        public string VerilogFile { get; private set; }
        public string ControlFile { get; private set; }
    }
}
