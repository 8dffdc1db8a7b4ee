/*
 * Models one I/O pin cell of a mapped design: it holds the pin's own electrical, synchronization,
 * SIO and GPIOv2 settings, and for port-level signals and flags it defers to the CyPkLogicalPort
 * it belongs to, or returns a fixed default when it has none. The constructors set defaults and
 * bind the pad output signal, found by the cell name plus "__PA", to the PaOut port. ApplyPropSet
 * reads the cell's attributes into the out-sync option and the forced port placement. Cells of one
 * port are chained into a doubly linked bundle, and BundleSize and TreatAsPin read that chain.
 * DeserializationFixup upgrades objects saved at older serialization versions, and RunDRC checks
 * that a routed SIO Vref has a driving source on M0S8 devices.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using NorleNo.Common.Base;
using NorleNo.Common.Db;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapper;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Pins;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.Tools;

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    /// <summary>
    /// Serialized at version 7; when an object saved at an older version is loaded,
    /// DeserializationFixup supplies values for the fields that version lacked.
    /// </summary>
    [Guid("E282B3BD-E0D0-4734-8C5D-B2A6655F685D")]
    [CyTypeMapper]
    [CySerializable(Version = 7)]
    internal class CyPkIOCell : CyPkCell, ICyPkAnalogRoutingInfo, ICyPkCellDevViewerHelper, ICyPkDRC, ICyPkIOCell
    {
        /// <summary>
        /// Frequency limit in megahertz, declared internal so that other classes in the assembly
        /// can read it.
        /// </summary>
        internal const double SYNC_FREQ_LIMIT_MHZ = 33.0;

        private RegisterMode m_regMode;
        /// <summary>
        /// When true, OE is held at a constant high instead of being driven by a signal. GetOE and
        /// both SetOE overloads keep this flag and the Oe port signal mutually exclusive.
        /// </summary>
        private bool m_bOEHigh;
        private bool m_bOEReg;
        /// <summary>
        /// Flag set, so several controls can combine; for example OUTPUT | OE has the value 3.
        /// </summary>
        private AnalogControl m_routedAnalogControlType;
        private InterruptModes m_interruptMode;
        private DriveModes m_driveMode;
        private PORModes m_porState;
        private LCDType m_lcdType;
        private VTripSetting m_vtrip;
        private SlewSetting m_slew;
        private bool m_csShield;
        private int m_initValue;
        private float m_ioVoltage;
        private bool m_disableInput;
        /// <summary>
        /// Bit vector of required capabilities, exposed as CyIOCapability through
        /// RequiredCapabilities; since version 7 it is stored as ulong instead of an enum.
        /// </summary>
        private ulong m_reqCapabilities;
        private SyncSetting m_syncOption;
        private SyncSetting m_outSyncOption;
        private SyncSetting m_oeSyncOption;
        private InSyncModeSetting m_inSyncMode;
        private bool m_inSyncNeeded;
        private bool m_outSyncNeeded;
        private bool m_hwOutVisible;
        private bool m_oeVisible;
        private bool m_usesFFBDirectConnect;
        private bool m_isHwRoutedBidir;
        /// <summary>
        /// Links to the neighbouring cells of the same bundle; both are null for a cell on its own.
        /// </summary>
        private CyPkIOCell m_prevInBundle;
        private CyPkIOCell m_nextInBundle;
        /// <summary>
        /// May be null for a free pin; many properties below test for null here and return a
        /// default instead of delegating.
        /// </summary>
        private CyPkLogicalPort m_logicalPort;
        private CyPkLogicalPort.PortMode m_pinMode;
        /// <summary>
        /// Written together with FixedByUser in the FixedBySmartIo setter.
        /// </summary>
        private bool m_fixedBySmartIo;
        private string m_alias;
        private bool m_sioRequired;
        private int m_sioPairIdx;
        private bool m_pairedSio;
        private SioOutputBuffer m_sioObuf;
        /// <summary>
        /// Exposed as SioVohSel and printed as the SIO multiplier index.
        /// </summary>
        private int m_sioMultiplier;
        private SioInputBuffer m_sioIbuf;
        private SioHiFreq m_sioHiFreq;
        private SioHysteresis m_sioHyst;
        private SioVtrip m_sioVtrip;
        private SioRefSel m_sioRefSel;
        private OvtHysteresis m_ovtHyst;
        private OvtSlewControl m_ovtSlew;
        private GPIOv2InputBufferMode m_gpiOv2IBMode;
        private OutModeSetting m_outMode;
        private OutClockModeSetting m_outClockMode;
        private int m_driveStrength;
        /// <summary>
        /// -1 marks "not set"; IsMaxFrequencySet and IsOutputCurrentCapSet test for exactly that
        /// value.
        /// </summary>
        private int m_maxFreq = -1;
        private int m_outputCurrentCap = -1;

        #region Guids
        #region CyTypeMapperAttributeGuids
        /// <summary>
        /// Returned as NEITHER by CSMode when the cell has no logical port.
        /// </summary>
        [CyTypeMapper]
        [Guid("626DC539-5BA6-4505-B608-AF939350465C")]
        public enum CapSenseMode
        {
            NEITHER,
            PULLUP,
            NONE,
            PULLDOWN
        }
        [CyTypeMapper]
        [Guid("03F10F54-50D7-4e8f-B87E-B1B60A610584")]
        public enum OvtHysteresis
        {
            DISABLED,
            ENABLED
        }

        [CyTypeMapper]
        [Guid("18AD8DBF-0FED-425d-8025-E232A58E1CAD")]
        public enum OvtSlewControl
        {
            DISABLED,
            LOW,
            MED,
            HI,
            /// <summary>
            /// MIN is an alias with the same value as DISABLED, so both names convert to the same
            /// setting.
            /// </summary>
            MIN = DISABLED,
        }

        [CyTypeMapper]
        [Guid("01E9B97D-0A53-4911-97BC-A95598A7C3D4")]
        public enum PORModes
        {
            INP_DIS_HI_Z,
            INP_EN_HI_Z,
            INP_DIS_LO,
            INP_DIS_HI,
            ANY,
            /// <summary>
            /// INPUT is an alias for INP_EN_HI_Z. The constructor starts with ANY, meaning no
            /// power-on state is requested.
            /// </summary>
            INPUT = INP_EN_HI_Z,
        }
        [CyTypeMapper]
        [Guid("DB76874A-4126-4ff1-B249-A6B2A0A08E4C")]
        public enum SioHysteresis
        {
            DISABLED,
            ENABLED,
            // The pin models' names: a CMOS input has no hysteresis.
            CMOS = DISABLED,
            HYST = ENABLED
        }
        [CyTypeMapper]
        [Guid("D00723AE-B325-4b84-A904-6BE4F52AB032")]
        public enum SioInputBuffer
        {
            SINGLE_ENDED,
            DIFFERENTIAL
        } 
        [Guid("6F734C7C-6B19-4e11-90AA-169617819B3C")]
        [CyTypeMapper]
        public enum SioOutputBuffer
        {
            NONREGULATED,
            REGULATED,
            // The pin models' name: a CMOS output drives VDDIO, unregulated.
            CMOS = NONREGULATED
        }
        [Guid("4151A5CD-9FC6-40b2-9E01-C2BC06A787CA")]
        [CyTypeMapper]
        public enum SioHiFreq
        {
            LOW,
            HIGH,
            // The pin models' names, after the slew rate.
            SLOW = LOW,
            FAST = HIGH
        }
        [Guid("4F960684-8531-41e1-AA85-D5C2969EDC02")]
        [CyTypeMapper]
        public enum SioRefSel
        {
            VCC_IO,
            VOHREF,
            AMUXBUSA,
            AMUXBUSB,
            // The pin models' name: the SIO's internal reference.
            INTERNAL = VOHREF,
            // The PSoC 4 analog router's names: the reference taken from analog mux bus A or B.
            VDDIO0 = AMUXBUSA,
            VDDIO1 = AMUXBUSB
        }
        [Guid("CCD4308F-9EAA-42ef-8C9B-EB32D3F8C097")]
        [CyTypeMapper]
        public enum SioVtrip
        {
            MULTIPLIER_0_5,
            MULTIPLIER_0_4_OR_1
        }
        [Guid("7E91E243-F0F9-4ffb-B2FA-6AC637998093")]
        [CyTypeMapper]
        [Flags]
        public enum AnalogControl 
        {
            NONE = 0,
            OUTPUT = (1 << 0),
            OE = (1 << 1),
            /// <summary>The pin's input is forced onto the analog connection.</summary>
            INPUT_FORCED = (1 << 2),
        }
        [Guid("FBF92084-A0C1-41b8-84E2-920A3AA3E49F")]
        [CyTypeMapper]
        public enum SlewSetting
        {
            FAST,
            SLOW
        }
        [Guid("A73170C3-4733-4423-8E7E-42FD43675CAE")]
        [CyTypeMapper]
        public enum SyncSetting
        {
            /// <summary>
            /// ApplyPropSet parses attribute text against these names after upper-casing it, so
            /// "async" and "nosync" both give NOSYNC, which is value 0. Enum.Parse also accepts
            /// numeric text, so "2" gives AUTO.
            /// </summary>
            NOSYNC,
            SYNC,
            AUTO,
            UNKNOWN,
            ASYNC = NOSYNC
        }
        [CyTypeMapper]
        [Guid("BB782119-7A83-4cfd-802A-3CA712BAB37B")]
        // following needs to match hw iocell config attr value
        public enum GPIOv2InputBufferMode
        {
            NORMAL,
            VCCHIB,
            OVT,
            REFERENCE,
            /// <summary>
            /// CMOS is an alias for NORMAL (value 0).
            /// </summary>
            CMOS = NORMAL,
        }
        [Guid("54D2DC65-D14D-4bc1-80C5-ACD155B025F8")]
        [CyTypeMapper]
        public enum RegisterMode
        {
            /// <summary>
            /// The constructor sets RegComb, the combinatorial mode.
            /// </summary>
            RegComb,
            RegDTypeI,
            RegDTypeO,
            RegDTypeOComb,
            RegDTypeOReg
        }  
        [Guid("95AC14CA-1867-495f-B559-71B414525AD6")]
        [CyTypeMapper]
        public enum InSyncModeSetting
        {
            DOUBLE,
            SINGLE,
            NONE
        }
        [Guid("35F0DD46-A44B-4c12-ADE2-E73D46D747A8")]
        [CyTypeMapper]
        public enum OutClockModeSetting
        {
            NORMAL,
            INVERTED,
            NONE
        }
        [Guid("6CC37A4A-4FB7-4ed2-A91A-7E87AFC9B30C")]
        [CyTypeMapper]
        public enum OutModeSetting
        {
            DATA,
            CLOCK,
            NONE,
            /// <summary>
            /// HWONLY is an alias for DATA, which is the constructor's default output mode.
            /// </summary>
            HWONLY = DATA,
        }
        [Guid("8EFD799B-1718-4a98-A975-9AE84F3EE6DE")]
        [CyTypeMapper]
        public enum DriveModes
        {
            /// <summary>
            /// UserFriendlyName maps each of these values to display text; the constructor starts
            /// every cell at HI_Z_ANALOG.
            /// </summary>
            HI_Z_ANALOG,
            HI_Z_DIGITAL,
            RES_PULL_UP,
            RES_PULL_DOWN,
            OPEN_DRAIN_LO,
            OPEN_DRAIN_HI,
            CMOS_OUT,
            RES_PULL_UP_DOWN
        }
        #endregion

        [CyTypeMapper]
        [Guid("5C329A79-6764-4cbb-B24E-6D81C9A45F70")]
        public enum LCDType
        {
            COMMON,
            SEGMENT,
            HV_BIAS_OUT,
        }

        [CyTypeMapper]
        [Guid("45DD13F7-7906-4139-A205-0A21F211AE43")]
        public enum VTripSetting
        {
            CMOS,
            LVTTL,
            EITHER,
            AUTO
        }
        [CyTypeMapper]
        [Guid("817696B7-593E-43cd-A27C-4F9D2A720992")]
        public enum InterruptModes
        {
            NONE,
            RISING,
            FALLING,
            ON_CHANGE,
            /// <summary>
            /// Disabled shares the value of NONE, so GeneratesInterrupt is false for it.
            /// </summary>
            Disabled = NONE
        }
        #endregion
        /// <summary>
        /// Creates a cell from the "iocell" component definition. It puts every setting at its
        /// default; fields not assigned here, such as IOVoltage, SIOPairIdx or DriveSel, keep the
        /// language default of zero or false.
        /// </summary>
        public CyPkIOCell(DralaLix design, CyName name, CyPkLogicalPort logicalPort)
            : base(design, design.CompDefMgr.Locate("iocell"), name)
        {
            // Set up the signal and its source, which is always the Pad port
            m_regMode = RegisterMode.RegComb;	// Default to combinatorial
            m_bOEHigh = false;					// OE is forced low by default
            m_bOEReg = false;					// OE is not registered by default
            m_routedAnalogControlType = AnalogControl.NONE;
            m_nextInBundle = null;
            m_prevInBundle = null;
            // Input and output synchronization start at AUTO, while OE synchronization starts at
            // NOSYNC.
            m_syncOption = SyncSetting.AUTO;
            m_inSyncMode = InSyncModeSetting.NONE;
            m_outSyncOption = SyncSetting.AUTO;
            m_oeSyncOption = SyncSetting.NOSYNC;
            m_inSyncNeeded = false;
            m_outSyncNeeded = false;
            m_logicalPort = logicalPort;
            m_interruptMode = InterruptModes.NONE;
            m_driveMode = DriveModes.HI_Z_ANALOG;
            m_porState = PORModes.ANY;
            m_lcdType = LCDType.COMMON;
            m_reqCapabilities = 0;          // Default to none required
            m_vtrip = VTripSetting.EITHER;
            m_slew = SlewSetting.FAST;
            m_csShield = false;
            m_alias = null;
            m_initValue = 0;
            m_disableInput = false;
            m_sioRequired = false;
            m_sioObuf = SioOutputBuffer.NONREGULATED;
            m_sioIbuf = SioInputBuffer.SINGLE_ENDED;
            m_sioHiFreq = SioHiFreq.LOW;
            m_sioHyst = SioHysteresis.DISABLED;
            m_sioVtrip = SioVtrip.MULTIPLIER_0_5;
            m_sioRefSel = SioRefSel.VCC_IO;
            m_hwOutVisible = false;
            m_oeVisible = false;
            m_usesFFBDirectConnect = false;
            m_outMode = OutModeSetting.DATA;
            m_outClockMode = OutClockModeSetting.NORMAL;
            m_isHwRoutedBidir = false;

            // The pad output signal is found by name: a cell named "Pin_1(0)" looks up
            // "Pin_1(0)__PA" and binds it to the PaOut port.
            CyName padName = DB.NameMgr.FindName(Name + "__PA");
            CySignal sig = ((DralaLix)DB.MappedDesign).SigMgr.FindDigitalSignal(padName);
            this.SetSignal(sig, MyCompDef.PaOut);
        }
        /// <summary>
        /// Same setup as the constructor above, then adds a Pad port of the given signal type.
        /// </summary>
        public CyPkIOCell(DralaLix design, CyName name, CySignalType padType, CyPkLogicalPort logicalPort)
            : this(design, name, logicalPort)
        {
            this.AddPort(null, MyCompDef.Pad, padType);
        }
        // This constructor is used during deserialization
        protected CyPkIOCell(CyArchiver ar)
			: base(ar)
		{}
        /// <summary>
        /// Returns the user friendly string for the drive mode
        /// </summary>
        /// <param name="driveMode">The drive mode</param>
        /// <returns>Friendly name of the drive mode</returns>
        public static string UserFriendlyName(DriveModes driveMode)
        {
            // Only for display; a value outside the eight listed drive modes gives an empty string
            // rather than an exception.
            switch (driveMode)
            {
                case DriveModes.HI_Z_ANALOG:
                    return "High impedance analog";
                case DriveModes.HI_Z_DIGITAL:
                    return "High impedance digital";
                case DriveModes.RES_PULL_UP:
                    return "Resistive pull up";
                case DriveModes.RES_PULL_DOWN:
                    return "Resistive pull down";
                case DriveModes.OPEN_DRAIN_LO:
                    return "Open drain, drives low";
                case DriveModes.OPEN_DRAIN_HI:
                    return "Open drain, drives high";
                case DriveModes.CMOS_OUT:
                    return "Strong drive";
                case DriveModes.RES_PULL_UP_DOWN:
                    return "Resistive pull up/down";
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Builds the name shown to users from the cell name. If the name has a '(' and the logical
        /// port is narrower than 2, everything from the last '(' onward is cut: "Pin_1(0)" becomes
        /// "Pin_1". Otherwise the parentheses become brackets: "Bus(2)" in a 4-wide port becomes
        /// "Bus[2]". This path reads LogicalPort.Width, so a name containing '(' needs a logical
        /// port.
        /// </summary>
        public string DisplayName
        {
            get
            {
                int i = Name.Value.LastIndexOf('(');
                if (i >= 0)
                {
                    // If it's part of a scalar port, hide the array reference
                    if (LogicalPort.Width < 2)
                    {
                        // If width == 1, remove the outer parentheses
                        return Name.Value.Remove(i);
                    }
                }
                return Name.Value.Replace('(', '[').Replace(')', ']');
            }
        }
        #region IOCell Properties

        #region FixedByUser

        /// <summary>
        /// Setting this also writes FixedByUser with the same value, so clearing it clears the user
        /// fix as well.
        /// </summary>
        public bool FixedBySmartIo
        {
            get
            {
                return m_fixedBySmartIo;
            }         
            set
            {
                FixedByUser = value;
                m_fixedBySmartIo = value;
            }
        }

        #endregion

        /// <summary>
        /// Adds the Pad port only when none exists yet; a later call with another pad type leaves
        /// the first port and its type unchanged.
        /// </summary>
        public void pvt_AssignPadType(CySignalType padType)
        {
            if (null == GetPort(MyCompDef.Pad))
            {
                AddPort(null, MyCompDef.Pad, padType);
            }
        }
        /// <summary>
        /// arg receives the forced-high flag. The OE signal is returned only when OE is not forced
        /// high, so a null result with arg false means no OE signal is connected.
        /// </summary>
        public CySignal GetOE(out bool arg)
        {
			arg = m_bOEHigh;
			if (!arg)
			{
				return GetSignal(MyCompDef.Oe);
			}
			return null;
		}
		/// <summary>
		/// Connecting an OE signal cancels any constant-high OE set earlier.
		/// </summary>
		public void SetOE(CySignal sig)
		{
			m_bOEHigh = false;
			SetSignal(sig, MyCompDef.Oe);
		}
		/// <summary>
		/// Disconnects any OE signal and records a constant OE level instead.
		/// </summary>
		public void SetOE(bool arg)
		{
			m_bOEHigh = arg;
			SetSignal(null, MyCompDef.Oe);
		}
        public CyLogObject CarriedWithin
        {
            get
            {
                return(this.Owner);
            }
        }
        /// <summary>
        /// BIDIRECTIONAL counts as output use, just as it counts as input use in IsInputUsed.
        /// </summary>
        public bool IsOutputUsed
        {
            get
            {
                bool rtn = ((PinMode & CyPkLogicalPort.PortMode.OUTPUT) != 0) ||
                           ((PinMode & CyPkLogicalPort.PortMode.BIDIRECTIONAL) != 0);
                return rtn;
            }
        }
        public bool IsInputUsed
        {
            get
            {               
                bool rtn = ((PinMode & CyPkLogicalPort.PortMode.INPUT) != 0) ||
                           ((PinMode & CyPkLogicalPort.PortMode.BIDIRECTIONAL) != 0);
                return rtn;
            }
        }        
        /// <summary>
        /// Based on this cell's own interrupt mode. The explicit ICyPkIOCell.GeneratesInterrupt
        /// below asks the logical port instead.
        /// </summary>
        public bool GeneratesInterrupt
        {
            get 
            {
                return m_interruptMode != InterruptModes.NONE;
            }
        }
        public bool InLogicalPort
        {
            get
            {
                return null != m_logicalPort;
            }
        }
        /// <summary>
        /// Stored in m_syncOption. During an upgrade from versions before 3, this value is copied
        /// into the out-sync option, and from versions before 5 it decides the input sync mode.
        /// </summary>
        public SyncSetting InSyncOption
        {
            get
            {
                return m_syncOption;
            }         
            set
            {
                m_syncOption = value;
            }
        }
        public InSyncModeSetting InSyncMode
        {
            get
            {
                return m_inSyncMode;
            }
            set
            {
                m_inSyncMode = value;
            }
        }
        public SyncSetting OutSyncOption
        {
            get
            {
                return m_outSyncOption;
            }
            set
            {
                m_outSyncOption = value;
            }
        }
        public SyncSetting OESyncOption
        {
            get
            {
                return m_oeSyncOption;
            }         
            set
            {
               m_oeSyncOption = value;
            }
        }
        public VTripSetting VTrip
        {
            get
            {
                return m_vtrip;
            }         
            set
            {
                m_vtrip = value;
            }
        }
        public SlewSetting Slew
        {
            get
            {
                return m_slew;
            }         
            set
            {
                 m_slew = value;
            }
        }
        /// <summary>
        /// Plain flags, false by default; this class never derives them from the sync options.
        /// </summary>
        public bool InSyncNeeded
        {
            get
            {
                return m_inSyncNeeded;
            }
            set
            {
                m_inSyncNeeded = value;
            }
        }
        public bool OutSyncNeeded
        {
            get
            {
                return m_outSyncNeeded;
            }
            set
            {
                m_outSyncNeeded = value;
            }
        }
        public bool CsShieldEnable
        {
            get
            {
                return m_csShield;
            }         
            set
            {
                m_csShield = value;
            }
        }
        public InterruptModes InterruptMode
        {
            get
            {
                return m_interruptMode;
            }         
            set
            {
                m_interruptMode = value;
            }
        }
        public DriveModes DriveMode
        {
            get
            {
                return m_driveMode;
            }
            set
            {
                m_driveMode = value;
            }
        }
        public PORModes PORState
        {
            get
            {
                return m_porState;
            }         
            set
            {
                m_porState = value;
            }
        }
        public LCDType LCDMode
        {
            get
            {
                return m_lcdType;
            }
            set
            {
                m_lcdType = value;
            }
        }
        public RegisterMode RegMode
        {
            get
            {
                return m_regMode;
            }         
            set
            {
                m_regMode = value;
            }
        }
        /// <summary>
        /// Capacitive-sensing mode comes from the logical port; a free pin reports NEITHER.
        /// </summary>
        public CapSenseMode CSMode
        {
            get
            {
                if (!this.InLogicalPort)
                {
                    return CapSenseMode.NEITHER;
                }
                else
                {
                    return LogicalPort.CSMode;
                }
            }
        }
        /// <summary>
        /// The logical port is asked for the Vref that belongs to this particular cell, so cells of
        /// one port can get different signals.
        /// </summary>
        public CySignal SIOVref
        {
            get
            {
                if (!this.InLogicalPort)
                {
                    return null;
                }
                else
                {
                    return LogicalPort.GetSIOVref(this);
                }
            }
        }
        public  CySignal Precharge
        {
            get
            {
                if (!this.InLogicalPort)
                {
                    return null;
                }
                else
                {
                    return LogicalPort.Precharge;
                }
            }
        }
        /// <summary>
        /// Casts the base component definition; the constructor located the "iocell" definition, so
        /// the cast matches cells made through it.
        /// </summary>
        public CyPkCompDefIOCell MyCompDef
        {            
            get 
            { 
                return (CyPkCompDefIOCell)CompDef;
            }                     
        }
        /// <summary>
        /// Decides whether the cell is placed as a single pin or as part of a group. A cell in an
        /// interrupt-generating port is never treated as a pin. Otherwise a bundle of more than one
        /// cell is grouped when its port is contiguous, or when the port is neither HW-only nor a
        /// P35 LCD port (&amp;&amp; binds tighter than ||). Example: a cell in a 3-cell,
        /// non-contiguous, HW-only port returns true. A free pin or a one-cell bundle without
        /// interrupts also returns true.
        /// </summary>
        public bool TreatAsPin
        {
            get
            {
                if (this.InLogicalPort)
                {
                    // If it's part of a group of free pins, the bundle size effectivly is 1, if it's part of a user-declared contiguous port, it's not
                    // If it generates an interrupt, the bundle size is 1 because interrupts can never group
                    if (this.LogicalPort.GeneratesInterrupt || ((this.BundleSize > 1) && (!LogicalPort.IsHWOnly && !LogicalPort.IsP35LcdPort || this.LogicalPort.Contiguous)))
                    {
                        return false;
                    }
                }
                // Free pins treat themselves as single pins
                return true;
            }
        }
        /// <summary>
        /// Each signal property like this one reads or writes the signal on one port definition of
        /// the iocell component definition.
        /// </summary>
        public CySignal Input
        {
            get
            {
                return(GetSignal(MyCompDef.Input));
            }
            set
            {
                SetSignal(value,MyCompDef.Input);
            }
        }
        public CySignal FB
        {
            get
            {
                return(GetSignal(MyCompDef.FB));
            }
            set
            {
                SetSignal(value,MyCompDef.FB);
            }
        }
        public CySignal Pad
        {
            get
            {
                return(GetSignal(MyCompDef.Pad));
            }
            set
            {
                SetSignal(value,MyCompDef.Pad);
            }
        }
        public CySignal AnalogTerminal
        {
            get
            {
                return GetSignal(MyCompDef.AnalogTerminal);
            }
            set
            {
                SetSignal(value, MyCompDef.AnalogTerminal);
            }
        }
        public CySignal AnnotationTerminal
        {
            get
            {
                return GetSignal(MyCompDef.AnnotationTerminal);
            }
            set
            {
                SetSignal(value, MyCompDef.AnnotationTerminal);
            }
        }
        /// <summary>
        /// Read-only here; the constructor bound this signal to the "__PA" pad signal.
        /// </summary>
        public CySignal PaOut
        {
            get
            {
                return GetSignal(MyCompDef.PaOut);
            }
        }
        //Following have complete set of get/set
        public AnalogControl HasRoutedAnalogControl
        {
            get
            {
                return m_routedAnalogControlType;
            }
            set
            {
                m_routedAnalogControlType = value;
            }
        }
        /// <summary>
        /// Reads the "placement_force" property as a location string and parses it for this chip's
        /// id. A string that cannot be parsed is passed with the pin name to
        /// mpr.InvalidPlacementForceAttribute and gives null. A valid location is returned only if
        /// its block type is PORT, so a force to any other block type also gives null.
        /// </summary>
        private CyPkFFBLocation GetForcedPortConstraint()
        {
            CyPkFFBLocation ffbLoc = null;
            CyName name = Design.NameMgr.FindName("placement_force");
            CyProp prop = GetProp(name);
            if (null != prop)
            {
                string loc = prop.GetAs<CyName>().Value;
                ffbLoc = CyPkFFBLocation.CreateFromString(loc, ((CyPkChip)Chip).Location.ChipId);
                if (null == ffbLoc)
                {
                    mpr.InvalidPlacementForceAttribute(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, loc, Name.Value, "Pin");
                }
                else
                {
                    if (ffbLoc.BlkType == CyPkFFBLocation.FFBType.PORT)
                    {
                        return ffbLoc;
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Writes a readable, indented dump of the pin. The indent goes up twice and down twice, so
        /// the caller's indent level is the same afterwards; ports and properties print one level
        /// below the "Pin" header.
        /// </summary>
        public override void PrintUser(TextWriter tw, CyPrintStyle style)
        {
            style.PrintIndent(tw);
            tw.WriteLine("Pin : Name = " + Name.Value);
            style.IncrIndent();
            style.PrintIndent(tw);
            tw.WriteLine("Attributes:");
            style.IncrIndent();
            // Alias is null unless it was set, and then this line is left out.
            if(Alias != null)
            {
                style.PrintIndent(tw);
                tw.WriteLine("Alias: " + Alias.ToString());
            }
            style.PrintIndent(tw);
            tw.WriteLine("In Group/Port: " + InLogicalPort.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("In Sync Option: " + InSyncOption.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("Out Sync Option: " + OutSyncOption.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("Interrupt generated: " + GeneratesInterrupt.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("Interrupt mode: " + InterruptMode.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("Drive mode: " + DriveMode.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("VTrip: " + VTrip.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("Slew: " + Slew.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("Input Sync needed: " + InSyncNeeded.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("Output Sync needed: " + OutSyncNeeded.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("SC shield enabled: " + CsShieldEnable.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("POR State: " + PORState.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("LCD Mode: " + LCDMode.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("Register Mode: " + RegMode.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("CaSense Mode: " + CSMode.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("Treat as pin: " + TreatAsPin.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("Is OE Registered: " + IsOeRegistered.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("Uses Analog: " + UsesAnalog.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("Can contain Digital: " + CanUseDigital.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("Is SIO: " + IsSIO.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("SIO Output Buf: " + SioOutputBuf.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("SIO Input Buf: " + SioInputBuf.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("SIO HiFreq: " + SioHiFreqSetting.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("SIO Hyst: " + SioHystSetting.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("SIO Vtrip: " + SioVtripSetting.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("SIO Multiplier Index: " + SioVohSel.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("SIO RefSel: " + SioRefSelSetting.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("Required Capabilities: " + RequiredCapabilities.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("Initial Value: " + InitValue.ToString());
            style.PrintIndent(tw);
            tw.WriteLine("IO Voltage: " + IOVoltage.ToString());
            style.DecrIndent();
            // Write out all our ports
            PrintPorts(tw, style);

            // Write out the properties
            if (IsPropSet)
            {
                style.PrintIndent(tw);
                tw.WriteLine("Properties:");
                style.PrintIndent(tw);
                PropSet.PrintNested(tw, style);
            }
            style.DecrIndent();
        }
        /// <summary>
        /// Reads the "synchronization_needed" attribute, if it is present as a name, into the
        /// out-sync option only; input and OE sync are not touched. Text such as "sync" is
        /// upper-cased to "SYNC" before parsing. Unrecognized text keeps the current out-sync
        /// option and is passed to pmp.InvalidAttribute. The forced port location is recomputed on
        /// every call.
        /// </summary>
        public void ApplyPropSet()
        {
            CyName synchNeededAttr = Design.NameMgr.FindName("synchronization_needed");
            CyProp prop = GetProp( synchNeededAttr );

            if ( ( null != prop ) && prop.IsType<CyName>() )
            {
                string syncStr = prop.GetAs<CyName>().Value.ToUpper();
                
                SyncSetting syncSetting;
                
                try
                {
                    syncSetting = (SyncSetting) Enum.Parse( typeof( SyncSetting ), syncStr );
                }
                catch
                {
                    syncSetting = m_outSyncOption; //If the attribute was invalid keep the default out synch option
                    pmp.InvalidAttribute(CyFitter.DsFitMsgMgr, CyApp.GetCurrentApp().ExecutableName, synchNeededAttr.ToString(), this.Name.ToString(), syncStr);
                }
                m_outSyncOption = syncSetting;
            }

            ForcedPortLocation = GetForcedPortConstraint();
        }
        /// <summary>
        /// Adds the analog terminal signal to both the input and the output candidate sets. A
        /// terminal connected to a USB D+ or D- port definition is left out of both sets. When
        /// Design is not a CyPkDesignMapped, that USB check is skipped and the signal is always
        /// added.
        /// </summary>
        public void GatherRoutableAnalogSignals( CySet<CySignal> inputs, CySet<CySignal> outputs )
        {
            if ( null != AnalogTerminal )
            {
                CyPkDesignMapped design = Design as CyPkDesignMapped;
                if (null != design)
                {
                    CyPortDef dp = design.CompDefUsbCell.DP;
                    CyPortDef dm = design.CompDefUsbCell.DM;

                    // The USB D+ and D- pins should not be routed onto an AMUXBUS.
                    // To make sure this does not happen, we do not consider an
                    // USB D+/D- pin to be a candidate for entering a set holding analog
                    // candidates for routing.
                    // Because this check was placed in the IOCell code, it will apply to
                    // any USB pin regardless of how the design brought it in.
                    foreach (CyPort port in AnalogTerminal.Targets)
                    {
                        if (port.PortDef == dp || port.PortDef == dm)
                        {
                            return;
                        }
                    }
                }
        
                CyPkRoutingUtils.AddSignalToSet( inputs, AnalogTerminal );
                CyPkRoutingUtils.AddSignalToSet( outputs, AnalogTerminal );
            }
        }
        /// <summary>
        /// Same test as UsesAnalog.
        /// </summary>
        public bool IsValidForAnalogPlaceAndRoute
        {
            get
            {
                return UsesAnalog;
            }
        }

        public bool IsOeRegistered
        {

            get
            {
                return m_bOEReg;
            }         
            set
            {
                m_bOEReg = value;
            }
        }
        /// <summary>
        /// True if an analog terminal signal is connected, or if the pin mode includes the ANALOG
        /// flag.
        /// </summary>
        public bool UsesAnalog
        {
            get
            {
                return ((AnalogTerminal != null) || ((PinMode & CyPkLogicalPort.PortMode.ANALOG) != 0));
            }
        }
        /// <summary>
        /// Only a pin mode that is exactly ANALOG rules out digital use; a mixed mode such as
        /// ANALOG together with INPUT still returns true.
        /// </summary>
        public bool CanUseDigital
        {
            get
            {
                return (PinMode != CyPkLogicalPort.PortMode.ANALOG);
            }
        }

        // For use by CyPkLogicalPort to create bundles

        public CyPkIOCell PrevInBundle
        {
            get
            {
                return m_prevInBundle;
            }
            set
            {
                m_prevInBundle = value;
            }
        }
        /// <summary>
        /// The setters assign only this cell's link. A caller building a bundle must set both
        /// directions, or BundleSize will count a different chain depending on which cell it starts
        /// from.
        /// </summary>
        public CyPkIOCell NextInBundle
        {
            get
            {
                return m_nextInBundle;
            }
            set
            {
                m_nextInBundle = value;
            }
        }
        public CyPkLogicalPort LogicalPort
        {
            get
            {
                return m_logicalPort;
            }
        }
        /// <summary>
        /// Port-mode flags that IsInputUsed, IsOutputUsed, UsesAnalog and CanUseDigital test.
        /// Objects saved before version 2 copy this value from their logical port's mode when
        /// loaded.
        /// </summary>
        public CyPkLogicalPort.PortMode PinMode
        {
            get
            {
                return m_pinMode;
            }
            set
            {
                m_pinMode = value;
            }
        }
        public bool InInterruptPort
        {
            get
            {
                if (!this.InLogicalPort)
                {
                    return false;
                }
                else
                {
                    return LogicalPort.GeneratesInterrupt;
                }
            }
        }
        public bool InCapSensePort
        {
            get
            {
                if (!this.InLogicalPort)
                {
                    return false;
                }
                else
                {
                    return LogicalPort.IsCapSensePort;
                }
            }
        }

        /// <summary>
        /// Objects saved before version 2 derive this value from their SIO settings during
        /// DeserializationFixup.
        /// </summary>
        public bool IsSIO
        {
            get
            {
                return m_sioRequired;
            }
            set
            {
                m_sioRequired = value;
            }
        }

        public bool IsPairedSIO
        {
            get
            {
                return m_pairedSio;
            }
            set
            {
                m_pairedSio = value;
            }
        }

        public int SIOPairIdx
        {
            get
            {
                return m_sioPairIdx;
            }
            set
            {
                m_sioPairIdx = value;
            }
        }

        public bool ContiguousLayout
        {
            get
            {
				if (!this.InLogicalPort)
				{
					return false;
				}
				else
				{
					return LogicalPort.Contiguous;
				}
            }
        }

        public bool SpanningLayout
        {
            get
            {
                if (!this.InLogicalPort)
                {
                    return false;
                }
                else
                {
                    return LogicalPort.Spanning;
                }
            }
        }

        public string Alias
        {
            get
            {
                return m_alias;
            }
            set
            {
                m_alias = value;
            }
        }
        /// <summary>
        /// Backed by m_sioMultiplier.
        /// </summary>
        public int SioVohSel
        {
            get
            {
                return m_sioMultiplier;
            }
            set
            {
                m_sioMultiplier = value;
            }
        }
        public SioOutputBuffer SioOutputBuf
        {
            get
            {
                return m_sioObuf;
            }
            set
            {
                m_sioObuf = value;
            }
        }
        public SioInputBuffer SioInputBuf
        {
            get
            {
                return m_sioIbuf;
            }
            set
            {
                m_sioIbuf = value;
            }
        }
        public SioHiFreq SioHiFreqSetting
        {
            get
            {
                return m_sioHiFreq;
            }
            set
            {
                m_sioHiFreq = value;
            }
        }
        public SioHysteresis SioHystSetting
        {
            get
            {
                return m_sioHyst;
            }
            set
            {
                m_sioHyst = value;
            }
        }
        public SioVtrip SioVtripSetting
        {
            get
            {
                return m_sioVtrip;
            }
            set
            {
                m_sioVtrip = value;
            }
        }
        public SioRefSel SioRefSelSetting
        {
            get
            {
                return m_sioRefSel;
            }
            set
            {
                m_sioRefSel = value;
            }
        }
        // New GPIOv2 attr
        public OvtHysteresis OvtHystSetting
        {
            get
            {
                return m_ovtHyst;
            }
            set
            {
                m_ovtHyst = value;
            }
        }        // New GPIOv2 attr
        public OvtSlewControl OvtSlewCtlSetting
        {
            get
            {
                return m_ovtSlew;
            }
            set
            {
                m_ovtSlew = value;
            }
        }

        // new GPIOv2 input buffer attr
        public GPIOv2InputBufferMode GPIOv2IBModeSetting
        {
            get
            {
                return m_gpiOv2IBMode;
            }
            set
            {
                m_gpiOv2IBMode = value;
            }
        }

        /// <summary>
        /// Any value other than -1, including 0, counts as set.
        /// </summary>
        public bool IsMaxFrequencySet
        {
            get { return MaxFrequency != -1; }
        }

        public int MaxFrequency
        {
            get { return m_maxFreq; }
            set { m_maxFreq = value; }
        }

        public bool IsOutputCurrentCapSet
        {
            get { return OutputCurrentCap != -1; }
        }

        public int OutputCurrentCap
        {
            get { return m_outputCurrentCap; }
            set { m_outputCurrentCap = value; }
        }

        /// <summary>
        /// True only in a logical port whose EMIF mode is neither NONE nor CONTROL.
        /// </summary>
        public bool InEMIFPort
        {
            get
            {
                return InLogicalPort && (CyPkLogicalPort.EMIFMode.NONE != LogicalPort.EmifMode && CyPkLogicalPort.EMIFMode.CONTROL != LogicalPort.EmifMode);
            }
        }

        public bool InP35LcdPort
        {
            get
            {
                return InLogicalPort && LogicalPort.IsP35LcdPort;
            }
        }

        public bool InP35HwLcdPort
        {
            get
            {
                return InLogicalPort && LogicalPort.IsP35HwLcdPort;
            }
        }

        public bool InSWPort
        {
            get
            {
                return InLogicalPort && LogicalPort.IsSWOnly;
            }
        }

        public bool PortAliasRequired
        {
            get
            {
                return InLogicalPort && LogicalPort.PortAliasRequired;
            }
        }

        public string PortAliasGroup
        {
            get
            {
                // A free pin has no alias group and returns null.
                return InLogicalPort ? LogicalPort.PortAliasGroup : null;
            }
        }
        /// <summary>
        /// Walks back to the head of the bundle, then counts forward to the tail. Example: for the
        /// chain A-B-C, starting at B it goes back to A, then counts A, B and C to give 3. The
        /// links must form an open chain; a cycle would make either loop run forever.
        /// </summary>
        public int BundleSize
        {
            get
            {
                // Find the first item in the bundle
                CyPkIOCell curr = this;
                while (curr.PrevInBundle != null)
                {
                    curr = curr.PrevInBundle;
                }
                int size = 1;   // Always contain at least ourselves
                // bump up the count by the number in the list
                while (curr.NextInBundle != null)
                {
                    curr = curr.NextInBundle;
                    size++;
                }
                return size;
            }
        }
        /// <summary>
        /// Converts between the enum view and the ulong bit vector used for storage.
        /// </summary>
        public CyIOCapability RequiredCapabilities
        {
            get
            {
                return ((CyIOCapability)m_reqCapabilities);
            }
            set
            {
                m_reqCapabilities = (ulong)value;
            }
        }
        public int InitValue
        {
            get
            {
                return m_initValue;
            }
            set
            {
                m_initValue = value;
            }
        }
        public float IOVoltage
        {
            get
            {
                return m_ioVoltage;
            }
            set
            {
                m_ioVoltage = value;
            }
        }
        public bool DisableInput
        {
            get
            {
                return m_disableInput;
            }
            set
            {
                m_disableInput = value;
            }
        }
        public bool HWOutVisible
        {
            get { return m_hwOutVisible; }
            set { m_hwOutVisible = value; }
        }
        public bool OEVisible
        {
            get { return m_oeVisible; }
            set { m_oeVisible = value; }
        }
        public bool UsesFFBDirectConnect
        {
            get { return m_usesFFBDirectConnect; }
            set { m_usesFFBDirectConnect = value; }
        }

        public bool IsHwRoutedBidir
        {
            get { return m_isHwRoutedBidir; }
            set { m_isHwRoutedBidir = value; }
        }

        /// <summary>
        /// Set only by ApplyPropSet. It stays null before that call, and also when no valid PORT
        /// placement was forced.
        /// </summary>
        public CyPkFFBLocation ForcedPortLocation { get; private set; }
        #endregion

        #region ICyMappedSerializable Members

        /// <summary>
        /// The version checks run in order, and each covers every older version, so an object saved
        /// at version 1 goes through every step. A later step can overwrite an earlier one: the
        /// version-6 step replaces the analog control that the version-3 step set to OUTPUT.
        /// </summary>
        [CyOnDeserializationFixup]
        public void DeserializationFixup(CyInstanceDesc inst, CyClassDesc oldCD)
        {
            if (oldCD.Version < 2)
            {
                if (null != LogicalPort)
                {
                    PinMode = LogicalPort.Mode;
                }
                InitValue = 0;
                IOVoltage = 0.0f;
                DisableInput = false;
                // SIO counts as required when any SIO setting differs from the constructor
                // default; for example, only the hysteresis set to ENABLED already gives true.
                m_sioRequired = (m_sioObuf != SioOutputBuffer.NONREGULATED || m_sioIbuf != SioInputBuffer.SINGLE_ENDED || m_sioHiFreq != SioHiFreq.LOW || m_sioHyst != SioHysteresis.DISABLED || m_sioVtrip != SioVtrip.MULTIPLIER_0_5 || m_sioRefSel != SioRefSel.VCC_IO);
            }
            // Version 3 added m_outSyncOption, m_routedAnalogControl, and m_hwOutVisible
            if (oldCD.Version < 3)
            {
                // Before version 3 there was a single sync option, so the output takes over the
                // input's setting.
                m_outSyncOption = m_syncOption;
                m_routedAnalogControlType = AnalogControl.OUTPUT;     // keep this hardcoded to OUTPUT
                m_hwOutVisible = false;
            }
            // Version 4 added m_oeVisible
            if (oldCD.Version < 4)
            {
                m_oeVisible = false;
            }
            // Version 5 added m_inSyncMode, m_oeSyncOption
            if (oldCD.Version < 5)
            {
                // An input that was synchronized gets double synchronization; any other setting
                // keeps the deserialized input sync mode.
                if (m_syncOption == SyncSetting.SYNC)
                {
                    m_inSyncMode = InSyncModeSetting.DOUBLE;
                }
                m_oeSyncOption = SyncSetting.NOSYNC;
            }
            if (oldCD.Version < 6)
            {
                // Reads the former boolean field by name and maps true to OUTPUT and false to
                // NONE.
                bool oldAnalogControl = (bool)inst.GetFieldValue("m_routedAnalogControl", oldCD);
                m_routedAnalogControlType = oldAnalogControl ? AnalogControl.OUTPUT : AnalogControl.NONE;
            }
            // Version 7 changed requested capabilities from enum to bit vector
            if (7 > oldCD.Version)
            {
                // m_reqCapabilties is spelled incorrectly, so we need to hardcode it here.
                CyIOCapability oldStyle = (CyIOCapability)inst.GetFieldValue("m_reqCapabilties", oldCD);
                // The old enum value is kept bit for bit in the new ulong vector.
                m_reqCapabilities = (ulong)oldStyle;
            }
        }
        #endregion

        /// <summary>
        /// Backed by m_driveStrength; it is not included in serialization upgrades or in PrintUser.
        /// </summary>
        public int DriveSel
        {
            get { return m_driveStrength; }
            set { m_driveStrength = value; }
        }

        #region DevViewer interface
        public IEnumerable<string> UserCompNames
        {
            // Each call returns a new array with this cell's name as its single entry.
            get { return new string[] {Name}; }
        }
        #endregion

        #region IOCell interface methods

        /// <summary>
        /// pol is set to NONINVERTING before delegating, so a free pin gets a null reset with a
        /// defined polarity; with a logical port, the port sets both values.
        /// </summary>
        public CySignal GetInReset(out CyPolarity pol)
        {
			pol = CyPolarity.NONINVERTING;
			if (null != LogicalPort)
			{
				return LogicalPort.GetInReset(out pol);
			}
			return null;
        }

        public CySignal GetInClock(out CyPolarity pol)
        {
			pol = CyPolarity.NONINVERTING;
			if (null != LogicalPort)
			{
				return LogicalPort.GetInClock(out pol);
			}
			return null;
        }

        /// <summary>
        /// Like the other clock and enable getters in this region, it returns the port's value, or
        /// null, NONINVERTING, false or NONE for a free pin.
        /// </summary>
        public CySignal InClkEnable
        {
            get
            {
                if (null != LogicalPort)
                {
                    return LogicalPort.InClkEnable;
                }
                return null;
            }
        }
        public CyPolarity InClkEnablePolarity
        {
            get
            {
                if (null != LogicalPort)
                {
                    return LogicalPort.InClkEnablePolarity;
                }
                return CyPolarity.NONINVERTING;
            }
        }
        public bool IsInClockInverted
        {
            get
            {
                return (null != LogicalPort && LogicalPort.IsInClockInverted);
            }
        }
        public CyEnableType InEnableMode
        {
            get
            {
                if (null != LogicalPort)
                {
                    return LogicalPort.InEnableMode;
                }
                return CyEnableType.NONE;
            }
        }
        

        /// <summary>
        /// Same pattern as GetInReset, for the output side.
        /// </summary>
        public CySignal GetOutReset(out CyPolarity pol)
        {
            pol = CyPolarity.NONINVERTING;
            if (null != LogicalPort)
            {
                return LogicalPort.GetOutReset(out pol);
            }
            return null;
        }

        public CySignal GetOutClock(out CyPolarity pol)
        {
            pol = CyPolarity.NONINVERTING;
            if (null != LogicalPort)
            {
                return LogicalPort.GetOutClock(out pol);
            }
            return null;
        }

        public CySignal OutClkEnable
        {
            get
            {
                if (null != LogicalPort)
                {
                    return LogicalPort.OutClkEnable;
                }
                return null;
            }
        }
        public CyPolarity OutClkEnablePolarity
        {
            get
            {
                if (null != LogicalPort)
                {
                    return LogicalPort.OutClkEnablePolarity;
                }
                return CyPolarity.NONINVERTING;
            }
        }
        public bool IsOutClockInverted
        {
            get
            {
                return (null != LogicalPort && LogicalPort.IsOutClockInverted);
            }
        }
        public CyEnableType OutEnableMode
        {
            get
            {
                if (null != LogicalPort)
                {
                    return LogicalPort.OutEnableMode;
                }
                return CyEnableType.NONE;
            }
        }



        public OutModeSetting OutputMode
        {
            get
            {
                return m_outMode;
            }
            set
            {
                m_outMode = value;
            }
        }
        public OutClockModeSetting OutputAsClockMode
        {
            get
            {
                return m_outClockMode;
            }
            set
            {
                m_outClockMode = value;
            }
        }

        /// <summary>
        /// True only when the pad output signal exists and has at least one target port.
        /// </summary>
        public bool IsPaOutputPin
        {
            get
            {
                return null != PaOut && 0 < PaOut.Targets.Count;
            }
        }

        /// <summary>
        /// False for a free pin; otherwise the logical port decides.
        /// </summary>
        public bool UseOutputReset
        {
            get { return null != LogicalPort && LogicalPort.UseOutputReset; }
        }

        public bool UseOEReset
        {
            get { return null != LogicalPort && LogicalPort.UseOEReset; }
        }

        #endregion

        #region ICyPkDRC Members

        /// <summary>
        /// Runs only on M0S8 devices. A routed Vref, meaning a signal with more than one target
        /// (the same test as HasRoutedVref), must reach some source other than this cell; if none
        /// is found, pft.SIOVrefUnconnected is called with the pin name.
        /// </summary>
        public void RunDRC(CyStsMsgMgr msgMgr, string appName)
        {
            // On M0S8 VREF does not enter PSoC, so the algo that the respective IO cell has connection (loc, direction, timing) aspect to make decision will not
            // work, hence this will check for simple case of unconnected
            if (CyDcUtils.IsM0S8(((DralaLix)DB.MappedDesign).Chip.DeviceNode))
            {
                if (null != SIOVref)
                {
                    if (1 < SIOVref.Targets.Count)
                    {
                        if (!ContainsSource(this, SIOVref))
                        {
                            pft.SIOVrefUnconnected(CyFitter.DsFitMsgMgr, CyApp.Current.ExecutableName, Name.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches the signal's targets for a driving port. Ports on the start component, on the
        /// logical port, on SIO reference cells and no-connect ports are skipped. An analog mux is
        /// searched through each of its pass-through signals, with the mux as the new start, so its
        /// own ports are skipped one level down. Any other port with direction ANY or SOURCE counts
        /// as a source. A null signal gives false.
        /// </summary>
        private bool ContainsSource(CyComp start, CySignal sig)
        {
            if (null == sig)
            {
                return false;
            }
            foreach (CyPort port in sig.Targets)
            {
                if (port.Comp != start && port.Comp != LogicalPort && !(port.Comp is CyPkSIORef) && !Analog.CyPkAnalogUtils.IsNoConnect(port))
                {
                    if (port.Comp is CyPkAmuxCell)
                    {
                        foreach (CySignal sigAmux in (port.Comp as CyPkAmuxCell).PassThrough(port))
                        {
                            if (ContainsSource(port.Comp, sigAmux))
                            {
                                return true;
                            }
                        }
                    }
                    else if (CyDirection.ANY == port.Direction || CyDirection.SOURCE == port.Direction)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        #endregion

        #region ICyPkIOCell Members

        string ICyPkIOCell.Name
        {
            get { return Name; }
        }

        /// <summary>
        /// A free pin reports an empty string rather than null.
        /// </summary>
        string ICyPkIOCell.LogicalPortName
        {
            get 
            { 
                return m_logicalPort == null ? string.Empty : m_logicalPort.Name; 
            }
        }

        /// <summary>
        /// Unlike the public GeneratesInterrupt, this asks the logical port. A free pin with a
        /// RISING interrupt mode returns true there and false here.
        /// </summary>
        bool ICyPkIOCell.GeneratesInterrupt
        {
            get { return m_logicalPort != null && m_logicalPort.GeneratesInterrupt;  }
        }

        /// <summary>
        /// Reports OEVisible, not whether an OE signal is connected.
        /// </summary>
        bool ICyPkIOCell.UsesOE
        {
            get { return OEVisible; }
        }

        /// <summary>
        /// More than one target is required; a Vref signal with a single target does not count as
        /// routed.
        /// </summary>
        public bool HasRoutedVref
        {
            get { return SIOVref != null && 1 < SIOVref.Targets.Count; }
        }
        #endregion

        #region ICyPkCellDevViewerHelper Members

        /// <summary>
        /// Gives the cell's name as a CyName for the device viewer; ICyPkIOCell.Name above gives it
        /// as a string.
        /// </summary>
        CyName ICyPkCellDevViewerHelper.Name
        {
            get { return Name; }
        }

        #endregion
    }
}
