/*
 * Checks that API generation writes a fitter header and a component's templated API files. A small
 * subclass of CyApiGenerator opens up its protected steps: one call writes cyfitter.h from a
 * fitter define dictionary, and another fills in a component's API templates under an instance
 * name. The test builds a throwaway component tree in a temp directory and works from there as the
 * current directory, because the generated files land there. It then checks the assembler form of
 * the static header guard helpers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.Models;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Extensions.Common;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>The API generation's base (062's CyApiGenerator, which 022's and 033's generators extend): the fitter
    /// header it writes and a component's API templates written under the instance's name.</summary>
    [Collection("serial")]
    public class P062_ApiGenTests
    {
        /// <summary>
        /// Only the fitter define dictionary and the build item dictionary matter here; the base
        /// constructor gets null or empty values for everything else.
        /// </summary>
        private class Generator : CyApiGenerator
        {
            public Generator(CyReadonlyCodeGenDict fitDict, CyPathDictionary<CyBuildItem> items)
                : base(null, null, fitDict, items, new CyReferencePathDict(), null, new string[0], null)
            {
            }

            /// <summary>
            /// RunAPIGen reports dependencies through an out parameter, which the test discards,
            /// and returns only the error.
            /// </summary>
            public CyErr Run()
            {
                IEnumerable<string> deps;
                return RunAPIGen(out deps);
            }

            public CyErr Write(string instName, CyComponentMaster blk, Dictionary<string, string> values)
            {
                // The template values come from the plain dictionary passed in, and the block's
                // own name selects its API folder. A failed lookup returns its error before any
                // file is processed.
                CyRsltOrErr<IEnumerable<CyAPICustomizer>> apis = GetAPIList(blk.Name, instName, null,
                    new CyTemplateAPIDict(values), false, blk);
                return apis.IsNotOk ? apis.Error : ProcessTemplateFiles(instName, apis.Value, null);
            }
        }

        [Fact]
        public void FitterHeaderAndInstanceApisAreWrittenFromTheTemplates()
        {
            // The directory is removed and rebuilt on each run, so files from an earlier run
            // cannot satisfy the assertions.
            string dir = Path.Combine(Path.GetTempPath(), "p062_apigen");
            if (Directory.Exists(dir))
            {
                Directory.Delete(dir, true);
            }
            Directory.CreateDirectory(Path.Combine(dir, "LIN_v5_0", "API"));
            File.WriteAllText(Path.Combine(dir, "LIN_v5_0.cycomp"), "<component name=\"LIN_v5_0\" instanceName=\"LIN\" />");
            // The template has two known tokens and one, `$Other`, that has no value, so the
            // output also shows how unknown tokens are handled.
            File.WriteAllText(Path.Combine(dir, "LIN_v5_0", "API", "LIN.h"),
                "void `$INSTANCE_NAME`_Start(void);\n#define `$INSTANCE_NAME`_BAUD `$BaudRate` `$Other`\n");
            string saved = Environment.CurrentDirectory;
            // Output files are read by relative name below, so the working directory must be the
            // temp tree. The class is in the serial collection because this setting is
            // process-wide.
            Environment.CurrentDirectory = dir;
            try
            {
                using (CyApp.CreateConsoleUnattendedApp(new[] { "-.appdatapath", dir }))
                {
                    var items = new CyPathDictionary<CyBuildItem>(dir);
                    var gen = new Generator(new CyReadonlyCodeGenDict(new[] { new KeyValuePair<string, string>("LIN_1__IRQ", "3u") }), items);
                    Assert.True(gen.Run().IsOk);
                    // The header has a guard, the device register include, and one define per
                    // dictionary entry, so "LIN_1__IRQ" with "3u" becomes "#define LIN_1__IRQ 3u".
                    Assert.Equal(new[] { "#if !defined(CYFITTER_H)", "#define CYFITTER_H", "", "#include \"cydevice_trm.h\"",
                        "#define LIN_1__IRQ 3u", "", "#endif /* CYFITTER_H */" }, File.ReadAllLines("cyfitter.h"));

                    CyComponentMaster lin = CyComponentMaster.Load(Path.Combine(dir, "LIN_v5_0.cycomp"));
                    Assert.True(gen.Write("LIN_1", lin, new Dictionary<string, string> { { "BaudRate", "19200" } }).IsOk);
                    // LIN.h becomes LIN_1.h. `$INSTANCE_NAME` becomes LIN_1 and `$BaudRate`
                    // becomes 19200, while `$Other`, which has no value, stays as written.
                    Assert.Equal("void LIN_1_Start(void);\n#define LIN_1_BAUD 19200 `$Other`\n", File.ReadAllText("LIN_1.h"));
                    // Each written file is also recorded in the build item dictionary, and a .h
                    // output counts as a header.
                    Assert.Same(CyBuildType.HEADER, items["LIN_1.h"].BuildType);

                    var asm = new StringWriter();
                    // The ident is built from the file name alone, in upper case, with '-' and '.'
                    // turned into '_'. Here it gives CYFITTER_SYSINT_CFG_INC, the same name the
                    // end call is given.
                    CyApiGenerator.GenerateHeaderGuardStart(asm, CyApiGenerator.GenIdentNameFromPath("x/cyfitter_sysint-cfg.inc"), CyIncludeFileType.ASMGNU);
                    CyApiGenerator.GenerateHeaderInclude(asm, CyIncludeFileType.ASMGNU, "cydevicegnu_trm.inc");
                    CyApiGenerator.GenerateHeaderIncludeGuardEnd(asm, "CYFITTER_SYSINT_CFG_INC", CyIncludeFileType.ASMGNU);
                    // Line endings are normalized because the writer uses the platform newline.
                    Assert.Equal(".ifndef CYFITTER_SYSINT_CFG_INC\n.set CYFITTER_SYSINT_CFG_INC, 1\n.include \"cydevicegnu_trm.inc\"\n.endif\n",
                        asm.ToString().Replace("\r\n", "\n"));
                }
            }
            finally
            {
                // The directory is restored even when an assertion fails, so later tests do not
                // run inside the deleted temp tree.
                Environment.CurrentDirectory = saved;
            }
        }
    }
}
