using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db.DeviceDb.Catalog;
using System.Globalization;

namespace NorleNo.Device.FitterPSoC.M0S8.Arch
{
    #region CyM0S8DrqHod
    // This implements the DMA hod: it owns the DMA channel boxes and generates
    // the header defines for the channels in use.
    internal class CyM0S8DrqHod : CyPkDrqHod
    {
        #region class properties
        internal const string TERMINAL_TR_UDB  = "tr_udb";
        internal const string TERMINAL_OUT_TR = "out_tr";
        internal const string TERMINAL_DMAC_TR_OUT = "dmac_tr_out";
        internal const string TERMINAL_DMAC_TR_IN = "dmac_tr_in";

        #endregion

        #region Abstracts

        protected override IList<CyPkDrqBox> Drqs
        {
            get { return m_drqs; }
        }       
        #endregion
                
        #region CyM0S8DrqHod (constructor)
        /// <summary>constructor</summary>
        /// <param name="owner">The owner of self, FITTER_HOD_TYPE.Chip.</param>
        /// <param name="loc">A location for drq hod of it's owner chip.</param>
        /// <param name="parms">The chip parameters, providing the number of DMA channels.</param>
        /// <param name="drqName">The name of the DMA module.</param>
        public CyM0S8DrqHod(CyHod owner, CyPkDrqHodLocation loc, CyPkChipParams parms, string drqName)
                    : base(owner, loc, parms, drqName)
        {

            int numDmaChannels = parms.NumDmaChannels;
            // Only the slots are sized here. The boxes are filled in later by CreateBoxes, so the
            // array holds nulls until then.
            m_drqs = new CyPkDrqBox[numDmaChannels];
        }
        #endregion
        
        #region CyM0S8DrqHod (overrides)
        /// <summary>Create owned buses that are carried by this carrier.</summary>
        protected override void CreateHodsAndBuses()
        {
            // The bus is created before base.CreateHodsAndBuses(), which may expect it to exist.
            // It gets one lane per DMA channel.
            m_drqBus = new CyPkBus(this,
                new CyPkBusLocation(0, 0, this.Location), DrqBoxCount,
                0, 0, CyPkBus.BusType.DEMUX, "DMA_MuxBus");
            base.CreateHodsAndBuses();
        }

        /// <summary>Create owned boxes that are infrastructure for this carrier.</summary>
        protected override void CreateBoxes()
        {
            for (int i = 0; i < DrqBoxCount; i++)
            {
                // The channel index is cast to byte, so the location id is only correct for fewer
                // than 256 channels.
                CyPkDrqBoxLocation loc = new CyPkDrqBoxLocation(Location, (byte)i);
                CyPkDrqBox box = new CyPkDrqBox(this, loc, "dma_" + i);
                m_drqs[i] = box;
                // Each box is stored before it is initialized, so it is already in m_drqs while
                // Initialize runs.
                box.Initialize();
            }
            base.CreateBoxes();
        }

        /// <summary>Override for custom implementation.</summary>
        public override void ConnectFFBWires()
        {
            // Do nothing, cpuss will do it when it's connecting its's own FFB wires.
        }

        /// <summary>
        /// Creates connections between the PHUB module and the pins of a specific DMA
        /// channel (idx)
        /// </summary>
        /// <param name="signal">Signal name</param>
        /// <param name="idx">index of the DMA channel</param>
        /// <param name="wire">wire to connect with</param>
        public override void ConnectDrqDsiWire(string signal, int idx, CyWire wire)
        {
        }

        /// <summary>Make an internal connection from the terminin DSI MUX to Drq</summary>
        /// <param name="idx">Drq index.</param>
        /// <param name="wire">Driving wire from the Terminin Mux.</param>
        public override void ConnectTerminWire(int idx, CyWire wire)
        {
        }

        /// <summary>Creates connections between the Drq Box and PHub module</summary>
        /// <param name="idx">index to a specific drq engine.</param>
        /// <param name="wire">wire to connect to</param>
        public override void ConnectTermout0Wire(int idx, CyWire wire)
        {
            // idx must be a valid channel index, and CreateBoxes must already have run, or this
            // throws.
            m_drqs[idx].ConnectToTermout(wire);
        }

        /// <summary>
        /// Creates connections between the Drq Box and Cpusubsystem module
        /// </summary>
        /// <param name="idx">index to a specific drq engine.</param>
        /// <param name="wire">wire to connect to</param>
        public override void ConnectTermout1Wire(int idx, CyWire wire)
        {
        }


        /* Generate definitions for DMA Channel configurations. */
        /// <summary>Generate defines for cydevice.h</summary>
        /// <param name="cgDict">A dictionary to receive define key and value pairs.</param>
        public override void GenerateHeader(Dictionary<string, string> cgDict)
        {
            CyPkChipParams cp = ((CyPkChip)Chip).Params;            
            ICyDcDevice device = cp.Device;
            // This assumes the register map has a "DMAC" block; if the lookup fails, the cast and
            // the later register lookups fail.
            CyBlockInst dmac = (CyBlockInst)device.RegisterMap.GetElementByFullName("DMAC");

            // IRQ number.
            int irq = cp.LocateFFBinIRQ(CyPkFFBLocation.FFBType.CPUSS, 0, "interrupt_dma", -1);
            // A negative value means no CPUSS DMA interrupt was found, and then no
            // interrupt-number define is written.
            if (irq >= 0)
            {
                // The "u" suffix makes the value an unsigned literal in the C header, for example
                // 12 becomes "12u".
                cgDict.Add("CYDEV_INTR_NUMBER_DMA", irq + "u");
            }
            
            /* If a dma channel is carrying a Cell then it is used.  Generate all defines for
             * the cell. */
            uint dmaChannelMask = 0u;
            // Only boxes that carry a DRQ cell count as used channels. An empty box or one
            // carrying another cell type adds nothing to the mask or the defines.
            foreach (CyPkDrqBox box in m_drqs)
            {
                if (box.IsCarryingCell)
                {
                    if (box.Carrying is CyPkDrqCell)
                    {
                        CyPkDrqCell drq = (CyPkDrqCell)box.Carrying;
                        string drqNameEscaped = CyRTLUtils.ConvertRTLNameToHierName(drq.Name);
                        int drqId = box.Location.DrqId;
                        // Bit n marks channel n as used. For example, channels 0 and 2 give a mask
                        // of 5. A channel id of 32 or more cannot be stored in this 32-bit mask.
                        dmaChannelMask |= (1u << drqId);
                        
                        // registers
                        CyRegister reg = dmac.GetRegisterByName("CH_CTL" + drqId);
                        // Dictionary.Add throws on a duplicate key, so two cells whose names
                        // convert to the same hierarchical name make header generation fail.
                        cgDict.Add(drqNameEscaped + "__CH_CTL", reg.ShortDefineAddress);                        
                        
                        // descriptor block
                        CyBlockInst descr = dmac.GetBlockByName("DESCR" + drqId);
                        // There is one define per element of the channel's descriptor block, named
                        // after that element.
                        foreach (CyBlockElement reg1 in descr.Elements)
                        {
                            cgDict.Add(drqNameEscaped + "__DESCR_" + reg1.Name, reg1.ShortDefineAddress);
                        }

                        // Priority
                        cgDict.Add(drqNameEscaped + "__PRIORITY", drq.Priority.ToString());
                        cgDict.Add(drqNameEscaped + "__CHANNEL_NUMBER", drqId.ToString());
                    }
                }
            }

            // Trigger macros are written after the per-channel defines. They use the same
            // cell-name prefix, with different suffixes.
            GenerateTriggerMacros(cgDict);
            
            // This is the total number of channel slots, not the number in use; the mask below
            // holds the ones in use.
            cgDict.Add("CYDEV_DMA_CHANNELS_AVAILABLE", this.DrqBoxCount.ToString());
            cgDict.Add("DMA_CHANNELS_USED__MASK", dmaChannelMask.ToString() + "u");
        }
        #endregion
        
        #region CyM0S8DrqHod(private)

        /// <summary>
        /// Writes out macros for CyDmaTrigger and CyDmaManaged triggers for which DMA channel is
        /// connected to a specific output group/output
        /// </summary>
        /// <param name="cgDict">The output dictionary.</param>
        private void GenerateTriggerMacros(Dictionary<string, string> cgDict)
        {
            CultureInfo inv = CultureInfo.InvariantCulture;  
            

            // The FFB type name is compared as a string with each fixed function's FFB field.
            string ffb = CyPkFFBLocation.FFBType.CPUSS.ToString();
            
            CyPkChipParams cp = ((CyM0S8Chip)Chip).Params;
            
            IList<CyTriggerGroup> trMap = cp.TriggerMap; // This is the master device trigger map

            // Iterate over CY_PM_TR_OUT_GR_*
            for (int i = 0; i < trMap.Count; i++)
            {
                CyTriggerGroup outGroup = trMap[i];

                // Iterate over CY_PM_TR_OUT_GR_*_OUT_*
                for (int j = 0; j < outGroup.Outputs.Length; j++) 
                {
                    // Only the first mux output is used
                    CyFixedFunction fixedFunc = outGroup.Outputs[j][0].Item1; 

                    // Only outputs routed to this DMA hod's CPUSS instance are used. The wire
                    // number is taken as the channel index.
                    if (fixedFunc.FFB == ffb && fixedFunc.Inst == Location.DrqHodId)
                    {
                        int drqid = fixedFunc.Wire;
                        CyPkDrqBox drqBox = GetDrqBox(drqid);                        
                        // Unlike GenerateHeader, any carried cell counts here, not only a DRQ
                        // cell. An empty channel writes no trigger macros.
                        CyCell cell = (drqBox).Carrying as CyCell;

                        if (cell != null)
                        {
                            string cellName = CyRTLUtils.ConvertRTLNameToHierName(cell.Name);
                            
                            // Identifies the trigger group and output the DMA channel is connected to
                            cgDict.Add(cellName + "__TR_GROUP", i.ToString(inv) + "u");
                            // If one channel appears on several trigger outputs, the second Add
                            // with the same key throws.
                            cgDict.Add(cellName + "__TR_OUTPUT", j.ToString(inv) + "u");
                        }
                    }

                }                
            }
        }
        #endregion

        #region CyM0S8DrqHod (private members)
        /// <summary>
        /// The array is indexed by channel id, which is the box's DrqId.
        /// </summary>
        CyPkDrqBox[] m_drqs;
        CyPkBus m_drqBus;    
        #endregion

    }
    #endregion
}
