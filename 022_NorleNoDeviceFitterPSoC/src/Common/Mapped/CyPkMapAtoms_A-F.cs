/*
 * Defines the carry-chain component definition and the CapSense cell. The "carrycell" definition
 * declares no ports and is what CyPkCCCell looks up by RawName when it is built. The CapSense cell
 * exposes left and right clock signals through ports of its component definition, stores left and
 * right control modes set by callers, and collects logical ports in call order. Its bitstream
 * holds two ANAIF sections, left then right, each carrying that side's control mode.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
        [NorleNo.Common.Base.CyTypeMapper]
        [CySerializable]
        [Guid("B2497D14-FD7D-43f7-9E9D-0E6016E6649C")]
        internal class CyPkCompDefCCCell : CyCompDef
        {
            public const string RawName = "carrycell";

            public CyPkCompDefCCCell(DralaLix d)
                : base(d, RawName)
            {
            }

            protected CyPkCompDefCCCell(CyArchiver ar)
                : base(ar)
            {
            }
        }

        [NorleNo.Common.Base.CyTypeMapper]
        [CySerializable(Version = 1)]
        [Guid("963F8D58-1079-4ce4-8482-5171EC5B168B")]
        internal class CyPkCapSenseCell : CyPkFFBCell
        {
            /// <summary>
            /// Control modes are plain fields rather than ports. GenerateBitstream writes them into
            /// word 1 of the left and right sections.
            /// </summary>
            private CyPkIOCell.CapSenseMode m_left_control;
            private CyPkIOCell.CapSenseMode m_right_control;
            /// <summary>
            /// Logical ports added through IncludeLogicalPort, in call order. GenerateBitstream
            /// does not read them.
            /// </summary>
            private CyVector<CyPkLogicalPort> m_logicalCSPorts;

            public CyPkCapSenseCell(DralaLix design, CyName name)
                : base(design, design.CompDefMgr.Locate("capsensecell"), name)
            {             
                m_logicalCSPorts = new CyVector<CyPkLogicalPort>(); 
            }

            protected CyPkCapSenseCell(CyArchiver ar)
                : base(ar)
            {
            }

            public static CyPkCapSenseCell Create(DralaLix d, CyName nm)
            {
                return new CyPkCapSenseCell(d, nm);
            }

            public CyPkCompDefCapSenseCell MyCompDef
            {
                get { return (CyPkCompDefCapSenseCell)CompDef; }
            }

            /// <summary>
            /// Reads and writes the signal on the component definition's LeftClk port. RightClk
            /// does the same on its own port.
            /// </summary>
            public CySignal LeftClk
            {
                get
                {
                    return GetSignal(MyCompDef.LeftClk);
                }
                set
                {
                    SetSignal(value, MyCompDef.LeftClk);
                }
            }

            public CySignal RightClk
            {
                get
                {
                    return GetSignal(MyCompDef.RightClk);
                }
                set
                {
                    SetSignal(value, MyCompDef.RightClk);
                }
            }

            public CyPkIOCell.CapSenseMode LeftCtrl
            {
                get { return m_left_control; }
                set { m_left_control = value; }
            }

            public CyPkIOCell.CapSenseMode RightCtrl
            {
                get { return m_right_control; }
                set { m_right_control = value; }
            }

            public void IncludeLogicalPort(CyPkLogicalPort logicalPort)
            {
                m_logicalCSPorts.Add(logicalPort);
            }

            public IEnumerable<CyPkLogicalPort> LogicalPorts
            {
                get { return m_logicalCSPorts; }
            }

            /// <summary>
            /// Builds two 2-word ANAIF sections, one for ANAIF_CFG_CAPSL and one for
            /// ANAIF_CFG_CAPSR. For each block instance, the section's register is the one whose
            /// address equals the instance's own address, or null if none matches.
            /// </summary>
            public override CyConfigBits GenerateBitstream()
            {
                CyLocation loc = Carrier.Location;
                CyConfigBits cb = new CyConfigBits();
                string name;

                name = "ANAIF_CFG_CAPSL";

                CyPkChip chip = Carrier.Chip as CyPkChip;

                // register resolution
                CyBlockRegMap registerMap = chip.Params.Device.RegisterMap;
                CyBlockInst regInst = (CyBlockInst)registerMap.GetElementByFullName(name);
                CyRegister re_register = null;
                foreach (CyRegister reg in regInst.Registers)
                {
                    if(reg.Address == regInst.Address)
                    {
                        re_register = reg;
                        break;
                    }
                }

                CyConfigBitsSection res_cbs = new CyConfigBitsSection(name, re_register, CyDevSection.ANAIF, ConfigBitsWordSize.SINGLE_WORD, 2, Carrier);

                name = "ANAIF_CFG_CAPSR";

                // register resolution
                registerMap = chip.Params.Device.RegisterMap;
                regInst = (CyBlockInst)registerMap.GetElementByFullName(name);
                re_register = null;
                foreach (CyRegister reg in regInst.Registers)
                {
                    if (reg.Address == regInst.Address)
                    {
                        re_register = reg;
                        break;
                    }
                }

                CyConfigBitsSection res_cbs_r = new CyConfigBitsSection(name, re_register, CyDevSection.ANAIF, ConfigBitsWordSize.SINGLE_WORD, 2, Carrier);

                // Word 1 of each section holds the side's control mode cast to an integer. Word 0
                // is not set here.
                res_cbs.SetWord(1, (uint)LeftCtrl);
                res_cbs_r.SetWord(1, (uint)RightCtrl);

                cb.Append(res_cbs);
                cb.Append(res_cbs_r);
                return cb;        
            }
        }
}
