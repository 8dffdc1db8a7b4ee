/*
 * Builds a wrapper block type named after the holder, with one instance per box. All instances
 * share a single inner block type, created lazily from blkName and cdef. Each inner port is
 * exported as a port with its own net on the wrapper. An empty list yields a wrapper with no
 * instances or ports, and the inner type is never created.
 */
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitLib.Tools.TimingAnalyzer;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
    internal class CyMxS40IrqDrqHodHelper
    {
        public static CySjBlockType GenerateForArch<T>(CySjArch arch, string hodName, string blkName, CyCompDef cdef, IList<T> boxes) where T : CyBox
        {
            CySjBlockType type = null; 
            CySjBlockType hodType = arch.CreateBlockType(hodName);
    	    for (int i = 0; i < boxes.Count; ++i)
    	    {
                CyBox box = boxes[i];
                // The inner type is created once, on the first box, and reused for every later
                // instance.
                if (null == type)
                {
                    //create the block type for the interrupt or drq blocks
                    type = arch.CreateBlockType(blkName);
                    //setup the interrupt or drq block
                    CyPkSjArchGeneratorBase.AddPortsForBlock(type, cdef, null); 
                }
                CySjInst inst = hodType.CreateInst(box.BaseName.ToString(), type);
    			// Row and column are -1, and CompIdx keeps the box's position in the list.
    			inst.CompRow = inst.CompCol = -1;
                inst.CompIdx = i;
                foreach (CySjPort port in type.Ports.Values)
                {
                    // The exported name is derived from the instance and the port, which keeps it
                    // unique per box. Connection code rebuilds the same name to find it.
                    string portName = CyPkSjArchGeneratorBase.GetBlockWrapperPortName(inst, port);
                    CySjPort newPort = hodType.CreatePortAndNet(portName, port.Direction);
                    inst.CreateTerm(port, newPort.Net);
                }
    	    }
            return hodType; 
        }
    }
}
