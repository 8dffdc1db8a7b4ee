/*
 * Defines the port layout of several hardware block types, one definition class per block. Each
 * class's public constructor registers its ports by name, direction and signal type through
 * AddPortDef, keeping each returned CyPortDef in a readonly field. A second, protected constructor
 * only passes a CyArchiver to the base class. Classes that implement ICyMappable turn an RTL
 * component into a matching mapped cell: they create the cell in the mapper's mapped design under
 * the RTL component's name, run mapper.MapGeneral on the pair, and return the cell. The I2S and
 * Isr definitions declare ports but no mapping method.
 */
using System;

namespace NorleNo.Device.FitterPSoC.MxS40.Arch
{
    #region Usb
    /// <summary>
    /// USB definition with eleven ports. The two DMA ports go through a longer AddPortDef overload
    /// that also takes a null argument and the value 8; the other nine use the short form.
    /// </summary>
    [NorleNo.Common.Base.CyTypeMapperAttribute]
    [System.Runtime.InteropServices.GuidAttribute("FE39A0F6-350C-5BCC-A59E-B2FC1AF0CAB4")]
    [NorleNo.Common.Base.CySerializableAttribute]
    internal class CyCompDefMxS40UsbV1_0Rtl : NorleNo.Common.Db.DeviceDb.Arch.CyCompDef, Device.FitterPSoC.Common.Arch.ICyMappable
    {
        /// <summary>
        /// Name handed to the base constructor, so each definition class carries its own fixed name
        /// string.
        /// </summary>
        public const String RAW_NAME = "cy_mxs40_usb_v1_0";

        /// <summary>
        /// The port fields are readonly, so only this class's constructors can assign them. The
        /// public constructor sets each of them from the matching AddPortDef call.
        /// </summary>
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef UsbDpPad;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef UsbDmPad;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef InterruptLo;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef InterruptMed;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef InterruptHi;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef DmaReq;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef DmaBurstend;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef DsiUsbSof;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef ClkUsbDev;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef ClkUsbHost;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef ClockDevBrs;

        /// <summary>
        /// Passes the archiver to the base class and assigns no port fields. Any code that reads
        /// these fields after this constructor depends on whatever the base class or archiver
        /// restores.
        /// </summary>
        protected CyCompDefMxS40UsbV1_0Rtl(NorleNo.Common.Base.CyArchiver ar)
          : base(ar)		
        {
        }

        /// <summary>
        /// Registers every port in a fixed sequence. Each field name mirrors the port string it
        /// holds, for example UsbDpPad for "usb_dp_pad".
        /// </summary>
        public CyCompDefMxS40UsbV1_0Rtl(NorleNo.Common.Db.DeviceDb.Arch.DralaLix design)
          : base(design, RAW_NAME)
        {
            // Both pad ports are declared as outputs with a single regular signal type, the same
            // as the three interrupt ports that follow.
            this.UsbDpPad = this.AddPortDef("usb_dp_pad", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.UsbDmPad = this.AddPortDef("usb_dm_pad", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.InterruptLo = this.AddPortDef("interrupt_lo", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.InterruptMed = this.AddPortDef("interrupt_med", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.InterruptHi = this.AddPortDef("interrupt_hi", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            // Only dma_req and dma_burstend use the overload with the extra null and 8 arguments.
            // The request port is an output and the burst-end port an input.
            this.DmaReq = this.AddPortDef("dma_req", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, null, 8, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.DmaBurstend = this.AddPortDef("dma_burstend", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, null, 8, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.DsiUsbSof = this.AddPortDef("dsi_usb_sof", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            // The three clock ports are all inputs.
            this.ClkUsbDev = this.AddPortDef("clk_usb_dev", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.ClkUsbHost = this.AddPortDef("clk_usb_host", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.ClockDevBrs = this.AddPortDef("clock_dev_brs", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
        }
        #region ICyMappable Members

        /// <summary>
        /// Builds the mapped counterpart of one RTL component of this type. The result is returned
        /// as the base CyComp type so the mapper can treat every mappable definition the same way.
        /// </summary>
        public NorleNo.Common.Db.DeviceDb.Arch.CyComp CreateMappedComp(Device.FitterPSoC.Common.Mapper.CyPkMapInternal mapper, NorleNo.Common.Db.DeviceDb.Arch.CyComp rtlComp)
        {
            // The cell is created inside mapper.DB.MappedDesign and takes rtlComp.Name, so the
            // mapped cell carries the same name as the RTL component it came from.
            Mapped.CyMxS40UsbV1_0Cell cell = new Mapped.CyMxS40UsbV1_0Cell(mapper.DB.MappedDesign, rtlComp.Name);
            // MapGeneral is called with both trailing arguments null, and the cell is returned
            // only after this call completes. Every mapping method in this file calls it the same
            // way.
            mapper.MapGeneral(rtlComp, cell, null, null);
            return cell;
        }

        #endregion
    }

    #endregion

    #region Ipc
    /// <summary>
    /// IPC definition with a single output port, interrupt. Its mapping method has the same create,
    /// map and return shape as the USB one.
    /// </summary>
    [NorleNo.Common.Base.CyTypeMapperAttribute]
    [NorleNo.Common.Base.CySerializableAttribute]
    [System.Runtime.InteropServices.GuidAttribute("8892915D-65FE-53F7-899F-A1E8B4416DF7")]
    internal class CyCompDefMxS40IpcV1_0Rtl : NorleNo.Common.Db.DeviceDb.Arch.CyCompDef, Device.FitterPSoC.Common.Arch.ICyMappable
    {
        public const String RAW_NAME = "cy_mxs40_ipc_v1_0";

        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Interrupt;
          
        /// <summary>
        /// Like every protected constructor here, this passes the archiver through and sets no port
        /// field.
        /// </summary>
        protected CyCompDefMxS40IpcV1_0Rtl(NorleNo.Common.Base.CyArchiver ar)
          : base(ar)
		{
		}

        public CyCompDefMxS40IpcV1_0Rtl(NorleNo.Common.Db.DeviceDb.Arch.DralaLix design)
          : base(design, RAW_NAME)
        {
            // Interrupt is the only field, so a definition built this way has exactly one port
            // registered in its constructor.
            this.Interrupt = this.AddPortDef("interrupt", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
        }

        #region ICyMappable Members

		/// <summary>
		/// Creates a CyMxS40IpcV1_0Cell with the RTL component's name, runs the general mapping on
		/// it, and returns it.
		/// </summary>
		public NorleNo.Common.Db.DeviceDb.Arch.CyComp CreateMappedComp(Device.FitterPSoC.Common.Mapper.CyPkMapInternal mapper, NorleNo.Common.Db.DeviceDb.Arch.CyComp rtlComp)
		{
			Mapped.CyMxS40IpcV1_0Cell cell = new Mapped.CyMxS40IpcV1_0Cell(mapper.DB.MappedDesign, rtlComp.Name);
			mapper.MapGeneral(rtlComp, cell, null, null);
			return cell;
		}

        #endregion

    }
    #endregion

    #region Crypto
    /// <summary>
    /// Crypto definition with the same layout as IPC: one output port named interrupt and the same
    /// mapping shape.
    /// </summary>
    [NorleNo.Common.Base.CyTypeMapperAttribute]
    [NorleNo.Common.Base.CySerializableAttribute]
    [System.Runtime.InteropServices.GuidAttribute("6EE4CBCF-F86C-5A7D-AD15-45E061791529")]
    internal class CyCompDefMxS40CryptoV1_0Rtl : NorleNo.Common.Db.DeviceDb.Arch.CyCompDef, Device.FitterPSoC.Common.Arch.ICyMappable
    {
        public const String RAW_NAME = "cy_mxs40_crypto_v1_0";

        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Interrupt;
          
        protected CyCompDefMxS40CryptoV1_0Rtl(NorleNo.Common.Base.CyArchiver ar)
          : base(ar)
		{
		}

        public CyCompDefMxS40CryptoV1_0Rtl(NorleNo.Common.Db.DeviceDb.Arch.DralaLix design)
          : base(design, RAW_NAME)
        {
            // Registered as an output with a single regular signal type, the same as the IPC
            // interrupt port.
            this.Interrupt = this.AddPortDef("interrupt", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
        }

        #region ICyMappable Members

		/// <summary>
		/// Differs from the IPC mapping only in the cell type it creates, CyMxS40CryptoV1_0Cell.
		/// </summary>
		public NorleNo.Common.Db.DeviceDb.Arch.CyComp CreateMappedComp(Device.FitterPSoC.Common.Mapper.CyPkMapInternal mapper, NorleNo.Common.Db.DeviceDb.Arch.CyComp rtlComp)
		{
			Mapped.CyMxS40CryptoV1_0Cell cell = new Mapped.CyMxS40CryptoV1_0Cell(mapper.DB.MappedDesign, rtlComp.Name);
			mapper.MapGeneral(rtlComp, cell, null, null);
			return cell;
		}

        #endregion
    }
    #endregion

    #region Profile
	/// <summary>
	/// Profile definition with four ports. Clock, tr_start and tr_stop are inputs, and interrupt is
	/// the only output.
	/// </summary>
	[NorleNo.Common.Base.CyTypeMapperAttribute]
    [NorleNo.Common.Base.CySerializableAttribute]
    [System.Runtime.InteropServices.GuidAttribute("165AC7CB-B13E-5F80-A457-A81FCFC0F86B")]
    internal class CyCompDefMxS40ProfileV1_0Rtl : NorleNo.Common.Db.DeviceDb.Arch.CyCompDef, Device.FitterPSoC.Common.Arch.ICyMappable
    {
        public const String RAW_NAME = "cy_mxs40_profile_v1_0";

        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Clock;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Interrupt;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef TrStart;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef TrStop;

        protected CyCompDefMxS40ProfileV1_0Rtl(NorleNo.Common.Base.CyArchiver ar)
          : base(ar)
		{
		}

        public CyCompDefMxS40ProfileV1_0Rtl(NorleNo.Common.Db.DeviceDb.Arch.DralaLix design)
          : base(design, RAW_NAME)
        {
            // Ports are registered in the order clock, interrupt, tr_start, tr_stop.
            this.Clock = this.AddPortDef("clock", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.Interrupt = this.AddPortDef("interrupt", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.TrStart = this.AddPortDef("tr_start", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.TrStop = this.AddPortDef("tr_stop", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
        }

        #region ICyMappable Members

		/// <summary>
		/// Maps to a CyMxS40ProfileV1_0Cell with the usual create, MapGeneral and return steps.
		/// </summary>
		public NorleNo.Common.Db.DeviceDb.Arch.CyComp CreateMappedComp(Device.FitterPSoC.Common.Mapper.CyPkMapInternal mapper, NorleNo.Common.Db.DeviceDb.Arch.CyComp rtlComp)
		{
			Mapped.CyMxS40ProfileV1_0Cell cell = new Mapped.CyMxS40ProfileV1_0Cell(mapper.DB.MappedDesign, rtlComp.Name);
			mapper.MapGeneral(rtlComp, cell, null, null);
			return cell;
		}

        #endregion

    }
    #endregion

    #region I2S
    /// <summary>
    /// I2S definition with fifteen ports. The class does not implement ICyMappable, so it has no
    /// CreateMappedComp here.
    /// </summary>
    [NorleNo.Common.Base.CyTypeMapperAttribute]
    [NorleNo.Common.Base.CySerializableAttribute]
    [System.Runtime.InteropServices.GuidAttribute("16BFAB94-6CE6-5CAA-AA38-625E5A5542F9")]
    internal class CyCompDefMxS40I2sV1_0Rtl : NorleNo.Common.Db.DeviceDb.Arch.CyCompDef
    {
        public const String RAW_NAME = "cy_mxs40_i2s_v1_0";

        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Clock;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef ClkI2sIf;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef TxSckM;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef TxSckS;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef TxWsM;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef TxWsS;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef TxSdo;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef RxSckM;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef RxSckS;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef RxWsM;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef RxWsS;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef RxSdi;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef TrI2sTxReq;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef TrI2sRxReq;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Interrupt;
        
        protected CyCompDefMxS40I2sV1_0Rtl(NorleNo.Common.Base.CyArchiver ar)
          : base(ar)		
        {
        }

        public CyCompDefMxS40I2sV1_0Rtl(NorleNo.Common.Db.DeviceDb.Arch.DralaLix design)
          : base(design, RAW_NAME)
        {
            // The two clock inputs are registered first, then the transmit side, the receive side,
            // the two trigger requests and the interrupt.
            this.Clock = this.AddPortDef("clock", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.ClkI2sIf = this.AddPortDef("clk_i2s_if", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            // Clock and word-select ports come in pairs. The _m variant is always an output and
            // the _s variant always an input, for both the tx and the rx side.
            this.TxSckM = this.AddPortDef("tx_sck_m", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.TxSckS = this.AddPortDef("tx_sck_s", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.TxWsM = this.AddPortDef("tx_ws_m", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.TxWsS = this.AddPortDef("tx_ws_s", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            // tx_sdo is an output and rx_sdi an input, so the serial data lines run in opposite
            // directions.
            this.TxSdo = this.AddPortDef("tx_sdo", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.RxSckM = this.AddPortDef("rx_sck_m", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.RxSckS = this.AddPortDef("rx_sck_s", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.RxWsM = this.AddPortDef("rx_ws_m", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.RxWsS = this.AddPortDef("rx_ws_s", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.RxSdi = this.AddPortDef("rx_sdi", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            // Both trigger request ports and the interrupt are outputs.
            this.TrI2sTxReq = this.AddPortDef("tr_i2s_tx_req", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.TrI2sRxReq = this.AddPortDef("tr_i2s_rx_req", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.Interrupt = this.AddPortDef("interrupt", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
        }
    }
    #endregion

    #region Pdm

    /// <summary>
    /// PDM definition with five ports. Clock and pdm_data are inputs; pdm_clk, tr_pdm_rx_req and
    /// interrupt are outputs.
    /// </summary>
    [NorleNo.Common.Base.CyTypeMapperAttribute]
    [NorleNo.Common.Base.CySerializableAttribute]
    [System.Runtime.InteropServices.GuidAttribute("7E51C1AF-DB2E-53D4-B083-D942124F92B7")]
    internal class CyCompDefMxS40PdmV1_0Rtl : NorleNo.Common.Db.DeviceDb.Arch.CyCompDef, Device.FitterPSoC.Common.Arch.ICyMappable
    {
        public const String RAW_NAME = "cy_mxs40_pdm_v1_0";

        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Clock;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef PdmClk;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef PdmData;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef TrPdmRxReq;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Interrupt;

        protected CyCompDefMxS40PdmV1_0Rtl(NorleNo.Common.Base.CyArchiver ar)
          : base(ar)		
        {
        }

        public CyCompDefMxS40PdmV1_0Rtl(NorleNo.Common.Db.DeviceDb.Arch.DralaLix design)
          : base(design, RAW_NAME)
        {
            // Every port here uses the single regular signal type; no analog ports are declared.
            this.Clock = this.AddPortDef("clock", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.PdmClk = this.AddPortDef("pdm_clk", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.PdmData = this.AddPortDef("pdm_data", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.TrPdmRxReq = this.AddPortDef("tr_pdm_rx_req", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.Interrupt = this.AddPortDef("interrupt", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
        }

        #region ICyMappable Members

		/// <summary>
		/// Maps to a CyMxS40PdmV1_0Cell and passes no extra arguments to MapGeneral.
		/// </summary>
		public NorleNo.Common.Db.DeviceDb.Arch.CyComp CreateMappedComp(Device.FitterPSoC.Common.Mapper.CyPkMapInternal mapper, NorleNo.Common.Db.DeviceDb.Arch.CyComp rtlComp)
		{
			Mapped.CyMxS40PdmV1_0Cell cell = new Mapped.CyMxS40PdmV1_0Cell(mapper.DB.MappedDesign, rtlComp.Name);
			mapper.MapGeneral(rtlComp, cell, null, null);
			return cell;
		}

        #endregion
    }
    #endregion

    #region Lpcomp
    /// <summary>
    /// Low-power comparator definition. It is the first class here to mix signal types: two analog
    /// inputs and one digital output.
    /// </summary>
    [NorleNo.Common.Base.CyTypeMapperAttribute]
    [NorleNo.Common.Base.CySerializableAttribute]
    [System.Runtime.InteropServices.GuidAttribute("C86626CC-E0B4-5E0B-89E6-8F366BBC4DDE")]
    internal class CyCompDefMxS40LpcompV1_0Rtl : NorleNo.Common.Db.DeviceDb.Arch.CyCompDef, Device.FitterPSoC.Common.Arch.ICyMappable
    {
        public const String RAW_NAME = "cy_mxs40_lpcomp_v1_0";

        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Inp;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Inn;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef DsiComp;

        protected CyCompDefMxS40LpcompV1_0Rtl(NorleNo.Common.Base.CyArchiver ar)
          : base(ar)
		{
		}

        public CyCompDefMxS40LpcompV1_0Rtl(NorleNo.Common.Db.DeviceDb.Arch.DralaLix design)
          : base(design, RAW_NAME)
        {
            // inp and inn are registered as ANALOG_REGULAR inputs. The result port dsi_comp,
            // registered next, is a SINGLE_REGULAR output.
            this.Inp = this.AddPortDef("inp", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.ANALOG_REGULAR);
            this.Inn = this.AddPortDef("inn", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.ANALOG_REGULAR);
            this.DsiComp = this.AddPortDef("dsi_comp", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
        }

        #region ICyMappable Members

		/// <summary>
		/// Same mapping shape as the other blocks, creating a CyMxS40LpcompV1_0Cell.
		/// </summary>
		public NorleNo.Common.Db.DeviceDb.Arch.CyComp CreateMappedComp(Device.FitterPSoC.Common.Mapper.CyPkMapInternal mapper, NorleNo.Common.Db.DeviceDb.Arch.CyComp rtlComp)
		{
			Mapped.CyMxS40LpcompV1_0Cell cell = new Mapped.CyMxS40LpcompV1_0Cell(mapper.DB.MappedDesign, rtlComp.Name);
			mapper.MapGeneral(rtlComp, cell, null, null);
			return cell;
		}

        #endregion
    }
    #endregion

    #region Isr
    /// <summary>
    /// ISR definition with a single input port, int_signal. Like I2S, it does not implement
    /// ICyMappable.
    /// </summary>
    [NorleNo.Common.Base.CyTypeMapperAttribute]
    [NorleNo.Common.Base.CySerializableAttribute]
    [System.Runtime.InteropServices.GuidAttribute("4A4B8B00-959F-5F9B-B763-D50E12776441")]
    internal class CyCompDefMxS40IsrV1_0Rtl : NorleNo.Common.Db.DeviceDb.Arch.CyCompDef
    {
        public const String RAW_NAME = "cy_mxs40_isr_v1_0";

        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef IntSignal;

        protected CyCompDefMxS40IsrV1_0Rtl(NorleNo.Common.Base.CyArchiver ar)
          : base(ar)		
        {
        }

        public CyCompDefMxS40IsrV1_0Rtl(NorleNo.Common.Db.DeviceDb.Arch.DralaLix design)
          : base(design, RAW_NAME)
        {
            // Unlike the interrupt ports of the other blocks, which are outputs, int_signal is an
            // input.
            this.IntSignal = this.AddPortDef("int_signal", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
        }
    }
    #endregion

    #region Samplehold
    /// <summary>
    /// Sample-and-hold definition with one analog port and the standard mapping method.
    /// </summary>
    [NorleNo.Common.Base.CyTypeMapperAttribute]
    [NorleNo.Common.Base.CySerializableAttribute]
    [System.Runtime.InteropServices.GuidAttribute("F2C09885-5C48-5F4E-977E-7138CD5999B3")]
    internal class CyCompDefMxS40SampleholdV1_0Rtl : NorleNo.Common.Db.DeviceDb.Arch.CyCompDef, Device.FitterPSoC.Common.Arch.ICyMappable
    {
        public const String RAW_NAME = "cy_mxs40_samplehold_v1_0";

        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Vin;

        protected CyCompDefMxS40SampleholdV1_0Rtl(NorleNo.Common.Base.CyArchiver ar)
          : base(ar)		
        {
        }

        public CyCompDefMxS40SampleholdV1_0Rtl(NorleNo.Common.Db.DeviceDb.Arch.DralaLix design)
          : base(design, RAW_NAME)
        {
            // vin is the only INOUT port in this file, and it is analog.
            this.Vin = this.AddPortDef("vin", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.INOUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.ANALOG_REGULAR);
        }

        #region ICyMappable Members

		/// <summary>
		/// Creates a CyMxS40SampleholdV1_0Cell under the RTL name and maps it with null extras.
		/// </summary>
		public NorleNo.Common.Db.DeviceDb.Arch.CyComp CreateMappedComp(Device.FitterPSoC.Common.Mapper.CyPkMapInternal mapper, NorleNo.Common.Db.DeviceDb.Arch.CyComp rtlComp)
		{
			Mapped.CyMxS40SampleholdV1_0Cell cell = new Mapped.CyMxS40SampleholdV1_0Cell(mapper.DB.MappedDesign, rtlComp.Name);
			mapper.MapGeneral(rtlComp, cell, null, null);
			return cell;
		}

        #endregion
    }
    #endregion

    #region Csidac
    /// <summary>
    /// Current-DAC definition. It has one analog output (iout) and four digital inputs: three leg
    /// enables and a polarity control.
    /// </summary>
    [NorleNo.Common.Base.CyTypeMapperAttribute]
    [NorleNo.Common.Base.CySerializableAttribute]
    [System.Runtime.InteropServices.GuidAttribute("1104D02C-C0C2-5ED8-94FC-8B33BFDDB00D")]
    internal class CyCompDefMxS40CsidacV1_0Rtl : NorleNo.Common.Db.DeviceDb.Arch.CyCompDef, Device.FitterPSoC.Common.Arch.ICyMappable
    {
        public const String RAW_NAME = "cy_mxs40_csidac_v1_0";

        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef Iout;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef DsiIdacLeg1En;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef DsiIdacLeg2En;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef DsiIdacLeg3En;
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CyPortDef DsiIdacPol;

        protected CyCompDefMxS40CsidacV1_0Rtl(NorleNo.Common.Base.CyArchiver ar)
          : base(ar)		
        {
        }

        public CyCompDefMxS40CsidacV1_0Rtl(NorleNo.Common.Db.DeviceDb.Arch.DralaLix design)
          : base(design, RAW_NAME)
        {
            // iout is registered first as an ANALOG_REGULAR output; the four dsi_ control ports
            // that follow are SINGLE_REGULAR inputs.
            this.Iout = this.AddPortDef("iout", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.OUT, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.ANALOG_REGULAR);
            this.DsiIdacLeg1En = this.AddPortDef("dsi_idac_leg1_en", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.DsiIdacLeg2En = this.AddPortDef("dsi_idac_leg2_en", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.DsiIdacLeg3En = this.AddPortDef("dsi_idac_leg3_en", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
            this.DsiIdacPol = this.AddPortDef("dsi_idac_pol", NorleNo.Common.Db.DeviceDb.Arch.CyDirection.IN, NorleNo.Common.Db.DeviceDb.Arch.CySignalType.SINGLE_REGULAR);
        }

        #region ICyMappable Members

		/// <summary>
		/// The only mapping method here that reads a property from the RTL component before it
		/// builds the cell. It passes the result into the cell's constructor.
		/// </summary>
		public NorleNo.Common.Db.DeviceDb.Arch.CyComp CreateMappedComp(Device.FitterPSoC.Common.Mapper.CyPkMapInternal mapper, NorleNo.Common.Db.DeviceDb.Arch.CyComp rtlComp)
		{
			bool leg3Needed;
			// The property name "leg3_needed" is first resolved through the design's NameMgr, and
			// that name is then used to look up the property on rtlComp. A missing property comes
			// back as null, which the next check handles.
			NorleNo.Common.Db.DeviceDb.Arch.CyProp prop = rtlComp.GetProp(mapper.DB.NameMgr.FindName("leg3_needed"));
			// If the component has no such property, leg3Needed defaults to false instead of
			// failing.
			if(prop != null)
				leg3Needed = System.Convert.ToBoolean(prop.GetAs<Int32>());
			else
				leg3Needed = false;

			// This is the only cell constructor in the file that takes a third argument, the
			// leg3Needed flag worked out above.
			Mapped.CyMxS40CsidacV1_0Cell cell = new Mapped.CyMxS40CsidacV1_0Cell(mapper.DB.MappedDesign, rtlComp.Name, leg3Needed);
			// The general mapping runs after the cell already holds the flag, with the same null
			// extras as the other blocks.
			mapper.MapGeneral(rtlComp, cell, null, null);
			return cell;
		}

        #endregion
    }
    #endregion
}
