/*
 * Exposes the component catalog tree to automation clients through wrapper objects for entries
 * (components and macros) and folders. Each wrapper stores only a folder path, an optional name
 * and a weak reference to the catalog, and finds its live tree node again on every call. That
 * lookup goes through GetComponentCatalog, which makes the reference strong and calls
 * PerformUpdate, then through FindFolderNode and, for entries, FindNode. Folder members run inside
 * SafeCall or SafeCallCustom and create new wrappers for child folders, components and macros,
 * building each child path by appending a name to the parent path.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Gde.Schematic.Symbolcatalog;
using NorleNo.Framework;
using NorleNo.CyAutomation;

namespace NorleNo.Gde.Schematic
{
    /// <summary>
    /// Represents a catalog item in the component catalog.
    /// </summary>
    public abstract class CyAutoGdeCatalogEntry : CyAutoFwkBase, ICyAutoGdeCatalogEntry
    {
        /// <summary>
        /// Held weakly so the wrapper does not keep the catalog alive; GetComponentCatalog turns it
        /// back into a strong reference through Strong, passing the tear-down message.
        /// </summary>
        private readonly WeakReference m_catalog;
        /// <summary>
        /// Folder names from the catalog root down to the folder that holds this entry, copied in
        /// the constructor so later changes to the caller's sequence have no effect.
        /// </summary>
        private readonly List<string> m_folderPath;
        /// <summary>
        /// Child name that GetNode searches for inside the folder at m_folderPath.
        /// </summary>
        private readonly string m_name;
        
        /// <summary>
        /// Subclasses look the node up again on each call instead of caching it, so every property
        /// reflects the catalog as it stands after the latest PerformUpdate.
        /// </summary>
        protected internal abstract CyCatalogTreeNode GetNode();

        protected string Name
        {
            get
            {
                return m_name;
            }
        }

        /// <summary>
        /// Returns a read-only view, so callers cannot change the stored path.
        /// </summary>
        protected ReadOnlyCollection<string> FolderPath
        {
            get
            {
                return m_folderPath.AsReadOnly();
            }
        }
        
        /// <summary>
        /// folderPath is enumerated once and copied into a new list; catalog is stored only weakly.
        /// </summary>
        protected CyAutoGdeCatalogEntry(NorleNo.Framework.NorleNoFramework fwk, CyComponentCatalog catalog, IEnumerable<string> folderPath, string name)
            : base(fwk)
        {
            m_catalog = new WeakReference(catalog);
            m_folderPath = new List<string>(folderPath);
            m_name = name;
        }

        /// <summary>
        /// Every node lookup starts here, so each property read triggers PerformUpdate before the
        /// tree is searched.
        /// </summary>
        protected CyComponentCatalog GetComponentCatalog()
        {
            CyComponentCatalog comp_catalog = Strong<CyComponentCatalog>(m_catalog, "Internal Error -- accessing PSoC Creator internals after application tear down");
            comp_catalog.PerformUpdate();
            return comp_catalog;
        }

        /// <summary>
        /// Both subclasses implement this the same way, passing the resolved node to the catalog's
        /// OpenUrl inside SafeCall.
        /// </summary>
        protected abstract CyAutoErr OpenCompWebPage();

        internal CyCatalogTreeNode Node
        {
            get
            {
                return GetNode();
            }
        }

        #region ICyAutoGdeCatalogEntry Members

        /// <summary>
        /// Casts the resolved node to CyComponentTreeNode and returns its StorageName, which is a
        /// different value from the Text that DisplayName returns.
        /// </summary>
        string ICyAutoGdeCatalogEntry.EntryName
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyCatalogTreeNode node = GetNode();
                    CyComponentTreeNode comp_node = (CyComponentTreeNode)node;
                    return comp_node.StorageName;
                });
            }
        }
        

        string ICyAutoGdeCatalogEntry.DisplayName
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyCatalogTreeNode node = GetNode();
                    return node.Text;
                });
            }
        }

        /// <summary>
        /// Each read resolves the node and the component name again, so reading MajorVersion and
        /// then MinorVersion performs two separate catalog updates and lookups.
        /// </summary>
        int ICyAutoGdeCatalogEntry.MajorVersion
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyComponentTreeNode node = (CyComponentTreeNode)GetNode();
                    CyCompName comp_name = node.GetComponentName();
                    return comp_name.Version.Major;
                });
            }
        }

        int ICyAutoGdeCatalogEntry.MinorVersion
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyComponentTreeNode node = (CyComponentTreeNode)GetNode();
                    CyCompName comp_name = node.GetComponentName();
                    return comp_name.Version.Minor;
                });
            }
        }

        /// <summary>
        /// Returns the node's CanonicalName as the file path.
        /// </summary>
        string ICyAutoGdeCatalogEntry.FilePath
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyComponentTreeNode node = (CyComponentTreeNode)GetNode();
                    return node.CanonicalName;
                });
            }
        }

        /// <summary>
        /// Turns the catalog's CyErr into a CyAutoErr that carries the same message, or into
        /// CyAutoErr.Ok when the open succeeds.
        /// </summary>
        CyAutoErr ICyAutoGdeCatalogEntry.OpenDataSheet()
        {
            CyAutoErr result = SafeCall(() =>
            {
                CyComponentCatalog comp_catalog = GetComponentCatalog();
                CyComponentTreeNode node = (CyComponentTreeNode)GetNode();
                CyErr open_err = comp_catalog.OpenDatasheet(node);

                if (open_err.IsNotOk)
                {
                    return new CyAutoErr(open_err.Message);
                }
                else
                {
                    return CyAutoErr.Ok;
                }
            });
            return result;
        }

        CyAutoErr ICyAutoGdeCatalogEntry.OpenCompWebPage()
        {
            return OpenCompWebPage();
        }

        /// <summary>
        /// The out parameter cannot be assigned inside a lambda, so the lambda writes my_result and
        /// the value is copied out afterwards; result stays null if the lambda never assigns it.
        /// </summary>
        CyAutoErr ICyAutoGdeCatalogEntry.FindExamplePrjs(out string[] result)
        {
            CyAutoErr auto_err;
            string[] my_result = null;
            auto_err = SafeCall(() =>
            {
                System.Collections.Generic.IEnumerable<string> qualified_names;
                CyAutoGdeCatalogEntry catalog_entry = this;


                CyComponentTreeNode node = (CyComponentTreeNode)GetNode();
                // Builds the name variants for this node; the example project browser then filters
                // projects by these names.
                qualified_names = CyComponentCatalog.CreateNameVariationsForExamplePrjDialog(node);

                NorleNoFramework fwk = catalog_entry.GetFramework();
                // Reaches the example project browser through the framework's automation host,
                // application and project manager.
                ICyAutoPmExPrjBrowser ex_browser = fwk.AutomationHost.AutomationApp.ProjectManager.ExampleProjectBrowser;
                CyAutoErr auto_err2 = ex_browser.FilterComponentBasedExamplePrjs(qualified_names, out my_result);
                return auto_err2;
            });
            // Assigned whatever SafeCall returned, so callers must check auto_err before they
            // trust result.
            result = my_result;
            return auto_err;
        }


        #endregion
    }

    /// <summary>
    /// Represents a catalog item in the component catalog, that is not a macro.
    /// </summary>
    public class CyAutoGdeComponentEntry : CyAutoGdeCatalogEntry
    {

        public CyAutoGdeComponentEntry(NorleNo.Framework.NorleNoFramework fwk, CyComponentCatalog catalog, IEnumerable<string> folderPath, string name)
            : base(fwk, catalog, folderPath, name)
        {
        }

        /// <summary>
        /// Finds the folder node for FolderPath, then searches its direct children for Name,
        /// accepting only nodes that IsComponentNode matches.
        /// </summary>
        protected internal override CyCatalogTreeNode GetNode()
        {
            CyComponentCatalog comp_catalog;
            CyFolderTreeNode folder_node;

            comp_catalog = GetComponentCatalog();
            folder_node = comp_catalog.FindFolderNode(FolderPath);
            return CyComponentCatalogControl.FindNode(Name, folder_node.Nodes, CyComponentCatalogControl.IsComponentNode);
        }

        protected override CyAutoErr OpenCompWebPage()
        {
            CyAutoErr auto_err = SafeCall(() =>
            {
                CyComponentCatalog comp_catalog;
                comp_catalog = GetComponentCatalog();
                CyCatalogTreeNode node;
                node = GetNode();
                // The 'as' cast yields null instead of throwing when the node is not a
                // CyComponentTreeNode.
                comp_catalog.OpenUrl(node as CyComponentTreeNode);
                return CyAutoErr.Ok;
            });

            return auto_err;
        }
    }

    /// <summary>
    /// Represents a catalog item in the component catalog, that is a macro.
    /// </summary>
    public class CyAutoGdeMacroEntry : CyAutoGdeCatalogEntry
    {
        public CyAutoGdeMacroEntry(NorleNo.Framework.NorleNoFramework fwk, CyComponentCatalog catalog, IEnumerable<string> folderPath, string name)
            : base(fwk, catalog, folderPath, name)
        {
        }

        /// <summary>
        /// Same lookup as the component entry, except that IsMacroNode is the filter, so a
        /// component and a macro with the same name in one folder resolve to different nodes.
        /// </summary>
        protected internal override CyCatalogTreeNode GetNode()
        {
            CyComponentCatalog comp_catalog;
            CyFolderTreeNode folder_node;

            comp_catalog = GetComponentCatalog();
            folder_node = comp_catalog.FindFolderNode(FolderPath);
            return CyComponentCatalogControl.FindNode(Name, folder_node.Nodes, CyComponentCatalogControl.IsMacroNode);
        }

        protected override CyAutoErr OpenCompWebPage()
        {
            CyAutoErr auto_err = SafeCall(() =>
            {
                CyComponentCatalog comp_catalog;
                comp_catalog = GetComponentCatalog();
                CyCatalogTreeNode node;
                node = GetNode();
                // The 'as' cast passes null, rather than throwing, when the macro's node is not a
                // CyComponentTreeNode.
                comp_catalog.OpenUrl(node as CyComponentTreeNode);
                return CyAutoErr.Ok;
            });

            return auto_err;
        }

    }

    /// <summary>
    /// Represents a folder in the component catalog.
    /// </summary>
    public class CyAutoGdeCatalogFolder : CyAutoFwkBase, ICyAutoGdeCatalogFolder, ICyAutoGdeCatalogContainer
    {
        /// <summary>
        /// Same weak-reference pattern as the entry class; the folder has no name of its own and is
        /// identified only by its path.
        /// </summary>
        private readonly WeakReference m_catalog;
        private readonly List<string> m_folderPath;

        /// <summary>
        /// folderPath runs from the root down to and including this folder, and is copied.
        /// </summary>
        public CyAutoGdeCatalogFolder(NorleNo.Framework.NorleNoFramework fwk, CyComponentCatalog catalog, IEnumerable<string> folderPath)
            : base(fwk)
        {
            m_catalog = new WeakReference(catalog);
            m_folderPath = new List<string>(folderPath);
        }

        /// <summary>
        /// Like the entry version, this forces PerformUpdate before every lookup.
        /// </summary>
        protected CyComponentCatalog GetComponentCatalog()
        {
            CyComponentCatalog comp_catalog = Strong<CyComponentCatalog>(m_catalog, "Internal Error -- accessing PSoC Creator internals after application tear down");
            comp_catalog.PerformUpdate();
            return comp_catalog;
        }

        #region ICyAutoGdeCatalogContainer Members

        /// <summary>
        /// Counts only direct children that IsFolderNode matches; nested subfolders are not
        /// included.
        /// </summary>
        int ICyAutoGdeCatalogContainer.FolderCount
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyFolderTreeNode folder_node = GetFolderNode();
                    int count = 0;

                    foreach (CyCatalogTreeNode node in folder_node.Nodes)
                    {
                        if (CyComponentCatalogControl.IsFolderNode(node))
                        {
                            count++;
                        }
                    }

                    return count;
                });
            }
        }

        /// <summary>
        /// Looks the folder node up again on each call; GetFolder, GetComponent and GetMacro turn a
        /// null result into a "Cannot find node" error.
        /// </summary>
        protected internal CyFolderTreeNode GetFolderNode()
        {
            CyComponentCatalog comp_catalog = GetComponentCatalog();
            return comp_catalog.FindFolderNode(m_folderPath.AsReadOnly());
        }

        /// <summary>
        /// Builds one new folder wrapper per direct child folder, giving each a copy of this path
        /// plus the child's Name; for example, path ["Lib"] and a child "Analog" gives
        /// ["Lib","Analog"]. The list is filled eagerly, so it is a snapshot of the tree at the
        /// time of the call.
        /// </summary>
        IEnumerable<ICyAutoGdeCatalogFolder> ICyAutoGdeCatalogContainer.Folders
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyFolderTreeNode folder_node = GetFolderNode();
                    List<ICyAutoGdeCatalogFolder> folders = new List<ICyAutoGdeCatalogFolder>();

                    foreach (CyCatalogTreeNode node in folder_node.Nodes)
                    {
                        if (CyComponentCatalogControl.IsFolderNode(node))
                        {
                            List<string> sub_folder_path = new List<string>(m_folderPath);
                            sub_folder_path.Add(node.Name);
                            folders.Add(new CyAutoGdeCatalogFolder(GetFramework(), GetComponentCatalog(), sub_folder_path));
                        }
                    }

                    return folders;
                });
            }
        }

        /// <summary>
        /// Returns an error in two cases: this folder is gone, or it has no child folder matching
        /// name. folder is null in both cases.
        /// </summary>
        CyAutoErr ICyAutoGdeCatalogContainer.GetFolder(string name, out ICyAutoGdeCatalogFolder folder)
        {
            ICyAutoGdeCatalogFolder _folder = null;
            CyAutoErr result = SafeCall(() =>
            {
                CyFolderTreeNode folder_node = this.GetFolderNode();
                if (folder_node == null)
                {
                    // Joins the path with Path.PathSeparator, which is ';' on Windows; for
                    // example, ["Lib","Analog"] is reported as 'Lib;Analog'.
                    return new CyAutoErr("Cannot find node, '{0}'.", string.Join("" + System.IO.Path.PathSeparator, m_folderPath.ToArray()));
                }

                CyCatalogTreeNode sub_folder_node = CyComponentCatalogControl.FindNode(name, folder_node.Nodes, CyComponentCatalogControl.IsFolderNode);
                if (sub_folder_node == null)
                {
                    List<string> sub_folder_path = new List<string>(m_folderPath);
                    sub_folder_path.Add(name);
                    // Reports the path that was asked for: ["Lib"] with name "Filters" gives
                    // "Cannot find node, 'Lib;Filters'."
                    return new CyAutoErr("Cannot find node, '{0}'.", string.Join("" + System.IO.Path.PathSeparator, sub_folder_path.ToArray()));
                }

                // Appends the found node's Name rather than the caller's name, so the stored path
                // holds the name as the tree has it, which is what later FindFolderNode calls
                // search with.
                List<string> actual_sub_folder_path = new List<string>(m_folderPath);
                actual_sub_folder_path.Add(sub_folder_node.Name);
                _folder = new CyAutoGdeCatalogFolder(GetFramework(), GetComponentCatalog(), actual_sub_folder_path);
                return CyAutoErr.Ok;
            });

            // Copied out after SafeCall because an out parameter cannot be used inside the lambda.
            folder = _folder;
            return result;
        }

        /// <summary>
        /// Counts only direct children that IsComponentNode matches; macros and folders are
        /// excluded.
        /// </summary>
        int ICyAutoGdeCatalogContainer.ComponentCount
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyFolderTreeNode folder_node = GetFolderNode();
                    int count = 0;

                    foreach (CyCatalogTreeNode node in folder_node.Nodes)
                    {
                        if (CyComponentCatalogControl.IsComponentNode(node))
                        {
                            count++;
                        }
                    }

                    return count;
                });
            }
        }

        /// <summary>
        /// Each wrapper gets this folder's path and the child node's Name; the entry constructor
        /// copies the path, so the wrappers do not share m_folderPath.
        /// </summary>
        IEnumerable<ICyAutoGdeCatalogEntry> ICyAutoGdeCatalogContainer.Components
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyFolderTreeNode folder_node = GetFolderNode();
                    List<ICyAutoGdeCatalogEntry> comps = new List<ICyAutoGdeCatalogEntry>();

                    foreach (CyCatalogTreeNode node in folder_node.Nodes)
                    {
                        if (CyComponentCatalogControl.IsComponentNode(node))
                        {
                            comps.Add(new CyAutoGdeComponentEntry(GetFramework(), GetComponentCatalog(), m_folderPath, node.Name));
                        }
                    }

                    return comps;
                });
            }
        }

        /// <summary>
        /// Same two error cases as GetFolder, searching with IsComponentNode; comp is null whenever
        /// an error is returned.
        /// </summary>
        CyAutoErr ICyAutoGdeCatalogContainer.GetComponent(string name, out ICyAutoGdeCatalogEntry comp)
        {
            ICyAutoGdeCatalogEntry _comp = null;
            CyAutoErr result = SafeCall(() =>
            {
                CyFolderTreeNode folder_node = this.GetFolderNode();
                if (folder_node == null)
                {
                    return new CyAutoErr("Cannot find node, '{0}'.", string.Join("" + System.IO.Path.PathSeparator, m_folderPath.ToArray()));
                }

                CyCatalogTreeNode comp_node = CyComponentCatalogControl.FindNode(name, folder_node.Nodes, CyComponentCatalogControl.IsComponentNode);
                if (comp_node == null)
                {
                    List<string> sub_folder_path = new List<string>(m_folderPath);
                    sub_folder_path.Add(name);
                    return new CyAutoErr("Cannot find node, '{0}'.", string.Join("" + System.IO.Path.PathSeparator, sub_folder_path.ToArray()));
                }

                // Unlike GetFolder, this stores the caller's name rather than comp_node.Name, and
                // the entry's GetNode searches for that name on every access.
                _comp = new CyAutoGdeComponentEntry(GetFramework(), GetComponentCatalog(), m_folderPath, name);
                return CyAutoErr.Ok;
            });

            comp = _comp;
            return result;
        }

        /// <summary>
        /// Counts only direct children that IsMacroNode matches, so ComponentCount plus MacroCount
        /// leaves out folders.
        /// </summary>
        int ICyAutoGdeCatalogContainer.MacroCount
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyFolderTreeNode folder_node = GetFolderNode();
                    int count = 0;

                    foreach (CyCatalogTreeNode node in folder_node.Nodes)
                    {
                        if (CyComponentCatalogControl.IsMacroNode(node))
                        {
                            count++;
                        }
                    }

                    return count;
                });
            }
        }

        /// <summary>
        /// Builds macro entry wrappers for the direct children that IsMacroNode matches; the list
        /// is filled eagerly.
        /// </summary>
        IEnumerable<ICyAutoGdeCatalogEntry> ICyAutoGdeCatalogContainer.Macros
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyFolderTreeNode folder_node = GetFolderNode();
                    List<ICyAutoGdeCatalogEntry> comps = new List<ICyAutoGdeCatalogEntry>();

                    foreach (CyCatalogTreeNode node in folder_node.Nodes)
                    {
                        if (CyComponentCatalogControl.IsMacroNode(node))
                        {
                            comps.Add(new CyAutoGdeMacroEntry(GetFramework(), GetComponentCatalog(), m_folderPath, node.Name));
                        }
                    }

                    return comps;
                });
            }
        }

        /// <summary>
        /// Same pattern as GetComponent with IsMacroNode as the filter; macro is null on error.
        /// </summary>
        CyAutoErr ICyAutoGdeCatalogContainer.GetMacro(string name, out ICyAutoGdeCatalogEntry macro)
        {
            ICyAutoGdeCatalogEntry _macro = null;
            CyAutoErr result = SafeCall(() =>
            {
                CyFolderTreeNode folder_node = this.GetFolderNode();
                if (folder_node == null)
                {
                    return new CyAutoErr("Cannot find node, '{0}'.", string.Join("" + System.IO.Path.PathSeparator, m_folderPath.ToArray()));
                }

                CyCatalogTreeNode macro_node = CyComponentCatalogControl.FindNode(name, folder_node.Nodes, CyComponentCatalogControl.IsMacroNode);
                if (macro_node == null)
                {
                    List<string> sub_folder_path = new List<string>(m_folderPath);
                    sub_folder_path.Add(name);
                    return new CyAutoErr("Cannot find node, '{0}'.", string.Join("" + System.IO.Path.PathSeparator, sub_folder_path.ToArray()));
                }

                // Stores the caller's name, so later lookups by the macro entry search with the
                // same name.
                _macro = new CyAutoGdeMacroEntry(GetFramework(), GetComponentCatalog(), m_folderPath, name);
                return CyAutoErr.Ok;
            });

            macro = _macro;
            return result;
        }

        /// <summary>
        /// Returns the folder node's display Text, not the last element of m_folderPath.
        /// </summary>
        string ICyAutoGdeCatalogContainer.Name
        {
            get
            {
                return SafeCallCustom(() =>
                {
                    CyFolderTreeNode folder_node = GetFolderNode();
                    return folder_node.Text;
                });
            }
        }

        #endregion


    }

}
