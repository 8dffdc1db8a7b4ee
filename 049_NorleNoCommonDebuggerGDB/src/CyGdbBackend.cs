// Written from its callers (057's family backends): the debugger backend that runs GDB over its
// Machine Interface (049's CyGdbInterface) against the stub program serving the target.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using NorleNo.Common.Base;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Debugger.GDB.MI;
using NorleNo.Common.Debugger.GDB.Tools;
using NorleNo.Common.Transport;

namespace NorleNo.Common.Debugger.GDB
{
    public delegate void CyCommandComplete<Tdata, Ttag>(CyCompletedCommandStatus<Tdata, Ttag> status);
    public delegate void CyCommandComplete<Ttag>(CyCompletedCommandStatus<Ttag> status);

    /// <summary>How a backend command ended, with the caller's tag.</summary>
    public class CyCompletedCommandStatus<Ttag>
    {
        public CyCompletedCommandStatus(Ttag tag, CyErr error)
        {
            Tag = tag;
            Error = error;
        }

        public Ttag Tag { get; private set; }
        public CyErr Error { get; private set; }
    }

    /// <summary>How a backend command ended, its data and the caller's tag.</summary>
    public class CyCompletedCommandStatus<Tdata, Ttag> : CyCompletedCommandStatus<Ttag>
    {
        public CyCompletedCommandStatus(Ttag tag, CyErr error) : this(tag, error, default(Tdata)) { }

        public CyCompletedCommandStatus(Ttag tag, CyErr error, Tdata data)
            : base(tag, error)
        {
            Data = data;
        }

        public Tdata Data { get; private set; }
    }

    /// <summary>A caller's callback with its tag, carried through a GDB command as its client.</summary>
    public class CyCallbackAssoc<Ttag>
    {
        public CyCallbackAssoc(CyCommandComplete<Ttag> callback, Ttag clientData)
        {
            Callback = callback;
            ClientData = clientData;
        }

        public CyCommandComplete<Ttag> Callback { get; private set; }
        public Ttag ClientData { get; private set; }
    }

    public class CyCallbackAssoc<Tdata, Ttag>
    {
        public CyCallbackAssoc(CyCommandComplete<Tdata, Ttag> callback, Ttag clientData)
        {
            Callback = callback;
            ClientData = clientData;
        }

        public CyCommandComplete<Tdata, Ttag> Callback { get; private set; }
        public Ttag ClientData { get; private set; }
    }

    /// <summary>The debugged program: its symbols, sections, source lines and disassembly (readelf and objdump).</summary>
    public class CyProgramCode
    {
        private readonly CyDisassembly m_disassembly;

        public CyProgramCode(CyDebugSymbolData[] symbols, CyDictionary<string, CyPair<ulong, int>[]> sourceLines,
            CyDictionary<string, CyPair<ulong, ulong>> sections, CyDisassembly disassembly)
        {
            Symbols = symbols;
            SourceLines = sourceLines;
            Sections = sections;
            m_disassembly = disassembly;
        }

        public CyDebugSymbolData[] Symbols { get; private set; }
        public CyDictionary<string, CyPair<ulong, int>[]> SourceLines { get; private set; }
        /// <summary>Each section's address and size, by name.</summary>
        public CyDictionary<string, CyPair<ulong, ulong>> Sections { get; private set; }

        /// <summary>The instruction that starts at the address, or null.</summary>
        public CyDisassemblyAssembly this[ulong address]
        {
            get
            {
                return m_disassembly.AllData.OfType<CyDisassemblyAssembly>().FirstOrDefault(a => a.Address == address);
            }
        }

        /// <summary>True when an instruction of the program starts at the address.</summary>
        public bool ContainsAddress(ulong address)
        {
            return this[address] != null;
        }

        /// <summary>
        /// The instructions of the source line from the address on: up to the next line of the file
        /// (the table's next higher address), or to the end of the program.
        /// </summary>
        public void GetAssembly(string file, int line, ulong address, out CyDisassemblyAssembly[] asm)
        {
            CyPair<ulong, int>[] rows;
            ulong end = ulong.MaxValue;
            if (file != null && SourceLines.TryGetValue(file, out rows))
            {
                end = rows.Select(r => r.First).Where(a => a > address).DefaultIfEmpty(ulong.MaxValue).Min();
            }
            asm = m_disassembly.AllData.OfType<CyDisassemblyAssembly>().Where(a => a.Address >= address && a.Address < end).ToArray();
        }
    }

    /// <summary>A breakpoint at an address (Temporary: removed when it is hit).</summary>
    public class CyAddressBreakpoint
    {
        public CyAddressBreakpoint(ulong address, bool temporary)
        {
            Address = address;
            Temporary = temporary;
        }

        public ulong Address { get; private set; }
        public bool Temporary { get; private set; }
    }

    /// <summary>
    /// The backend of a debug session over GDB: starts the stub (the target's server) and GDB, reads
    /// the program's symbols and code, and turns the IDE's requests into GDB/MI commands, answering
    /// each through the caller's CyCommandComplete. Stops of the target are raised as TargetStopped.
    /// </summary>
    public abstract class CyGdbBackend : ICyDebuggerBackend
    {
        /// <summary>How long the stub and GDB may take to start.</summary>
        private const int START_TIMEOUT = CyGdbInterface.DEFAULT_CONNECT_TIME;

        protected readonly ICyDeviceHardware m_hardware;
        protected CyGdbInterface m_interface;
        protected ICySupportedTarget m_device;
        private readonly object m_lock = new object();
        private Process m_stub;

        protected CyGdbBackend(ICyDeviceHardware hardware)
        {
            m_hardware = hardware;
        }

        public virtual string Name
        {
            get { return GetType().Name; }
        }

        /// <summary>Where the program starts after a reset (a family may not support it: NotSupportedException).</summary>
        protected abstract ulong ResetVectorAddr { get; }

        protected abstract ushort ElfMachineCode { get; }

        protected virtual bool IsDefaultCharSigned
        {
            get { return false; }
        }

        protected ICyDeviceHardware DeviceHardware
        {
            get { return m_hardware; }
        }

        protected CyProgramCode ProgramData { get; private set; }

        /// <summary>The path (or name on the search path) of a tool of the family's toolchain, or of the stub.</summary>
        protected abstract string GetExePath(NorbeViaExe file);

        /// <summary>The target stopped: at a breakpoint, after a step, or on an interrupt (Reason Signal).</summary>
        public event Action<CyReturnedBreakPoint> TargetStopped;

        /// <summary>The session failed (GDB ended, the target went away); the text is GDB's.</summary>
        public event Action<string> SessionError;

        /// <summary>GDB's traffic, line by line: true for what it gives.</summary>
        public event Action<string, bool> LogChanged;

        #region Session

        /// <summary>
        /// Reads the program, starts the stub on a free port (with -dbgiss when the application has it)
        /// and GDB on the debug file, connects GDB to the stub and, when the device was reprogrammed,
        /// loads the program. The target is then halted; PostProgramInitialize follows a reprogramming.
        /// </summary>
        public virtual CyErr StartSession(ICySupportedTarget device, bool reprogrammed, string debugFile, IEnumerable<string> sourcePaths)
        {
            m_device = device;
            CyDebugSymbolData[] symbols;
            CyDictionary<string, CyPair<ulong, int>[]> source;
            CyDictionary<string, CyPair<ulong, ulong>> sections;
            if (!LoadReadElf(debugFile, out symbols, out source, out sections))
            {
                return new CyErr("Unable to read the symbols of {0}", debugFile);
            }
            GarbeRiaEncoding endian;
            ProgramData = new CyProgramCode(symbols, source, sections, LoadObjDump(debugFile, source, out endian));

            int port;
            CyErr err = StartStub(out port);
            if (err.IsOk)
            {
                m_interface = new CyGdbInterface(GetExePath(NorbeViaExe.GDB), OnBreakpointHit, OnSessionComplete, OnSessionError, OnSignal, m_lock);
                m_interface.OnLogChanged += (sender, e) =>
                {
                    Action<string, bool> handler = LogChanged;
                    if (handler != null)
                    {
                        handler(e.Data, e.Response);
                    }
                };
                err = m_interface.Connect(null, debugFile);
            }
            if (err.IsOk)
            {
                err = m_interface.WaitForInitialization(START_TIMEOUT);
            }
            if (err.IsOk)
            {
                err = Wait<int>((cb, c) => m_interface.SetTarget("localhost:" + port, cb, c));
            }
            if (err.IsOk && reprogrammed)
            {
                err = Wait<int>((cb, c) => m_interface.Load(cb, c));
                if (err.IsOk && device != null)
                {
                    err = PostProgramInitialize(device);
                }
            }
            if (err.IsNotOk)
            {
                EndSession();
            }
            return err;
        }

        /// <summary>After the program was written to the device: the family's preparation of the target.</summary>
        protected virtual CyErr PostProgramInitialize(ICySupportedTarget target)
        {
            return CyErr.Ok;
        }

        /// <summary>Ends GDB and the stub.</summary>
        public virtual CyErr EndSession()
        {
            if (m_interface != null)
            {
                m_interface.Dispose();
                m_interface = null;
            }
            if (m_stub != null)
            {
                if (!m_stub.WaitForExit(CyGdbInterface.DEFAULT_DISCONNECT_TIME))
                {
                    m_stub.Kill();
                }
                m_stub.Dispose();
                m_stub = null;
            }
            return CyErr.Ok;
        }

        private CyErr StartStub(out int port)
        {
            port = 0;
            string args = "-port 0";
            if (CyApp.GetCurrentApp().ContainsCommandLineArg("-dbgiss"))
            {
                args = "-dbgiss " + args;
            }
            try
            {
                m_stub = Process.Start(new ProcessStartInfo(GetExePath(NorbeViaExe.STUB), args)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                });
            }
            catch (Exception e)
            {
                return new CyErr(e, "Unable to start the debug stub {0}: {1}", GetExePath(NorbeViaExe.STUB), e.Message);
            }
            // "Listening for gdb on port N (target: ...)"; the stub ends at once when it finds no target.
            System.Threading.Tasks.Task<string> line = m_stub.StandardOutput.ReadLineAsync();
            Match m = Regex.Match(line.Wait(START_TIMEOUT) ? line.Result ?? string.Empty : string.Empty, @"port (\d+)");
            if (!m.Success)
            {
                if (!m_stub.WaitForExit(CyGdbInterface.DEFAULT_DISCONNECT_TIME))
                {
                    m_stub.Kill();
                }
                return new CyErr("The debug stub did not start: {0}", m_stub.StandardError.ReadToEnd().Trim());
            }
            port = int.Parse(m.Groups[1].Value);
            return CyErr.Ok;
        }

        /// <summary>Runs a GDB request and waits for its answer.</summary>
        private CyErr Wait<T>(Func<NoReturnReply<T>, T, CyErr> request)
        {
            CyErr result = null;
            using (ManualResetEvent done = new ManualResetEvent(false))
            {
                CyErr err = request((e, c) => { result = e; done.Set(); }, default(T));
                if (err.IsNotOk)
                {
                    return err;
                }
                return done.WaitOne(START_TIMEOUT) ? result : new CyErr("GDB did not answer in time.");
            }
        }

        private void OnBreakpointHit(CyReturnedBreakPoint bp)
        {
            Action<CyReturnedBreakPoint> handler = TargetStopped;
            if (handler != null)
            {
                handler(bp);
            }
        }

        private void OnSignal(string signal, CyReturnedBreakPoint bp)
        {
            bp.Reason = CyBreakReason.Signal;
            OnBreakpointHit(bp);
        }

        private void OnSessionComplete()
        {
            CyReturnedBreakPoint bp = CyReturnedBreakPoint.DATA_ERROR;
            bp.Reason = CyBreakReason.ProgramExited;
            OnBreakpointHit(bp);
        }

        private void OnSessionError(string error, string logDetails)
        {
            Action<string> handler = SessionError;
            if (handler != null)
            {
                handler(error);
            }
        }

        #endregion

        #region Program data

        /// <summary>Symbols, source lines and sections of the program, from the toolchain's readelf.</summary>
        protected virtual bool LoadReadElf(string targetPath, out CyDebugSymbolData[] symbols, out CyDictionary<string, CyPair<ulong, int>[]> source,
            out CyDictionary<string, CyPair<ulong, ulong>> sections)
        {
            CyReadElfParser readElf = new CyReadElfParser();
            bool ok = readElf.RunReadElf(GetExePath(NorbeViaExe.READ_ELF), targetPath, CyReadElfData.SECTIONS | CyReadElfData.SYMBOLS).IsOk;
            symbols = ok ? readElf.Symbols : new CyDebugSymbolData[0];
            source = ok ? readElf.FileLineInfo : new CyDictionary<string, CyPair<ulong, int>[]>();
            sections = new CyDictionary<string, CyPair<ulong, ulong>>();
            if (ok)
            {
                foreach (CyElfSectionData section in readElf.Sections)
                {
                    sections[section.Name] = new CyPair<ulong, ulong>(section.Addr, section.Size);
                }
            }
            return ok;
        }

        /// <summary>The program's disassembly, from the toolchain's objdump (empty when it fails).</summary>
        protected virtual CyDisassembly LoadObjDump(string targetPath, CyDictionary<string, CyPair<ulong, int>[]> source, out GarbeRiaEncoding endian)
        {
            CyObjDumpParser objDump = new CyObjDumpParser();
            bool ok = objDump.RunObjDump(GetExePath(NorbeViaExe.OBJ_DUMP), targetPath) == 0;
            endian = objDump.Endian;
            return ok ? objDump.DisassemblyInfo : new CyDisassembly();
        }

        #endregion

        #region Execution and breakpoints

        /// <summary>A command of GDB's console; its output comes as LogChanged.</summary>
        public CyErr ExecuteCommand(string command)
        {
            return m_interface == null ? new CyErr("No debug session is running.")
                : m_interface.GenericCommand<int>((err, client, data) => { }, 0, command);
        }

        public CyErr Continue<Ttag>(CyCommandComplete<Ttag> cb, Ttag tag)
        {
            return m_interface.Continue(NoReturnCallback, new CyCallbackAssoc<Ttag>(cb, tag));
        }

        /// <summary>Halts the running target (its stop is raised as TargetStopped).</summary>
        public CyErr Break<Ttag>(CyCommandComplete<Ttag> cb, Ttag tag)
        {
            return m_interface.Break(NoReturnCallback, new CyCallbackAssoc<Ttag>(cb, tag));
        }

        public CyErr StepOver<Ttag>(CyCommandComplete<Ttag> cb, Ttag tag)
        {
            return m_interface.Next(NoReturnCallback, new CyCallbackAssoc<Ttag>(cb, tag));
        }

        public CyErr StepInto<Ttag>(CyCommandComplete<Ttag> cb, Ttag tag)
        {
            return m_interface.Step(NoReturnCallback, new CyCallbackAssoc<Ttag>(cb, tag));
        }

        public CyErr StepOut<Ttag>(CyCommandComplete<Ttag> cb, Ttag tag)
        {
            return m_interface.StepOut(NoReturnCallback, new CyCallbackAssoc<Ttag>(cb, tag));
        }

        /// <summary>A breakpoint on a source line; GDB's refusal (a line without code) comes back as the error.</summary>
        public CyErr SetBreakpoint<Ttag>(CyCommandComplete<CyReturnedBreakPoint, Ttag> cb, Ttag tag, string file, int line)
        {
            return m_interface.SetBreakpoint(file, line, false, false, null, 0, true,
                ReturnedDataResultCallback<CyReturnedBreakPoint, Ttag>, new CyCallbackAssoc<CyReturnedBreakPoint, Ttag>(cb, tag));
        }

        /// <summary>A hardware breakpoint at an address.</summary>
        public CyErr SetBreakpoint<Ttag>(CyCommandComplete<CyReturnedBreakPoint, Ttag> cb, Ttag tag, ulong address)
        {
            return m_interface.SetBreakpoint(address, true, false, null, 0, true,
                ReturnedDataResultCallback<CyReturnedBreakPoint, Ttag>, new CyCallbackAssoc<CyReturnedBreakPoint, Ttag>(cb, tag));
        }

        public CyErr DeleteBreakpoint<Ttag>(CyCommandComplete<Ttag> cb, Ttag tag, int number)
        {
            return m_interface.DeleteBreakpoint(number, NoReturnCallback, new CyCallbackAssoc<Ttag>(cb, tag));
        }

        /// <summary>
        /// A family's breakpoint for a step that its GDB can't end by itself (a return, a jump out of
        /// the line): none by default.
        /// </summary>
        protected virtual CyErr CheckStepBreakpointNeeded(CyProgramCode programData, ulong parentAddr, CyReturnedBreakPoint stopLoc, out CyAddressBreakpoint bpt)
        {
            bpt = null;
            return CyErr.Ok;
        }

        #endregion

        #region Memory and registers

        /// <summary>Reads size bytes at an address of an address space.</summary>
        public virtual CyErr ReadMemory<Ttag>(CyCommandComplete<CyReturnedMemory, Ttag> cb, Ttag tag, CyAddressSpace space, ulong address, ulong size)
        {
            ulong start = (space == null ? 0 : space.DebuggerAddress) + address;
            return m_interface.ReadMemory(start, new byte[size], (err, client, data) =>
                ReturnedDataResultCallback(err, client, data == null ? null : new CyReturnedMemory(space, address, data.Data)),
                new CyCallbackAssoc<CyReturnedMemory, Ttag>(cb, tag));
        }

        public virtual CyErr WriteMemory<Ttag>(CyCommandComplete<CyReturnedMemory, Ttag> cb, Ttag tag, CyAddressSpace space, ulong address, byte[] data)
        {
            ulong start = (space == null ? 0 : space.DebuggerAddress) + address;
            return m_interface.WriteMemory(start, data, (err, client, written) =>
                ReturnedDataResultCallback(err, client, written == null ? null : new CyReturnedMemory(space, address, written.Data)),
                new CyCallbackAssoc<CyReturnedMemory, Ttag>(cb, tag));
        }

        public CyErr GetRegisters<Ttag>(CyCommandComplete<CyReturnedRegisters, Ttag> cb, Ttag tag)
        {
            return m_interface.GetRegisters<CyCallbackAssoc<CyReturnedRegisters, Ttag>>(ReturnedRegistersCallback, new CyCallbackAssoc<CyReturnedRegisters, Ttag>(cb, tag));
        }

        /// <summary>Sets a register (by GDB's name) to the value in data (least significant byte first); answers the changed names.</summary>
        public virtual CyErr SetRegisterValue<Ttag>(CyCommandComplete<CyReturnedVariableList, Ttag> cb, Ttag tag, string name, byte[] data)
        {
            CyCallbackAssoc<CyReturnedVariableList, Ttag> assoc = new CyCallbackAssoc<CyReturnedVariableList, Ttag>(cb, tag);
            return m_interface.EvaluateExpression("$" + name + "=" + CyDebugUtil.CreateNumber(data), (err, client, value) =>
                ReturnedDataResultCallback(err, client, err.IsOk ? new CyReturnedVariableList(new[] { name }) : null), assoc);
        }

        /// <summary>The variables (GDB's variable objects) whose values changed since the last update.</summary>
        public CyErr VarUpdate<Ttag>(CyCommandComplete<CyReturnedVariableList, Ttag> cb, Ttag tag)
        {
            return m_interface.VarUpdate<CyCallbackAssoc<CyReturnedVariableList, Ttag>>(VarUpdateCallback, new CyCallbackAssoc<CyReturnedVariableList, Ttag>(cb, tag));
        }

        protected virtual void VarUpdateCallback<Ttag>(CyErr err, CyCallbackAssoc<CyReturnedVariableList, Ttag> client, CyReturnedVariableList data)
        {
            ReturnedDataResultCallback(err, client, data);
        }

        /// <summary>Whether the target's interrupts are enabled (a family's registers: not supported by default).</summary>
        public virtual CyErr AreGlobalInterruptsEnabled<T>(CyCommandComplete<bool, T> cb, T tag)
        {
            return new CyErr("{0} can't read the global interrupt enable.", Name);
        }

        public virtual CyErr ToggleGlobalInterruptEnable<T>(bool enable, CyCommandComplete<T> cb, T tag)
        {
            return new CyErr("{0} can't change the global interrupt enable.", Name);
        }

        protected virtual void ReturnedRegistersCallback<Ttag>(CyErr err, CyCallbackAssoc<CyReturnedRegisters, Ttag> client, CyReturnedRegisters data)
        {
            ReturnedDataResultCallback(err, client, data);
        }

        /// <summary>Answers a GDB reply to the caller of the backend.</summary>
        protected void ReturnedDataResultCallback<Tdata, Ttag>(CyErr err, CyCallbackAssoc<Tdata, Ttag> client, Tdata data)
        {
            if (client.Callback != null)
            {
                client.Callback(new CyCompletedCommandStatus<Tdata, Ttag>(client.ClientData, err, data));
            }
        }

        private static void NoReturnCallback<Ttag>(CyErr err, CyCallbackAssoc<Ttag> client)
        {
            if (client.Callback != null)
            {
                client.Callback(new CyCompletedCommandStatus<Ttag>(client.ClientData, err));
            }
        }

        #endregion
    }
}
