/*
 * Holds the string names shared across the mapped-design code. Four internal port names are passed
 * to AddPortDef by the component definitions. The public cell-kind names identify component
 * definitions; for example, the control-cell classes pass CONTROL_REG_CELL and CONTROLPO_REG_CELL
 * to CompDefMgr.Locate. Because every user refers to these constants, editing one value renames
 * that port or cell kind for each user at once.
 */
namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    class CyPkConsts
    {
        /// <summary>
        /// The control and count7 definitions both build their clock, reset and clock-enable ports
        /// from these names, so their ports share labels.
        /// </summary>
        internal const string PORT_NAME_CLOCK    = "clock";
        internal const string PORT_NAME_CLK_EN   = "clk_en";
        internal const string PORT_NAME_RESET    = "reset";
        internal const string PORT_NAME_EXTCLOCK = "extclk";

        /// <summary>
        /// MACROCELL and MACRO_CELL hold the identical value "macrocell", so either spelling names
        /// the same cell kind.
        /// </summary>
        public const string MACROCELL = "macrocell";
        public const string MACRO_CELL = "macrocell";
        public const string CARRY_CELL = "carrycell";
        public const string DATAPATH_CELL = "datapathcell";
        public const string STATUS_REG_CELL = "statuscell";
        public const string STATUSI_REG_CELL = "statusicell";
        public const string STATUSPI_REG_CELL = "statuspicell";
        public const string STATUSC7_CELL = "statusc7cell";
        public const string SYNC_CELL = "synccell";
        public const string UDB_CLOCK_EN_CELL = "udbclockencell";
        /// <summary>
        /// CONTROLPO_REG_CELL is used directly as RawName by CyPkCompDefControlPOCell and as the
        /// Locate key by CyPkControlPOCell, so one constant ties the two together; CONTROL_REG_CELL
        /// repeats the literal that CyPkCompDefControlCell.RawName holds.
        /// </summary>
        public const string CONTROL_REG_CELL = "controlcell";
        public const string CONTROLPO_REG_CELL = "controlpocell";
        /// <summary>
        /// Repeats the literal held by CyPkCompDefCount7Cell.RawName.
        /// </summary>
        public const string COUNT7_CELL = "count7cell";
        public const string DRQ_CELL = "drqcell";
        public const string IO_CELL = "iocell";
        /// <summary>
        /// Unlike most entries here, this value has no "cell" suffix, so code that matches on it
        /// must use "interrupt" exactly.
        /// </summary>
        public const string INTERRUPT_REG_CELL = "interrupt";
        public const string ARM_CELL = "armcell";
        public const string DSMOD_CELL = "dsmodcell";
        public const string VIDAC_CELL = "vidaccell";
        public const string SCBLOCK_CELL = "sccell";
        public const string COMPARATOR_CELL = "comparatorcell";
        public const string AMUX_CELL = "amuxcell";
        public const string CONNECTOR_CELL = "connectorcell";
        public const string ABUF_CELL = "abufcell";
        public const string CSABUF_CELL = "csabufcell";
        public const string CAN_CELL = "cancell";
        public const string DECIMATOR_CELL = "decimatorcell";
        public const string I2C_CELL = "i2ccell";
        public const string TIMER_CELL = "timercell";
        public const string DFB_CELL = "dfbcell";
        public const string USB_CELL = "usbcell";
        public const string LCDCTRL_CELL = "lcdctrlcell";
        public const string EMIF_CELL = "emifcell";
        public const string CLOCKCTRL_CELL = "clockctrlcell";
        public const string VREF_CELL = "vrefcell";
        public const string LOGICALPORT_CELL = "logicalport";
        public const string CLOCKBLOCK_CELL = "clockblockcell";
        public const string LPF_CELL = "lpfcell";
        public const string SAR_CELL = "sarcell";
        public const string BOOST_CELL = "boostcell";
        public const string CACHE_CELL = "cachecell";
        public const string LVD_CELL = "lvdcell";
        public const string PM_CELL = "pmcell";
        public const string SMIF_CELL = "smifcell";
        public const string SPC_CELL = "spccell";
        public const string TFAULT_CELL = "tfaultcell";
        public const string CAPSENSE_CELL = "capsensecell";
        public const string SIOREF_CELL = "siorefcell";
        public const string ANALOGNOCONN_CELL = "analognoconnectcell";
        public const string TERMINAL_RESERVE_CELL = "terminalreservecell";
        public const string ANALOG_LOCATION_CELL = "analoglocationcell";
        public const string STAY_AWAKE_CELL = "stayawakecell";
        public const string ANNOTATION_UNIVERSAL_CELL = "annotationuniversalcell";
        public const string ANNOTATIONNOCONN_CELL = "annotationnoconnectcell";
        public const string SSC_CELL = "ssccell";
        /// <summary>
        /// The m0s8 group carries the "m0s8" prefix in both the constant name and the value.
        /// </summary>
        public const string M0S8_CLOCK_CELL = "m0s8clockblockcell";
        public const string M0S8_CLOCK_GEN_CELL = "m0s8clockgenblockcell";
        public const string M0S8_TSS_CELL = "m0s8tsscell";
        public const string M0S8_TCPWM_CELL = "m0s8tcpwmcell";
        public const string M0S8_SCB_CELL = "m0s8scbcell";
        public const string M0S8_LCD_CELL = "m0s8lcdcell";
        public const string M0S8_SRSS_CELL = "m0s8srsscell";
        public const string M0S8_CPUSS_CELL = "m0s8cpusscell";
        public const string M0S8_IOSS_CELL = "m0s8iosscell";

        /// <summary>
        /// Every value in this group starts with "p4", but the rest of a value need not echo its
        /// constant name: P4RS_CELL is "p4rsbcell" and P4VREF_CELL is "p4prefcell". Always go by
        /// the value.
        /// </summary>
        public const string P4ABUF_CELL = "p4abufcell";
        public const string P4RS_CELL = "p4rsbcell";
        public const string P4SAR_CELL = "p4sarcell";
        public const string P4HALF_UAB_CELL = "p4halfuabcell";
        public const string P4DECIMATOR_CELL = "p4decimatorcell";
        public const string P4VREF_CELL = "p4prefcell";
        public const string P4SARMUX_CELL = "p4sarmuxcell";
        public const string P4TEMP_CELL = "p4tempcell";
        public const string P4CSD_CELL = "p4csdcell";
        public const string P4CSIDAC8_CELL = "p4csidac8cell";
        public const string P4CSIDAC7_CELL = "p4csidac7cell";
        /// <summary>
        /// This value has an upper-case V, so its exact casing is part of the name.
        /// </summary>
        public const string P4CSIDAC_V2_CELL = "p4csidacV2cell";
        public const string P4LNFE_CELL = "p4lnfecell";
        public const string P4LPCOMP_CELL = "p4lpcompcell";

        public const string P4LPCOMP_BLOCK_CELL = "p4lpcompblockcell";
        public const string P4PASS_BLOCK_CELL = "p4passblockcell";
        public const string P4BLE_CELL = "p4blecell";
        public const string P4USBPD_CELL = "p4usbpdcell";
        public const string P4USB_CELL = "p4usbcell";
        public const string P4WCO_CELL = "p4wcocell";
        public const string P4EXCO_CELL = "p4excocell";
        public const string P4SMARTIO_CELL = "p4smartiocell";
        public const string P4CRYPTO_CELL = "p4cryptocell";

        /// <summary>
        /// These values are upper or mixed case rather than the lower-case style used above, so
        /// keep their casing exactly as written.
        /// </summary>
        public const string MXS40_CLOCK_CELL        = "Clock";
        public const string MXS40_CLOCK_GEN_CELL    = "CLK_GEN";
        public const string MXS40_SRSS_CELL         = "SRSS";
        public const string MXS40_CPUSS_CELL        = "CPUSS";
        public const string MXS40_IOSS_CELL         = "IOSS";
        public const string MXS40_LPCOMPBLOCK_CELL  = "LPCOMPBLOCK";
        public const string MXS40_PASSBLOCK_CELL    = "PASSBLOCK";
        public const string MXS40_PERI              = "PERI";
    }
}
