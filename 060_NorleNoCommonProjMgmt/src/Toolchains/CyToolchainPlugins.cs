// Written from its callers (055): the toolchain manager as a plug-in, the toolchains it knows
// and the generic toolchain plug-ins the project manager loads.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using NorleNo.Common.Base;
using NorleNo.Framework;

namespace NorleNo.Common.ProjMgmt.Toolchains
{
    /// <summary>A toolchain as projects see it.</summary>
    public interface ICyToolChain
    {
        string Name { get; }
        /// <summary>The name of the toolchain family ("ARM GCC Generic", "DP8051 Keil Generic", ...).</summary>
        string GenericName { get; }
        Guid Guid { get; }
    }

    public abstract partial class CyToolChain : ICyToolChain
    {
        /// <summary>
        /// Families that don't override it are their own family, so the generic name falls back to
        /// the toolchain's display name.
        /// </summary>
        public virtual string GenericName
        {
            get { return Name; }
        }

        /// <summary>
        /// Exposes the ID set at construction under the interface's name, so the manager's registry
        /// is keyed by the same GUID the toolchain was built with.
        /// </summary>
        public Guid Guid
        {
            get { return ID; }
        }
    }

    public partial class CyToolchainMgr : ICyPlugin
    {
        public static readonly Guid TOOLCHAIN_GUID_ARM_GCC_GENERIC = new Guid("0b6e4c2a-93d1-4f7e-8a25-6c1d0e9f3b48");
        public static readonly Guid TOOLCHAIN_GUID_8051_PK51_GENERIC = new Guid("8d2f7a15-4e6b-4c93-b0a8-1f5e3c7d9a62");
        public static readonly Guid TOOLCHAIN_GUID_ARM_MDK_GENERIC = new Guid("e4a1c7b9-2d58-4f06-9b3e-7a0c5d1f8e24");
        public static readonly Guid TOOLCHAIN_GUID_ARM_IAR_GENERIC = new Guid("5f9b3d2e-c7a4-4810-a6d5-3e8b1f0c7294");

        /// <summary>
        /// Registry keyed by toolchain GUID; registering a GUID again replaces the earlier entry,
        /// so the last registration wins.
        /// </summary>
        private readonly Dictionary<Guid, ICyToolChain> m_toolchains = new Dictionary<Guid, ICyToolChain>();

        /// <summary>The manager knows the generic toolchains; toolchain plug-ins add theirs when they start.</summary>
        public CyToolchainMgr()
        {
            // Each plug-in is built only to take its toolchain; the plug-in objects themselves are
            // not kept, and their Init is not called here.
            foreach (CyToolChainPlugin plugin in new CyToolChainPlugin[] { new CyArmGccPlugin(), new CyDp8051Pk51Plugin(), new CyArmMdkPlugin(), new CyArmIarPlugin() })
            {
                Register(plugin.ToolChain);
            }
        }

        /// <summary>
        /// Adds or replaces by the toolchain's Guid; a plug-in's Init that registers a toolchain
        /// with one of the four generic GUIDs replaces the one the constructor put there.
        /// </summary>
        public void Register(ICyToolChain toolchain)
        {
            m_toolchains[toolchain.Guid] = toolchain;
        }

        /// <summary>The toolchain of that GUID; null when none is known.</summary>
        public ICyToolChain GetToolchain(Guid guid)
        {
            ICyToolChain toolchain;
            return m_toolchains.TryGetValue(guid, out toolchain) ? toolchain : null;
        }

        /// <summary>The GUID of the toolchain of that name or generic name (compared case-insensitively); false when none is known.</summary>
        public bool GetToolChainGuidFromName(string name, ref Guid guid)
        {
            // Every toolchain's Name is tried before any GenericName, so a display-name match wins
            // over a family match; if several toolchains match at the same stage, the dictionary's
            // enumeration order decides. Example: "arm gcc generic" matches the Name "ARM GCC
            // Generic" in the first pass.
            ICyToolChain toolchain = m_toolchains.Values.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase))
                ?? m_toolchains.Values.FirstOrDefault(t => string.Equals(t.GenericName, name, StringComparison.OrdinalIgnoreCase));
            if (toolchain == null)
            {
                // The ref guid is left as the caller passed it.
                return false;
            }
            guid = toolchain.Guid;
            return true;
        }

        public CyPluginInfo PluginInfo
        {
            get
            {
                // A new info object is built on each read; the plug-in ID comes from parsing the
                // braced GUID constant below, and the version from this assembly.
                return new CyPluginInfo(typeof(CyToolchainMgr), new Guid(DataRepositoryKeyGuid), CyPluginInfo.GetAssemblyVersion(typeof(CyToolchainMgr).Assembly),
                    "Toolchain Manager", "Galdenia", "Knows the toolchains projects build with");
            }
        }

        private const string DataRepositoryKeyGuid = "{7E3B1C94-5A2D-4F8E-B6C0-9D1A4E7F2B35}";

        /// <summary>
        /// The lifecycle calls do nothing: the manager's state is built in its constructor and by
        /// Register.
        /// </summary>
        public void Init(NorleNoFramework framework) { }
        public void PostPluginsLoadedInit() { }
        public CyClosingResult Closing() { return CyClosingResult.Ok; }
        public void Closed() { }
    }

    public abstract partial class CyToolChainPlugin : ICyPlugin
    {
        public CyPluginInfo PluginInfo
        {
            // GetType() makes the info name the concrete plug-in class and its assembly; for
            // CyArmGccPlugin the description is "ARM GCC Generic toolchain".
            get { return new CyPluginInfo(GetType(), ID, CyPluginInfo.GetAssemblyVersion(GetType().Assembly), Name, "Galdenia", ToolChain.Description); }
        }

        public void PostPluginsLoadedInit() { }
        public CyClosingResult Closing() { return CyClosingResult.Ok; }
    }

    /// <summary>A generic toolchain: its tools are those found on the system's path.</summary>
    public class CyGenericToolChain : CyToolChain
    {
        private readonly string m_genericName;

        /// <summary>
        /// The generic name doubles as the display name and as the base of the description: "ARM
        /// IAR Generic" gives the description "ARM IAR Generic toolchain".
        /// </summary>
        public CyGenericToolChain(string genericName, string outputFolder, Guid guid)
            : base(genericName, outputFolder, genericName + " toolchain", guid)
        {
            m_genericName = genericName;
        }

        public override string GenericName
        {
            get { return m_genericName; }
        }

        public override IList<string> GetToolBinDirs(CyToolChainTool tool)
        {
            // Empty for every tool; the array is fixed-size, so a caller that tries to Add to the
            // returned list gets a NotSupportedException.
            return new string[0];
        }
    }

    public class CyArmGccPlugin : CyToolChainPlugin
    {
        /// <summary>
        /// Plug-in and toolchain share one GUID; the output folder is the generic name with
        /// underscores for spaces.
        /// </summary>
        public CyArmGccPlugin() : base(CyToolchainMgr.TOOLCHAIN_GUID_ARM_GCC_GENERIC, "ARM GCC Generic",
            new CyGenericToolChain("ARM GCC Generic", "ARM_GCC_Generic", CyToolchainMgr.TOOLCHAIN_GUID_ARM_GCC_GENERIC)) { }
    }

    public class CyDp8051Pk51Plugin : CyToolChainPlugin
    {
        public CyDp8051Pk51Plugin() : base(CyToolchainMgr.TOOLCHAIN_GUID_8051_PK51_GENERIC, "DP8051 Keil Generic",
            new CyGenericToolChain("DP8051 Keil Generic", "DP8051_Keil_Generic", CyToolchainMgr.TOOLCHAIN_GUID_8051_PK51_GENERIC)) { }
    }

    public class CyArmMdkPlugin : CyToolChainPlugin
    {
        public CyArmMdkPlugin() : base(CyToolchainMgr.TOOLCHAIN_GUID_ARM_MDK_GENERIC, "ARM MDK Generic",
            new CyGenericToolChain("ARM MDK Generic", "ARM_MDK_Generic", CyToolchainMgr.TOOLCHAIN_GUID_ARM_MDK_GENERIC)) { }
    }

    public class CyArmIarPlugin : CyToolChainPlugin
    {
        public CyArmIarPlugin() : base(CyToolchainMgr.TOOLCHAIN_GUID_ARM_IAR_GENERIC, "ARM IAR Generic",
            new CyGenericToolChain("ARM IAR Generic", "ARM_IAR_Generic", CyToolchainMgr.TOOLCHAIN_GUID_ARM_IAR_GENERIC)) { }
    }

    /// <summary>The compiler optimisation levels a project's settings take.</summary>
    public class CyOptimizationLevelConverter : TypeConverter
    {
        /// <summary>
        /// The canonical spellings; ConvertFrom returns the entry from this array, not the caller's
        /// text.
        /// </summary>
        private static readonly string[] LEVELS = { "None", "Debug", "Size", "Speed", "Favor size", "Favor speed", "Low", "Medium", "High", "Maximum" };

        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
        {
            return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
        }

        /// <summary>The level of that name (compared case-insensitively); null when there is none.</summary>
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            string text = value as string;
            // A non-string value becomes null text, which equals no entry, so the result is null;
            // "FAVOR SIZE" yields "Favor size".
            return LEVELS.FirstOrDefault(l => string.Equals(l, text, StringComparison.OrdinalIgnoreCase));
        }
    }
}
