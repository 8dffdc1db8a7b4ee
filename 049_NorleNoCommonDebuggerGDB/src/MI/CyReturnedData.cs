using System;
using NorleNo.Common.Base;
using NorleNo.Common.Debugger.Extensions.Debugger;

namespace NorleNo.Common.Debugger.GDB
{
    /// <summary>Why the target stopped, from the reason of GDB's *stopped record.</summary>
    public enum CyBreakReason
    {
        Unknown,
        Breakpoint,
        Watchpoint,
        WatchpointOutOfScope,
        LocationReached,
        Signal,
        SteppingEndRange,
        FunctionReturn,
        ProgramExited,
    }

    /// <summary>A line sent to GDB (Response false) or read from it (Response true).</summary>
    public class CyLogChangedEventArgs : EventArgs
    {
        public CyLogChangedEventArgs(string data, bool response)
        {
            Data = data;
            Response = response;
        }

        public string Data { get; private set; }
        public bool Response { get; private set; }
    }

    /// <summary>A value GDB gave back: the text of an expression's value, or a command's output.</summary>
    public class CyReturnedData
    {
        public CyReturnedData() : this(string.Empty) { }

        public CyReturnedData(string value)
        {
            Value = value;
        }

        public string Value { get; private set; }
    }

    /// <summary>A place in the program: where the target stopped, or where a breakpoint is.</summary>
    public class CyReturnedBreakPoint : CyReturnedData
    {
        public CyReturnedBreakPoint(string fileName, int lineNumber, ulong address, string function, object tag)
        {
            FileName = fileName;
            LineNumber = lineNumber;
            Address = address;
            Function = function;
            Tag = tag;
            Enabled = true;
        }

        /// <summary>A place that could not be read from GDB's record (a new one each time: its Reason is set).</summary>
        public static CyReturnedBreakPoint DATA_ERROR
        {
            get { return new CyReturnedBreakPoint(string.Empty, -1, ulong.MaxValue, string.Empty, null); }
        }

        public string FileName { get; private set; }
        public int LineNumber { get; private set; }
        public ulong Address { get; private set; }
        public string Function { get; private set; }
        /// <summary>The breakpoint's number (int) where GDB gave one.</summary>
        public object Tag { get; set; }
        public bool Enabled { get; set; }
        public CyBreakReason Reason { get; set; }
    }

    /// <summary>The breakpoints GDB holds (-break-list).</summary>
    public class CyReturnedBreakpointInfo : CyReturnedData
    {
        public CyReturnedBreakpointInfo(CyReturnedBreakPoint[] breakpoints)
        {
            Breakpoints = breakpoints;
        }

        public CyReturnedBreakPoint[] Breakpoints { get; private set; }
    }

    /// <summary>Bytes of target memory at an address.</summary>
    public class CyReturnedMemory : CyReturnedData
    {
        public CyReturnedMemory(ulong address, byte[] data) : this(null, address, data) { }

        public CyReturnedMemory(CyAddressSpace space, ulong address, byte[] data)
        {
            Space = space;
            Address = address;
            Data = data;
        }

        public CyAddressSpace Space { get; private set; }
        public ulong Address { get; private set; }
        public byte[] Data { get; private set; }
    }

    /// <summary>The frames of the stack, innermost first, with each frame's arguments ("name=value").</summary>
    public class CyReturnedCallStack : CyReturnedData
    {
        public CyReturnedCallStack(CyReturnedBreakPoint[] frames, string[][] arguments)
        {
            Frames = frames;
            Arguments = arguments;
        }

        public CyReturnedBreakPoint[] Frames { get; private set; }
        public string[][] Arguments { get; private set; }
    }

    /// <summary>Names: of variables, or of changed variable objects and registers.</summary>
    public class CyReturnedVariableList : CyReturnedData
    {
        public CyReturnedVariableList(string[] variables)
        {
            Variables = variables;
        }

        public string[] Variables { get; private set; }
    }

    /// <summary>A variable object GDB made (-var-create), with the expression's size and address.</summary>
    public class CyReturnedVariableType : CyReturnedData
    {
        public CyReturnedVariableType(string name, string type, int numChildren, string value, ulong size, ulong address)
            : base(value)
        {
            Name = name;
            Type = type;
            NumChildren = numChildren;
            Size = size;
            Address = address;
        }

        public string Name { get; private set; }
        public string Type { get; private set; }
        public int NumChildren { get; private set; }
        public ulong Size { get; private set; }
        public ulong Address { get; private set; }
    }

    /// <summary>A variable object's value, whether it can be edited, its children, size and address.</summary>
    public class CyReturnedValueType : CyReturnedData
    {
        public CyReturnedValueType(string value, bool editable, CyReturnedVariableType[] children, ulong size, ulong address)
            : base(value)
        {
            Editable = editable;
            Children = children;
            Size = size;
            Address = address;
        }

        public bool Editable { get; private set; }
        public CyReturnedVariableType[] Children { get; private set; }
        public ulong Size { get; private set; }
        public ulong Address { get; private set; }
    }

    /// <summary>Where execution is: the program counter.</summary>
    public class CyReturnedExecLocation : CyReturnedData
    {
        public CyReturnedExecLocation(ulong address)
        {
            Address = address;
        }

        public ulong Address { get; private set; }
    }

    /// <summary>Disassembled instructions: address, function, offset and text, with source lines where asked.</summary>
    public class CyReturnedDisassembly : CyReturnedData
    {
        public class Instruction
        {
            public ulong Address;
            public string Function;
            public int Offset;
            public string Text;
            public string FileName;
            public int LineNumber;
        }

        public CyReturnedDisassembly(Instruction[] instructions)
        {
            Instructions = instructions;
        }

        public Instruction[] Instructions { get; private set; }
    }

    /// <summary>The target's registers and their values.</summary>
    public class CyReturnedRegisters : CyReturnedData
    {
        public CyReturnedRegisters(CyPair<CyRegister, uint>[] registers)
        {
            Registers = registers;
        }

        public CyPair<CyRegister, uint>[] Registers { get; private set; }
    }
}
