/*
 * Finds installed copies of a tool by walking a registry tree under HKLM of the form
 * InstalledTools\<product Guid>\<version>, where each version key holds "name" and "exepath"
 * values. GetInstalledTools opens the root and scans its subkeys for the one whose name parses to
 * the requested Guid. It turns each version subkey into a CyInstalledTool when the version parses,
 * both values are present and the executable exists. The private helpers wrap opening keys,
 * reading values and parsing Guids and Versions. Each logs a failure through CyUtils.LogError and
 * reports it as null or false, so the scan skips that entry instead of stopping. The returned list
 * is empty, not null, when the root is missing or nothing matches.
 */
using System;
using System.Collections.Generic;
using Microsoft.Win32;
using System.IO;

namespace LanmeFen
{
    public static class CyInstalledTools
    {
        // These are the Guids used by downstream tools to register
        // themselves with the PSoC Creator.
        public static readonly Guid PSOC_CREATOR_GUID = new Guid("C9B32B5F-6EDA-40eb-BFDF-C29E17BA352E");
        public static readonly Guid BOOTLOADER_HOST_GUID = new Guid("80590177-5C18-45e5-B93D-E4CB00538D8F");
        public static readonly Guid CYSMART_GUID = new Guid("B2781933-DA0C-4794-A48A-69287804552E");
        public static readonly Guid PSOC_PROGRAMMER_GUID = new Guid("64BB2FEC-45DF-4DF5-B219-23EB8B07356A");
        public static readonly Guid BRIDGE_CONTROL_PANEL = new Guid("2FF8B5C5-7DFA-45EF-9600-2CCE73A29EE5");
        public static readonly Guid CLOCK_PROGRAMMER = new Guid("56873A45-AEB1-4428-9AB2-81C1A4595B4D");

        /// <summary>
        /// Results come in the registry's subkey enumeration order, not sorted. Callers pass one of
        /// the Guid constants above or another product Guid.
        /// </summary>
        public static List<CyInstalledTool> GetInstalledTools(Guid toolGuid)
        {
            List<CyInstalledTool> list = new List<CyInstalledTool>();
            // Declared outside the try so the finally can dispose it on every exit path, including
            // an exception.
            RegistryKey productsRegKey = null;

            try
            {
                // open the installed tools registry
                productsRegKey = OpenReadonlySubKey(Registry.LocalMachine, InstalledToolsRegPath);

                if (productsRegKey != null)
                {
                    String[] productGuids = productsRegKey.GetSubKeyNames();

                    foreach (String productGuidStr in productGuids)
                    {
                        RegistryKey productGuidRegKey = null;
                        try
                        {
                            // go down one level, each key is a guid
                            productGuidRegKey = OpenReadonlySubKey(productsRegKey, productGuidStr);

                            Guid productGuid;
                            // A subkey whose name is not a Guid is logged and skipped. Matching
                            // uses the parsed values, so letter case and brace formatting in the
                            // key name make no difference.
                            if (productGuidRegKey != null && TryParseGuid(productGuidStr, out productGuid))
                            {
                                if (Guid.Equals(productGuid, toolGuid))
                                {
                                    // got the right guid
                                    String[] versionStrings = productGuidRegKey.GetSubKeyNames();

                                    foreach (String versionString in versionStrings)
                                    {
                                        RegistryKey versionRegKey = null;
                                        try
                                        {
                                            versionRegKey = OpenReadonlySubKey(productGuidRegKey, versionString);

                                            Version version;
                                            if (versionRegKey != null && TryParseVersion(versionString, out version))
                                            {
                                                object nameValue = GetValue(versionRegKey, "name");
                                                object pathValue = GetValue(versionRegKey, "exepath");
                                                // A version key missing either value is ignored. An
                                                // empty or non-existent exepath also drops the
                                                // entry, so every listed tool points at an existing
                                                // file.
                                                if (nameValue != null && pathValue != null)
                                                {
                                                    string exePath = pathValue.ToString();

                                                    // verify the path exists
                                                    if (!String.IsNullOrEmpty(exePath) && File.Exists(exePath))
                                                    {
                                                        // The stored Guid is the one parsed from the key
                                                        // name, which equals toolGuid at this point.
                                                        CyInstalledTool installedTool = new CyInstalledTool(nameValue.ToString(), exePath, version, productGuid);
                                                        list.Add(installedTool);
                                                    }
                                                }
                                            }
                                        }
                                        finally
                                        {
                                            if (versionRegKey != null)
                                            {
                                                versionRegKey.Dispose();
                                            }
                                        }
                                    }

                                    // it is guarrenteed that this guid will only appear
                                    // once, so we are done
                                    break;
                                }
                            }
                        }
                        finally
                        {
                            if (productGuidRegKey != null)
                            {
                                productGuidRegKey.Dispose();
                            }
                        }
                    }
                }
            }
            catch (System.Exception e)
            {
                // Only exceptions that escape the helpers land here, such as GetSubKeyNames
                // failing. Any tools already added are still returned.
                CyUtils.LogError(e.ToString());
            }
            finally
            {
                if (productsRegKey != null)
                {
                    productsRegKey.Dispose();
                }
            }

            return list;
        }

        private static bool Is64BitRuntime
        {
            get
            {
                // A pointer size of 8 bytes means the process runs 64-bit, which decides the
                // registry path below.
                return (IntPtr.Size == 8);
            }
        }

        private static string InstalledToolsRegPath
        {
            get
            {
                // A 64-bit process reads the Wow6432Node branch, where the 32-bit registry view
                // stores its SOFTWARE keys. Both bitnesses therefore see the same entries.
                if (Is64BitRuntime)
                {
                    return @"SOFTWARE\Wow6432Node\Galdenia\InstalledTools";
                }
                else
                {
                    return @"SOFTWARE\Galdenia\InstalledTools";
                }
            }
        }

        private static RegistryKey OpenReadonlySubKey(RegistryKey key, string subKey)
        {
            try
            {
                // Opened read-only. OpenSubKey returns null when the subkey does not exist, and
                // exceptions such as access denial are logged and also become null, so callers
                // test only for null.
                return key.OpenSubKey(subKey, false);
            }
            catch (System.Exception e)
            {
                CyUtils.LogError(e.ToString());
                return null;
            }
        }

        private static object GetValue(RegistryKey key, string name)
        {
            try
            {
                // RegistryKey.GetValue returns null for a missing value, and errors are logged and
                // also give null. A value of any registry type is accepted and later turned into
                // text with ToString.
                return key.GetValue(name);
            }
            catch (System.Exception e)
            {
                CyUtils.LogError(e.ToString());
                return null;
            }
        }

        private static bool TryParseVersion(string versionString, out Version version)
        {
            try
            {
                // The Version constructor throws on a malformed string. The catch turns that into
                // false, with version set to null.
                version = new Version(versionString);
            }
            catch (System.Exception e)
            {
                CyUtils.LogError(e.ToString());
                version = null;
                return false;
            }

            return true;
        }

        private static bool TryParseGuid(string guidString, out Guid guid)
        {
            try
            {
                // The Guid constructor accepts the usual hyphenated, braced or plain forms and
                // throws on others. The out parameter is assigned on both paths because C#
                // requires it.
                guid = new Guid(guidString);
            }
            catch (System.Exception e)
            {
                CyUtils.LogError(e.ToString());
                guid = default(Guid);
                return false;
            }

            return true;
        }

    }

}
