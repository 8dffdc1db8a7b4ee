/*
 * Runs a script inside the IDE through the automation launcher and checks what it did. The test
 * first builds, in a console unattended app, a project with a component gen_v1_0 whose Speed
 * parameter is validated against 1000, a schematic with one instance of it, and a symbol, and
 * saves both to a temporary folder. Shared passes the two paths into the script's domain and
 * collects one line per step the script takes; the script exits the IDE in finally, and Cleanup
 * signals the end the test waits for. The test compares the lines with the expected list, then
 * reloads both files to check Speed 500 and the Gain default of 42.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.CyAutomation;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The GDE's automation as a script drives it: the IDE started by the automation launcher with the script, which
    /// reads a component of the catalog, opens a schematic, finds its instance on its sheet, sets a parameter (a value
    /// its validator refuses is not taken), waits for the elaboration, adds a parameter definition to a symbol (a
    /// second one of that name is refused) and saves.
    /// </summary>
    [Collection("serial")]
    public class P026_AutomationTests : IDisposable
    {
        /// <summary>
        /// A GUID keeps each test's folder apart; Dispose removes it with everything in it.
        /// </summary>
        private readonly string m_dir = Path.Combine(Path.GetTempPath(), "p026-auto-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(m_dir, true);
        }

        /// <summary>What the test and the script in the IDE's domain share: the schematic, what the script saw, its end.</summary>
        public class Shared : MarshalByRefObject
        {
            /// <summary>
            /// A ManualResetEvent stays set once set, so WaitDone succeeds even if it is called
            /// after Done.
            /// </summary>
            private readonly ManualResetEvent m_done = new ManualResetEvent(false);

            public string Schematic { get; set; }
            public string Symbol { get; set; }
            public List<string> Seen { get; } = new List<string>();

            public void See(string line)
            {
                Seen.Add(line);
            }

            public void Done()
            {
                m_done.Set();
            }

            public bool WaitDone(int ms)
            {
                return m_done.WaitOne(ms);
            }
        }

        public class SchematicScript : ICyAutoPlugin
        {
            private Shared m_shared;

            public void Initialize(ICyAutoAppInit init)
            {
                // The launcher passes the shared object through the domain's data under
                // SHARED_DATA; Execute and Cleanup use m_shared, which is set only here.
                m_shared = (Shared)AppDomain.CurrentDomain.GetData(CyAutoLauncher.SHARED_DATA);
            }

            public void Execute(ICyAutoApp app)
            {
                // Any exception is written as a line, so it breaks the comparison and shows up in
                // the failure message; finally exits the IDE even after a failure.
                try
                {
                    ICyAutoGdeCatalogFolder folder;
                    ICyAutoGdeCatalogEntry lin;
                    m_shared.See("folder " + app.GdeManager.CompCatalog.GetFolder("Default", out folder).IsOk);
                    // When GetFolder fails, folder stays unset and the next call throws, which the
                    // catch records.
                    m_shared.See("lin " + folder.GetComponent("LIN_v5_0", out lin).IsOk + " " + lin.EntryName + " " + lin.MajorVersion + "." + lin.MinorVersion);

                    ICyAutoFwkDoc doc;
                    CyAutoErr err = app.DocumentManager.OpenDocument(m_shared.Schematic, out doc);
                    m_shared.See("open " + err.Message);
                    ICyAutoGdeInst inst = ((ICyAutoGdeDoc)doc).Sheets.OfType<ICyAutoGdeSchematicSheet>().Single().Instances.Single();
                    m_shared.See(inst.InstName + " " + inst.ComponentName);
                    // 5000 breaks the component's validator ($Speed <= 1000), so Configure is not
                    // OK and the message says "too fast"; 500 is then taken and read back as a
                    // ushort, Speed being uint16.
                    CyAutoErr tooFast = inst.Configure(new[] { new KeyValuePair<string, string>("Speed", "5000") });
                    m_shared.See("too fast " + tooFast.IsOk + " " + tooFast.Message.Contains("too fast"));
                    m_shared.See("slower " + inst.Configure(new[] { new KeyValuePair<string, string>("Speed", "500") }).IsOk);
                    ICyAutoGdeParam speed = inst.Params.Params.Single(p => p.ParamName == "Speed");
                    ushort value;
                    speed.GetValue(out value);
                    m_shared.See("speed " + speed.Expression + " " + value);

                    // The token is taken after the parameter change, and the wait for updates is
                    // limited to 5000 ms.
                    object token = app.GdeManager.AcquireUpdateToken();
                    m_shared.See("elaborated " + app.GdeManager.WaitForUpdates(token, 5000).IsOk);

                    ICyAutoFwkDoc symDoc;
                    m_shared.See("open symbol " + app.DocumentManager.OpenDocument(m_shared.Symbol, out symDoc).IsOk);
                    var symbol = (ICyAutoGdeSymbolDoc)symDoc;
                    var gain = new CyAutoGdeParamDefInfo { ParamDefName = "Gain", Type = CyAutoGdeParamType.Uint8, DefaultExpression = "42" };
                    // The same definition is added twice: the first call succeeds and the second,
                    // with a name already in use, is refused.
                    m_shared.See("gain " + symbol.AddFormalParamDef(gain).IsOk + " again " + symbol.AddFormalParamDef(gain).IsOk);
                    ICyAutoGdeParamDef def = symbol.FormalParamDefs.Single(d => d.ParamDefName == "Gain");
                    m_shared.See("def " + def.Type + " " + def.DefaultExpression);
                    app.DocumentManager.SaveAll();
                }
                catch (Exception e)
                {
                    m_shared.See(e.ToString());
                }
                finally
                {
                    app.Exit();
                }
            }

            public void Cleanup()
            {
                // Done is called only here, so the test stops waiting only once Cleanup runs;
                // otherwise WaitDone gives up after 120 s.
                m_shared.Done();
            }
        }

        [Fact]
        public void AScriptSetsAnInstancesParameterAndSavesTheSchematic()
        {
            Directory.CreateDirectory(m_dir);
            File.WriteAllText(Path.Combine(m_dir, "gen_v1_0.cycomp"), "<component name='gen_v1_0' implementation='API'>" +
                "<param name='Speed' type='uint16' value='100'><validator expr='$Speed &lt;= 1000' message='too fast'/></param></component>");
            string top = Path.Combine(m_dir, "Top.cysch");
            string sym = Path.Combine(m_dir, "Widget_v1_0.cysym");
            // Converts the CodeBase URI of the assembly holding CyApp to a local file path and
            // points the launcher at that executable.
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", new Uri(typeof(CyApp).Assembly.CodeBase).LocalPath);
            // The console app is disposed once both files are saved, before the IDE is launched.
            using (CyApp.CreateConsoleUnattendedApp(new string[0]))
            {
                var project = new LanlaToProjectPSoCExe(Path.Combine(m_dir, "p.cyprj"));
                var sch = new CySchematic("Top", project, top);
                CyComponentMaster master = project.Library.GetComponentMaster("gen_v1_0", null);
                // A single instance built from the catalog master; the script expects it to be
                // named gen_v1_0_1.
                sch.InsertInst(CyInst.Create(master, CyInst.CreateSymbol(master, project), sch, new CyEditorInstBindContext(sch)));
                CyErr saveErr;
                Assert.True(sch.Save(top, true, out saveErr));
                Assert.True(CyInst.CreateSymbol(master, project).Save(sym, true, out saveErr));
            }

            var shared = new Shared { Schematic = top, Symbol = sym };
            // The launcher receives the script's assembly and type together with the shared
            // object.
            Assert.True(CyAutoLauncher.LaunchCreator(typeof(SchematicScript).Assembly.Location, typeof(SchematicScript), shared, null).IsOk);
            Assert.True(shared.WaitDone(120000));

            Assert.Equal(string.Join("\n", new[]
            {
                "folder True",
                "lin True LIN_v5_0 5.0",
                "open ",
                "gen_v1_0_1 gen_v1_0",
                "too fast False True",
                "slower True",
                "speed 500 500",
                "elaborated True",
                "open symbol True",
                "gain True again False",
                "def Uint8 42",
            }), string.Join("\n", shared.Seen));
            CyErr err;
            // Reloading from disk checks that the script's SaveAll wrote both changes.
            var saved = (CySchematic)CySsModel.Load(top, out byte[] multiModel, out bool outOfDate, out err);
            Assert.Equal("500", saved.Insts.Single().GetParamByName("Speed").Expression);
            var savedSymbol = (CySymbol)CySsModel.Load(sym, out multiModel, out outOfDate, out err);
            Assert.Equal("42", savedSymbol.ParamDefSet["Gain"].DefaultExpr);
        }
    }
}
