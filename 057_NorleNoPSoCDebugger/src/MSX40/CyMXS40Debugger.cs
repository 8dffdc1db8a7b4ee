/*
 * Identifies MXS40 chips on a debug channel and splits each unsupported target into one usable
 * target per processor on the die. TryRefineTargets walks the transport's target list and splices
 * in whatever TryRefineTarget returns. TryRefineTarget acquires the channel if needed and checks
 * the DAP ID and a CoreSight ROM component through a temporary target on AP 0. It then asks the
 * system ROM for the silicon ID through an IPC exchange. GetSiliconIDOverIPC holds the core behind
 * AP 1 in a loop on multicore chips, while CallSromApi and PollLockStatus drive the IPC registers
 * by raw memory reads and writes. Any failure yields an empty list, which leaves the original
 * target in place.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Debugger;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Transport;
using NorleNo.Common.Debugger.ARM;
using System.Collections;
using System.Threading;

namespace NorleNo.PSoC.Debugger.MSX40
{
    internal class CyMXS40Debugger : CyDebugger
    {
        #region Members
        private const string GUID = "{968C9B3D-E19B-4114-9618-D42A5FAA85CB}";

        public CyMXS40Debugger(bool isGraphical) : base(isGraphical) { }

        /// <summary>
        /// IPC structures are 32 bytes each, so IPC_STRUCT2 is 0x40230000 + 2*32 = 0x40230040, the
        /// only structure the SROM calls use.
        /// </summary>
        private const UInt32 IPC_STRUCT = 0x40230000;
        private const Byte IPC_STRUCT_SIZE = 32;
        private const UInt32 IPC_STRUCT2 = IPC_STRUCT + (2 * IPC_STRUCT_SIZE);

        /// <summary>
        /// Offsets inside one IPC structure. The acquire, lock-status and data registers are read
        /// as little-endian words whose top byte (bytes[3]) holds the flag or status bits tested
        /// below.
        /// </summary>
        private const Byte IPC_STRUCT_ACQUIRE_OFFSET = 0x00;
        private const Byte IPC_STRUCT_NOTIFY_OFFSET = 0x08;
        private const Byte IPC_STRUCT_DATA_OFFSET = 0x0C;
        private const Byte IPC_STRUCT_LOCK_STATUS_OFFSET = 0x10;

        /// <summary>
        /// Only the mask register of interrupt structure 0 (0x40231008) is touched, so that the IPC
        /// notify can raise the system-call interrupt.
        /// </summary>
        private const UInt32 IPC_INTR_STRUCT = 0x40231000;
        private const UInt32 IPC_INTR_STRUCT0 = IPC_INTR_STRUCT + (0 * 32);

        private const Byte IPC_INTR_STRUCT_MASK_OFFSET = 0x08;

        /// <summary>
        /// Compared with the upper nibble of the data register's top byte once the SROM call has
        /// finished.
        /// </summary>
        private const byte SYSCALL_STATUS_PASS = 0xA0;

        private const int RETRIES = 10;
        #endregion

        #region CyDebugger Overrides
        public override bool IsSupported(ICyDcDevice device)
        {
            return device.IsMxS40();
        }

        public override ICyDebuggerBackend CreateBackend()
        {
            return new CyMXS40Backend();
        }

        public override ICyDebuggerFrontend CreateFrontend()
        {
            return new CyPsocFrontend();
        }

        /// <summary>
        /// Each CyUnsupportedTarget is replaced in place by its refined targets, keeping list
        /// order, and targets that fail refinement stay untouched. Example: if index 2 refines into
        /// three targets, slot 2 gets the first and the others are inserted at 3 and 4. i then
        /// jumps to 4, so the loop resumes at 5 without re-examining the new entries.
        /// </summary>
        public override void TryRefineTargets(IList<ICyTransportTarget> targets)
        {
            for (int i = 0; i < targets.Count; i++)
            {
                CyUnsupportedTarget unsupportedTarget = targets[i] as CyUnsupportedTarget;
                if (unsupportedTarget != null)
                {
                    IList<ICyUsableTarget> refined = TryRefineTarget(unsupportedTarget);

                    if (refined.Count != 0)
                    {
                        targets[i] = refined[0];
                        for (int j = 1; j < refined.Count; j++)
                        {
                            targets.Insert(i + j, refined[j]);
                        }
                        i += (refined.Count - 1);
                    }
                }
            }
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// Returns one CyMXS40Target per usable processor of the catalog device that matches the
        /// chip's silicon ID. A non-matching ID code or any error gives an empty list, and a partly
        /// built list is discarded on error.
        /// </summary>
        private IList<ICyUsableTarget> TryRefineTarget(ICyUsableTarget target)
        {
            List<ICyUsableTarget> returnList = new List<ICyUsableTarget>();
            CyErr acquireErr = CyErr.Ok;

            ICyDcCatalog catalog = CyDcPlugin.GetAppPlugin().DeviceCatalog;

            // Note: We need to read DAP IDR to check that device is MXS40 AND if device is correct processor (Cortex-M0+), since both processors are behind the same DAP
            if ((target.SiliconID & 0x0FFFCFFF) == 0x0BA00477)
            {
                // A handle of -1 means the target is not yet acquired. In that case the channel is
                // acquired here and released again below, while an already-acquired target stays
                // acquired.
                bool weAcquired = target.Handle == -1;
                if (weAcquired)
                {
                    acquireErr = target.Channel.Acquire(target);
                }


                if (acquireErr.IsOk)
                {
                    ICyJtagTarget jtagTarget = target as ICyJtagTarget;
                    int jtagIndex = jtagTarget != null ? jtagTarget.Index : -1;

                    CyDcProcessor cortexM0Plus = CyDcProcessor.GetGenericProcessorForType(CyDcProcessorType.CM0_PLUS);

                    // The real silicon ID is not yet known, so the raw ID code fills both ID
                    // arguments and AP 0 is used.
                    CyMXS40Target tempTarget = new CyMXS40Target(target.Channel, jtagIndex, target.SiliconID, target.SiliconID, cortexM0Plus, true, 0); // Use a temporary target to read DAP IDR
                    acquireErr = tempTarget.Initialize(target.Handle);

                    CyRsltOrErr<uint> baseRslt = null;
                    if (acquireErr.IsOk)
                    {
                        // Each step runs only if all earlier ones succeeded, and acquireErr
                        // carries the first failure forward.
                        baseRslt = CyCoreSightComponent.FindBase(tempTarget);
                        acquireErr = baseRslt.Error;
                    }

                    CyRsltOrErr<CyCoreSightComponent> coreSightRslt = null;
                    if (acquireErr.IsOk)
                    {
                        coreSightRslt = CyCoreSightComponent.Read(baseRslt.Value, tempTarget, 0);
                        acquireErr = coreSightRslt.Error;
                    }

                    if (acquireErr.IsOk)
                    {
                        // Any mismatch in the CoreSight component identity marks the chip as not
                        // MXS40, so the method returns an empty list.
                        if (!coreSightRslt.Value.IsJEP106 || coreSightRslt.Value.JEP106Cont != 0 || coreSightRslt.Value.IDCode != 0x34 || coreSightRslt.Value.PartNumber != 0x100)
                        {
                            acquireErr = new CyErr("Not a MXS40 device");
                        }
                    }

                    UInt32 galdeniaSiliconID = 0;
                    if (acquireErr.IsOk)
                    {
                        acquireErr = GetSiliconIDOverIPC(tempTarget, out galdeniaSiliconID);
                    }
                    // The temporary target is uninitialized and the channel released before the
                    // catalog lookup, whether or not the probing succeeded.
                    tempTarget.UnInitialize();

                    if (weAcquired)
                    {
                        target.Channel.Unacquire(target);
                    }

                    if (acquireErr.IsOk)
                    {
                        ICyDcDevice device = catalog.GetDevice(galdeniaSiliconID);
                        if (device.IsPSVP())    // Get device with same die and revision and more processors, if applicable
                        {
                            CyDcSiliconRev rev = device.Revision;
                            foreach (ICyDcDevice similar in device.HardwareDie.GetDevices().Where(d => d.GetSiliconID() == galdeniaSiliconID && d.Revision == rev && d.IsPSVP()))
                            {
                                if (similar.UsableProcessors.Count > device.UsableProcessors.Count)
                                {
                                    device = similar;
                                }
                            }
                        }

                        // Each usable processor is matched to its position in the die's full
                        // processor list, and that position selects its access port.
                        IList<CyDcProcessor> allProcessors = device.HardwareDie.AllProcessors;
                        int processorIndex = 0;
                        // processorIndex moves past each match, so the next search starts after it
                        // and two usable processors of the same type map to different positions.
                        // Example: die [CM0+, CM4] with usable [CM0+, CM4] gives positions 0 and
                        // 1, hence AP 1 and AP 2.
                        for (int i = 0; i < device.UsableProcessors.Count && acquireErr.IsOk; i++, processorIndex++)
                        {
                            processorIndex = IndexOfNext(allProcessors, processorIndex, device.UsableProcessors[i]);
                            if (processorIndex == -1)
                            {
                                acquireErr = new CyErr("Processor not found: {0}", device.UsableProcessors[i]);
                            }
                            else
                            {
                                // Only the first processor gets true for the boolean argument.
                                returnList.Add(new CyMXS40Target(target.Channel, jtagIndex, target.SiliconID, galdeniaSiliconID, device.UsableProcessors[i], i == 0, (Byte)(1 + processorIndex)/*Starts AHB-AP at 1 for multicore, else 0*/));
                            }
                        }
                    }
                }
            }

            if (!acquireErr.IsOk)
            {
                return new List<ICyUsableTarget>();
            }

            return returnList;
        }

        /// <summary>
        /// Linear search from start using object.Equals, so a null item matches a null entry.
        /// Returns -1 when start is at or past the end or nothing matches.
        /// </summary>
        private static int IndexOfNext<T>(IList<T> list, int start, T item)
        {
            for (int i = start; i < list.Count; i++)
            {
                if (object.Equals(list[i], item))
                {
                    return i;
                }
            }

            return -1;
        }

        /// <summary>
        /// Builds the silicon ID from two SROM calls and returns Ok only for a catalog device that
        /// is MXS40 with family 0x100. On failure the out value is still UInt32.MaxValue, or holds
        /// the rejected ID.
        /// </summary>
        private static CyErr GetSiliconIDOverIPC(CyMXS40Target target, out uint galdeniaSiliconID)
        {
            galdeniaSiliconID = UInt32.MaxValue;

            CyArmTarget.ICyInfiniteLoopCtxt ctxt = null;

            CyRsltOrErr<UInt32> getSiliconIdRslt;
            CyRsltOrErr<UInt32> getFamilyIdRslt = new CyRsltOrErr<UInt32>(new CyErr("failed"));

            CyRsltOrErr<bool> isSingleCore = target.IsSingleCore();
            CyErr err = isSingleCore.Error;

            // On a multicore chip the core behind AP 1 is held in an infinite loop at 0x08000000
            // while the SROM calls run through AP 0. ctxt keeps what ExitInfiniteLoop needs to
            // release it.
            if (err.IsOk && !isSingleCore.Value)
            {
                err = target.SwitchAP(1, 0, 0);
                if (err.IsOk)
                {
                    err = target.EnterInfiniteLoop(0x08000000, out ctxt);
                }
                if (err.IsOk)
                {
                    err = target.SwitchAP(0, 0, 0);
                }
            }

            // The SROM calls run even if holding the other core failed. The second call runs only
            // if the first succeeded, which is why getFamilyIdRslt starts as a failure.
            getSiliconIdRslt = CallSromApi(target, 0x00000001);
            if (getSiliconIdRslt.IsOk)
            {
                getFamilyIdRslt = CallSromApi(target, 0x00000101);
            }

            // The held core is released through AP 1 and AP 0 is selected again, but only if every
            // earlier AP step succeeded.
            if (err.IsOk && !isSingleCore.Value)
            {
                err = target.SwitchAP(1, 0, 0);
                if (err.IsOk)
                {
                    err = target.ExitInfiniteLoop(ctxt);
                }
                if (err.IsOk)
                {
                    err = target.SwitchAP(0, 0, 0);
                }
            }

            // Errors are reported in this order: core hold or release, then the first SROM call,
            // then the second.
            if (err.IsNotOk)
            {
                return err;
            }
            if (getSiliconIdRslt.IsNotOk)
            {
                return getSiliconIdRslt.Error;
            }
            if (getFamilyIdRslt.IsNotOk)
            {
                return getFamilyIdRslt.Error;
            }

            // Packs bits from both results: the low 16 bits of the second, bits 16-23 of the
            // first, and the low byte of the first. Example: first 0x12340100 and second
            // 0x00005678 give minor 0x5678, major 0x34 and family 0x0100, so the ID is 0x56783400.
            // Since family must be 0x100, every accepted ID ends in 0x00.
            uint idMajor = getSiliconIdRslt.Value, idMinor = getFamilyIdRslt.Value;
            uint minor = (idMinor & 0xFFFF);
            uint major = (idMajor >> 16) & 0xFF;
            uint family = (uint)((idMajor) & 0xFFFF);

            galdeniaSiliconID = (minor << 16) | (major << 8) | (family & 0xFF);
            ICyDcDevice device = CyDcPlugin.GetAppPlugin().DeviceCatalog.GetDevice(galdeniaSiliconID);
            if (device == null || family != 0x100 || !device.IsMxS40())
            {
                err = new CyErr("SiliconID 0x{0:X8} is not a PSoC 6 device.", galdeniaSiliconID);
            }
            return err;
        }

        /// <summary>
        /// Runs one SROM call through IPC structure 2. It acquires the structure, writes arg to its
        /// data register, enables the interrupt and notifies, then waits for the lock to drop and
        /// reads the result. The whole data word is returned, status nibble included.
        /// </summary>
        private static CyRsltOrErr<uint> CallSromApi(ICySupportedTarget target, uint arg)
        {
            // Shadows the class constant with the same value, and doubles as the 10 ms wait
            // between polls.
            const int RETRIES = 10;

            CyErr err;
            byte[] bytes = null;
            // Setup IPC
            if ((err = target.WriteMem(IPC_STRUCT2, new byte[4], 0)).IsNotOk)
            {
                return new CyRsltOrErr<uint>(err);
            }

            // Polls the acquire register until bit 31 is set, up to 10 reads 10 ms apart. If no
            // read passes the check, i equals RETRIES and a timeout is reported.
            int i = 0;
            for (; i < RETRIES; i++)
            {
                if ((err = target.ReadMem(IPC_STRUCT2, 4, out bytes, 0)).IsNotOk)
                {
                    return new CyRsltOrErr<uint>(err);
                }
                if ((bytes[3] & 0x80) != 0)
                {
                    break;
                }
                Thread.CurrentThread.Join(RETRIES);
            }
            if (i == RETRIES)
            {
                return new CyRsltOrErr<uint>(new CyErr("IPC acquire timeout"));
            }

            // The structure must also report locked before the argument is written.
            if ((err = PollLockStatus(target, true)).IsNotOk)
            {
                return new CyRsltOrErr<uint>(err);
            }

            // arg goes little-endian into the data register, where the SROM call reads it.
            err = target.WriteMem(IPC_STRUCT2 + IPC_STRUCT_DATA_OFFSET, GarbeRiaConverter.GetBytes(arg, GarbeRiaEncoding.LITTLE_ENDIAN), 0);
            if (err.IsNotOk)
            {
                return new CyRsltOrErr<uint>(err);
            }

            byte[] originalBytes;

            // Save configuration
            err = target.ReadMem(IPC_INTR_STRUCT0 + IPC_INTR_STRUCT_MASK_OFFSET, 4, out originalBytes, 0);
            if (err.IsNotOk)
            {
                return new CyRsltOrErr<uint>(err);
            }

            // Enable triggering of Syscall interrupt by IPC notification
            uint original = GarbeRiaConverter.GetUnsignedInteger(originalBytes, GarbeRiaEncoding.LITTLE_ENDIAN);
            // Sets bit 18 in the mask and keeps the other bits as read.
            original |= 0x00040000;
            err = target.WriteMem(IPC_INTR_STRUCT0 + IPC_INTR_STRUCT_MASK_OFFSET, GarbeRiaConverter.GetBytes(original, GarbeRiaEncoding.LITTLE_ENDIAN), 0);
            if (err.IsNotOk)
            {
                return new CyRsltOrErr<uint>(err);
            }

            // Trigger Exchange
            err = target.WriteMem(IPC_STRUCT2 + IPC_STRUCT_NOTIFY_OFFSET, GarbeRiaConverter.GetBytes(1u, GarbeRiaEncoding.LITTLE_ENDIAN), 0);
            if (err.IsNotOk)
            {
                return new CyRsltOrErr<uint>(err);
            }

            // Wait for Lock
            if ((err = PollLockStatus(target, false)).IsNotOk)
            {
                return new CyRsltOrErr<uint>(err);
            }

            // Read return
            for (i = 0; i < RETRIES; i++)
            {
                // Rereads the data register up to 10 times, with no wait between reads, until its
                // top nibble shows the pass status.
                if ((err = target.ReadMem(IPC_STRUCT2 + IPC_STRUCT_DATA_OFFSET, 4, out bytes, 0)).IsNotOk)
                {
                    return new CyRsltOrErr<uint>(err);
                }
                if ((bytes[3] & 0xF0) == SYSCALL_STATUS_PASS)
                {
                    break;
                }
            }
            if (i == RETRIES)
            {
                return new CyRsltOrErr<uint>(new CyErr("IPC status timeout"));
            }

            // The status bits stay in the returned word, and the caller's masks strip them.
            return new CyRsltOrErr<uint>(GarbeRiaConverter.GetUnsignedInteger(bytes, GarbeRiaEncoding.LITTLE_ENDIAN));
        }

        /// <summary>
        /// Reads the lock-status register until bit 31 matches expectLock, up to 10 reads 10 ms
        /// apart, so it gives up after about 100 ms of waiting. A read failure ends the loop at
        /// once.
        /// </summary>
        private static CyErr PollLockStatus(ICySupportedTarget target, bool expectLock)
        {
            const int RETRIES = 10;
            for (int i = 0; i < RETRIES; i++)
            {
                byte[] bytes;
                CyErr err = target.ReadMem(IPC_STRUCT2 + IPC_STRUCT_LOCK_STATUS_OFFSET, 4, out bytes, 0);
                if (err.IsNotOk)
                {
                    return err;
                }

                bool notLocked = (bytes[3] & 0x80) == 0;
                bool locked = !notLocked;

                if (expectLock == locked)
                {
                    return CyErr.Ok;
                }
                Thread.CurrentThread.Join(RETRIES);
            }
            return new CyErr("IPC lock timeout");
        }
        #endregion
    }
}
