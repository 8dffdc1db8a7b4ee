/*
 * Checks a BLE configuration and returns the list of problems found, each as a CyCustErr that
 * usually carries a numeric code and a formatted message. ValidateAll is the entry point. In HCI
 * mode it checks only the baud rate and controller core. Otherwise it runs profile checks
 * (connectable roles only), then GAP, advertising, scanning, security and CPU-core checks.
 * Single-result validators return CyCustErr.OK when nothing is wrong, and list validators may also
 * add OK entries, so ValidateAll strips every entry equal to CyCustErr.OK before returning. The
 * helpers are public and static, keep no state, and can be called on their own in any order.
 */
namespace BLE_PDL_v2_10.Profiles
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using BLE_PDL_v2_10.Controls;
    using NorleNo.Extensions.Common;

    public class CyConfigValidation
    {
        #region ValidateAll
        /// <summary>
        /// Collects every error for the whole configuration; an empty returned list means no
        /// problem was found. Checks that return a single CyCustErr are added unconditionally, so
        /// OK results are mixed in until the final cleanup loop removes them.
        /// </summary>
        public static List<CyCustErr> ValidateAll(CyParameters parameters)
        {
            BelmeRixConfiguration bleConfiguration = parameters.BleConfiguration;

            List<CyCustErr> errorList = new List<CyCustErr>();

            // HCI mode replaces every profile, GAP and security check with just the two HCI
            // checks; none of the checks in the else branch run.
            if (bleConfiguration.OperationMode == CyEOperationMode.HCI)
            {
                errorList.Add(ValidateBaudRate(parameters.BleConfiguration));
                errorList.Add(ValidateHciCpuCore(parameters.BleConfiguration, parameters.IsSingleCore));
            }
            else
            {
                // Profile, connection-count and L2CAP checks only apply when a connectable GAP
                // role is set; advertising, scanning and security checks below run whatever the
                // role.
                if (bleConfiguration.GapConfiguration.IsGapRoleConnectable)
                {
                    errorList.Add(ValidateConnectionCount(bleConfiguration));
                    errorList.Add(ValidateClientInstCount(bleConfiguration));

                    errorList.AddRange(ValidateSupportedServices(bleConfiguration.Profile));
                    errorList.AddRange(ValidateMultipleServiceInstance(bleConfiguration.Profile));
                    errorList.Add(ValidateCircularServiceInclude(bleConfiguration.Profile));
                    errorList.AddRange(ValidateSecondaryServiceInclude(bleConfiguration.Profile));
                    errorList.AddRange(ValidateCharacteristicFields(bleConfiguration.Profile));
                    errorList.AddRange(ValidateCcdDescriptorPresence(bleConfiguration.Profile));
                    errorList.AddRange(ValidateServiceSpecificConfig(bleConfiguration.Profile, bleConfiguration.GapConfiguration));
                    errorList.AddRange(ValidateCustomClientMultServiceInstance(bleConfiguration.Profile));
                    errorList.AddRange(ValidateL2capConfiguration(bleConfiguration));
                }

                errorList.Add(ValidateGapRole(parameters.BleConfiguration));
                errorList.AddRange(ValidateGapGeneralConfiguration(bleConfiguration));

                // Each peripheral/broadcaster entry is validated separately, so the same error
                // code can appear once per entry.
                for (int i = 0; i < bleConfiguration.GapConfiguration.MixedPeripheralBroadcasterConfigList.Count; i++)
                {
                    CyPeripheralConfiguration peripheralConfig = bleConfiguration.GapConfiguration.MixedPeripheralBroadcasterConfigList[i];
                    errorList.AddRange(ValidatePeripheralConfiguration(peripheralConfig));
                    errorList.AddRange(ValidateAdvPacketLength(peripheralConfig));
                    errorList.AddRange(ValidateAdTypeDoubleInclude(peripheralConfig));
                }

                for (int i = 0; i < bleConfiguration.GapConfiguration.CentralConfigList.Count; i++)
                {
                    errorList.AddRange(ValidateCentralConfiguration(bleConfiguration.GapConfiguration.CentralConfigList[i]));
                }

                errorList.AddRange(ValidateSecurityConfiguration(bleConfiguration));
                errorList.Add(ValidateCpuCore(parameters.BleConfiguration, parameters.IsSingleCore));
            }

            // Removes OK placeholders in place; the i-- after RemoveAt makes the next pass revisit
            // the same index, which now holds the following item. Example: [OK, OK, E] → remove at
            // 0, i back to -1 then 0, remove again, then E stays at index 0.
            for (int i = 0; i < errorList.Count; i++)
            {
                if (errorList[i] == CyCustErr.OK)
                {
                    errorList.RemoveAt(i--);
                }
            }

            return errorList;
        }
        #endregion


        #region Peripheral validation


        //3.2.3.3 AD Type included only once
        //ErrorCode = 25;
        public static List<CyCustErr> ValidateAdTypeDoubleInclude(CyPeripheralConfiguration peripheralConfig)
        {
            // Reports code 25 for each pair of items, one in the advertisement packet and one in
            // the scan response, that share an AD type from the includedOnce table. Types outside
            // that table may appear in both packets, and repeats within one packet are not
            // checked.
            List<CyCustErr> errorList = new List<CyCustErr>();

            CyAdvertisementPacket advertisementPacket = peripheralConfig.AdvertisementPacket;
            CyAdvertisementPacket scanResponsePacket = peripheralConfig.ScanResponsePacket;

            //3.2.3.3 AD Type cannot be included twice
            //fail code = 25
            byte[] includedOnce = { 0x19, 0x17, 0x18 };

            // Every advertisement item is compared with every scan response item, so a listed type
            // present once in advertising and twice in the scan response produces two code-25
            // errors.
            for (var i = 0; i < advertisementPacket.Items.Count; i++)
            {
                for (var j = 0; j < scanResponsePacket.Items.Count; j++)
                {
                    if (advertisementPacket.Items[i].ADType == scanResponsePacket.Items[j].ADType)
                    {
                        for (var k = 0; k < includedOnce.Length; k++)
                        {
                            if (advertisementPacket.Items[i].ADType == includedOnce[k])
                            {
                                errorList.Add(new CyCustErr(25, string.Format(ResourceGen.ErrorMsgAdTypeIncludedTwice, CyUtils.HexByteStr(advertisementPacket.Items[i].ADType))));
                            }
                        }
                    }
                }
            }

            return errorList;
        }

        //3.2.3.1 Packet Length
        //ErrorCode = 22 and 23
        public static List<CyCustErr> ValidateAdvPacketLength(CyPeripheralConfiguration peripheralConfig)
        {
            // Serializes each packet with GetPacketAsByteList and flags any that exceeds 31 bytes:
            // code 22 for the advertisement packet and code 23 for the scan response. A packet of
            // exactly 31 bytes passes.
            List<CyCustErr> errorList = new List<CyCustErr>();

            CyAdvertisementPacket advertisementPacket = peripheralConfig.AdvertisementPacket;
            CyAdvertisementPacket scanResponsePacket = peripheralConfig.ScanResponsePacket;

            if (advertisementPacket.GetPacketAsByteList().Count > 31)
            {
                errorList.Add(new CyCustErr(22, string.Format(ResourceGen.ErrorMsgPacketTooLong, ResourceGen.AdvertisementPacketTitle)));
            }

            if (scanResponsePacket.GetPacketAsByteList().Count > 31)
            {
                errorList.Add(new CyCustErr(23, string.Format(ResourceGen.ErrorMsgPacketTooLong, ResourceGen.ScanResponsePacketTitle)));
            }

            return errorList;
        }
        #endregion

        #region Connection Count validation

        //3.2.2 Connections Count
        //ErrorCode = 14
        public static CyCustErr ValidateConnectionCount(BelmeRixConfiguration bleConfig)
        {
            // Accepts connection counts from 1 to 4 inclusive; 0 or 5 gives code 14, and the
            // message is formatted with the actual value and both bounds.
            CyCustErr errorCode = CyCustErr.OK;

            if (bleConfig.ConnectionCount < 1 || bleConfig.ConnectionCount > 4)
            {
                errorCode = new CyCustErr(14, string.Format(ResourceGen.ErrorMsgConnectionCount, bleConfig.ConnectionCount, 1, 4));
            }

            return errorCode;
        }

        //3.2.3.2 Client Instances
        //ErrorCode = 13;
        public static CyCustErr ValidateClientInstCount(BelmeRixConfiguration bleConfig)
        {
            // The number of client instances in the profile may not exceed the connection count.
            // Example: ConnectionCount 2 with ClientInstCount 3 gives code 13; equal values pass.
            CyCustErr errorCode = CyCustErr.OK;
            
            if (bleConfig.ConnectionCount < bleConfig.Profile.ClientInstCount)
            {
                errorCode = new CyCustErr(13, string.Format(ResourceGen.ErrorClientInst, 1, bleConfig.ConnectionCount));
            }
            return errorCode;
        }
        #endregion

        #region Profile validation

        //3.2.10.1 Services Include
        //ErrorCode = 5;
        public static CyCustErr ValidateCircularServiceInclude(CyProfileExt profile)
        {
            // Delegates the loop detection to the profile and discards the returned error's
            // details, replacing any non-OK result with code 5 and a fixed message.
            CyCustErr errorCode = CyCustErr.OK;

            CyCustErr err = profile.VerifyCircularServiceIncludeAll();
            if (err.IsNotOK)
            {
                errorCode = new CyCustErr(5, ResourceGen.ServiceIncludeLoopError);
            }

            return errorCode;
        }

        //3.2.10.1 Secondary service(s) be included by another primary service
        //ErrorCode = 7;
        public static List<CyCustErr> ValidateSecondaryServiceInclude(CyProfileExt profile)
        {
            // Every secondary service in the server tree must be listed by ID in some server
            // service's IncludedServices; each unmatched one yields its own code 7 error. Services
            // whose IncludedServices is null are simply skipped as includers.
            List<CyCustErr> errorList = new List<CyCustErr>();

            List<CyProfileTreeItem> allServices = profile.GetAllServices(CyEGattRole.SERVER);
            
            for (int i = 0; i < allServices.Count; i++)
            {
                CyServiceExt service = (CyServiceExt)allServices[i];
                
                if (service.Declaration == CyEServiceDeclaration.Secondary)
                {
                    bool found = false;
                    // Stops searching at the first service that includes this secondary one;
                    // finding one is enough.
                    for (int j = 0; j < allServices.Count; j++)
                    {
                        CyServiceExt includedByService = (CyServiceExt)allServices[j];
                        {
                            if (includedByService.IncludedServices != null && includedByService.IncludedServices.Contains(service.ID))
                            {
                                found = true;
                                break;
                            }
                        }
                    }
                    if (!found)
                    {
                        errorList.Add(new CyCustErr(7, string.Format(ResourceGen.ErrorMsgSecondaryServiceNotIncluded, service.DisplayName)));
                    }
                }
            }

            return errorList;
        }


        //3.2.10.1 Service(s) appear multiple times in the GATT Database
        //ErrorCode = 6;
        public static List<CyCustErr> ValidateMultipleServiceInstance(CyProfileExt profile)
        {
            // Compares every unordered pair of server services by UUID. A repeated UUID is allowed
            // only when it appears in the multi-instance list from CyProfileData, and pairs where
            // either side is a custom service are never reported.
            List<CyCustErr> errorList = new List<CyCustErr>();

            List<CyProfileTreeItem> allServices = profile.GetAllServices(CyEGattRole.SERVER);
            List<string> multInstServices = CyProfileData.GetMultInstServicesUuid();
            
            for (int i = 0; i < allServices.Count; i++)
            {
                // Starting at i + 1 visits each pair once, so (A, B) and (B, A) are not both
                // reported.
                for (int j = i + 1; j < allServices.Count; j++)
                {
                    if (CyUtils.UuidEqual(allServices[i].UUID, allServices[j].UUID) 
                        && allServices[i].StringID != "org.bluetooth.service.custom" 
                        && allServices[j].StringID != "org.bluetooth.service.custom")
                    {
                        bool isSupported = false;
                        
                        for (int k = 0; k < multInstServices.Count; k++)
                        {
                            if (CyUtils.UuidEqual(multInstServices[k], allServices[i].UUID))
                            {
                                isSupported = true;
                                break;
                            }
                        }
                        
                        if (!isSupported)
                        {
                            errorList.Add(new CyCustErr(6, string.Format(ResourceGen.ErrorMsgMultServiceInstance, allServices[i].DisplayName, allServices[j].DisplayName)));
                            // Stops scanning partners for service i after its first reported
                            // duplicate. Example: three copies of an unsupported service give two
                            // errors, for (0,1) and (1,2), not three.
                            break;
                        }
                    }
                }
            }

            return errorList;
        }

        //3.2.8 Validate multiple instance of custom client
        public static List<CyCustErr> ValidateCustomClientMultServiceInstance(CyProfileExt profile)
        {
            // Checks custom client services that share a UUID but whose children differ, and also
            // repeated characteristics inside one service. No numeric code is given here; the
            // message and the two display names are passed to the CyCustErr constructor.
            List<CyCustErr> errorList = new List<CyCustErr>();

            List<CyProfileTreeItem> allClientServices = profile.GetAllServices(CyEGattRole.CLIENT);

            //Leave only custom client
            for (var i = allClientServices.Count - 1; i >= 0; i--)
            {
                if (allClientServices[i].StringID != "org.bluetooth.service.custom")
                {
                    allClientServices.RemoveAt(i);
                }
            }

            if (allClientServices.Count > 0)
            {
                //3.2.8.5 error: Custom client serives with the same UUID, but have different sub-structure
                var diffNodeList = FindDiffBetweenNodes(allClientServices);
                // FindDiffBetweenNodes returns a flat list of pairs, so entries 2i and 2i+1 belong
                // together. The message is chosen from the type of the pair's first item:
                // characteristic pairs get the characteristic message, anything else the service
                // message.
                for (int i = 0; i < diffNodeList.Count / 2; i++)
                {
                    string error = CyProfileData.GetBleObjectType(diffNodeList[i*2].StringID) == CyEBleOblectType.CHARACTERISTIC 
                        ? ResourceGen.ErrorCustomClientCharDiff 
                        : ResourceGen.ErrorCustomClientServiceDiff;
                    errorList.Add(new CyCustErr(error, diffNodeList[i * 2].DisplayName, diffNodeList[i * 2 + 1].DisplayName));
                }
            }
            return errorList;
        }

        /// <summary>
        /// 3.2.8.5 error: Custom client serives with the same UUID, but have different sub-structure
        /// </summary>
        private static List<CyProfileTreeItem> FindDiffBetweenNodes(List<CyProfileTreeItem> nodes)
        {
            // Returns conflicting items as consecutive pairs. The first pass compares every two
            // top-level nodes with equal UUIDs. If their child UUID sets differ, or if any two
            // same-UUID children have different grandchild sets, the pair of top-level nodes is
            // added. The second pass looks inside each node for two children sharing a UUID but
            // with different child sets, and adds those children.
            List<CyProfileTreeItem> foundedDiff = new List<CyProfileTreeItem>();
        
            for (var k = 0; k < nodes.Count - 1; k++)
            {
                for (var l = k + 1; l < nodes.Count; l++)
                {
                    if (CyUtils.UuidEqual(nodes[k].UUID, nodes[l].UUID))
                    {
                        var node1 = nodes[k];
                        var node2 = nodes[l];

                        bool result = TwoNodeUuidListsEqual(node1, node2);

                        // Child UUID sets are equal, so the comparison goes one level down and
                        // matches children of the two nodes by UUID.
                        if (result)
                        {
                            for (var k2 = 0; k2 < node1.Nodes.Count; k2++)
                            {
                                for (var l2 = 0; l2 < node2.Nodes.Count; l2++)
                                {
                                    var node1_2 = node1.Nodes[k2];
                                    var node2_2 = node2.Nodes[l2];

                                    if (CyUtils.UuidEqual(node1_2.UUID, node2_2.UUID))
                                    {
                                        result = TwoNodeUuidListsEqual(node1_2, node2_2);

                                        // One differing grandchild set is enough; the pair is
                                        // recorded once and both loops are left through this break
                                        // and the one after the inner loop.
                                        if (!result)
                                        {
                                            foundedDiff.Add(node1);
                                            foundedDiff.Add(node2);
                                            break;
                                        }
                                    }
                                }
                                if (!result)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // Different child UUID sets at the top level are recorded directly
                            // without looking deeper.
                            foundedDiff.Add(node1);
                            foundedDiff.Add(node2);
                        }
                    }
                }
            }

            for (var k = 0; k < nodes.Count; k++)
            {
                var node1 = nodes[k];
                // Compares each pair of children inside the same node. On the first mismatch for
                // child l, the inner loop stops, but the scan continues with the next l.
                for (var l = 0; l < node1.Nodes.Count - 1; l++)
                {
                    for (var k2 = l + 1; k2 < node1.Nodes.Count; k2++)
                    {
                        var node1_2 = node1.Nodes[l];
                        var node2_2 = node1.Nodes[k2];

                        if (CyUtils.UuidEqual(node1_2.UUID, node2_2.UUID))
                        {
                            bool result = TwoNodeUuidListsEqual(node1_2, node2_2);

                            if (!result)
                            {
                                foundedDiff.Add(node1_2);
                                foundedDiff.Add(node2_2);
                                break;
                            }
                        }
                    }
                }
            }

            return foundedDiff;
        }

        /// <summary>
        /// Treats each node's child UUIDs as a multiset and reports whether both hold the same
        /// UUIDs with the same counts, in any order. Matching uses CyUtils.UuidEqual, not string
        /// equality. Example: [A, A] against [A, B]: the last A removes the A from list 2, leaving
        /// [B]; the first A finds no match; list 1 empties but [B] is left, so the result is false.
        /// </summary>
        private static bool TwoNodeUuidListsEqual(CyProfileTreeItem node1, CyProfileTreeItem node2)
        {
            bool result = true;
            List<string> nodeUuidList1 = new List<string>();
            List<string> nodeUuidList2 = new List<string>();

            for (var i = 0; i < node1.Nodes.Count; i++)
            {
                nodeUuidList1.Add(node1.Nodes[i].UUID);
            }

            for (var i = 0; i < node2.Nodes.Count; i++)
            {
                nodeUuidList2.Add(node2.Nodes[i].UUID);
            }

            // Walks list 1 from the end so RemoveAt(i) never disturbs indexes still to be visited.
            // Each matched UUID is removed from list 2 so it cannot match twice.
            for (var i = nodeUuidList1.Count - 1; i >= 0; i--)
            {
                // Both lists shrink by one per match, so differing counts here mean that an
                // earlier UUID found no partner, or that the lengths differed from the start.
                if (nodeUuidList1.Count != nodeUuidList2.Count)
                {
                    result = false;
                    break;
                }

                for (var j = 0; j < nodeUuidList2.Count; j++)
                {
                    if (CyUtils.UuidEqual(nodeUuidList1[i], nodeUuidList2[j]))
                    {
                        nodeUuidList2.RemoveAt(j);
                        break;
                    }
                }

                nodeUuidList1.RemoveAt(i);
            }

            // Catches a mismatch on the last item, or the case where list 1 was empty but list 2
            // was not.
            if (nodeUuidList1.Count != nodeUuidList2.Count)
            {
                result = false;
            }

            return result;
        }

        
        //Supported services
        //ErrorCode = 12
        public static List<CyCustErr> ValidateSupportedServices(CyProfileExt profile)
        {
            // Every service in the profile, with no GATT role filter, must have a StringID known
            // to CyProfileData's service list; each unknown one gives code 12 with its Name.
            List<CyCustErr> errorList = new List<CyCustErr>();

            List<CyProfileTreeItem> allServices = profile.GetAllServices();
            Dictionary<string, string> allServicesId = CyProfileData.GetBleObjectsIDList(CyEBleOblectType.SERVICE);

            for (int i = 0; i < allServices.Count; i++)
            {
                if (!allServicesId.ContainsKey(allServices[i].StringID))
                {
                    errorList.Add(new CyCustErr(12, string.Format(ResourceGen.ErrorServiceNotSupported, allServices[i].Name)));
                }
            }

            return errorList;
        }

        //Characteristic and descriptor field values
        //ErrorCode = 3 and 4;
        public static List<CyCustErr> ValidateCharacteristicFields(CyProfileExt profile)
        {
            List<CyCustErr> errorList = new List<CyCustErr>();

            // Each characteristic whose ValidateFields returns any problem gives one code 3 error,
            // however many fields failed. Each of its child descriptors is checked the same way
            // and gives code 4.
            List<CyProfileTreeItem> allCharacteristics = profile.GetAllExternalCharacteristics(string.Empty);

            for (int i = 0; i < allCharacteristics.Count; i++)
            {
                CyCharacteristicExt characteristic = (CyCharacteristicExt)allCharacteristics[i];

                if (characteristic.ValidateFields().Count > 0)
                {
                    errorList.Add(new CyCustErr(3, string.Format(ResourceGen.ErrorCharacteristicValue, characteristic.DisplayName)));
                }

                for (var j = 0; j < characteristic.Nodes.Count; j++)
                {
                    // Assumes every child of a characteristic is a descriptor; any other node type
                    // makes the cast throw InvalidCastException.
                    CyDescriptorExt descriptor = (CyDescriptorExt)characteristic.Nodes[j];

                    if (descriptor.ValidateFields().Count > 0)
                    {
                        errorList.Add(new CyCustErr(4, string.Format(ResourceGen.ErrorDescriptorValue, descriptor.DisplayName)));
                    }
                }
            }

            return errorList;
        }
        #endregion

        #region GapConfiguration validation

        //GAP configuration
        //ErrorCode = 33
        public static CyCustErr ValidateGapRole(BelmeRixConfiguration bleConfig)
        {
            // An empty GapRoles list gives code 33. Otherwise, having both peripheral and central
            // roles with only one connection gives code 34. Only the first matching case is
            // reported.
            CyCustErr errorCode = CyCustErr.OK;

            if (bleConfig.GapConfiguration.GapRoles.Count == 0)
            {
                errorCode = new CyCustErr(33, ResourceGen.ErrorGapRoleNotDefined);
            }
            else if (bleConfig.ConnectionCount == 1 && bleConfig.GapConfiguration.IsGapRolePeripheral && bleConfig.GapConfiguration.IsGapRoleCentral)
            {
                errorCode = new CyCustErr(34, ResourceGen.ErrorGapPeripheralCentralOneConn);
            }

            return errorCode;
        }

        public static List<CyCustErr> ValidateGapGeneralConfiguration(BelmeRixConfiguration bleConfig)
        {
            // Checks the advertising/scan and connection TX power levels with the same rule. Both
            // results go into the list even when OK, relying on ValidateAll to remove them.
            return new List<CyCustErr>()
            {
                ValidateTxPowerLevel(bleConfig, bleConfig.GapConfiguration.TxPowerLevelAdvScan),
                ValidateTxPowerLevel(bleConfig, bleConfig.GapConfiguration.TxPowerLevelConnection)
            };
        }

        //3.2.4.6 Tx Power Level
        //ErrorCode = 32
        public static CyCustErr ValidateTxPowerLevel(BelmeRixConfiguration bleConfig, sbyte txPowerValue)
        {
            // Non-connectable roles skip this check entirely. Otherwise the value must be one of
            // CyProfileData.TX_POWER_LEVEL_VALUES, or code 32 is returned with the offending value
            // in the message.
            CyCustErr errorCode = CyCustErr.OK;

            if (bleConfig.GapConfiguration.IsGapRoleNonconnectable)
            {
                return errorCode;
            }

            if (!CyProfileData.TX_POWER_LEVEL_VALUES.Contains(txPowerValue))
            {
                errorCode = new CyCustErr(32, string.Format(ResourceGen.ErrorTxPowerLevelNotExists, txPowerValue));
            }

            return errorCode;
        }

        //Peripheral configuration

        //3.2.4.2 Invalid Advertising Interval
        //ErrorCode = 15;
        public static List<CyCustErr> ValidatePeripheralConfiguration(CyPeripheralConfiguration peripheralConfig)
        {
            // Checks both advertising interval ranges: the fast one always, the reduced one only
            // when reduced advertising is enabled. Both failures use code 15 with the same
            // message, and both timeout checks append their results even when OK.
            List<CyCustErr> errorList = new List<CyCustErr>();

            CyAdvertisementConfiguration advConfig = peripheralConfig.AdvertisementConfig;

            if (advConfig.AdvFastScanIntervalApi.Minimum > advConfig.AdvFastScanIntervalApi.Maximum)
            {
                errorList.Add(new CyCustErr(15, string.Format(ResourceGen.ErrorMinGreaterMaxFormat, "Advertising")));
            }

            if (advConfig.EnableReducedAdvertising)
            {
                if (advConfig.AdvReducedScanIntervalApi.Minimum > advConfig.AdvReducedScanIntervalApi.Maximum)
                {
                    errorList.Add(new CyCustErr(15, string.Format(ResourceGen.ErrorMinGreaterMaxFormat, "Advertising")));
                }
            }

            //Validate timeout max
            errorList.Add(ValidateAdvTimeoutMax(advConfig, advConfig.AdvFastTimeout, advConfig.AdvReducedTimeout));

            //3.2.4.2 Invalid advertising timeout
            //fail code = 19
            errorList.Add(ValidateAdvTimeoutPresence(advConfig));

            return errorList;
        }

        //3.2.4.2 Invalid advertising timeout
        //fail code = 19
        public static CyCustErr ValidateAdvTimeoutPresence(CyAdvertisementConfiguration advConfig)
        {
            // Limited discovery needs a non-zero fast timeout (code 19); general discovery needs
            // it to be zero (code 20). Other discovery modes always pass.
            CyCustErr errorCode = CyCustErr.OK;

            if (advConfig.AdvDiscoveryMode == CyEDiscoveryMode.LIMITED && advConfig.AdvFastTimeout == 0)
            {
                errorCode = new CyCustErr(19, ResourceGen.ErrorMsgLimitedAdvTimeoutPresence);
            }
            else if (advConfig.AdvDiscoveryMode == CyEDiscoveryMode.GENERAL && advConfig.AdvFastTimeout != 0)
            {
                errorCode = new CyCustErr(20, ResourceGen.ErrorMsgGeneralAdvTimeoutPresence);
            }

            return errorCode;
        }

        //3.2.4.2 Invalid advertising timeout
        //fail code = 18
        public static CyCustErr ValidateAdvTimeoutMax(CyAdvertisementConfiguration advConfig, int fastTimeoutValue, int slowTimeoutValue)
        {
            // Only limited discovery is bounded. The fast timeout plus the reduced timeout, the
            // latter counted only when reduced advertising is enabled, may not exceed 180.
            // Example: 120 + 90 = 210 gives code 18; with reduced advertising off, only 120 is
            // counted and it passes.
            CyCustErr errorCode = CyCustErr.OK;

            if (advConfig.AdvDiscoveryMode == CyEDiscoveryMode.LIMITED)
            {
                int totalTimeout = fastTimeoutValue;

                if (advConfig.EnableReducedAdvertising)
                {
                    totalTimeout += slowTimeoutValue;
                }

                if (totalTimeout > 180)
                {
                    errorCode = new CyCustErr(18, ResourceGen.ErrorMsgMaxLimitedAdvTimeout);
                }
            }

            return errorCode;
        }


        //3.2.5 Security
        //ErrorCode = various
        public static List<CyCustErr> ValidateSecurityConfiguration(BelmeRixConfiguration bleConfig)
        {
            // Non-connectable roles have no security checks. Otherwise the three rule checks run,
            // and all three results are added, OK ones included.
            List<CyCustErr> errorList = new List<CyCustErr>();

            if (bleConfig.GapConfiguration.IsGapRoleNonconnectable)
            {
                return errorList;
            }

            CySecurityConfiguration securityConfig = bleConfig.GapConfiguration.SecurityConfig;

            errorList.Add(ValidateSecurityLevel(securityConfig));
            errorList.Add(ValidateStrictPairing(securityConfig));
            errorList.Add(ValidateKeypressNotifications(securityConfig));

            return errorList;
        }

        public static CyCustErr ValidateSecurityLevel(CySecurityConfiguration securityConfig)
        {
            // With NO_INPUT_NO_OUTPUT IO capability, the AUTHENTICATED and SECURE_CONNECTIONS
            // levels are refused with code 26; any other IO capability passes.
            CyCustErr errorCode = CyCustErr.OK;

            if (securityConfig.IOCapability == CyEIOCapability.NO_INPUT_NO_OUTPUT)
            {
                if (securityConfig.SecurityLevel == CyESecurityLevel.AUTHENTICATED || securityConfig.SecurityLevel == CyESecurityLevel.SECURE_CONNECTIONS)
                {
                    errorCode = new CyCustErr(26, ResourceGen.ErrorMsgSecurityLevelNA);
                }
            }

            return errorCode;
        }

        public static CyCustErr ValidateStrictPairing(CySecurityConfiguration securityConfig)
        {
            // Strict pairing is accepted only with the SECURE_CONNECTIONS security level; any
            // other level gives code 30.
            CyCustErr errorCode = CyCustErr.OK;

            if (securityConfig.StrictPairing)
            {
                if (securityConfig.SecurityLevel != CyESecurityLevel.SECURE_CONNECTIONS)
                {
                    errorCode = new CyCustErr(30, ResourceGen.ErrorStrictPairing);
                }
            }

            return errorCode;
        }

        public static CyCustErr ValidateKeypressNotifications(CySecurityConfiguration securityConfig)
        {
            // Keypress notifications need both the SECURE_CONNECTIONS level and a KEYBOARD or
            // KEYBOARD_DISPLAY IO capability; missing either one gives code 31.
            CyCustErr errorCode = CyCustErr.OK;

            if (securityConfig.KeypressNotifications)
            {
                if (securityConfig.SecurityLevel != CyESecurityLevel.SECURE_CONNECTIONS
                    || (securityConfig.IOCapability != CyEIOCapability.KEYBOARD && securityConfig.IOCapability != CyEIOCapability.KEYBOARD_DISPLAY))
                {
                    errorCode = new CyCustErr(31, ResourceGen.ErrorKeypressNotifications);
                }
            }

            return errorCode;
        }
        #endregion

        #region GAP Role: Central
        //ErrorCode == 21
        public static List<CyCustErr> ValidateCentralConfiguration(CyCentralConfiguration centralConfig)
        {
            // Code 21 is added when the scan window exceeds the scan interval. This is checked for
            // the fast pair and, when reduced scanning is enabled, for the reduced pair, so up to
            // two code-21 errors can come from one central entry. Equal window and interval pass.
            List<CyCustErr> errorList = new List<CyCustErr>();

            CyScanConfiguration scanCfg = centralConfig.ScanConfig;

            //3.2.4 Scan Window < Scan Interval
            if (scanCfg.ScanFastWindow > scanCfg.ScanFastInterval)
            {
                errorList.Add(new CyCustErr(21, ResourceGen.ErrorScanWindowVsInterval));
            }

            if (scanCfg.EnableReducedScan && scanCfg.ScanReducedWindow > scanCfg.ScanReducedInterval)
            {
                errorList.Add(new CyCustErr(21, ResourceGen.ErrorScanWindowVsInterval));
            }

            // Connection parameters are checked only for roles other than OBSERVER.
            if (centralConfig.GapRole != CyEGapRole.OBSERVER)
            {
                // The supervision timeout check is skipped when either the API maximum interval or
                // the API timeout equals 65535. The CyConnectionEditor check itself is given the
                // ConnectionInterval and ConnectionTimeout values as strings.
                if (scanCfg.ConnectionIntervalApi.Maximum != 65535 && 
                    scanCfg.ConnectionTimeoutApi != 65535)
                {
                    errorList.Add(CyConnectionEditor.ValidateConnSupervisionTimeout(scanCfg.ConnectionSlaveLatency.ToString(), scanCfg.ConnectionInterval.Maximum.ToString(), scanCfg.ConnectionTimeout.ToString()));
                }

                // The min-versus-max check runs only when neither API bound equals 65535; a
                // reversed range gives code 15 with the "Connection" label.
                if (scanCfg.ConnectionIntervalApi.Minimum != 65535 && 
                    scanCfg.ConnectionIntervalApi.Maximum != 65535 && 
                    scanCfg.ConnectionIntervalApi.Minimum > scanCfg.ConnectionIntervalApi.Maximum)
                {
                    errorList.Add(new CyCustErr(15, string.Format(ResourceGen.ErrorMinGreaterMaxFormat, "Connection")));
                }
            }

            return errorList;
        }
        #endregion

        #region Descriptors

        //ErrorCode = 10
        public static List<CyCustErr> ValidateCcdDescriptorPresence(CyProfileExt profile)
        {
            // Applies only to profiles whose GATT role type is not CLIENT. Each characteristic's
            // properties are checked against the descriptors it requires: notify or indicate needs
            // the client configuration descriptor (code 10), broadcast needs the server
            // configuration descriptor (code 9), and writable auxiliaries or reliable write needs
            // the extended properties descriptor (code 11).
            List<CyCustErr> errorList = new List<CyCustErr>();

            if (profile.GetGattRoleType() == CyEGattRole.CLIENT)
            {
                return errorList;
            }

            List<CyProfileTreeItem> allCharacteristics = profile.GetAllExternalCharacteristics(string.Empty);

            for (int i = 0; i < allCharacteristics.Count; i++)
            {
                CyCharacteristicExt characteristic = (CyCharacteristicExt)allCharacteristics[i];

                //3.2.10.3 Client Characterisitc Configuration Descriptor presence
                if (characteristic.IsPropertyPresent(CyECharacteristicProperties.NOTIFY) || characteristic.IsPropertyPresent(CyECharacteristicProperties.INDICATE))
                {
                    if (!characteristic.HasChild("org.bluetooth.descriptor.gatt.client_characteristic_configuration"))
                    {
                        string charPropString;
                        // When both NOTIFY and INDICATE are set, the message names NOTIFY. The out
                        // string from GetName is not used afterwards.
                        CyECharacteristicProperties charProp = characteristic.IsPropertyPresent(CyECharacteristicProperties.NOTIFY) 
                            ? CyECharacteristicProperties.NOTIFY 
                            : CyECharacteristicProperties.INDICATE;

                        errorList.Add(new CyCustErr(10, string.Format(ResourceGen.ErrorMsgNoCcdDescriptor, characteristic.DisplayName, CyCharacteristicPropertyExt.GetName(charProp, out charPropString), "Client Characteristic Configuration")));
                    }
                }

                //3.2.10.3 Broadcast - Server Characteristic Configuration Descriptor Presence
                if (characteristic.IsPropertyPresent(CyECharacteristicProperties.BROADCAST))
                {
                    if (!characteristic.HasChild("org.bluetooth.descriptor.gatt.server_characteristic_configuration"))
                    {
                        string charPropString;
                        errorList.Add(new CyCustErr(9, string.Format(ResourceGen.ErrorMsgNoCcdDescriptor, characteristic.DisplayName, CyCharacteristicPropertyExt.GetName(CyECharacteristicProperties.BROADCAST, out charPropString), "Server Characteristic Configuration")));
                    }
                }

                //3.2.10.3 Characteristic Extended Properties Descriptor Presence
                if (characteristic.IsPropertyPresent(CyECharacteristicProperties.WRITABLE_AUXILIARIES) || characteristic.IsPropertyPresent(CyECharacteristicProperties.RELIABLE_WRITE))
                {
                    // As above, when both properties are set, the message names
                    // WRITABLE_AUXILIARIES.
                    bool propertyWritableAuxiliaries = characteristic.IsPropertyPresent(CyECharacteristicProperties.WRITABLE_AUXILIARIES);
                    
                    if (!characteristic.HasChild("org.bluetooth.descriptor.gatt.characteristic_extended_properties"))
                    {
                        string charPropString;

                        errorList.Add(new CyCustErr(11, string.Format(ResourceGen.ErrorMsgNoCcdDescriptor, characteristic.DisplayName, CyCharacteristicPropertyExt.GetName(propertyWritableAuxiliaries ? CyECharacteristicProperties.WRITABLE_AUXILIARIES : CyECharacteristicProperties.RELIABLE_WRITE, out charPropString), "Characteristic Extended Properties")));
                    }
                }
            }

            return errorList;
        }
        #endregion

        #region Validation for services

        //3.2.10.2 Service specific validation
        //ErrorCode = different
        public static List<CyCustErr> ValidateServiceSpecificConfig(CyProfileExt profile, CyGapConfiguration gapConfig)
        {
            // Only server services are dispatched by StringID to the environmental sensing,
            // automation IO or cycling power checks; all other services get no service-specific
            // check.
            List<CyCustErr> errorList = new List<CyCustErr>();

            List<CyProfileTreeItem> allOfferedServices = profile.GetAllServices(CyEGattRole.SERVER);

            for (int i = 0; i < allOfferedServices.Count; i++)
            {
                CyProfileTreeItem service = allOfferedServices[i];

                if (service.StringID == "org.bluetooth.service.environmental_sensing")
                {
                    errorList.AddRange(ValidateEssServiceConfig(service));
                }
                else if (service.StringID == "org.bluetooth.service.automation_io")
                {
                    errorList.AddRange(ValidateAioServiceConfig(service, gapConfig));
                }
                else if (service.StringID == "org.bluetooth.service.cycling_power")
                {
                    errorList.AddRange(ValidateCpsServiceConfig(service));
                }
            }

            return errorList;
        }

        public static List<CyCustErr> ValidateEssServiceConfig(CyProfileTreeItem service)
        {
            // For each characteristic of the service, enforces the descriptor rules and collects
            // errors 36 to 39. The message is prefixed with the service and characteristic name
            // prefixes. Every child of the service is assumed to be a characteristic, and every
            // child of a characteristic a descriptor, because of the casts.
            List<CyCustErr> errorList = new List<CyCustErr>();

            for (var i = 0; i < service.Nodes.Count; i++)
            {
                CyCharacteristicExt characteristic = (CyCharacteristicExt)service.Nodes[i];

                string itemNamePrefix = CyUtils.GetItemNamePrefixStr(service) + CyUtils.GetItemNamePrefixStr(characteristic);

                //3.2.7.3 Environmental Sensing Configuration descriptor
                var triggerSettingChildCount = characteristic.ChildCount("org.bluetooth.descriptor.es_trigger_setting");
                // More than one trigger setting descriptor requires an es_configuration descriptor
                // (code 36), while one or none forbids it (code 37). Only when several trigger
                // settings and the configuration descriptor are all present are their permissions
                // compared.
                if (triggerSettingChildCount > 1 && !characteristic.HasChild("org.bluetooth.descriptor.es_configuration"))
                {
                    errorList.Add(new CyCustErr(36, itemNamePrefix + ResourceGen.ErrorESConfigDescAbsent));
                }
                else if (triggerSettingChildCount <= 1 && characteristic.HasChild("org.bluetooth.descriptor.es_configuration"))
                {
                    errorList.Add(new CyCustErr(37, itemNamePrefix + ResourceGen.ErrorESConfigDescPresent));
                }
                else if (triggerSettingChildCount > 1)
                {
                    // The first trigger setting or configuration descriptor whose permission is
                    // not NONE sets the reference; descriptors with NONE before it are not
                    // compared. Example: NONE, READ, READ_WRITE → the reference becomes READ, and
                    // READ_WRITE gives one code 38 error.
                    CyEAccessPermission commonPerm = CyEAccessPermission.NONE;
                    for (var j = 0; j < characteristic.Nodes.Count; j++)
                    {
                        CyDescriptorExt descriptor = (CyDescriptorExt)characteristic.Nodes[j];
                        if (descriptor.StringID == "org.bluetooth.descriptor.es_trigger_setting" || descriptor.StringID == "org.bluetooth.descriptor.es_configuration")
                        {
                            if (commonPerm == CyEAccessPermission.NONE)
                            {
                                commonPerm = descriptor.Permission.AccessPermission;
                            }

                            if (descriptor.Permission.AccessPermission != commonPerm)
                            {
                                errorList.Add(new CyCustErr(38, itemNamePrefix + ResourceGen.ErrorESDescPermissionDiff));
                                break;
                            }
                        }
                    }
                }

                //3.2.7.4 Characteristic User Descritpion write permissions
                if (!characteristic.IsPropertyPresent(CyECharacteristicProperties.WRITABLE_AUXILIARIES))
                {
                    // Without the WRITABLE_AUXILIARIES property, a user description descriptor may
                    // not have WRITE or READ_WRITE permission; at most one code 39 error is added
                    // per characteristic.
                    for (var j = 0; j < characteristic.Nodes.Count; j++)
                    {
                        CyDescriptorExt descriptor = (CyDescriptorExt)characteristic.Nodes[j];
                        if (descriptor.StringID == "org.bluetooth.descriptor.gatt.characteristic_user_description")
                        {
                            if (descriptor.Permission.AccessPermission == CyEAccessPermission.WRITE || descriptor.Permission.AccessPermission == CyEAccessPermission.READ_WRITE)
                            {
                                errorList.Add(new CyCustErr(39, itemNamePrefix + ResourceGen.ErrorESWriteAuxNotSet));
                                break;
                            }
                        }
                    }
                }
            }
            return errorList;
        }

        public static List<CyCustErr> ValidateAioServiceConfig(CyProfileTreeItem service, CyGapConfiguration gapConfig)
        {
            List<CyCustErr> errorList = new List<CyCustErr>();

            // Both length limits come from the GAP MTU size. Example: an MTU of 23 gives a digital
            // limit of (23 - 3) * 4 = 80 and an aggregate limit of 20.
            int mtu = gapConfig.MtuSize;
            int maxDigitalCharLength = (mtu - 3) * 4;
            int maxAggregateCharLength = mtu - 3;
            
            for (var i = 0; i < service.Nodes.Count; i++)
            {
                CyCharacteristicExt characteristic = (CyCharacteristicExt)service.Nodes[i];

                //3.2.7.5 Digital characteristic length
                if (characteristic.StringID == "org.bluetooth.characteristic.digital")
                {
                    // The digital length is the sum of the ByteLength of all its fields; exceeding
                    // the limit gives code 40 with the limit in the message.
                    int digitCharLen = characteristic.FieldList.Sum(x => x.ByteLength);

                    if (digitCharLen > maxDigitalCharLength)
                    {
                        errorList.Add(new CyCustErr(40, ResourceGen.ErrorAiosDigitalCharLength, characteristic.DisplayName, maxDigitalCharLength));
                    }

                    //3.2.7.5 Digital characteristic can not be notify/indicate
                    if (characteristic.IsPropertyPresent(CyECharacteristicProperties.NOTIFY) && characteristic.IsPropertyPresent(CyECharacteristicProperties.INDICATE))
                    {
                        errorList.Add(new CyCustErr(40, ResourceGen.ErrorAiosDigitalCharPropeties, characteristic.DisplayName));
                    }
                }

                //3.2.7.6 Aggregate characteristic length
                else if (characteristic.StringID == "org.bluetooth.characteristic.aggregate")
                {
                    // The aggregate length is counted only when there are exactly two fields. The
                    // first field's bytes count at a quarter, rounded up, and the second counts in
                    // full. Example: 10 and 4 bytes give 3 + 4 = 7. Any other field count leaves
                    // the length at 0, so no error is possible.
                    int aggCharLen = 0;
                    if (characteristic.FieldList.Count == 2)
                    {
                        aggCharLen += (int)(Math.Ceiling(characteristic.FieldList[0].ByteLength / 4.0));
                        aggCharLen += characteristic.FieldList[1].ByteLength;
                    }

                    if (aggCharLen > maxAggregateCharLength)
                    {
                        errorList.Add(new CyCustErr(41, ResourceGen.ErrorAiosAggregateCharLength, characteristic.DisplayName, maxAggregateCharLength));
                    }
                }
            }
            return errorList;
        }

        public static List<CyCustErr> ValidateCpsServiceConfig(CyProfileTreeItem service)
        {
            // Reads the cycling power feature characteristic to decide whether the service is
            // force based, then rejects torque flags in a force-based setup and force flags in a
            // torque-based one (code 42). Nothing is checked when no feature characteristic with
            // more than 16 bit fields exists.
            List<CyCustErr> errorList = new List<CyCustErr>();

            bool forceBasedConfiguration = false;
            bool foundForceTorquePresenseFlag = false;

            for (var i = 0; i < service.Nodes.Count; i++)
            {
                CyCharacteristicExt characteristic = (CyCharacteristicExt)service.Nodes[i];

                if (characteristic.StringID == "org.bluetooth.characteristic.cycling_power_feature"
                    && characteristic.FieldList.Count > 0 && characteristic.FieldList[0].BitFieldValue.Count > 16)
                {
                    // Bit field 16 of the first feature field picks the mode: 0 means force based,
                    // any other value means torque based. Only the first matching feature
                    // characteristic is used.
                    forceBasedConfiguration = characteristic.FieldList[0].BitFieldValue[16].Value == 0;
                    foundForceTorquePresenseFlag = true;
                    break;
                }
            }

            if (foundForceTorquePresenseFlag == false)
            {
                return errorList;
            }

            string refName = forceBasedConfiguration ? "Force based" : "Torque based";

            for (var i = 0; i < service.Nodes.Count; i++)
            {
                CyCharacteristicExt characteristic = (CyCharacteristicExt)service.Nodes[i];

                string itemNamePrefix = CyUtils.GetItemNamePrefixStr(service) + CyUtils.GetItemNamePrefixStr(characteristic);

                if (characteristic.StringID == "org.bluetooth.characteristic.cycling_power_measurement")
                {
                    // Needs at least 8 bit fields so that indexes 6 and 7 exist. Bit 6 is read as
                    // the extreme force flag and bit 7 as the extreme torque flag; any value above
                    // 0 counts as set.
                    if (characteristic.FieldList.Count > 0 && characteristic.FieldList[0].BitFieldValue.Count > 7)
                    {
                        bool extremeForceMagnitudesPresentF = characteristic.FieldList[0].BitFieldValue[6].Value > 0;
                        bool extremeTorqueMagnitudesPresentF = characteristic.FieldList[0].BitFieldValue[7].Value > 0;

                        if (forceBasedConfiguration && extremeTorqueMagnitudesPresentF != false)
                        {
                            errorList.Add(new CyCustErr(42, itemNamePrefix + string.Format(ResourceGen.ErrorCpsForceTorqueContext, "Extreme Torque Magnitudes Present", refName)));
                        }
                        else if (!forceBasedConfiguration)
                        {
                            if (extremeForceMagnitudesPresentF)
                            {
                                errorList.Add(new CyCustErr(42, itemNamePrefix + string.Format(ResourceGen.ErrorCpsForceTorqueContext, "Extreme Force Magnitudes Present", refName)));
                            }
                        }
                    }
                }
                else if (characteristic.StringID == "org.bluetooth.characteristic.cycling_power_vector")
                {
                    // Needs at least 4 bit fields so that indexes 2 and 3 exist. Bit 2 is read as
                    // the instantaneous force flag and bit 3 as the instantaneous torque flag.
                    if (characteristic.FieldList.Count > 0 && characteristic.FieldList[0].BitFieldValue.Count > 3)
                    {
                        bool instantaneousForceMagnitudesPresentF = characteristic.FieldList[0].BitFieldValue[2].Value > 0;
                        bool instantaneousTorqueMagnitudesPresentF = characteristic.FieldList[0].BitFieldValue[3].Value > 0;

                        if (forceBasedConfiguration && instantaneousTorqueMagnitudesPresentF != false)
                        {
                            errorList.Add(new CyCustErr(42, itemNamePrefix + string.Format(ResourceGen.ErrorCpsForceTorqueContext, "Instantaneous Torque Magnitude Array Present", refName)));
                        }
                        else if (!forceBasedConfiguration)
                        {
                            if (instantaneousForceMagnitudesPresentF)
                            {
                                errorList.Add(new CyCustErr(42, itemNamePrefix + string.Format(ResourceGen.ErrorCpsForceTorqueContext, "Instantaneous Force Magnitude Array Present", refName)));
                            }
                        }
                    }
                }
            }

            return errorList;
        }

        #endregion

        #region L2cap configuration

        //3.2.4.5
        //ErrorCode = 44 and 46

        public static List<CyCustErr> ValidateL2capConfiguration(BelmeRixConfiguration bleConfig)
        {
            // Non-connectable roles skip these checks. Otherwise at least 1 L2CAP channel is
            // required (code 46), and the MTU size may not exceed 65488 (code 44). Both errors can
            // be reported together.
            List<CyCustErr> errorList = new List<CyCustErr>();

            if (bleConfig.GapConfiguration.IsGapRoleNonconnectable)
            {
                return errorList;
            }

            CyL2capConfiguration l2capConfig = bleConfig.L2capConfiguration;

            if (l2capConfig.NumChannels < 1)
            {
                errorList.Add(new CyCustErr(46, string.Format(ResourceGen.L2capNumChannelsError, (byte)1)));
            }

            if (l2capConfig.MtuSize > 65488)
            {
                errorList.Add(new CyCustErr(44, string.Format(ResourceGen.MtuSizeError, (ushort)65488)));
            }

            return errorList;
        }
        #endregion

        #region Cpu core validation

        //PDL + Single Core + CM0, fail code == 48
        public static CyCustErr ValidateCpuCore(BelmeRixConfiguration bleConfig, bool isSingleCore)
        {
            // Applies only in profile mode: a single-core target must use ReleaseMode_CM4, or code
            // 48 is returned. Multi-core targets always pass.
            CyCustErr errorCode = CyCustErr.OK;

            if (bleConfig.IsProfileMode == false)
            {
                return errorCode;
            }

            if (isSingleCore && bleConfig.CpuCore != CyEStackModeVsCore.ReleaseMode_CM4)
            {
                errorCode = new CyCustErr(48, string.Format(ResourceGen.ErrorSingleCpuCore, "Single core (Complete Component on CM4)"));
            }

            return errorCode;
        }

        //HCI + Single Core + CM4, fail code == 49
        public static CyCustErr ValidateHciCpuCore(BelmeRixConfiguration bleConfig, bool isSingleCore)
        {
            // Returns OK in PDL mode so that it can be called without checking the mode first. In
            // other modes a single-core target must place the HCI controller on CM0, otherwise
            // code 49 is returned.
            CyCustErr errorCode = CyCustErr.OK;

            if (bleConfig.OperationMode == CyEOperationMode.PDL)
            {
                return errorCode;
            }

            if (isSingleCore && bleConfig.HciContrCore != CyEHciControllerCore.CM0)
            {
                errorCode = new CyCustErr(49, string.Format(ResourceGen.ErrorSingleCpuCore, "CM4"));
            }

            return errorCode;
        }
        #endregion

        #region HCI: Validate baud rate

        //ErrorCode == 50
        public static CyCustErr ValidateBaudRate(BelmeRixConfiguration bleConfig)
        {
            // Accepts baud rates from 1 to 1000000 inclusive. A value outside that range gives
            // code 50, with a range message prefixed by "Baud rate: ".
            CyCustErr errorCode = CyCustErr.OK;

            if (bleConfig.HciConfiguration.BaudRate < 1 || bleConfig.HciConfiguration.BaudRate > 1000000)
            {
                errorCode = new CyCustErr(50, "Baud rate: " + string.Format(ResourceGen.MsgValueRange, 1, 1000000, ResourceGen.UnitBps));
            }

            return errorCode;
        }
        #endregion

    }
}
