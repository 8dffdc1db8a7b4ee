/*
 * Emits the MxS40 interrupt hardware in four forms: a UDB interrupt configuration bitstream
 * section, code-generation defines, a sysint C source and header pair, and routing-architecture
 * blocks and connections. The boxes in m_interrupts are matched by position with the device's
 * IrqLocations list, both in the bitstream and in the routing connections. GenerateHeader and
 * GenerateSource read the same interrupt resource model for each usable processor. The C text that
 * GenerateSource writes refers to the __INTC_NUMBER, _MUX and _PRIORITY names that GenerateHeader
 * defines, so the two must change together. GenerateBlocksForArch must run before
 * GenerateConnectionsForArch, which looks up the instance it created by BaseName.
 */
using System.Collections.Generic;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitLib.Tools.Router;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitterPSoC.M0S8.Arch;
using NorleNo.Device.FitterPSoC.MxS40.Router;
using System.IO;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib.DesignWideResources;
using System;
using NorleNo.Device.FitLib.DesignWideResources.Interrupts;

namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
	internal class CyMxS40IntrHod : CyM0S8IntrHod, ICySjArchMember, ICyPkCgSpecialCodeCell, ICyPkCgSpecialCell
	{
		/// <summary>
		/// Block type name given to the helper for each interrupt sub-block inside the holder's
		/// block type.
		/// </summary>
		private const string INTERRUPT_TYPE = "interrupt";

		public CyMxS40IntrHod(CyHod owner, CyPkIntrHodLocation loc, string ioInterruptName)
            : base(owner, loc, ioInterruptName)
		{
		}

        /// <summary>
        /// Returns an empty CyConfigBits when the chip has no UDBs. Otherwise it returns one
        /// UDB_INT_CFG section on the INT_CLK_CTL register with two words. Word 0 is 1 if any
        /// carried interrupt comes from a UDB "interrupts" signal. The word at offset 4 holds one
        /// bit per rising-edge UDB wire. Example: UDB interrupts on wires 2 and 5, only wire 5
        /// rising, gives valid = 1 and edges = 1 &lt;&lt; 5 = 0x20.
        /// </summary>
        public override CyConfigBits GeneratePhysicalBitstream()
        {
            CyConfigBits cfg = new CyConfigBits(); 

            CyDcDeviceParams p = Chip.DeviceNode.DeviceParams;

            // The product is zero when either dimension is zero. For example, 4 columns by 0 rows
            // means no UDB array, so no section is added.
            if ((p.UDBColumnsInChop * p.UDBRowsInChop) != 0)
            {
                CyBlockInst udbif = ((CyMxS40SrssChip)Chip).GetUdbifBlock();

                CyRegister reg = udbif.GetRegisterByName("INT_CLK_CTL");
                CyConfigBitsSection sect = new CyConfigBitsSection("UDB_INT_CFG", reg, CyDevSection.CLKDIST, ConfigBitsWordSize.BITS_32, 8);
                sect.InitializationType = CyConfigBitsSection.InitType.DEFAULT;
                // The section is appended before its words are filled. The SetWords calls below
                // then change the object already in cfg.
                cfg.Append(sect); 

                uint edges = 0;
                bool valid = false;

        		// The box index j also indexes IrqLocations, so the box order must match the
        		// device's IRQ list.
        		for (int j = 0; j < InterruptBoxCount; ++j)
                {
                    // The 'as' cast yields null for empty boxes and for cells that are not
                    // interrupt cells, and both are skipped.
                    CyPkInterruptCell carrier = GetInterruptBox(j).Carrying as CyPkInterruptCell;

                    if (carrier != null)
                    {

                        CyIrqConnectionInfo info = p.IrqLocations[j];
                        CyFixedFunction ff = CyPkChipParams.ParseFixedFunction(info.FFB, info.FFBSig);
                        // Only lines driven by the UDB "interrupts" signal count. Interrupts from
                        // fixed-function blocks change neither word.
                        if ((ff.FFB == CyPkFFBLocation.FFBType.UDB.ToString()) &&
                            (ff.Signal == "interrupts"))
                        {
                            valid = true;

                            CyPkInterruptCell.InterruptType type = CyPkInterruptCell.GetIntrTypeFromCell(carrier);
                            // Level and falling-edge types leave their wire's bit clear. They
                            // still set valid.
                            if (type == CyPkInterruptCell.InterruptType.EDGE_RISING)
                            {
                                edges = edges | (1u << ff.Wire); 
                            }
                        }
                    }
                }

                sect.SetWords(0, (uint)(valid ? 1 : 0), ConfigBitsWordSize.WORD);
                sect.SetWords(4, edges, ConfigBitsWordSize.WORD);
            }

            return cfg; 
        }

        /// <summary>
        /// Adds the defines for each carried interrupt under both a double-underscore and a
        /// single-underscore name. Dictionary.Add throws if a key already exists, so a name that is
        /// already present, or one that repeats, makes this throw.
        /// </summary>
        public override void GenerateHeader(Dictionary<string, string> cgDict)
        {
            ICyInterruptModel resModel = ((CyPkDB)DB).DWRMgr.GetResourceModel<ICyInterruptModel>(CyResourceType.INTERRUPT);
            Dictionary<string, Dictionary<CyDcProcessor, CyInterruptData>> intrData = resModel.GetInterruptData();
            foreach (CyPkIntrBox intrBox in m_interrupts)
            {
                if (intrBox.IsCarryingCell)
                {
                    string bName = CyRTLUtils.ConvertRTLNameToHierName(intrBox.CarriedAsCell.Name);
                    string guid = resModel.GetGUIDByHierName(bName);
                    // The IRQ number is the box location's IntrId with a C unsigned suffix, so 17
                    // becomes "17u".
                    int irq = intrBox.Location.IntrId;
                    cgDict.Add(bName + "__INTC_NUMBER", string.Format("{0}u", irq));
                    cgDict.Add(bName + "_INTC_NUMBER", string.Format("{0}u", irq));
                    foreach (CyDcProcessor processor in Design.Chip.DeviceNode.UsableProcessors)
                    {
                        CyInterruptData pb = resModel.GetInterruptData(intrData, processor, guid);
                        // Only processors to which this interrupt is assigned get ASSIGNED and
                        // PRIORITY entries. Other processors get no defines for it.
                        if (pb.Assigned)
                        {
                            string pName = processor.GetSerializationName().ToUpper();
                            cgDict.Add(string.Format("{0}__INTC_{1}_ASSIGNED", bName, pName), "1");
                            cgDict.Add(string.Format("{0}_INTC_{1}_ASSIGNED", bName, pName), "1");
                            cgDict.Add(string.Format("{0}__INTC_{1}_PRIORITY", bName, pName), string.Format("{0}u", pb.Priority.Priority));
                            cgDict.Add(string.Format("{0}_INTC_{1}_PRIORITY", bName, pName), string.Format("{0}u", pb.Priority.Priority));
                            // Only M0 processors get a MUX define. A negative vector is written as
                            // 0, so -1 becomes "0u".
                            if (processor.Type == CyDcProcessorType.M0)
                            {
                                int vector = pb.Vector;
                                if (vector < 0)
                                {
                                    vector = 0;
                                }
                                cgDict.Add(string.Format("{0}__INTC_{1}_MUX", bName, pName), string.Format("{0}u", vector));
                                cgDict.Add(string.Format("{0}_INTC_{1}_MUX", bName, pName), string.Format("{0}u", vector));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes cyfitter_sysint_cfg.h and .c using relative paths, then returns both as build
        /// items. The files are written even when nothing is assigned, in which case they hold only
        /// the preamble, includes and header guard.
        /// </summary>
        public IEnumerable<Tuple<string, CyBuildItem>> GenerateSource()
        {
            ICyInterruptModel resModel = ((CyPkDB)DB).DWRMgr.GetResourceModel<ICyInterruptModel>(CyResourceType.INTERRUPT);
            Dictionary<string, Dictionary<CyDcProcessor, CyInterruptData>> intrData = resModel.GetInterruptData();
            using (StreamWriter hSW = new StreamWriter("cyfitter_sysint_cfg.h"))
            using (StreamWriter cSW = new StreamWriter("cyfitter_sysint_cfg.c"))
            {
                string headerGuard = CyApiGenerator.GenIdentNameFromPath("cyfitter_sysint_cfg.h");
                hSW.Write(CyBasic.GetFileCommentC("cyfitter_sysint_cfg.h"));
                cSW.Write(CyBasic.GetFileCommentC("cyfitter_sysint_cfg.c"));
                hSW.WriteLine();

                CyApiGenerator.GenerateHeaderGuardStart(hSW, headerGuard, CyIncludeFileType.System);
                hSW.WriteLine();

                CyApiGenerator.GenerateHeaderInclude(hSW, CyIncludeFileType.System, "sysint/cy_sysint.h");
                hSW.WriteLine();
                
                cSW.WriteLine();
                cSW.WriteLine(string.Format("#include \"{0}\"", "cyfitter_sysint.h"));
                cSW.WriteLine(string.Format("#include \"{0}\"", "cyfitter_sysint_cfg.h"));
                cSW.WriteLine();

                // The text is gathered per processor so that each processor's entries end up
                // together under one #if, even though the loop goes box by box.
                Dictionary<CyDcProcessor, StringBuilder> cBuilders = new Dictionary<CyDcProcessor, StringBuilder>();
                Dictionary<CyDcProcessor, StringBuilder> hBuilders = new Dictionary<CyDcProcessor, StringBuilder>();
 
                foreach (CyPkIntrBox intrBox in m_interrupts)
                {
                    if (intrBox.IsCarryingCell)
                    {
                        string bName = CyRTLUtils.ConvertRTLNameToHierName(intrBox.CarriedAsCell.Name);
                        string guid = resModel.GetGUIDByHierName(bName);
                        foreach (CyDcProcessor processor in Design.Chip.DeviceNode.UsableProcessors)
                        {
                            CyInterruptData pb = resModel.GetInterruptData(intrData, processor, guid);
                            if (pb.Assigned)
                            {
                                // Split up by processor
                                StringBuilder cBuilder, hBuilder;
                                // Builders are created only on first use. A processor with no
                                // assigned interrupt gets no #if block in either file.
                                if (!cBuilders.TryGetValue(processor, out cBuilder))
                                {
                                    cBuilders[processor] = cBuilder = new StringBuilder();
                                }
                                if (!hBuilders.TryGetValue(processor, out hBuilder))
                                {
                                    hBuilders[processor] = hBuilder = new StringBuilder();
                                }

                                string pName = processor.GetSerializationName().ToUpper();

                                hBuilder.AppendLine(string.Format("    #define {0}__INTC_ASSIGNED 1u", bName));
                                hBuilder.AppendLine(string.Format("    extern const cy_stc_sysint_t {0}_cfg;", bName));
                                hBuilder.AppendLine();

                                cBuilder.AppendLine(string.Format("    /* {0} */", bName));
                                cBuilder.AppendLine(string.Format("    const cy_stc_sysint_t {0}_cfg = {1}", bName, "{"));
                                // On M0 the source is the MUX define and cm0pSrc is the IRQ
                                // number. Other processors take the IRQ number directly. This
                                // matches GenerateHeader defining MUX only for M0.
                                if (processor.Type == CyDcProcessorType.M0)
                                {
                                    cBuilder.AppendLine(string.Format("        .intrSrc = (IRQn_Type){0}__INTC_{1}_MUX,", bName, pName));
                                    cBuilder.AppendLine(string.Format("        .cm0pSrc = (cy_en_intr_t){0}__INTC_NUMBER,", bName));
                                } else
                                {
                                    cBuilder.AppendLine(string.Format("        .intrSrc = (IRQn_Type){0}__INTC_NUMBER,", bName));
                                }
                                cBuilder.AppendLine(string.Format("        .intrPriority = {0}__INTC_{1}_PRIORITY", bName, pName));
                                cBuilder.AppendLine("    };");
                                cBuilder.AppendLine();
                            }
                        }
                    }
                }

                // Each processor's C definitions are wrapped in #if on that processor's define, so
                // each core compiles only its own configuration structs.
                foreach (var cEntry in cBuilders)
				{
                    string prDefine = CyApiGenerator.GetProcessorDefine(cEntry.Key);
                    cSW.WriteLine(string.Format("/* {0} */", cEntry.Key.DisplayName));
                    cSW.WriteLine(string.Format("#if ({0})", prDefine));
                    cSW.WriteLine();
                    cSW.Write(cEntry.Value);
                    cSW.WriteLine(string.Format("#endif /* {0} */", prDefine));
                    cSW.WriteLine();
				}

                // The header blocks mirror the source blocks, declaring the extern structs and
                // ASSIGNED flags under the same processor guard.
                foreach (var cEntry in hBuilders)
				{
                    string prDefine = CyApiGenerator.GetProcessorDefine(cEntry.Key);
                    hSW.WriteLine(string.Format("/* {0} */", cEntry.Key.DisplayName));
                    hSW.WriteLine(string.Format("#if ({0})", prDefine));
                    hSW.Write(cEntry.Value);
                    hSW.WriteLine(string.Format("#endif /* {0} */", prDefine));
                    hSW.WriteLine();
				}

                // The guard end has to be the last write to the header, and it happens before the
                // writers are disposed.
                CyApiGenerator.GenerateHeaderIncludeGuardEnd(hSW, headerGuard, CyIncludeFileType.System);
            }

            // This runs after both using blocks have closed, so the files are flushed and closed
            // when the items are returned.
            return new List<Tuple<string, CyBuildItem>>() 
            {
                Tuple.Create("cyfitter_sysint_cfg.h", new CyBuildItem(CyBuildType.HEADER, "Pins and Interrupts", false)),
                Tuple.Create("cyfitter_sysint_cfg.c", new CyBuildItem(CyBuildType.SOURCE_C, "Pins and Interrupts", false)),
            };
        }

		/// <summary>
		/// Builds the holder's block type through the helper, with one interrupt sub-instance per
		/// box. It then places one instance of that type under parent, named BaseName, and returns
		/// that name.
		/// </summary>
		public IEnumerable<string> GenerateBlocksForArch(CySjArch arch, CySjBlockType parent)
		{
            //interrupt block type
            CyPkDesignMapped map = (CyPkDesignMapped)Owner.DB.MappedDesign;
            
            CySjBlockType intrType = CyMxS40IrqDrqHodHelper.GenerateForArch(arch, this.BaseName, INTERRUPT_TYPE, map.CompDefInterruptCell, m_interrupts); 

            //create the HOD inst
            CySjInst intrInst = parent.CreateInst(this.BaseName, intrType);

			return new string[] { intrInst.Name };
		}
               
        /// <summary>
        /// For each device IRQ location i, finds the routing term that drives it and wires it to
        /// the interrupt port of box i. It depends on the instance and the wrapper port names
        /// created in GenerateBlocksForArch.
        /// </summary>
        public void GenerateConnectionsForArch(CySjArch arch, CySjBlockType parent)
        {
            CyPkDesignMapped map = (CyPkDesignMapped)DB.MappedDesign;
            CyPkCompDefInterruptCell cdefInterrupt = map.CompDefInterruptCell;
            CySjInst intrInst = parent.Insts[this.BaseName];
            CyDcDeviceParams devParams = map.Chip.DeviceNode.DeviceParams;

            IList<CyIrqConnectionInfo> irqLocs = devParams.IrqLocations;

            for (int i = 0; i < irqLocs.Count; ++i)
            {
                CyFixedFunction irq = CyPkChipParams.ParseFixedFunction(irqLocs[i].FFB, irqLocs[i].FFBSig);
                // Enum.Parse throws if the FFB string is not a member of FFBType.
                CyPkFFBLocation.FFBType ffbType = ((CyPkFFBLocation.FFBType)Enum.Parse(typeof(CyPkFFBLocation.FFBType), irq.FFB));

                // get routing term
                CySjTerm term = null; 
                // UDB sources are reached through a DSI location. If no DSI location is found,
                // term stays null and that IRQ gets no connection.
                if (CyPkFFBLocation.FFBType.UDB == ffbType)
                {
                    // inputs
                    CyDSILocation dest = devParams.LocationOnDSI(irq.FFB, irq.Inst, irq.Signal, irq.Wire);
                    if (dest != null)
                    {
                        term = CyMxS40SjArchGenerator.GetDsiTerm(arch, devParams, dest);
                    }
                }
                else
                {
                    term = CyMxS40SjArchGenerator.GetFFBTerm(arch, ffbType, irq.Inst, irq.Signal, irq.Wire);
                }

                // make the connection
                if (term != null)
                {
                    // Indexes m_interrupts with the IRQ location index, so there must be at least
                    // as many boxes as IRQ locations.
                    string boxName = m_interrupts[i].BaseName;
                    string intrPortName = CyPkSjArchGeneratorBase.GetBlockWrapperPortName(boxName, cdefInterrupt.Interrupt.Name);
                    // The port name is rebuilt the same way the helper named the exported ports,
                    // so it resolves to the box's interrupt port on the holder block.
                    intrInst.CreateTerm(intrInst.Block.Ports[intrPortName], term.Net);
                }
            }
        }
        
        /// <summary>
        /// Routed switches need no action here. The method always reports success.
        /// </summary>
        public bool ApplySwitch(CySignal sig, CySjRoutedSwitch sw, bool from, bool routeSuccess)
        {
            return true; 
        }

		/// <summary>
		/// Routed terminals likewise need no action, and the method always returns true.
		/// </summary>
		public bool ApplyTerminal(CySignal sig, CySjRoutedTerminal term, bool routeSuccess)
        {
            return true;
        }
	}
}
