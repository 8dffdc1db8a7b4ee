/*
 * Holds the settings and cross-process state for one device family pack generation run. The
 * constructor first sets defaults: the pack name, a version taken from the executing assembly, and
 * a tools.ini location. ProcessKnownArgs then lets the command line override those defaults. Only
 * after that does the constructor check that the chosen tools.ini exists, so problems are counted
 * in the shared log's error count. Per-message responses given with -msg are kept for
 * GetUserResponse, and a semaphore pairs SignalCreatorExited with WaitForCreatorToExit so the
 * launching side can block until the other side finishes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Threading;
using NorleNo.Common.Base;
using NorleNo.CyAutomation;

namespace NorleNo.CyDfpGen
{
    /// <summary>
    /// Derives from MarshalByRefObject, so the object is passed by reference across a remoting
    /// boundary and calls from the other side run against this one instance.
    /// </summary>
    public class CyDfpSharedData : MarshalByRefObject
    {
        /// <summary>
        /// Returning null gives the remote reference an infinite lease, so it stays valid for the
        /// whole run however long the other side takes.
        /// </summary>
        public override Object InitializeLifetimeService()
        {
            return null;
        }

        /// <summary>
        /// Keys are the trimmed &lt;module&gt;.M&lt;id&gt; text from -msg, compared with the
        /// default case-sensitive string comparer.
        /// </summary>
        readonly Dictionary<string, CyAutoStsMsgResponse> m_userResponse;
        /// <summary>
        /// Starts at count 0 with a maximum of 1, so WaitOne blocks until a Release; a second
        /// Release with no wait in between exceeds the maximum and throws SemaphoreFullException.
        /// </summary>
        readonly Semaphore m_wait;
        string m_dfpName;
        int m_major;
        int m_minor;
        int m_revision;
        string m_toolsIniPath;

        public readonly CyDfpOutput Log;
        public readonly string PackWorkingDir;
        public readonly ReadOnlyCollection<string> Args;

        public CyDfpSharedData(string[] args, CyDfpOutput log, CyAbsPath temp)
        {
            m_userResponse = new Dictionary<string, CyAutoStsMsgResponse>();
            m_wait = new Semaphore(0, 1);
            m_dfpName = "PSoC_Kits";
            var version = Assembly.GetExecutingAssembly().GetName().Version;
            m_major = version.Major;
            m_minor = version.Minor;
            m_revision = version.Build;
            m_toolsIniPath = System.IO.Path.Combine(@"C:\Keil_v5\", "tools.ini");
            Log = log;
            PackWorkingDir = System.IO.Path.Combine(temp.ToString(), "Pack");
            // Defaults are assigned before this call so -dfp, -major, -minor, -rev and -mdk can
            // overwrite them.
            Args = ProcessKnownArgs(args);
            // Runs after argument processing, so a path given with -mdk is the one tested; a
            // missing file only logs an error, which Start sees through ErrorCount.
            if (!System.IO.File.Exists(m_toolsIniPath))
            {
                Log.LogError("-mdk <path> -- Could not find tools.ini file at '{0}'.", m_toolsIniPath);
            }
        }

        public string DfpName { get { return m_dfpName; } }
        public int Major { get { return m_major; } }
        public int Minor { get { return m_minor; } }
        public int Revision { get { return m_revision; } }
        public string MdkToolsIniPath { get { return m_toolsIniPath; } }

        /// <summary>
        /// Walks args once. Each known flag consumes the following element as its value by
        /// advancing i, and anything else is returned, in order, in the read-only result. A flag in
        /// the last position logs an error and the loop then ends. The break statements inside the
        /// case blocks leave only the switch, never the loop.
        /// </summary>
        ReadOnlyCollection<string> ProcessKnownArgs(string[] args)
        {
            var unknown = new List<string>();
            const string invalidMsgInputMsg = "-msg requires an additional option of the form <module>.M<id>=<response> (e.g., bse.M0001=Ok)";						  
            for (var i = 0; i < args.Length; i++)
            {
                switch (args[i])
                {
                    case "-msg":
                        {
                            ++i;
                            if (i >= args.Length)
                            {
                                // don't have the <module>.M<id>=<response>
                                Log.LogError(invalidMsgInputMsg);
                                break;
                            }
                            // Example: bse.M0001=Ok splits into bse.M0001 and Ok; text with no '='
                            // or with two of them, such as a=b=c, does not give exactly 2 parts
                            // and is rejected.
                            var rslt = args[i].Split(new[] { '=' });
                            if (rslt.Length != 2)
                            {
                                // don't have the <module>.M<id>=<response>
                                Log.LogError(invalidMsgInputMsg);
                                break;
                            }
                            try
                            {
                                var key = rslt[0].Trim();
                                // Enum.Parse throws on text that is not a member name, and the
                                // catch turns that into a list of accepted responses; a key given
                                // twice keeps the last response.
                                var response = (CyAutoStsMsgResponse)Enum.Parse(typeof(CyAutoStsMsgResponse), rslt[1].Trim());
                                m_userResponse[key] = response;
                            }
                            catch
                            {
                                LogUnsupportedResponseError(rslt);
                            }
                            break;
                        }
                    case "-dfp":
                        {
                            ++i;
                            if (i >= args.Length)
                            {
                                Log.LogError("-dfp <dfp name> -- device family pack name.");
                                break;
                            }
                            m_dfpName = args[i];
                            break;
                        }
                    case "-major":
                        {
                            ++i;
                            if (i >= args.Length)
                            {
                                Log.LogError("-major <version> -- is missing the version number.");
                                break;
                            }
                            // If parsing fails, TryParse still assigns 0 to the field, replacing
                            // the assembly default.
                            if (!Int32.TryParse(args[i], out m_major))
                            {
                                Log.LogError("-major <version> -- version must be an integer");
                            }
                            break;
                        }
                    case "-minor":
                        {
                            ++i;
                            if (i >= args.Length)
                            {
                                Log.LogError("-minor <version> -- is missing the version number.");
                                break;
                            }
                            if (!Int32.TryParse(args[i], out m_minor))
                            {
                                Log.LogError("-minor <version> -- version must be an integer");
                            }
                            break;
                        }
                    case "-rev":
                        {
                            ++i;
                            if (i >= args.Length)
                            {
                                Log.LogError("-rev <version> -- is missing the version number.");
                                break;
                            }
                            if (!Int32.TryParse(args[i], out m_revision))
                            {
                                Log.LogError("-rev <version> -- version must be an integer");
                            }
                            break;
                        }
                    case "-mdk":
                        {
                            ++i;
                            if (i >= args.Length)
                            {
                                Log.LogError("-mdk <path> -- is missing the path to Keil uVision tools.ini.");
                                break;
                            }
                            m_toolsIniPath = args[i];
                            break;
                        }
                    default:
                        // The numeric first argument that Main checks also lands here, along with
                        // any flag not matched above.
                        unknown.Add(args[i]);
                        break;
                }
            }
            return new ReadOnlyCollection<string>(unknown);
        }

        /// <summary>
        /// Prints the rejected text, then, one indent level deeper, prints member names separated
        /// by spaces on one line, skipping Custom, CustomResponses, AbortRetryIgnore, OkCancel and
        /// None. YesNo and any member not named in the switch are listed. The Indent increment and
        /// decrement must stay paired.
        /// </summary>
        void LogUnsupportedResponseError(string[] rslt)
        {
            Log.LogError("Unsupported response: '{0}'", rslt[1]);
            ++Log.Indent;
            Log.Write("Valid responses are: ");
            foreach (CyAutoStsMsgResponse response in Enum.GetValues(typeof(CyAutoStsMsgResponse)))
            {
                switch (response)
                {
                    case CyAutoStsMsgResponse.Custom:
                        // don't list invalid responses
                        break;
                    case CyAutoStsMsgResponse.CustomResponses:
                        // don't list invalid responses
                        break;
                    case CyAutoStsMsgResponse.YesNo:
                        Log.Write(response.ToString());
                        Log.Write(" ");
                        break;
                    case CyAutoStsMsgResponse.AbortRetryIgnore:
                        // don't list invalid responses
                        break;
                    case CyAutoStsMsgResponse.OkCancel:
                        // don't list invalid responses
                        break;
                    case CyAutoStsMsgResponse.None:
                        // don't list invalid responses
                        break;
                    default:
                        Log.Write(response.ToString());
                        Log.Write(" ");
                        break;
                }
            }
            Log.WriteLine("");
            --Log.Indent;
        }

        /// <summary>
        /// msg must match a -msg key exactly; None means no response was supplied for that message.
        /// </summary>
        public CyAutoStsMsgResponse GetUserResponse(string msg)
        {
            CyAutoStsMsgResponse response;
            return m_userResponse.TryGetValue(msg, out response) ? response : CyAutoStsMsgResponse.None;
        }

        /// <summary>
        /// Called by the other side when it finishes; the Release wakes one blocked
        /// WaitForCreatorToExit.
        /// </summary>
        public void SignalCreatorExited()
        {
            m_wait.Release();
        }

        /// <summary>
        /// Blocks the caller, with no timeout, until SignalCreatorExited has been called.
        /// </summary>
        public void WaitForCreatorToExit()
        {
            m_wait.WaitOne();
        }
    }
}
