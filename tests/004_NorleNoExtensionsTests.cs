/*
 * Checks the types a customizer works with. CyCustErr is the result object: tests cover OK and
 * error states, formatted messages, wrapped exceptions and value equality. Storable lists are
 * written to a stream with CyBinaryWriter and read back with CyBinaryReader. Other tests cover the
 * Verilog writer and the bootloader, clock, API-file, parameter and DRC data classes. A
 * registry-backed test checks CyCustUtils.GetInstalledTools through the delegate the IDE installs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using LanmeFen;
using Microsoft.Win32;
using NorleNo.Common.Base;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>CyCustErr: the result type every customizer call returns.</summary>
    public class P004_CustErrTests
    {
        [Fact]
        public void OkAndErrorStatesAndMessages()
        {
            Assert.True(CyCustErr.Ok.IsOk);
            // Ok and OK are the same instance, so either name can be compared by reference.
            Assert.Same(CyCustErr.Ok, CyCustErr.OK);
            Assert.Equal(CyCustErr.ID_OK, CyCustErr.OK.ErrorId);

            // Arguments are applied as a format string, giving "Bad value 5".
            CyCustErr formatted = new CyCustErr("Bad value {0}", 5);
            Assert.True(formatted.IsNotOk);
            Assert.Equal(CyCustErr.ID_FAIL, formatted.ErrorId);
            Assert.Equal("Bad value 5", formatted.Message);
            // Without arguments the message is not formatted, so the braces stay as written.
            Assert.Equal("keeps {0} as written", new CyCustErr("keeps {0} as written").Message);

            InvalidOperationException ex = new InvalidOperationException("inner");
            CyCustErr wrapped = new CyCustErr(ex);
            Assert.Equal("inner", wrapped.Message);
            Assert.Same(ex, wrapped.WrappedException);
            // With neither an exception nor a message, the message falls back to "Generic
            // Failure".
            Assert.Equal("Generic Failure", new CyCustErr((Exception)null, (string)null).Message);
            Assert.True(new CyCustErr(7, true, "traced").HasStackTrace);

            // == compares two separately built errors by value, so equal messages count as equal
            // errors.
            Assert.True(new CyCustErr("same") == new CyCustErr("same"));
            Assert.True(new CyCustErr("a") != new CyCustErr("b"));
        }

        [Fact]
        public void CreateFromCyErrKeepsTheGivenParts()
        {
            Exception ex = new Exception("x");
            // The parts passed in are kept as given: a null message stays null, and no stack trace
            // is added.
            CyCustErr err = CyCustErr.CreateFromCyErr(3, null, ex, null);
            Assert.Equal(3, err.ErrorId);
            Assert.Null(err.Message);
            Assert.Same(ex, err.WrappedException);
            Assert.False(err.HasStackTrace);
            Assert.True(CyCustErr.CreateFromCyErr(CyCustErr.ID_OK, null, null, "fine").IsOk);
        }
    }

    /// <summary>Storable lists written with CyBinaryWriter and read back with CyBinaryReader.</summary>
    public class P004_StorageTests
    {
        [Fact]
        public void ListsRoundTripThroughBinaryStreams()
        {
            MemoryStream stream = new MemoryStream();
            CyBinaryWriter writer = new CyBinaryWriter(stream);
            Assert.True(writer.Write(new CyStorableInt32List(new[] { 3, -1, 42 })).IsOk);
            Assert.True(writer.Write(new CyStorableStringList(new[] { "a", "", "b c" })).IsOk);
            Assert.True(writer.Write(new CyStorableObjList<CyClockData>(new[] { new CyClockData(24, CyClockUnit.MHz), new CyClockData() })).IsOk);

            // The writer's stream is positioned at its end, so the reader gets a new stream over a
            // copy of the bytes, starting at 0.
            CyBinaryReader reader = new CyBinaryReader(new MemoryStream(stream.ToArray()));
            Assert.True(reader.HasValidHeader);
            CyStorableInt32List ints = new CyStorableInt32List();
            CyStorableStringList strings = new CyStorableStringList();
            CyStorableObjList<CyClockData> clocks = new CyStorableObjList<CyClockData>();
            // The lists are read back in the order they were written; each read needs an empty
            // list of the matching type.
            Assert.True(reader.ReadStorable(ints).IsOk);
            Assert.True(reader.ReadStorable(strings).IsOk);
            Assert.True(reader.ReadStorable(clocks).IsOk);

            Assert.Equal(new[] { 3, -1, 42 }, ints);
            Assert.Equal(new[] { "a", "", "b c" }, strings);
            Assert.Equal(24, clocks[0].Frequency);
            Assert.Equal(CyClockUnit.MHz, clocks[0].Unit);
            // A default CyClockData round-trips as a clock with unknown frequency.
            Assert.False(clocks[1].IsFrequencyKnown);
        }

        [Fact]
        public void ReadingTheWrongTypeFails()
        {
            MemoryStream stream = new MemoryStream();
            new CyBinaryWriter(stream).Write(new CyStorableInt32List(new[] { 1 }));
            CyBinaryReader reader = new CyBinaryReader(new MemoryStream(stream.ToArray()));
            // A string list cannot be read from bytes holding an int list, and the read reports
            // failure rather than throwing.
            Assert.True(reader.ReadStorable(new CyStorableStringList()).IsNotOk);
        }
    }

    /// <summary>Data a customizer is given or hands back.</summary>
    public class P004_DataTests
    {
        [Fact]
        public void VerilogWriterWritesAModuleInstance()
        {
            CyVerilogWriter writer = new CyVerilogWriter("cy_psoc3_udb", "inst");
            writer.AddWire("w", 7, 0);
            writer.AddGeneric("W", "8");
            writer.AddPort("clk", "clock");
            writer.AddPort("d", "w");
            writer.AssignWire("w", "in_sig");
            string nl = Environment.NewLine;
            // The expected text fixes the layout: the wire declaration first, then the module with
            // its parameters, instance name and ports, then the assign, with tabs for indentation
            // and Environment.NewLine between lines.
            Assert.Equal("\twire [7:0] w;" + nl + nl + "\tcy_psoc3_udb" + nl + "\t\t#(.W(8))" + nl + "\t\tinst" + nl
                + "\t\t (.clk(clock)," + nl + "\t\t  .d(w));" + nl + nl + "\tassign w = in_sig;" + nl, writer.ToString());
            // Assigning a wire that was never added throws KeyNotFoundException.
            Assert.Throws<KeyNotFoundException>(() => writer.AssignWire("none", "x"));
        }

        [Fact]
        public void BootloaderAndClockDataReportWhatTheyHold()
        {
            CyBootloaderData_v1 boot = new CyBootloaderData_v1(3, (CyBootloaderChecksumType_v1)1, "UART");
            Assert.Equal(3, boot.Version);
            Assert.Equal("UART", boot.SelectedCommunicationComponent);
            // Fields not given to this constructor keep defaults: the type is NotSet and the
            // copier is off.
            Assert.Equal(CyBootloaderType_v1.NotSet, boot.BootloaderType);
            Assert.False(boot.CopierEnabled);

            CyBootloadableData_v1 image = new CyBootloadableData_v1("a.hex", "a.elf", false, 0x1000, 2, 4, 0xBEEF);
            Assert.Equal("a.hex", image.BootloaderHexFilePath);
            Assert.Equal(0x1000u, image.CustomStartAddress);
            Assert.Equal(0xBEEFu, image.CustomID);

            CyClockData clock = new CyClockData(24, (byte)6);
            Assert.Equal(CyClockUnit.MHz, clock.Unit);
            // IsAvailable is true only when every flag asked for is present, so adding DIVIDER to
            // the mask turns it false.
            Assert.True(clock.IsAvailable(CyClockDataInfo.FREQ));
            Assert.False(clock.IsAvailable(CyClockDataInfo.FREQ | CyClockDataInfo.DIVIDER));
            Assert.Equal("24", clock.ToString());
            Assert.Equal("<unknown frequency>", CyClockData.GetUnknownClock().ToString());
        }

        [Fact]
        public void ApiFileAndParameterCarryTheirValues()
        {
            Dictionary<string, string> macros = new Dictionary<string, string> { { "INSTANCE_NAME", "LIN_1" } };
            // The output starts as the given content, and the macros are kept for lookup by name.
            CyAPICustomizer api = new CyAPICustomizer("LIN.c", "LIN_1.c", "int x;", macros, CyCustBuildTypeEnum.PROJ_SOURCE);
            Assert.Equal("int x;", api.OutputContent);
            api.OutputContent = "int y;";
            // Setting OutputContent leaves OriginalContent as it was built.
            Assert.Equal("int x;", api.OriginalContent);
            Assert.Equal("LIN_1", api.MacroDictionary["INSTANCE_NAME"]);
            // PROJ_SOURCE was passed, yet BuildType reads PROJ_CFILE for this .c file.
            Assert.Equal(CyCustBuildTypeEnum.PROJ_CFILE, api.BuildType);

            CyCompDevParam param = new CyCompDevParam("Baud", "19200", "int", "19200", "uint32", "9600", "General", "",
                "", true, false, true, true, false, 1, 19200u, new[] { "too fast" });
            Assert.Equal("Baud", param.Name);
            Assert.Equal("19200", param.Expr);
            Assert.Equal(19200u, param.GetValueAs<uint>());
            // The value is held as a uint, so asking for it as an int fails instead of converting.
            int wrongType;
            Assert.True(param.TryGetValueAs(out wrongType).IsNotOk);
            // Each error message is followed by a newline in ErrorMsgs.
            Assert.Equal("too fast" + Environment.NewLine, param.ErrorMsgs);
        }

        [Fact]
        public void DrcInfoTakesEveryNameOfASeverity()
        {
            CyDRCInfo_v1 drc = new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.ERROR_DRC, "slot empty", new[] { "2" });
            // ERROR_DRC and Error compare equal, so either name gives an error-level DRC.
            Assert.Equal(CyDRCInfo_v1.CyDRCType_v1.Error, drc.Type);
            Assert.Equal(new[] { "2" }, drc.Origin);
            // When no origin is given, Origin is empty rather than null.
            Assert.Empty(new CyDRCInfo_v1(CyDRCInfo_v1.CyDRCType_v1.WARNING, "w").Origin);
        }
    }

    /// <summary>The tools part 054 finds installed, as a customizer sees them.</summary>
    [Collection("serial")]
    public class P004_InstalledToolsTests
    {
        [Fact]
        public void GetInstalledToolsReturnsTheRegisteredTools()
        {
            string root = Path.Combine(Path.GetTempPath(), "p004-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            string exe = Path.Combine(root, "tool.exe");
            File.WriteAllText(exe, "");
            Guid tool = Guid.NewGuid();
            // In a 64-bit process the tools key is under Wow6432Node; in a 32-bit one it is
            // directly under SOFTWARE.
            string toolsKey = (IntPtr.Size == 8 ? @"SOFTWARE\Wow6432Node" : "SOFTWARE") + @"\Galdenia\InstalledTools";
            string productKey = toolsKey + @"\" + tool.ToString("B");
            try
            {
                // The subkey name is the tool's version: "2.1" is read back below as Version(2,
                // 1).
                using (RegistryKey version = Registry.LocalMachine.CreateSubKey(productKey + @"\2.1"))
                {
                    version.SetValue("name", "Bridge");
                    version.SetValue("exepath", exe);
                }
                using (CyApp app = CyApp.CreateConsoleUnattendedApp(new string[] { "-.appdatapath", root }))
                {
                    // The registration the IDE's symbol factory makes when it starts.
                    CyCustUtils.GetInstalledToolsDelegate = guid => CyInstalledTools.GetInstalledTools(guid)
                        .Select(t => new CyCustInstalledTool(t.Name, t.ExePath, t.Version, t.Guid)).ToList();

                    CyCustInstalledTool found = Assert.Single(CyCustUtils.GetInstalledTools(tool));
                    Assert.Equal("Bridge", found.Name);
                    Assert.Equal(exe, found.ExePath);
                    Assert.Equal(new Version(2, 1), found.Version);
                    // A Guid with no registry entry gives an empty list.
                    Assert.Empty(CyCustUtils.GetInstalledTools(Guid.NewGuid()));
                }
            }
            finally
            {
                // false means no exception if the key is already gone, so cleanup cannot hide an
                // earlier failure.
                Registry.LocalMachine.DeleteSubKeyTree(productKey, false);
                Directory.Delete(root, true);
            }
        }
    }
}
