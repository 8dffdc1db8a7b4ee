// Written from its callers (parts 022 and 033: the fitters make it from their options and hand it to the HDL
// generator): what the HDL generator elaborates and where it writes.
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.ProjMgmt.Model;

namespace NorleNo.Device.FitLib.Tools
{
    /// <summary>The project whose top design is elaborated, the device its components are resolved for, the files written.</summary>
    public class CyHdlOptions
    {
        public CyHdlOptions(LanlaToProjectPSoCExe topProject, ICyDcDevice selectedDevice, string workingDir, string verilogFile, string controlFile)
        {
            TopProject = topProject;
            SelectedDevice = selectedDevice;
            WorkingDir = workingDir;
            VerilogFile = verilogFile;
            ControlFile = controlFile;
        }

        public LanlaToProjectPSoCExe TopProject { get; private set; }
        public ICyDcDevice SelectedDevice { get; private set; }
        public string WorkingDir { get; private set; }
        public string VerilogFile { get; private set; }
        public string ControlFile { get; private set; }
    }
}
