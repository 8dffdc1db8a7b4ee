// Written from its caller (057's PSoC 3 backend): the stub's memory commands that GDB passes on as
// "monitor" commands, for addresses GDB itself can't reach (XDATA above 64 KB on PSoC 3).
using System.Text.RegularExpressions;
using NorleNo.Common.Base;

namespace NorleNo.Common.Debugger.GDB.Stub.PipeInterface
{
    /// <summary>A pipe command that answers its client with the memory read or written.</summary>
    public abstract class CyPipeMemoryCmd<Ttag> : CyPipeCmd
    {
        private readonly ReturnedDataReply<CyReturnedMemory, Ttag> m_cb;
        private readonly Ttag m_client;

        protected CyPipeMemoryCmd(ulong address, ReturnedDataReply<CyReturnedMemory, Ttag> cb, Ttag client)
        {
            Address = address;
            m_cb = cb;
            m_client = client;
        }

        public ulong Address { get; private set; }

        protected void Reply(CyErr err, byte[] data)
        {
            if (m_cb != null)
            {
                m_cb(err, m_client, data == null ? null : new CyReturnedMemory(Address, data));
            }
        }

        public override void ReportError(CyErr err)
        {
            Reply(err, null);
        }
    }

    /// <summary>"rdmem ADDR SIZE": the stub answers the bytes in hex.</summary>
    public class CyPipeReadMemoryCmd<Ttag> : CyPipeMemoryCmd<Ttag>
    {
        private readonly ulong m_size;

        public CyPipeReadMemoryCmd(ulong address, ulong size, ReturnedDataReply<CyReturnedMemory, Ttag> cb, Ttag client)
            : base(address, cb, client)
        {
            m_size = size;
        }

        public override string CommandText
        {
            get { return string.Format("rdmem 0x{0:x} {1}", Address, m_size); }
        }

        public override CyErr ParseOutput(string output)
        {
            byte[] data;
            CyDebugUtil.FromHex(System.Text.Encoding.ASCII.GetBytes(Regex.Replace(output, @"\s", string.Empty)), out data);
            CyErr err = (ulong)data.Length == m_size ? CyErr.Ok : new CyErr("Unable to read memory at 0x{0:x}: {1}", Address, output.Trim());
            Reply(err, err.IsOk ? data : null);
            return err;
        }
    }

    /// <summary>"wrmem ADDR HEX": the stub writes the bytes and answers "OK".</summary>
    public class CyPipeWriteMemoryCmd<Ttag> : CyPipeMemoryCmd<Ttag>
    {
        private readonly byte[] m_data;

        public CyPipeWriteMemoryCmd(ulong address, byte[] data, ReturnedDataReply<CyReturnedMemory, Ttag> cb, Ttag client)
            : base(address, cb, client)
        {
            m_data = data;
        }

        public override string CommandText
        {
            get { return string.Format("wrmem 0x{0:x} {1}", Address, System.BitConverter.ToString(m_data).Replace("-", string.Empty)); }
        }

        public override CyErr ParseOutput(string output)
        {
            CyErr err = output.Trim() == "OK" ? CyErr.Ok : new CyErr("Unable to write memory at 0x{0:x}: {1}", Address, output.Trim());
            Reply(err, err.IsOk ? m_data : null);
            return err;
        }
    }
}
