// Written from its callers (part 057's plug-ins, debuggers and targets): the debugger plug-in, the
// debuggers it holds, and the hardware manager that finds and selects targets.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Transport;
using NorleNo.Framework;

namespace NorleNo.Common.Debugger
{
    /// <summary>
    /// A debugger for a device family: it names the devices it supports and turns the targets a
    /// channel could not identify into its own. Its Guid is the GUID constant the derived class declares.
    /// </summary>
    /// <summary>
    /// The backend of a debug session: starts debugging a program on a target, and ends it
    /// (049's CyGdbBackend, over GDB).
    /// </summary>
    public interface ICyDebuggerBackend
    {
        string Name { get; }
        CyErr StartSession(ICySupportedTarget device, bool reprogrammed, string debugFile, IEnumerable<string> sourcePaths);
        CyErr EndSession();
        /// <summary>What GDB gives (true) and is sent, line by line.</summary>
        event Action<string, bool> LogChanged;
        /// <summary>A command of GDB's console, while the target is halted.</summary>
        CyErr ExecuteCommand(string command);
    }

    public abstract class CyDebugger : ICyTargetProvider
    {
        protected CyDebugger(bool isGraphical)
        {
            IsGraphical = isGraphical;
        }

        /// <summary>True when the debugger runs in a program with a user interface.</summary>
        public bool IsGraphical { get; private set; }

        public Guid Guid
        {
            get
            {
                FieldInfo guidField = GetType().GetField("GUID", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public);
                return guidField != null ? new Guid((string)guidField.GetValue(null)) : GetType().GUID;
            }
        }

        public abstract bool IsSupported(ICyDcDevice device);

        public abstract void TryRefineTargets(IList<ICyTransportTarget> targets);

        /// <summary>A new backend for a debug session on the debugger's devices (none by default).</summary>
        public virtual ICyDebuggerBackend CreateBackend()
        {
            return null;
        }

        /// <summary>A new frontend for the IDE's side of a session (none by default).</summary>
        public virtual ICyDebuggerFrontend CreateFrontend()
        {
            return null;
        }
    }

    /// <summary>Lists the targets of the connected hardware and holds the one selected for debugging.</summary>
    public class CyDebugHardwareMgr
    {
        private readonly CyTransportMgr m_transportMgr;

        public CyDebugHardwareMgr(CyTransportMgr transportMgr)
        {
            m_transportMgr = transportMgr;
        }

        public ICySupportedTarget SelectedTarget { get; private set; }

        public void AddHardware(ICyChannelMgr hardware)
        {
            m_transportMgr.AddChannelMgr(hardware);
        }

        public void RemoveHardware(ICyChannelMgr hardware)
        {
            m_transportMgr.RemoveChannelMgr(hardware);
        }

        /// <summary>Every channel's targets, refined by the registered debuggers.</summary>
        public IList<ICyTransportTarget> GetTargets()
        {
            List<ICyTransportTarget> all = new List<ICyTransportTarget>();
            foreach (ICyChannelMgr mgr in m_transportMgr.ChannelManagers)
            {
                foreach (ICyTransportChannel channel in mgr.Channels)
                {
                    List<ICyTransportTarget> targets = channel.Targets.ToList();
                    m_transportMgr.TryRefineTargets(targets);
                    all.AddRange(targets);
                }
            }
            return all;
        }

        /// <summary>Acquires the target's channel and initializes the target on it.</summary>
        public CyErr SelectTarget(ICySupportedTarget target)
        {
            CyErr err = target.Channel.Acquire(target);
            if (err.IsOk)
            {
                err = target.Initialize(0);
                if (err.IsNotOk)
                {
                    target.Channel.Unacquire(target);
                }
            }
            if (err.IsOk)
            {
                SelectedTarget = target;
            }
            return err;
        }

        public CyErr ReleaseTarget()
        {
            ICySupportedTarget target = SelectedTarget;
            SelectedTarget = null;
            if (target == null)
            {
                return CyErr.Ok;
            }
            CyErr err = target.UnInitialize();
            CyErr unacquire = target.Channel.Unacquire(target);
            return err.IsOk ? unacquire : err;
        }

        /// <summary>Resets the selected device through its channel's acquire sequence.</summary>
        public CyErr ResetAcquiredDevice(CyPortAcquireData acquireData)
        {
            if (SelectedTarget == null)
            {
                return new CyErr("No target is selected");
            }
            return SelectedTarget.Channel.PortAcquire(acquireData);
        }
    }

    /// <summary>The debugger plug-in: the registered debuggers and the hardware manager.</summary>
    public class CyDebuggerPlugin : ICyPlugin
    {
        private static readonly Guid m_guid = new Guid("{0D2B6A4E-8B1F-4C3A-9E57-3F6C1A2D4B80}");
        private readonly List<CyDebugger> m_debuggers = new List<CyDebugger>();
        private CyTransportMgr m_transportMgr;

        public CyDebuggerPlugin()
        {
            PluginInfo = new CyPluginInfo(typeof(CyDebuggerPlugin), m_guid, CyPluginInfo.GetAssemblyVersion(Assembly.GetAssembly(GetType())),
                "Debugger", "Galdenia", "Debugs the devices of the registered debuggers");
        }

        public CyPluginInfo PluginInfo { get; private set; }
        public CyDebugHardwareMgr HardwareManager { get; private set; }
        public IEnumerable<CyDebugger> Debuggers { get { return m_debuggers; } }
        /// <summary>Where the debugger's messages go: the application's message manager.</summary>
        public CyStsMsgMgr DebugMessageMgr { get { return CyApp.CurrentMsgMgr; } }
        /// <summary>In the IDE: the debug session and the Debug menu (null in a program without a main window).</summary>
        public CyBackendWrapper BackendWrapper { get; private set; }
        public CyInterfaceMgr InterfaceMgr { get; private set; }

        public void Init(NorleNoFramework framework)
        {
            m_transportMgr = CyTransportPlugin.GetAppPlugin().TransportManager;
            HardwareManager = new CyDebugHardwareMgr(m_transportMgr);
            if (framework != null)
            {
                BackendWrapper = new CyBackendWrapper(framework);
                InterfaceMgr = new CyInterfaceMgr(framework, BackendWrapper);
            }
        }

        public void PostPluginsLoadedInit()
        {
        }

        public CyClosingResult Closing()
        {
            return CyClosingResult.CanClose;
        }

        public void Closed()
        {
            if (BackendWrapper != null)
            {
                BackendWrapper.EndSession();
            }
            HardwareManager.ReleaseTarget();
        }

        public void RegisterDebugger(CyDebugger debugger)
        {
            m_debuggers.Add(debugger);
            m_transportMgr.RegisterTargetProvider(debugger);
        }

        public void UnRegisterDebugger(Guid guid)
        {
            foreach (CyDebugger debugger in m_debuggers.Where(d => d.Guid == guid).ToList())
            {
                m_debuggers.Remove(debugger);
                m_transportMgr.UnRegisterTargetProvider(debugger);
            }
        }

        public static CyDebuggerPlugin GetAppPlugin()
        {
            object obj;
            CyApp app = CyApp.GetCurrentApp();
            if (app != null && app.DataRepository.TryGetValue(m_guid.ToString(), out obj))
            {
                return obj as CyDebuggerPlugin;
            }
            return null;
        }
    }
}
