/*
 * Plugs PSoC5 into the debugger framework. It supplies a CyPsoc5Backend and a CyPsocFrontend,
 * accepts catalog devices that CyDcUtils.IsPSoC5 recognises, and replaces unsupported transport
 * targets with CyPSoC5LPTarget objects once a probe confirms them. On a JTAG chain it examines
 * adjacent pairs of targets; otherwise it checks each target on its own. In both cases
 * ReadDeviceId acquires the target if needed, verifies the CoreSight ROM table, reads a 32-bit
 * device ID and accepts it only if the catalog lists it as a PSoC5 device.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using NorleNo.Common.Base;
using NorleNo.Common.Debugger;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Transport;
using NorleNo.Common.Debugger.ARM;

namespace NorleNo.PSoC.Debugger.PSoC5
{
    [SuppressMessage("Microsoft.Performance", "CA1813:AvoidUnsealedAttributes", Justification = "MEF attribute needs to be unsealed - CCI DE17192")]
    internal class CyPSoC5Debugger : CyDebugger
    {
        #region fields
        private const string GUID = "{9124DDFA-91B4-4613-90AA-90FDD6FCAF6C}";

        public CyPSoC5Debugger(bool isGraphical) : base(isGraphical) { }
        #endregion

        #region ICyDebugger overrides

        public override ICyDebuggerBackend CreateBackend()
        {
            return new CyPsoc5Backend();
        }

        public override ICyDebuggerFrontend CreateFrontend()
        {
            return new CyPsocFrontend();
        }

        public override bool IsSupported(ICyDcDevice device)
        {
            return CyDcUtils.IsPSoC5(device);
        }

        /// <summary>
        /// An empty list returns at once, which also keeps targets[0] below from throwing. Whether
        /// JTAG is active is judged from the first target's channel alone.
        /// </summary>
        public override void TryRefineTargets(IList<ICyTransportTarget> targets)
        {
            if (targets.Count == 0)
            {
                return;
            }

            if (targets[0].Channel.IsTransportActive<ICyJtagChannel>())
            {
                // Starting at 1 pairs every target with the one before it; a pair is handled only
                // when the later entry is unsupported and both masked IDs match. For example, a
                // SiliconID of 0x2E1AB069 masked with 0xFFF00FFF gives 0x2E100069 and passes the
                // first test.
                for (int i = 1; i < targets.Count; ++i)
                {
                    ICyTransportTarget p5Target = targets[i];
                    ICyTransportTarget lpTarget = targets[i - 1];

                    // See if we're talking to a PSoC 4 device with PSoC5 hardware controls where the
                    // PSoC 5 target was discovered, but the PSoC 4 target was not discovered.
                    // We can still connect to this device though. We just can't automatically discover
                    // it...only our Programmer can...but yes debugging can work.
                    if ((p5Target is CyUnsupportedTarget) &&
                        (lpTarget.SiliconID & 0xFFF00FFF) == 0x2E100069 &&  // lpTarget is a PSoC 4 
                        (p5Target.SiliconID & 0x0FFFCFFF) == 0x0BA00477)   // p5Target is a LP PSoC 5
                    {
                        // The earlier entry is replaced with a CyPSoC5LPTCTarget whose index
                        // argument is its chain position i - 1.
                        if (lpTarget is CyUnsupportedTarget) // we should never get here, but if we do, fix it
                        {
                            // We can make up a fake devices ID for the PSoC 4 in this particular case.
                            targets[i - 1] = new CyPSoC5LPTCTarget(lpTarget.Channel, i - 1,  lpTarget.SiliconID);
                        }

                        // Now we need to make a fake PSoC 5 target                                    
                        CyRsltOrErr<uint> devID = ReadDeviceId(p5Target as ICyUsableTarget);                        
                        // A failed probe leaves targets[i] as it was; on success the new target
                        // gets the chain position i, where the non-JTAG path passes -1.
                        if (devID.IsOk)
                        {
                            targets[i] = new CyPSoC5LPTarget(p5Target.Channel, i, p5Target.SiliconID, devID.Value);
                        }
                    }
                }
            }
            else
            {
                for (int i = 0; i < targets.Count; ++i)
                {
                    ICyTransportTarget target = targets[i];
                    if ((target is CyUnsupportedTarget) && (target.SiliconID & 0x0FFFCFFF) == 0x0BA00477)
                    {
                        CyRsltOrErr<uint> devID = ReadDeviceId(target as ICyUsableTarget);
                        if (devID.IsOk)
                        {
                            targets[i] = new CyPSoC5LPTarget(target.Channel, -1, target.SiliconID, devID.Value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the device ID or an error. A null target, which the callers' as-casts produce
        /// for a target that is not an ICyUsableTarget, fails at once. The channel is acquired only
        /// when the target has no handle, and is released afterwards whether or not the probe
        /// worked. UnInitialize runs only after a successful Initialize.
        /// </summary>
        private CyRsltOrErr<uint> ReadDeviceId(ICyUsableTarget target)
        {
            if (target == null)
            {
                return new CyRsltOrErr<uint>(new CyErr("Failed to read device ID"));
            }

            CyErr err = CyErr.Ok;

            byte[] buf = null;
            // If handle is -1, we need to acquire.
            bool needToUnacquire = (target.Handle == -1) ? true : false;
            if (needToUnacquire)
            {
                err = target.Channel.Acquire(target);
            }

            if (err.IsOk)
            {
                CyPSoC5LPTarget m0Target = new CyPSoC5LPTarget(target);
                err = m0Target.Initialize(target.Handle);
                if (err.IsOk)
                {

                    CyRsltOrErr<uint> baseAddr = CyCoreSightComponent.FindBase(m0Target);
                    err = baseAddr.Error;

                    CyRsltOrErr<CyCoreSightComponent> romTable = null;
                    if (err.IsOk)
                    {
                        romTable = CyCoreSightComponent.Read(baseAddr.Value, m0Target, 0);
                        err = romTable.Error;
                    }

                    if (err.IsOk)
                    {
                        if (romTable.Value.IsJEP106 && romTable.Value.JEP106Cont == 0 &&
                            romTable.Value.IDCode == 0x34)
                        {
                            // Four bytes are read from the same address as
                            // CyPSoC5Hardware.LP_DEVICE_ID_REG.
                            err = m0Target.ReadMem(0x4008001C, sizeof(uint), out buf);
                        }
                        else
                        {
                            err = new CyErr("Not a Fabrikam device");
                        }
                    }

                    m0Target.UnInitialize();
                }
                if (needToUnacquire)
                {
                    target.Channel.Unacquire(target);
                }
            }

            if (err.IsOk)
            {
                // buf is filled only on the successful read path, so an Ok err here means data is
                // present. The number must also be listed in the catalog as a PSoC5 device;
                // otherwise it is reported in the error text.
                uint devID = CyDebugUtil.CreateNumber(buf);
                ICyDcDevice device = CyDcPlugin.GetAppPlugin().DeviceCatalog.GetDevice(devID);
                if (device != null && CyDcUtils.IsPSoC5(device))
                {
                    return new CyRsltOrErr<uint>(devID);
                }
                else
                {
                    err = new CyErr("Device ID 0x{0:X8} not recognized", devID);
                }
            }
            return new CyRsltOrErr<uint>(err);
        }
        #endregion
    }
}
