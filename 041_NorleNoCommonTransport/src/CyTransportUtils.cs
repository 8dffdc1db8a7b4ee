using System;
using System.Collections.Generic;
using System.Linq;

using NorleNo.Common.Base;

namespace NorleNo.Common.Transport
{
    /// <summary>
    /// Channel utilities, constants.
    /// </summary>
    public static class CyTransportUtils
    {
        #region constants
        /// <summary>
        /// Signifies something that is sized in bytes
        /// </summary>
        public const int BYTE_SIZE = 8;

        /// <summary>
        /// Signifies something that is sized in nibbles
        /// </summary>
        public const int NIBBLE_SIZE = 4;
        #endregion

        public static readonly Object TransportLock = new Object();

        #region Channel Utility Methods

        /// <summary>
        /// Iterate through each available channel for each channel manager and acquire each one that works.
        /// Should only be used by the minimal id wizard.
        /// </summary>
        /// <returns>
        /// Returns true if we were able to acquire at least one channel.
        /// False otherwise.
        /// </returns>
        public static bool AcquireChannels()
        {
            // Requires the plug-in to be registered in the current app, since GetAppPlugin returns
            // null otherwise. Every channel is tried even after one succeeds, and properties are
            // applied only to channels acquired here.
            CyTransportMgr manager = CyTransportPlugin.GetAppPlugin().TransportManager;

            // true if channel is accquired.
            bool retVal = false;
            foreach (ICyChannelMgr mgr in manager.ChannelManagers)
            {
                foreach (ICyTransportChannel channel in mgr.Channels)
                {
                    CyErr err = channel.AcquireChannel();
                    if (err.IsOk)
                    {
                        retVal = true;

                        channel.ApplyAllProperties();
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Call this if you want to ensure that all accuired channels are unaccquired.
        /// </summary>
        /// <param name="exclude">A channel to keep acquired (if it currently is acquired).
        ///   or <see langword="null"/> if all channels should be unacquired.</param>
        public static void UnAcquireChannels(ICyTransportChannel exclude)
        {
            CyTransportMgr manager = CyTransportPlugin.GetAppPlugin().TransportManager;

            foreach (ICyChannelMgr mgr in manager.ChannelManagers)
            {
                foreach (ICyTransportChannel channel in mgr.Channels)
                {
                    // Reference comparison. A null exclude unacquires every channel.
                    if (channel != exclude)
                    {
                        channel.UnacquireChannel();
                    }
                }
            }
        }

        /// <summary>
        /// Performs utility behavior for reloading the collection of channels.
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="currentList"></param>
        /// <param name="updatedList"></param>
        /// <param name="removedList"></param>
        public static bool UpdateChannelLists(ICyTransportChannel channel,
            ICollection<ICyTransportChannel> currentList, 
            ICollection<ICyTransportChannel> updatedList, 
            ICollection<ICyTransportChannel> removedList)
        {
            // Search for the channel in the current list. If we find it, we'll just
            // put the pointer to the existing channel in the refreshed list, and update
            // the targets for the channel.  Otherwise, we'll end up using the new channel we just found.
            bool found = false;
            // Returns true when the channel is new. An equivalent existing channel is reused in
            // place of the new object and removed from removedList. A caller that pre-fills
            // removedList with the current channels is therefore left holding only those with no
            // counterpart.
            foreach (ICyTransportChannel existing in currentList)
            {
                if (AreChannelsEquivalent(channel, existing))
                {
                    updatedList.Add(existing);
                    removedList.Remove(existing);
                    found = true;
                    break;
                }
            }

            if (!found)
            {
                // The device may have already been found, if it is the update channels result after a device change
                updatedList.Add(channel);
            }

            return !found;
        }

        /// <summary>
        /// Compare 2 channels to determine whether they are equivalent. Takes the channel names and the silicon ids
        /// of the connected targets as the parameters that determine equivalency.
        /// </summary>
        /// <param name="channel1"></param>
        /// <param name="channel2"></param>
        /// <returns></returns>
        public static bool AreChannelsEquivalent(ICyTransportChannel channel1, ICyTransportChannel channel2)
        {
            bool found;
            // Names must match exactly. Then every target of channel1 needs a target with the same
            // silicon id in channel2. The test is one-way and ignores counts: channel1 {A} against
            // channel2 {A, B} is equivalent, but the reverse is not.
            bool retVal = channel1.Name == channel2.Name;

            if (retVal)
            {
                foreach (ICyTransportTarget firstTarget in channel1.Targets)
                {
                    found = false;
                    foreach (ICyTransportTarget secondTarget in channel2.Targets)
                    {
                        if (firstTarget.SiliconID == secondTarget.SiliconID)
                        {
                            found = true;
                            break;
                        }
                    }

                    if (!found)
                    {
                        retVal = false;
                        break;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Compare 2 targets to determine whether they are equivalent. Currently, equivalency is determined by comparing
        /// 2 channels (see above comment) and the order of the targets within the channel. This method should not be used
        /// to determine whether 2 new targets found during programmer enumeration to replace existing targets are
        /// appropriate to use in the Programmer, because the order can be different if more than one chip was replaced.
        /// </summary>
        /// <param name="target1"></param>
        /// <param name="target2"></param>
        /// <returns></returns>
        public static bool AreTargetsEquivalent(ICyTransportTarget target1, ICyTransportTarget target2)
        {
            bool retVal = AreChannelsEquivalent(target1.Channel, target2.Channel);

            if (retVal)
            {
                // Position is found by reference. A target missing from its own channel's list
                // counts as the list length.
                int count1 = 0;
                int count2 = 0;
                foreach (ICyTransportTarget tgt in target1.Channel.Targets)
                {
                    if (target1 == tgt)
                    {
                        break;
                    }
                    count1++;
                }
                foreach (ICyTransportTarget tgt in target2.Channel.Targets)
                {
                    if (target2 == tgt)
                    {
                        break;
                    }
                    count2++;
                }

                retVal = count1 == count2;
            }

            return retVal;
        }
        #endregion

        #region Byte array conversions

        /// <summary>
        /// Determines whether the character is a hexadecimal digit.
        /// </summary>
        /// <param name="val">The potential hex digit.</param>
        /// <returns>True if this is a hex digit, False otherwise.</returns>
        public static bool IsHexDigit(char val)
        {
            return ('0' <= val && val <= '9') || ('a' <= val && val <= 'f') || ('A' <= val && val <= 'F');
        }

        /// <summary>
        /// Converts the array of CySwdPackets into a byte array. The LinkedList returned represents the size of each packet,
        /// except for the first packet, which will be conflated with the second.
        /// </summary>
        /// <param name="packets"></param>
        /// <param name="dataOffsets"></param>
        /// <returns></returns>
        public static byte[] ConvertToByteStream(IEnumerable<CySwdPacket> packets, out LinkedList<int> dataOffsets)
        {
            // Packets are appended in order. Each dataOffsets entry is that packet's stream
            // length: 1 for a read (header only) and 5 for a write (header plus 4 data bytes).
            byte[] tempBytes;
            byte[] retVal = new byte[0];
            dataOffsets = new LinkedList<int>();
            foreach (CySwdPacket packet in packets)
            {
                tempBytes = GenerateSwdStream(packet);
                dataOffsets.AddLast(tempBytes.Length);
                Array.Resize(ref retVal, retVal.Length + tempBytes.Length);
                Array.Copy(tempBytes, 0, retVal, retVal.Length - tempBytes.Length, tempBytes.Length);
            }

            return retVal;
        }

        /// <summary>
        /// Extracts the SWD-specific result data to save back into the packets.
        /// </summary>
        /// <param name="packets"></param>
        /// <param name="result"></param>
        /// <param name="dataOffsets"></param>
        public static void ExtractSwdResultData(IEnumerable<CySwdPacket> packets, byte[] result, LinkedList<int> dataOffsets)
        {
            // packets must enumerate in the same order and count as when the stream was built.
            // dataOffsets is consumed as it goes, so the list cannot be reused afterwards.
            int offset = 0;
            foreach (CySwdPacket packet in packets)
            {
                if (packet.Header.Read)
                {
                    GetSwdPacketData(packet, result, offset);
                }
                else
                {
                    packet.Ack = result[offset];
                }
                // Advances by the reply size. A read (length 1) moves 5 bytes: 4 data bytes plus
                // the ack. A write (length 5) moves 1 byte: the ack.
                offset += 6 - dataOffsets.First.Value;
                dataOffsets.RemoveFirst();
            }
        }

        /// <summary>
        /// Helper method for converting a single SWD packet into the corresponding byte array.
        /// </summary>
        /// <param name="packet"></param>
        /// <returns></returns>
        private static byte[] GenerateSwdStream(CySwdPacket packet)
        {
            byte[] retVal;

            if (packet.Header.Read)
            {
                retVal = new byte[1];
            }
            else
            {
                // Data must hold at most 4 bytes; fewer leaves trailing zeros.
                retVal = new byte[5];
                Array.Copy(packet.Data, 0, retVal, 1, packet.Data.Length);
            }
            retVal[0] = packet.Header.Data;
            return retVal;
        }

        /// <summary>
        /// Helper method for copying data back into a packet for a read request.
        /// </summary>
        /// <param name="packet"></param>
        /// <param name="output"></param>
        /// <param name="index"></param>
        private static void GetSwdPacketData(CySwdPacket packet, byte[] output, int index)
        {
            // Reply layout for a read: 4 data bytes at index, with the ack at index + 4.
            packet.Data = new byte[4];
            Array.Copy(output, index, packet.Data, 0, 4);
            packet.Ack = output[index + 4];
        }

        /// <summary>
        /// Converts the array of CyJtagPackets into a byte array. The LinkedList returned represents the size of each packet,
        /// except for the first packet, which will be conflated with the second.
        /// </summary>
        /// <param name="packets"></param>
        /// <param name="jtagChain"></param>
        /// <param name="dataOffsets">An outgoing parameter containing data offsets.
        /// Each item represents the offset where 'real' data (i.e. data that was meant to be sent and received) starts
        /// and the total number of bits sent by that packet.</param>
        /// <param name="index"></param>
        /// <returns></returns>
        public static byte[] ConvertToByteStream(IEnumerable<CyJtagPacket> packets, IEnumerable<ICyJtagTarget> jtagChain, int index, out LinkedList<CyPair<int, int>> dataOffsets)
        {
            int dataOffset;
            byte[] tempBytes;
            byte[] retVal = new byte[0];
            dataOffsets = new LinkedList<CyPair<int, int>>();
            // The state carries across packets, so each packet is generated from the state the
            // previous one left. Every stream starts at UNKNOWN.
            CyJtagState state = CyJtagState.UNKNOWN;
            foreach (CyJtagPacket packet in packets)
            {
                tempBytes = CyJtagStateMachine.GenerateJtagData(jtagChain, index, packet, ref state, out dataOffset);
                // Each pair holds the data start returned by the generator and the byte length of
                // this packet's stream.
                dataOffsets.AddLast(new CyPair<int, int>(dataOffset, tempBytes.Length));
                Array.Resize(ref retVal, retVal.Length + tempBytes.Length);
                Array.Copy(tempBytes, 0, retVal, retVal.Length - tempBytes.Length, tempBytes.Length);
            }

            return retVal;
        }

        /// <summary>
        /// Extracts the JTAG-specific result data to save back into the packets.
        /// </summary>
        /// <param name="packets"></param>
        /// <param name="result"></param>
        /// <param name="dataOffsets"></param>
        public static CyErr ExtractJtagResultData(IEnumerable<CyJtagPacket> packets, byte[] result, LinkedList<CyPair<int, int>> dataOffsets)
        {
            int bitOffset = 0;

            CyPair<int, int> dataOffsetPair;
            int length, index;
            foreach (CyJtagPacket packet in packets)
            {
                // Consumes dataOffsets in the same way as the SWD path, so packets must match the
                // conversion order.
                dataOffsetPair = dataOffsets.First.Value;
                dataOffsets.RemoveFirst();

                if (packet.PerformRead)
                {
                    packet.Result = new bool[packet.Data.Length];
                    length = 0;
                    index = bitOffset + dataOffsetPair.First;
                    while (length < packet.Result.Length)
                    {
                        // Bits are read LSB first within each byte. For example, bit index 10 is
                        // byte 1 with mask 1 << 2.
                        packet.Result[length] = (result[index / CyTransportUtils.BYTE_SIZE] & (1 << (index % CyTransportUtils.BYTE_SIZE))) > 0;
                        ++length;
                        ++index;
                    }
                }

                // Each stream byte of a packet advances four result bits, so a 6-byte packet
                // stream moves bitOffset by 24.
                bitOffset += dataOffsetPair.Second * 4;
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Converts the I2C packet into a byte array. The restartLoc returned points to the byte in the byte array at which
        /// a restart was generated if the packet should perform one, otherwise 0.
        /// </summary>
        /// <param name="packet"></param>
        /// <param name="restartLoc"></param>
        /// <returns></returns>
        public static byte[] ConvertToByteStream(CyI2cPacket packet, out int restartLoc)
        {
            // restartLoc ends as the index of the last byte before the restart. For example, 3
            // bytes before and 2 after give a 5-byte array and restartLoc 2. Without post-restart
            // data, the packet's own array is returned, not a copy.
            restartLoc = 0;
            byte[] retVal;
            if (packet.PostRestartPacketData.Length > 0)
            {
                restartLoc = packet.PacketData.Length;
                retVal = new byte[restartLoc + packet.PostRestartPacketData.Length];
                Array.Copy(packet.PacketData, retVal, restartLoc);
                Array.Copy(packet.PostRestartPacketData, 0, retVal, restartLoc, packet.PostRestartPacketData.Length);
                restartLoc--;
            }
            else
            {
                retVal = packet.PacketData;
            }

            return retVal;
        }

        /// <summary>
        /// Extracts the I2C-specific result data to save back into the packets.
        /// </summary>
        /// <param name="packet"></param>
        /// <param name="result"></param>
        /// <param name="restartLoc"></param>
        public static CyErr ExtractI2cResultData(CyI2cPacket packet, byte[] result, int restartLoc)
        {
            if (packet.Read)
            {
                // For reads, result[0] == 1 is the ack. The address bytes (two when the address
                // exceeds the 7-bit maximum, otherwise one) are dropped from the returned data.
                packet.Ack = result[0] == 1;
                int skipAmount = packet.Address > CyI2cPacket.MAX_ADDR_7_BIT ? CyI2cPacket.ADDRESS_2_BYTE_SIZE : CyI2cPacket.ADDRESS_1_BYTE_SIZE;

                // Remove the address from the size calculation.
                byte[] modifiedArray;
                if (restartLoc == 0)
                {
                    modifiedArray = new byte[packet.PacketData.Length - skipAmount];
                    Array.Copy(result, skipAmount, modifiedArray, 0, modifiedArray.Length);
                }
                else
                {
                    modifiedArray = new byte[(packet.PostRestartPacketData.Length - skipAmount)];
                    // After a restart, the data is the tail of result without its final byte. With
                    // 4 post-restart bytes and a 1-byte address, 3 bytes are taken starting at
                    // result.Length - 4.
                    Array.Copy(result, result.Length - modifiedArray.Length - 1, modifiedArray, 0, modifiedArray.Length);
                }
                result = modifiedArray;
            }
            else
            {
                packet.Ack = true;
                // For writes, the ack holds only if every result byte except the last equals 1. A
                // packet of 0 or 1 bytes gives an ack of true.
                for (int loop = 0; loop < packet.PacketData.Length - 1; loop++)
                {
                    packet.Ack &= result[loop] == 1;
                }
            }
            // For writes, the raw result is stored unchanged.
            packet.Result = result;

            return CyErr.Ok;
        }
        #endregion
    }
}
