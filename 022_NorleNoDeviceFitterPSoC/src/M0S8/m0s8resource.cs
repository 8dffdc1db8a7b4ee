/*
 * Gives typed static access to this assembly's m0s8resource string table. Each property fetches
 * one named string through a single shared ResourceManager, using the Culture override if one is
 * set. The manager is created on first use and reused after that. A null Culture leaves lookups to
 * the current thread's UI culture.
 */
namespace NorleNo.Device.FitterPSoC.M0S8 {
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    internal class m0s8resource {
        
        /// <summary>
        /// Stays null until the first string or the ResourceManager property is requested.
        /// </summary>
        private static global::System.Resources.ResourceManager resourceMan;
        
        /// <summary>
        /// This is null by default, and GetString then falls back to the thread's current UI
        /// culture.
        /// </summary>
        private static global::System.Globalization.CultureInfo resourceCulture;

        /// <summary>
        /// Instances carry no state, because every member is static.
        /// </summary>
        internal m0s8resource() {
        }

        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    // The base name must match the embedded resource's namespace-qualified name,
                    // or lookups through this manager fail.
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("NorleNo.Device.FitterPSoC.M0S8.m0s8resource", typeof(m0s8resource).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            // Because the field is static, setting it changes the culture for every later lookup
            // through this class on all threads.
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        /// Each property reads its key again on every access; the key text equals the property
        /// name, and a key missing from the table returns null.
        /// </summary>
        internal static string EcoCapTrimButton {
            get {
                return ResourceManager.GetString("EcoCapTrimButton", resourceCulture);
            }
        }

        /// <summary>
        /// The chip-protect, debug and read-acceleration names, descriptions and option labels
        /// follow the same single-key lookup.
        /// </summary>
        internal static string SysDwrChipProtectBoot {
            get {
                return ResourceManager.GetString("SysDwrChipProtectBoot", resourceCulture);
            }
        }

        internal static string SysDwrChipProtectDesc {
            get {
                return ResourceManager.GetString("SysDwrChipProtectDesc", resourceCulture);
            }
        }

        internal static string SysDwrChipProtectKill {
            get {
                return ResourceManager.GetString("SysDwrChipProtectKill", resourceCulture);
            }
        }

        internal static string SysDwrChipProtectName {
            get {
                return ResourceManager.GetString("SysDwrChipProtectName", resourceCulture);
            }
        }

        internal static string SysDwrChipProtectOpen {
            get {
                return ResourceManager.GetString("SysDwrChipProtectOpen", resourceCulture);
            }
        }

        internal static string SysDwrChipProtectProtected {
            get {
                return ResourceManager.GetString("SysDwrChipProtectProtected", resourceCulture);
            }
        }

        internal static string SysDwrChipProtectVirgin {
            get {
                return ResourceManager.GetString("SysDwrChipProtectVirgin", resourceCulture);
            }
        }

        internal static string SysDwrEnableDebugDesc {
            get {
                return ResourceManager.GetString("SysDwrEnableDebugDesc", resourceCulture);
            }
        }

        internal static string SysDwrEnableDebugName {
            get {
                return ResourceManager.GetString("SysDwrEnableDebugName", resourceCulture);
            }
        }

        internal static string SysDwrReadAccelDesc {
            get {
                return ResourceManager.GetString("SysDwrReadAccelDesc", resourceCulture);
            }
        }

        internal static string SysDwrReadAccelName {
            get {
                return ResourceManager.GetString("SysDwrReadAccelName", resourceCulture);
            }
        }
    }
}
