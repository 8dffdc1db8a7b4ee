using NorleNo.Extensions.Common;

namespace BLE_v3_10
{
    /// <summary>
    /// Ids of the configuration checks' errors (CyConfigValidation). 0 is CyCustErr.ID_OK, so the
    /// ids start at 1.
    /// </summary>
    public enum ECyConfigErrId
    {
        idCharacteristicValue = 1,
        idDescriptorValue,
        idCircularServiceInclude,
        idEssConfigDescAbsent,
        idEssConfigDescPresent,
        idEssDescPermissionDiff,
        idEssWriteAuxNotSet,
        idFastAdvMin,
        idIncludedTwice,
        idKeypressNotifications,
        idL2capNumChannels,
        idLAdvTimeoutMax,
        idLAdvTimeoutPresence,
        idLinkLayerPrivacy,
        idMaxPayloadSize,
        idMaxWhitelistSize,
        idMinGreaterMax,
        idMpsSize,
        idMpsVsMtuSize,
        idMtuSize,
        idMultipleServiceInstance,
        idNoCcdDescriptor,
        idNoCepDescriptor,
        idNoSccdDescriptor,
        idPacketTooLong,
        idScanRspPacketTooLong,
        idSecondaryServiceNotIncluded,
        idSecurityLevelNA,
        idStrictPairing,
        idTxPowerLevel3dBm
    }

    /// <summary>
    /// Columns of the field table, in the order CyFieldView adds them.
    /// </summary>
    public enum CyEFieldColumn
    {
        FieldName,
        Type,
        Length,
        Value
    }

    /// <summary>
    /// Rows of a read or write permission group, in the order CyCharacteristicViewer adds them.
    /// </summary>
    public enum CyEPermissionGroup
    {
        EncryptionPermission,
        AuthenticationPermission,
        AuthorizationPermission
    }

    /// <summary>
    /// Report Type values of the HID Report Reference descriptor.
    /// </summary>
    public enum CyEHidReportType
    {
        INPUT = 1,
        OUTPUT = 2,
        FEATURE = 3
    }

    /// <summary>
    /// Error ids a field value check returns: both are not OK, an out-of-range value is a warning.
    /// </summary>
    public static class CyResult
    {
        public const int ERROR = CyCustErr.ID_FAIL;
        public const int WARNING = 1;
    }
}
