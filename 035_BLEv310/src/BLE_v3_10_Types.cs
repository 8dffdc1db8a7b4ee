using System;
using NorleNo.Extensions.Catalog;
using NorleNo.Extensions.CyEditorComponent;
using NorleNo.Extensions.CyMapping;
using NorleNo.Extensions.CyParameterTypes;
using NorleNo.Extensions.CyPartGeneration;
using NorleNo.Extensions.DRCProvider;
using NorleNo.Extensions.BLEWizard;
using NorleNo.Extensions.CyWizard;
using NorleNo.Extensions.Generators;
using NorleNo.Extensions.TestingFramework;
using NorleNo.Extensions.SystemDiagram;
using NorleNo.Extensions.PackageManifest;
using NorleNo.Extensions.Project;
using NorleNo.Extensions.Gde;
using NorleNo.Internal.Expressions;
using NorleNo.Internal.Xml;
using NorleNo.Extensions.ResourceManager;
using NorleNo.Internal;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using System.Diagnostics;
using System.ComponentModel;
using System.CodeDom.Compiler;
namespace BLE_v3_10
{
    public interface ICyBaseBleObject
    {
        string name { get; set; }
        string type { get; set; }
        string uuid { get; set; }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="unit_uri")]
    public enum CyEUnitUri
    {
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="Formats")]
    public enum CyEFormats
    {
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(IncludeInSchema=false, AnonymousType=true, TypeName="ItemsChoiceType")]
    public enum CyEItemsChoiceType
    {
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
    public enum CyEDescriptorRequirements
    {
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="configuration_type")]
    public enum CyEConfigurationType
    {
        must_support_one_of,
        if_any_supported_all_must_be_supported,
        must_support_target_if_supported,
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
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="service_declaration")]
    public enum CyEServiceDeclaration
    {
        PrimarySingleInstance,
        Primary,
        Secondary,
        PrimaryOfSecondary,
        NonApplicable,
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="characteristic_security")]
    public enum CyECharacteristicSecurity
    {
        [System.Xml.Serialization.XmlEnumAttribute("Unauthenticated Read")]
        UnauthenticatedRead,
        Authentication,
        [System.Xml.Serialization.XmlEnumAttribute("Writable With Authentication")]
        WritableWithAuthentication,
        Encryption,
        EncryptionWrite,
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="PropertyRequirements")]
    public enum CyEPropertyRequirements
    {
        Mandatory,
        Optional,
        Excluded,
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
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.0.30319.17929")]
    [System.SerializableAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType=true, TypeName="Requirement")]
    public enum CyERequirement
    {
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
    [System.Xml.Serialization.XmlTypeAttribute("HIDReportItemKind")]
    public enum CyEHidReportItemKind
    {
        BITS,
        LIST,
        INT,
        UNIT,
        NONE,
        CUSTOM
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
    public enum CyEReportItem
    {
        USAGE, 
        USAGE_PAGE, 
        USAGE_MINIMUM, 
        USAGE_MAXIMUM, 
        DESIGNATOR_INDEX, 
        DESIGNATOR_MINIMUM, 
        DESIGNATOR_MAXIMUM, 
        STRING_INDEX, 
        STRING_MINIMUM, 
        STRING_MAXIMUM, 
        COLLECTION, 
        END_COLLECTION, 
        INPUT, 
        OUTPUT, 
        FEATURE,
        LOGICAL_MINIMUM, 
        LOGICAL_MAXIMUM, 
        PHYSICAL_MINIMUM, 
        PHYSICAL_MAXIMUM, 
        UNIT_EXPONENT, 
        UNIT, 
        REPORT_SIZE,      
        REPORT_ID,        
        REPORT_COUNT,     
        PUSH,
        POP,     
        DELIMITER,
        CUSTOM
    }
    public enum CyEConfigFileType
    {
        NONE,
        FULL_CONFIG,
        PROFILE,
        SERVICE,
        CHARACTERISTIC,
        DESCRIPTOR,
        HID
    }
}
namespace BLE_v3_10.Controls
{
    public enum CyEPacketSolicitation 
    {
        UUID_16_BIT,
        UUID_32_BIT,
        UUID_128_BIT
    }
    
    public enum CyEPacketDeviceAddressType 
    {
        PUBLIC,
        RANDOM
    }
    
    public enum CyEPacketFlag
    {
        LIMITED_DISCOVERABLE_MODE = 0x01,
        GENERAL_DISCOVERABLE_MODE = 0x02,
        BR_EDR_NOT_SUPPORTED = 0x04,
    }

    public enum CyEPacketLERole
    {
        PERIPHERAL = 0x00,
        CENTRAL = 0x01,
        PERIPHERAL_CENTRAL = 0x02,
        CENTRAL_PERIPHERAL = 0x03,
    }
    
    public enum CyEPacketLocalName
    {
        SHORTENED = 0,
        COMPLETE
    }

    public enum CyEPacketService 
    {
        MORE_16_UUID = 0 ,
        COMPLETE_16_UUID,
        MORE_32_UUID,
        COMPLETE_32_UUID,
        MORE_128_UUID,
        COMPLETE_128_UUID
    }
    
    public enum CyEWptBit
    {
        BIT_0,
        BIT_1
    }
    public enum CyEWptImpedanceShift
    {
        CAN_NEVER_CREATE,
        CAT_1_PRU,
        CAT_2_PRU,
        CAT_3_PRU,
        CAT_4_PRU,
        CAT_5_PRU
    }
    
    public enum CyEADType
    {
	    FLAGS = 0x00,
	    LOCAL_NAME = 0x01,
	    TX_POWER_LEVEL = 0x02,
	    SLAVE_CONN_INTERVAL = 0x03,
	    SERVICE_UUID = 0x04,
	    SERVICE_SOLICITATION = 0x05,
	    SERVICE_DATA = 0x06,
	    SERVICE_MANAGER_TK_VALUE = 0x07,
	    APPEARANCE = 0x08,
	    PUBLIC_TARGET_ADDRESS = 0x09,
	    RANDOM_TARGET_ADDRESS = 0x0A,
	    ADVERTISING_INTERVAL = 0x0B,
	    BLUETOOTH_DEVICE_ADDRESS = 0x0C,
	    ROLE     = 0x0D,
	    URI      = 0x0E,
	    MANUFACTURER_DATA = 0x0F,
    }
}
namespace BLE_v3_10.Profiles
{
    public enum CyEAutoSyncPermission
    {
        DEFAULT = 0,
        NO,
        YES
    }
    public enum CyEAccessPermission
    {
        NONE = 0,
        READ,
        WRITE,
        READ_WRITE = 4
    }
    public enum CyEAuthenticationPermission
    {
        NO_AUTHENTICATION_REQUIRED = 0,
        AUTHENTICATION_REQUIRED = 16,
        SECURE_AUTHENTICATION_REQUIRED = 64
    }
    public enum CyEAuthorizationPermission
    {
        NO_AUTHORIZATION_REQUIRED = 0,
        AUTHORIZATION_REQUIRED = 32
    }
    public enum CyEBlmCharBits
    {
        BLOOD_PRESSURE_UNITS_BIT = 0,
       TIME_STAMP_BIT = 1,
       PULSE_RATE_BIT = 2,
       USER_ID_BIT = 3,
       MEASUREMENT_STATUS_BIT = 4
    }
    public enum CyEBleOblectType
    {
        PROFILE,
        SERVICE,
        CHARACTERISTIC,
        DESCRIPTOR
    }

    public enum CyEAdvertisementPacketType
    {
        ADVERTISEMENT,
        SCAN_RESPONSE
    }

    public enum CyEAdvertisingType
    {
        CONNECTABLE_UNDIRECTED = 0,
        CONNECTABLE_HIGH_DIRECTED = 1,
        SCANNABLE = 2,
        NON_CONNECTABLE = 3,
        CONNECTABLE_LOW_DIRECTED = 4
    }
            
    public enum CyEAdvChannelMap 
    {
        CHANNEL_37 = 0x01,
        CHANNEL_38 = 0x02,
        CHANNEL_39 = 0x04,
        CHANNEL_37_38 = 0x03,
        CHANNEL_37_39 = 0x05,
        CHANNEL_38_39 = 0x06,
        ALL = 0x07
    }
    
    public enum CyEAdvFilterPolicy
    {
        SCAN_REQUEST_ANY_CONNECT_REQUEST_ANY = 0,
        SCAN_REQUEST_WHITELIST_CONNECT_REQUEST_ANY = 1,
        SCAN_REQUEST_ANY_CONNECT_REQUEST_WHITELIST = 2,
        SCAN_REQUEST_WHITELIST_CONNECT_REQUEST_WHITELIST = 3
    }
    public enum CyEAdvDutyCycle
    {
        DUTY_CYCLE_LOW = 0,
        DUTY_CYCLE_HIGH = 1
    }
    public enum CyEAncsCtrlPtCharEnum
    {
        GET_NOTIFICATION_ATTRIBUTES = 0,
        GET_APP_ATTRIBUTES,
        PERFORM_NOTIFICATION_ACTION
    }

    public enum CyEAncsCtrlPtCharFields
    {
        COMMAND_ID = 0,
        NOTIFICATION_UID = 1,
        APP_IDENTIFIER = 2,
        ATTRIBUTE_IDS = 3,      
        ACTION_ID = 4
    }
}
