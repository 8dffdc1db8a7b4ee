/*
 * Defines the automation command object and the event arguments that carry it to handlers. Value
 * holds the input for set commands and the result for get commands.
 */
using System;
using System.Diagnostics;

namespace CapSense_P4_v3_0.Tuner
{
    [DebuggerDisplay("Id={Id} Value={Value}")]
    public class CyAutoCmd
    {
        public CyEAutoCmdId Id { get; private set; }
        public string[] Args { get; private set; }
        public string Value { get; set; }

        public CyAutoCmd(CyEAutoCmdId cmdId, params string[] args)
        {
            Id = cmdId;
            Args = args;
        }
    }

    public class CyAutoCmdEventArgs : EventArgs
    {
        public CyAutoCmd Cmd { get; private set; }
        public NorleNo.CyAutomation.CyAutoErr Status { get; set; }
        public bool Received { get; set; }
        public bool Complete { get; set; }

        /// <summary>
        /// A handler must set Received to claim the command and Complete when it has finished.
        /// Status starts as Ok, so a handler that reports no error counts as success.
        /// </summary>
        public CyAutoCmdEventArgs(CyAutoCmd cmd)
        {
            Cmd = cmd;
            Status = NorleNo.CyAutomation.CyAutoErr.Ok;
            Received = false;
            Complete = false;
        }
    }
}
