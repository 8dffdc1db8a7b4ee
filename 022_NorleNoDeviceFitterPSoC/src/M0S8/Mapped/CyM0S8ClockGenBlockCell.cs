/*
 * Models a clock generator cell with eight slots. Each slot pairs a clock-in port and a clock-out
 * port at the same offset and has its own mux choice. HookUpClockSigs fills the slots in order,
 * recording clock info and wiring signals, and GetClockInfo and ClockOutputs read that record
 * back. After routing, ApplyRouterChosenClock is called once per used slot to permute the slots,
 * and it rewires every port only when the call count reaches the used-slot count.
 * ApplyClockGenBlockBits then turns the mux settings into drive and clock-select register bits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.Clocks;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    /// <summary>
    /// Slot index i is at once the port offset of GenClkIn and GenClkOut and the index into the mux
    /// and clock-info arrays, so these stay aligned only while changes go through the methods here.
    /// </summary>
    [Guid("C0B6B4A1-7FB3-4009-8D7A-F5BE8C7DB676")]
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    internal class CyM0S8ClockGenBlockCell : CyPkFFBCell
    {
        /// <summary>
        /// Values are the raw numbers written into a CLK_SEL field by ApplyClockGenBlockBits, which
        /// also derives DSI_SYNC from DSI when the slot's clock is synchronous.
        /// </summary>
        [Guid("BE8C517A-D9B8-48ef-985D-5F34B9DA4CB4")]
        [CyTypeMapper]
        public enum MuxInput
        {
            DCLK = 0,
            PA = 1,
            DSI = 2,
            DSI_SYNC = 3
        } ;

        /// <summary>
        /// Slot count; it sizes every per-slot array and caps HookUpClockSigs.
        /// </summary>
        private const int MUX_CLK_IN_CNT = 8;

        /// <summary>
        /// Per slot, First true selects the bottom select registers and clears the drive bit, while
        /// false selects the top ones and sets it; a null entry is skipped when bits are written.
        /// </summary>
        private CyPair<bool, MuxInput>[] m_muxInputs;

        [CyNonSerializable()]
        private CyHobtoClockInfo[] m_gen_clocks; // holds the index of the clock output into clkgen pin
        /// <summary>
        /// Staging arrays are filled at the router-chosen index, so live slots that later calls
        /// still read by their original index are not overwritten mid-permutation.
        /// </summary>
        [CyNonSerializable()]
        private CyHobtoClockInfo[] m_tmp_gen_clocks; // only used for ClockRoute
        private CySignal[] m_tmp_outsig; // only used for ClockRoute
        private CySignal[] m_tmp_insig; // only used for ClockRoute

        /// <summary>
        /// Number of slots filled so far, which is also the next free slot because slots fill from
        /// 0 upward.
        /// </summary>
        private int m_clocksUsed;
        /// <summary>
        /// Counts ApplyRouterChosenClock calls; the rewire happens when it equals m_clocksUsed.
        /// </summary>
        private int m_clocksUpdated;

        /// <summary>
        /// Allocates every per-slot array empty; mux entries and clock infos stay null until SetMux
        /// and HookUpClockSigs fill them.
        /// </summary>
        public CyM0S8ClockGenBlockCell(DralaLix design, CyName name, string cDefName = "m0s8clockgenblockcell")
            : base(design, design.CompDefMgr.Locate(cDefName), name)
        {
            var devParams = (Chip as CyPkChip).Params;

            m_muxInputs = new CyPair<bool, MuxInput>[MUX_CLK_IN_CNT];

            m_gen_clocks = new CyHobtoClockInfo[MUX_CLK_IN_CNT];
            m_tmp_gen_clocks = new CyHobtoClockInfo[MUX_CLK_IN_CNT];
            m_tmp_outsig = new CySignal[MUX_CLK_IN_CNT];
            m_tmp_insig = new CySignal[MUX_CLK_IN_CNT];

            m_clocksUsed = 0;
            m_clocksUpdated = 0;
        }

        /// <summary>
        /// Used when loading from an archive; it does no setup of its own beyond the base class.
        /// </summary>
        protected CyM0S8ClockGenBlockCell(CyArchiver ar) : base(ar) { }


        /// <summary>
        /// No range check is made, so i outside 0..7 throws from the array access.
        /// </summary>
        public void SetMux(int i, bool bottomNtop, MuxInput type)
        {
            m_muxInputs[i] = new CyPair<bool, MuxInput>(bottomNtop, type);
        }

        /// <summary>
        /// Returns null for a slot that SetMux never set.
        /// </summary>
        public CyPair<bool, MuxInput> GetMux(int i)
        {
            return m_muxInputs[i];
        }

        public CyM0S8CompDefClockGenBlockCell MyCompDef
        {
            get
            {
                return CompDef as CyM0S8CompDefClockGenBlockCell;
            }
        }

        // Returns clock out slot
        public int HookUpClockSigs(CySignal inSignal, CySignal outSignal, CyHobtoClockInfo clkInfo)
        {
            // When all eight slots are full, returns -1 without touching any signal.
            int res = -1;
            if (m_clocksUsed < MUX_CLK_IN_CNT)
            {
                // If the output signal already has a driver, that driver's port is cleared so that
                // this cell's GenClkOut becomes its source.
                if (outSignal.Source != null)
                {
                    // only button needs to be rewired. all other cells propagate outputs to new signal
                    var part = outSignal.Source.Comp;
                    part.SetSignal(null, outSignal.Source.PortDef, outSignal.Source.Offset);
                }
                outSignal.MakeGlobalClock();
                // Clock info, output and input share one slot index, which lets GetClockInfo map a
                // GenClkOut port's offset back to its info.
                m_gen_clocks[m_clocksUsed] = clkInfo;
                SetSignal(outSignal, MyCompDef.GenClkOut, m_clocksUsed);
                SetSignal(inSignal, MyCompDef.GenClkIn, m_clocksUsed);
                // Post-increment: the first call returns slot 0 and leaves m_clocksUsed at 1.
                return m_clocksUsed++;
            }
            return res;
        }

        public ICyClockInfoQuery GetClockInfo(CyPort clock)
        {
            // Besides the range check, the port must be the same GenClkOut port object at that
            // offset, compared by reference, so an input port with the same offset yields null.
            if (clock.Offset != -1 && (clock.Offset < m_gen_clocks.Length) && ((object)clock == (object)GetPort(MyCompDef.GenClkOut, clock.Offset)))
            {
                return m_gen_clocks[clock.Offset];
            }
            return null;
        }
        public ICyClockInfoQuery GetClockInfo(int idx)
        {
            // Only the upper bound is checked; an index of 8 or more yields null, as does an
            // unused slot.
            if (idx < m_gen_clocks.Length)
            {
                return m_gen_clocks[idx];
            }
            return null;
        }

        public IEnumerable<CySignal> ClockOutputs
        {
            get
            {
                for (int i = 0; i < m_gen_clocks.Length; i++)
                {
                    // Empty slots are skipped, so after a permutation outputs come in the new slot
                    // order.
                    if (m_gen_clocks[i] != null)
                    {
                        CySignal sig = GetSignal(MyCompDef.GenClkOut, i);
                        yield return sig;
                    }
                }
            }
        }

        // Apply the clocks chosen by rrd algorithm
        // ClockGenIndex is permuted, but settings stored in this object is not.
        public void ApplyRouterChosenClock(int chosenIdx, int origIdx )
        {
            // Reads from the pre-permutation layout; live ports are not changed until every used
            // slot has been reported.
            CySignal startClock = GetSignal(MyCompDef.GenClkOut, origIdx);

            // store updated settings tepmorarily, and update when finished
            m_tmp_gen_clocks[chosenIdx] = m_gen_clocks[origIdx];
            m_tmp_outsig[chosenIdx] = GetSignal(MyCompDef.GenClkOut, origIdx);
            m_tmp_insig[chosenIdx] = GetSignal(MyCompDef.GenClkIn, origIdx);

            //update digitalGlobalClockId
            m_clocksUpdated++;
            // The new global clock id is applied at once, even though port rewiring waits for the
            // last call.
            startClock.ResetDigitalGlobalClockId(chosenIdx);
            // Example: with three slots used, the first two calls only stage data and the third
            // triggers the full rewire.
            if (m_clocksUpdated == m_clocksUsed)
            {
                // take the clocks from the temp array and disconnect all signals, then reconnect them in the new order
                for (int i=0;i<m_gen_clocks.Length;i++)
                {
                    // Slots the router did not stage get null here, marking them unused; every
                    // port is cleared in this pass before any is set, so no signal is attached to
                    // its new slot while still on its old one.
                    m_gen_clocks[i] = m_tmp_gen_clocks[i];
                    SetSignal(null, MyCompDef.GenClkIn, i);
                    SetSignal(null, MyCompDef.GenClkOut, i);
                }
                for (int i = 0; i < m_gen_clocks.Length; i++)
                {
                    SetSignal(m_tmp_insig[i], MyCompDef.GenClkIn, i);
                    SetSignal(m_tmp_outsig[i], MyCompDef.GenClkOut, i);
                }
            }
        }

        public void ApplyClockGenBlockBits(CyConfigBitsSection sec1, CyConfigBitsSection sec2, CyM0S8ClockModel clkModel)
        {
            // The UDB_BCTL0 block of the device register map holds the drive and clock-select
            // registers used below.
            var devParams = (Chip as CyPkChip).Params;
            var ctrl0 = devParams.Device.RegisterMap.GetElementByFullName("UDB_BCTL0") as CyBlockInst;

            CyRegister drv = ctrl0.GetRegisterByName("DRV");
            CyRegister botsel_l = ctrl0.GetRegisterByName("BOTSEL_L"); // bot clock inputs 0..3
            CyRegister botsel_u = ctrl0.GetRegisterByName("BOTSEL_U"); // bot clock inputs 4..7
            CyRegister topsel_l = ctrl0.GetRegisterByName("TOPSEL_L"); // top clock inputs 0..3
            CyRegister topsel_u = ctrl0.GetRegisterByName("TOPSEL_U"); // top clock inputs 4..7

            // For each slot with a mux setting, writes one drive bit in sec1 (bit i of the DRV
            // byte, set for top) and one CLK_SEL field in sec2.
            for (int i = 0; i < m_muxInputs.Length; i++)
            {
                CyPair<bool, MuxInput> input = m_muxInputs[i];
                if (input != null)
                {
                    // drv bit
                    sec1.SetBit((int)(drv.Address - sec1.StartElement.Address), i, !input.First);
                    // clksel
                    CyRegister muxreg;
                    // Slots 0..3 use the lower select register and 4..7 the upper, yet the field
                    // name keeps the full slot number, e.g. slot 5 on top writes CLK_SEL5 in
                    // TOPSEL_U.
                    if (i < 4)
                        muxreg = input.First ? botsel_l : topsel_l;
                    else
                        muxreg = input.First ? botsel_u : topsel_u;
                    // Read-modify-write of the byte at the register's offset from the section
                    // start keeps the other slots' fields in that register.
                    byte sysByte = (byte)(sec2.GetWord((int)(muxreg.Address - sec2.StartElement.Address)));

                    MuxInput clkinput = input.Second;
                    // Figure internal input type. DSI is converted to DSI_SYNC when the clock is synchronous.
                    if (clkinput == MuxInput.DSI)
                    {
                        // Reads the clock info stored at the same index as the mux entry, as
                        // filled by HookUpClockSigs.
                        if (m_gen_clocks[i].IsSynchronous(clkModel))
                            clkinput = MuxInput.DSI_SYNC;
                    }
                    // Example: slot 2, bottom, DSI and a synchronous clock give CLK_SEL2 = 3 in
                    // BOTSEL_L, with drive bit 2 cleared.
                    sysByte = muxreg.SetField(sysByte, muxreg.GetFieldByName("CLK_SEL" + i), (byte)clkinput);
                    sec2.SetWord((int)(muxreg.Address - sec2.StartElement.Address), sysByte);
                }
            }
        }

    }
}
