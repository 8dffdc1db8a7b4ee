/*
 * Turns automation command text into typed commands and delivers them through the parameter
 * model's AutoCmdSent event. Each command line has the form name:arg1:arg2. ParseCmd splits it on
 * ':' and resolves the name to a CyEAutoCmdId. SendCmd then raises the event and waits until a
 * handler finishes. Set calls put their value into the command before sending, and get calls read
 * the command's Value after the wait returns.
 */
using System;
using CapSense_P4_v3_0.Tuner.Communication;

namespace CapSense_P4_v3_0.Tuner
{
    public class CyTunerAuto
    {
        private const char CMD_SEPARATOR = ':';
        private const string GET_CMD_PREFIX = "GET";
        private const string SET_CMD_PREFIX = "SET";
        private readonly CyTunerParameters m_parameters = null;
        public CyECommError CommunicationError { get; set; }

        public CyTunerAuto(CyTunerParameters parameters)
        {
            m_parameters = parameters;
        }

        public NorleNo.CyAutomation.CyAutoErr SetValue(string cmdLine, string value)
        {
            // The "SET" prefix is only tried first. A name that already works without a prefix
            // also resolves (see GetCmdId).
            CyAutoCmd cmd = ParseCmd(cmdLine, SET_CMD_PREFIX);
            return SetValue(cmd, value);
        }

        public NorleNo.CyAutomation.CyAutoErr SetValue(CyEAutoCmdId cmdId, string value = "", params string[] args)
        {
            CyAutoCmd cmd = new CyAutoCmd(cmdId, args);
            return SetValue(cmd, value);
        }

        private NorleNo.CyAutomation.CyAutoErr SetValue(CyAutoCmd cmd, string value)
        {
            cmd.Value = value;
            NorleNo.CyAutomation.CyAutoErr err = SendCmd(cmd);
            LogError(err);
            return err;
        }

        public NorleNo.CyAutomation.CyAutoErr GetValue(string cmdLine, out string value)
        {
            CyAutoCmd cmd = ParseCmd(cmdLine, GET_CMD_PREFIX);
            return GetValue(cmd, out value);
        }

        public NorleNo.CyAutomation.CyAutoErr GetValue(CyEAutoCmdId cmdId, out string value, params string[] args)
        {
            CyAutoCmd cmd = new CyAutoCmd(cmdId, args);
            return GetValue(cmd, out value);
        }

        private NorleNo.CyAutomation.CyAutoErr GetValue(CyAutoCmd cmd, out string value)
        {
            NorleNo.CyAutomation.CyAutoErr err = SendCmd(cmd);
            // Handlers return results by writing them into cmd.Value, so the value is read only
            // after SendCmd has returned.
            value = cmd.Value;
            LogError(err);
            return err;
        }

        /// <summary>
        /// Example: "Name:a:b" gives the name "Name" and the arguments ["a","b"]. A line without
        /// ':' gives no arguments. A null cmdLine throws, and a name that matches nothing becomes
        /// CyEAutoCmdId.None.
        /// </summary>
        private CyAutoCmd ParseCmd(string cmdLine, string optionalPrefix)
        {
            string[] str = cmdLine.Split(CMD_SEPARATOR);
            string cmdName = str[0];
            CyEAutoCmdId cmdId = GetCmdId(cmdName, optionalPrefix);
            string[] cmdArgs = new string[str.Length - 1];
            Array.Copy(str, 1, cmdArgs, 0, str.Length - 1);
            CyAutoCmd cmd = new CyAutoCmd(cmdId, cmdArgs);
            return cmd;
        }

        /// <summary>
        /// Example: with the prefix "GET" and the name "Value", "GETValue" is tried first and
        /// "Value" second. Matching ignores case.
        /// </summary>
        private static CyEAutoCmdId GetCmdId(string cmdName, string prefix)
        {
            CyEAutoCmdId id = GetCmdId(prefix + cmdName);
            if (id != CyEAutoCmdId.None) return id;
            return GetCmdId(cmdName);
        }

        private static CyEAutoCmdId GetCmdId(string cmdName)
        {
            foreach (CyEAutoCmdId id in Enum.GetValues(typeof(CyEAutoCmdId)))
            {
                if (id.ToString().Equals(cmdName, StringComparison.InvariantCultureIgnoreCase)) return id;
            }
            return CyEAutoCmdId.None;
        }

        private NorleNo.CyAutomation.CyAutoErr SendCmd(CyAutoCmd cmd)
        {
            CyAutoCmdEventArgs e = new CyAutoCmdEventArgs(cmd);
            // Every command switches the model into automation mode before any handler runs, and
            // nothing here switches it back.
            m_parameters.IsAutomationMode = true;
            m_parameters.OnAutoCmdSent(e);
            // A handler claims the command by setting Received. If no handler does, the method
            // returns an error at once and never waits.
            if (e.Received)
            {
                // Spins on this thread until a handler sets Complete. If the handler claims the
                // command but never completes it, this call never returns.
                while (!e.Complete) { }
                return e.Status;
            }
            return new NorleNo.CyAutomation.CyAutoErr("No automation clients registered for the given command");
        }

        private static void LogError(NorleNo.CyAutomation.CyAutoErr err)
        {
            // Failures are only written to the console. The error object itself is still returned
            // to the caller.
            if (err.IsNotOk)
            {
                Console.WriteLine(err.Message);
            }
        }
    }
}
