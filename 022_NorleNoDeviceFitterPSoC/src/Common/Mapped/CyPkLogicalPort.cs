/*
 * Models a fixed-width logical port: the constructor creates one IO cell per bit, and the rest of
 * the class moves configuration between the port's string properties and those pins.
 * ApplyPortPropSet reads port-level settings and pushes them onto every pin. Most of those
 * settings are bit strings holding one entry per pin or per SIO group. ConvertPortPropsToPinProps
 * writes pin state back as per-pin property strings such as pin_mode, vtrip and sio_info.
 * ApplyPinsPropSet reads properties of that form and configures each pin, creates SIO reference
 * cells, links bundle neighbours and connects the dedicated PA clock and reset pins. The SIO group
 * count must be read before any SIO setting, because those parsers check string lengths against it
 * and index the reference-cell vector. Layout, access and interrupt state then drive Contiguous,
 * Spanning and ContiguousSegments.
 */
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Router;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.BitStream;
using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.Mapped {
#pragma warning disable 659
#pragma warning disable 693
#pragma warning disable 694
#pragma warning disable 1591

    /// <summary>
    /// A mapped cell that owns Width IO cells and a vector of SIO reference cells, and exposes its
    /// clock, reset, interrupt and Vref terminals through the logicalport component definition; the
    /// serialization version of 4 is what DeserializationFixup compares older archives against.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    [CySerializable(Version=4)]
    [Guid("AF48F234-67C8-462c-9E39-7C7E7301F849")]
    [CyTypeMapper]
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods")]
    internal class CyPkLogicalPort : CyPkCell, ICyPhysicalBitstreamGenerator,
      ICyPkAnalogRoutingInfo
      , ICyPkCgSpecialCell
      , ICyPkCellDevViewerHelper {

        #region Private Stuff

        #region Members

        /// <summary>
        /// One IO cell per bit position, indexed 0..Width-1; the constructor fills every slot, but
        /// several readers still skip null entries.
        /// </summary>
        CyVector<CyPkIOCell> m_pins;
        /// <summary>
        /// One entry per SIO group, sized only when the group count is positive; in the port-level
        /// SIO parsers, group ii covers pins 2*ii and 2*ii+1, and an entry stays null until
        /// SetSIORefCell stores a cell there.
        /// </summary>
        CyVector<CyPkSIORef> m_sioRefs;

        /// <summary>
        /// Set once by the constructor and used as the expected length of every per-pin bit string.
        /// </summary>
        int m_width;
        /// <summary>
        /// Number of SIO groups, read from "siorefwidth" on the port path or from "sio_group_cnt"
        /// on the pin path; zero means no SIO settings are accepted.
        /// </summary>
        int m_sioGroups;
        /// <summary>
        /// True when an LCD port is driven by software; only IsP35HwLcdPort reads it.
        /// </summary>
        bool m_swLCD;
        /// <summary>
        /// When true, Contiguous returns the explicit m_layoutMode instead of deriving contiguity
        /// from access mode and interrupts.
        /// </summary>
        bool m_layoutAssigned;
        /// <summary>
        /// Forces Spanning to true; it is only ever set, never cleared, by the property readers.
        /// </summary>
        protected bool m_spanningRequested;
        /// <summary>
        /// Set as soon as any pin's interrupt mode is not NONE, and reported by HasInterruptPin.
        /// </summary>
        bool m_interruptRequested;

        /// <summary>
        /// Copied from the "id" string property by both property-reading paths.
        /// </summary>
        string m_id;

        /// <summary>
        /// Meaningful only while m_layoutAssigned is true.
        /// </summary>
        protected LayoutMode m_layoutMode;
        AccessModes m_accessMode;
        PortMode m_portMode;
        EMIFMode m_emifMode;
        CyPkIOCell.PORModes m_porState;
        CyPkIOCell.VTripSetting m_vtrip;
        CyPkIOCell.CapSenseMode m_capSenseMode;
        /// <summary>
        /// Once a "port_alias_required" property is nonzero this stays true; the readers never
        /// reset it.
        /// </summary>
        bool m_portAliasRequired;
        string m_portAliasGroup;

        // The following members are for the PA dedicated logic ports.
        CyPolarity m_inClkPol = CyPolarity.NORMAL;
        /// <summary>
        /// Each polarity field is stored as INVERTED only when a signal is attached and the
        /// requested polarity is negative; otherwise the Set methods store NORMAL.
        /// </summary>
        CyPolarity m_inResetPol = CyPolarity.NORMAL;
        CyPolarity m_inClkEnPol = CyPolarity.NORMAL;
        CyPolarity m_outClkPol = CyPolarity.NORMAL;
        CyPolarity m_outResetPol = CyPolarity.NORMAL;
        CyPolarity m_outClkEnPol = CyPolarity.NORMAL;
        /// <summary>
        /// SINGLE unless "input_clk_en" is nonzero, in which case it becomes GLOBAL; the output
        /// counterpart below follows "output_clk_en" the same way.
        /// </summary>
        CyEnableType m_inEnableMode;
        CyEnableType m_outEnableMode;
        bool m_outputReset;
        bool m_oeReset;
        /// <summary>
        /// Pin index whose PaOut drives the input clock; -1 means no dedicated PA pin, which is
        /// what UsesPaInClk tests. The five fields below follow the same rule.
        /// </summary>
        int m_paInClk = -1;
        int m_paInClkEn = -1;
        int m_paInReset = -1;
        int m_paOutClk = -1;
        int m_paOutClkEn = -1;
        int m_paOutReset = -1;

        #endregion

        #region Construction

        /// <summary>
        /// Binds the cell to the "logicalport" component definition and creates every pin up front,
        /// so Pins is full before any property is applied. Access mode starts as HW_ONLY.
        /// </summary>
        public CyPkLogicalPort(DralaLix d, CyName nm, int width)
          : base(d, d.CompDefMgr.Locate("logicalport"), nm) {
            m_pins = new CyVector<CyPkIOCell>();
            // The vector must be sized before the loop below assigns into it by index.
            this.Pins.SetSize(width);
            m_sioRefs = new CyVector<CyPkSIORef>();
            m_width = width;
            m_sioGroups = 0;
            m_layoutAssigned = false;
            m_swLCD = false;
            m_spanningRequested = false;
            m_interruptRequested = false;

            m_accessMode = AccessModes.HW_ONLY;
            m_portAliasRequired = false;
            m_portAliasGroup = null;

            for (int pos = 0; pos < width; ++pos) {
                // The name manager builds each pin name from the port name and a positional suffix
                // such as "(0)", "(1)", and makes it unique within the design.
                var pinName = d.DB.NameMgr.GetUniqueName((string)nm, String.Concat("(", pos, ")"));
                this.Pins[pos] = CreateIOCell(d, pinName);
            }
        }

        /// <summary>
        /// Factory for the per-bit IO cells, so derived ports can supply their own cell type.
        /// Because it is called from the base constructor, an override runs before the derived
        /// constructor's own body.
        /// </summary>
        protected virtual CyPkIOCell CreateIOCell(DralaLix d, CyName ioName) {
            return new CyPkIOCell(d, ioName, this);
        }

        /// <summary>
        /// Same as the width constructor, then gives every pin the same pad signal type.
        /// </summary>
        public CyPkLogicalPort(DralaLix d, CyName nm, int width, CySignalType portType)
          : this(d, nm, width) {
            for (int ioIndex = 0; ioIndex < width; ioIndex++) {
                this.Pins[ioIndex].pvt_AssignPadType(portType);
            }
        }

        /// <summary>
        /// Used when loading from an archive; fields come from the archive, and
        /// DeserializationFixup adjusts anything newer than the stored version.
        /// </summary>
        protected CyPkLogicalPort(CyArchiver ar)
          : base(ar) {
        }

        #endregion

        #endregion

        #region Overridable Get parameterized properties

        /// <summary>
        /// True only when the chip's GPIO version is 0; otherwise ApplyPortPropSet_PorState ignores
        /// "por_state" and uses INPUT.
        /// </summary>
        private bool IsPORSettable {
            get { return ((CyPkChip)Chip).Params.GpioVersion == 0; }
        }

        public CyPkCompDefLogicalPort MyCompDef {
            [DebuggerStepThrough]
            get { return (CyPkCompDefLogicalPort)CompDef; }
        }

        /// <summary>
        /// Name of the per-pin property that ApplyPinsPropSet reads to decide whether a pin needs
        /// hot-swap capability; derived ports can substitute another name.
        /// </summary>
        protected virtual string HotSwapNeededParamName {
            [DebuggerStepThrough]
            get { return "ovt_needed"; }
        }

        #endregion

        #region ICyPkLogicalPort Members

        /// <summary>
        /// Determines if the port requires any form of interrupt generation.
        /// </summary>
        public bool GeneratesInterrupt {
            // True when either the port-level Interrupt terminal is connected or at least one pin
            // asked for an interrupt mode.
            get { return GeneratesPortSpecificInterrupt || HasInterruptPin; }
        }

        /// <summary>
        /// Determines if any pin on the port specified generating an interrupt.
        /// </summary>
        public bool GeneratesPortSpecificInterrupt {
            // Tests whether a signal is attached to the component definition's Interrupt terminal.
            get { return !(Interrupt == null); }
        }

        /// <summary>
        /// Determines if any pin on the port specified generating an interrupt 
        /// using the dedicated interrupt pin on the ioa cell
        /// </summary>
        public bool HasInterruptPin {
            // Reflects m_interruptRequested, which only the interrupt-mode readers set.
            get { return m_interruptRequested; }
        }

        /// <summary>
        /// Reads and writes the signal on the Interrupt terminal of the component definition.
        /// </summary>
        public CySignal Interrupt {
            [DebuggerStepThrough]
            get { return GetSignal(MyCompDef.Interrupt); }
            [DebuggerStepThrough]
            set { SetSignal(value, MyCompDef.Interrupt); }
        }

        /// <summary>
        /// A connected Precharge signal is what makes IsCapSensePort true.
        /// </summary>
        public CySignal Precharge {
            [DebuggerStepThrough]
            get { return GetSignal(MyCompDef.Precharge); }
            [DebuggerStepThrough]
            set { SetSignal(value, MyCompDef.Precharge); }
        }

        /// <summary>
        /// Accepts an output net and connects the signal to the specified offset
        /// on the SIOVref input pin.
        /// </summary>
        /// <param name="sig">the net connected to the specified output</param>
        /// <param name="off">the offset on the SIO_Vref pin</param>
        public void SetSIOVref(CySignal sig, int off) {
            // Offsets outside 0..SIOGroups-1 are ignored without error. Inside that range the
            // terminal is always set. The matching reference cell's Ref is updated only when both
            // the signal and the cell are non-null, so passing null clears the terminal but leaves
            // the cell's Ref as it was.
            if (off >= 0 && off < this.SIOGroups) {
                SetSignal(sig, MyCompDef.SIOVref, off);
                if (sig != null && GetSIORefCell(off) != null)
                {
                    GetSIORefCell(off).Ref = sig;
                }
            }
        }

        /// <summary>
        /// Accepts an IO and searches the sio blocks to determine if either IO matches and
        /// if so returns the Vref net for the sio cell.
        /// </summary>
        /// <param name="io">the io to search for</param>
        /// <returns>if found, the Vref net, else null</returns>
        public CySignal GetSIOVref(CyPkIOCell io) {
            // Walks the groups in order and compares by reference against both IO slots of each
            // reference cell, so the first group holding io in slot 0 or slot 1 wins. The result
            // is that cell's Ref, not the terminal signal returned by the offset overload.
            for (int ii = 0; ii < this.SIOGroups; ii++) {
                if (
                  ReferenceEquals(((CyVector<CyPkSIORef>)m_sioRefs)[ii].GetIO(0), io)
                  ||
                  ReferenceEquals(((CyVector<CyPkSIORef>)m_sioRefs)[ii].GetIO(1), io)
                    ) {
                    // Returns the Vref held by the reference cell, which SetSIOVref keeps equal to
                    // the terminal signal whenever both exist.
                    return ((CyVector<CyPkSIORef>)m_sioRefs)[ii].Ref;
                }
            }
            // No group holds this IO, for example when it is not an SIO pin or SIOGroups is zero.
            return null;
        }

        /// <summary>
        /// Retrieves the Vref net for a specified (by channel) SIO pair.
        /// </summary>
        /// <param name="off">the offset of the desired SIO Vref</param>
        /// <returns>the appropriate vref net or null if not found</returns>
        public CySignal GetSIOVref(int off) {
            // Out-of-range offsets, including every offset when SIOGroups is zero, return null
            // instead of touching the terminal.
            if (off >= 0 && off < this.SIOGroups) {
                return GetSignal(MyCompDef.SIOVref, off);
            }
            return null;
        }

        /// <summary>
        /// Sets the specified SIO group to use the P6 search sio special resource.
        /// </summary>
        /// <param name="cell">the P6 sio resource instance</param>
        /// <param name="off">the offset of the SIO resource in sio group order</param>
        public void SetSIORefCell(CyPkSIORef cell, int off) {
            ((CyVector<CyPkSIORef>)m_sioRefs)[off] = cell;
        }

        /// <summary>
        /// The offset must be a valid index into the reference vector, which holds SIOGroups
        /// entries once that count is set; the entry may be null.
        /// </summary>
        public CyPkSIORef GetSIORefCell(int off) {
            return ((CyVector<CyPkSIORef>)m_sioRefs)[off];
        }

        /// <summary>The SIO reference cell of each SIO group (null where the group has none).</summary>
        internal CyVector<CyPkSIORef> SIORefs {
            get { return m_sioRefs; }
        }

        /// <summary>
        /// Value copied from the "id" property by either property-reading path; null until one of
        /// them runs.
        /// </summary>
        public string Id {
            get { return m_id; }
        }
        #endregion

        #region CyPkLogicalPort Members

        #region Overridable Parameterized stuff (non-user-visible)

        /// <summary>
        /// Returns the offset of the specified pin on this port.
        /// </summary>
        /// <param name="io"></param>
        /// <returns></returns>
        [SuppressMessage("Microsoft.Design", "CA1026:DefaultParametersShouldNotBeUsed", Justification = "For Hardware architectural reasons we need to flip the index numbers so that it is in ascending order")]
        public int PinIdx(CyPkIOCell io) {
            // Linear search by reference over all pins; returns -1 when io does not belong to this
            // port.
            for (int ioIndex = 0; ioIndex < this.Pins.Count; ioIndex++) {
                if (ReferenceEquals(((CyVector<CyPkIOCell>)this.Pins)[ioIndex], io)) {
                    return ioIndex;
                }
            }
            return -1;
        }

        #endregion

        [CyTypeMapper]
        [Guid("C21D9B65-091E-4fad-926E-51FAFDF2766E")]
        [Flags]
        public enum PortMode {
            /// <summary>
            /// Flag values: INOUT combines INPUT (0x01) and OUTPUT (0x10) into 0x11. Because the
            /// values are flags, Enum.Parse in ApplyPortPropSet_PortMode also accepts
            /// comma-separated names, so "INPUT, OUTPUT" yields INOUT.
            /// </summary>
            NONE = 0x00,
            INPUT = 0x01,
            OUTPUT = 0x10,
            INOUT = OUTPUT | INPUT,
            ANALOG = 0x100,
            BIDIRECTIONAL = 0x1000
        }

        [CyTypeMapper]
        [Guid("E88F73E8-D0A8-4955-886D-40325B7CA9B4")]
        public enum AccessModes {
            /// <summary>
            /// HW_ONLY is the default. The "sw_only" pin property is cast straight to this enum, so
            /// 1 gives SW_ONLY, 2 gives LCD and 3 gives EMIF.
            /// </summary>
            HW_ONLY = 0x0,
            SW_ONLY = 0x1,
            LCD = 0x2,
            EMIF = 0x3,
            // The mapper's names for a plain pin (the default: its hardware connections only).
            GPIO = HW_ONLY, PIN = HW_ONLY
        }

        [CyTypeMapper]
        [Guid("CB84C442-B309-4048-9EA8-34A08AEF2DD9")]
        public enum LayoutMode {
            /// <summary>
            /// Only consulted through Contiguous and only after a layout_mode property was
            /// accepted.
            /// </summary>
            CONTIGUOUS = 0x0,
            NONCONTIGUOUS = 0x1
        }

        [CyTypeMapper]
        [Guid("69F91CC0-C3F4-4435-8ADC-040FDA8DB7C0")]
        public enum EMIFMode {
            /// <summary>
            /// NONE is an alias of NOT_EMIF, so either name parses to the same value.
            /// </summary>
            NOT_EMIF = 0x00, NONE = NOT_EMIF,
            LSB_ADDR = 0x01,
            MID_ADDR = 0x02,
            MSB_ADDR = 0x03,
            CONTROL = 0x04,
            LSB_DATA = 0x05,
            MSB_DATA = 0x06
        }

        public int Width {
            [DebuggerStepThrough]
            get { return m_width; }
        }

        public int SIOGroups {
            [DebuggerStepThrough]
            get { return m_sioGroups; }
        }

        /// <summary>
        /// Maps the exact port mode to a routing direction: ANALOG, INOUT and BIDIRECTIONAL all
        /// count as bidirectional. NONE, or any flag combination not listed (ANALOG|INPUT, say),
        /// falls through to the Input default.
        /// </summary>
        public CyDirection Direction {
            get {
                var di = CyDirection.Input;
                switch (m_portMode) {
                    case PortMode.INPUT:
                        di = CyDirection.Input;
                        break;
                    case PortMode.OUTPUT:
                        di = CyDirection.Output;
                        break;
                    case PortMode.INOUT:
                        di = CyDirection.Bidir;
                        break;
                    case PortMode.ANALOG:
                        di = CyDirection.Bidir;
                        break;
                    case PortMode.BIDIRECTIONAL:
                        di = CyDirection.Bidir;
                        break;
                }
                return di;
            }
        }

        public CyVector<CyPkIOCell> Pins {
            [DebuggerStepThrough]
            get { return m_pins; }
        }

        public AccessModes AccessMode {
            get { return m_accessMode; }
        }

        public bool IsHWOnly {
            get { return m_accessMode == AccessModes.HW_ONLY; }
        }

        public bool IsSWOnly {
            get { return m_accessMode == AccessModes.SW_ONLY; }
        }

        public bool IsP35LcdPort {
            get { return m_accessMode == AccessModes.LCD; }
        }

        /// <summary>
        /// An LCD port counts as hardware-driven unless "lcd_sw_drive" was nonzero when the port
        /// properties were applied.
        /// </summary>
        public bool IsP35HwLcdPort {
            get { return IsP35LcdPort && m_swLCD == false; }
        }

        public bool IsEMIFPort {
            get { return m_accessMode == AccessModes.EMIF; }
        }

        /// <summary>
        /// Capsense is inferred purely from a connected Precharge signal, not from the cs_mode
        /// setting.
        /// </summary>
        public bool IsCapSensePort {
            get { return !(Precharge == null); }
        }

        /// <summary>
        /// True only for the exact BIDIRECTIONAL value; INOUT does not count.
        /// </summary>
        public bool IsBidir {
            get { return m_portMode == PortMode.BIDIRECTIONAL; }
        }

        public PortMode Mode {
            get { return m_portMode; }
        }

        public EMIFMode EmifMode {
            get { return m_emifMode; }
        }

        public CyPkIOCell.PORModes PORState {
            get { return m_porState; }
        }

        public CyPkIOCell.VTripSetting VTrip {
            get { return m_vtrip; }
        }

        public CyPkIOCell.CapSenseMode CSMode {
            get { return m_capSenseMode; }
        }

        public bool PortAliasRequired {
            get {
                return m_portAliasRequired;
            }
            set {
                m_portAliasRequired = value;
            }
        }

        public string PortAliasGroup {
            get {
                return m_portAliasGroup;
            }
            set {
                m_portAliasGroup = value;
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this reads as requested || (HW-only &amp;&amp;
        /// no interrupts &amp;&amp; !Contiguous). Example: a HW-only port with no interrupts and no
        /// layout_mode has Contiguous false, so it spans; if layout_mode is CONTIGUOUS and spanning
        /// was not requested, it does not.
        /// </summary>
        public bool Spanning {
            get {
                if (m_spanningRequested == true || (IsHWOnly && GeneratesInterrupt == false) && !Contiguous) {
                    return true;
                }
                else {
                    return false;
                }
            }
        }

        /// <summary>
        /// An explicit layout_mode always wins. Without one, HW-only ports with no interrupt are
        /// non-contiguous and every other port is contiguous.
        /// </summary>
        public bool Contiguous {
            get {
                // Hardware doesn't allow non-continuous IO's that pass through the uplink
                if (m_layoutAssigned) {
                    return m_layoutMode == LayoutMode.CONTIGUOUS;
                }

                if (IsHWOnly && GeneratesInterrupt == false) {
                    return false;
                }

                // non-uplink routed ports can have layout mode
                // so go ahead and give control over the root of the hardware allocation
                return true;

            }
        }

        /// <summary>
        /// Always reported as an analog control cell.
        /// </summary>
        public override bool IsVeraAnalogControl {
            get { return true; }
        }
        #endregion

        #region ApplyPropSet downstream functions
        /// <summary>
        /// Reads port-level properties in a fixed order. Access mode comes first because the EMIF
        /// and LCD readers test it, and the SIO group count comes before the SIO readers because
        /// they check lengths against it. POR state and vtrip are read before cs_mode, which copies
        /// both onto the pins. The last loop applies each pin's own properties.
        /// </summary>
        public void ApplyPortPropSet() {
            // Hook up the IO's to eliminate the dependency on the association

            bool sioNeeded = false;
            CyPkIOCell prev = null;
            // Chains every neighbouring pair in index order, so pin i-1's NextInBundle is pin i
            // and pin i's PrevInBundle is pin i-1.
            for (int ioIndex = 0; ioIndex < this.Width; ioIndex++) {
                if (prev != null) {
                    ((CyVector<CyPkIOCell>)this.Pins)[ioIndex].PrevInBundle = prev;
                    prev.NextInBundle = ((CyVector<CyPkIOCell>)this.Pins)[ioIndex];
                }
                prev = ((CyVector<CyPkIOCell>)this.Pins)[ioIndex];
            }

            CyProp pr;
            CyName nmAccessMode = this.Design.NameMgr.FindName("access_mode");
            pr = this.GetProp(nmAccessMode);
            // Only a CyName-typed property is honoured. Its value is uppercased before parsing,
            // and Enum.Parse also accepts a numeric string, so "2" selects LCD.
            if (pr != null && pr.IsType<CyName>()) {
                AccessModes accessMode;
                string parsed = (pr.GetAs<CyName>()).Value.ToUpper();
                try {
                    accessMode = (AccessModes)Enum.Parse(typeof(AccessModes), parsed);
                }
                catch {
                    // On a bad value the existing mode is kept and an invalid-attribute message is
                    // reported.
                    accessMode = m_accessMode;
                    CyApp theApp = CyApp.GetCurrentApp();
                    CyFitter.DsFitMsgMgr.InvalidAttribute(theApp.ExecutableName, nmAccessMode.ToString(), this.Name.ToString(), parsed);
                }

                m_accessMode = accessMode;
            }

            ApplyPortPropSet_EMIF();
            ApplyPortPropSet_PortAlias();
            m_id = this.FindStringProp("id");

            ApplyPortPropSet_SioRefWidth();

            ApplyPortPropSet_PorState();
            ApplyPortPropSet_Vtrip();
            ApplyPortPropSet_CsMode();
            ApplyPortPropSet_LayoutMode();
            ApplyPortPropSet_PortMode();
            ApplyPortPropSet_IntrMode();
            ApplyPortPropSet_SlewRate();
            ApplyPortPropSet_EnableShielding();
            ApplyPortPropSet_DriveMode();
            ApplyPortPropSet_LCD();
            ApplyPortPropSet_PinAlias();
            // Each SIO parser sets sioNeeded when at least one of its characters converts as
            // binary; the flag then marks every pin as SIO below.
            ApplyPortPropSet_SioObuf(ref sioNeeded);
            ApplyPortPropSet_SioIbuf(ref sioNeeded);
            ApplyPortPropSet_SioHiFreq(ref sioNeeded);
            ApplyPortPropSet_SioVtrip(ref sioNeeded);
            ApplyPortPropSet_SioRefSel(ref sioNeeded);
            ApplyPortPropSet_SioHyst(ref sioNeeded);

            // Runs after all port-level settings are pushed so each pin's own ApplyPropSet sees
            // them; every pin also takes the port's mode as its pin mode.
            foreach (var io in Pins.NonNull) {
                io.ApplyPropSet();
                io.PinMode = Mode;
                if (sioNeeded) {
                    io.IsSIO = true;
                }
            }
        }

        /// <summary>
        /// Unlike the other SIO settings, hysteresis has one character per pin, not per group.
        /// Example for width 2: "01" leaves pin 0 DISABLED and enables pin 1. A non-binary
        /// character such as '2' makes Convert throw a FormatException, so that pin gets DISABLED
        /// without setting sioNeeded.
        /// </summary>
        private void ApplyPortPropSet_SioHyst(ref bool sioNeeded) {
            CyName nm;
            CyProp pr;

            nm = Design.NameMgr.FindName("sio_hyst");
            pr = GetProp(nm);
            string hyst = "";
            if (pr != null && pr.IsType<CyName>()) {
                // Parameter is real
                hyst = pr.GetAs<CyName>().Value;
            }

            int off = 0;
            if (hyst.Length > 0) // Not Missing
            {
                // A string whose length differs from Width only trips a debug assertion; in a
                // release build nothing is applied.
                if (hyst.Length == this.Width) {
                    for (int ii = 0; ii < hyst.Length; ii++) {
                        string bit = hyst.Substring(ii, 1);
                        CyPkIOCell.SioHysteresis SioHystSetting;
                        try {
                            int hystSetting = Convert.ToInt32(bit, 2);
                            SioHystSetting = hystSetting == 0 ? CyPkIOCell.SioHysteresis.DISABLED : CyPkIOCell.SioHysteresis.ENABLED;
                            sioNeeded = true;
                        }
                        catch {
                            SioHystSetting = CyPkIOCell.SioHysteresis.DISABLED;
                        }
                        this.Pins[off++].SioHystSetting = SioHystSetting;
                    }
                }
                else {
                    System.Diagnostics.Debug.Assert(hyst.Length == this.Width);
                }
            }
        }

        /// <summary>
        /// One character per SIO group, applied to both pins of the group: 0 gives VCC_IO, 1 gives
        /// VOHREF. Example with two groups, "10": pins 0 and 1 get VOHREF, pins 2 and 3 get VCC_IO.
        /// </summary>
        private void ApplyPortPropSet_SioRefSel(ref bool sioNeeded) {
            CyName nm;
            CyProp pr;

            nm = Design.NameMgr.FindName("sio_refsel");
            pr = GetProp(nm);
            string refsel = "";
            if (pr != null && pr.IsType<CyName>()) {
                // Parameter is real
                refsel = pr.GetAs<CyName>().Value;
            }
            if (refsel.Length > 0) // Not Missing
            {
                if (refsel.Length == this.SIOGroups) {
                    for (int ii = 0; ii < refsel.Length; ii++) {
                        // Group ii starts at pin 2*ii; the second pin is written only if it lies
                        // within Pins.Count and is non-null.
                        int off = ii * 2;
                        string bit = refsel.Substring(ii, 1);
                        CyPkIOCell.SioRefSel SioRefSelSetting;
                        try {
                            int refselSetting = Convert.ToInt32(bit, 2);
                            SioRefSelSetting = refselSetting == 0 ? CyPkIOCell.SioRefSel.VCC_IO : CyPkIOCell.SioRefSel.VOHREF;
                            sioNeeded = true;
                        }
                        catch {
                            SioRefSelSetting = CyPkIOCell.SioRefSel.VCC_IO;
                        }
                        if (((CyVector<CyPkIOCell>)this.Pins)[off] != null) {
                            ((CyVector<CyPkIOCell>)this.Pins)[off].SioRefSelSetting = SioRefSelSetting;
                        }
                        off++;
                        if (off < this.Pins.Count && ((CyVector<CyPkIOCell>)this.Pins)[off] != null) {
                            ((CyVector<CyPkIOCell>)this.Pins)[off].SioRefSelSetting = SioRefSelSetting;
                        }
                    }
                }
                else {
                    System.Diagnostics.Debug.Assert(refsel.Length == this.SIOGroups);
                }
            }
        }

        /// <summary>
        /// Same per-group layout as sio_refsel: 0 gives MULTIPLIER_0_5 and 1 gives
        /// MULTIPLIER_0_4_OR_1, and both pins of the group receive the value.
        /// </summary>
        private void ApplyPortPropSet_SioVtrip(ref bool sioNeeded) {
            CyName nm;
            CyProp pr;

            nm = Design.NameMgr.FindName("sio_vtrip");
            pr = GetProp(nm);
            string vtrip = "";
            if (pr != null && pr.IsType<CyName>()) {
                // Parameter is real
                vtrip = pr.GetAs<CyName>().Value;
            }
            if (vtrip.Length > 0) // Not Missing
            {
                if (vtrip.Length == this.SIOGroups) {
                    for (int ii = 0; ii < vtrip.Length; ii++) {
                        int off = ii * 2;
                        string bit = vtrip.Substring(ii, 1);
                        CyPkIOCell.SioVtrip SioVtripSetting;
                        try {
                            int vtripSetting = Convert.ToInt32(bit, 2);
                            SioVtripSetting = vtripSetting == 0 ? CyPkIOCell.SioVtrip.MULTIPLIER_0_5 : CyPkIOCell.SioVtrip.MULTIPLIER_0_4_OR_1;
                            sioNeeded = true;
                        }
                        catch {
                            SioVtripSetting = CyPkIOCell.SioVtrip.MULTIPLIER_0_5;
                        }
                        if (((CyVector<CyPkIOCell>)this.Pins)[off] != null) {
                            ((CyVector<CyPkIOCell>)this.Pins)[off].SioVtripSetting = SioVtripSetting;
                        }
                        off++;
                        if (off < this.Pins.Count && ((CyVector<CyPkIOCell>)this.Pins)[off] != null) {
                            ((CyVector<CyPkIOCell>)this.Pins)[off].SioVtripSetting = SioVtripSetting;
                        }
                    }
                }
                else {
                    System.Diagnostics.Debug.Assert(vtrip.Length == this.SIOGroups);
                }
            }
        }

        /// <summary>
        /// Per-group high-frequency setting, copied to both pins of the group: 0 is LOW and 1 is
        /// HIGH; unreadable characters fall back to LOW.
        /// </summary>
        private void ApplyPortPropSet_SioHiFreq(ref bool sioNeeded) {
            CyName nm;
            CyProp pr;

            nm = Design.NameMgr.FindName("sio_hifreq");
            pr = GetProp(nm);
            string hifreq = "";
            if (pr != null && pr.IsType<CyName>()) {
                // Parameter is real
                hifreq = pr.GetAs<CyName>().Value;
            }
            if (hifreq.Length > 0) // Not Missing
            {
                if (hifreq.Length == this.SIOGroups) {
                    for (int ii = 0; ii < hifreq.Length; ii++) {
                        int off = ii * 2;
                        string bit = hifreq.Substring(ii, 1);
                        CyPkIOCell.SioHiFreq SioHiFreqSetting;
                        try {
                            int hifreqSetting = Convert.ToInt32(bit, 2);
                            SioHiFreqSetting = hifreqSetting == 0 ? CyPkIOCell.SioHiFreq.LOW : CyPkIOCell.SioHiFreq.HIGH;
                            sioNeeded = true;
                        }
                        catch {
                            SioHiFreqSetting = CyPkIOCell.SioHiFreq.LOW;
                        }
                        if (((CyVector<CyPkIOCell>)this.Pins)[off] != null) {
                            ((CyVector<CyPkIOCell>)this.Pins)[off].SioHiFreqSetting = SioHiFreqSetting;
                        }
                        off++;
                        if (off < this.Pins.Count && ((CyVector<CyPkIOCell>)this.Pins)[off] != null) {
                            ((CyVector<CyPkIOCell>)this.Pins)[off].SioHiFreqSetting = SioHiFreqSetting;
                        }
                    }
                }
                else {
                    System.Diagnostics.Debug.Assert(hifreq.Length == this.SIOGroups);
                }
            }
        }

        /// <summary>
        /// Per-group input buffer: 0 is SINGLE_ENDED and 1 is DIFFERENTIAL, copied to pins 2*ii and
        /// 2*ii+1.
        /// </summary>
        private void ApplyPortPropSet_SioIbuf(ref bool sioNeeded) {
            CyName nm;
            CyProp pr;

            nm = Design.NameMgr.FindName("sio_ibuf");
            pr = GetProp(nm);
            string ibuf = "";
            if (pr != null && pr.IsType<CyName>()) {
                // Parameter is real
                ibuf = pr.GetAs<CyName>().Value;
            }
            if (ibuf.Length > 0) // Not Missing
            {
                if (ibuf.Length == this.SIOGroups) {
                    for (int ii = 0; ii < ibuf.Length; ii++) {
                        int off = ii * 2;
                        string bit = ibuf.Substring(ii, 1);
                        CyPkIOCell.SioInputBuffer SioInputBuf;
                        try {
                            int ibufSetting = Convert.ToInt32(bit, 2);
                            SioInputBuf = ibufSetting == 0 ? CyPkIOCell.SioInputBuffer.SINGLE_ENDED : CyPkIOCell.SioInputBuffer.DIFFERENTIAL;
                            sioNeeded = true;
                        }
                        catch {
                            SioInputBuf = CyPkIOCell.SioInputBuffer.SINGLE_ENDED;
                        }
                        if (((CyVector<CyPkIOCell>)this.Pins)[off] != null) {
                            ((CyVector<CyPkIOCell>)this.Pins)[off].SioInputBuf = SioInputBuf;
                        }
                        off++;
                        if (off < this.Pins.Count && ((CyVector<CyPkIOCell>)this.Pins)[off] != null) {
                            ((CyVector<CyPkIOCell>)this.Pins)[off].SioInputBuf = SioInputBuf;
                        }
                    }
                }
                else {
                    System.Diagnostics.Debug.Assert(ibuf.Length == this.SIOGroups);
                }
            }
        }

        /// <summary>
        /// Per-group output buffer: 0 is NONREGULATED and 1 is REGULATED; a length other than
        /// SIOGroups applies nothing outside the debug assertion.
        /// </summary>
        private void ApplyPortPropSet_SioObuf(ref bool sioNeeded) {
            CyName nm;
            CyProp pr;

            nm = Design.NameMgr.FindName("sio_obuf");
            pr = GetProp(nm);
            string obuf = "";
            if (pr != null && pr.IsType<CyName>()) {
                // Parameter is real
                obuf = pr.GetAs<CyName>().Value;
            }
            if (obuf.Length > 0) // Not Missing
            {
                if (obuf.Length == this.SIOGroups) {
                    for (int ii = 0; ii < obuf.Length; ii++) {
                        int off = ii * 2;
                        string bit = obuf.Substring(ii, 1);
                        CyPkIOCell.SioOutputBuffer SioOutputBuf;
                        try {
                            int obufSetting = Convert.ToInt32(bit, 2);
                            SioOutputBuf = obufSetting == 0 ? CyPkIOCell.SioOutputBuffer.NONREGULATED : CyPkIOCell.SioOutputBuffer.REGULATED;
                            sioNeeded = true;
                        }
                        catch {
                            SioOutputBuf = CyPkIOCell.SioOutputBuffer.NONREGULATED;
                        }
                        if (((CyVector<CyPkIOCell>)this.Pins)[off] != null) {
                            ((CyVector<CyPkIOCell>)this.Pins)[off].SioOutputBuf = SioOutputBuf;
                        }
                        off++;
                        if (off < this.Pins.Count && ((CyVector<CyPkIOCell>)this.Pins)[off] != null) {
                            ((CyVector<CyPkIOCell>)this.Pins)[off].SioOutputBuf = SioOutputBuf;
                        }
                    }
                }
                else {
                    System.Diagnostics.Debug.Assert(obuf.Length == this.SIOGroups);
                }
            }
        }

        /// <summary>
        /// Comma-separated aliases in pin order. SetSize brings the list to Width entries so the
        /// loop can index it by pin, and empty entries are skipped. For example, "A,,C" aliases
        /// pins 0 and 2 and leaves pin 1 alone.
        /// </summary>
        private void ApplyPortPropSet_PinAlias() {
            CyName nm;
            CyProp pr;

            nm = Design.NameMgr.FindName("pin_aliases");
            pr = GetProp(nm);
            if (pr != null) {
                string _attribute = pr.GetAs<string>();
                CyVector<string> aliasList = new CyVector<string>(Width);
                if (!string.IsNullOrEmpty(_attribute)) {
                    foreach (string s in _attribute.Split(',')) {
                        aliasList.Add(s);
                    }
                    aliasList.SetSize(Width);
                    for (int i = 0; i < Pins.Count; i++) {
                        if (Pins[i] != null && !string.IsNullOrEmpty(aliasList[i])) {
                            Pins[i].Alias = aliasList[i];
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Used only for LCD access mode. A nonzero "lcd_sw_drive" marks the port as
        /// software-driven, and a missing or unreadable property means hardware drive.
        /// </summary>
        private void ApplyPortPropSet_LCD() {
            CyName nm;
            CyProp pr;

            if (AccessMode == AccessModes.LCD) {
                nm = Design.NameMgr.FindName("lcd_sw_drive");
                pr = GetProp(nm);
                if (pr != null) {
                    try {
                        m_swLCD = pr.GetAs<int>() == 0 ? false : true;
                    }
                    catch {
                        m_swLCD = false;
                    }
                }
                else {
                    m_swLCD = false;
                }

                // "lcd_com_seg" holds one binary character per pin, each cast to that pin's LCD
                // type; it must be exactly Width long to be applied.
                nm = Design.NameMgr.FindName("lcd_com_seg");
                pr = GetProp(nm);
                string credit = "";
                if (pr != null && pr.IsType<CyName>()) {
                    // Parameter is real
                    credit = pr.GetAs<CyName>().Value;
                }
                int off = 0;
                if (credit.Length > 0) // Not Missing
                {
                    if (credit.Length == Width) {
                        for (int ii = 0; ii < credit.Length; ii++) {
                            string bit = credit.Substring(ii, 1);
                            int creditmask = Convert.ToInt32(bit, 2);
                            try {
                                ((CyVector<CyPkIOCell>)this.Pins)[off].LCDMode = (CyPkIOCell.LCDType)creditmask;
                            }
                            catch {
                                ((CyVector<CyPkIOCell>)this.Pins)[off].LCDMode = CyPkIOCell.LCDType.COMMON;
                            }
                            off++;
                        }
                    }
                    else {
                        System.Diagnostics.Debug.Assert(credit.Length == Width);
                    }
                }
            }
        }

        /// <summary>
        /// Three binary characters per pin, so the string must be 3*Width long. Example for width
        /// 2: "110001" gives pin 0 drive mode 6 and pin 1 drive mode 1. A group that fails to
        /// convert falls back to HI_Z_ANALOG.
        /// </summary>
        private void ApplyPortPropSet_DriveMode() {
            CyName nm;
            CyProp pr;

            nm = Design.NameMgr.FindName("drive_mode");
            pr = GetProp(nm);
            string dm = "";
            if (pr != null && pr.IsType<CyName>()) {
                // Parameter is real
                dm = pr.GetAs<CyName>().Value;
            }
            int off = 0;
            if (dm.Length > 0) // Not Missing
            {
                if (dm.Length == Width * 3) {
                    for (int ii = 0; ii < dm.Length; ii += 3) {
                        string bit = dm.Substring(ii, 3);
                        try {
                            int dmv = Convert.ToInt32(bit, 2);
                            ((CyVector<CyPkIOCell>)this.Pins)[off].DriveMode = (CyPkIOCell.DriveModes)dmv;
                        }
                        catch {
                            ((CyVector<CyPkIOCell>)this.Pins)[off].DriveMode = CyPkIOCell.DriveModes.HI_Z_ANALOG;
                        }
                        off++;
                    }
                }
                else {
                    System.Diagnostics.Debug.Assert(dm.Length == Width * 3);
                }
            }
        }

        /// <summary>
        /// One character per pin; only '1' enables capsense shielding, and '0' or an unreadable
        /// character disables it.
        /// </summary>
        private void ApplyPortPropSet_EnableShielding() {
            CyName nm;
            CyProp pr;

            nm = Design.NameMgr.FindName("enable_shielding");
            pr = GetProp(nm);
            string cs_shield_en = "";
            if (pr != null && pr.IsType<CyName>()) {
                // Parameter is real
                cs_shield_en = pr.GetAs<CyName>().Value;
            }

            int off = 0;
            if (cs_shield_en.Length > 0) // Not Missing
            {
                if (cs_shield_en.Length == Width) {
                    for (int ii = 0; ii < cs_shield_en.Length; ii++) {
                        string bit = cs_shield_en.Substring(ii, 1);
                        try {
                            int csShieldEn = Convert.ToInt32(bit, 2);
                            ((CyVector<CyPkIOCell>)this.Pins)[off].CsShieldEnable = (csShieldEn == 1) ? true : false;
                        }
                        catch {
                            ((CyVector<CyPkIOCell>)this.Pins)[off].CsShieldEnable = false;
                        }
                        off++;
                    }
                }
                else {
                    System.Diagnostics.Debug.Assert(cs_shield_en.Length == Width);
                }
            }
        }

        /// <summary>
        /// One character per pin, cast directly to the slew setting; unreadable characters fall
        /// back to FAST.
        /// </summary>
        private void ApplyPortPropSet_SlewRate() {
            CyName nm;
            CyProp pr;

            nm = Design.NameMgr.FindName("slew_rate");
            pr = GetProp(nm);
            string sr = "";
            if (pr != null && pr.IsType<CyName>()) {
                // Parameter is real
                sr = pr.GetAs<CyName>().Value;
            }

            int off = 0;
            if (sr.Length > 0) // Not Missing
            {
                if (sr.Length == Width) {
                    for (int ii = 0; ii < sr.Length; ii++) {
                        string bit = sr.Substring(ii, 1);
                        try {
                            int slew = Convert.ToInt32(bit, 2);
                            ((CyVector<CyPkIOCell>)this.Pins)[off].Slew = (CyPkIOCell.SlewSetting)slew;
                        }
                        catch {
                            ((CyVector<CyPkIOCell>)this.Pins)[off].Slew = CyPkIOCell.SlewSetting.FAST;
                        }
                        off++;
                    }
                }
                else {
                    System.Diagnostics.Debug.Assert(sr.Length == Width);
                }
            }
            return;
        }

        /// <summary>
        /// Two binary characters per pin, e.g. width 2 with "0010" gives pin 0 mode 0 and pin 1
        /// mode 2. Any non-NONE mode sets m_interruptRequested. The return value is the number of
        /// pins processed, which is 0 when the property is missing or the wrong length.
        /// </summary>
        private int ApplyPortPropSet_IntrMode() {
            CyName nm;
            CyProp pr;

            nm = Design.NameMgr.FindName("intr_mode");
            pr = GetProp(nm);
            string im = "";
            if (pr != null && pr.IsType<CyName>()) {
                // Parameter is real
                im = pr.GetAs<CyName>().Value;
            }

            int off = 0;
            if (im.Length > 0) // Not Missing
            {
                if (im.Length == Width * 2) {
                    for (int ii = 0; ii < im.Length; ii += 2) {
                        string bit = im.Substring(ii, 2);
                        try {
                            int imv = Convert.ToInt32(bit, 2);
                            ((CyVector<CyPkIOCell>)this.Pins)[off].InterruptMode = (CyPkIOCell.InterruptModes)imv;
                        }
                        catch {
                            ((CyVector<CyPkIOCell>)this.Pins)[off].InterruptMode = CyPkIOCell.InterruptModes.NONE;
                        }

                        if (((CyVector<CyPkIOCell>)this.Pins)[off].InterruptMode != CyPkIOCell.InterruptModes.NONE) {
                            m_interruptRequested = true;
                        }

                        off++;
                    }
                }
                else {
                    System.Diagnostics.Debug.Assert(im.Length == Width * 2);
                }
            }

            return off;
        }

        /// <summary>
        /// Defaults to "INPUT" when the property is missing or not a CyName. An unparsable value
        /// also falls back to INPUT and is reported as an invalid attribute.
        /// </summary>
        private void ApplyPortPropSet_PortMode() {
            CyName nm;
            CyProp pr;

            nm = Design.NameMgr.FindName("port_mode");
            pr = GetProp(nm);
            string pm = "INPUT";
            if (pr != null && pr.IsType<CyName>()) {
                pm = pr.GetAs<CyName>().Value.ToUpper();
            }
            PortMode mode;
            try {
                mode = (PortMode)Enum.Parse(typeof(PortMode), pm);
            }
            catch {
                mode = PortMode.INPUT;
                CyApp theApp = CyApp.GetCurrentApp();
                CyFitter.DsFitMsgMgr.InvalidAttribute(theApp.ExecutableName, nm.ToString(), this.Name.ToString(), pm);
            }
            m_portMode = mode;
        }

        /// <summary>
        /// An empty value means no explicit layout. A non-empty but invalid value still marks the
        /// layout as assigned and keeps the previous m_layoutMode; ApplyPinsPropSet clears the flag
        /// in that case.
        /// </summary>
        private void ApplyPortPropSet_LayoutMode() {
            var propname = "layout_mode";
            var layoutMode = FindStringProp(propname);
            m_layoutAssigned = false;
            if (layoutMode != "") {
                m_layoutAssigned = true;

                LayoutMode mode;
                try {
                    mode = (LayoutMode)Enum.Parse(typeof(LayoutMode), layoutMode.ToUpper());
                }
                catch {
                    mode = m_layoutMode;
                    CyApp theApp = CyApp.GetCurrentApp();
                    CyFitter.DsFitMsgMgr.InvalidAttribute(theApp.ExecutableName, propname, this.Name.ToString(), layoutMode);
                }
                m_layoutMode = mode;
            }
        }

        private void ApplyPortPropSet_CsMode() {
            CyName nm;
            CyProp pr;

            nm = Design.NameMgr.FindName("cs_mode");
            pr = GetProp(nm);
            // A missing property gives mode 0. Otherwise the value is read as a binary string, so
            // "10" gives mode 2.
            m_capSenseMode = (CyPkIOCell.CapSenseMode)(pr != null ? Convert.ToInt32(pr.GetAs<CyName>().Value, 2) : 0);
            // Copies the already-parsed POR state and vtrip onto every pin, which is why those two
            // readers run before this one in ApplyPortPropSet.
            foreach (var io in Pins.NonNull) {
                io.PORState = PORState;
                io.VTrip = VTrip;
            }
        }

        /// <summary>
        /// Stores the integer vtrip and rewrites the property as that value formatted to two digits
        /// and repeated per pin. For example, value 1 on a width-3 port becomes "010101". Without
        /// the property, CMOS is used.
        /// </summary>
        private void ApplyPortPropSet_Vtrip() {
            CyName nm;
            CyProp pr;

            nm = this.Design.NameMgr.FindName("vtrip");
            pr = this.GetProp(nm);
            if (pr != null) {
                m_vtrip = (CyPkIOCell.VTripSetting)pr.GetAs<int>();
                string vtrip = string.Empty;
                var vtripSetting = pr.GetAs<int>().ToString("D2");
                for (int i = 0; i < Width; i++) {
                    vtrip += vtripSetting;
                }
                this.PropSet.Destroy(pr);
                this.PropSet.Insert(nm, vtrip);
            }
            else {
                m_vtrip = CyPkIOCell.VTripSetting.CMOS;
            }
        }

        private void ApplyPortPropSet_PorState() {
            CyName nm;
            CyProp pr;

            nm = this.Design.NameMgr.FindName("por_state");
            pr = this.GetProp(nm);
            // The property is honoured only on GPIO version 0 chips; in every other case the port
            // starts as INPUT.
            m_porState = (pr != null && IsPORSettable) ? (CyPkIOCell.PORModes)pr.GetAs<int>() : CyPkIOCell.PORModes.INPUT;
        }

        private void ApplyPortPropSet_SioRefWidth() {
            CyName nm;
            CyProp pr;

            nm = this.Design.NameMgr.FindName("siorefwidth");
            pr = this.GetProp(nm);
            // A missing property means no SIO groups. With zero groups the reference vector keeps
            // its current size.
            m_sioGroups = pr != null ? pr.GetAs<int>() : 0;
            if (m_sioGroups > 0) {
                m_sioRefs.SetSize(m_sioGroups);
            }
        }

        private void ApplyPortPropSet_PortAlias() {
            CyName nm;
            CyProp pr;

            nm = Design.NameMgr.FindName("port_alias_required");
            pr = GetProp(nm);
            if (pr != null && pr.GetAs<int>() != 0) {
                m_portAliasRequired = true;
            }

            // The alias group defaults to the port's own name when no non-empty "port_alias_group"
            // is given.
            if (m_portAliasRequired == true) {
                m_portAliasGroup = FindStringProp("port_alias_group");
                if (string.IsNullOrEmpty(m_portAliasGroup)) {
                    m_portAliasGroup = this.Name.ToString();
                }
            }
        }

        private void ApplyPortPropSet_EMIF() {
            CyName nm;
            CyProp pr;

            // Only EMIF ports read "emif_mode". A missing value becomes NOT_EMIF, an invalid one
            // keeps the previous mode and is reported, and every other access mode forces
            // NOT_EMIF.
            if (AccessMode == AccessModes.EMIF) {
                nm = Design.NameMgr.FindName("emif_mode");
                pr = GetProp(nm);
                string emifMode = "";
                if (pr != null && pr.IsType<CyName>()) {
                    // Parameter is real
                    emifMode = pr.GetAs<CyName>().Value.ToUpper();
                }
                if (emifMode == "") {
                    emifMode = "NOT_EMIF";
                }
                EMIFMode mode;
                try {
                    mode = (EMIFMode)Enum.Parse(typeof(EMIFMode), emifMode);
                }
                catch {
                    mode = m_emifMode;
                    CyApp theApp = CyApp.GetCurrentApp();
                    CyFitter.DsFitMsgMgr.InvalidAttribute(theApp.ExecutableName, nm.ToString(), this.Name.ToString(), emifMode);
                }
                m_emifMode = mode;
            }
            else {
                m_emifMode = EMIFMode.NOT_EMIF;
            }
        }

        #endregion

        #region Override of CyCell

        /// <summary>
        /// Serializes the current port and pin state into per-pin properties of the kind
        /// ApplyPinsPropSet reads. Settings that hold one entry per SIO group are written only for
        /// the first pin of each group.
        /// </summary>
        public void ConvertPortPropsToPinProps() {
            var nmMgr = Design.NameMgr;
            var vtrip = new StringBuilder(Width * 2);

            for (int i = 0; i < Width; i++) {
                var vt = (int)Pins[i].VTrip;
                // Shift binds tighter than &, so each pin contributes bit 1 then bit 0 of its
                // vtrip value; value 2 becomes "10" and value 1 becomes "01".
                vtrip.Append((vt >> 1 & 0x01) == 0 ? '0' : '1');
                vtrip.Append((vt & 0x01) == 0 ? '0' : '1');
            }

            var nmVTrip = nmMgr.FindName("vtrip");
            DestroyProp(nmVTrip);
            PropSet.Insert(nmVTrip, vtrip.ToString());

            var pinMode = new StringBuilder(Width);

            for (int i = 0; i < Width; i++) {
                // Each pin contributes one character: I, O, A or B. Any other mode, including NONE
                // and INOUT, is written as 'I', so a NONE pin reads back as INPUT through
                // ParsePortModeChar.
                var pm = 'I';
                switch (Pins[i].PinMode) {
                    case PortMode.INPUT:
                        pm = 'I';
                        break;
                    case PortMode.OUTPUT:
                        pm = 'O';
                        break;
                    case PortMode.ANALOG:
                        pm = 'A';
                        break;
                    case PortMode.BIDIRECTIONAL:
                        pm = 'B';
                        break;
                    default:
                        break;
                }
                pinMode.Append(pm);

            }
            PropSet.Insert(nmMgr.FindName("pin_mode"), pinMode.ToString());

            PropSet.Insert(nmMgr.FindName("sio_group_cnt"), SIOGroups);
            PropSet.Insert(nmMgr.FindName("spanning"), Spanning ? '1' : '0');

            var sioObuf = new StringBuilder(Width);
            var sioIbuf = new StringBuilder(Width);
            var sioHiFreq = new StringBuilder(Width);
            var sioVtrip = new StringBuilder(Width);
            var sioVohSel = new StringBuilder(Width);
            var sioHyst = new StringBuilder(Width);
            var sioInfo = new StringBuilder(Width);
            for (int i = 0; i < Width; i++) {
                var io = Pins[i];
                // SIO state code per pin: 0 for a non-SIO pin, 1 for an SIO pin without a partner
                // (or one not found in any reference cell), 2 for slot 0 of a cell whose slot 1 is
                // filled, and 3 for slot 1 of a cell whose slot 0 is filled.
                int state = 0;
                if (io.IsSIO) {
                    state = 1;
                    for (int j = 0; j < SIOGroups; j++) {
                        var sioRef = GetSIORefCell(j);
                        if (sioRef != null) {
                            if (ReferenceEquals(sioRef.GetIO(0), io)) {
                                state = sioRef.GetIO(1) != null ? 2 : 1;
                                break;
                            }
                            else if (ReferenceEquals(sioRef.GetIO(1), io)) {
                                state = sioRef.GetIO(0) != null ? 3 : 1;
                                break;
                            }
                        }
                    }
                }
                // Each code is written as two binary digits, so the codes 0 to 3 become "00",
                // "01", "10" and "11".
                sioInfo.Append(Convert.ToString(state, 2).PadLeft(2, '0'));
                // Only codes 1 and 2 append, so each SIO string gets one character per group, and
                // the second pin of a pair contributes nothing.
                if (state == 1 || state == 2) {
                    sioObuf.Append(io.SioOutputBuf == CyPkIOCell.SioOutputBuffer.REGULATED ? '1' : '0');
                    sioIbuf.Append(io.SioInputBuf == CyPkIOCell.SioInputBuffer.DIFFERENTIAL ? '1' : '0');
                    sioHiFreq.Append(io.SioHiFreqSetting == CyPkIOCell.SioHiFreq.HIGH ? '1' : '0');
                    sioVtrip.Append(io.SioVtripSetting == CyPkIOCell.SioVtrip.MULTIPLIER_0_4_OR_1 ? '1' : '0');
                    sioVohSel.Append(io.SioRefSelSetting == CyPkIOCell.SioRefSel.VOHREF ? '1' : '0');
                    sioHyst.Append(io.SioHystSetting == CyPkIOCell.SioHysteresis.ENABLED ? '1' : '0');
                }
            }

            var nmSioObuf = nmMgr.FindName("sio_obuf");
            DestroyProp(nmSioObuf);
            PropSet.Insert(nmSioObuf, sioObuf.ToString());

            var nmSioIbuf = nmMgr.FindName("sio_ibuf");
            DestroyProp(nmSioIbuf);
            PropSet.Insert(nmSioIbuf, sioIbuf.ToString());

            var nmSioHiFreq = nmMgr.FindName("sio_hifreq");
            DestroyProp(nmSioHiFreq);
            PropSet.Insert(nmSioHiFreq, sioHiFreq.ToString());

            var nmSioVtrip = nmMgr.FindName("sio_vtrip");
            DestroyProp(nmSioVtrip);
            PropSet.Insert(nmSioVtrip, sioVtrip.ToString());

            var nmSioRefsel = nmMgr.FindName("sio_refsel");
            DestroyProp(nmSioRefsel);
            PropSet.Insert(nmSioRefsel, sioVohSel.ToString());

            var nmSioHyst = nmMgr.FindName("sio_hyst");
            DestroyProp(nmSioHyst);
            PropSet.Insert(nmSioHyst, sioHyst.ToString());

            var nmSioInfo = nmMgr.FindName("sio_info");
            DestroyProp(nmSioInfo);
            PropSet.Insert(nmSioInfo, sioInfo.ToString());

            var outConn = new StringBuilder(Width);
            var oeConn = new StringBuilder(Width);
            var ibufEnabled = new StringBuilder(Width);
            var initDrSt = new StringBuilder(Width);
            var inputSync = new StringBuilder(Width);
            var inputSyncMode = new StringBuilder(Width);
            var outputSync = new StringBuilder(Width);
            var outputMode = new StringBuilder(Width);
            var outputClockMode = new StringBuilder(Width);
            var oeSync = new StringBuilder(Width);
            var ioVoltage = new StringBuilder(Width * 5);

            // Invariant culture keeps '.' as the decimal separator whatever the machine's locale.
            // Voltages are comma-separated with two decimals, e.g. 3.3 and 5 become "3.30,5.00".
            var culture = System.Globalization.CultureInfo.InvariantCulture;
            for (int i = 0; i < Width; i++) {
                var io = Pins[i];
                outConn.Append(io.HWOutVisible ? '1' : '0');
                oeConn.Append(io.OEVisible ? '1' : '0');
                // The property records enablement, so a pin with DisableInput set writes '0'.
                ibufEnabled.Append(io.DisableInput ? '0' : '1');
                initDrSt.Append(io.InitValue == 0 ? '0' : '1');
                inputSync.Append(io.InSyncNeeded ? '1' : '0');
                inputSyncMode.Append(io.InSyncMode == CyPkIOCell.InSyncModeSetting.SINGLE ? '1' : '0');
                outputSync.Append(io.OutSyncNeeded ? '1' : '0');
                outputMode.Append(io.OutputMode == CyPkIOCell.OutModeSetting.DATA ? '0' : '1');
                outputClockMode.Append(io.OutputAsClockMode == CyPkIOCell.OutClockModeSetting.NORMAL ? '0' : '1');
                if (i != 0) {
                    ioVoltage.Append(',');
                }
                ioVoltage.Append(io.IOVoltage.ToString("0.00", culture));
            }

            var nmOutConn = nmMgr.FindName("out_conn");
            PropSet.Insert(nmOutConn, outConn.ToString());

            var nmOeConn = nmMgr.FindName("oe_conn");
            PropSet.Insert(nmOeConn, oeConn.ToString());

            var nmIbufEn = nmMgr.FindName("ibuf_enabled");
            PropSet.Insert(nmIbufEn, ibufEnabled.ToString());

            var nmInitDr = nmMgr.FindName("init_dr_st");
            PropSet.Insert(nmInitDr, initDrSt.ToString());

            var nmInputSync = nmMgr.FindName("input_sync");
            PropSet.Insert(nmInputSync, inputSync.ToString());

            var nmInputSyncMode = nmMgr.FindName("input_sync_mode");
            PropSet.Insert(nmInputSyncMode, inputSyncMode.ToString());

            var nmOutputSync = nmMgr.FindName("output_sync");
            PropSet.Insert(nmOutputSync, outputSync.ToString());

            var nmOutputMode = nmMgr.FindName("output_mode");
            PropSet.Insert(nmOutputMode, outputMode.ToString());

            var nmOutputClkMode = nmMgr.FindName("output_clock_mode");
            PropSet.Insert(nmOutputClkMode, outputClockMode.ToString());

            var nmOeSync = nmMgr.FindName("oe_sync");
            PropSet.Insert(nmOeSync, oeSync.ToString());

            var nmIoVoltage = nmMgr.FindName("io_voltage");
            PropSet.Insert(nmIoVoltage, ioVoltage.ToString());
        }

        /// <summary>
        /// Reads per-pin properties and configures each pin. Port-wide fields come first: PA pin
        /// indices, polarities, alias, id, access mode, layout, POR state, SIO group count,
        /// spanning, enable modes and resets. Every per-pin list is then parsed once, and each pin
        /// is set up in index order. Only after every pin's own ApplyPropSet has run are the
        /// dedicated PA pins wired to the port's clock, clock-enable and reset terminals.
        /// </summary>
        public void ApplyPinsPropSet() {
            CyName nm;
            CyProp pr;

            //	PA dedicated controls.
            nm = Design.NameMgr.FindName("pa_in_clock");
            pr = GetProp(nm);
            if (pr != null) {
                // Each PA property holds the index of the pin that supplies that control; without
                // it the field keeps its value, which starts as -1 (unused).
                PaInClk = pr.GetAs<int>();
            }

            nm = Design.NameMgr.FindName("pa_in_clock_en");
            pr = GetProp(nm);
            if (pr != null) {
                PaInClkEn = pr.GetAs<int>();
            }

            nm = Design.NameMgr.FindName("pa_in_reset");
            pr = GetProp(nm);
            if (pr != null) {
                PaInReset = pr.GetAs<int>();
            }

            nm = Design.NameMgr.FindName("pa_out_clock");
            pr = GetProp(nm);
            if (pr != null) {
                PaOutClk = pr.GetAs<int>();
            }

            nm = Design.NameMgr.FindName("pa_out_clock_en");
            pr = GetProp(nm);
            if (pr != null) {
                PaOutClkEn = pr.GetAs<int>();
            }

            nm = Design.NameMgr.FindName("pa_out_reset");
            pr = GetProp(nm);
            if (pr != null) {
                PaOutReset = pr.GetAs<int>();
            }

            //	Inversion bits.
            nm = Design.NameMgr.FindName("invert_in_clock");
            pr = GetProp(nm);
            // A nonzero invert flag selects INVERTED; missing or zero selects NORMAL. These
            // polarities are passed again when the PA signals are connected at the end.
            m_inClkPol = pr != null && pr.GetAs<int>() != 0 ? CyPolarity.INVERTED : CyPolarity.NORMAL;

            //	Inversion bits.
            nm = Design.NameMgr.FindName("invert_in_clock_en");
            pr = GetProp(nm);
            m_inClkEnPol = pr != null && pr.GetAs<int>() != 0 ? CyPolarity.INVERTED : CyPolarity.NORMAL;

            //	Inversion bits.
            nm = Design.NameMgr.FindName("invert_in_reset");
            pr = GetProp(nm);
            m_inResetPol = pr != null && pr.GetAs<int>() != 0 ? CyPolarity.INVERTED : CyPolarity.NORMAL;

            //	Inversion bits.
            nm = Design.NameMgr.FindName("invert_out_clock");
            pr = GetProp(nm);
            m_outClkPol = pr != null && pr.GetAs<int>() != 0 ? CyPolarity.INVERTED : CyPolarity.NORMAL;

            //	Inversion bits.
            nm = Design.NameMgr.FindName("invert_out_clock_en");
            pr = GetProp(nm);
            m_outClkEnPol = pr != null && pr.GetAs<int>() != 0 ? CyPolarity.INVERTED : CyPolarity.NORMAL;

            //	Inversion bits.
            nm = Design.NameMgr.FindName("invert_out_reset");
            pr = GetProp(nm);
            m_outResetPol = pr != null && pr.GetAs<int>() != 0 ? CyPolarity.INVERTED : CyPolarity.NORMAL;

            nm = Design.NameMgr.FindName("port_alias_required");
            pr = GetProp(nm);
            if (pr != null && pr.GetAs<int>() != 0) {
                m_portAliasRequired = true;
            }

            if (m_portAliasRequired == true) {
                m_portAliasGroup = FindStringProp("port_alias_group");
                if (string.IsNullOrEmpty(m_portAliasGroup)) {
                    m_portAliasGroup = this.Name.ToString();
                }
            }

            m_id = this.FindStringProp("id");

            nm = Design.NameMgr.FindName("sw_only");
            pr = GetProp(nm);
            // Cast directly to the access-mode enum; zero or a missing property leaves the current
            // mode unchanged.
            if (pr != null && pr.GetAs<int>() != 0) {
                m_accessMode = (AccessModes)pr.GetAs<int>();
            }

            // Unlike ApplyPortPropSet_LayoutMode, an unparsable value here clears the assigned
            // flag, so Contiguous falls back to its derived rule.
            string layoutMode = FindStringProp("layout_mode");
            if (layoutMode != "") {
                try {
                    m_layoutMode = (LayoutMode)Enum.Parse(typeof(LayoutMode), layoutMode.ToUpper());
                    m_layoutAssigned = true;
                }
                catch {
                    m_layoutAssigned = false;
                }
            }
            else {
                m_layoutAssigned = false;
            }

            nm = Design.NameMgr.FindName("por_state");
            pr = GetProp(nm);
            if (pr != null) {
                m_porState = (CyPkIOCell.PORModes)pr.GetAs<int>();
            }

            nm = Design.NameMgr.FindName("sio_group_cnt");
            pr = GetProp(nm);
            if (pr != null) {
                m_sioGroups = pr.GetAs<int>();
            }

            // Sizes the reference vector before the pin loop stores cells into it by group index.
            if (m_sioGroups > 0) {
                m_sioRefs.SetSize(m_sioGroups);
            }

            nm = Design.NameMgr.FindName("spanning");
            pr = GetProp(nm);
            if (pr != null && pr.GetAs<int>() != 0) {
                m_spanningRequested = true;
            }

            nm = Design.NameMgr.FindName("input_clk_en");
            pr = GetProp(nm);
            // Defaults are re-established on every call, so a removed property reverts to SINGLE
            // or false.
            m_inEnableMode = CyEnableType.SINGLE;
            if (pr != null && pr.GetAs<int>() != 0) {
                m_inEnableMode = CyEnableType.GLOBAL;
            }

            nm = Design.NameMgr.FindName("output_clk_en");
            pr = GetProp(nm);
            m_outEnableMode = CyEnableType.SINGLE;
            if (pr != null && pr.GetAs<int>() != 0) {
                m_outEnableMode = CyEnableType.GLOBAL;
            }

            nm = Design.NameMgr.FindName("output_reset");
            pr = GetProp(nm);
            this.UseOutputReset = false;
            if (pr != null && pr.GetAs<int>() != 0) {
                this.UseOutputReset = true;
            }

            nm = Design.NameMgr.FindName("oe_reset");
            pr = GetProp(nm);
            this.UseOEReset = false;
            if (pr != null && pr.GetAs<int>() != 0) {
                this.UseOEReset = true;
            }

            // Each list holds one integer per pin, or per SIO group for the group-indexed SIO
            // settings. Element widths are in bits: 3 for drive mode, 2 for interrupt mode, vtrip
            // and sio_info, and 1 for most others. The readers below check each list for null and
            // for length before using an entry.
            int[] driveModes = ParsePinPropList("drive_mode", 3, Width);
            int[] ibufEnabled = ParsePinPropList("ibuf_enabled", 1, Width);
            int[] initDrSt = ParsePinPropList("init_dr_st", 1, Width);
            var inSyncModes = ParseInputSyncModes();
            int[] intrModes = ParsePinPropList("intr_mode", 2, Width);
            string[] ioVoltages = ParseCSV("io_voltage", Width);
            int[] outSyncs = ParsePinPropList("output_sync", 1, Width);
            int[] outModes = ParsePinPropList("output_mode", 1, Width);
            int[] outClkModes = ParsePinPropList("output_clock_mode", 1, Width);
            int[] oeSyncs = ParsePinPropList("oe_sync", 1, Width);
            string[] aliases = ParseCSV("pin_aliases", Width);
            string pinMode = FindStringProp("pin_mode");
            // The group-indexed SIO lists are read with the running group counter ii, not the pin
            // index.
            int[] sioHiFreqs = ParsePinPropList("sio_hifreq", 1, SIOGroups);
            int[] sioHystSettings = ParsePinPropList("sio_hyst", 1, Width);
            int[] sioIbufs = ParsePinPropList("sio_ibuf", 1, SIOGroups);
            int[] sioInfo = ParsePinPropList("sio_info", 2, Width);
            int[] sioObufs = ParsePinPropList("sio_obuf", 1, SIOGroups);
            int[] sioRefSels = ParsePinPropList("sio_refsel", 1, SIOGroups);
            int[] sioVtrips = ParsePinPropList("sio_vtrip", 1, SIOGroups);
            int[] sioVohSels = ParsePinPropList("sio_vohsel", 3, SIOGroups);
            int[] slews = ParsePinPropList("slew_rate", 1, Width);
            int[] vtrips = ParsePinPropList("vtrip", 2, Width);
            int[] outConns = ParsePinPropList("output_conn", 1, Width);
            int[] oeConns = ParsePinPropList("oe_conn", 1, Width);
            int[] ibufSels = ParsePinPropList("input_buffer_sel", 2, Width);
            int[] ovtSlewCtls = ParsePinPropList("ovt_slew_control", 2, Width);
            int[] ovtHystTrims = ParsePinPropList("ovt_hyst_trim", 1, Width);
            int[] hotSwapNeeds = ParsePinPropList(this.HotSwapNeededParamName, 1, Width);
            int[] driveSels = ParsePinPropList("drive_strength", 1, Width);


            // prev tracks the last non-null pin for bundle linking; ii counts SIO groups in the
            // order pins claim them.
            CyPkIOCell prev = null;
            int ii = 0;
            for (int io = 0; io < Width; io++) {
                var cell = Pins[io];
                // Null pins are skipped entirely and do not update prev, so the next pin links to
                // the last non-null one.
                if (cell == null) {
                    continue;
                }

                if (outConns != null && io < outConns.Length) {
                    cell.HWOutVisible = outConns[io] == 1;
                }
                if (oeConns != null && io < oeConns.Length) {
                    cell.OEVisible = oeConns[io] == 1;
                }

                cell.PORState = PORState;

                if (aliases != null && io < aliases.Length && !string.IsNullOrEmpty(aliases[io])) {
                    cell.Alias = aliases[io];
                }

                // Taken character by character from "pin_mode"; a missing string or a string
                // shorter than the pin index gives NONE.
                cell.PinMode = GetPinMode(pinMode, io);

                if (ibufEnabled != null && io < ibufEnabled.Length) {
                    cell.DisableInput = ibufEnabled[io] == 0;
                }

                if (driveModes != null && io < driveModes.Length) {
                    try {
                        cell.DriveMode = (CyPkIOCell.DriveModes)driveModes[io];
                    }
                    catch {
                        cell.DriveMode = CyPkIOCell.DriveModes.HI_Z_ANALOG;
                    }
                }

                // Only a nonzero entry changes the initial value (to 1); zero leaves whatever the
                // cell already has.
                if (initDrSt != null && io < initDrSt.Length && initDrSt[io] != 0) {
                    cell.InitValue = 1;
                }

                // It is possible to have an IO be both an input and an output.  Although
                // that results in some ambiguity about the sync settings, we give priority
                // to inputs here.
                if (cell.IsInputUsed && io < inSyncModes.Length) {
                    // Input sync settings apply only to pins whose input is used. NONE turns
                    // syncing off, while SINGLE and DOUBLE both enable it, and the mode keeps
                    // which of the two was chosen.
                    cell.InSyncMode = inSyncModes[io];
                    switch (inSyncModes[io]) {
                        case CyPkIOCell.InSyncModeSetting.NONE:
                            cell.InSyncOption = CyPkIOCell.SyncSetting.NOSYNC;
                            cell.InSyncNeeded = false;
                            break;

                        case CyPkIOCell.InSyncModeSetting.SINGLE:
                        case CyPkIOCell.InSyncModeSetting.DOUBLE:
                            cell.InSyncOption = CyPkIOCell.SyncSetting.SYNC;
                            cell.InSyncNeeded = true;
                            break;
                    }
                }

                if (intrModes != null && io < intrModes.Length) {
                    try {
                        cell.InterruptMode = (CyPkIOCell.InterruptModes)intrModes[io];
                    }
                    catch {
                        cell.InterruptMode = CyPkIOCell.InterruptModes.NONE;
                    }
                }

                // Checked after the assignment so that an interrupt mode set earlier on the cell
                // also counts.
                if (cell.InterruptMode != CyPkIOCell.InterruptModes.NONE) {
                    m_interruptRequested = true;
                }

                if (ioVoltages != null && io < ioVoltages.Length) {
                    try {
                        var voltageString = ioVoltages[io];
                        if (voltageString != null) {
                            voltageString = voltageString.Trim();
                        }
                        // A blank entry, or one that fails to parse, gives 0 V. Parsing uses the
                        // invariant culture, matching how ConvertPortPropsToPinProps writes
                        // "3.30".
                        cell.IOVoltage = string.IsNullOrEmpty(voltageString) ? 0 : float.Parse(voltageString, System.Globalization.CultureInfo.InvariantCulture);
                    }
                    catch {
                        cell.IOVoltage = 0;
                    }
                }

                // outputMode is derived from either the outEn or outClk settings.
                // We don't want to let that override an explicitly set mode for outputMode, which
                // is independent.
                // It is possible to have an IO be both an input and an output.  Although
                // that results in some ambiguity about the sync settings, we give priority
                // to inputs here.
                // Apply these settings if it is a purely output IO or used in the bidir mode.
                if (cell.IsOutputUsed) {
                    // Output sync and OE sync default to NOSYNC unless their entry is nonzero.
                    if (outSyncs != null && io < outSyncs.Length && outSyncs[io] != 0) {
                        cell.OutSyncOption = CyPkIOCell.SyncSetting.SYNC;
                        cell.OutSyncNeeded = true;
                    }
                    else {
                        cell.OutSyncOption = CyPkIOCell.SyncSetting.NOSYNC;
                        cell.OutSyncNeeded = false;
                    }

                    if (oeSyncs != null && io < oeSyncs.Length && oeSyncs[io] != 0) {
                        cell.OESyncOption = CyPkIOCell.SyncSetting.SYNC;
                    }
                    else {
                        cell.OESyncOption = CyPkIOCell.SyncSetting.NOSYNC;
                    }

                    // Clock output mode forces OutSyncNeeded true even when output_sync was 0. A
                    // nonzero output_clock_mode entry inverts the clock.
                    if (outModes != null && io < outModes.Length && outModes[io] != 0) {
                        cell.OutputMode = CyPkIOCell.OutModeSetting.CLOCK;
                        cell.OutSyncNeeded = true;

                        if (outClkModes != null && io < outClkModes.Length && outClkModes[io] != 0) {
                            cell.OutputAsClockMode = CyPkIOCell.OutClockModeSetting.INVERTED;
                        }
                        else {
                            cell.OutputAsClockMode = CyPkIOCell.OutClockModeSetting.NORMAL;
                        }
                    }
                    else {
                        cell.OutputMode = CyPkIOCell.OutModeSetting.DATA;
                    }
                }

                // A nonzero entry switches the pin to SLOW; a zero entry leaves the existing slew
                // setting.
                if (slews != null && io < slews.Length && slews[io] != 0) {
                    cell.Slew = CyPkIOCell.SlewSetting.SLOW;
                }

                if (vtrips != null && io < vtrips.Length) {
                    cell.VTrip = GetVTrip(vtrips[io]);
                }

                // If any port is configured to use GPIOv2 features, then change the required caps
                if ((ibufSels[io] > 1) || (ovtSlewCtls[io] != 0) || (ovtHystTrims[io] != 0)) {
                    cell.RequiredCapabilities |= CyIOCapability.IOCapGPIOv2;
                }

                if (hotSwapNeeds[io] != 0) {
                    cell.RequiredCapabilities |= CyIOCapability.IOCapHotSwap;
                }

                // These three settings are copied even when zero; only the capability flags above
                // depend on the values.
                cell.GPIOv2IBModeSetting = (CyPkIOCell.GPIOv2InputBufferMode)ibufSels[io];
                cell.OvtSlewCtlSetting = (CyPkIOCell.OvtSlewControl)ovtSlewCtls[io];
                cell.OvtHystSetting = (CyPkIOCell.OvtHysteresis)ovtHystTrims[io];

                // Setup optional values
                int maxFreq;
                // Optional comma-separated values; a pin's setting changes only when its entry
                // parses.
                if (ParseCSV("max_frequency", Width, io, out maxFreq)) {
                    cell.MaxFrequency = maxFreq;
                }

                int currentCap;
                if (ParseCSV("output_current_cap", Width, io, out currentCap)) {
                    cell.OutputCurrentCap = currentCap;
                }

                if (driveSels != null) {
                    cell.DriveSel = driveSels[io];
                }

                // SIO pair legality is done only by device Db legality (see CyPkIOPadDef)
                if (sioInfo != null && io < sioInfo.Length && sioInfo[io] != 0) {
                    cell.IsSIO = true;
                    cell.RequiredCapabilities |= CyIOCapability.IOCapSIO;
                    if (sioInfo[io] == 1 || sioInfo[io] == 2) {
                        // Reference cells are named from the port name plus "_SIOREF_" and the
                        // group index, made unique by the name manager.
                        var name = Design.NameMgr.GetUniqueName((string)Name, "_SIOREF_" + ii);
                        CyPkSIORef pkSIORef = CyPkSIORef.Create(Design, name, null, cell, null);
                        // connect myself to the base sio ref
                        SetSIORefCell(pkSIORef, ii);
                        cell.SIOPairIdx = 0;
                        cell.IsPairedSIO = (sioInfo[io] == 2);
                    }
                    else {
                        GetSIORefCell(ii).SetIO(cell, 1);
                        cell.SIOPairIdx = 1;
                        cell.IsPairedSIO = true;
                    }

                    if (sioHiFreqs != null && ii < sioHiFreqs.Length && sioHiFreqs[ii] != 0) {
                        cell.SioHiFreqSetting = CyPkIOCell.SioHiFreq.HIGH;
                    }

                    if (sioHystSettings != null && ii < sioHystSettings.Length && sioHystSettings[ii] != 0) {
                        cell.SioHystSetting = CyPkIOCell.SioHysteresis.ENABLED;
                    }

                    if (sioIbufs != null && ii < sioIbufs.Length && sioIbufs[ii] != 0) {
                        cell.SioInputBuf = CyPkIOCell.SioInputBuffer.DIFFERENTIAL;
                    }

                    if (sioObufs != null && ii < sioObufs.Length && sioObufs[ii] != 0) {
                        cell.SioOutputBuf = CyPkIOCell.SioOutputBuffer.REGULATED;
                    }

                    if (sioRefSels != null && ii < sioRefSels.Length && sioRefSels[ii] != 0) {
                        cell.SioRefSelSetting = CyPkIOCell.SioRefSel.VOHREF;
                    }

                    if (sioVtrips != null && ii < sioVtrips.Length && sioVtrips[ii] != 0) {
                        cell.SioVtripSetting = CyPkIOCell.SioVtrip.MULTIPLIER_0_4_OR_1;
                    }

                    if (sioVohSels != null && ii < sioVohSels.Length) {
                        cell.SioVohSel = sioVohSels[ii];
                    }

                    // The group counter advances after a lone pin or the second pin of a pair.
                    // Example: codes 1, 2, 3 on pins 0 to 2 put pin 0 in group 0 and pins 1 and 2
                    // in group 1, leaving ii at 2.
                    if (sioInfo[io] == 1 || sioInfo[io] == 3) {
                        ii++;
                    }
                }

                // The prevInBundle is not used for contiguous I/O insertion.
                // The regions and required columns, along with AnalogSeg[] are setup properly to allow
                // the detailed placer to handle contiguous I/O insertions.
                // However, since there are some hw-only I/O that need to be contiguous, we'll check that here
                if (prev != null) {
                    // Bundle links are set only for contiguous ports, or to tie the second pin of
                    // an SIO pair (code 3) to the pin before it.
                    if (this.Contiguous || cell.IsSIO && sioInfo[io] == 3) {
                        cell.PrevInBundle = prev;
                        prev.NextInBundle = cell;
                    }
                }
                prev = cell;
            }

            // Each pin's own properties are applied only after every pin-level setting above has
            // been assigned.
            foreach (var io in Pins.NonNull) {
                io.ApplyPropSet();
            }

            //	Process the dedicated PA bits.
            if (this.UsesPaInClk && this.PaInClk < Width) {
                SetInClock(this.Pins[this.PaInClk].PaOut, m_inClkPol);
            }

            if (this.UsesPaInClkEn && this.PaInClkEn < Width) {
                this.InClkEnable = this.Pins[this.PaInClkEn].PaOut;
            }

            if (this.UsesPaInReset && this.PaInReset < Width) {
                SetInReset(this.Pins[this.PaInReset].PaOut, m_inResetPol);
            }

            if (this.UsesPaOutClk && this.PaOutClk < Width) {
                SetOutClock(this.Pins[this.PaOutClk].PaOut, m_outClkPol);
            }

            if (this.UsesPaOutClkEn && this.PaOutClkEn < this.Width) {
                this.OutClkEnable = this.Pins[this.PaOutClkEn].PaOut;
            }

            if (this.UsesPaOutReset && this.PaOutReset < Width) {
                SetOutReset(this.Pins[this.PaOutReset].PaOut, m_outResetPol);
            }

            // Hook for derived ports to adjust pin modes after everything else is applied; it does
            // nothing in this class.
            this.FixupPortModeForPlacer();
        }

        /// <summary>
        /// Overridable mapping from a parsed vtrip entry to the setting, which derived ports can
        /// replace.
        /// </summary>
        protected virtual CyPkIOCell.VTripSetting GetVTrip(int vtrip) {
            try {
                return (CyPkIOCell.VTripSetting)vtrip;
            }
            catch {
                return CyPkIOCell.VTripSetting.EITHER;
            }
        }

        /// <summary>
        /// Missing strings and pins beyond the string length give NONE instead of throwing.
        /// </summary>
        protected virtual PortMode GetPinMode(string paramVal, int pin) {
            if (paramVal == null || pin >= paramVal.Length)
                return PortMode.NONE;

            return ParsePortModeChar(paramVal[pin]);
        }

        /// <summary>
        /// Inverse of the characters written by ConvertPortPropsToPinProps; any other character
        /// gives NONE.
        /// </summary>
        protected static PortMode ParsePortModeChar(char mode) {
            switch (mode) {
                case 'I': return PortMode.INPUT;
                case 'O': return PortMode.OUTPUT;
                case 'A': return PortMode.ANALOG;
                case 'B': return PortMode.BIDIRECTIONAL;
                default: return PortMode.NONE;
            }
        }

        protected virtual void FixupPortModeForPlacer() {
        }

        /// <summary>
        /// Combines two one-bit lists per pin. A zero input_sync entry gives NONE, and a nonzero
        /// one gives SINGLE when the matching mode entry is 1, otherwise DOUBLE. Example:
        /// input_sync [1,1] with mode [1,0] gives SINGLE and DOUBLE. The result always has Width
        /// entries; without input_sync every entry keeps the enum's default value.
        /// </summary>
        protected virtual CyPkIOCell.InSyncModeSetting[] ParseInputSyncModes() {
            var inSyncs = ParsePinPropList("input_sync", 1, Width);
            var inSyncModes = ParsePinPropList("input_sync_mode", 1, Width);
            var inSyncModesOut = new CyPkIOCell.InSyncModeSetting[Width];

            if (inSyncs != null) {
                for (int m = 0; m < inSyncs.Length; m++) {
                    if (inSyncs[m] == 0) {
                        inSyncModesOut[m] = CyPkIOCell.InSyncModeSetting.NONE;
                    }
                    else {
                        if (m < inSyncModes.Length && inSyncModes[m] == 1)
                            inSyncModesOut[m] = CyPkIOCell.InSyncModeSetting.SINGLE;
                        else
                            inSyncModesOut[m] = CyPkIOCell.InSyncModeSetting.DOUBLE;
                    }
                }
            }
            return inSyncModesOut;
        }

        /// <summary>
        /// Delegates to the cell's bit-vector parser with the entry width and count; derived ports
        /// can substitute their own parsing.
        /// </summary>
        protected virtual int[] ParsePinPropList(string propName, int bitsPerEntry, int numEntries) {
            return this.ParseBitVector(propName, bitsPerEntry, numEntries);
        }

        /// <summary>
        /// Returns one element in the enumeration for each contiguous range of I/O objects in this
        /// port.  SIO pairs are returned in the same list.
        /// </summary>
        public IEnumerable<IList<CyPkIOCell>> ContiguousSegments {
            // A contiguous port yields a single segment of all pins in reverse index order.
            // Otherwise each pin is its own segment, except that a pin marked as a paired SIO is
            // returned with the next pin, in the order [next, this], and that next pin is skipped.
            // Example, width 4 with pins 1 and 2 paired: [p0], [p2, p1], [p3].
            get {
                if (Contiguous) {
                    var onlyOneSegment = new List<CyPkIOCell>(this.m_pins);
                    onlyOneSegment.Reverse();
                    yield return onlyOneSegment;
                    yield break;
                }

                for (int ii = 0; ii < m_pins.Count; ++ii) {
                    var io = m_pins[ii];
                    if (io.IsPairedSIO) {
                        var seg = new List<CyPkIOCell>();
                        seg.Add(m_pins[ii + 1]);
                        seg.Add(io);
                        yield return seg;
                        ii++;
                        continue;
                    }

                    {
                        var seg = new List<CyPkIOCell>();
                        seg.Add(io);
                        yield return seg;
                    }
                }
            }
        }
        #endregion

        /// <summary>
        /// Aggregates the analog routing input or output signals the port needs for routing
        /// </summary>
        /// <param name="inputs"></param>
        /// <param name="outputs"></param>
        public void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs) {
            // Only SIO Vref terminal signals that have a source are collected, and all of them go
            // into inputs; this port never adds outputs.
            for (int i = 0; i < this.SIOGroups; ++i) {
                CySignal vref = this.GetSIOVref(i);
                if (vref != null && vref.Source != null) {
                    CyPkRoutingUtils.AddSignalToSet(inputs, vref);
                }
            }
        }

        /// <summary>
        /// Returns true if the port is valid for analog routing
        /// </summary>
        public bool IsValidForAnalogPlaceAndRoute {
            // True when at least one SIO Vref with a source exists, since that is all
            // GatherRoutableAnalogSignals collects.
            get {
                CySet<CySignal> inputs = new CySet<CySignal>();
                CySet<CySignal> outputs = new CySet<CySignal>();
                this.GatherRoutableAnalogSignals(inputs, outputs);
                return inputs.Count != 0 || outputs.Count != 0;
            }
        }

        #region ICyPhysicalBitstreamGenerator Members

        /// <summary>
        /// Always returns an empty set of configuration bits.
        /// </summary>
        public CyConfigBits GeneratePhysicalBitstream() {
            CyConfigBits cb = new CyConfigBits();

            // Not going to be supporting any bitstream values; outdated and architecture specific.

            return cb;
        }

        #endregion

        /// <summary>
        /// Emits header defines only for LCD ports. For each pin it adds the physical port id and
        /// IO number, keyed by the port's hierarchical name, COM or SEG, and the pin index, and
        /// again by the pin's alias when it has one. It then adds one COM mask and one SEG mask per
        /// chip port. Dictionary.Add throws on a key that is already present.
        /// </summary>
        public void GenerateHeader(Dictionary<string, string> cgDict) {
            var rootMaskFmtStr = "{0}__LCD_{1}_PORT__{2}";
            var aliasMaskFmtStr = "{0}__LCD_{1}_PIN__{2}";

            if (AccessMode == AccessModes.LCD) {
                var hierName = CyRTLUtils.ConvertRTLNameToHierName((string)this.Name);
                // The port masks require special consideration.  We want separate seg masks 
                // and com masks but the digsys is not organized to make that easy.  So we'll 
                // create dictionaries of <portId, bitmask> pairs that we can then use later
                var comBitmask = new CyDictionary<int, int>();
                var segBitmask = new CyDictionary<int, int>();
                // prepopulate these dictionaries with every port on the chip
                var chip = ((DralaLix)DB.MappedDesign).Chip as CyPkChip;
                // Every chip port starts at 0 in both masks, so each port gets mask entries,
                // written as "0x00u" when it has no LCD pins.
                for (int i = 0; i < chip.Params.NumPorts; ++i) {
                    var ioPort = chip.GetPortAt(i);
                    int portId = chip.GetRealPortId(ioPort.Location.PortId);
                    comBitmask[portId] = 0;
                    segBitmask[portId] = 0;
                }
                for (int pinidx = 0; pinidx < this.m_pins.Count; ++pinidx) {
                    var pin = this.m_pins[pinidx];
                    // Assumes each pin has already been placed in an IO box owned by an IO port,
                    // since the location data comes from there.
                    var carrier = pin.Carrier as CyPkIOBox;
                    var hpiPort = carrier.Owner as CyPkIOPort;
                    var ioNum = carrier.Location.IoId;
                    var portId = chip.GetRealPortId(hpiPort.Location.PortId);
                    var pinName = pin.Alias;

                    var portType = pin.LCDMode == CyPkIOCell.LCDType.COMMON ? "COM" : "SEG";
                    cgDict.Add(String.Format(rootMaskFmtStr, hierName, portType, pinidx), String.Format("{0}u", portId));
                    cgDict.Add(String.Format(aliasMaskFmtStr, hierName, portType, pinidx), String.Format("{0}u", ioNum));

                    if (!string.IsNullOrEmpty(pinName)) {
                        cgDict.Add(String.Format(rootMaskFmtStr, hierName, portType, pinName), String.Format("{0}u", portId));
                        cgDict.Add(String.Format(aliasMaskFmtStr, hierName, portType, pinName), String.Format("{0}u", ioNum));
                    }

                    var targetBitMask = pin.LCDMode == CyPkIOCell.LCDType.COMMON ? comBitmask : segBitmask;
                    // Sets the pin's bit in its port's mask. Example: a COM pin at IO 3 of port 2
                    // ORs 8 into comBitmask[2], which is emitted as "0x08u".
                    targetBitMask[portId] |= (1 << ioNum);
                }

                foreach (var maskEntry in segBitmask) {
                    cgDict.Add(string.Format("{0}__LCD_SEG_MASK__{1}", hierName, maskEntry.Key), string.Format("0x{0:X2}u", maskEntry.Value));
                }

                foreach (var maskEntry in comBitmask) {
                    cgDict.Add(string.Format("{0}__LCD_COM_MASK__{1}", hierName, maskEntry.Key), string.Format("0x{0:X2}u", maskEntry.Value));
                }
            }
        }

        #region ISerializable Members

        /// <summary>
        /// Fills fields missing from archives older than version 4. Each check stands alone, so a
        /// version-1 archive runs all three steps in order.
        /// </summary>
        [CyOnDeserializationFixup]
        public void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD) {
            CyDebug.SuppressUnused(inst);

            // Version updates need to decode on a strictly increasing incremental basis.
            if (oldCD.Version < 2) {
                m_swLCD = false;
            }

            if (oldCD.Version < 3) {
                // spanning values are tracked as they are required
                m_spanningRequested = false;
                m_interruptRequested = false;
            }

            if (oldCD.Version < 4) {
                m_portAliasRequired = false;
                m_portAliasGroup = null;
            }
        }
        #endregion

        #region ICyPkCgSpecialCell Members

        /// <summary>
        /// Code generation sees a single user component name: the port's own name.
        /// </summary>
        public IEnumerable<string> UserCompNames {
            get {
                return new string[] { (string)this.Name };
            }
        }

        #endregion

        #region INpPort Members

        #region Asynchronous Reset Signal

        /// <summary>
        /// Keeps the currently stored polarity; the two-argument overload still forces NORMAL when
        /// sig is null.
        /// </summary>
        public void SetInReset(CySignal sig) {
            SetInReset(sig, m_inResetPol);
        }

        public void SetInReset(CySignal sig, CyPolarity pol) {
            // A null signal always resets the polarity to NORMAL, whatever pol says.
            m_inResetPol = sig != null && CyArchBasic.IsNegativePol(pol) ? CyPolarity.INVERTED : CyPolarity.NORMAL;
            SetSignal(sig, MyCompDef.InReset);
        }

        public CySignal GetInReset(out CyPolarity pol) {
            pol = m_inResetPol;
            return GetSignal(MyCompDef.InReset);
        }

        #endregion

        #region Input Clock

        public void SetInClock(CySignal sig) {
            SetInClock(sig, m_inClkPol);
        }

        public void SetInClock(CySignal sig, CyPolarity pol) {
            // Same normalization as the reset setters: INVERTED only with a signal attached and a
            // negative requested polarity.
            m_inClkPol = sig != null && CyArchBasic.IsNegativePol(pol) ? CyPolarity.INVERTED : CyPolarity.NORMAL;
            SetSignal(sig, MyCompDef.InClock);
        }

        public CySignal GetInClock(out CyPolarity pol) {
            pol = m_inClkPol;
            return GetSignal(MyCompDef.InClock);
        }

        /// <summary>
        /// True once "pa_in_clock" supplied a pin index; ApplyPinsPropSet then connects that pin to
        /// the input clock.
        /// </summary>
        public bool UsesPaInClk {
            get {
                return this.m_paInClk != -1;
            }
        }

        public int PaInClk {
            get { return this.m_paInClk; }
            protected set { this.m_paInClk = value; }
        }

        public bool UsesPaInClkEn {
            get {
                return this.m_paInClkEn != -1;
            }
        }

        public int PaInClkEn {
            get { return this.m_paInClkEn; }
            protected set { this.m_paInClkEn = value; }
        }

        public bool UsesPaInReset {
            get {
                return this.m_paInReset != -1;
            }
        }

        public int PaInReset {
            get { return this.m_paInReset; }
            protected set { this.m_paInReset = value; }
        }

        /// <summary>
        /// Inverted only when a clock signal is actually connected and the stored polarity is
        /// negative.
        /// </summary>
        public bool IsInClockInverted {
            get {
                return GetSignal(MyCompDef.InClock) != null && CyArchBasic.IsNegativePol(m_inClkPol);
            }
        }

        public CyEnableType InEnableMode {
            get {
                return m_inEnableMode;
            }
            set {
                m_inEnableMode = value;
            }
        }

        public CySignal InClkEnable {
            get { return GetSignal(MyCompDef.InClkEnable); }
            set { SetSignal(value, MyCompDef.InClkEnable); }
        }

        public CyPolarity InClkEnablePolarity {
            get { return m_inClkEnPol; }
            set { m_inClkEnPol = value; }
        }

        #endregion

        #region Output Clock and Enable

        public void SetOutReset(CySignal sig) {
            SetOutReset(sig, m_outResetPol);
        }

        public void SetOutReset(CySignal sig, CyPolarity pol) {
            // Normalizes the output reset polarity the same way as the input side; a null signal
            // clears it to NORMAL.
            m_outResetPol = sig != null && CyArchBasic.IsNegativePol(pol) ? CyPolarity.INVERTED : CyPolarity.NORMAL;
            SetSignal(sig, MyCompDef.OutReset);
        }

        public CySignal GetOutReset(out CyPolarity pol) {
            pol = m_outResetPol;
            return GetSignal(MyCompDef.OutReset);
        }

        public void SetOutClock(CySignal sig) {
            SetOutClock(sig, m_outClkPol);
        }

        public void SetOutClock(CySignal sig, CyPolarity pol) {
            m_outClkPol = sig != null && CyArchBasic.IsNegativePol(pol) ? CyPolarity.INVERTED : CyPolarity.NORMAL;
            SetSignal(sig, MyCompDef.OutClock);
        }

        public CySignal GetOutClock(out CyPolarity pol) {
            pol = m_outClkPol;
            return GetSignal(MyCompDef.OutClock);
        }

        /// <summary>
        /// Inverted only while an output clock signal is connected with negative polarity.
        /// </summary>
        public bool IsOutClockInverted {
            get {
                return GetSignal(MyCompDef.OutClock) != null && CyArchBasic.IsNegativePol(m_outClkPol);
            }
        }

        public bool UsesPaOutClk {
            get {
                return this.m_paOutClk != -1;
            }
        }

        public int PaOutClk {
            get { return this.m_paOutClk; }
            protected set { this.m_paOutClk = value; }
        }

        public bool UsesPaOutClkEn {
            get {
                return this.m_paOutClkEn != -1;
            }
        }

        public int PaOutClkEn {
            get { return this.m_paOutClkEn; }
            protected set { this.m_paOutClkEn = value; }
        }

        public bool UsesPaOutReset {
            get {
                return this.m_paOutReset != -1;
            }
        }

        public int PaOutReset {
            get { return this.m_paOutReset; }
            protected set { this.m_paOutReset = value; }
        }

        public CyEnableType OutEnableMode {
            get {
                return m_outEnableMode;
            }
            set {
                m_outEnableMode = value;
            }
        }

        public CySignal OutClkEnable {
            get { return GetSignal(MyCompDef.OutClkEnable); }
            set { SetSignal(value, MyCompDef.OutClkEnable); }
        }

        public CyPolarity OutClkEnablePolarity {
            get { return m_outClkEnPol; }
            set { m_outClkEnPol = value; }
        }

        public IEnumerable<CyPkIOCell> PaOutputPins {
            get {
                // Yields, lazily and in index order, the pins that report themselves as PA output
                // pins.
                foreach (var ioCell in this.Pins) {
                    if (ioCell.IsPaOutputPin) {
                        yield return ioCell;
                    }
                }
                yield break;
            }
        }

        /// <summary>
        /// Cleared and then set again from "output_reset" on every ApplyPinsPropSet call.
        /// </summary>
        public bool UseOutputReset {
            get { return m_outputReset; }
            set { m_outputReset = value; }
        }

        public bool UseOEReset {
            get { return m_oeReset; }
            set { m_oeReset = value; }
        }

        #endregion

        #endregion

        /// <summary>
        /// Explicit interface member that hands the device viewer the base cell's name.
        /// </summary>
        CyName ICyPkCellDevViewerHelper.Name {
            get { return base.Name; }
        }
    }
#pragma warning restore 1591
#pragma warning restore 659
#pragma warning restore 693
#pragma warning restore 694
}
