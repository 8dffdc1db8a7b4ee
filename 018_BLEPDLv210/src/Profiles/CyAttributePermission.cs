/*
 * Holds the access type and per-direction security requirements of a BLE attribute, and turns them
 * into a 16-bit stack permission mask. The access type can be set directly or derived from
 * characteristic property flags through GetAccessByProperties. SynchronizeSecurityPermission
 * overwrites the read and write encryption and authentication fields from a global security mode
 * and level, gated by the auto-sync flags. GetPermissionApiValue reads all of these fields to
 * build the mask, so it reflects the global settings only after synchronization has run. Two
 * static helpers build simpler masks from an access value alone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace BLE_PDL_v2_10.Profiles
{
    /* This class defines permission as stack API flags. */
    [Serializable]
    public class CyAttributePermission :
        ICloneable
    {
        #region Constants

        public const int READ_INDEX = 0;
        public const int WRITE_INDEX = 1;


        /// <summary>
        /// The read flag sits in bit 0 and the write flag is shifted by 8 into bit 8, so READ_WRITE
        /// gives 0x0101 in GetPermissionByAccessPermission.
        /// </summary>
        private const byte PERMISSION_READ_VALUE = 0x01;
        private const byte PERMISSION_WRITE_VALUE = 0x01;
        private const byte PERMISSION_WRITE_OFFSET = 0x08;

        #endregion

        // Permission.
        private CyEAccessPermission m_accessPermission;

        // Read permission security requirements.
        private CyEEncryptionPermission m_encryptionPermissionRead;
        private CyEAuthenticationPermission m_authenticationPermissionRead;
        private CyEAuthorizationPermission m_authorizationPermissionRead;

        // Write permission security requirements.
        private CyEEncryptionPermission m_encryptionPermissionWrite;
        private CyEAuthenticationPermission m_authenticationPermissionWrite;
        private CyEAuthorizationPermission m_authorizationPermissionWrite;

        // Auto-synchronization flags.
        private CyEAutoSyncPermission m_autoSyncRead;
        private CyEAutoSyncPermission m_autoSyncWrite;

        #region Accessors

        /// <summary>
        /// Access permission flag.
        /// </summary>
        [DefaultValue(CyEAccessPermission.READ)]
        public CyEAccessPermission AccessPermission
        {
            get { return m_accessPermission; }
            set { m_accessPermission = value; }
        }

        /// <summary>
        /// Read encryption permission type.
        /// </summary>
        [DefaultValue(CyEEncryptionPermission.NO_ENCRYPTION_REQUIRED)]
        public CyEEncryptionPermission EncryptionPermissionRead
        {
            get { return m_encryptionPermissionRead; }
            set { m_encryptionPermissionRead = value; }
        }

        /// <summary>
        /// Read authentication permission type.
        /// </summary>
        [DefaultValue(CyEAuthenticationPermission.NO_AUTHENTICATION_REQUIRED)]
        public CyEAuthenticationPermission AuthenticationPermissionRead
        {
            get { return m_authenticationPermissionRead; }
            set { m_authenticationPermissionRead = value; }
        }

        /// <summary>
        /// Read authorization permission type.
        /// </summary>
        [DefaultValue(CyEAuthorizationPermission.NO_AUTHORIZATION_REQUIRED)]
        public CyEAuthorizationPermission AuthorizationPermissionRead
        {
            get { return m_authorizationPermissionRead; }
            set { m_authorizationPermissionRead = value; }
        }

        /// <summary>
        /// Write encryption permission type.
        /// </summary>
        [DefaultValue(CyEEncryptionPermission.NO_ENCRYPTION_REQUIRED)]
        public CyEEncryptionPermission EncryptionPermissionWrite
        {
            get { return m_encryptionPermissionWrite; }
            set { m_encryptionPermissionWrite = value; }
        }

        /// <summary>
        /// Write authentication permission type.
        /// </summary>
        [DefaultValue(CyEAuthenticationPermission.NO_AUTHENTICATION_REQUIRED)]
        public CyEAuthenticationPermission AuthenticationPermissionWrite
        {
            get { return m_authenticationPermissionWrite; }
            set { m_authenticationPermissionWrite = value; }
        }

        /// <summary>
        /// Write authorization permission type.
        /// </summary>
        [DefaultValue(CyEAuthorizationPermission.NO_AUTHORIZATION_REQUIRED)]
        public CyEAuthorizationPermission AuthorizationPermissionWrite
        {
            get { return m_authorizationPermissionWrite; }
            set { m_authorizationPermissionWrite = value; }
        }

        /// <summary>
        /// Read synchronization type.
        /// </summary>
        [DefaultValue(CyEAutoSyncPermission.DEFAULT)]
        public CyEAutoSyncPermission AutoSyncRead
        {
            get { return m_autoSyncRead; }
            set { m_autoSyncRead = value; }
        }

        /// <summary>
        /// Write synchronization type.
        /// </summary>
        [DefaultValue(CyEAutoSyncPermission.DEFAULT)]
        public CyEAutoSyncPermission AutoSyncWrite
        {
            get { return m_autoSyncWrite; }
            set { m_autoSyncWrite = value; }
        }

        #endregion

        #region Creation

        /// <summary>
        /// Starts as read-only with no security requirements and both auto-sync flags at DEFAULT,
        /// matching the DefaultValue attributes on the properties.
        /// </summary>
        public CyAttributePermission()
        {
            // Initiliaze with defaults.
            this.AccessPermission = CyEAccessPermission.READ;

            this.EncryptionPermissionRead = CyEEncryptionPermission.NO_ENCRYPTION_REQUIRED;
            this.AuthenticationPermissionRead = CyEAuthenticationPermission.NO_AUTHENTICATION_REQUIRED;
            this.AuthorizationPermissionRead = CyEAuthorizationPermission.NO_AUTHORIZATION_REQUIRED;

            this.EncryptionPermissionWrite = CyEEncryptionPermission.NO_ENCRYPTION_REQUIRED;
            this.AuthenticationPermissionWrite = CyEAuthenticationPermission.NO_AUTHENTICATION_REQUIRED;
            this.AuthorizationPermissionWrite = CyEAuthorizationPermission.NO_AUTHORIZATION_REQUIRED;

            this.AutoSyncRead = CyEAutoSyncPermission.DEFAULT;
            this.AutoSyncWrite = CyEAutoSyncPermission.DEFAULT;
        }

        /// <summary>
        /// Chains to the default constructor so the security fields keep their defaults, then takes
        /// only the access from the properties. For example, a list with READ and
        /// WRITE_WITHOUT_RESPONSE both present gives READ_WRITE.
        /// </summary>
        public CyAttributePermission(List<CyCharacteristicPropertyExt> properties) 
            : this()
        {
            this.AccessPermission = GetAccessByProperties(properties);
        }

        #endregion

        #region Synchronization

        /// <summary>
        /// 16bit permission bit mask: read flags in the low byte, write flags in the high byte.
        /// </summary>
        public ushort GetPermissionApiValue()
        {
            ushort permissionValue =  0x00;
            byte readMask = 0x00;
            byte writeMask = 0x00;

            // NONE returns 0 at once, so the security fields are ignored even if they hold
            // requirements.
            if (this.AccessPermission == CyEAccessPermission.NONE)
            {
                return permissionValue;
            }

            // R component:
            if (this.AccessPermission == CyEAccessPermission.READ ||
                this.AccessPermission == CyEAccessPermission.READ_WRITE)
            {
                // Bit 0 marks read as permitted. The three read security values are then cast to
                // bytes and ORed into the same byte, so each one acts as a bit flag in the low
                // half of the mask.
                readMask = 0x01;
                readMask |= (byte)((byte)this.EncryptionPermissionRead | 
                    (byte)this.AuthenticationPermissionRead | 
                    (byte)this.AuthorizationPermissionRead); 
            }

            // W component:
            if (this.AccessPermission == CyEAccessPermission.WRITE ||
                this.AccessPermission == CyEAccessPermission.READ_WRITE)
            {
                // Built the same way as the read byte but from the write security fields, and it
                // stays 0 when access is READ only.
                writeMask = 0x01;
                writeMask |= (byte)((byte)this.EncryptionPermissionWrite | 
                    (byte)this.AuthenticationPermissionWrite | 
                    (byte)this.AuthorizationPermissionWrite);
            }

            // The write byte moves into the high byte. For example, READ alone with readMask 0x01
            // gives 0x0001, and READ_WRITE with both masks at 0x01 gives 0x0101.
            permissionValue = (ushort)(readMask | (writeMask << 8));

            return permissionValue;
        }

        /// <summary>
        /// 16bit permission bit mask.
        /// </summary>
        public static ushort GetPermissionByAccessPermission(CyEAccessPermission accessPermisison)
        {
            // Unlike GetPermissionApiValue, this ignores all security fields and returns only the
            // bare access bits. NONE or any other value gives 0.
            ushort permissionValue = 0x00;

            // 0x0000 - No access
            // 0x0001 - Read
            // 0x0100 - Write

            if (accessPermisison == CyEAccessPermission.READ ||
                accessPermisison == CyEAccessPermission.READ_WRITE)
            {
                permissionValue = PERMISSION_READ_VALUE;
            }
            if (accessPermisison == CyEAccessPermission.WRITE ||
                accessPermisison == CyEAccessPermission.READ_WRITE)
            {
                permissionValue |= (ushort)(PERMISSION_WRITE_VALUE << PERMISSION_WRITE_OFFSET);
            }
            return permissionValue;
        }

        /// <summary>
        /// Equals GetPermissionByAccessPermission(READ), that is 0x0001.
        /// </summary>
        public static ushort GetDefaultPermissionValue()
        {
            return PERMISSION_READ_VALUE;
        }

        /// <summary>
        /// Every entry is scanned and a flag counts only when Present is true, so duplicates change
        /// nothing. An empty list yields NONE, and a null list throws on Count.
        /// </summary>
        public static CyEAccessPermission GetAccessByProperties(List<CyCharacteristicPropertyExt> properties)
        {
            CyEAccessPermission access = CyEAccessPermission.NONE;
            bool isRead = false;
            bool isWrite = false;
            for (int i = 0; i < properties.Count; i++)
            {
                // Check for READ.
                if (properties[i].PropertyType == CyECharacteristicProperties.READ &&
                    properties[i].Present == true)
                {
                    isRead = true;
                    // A READ entry cannot also match a write type, so the write test is skipped
                    // for it.
                    continue;
                }
                
                // Check for WRITE.
                if (properties[i].PropertyType == CyECharacteristicProperties.WRITE ||
                    properties[i].PropertyType == CyECharacteristicProperties.WRITE_WITHOUT_RESPONSE ||
                    properties[i].PropertyType == CyECharacteristicProperties.RELIABLE_WRITE ||
                    properties[i].PropertyType == CyECharacteristicProperties.AUTHENTICATED_SIGNED_WRITES ||
                    properties[i].PropertyType == CyECharacteristicProperties.WRITABLE_AUXILIARIES)
                {
                    if (properties[i].Present == true)
                    {
                        isWrite = true;
                    }
                }
            }

            // Combine individual permission flags.
            if (isRead && isWrite)
            {
                access = CyEAccessPermission.READ_WRITE;
            }
            else if (isRead)
            {
                access = CyEAccessPermission.READ;
            }
            else if (isWrite)
            {
                access = CyEAccessPermission.WRITE;
            }

            return access;
        }

        /// <summary>
        /// The syncRead argument matters only when AutoSyncRead is DEFAULT. ENABLE syncs the read
        /// side regardless of it. The authorization fields are never changed here.
        /// </summary>
        public void SynchronizeSecurityPermission(CyESecurityMode securityMode, CyESecurityLevel securityLevel, Boolean syncRead)
        {
            // Get from global.
            CyEEncryptionPermission basicPermission = (securityMode == CyESecurityMode.SECURITY_MODE_1) ? 
                CyEEncryptionPermission.ENCRYPTION_REQUIRED : CyEEncryptionPermission.NO_ENCRYPTION_REQUIRED;
            CyEEncryptionPermission encryptionPermission = CyEEncryptionPermission.NO_ENCRYPTION_REQUIRED; ;
            CyEAuthenticationPermission authenticationPermission = CyEAuthenticationPermission.NO_AUTHENTICATION_REQUIRED; ;

            // A level not listed keeps the starting values of no encryption and no authentication.
            // For example, mode 1 with AUTHENTICATED gives ENCRYPTION_REQUIRED plus
            // AUTHENTICATION_REQUIRED, while mode 2 with SECURE_CONNECTIONS gives
            // NO_ENCRYPTION_REQUIRED plus SECURE_AUTHENTICATION_REQUIRED.
            switch (securityLevel)
            {
                case CyESecurityLevel.NO_SECURITY:
                    encryptionPermission = CyEEncryptionPermission.NO_ENCRYPTION_REQUIRED;
                    authenticationPermission = CyEAuthenticationPermission.NO_AUTHENTICATION_REQUIRED;
                    break;
                case CyESecurityLevel.UNAUTHENTICATED:
                    encryptionPermission = basicPermission;
                    authenticationPermission = CyEAuthenticationPermission.NO_AUTHENTICATION_REQUIRED;
                    break;
                case CyESecurityLevel.AUTHENTICATED:
                    encryptionPermission = basicPermission;
                    authenticationPermission = CyEAuthenticationPermission.AUTHENTICATION_REQUIRED;
                    break;
                case CyESecurityLevel.SECURE_CONNECTIONS:
                    encryptionPermission = basicPermission;
                    authenticationPermission = CyEAuthenticationPermission.SECURE_AUTHENTICATION_REQUIRED;
                    break;
            }

            if ((this.AutoSyncRead == CyEAutoSyncPermission.DEFAULT && syncRead == true)
                || (this.AutoSyncRead == CyEAutoSyncPermission.ENABLE))
            {
                this.EncryptionPermissionRead = encryptionPermission;
                this.AuthenticationPermissionRead = authenticationPermission;
            }
            // The write side syncs for both DEFAULT and ENABLE, unlike the read side. Only another
            // AutoSyncWrite value keeps the write fields from being overwritten.
            if (this.GetAutoSyncWriteValue())
            {
                this.EncryptionPermissionWrite = encryptionPermission;
                this.AuthenticationPermissionWrite = authenticationPermission;
            }
        }


        /// <summary>
        /// DEFAULT counts as enabled only for an attribute that is neither a GATT characteristic
        /// nor a descriptor. ENABLE is always on, and any other value is always off.
        /// </summary>
        public Boolean GetAutoSyncReadValue(Boolean isGattChar, Boolean isDescriptor)
        {
            return ((this.AutoSyncRead == CyEAutoSyncPermission.DEFAULT) && (isGattChar == false) && (isDescriptor == false)) 
                || (this.AutoSyncRead == CyEAutoSyncPermission.ENABLE);
        }

        public Boolean GetAutoSyncWriteValue()
        {
            return ((this.AutoSyncWrite == CyEAutoSyncPermission.DEFAULT) || (this.AutoSyncWrite == CyEAutoSyncPermission.ENABLE));
        }
        #endregion

        #region ICloneable

        /// <summary>
        /// This is a shallow copy made with MemberwiseClone. Every field is a permission enum held
        /// by value, so editing the copy does not affect the source.
        /// </summary>
        public object Clone()
        {
            return this.MemberwiseClone();
        }

        #endregion
    }
}
