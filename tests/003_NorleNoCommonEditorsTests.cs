/*
 * Exercises the clang-based C editor support through a real workspace. The constructor writes
 * three C files to a temp directory and starts an unattended app. It loads the GNU ARM toolchain
 * plug-in, builds a workspace and project holding those files with a DEBUG define, makes it
 * current, and creates the CyClangWrapper. Every request is asynchronous: Wait blocks on a
 * callback for up to 60 s and unwraps the result, so each test reads like a synchronous call. A
 * second class covers the C# wrapper's project resolver and the user's token colours.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using ActiproSoftware.SyntaxEditor;
using NorleNo.Common.Base;
using NorleNo.Common.Editors;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Common.ProjMgmt.Toolchains;
using NorleNo.Common.ProjMgmt.Toolchains.GnuArmShipped;
using NorleNo.Framework;
using NorleNo.Framework.FontColor;
using Xunit;

namespace NorleNo.Tests
{
    /// <summary>
    /// The clang editor support as the IDE runs it: a workspace with a project of C files, the
    /// toolchain's editor info (the toolchain plug-in's part), and CyClangWrapper's requests
    /// answered by libclang on its worker thread.
    /// </summary>
    [Collection("serial")]
    public class P003_ClangWrapperTests : IDisposable
    {
        private const string A_C =
            "#include \"b.h\"\n" +                                       // 1
            "#define TWICE(x) ((x)*2)\n" +                                // 2
            "struct point { int x; int y; };\n" +                         // 3
            "typedef struct point point_t;\n" +                           // 4
            "enum color { RED, GREEN };\n" +                              // 5
            "int counter;\n" +                                            // 6
            "int add(int a, int b) { return a + b; }\n" +                 // 7
            "#if 0\n" +                                                   // 8
            "int skipped;\n" +                                            // 9
            "#endif\n" +                                                  // 10
            "#ifndef DEBUG\n" +                                           // 11
            "#error the project's DEBUG define is missing\n" +            // 12
            "#endif\n" +                                                  // 13
            "int main(void) { point_t p; p.x = add(1, RED); counter = TWICE(p.x); undeclared(); return p.x; }\n"; // 14

        /// <summary>
        /// Declares add and counter, so other.c uses symbols that are defined in a.c; the
        /// definition, declaration and reference tests rely on this split.
        /// </summary>
        private const string B_H = "int add(int a, int b);\nextern int counter;\n";
        private const string OTHER_C = "#include \"b.h\"\nint twice_add(void) { counter++; return add(2, 2); }\n";

        private readonly string m_dir;
        private readonly CyApp m_app;
        private readonly CyClangWrapper m_wrapper;

        /// <summary>
        /// The order matters: files exist before the project points at them, and the app must exist
        /// before the plug-in loads and settings are read.
        /// </summary>
        public P003_ClangWrapperTests()
        {
            m_dir = Path.Combine(Path.GetTempPath(), "p003-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(m_dir);
            File.WriteAllText(Path.Combine(m_dir, "a.c"), A_C);
            File.WriteAllText(Path.Combine(m_dir, "b.h"), B_H);
            File.WriteAllText(Path.Combine(m_dir, "other.c"), OTHER_C);

            // The app data path points at the temp directory, so the settings this app writes stay
            // inside it and are deleted with it.
            m_app = CyApp.CreateConsoleUnattendedApp(new string[] { "-.appdatapath", m_dir });
            new CyArmGCCLatestPlugin().Init(null);   // the GNU ARM toolchain registers its editor info as it loads

            var workspace = new LanlaToWrkspc();
            var project = new LanlaToProject
            {
                VirtualName = Path.Combine(m_dir, "Design.cyprj"),
                Workspace = workspace,
                CurrentToolchainContext = new CyToolchainContext(CyToolchainMgr.TOOLCHAIN_GUID_ARM_GCC_SHIPPED),
            };
            var ctx = new CyBuildContext(project.CurrentToolchainContext, workspace.CurrentConfig);
            project.GetToolChainSettings(ctx).CompileSettings.SetValue("Preprocessor Definitions", "DEBUG=1");
            foreach (string name in new[] { "a.c", "b.h", "other.c" })
            {
                workspace.AddItem(new LanlaToFile(Path.Combine(m_dir, name), project));
            }
            // The wrapper finds a file's project through the current workspace, so this must be
            // set before any request; a file outside it answers an error.
            CallaLio.GetAppPlugin().CurrentWrkspc = workspace;

            m_wrapper = new CyClangWrapper();
        }

        /// <summary>
        /// The wrapper is disposed before the app it depends on, then the files are removed.
        /// </summary>
        public void Dispose()
        {
            m_wrapper.Dispose();
            m_app.Dispose();
            Directory.Delete(m_dir, true);
        }

        private string A { get { return Path.Combine(m_dir, "a.c"); } }

        /// <summary>
        /// request receives a callback that stores the answer and releases the event; the 60 s
        /// limit turns a lost answer into a failure instead of a hang. A failed answer reports its
        /// error text as the assert message.
        /// </summary>
        private static T Wait<T>(Action<Action<CyRsltOrErr<T>>> request)
        {
            CyRsltOrErr<T> answer = null;
            using (var done = new ManualResetEventSlim())
            {
                request(result => { answer = result; done.Set(); });
                Assert.True(done.Wait(TimeSpan.FromSeconds(60)), "no answer");
            }
            Assert.True(answer.IsOk, answer.IsOk ? "" : answer.Error.ToString());
            return answer.Value;
        }

        private CyFileLocation1 At(string file, uint line, uint column)
        {
            return new CyFileLocation1(Path.Combine(m_dir, file), line, column);
        }

        [Fact]
        public void CodeOutlineGroupsTheFilesSymbols()
        {
            // A null document manager means the file is read from disk rather than from an unsaved
            // buffer.
            CyDocumentOutline outline = Wait<CyDocumentOutline>(cb => m_wrapper.GetCodeOutline(null, A, null, cb));

            // Grouped by kind and sorted by name; group returns the names of the children under
            // one group node, and Single fails if that group is absent or duplicated.
            var grouped = outline.GenerateOutline(CyDocumentOutline.SortModes.Name, true);
            Func<string, string[]> group = name => grouped.Children.Single(g => g.NodeData == name).Children.Select(n => n.NodeData).ToArray();
            Assert.Equal(new[] { "b.h" }, group(CyDocumentOutline.IncludesName));
            Assert.Equal(new[] { "TWICE" }, group(CyDocumentOutline.DefinesName));
            Assert.Equal(new[] { "point" }, group(CyDocumentOutline.StructName));
            Assert.Equal(new[] { "point_t" }, group(CyDocumentOutline.TypeDefsName));
            Assert.Equal(new[] { "counter" }, group(CyDocumentOutline.VariablesName));
            Assert.Equal(new[] { "add", "main" }, group(CyDocumentOutline.FunctionDefinitionsName));
            // Struct nodes carry their fields as children, in declaration order.
            var point = grouped.Children.Single(g => g.NodeData == CyDocumentOutline.StructName).Children[0];
            Assert.Equal(new[] { "x", "y" }, point.Children.Select(c => c.NodeData));
            var add = grouped.Children.Single(g => g.NodeData == CyDocumentOutline.FunctionDefinitionsName).Children[0];
            Assert.Equal(7u, add.Location.Line);
            Assert.Equal(new[] { "a", "b" }, add.Children.Select(c => c.NodeData));
            Assert.All(add.Children, c => Assert.Equal(CyDocumentOutline.NodeType.PARAMETER, c.NodeType));

            // Ungrouped by position: the file's order.
            var flat = outline.GenerateOutline(CyDocumentOutline.SortModes.Position, false);
            // Position order without grouping keeps one flat list, so the enum and the include
            // appear in source order alongside the rest.
            Assert.Equal(new[] { "b.h", "TWICE", "point", "point_t", "color", "counter", "add", "main" }, flat.Children.Select(n => n.NodeData));
        }

        [Fact]
        public void DiagnosticsUseTheProjectsDefinesAndReportWarnings()
        {
            IList<CyDiagnostic> diags = Wait<IList<CyDiagnostic>>(cb => m_wrapper.GetDiagnostics(null, A, null, cb));

            // DEBUG comes from the project's preprocessor definitions, so the #error is skipped.
            Assert.DoesNotContain(diags, d => d.Level >= CyDiagnostic.Severity.Error);
            CyDiagnostic implicitDecl = Assert.Single(diags, d => d.Message.Contains("undeclared"));
            Assert.Equal(CyDiagnostic.Severity.Warning, implicitDecl.Level);
            Assert.Equal(14u, implicitDecl.Start.Line);
        }

        [Fact]
        public void DiagnosticsReadTheUnsavedBufferOfAnOpenDocument()
        {
            var mgr = new CyDocumentManager();
            // The buffer keyed by a.c's path replaces the file's disk content for the request, so
            // the only diagnostic comes from this text.
            mgr.UnsavedDocuments[A] = "int f(void) { return missing_var; }\n";
            IList<CyDiagnostic> diags = Wait<IList<CyDiagnostic>>(cb => m_wrapper.GetDiagnostics(mgr, A, null, cb));

            CyDiagnostic error = Assert.Single(diags);
            Assert.Equal(CyDiagnostic.Severity.Error, error.Level);
            Assert.Contains("missing_var", error.Message);
        }

        [Fact]
        public void CompletionsOfMembersAndOfNames()
        {
            var mgr = new CyDocumentManager();
            mgr.UnsavedDocuments[A] = A_C.Replace("p.x = add(1, RED);", "p. ");
            // Line 14, after "p.".
            int column = "int main(void) { point_t p; p.".Length + 1;
            // The column works out as 31: "int main(void) { point_t p; p." is 30 characters, and 1
            // is added because columns are 1-based, placing the cursor just after "p.".
            CyCompletionResults members = Wait<CyCompletionResults>(cb => m_wrapper.GetCompletions(mgr, At("a.c", 14, (uint)column), true, true, false, null, cb));
            // Kind is a flag set; the test passes when DotMemberAccess is one of the flags.
            Assert.True((members.Kind & CyCompletionContext.DotMemberAccess) != 0);
            // Only the two fields of struct point come back, in declaration order.
            Assert.Equal(new[] { "FieldDecl: int x", "FieldDecl: int y" }, members.Completions.Select(c => c.ToString()));

            // At the start of a statement: functions, variables and the custom keyword register; no macros.
            CyCompletionResults names = Wait<CyCompletionResults>(cb => m_wrapper.GetCompletions(mgr, At("a.c", 14, (uint)column - 2), true, false, true, null, cb));
            // The name of each completion is taken from its TypedText chunk, the text that would
            // be typed in.
            var typed = names.Completions.Select(c => c.Chunks.First(ch => ch.Kind == CyCodeCompletion.Chunk.ChunkKind.TypedText).Text).ToList();
            Assert.Contains("add", typed);
            Assert.Contains("counter", typed);
            Assert.Contains("register", typed);
            Assert.DoesNotContain("TWICE", typed);
            // Reserved names that begin with two underscores are kept out of the list.
            Assert.DoesNotContain(typed, t => t.StartsWith("__"));
            // The list is already in case-insensitive order; comparing it with its own sorted copy
            // proves it.
            Assert.Equal(typed.OrderBy(t => t, StringComparer.OrdinalIgnoreCase), typed);
            var add = names.Completions.Single(c => c.Kind == CyCursorKind.FunctionDecl && c.ToString().Contains(" add("));
            // The parameter placeholders of add's completion carry each parameter's type and name.
            Assert.Equal(new[] { "int a", "int b" }, add.Chunks.Where(c => c.Kind == CyCodeCompletion.Chunk.ChunkKind.Placeholder).Select(c => c.Text));
        }

        [Fact]
        public void DefinitionIsFoundInALinkedSourceFile()
        {
            // "add" in other.c: declared in b.h, defined in a.c.
            CyFileLocationResult def = Wait<CyFileLocationResult>(cb => m_wrapper.GetDefinition(null, At("other.c", 2, 46), null, cb));
            Assert.Equal("add", def.Text);
            Assert.Equal(A, def.Location.File);
            Assert.Equal(7u, def.Location.Line);

            CyFileLocationResult decl = Wait<CyFileLocationResult>(cb => m_wrapper.GetDeclaration(null, At("other.c", 2, 46), null, cb));
            Assert.Equal(Path.Combine(m_dir, "b.h"), decl.Location.File);
            Assert.Equal(1u, decl.Location.Line);

            // The signature is the definition's header text, without its body.
            string signature = Wait<string>(cb => m_wrapper.GetDefinitionSignature(null, At("other.c", 2, 46), null, cb));
            Assert.Equal("int add(int a, int b)", signature);
        }

        [Fact]
        public void ReferencesSpanTheLinkedFiles()
        {
            // The fourth callback receives the symbol the search starts from; it is set before the
            // final answer arrives, which the assert after Wait relies on.
            CyFileLocationResult started = null;
            // "counter" on line 6 of a.c.
            CyReferecncesResult refs = Wait<CyReferecncesResult>(cb => m_wrapper.GetReferences(null, At("a.c", 6, 6), null, s => started = s.Value, cb));
            Assert.Equal("counter", started.Text);
            // Each reference is turned into "file:line" text, so one Contains checks both the file
            // and the line.
            var places = refs.Locations.Select(l => Path.GetFileName(l.File) + ":" + l.Line).ToList();
            Assert.Contains("a.c:6", places);
            Assert.Contains("a.c:14", places);
            Assert.Contains("b.h:2", places);
            Assert.Contains("other.c:2", places);
        }

        [Fact]
        public void SkippedRangesIncludeTreeAndSemanticHighlights()
        {
            IList<CyFileRange> skipped = Wait<IList<CyFileRange>>(cb => m_wrapper.GetSkippedRanges(null, A, null, cb));
            CyFileRange zero = Assert.Single(skipped, r => r.Start.Line == 8);
            Assert.Equal(10u, zero.End.Line);

            var tree = Wait<IDictionary<string, IList<CyFileLocation1>>>(cb => m_wrapper.GetIncludeTree(null, A, null, cb));
            // The include tree maps each file to the files it includes; a.c includes only b.h.
            Assert.Equal(new[] { Path.Combine(m_dir, "b.h") }, tree[A].Select(l => l.File));

            var highlights = Wait<IDictionary<CyFileRange, CySemanticHighlightType>>(cb => m_wrapper.GetSemanticHighlightRanges(null, A, null, cb));
            Func<uint, uint, CySemanticHighlightType> at = (line, col) => highlights.Single(h => h.Key.Start.Line == line && h.Key.Start.Column == col).Value;
            Assert.Equal(CySemanticHighlightType.MACRO, at(14, (uint)A_C.Split('\n')[13].IndexOf("TWICE") + 1));
            Assert.Equal(CySemanticHighlightType.FUNCTION, at(14, (uint)A_C.Split('\n')[13].IndexOf("add") + 1));
            Assert.Equal(CySemanticHighlightType.ENUM_CONSTANT, at(14, (uint)A_C.Split('\n')[13].IndexOf("RED") + 1));
            Assert.Equal(CySemanticHighlightType.TYPE, at(14, (uint)A_C.Split('\n')[13].IndexOf("point_t") + 1));
        }

        [Fact]
        public void ANewerOutlineRequestCancelsTheOlderOne()
        {
            int answers = 0;
            using (var done = new ManualResetEventSlim())
            {
                // The worker may be busy with the first while the second is queued; either way
                // only the newest answers.
                m_wrapper.GetDiagnostics(null, A, null, r => Thread.Sleep(200));
                // Two outline requests for the same file are queued back to back; only the second
                // one's callback signals done.
                m_wrapper.GetCodeOutline(null, A, null, r => Interlocked.Increment(ref answers));
                m_wrapper.GetCodeOutline(null, A, null, r => { Interlocked.Increment(ref answers); done.Set(); });
                Assert.True(done.Wait(TimeSpan.FromSeconds(60)));
            }
            // This extra wait gives a late answer from the first outline time to arrive, so a
            // count of 1 shows it was cancelled and not merely slow.
            Thread.Sleep(300);
            Assert.Equal(1, answers);
        }

        [Fact]
        public void AFileOutsideTheWorkspaceAnswersAnError()
        {
            CyRsltOrErr<CyDocumentOutline> answer = null;
            using (var done = new ManualResetEventSlim())
            {
                // nowhere.c is neither on disk nor in the workspace.
                m_wrapper.GetCodeOutline(null, Path.Combine(m_dir, "nowhere.c"), null, r => { answer = r; done.Set(); });
                Assert.True(done.Wait(TimeSpan.FromSeconds(60)));
            }
            // The error comes through the callback as a result that is not OK, not as an
            // exception.
            Assert.True(answer.IsNotOk);
        }
    }

    /// <summary>The C# editor support: project resolvers and the user's token styles.</summary>
    [Collection("serial")]
    public class P003_CSharpTests
    {
        /// <summary>
        /// The fixed key matches the style name that TokenStylesFollowTheUsersFontAndColourSettings
        /// overrides, so the language's lookup for this token hits the user's setting.
        /// </summary>
        private class P003_Token : IToken
        {
            public string Key { get { return "KeywordStyle"; } }
            public int StartOffset { get { return 0; } }
            public int EndOffset { get { return 5; } }
        }

        [Fact]
        public void ProjectResolverHoldsSnippetsReferencesAndTheFoldersSources()
        {
            string dir = Path.Combine(Path.GetTempPath(), "p003cs-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                File.WriteAllText(Path.Combine(dir, "CyCustomizer.cs"), "class CyCustomizer { }");
                File.WriteAllText(Path.Combine(dir, "CyTab.cs"), "class CyTab { }");
                using (var wrapper = new CyActiproCSharpWrapper())
                {
                    ICyEnhancedEditorSupport support = wrapper;
                    // The extension check ignores case.
                    Assert.True(support.IsSupportedFileExt(".CS"));
                    Assert.False(support.IsSupportedFileExt(".c"));

                    var resolver = wrapper.CreateProjectResolver(Path.Combine(dir, "CyCustomizer.cs"), dir);
                    Assert.Equal(new[] { "Common", "CSharp" }, resolver.CodeSnippetFolders.Select(f => f.Name));
                    Assert.Equal(Path.Combine(CyFileEditor.SNIPPET_LOC, "CSharp"), resolver.CodeSnippetFolders[1].Path);
                    // The core library assembly comes first among the external references.
                    Assert.Equal(typeof(object).Assembly.Location, resolver.ExternalReferences[0]);
                    Assert.Contains(resolver.ExternalReferences, r => Path.GetFileName(r) == "System.Windows.Forms.dll");
                    Assert.Contains(resolver.ExternalReferences, r => Path.GetFileName(r) == "NorleNo.Extensions.dll");
                    // Two source files are present: CyCustomizer.cs and CyTab.cs.
                    Assert.Equal(2, resolver.SourceProjectContent.Files.Count);
                    Assert.All(resolver.SourceProjectContent.Files.Values, lang => Assert.Same(CyActiproCSharpWrapper.C_SHARP_LANG, lang));

                    // An update rebuilds the references from the folder as it is now.
                    File.Delete(Path.Combine(dir, "CyTab.cs"));
                    // The count is taken before the update so the update can be shown to rebuild
                    // the reference list rather than append to it.
                    int count = resolver.ExternalReferences.Count;
                    wrapper.UpdateProjectResolver(Path.Combine(dir, "CyCustomizer.cs"), resolver);
                    Assert.Equal(count, resolver.ExternalReferences.Count);
                    // After the delete, only CyCustomizer.cs remains as a source file.
                    Assert.Equal(1, resolver.SourceProjectContent.Files.Count);
                    // The C# wrapper throws NotSupportedException for a code outline instead of
                    // answering through the callback.
                    Assert.Throws<NotSupportedException>(() => wrapper.GetCodeOutline(null, "x.cs", null, r => { }));
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void TokenStylesFollowTheUsersFontAndColourSettings()
        {
            string dir = Path.Combine(Path.GetTempPath(), "p003st-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            try
            {
                // A private app data path keeps the font and colour setting written below out of
                // other tests.
                using (CyApp app = CyApp.CreateConsoleUnattendedApp(new string[] { "-.appdatapath", dir }))
                {
                    var language = new CyCSharpSyntaxLanguage();
                    // With no user setting, keywords fall back to a blue foreground.
                    Assert.Equal(Color.Blue, language.GetHighlightingStyle(new P003_Token()).ForeColor);

                    var font = new Font(FontFamily.GenericMonospace, 11f, FontStyle.Bold | FontStyle.Underline);
                    // The setting is stored under the language's key and the token's style name,
                    // the same pair GetHighlightingStyle looks up.
                    CyApp.AquireSettings<CyFileEditorFontColorSettings>().SetSetting(language.Key, "KeywordStyle", new CyFontColor(Color.Red, Color.White, font));
                    HighlightingStyle style = language.GetHighlightingStyle(new P003_Token());
                    Assert.Equal(Color.Red, style.ForeColor);
                    Assert.Equal(Color.White, style.BackColor);
                    Assert.Equal(11f, style.FontSize);
                    // Bold and underline come from the font's style flags, while Italic and
                    // strike-out are absent from them, so they read False and Blank.
                    Assert.Equal(ActiproSoftware.ComponentModel.DefaultableBoolean.True, style.Bold);
                    Assert.Equal(ActiproSoftware.ComponentModel.DefaultableBoolean.False, style.Italic);
                    Assert.Equal(HighlightingStyleLineStyle.Solid, style.UnderlineStyle);
                    Assert.Equal(HighlightingStyleLineStyle.Blank, style.StrikeOutStyle);
                }
            }
            finally
            {
                Directory.Delete(dir, true);
            }
        }
    }
}
