/*
 * Checks a BLE component configuration for rule violations and returns them as lists of CyCustErr.
 * ValidateAll runs the profile, GAP, advertising, security and L2CAP checks in turn and then drops
 * the OK results. DrcValidateBle256v2Features reruns only the payload-size and link-layer-privacy
 * checks and extends their messages. Each check returns either a single CyCustErr that may be OK
 * or a list that can still hold OK entries, and both entry points filter those out. Most checks
 * skip themselves when the profile's GAP role makes them irrelevant, and the ble256v2 flag decides
 * whether larger payloads and link-layer privacy are allowed.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using CyUtils = BLE_v3_10.CyUtils;

namespace BLE_v3_10.Profiles
{
    public class CyConfigValidation
    {
        /// <summary>
        /// Entry point for the full check. The errors come out in the order of the fourteen calls
        /// below, because each result is appended as it is produced before the OK placeholders are
        /// removed.
        /// </summary>
        public static List<NorleNo.Extensions.Common.CyCustErr> ValidateAll(BelmeRixConfiguration bleConfig, bool ble256v2)
        {
            List<NorleNo.Extensions.Common.CyCustErr> ret = new List<NorleNo.Extensions.Common.CyCustErr>();
                       
            // In HCI mode none of the checks run, so ValidateAll returns an empty list for any HCI
            // configuration.
            if (bleConfig.OperationMode == CyEOperationMode.HCI)
                return ret;

            ret.AddRange(ValidateMultipleServiceInstance(bleConfig.Profile));
            // ValidateCircularServiceInclude returns one CyCustErr rather than a list, so an OK
            // value is added here and is removed later by the filtering loop.
            ret.Add(ValidateCircularServiceInclude(bleConfig.Profile));
            ret.AddRange(ValidateSecondaryServiceInclude(bleConfig.Profile));
            ret.AddRange(ValidateCharacteristicFields(bleConfig.Profile));
            ret.AddRange(ValidateCcdDescriptorPresence(bleConfig.Profile));
            ret.AddRange(ValidateServiceSpecificConfig(bleConfig.Profile));
            ret.AddRange(ValidateCustomClientMultServiceInstance(bleConfig.Profile));
            // Besides the Tx power check, this call also runs both Tx/Rx payload size checks.
            // Payload size is therefore checked in the full pass as well as in
            // DrcValidateBle256v2Features.
            ret.AddRange(ValidateGapGeneralConfiguration(bleConfig, ble256v2));
            ret.AddRange(ValidatePeripheralConfiguration(bleConfig));
            ret.AddRange(ValidateCentralConfiguration(bleConfig));
            ret.AddRange(ValidateAdvPacketLength(bleConfig));
            ret.AddRange(ValidateAdTypeDoubleInclude(bleConfig));
            ret.AddRange(ValidateSecurityConfiguration(bleConfig, ble256v2));
            ret.AddRange(ValidateL2capConfiguration(bleConfig));
            
            // Removes OK entries in place. Decrementing i after RemoveAt makes the loop look again
            // at the index the next item shifted into. For example, [OK, OK, E] becomes [OK, E] at
            // i=0, i drops to -1 and returns to 0, the second OK is removed the same way, and [E]
            // is left.
            for (int i = 0; i < ret.Count; i++)
            {
                if (ret[i] == NorleNo.Extensions.Common.CyCustErr.OK)
                    ret.RemoveAt(i--);
            }

            return ret;
        }

        /// <summary>
        /// Runs only the checks tied to ble256v2 support: the Tx and Rx payload sizes and
        /// link-layer privacy. HCI mode yields an empty list here too.
        /// </summary>
        public static List<NorleNo.Extensions.Common.CyCustErr> DrcValidateBle256v2Features(BelmeRixConfiguration bleConfig, bool ble256v2)
        {
            List<NorleNo.Extensions.Common.CyCustErr> ret = new List<NorleNo.Extensions.Common.CyCustErr>();

            if (bleConfig.OperationMode == CyEOperationMode.HCI)
                return ret;

            ret.AddRange(ValidateMaxTxRxPayloadSize(bleConfig, ble256v2));
            // ValidateLinkLayerPrivacy returns a single value, which may be OK until the loop
            // below removes it.
            ret.Add(ValidateLinkLayerPrivacy(bleConfig.GapConfiguration.SecurityConfig, ble256v2));

            // Uses the same in-place OK removal as ValidateAll. Non-OK link-layer-privacy or
            // max-payload errors are replaced by new errors with the same id and the message
            // extended by a resource string, so the DRC output carries extra text that the full
            // pass does not.
            for (int i = 0; i < ret.Count; i++)
            {
                NorleNo.Extensions.Common.CyCustErr error = ret[i];
                if (error == NorleNo.Extensions.Common.CyCustErr.OK)
                    ret.RemoveAt(i--);
                else if (error.ErrorId == (uint)ECyConfigErrId.idLinkLayerPrivacy)
                    ret[i] = new NorleNo.Extensions.Common.CyCustErr(error.ErrorId, error.Message + ResourceGen.DrcErrorLinkLayerPrivacy);
                else if (error.ErrorId == (uint)ECyConfigErrId.idMaxPayloadSize)
                    ret[i] = new NorleNo.Extensions.Common.CyCustErr(error.ErrorId, error.Message + ResourceGen.DrcErrorMaxPayloadSize_4_2);
            }

            return ret;
        }

        /// <summary>
        /// Reports AD types that appear in both the advertisement and scan response packets when
        /// they are in the restricted list below. Returns an empty list when the GAP config or
        /// either packet is null, or when the role is not peripheral.
        /// </summary>
        public static List<NorleNo.Extensions.Common.CyCustErr> ValidateAdTypeDoubleInclude(BelmeRixConfiguration bleConfig)
        {
            CyGapConfiguration config = bleConfig.GapConfiguration;
            if (config == null || config.AdvertisementPacket == null || config.ScanResponsePacket == null || !bleConfig.Profile.IsGapRolePeripheral())
                return new List<NorleNo.Extensions.Common.CyCustErr>();

            List<NorleNo.Extensions.Common.CyCustErr> ret = new List<NorleNo.Extensions.Common.CyCustErr>();
            CyAdvertisementPacket advPacket = config.AdvertisementPacket;
            CyAdvertisementPacket srPacket = config.ScanResponsePacket;
            byte[] noInclTwiceAdList = new byte[] { 0x19, 0x17, 0x18 }; // Appearance, Public Target Address, Random Target Address
            // Every advertisement item is compared with every scan response item, so each matching
            // pair yields its own error. An AD type that appears once in the advertisement and
            // twice in the scan response produces two identical errors.
            for(int advListIndex = 0; advListIndex < advPacket.Items.Count; advListIndex++)
            {
                for (int srListIndex = 0; srListIndex < srPacket.Items.Count; srListIndex++)
                {
                    if(advPacket.Items[advListIndex].ADType == srPacket.Items[srListIndex].ADType)
                    {
                        for (int adTypeIndex = 0; adTypeIndex < noInclTwiceAdList.Length; adTypeIndex++)
                        {
                            if(advPacket.Items[advListIndex].ADType == noInclTwiceAdList[adTypeIndex])
                            {
                                ret.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idIncludedTwice,
                                    string.Format(ResourceGen.ErrorMsgAdTypeIncludedTwice, CyUtils.HexByteStr(advPacket.Items[advListIndex].ADType))));
                            }
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Runs only for peripheral roles and checks the serialized size of each packet separately.
        /// </summary>
        public static List<NorleNo.Extensions.Common.CyCustErr> ValidateAdvPacketLength(BelmeRixConfiguration bleConfig)
        {
            List<NorleNo.Extensions.Common.CyCustErr> ret = new List<NorleNo.Extensions.Common.CyCustErr>();
            if (!bleConfig.Profile.IsGapRolePeripheral())
                return ret;

            CyAdvertisementPacket advPacket = bleConfig.GapConfiguration.AdvertisementPacket;
            CyAdvertisementPacket srPacket = bleConfig.GapConfiguration.ScanResponsePacket;
            // Each packet may hold at most 31 bytes once serialized. A 32-byte advertisement gives
            // idPacketTooLong and a 32-byte scan response gives idScanRspPacketTooLong; both can
            // be reported together.
            if (advPacket.GetPacketAsByteList().Count > 31)
                ret.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idPacketTooLong,
                    string.Format(ResourceGen.ErrorMsgPacketTooLong, ResourceGen.AdvertisementPacketTitle)));
            if (srPacket.GetPacketAsByteList().Count > 31)
                ret.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idScanRspPacketTooLong,
                    string.Format(ResourceGen.ErrorMsgPacketTooLong, ResourceGen.ScanResponsePacketTitle)));
            return ret;
        }

        /// <summary>
        /// Wraps the profile's own circular-include check. Any non-OK result from
        /// VerifyCircularServiceIncludeAll is replaced by a fixed id and message, so the original
        /// error text is not passed on. Nonconnectable roles get OK without any check.
        /// </summary>
        public static NorleNo.Extensions.Common.CyCustErr ValidateCircularServiceInclude(CyProfileExt profile)
        {
            if(profile.IsGapRoleNonconnectable())
                return NorleNo.Extensions.Common.CyCustErr.OK;

            NorleNo.Extensions.Common.CyCustErr ret = NorleNo.Extensions.Common.CyCustErr.OK;
            
            NorleNo.Extensions.Common.CyCustErr err = profile.VerifyCircularServiceIncludeAll();
            if (err.IsNotOK)
                ret = new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idCircularServiceInclude, ResourceGen.ServiceIncludeLoopError);

            return ret;
        }

        /// <summary>
        /// Every secondary server service must appear, by service ID, in some server service's
        /// IncludedServices list; otherwise one error names that service.
        /// </summary>
        public static List<NorleNo.Extensions.Common.CyCustErr> ValidateSecondaryServiceInclude(CyProfileExt profile)
        {
            List<NorleNo.Extensions.Common.CyCustErr> ret = new List<NorleNo.Extensions.Common.CyCustErr>();

            if (profile.IsGapRoleNonconnectable())
                return ret;

            // The list holds server services only. Each entry is treated as a CyServiceExt so its
            // declaration and included services can be read.
            List<CyProfileTreeItem> serviceList = profile.GetAllServices(CyEGattRole.SERVER);
            for (int i = 0; i < serviceList.Count; i++)
            {
                CyServiceExt service = serviceList[i] as CyServiceExt;
                if (service.Declaration != CyEServiceDeclaration.Secondary)
                    continue;

                bool includedInOtherService = false;
                // The scan covers the whole list, the secondary service itself included, and stops
                // at the first service found to include it. Services whose IncludedServices is
                // null are passed over.
                for (int j = 0; j < serviceList.Count; j++)
                {
                    CyServiceExt otherService = serviceList[j] as CyServiceExt;
                    if (otherService.IncludedServices != null && otherService.IncludedServices.Contains(service.ID))
                    {
                        includedInOtherService = true;
                        break;
                    }
                }


                if (!includedInOtherService)
                    ret.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idSecondaryServiceNotIncluded, 
                        string.Format(ResourceGen.ErrorMsgSecondaryServiceNotIncluded, service.DisplayName)));
            }

            return ret;
        }

        /// <summary>
        /// Finds pairs of server services with equal UUIDs, ignoring custom services, and reports a
        /// pair when its UUID is not among the services allowed to repeat.
        /// </summary>
        public static List<NorleNo.Extensions.Common.CyCustErr> ValidateMultipleServiceInstance(CyProfileExt profile)
        {
            List<NorleNo.Extensions.Common.CyCustErr> ret = new List<NorleNo.Extensions.Common.CyCustErr>();
            
            if (profile.IsGapRoleNonconnectable())
                return ret;

            List<CyProfileTreeItem> children = profile.GetAllServices(CyEGattRole.SERVER);
            // GetMultInstServicesUuid supplies the UUIDs of services that may appear more than
            // once; duplicates of these pass.
            List<string> multipleInstList = CyProfileData.GetMultInstServicesUuid();

            for (int i = 0; i < children.Count; i++)
            {
                for (int j = i + 1; j < children.Count; j++)
                {
                    // UUIDs are compared with UuidEqual rather than plain string equality. A pair
                    // is skipped when either member is a custom service.
                    if (CyUtils.UuidEqual(children[i].UUID, children[j].UUID) && 
                        children[i].StringID != "org.bluetooth.service.custom" && 
                        children[j].StringID != "org.bluetooth.service.custom")
                    {
                        // found duplicate items
                        #region Check If is not in the Mult Inst List
                        bool isMultipleEnabledService = false;
                        for (int k = 0; k < multipleInstList.Count; k++)
                        {
                            if (CyUtils.UuidEqual(multipleInstList[k], children[i].UUID))
                            {
                                isMultipleEnabledService = true;
                                break;
                            }
                        }
                        if (!isMultipleEnabledService)
                        {
                            // The break leaves only the j loop, so each service i reports at most
                            // one partner, but later values of i still report. Three instances A,
                            // B and C of a single-instance service therefore give errors (A,B) and
                            // (B,C), not (A,C).
                            ret.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idMultipleServiceInstance,
                                string.Format(ResourceGen.ErrorMsgMultServiceInstance, children[i].DisplayName, children[j].DisplayName)));
                            // single instance
                            // stop validation
                            break;
                        }
                        #endregion
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Among GATT client services, keeps only the custom ones and reports pairs that share a
        /// UUID but differ in child structure, as found by FindDiffBetweenNodes.
        /// </summary>
        public static List<NorleNo.Extensions.Common.CyCustErr> ValidateCustomClientMultServiceInstance(CyProfileExt profile)
        {
            List<NorleNo.Extensions.Common.CyCustErr> ret = new List<NorleNo.Extensions.Common.CyCustErr>();

            if (profile.IsGapRoleNonconnectable())
                return ret;

            List<CyProfileTreeItem> customChildren = profile.GetAllServices(CyEGattRole.CLIENT);
            // Removal runs from the end so that RemoveAt never shifts an item that has not yet
            // been visited.
            for (int i = customChildren.Count - 1; i >= 0; i--)
            {
                if (customChildren[i].StringID != "org.bluetooth.service.custom")
                    customChildren.RemoveAt(i);
            }
            
            // With no custom client services left there is nothing to compare, and the list stays
            // empty.
            if (customChildren.Count > 0)
            {
                List<CyProfileTreeItem> difList = FindDiffBetweenNodes(customChildren);

                // difList holds flat pairs at even and odd indices, so Count/2 errors are built.
                // The message template depends on whether the first item of the pair is a
                // characteristic or a service. These errors are built with the message-only
                // constructor, without an ECyConfigErrId.
                for (int i = 0; i < difList.Count / 2; i++)
                {
                    string strId = CyProfileData.GetBleObjectType(difList[i * 2].StringID) == CyEBleOblectType.CHARACTERISTIC ?
                        ResourceGen.ErrorCustomClientCharDiff : ResourceGen.ErrorCustomClientServiceDiff;
                    ret.Add(new NorleNo.Extensions.Common.CyCustErr(string.Format(strId, 
                        difList[i * 2].DisplayName, difList[i * 2 + 1].DisplayName)));
                }
            }

            return ret;
        }

        // in each list find nodes with same uuid and compare their uuids lists
        private static List<CyProfileTreeItem> FindDiffBetweenNodes(List<CyProfileTreeItem> nodes)
        {
            // The result is a list of pairs: each two consecutive entries share a UUID but differ
            // below it. The first pass compares every pair of top-level nodes. The second pass
            // compares sibling children within each node.
            List<CyProfileTreeItem> diffList = new List<CyProfileTreeItem>();
            for (int i = 0; i < nodes.Count - 1; i++)
            {
                for (int j = i + 1; j < nodes.Count; j++)
                {
                    // For two nodes with the same UUID, the UUID multisets of their direct
                    // children are compared first. If those match, each pair of children with
                    // equal UUIDs across the two nodes has its own child list compared, one level
                    // deeper. A mismatch at either level records the two top-level nodes, not the
                    // children.
                    if (CyUtils.UuidEqual(nodes[i].UUID, nodes[j].UUID))
                    {
                        CyProfileTreeItem node1 = nodes[i];
                        CyProfileTreeItem node2 = nodes[j];
                        bool isEqual = TwoNodeUuidListsEqual(node1, node2);

                        if (isEqual)
                        {
                            //look at nodes in deep
                            for (int k = 0; k < node1.Nodes.Count; k++)
                            {
                                for (int h = 0; h < node2.Nodes.Count; h++)
                                {
                                    CyProfileTreeItem node = node1.Nodes[k];
                                    CyProfileTreeItem otherNode = node2.Nodes[h];
                                    if (CyUtils.UuidEqual(node.UUID, otherNode.UUID))
                                    {
                                        isEqual = TwoNodeUuidListsEqual(node, otherNode);
                                        // The break ends the h loop, and the check after it ends
                                        // the k loop. A node pair is therefore recorded at most
                                        // once from the deeper comparison.
                                        if (!isEqual)
                                        {
                                            diffList.Add(node1);
                                            diffList.Add(node2);
                                            break;
                                        }
                                    }
                                }
                                if (!isEqual)
                                    break;
                            }
                        }
                        else
                        {
                            diffList.Add(node1);
                            diffList.Add(node2);
                        }
                    }
                }
            }

            // handle duplicate nodes in a row
            for (int i = 0; i < nodes.Count; i++)
            {
                // Second pass: inside one node, two children with the same UUID whose own child
                // lists differ are recorded as a pair of those children. These pairs sit one level
                // below the first pass's pairs, which is why the caller picks its message by
                // object type.
                CyProfileTreeItem node = nodes[i];
                for (int k = 0; k < node.Nodes.Count - 1; k++)
                {
                    for (int h = k + 1; h < node.Nodes.Count; h++)
                    {
                        CyProfileTreeItem node1 = node.Nodes[k];
                        CyProfileTreeItem node2 = node.Nodes[h];
                        if (CyUtils.UuidEqual(node1.UUID, node2.UUID))
                        {
                            bool isEqual = TwoNodeUuidListsEqual(node1, node2);
                            if (!isEqual)
                            {
                                diffList.Add(node1);
                                diffList.Add(node2);
                                // The break ends only the h loop, so child k reports at most one
                                // mismatching later sibling, while later values of k are still
                                // checked.
                                break;
                            }
                        }
                    }
                }
            }

            return diffList;
        }

        /// <summary>
        /// Compares the UUIDs of the two nodes' direct children as multisets, ignoring order. Each
        /// entry of the first list, taken from the end, removes one equal UUID from the second
        /// list, and the two counts are compared before each step and again at the end. Two
        /// childless nodes compare equal.
        /// </summary>
        private static bool TwoNodeUuidListsEqual(CyProfileTreeItem node1, CyProfileTreeItem node2)
        {
            bool isEqual = true;
            List<string> uuidList1 = new List<string>();
            List<string> uuidList2 = new List<string>();
            for (int i = 0; i < node1.Nodes.Count; i++) uuidList1.Add(node1.Nodes[i].UUID);
            for (int i = 0; i < node2.Nodes.Count; i++) uuidList2.Add(node2.Nodes[i].UUID);

            // Example: [A,B] against [A,C]. B finds no match, so only list1 shrinks, leaving [A]
            // against [A,C], and the next count check sees 1 versus 2 and gives false. Duplicates
            // count too: [A,A] against [A,B] ends at 0 versus 1 and is unequal.
            for (int i = uuidList1.Count - 1; i >= 0; i--)
            {
                if (uuidList1.Count != uuidList2.Count)
                {
                    isEqual = false;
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

            if (uuidList1.Count != uuidList2.Count)
                isEqual = false;
            return isEqual;
        }
        /// <summary>
        /// For each external characteristic, one error is added if its ValidateFields returns
        /// anything, however many field errors there are. Each descriptor child with field errors
        /// adds one more. The individual field messages are not copied into the result.
        /// </summary>
        public static List<NorleNo.Extensions.Common.CyCustErr> ValidateCharacteristicFields(CyProfileExt profile)
        {
            List<NorleNo.Extensions.Common.CyCustErr> ret = new List<NorleNo.Extensions.Common.CyCustErr>();

            if (profile.IsGapRoleNonconnectable())
                return ret;

            List<CyProfileTreeItem> children = profile.GetAllExternalCharacteristics(string.Empty);
            for (int i = 0; i < children.Count; i++)
            {
                CyCharacteristicExt charact = children[i] as CyCharacteristicExt;
                List<NorleNo.Extensions.Common.CyCustErr> errList = charact.ValidateFields();
                if (errList.Count > 0)
                {
                    ret.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idCharacteristicValue,
                        string.Format(ResourceGen.ErrorCharacteristicValue, charact.DisplayName)));
                }

                for (int j = 0; j < charact.Nodes.Count; j++)
                {
                    CyDescriptorExt descr = charact.Nodes[j] as CyDescriptorExt;
                    List<NorleNo.Extensions.Common.CyCustErr> errList2 = descr.ValidateFields();
                    if (errList2.Count > 0)
                    {
                        ret.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idDescriptorValue,
                            string.Format(ResourceGen.ErrorDescriptorValue, descr.DisplayName)));
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Groups the Tx power check with the two payload size checks. The result can contain OK
        /// entries, which ValidateAll filters out.
        /// </summary>
        public static List<NorleNo.Extensions.Common.CyCustErr> ValidateGapGeneralConfiguration(BelmeRixConfiguration bleConfig, bool ble256v2)
        {
            List<NorleNo.Extensions.Common.CyCustErr> ret = new List<NorleNo.Extensions.Common.CyCustErr>();

            ret.Add(ValidateTxPowerLevel(bleConfig));
            ret.AddRange(ValidateMaxTxRxPayloadSize(bleConfig, ble256v2));

            return ret;
        }

        /// <summary>
        /// When either the advertising/scan or the connection Tx power level equals 3, the two
        /// levels must be equal. Levels 3 and 3 pass, 3 and 0 fail, and a pair without a 3 is not
        /// checked. Nonconnectable roles are skipped.
        /// </summary>
        public static NorleNo.Extensions.Common.CyCustErr ValidateTxPowerLevel(BelmeRixConfiguration bleConfig)
        {
            NorleNo.Extensions.Common.CyCustErr ret = NorleNo.Extensions.Common.CyCustErr.OK;
            if (bleConfig.Profile.IsGapRoleNonconnectable())
                return ret;

            if (bleConfig.GapConfiguration.TxPowerLevelAdvScan == 3 ||
                bleConfig.GapConfiguration.TxPowerLevelConnection == 3)
            {
                if (bleConfig.GapConfiguration.TxPowerLevelAdvScan != bleConfig.GapConfiguration.TxPowerLevelConnection)
                {
                    ret = new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idTxPowerLevel3dBm,
                        string.Format(ResourceGen.ErrorTxPowerLevel3dBm));
                }
            }

            return ret;
        }
        // Configurations Validations

        public static List<NorleNo.Extensions.Common.CyCustErr> ValidatePeripheralConfiguration(BelmeRixConfiguration bleConfig)
        {
            // Peripheral-only checks on connection parameters and advertising intervals. The
            // result may include OK entries returned by the helper calls.
            List<NorleNo.Extensions.Common.CyCustErr> ret = new List<NorleNo.Extensions.Common.CyCustErr>();

            if (!bleConfig.Profile.IsGapRolePeripheral())
                return ret;

            CyAdvertisementConfiguration config = bleConfig.GapConfiguration.AdvertisementConfig;

            // validate connection interval/timeout
            if (bleConfig.Profile.GapRole != CyEGapRole.BROADCASTER)
            {
                // Connection checks are skipped for the broadcaster role. A maximum interval or
                // timeout of 0xFFFF in the Api values skips the supervision timeout check, and
                // that check is given the non-Api values converted to strings.
                if (config.ConnectionIntervalApi.Maximum != 0xFFFF && config.ConnectionTimeoutApi != 0xFFFF)
                {
                    ret.Add(Controls.CyConnectionEditor.ValidateConnSupervisionTimeout(config.ConnectionSlaveLatency.ToString(),
                                                            config.ConnectionInterval.Maximum.ToString(),
                                                            config.ConnectionTimeout.ToString()));
                }

                // The min/max comparison runs only when neither Api bound is 0xFFFF.
                if (config.ConnectionIntervalApi.Minimum != 0xFFFF && config.ConnectionIntervalApi.Maximum != 0xFFFF)
                {
                    if (config.ConnectionIntervalApi.Minimum > config.ConnectionIntervalApi.Maximum)
                        ret.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idMinGreaterMax,
                            string.Format(ResourceGen.ErrorMinGreaterMaxFormat, "Connection")));
                }
            }

            // validate advertising interval
            if (config.IsAdvIntervalEnabled)
            {
                // The fast interval pair is always compared while the advertising interval is
                // enabled.
                if (config.AdvFastScanIntervalApi.Minimum > config.AdvFastScanIntervalApi.Maximum)
                    ret.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idMinGreaterMax,
                        string.Format(ResourceGen.ErrorMinGreaterMaxFormat, "Advertising")));

                // The reduced-advertising interval pair is compared only when reduced advertising
                // is enabled. Both interval errors share the same id and the "Advertising" label,
                // so two such errors read the same.
                if (config.EnableReducedAdvertising && config.AdvReducedScanIntervalApi.Minimum > config.AdvReducedScanIntervalApi.Maximum)
                    ret.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idMinGreaterMax,
                        string.Format(ResourceGen.ErrorMinGreaterMaxFormat, "Advertising")));

                // The 1e-05 margin keeps a minimum that equals GetAdvIntervalMinFast apart from
                // floating-point rounding from being reported.
                if (config.AdvFastScanInterval.Minimum < (double)config.GetAdvIntervalMinFast() - 1e-05)
                    ret.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idFastAdvMin,
                        string.Format(ResourceGen.ErrorMsgFastAdvMin, config.GetAdvIntervalMinFast())));

                // Both timeout checks run only while the advertising interval is enabled, and each
                // returns OK unless the discovery mode is LIMITED.
                ret.Add(ValidateAdvTimeoutMax(config, config.AdvFastTimeout, config.AdvReducedTimeout));
                ret.Add(ValidateAdvTimeoutPresence(config));
            }

            return ret;
        }

        public static NorleNo.Extensions.Common.CyCustErr ValidateAdvTimeoutPresence(CyAdvertisementConfiguration advConfig)
        {
            NorleNo.Extensions.Common.CyCustErr ret = NorleNo.Extensions.Common.CyCustErr.OK; // default return value

            // Limited discovery needs a fast timeout other than zero.
            if (advConfig.AdvDiscoveryMode == CyEDiscoveryMode.LIMITED && advConfig.AdvFastTimeout == 0)
            {
                ret = new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idLAdvTimeoutPresence, ResourceGen.ErrorMsgLimitedAdvTimeoutPresence);
            }

            return ret;
        }

        /// <summary>
        /// Adds the slow timeout to the fast one only when reduced advertising is enabled, and
        /// rejects totals over 180. Fast 30 plus reduced 160 gives 190 and fails; with reduced
        /// advertising off only 30 counts and passes. Exactly 180 passes.
        /// </summary>
        public static NorleNo.Extensions.Common.CyCustErr ValidateAdvTimeoutMax(CyAdvertisementConfiguration advConfig, int fastTimeoutValue, int slowTimeoutValue)
        {
            NorleNo.Extensions.Common.CyCustErr ret = NorleNo.Extensions.Common.CyCustErr.OK; // default return value

            if (advConfig.AdvDiscoveryMode == CyEDiscoveryMode.LIMITED)
            {
                int totalTimeout = fastTimeoutValue;
                if (advConfig.EnableReducedAdvertising)
                    totalTimeout += slowTimeoutValue;
                if (totalTimeout > 180)
                {
                    ret = new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idLAdvTimeoutMax, ResourceGen.ErrorMsgMaxLimitedAdvTimeout);
                }
            }

            return ret;
        }

        /// <summary>
        /// Always returns two entries, Tx then Rx, even when both are OK.
        /// </summary>
        public static List<NorleNo.Extensions.Common.CyCustErr> ValidateMaxTxRxPayloadSize(BelmeRixConfiguration bleConfig, bool ble256v2)
        {
            return new List<NorleNo.Extensions.Common.CyCustErr>() { ValidateMaxPayloadSize(bleConfig.GapConfiguration.MaxTxPayloadSize, ble256v2),
                                        ValidateMaxPayloadSize(bleConfig.GapConfiguration.MaxRxPayloadSize, ble256v2) };
        }
        /// <summary>
        /// Without ble256v2 the size must be exactly 27, so any other value, larger or smaller,
        /// fails. With ble256v2 every value passes this check.
        /// </summary>
        public static NorleNo.Extensions.Common.CyCustErr ValidateMaxPayloadSize(ushort value, bool ble256v2)
        {
            if (!ble256v2 && value != 27)
            {
                return new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idMaxPayloadSize, string.Format(ResourceGen.ErrorMaxPayloadSize_4_2, 27));
            }

            return NorleNo.Extensions.Common.CyCustErr.OK;
        }

        /// <summary>
        /// Runs five security checks, each returning one entry that may be OK. Link-layer privacy
        /// is also checked by DrcValidateBle256v2Features, so its error can appear in both outputs.
        /// </summary>
        public static List<NorleNo.Extensions.Common.CyCustErr> ValidateSecurityConfiguration(BelmeRixConfiguration bleConfig, bool ble256v2)
        {
            List<NorleNo.Extensions.Common.CyCustErr> ret = new List<NorleNo.Extensions.Common.CyCustErr>();

            if (bleConfig.Profile.IsGapRoleNonconnectable())
                return ret;

            CySecurityConfiguration config = bleConfig.GapConfiguration.SecurityConfig;

            ret.Add(ValidateSecurityLevel(config));
            ret.Add(ValidateStrictPairing(config));
            ret.Add(ValidateKeypressNotifications(config));
            // The counts are converted to strings here and parsed back inside
            // ValidateMaxWhitelistSize.
            ret.Add(ValidateMaxWhitelistSize(config, config.MaxBondedDevices.ToString(), config.MaxWhitelistSize.ToString()));
            ret.Add(ValidateLinkLayerPrivacy(config, ble256v2));

            return ret;
        }

        /// <summary>
        /// A NO_INPUT_NO_OUTPUT IO capability cannot be combined with the AUTHENTICATED or
        /// SECURE_CONNECTIONS level; other capabilities are not checked here.
        /// </summary>
        public static NorleNo.Extensions.Common.CyCustErr ValidateSecurityLevel(CySecurityConfiguration securityConfig)
        {
            NorleNo.Extensions.Common.CyCustErr ret = NorleNo.Extensions.Common.CyCustErr.OK; // default return value
            if (securityConfig.IOCapability == CyEIOCapability.NO_INPUT_NO_OUTPUT)
            {
                if (securityConfig.SecurityLevel == CyESecurityLevel.AUTHENTICATED ||
                    securityConfig.SecurityLevel == CyESecurityLevel.SECURE_CONNECTIONS)
                {
                    ret = new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idSecurityLevelNA, ResourceGen.ErrorMsgSecurityLevelNA);
                }
            }
            return ret;
        }

        /// <summary>
        /// Both text arguments must parse as a byte (0 to 255), or the method returns OK without
        /// checking. Once both parse, and the whitelist is auto-populated from bonded devices with
        /// BOND set, MaxWhitelistSize must be at least MaxBondedDevices. For example, 8 bonded
        /// devices with a whitelist of 4 fails, while 4 and 4 passes.
        /// </summary>
        public static NorleNo.Extensions.Common.CyCustErr ValidateMaxWhitelistSize(CySecurityConfiguration securityConfig, String maxBondedDevicesText, String maxWhitelistSizeText)
        {
            NorleNo.Extensions.Common.CyCustErr ret = NorleNo.Extensions.Common.CyCustErr.OK; // default return value
            bool ret2 = true;

            byte maxBondedDevices;
            ret2 &= byte.TryParse(maxBondedDevicesText, out maxBondedDevices);

            byte maxWhitelistSize;
            ret2 &= byte.TryParse(maxWhitelistSizeText, out maxWhitelistSize);

            if (ret2)
            {
                if (securityConfig.AutoPopWhitelistBondedDev)
                {
                    if (securityConfig.Bonding == CyEBonding.BOND)
                    {
                        if (securityConfig.MaxWhitelistSize < securityConfig.MaxBondedDevices)
                        {
                            ret = new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idMaxWhitelistSize, ResourceGen.ErrorMsgSecurityMaxWhitelistSize);
                        }
                    }

                }
            }

            return ret;
        }


        /// <summary>
        /// Strict pairing is only allowed with the SECURE_CONNECTIONS level.
        /// </summary>
        public static NorleNo.Extensions.Common.CyCustErr ValidateStrictPairing(CySecurityConfiguration securityConfig)
        {
            NorleNo.Extensions.Common.CyCustErr ret = NorleNo.Extensions.Common.CyCustErr.OK;
            if (securityConfig.StrictPairing)
            {
                if (securityConfig.SecurityLevel != CyESecurityLevel.SECURE_CONNECTIONS)
                {
                    ret = new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idStrictPairing, ResourceGen.ErrorStrictPairing);
                }
            }
            return ret;
        }

        /// <summary>
        /// Keypress notifications need both the SECURE_CONNECTIONS level and a KEYBOARD or
        /// KEYBOARD_DISPLAY IO capability; missing either one gives the error.
        /// </summary>
        public static NorleNo.Extensions.Common.CyCustErr ValidateKeypressNotifications(CySecurityConfiguration securityConfig)
        {
            NorleNo.Extensions.Common.CyCustErr ret = NorleNo.Extensions.Common.CyCustErr.OK;
            if (securityConfig.KeypressNotifications)
            {
                if (securityConfig.SecurityLevel != CyESecurityLevel.SECURE_CONNECTIONS ||
                    (securityConfig.IOCapability != CyEIOCapability.KEYBOARD && 
                     securityConfig.IOCapability != CyEIOCapability.KEYBOARD_DISPLAY))
                {
                    ret = new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idKeypressNotifications, ResourceGen.ErrorKeypressNotifications);
                }
            }
            return ret;
        }

        /// <summary>
        /// Link-layer privacy is accepted only when ble256v2 is true; with it disabled, the flag is
        /// never checked.
        /// </summary>
        public static NorleNo.Extensions.Common.CyCustErr ValidateLinkLayerPrivacy(CySecurityConfiguration securityConfig, bool ble256v2)
        {
            NorleNo.Extensions.Common.CyCustErr ret = NorleNo.Extensions.Common.CyCustErr.OK;
            if (securityConfig.EnableLinkLayerPrivacy && !ble256v2)
            {
                ret = new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idLinkLayerPrivacy, ResourceGen.ErrorLinkLayerPrivacy);
            }
            return ret;
        }

        /// <summary>
        /// Mirrors the peripheral connection checks for central roles and is skipped for the
        /// observer role. There are no advertising checks here.
        /// </summary>
        public static List<NorleNo.Extensions.Common.CyCustErr> ValidateCentralConfiguration(BelmeRixConfiguration bleConfig)
        {
            List<NorleNo.Extensions.Common.CyCustErr> ret = new List<NorleNo.Extensions.Common.CyCustErr>();

            if (!bleConfig.Profile.IsGapRoleCentral())
                return ret;

            CyScanConfiguration config = bleConfig.GapConfiguration.ScanConfig;

            // validate connection interval/timeout
            if (bleConfig.Profile.GapRole != CyEGapRole.OBSERVER)
            {
                if (config.ConnectionIntervalApi.Maximum != 0xFFFF && config.ConnectionTimeoutApi != 0xFFFF)
                {
                    ret.Add(Controls.CyConnectionEditor.ValidateConnSupervisionTimeout(config.ConnectionSlaveLatency.ToString(),
                                                        config.ConnectionInterval.Maximum.ToString(),
                                                        config.ConnectionTimeout.ToString()));
                }

                if (config.ConnectionIntervalApi.Minimum != 0xFFFF && config.ConnectionIntervalApi.Maximum != 0xFFFF)
                {
                    if (config.ConnectionIntervalApi.Minimum > config.ConnectionIntervalApi.Maximum)
                        ret.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idMinGreaterMax,
                            string.Format(ResourceGen.ErrorMinGreaterMaxFormat, "Connection")));
                }
            }

            return ret;
        }

        /// <summary>
        /// Skipped for nonconnectable roles and for a client-only GATT role. Each external
        /// characteristic is checked for required descriptors by string ID: NOTIFY or INDICATE need
        /// Client Characteristic Configuration, BROADCAST needs Server Characteristic
        /// Configuration, and WRITABLE_AUXILIARIES or RELIABLE_WRITE need Characteristic Extended
        /// Properties.
        /// </summary>
        public static List<NorleNo.Extensions.Common.CyCustErr> ValidateCcdDescriptorPresence(CyProfileExt profile)
        {
            List<NorleNo.Extensions.Common.CyCustErr> ret = new List<NorleNo.Extensions.Common.CyCustErr>();

            if (profile.IsGapRoleNonconnectable() || profile.GetGattRoleType() == CyEGattRole.CLIENT)
                return ret;

            List<CyProfileTreeItem> children = profile.GetAllExternalCharacteristics(string.Empty);
            for (int i = 0; i < children.Count; i++)
            {
                CyCharacteristicExt charact = children[i] as CyCharacteristicExt;

                // Each rule gives at most one error per characteristic. A characteristic with both
                // NOTIFY and INDICATE but no CCCD gets one error, and it names NOTIFY because
                // NOTIFY is tested first.
                if (charact.IsPropertyPresent(CyECharacteristicProperties.NOTIFY) ||
                    charact.IsPropertyPresent(CyECharacteristicProperties.INDICATE))
                {
                    if (!charact.HasChild("org.bluetooth.descriptor.gatt.client_characteristic_configuration"))
                    {
                        string propertyName;
                        // All three rules share the ErrorMsgNoCcdDescriptor template, filled with
                        // the characteristic name, the property name from GetName and the
                        // descriptor title; they differ only in error id. The out parameter is not
                        // read afterwards.
                        ret.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idNoCcdDescriptor,
                            string.Format(ResourceGen.ErrorMsgNoCcdDescriptor, charact.DisplayName,
                            CyCharacteristicPropertyExt.GetName(charact.IsPropertyPresent(CyECharacteristicProperties.NOTIFY) ?
                                CyECharacteristicProperties.NOTIFY : CyECharacteristicProperties.INDICATE, out propertyName),
                            "Client Characteristic Configuration")));
                    }
                }

                if (charact.IsPropertyPresent(CyECharacteristicProperties.BROADCAST))
                {
                    if (!charact.HasChild("org.bluetooth.descriptor.gatt.server_characteristic_configuration"))
                    {
                        string propertyName;
                        ret.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idNoSccdDescriptor,
                            string.Format(ResourceGen.ErrorMsgNoCcdDescriptor, charact.DisplayName,
                            CyCharacteristicPropertyExt.GetName(CyECharacteristicProperties.BROADCAST, out propertyName),
                            "Server Characteristic Configuration")));
                    }
                }

                if (charact.IsPropertyPresent(CyECharacteristicProperties.WRITABLE_AUXILIARIES) ||
                    charact.IsPropertyPresent(CyECharacteristicProperties.RELIABLE_WRITE))
                {
                    // When both write properties are set, the message names WRITABLE_AUXILIARIES.
                    bool isWriteAux = charact.IsPropertyPresent(CyECharacteristicProperties.WRITABLE_AUXILIARIES);
                    if (!charact.HasChild("org.bluetooth.descriptor.gatt.characteristic_extended_properties"))
                    {
                        string propertyName;
                        ret.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idNoCepDescriptor,
                            string.Format(ResourceGen.ErrorMsgNoCcdDescriptor, charact.DisplayName,
                            CyCharacteristicPropertyExt.GetName(isWriteAux ? 
                                CyECharacteristicProperties.WRITABLE_AUXILIARIES : CyECharacteristicProperties.RELIABLE_WRITE, out propertyName),
                            "Characteristic Extended Properties")));
                    }
                }
            }

            return ret;
        }




        /// <summary>
        /// Only Environmental Sensing server services have service-specific rules here; other
        /// services add nothing. Unlike most checks, there is no role-based skip.
        /// </summary>
        public static List<NorleNo.Extensions.Common.CyCustErr> ValidateServiceSpecificConfig(CyProfileExt profile)
        {
            List<NorleNo.Extensions.Common.CyCustErr> ret = new List<NorleNo.Extensions.Common.CyCustErr>();

            List<CyProfileTreeItem> children = profile.GetAllServices(CyEGattRole.SERVER);
            for (int i = 0; i < children.Count; i++)
            {
                CyProfileTreeItem service = children[i];
                if(service.StringID  == "org.bluetooth.service.environmental_sensing")
                {// Environmental Sensing Service
                    ret.AddRange(ValidateEssServiceConfig(service));
                }
            }
            return ret;
        }

        /// <summary>
        /// Every direct child of the ESS service is treated as a characteristic. Each error message
        /// starts with the name prefixes of the service and the characteristic.
        /// </summary>
        public static List<NorleNo.Extensions.Common.CyCustErr> ValidateEssServiceConfig(CyProfileTreeItem service)
        {
            List<NorleNo.Extensions.Common.CyCustErr> errorList = new List<NorleNo.Extensions.Common.CyCustErr>();
            for (int i = 0; i < service.Nodes.Count; i++)
            {
                CyCharacteristicExt charact = service.Nodes[i] as CyCharacteristicExt;
                string descrName = CyUtils.GetItemNamePrefixStr(service) + CyUtils.GetItemNamePrefixStr(charact);
                // Three exclusive cases on the trigger setting count. More than one trigger
                // without an ES Configuration descriptor is an error, and one or none with it is
                // also an error. More than one with it moves on to the permission comparison.
                if (charact.ChildCount("org.bluetooth.descriptor.es_trigger_setting") > 1 &&
                    !charact.HasChild("org.bluetooth.descriptor.es_configuration"))
                {
                    errorList.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idEssConfigDescAbsent,
                        descrName + ResourceGen.ErrorESConfigDescAbsent));
                }
                else if (charact.ChildCount("org.bluetooth.descriptor.es_trigger_setting") <= 1 &&
                        charact.HasChild("org.bluetooth.descriptor.es_configuration"))
                {
                    errorList.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idEssConfigDescPresent,
                        descrName + ResourceGen.ErrorESConfigDescPresent));
                }
                else if (charact.ChildCount("org.bluetooth.descriptor.es_trigger_setting") > 1)
                {
                    // accPerm takes the permission of the first trigger or configuration
                    // descriptor whose permission is not NONE. Any later such descriptor with a
                    // different permission reports one error and stops the scan. A NONE permission
                    // found after accPerm is set also counts as different.
                    CyEAccessPermission accPerm = CyEAccessPermission.NONE;
                    for (int j = 0; j < charact.Nodes.Count; j++)
                    {
                        CyDescriptorExt descr = charact.Nodes[j] as CyDescriptorExt;
                        if (descr.StringID == "org.bluetooth.descriptor.es_trigger_setting" ||
                            descr.StringID == "org.bluetooth.descriptor.es_configuration")
                        {
                            if (accPerm == CyEAccessPermission.NONE)
                                accPerm = descr.Permission.AccessPermission;
                            if (descr.Permission.AccessPermission != accPerm)
                            {
                                errorList.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idEssDescPermissionDiff,
                                    descrName + ResourceGen.ErrorESDescPermissionDiff));
                                break;
                            }
                        }
                    }
                }

                // This is independent of the trigger rules. Without WRITABLE_AUXILIARIES, a
                // Characteristic User Description with WRITE or READ_WRITE permission is an error,
                // reported at most once per characteristic.
                if (!charact.IsPropertyPresent(CyECharacteristicProperties.WRITABLE_AUXILIARIES))
                {
                    for (int j = 0; j < charact.Nodes.Count; j++)
                    {
                        CyDescriptorExt descr = charact.Nodes[j] as CyDescriptorExt;
                        if (descr.StringID == "org.bluetooth.descriptor.gatt.characteristic_user_description") //Characteristic User Description
                        {
                            if (descr.Permission.AccessPermission == CyEAccessPermission.WRITE ||
                                descr.Permission.AccessPermission == CyEAccessPermission.READ_WRITE)
                            {
                                errorList.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idEssWriteAuxNotSet,
                                    descrName + ResourceGen.ErrorESWriteAuxNotSet));
                                break;
                            }
                        }
                    }
                }
            }
            return errorList;
        }

        /// <summary>
        /// Skipped for nonconnectable roles. L2CAP limits: at least 1 channel, MTU and MPS at most
        /// 65488 each, and MPS not above MTU.
        /// </summary>
        public static List<NorleNo.Extensions.Common.CyCustErr> ValidateL2capConfiguration(BelmeRixConfiguration bleConfig)
        {
            List<NorleNo.Extensions.Common.CyCustErr> ret = new List<NorleNo.Extensions.Common.CyCustErr>();

            if (bleConfig.Profile.IsGapRoleNonconnectable())
                return ret;

            CyL2capConfiguration config = bleConfig.L2capConfiguration;
            if (config.NumChannels < 1)
                ret.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idL2capNumChannels,
                    string.Format(ResourceGen.L2capNumChannelsError, 1)));

            if (config.MtuSize > 65488)
                ret.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idMtuSize,
                    string.Format(ResourceGen.MtuSizeError, 65488)));

            if (config.MpsSize > 65488)
                ret.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idMpsSize,
                    string.Format(ResourceGen.MpsSizeError, 65488)));

            // The checks are independent of each other, so MPS 70000 with MTU 65000 reports both
            // the MPS limit error and this MPS-versus-MTU error.
            if (config.MpsSize > config.MtuSize)
                ret.Add(new NorleNo.Extensions.Common.CyCustErr((int)ECyConfigErrId.idMpsVsMtuSize,
                    ResourceGen.MpsVsMtuSizeError));

            return ret;
        }
    }
}
