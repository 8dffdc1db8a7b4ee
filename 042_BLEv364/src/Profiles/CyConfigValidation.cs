/*
 * Checks a BLE configuration for conflicts between settings and collects each failure as a
 * CyCustErr built from an ErrorId and a ResourceGen message. ValidateAll is the main entry point:
 * unless HCI mode is on, it runs the GATT profile checks, then the GAP, advertising, security and
 * L2CAP checks in a fixed order, and finally strips CyCustErr.OK entries so only failures remain.
 * Many checks stop early when the profile's GAP role is non-connectable, or is not peripheral or
 * central. DrcValidateBle256v2Features reruns the payload-size and link-layer-privacy checks on
 * their own and appends footnote text to those two errors. Every method is static, shares no
 * state, and only reads the configuration it is given.
 */
using NorleNo.Extensions.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using BLE_v3_64.Controls;

namespace BLE_v3_64.Profiles
{
    /* 
     * These functions are used for validation of custom BLE configuration controls
     * that require validation beyond the BelmeRixConfiguration class validation.
     */

    public class CyConfigValidation
    {
        // Validate all ble valiables and return a list of errors
        public static List<CyCustErr> ValidateAll(BelmeRixConfiguration bleConfig, bool ble256v2)
        {
            // Collects the results of every check in one list. Single-result checks may add
            // CyCustErr.OK placeholders, so the list is filtered before it is returned; callers
            // get only real errors, in the order the checks ran.
            List<CyCustErr> err = new List<CyCustErr>();

            // In HCI mode none of the profile, GAP, security or L2CAP checks apply, so an empty
            // list is returned at once.
            if (bleConfig.IsHciMode)
            {
                return err;
            }

            // The profile checks come first, so their errors appear at the top of the returned
            // list; the GAP, advertising, security and L2CAP errors follow them.
            err.AddRange(ValidateMultipleServiceInstance(bleConfig.Profile));
            // The circular-include check returns one CyCustErr rather than a list, so it is added
            // with Add and can contribute an OK entry that the loop below removes.
            err.Add(ValidateCircularServiceInclude(bleConfig.Profile));
            err.AddRange(ValidateSecondaryServiceInclude(bleConfig.Profile));
            err.AddRange(ValidateCharacteristicFields(bleConfig.Profile));

            err.AddRange(ValidateCcdDescriptorPresence(bleConfig.Profile));
            // Service-specific checks receive the GAP configuration as well, because the AIO
            // service limits depend on the configured MTU size.
            err.AddRange(ValidateServiceSpecificConfig(bleConfig.Profile, bleConfig.GapConfiguration));
            err.AddRange(ValidateCustomClientMultServiceInstance(bleConfig.Profile));

            // This GAP step also reaches ValidateMaxTxRxPayloadSize, and the security step reaches
            // ValidateLinkLayerPrivacy, so ValidateAll covers the same two rules that
            // DrcValidateBle256v2Features checks separately.
            err.AddRange(ValidateGapGeneralConfiguration(bleConfig, ble256v2));
            err.AddRange(ValidatePeripheralConfiguration(bleConfig));
            err.AddRange(ValidateCentralConfiguration(bleConfig));
            err.AddRange(ValidateAdvPacketLength(bleConfig));
            err.AddRange(ValidateAdTypeDoubleInclude(bleConfig));
            err.AddRange(ValidateSecurityConfiguration(bleConfig, ble256v2));
            err.AddRange(ValidateL2capConfiguration(bleConfig));

            // Removing at i and then decrementing i makes the next pass look at the element that
            // shifted into slot i. Example: [OK, OK, E] removes index 0 (i becomes -1, then 0),
            // removes the new index 0 again, and leaves [E].
            for (int i = 0; i < err.Count; i++)
            {
                if (err[i] == CyCustErr.OK)
                    err.RemoveAt(i--);
            }

            return err;
        }

        // Validate features which are applicable to BLE 4.2 only
        public static List<CyCustErr> DrcValidateBle256v2Features(BelmeRixConfiguration bleConfig, bool ble256v2)
        {
            // Runs only the checks that depend on ble256v2 and appends datasheet footnote text to
            // their messages. It does not gate on GAP role, so the privacy check here runs even
            // for roles that ValidateSecurityConfiguration skips.
            List<CyCustErr> err = new List<CyCustErr>();

            // HCI mode returns an empty list, as in ValidateAll.
            if (bleConfig.IsHciMode)
            {
                return err;
            }

            // Always adds two entries, one for the TX size and one for the RX size. Either entry
            // may be OK.
            err.AddRange(ValidateMaxTxRxPayloadSize(bleConfig, ble256v2));
            err.Add(ValidateLinkLayerPrivacy(bleConfig.GapConfiguration.SecurityConfig, ble256v2));

            // Update error messages with datasheet footnotes if neccessary, remove OK messages
            for (int i = 0; i < err.Count; i++)
            {
                // Besides removing OK entries, this loop rewrites the two error kinds in place.
                // Each one is replaced by a new CyCustErr that keeps the same ErrorId, with the
                // footnote appended to its message.
                CyCustErr currentErr = err[i];
                if (currentErr == CyCustErr.OK)
                {
                    err.RemoveAt(i--);
                }
                else if (currentErr.ErrorId == (int)ErrorId.ERROR_ID_LINK_LAYER_PRIVACY)
                {
                    // If both TX and RX payload sizes fail, each of the two payload errors gets
                    // the payload footnote through the branch below.
                    err[i] = new CyCustErr(currentErr.ErrorId, currentErr.Message + ResourceGen.DrcErrorLinkLayerPrivacy);
                }
                else if (currentErr.ErrorId == (int)ErrorId.ERROR_ID_MAX_PAYLOAD_SIZE_4_2)
                {
                    err[i] = new CyCustErr(currentErr.ErrorId, currentErr.Message + ResourceGen.DrcErrorMaxPayloadSize_4_2);
                }
            }

            return err;
        }

        // Ad Types cannot be included into both advertisement and scan response packets
        public static List<CyCustErr> ValidateAdTypeDoubleInclude(BelmeRixConfiguration bleConfig)
        {
            // Returns an empty list when the GAP configuration or either packet is missing, or
            // when the role is not peripheral. Only a peripheral builds these packets.
            CyGapConfiguration gapConfig = bleConfig.GapConfiguration;

            // check GAP settings
            if (gapConfig == null || gapConfig.AdvertisementPacket == null || gapConfig.ScanResponsePacket == null ||
                bleConfig.Profile.IsGapRolePeripheral() == false)
            {
                return new List<CyCustErr>();
            }

            List<CyCustErr> err = new List<CyCustErr>();
            CyAdvertisementPacket advPacket
                = gapConfig.AdvertisementPacket;
            CyAdvertisementPacket scanRespPacket
                = gapConfig.ScanResponsePacket;

            // Only AD types in this list are reported when they appear in both packets. Any other
            // AD type may appear in both without an error.
            byte[] sixteenBitUuidAdTypes = { 0x19, 0x17, 0x18 };

            // Compares every advertisement item with every scan-response item. One error is added
            // for each matching pair, so a listed AD type that appears twice in one packet and
            // once in the other produces two errors.
            for (int i = 0; i < advPacket.Items.Count; i++)
            {
                for (int j = 0; j < scanRespPacket.Items.Count; j++)
                {
                    if (advPacket.Items[i].ADType == scanRespPacket.Items[j].ADType)
                    {
                        for (int k = 0; k < sixteenBitUuidAdTypes.Length; k++)
                        {
                            if (advPacket.Items[i].ADType == sixteenBitUuidAdTypes[k])
                            {
                                // The message names the offending AD type as a hex byte string.
                                err.Add(new CyCustErr((int)ErrorId.ERROR_ID_ADVERTISEMENT_ADTYPE,
                                    ResourceGen.ErrorMsgAdTypeIncludedTwice,
                                    CyUtils.HexByteStr(advPacket.Items[i].ADType)));
                            }
                        }
                    }
                }
            }

            return err;
        }

        // Validate the length of the advertisement and scan response packets
        public static List<CyCustErr> ValidateAdvPacketLength(BelmeRixConfiguration bleConfig)
        {
            // Only peripheral roles send advertisement and scan-response packets, so other roles
            // get an empty list.
            List<CyCustErr> errorsList = new List<CyCustErr>();

            if (!bleConfig.Profile.IsGapRolePeripheral())
            {
                return errorsList;
            }

            CyAdvertisementPacket adPacket = bleConfig.GapConfiguration.AdvertisementPacket;
            CyAdvertisementPacket scanPacket = bleConfig.GapConfiguration.ScanResponsePacket;

            // Measures the serialized packet bytes against a limit of 31. A packet of exactly 31
            // bytes passes; 32 fails.
            if (adPacket.GetPacketAsByteList().Count > 31)
            {
                errorsList.Add(new CyCustErr((int)ErrorId.ERROR_ID_ADVERTISEMENT_TOO_LONG,
                       ResourceGen.ErrorMsgPacketTooLong, ResourceGen.AdvertisementPacketTitle));
            }

            // The scan-response packet is checked on its own against the same limit, so both
            // errors can appear together.
            if (scanPacket.GetPacketAsByteList().Count > 31)
            {
                errorsList.Add(new CyCustErr((int)ErrorId.ERROR_ID_SCAN_RESPONSE_TOO_LONG,
                   ResourceGen.ErrorMsgPacketTooLong, ResourceGen.ScanResponsePacketTitle));
            }

            return errorsList;
        }

        // Validate for any primary service loops
        public static CyCustErr ValidateCircularServiceInclude(CyProfileExt profile)
        {
            // A non-connectable role does not use its GATT layout, so the include loop is not
            // checked.
            if (profile.IsGapRoleNonconnectable())
            {
                return CyCustErr.OK;
            }

            CyCustErr err = CyCustErr.OK;

            // validate for service include loop
            if (profile.VerifyCircularServiceIncludeAll().IsNotOK)
            {
                // The profile performs the loop detection itself; this method only turns a non-OK
                // result into the service-include-loop error.
                err = new CyCustErr((int)ErrorId.ERROR_ID_SERVICE_INCLUDE_LOOP, ResourceGen.ServiceIncludeLoopError);
            }

            return err;
        }

        // Validates that all secondary services are included in a
        // primary service
        public static List<CyCustErr> ValidateSecondaryServiceInclude(CyProfileExt profile)
        {
            // Reports each secondary service that no other service in the GATT server list
            // includes.
            List<CyCustErr> errList = new List<CyCustErr>();

            if (profile.IsGapRoleNonconnectable())
            {
                return errList;
            }

            // check GATT layout only if BLE_GAP_SUPPORTED_ROLE is connectable
            List<CyProfileTreeItem> services = profile.GetAllServices(CyEGattRole.SERVER);

            foreach (CyServiceExt serv in services)
            {
                if (serv.Declaration != CyEServiceDeclaration.Secondary)
                {
                    continue;
                }

                bool primaryIncludesService = false;
                // The inner scan walks the full server list. Any service whose IncludedServices
                // contains the secondary service's ID counts as including it, and a service with a
                // null list is skipped.
                foreach (CyServiceExt includingService in services)
                {
                    if (includingService.IncludedServices != null
                        && includingService.IncludedServices.Contains(serv.ID))
                    {
                        primaryIncludesService = true;
                        break;
                    }
                }

                // Each unincluded secondary service yields one error naming that service.
                if (!primaryIncludesService)
                {
                    errList.Add(new CyCustErr((int)ErrorId.ERROR_ID_SECONDARY_SERVICE_INCLUDE,
                        ResourceGen.ErrorMsgSecondaryServiceNotIncluded, serv.DisplayName));
                }
            }

            return errList;
        }

        // Validates that there are not multiple services of the same type, but
        // allows multiple version of custom services
        public static List<CyCustErr> ValidateMultipleServiceInstance(CyProfileExt profile)
        {
            // Flags two server services that share a UUID, unless either one is the custom service
            // or the UUID is on the list of services that allow multiple instances.
            List<CyCustErr> errList = new List<CyCustErr>();

            if (profile.IsGapRoleNonconnectable())
            {
                return errList;
            }

            // The UUID list of services that allow multiple instances is fetched once and reused
            // for every pair.
            List<CyProfileTreeItem> services = profile.GetAllServices(CyEGattRole.SERVER);
            List<string> supportedServiceList = CyProfileData.GetMultInstServicesUuid();

            // Checks each pair i<j once. The break after an error limits each i to one error.
            // Example: three non-custom services A, B and C with the same unsupported UUID give
            // (A,B) from i=0, (B,C) from i=1 and nothing from i=2, so two errors.
            for (int i = 0; i < services.Count; i++)
            {
                for (int j = i + 1; j < services.Count; j++)
                {
                    // UUIDs are compared with CyUtils.UuidEqual, not plain string equality.
                    if (CyUtils.UuidEqual(services[i].UUID, services[j].UUID)
                        && services[i].StringID != CyProfileData.CustomServiceId
                        && services[j].StringID != CyProfileData.CustomServiceId)
                    {
                        bool supported = false;
                        for (int k = 0; k < supportedServiceList.Count; k++)
                        {
                            // Searches the multi-instance list for the shared UUID; a match means
                            // this pair is allowed.
                            if (CyUtils.UuidEqual(supportedServiceList[k], services[i].UUID))
                            {
                                supported = true;
                                break;
                            }
                        }

                        if (!supported)
                        {
                            errList.Add(new CyCustErr((int)ErrorId.ERROR_ID_SERVICE_UUID_EQUAL,
                                ResourceGen.ErrorMsgMultServiceInstance, services[i].DisplayName, services[j].DisplayName));
                            break;
                        }
                    }
                }
            }

            return errList;
        }

        // Validates that custom client services match custom servers
        public static List<CyCustErr> ValidateCustomClientMultServiceInstance(CyProfileExt profile)
        {
            // Checks that client-side custom services sharing a UUID have the same characteristic
            // and descriptor UUID layout.
            List<CyCustErr> errList = new List<CyCustErr>();

            if (profile.IsGapRoleNonconnectable())
            {
                return errList;
            }

            // The list returned for the client role is filtered in place, walking backwards so
            // RemoveAt does not shift items that are still to be visited.
            List<CyProfileTreeItem> services = profile.GetAllServices(CyEGattRole.CLIENT);
            // remove services that are not custom
            for (int i = services.Count - 1; i >= 0; i--)
            {
                if (services[i].StringID != CyProfileData.CustomServiceId)
                {
                    services.RemoveAt(i);
                }
            }

            if (services.Count > 0)
            {
                // FindDiffBetweenNodes returns a flat list in which items 2k and 2k+1 form one
                // mismatching pair, so the loop runs Count/2 times.
                List<CyProfileTreeItem> diffNodes = FindDiffBetweenNodes(services);
                for (int i = 0; i < diffNodes.Count / 2; i++)
                {
                    // The message is chosen from the first item of the pair: a characteristic pair
                    // gets the characteristic-difference text, anything else the
                    // service-difference text. The variable holds that message text.
                    string errorId = CyProfileData.GetBleObjectType(diffNodes[i * 2].StringID) == CyEBleOblectType.CHARACTERISTIC
                                    ? ResourceGen.ErrorCustomClientCharDiff
                                    : ResourceGen.ErrorCustomClientServiceDiff;
                    errList.Add(new CyCustErr(errorId, diffNodes[i * 2].DisplayName, diffNodes[i * 2 + 1].DisplayName));
                }
            }

            return errList;
        }

        /// <summary>
        /// Returns mismatching pairs flattened into one list: two adds per mismatch, so the count
        /// is always even. The first pass compares same-UUID nodes with each other; the second
        /// compares same-UUID siblings inside one node.
        /// </summary>
        private static List<CyProfileTreeItem> FindDiffBetweenNodes(List<CyProfileTreeItem> nodes)
        {
            List<CyProfileTreeItem> errNodes = new List<CyProfileTreeItem>();
            // When two nodes share a UUID, their child UUID lists are compared first. A difference
            // adds the pair at once.
            for (int i = 0; i < nodes.Count - 1; i++)
            {
                for (int j = i + 1; j < nodes.Count; j++)
                {
                    if (CyUtils.UuidEqual(nodes[i].UUID, nodes[j].UUID))
                    {
                        CyProfileTreeItem node1 = nodes[i];
                        CyProfileTreeItem node2 = nodes[j];
                        bool same = TwoNodeUuidListsEqual(node1, node2);

                        // If the child lists match, children that share a UUID are compared one
                        // level deeper. The first difference found adds the parent pair, not the
                        // children, and stops the search for that pair.
                        if (same)
                        {
                            for (int m = 0; m < node1.Nodes.Count; m++)
                            {
                                for (int n = 0; n < node2.Nodes.Count; n++)
                                {
                                    CyProfileTreeItem child1 = node1.Nodes[m];
                                    CyProfileTreeItem child2 = node2.Nodes[n];
                                    if (CyUtils.UuidEqual(child1.UUID, child2.UUID))
                                    {
                                        same = TwoNodeUuidListsEqual(child1, child2);
                                        if (!same)
                                        {
                                            errNodes.Add(node1);
                                            errNodes.Add(node2);
                                            break;
                                        }
                                    }
                                }

                                // Leaves the outer child loop after a difference, so the same
                                // parent pair is not added twice.
                                if (!same)
                                {
                                    break;
                                }
                            }
                        }
                        else
                        {
                            errNodes.Add(node1);
                            errNodes.Add(node2);
                        }
                    }
                }
            }

            // Second pass: inside each node, two children with the same UUID whose own child UUID
            // lists differ are added as a pair of children. For services, these are
            // characteristics, which selects the characteristic message.
            for (int i = 0; i < nodes.Count; i++)
            {
                CyProfileTreeItem node = nodes[i];
                for (int j = 0; j < node.Nodes.Count - 1; j++)
                {
                    for (int k = j + 1; k < node.Nodes.Count; k++)
                    {
                        CyProfileTreeItem child1 = node.Nodes[j];
                        CyProfileTreeItem child2 = node.Nodes[k];
                        if (CyUtils.UuidEqual(child1.UUID, child2.UUID)
                            && !TwoNodeUuidListsEqual(child1, child2))
                        {
                            errNodes.Add(child1);
                            errNodes.Add(child2);
                            // The break moves on to the next child j, so one child can still pair
                            // with later siblings through other j values.
                            break;
                        }
                    }
                }
            }

            return errNodes;
        }

        /// <summary>
        /// Compares the children's UUIDs as multisets, ignoring order and honoring repeats.
        /// Example: [A,A,B] and [B,A,A] are equal. Two empty child lists are equal.
        /// </summary>
        private static bool TwoNodeUuidListsEqual(CyProfileTreeItem node1, CyProfileTreeItem node2)
        {
            bool same = true;
            List<string> uuidList1 = new List<string>();
            List<string> uuidList2 = new List<string>();
            for (int i = 0; i < node1.Nodes.Count; i++)
            {
                uuidList1.Add(node1.Nodes[i].UUID);
            }

            for (int i = 0; i < node2.Nodes.Count; i++)
            {
                uuidList2.Add(node2.Nodes[i].UUID);
            }

            // Each step removes one item from list1 and, if a UUID match is found, one from list2.
            // A missing match leaves the counts unequal. Example: [A,B] vs [B,C]: B matches,
            // giving [A] vs [C]; A does not match, giving [] vs [C]; so the result is false.
            for (int i = uuidList1.Count - 1; i >= 0; i--)
            {
                // Unequal counts at any step, including at the start, already decide the result,
                // so the loop stops.
                if (uuidList1.Count != uuidList2.Count)
                {
                    same = false;
                    break;
                }

                for (int j = 0; j < uuidList2.Count; j++)
                {
                    if (CyUtils.UuidEqual(uuidList1[i], uuidList2[j]))
                    {
                        uuidList2.RemoveAt(j);
                        break;
                    }
                }
                uuidList1.RemoveAt(i);
            }
            // Catches the last unmatched item, whose removal from list1 happens after the final
            // in-loop count check.
            if (uuidList1.Count != uuidList2.Count)
            {
                same = false;
            }

            return same;
        }

        // Validates that all charateristic fields have at least one option
        // selected and is not empty.
        public static List<CyCustErr> ValidateCharacteristicFields(CyProfileExt profile)
        {
            // Asks each external characteristic and each of its descriptors to validate its own
            // fields. Each failing item is reported once, however many of its fields failed.
            List<CyCustErr> errList = new List<CyCustErr>();

            if (profile.IsGapRoleNonconnectable())
            {
                return errList;
            }

            // The empty string passed here is the filter argument of
            // GetAllExternalCharacteristics.
            List<CyProfileTreeItem> chars = profile.GetAllExternalCharacteristics(string.Empty);
            foreach (CyCharacteristicExt ch in chars)
            {
                if (ch.ValidateFields().Count > 0)
                {
                    errList.Add(new CyCustErr((int)ErrorId.ERROR_ID_COID_VALUE_ERROR,
                        ResourceGen.ErrorCharacteristicValue, ch.DisplayName));
                }

                // Every child node of a characteristic is treated as a descriptor here.
                foreach (CyDescriptorExt desc in ch.Nodes)
                {
                    if (desc.ValidateFields().Count > 0)
                    {
                        errList.Add(new CyCustErr((int)ErrorId.ERROR_ID_DESCRIPTOR_VALUE_ERROR,
                            ResourceGen.ErrorDescriptorValue, desc.DisplayName));
                    }
                }
            }

            return errList;
        }

        // Validates the GAP general options
        public static List<CyCustErr> ValidateGapGeneralConfiguration(BelmeRixConfiguration bleConfig, bool ble256v2)
        {
            // Groups the TX power check with the two payload-size checks. The TX power check
            // returns OK for non-connectable roles, but the payload checks run for every role.
            List<CyCustErr> errList = new List<CyCustErr>();
            // ValidateTxPowerLevel returns one result, which may be OK; the payload helper always
            // contributes two entries.
            errList.Add(ValidateTxPowerLevel(bleConfig));
            errList.AddRange(ValidateMaxTxRxPayloadSize(bleConfig, ble256v2));
            return errList;
        }

        // Validates that if both advertisingscanning and conection are TX Power Level
        // 3dBm, both should be 3dBm.
        public static CyCustErr ValidateTxPowerLevel(BelmeRixConfiguration bleConfig)
        {
            // Level 3 must be used for both TX power settings or for neither. Example:
            // advertising/scan 3 with connection 0 fails; 3 and 3 passes; 0 and 1 passes, since
            // neither is 3.
            CyCustErr err = CyCustErr.OK;

            // Non-connectable roles are skipped before the levels are compared.
            if (bleConfig.Profile.IsGapRoleNonconnectable())
            {
                return err;
            }

            if (bleConfig.GapConfiguration.TxPowerLevelAdvScan == 3 ||
                bleConfig.GapConfiguration.TxPowerLevelConnection == 3)
            {
                if (bleConfig.GapConfiguration.TxPowerLevelAdvScan !=
                    bleConfig.GapConfiguration.TxPowerLevelConnection)
                {
                    err = new CyCustErr((int)ErrorId.ERROR_ID_TX_POWER_LEVEL_3, ResourceGen.ErrorTxPowerLevel3dBm);
                }
            }

            return err;
        }

        // Validates the peripheral configuration for a peripheral role
        public static List<CyCustErr> ValidatePeripheralConfiguration(BelmeRixConfiguration bleConfig)
        {
            // Runs for peripheral roles. The connection checks are skipped for BROADCASTER; the
            // advertising checks run whenever the advertising interval is enabled.
            List<CyCustErr> errList = new List<CyCustErr>();

            if (!bleConfig.Profile.IsGapRolePeripheral())
            {
                return errList;
            }

            CyAdvertisementConfiguration advConfig = bleConfig.GapConfiguration.AdvertisementConfig;

            if (bleConfig.Profile.GapRole != CyEGapRole.BROADCASTER)
            {
                // Validate connection interval parameters
                if (advConfig.ConnectionIntervalApi.Maximum != CyUtils.PARAM_NOT_USED &&
                    advConfig.ConnectionTimeoutApi != CyUtils.PARAM_NOT_USED)
                {
                    errList.Add(CyConnectionEditor.ValidateConnSupervisionTimeout(
                        advConfig.ConnectionSlaveLatency.ToString(), advConfig.ConnectionInterval.Maximum.ToString(),
                        advConfig.ConnectionTimeout.ToString()));
                }

                // Validate min is not greater than max for the connection interval range
                if (advConfig.ConnectionIntervalApi.Minimum != CyUtils.PARAM_NOT_USED &&
                    advConfig.ConnectionIntervalApi.Maximum != CyUtils.PARAM_NOT_USED &&
                    advConfig.ConnectionIntervalApi.Minimum > advConfig.ConnectionIntervalApi.Maximum)
                {
                    // The minimum and maximum interval are compared only when both are set.
                    // Example: minimum 40 and maximum 20 add the "Connection" min/max error.
                    errList.Add(new
                        CyCustErr((int)ErrorId.ERROR_ID_GAP_MIN_GREATER_MAX, ResourceGen.ErrorMinGreaterMaxFormat, "Connection"));
                }
            }

            // Validate adverisement settings
            if (advConfig.IsAdvIntervalEnabled)
            {
                // Validate min is not greater than max for both the fast and reduced settings
                if (advConfig.AdvFastScanIntervalApi.Minimum > advConfig.AdvFastScanIntervalApi.Maximum)
                {
                    errList.Add(new
                        CyCustErr((int)ErrorId.ERROR_ID_GAP_MIN_GREATER_MAX, ResourceGen.ErrorMinGreaterMaxFormat, "Advertising"));
                }

                if (advConfig.EnableReducedAdvertising &&
                    advConfig.AdvReducedScanIntervalApi.Minimum > advConfig.AdvReducedScanIntervalApi.Maximum)
                {
                    errList.Add(new
                        CyCustErr((int)ErrorId.ERROR_ID_GAP_MIN_GREATER_MAX, ResourceGen.ErrorMinGreaterMaxFormat, "Advertising"));
                }

                // Validate the timeout value
                errList.Add(ValidateAdvTimeoutMax(advConfig, advConfig.AdvFastTimeout, advConfig.AdvReducedTimeout));

                // Validate Discovery Mode / Timeout presence
                errList.Add(ValidateAdvTimeoutPresence(advConfig));
            }

            return errList;
        }

        // Validate Timeout value according to the Discovery Mode
        public static CyCustErr ValidateAdvTimeoutPresence(CyAdvertisementConfiguration advConfig)
        {
            // Returns at most one error. In LIMITED mode, a zero fast timeout is reported first; a
            // zero reduced timeout is reported only when the fast one is set and reduced
            // advertising is on.
            CyCustErr err = CyCustErr.OK;
            if (advConfig.AdvDiscoveryMode == CyEDiscoveryMode.LIMITED
                && advConfig.AdvFastTimeout == 0)
            {
                err = new CyCustErr((int)ErrorId.ERROR_ID_GAP_LIMITED_ADV_TIMEOUT_PRESENCE,
                    ResourceGen.ErrorMsgLimitedAdvTimeoutPresence);
            }
            else if (advConfig.AdvDiscoveryMode == CyEDiscoveryMode.LIMITED
                && advConfig.EnableReducedAdvertising
                && advConfig.AdvReducedTimeout == 0)
            {
                err = new CyCustErr((int)ErrorId.ERROR_ID_GAP_LIMITED_ADV_TIMEOUT_PRESENCE_2,
                    ResourceGen.ErrorMsgLimitedAdvTimeoutPresence);
            }

            // GENERAL mode fails when the fast timeout is not zero. The reduced timeout is not
            // checked in this mode.
            if (advConfig.AdvDiscoveryMode == CyEDiscoveryMode.GENERAL
                && advConfig.AdvFastTimeout != 0)
            {
                err = new CyCustErr((int)ErrorId.ERROR_ID_GAP_GENERAL_ADV_TIMEOUT_PRESENCE,
                    ResourceGen.ErrorMsgGeneralAdvTimeoutPresence);
            }

            return err;
        }

        // Validates that the scan timeout value is less than the max value
        public static CyCustErr ValidateScanTimeoutMax(CyScanConfiguration scanConfig)
        {
            // Fails when the fast scan timeout exceeds CyUtils.MAX_TIMEOUT, or when reduced
            // scanning is enabled and the reduced timeout exceeds it. The reduced value is ignored
            // while reduced scanning is off.
            CyCustErr err = CyCustErr.OK;
            if (scanConfig.ScanFastTimeout > CyUtils.MAX_TIMEOUT ||
                (scanConfig.EnableReducedScan && scanConfig.ScanReducedTimeout > CyUtils.MAX_TIMEOUT))
            {
                err = new CyCustErr((int)ErrorId.ERROR_ID_GAP_ADV_TIMEOUT_MAX, ResourceGen.ErrorMsgScanTimeoutMax);
            }
            return err;
        }

        // Validates that the timeout value is less than the max value
        public static CyCustErr ValidateAdvTimeoutMax(CyAdvertisementConfiguration advConfig, int fastTimeoutValue, int slowTimeoutValue)
        {
            // The per-value maximum is checked first. Only if both values are within it does
            // LIMITED mode also check their combined length.
            CyCustErr err = CyCustErr.OK;
            if (fastTimeoutValue > CyUtils.MAX_TIMEOUT ||
                (advConfig.EnableReducedAdvertising && slowTimeoutValue > CyUtils.MAX_TIMEOUT))
            {
                err = new CyCustErr((int)ErrorId.ERROR_ID_GAP_ADV_TIMEOUT_MAX, ResourceGen.ErrorMsgAdvTimeoutMax);
            }
            else if (advConfig.AdvDiscoveryMode == CyEDiscoveryMode.LIMITED)
            {
                // must be under 180 seconds for limited mode
                int total = fastTimeoutValue;
                // The reduced timeout counts toward the total only when reduced advertising is on.
                // Example: fast 100 and reduced 500 with reduced advertising off gives a total of
                // 100.
                if (advConfig.EnableReducedAdvertising)
                {
                    total += slowTimeoutValue;
                }
                // A total exactly equal to CyUtils.MAX_LIMITED_ADV_TIMEOUT still passes; only a
                // larger total fails.
                if (total > CyUtils.MAX_LIMITED_ADV_TIMEOUT)
                {
                    err = new CyCustErr((int)ErrorId.ERROR_ID_GAP_ADV_TIMEOUT_MAX_LIMITED,
                        ResourceGen.ErrorMsgMaxLimitedAdvTimeout);
                }
            }
            return err;
        }

        // 4.2 validation
        public static List<CyCustErr> ValidateMaxTxRxPayloadSize(BelmeRixConfiguration bleConfig, bool ble256v2)
        {
            // Always returns two entries, TX first, then RX. Callers filter out the OK ones.
            return new List<CyCustErr>()
            {
                ValidateMaxPayloadSize(bleConfig.GapConfiguration.MaxTxPayloadSize, ble256v2),
                ValidateMaxPayloadSize(bleConfig.GapConfiguration.MaxRxPayloadSize, ble256v2)
            };
        }

        // 4.2 validation
        public static CyCustErr ValidateMaxPayloadSize(ushort value, bool ble256v2)
        {
            // Without ble256v2 the size must be exactly 27. Example: 251 fails and 27 passes; with
            // ble256v2 set, any value passes here.
            const byte MAX_PAYLOAD = 27;
            return !ble256v2 && value != MAX_PAYLOAD
                ? new CyCustErr((int)ErrorId.ERROR_ID_MAX_PAYLOAD_SIZE_4_2, ResourceGen.ErrorMaxPayloadSize_4_2, MAX_PAYLOAD)
                : CyCustErr.OK;
        }

        // Validates the Security configuration
        public static List<CyCustErr> ValidateSecurityConfiguration(BelmeRixConfiguration bleConfig, bool ble256v2)
        {
            // Runs four single-result checks for connectable roles, adding one entry each, OK or
            // error.
            List<CyCustErr> errList = new List<CyCustErr>();

            if (bleConfig.Profile.IsGapRoleNonconnectable())
            {
                return errList;
            }

            CySecurityConfiguration securityConfig = bleConfig.GapConfiguration.SecurityConfig;

            errList.Add(ValidateSecurityLevel(securityConfig));
            errList.Add(ValidateKeypressNotifications(securityConfig));
            // The bonded-device and whitelist sizes are passed both inside the config and as text;
            // the text forms are what the helper parses.
            errList.Add(ValidateMaxWhitelistSize(securityConfig,
                securityConfig.MaxBondedDevices.ToString(), securityConfig.MaxWhitelistSize.ToString()));
            errList.Add(ValidateLinkLayerPrivacy(securityConfig, ble256v2));
            return errList;
        }

        // Validate Security Level and I/O Capability dependency
        public static CyCustErr ValidateSecurityLevel(CySecurityConfiguration securityConfig)
        {
            // A NO_INPUT_NO_OUTPUT I/O capability cannot be combined with the AUTHENTICATED or
            // SECURE_CONNECTIONS security levels.
            CyCustErr err = CyCustErr.OK;

            if (securityConfig.IOCapability == CyEIOCapability.NO_INPUT_NO_OUTPUT)
            {
                if (securityConfig.SecurityLevel == CyESecurityLevel.AUTHENTICATED
                    || securityConfig.SecurityLevel == CyESecurityLevel.SECURE_CONNECTIONS)
                {
                    err = new CyCustErr((int)ErrorId.ERROR_ID_SECURITY_LEVEL_NA, ResourceGen.ErrorMsgSecurityLevelNA);
                }
            }

            return err;
        }

        // Validate max bonded devices and max white list size
        public static CyCustErr ValidateMaxWhitelistSize(CySecurityConfiguration securityConfig,
            string maxBondedDevicesText, string maxWhitelistSizeText)
        {
            bool valid = true;
            CyCustErr err = CyCustErr.OK;
            byte maxBondedDevicesValue, maxWhitelistSizeValue;

            // Both texts must parse as a byte (0 to 255). Because & does not short-circuit, both
            // TryParse calls always run. Example: "300" fails to parse, so OK is returned.
            if (valid &
                Byte.TryParse(maxBondedDevicesText, out maxBondedDevicesValue) &
                Byte.TryParse(maxWhitelistSizeText, out maxWhitelistSizeValue))
            {
                // The error needs all three conditions: auto-populating the whitelist from bonded
                // devices, NO_BONDING, and a whitelist smaller than the bonded-device count.
                if (securityConfig.AutoPopWhitelistBondedDev &&
                    securityConfig.Bonding == CyEBonding.NO_BONDING &&
                    securityConfig.MaxWhitelistSize < securityConfig.MaxBondedDevices)
                {
                    err = new CyCustErr((int)ErrorId.ERROR_ID_SECURITY_WHITELIST_SIZE,
                        ResourceGen.ErrorMsgSecurityMaxWhitelistSize);
                }
            }

            return err;
        }

        // Validate Security Level and I/O Capability dependency
        public static CyCustErr ValidateKeypressNotifications(CySecurityConfiguration securityConfig)
        {
            CyCustErr err = CyCustErr.OK;

            // Keypress notifications need the SECURE_CONNECTIONS level and a KEYBOARD or
            // KEYBOARD_DISPLAY I/O capability. Example: SECURE_CONNECTIONS with NO_INPUT_NO_OUTPUT
            // fails.
            if (securityConfig.KeypressNotifications)
            {
                if (securityConfig.SecurityLevel != CyESecurityLevel.SECURE_CONNECTIONS
                    || (securityConfig.IOCapability != CyEIOCapability.KEYBOARD
                    && securityConfig.IOCapability != CyEIOCapability.KEYBOARD_DISPLAY))
                {
                    err = new CyCustErr((int)ErrorId.ERROR_ID_KEYPRESS_NOTIFICATIONS, ResourceGen.ErrorKeypressNotifications);
                }
            }

            return err;
        }

        // 4.2 Link Layer Privacy validation
        public static CyCustErr ValidateLinkLayerPrivacy(CySecurityConfiguration securityConfig, bool ble256v2)
        {
            // Link layer privacy is allowed only when ble256v2 is set; if privacy is disabled, the
            // result is always OK.
            return securityConfig.EnableLinkLayerPrivacy && !ble256v2
                ? new CyCustErr((int)ErrorId.ERROR_ID_LINK_LAYER_PRIVACY, ResourceGen.ErrorLinkLayerPrivacy)
                : CyCustErr.OK;
        }

        // Validates the central configuration for a central/master role
        public static List<CyCustErr> ValidateCentralConfiguration(BelmeRixConfiguration bleConfig)
        {
            // Runs for central roles. The scan-timeout check always runs; the connection checks
            // are skipped for OBSERVER.
            List<CyCustErr> errList = new List<CyCustErr>();

            if (!bleConfig.Profile.IsGapRoleCentral())
            {
                return errList;
            }

            CyScanConfiguration scanConfig = bleConfig.GapConfiguration.ScanConfig;

            // Validate scan timeout
            errList.Add(ValidateScanTimeoutMax(scanConfig));

            if (bleConfig.Profile.GapRole != CyEGapRole.OBSERVER)
            {
                // Validate connection interval parameters
                if (scanConfig.ConnectionIntervalApi.Maximum != CyUtils.PARAM_NOT_USED &&
                    scanConfig.ConnectionTimeoutApi != CyUtils.PARAM_NOT_USED)
                {
                    // Mirrors the peripheral connection checks but reads the scan configuration's
                    // connection parameters.
                    errList.Add(CyConnectionEditor.ValidateConnSupervisionTimeout(
                        scanConfig.ConnectionSlaveLatency.ToString(), scanConfig.ConnectionInterval.Maximum.ToString(),
                        scanConfig.ConnectionTimeout.ToString()));
                }

                // Validate min is not greater than max for the connection interval range
                if (scanConfig.ConnectionIntervalApi.Minimum != CyUtils.PARAM_NOT_USED &&
                    scanConfig.ConnectionIntervalApi.Maximum != CyUtils.PARAM_NOT_USED &&
                    scanConfig.ConnectionIntervalApi.Minimum > scanConfig.ConnectionIntervalApi.Maximum)
                {
                    // Adds the same "Connection" min/max error as the peripheral path, only when
                    // both interval bounds are set.
                    errList.Add(new
                        CyCustErr((int)ErrorId.ERROR_ID_GAP_MIN_GREATER_MAX, ResourceGen.ErrorMinGreaterMaxFormat, "Connection"));
                }
            }

            return errList;
        }

        // Validates that the Client or Server Descriptor is present for MST/Notiy and BroadCast
        // or if the descriptor is not automatically generated for the service
        public static List<CyCustErr> ValidateCcdDescriptorPresence(CyProfileExt profile)
        {
            // Checks only GATT server layouts of connectable roles, because a client does not host
            // these descriptors.
            List<CyCustErr> errList = new List<CyCustErr>();

            if (profile.IsGapRoleNonconnectable() || profile.GetGattRoleType() == CyEGattRole.CLIENT)
            {
                return errList;
            }

            // The checks are independent, so one characteristic can add up to three errors, one
            // for each missing descriptor.
            List<CyProfileTreeItem> chars = profile.GetAllExternalCharacteristics(string.Empty);

            foreach (CyCharacteristicExt ch in chars)
            {
                string name;

                if (ch.IsPropertyPresent(CyECharacteristicProperties.NOTIFY)
                    || ch.IsPropertyPresent(CyECharacteristicProperties.INDICATE))
                {
                    if (!ch.HasChild(CyDescriptorExt.CLIENT))
                    {
                        // When both NOTIFY and INDICATE are set, the message names NOTIFY.
                        CyECharacteristicProperties property = ch.IsPropertyPresent(CyECharacteristicProperties.NOTIFY)
                            ? CyECharacteristicProperties.NOTIFY : CyECharacteristicProperties.INDICATE;
                        errList.Add(new CyCustErr((int)ErrorId.ERROR_ID_NO_CCD_DESCRIPTOR, ResourceGen.ErrorMsgNoCcdDescriptor,
                            ch.DisplayName, CyCharacteristicPropertyExt.GetName(property, out name), "Client Characteristic Configuration"));
                    }
                }

                if (ch.IsPropertyPresent(CyECharacteristicProperties.BROADCAST)
                    && !ch.HasChild(CyDescriptorExt.SERVER))
                {
                    // The three missing-descriptor errors share one message format and differ by
                    // the property and descriptor names passed in.
                    errList.Add(new CyCustErr((int)ErrorId.ERROR_ID_NO_SCC_DESCRIPTOR, ResourceGen.ErrorMsgNoCcdDescriptor,
                        ch.DisplayName, CyCharacteristicPropertyExt.GetName(CyECharacteristicProperties.BROADCAST, out name),
                        "Server Characteristic Configuration"));
                }


                if (ch.IsPropertyPresent(CyECharacteristicProperties.WRITABLE_AUXILIARIES)
                    || ch.IsPropertyPresent(CyECharacteristicProperties.RELIABLE_WRITE))
                {
                    // When both WRITABLE_AUXILIARIES and RELIABLE_WRITE are set, the message names
                    // WRITABLE_AUXILIARIES.
                    bool isProperty1Present = ch.IsPropertyPresent(CyECharacteristicProperties.WRITABLE_AUXILIARIES);
                    if (!ch.HasChild(CyDescriptorExt.EXTENDED_PROPERTIES))
                    {
                        errList.Add(new CyCustErr((int)ErrorId.ERROR_ID_NO_EXTENDED_PROPERTIES_DESCRIPTOR,
                            ResourceGen.ErrorMsgNoCcdDescriptor, ch.DisplayName,
                            CyCharacteristicPropertyExt.GetName(
                                isProperty1Present ? CyECharacteristicProperties.WRITABLE_AUXILIARIES : CyECharacteristicProperties.RELIABLE_WRITE, out name),
                            "Characteristic Extended Properties"));
                    }
                }
            }

            return errList;
        }

        // Validates service specific configuration
        public static List<CyCustErr> ValidateServiceSpecificConfig(CyProfileExt profile, CyGapConfiguration gapConfig)
        {
            // Sends each server service to its own checker by StringID; services other than ESS,
            // AIO and CPS are not checked. No GAP-role gate is applied here.
            List<CyCustErr> errList = new List<CyCustErr>();

            List<CyProfileTreeItem> services = profile.GetAllServices(CyEGattRole.SERVER);

            foreach (CyProfileTreeItem service in services)
            {
                if (service.StringID == CyProfileData.UuidEssServ)
                {
                    errList.AddRange(ValidateEssServiceConfig(service));
                }
                else if (service.StringID == CyProfileData.UuidAioServ)
                {
                    errList.AddRange(ValidateAioServiceConfig(service, gapConfig));
                }
                else if (service.StringID == CyProfileData.UuidCpsServ)
                {
                    errList.AddRange(ValidateCpsServiceConfig(service));
                }
            }

            return errList;
        }

        // Validates Environmental Sensing Service configuration
        public static List<CyCustErr> ValidateEssServiceConfig(CyProfileTreeItem service)
        {
            List<CyCustErr> errList = new List<CyCustErr>();

            // Every child of the service is treated as a characteristic. The message prefix is
            // built from the service and characteristic names.
            foreach (CyCharacteristicExt ch in service.Nodes)
            {
                string errorMsgDescripField
                    = CyUtils.GetItemNamePrefixStr(service) + CyUtils.GetItemNamePrefixStr(ch);

                // With more than one trigger-setting descriptor, a configuration descriptor is
                // required; with one or none, it must be absent. Example: two triggers and no
                // configuration fail; zero or one trigger with a configuration fails.
                if (ch.ChildCount(CyDescriptorExt.ES_TRIGGER_SETTING) > 1
                    && !ch.HasChild(CyDescriptorExt.ES_CONFIGURATION))
                {
                    errList.Add(new CyCustErr((int)ErrorId.ERROR_ID_ES_NO_CONFIG_DESCRIPTOR,
                        errorMsgDescripField + ResourceGen.ErrorESConfigDescAbsent));
                }
                else if (ch.ChildCount(CyDescriptorExt.ES_TRIGGER_SETTING) <= 1
                    && ch.HasChild(CyDescriptorExt.ES_CONFIGURATION))
                {
                    errList.Add(new CyCustErr((int)ErrorId.ERROR_ID_ES_UNUSED_CONFIG_DESCRIPTOR,
                        errorMsgDescripField + ResourceGen.ErrorESConfigDescPresent));
                }
                else if (ch.ChildCount(CyDescriptorExt.ES_TRIGGER_SETTING) > 1)
                {
                    // validate that all descriptors have the same permissions
                    CyEAccessPermission permission = CyEAccessPermission.NONE;
                    foreach (CyDescriptorExt desc in ch.Nodes)
                    {
                        if (desc.StringID == CyDescriptorExt.ES_TRIGGER_SETTING
                            || desc.StringID == CyDescriptorExt.ES_CONFIGURATION)
                        {
                            // NONE also means "not yet set", so the reference comes from the first
                            // matching descriptor whose permission is not NONE. The first mismatch
                            // adds one error and stops.
                            if (permission == CyEAccessPermission.NONE)
                            {
                                permission = desc.Permission.AccessPermission;
                            }

                            if (desc.Permission.AccessPermission != permission)
                            {
                                errList.Add(new CyCustErr((int)ErrorId.ERROR_ID_ES_DESC_PERMISSION_DIFF,
                                    errorMsgDescripField + ResourceGen.ErrorESDescPermissionDiff));
                                break;
                            }
                        }
                    }
                }

                // Without the WRITABLE_AUXILIARIES property, a user-description descriptor must
                // not be writable. One WRITE or READ_WRITE descriptor adds a single error.
                if (!ch.IsPropertyPresent(CyECharacteristicProperties.WRITABLE_AUXILIARIES))
                {
                    // validate Writable Aux Property for descriptors
                    foreach (CyDescriptorExt desc in ch.Nodes)
                    {
                        if (desc.StringID == CyDescriptorExt.USER_DESCRIPTION)
                        {
                            if (desc.Permission.AccessPermission == CyEAccessPermission.WRITE
                                || desc.Permission.AccessPermission == CyEAccessPermission.READ_WRITE)
                            {
                                errList.Add(new CyCustErr((int)ErrorId.ERROR_ID_ES_USER_DESC_WRITABLE,
                                    errorMsgDescripField + ResourceGen.ErrorESWriteAuxNotSet));
                                break;
                            }
                        }
                    }
                }
            }

            return errList;
        }

        // Validates AIoS service configuration
        public static List<CyCustErr> ValidateAioServiceConfig(CyProfileTreeItem service, CyGapConfiguration gapConfig)
        {
            List<CyCustErr> errorsList = new List<CyCustErr>();

            // Both limits come from the MTU minus CyUtils.MTU_HEADER_SIZE. Example: an MTU 10
            // bytes above the header size gives an aggregate limit of 10 and a digital limit of
            // 40.
            ushort sizeMtu = gapConfig.MtuSize;
            int sizeMaxDigital = (sizeMtu - CyUtils.MTU_HEADER_SIZE) * 4;
            int sizeMaxAggregate = sizeMtu - CyUtils.MTU_HEADER_SIZE;

            foreach (CyCharacteristicExt characteristic in service.Nodes)
            {
                if (characteristic.StringID == CyProfileData.UuidAioDigital)
                {
                    // check that length of digital is not too long
                    if (characteristic.FieldList.Sum<CyFieldExt>(x => x.ByteLength) > sizeMaxDigital)
                    {
                        errorsList.Add(new CyCustErr((int)ErrorId.ERROR_ID_AIO_DIGITAL_CHAR_LENGTH_ERROR,
                            ResourceGen.ErrorAiosDigitalCharLength, characteristic.DisplayName, sizeMaxDigital));
                    }

                    // Check that notify and indicate properties are both not enabled.
                    if (characteristic.IsPropertyPresent(CyECharacteristicProperties.NOTIFY) &&
                        characteristic.IsPropertyPresent(CyECharacteristicProperties.INDICATE))
                    {
                        errorsList.Add(new CyCustErr((int)ErrorId.ERROR_ID_AIO_DIGITAL_CHAR_LENGTH_ERROR,
                            ResourceGen.ErrorAiosDigitalCharPropeties, characteristic.DisplayName));
                    }
                }
                else if (characteristic.StringID == CyProfileData.UuidAioAggregate)
                {
                    // check that aggregate is not too long
                    int size = 0;
                    // The size is computed only when the characteristic has exactly two fields;
                    // otherwise it stays 0 and always passes. The first field counts as its byte
                    // length divided by four, rounded up. Example: fields of 10 and 5 bytes give 3
                    // + 5 = 8.
                    if (characteristic.FieldList.Count == 2)
                    {
                        size += (int)Math.Ceiling(characteristic.FieldList[0].ByteLength / 4.0);
                        size += characteristic.FieldList[1].ByteLength;
                    }

                    if (size > sizeMaxAggregate)
                    {
                        errorsList.Add(new CyCustErr((int)ErrorId.ERROR_ID_AIO_AGGREGATE_CHAR_LENGTH_ERROR,
                            ResourceGen.ErrorAiosAggregateCharLength, characteristic.DisplayName, sizeMaxAggregate));
                    }
                }
            }

            return errorsList;
        }

        // Validates CPS service configuration
        public static List<CyCustErr> ValidateCpsServiceConfig(CyProfileTreeItem service)
        {
            List<CyCustErr> errorsList = new List<CyCustErr>();

            // First finds the feature characteristic to learn whether the service is force- or
            // torque-based; the second loop then checks the measurement and vector flags against
            // that.
            bool isForceBased = false;
            bool wasFound = false;

            foreach (CyCharacteristicExt characteristic in service.Nodes)
            {
                // The bit-count guard keeps index 16 in range. If no feature characteristic
                // qualifies, no conflicts are checked.
                if (characteristic.StringID == CyProfileData.UuidCpsFeatureChar
                    && characteristic.FieldList.Count > 0
                    && characteristic.FieldList[0].BitFieldValue.Count > 16)
                {
                    var bitfield = characteristic.FieldList[0];
                    // Table 3.21 in CPS 1.5 spec
                    isForceBased = bitfield.BitFieldValue[16].Value == 0;
                    wasFound = true;
                    break;
                }
            }

            if (wasFound == false)
            {
                return errorsList;
            }

            // This label is inserted into every conflict message to name the configured mode.
            string forceTorqueType = isForceBased ? "Force based" : "Torque based";

            // iterate through Measurement and Force Torque Vector Chars to find bits contradicting above feature
            foreach (CyCharacteristicExt characteristic in service.Nodes)
            {
                string errorMsgDescripField
                    = CyUtils.GetItemNamePrefixStr(service) + CyUtils.GetItemNamePrefixStr(characteristic);

                // At least eight flag bits are needed so that indexes 6 and 7 exist.
                if (characteristic.StringID == CyProfileData.UuidCpsMeasurementChar
                    && characteristic.FieldList.Count > 0 /* flags field */
                    && characteristic.FieldList[0].BitFieldValue.Count > 7) /* flags is enough bits */
                {
                    var flagsField = characteristic.FieldList[0];
                    // Table 3.22 in CPS 1.5 spec
                    bool forceMagnitudeIsExtreme = flagsField.BitFieldValue[6].Value > 0;
                    bool torqueMagnitudeIsExtreme = flagsField.BitFieldValue[7].Value > 0;
                    // Only the extreme magnitude of the opposite kind conflicts. Example:
                    // force-based with bit 7 set is reported; force-based with bit 6 set is not.
                    if (isForceBased && torqueMagnitudeIsExtreme)
                    {
                        errorsList.Add(new CyCustErr((int)ErrorId.ERROR_ID_CPS_FORCE_OR_TORQUE_MEASUREMENT_CONFLICT,
                            errorMsgDescripField + string.Format(ResourceGen.ErrorCpsForceTorqueContext, "Extreme Torque Magnitudes Present", forceTorqueType)));
                    }
                    else if (isForceBased == false && forceMagnitudeIsExtreme)
                    {
                        errorsList.Add(new CyCustErr((int)ErrorId.ERROR_ID_CPS_FORCE_OR_TORQUE_MEASUREMENT_CONFLICT,
                            errorMsgDescripField + string.Format(ResourceGen.ErrorCpsForceTorqueContext, "Extreme Force Magnitudes Present", forceTorqueType)));
                    }
                }
                else if (characteristic.StringID == CyProfileData.UuidCpsVectorChar
                    && characteristic.FieldList.Count > 0 /* flags field */
                    && characteristic.FieldList[0].BitFieldValue.Count > 3) /* flags is enough bits */
                {
                    var flagsField = characteristic.FieldList[0];
                    // Table 3.27 in CPS 1.5 spec
                    bool forceArrayIsPresent = flagsField.BitFieldValue[2].Value > 0;
                    bool torqueArrayIsPresent = flagsField.BitFieldValue[3].Value > 0;
                    // As above, only the array of the opposite kind conflicts: a torque array in
                    // force-based mode, or a force array in torque-based mode.
                    if (isForceBased && torqueArrayIsPresent)
                    {
                        errorsList.Add(new CyCustErr((int)ErrorId.ERROR_ID_CPS_FORCE_OR_TORQUE_MEASUREMENT_CONFLICT,
                            errorMsgDescripField + string.Format(ResourceGen.ErrorCpsForceTorqueContext, "Instantaneous Torque Magnitude Array Present", forceTorqueType)));
                    }
                    else if (isForceBased == false && forceArrayIsPresent)
                    {
                        errorsList.Add(new CyCustErr((int)ErrorId.ERROR_ID_CPS_FORCE_OR_TORQUE_MEASUREMENT_CONFLICT,
                            errorMsgDescripField + string.Format(ResourceGen.ErrorCpsForceTorqueContext, "Instantaneous Force Magnitude Array Present", forceTorqueType)));
                    }
                }
            }

            return errorsList;
        }

        // Validates the L2CAP Configuration
        public static List<CyCustErr> ValidateL2capConfiguration(BelmeRixConfiguration bleConfig)
        {
            List<CyCustErr> errList = new List<CyCustErr>();

            // Non-connectable roles skip the L2CAP checks.
            if (bleConfig.Profile.IsGapRoleNonconnectable())
            {
                return errList;
            }

            CyL2capConfiguration l2capConfig = bleConfig.L2capConfiguration;

            // The channel count must be at least 1 (Byte.MinValue + 1). The same 1 is passed into
            // the message as a byte.
            if (l2capConfig.NumChannels < Byte.MinValue + 1)
                errList.Add(new CyCustErr((int)ErrorId.ERROR_ID_L2CAP_NUM_OF_CHANNELS_ZERO,
                    ResourceGen.L2capNumChannelsError, (byte)(Byte.MinValue + 1)));
            // The MTU and MPS limits are checked independently, so one config can add several
            // errors.
            if (l2capConfig.MtuSize > CyUtils.MAX_ALLOWED_MTU_SIZE)
                errList.Add(new CyCustErr((int)ErrorId.ERROR_ID_L2CAP_MTU_ERROR,
                    ResourceGen.MtuSizeError, CyUtils.MAX_ALLOWED_MTU_SIZE));
            if (l2capConfig.MpsSize > CyUtils.MAX_ALLOWED_MTU_SIZE)
                errList.Add(new CyCustErr((int)ErrorId.ERROR_ID_L2CAP_MPS_ERROR,
                    ResourceGen.MpsSizeError, CyUtils.MAX_ALLOWED_MTU_SIZE));
            // MPS may equal the MTU but not exceed it. Example: MTU 100 with MPS 200 adds this
            // error, plus the MPS maximum error if 200 is above CyUtils.MAX_ALLOWED_MTU_SIZE.
            if (l2capConfig.MpsSize > l2capConfig.MtuSize)
                errList.Add(new CyCustErr((int)ErrorId.ERROR_ID_L2CAP_MPS_VS_MTU_ERROR, ResourceGen.MpsVsMtuSizeError));

            return errList;
        }
    }
}
