/*
 * Debugger entry for FM devices: it accepts the devices that CyDcUtils.IsFM approves, returns a
 * new FM backend and PSoC frontend on each call, and replaces unsupported transport targets with
 * FM targets. Refinement probes a target through a temporary CyFMTarget, checks its CoreSight
 * identity, reads two ID registers and packs them into a device ID. It keeps the result only if
 * the device catalog knows that ID. Each step runs only while err is Ok, so the first failure
 * skips the rest and no target is returned.
 */
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Debugger;
using NorleNo.Common.Debugger.ARM;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Debugger.GDB;
using NorleNo.Common.Transport;
using System;
using System.Collections.Generic;
using CyDebuggerApp = NorleNo.Common.Debugger.CyDebuggerPlugin;

namespace NorleNo.PSoC.Debugger.FM
{
    internal class CyFMDebugger : CyDebugger
    {
        private const string GUID = "{317581CA-1D64-49DD-A4A1-FB3452D0B29F}";

        public CyFMDebugger(bool isGraphical) : base(isGraphical) { }

        public override bool IsSupported(ICyDcDevice device)
        {
            return CyDcUtils.IsFM(device);
        }

        public override ICyDebuggerBackend CreateBackend()
        {
            return new CyFMBackend();
        }

        public override ICyDebuggerFrontend CreateFrontend()
        {
            return new CyPsocFrontend();
        }

        #region Target refinement
        /// <summary>
        /// Try to refine device to more specific device, i.e. FM.
        /// </summary>
        public override void TryRefineTargets(IList<ICyTransportTarget> targets)
        {
            // Only CyUnsupportedTarget entries are probed; a successful probe replaces the entry
            // in place, and a failed one leaves it unchanged.
            for (int i = 0; i < targets.Count; ++i)
            {
                CyUnsupportedTarget unsupported = targets[i] as CyUnsupportedTarget;
                if (unsupported != null)
                {
                    ICyUsableTarget target = TryRefineTarget(unsupported);
                    if (target != null)
                    {
                        targets[i] = target;
                    }
                }
            }
        }

        private ICyUsableTarget TryRefineTarget(ICyUsableTarget target)
        {
            ICyUsableTarget refTarget = null;

            // Any other silicon ID returns null without touching the channel.
            if (target.SiliconID == 0x0BC11477)
            {
                CyErr err = CyErr.Ok;

                // A handle of -1 means the target is not yet acquired: the channel is acquired
                // here and released below, while an already acquired target stays acquired.
                bool acquireRequired = target.Handle == -1;
                if (acquireRequired)
                {
                    err = target.Channel.Acquire(target);
                }
                if (err.IsOk)
                {
                    var refiner = new CyFMTarget(target.Channel, -1, target.SiliconID, target.SiliconID);

                    err = refiner.Initialize(target.Handle);
                    CyRsltOrErr<uint> base_addr = null;

                    if (err.IsOk)
                    {
                        base_addr = CyCoreSightComponent.FindBase(refiner);
                        err = base_addr.Error;
                    }
                    CyRsltOrErr<CyCoreSightComponent> comp = null;
                    if (err.IsOk)
                    {
                        comp = CyCoreSightComponent.Read(base_addr.Value, refiner);
                        err = comp.Error;
                    }
                    // Because && binds tighter than ||, this check passes only for a JEP106
                    // component whose continuation and ID code are (5, 0x67) or (0, 0x04). comp is
                    // never dereferenced after a failed step, since || stops at err.IsNotOk.
                    if (err.IsNotOk || !comp.Value.IsJEP106 || (comp.Value.JEP106Cont != 5 || comp.Value.IDCode != 0x67) && (comp.Value.JEP106Cont != 0 || comp.Value.IDCode != 0x04))
                    {
                        err = new CyErr("Not a FM device");
                    }

                    byte[] raw_data = new byte[] { };
                    if (err.IsOk)
                    {
                        // The 8 bytes become reg0 (bytes 0-3) and reg1 (bytes 4-7) below.
                        err = refiner.ReadMem(0x4002F000, 8, out raw_data);

                    }
                    UInt32 reg0 = 0, reg1 = 0, devID = 0;
                    if (err.IsOk)
                    {
                        reg0 = BitConverter.ToUInt32(raw_data, 0);
                        reg1 = BitConverter.ToUInt32(raw_data, 4);

                        // Part number 0x816 uses the VolBerry layout, part number 0 chooses by
                        // reg1, and any other part number fails.
                        if (comp.Value.PartNumber == 0x816)
                        {
                            devID = CreatVolBerryDeviceID(reg0, reg1);
                        }
                        else if (comp.Value.PartNumber == 0x00)
                        {
                            // Both Vol-Tau and Vol-Berry-2 may have same part numbers while Vol-Berry-2 will have extra rows. 
                            // Any extra bits in reg1 indicate Vol-Berry-Crane.
                            // Since CompID, class and startup can be same for Vol-Tau and Vol-Berry-Crane,Vol-Tau deviceID is generated if more
                            // rows are not found. Else Vol-Berry-Crane device ID is generated.
                            if ((reg1 & 0xFFFFFF00) == 0x00)
                            {
                                devID = CreatVolBerryDeviceID(reg0, reg1);
                            }
                            else
                            {
                                // Taken when any of bits 8-31 of reg1 is set, for example reg1 =
                                // 0x33323104; reg1 = 0x04 takes the branch above.
                                devID = CreatCraneDeviceID(reg0, reg1);
                            }
                        }
                        else
                        {
                            err = new CyErr("Cannot parse Chip ID.");
                        }
                    }             

                    // Runs whatever the earlier steps returned, so the probe and any channel
                    // acquired here are released before the catalog check.
                    refiner.UnInitialize();
                    if (acquireRequired)
                    {
                        target.Channel.Unacquire(target);
                    }
                    if (err.IsOk && (CyDcPlugin.GetAppPlugin().DeviceCatalog.GetDevice(devID) == null))
                    {
                        err = new CyErr("Unknown device ID: 0x{0:X8}", devID);
                    }
                    if (err.IsOk)
                    {
                        int chainIndex = -1;
                        ICyJtagTarget jtargt = target as ICyJtagTarget;
                        if (jtargt != null)
                        {
                            chainIndex = jtargt.Index;
                        }

                        refTarget = new CyFMTarget(target.Channel, chainIndex, target.SiliconID, devID);
                    }
                }
            }

            return refTarget;
        }

        /// <summary>
        /// Packs fields that do not overlap. reg0 bits 24-31 stay in place, bits 8-11 move to
        /// 20-23, bits 2-3 move to 14-15, bits 20-23 move to 8-11 and bits 12-19 move to 0-7. reg1
        /// bit 2 moves to bit 18. Example: reg0 = 0x12345A0C and reg1 = 0x04 give 0x12000000 |
        /// 0xA00000 | 0x40000 | 0xC000 | 0x300 | 0x45 = 0x12A4C345.
        /// </summary>
        public static uint CreatVolBerryDeviceID(uint uidReg0, uint uidReg1)
        {
            UInt32 MFG = uidReg0 & 0xFF000000;
            UInt32 CompID = (uidReg0 & 0xF00) << 12;
            UInt32 RowExt = (uidReg1 & 0x04) << 16;
            UInt32 CLsASStartup = (uidReg0 & 0x0C) << 12;
            UInt32 productionVersion = (uidReg0 & 0x00F00000) >> 12;
            UInt32 csfAttribute = (uidReg0 & 0x000FF000) >> 12;

            return MFG | CompID | RowExt | CLsASStartup | productionVersion | csfAttribute;
        }

        /// <summary>
        /// Keeps reg0 bits 24-31, moves reg0 bits 2-3 to 12-13 and bits 20-23 to 8-11, and moves
        /// reg1 bit 2 to bit 18. The device number takes reg1 bytes 1-3 as ASCII characters, each
        /// used as one hex digit. A character that is not a hex digit makes Convert.ToUInt32 throw
        /// FormatException.
        /// </summary>
        public static uint CreatCraneDeviceID(uint uidReg0, uint uidReg1)
        {
            UInt32 MFG = uidReg0 & 0xFF000000;

            byte[] deviceNumberPart = BitConverter.GetBytes((uidReg1 & 0xFFFFFF00) >> 8);
            string strASCII = System.Text.Encoding.ASCII.GetString(deviceNumberPart);
            char[] chArr = strASCII.ToCharArray();

            object eight = chArr.GetValue(0);
            object four = chArr.GetValue(2);
            object six = chArr.GetValue(1);

            // Example: reg1 = 0x33323104 gives the bytes 0x31, 0x32, 0x33, 0x00 on a little-endian
            // machine and the characters 1, 2, 3. Ordered char0, char2, char1, they form the
            // string 0x00100032, so deviceNumber is 0x00100032.
            string device_number = string.Format("0x00{0}000{1}{2}", eight, four, six);
            UInt32 deviceNumber = Convert.ToUInt32(device_number, 16);

            UInt32 RowExt = (uidReg1 & 0x00000004) << 16;
            UInt32 CLsASStartup = (uidReg0 & 0x0C) << 10;
            UInt32 productionVersion = (uidReg0 & 0x00F00000) >> 12;

            return MFG | RowExt | CLsASStartup | productionVersion | deviceNumber;

        }
        #endregion
    }
}
