// Written from its callers (043's Feedback page, 008's UDB items): the components the system library singles out.
namespace NorleNo.Common.ProjMgmt.Library
{
    public static class CySystemComponents
    {
        /// <summary>The base names (CyCompName.BaseName) of the components the Feedback page asks about more often: those this suite ships.</summary>
        public static readonly string[] NPS_PREFERED_COMPS = { "BLE", "BLE_PDL", "CapSense_CSD_P4", "CapSense_P4", "DFB", "LIN", "SwitchedCapFilter" };

        /// <summary>The system components a UDB document places.</summary>
        public enum Set
        {
            Count7,
            ControlReg,
            StatusReg,
            // The PSoC 3/5 analog blocks a voltage reference may drive (022's VRef model).
            eABUF,
            eCOMP,
            eDSM,
            eSCBLOCK,
            ePSOC_CONFIGURATION,
            ePIN,
            eCAPSENSE_BUF,
            eSAR,
            // The FM system component (033's clock model knows its instances).
            Comp_System_FM_System,
            // The blocks 022's clock models look for in a design (the clocks they need, the clock domain of their
            // terminals): USB, BLE, the PSoC 3/5 digital and analog blocks, DMA, interrupts, clocks, the watchdog ISR.
            USB,
            BLE,
            DECMULTBASE,
            SE_VIDAC,
            SE_CANFD,
            SE_I2C,
            SE_TIMER,
            DFB,
            SE_LCD,
            EMIF,
            Port,
            PortCLC,
            PortCLx,
            Port_CL,
            PortSC,
            BUFOE,
            DMAC,
            MACRO_isr,
            CLOCK,
            CLOCK_USER,
            SYSTEM_LOW_FREQ_OSC_CLK,
            SYSTEM_WDT_ISR_CLK,
            SYSTEM_TIMER_ISR_CLK,
            // Other names of the same blocks.
            SE_USBFS = USB,
            USBDEVCTRL = USB,
            _048mhz = USB,
            DELTA_SIGMA_MODE = eDSM,
            SC_BLOCK = eSCBLOCK,
            COMP_COMP = eCOMP,
            CSAbuf = eCAPSENSE_BUF,
            M_MSADC = eSAR,
            Pins = ePIN,
            // The pin models' components: the pins component, designer-managed pins; the USB, delta-sigma and CapSense
            // components whose pins a pin's net may reach.
            MBSetPins,
            IASetPinsDesignerManaged,
            USBFS_v1,
            USBFS_v2 = USBFS_v1,
            DSM_v1,
            CapSense_CSD,
            /// <summary>The logic gates (the fitter's usage survey counts them as one).</summary>
            Digital,
            // The FM family's GPIO primitive (033's code generator gives its pins' macros); the external pins its pin
            // model lists.
            FM_DESIGNWIDERESOURCE_GPIO,
            ExternalPins = FM_DESIGNWIDERESOURCE_GPIO,
        }

        /// <summary>The system components by their component's name without its version.</summary>
        private static readonly System.Collections.Generic.Dictionary<string, Set> s_byName = new System.Collections.Generic.Dictionary<string, Set>
        {
            { "cy_psoc3_abuf", Set.eABUF },
            { "cy_psoc3_ctcomp", Set.eCOMP },
            { "cy_psoc3_ds_mod", Set.eDSM },
            { "cy_psoc3_scblock", Set.eSCBLOCK },
            { "cy_psoc3_pins", Set.ePIN },
            { "cy_psoc3_csabuf", Set.eCAPSENSE_BUF },
            { "cy_psoc3_sar", Set.eSAR },
            { "cy_psoc5_sar", Set.eSAR },
            { "cy_psoc3_usb", Set.USB },
            { "cy_m0s8_usb", Set.USB },
            { "cy_psoc4u_usb", Set.USB },
            { "cy_mxs40_usb", Set.USB },
            { "cy_m0s8_ble", Set.BLE },
            { "cy_mxs40_ble", Set.BLE },
            { "cy_psoc3_decimator", Set.DECMULTBASE },
            { "cy_psoc3_vidac8", Set.SE_VIDAC },
            { "cy_psoc3_can", Set.SE_CANFD },
            { "cy_psoc3_i2c", Set.SE_I2C },
            { "cy_psoc3_timer", Set.SE_TIMER },
            { "cy_psoc3_dfb", Set.DFB },
            { "cy_psoc3_lcd", Set.SE_LCD },
            { "cy_psoc3_emif", Set.EMIF },
            { "cy_psoc3_port", Set.Port },
            { "cy_dma", Set.DMAC },
            { "cy_isr", Set.MACRO_isr },
            { "cy_pins", Set.MBSetPins },
            { "USBFS", Set.USBFS_v1 },
            { "DSM", Set.DSM_v1 },
            { "CapSense_CSD", Set.CapSense_CSD },
            { "cy_clock", Set.CLOCK },
            { "CySysWdtIsr", Set.SYSTEM_WDT_ISR_CLK },
            { "fm_gpio", Set.FM_DESIGNWIDERESOURCE_GPIO },
        };

        /// <summary>The system component the component (name_vM_N) is; false for one that is none.</summary>
        public static bool TryGetSystemComponentType(string componentName, out Set set)
        {
            int version = componentName == null ? -1 : componentName.LastIndexOf("_v", System.StringComparison.Ordinal);
            return s_byName.TryGetValue(version > 0 ? componentName.Substring(0, version) : componentName ?? string.Empty, out set);
        }

        /// <summary>Whether the component (name_vM_N) is one of the system components.</summary>
        public static bool IsValidSystemComponent(string componentName, params Set[] components)
        {
            Set set;
            return TryGetSystemComponentType(componentName, out set) && System.Array.IndexOf(components, set) >= 0;
        }

        /// <summary>The FM family's components 033's MFT editor places in a design: the timer and the pins it brings out.</summary>
        public enum CompName
        {
            Mft,
            Pin,
        }

        /// <summary>The components' names without their versions (an FM component is named after its block type).</summary>
        private static readonly System.Collections.Generic.Dictionary<CompName, string> s_compBaseNames = new System.Collections.Generic.Dictionary<CompName, string>
        {
            { CompName.Mft, "fm_mft" },
            { CompName.Pin, "fm_gpio" },
        };

        /// <summary>The newest version of the component the project's library holds; null when it holds none.</summary>
        public static NorleNo.Common.ProjMgmt.Model.CyCompName GetLatest(CompName component, NorleNo.Common.ProjMgmt.Model.ICyComponentManager project)
        {
            return project.Library.GetLastestComponent(s_compBaseNames[component]);
        }

        /// <summary>The component type of the system component's latest version: its name, the library holding no other.</summary>
        public static string GetMaxComponentVersion(Set component)
        {
            return component.ToString();
        }
    }
}
