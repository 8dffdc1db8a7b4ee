/*
 * Maps a CTDAC instance in the design to a cell and answers two questions the fitter asks of it:
 * which opamp cells its output signals drive, and which of its ports must sit on a dedicated pin.
 * CoutCells walks the signals attached to four ports grouped under two labels, and
 * NeedsDedicatedPin singles out the switched voltage output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.DesignWideResources.Pins;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.MxS40.DeviceDb;

namespace NorleNo.Device.FitterPSoC.MxS40.Mapped
{
    [CySerializable]
    [Guid("04E29FC2-CE2C-59AE-A460-1706427D8BE0")]
    [CyTypeMapper]
    class CyMxS40CtdacV1_0Cell : CyMxS40Cell, ICyPkChainedCell, ICyDedicatedPinUser
    {
        protected CyMxS40CtdacV1_0Cell(CyArchiver ar) : base(ar) { }

        /// <summary>
        /// Looks up the comp def registered under "CTDAC", so the cast in MyCompDef only succeeds
        /// if that entry is a CyCompDefMxS40CtdacV1_0.
        /// </summary>
        public CyMxS40CtdacV1_0Cell(DralaLix design, CyName name) : base(design, (design.CompDefMgr).Locate("CTDAC"),
                                                                         name)
        { }

        public CyCompDefMxS40CtdacV1_0 MyCompDef
        {
            get { return (CyCompDefMxS40CtdacV1_0) CompDef; }
        }

        #region CyMxS40CtdacV1_0Cell Members

        /// <summary>
        /// Returns the opamp cells connected to the CtDAC outputs
        /// </summary>
        public IEnumerable<Tuple<string, CyComp>> CoutCells
        {
            [SuppressMessage("ReSharper", "AccessToForEachVariableInClosure")]
            get
            {
                // Pairs each label with the ports whose loads count toward it: both voltage output
                // ports report as "ctdvout", and both reference ports report as "ctdref".
                var ports = new[]
                {
                    new Tuple<string, CyPortDef[]>("ctdvout", new[] {MyCompDef.Ctdvout, MyCompDef.Ctdvoutsw}),
                    new Tuple<string, CyPortDef[]>("ctdref",
                                                   new[] {MyCompDef.Ctdrefdrive, MyCompDef.Ctdrefsense})
                };

                foreach (var p in ports)
                {
                    var sig = p.Item1;
                    var members = p.Item2;

                    foreach (var member in members)
                    {
                        CyPort port = GetPort(member);
                        // Ports that are absent or have no signal attached are skipped rather than
                        // treated as an error.
                        if (port == null || port.Signal == null)
                        {
                            continue;
                        }

                        foreach (CyPort target in port.Signal.Targets)
                        {
                            // Targets on any other kind of cell are ignored; for example, if the
                            // ctdvout signal drives one opamp and one pin, only ("ctdvout", opamp)
                            // is produced.
                            if (!(target.Comp is CyMxS40OpampV1_0Cell))
                            {
                                continue;
                            }

                            // Lazily yields one tuple per matching target, so the same opamp
                            // appears twice if it is reached through two ports; each enumeration
                            // re-reads the current connections.
                            yield return Tuple.Create(sig, target.Comp);
                        }
                    }
                }
            }
        }

        #endregion

        #region ICyDedicatedPinUser Members

        /// <summary>
        /// Returns whether the given port of this cell needs a dedicated pin, and if so, what kind of pin.
        /// </summary>
        public CyDedicatedPinNeed NeedsDedicatedPin(CyPortDef port)
        {
            // Only the switched voltage output asks for an analog pin; every other port, including
            // the unswitched voltage output, reports NoPin.
            if (port == MyCompDef.Ctdvoutsw)
            {
                return CyDedicatedPinNeed.Pin32Analog;
            }
            return CyDedicatedPinNeed.NoPin;
        }

        #endregion
    }
}
