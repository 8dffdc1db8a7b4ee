// Written from its callers (009's device-family pack generator): what an automation plug-in sees of
// the IDE (its application, project manager, kit browser, documents and notices), the answers it
// gives the IDE's questions, and the launcher that starts the IDE with the plug-in.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace NorleNo.CyAutomation
{
    /// <summary>An answer to a question of the IDE; None (NoAnswer) leaves the question to its default.</summary>
    public enum CyAutoStsMsgResponse
    {
        None,
        NoAnswer = None,
        OK,
        Cancel,
        Yes,
        No,
        AlwaysYes,
        AlwaysNo,
        YesNo,
        OkCancel,
        AbortRetryIgnore,
        Custom,
        CustomResponses,
    }

    /// <summary>The buttons a question of the IDE offers.</summary>
    public enum CyAutoStsMsgResponseType
    {
        OK,
        CANCEL,
        YES_NO,
        YES_NO_CANCEL,
        RETRY_CANCEL,
    }

    /// <summary>A question of the IDE: its module and ID, its text and details, and the buttons it offers.</summary>
    [Serializable]
    public class CyAutoStsMsgInfo
    {
        public string MessageID { get; set; }
        public string MessageModule { get; set; }
        public string Description { get; set; }
        public List<string> Details { get; set; }
        public CyAutoStsMsgResponseType ResponseType { get; set; }
    }

    public delegate CyAutoStsMsgResponse CyAutoStsMsgHandler(CyAutoStsMsgInfo info);

    /// <summary>Where the IDE's questions go while automation drives it.</summary>
    public interface ICyAutoStsMsgMgr
    {
        void SetStatusMsgHandler(CyAutoStsMsgHandler handler);
    }

    /// <summary>What a plug-in may set up before it runs.</summary>
    public interface ICyAutoAppInit
    {
        ICyAutoStsMsgMgr StatusMessageManager { get; }
    }

    /// <summary>A plug-in the IDE runs under automation: Initialize, then Execute, then Cleanup.</summary>
    public interface ICyAutoPlugin
    {
        void Initialize(ICyAutoAppInit init);
        void Execute(ICyAutoApp app);
        void Cleanup();
    }

    /// <summary>The IDE as an automation plug-in drives it.</summary>
    public interface ICyAutoApp
    {
        ICyAutoPmApp ProjectManager { get; }
        ICyAutoFwkDocMgr DocumentManager { get; }
        ICyAutoFwkNoticeWindow NoticeWindow { get; }
        /// <summary>The GDE: its component catalog and the wait for elaboration.</summary>
        ICyAutoGdeMgr GdeManager { get; }
        ICyAutoAppSettings ApplicationSettings { get; }
        /// <summary>Writes the text to the IDE's output.</summary>
        void Log(string text);
        /// <summary>Closes the IDE.</summary>
        void Exit();
    }

    public interface ICyAutoFwkDocMgr
    {
        CyAutoErr SaveAll();
        /// <summary>Opens the file in its editor (or finds it open) and gives its automation proxy.</summary>
        CyAutoErr OpenDocument(string path, out ICyAutoFwkDoc doc);
    }

    public enum CyAutoFwkNoticeType
    {
        CYNTC_TYPE_ENUM_ERROR,
        CYNTC_TYPE_ENUM_WARNING,
        CYNTC_TYPE_ENUM_MESSAGE,
    }

    /// <summary>A notice the IDE shows; its text is its ToString.</summary>
    public interface ICyAutoFwkNotice
    {
        CyAutoFwkNoticeType NoticeType { get; }
    }

    public interface ICyAutoFwkNoticeWindow
    {
        IEnumerable<ICyAutoFwkNotice> DisplayedNotices { get; }
    }

    /// <summary>The project manager: the kits, the open workspace, its build and datasheet.</summary>
    public interface ICyAutoPmApp
    {
        ICyAutoPmKitBrowser KitBrowser { get; }
        ICyAutoPmExPrjBrowser ExampleProjectBrowser { get; }
        ICyAutoPmWks CurrentWks { get; }
        CyAutoErr StartBuildWks();
        CyAutoErr WaitForBuild();
        CyAutoErr StartGenerateProjectDatasheet(ICyAutoPmDsnPrj prj);
        CyAutoErr WaitForProjectDatasheetGeneration();
        CyAutoErr CloseWks();
        /// <summary>Writes the open workspace and its changed projects.</summary>
        CyAutoErr SaveAll();
    }

    public interface ICyAutoPmKitBrowser
    {
        IEnumerable<ICyAutoPmKit> Kits { get; }
        /// <summary>Copies the kit's workspace into the folder and opens the copy.</summary>
        CyAutoErr CreateKitProject(string kitWorkspace, string toFolder);
    }

    /// <summary>A development kit: its name, whether it is usable and shown, and its example workspaces.</summary>
    public interface ICyAutoPmKit
    {
        string Name { get; }
        bool Valid { get; }
        bool ShowOnStartPage { get; }
        IEnumerable<string> Workspaces { get; }
    }

    public interface ICyAutoPmWks
    {
        string Name { get; }
        string CanonicalName { get; }
        int ProjectCount { get; }
        IEnumerable<ICyAutoPmPrj> Projects { get; }
    }

    public interface ICyAutoPmPrj
    {
        string Name { get; }
        string CanonicalName { get; }
        bool IsPmDsnPrj { get; }
        ICyAutoPmDsnPrj AsPmDsnPrj { get; }
    }

    /// <summary>A design project.</summary>
    public interface ICyAutoPmDsnPrj : ICyAutoPmPrj
    {
        ICyAutoPmWks Workspace { get; }
        string PartNumber { get; }
        string CurrentToolchainName { get; }
        IEnumerable<string> OutputDirectories { get; }
        CyAutoErr SetToolchain(string toolchainId);
        CyAutoErr ExportPrj(CyAutoPmIdeExportInfo info);
        CyAutoErr GetProjectDatasheet(out CyAutoPmProjectDatasheetDoc datasheet);
    }

    /// <summary>What an export of a project to another IDE names: the IDE, the workspace, the project and its folder.</summary>
    public class CyAutoPmIdeExportInfo
    {
        public CyAutoPmIdeExportInfo(string ide, string workspace, string project, string projectDir)
        {
            Ide = ide;
            Workspace = workspace;
            Project = project;
            ProjectDir = projectDir;
        }

        /// <summary>An export of the project for uVision, as a CMSIS pack example.</summary>
        public CyAutoPmIdeExportInfo(string projectDir, string workspace, string project, IEnumerable<string> applicationFiles, bool copyFiles,
            string mdkToolsIni, bool overwrite, string vendor, string exportDir, int major, int minor, int revision)
            : this("uVision", workspace, project, projectDir)
        {
        }

        public string Ide { get; private set; }
        public string Workspace { get; private set; }
        public string Project { get; private set; }
        public string ProjectDir { get; private set; }
    }

    /// <summary>A project's datasheet document.</summary>
    public class CyAutoPmProjectDatasheetDoc
    {
        public CyAutoPmProjectDatasheetDoc(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }

    /// <summary>Starts the IDE with an automation plug-in.</summary>
    public static class CyAutoLauncher
    {
        /// <summary>The application-domain slot where the plug-in finds the data its client shares.</summary>
        public const string SHARED_DATA = "AUTOMATION_SHARED_DATA";

        /// <summary>
        /// Starts the IDE (bin/NorleNo.exe beside the client program at clientPath) in its own
        /// application domain, with the plug-ins file conf/norleno.plugins, the plug-in type (from
        /// the client program) and the shared data in the domain's slot; the IDE runs on its own
        /// thread. The extra arguments go to the IDE.
        /// </summary>
        public static CyAutoErr LaunchCreator(string clientPath, Type pluginType, object sharedData, string[] extraArgs)
        {
            string bin = Path.GetDirectoryName(Path.GetFullPath(clientPath));
            string ide = Path.Combine(bin, "NorleNo.exe");
            if (!File.Exists(ide))
            {
                return new CyAutoErr("The IDE '{0}' was not found.", ide);
            }
            var args = new List<string> { "-nosplash", "-f", Path.Combine(Path.GetDirectoryName(bin), "conf", "norleno.plugins"),
                "-.automator", pluginType.FullName + ", " + Path.GetFullPath(clientPath) };
            args.AddRange(extraArgs ?? new string[0]);
            AppDomain domain = AppDomain.CreateDomain("NorleNo automation", null, new AppDomainSetup { ApplicationBase = bin });
            domain.SetData(SHARED_DATA, sharedData);
            Environment.SetEnvironmentVariable("AUTOMATION_OVERRIDE_EXE_PATH", ide);
            var thread = new Thread(() => domain.ExecuteAssembly(ide, args.ToArray())) { IsBackground = true, Name = "NorleNo automation" };
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            return CyAutoErr.Ok;
        }
    }
}
