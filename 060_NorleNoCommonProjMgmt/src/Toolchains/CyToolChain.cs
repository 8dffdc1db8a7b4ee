using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Framework;

namespace NorleNo.Common.ProjMgmt.Toolchains
{
    /// <summary>The tools of a toolchain, each with its own bin folders (callers name the assembler; the others are the compiler's kind).</summary>
    public enum CyToolChainTool
    {
        COMPILER,
        ASSEMBLER,
    }

    /// <summary>The toolchains of the IDE: the GUIDs of those it ships (each names its plug-in and its toolchain) and each one's editor info.</summary>
    public partial class CyToolchainMgr
    {
        public static readonly Guid TOOLCHAIN_GUID_ARM_GCC_SHIPPED = new Guid("5a7e61b8-2f6c-4b1e-9a43-0d2c8e51f3a7");
        public static readonly Guid TOOLCHAIN_GUID_8051_PK51_SHIPPED = new Guid("c3f0a9d2-71e4-4c58-8b06-a4e2d97b1c65");

        private const string DataRepositoryKey = "NorleNo.Common.ProjMgmt.Toolchains.CyToolchainMgr";

        /// <summary>The application's toolchain manager, made on first use.</summary>
        public static CyToolchainMgr GetAppPlugin()
        {
            return CyApp.GetCurrentApp().GetFromDataRepository(DataRepositoryKey, () => new CyToolchainMgr());
        }

        private readonly Dictionary<Guid, ICyCodeEditorToolchainInfo> m_editorInfos = new Dictionary<Guid, ICyCodeEditorToolchainInfo>();

        /// <summary>A toolchain plug-in tells the source editor how its compiler sees the code.</summary>
        public void RegisterToolChainInfoForEditor(Guid toolchainId, ICyCodeEditorToolchainInfo info)
        {
            m_editorInfos[toolchainId] = info;
        }

        /// <summary>The registered editor info of the toolchain; throws when the toolchain has none.</summary>
        public ICyCodeEditorToolchainInfo GetToolChainInfoForEditor(Guid toolchainId)
        {
            return m_editorInfos[toolchainId];
        }
    }

    /// <summary>The toolchain a project builds with.</summary>
    public class CyToolchainContext
    {
        public CyToolchainContext(Guid toolchainId)
        {
            ToolchainID = toolchainId;
        }

        public Guid ToolchainID { get; private set; }
    }

    /// <summary>What the source editor needs to parse code as a toolchain's compiler does.</summary>
    public interface ICyCodeEditorToolchainInfo
    {
        /// <summary>The name build types are valid for (e.g. "ARM_GCC").</summary>
        string GenericName { get; }
        bool SupportsC99 { get; }
        /// <summary>The macros the compiler predefines, with their values.</summary>
        IDictionary<string, string> GetDefines();
        /// <summary>The compiler's own keywords (e.g. "__asm"), each with the text clang reads for it (null: none).</summary>
        IEnumerable<KeyValuePair<string, string>> GetCustomKeywords();
        IEnumerable<string> GetSystemIncludePaths();
    }

    /// <summary>A toolchain: its name, description, the project output folder it builds into, and its tools' bin folders.</summary>
    public abstract partial class CyToolChain
    {
        protected CyToolChain(string name, string outputFolder, string description, Guid guid)
        {
            Name = name;
            OutputFolder = outputFolder;
            Description = description;
            ID = guid;
        }

        public string Name { get; private set; }
        public string OutputFolder { get; private set; }
        public string Description { get; private set; }
        public Guid ID { get; private set; }

        /// <summary>The folders searched for the tool's executables, in order.</summary>
        public abstract IList<string> GetToolBinDirs(CyToolChainTool tool);
    }

    /// <summary>Base of the GNU ARM (arm-none-eabi gcc) toolchains.</summary>
    public abstract class CyArmGccGenericToolChain : CyToolChain
    {
        protected CyArmGccGenericToolChain(string name, string outputFolder, string description, Guid guid)
            : base(name, outputFolder, description, guid)
        { }

        public override string GenericName
        {
            get { return "ARM GCC Generic"; }
        }
    }

    /// <summary>Base of the Keil PK51 toolchains for the DP8051.</summary>
    public abstract class CyDp8051Pk51ToolChain : CyToolChain
    {
        protected CyDp8051Pk51ToolChain(string name, string outputFolder, string description, Guid guid)
            : base(name, outputFolder, description, guid)
        { }

        public override string GenericName
        {
            get { return "DP8051 Keil Generic"; }
        }
    }

    /// <summary>
    /// An IDE plug-in that brings one toolchain; the IDE calls Init with its framework once the plug-in
    /// is loaded and Closed when it shuts down, and asks ToolChain for the toolchain.
    /// </summary>
    public abstract partial class CyToolChainPlugin
    {
        protected CyToolChainPlugin(Guid guid, string name, CyToolChain toolChain)
        {
            ID = guid;
            Name = name;
            ToolChain = toolChain;
        }

        public Guid ID { get; private set; }
        public string Name { get; private set; }
        public CyToolChain ToolChain { get; private set; }
        protected NorleNoFramework Framework { get; private set; }

        public virtual void Init(NorleNoFramework framework)
        {
            Framework = framework;
            CyToolchainMgr.GetAppPlugin().Register(ToolChain);
        }

        public virtual void Closed()
        {
            Framework = null;
        }
    }
}
