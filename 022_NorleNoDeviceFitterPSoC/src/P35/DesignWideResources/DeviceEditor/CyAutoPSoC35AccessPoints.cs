/*
 * Supplies one shared object whose read-only properties map each access point to a fixed name
 * string: SAR, SC, DAC, COMP, OPAMP, DSM, CAPS, LPF and LCD terminals, GPIO and SIO port pins, and
 * voltage references. Each getter returns a string literal typed as object. The only exception is
 * an odd SIO pin, whose getter returns the value of its even partner's getter. No member keeps
 * state, so getters can be read in any order and any number of times. Callers reach the table
 * through Instance and can use it through either of the two interfaces the class implements.
 */
#region Using Directives

using NorleNo.CyAutomation;

#endregion // Using Directives

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.DeviceEditor
{
    /// <summary>
    /// One set of public getters implements both ICyAutoPSoC5AccessPoints and
    /// ICyAutoPSoC3AccessPoints. Where both interfaces declare the same member, the single getter
    /// here serves both.
    /// </summary>
    internal class CyAutoPSoC35AccessPoints : ICyAutoPSoC5AccessPoints, ICyAutoPSoC3AccessPoints
    {
        #region Constructor

        /// <summary>
        /// The constructor is private and empty, so no code outside the class can create a second
        /// table; the only instance is the one stored in m_instance.
        /// </summary>
        private CyAutoPSoC35AccessPoints()
        {
        }

        #endregion // Constructor

        #region Singleton

        /// <summary>
        /// The static field initializer builds this object once, and the readonly field is never
        /// replaced, so every read of Instance returns the same object.
        /// </summary>
        private static readonly CyAutoPSoC35AccessPoints m_instance = new CyAutoPSoC35AccessPoints();

        /// <summary>
        /// This is the only way for callers to obtain an object of this type.
        /// </summary>
        public static CyAutoPSoC35AccessPoints Instance
        {
            get { return m_instance; }
        }
        #endregion

        #region SAR INTERFACE CONSTANTS
        /// <summary>
        /// Each SAR getter returns a literal identical to its property name, prefixed by the block
        /// index. The result is typed object, so callers that need text must cast it back to
        /// string.
        /// </summary>
        public object SAR0_vplus
        {
            get { return "SAR0_vplus"; }
        }

        public object SAR0_vminus
        {
            get { return "SAR0_vminus"; }
        }

        public object SAR0_vrefhi_out
        {
            get { return "SAR0_vrefhi_out"; }
        }

        public object SAR0_vref
        {
            get { return "SAR0_vref"; }
        }

        public object SAR0_ext_pin
        {
            get { return "SAR0_ext_pin"; }
        }

        /// <summary>
        /// This group mirrors SAR0 with index 1 in both the property names and the returned
        /// literals.
        /// </summary>
        public object SAR1_vplus
        {
            get { return "SAR1_vplus"; }
        }

        public object SAR1_vminus
        {
            get { return "SAR1_vminus"; }
        }

        public object SAR1_vrefhi_out
        {
            get { return "SAR1_vrefhi_out"; }
        }

        public object SAR1_vref
        {
            get { return "SAR1_vref"; }
        }

        public object SAR1_ext_pin
        {
            get { return "SAR1_ext_pin"; }
        }

        #endregion // SAR INTERFACE CONSTANTS
        #region PORT CONSTANTS
        #region Port 0
        /// <summary>
        /// Port pins follow one pattern: property Pm_n returns "GPIO_Pm_n", so P0_3 yields
        /// "GPIO_P0_3". Only ports 0 to 6, 12 and 15 have members, and ports 0 to 6 each have pins
        /// 0 to 7.
        /// </summary>
        public object P0_0
        {
            get { return "GPIO_P0_0"; }
        }

        public object P0_1
        {
            get { return "GPIO_P0_1"; }
        }

        public object P0_2
        {
            get { return "GPIO_P0_2"; }
        }

        public object P0_3
        {
            get { return "GPIO_P0_3"; }
        }

        public object P0_4
        {
            get { return "GPIO_P0_4"; }
        }

        public object P0_5
        {
            get { return "GPIO_P0_5"; }
        }

        public object P0_6
        {
            get { return "GPIO_P0_6"; }
        }

        public object P0_7
        {
            get { return "GPIO_P0_7"; }
        }
        #endregion

        #region Port 1
        /// <summary>
        /// Port 1 follows the same pattern as port 0, for pins 0 to 7.
        /// </summary>
        public object P1_0
        {
            get { return "GPIO_P1_0"; }
        }

        public object P1_1
        {
            get { return "GPIO_P1_1"; }
        }

        public object P1_2
        {
            get { return "GPIO_P1_2"; }
        }

        public object P1_3
        {
            get { return "GPIO_P1_3"; }
        }

        public object P1_4
        {
            get { return "GPIO_P1_4"; }
        }

        public object P1_5
        {
            get { return "GPIO_P1_5"; }
        }

        public object P1_6
        {
            get { return "GPIO_P1_6"; }
        }

        public object P1_7
        {
            get { return "GPIO_P1_7"; }
        }
        #endregion

        #region Port 2
        public object P2_0
        {
            get { return "GPIO_P2_0"; }
        }

        public object P2_1
        {
            get { return "GPIO_P2_1"; }
        }

        public object P2_2
        {
            get { return "GPIO_P2_2"; }
        }

        public object P2_3
        {
            get { return "GPIO_P2_3"; }
        }

        public object P2_4
        {
            get { return "GPIO_P2_4"; }
        }

        public object P2_5
        {
            get { return "GPIO_P2_5"; }
        }

        public object P2_6
        {
            get { return "GPIO_P2_6"; }
        }

        public object P2_7
        {
            get { return "GPIO_P2_7"; }
        }
        #endregion

        #region Port 3
        public object P3_0
        {
            get { return "GPIO_P3_0"; }
        }

        public object P3_1
        {
            get { return "GPIO_P3_1"; }
        }

        public object P3_2
        {
            get { return "GPIO_P3_2"; }
        }

        public object P3_3
        {
            get { return "GPIO_P3_3"; }
        }

        public object P3_4
        {
            get { return "GPIO_P3_4"; }
        }

        public object P3_5
        {
            get { return "GPIO_P3_5"; }
        }

        public object P3_6
        {
            get { return "GPIO_P3_6"; }
        }

        public object P3_7
        {
            get { return "GPIO_P3_7"; }
        }
        #endregion

        #region Port 4
        public object P4_0
        {
            get { return "GPIO_P4_0"; }
        }

        public object P4_1
        {
            get { return "GPIO_P4_1"; }
        }

        public object P4_2
        {
            get { return "GPIO_P4_2"; }
        }

        public object P4_3
        {
            get { return "GPIO_P4_3"; }
        }

        public object P4_4
        {
            get { return "GPIO_P4_4"; }
        }

        public object P4_5
        {
            get { return "GPIO_P4_5"; }
        }

        public object P4_6
        {
            get { return "GPIO_P4_6"; }
        }

        public object P4_7
        {
            get { return "GPIO_P4_7"; }
        }
        #endregion

        #region Port 5
        public object P5_0
        {
            get { return "GPIO_P5_0"; }
        }

        public object P5_1
        {
            get { return "GPIO_P5_1"; }
        }

        public object P5_2
        {
            get { return "GPIO_P5_2"; }
        }

        public object P5_3
        {
            get { return "GPIO_P5_3"; }
        }

        public object P5_4
        {
            get { return "GPIO_P5_4"; }
        }

        public object P5_5
        {
            get { return "GPIO_P5_5"; }
        }

        public object P5_6
        {
            get { return "GPIO_P5_6"; }
        }

        public object P5_7
        {
            get { return "GPIO_P5_7"; }
        }
        #endregion

        #region Port 6
        public object P6_0
        {
            get { return "GPIO_P6_0"; }
        }

        public object P6_1
        {
            get { return "GPIO_P6_1"; }
        }

        public object P6_2
        {
            get { return "GPIO_P6_2"; }
        }

        public object P6_3
        {
            get { return "GPIO_P6_3"; }
        }

        public object P6_4
        {
            get { return "GPIO_P6_4"; }
        }

        public object P6_5
        {
            get { return "GPIO_P6_5"; }
        }

        public object P6_6
        {
            get { return "GPIO_P6_6"; }
        }

        public object P6_7
        {
            get { return "GPIO_P6_7"; }
        }
        #endregion

        #region Port 15
        /// <summary>
        /// Pins 0 and 1 of port 15 use a GPXT_ prefix instead of GPIO_, so P15_0 yields
        /// "GPXT_P15_0". The GPIO_ pattern of the other ports cannot produce these two names.
        /// </summary>
        public object P15_0
        {
            get { return "GPXT_P15_0"; }
        }

        public object P15_1
        {
            get { return "GPXT_P15_1"; }
        }

        /// <summary>
        /// From pin 2 on, port 15 returns to the GPIO_ prefix, and the port has only pins 0 to 5.
        /// </summary>
        public object P15_2
        {
            get { return "GPIO_P15_2"; }
        }

        public object P15_3
        {
            get { return "GPIO_P15_3"; }
        }

        public object P15_4
        {
            get { return "GPIO_P15_4"; }
        }

        public object P15_5
        {
            get { return "GPIO_P15_5"; }
        }
        #endregion

        #region SIO Ports
        /// <summary>
        /// SIO pins come in pairs that share one name. The even pin returns a literal ending in
        /// both pin digits, here "SIO_P12_01", and the odd pin forwards to it.
        /// </summary>
        public object P12_0
        {
            get { return "SIO_P12_01"; }
        }

        /// <summary>
        /// This getter returns the P12_0 getter's value rather than its own literal, so both pins
        /// yield "SIO_P12_01". Changing the even pin's literal changes both.
        /// </summary>
        public object P12_1
        {
            get { return P12_0;  }
        }

        /// <summary>
        /// In the second SIO pair, P12_2 and P12_3 both resolve to "SIO_P12_23".
        /// </summary>
        public object P12_2
        {
            get { return "SIO_P12_23"; }
        }

        public object P12_3
        {
            get { return P12_2; }
        }

        /// <summary>
        /// In the third pair, P12_4 and P12_5 both resolve to "SIO_P12_45".
        /// </summary>
        public object P12_4
        {
            get { return "SIO_P12_45"; }
        }

        public object P12_5
        {
            get { return P12_4; }
        }

        /// <summary>
        /// In the last pair, P12_6 and P12_7 both resolve to "SIO_P12_67".
        /// </summary>
        public object P12_6
        {
            get { return "SIO_P12_67"; }
        }

        public object P12_7
        {
            get { return P12_6; }
        }
        #endregion
        #endregion // PORT CONSTANTS

        #region SWITCAP BLOCK CONSTANTS
        /// <summary>
        /// SC blocks 0 to 3 each expose vout, vref and vin, and each literal equals its property
        /// name.
        /// </summary>
        public object SC0_vout { get { return "SC0_vout"; } }
        public object SC0_vref { get { return "SC0_vref"; } }
        public object SC0_vin { get { return "SC0_vin"; } }

        public object SC1_vout { get { return "SC1_vout"; } }
        public object SC1_vref { get { return "SC1_vref"; } }
        public object SC1_vin { get { return "SC1_vin"; } }

        public object SC2_vout { get { return "SC2_vout"; } }
        public object SC2_vref { get { return "SC2_vref"; } }
        public object SC2_vin { get { return "SC2_vin"; } }

        public object SC3_vout { get { return "SC3_vout"; } }
        public object SC3_vref { get { return "SC3_vref"; } }
        public object SC3_vin { get { return "SC3_vin"; } }
        #endregion // SWITCPACAP BLOCK CONSTANTS

        #region DAC INTERFACE CONSTANTS
        /// <summary>
        /// DAC blocks 0 to 3 each have an iout and a vout terminal, named exactly as their
        /// properties.
        /// </summary>
        public object DAC0_iout
        {
            get { return "DAC0_iout"; }
        }

        public object DAC0_vout
        {
            get { return "DAC0_vout"; }
        }

        public object DAC1_iout
        {
            get { return "DAC1_iout"; }
        }

        public object DAC1_vout
        {
            get { return "DAC1_vout"; }
        }

        public object DAC2_iout
        {
            get { return "DAC2_iout"; }
        }

        public object DAC2_vout
        {
            get { return "DAC2_vout"; }
        }

        public object DAC3_iout
        {
            get { return "DAC3_iout"; }
        }

        public object DAC3_vout
        {
            get { return "DAC3_vout"; }
        }

        #endregion // DAC BLOCK CONSTANTS

        #region COMP INTERFACE CONSTANTS
        #region COMP0
        /// <summary>
        /// COMP blocks 0 to 3 expose only their vminus and vplus terminals.
        /// </summary>
        public object COMP0_vminus { get { return "COMP0_vminus"; } }
        public object COMP0_vplus { get { return "COMP0_vplus"; } }
        #endregion COMP0

        #region COMP1
        public object COMP1_vminus { get { return "COMP1_vminus"; } }
        public object COMP1_vplus { get { return "COMP1_vplus"; } }
        #endregion COMP1

        #region COMP2
        public object COMP2_vminus { get { return "COMP2_vminus"; } }
        public object COMP2_vplus { get { return "COMP2_vplus"; } }
        #endregion COMP2

        #region COMP3
        public object COMP3_vminus { get { return "COMP3_vminus"; } }
        public object COMP3_vplus { get { return "COMP3_vplus"; } }
        #endregion COMP3
        #endregion // COMP INTERFACE CONSTANTS

        #region OPAMP INTERFACE CONSTANTS
        #region OPAMP0
        /// <summary>
        /// OPAMP blocks 0 to 3 each expose vplus, vminus and vout, with literals equal to the
        /// property names.
        /// </summary>
        public object OPAMP0_vplus { get { return "OPAMP0_vplus"; } }
        public object OPAMP0_vminus { get { return "OPAMP0_vminus"; } }
        public object OPAMP0_vout { get { return "OPAMP0_vout"; } }
        #endregion OPAMP0

        #region OPAMP1
        public object OPAMP1_vplus { get { return "OPAMP1_vplus"; } }
        public object OPAMP1_vminus { get { return "OPAMP1_vminus"; } }
        public object OPAMP1_vout { get { return "OPAMP1_vout"; } }
        #endregion OPAMP1

        #region OPAMP2
        public object OPAMP2_vplus { get { return "OPAMP2_vplus"; } }
        public object OPAMP2_vminus { get { return "OPAMP2_vminus"; } }
        public object OPAMP2_vout { get { return "OPAMP2_vout"; } }
        #endregion OPAMP2

        #region OPAMP3
        public object OPAMP3_vplus { get { return "OPAMP3_vplus"; } }
        public object OPAMP3_vminus { get { return "OPAMP3_vminus"; } }
        public object OPAMP3_vout { get { return "OPAMP3_vout"; } }
        #endregion OPAMP3
        #endregion // OPAMP INTERFACE CONSTANTS

        #region SDM INTERFACE CONSTANTS
        /// <summary>
        /// The DSM group is a single unindexed block, unlike the SC, DAC, COMP and OPAMP groups,
        /// which number their blocks 0 to 3.
        /// </summary>
        public object DSM_vplus { get { return "DSM_vplus"; } }
        public object DSM_vminus { get { return "DSM_vminus"; } }
        public object DSM_qtz_ref { get { return "DSM_qtz_ref"; } }
        public object DSM_ext_vssa { get { return "DSM_ext_vssa"; } }
        public object DSM_ext_pin_1 { get { return "DSM_ext_pin_1"; } }
        public object DSM_ext_pin_2 { get { return "DSM_ext_pin_2"; } }
        #endregion

        #region SC CAPS INTERFACE CONSTANTS
        /// <summary>
        /// CAPS blocks 0 and 1 have the same vin, vref and vout terminal set as the SC blocks,
        /// under their own prefix.
        /// </summary>
        public object CAPS0_vin
        {
            get { return "CAPS0_vin"; }
        }

        public object CAPS0_vref
        {
            get { return "CAPS0_vref"; }
        }

        public object CAPS0_vout
        {
            get { return "CAPS0_vout"; }
        }

        public object CAPS1_vin
        {
            get { return "CAPS1_vin"; }
        }

        public object CAPS1_vref
        {
            get { return "CAPS1_vref"; }
        }

        public object CAPS1_vout
        {
            get { return "CAPS1_vout"; }
        }
        #endregion // SC CAPS INTERFACE CONSTANTS

        #region PROG LPF INTERFACE CONSTANTS
        /// <summary>
        /// LPF blocks 0 and 1 have only a vin and a vout terminal.
        /// </summary>
        public object LPF0_vin
        {
            get { return "LPF0_vin"; }
        }

        public object LPF0_vout
        {
            get { return "LPF0_vout"; }
        }

        public object LPF1_vin
        {
            get { return "LPF1_vin"; }
        }

        public object LPF1_vout
        {
            get { return "LPF1_vout"; }
        }
        #endregion // PROG LPF INTERFACE CONSTANTS

        #region VOLTAGE REF CONSTANTS
        /// <summary>
        /// Most voltage-reference literals equal their property name; the exceptions follow below.
        /// </summary>
        public object VREF_Vdda
        {
            get { return "VREF_Vdda"; }
        }

        public object VREF_half_Vdda
        {
            get { return "VREF_half_Vdda"; }
        }

        public object VREF_Vdda_pin
        {
            get { return "VREF_Vdda_pin"; }
        }

        /// <summary>
        /// Here the literal differs from the property name, because the underscore between digits
        /// becomes a dot, giving "VREF_1.024V". The same holds for VREF_0_256V and VREF_1_2V, so
        /// matching by property-name text would miss these three.
        /// </summary>
        public object VREF_1_024V
        {
            get { return "VREF_1.024V"; }
        }

        public object VREF_0_256V
        {
            get { return "VREF_0.256V"; }
        }

        public object VREF_1_2V
        {
            get { return "VREF_1.2V"; }
        }

        public object VREF_Vssa
        {
            get { return "VREF_Vssa"; }
        }

        public object VREF_Vccd
        {
            get { return "VREF_Vccd"; }
        }

        public object VREF_Vddd_pin
        {
            get { return "VREF_Vddd_pin"; }
        }

        public object VREF_Vbat_pin
        {
            get { return "VREF_Vbat_pin"; }
        }
        #endregion // VOLTAGE REF CONSTANTS

        #region LCD BIAS INTERFACE CONSTANTS
        /// <summary>
        /// The LCD bias levels v0 to v4 form one unindexed group of five names.
        /// </summary>
        public object LCD_v0 { get { return "LCD_v0"; } }
        public object LCD_v1 { get { return "LCD_v1"; } }
        public object LCD_v2 { get { return "LCD_v2"; } }
        public object LCD_v3 { get { return "LCD_v3"; } }
        public object LCD_v4 { get { return "LCD_v4"; } }
        #endregion
    }
}
