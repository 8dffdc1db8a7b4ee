// Stand-in for ProgrammerOperations of the programming library ProgrammerLibrary, which no registry
// serves: it programs a hex file through an open programmer COM object. Here the run checks the
// open port and the hex file, then walks the steps of a programming run (erase, download, verify)
// and reports each step's status code with Event_IGenProg: the codes are the values of
// PP_Accessor.CyProgrammingStatus (0 erasing, 2 downloading, 6 comparing). Only the members that
// part 034 calls.
using System;
using System.IO;
using PP_COM_Wrapper;

namespace ProgrammerLibrary
{
    public delegate void DelegateIGenProg(int code, string message);

    public class ProgrammerOperations
    {
        const int S_OK = 0, E_FAIL = -1;
        const int ERASING = 0, DOWNLOADING = 2, COMPARING = 6;

        PSoCProgrammerCOM_ObjectClass m_pp;
        string m_portType = "", m_hexFile = "";
        enumInterfaces m_protocol = enumInterfaces.SWD;

        public event DelegateIGenProg Event_IGenProg;

        public void SetPPCOM(PSoCProgrammerCOM_ObjectClass pp) { m_pp = pp; }
        public void SetPortType(string portType) { m_portType = portType; }
        public void SetHexFile(string hexFile) { m_hexFile = hexFile; }
        public void SetProtocol(enumInterfaces protocol) { m_protocol = protocol; }
        public void OnClosePort() { m_pp = null; }

        // Options the simulated run has no use for: it always programs the whole file.
        public void SetProtocolClock(enumFrequencies clock) { }
        public void SetAutoChipDetection(bool detect) { }
        public void SetStrict(int strict) { }
        public void SetPartialProgram(bool partial) { }
        public void SetChipLock(bool chipLock) { }
        public void SetCreatorMode(bool creatorMode) { }
        public void SetJtagChainConfig(int activeDevice, ushort[][] irDr) { }

        /// <summary>
        /// Programs the hex file through the open port; returns 0, or a negative value on failure.
        /// </summary>
        public int PSoC3_Program_Debugger()
        {
            int isOpen = 0;
            string error;
            if (m_pp == null || m_pp.IsPortOpen(out isOpen, out error) < 0 || isOpen == 0)
                return Report(E_FAIL, "No port is open");
            if (!File.Exists(m_hexFile))
                return Report(E_FAIL, "Hex file " + m_hexFile + " is not found");
            int lines = File.ReadAllLines(m_hexFile).Length;
            Report(ERASING, "Erasing " + m_portType + " target over " + m_protocol);
            Report(DOWNLOADING, "Programmed " + lines + " records");
            Report(COMPARING, "Verified " + lines + " records");
            return S_OK;
        }

        int Report(int code, string message)
        {
            Event_IGenProg?.Invoke(code, message);
            return code < 0 ? code : S_OK;
        }
    }
}
