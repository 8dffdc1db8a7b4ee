/*
 * Checks a BLE component configuration and returns a list of user-facing errors. ValidateAll is
 * the entry point: from the operation mode it picks either the HCI checks or the profile-mode
 * checks, which cover GATT, GAP, advertising, scan, security, L2CAP and CPU core, and it collects
 * each result. Single-result checks return CyCustErr.OK when nothing is wrong, and some list
 * checks also hold OK entries, so ValidateAll removes every OK at the end. Most errors carry a
 * numeric code and a message built from ResourceGen format strings, and some codes are shared by
 * more than one condition. The public checks are static and keep no state, so each can also be
 * called on its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;
using BLE_PDL_v2_20;
using BLE_PDL_v2_20.Controls;


namespace BLE_PDL_v2_20.Profiles
{
    /// <summary>
    /// Validates the component configuration.
    /// </summary>
    public class CyConfigValidation
    {
        /// <summary>
        /// Runs every check that applies and returns only real errors; an empty list means the
        /// configuration passed. In HCI mode only the baud rate and the HCI controller core are
        /// checked. In profile mode the GATT and L2CAP checks run only for a connectable GAP role.
        /// GAP role, TX power, each peripheral/broadcaster entry, each central entry, security and
        /// CPU core are checked for any role.
        /// </summary>
        public static List<CyCustErr> ValidateAll(CyParameters parameters)
        {
            // config and parameters.BleConfiguration are the same object; both spellings are used
            // below.
            BelmeRixConfiguration config = parameters.BleConfiguration;
            List<CyCustErr> list = new List<CyCustErr>();

            // Validation for HCI mode
            if (config.OperationMode == CyEOperationMode.HCI)
            {
                // Single-result checks add CyCustErr.OK on success, and the loop at the end of the
                // method removes those entries.
                list.Add(ValidateBaudRate(parameters.BleConfiguration));
                list.Add(ValidateHciCpuCore(parameters.BleConfiguration, parameters.IsSingleCore));
            }
            // Validation for Profile mode
            else
            {
                // Validation functions for peripheral and central roles are performed just for profile mode
                if(config.GapConfiguration.IsGapRoleConnectable == true)
                {
                    // Both count checks read ConnectionCount, so a count of 0 with one client
                    // instance yields code 14 and code 13 together.
                    list.Add(ValidateConnectionCount(config));
                    list.Add(ValidateClientInstCount(config));
                    // Supported-service, multiple-instance and include checks all walk the same
                    // profile tree, so one badly placed service can show up in several messages.
                    list.AddRange(ValidateSupportedServices(config.Profile));
                    list.AddRange(ValidateMultipleServiceInstance(config.Profile));
                    list.Add(ValidateCircularServiceInclude(config.Profile));
                    list.AddRange(ValidateSecondaryServiceInclude(config.Profile));
                    list.AddRange(ValidateCharacteristicFields(config.Profile));
                    list.AddRange(ValidateCcdDescriptorPresence(config.Profile));
                    // The GAP configuration is passed along because the AIO rules size
                    // characteristics by its MTU.
                    list.AddRange(ValidateServiceSpecificConfig(config.Profile, config.GapConfiguration));
                    list.AddRange(ValidateCustomClientMultServiceInstance(config.Profile));
                    list.AddRange(ValidateL2capConfiguration(config));
                }
                // GAP role and general GAP settings are checked for every role in profile mode,
                // even when the connectable block above was skipped.
                list.Add(ValidateGapRole(parameters.BleConfiguration));
                list.AddRange(ValidateGapGeneralConfiguration(config));

                // Each peripheral or broadcaster entry gets its own interval, timeout, packet
                // length and AD type checks, so several entries can repeat the same message.
                for(int i = 0; i < config.GapConfiguration.MixedPeripheralBroadcasterConfigList.Count; ++i)
                {
                    CyPeripheralConfiguration peripheralConfig = config.GapConfiguration.MixedPeripheralBroadcasterConfigList[i];
                    list.AddRange(ValidatePeripheralConfiguration(peripheralConfig));
                    list.AddRange(ValidateAdvPacketLength(peripheralConfig));
                    list.AddRange(ValidateAdTypeDoubleInclude(peripheralConfig));
                }

                // Each central entry is checked separately for scan window and connection
                // parameters.
                for(int i = 0; i < config.GapConfiguration.CentralConfigList.Count; ++i)
                {
                    list.AddRange(ValidateCentralConfiguration(config.GapConfiguration.CentralConfigList[i]));
                }

                // Runs for all roles here, but ValidateSecurityConfiguration returns nothing for a
                // non-connectable role.
                list.AddRange(ValidateSecurityConfiguration(config));
                list.Add(ValidateCpuCore(parameters.BleConfiguration, parameters.IsSingleCore));
            }

            // Strips the CyCustErr.OK placeholders. Decrementing i after RemoveAt makes the loop
            // revisit the index that the next entry has just moved into. Example: with [OK, OK,
            // E], removing index 0 shifts the second OK to index 0, and i-- brings the loop back
            // to it, so only E remains.
            for (int i = 0; i < list.Count; ++i)
            {
                if (list[i] == CyCustErr.OK)
                {
                    list.RemoveAt(i--);
                }
            }

            return list;
        }

        /// <summary>
        /// Reports AD types that appear in both the advertisement and the scan response packet, but
        /// only for the three values in restrictedAdTypes; other repeated types pass. Each matching
        /// pair of items adds one code 26 error. A restricted type present twice in the scan
        /// response and once in the advertisement therefore gives two errors.
        /// </summary>
        public static List<CyCustErr> ValidateAdTypeDoubleInclude(CyPeripheralConfiguration peripheralConfig)
        {
            List<CyCustErr> errorList = new List<CyCustErr>();
            CyAdvertisementPacket advPacket = peripheralConfig.AdvertisementPacket;
            CyAdvertisementPacket scanResponsePacket = peripheralConfig.ScanResponsePacket;
            byte[] restrictedAdTypes = new byte[] { 0x19, 0x17, 0x18 };

            for(int advIndex = 0; advIndex < advPacket.Items.Count; ++advIndex)
            {
                for(int scanIndex = 0; scanIndex < scanResponsePacket.Items.Count; ++scanIndex)
                {
                    if(advPacket.Items[advIndex].ADType == scanResponsePacket.Items[scanIndex].ADType)
                    {
                        for(int i = 0; i < restrictedAdTypes.Length; ++i)
                        {
                            if(advPacket.Items[advIndex].ADType == restrictedAdTypes[i])
                            {
                                // The message shows the AD type as a hex string built by
                                // CyUtils.HexByteStr.
                                errorList.Add(new CyCustErr(26, string.Format(ResourceGen.ErrorMsgAdTypeIncludedTwice, CyUtils.HexByteStr(advPacket.Items[advIndex].ADType))));
                            }
                        }
                    }
                }
            }

            return errorList;
        }

        /// <summary>
        /// Compares each packet's serialized length from GetPacketAsByteList with 31 bytes. The
        /// advertisement packet reports code 23 and the scan response code 24, and both can be
        /// reported together. A 31-byte packet passes and a 32-byte packet fails.
        /// </summary>
        public static List<CyCustErr> ValidateAdvPacketLength(CyPeripheralConfiguration peripheralConfig)
        {
            List<CyCustErr> errorList = new List<CyCustErr>();
            CyAdvertisementPacket scanResponsePacket = peripheralConfig.ScanResponsePacket;
            CyAdvertisementPacket advPacket = peripheralConfig.AdvertisementPacket;

            if(advPacket.GetPacketAsByteList().Count > 31)
            {
                errorList.Add(new CyCustErr(23, string.Format(ResourceGen.ErrorMsgPacketTooLong, ResourceGen.AdvertisementPacketTitle)));
            }
            if(scanResponsePacket.GetPacketAsByteList().Count > 31)
            {
                errorList.Add(new CyCustErr(24, string.Format(ResourceGen.ErrorMsgPacketTooLong, ResourceGen.ScanResponsePacketTitle)));
            }

            return errorList;
        }

        /// <summary>
        /// Accepts 1 to 4 connections inclusive. A value of 0 or 5 yields code 14, with the value
        /// and both bounds in the message.
        /// </summary>
        public static CyCustErr ValidateConnectionCount(BelmeRixConfiguration bleConfig)
        {
            CyCustErr err = CyCustErr.OK;

            if((bleConfig.ConnectionCount < 1) || (bleConfig.ConnectionCount > 4))
            {
                err = new CyCustErr(14, string.Format(ResourceGen.ErrorMsgConnectionCount, bleConfig.ConnectionCount, 1, 4));
            }

            return (err);
        }

        /// <summary>
        /// ClientInstCount must not exceed ConnectionCount. Example: 2 connections with 3 client
        /// instances yield code 13, while 3 and 3 pass. The message gives the allowed range as 1 to
        /// ConnectionCount.
        /// </summary>
        public static CyCustErr ValidateClientInstCount(BelmeRixConfiguration bleConfig)
        {
            CyCustErr err = CyCustErr.OK;

            if(bleConfig.ConnectionCount < bleConfig.Profile.ClientInstCount)
            {
                err = new CyCustErr(13, string.Format(ResourceGen.ErrorClientInst, 1, bleConfig.ConnectionCount));
            }

            return (err);
        }

        /// <summary>
        /// Hands loop detection over the included-service graph to the profile. Any failure becomes
        /// a single code 5 error that does not say which services form the loop.
        /// </summary>
        public static CyCustErr ValidateCircularServiceInclude(CyProfileExt profile)
        {
            CyCustErr err = CyCustErr.OK;

            if (profile.VerifyCircularServiceIncludeAll().IsNotOK)
                err = new CyCustErr(5, ResourceGen.ServiceIncludeLoopError);

            return (err);
        }

        /// <summary>
        /// Finds secondary server services that no service in the server list includes. For each
        /// secondary service, the whole list is searched for an IncludedServices collection that
        /// contains its ID, and services whose IncludedServices is null are skipped. One code 7
        /// error is added per secondary service that is not included. The search also covers other
        /// secondary services, so being included by one of them is enough to pass.
        /// </summary>
        public static List<CyCustErr> ValidateSecondaryServiceInclude(CyProfileExt profile)
        {
            List<CyCustErr> errorList = new List<CyCustErr>();

            List<CyProfileTreeItem> serviceList = profile.GetAllServices(CyEGattRole.SERVER);

            for (int serviceIndex = 0; serviceIndex < serviceList.Count; ++serviceIndex)
            {
                CyServiceExt secondaryService = (CyServiceExt)serviceList[serviceIndex];
                if (secondaryService.Declaration == CyEServiceDeclaration.Secondary)
                {
                    bool hasPrimaryService = false;
                    for (int primaryIndex = 0; primaryIndex < serviceList.Count; ++primaryIndex)
                    {
                        CyServiceExt primaryService = (CyServiceExt)serviceList[primaryIndex];
                        if ((primaryService.IncludedServices != null) && primaryService.IncludedServices.Contains(secondaryService.ID))
                        {
                            hasPrimaryService = true;
                            break;
                        }
                    }
                    if (!hasPrimaryService)
                    {
                        errorList.Add(new CyCustErr(7, string.Format(ResourceGen.ErrorMsgSecondaryServiceNotIncluded, secondaryService.DisplayName)));
                    }
                }
            }

            return errorList;
        }

        /// <summary>
        /// Rejects two server services with the same UUID unless one of them is custom or the UUID
        /// is in the GetMultInstServicesUuid list. Pairs are compared with i &lt; j, and the inner
        /// loop stops at the first failing pair for i, so each i reports at most once. Example:
        /// three instances A, B and C of one non-custom, unlisted UUID report (A, B) and then (B,
        /// C), giving two code 6 errors.
        /// </summary>
        public static List<CyCustErr> ValidateMultipleServiceInstance(CyProfileExt profile)
        {
            List<CyCustErr> errorList = new List<CyCustErr>();

            List<CyProfileTreeItem> serviceList = profile.GetAllServices(CyEGattRole.SERVER);
            List<string> servicesAvailableUuidList = CyProfileData.GetMultInstServicesUuid();

            for (int i = 0; i < serviceList.Count; ++i)
            {
                for (int j = i + 1; j < serviceList.Count; ++j)
                {
                    if (CyUtils.UuidEqual(serviceList[i].UUID, serviceList[j].UUID))
                    {
                        // Pairs that include a custom service are never reported by this check.
                        if ((serviceList[i].StringID != "org.bluetooth.service.custom") && (serviceList[j].StringID != "org.bluetooth.service.custom"))
                        {
                            bool found = false;
                            for (int k = 0; k < servicesAvailableUuidList.Count; ++k)
                            {
                                if (CyUtils.UuidEqual(servicesAvailableUuidList[k], serviceList[i].UUID))
                                {
                                    found = true;
                                    break;
                                }
                            }
                            if (!found)
                            {
                                errorList.Add(new CyCustErr(6, string.Format(ResourceGen.ErrorMsgMultServiceInstance, serviceList[i].DisplayName, serviceList[j].DisplayName)));
                                break;
                            }
                        }
                    }
                }
            }

            return errorList;
        }

        /// <summary>
        /// Checks client-side custom services that share a UUID but differ in child structure.
        /// Non-custom services are dropped first. FindDiffBetweenNodes then returns the conflicting
        /// items as consecutive pairs, and one error is added per pair. These errors use the
        /// CyCustErr constructor that takes a format string and arguments, with no numeric code.
        /// </summary>
        public static List<CyCustErr> ValidateCustomClientMultServiceInstance(CyProfileExt profile)
        {
            List<CyCustErr> errorList = new List<CyCustErr>();

            // Only the CLIENT side is examined here; ValidateMultipleServiceInstance covers server
            // services.
            List<CyProfileTreeItem> serviceList = profile.GetAllServices(CyEGattRole.CLIENT);

            /* Keep only Custom services to avoid conflict with
             * hardcoded nestd elements being used in the common implementation */
            for(int serviceIndex = serviceList.Count - 1; serviceIndex >= 0; serviceIndex--)
            {
                // Removal runs from the end, so RemoveAt never shifts an unvisited entry into an
                // index that has already been passed.
                if(serviceList[serviceIndex].StringID != "org.bluetooth.service.custom")
                {
                    serviceList.RemoveAt(serviceIndex);
                }
            }

            if(serviceList.Count > 0)
            {
                // The returned list is flat: entries 2k and 2k+1 form one conflicting pair, so the
                // loop below runs Count / 2 times.
                List<CyProfileTreeItem> serviceListWithDiffUuids = FindDiffBetweenNodes(serviceList);
                for(int i = 0; i < serviceListWithDiffUuids.Count / 2; ++i)
                {
                    string formatString;
                    // The message is chosen by the type of the pair's first item. The first pass
                    // of FindDiffBetweenNodes yields service pairs and its second pass yields
                    // characteristic pairs.
                    if (CyProfileData.GetBleObjectType(serviceListWithDiffUuids[i * 2].StringID) == CyEBleOblectType.CHARACTERISTIC)
                    {
                        /* This node is a characteristic */
                        formatString = ResourceGen.ErrorCustomClientCharDiff;
                    }
                    else
                    {
                        /* This node is a service */
                        formatString = ResourceGen.ErrorCustomClientServiceDiff;
                    }
                    errorList.Add(new CyCustErr(formatString, new object[] {
                        serviceListWithDiffUuids[i * 2].DisplayName,
                        serviceListWithDiffUuids[i * 2 + 1].DisplayName
                    }));
                }
            }

            return errorList;
        }

        /// <summary>
        /// Collects pairs of items whose UUIDs match but whose children differ, and appends both
        /// items of each pair in order. The first pass compares services that share a UUID. If
        /// their child UUID lists differ, the pair is added. If the lists match, each pair of
        /// same-UUID children is compared one level deeper, and the services are added on the first
        /// mismatch. The second pass compares same-UUID characteristics within one service and adds
        /// the characteristics themselves.
        /// </summary>
        private static List<CyProfileTreeItem> FindDiffBetweenNodes(List<CyProfileTreeItem> nodes)
        {
            List<CyProfileTreeItem> diffNodes = new List<CyProfileTreeItem>();
            for(int i = 0; i < nodes.Count - 1; ++i)
            {
                for(int j = i + 1; j < nodes.Count; ++j)
                {
                    if(CyUtils.UuidEqual(nodes[i].UUID, nodes[j].UUID))
                    {
                        CyProfileTreeItem node1 = nodes[i];
                        CyProfileTreeItem node2 = nodes[j];
                        bool uuidListsEqual = TwoNodeUuidListsEqual(node1, node2);
                        if(uuidListsEqual)
                        {
                            // The child lists match, so the check goes down a level: for every
                            // child of node1 and every same-UUID child of node2, their own child
                            // UUID lists must match too. A mismatch adds node1 and node2, not the
                            // children, and the two breaks end both loops so the pair is added
                            // only once.
                            for(int node1Index = 0; node1Index < node1.Nodes.Count; ++node1Index)
                            {
                                for(int node2Index = 0; node2Index < node2.Nodes.Count; ++node2Index)
                                {
                                    CyProfileTreeItem service1 = node1.Nodes[node1Index];
                                    CyProfileTreeItem service2 = node2.Nodes[node2Index];
                                    if(CyUtils.UuidEqual(service1.UUID, service2.UUID))
                                    {
                                        uuidListsEqual = TwoNodeUuidListsEqual(service1, service2);
                                        if(!uuidListsEqual)
                                        {
                                            diffNodes.Add(node1);
                                            diffNodes.Add(node2);
                                            break;
                                        }
                                    }
                                }
                                // uuidListsEqual carries the inner result out here and ends the
                                // outer loop after a mismatch.
                                if(!uuidListsEqual)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            // The child UUID lists already differ at the first level, so the pair
                            // is reported without going deeper.
                            diffNodes.Add(node1);
                            diffNodes.Add(node2);
                        }
                    }
                }
            }

            /* Repeated characterstics based checking */
            for(int i = 0; i < nodes.Count; ++i)
            {
                // Second pass, for repeated characteristics inside one service. The break leaves
                // only the k loop, so characteristic j is reported against at most one later
                // sibling. The same characteristic can still appear again as k for a different j.
                CyProfileTreeItem node = nodes[i];
                for(int j = 0; j < node.Nodes.Count - 1; ++j)
                {
                    for(int k = j + 1; k < node.Nodes.Count; ++k)
                    {
                        CyProfileTreeItem node1 = node.Nodes[j];
                        CyProfileTreeItem node2 = node.Nodes[k];
                        if(CyUtils.UuidEqual(node1.UUID, node2.UUID))
                        {
                            bool uuidListsEqual = TwoNodeUuidListsEqual(node1, node2);
                            if(!uuidListsEqual)
                            {
                                diffNodes.Add(node1);
                                diffNodes.Add(node2);
                                break;
                            }
                        }
                    }
                }
            }

            return diffNodes;
        }

        /// <summary>
        /// Returns true when the children of both items carry the same UUIDs as a multiset,
        /// ignoring order. Each UUID of node1, taken from the end, removes the first equal UUID
        /// from node2's copy. A UUID with no match leaves node2's list longer, which the count
        /// checks catch. Example: for {A, A} against {A, B}, the first A consumes A and leaves {A}
        /// and {B}; the second A finds nothing, so the lists end as {} and {B} and the result is
        /// false. Two childless items compare equal.
        /// </summary>
        private static bool TwoNodeUuidListsEqual(CyProfileTreeItem node1, CyProfileTreeItem node2)
        {
            bool uuidListsEqual = true;

            // The removals below act only on these new lists, never on the tree's child
            // collections.
            List<String> uuidList1 = new List<string>();
            List<String> uuidList2 = new List<string>();
            for(int index = 0; index < node1.Nodes.Count; ++index)
            {
                uuidList1.Add(node1.Nodes[index].UUID);
            }
            for(int index = 0; index < node2.Nodes.Count; ++index)
            {
                uuidList2.Add(node2.Nodes[index].UUID);
            }

            for(int i = uuidList1.Count - 1; i >= 0; --i)
            {
                // Counts that differ at any step mean either that an earlier UUID found no partner
                // or that the child counts differed from the start.
                if(uuidList1.Count != uuidList2.Count)
                {
                    uuidListsEqual = false;
                    break;
                }
                for(int j = 0; j < uuidList2.Count; ++j)
                {
                    if(CyUtils.UuidEqual(uuidList1[i], uuidList2[j]))
                    {
                        uuidList2.RemoveAt(j);
                        break;
                    }
                }
                uuidList1.RemoveAt(i);
            }

            // Covers the case where node1 has no children and the loop never ran, and the case
            // where the last UUID found no match.
            if(uuidList1.Count != uuidList2.Count)
            {
                uuidListsEqual = false;
            }

            return uuidListsEqual;
        }

        /// <summary>
        /// Every service in the profile, with no role filter, must have a StringID among the known
        /// service IDs from GetBleObjectsIDList. Each unknown service gives a code 12 error that
        /// names it by Name, not DisplayName.
        /// </summary>
        public static List<CyCustErr> ValidateSupportedServices(CyProfileExt profile)
        {
            List<CyCustErr> errorList = new List<CyCustErr>();

            List<CyProfileTreeItem> serviceList = profile.GetAllServices();
            Dictionary<string, string> servicesAvailableIdList = CyProfileData.GetBleObjectsIDList(CyEBleOblectType.SERVICE);

            for (int i = 0; i < serviceList.Count; ++i)
            {
                if (!servicesAvailableIdList.ContainsKey(serviceList[i].StringID))
                {
                    errorList.Add(new CyCustErr(12, string.Format(ResourceGen.ErrorServiceNotSupported, serviceList[i].Name)));
                }
            }

            return errorList;
        }

        /// <summary>
        /// Reports fields that fail their own validation. A characteristic whose ValidateFields
        /// returns any entries gives one code 3 error, however many fields fail. Each failing
        /// child, cast as a descriptor, gives one code 4 error. Only the characteristics that
        /// GetAllExternalCharacteristics returns for an empty filter are examined.
        /// </summary>
        public static List<CyCustErr> ValidateCharacteristicFields(CyProfileExt profile)
        {
            List<CyCustErr> errorList = new List<CyCustErr>();

            List<CyProfileTreeItem> characteristicsList = profile.GetAllExternalCharacteristics(string.Empty);

            for (int charIndex = 0; charIndex < characteristicsList.Count; ++charIndex)
            {
                CyCharacteristicExt characteristic = (CyCharacteristicExt)characteristicsList[charIndex];

                if (characteristic.ValidateFields().Count > 0)
                {
                    errorList.Add(new CyCustErr(3, string.Format(ResourceGen.ErrorCharacteristicValue, characteristic.DisplayName)));
                }
                for (int descIndex = 0; descIndex < characteristic.Nodes.Count; ++descIndex)
                {
                    CyDescriptorExt descriptor = (CyDescriptorExt)characteristic.Nodes[descIndex];
                    if (descriptor.ValidateFields().Count > 0)
                    {
                        errorList.Add(new CyCustErr(4, string.Format(ResourceGen.ErrorDescriptorValue, descriptor.DisplayName)));
                    }
                }
            }

            return errorList;
        }

        /// <summary>
        /// An empty GapRoles collection gives code 34 and takes precedence. Otherwise, one
        /// connection with both peripheral and central roles gives code 35; with 2 or more
        /// connections that combination passes.
        /// </summary>
        public static CyCustErr ValidateGapRole(BelmeRixConfiguration bleConfig)
        {
            CyCustErr err = CyCustErr.OK;

            if (bleConfig.GapConfiguration.GapRoles.Count == 0)
            {
                err = new CyCustErr(34, ResourceGen.ErrorGapRoleNotDefined);
            }
            else if ((bleConfig.ConnectionCount == 1) && (bleConfig.GapConfiguration.IsGapRolePeripheral) && (bleConfig.GapConfiguration.IsGapRoleCentral))
            {
                err = new CyCustErr(35, ResourceGen.ErrorGapPeripheralCentralOneConn);
            }

            return err;
        }

        /// <summary>
        /// Checks both TX power settings, one for advertising/scanning and one for connections,
        /// with the same rule. The list always holds two entries, either of which may be
        /// CyCustErr.OK, so callers other than ValidateAll see those placeholders.
        /// </summary>
        public static List<CyCustErr> ValidateGapGeneralConfiguration(BelmeRixConfiguration bleConfig)
        {
            List<CyCustErr> list = new List<CyCustErr>()
            {
                ValidateTxPowerLevel(bleConfig, bleConfig.GapConfiguration.TxPowerLevelAdvScan),
                ValidateTxPowerLevel(bleConfig, bleConfig.GapConfiguration.TxPowerLevelConnection)
            };

            return list;
        }

        /// <summary>
        /// Any value passes for a non-connectable role. Otherwise the value must appear in
        /// CyProfileData.TX_POWER_LEVEL_VALUES, or code 33 reports it.
        /// </summary>
        public static CyCustErr ValidateTxPowerLevel(BelmeRixConfiguration bleConfig, sbyte txPowerValue)
        {
            CyCustErr err = CyCustErr.OK;

            if (bleConfig.GapConfiguration.IsGapRoleNonconnectable)
            {
                return err;
            }

            if (!(CyProfileData.TX_POWER_LEVEL_VALUES.Contains(txPowerValue)))
            {
                err = new CyCustErr(33, string.Format(ResourceGen.ErrorTxPowerLevelNotExists, txPowerValue));
            }

            return err;
        }

        /// <summary>
        /// Both interval checks use code 15 and the same Advertising message, so a fast and a
        /// reduced minimum both above their maximum show two identical errors. The reduced interval
        /// is checked only when reduced advertising is enabled. The two timeout checks always add
        /// an entry, which may be CyCustErr.OK.
        /// </summary>
        public static List<CyCustErr> ValidatePeripheralConfiguration(CyPeripheralConfiguration peripheralConfig)
        {
            List<CyCustErr> errorList = new List<CyCustErr>();
            CyAdvertisementConfiguration advConfig = peripheralConfig.AdvertisementConfig;

            if (advConfig.AdvFastScanIntervalApi.Minimum > advConfig.AdvFastScanIntervalApi.Maximum)
            {
                errorList.Add(new CyCustErr(15, string.Format(ResourceGen.ErrorMinGreaterMaxFormat, "Advertising")));
            }

            if ((advConfig.EnableReducedAdvertising) && (advConfig.AdvReducedScanIntervalApi.Minimum > advConfig.AdvReducedScanIntervalApi.Maximum))
            {
                errorList.Add(new CyCustErr(15, string.Format(ResourceGen.ErrorMinGreaterMaxFormat, "Advertising")));
            }

            errorList.Add(ValidateAdvTimeoutMax(advConfig, advConfig.AdvFastTimeout, advConfig.AdvReducedTimeout));
            errorList.Add(ValidateAdvTimeoutPresence(advConfig));

            return errorList;
        }

        /// <summary>
        /// Matches the timeouts to the discovery mode and returns only the first rule broken.
        /// Limited mode needs a nonzero fast timeout (code 19) and, when reduced advertising is
        /// enabled, a nonzero reduced timeout (code 20). General mode needs a fast timeout of 0
        /// (code 21). The reduced timeout is not read in general mode, and other modes always pass.
        /// </summary>
        public static CyCustErr ValidateAdvTimeoutPresence(CyAdvertisementConfiguration advConfig)
        {
            CyCustErr err = CyCustErr.OK;
            if ((advConfig.AdvDiscoveryMode == CyEDiscoveryMode.LIMITED) && (advConfig.AdvFastTimeout == 0))
            {
                err = new CyCustErr(19,
                    ResourceGen.ErrorMsgLimitedAdvTimeoutPresence);
            }
            else if ((advConfig.AdvDiscoveryMode == CyEDiscoveryMode.LIMITED) && (advConfig.EnableReducedAdvertising) && (advConfig.AdvReducedTimeout == 0))
            {
                err = new CyCustErr(20,
                    ResourceGen.ErrorMsgLimitedAdvTimeoutPresence);
            }
            else if ((advConfig.AdvDiscoveryMode == CyEDiscoveryMode.GENERAL) && (advConfig.AdvFastTimeout != 0))
            {
                err = new CyCustErr(21,
                    ResourceGen.ErrorMsgGeneralAdvTimeoutPresence);
            }
        
            return err;
        }

        /// <summary>
        /// In limited discovery mode, the fast timeout plus the reduced timeout (when reduced
        /// advertising is enabled) must not exceed 180. Example: fast 120 and reduced 70 give 190
        /// and code 18 when reduced advertising is on, but only 120 and no error when it is off.
        /// Other modes always pass.
        /// </summary>
        public static CyCustErr ValidateAdvTimeoutMax(CyAdvertisementConfiguration advConfig, int fastTimeoutValue, int slowTimeoutValue)
        {
            CyCustErr err = CyCustErr.OK;

            if (advConfig.AdvDiscoveryMode == CyEDiscoveryMode.LIMITED)
            {
                int totalTimeout = fastTimeoutValue;
                if (advConfig.EnableReducedAdvertising)
                {
                    totalTimeout += slowTimeoutValue;
                }

                if (totalTimeout > 180)
                {
                    err = new CyCustErr(18,
                        ResourceGen.ErrorMsgMaxLimitedAdvTimeout);
                }
            }

            return err;
        }

        /// <summary>
        /// Returns an empty list for a non-connectable role. Otherwise the list always holds three
        /// entries, any of which may be CyCustErr.OK.
        /// </summary>
        public static List<CyCustErr> ValidateSecurityConfiguration(BelmeRixConfiguration bleConfig)
        {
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

        /// <summary>
        /// With no input and no output capability, the AUTHENTICATED and SECURE_CONNECTIONS levels
        /// are rejected with code 27. Every other combination of IO capability and level passes.
        /// </summary>
        public static CyCustErr ValidateSecurityLevel(CySecurityConfiguration securityConfig)
        {
            CyCustErr err = CyCustErr.OK;
            if (securityConfig.IOCapability == CyEIOCapability.NO_INPUT_NO_OUTPUT)
            {
                if ((securityConfig.SecurityLevel == CyESecurityLevel.AUTHENTICATED) || (securityConfig.SecurityLevel == CyESecurityLevel.SECURE_CONNECTIONS))
                {
                    err = new CyCustErr(27, ResourceGen.ErrorMsgSecurityLevelNA);
                }
            }
            return err;
        }

        /// <summary>
        /// Strict pairing is allowed only at the SECURE_CONNECTIONS level; with any other level it
        /// gives code 31.
        /// </summary>
        public static CyCustErr ValidateStrictPairing(CySecurityConfiguration securityConfig)
        {
            CyCustErr err = CyCustErr.OK;
            if (securityConfig.StrictPairing && (securityConfig.SecurityLevel != CyESecurityLevel.SECURE_CONNECTIONS))
            {
                err = new CyCustErr(31, ResourceGen.ErrorStrictPairing);
            }
            return err;
        }

        /// <summary>
        /// Keypress notifications need both the SECURE_CONNECTIONS level and a KEYBOARD or
        /// KEYBOARD_DISPLAY IO capability, and failing either gives code 32. Example:
        /// SECURE_CONNECTIONS with NO_INPUT_NO_OUTPUT fails, while SECURE_CONNECTIONS with
        /// KEYBOARD_DISPLAY passes.
        /// </summary>
        public static CyCustErr ValidateKeypressNotifications(CySecurityConfiguration securityConfig)
        {
            CyCustErr err = CyCustErr.OK;
            if (securityConfig.KeypressNotifications)
            {
                if (securityConfig.SecurityLevel != CyESecurityLevel.SECURE_CONNECTIONS || (securityConfig.IOCapability != CyEIOCapability.KEYBOARD && securityConfig.IOCapability != CyEIOCapability.KEYBOARD_DISPLAY))
                {
                    err = new CyCustErr(32, ResourceGen.ErrorKeypressNotifications);
                }
            }
            return err;
        }

        /// <summary>
        /// The scan window must not exceed the scan interval, first for the fast settings and then,
        /// if reduced scanning is enabled, for the reduced settings. Equal values pass, and both
        /// checks share code 22. For the observer role the method returns after these checks, so
        /// the connection checks are skipped.
        /// </summary>
        public static List<CyCustErr> ValidateCentralConfiguration(CyCentralConfiguration centralConfig)
        {
            List<CyCustErr> errorList = new List<CyCustErr>();
            CyScanConfiguration scanConfig = centralConfig.ScanConfig;

            if (scanConfig.ScanFastWindow > scanConfig.ScanFastInterval)
            {
                errorList.Add(new CyCustErr(22, ResourceGen.ErrorScanWindowVsInterval));
            }

            if (scanConfig.EnableReducedScan && (scanConfig.ScanReducedWindow > scanConfig.ScanReducedInterval))
            {
                errorList.Add(new CyCustErr(22, ResourceGen.ErrorScanWindowVsInterval));
            }

            if(centralConfig.GapRole == CyEGapRole.OBSERVER)
            {
                return errorList;
            }

            // The supervision timeout check runs only when neither the API maximum connection
            // interval nor the API timeout is 65535. Its inputs are ConnectionSlaveLatency,
            // ConnectionInterval.Maximum and ConnectionTimeout, passed as strings to the editor's
            // validator, whose result may be CyCustErr.OK.
            if (scanConfig.ConnectionIntervalApi.Maximum != 65535 && scanConfig.ConnectionTimeoutApi != 65535)
            {
                errorList.Add(CyConnectionEditor.ValidateConnSupervisionTimeout(scanConfig.ConnectionSlaveLatency.ToString(),
                    scanConfig.ConnectionInterval.Maximum.ToString(),
                    scanConfig.ConnectionTimeout.ToString()));
            }

            // A minimum above the maximum is reported (code 15, Connection) only when neither
            // bound is 65535.
            if ((scanConfig.ConnectionIntervalApi.Minimum != 65535) && (scanConfig.ConnectionIntervalApi.Maximum != 65535) && 
                (scanConfig.ConnectionIntervalApi.Minimum > scanConfig.ConnectionIntervalApi.Maximum))
            {
                errorList.Add(new CyCustErr(15, string.Format(ResourceGen.ErrorMinGreaterMaxFormat, "Connection")));
            }

            return errorList;
        }

        /// <summary>
        /// Checks that characteristics carry the descriptors their properties need. The check is
        /// skipped when the profile's GATT role is CLIENT. One characteristic can produce up to
        /// three errors, one for each rule below.
        /// </summary>
        public static List<CyCustErr> ValidateCcdDescriptorPresence(CyProfileExt profile)
        {
            List<CyCustErr> errorList = new List<CyCustErr>();

            CyEGattRole gattRole = profile.GetGattRoleType();
            if(gattRole == CyEGattRole.CLIENT)
            {
                return errorList;
            }

            List<CyProfileTreeItem> characteristics = profile.GetAllExternalCharacteristics(string.Empty);

            string descriptionStr;
            for(int i = 0; i < characteristics.Count; ++i)
            {
                CyCharacteristicExt characteristic = (CyCharacteristicExt)characteristics[i];

                /* Notification and Indication raises error if CCD descriptor is missing */
                if((characteristic.IsPropertyPresent(CyECharacteristicProperties.NOTIFY) || characteristic.IsPropertyPresent(CyECharacteristicProperties.INDICATE)))
                {
                    // Presence is decided by HasChild on the descriptor's string ID alone,
                    // whatever that descriptor's settings are.
                    if(!characteristic.HasChild("org.bluetooth.descriptor.gatt.client_characteristic_configuration"))
                    {
                        // When both NOTIFY and INDICATE are set, the message names NOTIFY.
                        CyECharacteristicProperties prop = (characteristic.IsPropertyPresent(CyECharacteristicProperties.NOTIFY)) ?
                            CyECharacteristicProperties.NOTIFY : CyECharacteristicProperties.INDICATE;
                        errorList.Add(new CyCustErr(10, string.Format(ResourceGen.ErrorMsgNoCcdDescriptor, characteristic.DisplayName,
                            CyCharacteristicPropertyExt.GetName(prop, out descriptionStr), "Client Characteristic Configuration")));
                    }
                }
                
                /* Broadcast raises error if SCCD descriptor is missing */
                if ((characteristic.IsPropertyPresent(CyECharacteristicProperties.BROADCAST)))
                {
                    if (!characteristic.HasChild("org.bluetooth.descriptor.gatt.server_characteristic_configuration"))
                    {
                        CyECharacteristicProperties prop = CyECharacteristicProperties.BROADCAST;
                        errorList.Add(new CyCustErr(9, string.Format(ResourceGen.ErrorMsgNoCcdDescriptor, characteristic.DisplayName,
                            CyCharacteristicPropertyExt.GetName(prop, out descriptionStr), "Server Characteristic Configuration")));
                    }
                }

                /* Characteristic Extended Properties raises error if either Writable Auxiliaries or Reliable Writes is set as Yes */
                if ((characteristic.IsPropertyPresent(CyECharacteristicProperties.WRITABLE_AUXILIARIES) ||
                    characteristic.IsPropertyPresent(CyECharacteristicProperties.RELIABLE_WRITE)))
                {
                    // When both properties are set, the message names WRITABLE_AUXILIARIES.
                    bool isWriteAux = characteristic.IsPropertyPresent(CyECharacteristicProperties.WRITABLE_AUXILIARIES);
                    if (!characteristic.HasChild("org.bluetooth.descriptor.gatt.characteristic_extended_properties"))
                    {
                        CyECharacteristicProperties prop = (isWriteAux) ? CyECharacteristicProperties.WRITABLE_AUXILIARIES : 
                            CyECharacteristicProperties.RELIABLE_WRITE;
                        errorList.Add(new CyCustErr(11, string.Format(ResourceGen.ErrorMsgNoCcdDescriptor, characteristic.DisplayName,
                            CyCharacteristicPropertyExt.GetName(prop, out descriptionStr), "Characteristic Extended Properties")));
                    }
                }
            }

            return errorList;
        }

        /// <summary>
        /// Sends each server service to its service-specific check by StringID; services of other
        /// types get no extra checks here.
        /// </summary>
        public static List<CyCustErr> ValidateServiceSpecificConfig(CyProfileExt profile, CyGapConfiguration gapConfig)
        {
            List<CyCustErr> errorList = new List<CyCustErr>();
            List<CyProfileTreeItem> serviceList = profile.GetAllServices(CyEGattRole.SERVER);

            for (int i = 0; i < serviceList.Count; ++i)
            {
                CyProfileTreeItem service = serviceList[i];
                if (service.StringID == "org.bluetooth.service.environmental_sensing")
                {
                    errorList.AddRange(ValidateEssServiceConfig(service));
                }
                else if (service.StringID == "org.bluetooth.service.automation_io")
                {
                    errorList.AddRange(ValidateAioServiceConfig(service, gapConfig));
                }
                else if(service.StringID == "org.bluetooth.service.cycling_power")
                {
                    errorList.AddRange(ValidateCpsServiceConfig(service));
                }
            }

            return errorList;
        }

        /// <summary>
        /// Applies the environmental sensing rules to each characteristic. Children are cast to
        /// characteristic and descriptor types. Each message is prefixed with the service and
        /// characteristic names from GetItemNamePrefixStr.
        /// </summary>
        public static List<CyCustErr> ValidateEssServiceConfig(CyProfileTreeItem service)
        {
            List<CyCustErr> errorList = new List<CyCustErr>();

            for (int charIndex = 0; charIndex < service.Nodes.Count; ++charIndex)
            {
                CyCharacteristicExt characteristic = (CyCharacteristicExt)service.Nodes[charIndex];
                string itemNamePrefixStr = CyUtils.GetItemNamePrefixStr(service) + CyUtils.GetItemNamePrefixStr(characteristic);

                /* ES Configuration descriptor must be absent if 0 or 1 ES Trigger Setting descriptors are present */
                if ((characteristic.ChildCount("org.bluetooth.descriptor.es_trigger_setting") > 1) &&
                    (!characteristic.HasChild("org.bluetooth.descriptor.es_configuration")))
                {
                    // Example: two trigger setting descriptors without a configuration descriptor
                    // yield code 37, and one trigger setting with a configuration descriptor
                    // yields code 38.
                    errorList.Add(new CyCustErr(37, itemNamePrefixStr + ResourceGen.ErrorESConfigDescAbsent));
                }
                else if ((characteristic.ChildCount("org.bluetooth.descriptor.es_trigger_setting") <= 1) &&
                    (characteristic.HasChild("org.bluetooth.descriptor.es_configuration")))
                {
                    errorList.Add(new CyCustErr(38, itemNamePrefixStr + ResourceGen.ErrorESConfigDescPresent));
                }
                /* All (0 or more) ES Trigger Setting and ES Configuration descriptors must have same read/write permissions */
                else if (characteristic.ChildCount("org.bluetooth.descriptor.es_trigger_setting") > 1)
                {
                    // This branch is reached only with more than one trigger setting and a
                    // configuration descriptor present. While accessPerm still casts to 0, it
                    // takes the current descriptor's permission, so the first compared descriptor
                    // becomes the reference and cannot mismatch itself. The first differing
                    // descriptor adds code 39 and ends the scan, so each characteristic reports at
                    // most once.
                    CyEAccessPermission accessPerm = CyEAccessPermission.NONE;
                    for (int descIndex = 0; descIndex < characteristic.Nodes.Count; ++descIndex)
                    {
                        CyDescriptorExt descriptor = (CyDescriptorExt)characteristic.Nodes[descIndex];
                        if(descriptor.StringID == "org.bluetooth.descriptor.es_trigger_setting" || descriptor.StringID == "org.bluetooth.descriptor.es_configuration")
                        {
                            if((int)accessPerm == 0)
                            {
                                accessPerm = descriptor.Permission.AccessPermission;
                            }
                            if(descriptor.Permission.AccessPermission != accessPerm)
                            {
                                errorList.Add(new CyCustErr(39, itemNamePrefixStr + ResourceGen.ErrorESDescPermissionDiff));
                                break;
                            }
                        }
                    }
                }

                /* User Description descriptor must have read-only permission if Writable Auxiliaries property is absent from characteristic */
                if (!characteristic.IsPropertyPresent(CyECharacteristicProperties.WRITABLE_AUXILIARIES))
                {
                    // Without WRITABLE_AUXILIARIES, a user description descriptor with WRITE or
                    // READ_WRITE access gives code 40, and the break stops after the first one.
                    // This rule runs independently of the ES descriptor branches above.
                    for(int i = 0; i < characteristic.Nodes.Count; ++i)
                    {
                        CyDescriptorExt descriptor = (CyDescriptorExt)characteristic.Nodes[i];
                        if(descriptor.StringID == "org.bluetooth.descriptor.gatt.characteristic_user_description")
                        {
                            if(descriptor.Permission.AccessPermission == CyEAccessPermission.WRITE || descriptor.Permission.AccessPermission == CyEAccessPermission.READ_WRITE)
                            {
                                errorList.Add(new CyCustErr(40, itemNamePrefixStr + ResourceGen.ErrorESWriteAuxNotSet));
                                break;
                            }
                        }
                    }
                }
            }

            return errorList;
        }

        /// <summary>
        /// Limits the size of AIO digital and aggregate characteristics by the GAP MTU. Example:
        /// MtuSize 23 gives maxDigitalLength (23 - 3) * 4 = 80 and maxAggregateLength 20.
        /// </summary>
        public static List<CyCustErr> ValidateAioServiceConfig(CyProfileTreeItem service, CyGapConfiguration gapConfig)
        {
            List<CyCustErr> errorList = new List<CyCustErr>();
            ushort mtu = gapConfig.MtuSize; /* Effective ATT MTU available in SW for application notifications/indications */
            int maxDigitalLength = (mtu - 3) * 4;  /* 4 Digitals = 1 field byte */
            int maxAggregateLength = mtu - 3; /* Useful for Aggregate characteristic */

            for(int i = 0; i < service.Nodes.Count; ++i)
            {
                CyCharacteristicExt characteristic = (CyCharacteristicExt)service.Nodes[i];
                if(characteristic.StringID == "org.bluetooth.characteristic.digital")
                {
                    // The sum of every field's ByteLength is compared with maxDigitalLength. This
                    // rule and the NOTIFY-plus-INDICATE rule below both use code 41, and both can
                    // fire for one characteristic.
                    if(characteristic.FieldList.Sum(x => x.ByteLength) > maxDigitalLength)
                    {
                        errorList.Add(new CyCustErr(41, ResourceGen.ErrorAiosDigitalCharLength, 
                            new object[] { characteristic.DisplayName, maxDigitalLength }));
                    }
                    if(characteristic.IsPropertyPresent(CyECharacteristicProperties.NOTIFY) && 
                        characteristic.IsPropertyPresent(CyECharacteristicProperties.INDICATE))
                    {
                        errorList.Add(new CyCustErr(41, ResourceGen.ErrorAiosDigitalCharPropeties,
                            new object[] { characteristic.DisplayName }));
                    }
                }
                else if(characteristic.StringID == "org.bluetooth.characteristic.aggregate")
                {
                    int numFieldBytes = 0;
                    // The size is computed only when the aggregate has exactly two fields. With
                    // any other field count numFieldBytes stays 0 and no error is possible.
                    if(characteristic.FieldList.Count == 2)
                    {
                        // The first field counts as its ByteLength divided by 4 and rounded up,
                        // plus the second field's full ByteLength. Example: lengths 10 and 15 give
                        // 3 + 15 = 18, which passes a limit of 20.
                        numFieldBytes += (int)Math.Ceiling((double)characteristic.FieldList[0].ByteLength / 4);
                        numFieldBytes += characteristic.FieldList[1].ByteLength;
                    }
                    if (numFieldBytes > maxAggregateLength)
                    {
                        errorList.Add(new CyCustErr(42, ResourceGen.ErrorAiosAggregateCharLength, 
                            new object[] { characteristic.DisplayName, maxAggregateLength }));
                    }
                }
            }

            return errorList;
        }

        /// <summary>
        /// Reads the force/torque choice from the feature characteristic, then checks the
        /// measurement and vector characteristics against it. When no feature characteristic meets
        /// the bit-count condition, the method returns no errors.
        /// </summary>
        public static List<CyCustErr> ValidateCpsServiceConfig(CyProfileTreeItem service)
        {
            List<CyCustErr> errorList = new List<CyCustErr>();
            bool forceBased = false;
            bool foundBitField = false;
            for(int i = 0; i < service.Nodes.Count; ++i)
            {
                CyCharacteristicExt characteristic = (CyCharacteristicExt)service.Nodes[i];
                // The break keeps only the first matching feature characteristic, and later ones
                // are ignored.
                if (characteristic.StringID == "org.bluetooth.characteristic.cycling_power_feature" && characteristic.FieldList.Count > 0 &&
                    characteristic.FieldList[0].BitFieldValue.Count > 16)
                {
                    // A value of 0 in bit 16 of the first field sets forceBased; any other value
                    // clears it.
                    forceBased = (characteristic.FieldList[0].BitFieldValue[16].Value == 0) ? true : false;
                    foundBitField = true;
                    break;
                }
            }
            if(!foundBitField)
            {
                return errorList;
            }
            // torqueTypeStr is inserted into every message this method produces.
            string torqueTypeStr = (forceBased) ? "Force based" : "Torque based";

            for(int i = 0; i < service.Nodes.Count; ++i)
            {
                CyCharacteristicExt characteristic = (CyCharacteristicExt)service.Nodes[i];
                string itemNamePrefixStr = CyUtils.GetItemNamePrefixStr(service) + CyUtils.GetItemNamePrefixStr(characteristic);
                if (characteristic.StringID == "org.bluetooth.characteristic.cycling_power_measurement")
                {
                    // Bits 6 and 7 of the first field are read only when it has more than 7 bits.
                    // A set torque bit with forceBased, or a set force bit without it, gives code
                    // 43. Example: feature bit 16 is 0, so forceBased is true, and bit 7 here is
                    // 1, giving the Extreme Torque Magnitudes message with Force based.
                    if(characteristic.FieldList.Count > 0 && characteristic.FieldList[0].BitFieldValue.Count > 7)
                    {
                        bool forceMagInvalidBit = characteristic.FieldList[0].BitFieldValue[6].Value > 0;
                        bool torqueMagInvalidBit = characteristic.FieldList[0].BitFieldValue[7].Value > 0;
                        if(forceBased && torqueMagInvalidBit)
                        {
                            errorList.Add(new CyCustErr(43, itemNamePrefixStr + string.Format(ResourceGen.ErrorCpsForceTorqueContext, "Extreme Torque Magnitudes Present",
                                torqueTypeStr)));
                        }
                        else if(!forceBased && forceMagInvalidBit)
                        {
                            errorList.Add(new CyCustErr(43, itemNamePrefixStr + string.Format(ResourceGen.ErrorCpsForceTorqueContext, "Extreme Force Magnitudes Present",
                                torqueTypeStr)));
                        }
                    }
                }
                else if(characteristic.StringID == "org.bluetooth.characteristic.cycling_power_vector")
                {
                    // The vector characteristic follows the same rule, using bits 2 and 3 and
                    // requiring more than 3 bits.
                    if (characteristic.FieldList.Count > 0 && characteristic.FieldList[0].BitFieldValue.Count > 3)
                    {
                        bool forceMagInvalidBit = characteristic.FieldList[0].BitFieldValue[2].Value > 0;
                        bool torqueMagInvalidBit = characteristic.FieldList[0].BitFieldValue[3].Value > 0;
                        if (forceBased && torqueMagInvalidBit)
                        {
                            errorList.Add(new CyCustErr(43, itemNamePrefixStr + string.Format(ResourceGen.ErrorCpsForceTorqueContext, "Instantaneous Torque Magnitude Array Present",
                                torqueTypeStr)));
                        }
                        else if (!forceBased && forceMagInvalidBit)
                        {
                            errorList.Add(new CyCustErr(43, itemNamePrefixStr + string.Format(ResourceGen.ErrorCpsForceTorqueContext, "Instantaneous Force Magnitude Array Present",
                                torqueTypeStr)));
                        }
                    }
                }
            }
            
            return errorList;
        }

        /// <summary>
        /// Has its own non-connectable guard, so it returns nothing for such roles even when called
        /// outside ValidateAll. At least 1 channel is required (code 47), and an MtuSize above
        /// 65488 gives code 45; both can be reported together.
        /// </summary>
        public static List<CyCustErr> ValidateL2capConfiguration(BelmeRixConfiguration bleConfig)
        {
            List<CyCustErr> errorList = new List<CyCustErr>();

            if(bleConfig.GapConfiguration.IsGapRoleNonconnectable)
            {
                return errorList;
            }
            
            CyL2capConfiguration l2capConfig = bleConfig.L2capConfiguration;
            if ((l2capConfig.NumChannels <  1))
            {
                errorList.Add(new CyCustErr(47, string.Format(ResourceGen.L2capNumChannelsError, 1)));
            }
            if (l2capConfig.MtuSize > 65488)
            {
                errorList.Add(new CyCustErr(45, string.Format(ResourceGen.MtuSizeError, 65488)));
            }

            return errorList;
        }

        /// <summary>
        /// Applies only in profile mode. On a single-core device the stack must use
        /// ReleaseMode_CM4, and any other setting gives code 49. When isSingleCore is false, every
        /// setting passes.
        /// </summary>
        public static CyCustErr ValidateCpuCore(BelmeRixConfiguration bleConfig, bool isSingleCore)
        {
            CyCustErr err = CyCustErr.OK;
            if (!bleConfig.IsProfileMode)
            {
                return err;
            }

            if (isSingleCore && bleConfig.CpuCore != CyEStackModeVsCore.ReleaseMode_CM4)
            {
                err = new CyCustErr(49, string.Format(ResourceGen.ErrorSingleCpuCore, "Single core (Complete Component on CM4)"));
            }

            return err;
        }

        /// <summary>
        /// Returns OK in PROFILE mode. Otherwise, on a single-core device, HciContrCore must be CM0
        /// or code 50 is reported. ValidateAll calls it only in HCI mode.
        /// </summary>
        public static CyCustErr ValidateHciCpuCore(BelmeRixConfiguration bleConfig, bool isSingleCore)
        {
            CyCustErr err = CyCustErr.OK;
            if (bleConfig.OperationMode == CyEOperationMode.PROFILE)
            {
                return err;
            }

            if (isSingleCore && bleConfig.HciContrCore != CyEHciContrCore.CM0)
            {
                err = new CyCustErr(50, string.Format(ResourceGen.ErrorSingleCpuCore, "CM4"));
            }

            return err;
        }

        /// <summary>
        /// Accepts baud rates from 1 to 1000000 inclusive. Anything outside that range gives code
        /// 51, whose message is prefixed with "Baud rate: " and states the range and bps unit.
        /// </summary>
        public static CyCustErr ValidateBaudRate(BelmeRixConfiguration bleConfig)
        {
            CyCustErr err = CyCustErr.OK;

            if (bleConfig.HciConfiguration.BaudRate < 1 || bleConfig.HciConfiguration.BaudRate > 1000000)
            {
                err = new CyCustErr(51, "Baud rate: " + string.Format(ResourceGen.MsgValueRange, 1, 1000000, ResourceGen.UnitBps));
            }

            return err;
        }
    }
}
