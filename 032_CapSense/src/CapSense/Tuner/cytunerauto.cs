using System;
using System.Windows.Forms;
using NorleNo.CyAutomation;

namespace CapSense.Tuner
{
    /// <summary>
    /// Handles execution of GDE commands sent by the GDE Main Window / App.
    /// </summary>
    public class CyTunerAuto
    {
        /// <summary>
        /// Separates components inside a (Get|Set)Value cmdName parameter.
        /// </summary>
        private const char CMD_SEPARATOR = ':';

        /// <summary>
        /// Prefix for "GetValue" GDE API calls
        /// </summary>
        private const string GET_CMD_PREFIX = "GET";

        /// <summary>
        /// Prefix for "SetValue" GDE API calls
        /// </summary>
        private const string SET_CMD_PREFIX = "SET";

        /// <summary>
        /// Store a pointer to GDE Framework object to access Main Form.
        /// </summary>
        private readonly CyTunerFramework m_fwk;

        /// <summary>
        /// Initializes a new instance of the CyTunerAuto class.
        /// </summary>
        /// <param name="fwk">Reference to GDE framework</param>
        public CyTunerAuto(CyTunerFramework fwk)
        {
            m_fwk = fwk;
        }

        public Communication.CyECommError CommunicationError { get; set; }

        #region SetValue

        /// <summary>
        /// Calls one of the "set" methods below with a value in textual form.
        /// </summary>
        /// <param name="cmdLine">Colon-delimited automation command.</param>
        /// <param name="value">Value to send.</param>
        /// <returns>Success/Fail/Not Applicable</returns>
        public CyAutoErr SetValue(string cmdLine, string value)
        {
            // An unknown name parses to CyEAutoCmdId.None and is still sent; handlers decide how
            // to answer.
            CyAutoCmd cmd = ParseCmd(cmdLine, SET_CMD_PREFIX);
            return SetValue(cmd, value);
        }

        /// <summary>
        /// Sends a value to the GDE Application via the Automation API.
        /// </summary>
        /// <param name="cmdId">The identifier of this command.</param>
        /// <param name="value">The value to set (string format).</param>
        /// <param name="args">Optional parameters (separated by colon)</param>
        /// <returns>Success/Fail/Not Applicable</returns>
        public CyAutoErr SetValue(CyEAutoCmdId cmdId, string value = "", params string[] args)
        {
            CyAutoCmd cmd = new CyAutoCmd(cmdId, args);

            return SetValue(cmd, value);
        }

        private CyAutoErr SetValue(CyAutoCmd cmd, string value)
        {
            // The value is placed on the command before sending, because handlers read it from
            // cmd.Value.
            cmd.Value = value;
            CyAutoErr err = SendCmd(cmd);

            LogError(err);

            return err;
        }

        #endregion

        #region GetValue

        /// <summary>
        /// Calls one of the "Get" methods below with a value returned in textual form.
        /// </summary>
        /// <param name="cmdLine">Colon-delimited automation command.</param>
        /// <param name="value">Value to send.</param>
        /// <returns>Success/Fail/Not Applicable</returns>
        public CyAutoErr GetValue(string cmdLine, out string value)
        {
            CyAutoCmd cmd = ParseCmd(cmdLine, GET_CMD_PREFIX);
            return GetValue(cmd, out value);
        }

        /// <summary>
        /// Retrieves a value from the GDE Application via the Automation API.
        /// </summary>
        /// <param name="cmdId">The identifier of this command.</param>
        /// <param name="value">The value retrieved (string format).</param>
        /// <param name="args">optional arguments associated with the command.</param>
        /// <returns>Success/Fail/Not Applicable</returns>
        public CyAutoErr GetValue(CyEAutoCmdId cmdId, out string value, params string[] args)
        {
            CyAutoCmd cmd = new CyAutoCmd(cmdId, args);
            return GetValue(cmd, out value);
        }

        private CyAutoErr GetValue(CyAutoCmd cmd, out string value)
        {
            CyAutoErr err = SendCmd(cmd);
            // Read after SendCmd returns, because handlers write the answer into cmd.Value. With
            // no handler this is null, since the command was created here without a value.
            value = cmd.Value;

            LogError(err);

            return err;
        }

        #endregion

        #region Misc Support

        /// <summary>
        /// Closes the GDE application
        /// </summary>
        /// <returns>Success/Fail/Not Applicable</returns>
        public CyAutoErr Close()
        {
            // Sent as a set command with an empty value and no arguments.
            return SetValue(CyEAutoCmdId.Close);
        }
        #endregion
        #region Helpers

        /// <summary>
        /// Breaks off optional prefixes and extracts arguments from a string
        /// </summary>
        /// <param name="cmdLine">command string</param>
        /// <param name="optionalPrefix">prefix string (or "")</param>
        /// <returns>New command structure</returns>
        private CyAutoCmd ParseCmd(string cmdLine, string optionalPrefix)
        {
            // Every colon splits: "Name:a:b" gives name "Name" and args {"a","b"}, so an argument
            // cannot itself contain a colon. "" gives name "" and no args.
            string[] parts = cmdLine.Split(CMD_SEPARATOR);
            string cmdName = parts[0];
            CyEAutoCmdId id = GetCmdId(cmdName, optionalPrefix);

            // Split always returns at least one element, so this length is never negative.
            string[] args = new string[parts.Length - 1];
            Array.Copy(parts, 1, args, 0, parts.Length - 1);

            CyAutoCmd cmd = new CyAutoCmd(id, args);

            return cmd;
        }

        /// <summary>
        /// Computes the ID for a string using an optional prefix.
        /// </summary>
        /// <remarks>
        /// Strategy is to first look for a prefixed version of the command. If this
        /// fails, then look for a non-prefixed version. Case-insensitive.
        /// </remarks>
        /// <param name="cmdName">Text of command</param>
        /// <param name="prefix">Optional prefix (or "")</param>
        /// <returns>Id of Command or None</returns>
        private static CyEAutoCmdId GetCmdId(string cmdName, string prefix)
        {
            // Look for prefix version first
            CyEAutoCmdId id = GetCmdId(prefix + cmdName);

            // A prefixed match wins. With prefix "GET", "value" is first tried as "GETvalue".
            if (id != CyEAutoCmdId.None)
            {
                return id;
            }

            // Then look for non-prefixed version
            return GetCmdId(cmdName);
        }

        /// <summary>
        /// Converts a command name (without prefix) to a Command ID.
        /// </summary>
        /// <param name="cmdName">Name of command without prefix</param>
        /// <returns>Id of command</returns>
        private static CyEAutoCmdId GetCmdId(string cmdName)
        {
            // Linear scan over every enum value on each lookup. Names compare case-insensitively
            // with invariant culture.
            foreach (CyEAutoCmdId id in Enum.GetValues(typeof(CyEAutoCmdId)))
            {
                // check for a case-insensitive match.
                if (String.Equals(id.ToString(), cmdName, StringComparison.InvariantCultureIgnoreCase))
                {
                    return id;
                }
            }

            return CyEAutoCmdId.None;
        }

        /// <summary>
        /// Invokes the CmdSent event to allow automation clients to act on command.
        /// </summary>
        /// <param name="cmd">Command to send</param>
        /// <returns>The response for the command</returns>
        private CyAutoErr SendCmd(CyAutoCmd cmd)
        {
            CyAutoCmdEventArgs eArgs = new CyAutoCmdEventArgs(cmd);
            // Set before the event is raised and never cleared here.
            m_fwk.IsAutomationMode = true;
            m_fwk.OnAutoCmdSent(eArgs);

            // Received stays false if no clients were registered to handle the command.
            if (eArgs.Received)
            {
                Console.WriteLine("Waiting for command to complete");
                // Blocks the calling thread, polling every 100 ms with no timeout. A handler that
                // sets Received must also set Complete, or this loop never ends.
                while (!eArgs.Complete)
                {
                    // Some commands (save) might take some time to process
                    System.Threading.Thread.Sleep(100);
                    Console.WriteLine("Waiting..... ");
                }

                Console.WriteLine("Waiting for command to complete: Complete");
                return eArgs.Status;
            }

            // Returned when no handler set Received.
            return new CyAutoErr("No automation clients registered for the given command");
        }

        /// <summary>
        /// Logs to console errors if err is not OK
        /// </summary>
        /// <param name="err">Error Code and message</param>
        private static void LogError(CyAutoErr err)
        {
            if (err.IsNotOk)
            {
                Console.WriteLine(err.Message);
            }
        }

        #endregion
    }

    /// <summary>
    /// One automation request. Handlers read Id, Args and Value, and write any answer back into
    /// Value.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Id={Id} Value={Value}")]
    public class CyAutoCmd
    {
        public CyEAutoCmdId Id { get; private set; }
        public string[] Args { get; private set; }

        /// <summary>
        /// Value is of string format only and the app needs to convert 
        /// the value to the format needed
        /// </summary>
        public string Value { get; set; }

        public CyAutoCmd(CyEAutoCmdId cmdId, params string[] args)
        {
            Id = cmdId;
            Args = args;
        }
    }

    /// <summary>
    /// Status starts as Ok, so a handler that sets Complete without setting Status reports success.
    /// </summary>
    public class CyAutoCmdEventArgs : EventArgs
    {
        public CyAutoCmd Cmd { get; private set; }
        public CyAutoErr Status { get; set; }
        public bool Received { get; set; }
        public bool Complete { get; set; }

        public CyAutoCmdEventArgs(CyAutoCmd cmd)
        {
            Cmd = cmd;
            Status = CyAutoErr.Ok;
            Received = false;
            Complete = false;
        }
    }
}
