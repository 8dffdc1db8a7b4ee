/*
 * Plugs the M0S8 family into the debugger framework. It supplies a CyPSoC4Backend and a
 * CyPsocFrontend, accepts catalog devices that CyDcUtils.IsM0S8 recognises, and turns transport
 * targets left as CyUnsupportedTarget into usable CyPSoC4Target objects. Refinement probes each
 * such target over SWD: it checks the CoreSight ROM table, parks the core in an infinite loop,
 * issues a system request through a pair of memory-mapped registers, polls for completion and
 * builds a silicon ID from the reply. The family ID set is looked up once and kept in m_familyIds
 * for later calls. A target is replaced only when the probe succeeds and the catalog knows the
 * resulting ID as an M0S8 device.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using NorleNo.Common.Base;
using NorleNo.Common.Debugger;
using NorleNo.Common.Debugger.ARM;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Db.DeviceDb.Catalog;
using System.Collections.Generic;
using NorleNo.Common.Transport;

namespace NorleNo.PSoC.Debugger.PSoC4
{
    [SuppressMessage("Microsoft.Performance", "CA1813:AvoidUnsealedAttributes", Justification = "MEF attribute needs to be unsealed - CCI DE17192")]
    internal class CyPSoC4Debugger : CyDebugger
    {
        #region fields

        private const string GUID = "{DED4B64F-861C-4988-90A8-8D337BB1733D}";

        public CyPSoC4Debugger(bool isGraphical) : base(isGraphical) { }

        #endregion

        #region ICyDebugger

        /// <summary>
        /// Family IDs of the M0S8 architecture; null until the first TryRefineTarget call fills it,
        /// then reused by every later call.
        /// </summary>
        private ISet<ushort> m_familyIds;


        public override ICyDebuggerBackend CreateBackend()
        {
            return new CyPSoC4Backend();
        }

        public override ICyDebuggerFrontend CreateFrontend()
        {
            return new CyPsocFrontend();
        }

        public override bool IsSupported(ICyDcDevice device)
        {
            return CyDcUtils.IsM0S8(device);
        }

        /// <summary>
        /// Walks the list in place and probes only entries that are CyUnsupportedTarget; an entry
        /// is overwritten only when TryRefineTarget returns a non-null target, so a failed probe
        /// leaves the original object in its slot.
        /// </summary>
        public override void TryRefineTargets(IList<ICyTransportTarget> targets)
        {
            for (int i = 0; i < targets.Count; ++i)
            {
                CyUnsupportedTarget target = targets[i] as CyUnsupportedTarget;
                if (target != null)
                {
                    ICyUsableTarget usableTarget = TryRefineTarget(target);
                    if (usableTarget != null)
                    {
                        targets[i] = usableTarget;
                    }
                }
            }
        }

        #endregion

        #region internal

        /// <summary>
        /// Returns a new CyPSoC4Target or null. A non-SWD channel, a silicon ID other than the two
        /// accepted values, or any failed step all end in null; err is used only to skip later
        /// steps, and the caller sees just the null.
        /// </summary>
        private ICyUsableTarget TryRefineTarget(ICyUsableTarget target)
        {
            if (m_familyIds == null)
            {
                m_familyIds = CyDebugUtil.FindFamilyIdsForArch(new string[] { "M0S8" });
            }
            ICyUsableTarget newTarget = null;
            ICySwdChannel channel = target.Channel as ICySwdChannel;
            if (channel != null)
            {
                if (target.SiliconID == 0x0BB11477 ||
                    target.SiliconID == 0x0BC11477)
                {
                    CyErr err = CyErr.Ok;
                    byte[] data = new byte[] { 0xB6, 0xD3, 0, 0 };
                    byte[] connect = new byte[] { 0, 0, 0, 0x80 };

                    // If handle is -1, we need to acquire.
                    bool needToUnacquire = (target.Handle == -1) ? true : false;
                    if (needToUnacquire)
                    {
                        // The channel is acquired here only when the target has no handle yet, and
                        // the Unacquire below is gated on the same flag, so an acquisition the
                        // caller already holds is left in place.
                        err = target.Channel.Acquire(target);
                    }

                    if (err.IsOk)
                    {
                        CyPSoC4Target m0s8Target = new CyPSoC4Target(target.Channel, target.SiliconID, target.SiliconID);
                        // Initialize must succeed before the ROM table can be read; UnInitialize
                        // further down runs whatever happened in between.
                        err = m0s8Target.Initialize(target.Handle);
                        CyRsltOrErr<uint> baseAddr = null;
                        if (err.IsOk)
                        {
                            baseAddr = CyCoreSightComponent.FindBase(m0s8Target);
                            err = baseAddr.Error;
                        }

                        CyRsltOrErr<CyCoreSightComponent> romTable = null;
                        if (err.IsOk)
                        {
                            romTable = CyCoreSightComponent.Read(baseAddr.Value, m0s8Target, 0);
                            err = romTable.Error;
                        }

                        uint sraddr = 0, rdaddr = 0;

                        // The device is rejected unless the ROM table read worked, carries a
                        // JEP106 identity with continuation 0 and ID code 0x34, and its part
                        // number is one of the cached M0S8 family IDs.
                        if (err.IsNotOk ||
                            !romTable.Value.IsJEP106 || 
                            romTable.Value.JEP106Cont != 0 ||
                            romTable.Value.IDCode != 0x34 ||
                            !m_familyIds.Contains(romTable.Value.PartNumber))
                        {
                            err = new CyErr("Not a PSoC 4 device");
                        }
                        else if (romTable.Value.PartNumber == 0x93)
                        {
                            // Part number 0x93 uses the register pair at 0x40000004/0x40000008;
                            // every other accepted part number uses the pair 0x00100000 higher.
                            sraddr = 0x40000004;
                            rdaddr = 0x40000008;
                        }
                        else
                        {
                            sraddr = 0x40100004;
                            rdaddr = 0x40100008;
                        }

                        CyArmTarget.ICyInfiniteLoopCtxt infiniteLoopCtxt = null;
                        if (err.IsOk)
                        {
                            // The core is parked in a loop at 0x20000000 before the request
                            // registers are written; the returned context is needed later to leave
                            // that loop.
                            err = m0s8Target.EnterInfiniteLoop(0x20000000, out infiniteLoopCtxt);
                        }

                        if (err.IsOk)
                        {
                            // The four data bytes go to rdaddr before the connect word is written
                            // to sraddr, which the loop below then polls.
                            err = m0s8Target.WriteMem(rdaddr, data);
                        }

                        if (err.IsOk)
                        {
                            err = m0s8Target.WriteMem(sraddr, connect);
                        }

                        if (err.IsOk)
                        {
                            // System controler status register polled
                            int counter = 100;
                            // 0x00000090  System calle or not allowed
                            // 0x000000A0  System command complete
                            do
                            {
                                // Each pass reads 8 bytes from sraddr, so data[0..3] hold the
                                // sraddr word and data[4..7] the rdaddr word. The loop stops on a
                                // read error, or once the 0x90 bits of data[3] are clear and
                                // data[7] equals 0xA0, and makes at most 101 reads.
                                err = m0s8Target.ReadMem(sraddr, 8, out data);
                                if ((err.IsOk && (((data[3] & 0x90) == 0) && (data[7] == 0xA0))) || !err.IsOk)
                                {
                                    break;
                                }
                            } while(counter-- > 0);

                            if (counter <= 0)
                            {
                                err = new CyErr("Unable to read sysreq to get M0S8 Silicon ID.");
                            }
                        }

                        // Leaving the loop is attempted whenever it was entered, even after an
                        // earlier failure, and its result becomes err.
                        if (infiniteLoopCtxt != null)
                        {
                            err = m0s8Target.ExitInfiniteLoop(infiniteLoopCtxt);
                        }

                        m0s8Target.UnInitialize();

                        if (needToUnacquire)
                        {
                            target.Channel.Unacquire(target);
                        }

                        // The ID is built from the last 8 polled bytes; for example data[0]=0x11,
                        // data[4]=0x22, data[5]=0x33 and data[6]=0x44 give 0x33224411.
                        if (err.IsOk)
                        {
                            // Get Silicon ID == 4 byte address(Chip version code)
                            uint siliconID = ((uint)data[5] << 24) | ((uint)data[4] << 16) | ((uint)data[6] << 8) | (uint)data[0];
                            ICyDcDevice device = CyDcPlugin.GetAppPlugin().DeviceCatalog.GetDevice(siliconID);
                            if (device != null && CyDcUtils.IsM0S8(device))
                            {
                                // The new target keeps the transport silicon ID and carries the
                                // probed ID as its galdeniaSiliconID.
                                newTarget = new CyPSoC4Target(target.Channel, target.SiliconID, siliconID);
                            }
                            else
                            {
                                err = new CyErr("Unrecognized silicon ID: 0x{0:X8}", siliconID);
                            }
                        }
                    }
                }
            }
            return newTarget;
        }

        #endregion
    }
}
