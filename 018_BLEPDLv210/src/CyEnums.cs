using System;
using System.Xml.Serialization;

// The component's enumerations, written from their callers: field and bit enums index a
// characteristic's fields and a flags field's bits in the order the Bluetooth specification gives.
namespace BLE_PDL_v2_10
{
    public enum CyEOperationMode { Profile = 0, HCI = 1, Profile_HCI = 2, PDL = 3 }
    public enum CyEStackMode { ReleaseMode, DualIPC }
    public enum CyECores { CortexM0p, CortexM4 }
    /// <summary>The cores the HCI controller may run on, as CyECores values.</summary>
    public static class CyEHciControllerCore { public const CyECores CM0 = CyECores.CortexM0p; }
    public enum CyEStackModeVsCore { ReleaseMode_CM0p, ReleaseMode_CM4, DualIPC_CM4, Other }
    public enum CyEUartPolarityType { SCB_UART_PDL__ACTIVE_LOW, SCB_UART_PDL__ACTIVE_HIGH }
    public enum CyEHciInterface { UART }
    public enum CyESharingMode { NONE, ExportSharing, ImportSharing }
    public enum CyEConfigFileType { NONE, FULL_CONFIG, PROFILE, SERVICE, CHARACTERISTIC, DESCRIPTOR, HID }


    public enum CyEBonding { BOND, NO_BONDING }
    public enum CyEYesNo { NO, YES }
    public enum CyEIOCapability { DISPLAY, DISPLAY_YES_NO, KEYBOARD, NO_INPUT_NO_OUTPUT, KEYBOARD_DISPLAY }
    public enum CyESecurityLevel { NO_SECURITY = 0, UNAUTHENTICATED = 1, AUTHENTICATED = 2, SECURE_CONNECTIONS = 3 }
    public enum CyESecurityMode { SECURITY_MODE_1, SECURITY_MODE_2 }
    public enum CyEPairingMethod { JUST_WORKS, PAIRING_KEY_ENTRY, OOB_PAIRING }
    public enum CyEDiscoveryMode { NON_DISCOVERABLE, LIMITED, GENERAL }
    public enum CyEScanFilterPolicy { ACCEPT_ALL_ADV_PACKETS, ACCEPT_ONLY_WHITELIST }
    public enum CyEScanOperationMode { FAST_CONNECTION, REDUCED_POWER }
    public enum CyEScanningState { PASSIVE, ACTIVE }
    public enum CyEAdvertisingType { CONNECTABLE_UNDIRECTED = 0, CONNECTABLE_HIGH_DIRECTED = 1, SCANNABLE = 2, NON_CONNECTABLE = 3, CONNECTABLE_LOW_DIRECTED = 4 }
    public enum CyEAdvChannelMap { CHANNEL_37 = 0x01, CHANNEL_38 = 0x02, CHANNEL_39 = 0x04, CHANNEL_37_38 = 0x03, CHANNEL_37_39 = 0x05, CHANNEL_38_39 = 0x06, ALL = 0x07 }
    public enum CyEAdvFilterPolicy
    {
        SCAN_REQUEST_ANY_CONNECT_REQUEST_ANY = 0, SCAN_REQUEST_WHITELIST_CONNECT_REQUEST_ANY = 1,
        SCAN_REQUEST_ANY_CONNECT_REQUEST_WHITELIST = 2, SCAN_REQUEST_WHITELIST_CONNECT_REQUEST_WHITELIST = 3
    }
    public enum CyEPacketSolicitation { UUID_16_BIT, UUID_32_BIT, UUID_128_BIT }
    public enum CyEPacketFlag { LIMITED = 0x01, GENERAL = 0x02 }
    public enum CyEPacketLERole { PERIPHERAL = 0x00, CENTRAL = 0x01, PERIPHERAL_CENTRAL = 0x02, CENTRAL_PERIPHERAL = 0x03 }
    public enum CyEPacketLocalName { SHORTENED = 0, COMPLETE }
    public enum CyEPacketService { MORE_16_UUID = 0, COMPLETE_16_UUID, MORE_32_UUID, COMPLETE_32_UUID, MORE_128_UUID, COMPLETE_128_UUID }
    public enum CyEWptBit { BIT_0, BIT_1 }
    public enum CyEWptImpedanceShift { CAN_NEVER_CREATE, CAT_1_PRU, CAT_2_PRU, CAT_3_PRU, CAT_4_PRU, CAT_5_PRU }

    public enum CyEBleOblectType { PROFILE, SERVICE, CHARACTERISTIC, DESCRIPTOR }
    [Flags]
    public enum CyECharacteristicProperties
    {
        BROADCAST = 0x0001, READ = 0x0002, WRITE_WITHOUT_RESPONSE = 0x0004, WRITE = 0x0008, NOTIFY = 0x0010,
        INDICATE = 0x0020, AUTHENTICATED_SIGNED_WRITES = 0x0040, EXTENDED_PROPERTIES = 0x0080,
        RELIABLE_WRITE = 0x0100, WRITABLE_AUXILIARIES = 0x0200
    }
    public enum CyEAccessPermission { NONE = 0, READ = 1, WRITE = 2, READ_WRITE = 4 }
    public enum CyEEncryptionPermission { NO_ENCRYPTION_REQUIRED = 0x00, ENCRYPTION_REQUIRED = 0x08 }
    public enum CyEAuthenticationPermission { NO_AUTHENTICATION_REQUIRED = 0, AUTHENTICATION_REQUIRED = 16, SECURE_AUTHENTICATION_REQUIRED = 64 }
    public enum CyEAuthorizationPermission { NO_AUTHORIZATION_REQUIRED = 0, AUTHORIZATION_REQUIRED = 32 }
    public enum CyEAutoSyncPermission { DEFAULT = 0, DISABLE, ENABLE }
    public enum CyEServiceDeclaration { Undefined, PrimarySingleInstance, Primary, Secondary, PrimaryOfSecondary }
    public enum CyERequirement { Mandatory, Optional, Conditional, C1, C2, C3, C4, C5, C6, C7, C8, C9, C10, C11, C12, C13, C14, C15, C16, C17, C18, C19, C20 }
    public enum CyEPropertyRequirements { Mandatory, Optional, Excluded, C1, C2, C3, C4, C5, C6, C7, C8, C9, C10 }
    public enum CyEFieldValueType { BASIC, BITFIELD, ENUM, ARRAY, DEFINED }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false, AnonymousType=true, TypeName="ItemsChoiceType")]
    public enum CyEItemsChoiceType {
        
        AdditionalValues,
        
        BinaryExponent,
        
        BitField,
        
        DecimalExponent,
        
        Description,
        
        Enumerations,
        
        Format,
        
        Maximum,
        
        Minimum,
        
        Multiplier,
        
        Reference,
        
        Unit,

        AdditionalEnumerations,

        Exceptions,
    }
    /// <summary>Field formats as the GATT documents name them.</summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="Formats")]
    public enum CyEFormats {
        
        boolean,
        
        [System.Xml.Serialization.XmlEnumAttribute("2bit")]
        Item2bit,
        
        [System.Xml.Serialization.XmlEnumAttribute("4bit")]
        Item4bit,
        
        nibble,
        
        [System.Xml.Serialization.XmlEnumAttribute("8bit")]
        Item8bit,
        
        [System.Xml.Serialization.XmlEnumAttribute("16bit")]
        Item16bit,
        
        [System.Xml.Serialization.XmlEnumAttribute("24bit")]
        Item24bit,
        
        [System.Xml.Serialization.XmlEnumAttribute("32bit")]
        Item32bit,
        
        uint8,
        
        [System.Xml.Serialization.XmlEnumAttribute("uint8[]")]
        uint8_array_sig,
        
        uint12,
        
        uint16,
        
        uint24,
        
        uint32,
        
        uint40,
        
        uint48,
        
        uint64,
        
        uint128,
        
        sint8,
        
        sint12,
        
        sint16,
        
        sint24,
        
        sint32,
        
        sint48,
        
        sint64,
        
        sint128,
        
        float32,
        
        float64,
        
        SFLOAT,
        
        FLOAT,
        
        duint16,
        
        utf8s,
        
        utf16s,
        
        characteristic,
        
        [System.Xml.Serialization.XmlEnumAttribute("struct")]
        struct_t,
        
        [System.Xml.Serialization.XmlEnumAttribute("reg-cert-data-list")]
        regcertdatalist,
        
        gatt_uuid,
        
        variable,
        
        [System.Xml.Serialization.XmlEnumAttribute("sint16 Array[]")]
        sint16_array,
        
        uint8_array,
    }
    /// <summary>Format values of the Characteristic Presentation Format descriptor.</summary>
    public enum CyEFormat { UINT8 = 0x04, STRUCT = 0x1B }
    /// <summary>Exponent values of the Characteristic Presentation Format descriptor.</summary>
    public enum CyEExponent { e_0 = 0 }
    /// <summary>Report types of the Report Reference descriptor.</summary>
    public enum CyEHidReportType { INPUT = 1, OUTPUT = 2, FEATURE = 3 }
    public enum CyEReportItem
    {
        USAGE, USAGE_PAGE, USAGE_MINIMUM, USAGE_MAXIMUM, DESIGNATOR_INDEX, DESIGNATOR_MINIMUM, DESIGNATOR_MAXIMUM,
        STRING_INDEX, STRING_MINIMUM, STRING_MAXIMUM, COLLECTION, END_COLLECTION, INPUT, OUTPUT, FEATURE,
        LOGICAL_MINIMUM, LOGICAL_MAXIMUM, PHYSICAL_MINIMUM, PHYSICAL_MAXIMUM, UNIT_EXPONENT, UNIT, REPORT_SIZE,
        REPORT_ID, REPORT_COUNT, PUSH, POP, DELIMITER, CUSTOM
    }

    // Characteristic fields and flag bits.
    public enum CyEHrmCharFields { Flag, HrmValue8, HrmValue16, EnergyExpended, RrInterval }
    public enum CyEHrmCharBits { HrmFormat, SensorContactStatus, EnergyExpended, RrInterval }
    public enum CyEHtmCharFields { Flag, TemperatureCelsius, TemperatureFahrenheit, TimestampYear, TimestampSecond = TimestampYear + 5, Type }
    public enum CyEHtmCharBits { Units, TimestampPresent, TypePresent }
    public enum CyEBlmCharFields
    {
        Flag, ClinicalSystemMmhg, ClinicalDiastolicMmhg, CuffPressureMmhg, ClinicalSystemKpa, ClinicalDiastolicKpa,
        CuffPressureKpa, TimestampYear, TimestampSecond = TimestampYear + 5, PulseRate, UserId, MeasurementStatus
    }
    public enum CyEBlmCharBits { Units, TimestampPresent, PulseRatePresent, UserIdPresent, MeasurementStatus }
    public enum CyERscCharFields { Flags, Speed, Cadence, StrideLength, TotalDistance }
    public enum CyERscCharBits { StrideLengthPresent, TotalDistancePresent, WalkingOrRunningStatus }
    public enum CyECscmCharFields { Flags, CumulativeWheel, LastWheelTime, CumulativeCrank, LastCrankTime }
    public enum CyECscmCharBits { WheelRevolution, CrankRevolution }
    public enum CyECpmCharFields
    {
        Flags, InstantaneousPower, PedalPowerBalance, AccumulatedTorque, CumulativeWheelRevolutions, LastWheelEventTime,
        CumulativeCrankRevolutions, LastCrankEventTime, MaxForce, MinForce, MaxTorque, MinTorque, MaxAngle, MinAngle,
        TopAngle, BottomAngle, AccumulatedEnergy
    }
    public enum CyECpmCharBits
    {
        PedalPowerBalancePresent, PedalPowerBalanceReference, AccumulatedTorquePresent, AccumulatedTorqueSource,
        WheelRevolutionDataPresent, CrankRevolutionDataPresent, ExtremeForceMagnitudesPresent, ExtremeTorqueMagnitudesPresent,
        ExtremeAnglesPresent, TopDeadSpotAnglePresent, BottomDeadSpotAnglePresent, AccumulatedEnergyPresent, OffsetCompensationIndicator
    }
    public enum CyECpvCharFields { Flags, Cumulative, LastAngle, Force, Torque, BotDeadAngle }
    public enum CyECpvCharBits { CrankRotation, TopDeadSpotAngle, ForceMagnitudeOfCrankTorqueVector, TorqueMagnitudeOfCrankTorqueVector, InstantaneousMeasurementDirection }
    public enum CyEGlmCharFields
    {
        Flags, SequenceNumber, BaseTimeYear, BaseTimeSecond = BaseTimeYear + 5, Sequence, ConcentrationForFirst,
        ConcentrationForSecond, TypeAndLocation, SampleLocation, SensorStatus
    }
    public enum CyEGlmCharBits { MeasurementPresent, TypeAndLocationPresent, ConcentrationUnits, SensorStatusPresent, ContextInformationFollows }
    public enum CyEGlcCharFields
    {
        Flags, Sequence, ExtendedFlag, CarbohydrateId, CarbohydrateKg, Meal, TesterHeath, Health, ExerciseDuration,
        ExerciseIntensity, MedicineId, MedicineKg, MedicineLitres, HbA1C
    }
    public enum CyEGlcCharBits
    {
        CarbohydratePresent, MealPresent, TesterHealthPresent, ExerciseInfoPresent, MedicinePresent, MedicineUnits,
        HbA1cPresent, ExtendedFlagBit
    }
    public enum CyELsCharFields
    {
        Flags, Speed, Distance, Latitude, Longitude, Elevation, Heading, RollingTime, YearUtc, SecondUtc = YearUtc + 5
    }
    public enum CyELsCharBits
    {
        InstSpeed, TotalDistance, Location, Elevation, Heading, RollingTime, Utctime, PositionStatus,
        SpeedAndDistanceFormat = PositionStatus + 2, ElevationSource, HeadingSource = ElevationSource + 2
    }
    public enum CyENvgCharFields { Flags, Bearing, Heading, RemainDistance, RemainVertDistance, YearUtc, SecondUtc = YearUtc + 5 }
    public enum CyENvgCharBits { RemainDistance, RemainVertDistance, EstTimeOfArrival_present, PositionStatus, HeadingSource = PositionStatus + 2, NavigationIndicatorType, WaypointReached, DestinationReached }
    public enum CyEPqCharFields { Flags, NumBeaconsInSolution, NumBeaconsInView, TimeToFirstFix, Ehpe, Evpe, Hdop, Vdop }
    public enum CyEPqCharBits
    {
        NumBeaconsInSolutionPresent, NumBeaconsInViewPresent, TimeToFirstFixPresent, EhpePresent, EvpePresent,
        HdopPresent, VdopPresent, PositionStatus
    }
    public enum CyEWcPruAlertCharFields { PruAlert, DeviceAddress }
    public enum CyEWcPruAlertCharBits { RemovalButtonState }
    public enum CyEAncsCtrlPtCharFields { CommandId, NotificationUid, AttributeId, AttributeData, ActionId }
    public enum CyEAncsCtrlPtCharId { GetNotificationAttributes, GetAppAttributes, PerformNotificationAction }
    public enum CyEAiosAggregateCharFields { NumOfDigitals, NumOfAnalogs }

    // Descriptor fields and values.
    public enum CyEExtPropDescFields { Properties }
    public enum CyEExtPropDescBits { ReliableWrite, WritableAuxiliaries }
    public enum CyEAiosValueTriggerDescFields { Condition, Value, Interval, Bounds }
    public enum CyEAiosValueTrigger
    {
        VALUE_CHANGED, VALUE_CHANGED_MORE_THAN, OUTS_OF_REFERENCE_RANGE, WITHIN_LOWER_TO_UPPER_BOUNDS,
        OUTS_LOWER_TO_UPPER_BOUNDS, FIXED_TIME_INTERVAL
    }
    public enum CyEAiosTimeTriggerDescFields { Condition, Interval, Time }
    public enum CyEAiosTimeTrigger { ALWAYS, FIXED_TIME_INTERVAL, EXPLICIT_TIME_INTERVAL }
    public enum CyECgmsMeasurementCharFields
    {
        Size, Flags, GlucoseConcentration, TimeOffset, SensorStatusAnnunciation, CgmCalTempOctet, CgmWarningOctet,
        TrendInformation, Quality, Crc
    }
    public enum CyECgmsMeasurementBits
    {
        TrendInformationPresent, QualityPresent, CgmWarningOctetPresent = 5, CgmCalTempOctePresent, SensorStatusAnnunciationPresent
    }
    public enum CyECgmsFeatureBits
    {
        CALIBRATION_BIT, PATIENT_HIGH_LOW_BIT, HYPO_ALERTS_BIT, HYPER_ALERTS_BIT, RATE_ALERTS_BIT, DEVICE_SPECIFIC_ALERT_BIT,
        SENSOR_MALFUNCTION_BIT, SENSOR_TEMP_HIGH_LOW_BIT, SENSOR_RESULT_HIGH_LOW, LOW_BATTERY_BIT, SENSOR_TYPE_ERROR_BIT,
        GENERAL_DEVICE_FAULT_BIT, E2E_CRC_BIT, MULTIPLE_BOND_BIT, MULTIPLE_SESSIONS_BIT, CGM_TREND_INFO_BIT, CGM_QUALITY_BIT
    }
    public enum CyECgmsStatusCharFields { TimeOffset, Status, Crc }
    public enum CyECgmsSesstartCharFields { SessionStartTimeYear, SessionStartTimeSecond = SessionStartTimeYear + 5, TimeZone, DstOffset, Crc }
    public enum CyECgmsSesrunCharFields { SessionRunTime, Crc }
    public enum CyEPlxSpotMeasureCharFields
    {
        Flags, SpO2, PulseRate, SpO2fTimestampYear, SpO2fTimestampMonth, SpO2fTimestampDay, SpO2fTimestampHours,
        SpO2fTimestampMinutes, SpO2fTimestampSeconds, SpO2fMeasurementStatus, SpO2fDeviceAndSensorStatus, SpO2fPulseAmplitudeIndex
    }
    public enum CyEPlxSpotMeasureCharBits { TimestampPresent, MeasurementStatusPresent, DeviceAndSensorStatusPresent, PulseAmplitudePresent, DeviceClockNotSet }
    public enum CyEPlxContMeasureCharFields
    {
        Flags, SpO2Normal, PulseRateNormal, SpO2cFast, PulseRateFast, SpO2cSlow, PulseRateSlow, MeasurementStatus,
        SensorStatus, PulseAmplitudeIndex
    }
    public enum CyEPlxContMeasureCharBits { FastPresent, SlowPresent, MeasurementStatusPresent, SensorStatusPresent, PulseAmplitudeIndexPresent }

    public interface ICyBaseBleObject
    {
        string name { get; set; }
        string type { get; set; }
        string uuid { get; set; }
    }

    [XmlTypeAttribute("HIDReportItemKind")]
    public enum CyEHidReportItemKind
    {
        BITS,
        LIST,
        INT,
        UNIT,
        NONE,
        CUSTOM,
        INPUT
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="unit_uri")]
    public enum CyEFieldUnits
    {
        /// <summary>A field that names no unit.</summary>
        unknown,

        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.unitless")]
        Unitless,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.length.meter")]
        Meter,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.mass.kilogram")]
        Kilogram,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.mass.pound")]
        Pound,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.time.second")]
        Second,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.electric_current.ampere")]
        Ampere,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.thermodynamic_temperature.kelvin")]
        Kelvin,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.amount_of_substance.mole")]
        Mole,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.luminous_intensity.candela")]
        Candela,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.area.square_metres")]
        Square_metres,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.volume.cubic_metres")]
        Cubic_metres,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.velocity.metres_per_second")]
        Metres_per_second,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.acceleration.metres_per_second_squared")]
        Metres_per_second_squared,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.wavenumber.reciprocal_metre")]
        Reciprocal_metre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.density.kilogram_per_cubic_metre")]
        Kilogram_per_cubic_metre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.surface_density.kilogram_per_square_metre")]
        Kilogram_per_square_metre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.specific_volume.cubic_metre_per_kilogram")]
        Cubic_metre_per_kilogram,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.current_density.ampere_per_square_metre")]
        Ampere_per_square_metre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.magnetic_field_strength.ampere_per_metre")]
        Ampere_per_metre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.amount_concentration.mole_per_cubic_metre")]
        Mole_per_cubic_metre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.mass_concentration.kilogram_per_cubic_metre")]
        Kilogram_per_cubic_metre_,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.luminance.candela_per_square_metre")]
        Candela_per_square_metre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.refractive_index")]
        Refractive_index,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.relative_permeability")]
        Relative_permeability,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.plane_angle.radian")]
        Radian,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.solid_angle.steradian")]
        Steradian,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.frequency.hertz")]
        Hertz,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.force.newton")]
        Newton,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.pressure.pascal")]
        Pascal,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.energy.joule")]
        Joule,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.power.watt")]
        Watt,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.electric_charge.coulomb")]
        Coulomb,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.electric_potential_difference.volt")]
        Volt,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.capacitance.farad")]
        Farad,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.electric_resistance.ohm")]
        Ohm,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.electric_conductance.siemens")]
        Siemens,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.magnetic_flex.weber")]
        Weber,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.magnetic_flux_density.tesla")]
        Tesla,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.inductance.henry")]
        Henry,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.thermodynamic_temperature.degree_celsius")]
        Degree_celsius,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.luminous_flux.lumen")]
        Lumen,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.illuminance.lux")]
        Lux,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.activity_referred_to_a_radionuclide.becquerel")]
        Becquerel,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.absorbed_dose.gray")]
        Gray,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.dose_equivalent.sievert")]
        Sievert,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.catalytic_activity.katal")]
        Katal,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.dynamic_viscosity.pascal_second")]
        Pascal_second,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.moment_of_force.newton_metre")]
        Newton_metre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.surface_tension.newton_per_metre")]
        Newton_per_metre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.angular_velocity.radian_per_second")]
        Radian_per_second,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.angular_acceleration.radian_per_second_squared")]
        Radian_per_second_squared,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.heat_flux_density.watt_per_square_metre")]
        Watt_per_square_metre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.irradiance.watt_per_square_metre")]
        Watt_per_square_metre_,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.heat_capacity.joule_per_kelvin")]
        Joule_per_kelvin,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.specific_heat_capacity.joule_per_kilogram_kelvin")]
        Joule_per_kilogram_kelvin,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.specific_energy.joule_per_kilogram")]
        Joule_per_kilogram,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.thermal_conductivity.watt_per_metre_kelvin")]
        Watt_per_metre_kelvin,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.energy_density.joule_per_cubic_metre")]
        Joule_per_cubic_metre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.electric_field_strength.volt_per_metre")]
        Volt_per_metre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.electric_charge_density.coulomb_per_cubic_metre")]
        Coulomb_per_cubic_metre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.surface_charge_density.coulomb_per_square_metre")]
        Coulomb_per_square_metre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.electric_flux_density.coulomb_per_square_metre")]
        Coulomb_per_square_metre_,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.permittivity.farad_per_metre")]
        Farad_per_metre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.permeability.henry_per_metre")]
        Henry_per_metre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.molar_energy.joule_per_mole")]
        Joule_per_mole,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.molar_entropy.joule_per_mole_kelvin")]
        Joule_per_mole_kelvin,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.exposure.coulomb_per_kilogram")]
        Culomb_per_kilogram,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.absorbed_dose_rate.gray_per_second")]
        Gray_per_second,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.radiant_intensity.watt_per_steradian")]
        Watt_per_steradian,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.radiance.watt_per_square_meter_steradian")]
        Watt_per_square_meter_steradian,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.catalytic_activity_concentration.katal_per_cubic_metre")]
        Katal_per_cubic_metre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.time.minute")]
        Minute,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.time.hour")]
        Hour,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.time.day")]
        Day,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.plane_angle.degree")]
        Degree,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.plane_angle.minute")]
        Minute_,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.plane_angle.second")]
        Second_,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.area.hectare")]
        Hectare,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.volume.litre")]
        Litre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.mass.tonne")]
        Tonne,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.pressure.bar")]
        Bar,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.pressure.millimetre_of_mercury")]
        Millimetre_of_mercury,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.length.angstrom")]
        Angstrom,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.length.nautical_mile")]
        Nautical_mile,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.area.barn")]
        Barn,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.velocity.knot")]
        Knot,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.logarithmic_radio_quantity.neper")]
        Neper,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.logarithmic_radio_quantity.bel")]
        Bel,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.logarithmic_radio_quantity.decibel")]
        Decibel,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.length.yard")]
        Yard,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.length.parsec")]
        Parsec,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.length.inch")]
        Inch,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.length.foot")]
        Foot,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.length.mile")]
        Mile,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.pressure.pound_force_per_square_inch")]
        Pound_force_per_square_inch,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.velocity.kilometer_per_hour")]
        Kilometer_per_hour,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.velocity.mile_per_hour")]
        Mile_per_hour,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.angular_velocity.revolution_per_minute")]
        Revolution_per_minute,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.energy.gram_calorie")]
        Gram_calorie,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.energy.kilogram_calorie")]
        Kilogram_calorie,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.energy.kilowatt_hour")]
        Kilowatt_hour,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.thermodynamic_temperature.degree_fahrenheit")]
        Degree_fahrenheit,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.percentage")]
        Percentage,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.per_mille")]
        Per_mille,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.period.beats_per_minute")]
        Beats_per_minute,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.electric_charge.ampere_hours")]
        Ampere_hours,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.mass_density.milligram_per_decilitre")]
        Milligram_per_decilitre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.mass_density.kilogram_per_litre")]
        Kilogram_per_litre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.mass_density.millimole_per_litre")]
        Millimole_per_litre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.mass_density.mole_per_litre")]
        Mole_per_litre,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.time.year")]
        Year,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.time.month")]
        Month,
        [System.Xml.Serialization.XmlEnumAttribute("org.bluetooth.unit.concentration.count_per_cubic_metre")]
        Count_per_cubic_metre,
    }

    public enum CyEUsagePage
    {
        GENERIC_DESKTOP_CONTROLS = 1,
        SIMULATION_CONTROLS = 2,
        VR_CONTROLS = 3,
        SPORT_CONTROLS = 4,
        GAME_CONTROLS = 5,
        GENERIC_DEVICE_CONTROLS = 6,
        KEYBOARD_KEYPAD = 7,
        LEDS = 8,
        BUTTON = 9,
        ORDINAL = 10,
        TELEPHONY_DEVICES = 11,
        CONSUMER_DEVICES = 12,
        DIGITIZER = 13,
        PHYSICAL_INPUT_DEVICE = 15,
        UNICODE = 16,
        ALPHANUMERIC_DISPLAY = 20,
        MEDICAL_INSTRUMENTS = 64,
        MONITOR_DEVICES = 128,
        MONITOR_ENUMERATED_VALUES = 129,
        VESA_VIRTUAL_CONTROLS = 130,
        POWER_DEVICE = 132,
        BATTERY_SYSTEM = 133,
        VENDOR_SPECIFIC = 65280
    }

    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="gap_role")]
    public enum CyEGapRoleBase
    {
        Peripheral = 1,
        Central = 2,
        PeripheralAndCentral = 3,
        Broadcaster = 4,
        Observer = 8,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="configuration_type")]
    public enum CyEConfigurationType
    {
        must_support_one_of,
        if_any_supported_all_must_be_supported,
        must_support_target_if_supported,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="Conditions")]
    public enum CyEConditions
    {
        [System.Xml.Serialization.XmlEnumAttribute("N/A")]
        NA,
        C1,
        C2,
        C3,
        C4,
        C5,
        C6,
        C7,
        C8,
        C9,
        C10,
        C11,
        C12,
        C13,
        C14,
        C15,
        C16,
        C17,
        C18,
        C19,
        C20,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="descriptor_requirements")]
    public enum CyEDescriptorRequirements {
        
        if_multiple_service_instances,
        
        if_notify_or_indicate_supported,
        
        if_notify_supported,
        
        if_indicate_supported,
        
        if_characteristic_write_supported,
        
        if_multiple_instances_of_same_characteristic_optional_otherwise,
        
        if_multiple_instances_of_same_characteristic,
        
        if_broadcast_supported,
        
        if_multiple_characteristics_implemented,
        
        if_characteristic_supported,
        
        Mandatory,

        Optional,
        
        Conditional,

        C1,
        
        C2,
        
        C3,
        
        C4,
        
        C5,
        
        C6,
        
        C7,
        
        C8,
        
        C9,
        
        C10,
    }
}

namespace BLE_PDL_v2_10.Profiles
{
    using System;

    [Flags]
    public enum CyEGapRole { PERIPHERAL = 0x1, CENTRAL = 0x2, PERIPHERAL_AND_CENTRAL = PERIPHERAL | CENTRAL, BROADCASTER = 0x4, OBSERVER = 0x8 }
    [Flags]
    public enum CyEGattRole { SERVER = 0x1, CLIENT = 0x2, CLIENT_SERVER = CLIENT | SERVER }
    public enum CyEUuidLength : byte { BIT_16 = 0x02, BIT_32 = 0x04, BIT_128 = 0x10 }
    public enum CyEAdvertisementPacketType { ADVERTISEMENT, SCAN_RESPONSE }
}

namespace BLE_PDL_v2_10.Controls
{
    /// <summary>AD structure kinds; CyProfileData.AdTypeIdDict maps the AD type codes onto them.</summary>
    public enum CyEADType
    {
        FLAGS, LOCAL_NAME, TX_POWER_LEVEL, SLAVE_CONN_INTERVAL, SERVICE_UUID, SERVICE_SOLICITATION, SERVICE_DATA,
        SERVICE_MANAGER_TK_VALUE, APPEARANCE, PUBLIC_TARGET_ADDRESS, RANDOM_TARGET_ADDRESS, ADVERTISING_INTERVAL,
        BLUETOOTH_DEVICE_ADDRESS, ROLE, URI, INDOOR_POSITIONING, SM_PROVISIONING, SM_PACKET, SM_BEACON, MANUFACTURER_DATA
    }
}
