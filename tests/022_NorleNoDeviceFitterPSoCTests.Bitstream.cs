using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// A PSoC 3/5 device of the test's own (the catalog has none): two rows by two columns of UDBs between a DSI
    /// row above and one below, one interrupt controller, one DMA controller, no ports, an analog routing file
    /// without blocks, and a register of each name the fitter asks for.
    /// </summary>
    class P022_UdbDevice : CyDcDeviceParams, ICyDcDevice, ICyDcIpBlocks
    {
        class Block : ICyHardwareIPBlock
        {
            public int Version { get { return 0; } }
            public int DeviceCount { get; set; }
            public int HwCount { get; set; }
            public string GetParameterValue(string parameter) { return ""; }
            public string GetParameterValueDie(string parameter) { return ""; }
            public IEnumerable<int> InstanceNumbers { get { return Enumerable.Range(0, HwCount); } }
        }

        class Registers : CyBlockInst
        {
            readonly Dictionary<string, CyRegister> m_regs = new Dictionary<string, CyRegister>();
            public Registers() : base("", "ALL", 0, 0, "") { }
            public override CyBlockElement GetElementByFullName(string fullName)
            {
                CyRegister reg;
                if (!m_regs.TryGetValue(fullName, out reg))
                    m_regs[fullName] = reg = new CyRegister("", fullName, (uint)(m_regs.Count + 1) * 0x100, 8);
                return reg;
            }
        }

        public P022_UdbDevice(string analogFile)
        {
            UDBRowsInChop = UDBRowsInWound = 2;
            UDBColumnsInChop = UDBColumnsInWound = NumDSIColumns = 2;
            NumDSIRows = 2;
            UsesTopDSIRow = UsesBottomDSIRow = true;
            NumInterruptControllers = 1;
            PinPackage = new CyPinPackage(new CyPin[0]);
            RegisterMap.AddSubBlock(new Registers());
            AnalogPlaceRouteFile = analogFile;
        }

        public ICyHardwareIPBlock GetIPBlockInfo(string feature)
        {
            int n = feature == "P3_DMA" ? 1 : 0;
            return new Block { DeviceCount = n, HwCount = n };
        }
        public CyPinPackage PinPackage { get; private set; }
        public CyDcDeviceParams DeviceParams { get { return this; } }
        public CyDcResource GetResource(CyDevCatRsc rsc) { return null; }
        public string Family { get { return "PSoC3"; } }
        public string PartNumber { get { return "P022-UDB-TEST"; } }
        public bool IsPSoC3 { get { return true; } }
        public bool IsPSoC5 { get { return false; } }
        public bool IsPSoC4() { return false; }
        public ICyDcHardwareDie HardwareDie { get { return null; } }
        public ICyDcMarketingSeries MarketingSeries { get { return null; } }
        public ICyDcIpBlocks IpBlocks { get { return this; } }
        public uint GetSiliconID() { return 0; }
        public int GetSiliconRevMapping() { return -1; }
        public CyBlockRegMap RegisterMap { get; } = new CyBlockRegMap("P022");
        public CyDcSiliconRev Revision { get { return default(CyDcSiliconRev); } }
        public IList<CyDcProcessor> UsableProcessors { get; } = new CyDcProcessor[0];
    }

    /// <summary>
    /// The bitstream of a small mapped design: the chip the mapper builds for the device, two macrocells as the
    /// placer commits them to PLD 0 of UDB (0,0) and the signals the router leaves on its jacks; the UDBs'
    /// configuration as the chip writes it, checked by the verifier the verify phase makes.
    /// </summary>
    public class P022_BitstreamTests
    {
        const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        static Type T(string name)
        {
            return Type.GetType("NorleNo.Device.FitterPSoC.Common." + name + ", NorleNo.Device.FitterPSoC", true);
        }

        static object New(string name, params object[] args)
        {
            return Activator.CreateInstance(T(name), Any, null, args, null);
        }

        static object Call(object o, string name, params object[] args)
        {
            return o.GetType().GetMethod(name, Any, null, args.Select(a => a.GetType()).ToArray(), null).Invoke(o, args);
        }

        static PropertyInfo Prop(object o, string name)
        {
            Type t = o.GetType();
            while (t.GetProperty(name, Any | BindingFlags.DeclaredOnly) == null)
                t = t.BaseType;
            return t.GetProperty(name, Any | BindingFlags.DeclaredOnly);
        }

        static object Verify(object db, CyConfigBits bits, string logFile, out string log)
        {
            object verifier = T("Arch.CyPkFactory").GetMethod("GetBitStreamVerifier", Any).Invoke(null, new[] { db, bits });
            object[] args = { null };
            verifier.GetType().GetMethod("BitStreamVerify").Invoke(verifier, args);
            Assert.True(((CyErr)args[0]).IsOk, ((CyErr)args[0]).Message);
            log = File.ReadAllText(logFile);
            return Prop(verifier, "Log").GetValue(verifier);
        }

        [Fact]
        public void APldGivesTheBitsOfItsEquationsAndTheVerifierRefusesACorruptedOne()
        {
            string analogFile = Path.GetTempFileName(), logFile = "p022bits.CyPkBitstreamVerifier";
            try
            {
                File.WriteAllText(analogFile, "<Chip><WireDefines/></Chip>");
                object db = New("Arch.CyPkDB", null, null);
                ((CyDB)db).Initialize(new CyOptions(new[] { "p022bits.vh2" }, null, null));
                var design = (DralaLix)New("Mapped.CyPkDesignMapped", db, 1, new CyDictionary<string, object>(), new P022_UdbDevice(analogFile));
                Assert.True((bool)Call(design, "Init"));

                // y = a * !b and z = y + c; z drives a cell outside the UDB.
                Func<string, CySignal> sig = n => design.SigMgr.Create(design.NameMgr.FindName(n), CySignalType.DIGITAL);
                CySignal a = sig("a"), b = sig("b"), c = sig("c"), y = sig("y"), z = sig("z");
                var aNotB = design.EqnMgr.PtermMgr.Create();
                aNotB.Insert(a, CyPolarity.POSITIVE);
                aNotB.Insert(b, CyPolarity.NEGATIVE);
                var yEqn = design.EqnMgr.Create();
                yEqn.Insert(aNotB.Freeze());
                var zEqn = design.EqnMgr.CreateEqn(y);
                zEqn.Insert(design.EqnMgr.PtermMgr.CreatePterm(c));
                Func<string, CyEqn, CySignal, object> macrocell = (n, eqn, output) =>
                {
                    object mc = New("Mapped.CyPkMacroCell", design, design.NameMgr.FindName(n));
                    Call(mc, "SetMainEqn", eqn);
                    Prop(mc, "Output").SetValue(mc, output);
                    return mc;
                };
                object[] mcs = { macrocell("y_mc", yEqn, y), macrocell("z_mc", zEqn, z) };
                macrocell("z_out", design.EqnMgr.CreateEqn(z), sig("out"));

                object chip = Prop(design, "Chip").GetValue(design);
                object udb = Call(chip, "GetUdbAt", 0, 0);
                var pld = (CyBox)Call(udb, "GetLabAt", 0);
                object udbBlock = New("Arch.CyPkUdbBlock", design, Prop(udb, "Location").GetValue(udb));
                object labBlock = New("Arch.CyPkLabBlock", udbBlock, pld, design, null, CyPolarity.POSITIVE, false, null,
                    CyPolarity.POSITIVE, CyEnableType.NONE, null, CyPolarity.POSITIVE, null, CyPolarity.POSITIVE);
                for (int i = 0; i < mcs.Length; i++)
                {
                    Prop(mcs[i], "Owner").SetValue(mcs[i], labBlock);
                    Prop(mcs[i], "Location").SetValue(mcs[i], New("Arch.CyPkMacroCellLocation", Prop(labBlock, "Location").GetValue(labBlock), (byte)i));
                }
                CySignal[] routed = { a, b, c, y };
                for (int i = 0; i < routed.Length; i++)
                    pld.GetOwnedJackAt(i).Signal = routed[i];
                pld.GetOwnedJackAt(12).Signal = y;
                pld.GetOwnedJackAt(13).Signal = z;

                // The UDBs' configuration sections, as the chip orders them.
                Type udbType = T("Arch.CyPkUdb");
                var udbs = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(udbType));
                foreach (CyCarrier u in ((CyHod)chip).Owned.Where(udbType.IsInstanceOfType))
                    udbs.Add(u);
                var bits = new CyConfigBits();
                foreach (CyConfigBitsSection s in (CyConfigBits)udbType.GetMethod("OrganizeConfigBits").Invoke(null, new object[] { udbs }))
                    if (s.Section == CyDevSection.UDB)
                        bits.Append(s);
                Assert.Equal(4, bits.Count);
                CyConfigBitsSection ours = bits.Cast<CyConfigBitsSection>().Single(s => s.Carrier1 == udb);
                // PLD 0 has the even words, a PLD row a word: input n's complement in row 2n, its true value
                // in row 2n+1, a product term a column; rows 24-27 the terms of macrocells 0-3; row 31 their
                // bypass bits (combinational). Terms 0 = a * !b, 1 = y, 2 = c.
                var expected = new Dictionary<int, uint> { { 2, 0x01 }, { 4, 0x01 }, { 10, 0x04 }, { 14, 0x02 }, { 48, 0x01 }, { 50, 0x06 }, { 62, 0x05 } };
                Assert.Equal(Enumerable.Range(0, 64).Select(w => expected.ContainsKey(w) ? expected[w] : 0u), Enumerable.Range(0, 64).Select(ours.GetWord));

                // The verifier reads the equations and macrocell modes back. The PLD's inputs stay unrouted
                // here: the routing's sections are not in this bitstream.
                string log;
                object result = Verify(db, bits, logFile, out log);
                string config = log.Substring(log.IndexOf("Verifying configuration"));
                Assert.DoesNotContain("Error", config);
                Assert.Equal(4, (int)Prop(result, "ErrorCount").GetValue(result));

                // A corrupted bit: a's true value gone from term 0.
                ours.SetBit(2, 0, false);
                result = Verify(db, bits, logFile, out log);
                config = log.Substring(log.IndexOf("Verifying configuration"));
                Assert.Contains("Error: Equation mismatch at OR term 0 of pld0@[UDB=(0,0)][LB=0]: expected (a * !b), found (!b).", config);
                Assert.Contains("Bitstream verification failed: 5 error(s), 0 warning(s).", log);
            }
            finally
            {
                File.Delete(analogFile);
                File.Delete(logFile);
            }
        }
    }
}
