namespace BLE_v3_64.Profiles
{
    /// <summary>
    /// Error ids of the configuration checks (CyConfigValidation). The editors single out some by
    /// number: 16 marks both advertising timeouts, 17 and 19 the fast timeout, 18 the reduced one.
    /// </summary>
    public enum ErrorId
    {
        ERROR_ID_ADVERTISEMENT_TOO_LONG = 1,
        ERROR_ID_SCAN_RESPONSE_TOO_LONG,
        ERROR_ID_ADVERTISEMENT_ADTYPE,
        ERROR_ID_SERVICE_UUID_EQUAL,
        ERROR_ID_SERVICE_INCLUDE_LOOP,
        ERROR_ID_SECONDARY_SERVICE_INCLUDE,
        ERROR_ID_DESCRIPTOR_VALUE_ERROR,
        ERROR_ID_COID_VALUE_ERROR,
        ERROR_ID_NO_CCD_DESCRIPTOR,
        ERROR_ID_NO_SCC_DESCRIPTOR,
        ERROR_ID_NO_EXTENDED_PROPERTIES_DESCRIPTOR,
        ERROR_ID_SECURITY_LEVEL_NA,
        ERROR_ID_SECURITY_WHITELIST_SIZE,
        ERROR_ID_GAP_MIN_GREATER_MAX,
        ERROR_ID_GAP_ADV_TIMEOUT_MAX,
        ERROR_ID_GAP_ADV_TIMEOUT_MAX_LIMITED = 16,
        ERROR_ID_GAP_LIMITED_ADV_TIMEOUT_PRESENCE = 17,
        ERROR_ID_GAP_LIMITED_ADV_TIMEOUT_PRESENCE_2 = 18,
        ERROR_ID_GAP_GENERAL_ADV_TIMEOUT_PRESENCE = 19,
        ERROR_ID_KEYPRESS_NOTIFICATIONS,
        ERROR_ID_LINK_LAYER_PRIVACY,
        ERROR_ID_MAX_PAYLOAD_SIZE_4_2,
        ERROR_ID_TX_POWER_LEVEL_3,
        ERROR_ID_L2CAP_MTU_ERROR,
        ERROR_ID_L2CAP_MPS_ERROR,
        ERROR_ID_L2CAP_MPS_VS_MTU_ERROR,
        ERROR_ID_L2CAP_NUM_OF_CHANNELS_ZERO,
        ERROR_ID_ES_NO_CONFIG_DESCRIPTOR,
        ERROR_ID_ES_UNUSED_CONFIG_DESCRIPTOR,
        ERROR_ID_ES_DESC_PERMISSION_DIFF,
        ERROR_ID_ES_USER_DESC_WRITABLE,
        ERROR_ID_AIO_DIGITAL_CHAR_LENGTH_ERROR,
        ERROR_ID_AIO_AGGREGATE_CHAR_LENGTH_ERROR,
        ERROR_ID_CPS_FORCE_OR_TORQUE_MEASUREMENT_CONFLICT,
    }

    /// <summary>Report Type field of the HID Report Reference descriptor.</summary>
    public enum CyEHidReportType
    {
        RESERVED = 0,
        INPUT = 1,
        OUTPUT = 2,
        FEATURE = 3
    }

    /// <summary>Condition field of the AIOS Value Trigger Setting descriptor.</summary>
    public enum CyEAiosValueTrigger
    {
        VALUE_CHANGED = 0,
        OUTS_OF_REFERENCE_RANGE = 1,
        VALUE_CHANGED_MORE_THAN = 3,
        FIXED_TIME_INTERVAL = 4,
        WITHIN_LOWER_TO_UPPER_BOUNDS = 5,
        OUTS_LOWER_TO_UPPER_BOUNDS = 6,
    }

    /// <summary>Condition field of the AIOS Time Trigger Setting descriptor.</summary>
    public enum CyEAiosTimeTrigger
    {
        NO_TIME_TRIGGER = 0,
        FIXED_TIME_INTERVAL = 1,
        EXPLICIT_TIME_INTERVAL = 2,
        ALWAYS = 3,
    }

    public enum CyEAiosValueTriggerDescFields
    {
        Condition,
        Value,
        Interval,
        Bounds
    }

    public enum CyEAiosTimeTriggerDescFields
    {
        Condition,
        Interval,
        Time
    }

    public enum CyEAiosAggregateCharFields
    {
        NumOfDigitals,
        NumOfAnalogs
    }
}

namespace BLE_v3_64.Controls
{
    /// <summary>Columns of the characteristic viewer's field table (CyFieldView.COL_*_INDEX).</summary>
    public enum CyEFieldColumn
    {
        FieldName = CyFieldView.COL_NAME_INDEX,
        Type = CyFieldView.COL_TYPE_INDEX,
        Length = CyFieldView.COL_LENGTH_INDEX,
        Value = CyFieldView.COL_VALUE_INDEX
    }

    /// <summary>Rows under each read or write permission row, in the order they are added.</summary>
    public enum CyEPermissionGroup
    {
        EncryptionPermission,
        AuthenticationPermission,
        AuthorizationPermission
    }
}
