/*
 * Attaches the block nodes of a vera graph to the chip's analog boxes. For each block node that
 * names a compdef, the compdef's kind decides how ItemIdx is turned into a box: a fixed-function
 * block, an IO pin within a port, or a pair of SIO pins. The node is then registered in the box
 * under its port name, and the box is stored on the node.
 */
using NorleNo.Common.Base;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.P35.Arch;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    class CyARGMapper
    {
        private CyPkDesignMapped m_design;
        private CyP3Chip m_chip;

        public CyARGMapper(CyPkDesignMapped mappedDesign)
        {
            m_design = mappedDesign;
            // The design's chip must be a CyP3Chip, or the cast throws.
            m_chip = (CyP3Chip) m_design.Chip;
        }

        /// <summary>
        /// Maps the nodes that got put into voltage boxes into the correct
        ///  location within the ARG.
        /// </summary>
        public void MapARGOntoBoxes(CyHyperGraph<CyVeraNodeData, CyVeraEdgeData> arGraph)
        {
            foreach (CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node in arGraph.Nodes)
            {
                if (node.Data.IsBlock
                    && null != node.Data.AspNodeData.CompdefName)
                {
                    CyCompDef compdef
                        = m_design.CompDefMgr.Locate(node.Data.AspNodeData.CompdefName);
                    // ItemIdx is the instance number used to choose the box below.
                    int instanceNum = node.Data.AspNodeData.ItemIdx;

                    ICyAnalogBox box = null;
                    if (compdef is CyPkFFBCompDef)
                    {
                        CyPkFFBCompDef ffb = (CyPkFFBCompDef)compdef;
                        box = m_chip.GetFFBAt(ffb.FFBType, instanceNum);
                    }
                    else if (compdef is CyPkCompDefIOCell)
                    {
                        // ItemIdx is split into a port and a pin. With 8 IO boxes per port,
                        // ItemIdx 19 gives port 2 and pin 3.
                        CyPkIOPort port = m_chip.GetPortAt(node.Data.AspNodeData.ItemIdx
                            / m_chip.Params.NumIoBoxesPerPort);
                        box = (CyP3IOBox)port.GetIo(
                            node.Data.AspNodeData.ItemIdx % m_chip.Params.NumIoBoxesPerPort);
                    }
                    else if (compdef is CyPkCompDefSIORef)
                    {
                        CyPkIOPort sioPort = m_chip.GetSIOPort();
                        if (null != sioPort)
                        {
                            // SIO reference k covers pins 2k and 2k+1. Both pins get the node, but
                            // only the even pin becomes the node's Box.
                            box = (CyP3IOBox)sioPort.GetIo(node.Data.AspNodeData.ItemIdx * 2);
                            ICyAnalogBox pairedBox
                                = (CyP3IOBox)sioPort.GetIo(node.Data.AspNodeData.ItemIdx * 2 + 1);
                            pairedBox.AddVeraNode(node.Data.AspNodeData.PortName, node);
                        }
                    }
                        
                    
                    // Compdefs of other kinds, or an SIO reference on a chip without an SIO port,
                    // leave the node unmapped.
                    if (null != box)
                    {
                        box.AddVeraNode(node.Data.AspNodeData.PortName, node);
                        node.Data.Box = box.GetAsBox();
                    }

                }
            }
        }


 
    }
}
