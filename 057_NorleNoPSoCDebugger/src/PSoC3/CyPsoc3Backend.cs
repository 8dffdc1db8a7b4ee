/*
 * Adapts the generic GDB backend to the PSoC 3 target. Before a session starts, a non-ELF debug
 * file is converted to ELF by an external tool. Addresses coming from objdump and readelf are
 * rebased by the code-space offset. XDATA reads and writes whose range passes 64 KB are sent as
 * pipe monitor commands instead of through GDB. Register lists, register assignments and
 * stack-variable numbers are adjusted in their completion callbacks. Global interrupts are toggled
 * by a chain of asynchronous calls: a one-byte read, then two writes whose final completion
 * reaches the caller.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

using NorleNo.Common.Base;
using NorleNo.Common.Debugger;
using NorleNo.Common.Debugger.Extensions.Debugger;
using NorleNo.Common.Debugger.GDB;
using NorleNo.Common.Debugger.GDB.Simulator;
using NorleNo.Common.Debugger.GDB.Stub.PipeInterface;
using NorleNo.Common.Transport;

namespace NorleNo.PSoC.Debugger.PSoC3
{
    /// <summary>
    /// Passes a new CyPSoC3Hardware to the base, which keeps the register set and code-space layout
    /// as m_hardware and DeviceHardware.
    /// </summary>
    public class CyPsoc3Backend : CyGdbBackend
    {
        /// <summary>
        /// Value returned by ElfMachineCode for this target's ELF files.
        /// </summary>
        private const ushort C8081_ELF_MACHINE_CODE = 165;

        // PSoC 3, 4, and 5 have XDATA mapped from 0x00000000 to 0x0000ffff of the Memory.PSOC_XDATA space.
        // Addresses greater than 0x0000ffff are I/O data addresses that are memory mapped.
        // PSoC 3 is a special case where we are using a pipe to write directly to the hardware via gdb and we can not use a value greater than a signed int, thus we
        // limit the size of XDATA when using a pipe with keil to 0x0000ffff
        private const int KEIL_GDB_XDATA_SIZE = 65536;
        /// <summary>
        /// ResetVectorAddr looks for this symbol name first and falls back to
        /// RESET_VECTOR_LOCATION2 only when no address for it is found.
        /// </summary>
        private const string RESET_VECTOR_LOCATION = "debugEnabled";
        private const string RESET_VECTOR_LOCATION2 = "STARTUP1";
        /// <summary>
        /// Lies above 0xffff, so it is only reached through ReadMemoryX and WriteMemoryX. Writing
        /// 0x80 sets the EA bit and writing 0x00 clears it.
        /// </summary>
        private const uint IE = 0x000501a8;
        /// <summary>
        /// Collects the converter's standard output lines, joined with no separators. CreateElfFile
        /// uses the text as the error message when the tool exits with a non-zero code.
        /// </summary>
        private StringBuilder m_sb = new StringBuilder();
        /// <summary>
        /// Only bit 1 (mask 2) of the byte at this address is changed by
        /// InterruptMemoryReadCallback; the other bits are written back as read.
        /// </summary>
        private const uint INTC_CSR_EN = 0x44f4;

        public CyPsoc3Backend()
            : base(new CyPSoC3Hardware())
        { }

        public override string Name
        {
            get
            {
                return "PSoC3_GDB";
            }
        }

        protected override bool IsDefaultCharSigned
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Runs three steps in order, stopping at the first error. An existing file not ending in
        /// ".elf" is converted, and debugFile then points at the new ELF. Next comes the shared
        /// PSoC session start, then the base session. If the file does not exist, it is passed on
        /// unchanged.
        /// </summary>
        public override CyErr StartSession(ICySupportedTarget device, bool reprogrammed, string debugFile, IEnumerable<string> sourcePaths)
        {
            var err = CyErr.Ok;
            if (File.Exists(debugFile) && !debugFile.EndsWith(".elf"))
            {
                err = CreateElfFile(ref debugFile);
            }

            if (err.IsOk)
            {
                err = CyPsocBackend.StartSession(device, "75C2148C-3656-4d8a-846D-0CAE99AB6FF7");
            }

            if (!err.IsOk)
            {
                return err;
            }
            return base.StartSession(device, reprogrammed, debugFile, sourcePaths);
        }

        /// <summary>
        /// Sets a register by evaluating a GDB expression such as "$r7=5", where the value is the
        /// number CyDebugUtil.CreateNumber builds from the bytes. The register name is paired with
        /// the caller's callback so RegisterAssignmentCallback can turn the name into a register
        /// index.
        /// </summary>
        public override CyErr SetRegisterValue<Ttag>(CyCommandComplete<CyReturnedVariableList, Ttag> cb, Ttag tag, string name, byte[] data)
        {
            var assoc = new CyCallbackAssoc<CyReturnedVariableList, Ttag>(cb, tag);
            var assocP = new CyPair<string, CyCallbackAssoc<CyReturnedVariableList, Ttag>>(name, assoc);
            var dataValue = CyDebugUtil.CreateNumber(data).ToString();
            var setcmd = "$" + name + "=" + dataValue;
            return m_interface.EvaluateExpression(setcmd, RegisterAssignmentCallback, assocP);
        }

        protected override ulong ResetVectorAddr
        {
            get
            {
                // Stays 0 if neither symbol exists, so the property then returns 0. A symbol found
                // at address 0 is also treated as not found and triggers the fallback search.
                ulong resetmatch = 0;
                foreach (CyDebugSymbolData sym in ProgramData.Symbols)
                {
                    if (sym.Name == RESET_VECTOR_LOCATION)
                    {
                        resetmatch = sym.Addr;
                        break;
                    }
                }

                if (resetmatch == 0)
                {
                    // debugEnabled gets optimized away at -O1 and above. STARTUP1 is the next best debugger-visible symbol.
                    foreach (CyDebugSymbolData sym in ProgramData.Symbols)
                    {
                        if (sym.Name == RESET_VECTOR_LOCATION2)
                        {
                            resetmatch = sym.Addr;
                            break;
                        }
                    }
                }

                // Convert to hardware reset vector. KEIL addresses are relative to HOME, which is 0xff0000 address base.
                // This means all addresses are 16-bits because the PSoC code space is only 64kB.
                return resetmatch & 0xffff;
            }
        }

        protected override ushort ElfMachineCode
        {
            get
            {
                return C8081_ELF_MACHINE_CODE;
            }
        }

        /// <summary>
        /// Maps each tool kind to its executable under the PSoC 3 toolchain bin directory. The stub
        /// is the exception and lives in the application's own install bin directory. An enum value
        /// with no case leaves fileName empty, so null is returned.
        /// </summary>
        protected override string GetExePath(NorbeViaExe file)
        {

            CyApp app = CyApp.GetCurrentApp();
            string binPath = CyExternalExecutables.PSOC3_BIN;

            string fileName = string.Empty;
            switch (file)
            {
                case NorbeViaExe.Addf2Line:
                    fileName = "c8051-elf-addr2line.exe";
                    break;
                case NorbeViaExe.Ar:
                    fileName = "c8051-elf-ar.exe";
                    break;
                case NorbeViaExe.Cppfilt:
                    fileName = "c8051-elf-c++filt.exe";
                    break;
                case NorbeViaExe.Gdb:
                    fileName = "c8051-elf-gdb.exe";
                    break;
                case NorbeViaExe.Nm:
                    fileName = "c8051-elf-nm.exe";
                    break;
                case NorbeViaExe.Objcopy:
                    fileName = "c8051-elf-objcopy.exe";
                    break;
                case NorbeViaExe.Objdump:
                    fileName = "c8051-elf-objdump.exe";
                    break;
                case NorbeViaExe.Ranlb:
                    fileName = "c8051-elf-ranlib.exe";
                    break;
                case NorbeViaExe.Readelf:
                    fileName = "c8051-elf-readelf.exe";
                    break;
                case NorbeViaExe.Run:
                    fileName = "c8051-elf-run.exe";
                    break;
                case NorbeViaExe.Size:
                    fileName = "c8051-elf-size.exe";
                    break;
                case NorbeViaExe.Strings:
                    fileName = "c8051-elf-strings.exe";
                    break;
                case NorbeViaExe.Strip:
                    fileName = "c8051-elf-strip.exe";
                    break;
                case NorbeViaExe.Stub:
                    binPath = Path.Combine(app.InstallLocation, "bin");
                    fileName = "callelor.exe";
                    break;
            }

            string exePath = (fileName != string.Empty) ? Path.Combine(binPath, fileName) : null;
            return exePath;
        }

        /// <summary>
        /// Runs the converter on the debug file and writes an ELF with the same base name beside
        /// it. Only on exit code 0 is the ref argument replaced with the ELF path. A non-zero exit
        /// yields an error carrying the tool's collected output. Any exception, such as a failure
        /// to start the process, is wrapped in the returned CyErr.
        /// </summary>
        protected CyErr CreateElfFile(ref string debugFile)
        {
            CyErr err = CyErr.Ok;
            try
            {
                string targetPath = String.Empty;

                using (Process omf2elf = new Process())
                {
                    string path = CyExternalExecutables.PSOC3_EXEPATH_OMF2ELF;

                    // Use the OMF file if it is available. This is done because sometimes compilations change just the ELF file, but not the OMF file.
                    string omfPath = Path.Combine(Path.GetDirectoryName(debugFile), Path.GetFileNameWithoutExtension(debugFile));
                    string newOmfPath = Path.ChangeExtension(debugFile, ".omf");
                    newOmfPath = CyPathUtil.MakeSlashesUniform(newOmfPath);
                    string input = File.Exists(newOmfPath) ? newOmfPath : omfPath;

                    targetPath = Path.ChangeExtension(debugFile, ".elf");
                    targetPath = CyPathUtil.MakeSlashesUniform(targetPath);
                    omf2elf.StartInfo.FileName = path;
                    // Both paths are quoted so directories containing spaces reach the tool as
                    // single arguments.
                    omf2elf.StartInfo.Arguments = "\"" + input + "\" " + "\"" + targetPath + "\"";
                    omf2elf.StartInfo.UseShellExecute = false;
                    omf2elf.StartInfo.CreateNoWindow = true;
                    omf2elf.StartInfo.RedirectStandardOutput = true;
                    omf2elf.StartInfo.RedirectStandardError = true;

                    omf2elf.OutputDataReceived += new DataReceivedEventHandler(omf2elf_OutputDataReceived);

                    omf2elf.Start();

                    // Asynchronous line reading can only begin after Start; each line is then
                    // delivered to omf2elf_OutputDataReceived.
                    omf2elf.BeginOutputReadLine();

                    // The parameterless WaitForExit also waits for the redirected asynchronous
                    // output to finish, so m_sb is complete before it is read below.
                    omf2elf.WaitForExit();

                    omf2elf.OutputDataReceived -= new DataReceivedEventHandler(omf2elf_OutputDataReceived);

                    if (omf2elf.ExitCode == 0)
                        debugFile = targetPath;
                    else
                    {
                        err = new CyErr(m_sb.ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                err = new CyErr(ex);
            }

            return err;
        }

        private void omf2elf_OutputDataReceived(object sender, DataReceivedEventArgs e)
        {
            // At end of stream e.Data is null, and appending a null string adds nothing.
            m_sb.Append(e.Data);
        }

        /// <summary>
        /// Renumbers stack locations to match the other architecture compilers' convention. Each
        /// entry that parses as an integer greater than 11 is reduced by one, e.g. "14" becomes
        /// "13". "11", smaller numbers and non-numeric names pass through unchanged. On error the
        /// base receives an empty list.
        /// </summary>
        protected override void VarUpdateCallback<Ttag>(CyErr err, CyCallbackAssoc<CyReturnedVariableList, Ttag> client, CyReturnedVariableList data)
        {
            var variableList = new string[0];
            if (err.IsOk)
            {
                // Offset the stack location by 1 to match other architecture compilers. All other compilers have the location where the NEXT stack indexed value is.
                variableList = new string[data.Variables.Length];

                for (int i = 0; i < data.Variables.Length; i++)
                {
                    int register;
                    variableList[i] = (CyBasic.ParseIntegerStrict(data.Variables[i], out register) && register > 11) ? (register - 1).ToString() : data.Variables[i];
                }
            }
            base.VarUpdateCallback(err, client, new CyReturnedVariableList(variableList));
        }

        /// <summary>
        /// The check uses the end of the whole request, e.g. address 0xfff0 with size 0x20 ends at
        /// 0x10010 and so goes entirely through ReadMemoryX, including the part below 64 KB.
        /// </summary>
        public override CyErr ReadMemory<Ttag>(CyCommandComplete<CyReturnedMemory, Ttag> cb, Ttag tag, CyAddressSpace space, ulong address, ulong size)
        {
            // Special case for XDATA when the size exceeds the limit we can write to.
            if ((space == CyPSoC3Hardware.MEM_XDATA) && (address + size > KEIL_GDB_XDATA_SIZE))
            {
                return ReadMemoryX(cb, tag, address, size);
            }
            else
            {
                return base.ReadMemory<Ttag>(cb, tag, space, address, size);
            }
        }

        /// <summary>
        /// Same end-of-range test as ReadMemory, using the data length as the size.
        /// </summary>
        public override CyErr WriteMemory<Ttag>(CyCommandComplete<CyReturnedMemory, Ttag> cb, Ttag tag, CyAddressSpace space, ulong address, byte[] data)
        {
            // Special case for XDATA when the size exceeds the limit we can write to.
            if ((space == CyPSoC3Hardware.MEM_XDATA) && ((address + (uint)(data.Length)) > KEIL_GDB_XDATA_SIZE))
            {
                return WriteMemoryX(cb, tag, address, data);
            }
            else
            {
                return base.WriteMemory<Ttag>(cb, tag, space, address, data);
            }
        }

        /// <summary>
        /// Rebuilds the disassembly with every address moved by minus the code-space offset plus
        /// the lowest source-line address. Assembly, source and symbol items are each recreated at
        /// the new address.
        /// </summary>
        protected override CyDisassembly LoadObjDump(string targetPath, CyDictionary<string, CyPair<ulong, int>[]> source, out GarbeRiaEncoding endian)
        {
            CyDisassembly dis = base.LoadObjDump(targetPath, source, out endian);

            CyDisassembly newObjDump = new CyDisassembly();
            // Matches "ff" followed by four more characters from the class, e.g. "ff1234" in an
            // operand, which is rewritten below as "001234".
            var fSection = new Regex("ff(?<addr>([0-9|a-f]){4})");

            var adjustValue = DeviceHardware.CodeSpace.First.DebuggerAddress + DeviceHardware.CodeSpace.Second.Start;
            ulong minSourceAddress = UInt64.MaxValue;
            foreach (CyPair<ulong, int>[] value in source.Values)
            {
                foreach (CyPair<ulong, int> pair in value)
                {
                    // Finds the smallest address among all source-line pairs of every file; that
                    // lowest line address becomes the base of the rebased disassembly.
                    minSourceAddress = Math.Min(minSourceAddress, pair.First);
                }
            }

            CyDisassemblyData newItem = null;
            foreach (var item in dis.AllData)
            {
                var newAddr = item.Address - adjustValue + minSourceAddress;

                if (item is CyDisassemblyAssembly)
                {
                    var data = item as CyDisassemblyAssembly;
                    var tmp = data.Instr;
                    var match = fSection.Match(tmp);
                    if (match.Success)
                    {
                        // string.Replace changes every occurrence of the matched text in the
                        // instruction, not only the first.
                        tmp = tmp.Replace("ff" + match.Groups["addr"], "00" + match.Groups["addr"]);
                    }

                    newItem = new CyDisassemblyAssembly(newAddr, data.Bytes, tmp);
                }
                else if (item is CyDisassemblySource)
                {
                    newItem = new CyDisassemblySource(newAddr, ((CyDisassemblySource)item).Line);
                }
                else if (item is CyDisassemblySymbol)
                {
                    newItem = new CyDisassemblySymbol(newAddr, ((CyDisassemblySymbol)item).Name);
                }
                newObjDump.AddDisassemblyData(newItem);
            }
            return newObjDump;
        }

        /// <summary>
        /// Subtracts the code-space offset from every source-line address in place by mutating each
        /// pair. Symbols and sections are returned as the base produced them.
        /// </summary>
        protected override bool LoadReadElf(string targetPath, out CyDebugSymbolData[] symbols, out CyDictionary<string, CyPair<ulong, int>[]> source, out CyDictionary<string, CyPair<ulong, ulong>> sections)
        {
            bool rv = base.LoadReadElf(targetPath, out symbols, out source, out sections);

            var adjustValue = DeviceHardware.CodeSpace.First.DebuggerAddress + DeviceHardware.CodeSpace.Second.Start;

            foreach (CyPair<ulong, int>[] value in source.Values)
            {
                foreach (CyPair<ulong, int> pair in value)
                {
                    pair.First = pair.First - adjustValue;
                }
            }


            return rv;
        }

        /// <summary>
        /// Decides where a step needs a temporary breakpoint when execution stopped inside program
        /// data. If the line's first instruction is "ret", the breakpoint goes to parentAddr.
        /// Otherwise the line is scanned for a jump that targets either the stop address or the
        /// line's first address. If neither case applies, bpt stays null. The result is always Ok.
        /// </summary>
        protected override CyErr CheckStepBreakpointNeeded(CyProgramCode programData, ulong parentAddr, CyReturnedBreakPoint stopLoc, out CyAddressBreakpoint bpt)
        {
            var rv = CyErr.Ok; bpt = null;

            // Only examine the point we stopped if it is any part of our program data.
            if (programData.ContainsAddress(stopLoc.Address))
            {
                // We stopped in user code. We can see whether the next sequential op is a 'ret'.
                CyDisassemblyAssembly[] asm;
                programData.GetAssembly(stopLoc.FileName, stopLoc.LineNumber, stopLoc.Address, out asm);
                if (asm[0].Instr == "ret")
                {
                    bpt = new CyAddressBreakpoint(parentAddr, true);
                }
                else
                {
                    var retAddr = UInt64.MaxValue;

                    // We can also check to see whether we jump out of this line. This can happen with small if-then statements.
                    foreach (var inst in asm)
                    {
                        var split = inst.Instr.Contains("jmp");
                        if (split)
                        {
                            // Sometimes conditional statements generate a 'jmp' with the next op in the line.
                            if (inst.Instr.EndsWith(stopLoc.Address.ToString("x")))
                            {
                                retAddr = stopLoc.Address;
                                break;
                            }
                            // Sometimes the jump happens to another line, but we should step into it.
                            if (inst.Instr.EndsWith(asm[0].Address.ToString("x")))
                            {
                                retAddr = asm[0].Address;
                                break;
                            }
                        }
                    }

                    if (retAddr != UInt64.MaxValue)
                    {
                        bpt = new CyAddressBreakpoint(retAddr, true);
                    }
                }
            }

            return rv;
        }

        #region PSoC 3 specific code.
        /// <summary>
        /// On an instruction-set simulator target, a zero-filled buffer of the requested size is
        /// returned through the callback before this method returns. On hardware, a pipe read
        /// command is queued and the callback runs when its reply arrives. The return value is Ok
        /// in both cases, so errors arrive only through the callback.
        /// </summary>
        private CyErr ReadMemoryX<Ttag>(CyCommandComplete<CyReturnedMemory, Ttag> cb, Ttag tag, ulong hardwareAddress, ulong size)
        {
            var space = CyPSoC3Hardware.MEM_XDATA;
            if (m_device is CyIssTarget)
            {
                // Start with an initialized zero chunk of memory of the characterized size.
                byte[] data = new byte[size];
                Array.Clear(data, 0, data.Length);
                cb(new CyCompletedCommandStatus<CyReturnedMemory, Ttag>(tag, CyErr.Ok, new CyReturnedMemory(space, hardwareAddress, data)));
            }
            else
            {
                ReturnedDataReply<CyReturnedMemory, object> cbassoc =
                    (err, l, data) =>
                    {
                        cb(new CyCompletedCommandStatus<CyReturnedMemory, Ttag>(tag, err, data));
                    };
                var cmd = new CyPipeReadMemoryCmd<object>(hardwareAddress, size, cbassoc, null);
                m_interface.MonitorCommand(cmd);
            }
            return CyErr.Ok;
        }

        /// <summary>
        /// On a simulator target, the given data is echoed back as if written, without a device
        /// write. On hardware, a pipe write command is queued, and its result reaches the caller
        /// only through the callback.
        /// </summary>
        private CyErr WriteMemoryX<Ttag>(CyCommandComplete<CyReturnedMemory, Ttag> cb, Ttag tag, ulong hardwareAddress, byte[] data)
        {
            var space = CyPSoC3Hardware.MEM_XDATA;
            if (m_device is CyIssTarget)
            {
                cb(new CyCompletedCommandStatus<CyReturnedMemory, Ttag>(tag, CyErr.Ok, new CyReturnedMemory(space, hardwareAddress, data)));
            }
            else
            {
                ReturnedDataReply<CyReturnedMemory, object> cbassoc =
                    (err, l, retMem) =>
                    {
                        cb(new CyCompletedCommandStatus<CyReturnedMemory, Ttag>(tag, err, retMem));
                    };
                var cmd = new CyPipeWriteMemoryCmd<object>(hardwareAddress, data, cbassoc, null);
                m_interface.MonitorCommand(cmd);
            }
            return CyErr.Ok;
        }
        #endregion
        #region GDB hardware access functions
        /// <summary>
        /// Removes every register named "cpuclk_div" before the list is handed to the generic
        /// result callback. When err is not Ok, the data is forwarded unfiltered.
        /// </summary>
        protected override void ReturnedRegistersCallback<Ttag>(CyErr err, CyCallbackAssoc<CyReturnedRegisters, Ttag> client, CyReturnedRegisters data)
        {
            if (err.IsOk)
            {
                // We do not want to pass the "cpuclk_div" register back out since that is only an internal PSoC error regsiter.
                CyVector<CyPair<CyRegister, uint>> registers = new CyVector<CyPair<CyRegister, uint>>();
                foreach (var reg in data.Registers)
                {
                    if (reg.First.Name != "cpuclk_div")
                    {
                        registers.Add(reg);
                    }
                }
                data = new CyReturnedRegisters(registers.ToArray());
            }
            base.ReturnedDataResultCallback<CyReturnedRegisters, Ttag>(err, client, data);
        }

        /// <summary>
        /// On success, the register name sent with the assignment is looked up in
        /// m_hardware.GeneralRegisters. The index of the first match is returned as a one-element
        /// list, e.g. "2" for the third register. An unknown name becomes an error status, and a
        /// GDB error is forwarded unchanged.
        /// </summary>
        private void RegisterAssignmentCallback<Ttag>(CyErr err, CyPair<string, CyCallbackAssoc<CyReturnedVariableList, Ttag>> client, CyReturnedData data)
        {
            var assoc = client.Second;
            CyCompletedCommandStatus<CyReturnedVariableList, Ttag> status = null;

            if (err.IsOk)
            {
                for (int i = 0; i < m_hardware.GeneralRegisters.Length; ++i)
                {
                    if (m_hardware.GeneralRegisters[i].Name == client.First)
                    {
                        var varData = new CyReturnedVariableList(new[] { i.ToString() });
                        status = new CyCompletedCommandStatus<CyReturnedVariableList, Ttag>(assoc.ClientData, err, varData);
                        break;
                    }
                }

                if (status == null)
                {
                    const string message = "Register name does not match any known register.";
                    var errSet = new CyErr(message);
                    status = new CyCompletedCommandStatus<CyReturnedVariableList, Ttag>(assoc.ClientData, errSet);
                }
            }
            else
            {
                status = new CyCompletedCommandStatus<CyReturnedVariableList, Ttag>(assoc.ClientData, err);
            }

            assoc.Callback(status);
        }
        #endregion

        #region Global Interrupts
        public override CyErr AreGlobalInterruptsEnabled<T>(CyCommandComplete<bool, T> cb, T tag)
        {
            var state = new CyCallbackAssoc<bool, T>(cb, tag);
            // Reads one byte at IE straight through ReadMemoryX, skipping the XDATA size test in
            // ReadMemory.
            var retval = ReadMemoryX<CyCallbackAssoc<bool, T>>(AreInterruptsEnabledCallback, state, IE, 1);
            return retval;
        }

        public override CyErr ToggleGlobalInterruptEnable<T>(bool enable, CyCommandComplete<T> cb, T tag)
        {
            var enableStatus = new CyPair<bool, CyCallbackAssoc<T>>(enable, new CyCallbackAssoc<T>(cb, tag));
            // Only the current INTC_CSR_EN byte is read here; InterruptMemoryReadCallback performs
            // the writes once the read completes.
            var retVal = ReadMemoryX(InterruptMemoryReadCallback, enableStatus, INTC_CSR_EN, 1);
            return retVal;
        }

        private static void AreInterruptsEnabledCallback<T>(CyCompletedCommandStatus<CyReturnedMemory, CyCallbackAssoc<bool, T>> status)
        {
            // Handle the normal case. For now, global interupts are always in the '0' bank.
            if (status.Tag.Callback != null)
            {
                // Any non-zero byte counts as enabled; a failed read reports false alongside the
                // error.
                bool retVal = status.Error.IsOk ? status.Data.Data[0] > 0x00 : false;
                status.Tag.Callback(new CyCompletedCommandStatus<bool, T>(status.Tag.ClientData, status.Error, retVal));
            }
        }

        /// <summary>
        /// Enabling writes 0x80 to IE, then clears bit 1 of the byte read, e.g. 0x03 becomes 0x01.
        /// Disabling sets bit 1, e.g. 0x01 becomes 0x03, then writes 0x00 to IE. In each branch the
        /// first write uses the empty callback cb. Only the second write completes through
        /// InterruptMemoryWriteCallback, so the caller hears once, after that write.
        /// </summary>
        private void InterruptMemoryReadCallback<T>(CyCompletedCommandStatus<CyReturnedMemory, CyPair<bool, CyCallbackAssoc<T>>> status)
        {
            CyErr err = status.Error;
            if (err.IsOk)
            {
                // For now the PSoC3 interrupt enable bit is always just a single enable bit.
                byte[] data = { 2 };
                CyCommandComplete<CyReturnedMemory, CyPair<bool, CyCallbackAssoc<T>>> cb = s => { };
                if (status.Tag.First)
                {
                    // For PSoC3, we need to enable the EA bit of the IE register.
                    err = WriteMemoryX(cb, status.Tag, IE, new byte[] { 0x80 });

                    if (err.IsOk)
                    {
                        // We are just toggling the enable bit.
                        byte[] newData = { (byte)(status.Data.Data[0] & ~data[0]) };
                        err = WriteMemoryX(InterruptMemoryWriteCallback, status.Tag, INTC_CSR_EN, newData);
                    }
                }
                else
                {
                    // We are just toggling the enable bit.
                    byte[] newData = { (byte)(status.Data.Data[0] | data[0]) };
                    err = WriteMemoryX(cb, status.Tag, INTC_CSR_EN, newData);

                    if (err.IsOk)
                    {
                        // For PSoC3, we need to disable the EA bit of the IE register.
                        err = WriteMemoryX(InterruptMemoryWriteCallback, status.Tag, IE, new byte[] {0x00});
                    }
                }
            }

            // Reports to the caller here only when the read or a write request failed. Successful
            // paths are completed by InterruptMemoryWriteCallback instead.
            if (err.IsNotOk && (status.Tag.Second.Callback != null))
            {
                status.Tag.Second.Callback(new CyCompletedCommandStatus<T>(status.Tag.Second.ClientData, err));
            }
        }

        /// <summary>
        /// Forwards the final write's error status to the client of ToggleGlobalInterruptEnable;
        /// nothing is sent if that client gave no callback.
        /// </summary>
        private void InterruptMemoryWriteCallback<T>(CyCompletedCommandStatus<CyReturnedMemory, CyPair<bool, CyCallbackAssoc<T>>> status)
        {
            if (status.Tag.Second.Callback != null)
            {
                status.Tag.Second.Callback(new CyCompletedCommandStatus<T>(status.Tag.Second.ClientData, status.Error));
            }
        }
        #endregion
    }
}
