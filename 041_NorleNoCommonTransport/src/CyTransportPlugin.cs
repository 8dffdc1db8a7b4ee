/*
 * Hosts the transport layer as a framework plugin. Init creates the CyTransportMgr that other code
 * reaches through GetAppPlugin, PostPluginsLoadedInit adds images and an options page, and Closed
 * disposes the manager. The options tree is built on demand from a fixed root, a Devices page, a
 * Port Configuration node and any registered extenders.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;
using System.Security.Permissions;

using NorleNo.Common.Base;
using NorleNo.Framework;

namespace NorleNo.Common.Transport
{
    public class CyTransportPlugin : ICyPlugin
    {
        public CyTransportPlugin()
        {
            // The plugin info ties this type to the fixed m_guid, whose string form is also the
            // key GetAppPlugin looks up.
            m_info = new CyPluginInfo(typeof(CyTransportPlugin), m_guid, CyPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(GetType())),
                resource.PluginName, resource.PluginCompany, resource.PluginDesc);
        }

        public CyTransportMgr TransportManager { get; private set; }
        public CyPluginInfo PluginInfo { get { return m_info; } }
        public const string ARG_DEVICE_IO_LOG = "-.iolog";

        public void RegisterToExtendOptionsNode(
            Action<NorleNo.Framework.CyOptionsTreeNode/*root*/, NorleNo.Framework.CyOptionsTreeNode/*Port Configuration*/> extender)
        {
            // Extenders only run when CreateOptionsNode builds a tree, so one added later does not
            // change a tree that was already built.
            m_optionsNodeExtenders.Add(extender);
        }

        private CyOptionsTreeNode CreateOptionsNode(NorleNoFramework fwk)
        {
            string helpFile = @"understanding_norleno/framework/debugging_options.htm";

            CyOptionsTreeNode root = new CyOptionsTreeNode(resource.PluginPreferenceName, helpFile);

            root.Nodes.Add(new CyOptionsTreeNode(resource.PluginPreferenceDevices, new CyDeviceConfigurationOptions(), helpFile));

            CyOptionsTreeNode ports = new CyOptionsTreeNode(resource.PluginPreferencePortConfig, helpFile);
            root.Nodes.Add(ports);

            // Each extender gets both the root and the Port Configuration node, so it can add
            // pages at either level; they run in the order they were registered.
            foreach (var extender in m_optionsNodeExtenders)
            {
                extender(root, ports);
            }

            return root;
        }

        public void Init(NorleNoFramework framework)
        {
            m_framework = framework;

            // Each Init call replaces TransportManager with a new, empty manager; the earlier one
            // is not disposed here.
            TransportManager = new CyTransportMgr();
        }

        public void PostPluginsLoadedInit()
        {
            // Console apps skip the images and the options page, and so does a null framework, as
            // before Init or after Closed.
            if (CyApp.GetCurrentApp().IsGraphical)
            {
                if (m_framework != null)
                {
                    CyTransportImage.AddImageStrips(m_framework.ImageStrips);

                    // register ourselves as a options page.
                    m_framework.RegisterOptionsPage(CreateOptionsNode);
                }
            }
        }

        public CyClosingResult Closing()
        {
            return CyClosingResult.Ok;
        }

        public void Closed()
        {
            // Closed expects Init to have run; afterwards TransportManager is null for any caller
            // that still reaches this plugin.
            TransportManager.Dispose();
            TransportManager = null;
            m_framework = null;
        }

        static readonly Guid m_guid = new Guid("{67AA83DE-F65A-42b5-8A6E-072618D48BB2}");

        private CyPluginInfo m_info;
        private NorleNoFramework m_framework;
        private readonly List<Action<CyOptionsTreeNode, CyOptionsTreeNode/*Port Configuration*/>> m_optionsNodeExtenders = new List<Action<CyOptionsTreeNode, CyOptionsTreeNode>>();

        public static CyTransportPlugin GetAppPlugin()
        {
            CyApp app = CyApp.GetCurrentApp();
            if (app != null)
            {
                object obj;
                // Returns null when there is no current app, no entry under this guid, or the
                // stored object is not a CyTransportPlugin.
                if (app.DataRepository.TryGetValue(m_guid.ToString(), out obj))
                {
                    return obj as CyTransportPlugin;
                }
            }
            return null;
        }
    }
}
