// Written from its callers (the catalog's automation entries CyAutoGdeCatalog, CyAutoGdeMgr, 027's
// parcel maker, and the schematic editor's drop): the component catalog, the IDE's tool window that
// lists the library's components in folders; a component dragged from it onto a schematic is placed there.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Framework;

namespace NorleNo.Gde.Schematic.Symbolcatalog
{
    /// <summary>A node of the catalog's tree: a folder or a component.</summary>
    public class CyCatalogTreeNode : TreeNode
    {
        public CyCatalogTreeNode(string name, string text)
        {
            Name = name;
            Text = text;
        }
    }

    /// <summary>A folder of the catalog: the parts of the components' catalog placements but the last.</summary>
    public class CyFolderTreeNode : CyCatalogTreeNode
    {
        public CyFolderTreeNode(string name) : base(name, name)
        {
        }
    }

    /// <summary>A component of the library at its place in the catalog.</summary>
    public class CyComponentTreeNode : CyCatalogTreeNode
    {
        public CyComponentTreeNode(CyComponentMaster master, string text) : base(master.Name, text)
        {
            Master = master;
        }

        public CyComponentMaster Master { get; private set; }

        /// <summary>The component's name in the library (NAME_vMAJOR_MINOR).</summary>
        public string StorageName
        {
            get { return Master.Name; }
        }

        /// <summary>The component's definition file.</summary>
        public string CanonicalName
        {
            get { return Master.GetFileName(CyComponentRepTypeEnum.SYMBOL); }
        }

        public CyCompName GetComponentName()
        {
            return new CyCompName(Master.Name);
        }
    }

    /// <summary>The tree of the catalog; a component is dragged from it as its library component.</summary>
    public class CyComponentCatalogControl : UserControl
    {
        private readonly TreeView m_tree = new TreeView { Dock = DockStyle.Fill, Name = "tree" };

        /// <summary>The top of the catalog, the folder that holds its folders.</summary>
        public CyFolderTreeNode Root { get; } = new CyFolderTreeNode("Components");

        public CyComponentCatalogControl()
        {
            Controls.Add(m_tree);
            m_tree.Nodes.Add(Root);
            m_tree.ItemDrag += delegate(object sender, ItemDragEventArgs e)
            {
                CyComponentTreeNode node = e.Item as CyComponentTreeNode;
                if (node != null)
                {
                    m_tree.DoDragDrop(CreateDragData(node), DragDropEffects.Copy);
                }
            };
        }

        public TreeNodeCollection Nodes
        {
            get { return Root.Nodes; }
        }

        /// <summary>What a component node carries in a drag: its library component.</summary>
        public static DataObject CreateDragData(CyComponentTreeNode node)
        {
            return new DataObject(typeof(CyComponentMaster).FullName, node.Master);
        }

        /// <summary>The library's components, each at its default place, in folders.</summary>
        public void Fill(CyLibrary library)
        {
            m_tree.BeginUpdate();
            Root.Nodes.Clear();
            foreach (CyComponentMaster master in library.Components)
            {
                string[] path = GetDefaultCatalogPlacement(new CyCompName(master.Name).BaseName, GetDisplayVersion(master)).Split('/');
                TreeNodeCollection nodes = Root.Nodes;
                for (int i = 0; i < path.Length - 1; i++)
                {
                    CyCatalogTreeNode folder = FindNode(path[i], nodes, IsFolderNode);
                    if (folder == null)
                    {
                        folder = new CyFolderTreeNode(path[i]);
                        nodes.Add(folder);
                    }
                    nodes = folder.Nodes;
                }
                nodes.Add(new CyComponentTreeNode(master, path[path.Length - 1]));
            }
            m_tree.ExpandAll();
            m_tree.EndUpdate();
        }

        /// <summary>The place of a component whose symbol documents none: its folder and display name.</summary>
        public static string GetDefaultCatalogPlacement(string baseName, string displayVersion)
        {
            return "Default/" + baseName + " [v" + displayVersion + "]";
        }

        /// <summary>The component's version as shown (5.0 for LIN_v5_0).</summary>
        public static string GetDisplayVersion(CyComponentMaster master)
        {
            CyVersion version = new CyCompName(master.Name).Version;
            return version.Major + "." + version.Minor;
        }

        /// <summary>The first of the nodes with that name (any case) that the test accepts; null when none.</summary>
        public static CyCatalogTreeNode FindNode(string name, TreeNodeCollection nodes, Func<CyCatalogTreeNode, bool> test)
        {
            foreach (TreeNode node in nodes)
            {
                CyCatalogTreeNode catalogNode = node as CyCatalogTreeNode;
                if (catalogNode != null && string.Equals(catalogNode.Name, name, StringComparison.OrdinalIgnoreCase) && test(catalogNode))
                {
                    return catalogNode;
                }
            }
            return null;
        }

        public static bool IsFolderNode(CyCatalogTreeNode node)
        {
            return node is CyFolderTreeNode;
        }

        public static bool IsComponentNode(CyCatalogTreeNode node)
        {
            return node is CyComponentTreeNode;
        }

        /// <summary>Whether the node is a macro (a group of components placed at once): the library's definitions hold none.</summary>
        public static bool IsMacroNode(CyCatalogTreeNode node)
        {
            return false;
        }

    }

    /// <summary>The component catalog: the tool window of the catalog's tree, shown from the IDE's start.</summary>
    public class CyComponentCatalog : CyToolWindow
    {
        private readonly CyLibrary m_library;

        public CyComponentCatalog(NorleNoFramework framework, CyLibrary library)
            : base(framework, new CyUniqueID("Component Catalog", new Guid("{3F6A2C18-9B4D-4E07-8C25-71D0E4B9A6F3}"), "Component catalog"), "Component Catalog")
        {
            m_library = library;
            AlwaysShowOnStart = true;
            Control = new CyComponentCatalogControl { Dock = DockStyle.Fill };
            Controls.Add(Control);
            PerformUpdate();
        }

        public CyComponentCatalogControl Control { get; private set; }

        /// <summary>The tree shows the library's components as they are now.</summary>
        public void PerformUpdate()
        {
            Control.Fill(m_library);
        }

        /// <summary>The folder at the path from the top (the top for an empty path); null when there is none.</summary>
        public CyFolderTreeNode FindFolderNode(IList<string> folderPath)
        {
            TreeNodeCollection nodes = Control.Nodes;
            CyCatalogTreeNode folder = Control.Root;
            foreach (string name in folderPath)
            {
                folder = CyComponentCatalogControl.FindNode(name, nodes, CyComponentCatalogControl.IsFolderNode);
                if (folder == null)
                {
                    return null;
                }
                nodes = folder.Nodes;
            }
            return folder as CyFolderTreeNode;
        }

        /// <summary>The component's datasheet (the PDF beside its definition); an error when it has none.</summary>
        public CyErr OpenDatasheet(CyComponentTreeNode node)
        {
            string path = System.IO.Path.ChangeExtension(node.CanonicalName, ".pdf");
            if (!System.IO.File.Exists(path))
            {
                return new CyErr("The component {0} has no datasheet.", node.StorageName);
            }
            return CyWinShell.OpenUrlInDefaultBrowser(path);
        }

        /// <summary>The component's web page: the library knows no address but its datasheet's, which it shows.</summary>
        public void OpenUrl(CyComponentTreeNode node)
        {
            NorleNo.Gde.Schematic.CySchematicEditor.OpenWebpage(System.IO.Path.ChangeExtension(node.CanonicalName, ".pdf"));
        }

        /// <summary>The names under which example projects may name the component (as the schematic's Find Example Project gives them).</summary>
        public static IEnumerable<string> CreateNameVariationsForExamplePrjDialog(CyComponentTreeNode node)
        {
            return node.GetComponentName().CreateKeywordList();
        }
    }
}
