// Written from its caller (CyPkMapInternal: the P4/MxS40 hard blocks' mapping): the names of the ports,
// parameters and component definitions of the RTL (user) netlist, as the RTL block definitions in Arch name them.

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    /// <summary>The RTL netlist's names the mapper reads: a port, parameter or definition is named in lower case.</summary>
    internal static class CyPkMLTUserConfigName
    {
        /// <summary>
        /// ADC_ON shares its member name with CyPkWriteTextSignature.ADC_ON, whose value is this
        /// one with the dsi_ prefix added: adc_on here, dsi_adc_on there.
        /// </summary>
        public const string ADC_CHANNEL = "adc_channel";
        public const string ADC_ON = "adc_on";
        public const string CLK_SAMPLE = "clk_sample";
        public const string CLOCK = "clock";
        public const string CMN_NEG = "cmn_neg";
        /// <summary>
        /// This name is its port name (cmn_neg) with _width appended; COMMON_WIDTH, MUXIN_WIDTH and
        /// SEGMENT_WIDTH follow the same form, and DEDICATED_IO_COUNT uses _count instead.
        /// </summary>
        public const string CMN_NEG_WIDTH = "cmn_neg_width";
        /// <summary>
        /// The counterpart in CyPkWriteTextSignature both adds dsi_ and drops the _en suffix
        /// (dsi_cmod); CSH_TANK_EN is handled the same way (dsi_csh_tank).
        /// </summary>
        public const string CMOD_EN = "cmod_en";
        public const string CMPOUT = "cmpout";
        public const string COMMON = "common";
        public const string COMMON_WIDTH = "common_width";
        public const string COMPARE_MATCH = "compare_match";
        public const string COMP_NAME = "comp_name";
        public const string COUNT = "count";
        public const string CSH_TANK_EN = "csh_tank_en";
        public const string CTS = "cts";
        /// <summary>
        /// Component definition names: one MxS40 CSD version, four PSoC 4 CSD2 versions that differ
        /// only in their version suffix, and one CSD comparator. Each version is a separate string,
        /// so a value equal to one of them equals none of the others.
        /// </summary>
        public const string CY_MXS40_CSD_V1_0_COMPDEF_NAME = "cy_mxs40_csd_v1_0";
        public const string CY_PSOC4_CSD2_V1_0_COMPDEF_NAME = "cy_psoc4_csd2_v1_0";
        public const string CY_PSOC4_CSD2_V1_10_COMPDEF_NAME = "cy_psoc4_csd2_v1_10";
        public const string CY_PSOC4_CSD2_V1_20_COMPDEF_NAME = "cy_psoc4_csd2_v1_20";
        public const string CY_PSOC4_CSD2_V1_30_COMPDEF_NAME = "cy_psoc4_csd2_v1_30";
        public const string CY_PSOC4_CSD_COMP2_V1_0_COMPDEF_NAME = "cy_psoc4_csd_comp2_v1_0";
        public const string DEDICATED_IO = "dedicated_io";
        public const string DEDICATED_IO_COUNT = "dedicated_io_count";
        public const string EN = "en";
        public const string EXCLUSIVE_USE = "exclusive_use";
        public const string GANGED_CSX = "ganged_csx";
        public const string GUID = "guid";
        public const string HSCMP = "hscmp";
        public const string INPUT_MODE = "input_mode";
        public const string INTERRUPT = "interrupt";
        public const string IS_ALWAYS_STATIC = "is_always_static";
        public const string IS_AMUX_CONSTRAINT = "is_amux_constraint";
        public const string IS_CAPSENSE = "is_capsense";
        public const string IS_CMOD_CHARGE = "is_cmod_charge";
        public const string IS_CSH_CHARGE = "is_csh_charge";
        public const string LEG3_NEEDED = "leg3_needed";
        public const string LINE_OUT = "line_out";
        public const string LINE_OUT_COMPL = "line_out_compl";
        public const string MUXIN_WIDTH = "muxin_width";
        public const string NAME = "name";
        /// <summary>
        /// OVERFLOW, UNDERFLOW, COMPARE_MATCH, RX_REQ and TX_REQ have counterparts in
        /// CyPkWriteTextSignature that carry the tr_ prefix, for example tr_overflow.
        /// </summary>
        public const string OVERFLOW = "overflow";
        public const string PHASE_NUM = "phase_num";
        public const string PORT_NAMES = "port_names";
        public const string RESOLUTION = "resolution";
        public const string RTS = "rts";
        /// <summary>
        /// RX, TX, CTS and RTS have counterparts that carry the uart_ prefix, and SCL and SDA have
        /// counterparts that carry the i2c_ prefix.
        /// </summary>
        public const string RX = "rx";
        public const string RX_REQ = "rx_req";
        public const string SAMPLING = "sampling";
        public const string SCL = "scl";
        public const string SDA = "sda";
        public const string SEGMENT = "segment";
        public const string SEGMENT_WIDTH = "segment_width";
        public const string SENSE = "sense";
        public const string SHIELD = "shield";
        public const string SHIELD_AS_SENSE = "shield_as_sense";
        public const string SIG_OUT = "sig_out";
        public const string SOURCE = "source";
        public const string SS = "ss";
        /// <summary>
        /// The counterpart names do not follow this word order or spelling: ss_clock corresponds to
        /// clock_ss, and ss_updn corresponds to dsi_ss_updown.
        /// </summary>
        public const string SS_CLOCK = "ss_clock";
        public const string SS_UPDN = "ss_updn";
        public const string START = "start";
        public const string TX = "tx";
        public const string TX_REQ = "tx_req";
        public const string UNDERFLOW = "underflow";
        public const string VMINUS = "vminus";
        public const string VPLUS = "vplus";
        /// <summary>
        /// This is the bare name width, with no port name in front of it, unlike the other _width
        /// names above.
        /// </summary>
        public const string WIDTH = "width";
    }

    /// <summary>
    /// The ports of the mapped cells the RTL ports are renamed to (as the mapped cell definitions name them; the
    /// CSD and smart-sense signals to and from the DSI carry the dsi_ prefix).
    /// </summary>
    internal static class CyPkWriteTextSignature
    {
        /// <summary>
        /// Entries whose values start with dsi_ (ADC_ON, CMOD_EN, CSH_TANK_EN, HSCMP, SAMPLING,
        /// SS_UPDOWN, START) have RTL counterparts without that prefix.
        /// </summary>
        public const string ADC_ON = "dsi_adc_on";
        /// <summary>
        /// The first class has no member named CLK or CLK2; its clock port name is CLOCK, value
        /// clock.
        /// </summary>
        public const string CLK = "clk";
        public const string CLK2 = "clk2";
        public const string CLOCK_SS = "clock_ss";
        public const string CMOD_EN = "dsi_cmod";
        public const string COM = "com";
        public const string COMP = "comp";
        public const string COMP_N = "comp_n";
        public const string COMP_P = "comp_p";
        public const string CSH_TANK_EN = "dsi_csh_tank";
        public const string HSCMP = "dsi_hscmp";
        /// <summary>
        /// The protocol prefix appears here and not in the RTL names: sda corresponds to i2c_sda,
        /// and rx corresponds to uart_rx.
        /// </summary>
        public const string I2C_SCL = "i2c_scl";
        public const string I2C_SDA = "i2c_sda";
        public const string IRQ = "irq";
        public const string SAMPLING = "dsi_sampling";
        public const string SEG = "seg";
        public const string SS_UPDOWN = "dsi_ss_updown";
        public const string START = "dsi_start";
        /// <summary>
        /// Each tr_ value is its RTL name with tr_ put in front: compare_match becomes
        /// tr_compare_match.
        /// </summary>
        public const string TR_COMPARE_MATCH = "tr_compare_match";
        public const string TR_OVERFLOW = "tr_overflow";
        public const string TR_RX_REQ = "tr_rx_req";
        public const string TR_TX_REQ = "tr_tx_req";
        public const string TR_UNDERFLOW = "tr_underflow";
        public const string UART_CTS = "uart_cts";
        public const string UART_RTS = "uart_rts";
        public const string UART_RX = "uart_rx";
        public const string UART_TX = "uart_tx";
    }
}
