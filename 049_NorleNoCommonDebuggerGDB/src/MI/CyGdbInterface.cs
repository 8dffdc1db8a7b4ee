using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using System.Text.RegularExpressions;
using NorleNo.Common.Base;
using NorleNo.Common.Debugger.GDB.Stub.PipeInterface;
using NorleNo.Common.Debugger.GDB.MI.Private;
using NorleNo.CyAutomation;

namespace NorleNo.Common.Debugger.GDB.MI
{
    /// <summary>
    /// A raw wrapper around GDB's Machine Interface (which is supposed to be a
    /// machine readable alternative to the command line interface). This class
    /// is responsible for starting an instance of GDB and managing the passing
    /// of commands and results between the main thread and GDB. Most functionality
    /// is accessed by calling the appropriate function and the appropriate callback
    /// (if necessary) is invoked when GDB returns the necessary results.
    /// </summary>
    public class CyGdbInterface : IDisposable
    {
        #region Shared Variables

        /// <summary>
        /// These variables are accessed by the main, reader and writer threads and as such
        /// are protected by a lock.
        /// </summary>
        private class CyGdbSharedVariables
        {
            public CyGdbMode State;
            public CySpawner GdbProcess;

            // Lock protects Cmd/Resp Queue, bAbortThread, and log
            public IList<CyGdbCommand> CmdQueue, RespQueue;
            /// <summary>
            /// Set by Disconnect and cleared by Connect. Only the writer thread reads it.
            /// </summary>
            public bool AbortThread;
            /// <summary>
            /// Filled only in unit-test runs. It never exceeds the limit by more than a line break.
            /// </summary>
            public string Log;

            // Thread and Frame together make the "selected frame" in GDB
            public int Thread;
            public int Frame;

            public CyGdbSharedVariables() {}
        }

        #endregion

        #region Delegates
        /// <summary>
        /// A function that is called when GDB has hit a breakpoint.
        /// </summary>
        /// <param name="bp">Information about where GDB is stopped.</param>
        public delegate void BreakpointHit(CyReturnedBreakPoint bp);

        /// <summary>
        /// A function that is called when GDB exits successfully. This generally means
        /// the target program has finished executing. 
        /// GDB will no longer accept commands after this function is called.
        /// </summary>
        public delegate void DebugSessionComplete();

        /// <summary>
        /// A function that is called when GDB exits because of an error. This probably 
        /// means that GDB crashed.
        /// GDB will no longer accept commands after this function is called.
        /// </summary>
        /// <param name="error">An error description.</param>
        public delegate void DebugSessionError(string error, string logDetails);

        /// <summary>
        /// A function that is called when the program exits from a signal. The name of the
        /// signal and the location are provided by GDB.
        /// </summary>
        public delegate void SignalHit(string signal, CyReturnedBreakPoint bp);

        /// <summary>
        /// A function that parses the string data returned by a GDB command into 
        /// more useful information.
        /// </summary>
        /// <param name="output">GDB command data.</param>
        private delegate void ParseOutput(string output);
        #endregion

        #region Private States

        /// <summary>
        /// The normal state for GDB. 
        /// If GDB is paused the user may change to another state using the appropriate command as 
        /// long as no commands are queued. User must wait until *stopped is returned before issuing
        /// another command.
        /// 
        /// When no GDB session has been created or after a session ends via user request or error
        /// (ie. GDB crash) it is in this state.
        /// </summary>
        private enum CyGdbMode
        {
            /// <summary>
            /// GDB has not been loaded.
            /// </summary>
            UnConnected,
            /// <summary>
            /// GDB has been started but not yet setup to be used.
            /// </summary>
            Init,
            /// <summary>
            /// GDB has begun execution of the target program.
            /// </summary>
            Run,
            /// <summary>
            /// GDB has encountered a breakpoint in the target program or the user
            /// has paused execution.
            /// </summary>
            Paused,
            /// <summary>
            /// GDB is shutting down and may no longer be used.
            /// </summary>
            Disposed,
        }

        #endregion

        #region Constants
        /// <summary>
        /// The simulator is very slow to respond to GDB so an excessive delay
        /// is necessary. *Note this is outdated by the hardware simulator.
        /// </summary>
        private const int GDB_SIM_DELAY = 5000;

        /// <summary>
        /// The Default connection timeout.
        /// </summary>
        public const int DEFAULT_CONNECT_TIME = 20000;

        /// <summary>
        /// The Default disconnect timeout.
        /// </summary>
        public const int DEFAULT_DISCONNECT_TIME = 5000;

        /// <summary>
        /// The maximum number of characters kept in the log.
        /// </summary>
        private const int MAXIMUM_LOG_SIZE = 1048566;

        #endregion

        #region GDB/MI thread command identifiers

        // asynchronous record
        private const char IDENT_ASYNC_EXEC = '*';
        private const char IDENT_ASYNC_STATUS = '+';
        private const char IDENT_ASYNC_NOTIFY = '=';

        // stream record
        private const char IDENT_STREAM_CONSOLE = '~';
        private const char IDENT_STREAM_LOG = '&';
        private const char IDENT_STREAM_TARGET = '@';

        // result record
        private const char IDNET_RESULT_RECORD = '^';

        #endregion

        #region GDB/MI thread result constants
        private const string ResultRecordDone = "done";
        private const string ResultRecordConnected = "connected";
        private const string ResultRecordError = "error";
        private const string ResultRecordRunning = "running";
        private const string ResultRecordExit = "exit";

        private const string OutOfBandStopped = "stopped";
        private const string OutOfBandRunning = "running";
        private const string StoppedExitedNormally = "exited-normally";
        private const string StoppedBreakpointHit = "breakpoint-hit";
        private const string StoppedWatchpointHit = "watchpoint-trigger";
        private const string StoppedAccessWatchpoint = "access-watchpoint-trigger";
        private const string StoppedReadWatchpoint = "read-watchpoint-trigger";
        private const string StoppedWatchpointScope = "watchpoint-scope";
        private const string StoppedLocationReached = "location-reached";
        private const string StoppedSignal = "signal-received";
        private const string StoppedEndSteppingRange = "end-stepping-range";
        private const string StoppedFunctionFinished = "function-finished";
        #endregion

        #region GDB/MI thread constants
        private const string GdbPrompt = "(gdb)";
        private const string GDBError = "A problem internal to GDB has been detected";
        #endregion

        #region Private Members
        /// <summary>
        /// The path to the GDB executable.
        /// </summary>
        private string m_gdbPath;

        /// <summary>
        /// A thread to read from GDB's standard output.
        /// </summary>
        private Thread m_readerThread;

        /// <summary>
        /// A thread to read from GDB's error output.
        /// </summary>
        private Thread m_errorThread;

        /// <summary>
        /// A thread to send commands to GDB.
        /// </summary>
        private Thread m_writerThread;

        /// <summary>
        /// A function to invoke when GDB reports a breakpoint being hit.
        /// </summary>
        private BreakpointHit m_breakpointCB;

        /// <summary>
        /// A function to invoke when GDB reports that the program has exited normally.
        /// </summary>
        private DebugSessionComplete m_completeCB;

        /// <summary>
        /// A function to invoke when GDB has an error or exits unexpectedly.
        /// </summary>
        private DebugSessionError m_errorCB;

        /// <summary>
        /// A function to invoke when GDB reports the program exiting due to a signal.
        /// </summary>
        private SignalHit m_signalCB;
        
        /// <summary>
        /// A buffer to hold data from GDB's console output as it arrives.
        /// </summary>
        private IList<string> m_consoleOutput;

        /// <summary>
        /// Handlers are added and removed under m_sharedLock by the public event accessors.
        /// </summary>
        private event EventHandler<CyLogChangedEventArgs> m_onLogChanged;
        private CyGdbSharedVariables m_shared;
        /// <summary>
        /// Supplied by the creator, so other code using the same object is serialised with this
        /// class. It is also the monitor for every Wait and PulseAll here.
        /// </summary>
        private object m_sharedLock;

        /// <summary>
        /// Starts with "done," so the console lines gathered for "info variables" parse as a done
        /// record.
        /// </summary>
        private string m_globals = "done,";
        #endregion

        #region Public Methods
        /// <summary>
        /// Before anything else is done, this must be called.
        /// </summary>
        /// <param name="gdbpath">The path to the version of GDB to use.</param>
        /// <param name="bkpt">A delegate to the function to handle a breakpoint hit.</param>
        /// <param name="complete">A delegate to the function to handle the completion of execution.</param>
        /// <param name="error">A delegate to the function to handle a GDB crash.</param>
        /// <param name="signal">A delegate to the function to handle the program exiting via a signal.</param>
        public CyGdbInterface(string gdbpath, BreakpointHit bkpt, DebugSessionComplete complete,
            DebugSessionError error, SignalHit signal, object lck)
        {
            m_sharedLock = lck;
            m_breakpointCB = bkpt;
            m_completeCB = complete;
            m_errorCB = error;
            m_signalCB = signal;
            m_gdbPath = gdbpath;

            m_shared = new CyGdbSharedVariables();
            m_shared.CmdQueue = new List<CyGdbCommand>();
            m_shared.RespQueue = new List<CyGdbCommand>();
            m_shared.State = CyGdbMode.UnConnected;
            m_shared.Log = string.Empty;
            // Thread 1 and frame 0 are the selection used by commands until SetStackFrame changes
            // it. Frame returns to 0 after each stop.
            m_shared.Thread = 1;
            m_shared.Frame = 0;

            m_consoleOutput = new List<string>();
        }

        /// <summary>
        /// Accessor for the log property.
        /// </summary>
        public string Log
        {
            get
            {
                string sReturn;
                lock (m_sharedLock)
                {
                    // Always empty outside unit-test runs.
                    sReturn = m_shared.Log.ToString();
                }

                return sReturn;
            }
        }

        /// <summary>
        /// A multicast event that is triggered when the gdb log changes and additional
        /// data is available for for retrieval.
        /// </summary>
        public event EventHandler<CyLogChangedEventArgs> OnLogChanged
        {
            add
            {
                lock (m_sharedLock)
                {
                    m_onLogChanged += value;
                }
            }

            remove
            {
                lock (m_sharedLock)
                {
                    m_onLogChanged -= value;
                }
            }

        }

        #endregion

        #region Command Queuing Methods
        /// <summary>
        /// Places a command on the queue to be sent to GDB. The privided callbacks will be
        /// invoked when the response is returned from GDB.
        /// </summary>
        /// <param name="cmd">The command to send to GDB.</param>
        private void QueueCommand(CyGdbCommand cmd)
        {
            QueueCommands(new CyGdbCommand[] { cmd });
        }

        /// <summary>
        /// Places a list of commands on the queue to be sent ot GDB.
        /// </summary>
        /// <param name="cmds">The commands to send to GDB</param>
        /// <seealso cref="QueueCommand"/>
        private void QueueCommands(IEnumerable<CyGdbCommand> cmds)
        {
            // The whole batch is added under one lock, so a chain sits contiguous in the queue and
            // no other caller's command can slip between its members.
            lock (m_sharedLock)
            {
                foreach (CyGdbCommand cmd in cmds)
                {
                    m_shared.CmdQueue.Add(cmd);
                }

                // Wakes the writer. It also wakes any other Wait on this lock, such as
                // WaitForInitialization.
                Monitor.PulseAll(m_sharedLock);
            }
        }

        /// <summary>
        /// Adds data to the log of communications with gdb.
        /// </summary>
        /// <param name="data">The data sent to or received from gdb.</param>
        /// <param name="response">True if data was sent to gdb.</param>
        private void AppendToLog(string data, bool response)
        {
            // The text log is filled only during unit tests. Otherwise the event below is the only
            // record and Log stays empty.
            if (CyApp.GetCurrentApp().IsUnitTest)
            {
                LogData(data);
            }
            CyLogChangedEventArgs args = new CyLogChangedEventArgs(data, response);
            // The event is raised on the thread doing the append, the reader or the writer, which
            // usually holds m_sharedLock at that moment.
            CyBasic.RaiseEvent(m_onLogChanged, this, args);
        }

        private void LogData(string data)
        {
            lock (m_sharedLock)
            {
                // An entry of at least MAXIMUM_LOG_SIZE characters keeps only its last
                // MAXIMUM_LOG_SIZE characters.
                if (data.Length >= MAXIMUM_LOG_SIZE)
                {
                    data = data.Substring(data.Length - MAXIMUM_LOG_SIZE);
                }

                // When the entry would overflow the log, the oldest text is cut so that exactly
                // MAXIMUM_LOG_SIZE - data.Length characters remain. Example, with M for the limit:
                // a log of M - 10 and an entry of 30 leave the log's last M - 30 characters, and
                // it reaches M after the append. The appended line break is not counted, so the
                // log can pass the limit by its length.
                if (m_shared.Log.Length + data.Length > MAXIMUM_LOG_SIZE)
                {
                    int maxForHeadOfLog = MAXIMUM_LOG_SIZE - data.Length;
                    m_shared.Log = m_shared.Log.Substring(m_shared.Log.Length - maxForHeadOfLog);
                }

                m_shared.Log += data + Environment.NewLine;
            }
        }

        /// <summary>
        /// Calls to this method are removed by the compiler in builds that do not define DEBUG.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        private void LogData_Debug(string data)
        {
            LogData(data);
        }

        /// <summary>
        /// Called if a user attempts to put discover a command may not be invoked because of 
        /// the current state of GDB. It builds an appropriate error message.
        /// </summary>
        /// <param name="cmd">The command that was attempted to be invoked.</param>
        /// <returns>A message structure with text explaining the error.</returns>
        private CyErr GenerateInvalidStateError(CyGdbCommand cmd)
        {
            string named;

            lock (m_sharedLock)
            {
                named = m_shared.State.ToString();
                if (WillRun())
                {
                    // Example: a paused session with a run pending reports the state as
                    // "Paused-WillRun".
                    named += "-WillRun";
                }

                return new CyErr(string.Format(resource.MiInvalidState, cmd.CommandType, named));
            }
        }

        /// <summary>
        /// Determines if this program will run if the gdb continue command is issued.
        /// </summary>
        /// <returns>True if the program will run or continue.</returns>
        private bool WillRun()
        {
            // A RUN command that is queued or waiting for its reply means the target is about to
            // run, so Paused will soon be stale. Commands that need a halted target are refused in
            // that case.
            lock (m_sharedLock)
            {
                foreach (CyGdbCommand cmd in m_shared.CmdQueue)
                {
                    if (CyGdbCommandType.RUN == (cmd.CommandType))
                    {
                        return true;
                    }
                }
                foreach (CyGdbCommand cmd in m_shared.RespQueue)
                {
                    if (CyGdbCommandType.RUN == (cmd.CommandType))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reports no error if the request failed.
        /// </summary>
        /// <typeparam name="Ttag">The type of data needing to be acted upon.</typeparam>
        /// <param name="err">An error message indicating an error occurred.</param>
        /// <param name="tag">The thing to report on.</param>
        private void NoCB<Ttag>(CyErr err, Ttag tag)
        {
            // no-op
        }

        /// <summary>
        /// Adapts the expression command's reply to the caller's NoReturnReply. The pair carries
        /// the caller's callback and client, err is forwarded whatever its value, and the data is
        /// dropped.
        /// </summary>
        private void RestartFailedCmd<Tdata, Ttag>(CyErr err, CyPair<NoReturnReply<Ttag>, Ttag> client, Tdata data) 
            where Tdata : CyReturnedData
        {
            client.First(err, client.Second);
        }
        #endregion

        #region GDB communication interface

        #region Settup Methods
        /// <summary>
        /// Must be called when cleaning up this object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Removes event handlers and shuts down GDB.
        /// </summary>
        /// <param name="wasUser">True if the Dispose was called by the user.</param>
        protected virtual void Dispose(bool wasUser)
        {
            // Null our Callbacks to potentially free memory
            // The callbacks may keep another entire syste mtied to it    
            // (e.g. the CyDebugManager is eventually referenced).       
            // which would lead to a huge memory leak
            if (wasUser)
            {
                // Each callback site checks for null first, so once these are cleared the parsing
                // code stops calling into the owner.
                m_breakpointCB = null;
                m_completeCB = null;
                m_signalCB = null;
                m_errorCB = null;

                lock (m_sharedLock)
                {
                    // Only a live session is disconnected. Disposed is then set, which Connect
                    // refuses.
                    if (CyGdbMode.UnConnected != m_shared.State && CyGdbMode.Disposed != m_shared.State)
                    {
                        Disconnect(GDB_SIM_DELAY);
                    }
                    m_shared.State = CyGdbMode.Disposed;
                }
            }
        }

        /// <summary>
        /// Called when the garbage collector frees this object. 
        /// Must be called when cleaning up this object.
        /// </summary>
        ~CyGdbInterface()
        {
            // The finalizer path does nothing, because the lock, the process and the callbacks are
            // other objects that may already have been finalized.
            Dispose(false);
        }
        #endregion

        #region Session Methods

        /// <summary>
        /// Creates a GDB process and connects to it. The function then figures out
        /// how to grab the current program counter from the system and what breakpoint
        /// and watchpoint types are supported.
        /// </summary>
        /// <param name="logfile">The filepath to save GDB session information to.</param>
        /// <param name="debugFile">The path to the file to debug.</param>
        /// <returns>A message indicating if GDB was successful in opening a session.</returns>
        public CyErr Connect(string logfile, string debugFile)
        {
            CyErr ret = CyErr.Ok;
            lock (m_sharedLock)
            {
                // A session starts only from UnConnected. A connected instance must be
                // disconnected first, and a disposed one can never reconnect.
                if (CyGdbMode.UnConnected == m_shared.State)
                {
                    // The state stays Init until GDB prints its first prompt. GDB is started with
                    // the MI interpreter, and the debug file is quoted so a path with spaces stays
                    // one argument.
                    m_shared.State = CyGdbMode.Init;

                    // Create and Setup GDB process
                    m_shared.GdbProcess = new CySpawner(m_gdbPath, " -interpreter=mi \"" + debugFile + "\"", 
                        "GDB");
                    ret = m_shared.GdbProcess.Start(logfile);

                    // Cleared before the threads start, so a writer from this session does not
                    // exit at once after an earlier Disconnect set it.
                    m_shared.AbortThread = false;

                    // Setup our 3 threads
                    if (ret.IsOK)
                    {
                        // The threads are started while the lock is held, so each one blocks on it
                        // until Connect returns. As background threads they do not keep the
                        // process alive.
                        m_readerThread = CyBasic.CreateThreadWithInvariantCulture(new ThreadStart(StdoutReaderThread));
                        m_readerThread.Name = "GDB Stdout Reader";
                        m_readerThread.IsBackground = true;
                        m_readerThread.Start();

                        m_errorThread = CyBasic.CreateThreadWithInvariantCulture(new ThreadStart(StderrReaderThread));
                        m_errorThread.Name = "GDB Stderr Reader";
                        m_errorThread.IsBackground = true;
                        m_errorThread.Start();

                        m_writerThread = CyBasic.CreateThreadWithInvariantCulture(new ThreadStart(WriterThread));
                        m_writerThread.Name = "GDB Writer";
                        m_writerThread.IsBackground = true;
                        m_writerThread.Start();

                        Monitor.PulseAll(m_sharedLock);
                    }
                }
                else
                {
                    ret = new CyErr(resource.MiInvalidWhileRunning);
                }
            }
            return ret;
        }

        /// <summary>
        /// Sends the inital commands to gdb and waits for a response. Once this function
        /// returns it is safe to use GDB for communications.
        /// </summary>
        /// <param name="timeout">The amount of time in ticks to wait for a response.</param>
        /// <returns>Ok if GDB initalized successfully and an informative error message otherwise.</returns>
        public CyErr WaitForInitialization(int timeout)
        {
            CyErr retCode = CyErr.Ok;
            lock (m_sharedLock)
            {
                // In real mode a command invocation loop is run until GDB reports
                // that the target hardware is responding and the processor has been
                // halted.
                if ((CyGdbMode.Init == m_shared.State) && (timeout > 0))
                {
                    // The timeout is in milliseconds, as Monitor.Wait takes it. The wait happens
                    // once and is not looped, so any pulse on the lock ends it, and the state is
                    // then checked. A timeout of zero or less succeeds only if the session is
                    // already Paused.
                    Monitor.Wait(m_sharedLock, timeout);

                    if (m_shared.State != CyGdbMode.Paused)
                    {
                        retCode = new CyErr(resource.MiInitTimeout);
                    }
                }
                else if (m_shared.State != CyGdbMode.Paused)
                {
                    retCode = new CyErr(resource.MiInvalidWhileRunning);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Terminates the gdb process abruptly if needed.
        /// </summary>
        /// <param name="timeout">The timeout in milliseconds to wait in between actions when shutting down.</param>
        /// <returns>Ok on a clean shut down.</returns>
        public CyErr Disconnect(uint timeout)
        {
            lock (m_sharedLock)
            {
                // Clear the queues
                m_shared.CmdQueue.Clear();
                m_shared.RespQueue.Clear();

                // Abort the writer thread
                m_shared.AbortThread = true;

                // GDB is still running so kill it
                if (null != m_shared.GdbProcess && m_shared.GdbProcess.HasStarted && !m_shared.GdbProcess.HasExited)
                {
                    // The streams are closed before the process is terminated so the reader
                    // threads stop reading. ReadFromStream treats ObjectDisposedException as a
                    // normal end. Disconnect can be re-entered from the reader and writer catch
                    // blocks because the lock is re-entrant.
                    m_shared.GdbProcess.StandardError.Close();
                    m_shared.GdbProcess.StandardInput.Close();
                    m_shared.GdbProcess.StandardOutput.Close();
                    m_shared.GdbProcess.Terminate();
                }

                // Wakes the writer so it sees AbortThread and exits.
                Monitor.PulseAll(m_sharedLock);

                // Back to UnConnected, so Connect can start a new session. Dispose then replaces
                // this with Disposed.
                m_shared.State = CyGdbMode.UnConnected;
            }

            return CyErr.Ok;
        }
        #endregion

        #region Execution Methods
        /// <summary>
        /// Queues a command to tell GDB to begin running the target program.
        /// </summary>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr Run<Tclient>(NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbRunCommand<Tclient> cmd = new CyGdbRunCommand<Tclient>(cb, client);
            lock (m_sharedLock)
            {
                // Running needs a paused target with no run already queued or awaiting a reply.
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }

            return retCode;
        }


        /// <summary>
        /// Queue's a command to tell GDB to continued running until a certain line of code is
        /// reached and then pause.
        /// </summary>
        /// <param name="filename">The file containing the line to pause on.</param>
        /// <param name="lineno">The line number to pause on.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr RunUntil<Tclient>(string filename, int lineno, NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            lock (m_sharedLock)
            {
                CyGdbExecUntilCommand<Tclient> cmd = new CyGdbExecUntilCommand<Tclient>(filename, lineno, m_shared.Thread, cb, client);
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Queue's commands to tell GDB to restart the program and immediately pause execution.
        /// </summary>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr Restart<Tclient>(string resetStr, NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            // The caller's callback and client travel together, so a failed reset expression can
            // still be reported to the caller.
            CyPair<NoReturnReply<Tclient>,Tclient> failCb = new CyPair<NoReturnReply<Tclient>,Tclient>(cb, client);
            lock (m_sharedLock)
            {
                // The chain is: interrupt, evaluate the reset expression, then continue. Starting
                // with the interrupt is why Run is accepted as well as Paused.
                CyGdbCtrlCCommand<Tclient> haltCmd = new CyGdbCtrlCCommand<Tclient>(cb, client);
                CyGdbEvaluateExpressionCmd<CyPair<NoReturnReply<Tclient>, Tclient> > startCmd
                    = new CyGdbEvaluateExpressionCmd<CyPair<NoReturnReply<Tclient>, Tclient> >(
                            resetStr, m_shared.Thread, m_shared.Frame, false,
                            new ReturnedDataReply<CyReturnedData, CyPair<NoReturnReply<Tclient>, Tclient> >(RestartFailedCmd),
                            failCb);
                CyGdbContinueCommand<Tclient> pauseCmd = new CyGdbContinueCommand<Tclient>(m_shared.Thread, cb, client);
                haltCmd.StartOfChain = true;
                haltCmd.PartOfChain = true;
                startCmd.PartOfChain = true;
                pauseCmd.PartOfChain = true;
                pauseCmd.EndOfChain = true;

                if (CyGdbMode.Paused == m_shared.State || CyGdbMode.Run == m_shared.State)
                {
                    QueueCommands(new CyGdbCommand[] { haltCmd, startCmd, pauseCmd });
                }
                else
                {
                    retCode = GenerateInvalidStateError(pauseCmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Queues a command to tell GDB to continue running from the current program counter.
        /// </summary>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr Continue<Tclient>(NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbContinueCommand<Tclient> cmd;
            lock (m_sharedLock)
            {
                cmd = new CyGdbContinueCommand<Tclient>(m_shared.Thread, cb, client);
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Queue's a command to pause program execution.
        /// </summary>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr Break<Tclient>(NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbCtrlCCommand<Tclient> cmd = new CyGdbCtrlCCommand<Tclient>(cb, client);
            lock (m_sharedLock)
            {
                // Break is accepted only while the target is running.
                if (CyGdbMode.Run == m_shared.State)
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Queue a command to tell GDB to pause program execution and exit the target program.
        /// </summary>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr Abort<Tclient>(NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbCtrlCCommand<Tclient> haltCmd = new CyGdbCtrlCCommand<Tclient>(cb, client);
            CyGdbStopProgramCommand<Tclient> exitCmd = new CyGdbStopProgramCommand<Tclient>(cb, client);
            haltCmd.StartOfChain = true;
            haltCmd.PartOfChain = true;
            exitCmd.PartOfChain = true;
            exitCmd.EndOfChain = true;
            lock (m_sharedLock)
            {
                // Abort does no state check and always returns Ok. The interrupt goes first, then
                // the stop-program command.
                QueueCommands(new CyGdbCommand[] { haltCmd, exitCmd });
            }

            return retCode;
        }

        /// <summary>
        /// Steps out of the current function.
        /// </summary>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        public CyErr StepOut<Tclient>(NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbStepOutCommand<Tclient> cmd;
            lock (m_sharedLock)
            {
                cmd = new CyGdbStepOutCommand<Tclient>(m_shared.Thread, cb, client);
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }
            return retCode;
        }

        /// <summary>
        /// Step over a line of code.
        /// </summary>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr Next<Tclient>(NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbNextCommand<Tclient> cmd;
            lock (m_sharedLock)
            {
                cmd = new CyGdbNextCommand<Tclient>(m_shared.Thread, cb, client);
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }
            return retCode;
        }

        /// <summary>
        /// Step into the next function call or to the next line of code.
        /// </summary>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr Step<Tclient>(NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbStepCommand<Tclient> cmd;
            lock (m_sharedLock)
            {
                cmd = new CyGdbStepCommand<Tclient>(m_shared.Thread, cb, client);
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }
            return retCode;
        }

        /// <summary>
        /// Executes a single assembler instruction.
        /// </summary>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr StepInstruction<Tclient>(NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbStepInstrCommand<Tclient> cmd;
            lock (m_sharedLock)
            {
                cmd = new CyGdbStepInstrCommand<Tclient>(m_shared.Thread, cb, client);
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }
            return retCode;
        }

        /// <summary>
        /// Executes a single assembler instruction and stops before the next function call.
        /// </summary>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr NextInstruction<Tclient>(NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbNextInstrCommand<Tclient> cmd;
            lock (m_sharedLock)
            {
                cmd = new CyGdbNextInstrCommand<Tclient>(m_shared.Thread, cb, client);
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }
            return retCode;
        }

        /// <summary>
        /// Jumps the program counter to the specified line.
        /// </summary>
        /// <typeparam name="Tclient"></typeparam>
        /// <param name="file">The file to jump within.</param>
        /// <param name="line">The line to jump to.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr Jump<Tclient>(string file, int line, NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr ret = CyErr.Ok;
            CyGdbCommand breakCmd;
            CyGdbCommand jumpCmd;
            lock (m_sharedLock)
            {
                // The chain sets a temporary software breakpoint (hw false, temp true, no hit
                // count, no callback) at the target line before the jump. GDB's jump resumes
                // execution at that line, so the breakpoint stops it there. The jump command is
                // also given m_breakpointCB.
                breakCmd = new CyGdbBreakpointCommand<Tclient>(file, line, false, true, 0, null, client);
                jumpCmd = new CyGdbJumpCommand<Tclient>(file, line, m_shared.Thread, cb, client, m_breakpointCB);

                breakCmd.StartOfChain = true;
                breakCmd.PartOfChain = true;
                jumpCmd.PartOfChain = true;
                jumpCmd.EndOfChain = true;
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommands(new CyGdbCommand[] { breakCmd, jumpCmd });
                }
                else
                {
                    ret = GenerateInvalidStateError(jumpCmd);
                }
            }
            return ret;
        }

        /// <summary>
        /// Runs until the program counter reaches the specified line.
        /// </summary>
        /// <typeparam name="Tclient"></typeparam>
        /// <param name="file">The file to jump within.</param>
        /// <param name="line">The line to jump to.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        public CyErr ExecUntil<Tclient>(string file, int line, NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr ret = CyErr.Ok;
            CyGdbExecUntilCommand<Tclient> cmd;
            lock (m_sharedLock)
            {
                cmd = new CyGdbExecUntilCommand<Tclient>(file, line, m_shared.Thread, cb, client);
                if(CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    ret = GenerateInvalidStateError(cmd);
                }
            }
            return ret;
        }
        #endregion

        #region Breakpoint Methods

        /// <summary>
        /// Creates a breakpoint.
        /// </summary>
        /// <param name="funcname">A function to break on.</param>
        /// <param name="hw">True to set this as a hardware breakpoint.</param>
        /// <param name="temp">Indicates whether this breakpoint should be automatically deleted when
        /// it is hit.</param>
        /// <param name="condition">An optional condition string that must be satisfied before the
        /// breakpoint will be reported hit. Expressions are specified in C.</param>
        /// <param name="hitCount">An optional hit count that must be reached before GDB will report
        /// the breakpoint hit to the user.</param>
        /// <param name="enabled">Indicates whether this breakpoint is setup in a disabled state.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        /// <seealso cref="ReturnedDataReply~CyReturnedBreakPoint"/>
        public CyErr SetBreakpoint<Tclient>(string funcname, bool hw, bool temp, string condition, uint hitCount,
            bool enabled, ReturnedDataReply<CyReturnedBreakPoint, Tclient> cb, Tclient client)
        {
            CyGdbBreakpointCommand<Tclient> breakCmd = new CyGdbBreakpointCommand<Tclient>(funcname, hw, temp, hitCount, cb, client);
            return QueueBreakCommand<Tclient>(breakCmd, condition, enabled, cb, client);
        }

        /// <summary>
        /// Creates a breakpoint.
        /// </summary>
        /// <param name="filename">The name of a file to break on.</param>
        /// <param name="funcname">A function to break on.</param>
        /// <param name="hw">True to set this as a hardware breakpoint.</param>
        /// <param name="temp">Indicates whether this breakpoint should be automatically deleted when
        /// it is hit.</param>
        /// <param name="condition">An optional condition string that must be satisfied before the
        /// breakpoint will be reported hit. Expressions are specified in C.</param>
        /// <param name="hitCount">An optional hit count that must be reached before GDB will report
        /// the breakpoint hit to the user.</param>
        /// <param name="enabled">Indicates whether this breakpoint is setup in a disabled state.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        /// <seealso cref="ReturnedDataReply~CyReturnedBreakPoint"/>
        public CyErr SetBreakpoint<Tclient>(string filename, string funcname, bool hw, bool temp, string condition, 
            uint hitCount, bool enabled, ReturnedDataReply<CyReturnedBreakPoint, Tclient> cb, Tclient client)
        {
            CyGdbBreakpointCommand<Tclient> breakCmd = new CyGdbBreakpointCommand<Tclient>(
                filename, funcname, hw, temp, hitCount, cb, client);
            return QueueBreakCommand<Tclient>(breakCmd, condition, enabled, cb, client);
        }

        /// <summary>
        /// Creates a breakpoint.
        /// </summary>
        /// <param name="filename">The name of a file to break on.</param>
        /// <param name="line">The line to break on.</param>
        /// <param name="hw">True to set this as a hardware breakpoint.</param>
        /// <param name="temp">Indicates whether this breakpoint should be automatically deleted when
        /// it is hit.</param>
        /// <param name="condition">An optional condition string that must be satisfied before the
        /// breakpoint will be reported hit. Expressions are specified in C.</param>
        /// <param name="hitCount">An optional hit count that must be reached before GDB will report
        /// the breakpoint hit to the user.</param>
        /// <param name="enabled">Indicates whether this breakpoint is setup in a disabled state.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        /// <seealso cref="ReturnedDataReply~CyReturnedBreakPoint"/>
        public CyErr SetBreakpoint<Tclient>(string filename, int line, bool hw, bool temp, string condition,
            uint hitCount, bool enabled, ReturnedDataReply<CyReturnedBreakPoint, Tclient> cb, Tclient client)
        {
            CyGdbBreakpointCommand<Tclient> breakCmd = new CyGdbBreakpointCommand<Tclient>(
                filename, line, hw, temp, hitCount, cb, client);
            return QueueBreakCommand<Tclient>(breakCmd, condition, enabled, cb, client);
        }

        /// <summary>
        /// Creates a breakpoint.
        /// </summary>
        /// <param name="addr">The address component of the breakpoint.</param>
        /// <param name="hw">True to set this as a hardware breakpoint.</param>
        /// <param name="temp">Indicates whether this breakpoint should be automatically deleted when
        /// it is hit.</param>
        /// <param name="condition">An optional condition string that must be satisfied before the
        /// breakpoint will be reported hit. Expressions are specified in C.</param>
        /// <param name="hitCount">An optional hit count that must be reached before GDB will report
        /// the breakpoint hit to the user.</param>
        /// <param name="enabled">Indicates whether this breakpoint is setup in a disabled state.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        /// <seealso cref="ReturnedDataReply~CyReturnedBreakPoint"/>
        public CyErr SetBreakpoint<Tclient>(ulong addr, bool hw, bool temp, string condition, uint hitCount,
            bool enabled, ReturnedDataReply<CyReturnedBreakPoint, Tclient> cb, Tclient client)
        {
            CyGdbBreakpointCommand<Tclient> breakCmd = new CyGdbBreakpointCommand<Tclient>(addr, hw, temp, hitCount, cb, client);
            return QueueBreakCommand<Tclient>(breakCmd, condition, enabled, cb, client);
        }

        /// <summary>
        /// Tests if a string is representative of an address or not.
        /// </summary>
        /// <param name="text">The text to test.</param>
        /// <returns>True if the text represents an address.</returns>
        private bool IsAddress(string text)
        {
            // text must not be null, since Trim is called on it.
            text = text.Trim();

            ulong address;
            bool b;

            // The prefix is checked after trimming. "0x" on its own is too short and falls through
            // to the decimal parse, which rejects it.
            if (text.Length > 2 && text[0] == '0' && (text[1] == 'x' || text[1] == 'X'))
            {
                text = text.Substring(2);

                // Anything after the first space is dropped, so "0x1F <main+4>" is parsed as "1F".
                if (text.Contains(" "))
                {
                    text = text.Substring(0, text.IndexOf(' '));
                }

                const NumberStyles hexStyles = NumberStyles.HexNumber;
                b = ulong.TryParse(text, hexStyles, null, out address);
            }
            else
            {
                const NumberStyles regularStyles = NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite;
                // Decimal text such as "4096" is accepted. A sign or any other character fails,
                // since the styles allow only surrounding white space.
                b = ulong.TryParse(text, regularStyles, null, out address);
            }

            return b;
        }

        /// <summary>
        /// Sets a watchpoint on a memory address.
        /// </summary>
        /// <typeparam name="Tclient"></typeparam>
        /// <param name="variable">The variable expression to watch. Can also be an address or derefded address.</param>
        /// <param name="breakOn">The operation to watch for on the variable.</param>
        /// <param name="condition">An optional condition string to base the count on. Expressions are specified in C.</param>
        /// <param name="hitCount">An optional hit count that must be reached before GDB will report
        /// the breakpoint hit to the user.</param>
        /// <param name="enabled">Indicates whether this breakpoint is setup in a disabled state.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        public CyErr SetWatchBreakpoint<Tclient>(string variable, CyAutoDbgWatchType breakOn, string condition, uint hitCount,
            bool enabled, ReturnedDataReply<CyReturnedBreakPoint, Tclient> cb, Tclient client)
        {
            CyErr ret = CyErr.Ok;
            List<CyGdbCommand> cmds = new List<CyGdbCommand>();
            // An address is prefixed with '*' so GDB watches the memory at it rather than the
            // constant number. Example: "0x2000" becomes "*0x2000".
            if (IsAddress(variable))
            {
                variable = '*' + variable;
            }

            CyGdbBreakWatch<Tclient> breakCmd = new CyGdbBreakWatch<Tclient>(variable, breakOn, cb, client);
            CyGdbBreakConditionCreate<Tclient> breakCond = string.IsNullOrEmpty(condition) ? null
                : new CyGdbBreakConditionCreate<Tclient>(breakCmd, condition, cb, client);
            CyGdbBreakCountCreate<Tclient> breakCount = ((0 == hitCount) ? null
                : new CyGdbBreakCountCreate<Tclient>(breakCmd, hitCount, cb, client));
            CyGdbDisableBreakpointCreate<Tclient> breakState = (enabled ? null
                : new CyGdbDisableBreakpointCreate<Tclient>(breakCmd, cb, client));
            cmds.Add(breakCmd);
            // Order is watch, condition, count, disable, and only the last one present ends the
            // chain. Example: a condition with hitCount 0 and enabled false gives [watch, cond,
            // disable], and only disable has EndOfChain.
            if (null != breakCond || null != breakCount || null != breakState)
            {
                breakCmd.StartOfChain = true;
                breakCmd.PartOfChain = true;
                if (null != breakCond)
                {
                    breakCond.PartOfChain = true;
                    breakCond.EndOfChain = ((null == breakCount) && (null == breakState));
                    cmds.Add(breakCond);
                }
                if (null != breakCount)
                {
                    breakCount.PartOfChain = true;
                    breakCount.EndOfChain = (null == breakState);
                    cmds.Add(breakCount);
                }
                if (null != breakState)
                {
                    breakState.PartOfChain = true;
                    breakState.EndOfChain = true;
                    cmds.Add(breakState);
                }
            }

            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State || CyGdbMode.Run == m_shared.State)
                {
                    QueueCommands(cmds);
                }
                else
                {
                    ret = GenerateInvalidStateError(breakCmd);
                }
            }
            return ret;
        }

        /// <summary>
        /// Queues the breakpoint create command as well as any conditions, counts, and disable commands
        /// that are requested.
        /// </summary>
        /// <typeparam name="Tclient"></typeparam>
        /// <param name="cmd"></param>
        /// <param name="condition">An optional condition string that must be satisfied before the
        /// breakpoint will be reported hit. Expressions are specified in C.</param>
        /// <param name="enabled">Indicates whether this breakpoint is setup in a disabled state.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        private CyErr QueueBreakCommand<Tclient>(CyGdbBreakCommand<Tclient> cmd, string condition, bool enabled,
            ReturnedDataReply<CyReturnedBreakPoint, Tclient> cb, Tclient client)
        {
            CyErr ret = CyErr.Ok;
            List<CyGdbCommand> cmds = new List<CyGdbCommand>();
            // Here the hit count is already carried by the breakpoint command itself. The
            // watchpoint path instead adds a separate count command.
            cmds.Add(cmd);

            CyGdbBreakConditionCreate<Tclient> breakCond = (string.IsNullOrEmpty(condition) ? null
                : new CyGdbBreakConditionCreate<Tclient>(cmd, condition, cb, client));
            CyGdbDisableBreakpointCreate<Tclient> breakState = (enabled ? null
                : new CyGdbDisableBreakpointCreate<Tclient>(cmd, cb, client));
            // A chain is only formed when a condition or a disable command follows the breakpoint.
            if (null != breakState || null != breakCond)
            {
                cmd.StartOfChain = true;
                cmd.PartOfChain = true;
                if (null != breakCond)
                {
                    breakCond.PartOfChain = true;
                    cmds.Add(breakCond);
                }
                // If breakState is null, the outer check guarantees breakCond is set, so the
                // condition ends the chain.
                if (null == breakState)
                {
                    breakCond.EndOfChain = true;
                }
                else
                {
                    breakState.PartOfChain = true;
                    breakState.EndOfChain = true;
                    cmds.Add(breakState);
                }                
            }

            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State || CyGdbMode.Run == m_shared.State)
                {
                    QueueCommands(cmds);
                }
                else
                {
                    ret = GenerateInvalidStateError(cmd);
                }
            }

            return ret;
        }
        
        /// <summary>
        /// Enables or disables a breakpoint.
        /// </summary>
        /// <param name="number">The breakpoint number (as reported by GDB) you wish to modify.</param>
        /// <param name="state">True to enable the breakpoint, false to disable it.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr EnableBreakpoint<Tclient>(int number, bool state, NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbEnableBreakpoint<Tclient> cmd = new CyGdbEnableBreakpoint<Tclient>(number, state, cb, client);
            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State || CyGdbMode.Run == m_shared.State)
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Deletes a breakpoint from the program.
        /// </summary>
        /// <param name="number">The breakpoint number (as reported by GDB) you wish to delete.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr DeleteBreakpoint<Tclient>(int number, NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbDeleteBreakpoint<Tclient> cmd = new CyGdbDeleteBreakpoint<Tclient>(number, cb, client);
            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State || CyGdbMode.Run == m_shared.State)
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Deletes all breakpoints from the program.
        /// </summary>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr DeleteAllBreakpoints<Tclient>(NoReturnReply<Tclient> cb, Tclient client)
        {
            // Passes -1 as the breakpoint number and goes through the same state check as a single
            // delete.
            return DeleteBreakpoint(-1, cb, client);
        }

        /// <summary>
        /// Sets a condition on an already created breakpoint.
        /// </summary>
        /// <param name="number">The breakpoint number (as reported by GDB) you wish to set a condition on.</param>
        /// <param name="condition">A condition in C syntax that must be satisfied before the breakpoint will reported
        /// as hit.</param>
        /// <param name="cb">The function to invoke when GDB responds. The only information this command provides is 
        /// whether a session is still valid on a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        public CyErr SetBreakpointCondition<Tclient>(int number, string condition, NoReturnReply<Tclient> cb, 
            Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbBreakCondition<Tclient> cmd = new CyGdbBreakCondition<Tclient>(number, condition, cb, client);
            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State || CyGdbMode.Run == m_shared.State)
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Sets a breakpoint to be hit after it is triggered count number of times.
        /// </summary>
        /// <param name="number">The breakpoint number (as reported by GDB) you wish to set a count on.</param>
        /// <param name="count">The number of times the breakpoint must be hit before being reported as hit.</param>
        /// <param name="cb">The function to invoke when GDB responds. The only information this command provides is 
        /// whether a session is still valid on a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        public CyErr SetBreakpointAfterCount<Tclient>(int number, uint count, NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbBreakCount<Tclient> cmd = new CyGdbBreakCount<Tclient>(number, count, cb, client);
            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State || CyGdbMode.Run == m_shared.State)
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Retreives a list of breakpoints that have been set.
        /// </summary>
        /// <typeparam name="Tclient"></typeparam>
        /// <param name="cb">The function to invoke when GDB responds. The only information this command provides is 
        /// whether a session is still valid on a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        /// <seealso cref="ReturnedDataReply~CyReturnedBreakpointInfo"/>
        public CyErr GetBreakpointList<Tclient>(ReturnedDataReply<CyReturnedBreakpointInfo, Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbBreakListCommand<Tclient> cmd = new CyGdbBreakListCommand<Tclient>(cb, client);
            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }

            return retCode;
        }
        #endregion

        #region Program Data Methods

        /// <summary>
        /// Sets the target CPU to communicate with. If Target is null then the target is set to the
        /// defualt target (CYE5).
        /// </summary>
        /// <param name="target">The target LPC to connect to</param>
        /// <param name="cb">The function to invoke when GDB responds. The only information this command provides is 
        /// whether a session is still valid on a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        public CyErr SetTarget<Tclient>(string target, NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbSetTargetCommand<Tclient> cmd = new CyGdbSetTargetCommand<Tclient>(target, cb, client);
            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Prepares the debug session by forcing GDB to load the ELF executable image
        /// (The path to the file was provided in the Connect method.)
        /// </summary>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        /// <seealso cref="Connect"/>
        public CyErr Load<Tclient>(NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbLoadCommand<Tclient> cmd = new CyGdbLoadCommand<Tclient>(cb, client);
            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Queries the target for a chunk of memory.
        /// </summary>
        /// <param name="address">The address to receive data from.</param>
        /// <param name="data">A byte array to store the result in.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr ReadMemory<Tclient>(ulong address, byte[] data, ReturnedDataReply<CyReturnedMemory, Tclient> cb, 
            Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbReadMemoryCommand<Tclient> cmd = new CyGdbReadMemoryCommand<Tclient>(address, data, cb, client);
            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }
            return retCode;
        }

        /// <summary>
        /// Writes a chunk of memory to the target.
        /// </summary>
        /// <param name="address">The address to place the data.</param>
        /// <param name="data">A byte array contain data to be written.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        public CyErr WriteMemory<Tclient>(ulong address, byte[] data, ReturnedDataReply<CyReturnedMemory, Tclient> cb, Tclient client)
        {
            // writeCount is the byte count divided by four and rounded up. Six bytes give (6 + 3)
            // / 4 = 2 commands. An empty array gives none: nothing is queued, Ok is returned, and
            // the callback is never invoked.
            int writeCount = (data.Length + sizeof(uint) - 1) / sizeof(uint);
            CyGdbWriteMemoryCommand<Tclient>[] cmds = new CyGdbWriteMemoryCommand<Tclient>[writeCount];
            CyGdbWriteMemoryCommand<Tclient> lastCmd;
            CyErr retCode = CyErr.Ok;
            int bytesCopied = 0;
            uint bytesLeft = 0;
            uint wordTmp = 0;
            ulong startAddr = address;

            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    // For potentially better results we split each command into 4 byte writes
                    while (bytesCopied < data.Length)
                    {
                        // Calculate the bytes remaining - if it exceeds 4, use bytes 0 to 3
                        bytesLeft = (uint)Math.Min(data.Length - bytesCopied, sizeof(uint));

                        // Copy the most significant byte
                        wordTmp = data[bytesCopied++];

                        // If there two or more bytes left, use them. Otherwise, no
                        // adjustment is made to the scaling factor of the value and
                        // the value returned by GDB should be zero padded.
                        if (bytesLeft >= 2)
                        {
                            // Bytes are packed low byte first, so data[bytesCopied] of each group
                            // ends up in the lowest 8 bits. Example: bytes 11 22 33 44 55 66 (hex)
                            // become 0x44332211 with count 4 at address, and 0x6655 with count 2
                            // at address + 4.
                            wordTmp |= (uint)(data[bytesCopied++] << 8);
                        }

                        // The last two adjustment bytes
                        if (bytesLeft >= 3)
                        {
                            wordTmp |= (uint)(data[bytesCopied++] << 16);
                        }
                        if (4 == bytesLeft)
                        {
                            wordTmp |= (uint)(data[bytesCopied++] << 24);
                        }

                        // Create the command and insert it in the queue.
                        lastCmd = cmds[(bytesCopied - 1) / sizeof(uint)] = new CyGdbWriteMemoryCommand<Tclient>(address, wordTmp, bytesLeft, cb, client);
                        address += sizeof(uint);
                        lastCmd.PartOfChain = true;
                        lastCmd.StartOfChain = (startAddr == address);
                        // The last word ends the chain, so chain removal after a failed word stops
                        // at this request's final word.
                        lastCmd.EndOfChain = (bytesCopied == data.Length);
                        // The constructor got the per-word address. Address and Data are then set
                        // to the start and the whole buffer of the request.
                        lastCmd.Address = startAddr;
                        lastCmd.Data = data;
                    }

                    QueueCommands(cmds);
                }
                else
                {
                    // Reports the state name only, without the "-WillRun" suffix that
                    // GenerateInvalidStateError adds.
                    retCode = new CyErr(string.Format(resource.MiInvalidState, CyGdbCommandType.DATA_WRITE, Enum.Format(typeof(CyGdbMode), m_shared.State, "F")));
                }
            }

            return retCode;
        }

        /// <summary>
        /// Retreives the current call stack.
        /// </summary>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr GetCallStack<Tclient>(ReturnedDataReply<CyReturnedCallStack, Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbGetCallStackCommand<Tclient> frameCmd;
            CyGdbGetStackArgsCommand<Tclient> argsCmd;
            lock (m_sharedLock)
            {
                frameCmd = new CyGdbGetCallStackCommand<Tclient>(m_shared.Thread, cb, client);
                argsCmd = new CyGdbGetStackArgsCommand<Tclient>(m_shared.Thread, m_shared.Frame, cb, client);
                frameCmd.StartOfChain = true;
                frameCmd.PartOfChain = true;
                argsCmd.EndOfChain = true;
                argsCmd.PartOfChain = true;
                // The arguments command is linked to the frames command, whose reply arrives
                // first.
                argsCmd.StackCommand = frameCmd;

                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommands(new CyGdbCommand[] { frameCmd, argsCmd });
                }
                else
                {
                    retCode = GenerateInvalidStateError(frameCmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Retreives a list of global variable within the program.
        /// </summary>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr GetGlobals<Tclient>(ReturnedDataReply<CyReturnedVariableList, Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbGetGlobalsCommand<Tclient> cmd = new CyGdbGetGlobalsCommand<Tclient>(cb, client);
            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Retreives a list of local variables within the current stack frame (set by SetStackFrame).
        /// </summary>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr GetLocals<Tclient>(ReturnedDataReply<CyReturnedVariableList, Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbGetLocalsCommand<Tclient> cmd;
            lock (m_sharedLock)
            {
                cmd = new CyGdbGetLocalsCommand<Tclient>(m_shared.Thread, m_shared.Frame, cb, client);
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }
            return retCode;
        }

        /// <summary>
        /// Gets information about the running stack frame.
        /// </summary>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr GetStackFrame<Tclient>(ReturnedDataReply<CyReturnedBreakPoint, Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbStackInfoFrameCommand<Tclient> cmd;
            lock (m_sharedLock)
            {
                cmd = new CyGdbStackInfoFrameCommand<Tclient>(m_shared.Thread, m_shared.Frame, cb, client);
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Changes the local variable context GDB uses for viewing locals, evaluating expressions
        /// and similar.
        /// </summary>
        /// <param name="thread">The thread number, GDB assigned.</param>
        /// <param name="frame">The frame number, gdb assigned.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        public CyErr SetStackFrame<Tclient>(int thread, int frame, NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            lock (m_sharedLock)
            {
                // No GDB command is sent; the values are only stored. Commands read them when they
                // are built, so commands already queued keep the thread and frame they were built
                // with.
                m_shared.Thread = thread;
                m_shared.Frame = frame;
            }
            if (null != cb)
            {
                // cb may be null. If set, it runs at once on the caller's thread.
                cb(CyErr.OK, client);
            }

            return retCode;
        }

        /// <summary>
        /// Creates a non-changing variable object in GDB.
        /// </summary>
        /// <param name="expression">The expression you want to access.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr VarCreate<Tclient>(string expression, ReturnedDataReply<CyReturnedVariableType, Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbVarCreateCommand<Tclient> cmd;
            lock (m_sharedLock)
            {
                // Built under the lock so Thread and Frame are read together.
                cmd = new CyGdbVarCreateCommand<Tclient>(expression, m_shared.Thread, m_shared.Frame, cb, client);
            }
            CyGdbEvaluateExpressionCmd<Tclient> sizCmd = GetSizeCommand<Tclient, CyReturnedVariableType>(expression, cb, client);
            CyGdbEvaluateExpressionCmd<Tclient> addrCmd = GetAddressCommand<Tclient, CyReturnedVariableType>(expression, cb, client);
            cmd.SizeCommand = sizCmd;
            cmd.AddrCommand = addrCmd;
            sizCmd.StartOfChain = true;
            sizCmd.PartOfChain = true;
            addrCmd.PartOfChain = true;
            cmd.PartOfChain = true;
            cmd.EndOfChain = true;
            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    // Order is sizeof, address, then create. The create command is linked to both
                    // and ends the chain.
                    QueueCommands(new CyGdbCommand[] { sizCmd, addrCmd, cmd });
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }
            return retCode;
        }

        /// <summary>
        /// Deletes a non-changing variable object from GDB.
        /// </summary>
        /// <param name="name">The name of the variable to delete.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr VarDelete<Tclient>(string name, NoReturnReply<Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbVarDeleteCommand<Tclient> cmd = new CyGdbVarDeleteCommand<Tclient>(name, cb, client);
            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Retreives information about a variable. When the program has exited and this object
        /// is deleted all members of the object are invalidated by GDB.
        /// </summary>
        /// <param name="varName">The variable name as used in the client.</param>
        /// <param name="backendName">The variable name as GDB handles it. (Different because
        /// of scoping issues and pointers)
        /// <param name="sizeAddr">Adds two extra function calls to the data bundle
        /// that retrieves the size and address of an object, but is time consuming.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <seealso cref="CreateVarObject"/>
        public CyErr VarGetData<Tclient>(string varName, string backendName, bool sizeAddr, 
            ReturnedDataReply<CyReturnedValueType, Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            List<CyGdbCommand> cmds = new List<CyGdbCommand>();
            CyGdbVarShowAttributesCommand<Tclient> attrCmd = new CyGdbVarShowAttributesCommand<Tclient>(backendName, cb, client);
            CyGdbVarEvaluateExpressionCommand<Tclient> evalCmd = new CyGdbVarEvaluateExpressionCommand<Tclient>(backendName, cb, client);
            CyGdbVarListChildrenCommand<Tclient> listCmd = new CyGdbVarListChildrenCommand<Tclient>(backendName, cb, client);
            attrCmd.StartOfChain = true;
            attrCmd.PartOfChain = true;
            evalCmd.PartOfChain = true;
            cmds.Add(attrCmd);
            cmds.Add(evalCmd);
            if (sizeAddr)
            {
                // Size and address use the client name varName, while attributes, value and
                // children use backendName.
                CyGdbEvaluateExpressionCmd<Tclient> sizCmd = GetSizeCommand<Tclient, CyReturnedValueType>(varName, cb, client);
                sizCmd.PartOfChain = true;
                listCmd.SizeCommand = sizCmd;
                cmds.Add(sizCmd);
                CyGdbEvaluateExpressionCmd<Tclient> addrCmd = GetAddressCommand<Tclient, CyReturnedValueType>(varName, cb, client);
                addrCmd.PartOfChain = true;
                listCmd.AddrCommand = addrCmd;
                cmds.Add(addrCmd);
            }
            listCmd.AttrCommand = attrCmd;
            listCmd.EvalCommand = evalCmd;
            listCmd.PartOfChain = true;
            listCmd.EndOfChain = true;
            cmds.Add(listCmd);
            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommands(cmds);
                }
                else
                {
                    retCode = GenerateInvalidStateError(evalCmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Prints the type of a symbol.
        /// </summary>
        /// <param name="expr">The expression to print the type for.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <seealso cref="CreateVarObject"/>
        public CyErr Ptype<Tclient>(string exprOrType, ReturnedDataReply<string, Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbPtypeCommand<Tclient> cmd;
            lock (m_sharedLock)
            {
                cmd = new CyGdbPtypeCommand<Tclient>(exprOrType, cb, client);
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommands(new CyGdbCommand[] { cmd });
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }
            return retCode;
        }

        /// <summary>
        /// Causes GDB to evaluate the expression and cast it to the correct value.
        /// (This method does not work with arrays)
        /// </summary>
        /// <param name="expr">The expression to evaluate.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <seealso cref="CreateVarObject"/>
        public CyErr EvaluateExpression<Tclient>(string expr, ReturnedDataReply<CyReturnedData, Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbEvaluateExpressionCmd<Tclient> cmd;
            lock (m_sharedLock)
            {
                cmd = new CyGdbEvaluateExpressionCmd<Tclient>(expr, m_shared.Thread, m_shared.Frame, true, cb, client);
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Assigns an expression value to a GDB variable object.
        /// </summary>
        /// <param name="name">The variable to assign to.</param>
        /// <param name="expr">The expression to evaluate.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        public CyErr VarSetValue<Tclient>(string name, string expr, ReturnedDataReply<CyReturnedVariableList, Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbVarAssignCommand<Tclient> assignCmd = new CyGdbVarAssignCommand<Tclient>(name, expr, cb, client);
            CyGdbVarUpdateCommand<Tclient> updateCmd = new CyGdbVarUpdateCommand<Tclient>(cb, client);
            assignCmd.StartOfChain = true;
            assignCmd.PartOfChain = true;
            updateCmd.PartOfChain = true;
            updateCmd.EndOfChain = true;
            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommands(new CyGdbCommand[] { assignCmd, updateCmd });
                }
                else
                {
                    retCode = GenerateInvalidStateError(assignCmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Determines all locals which changed in scope based on a stack change.
        /// </summary>
        /// <returns></returns>
        public CyErr VarUpdate<Tclient>(ReturnedDataReply<CyReturnedVariableList, Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbGetChangedRegistersCmd<Tclient> chgdregCmd = new CyGdbGetChangedRegistersCmd<Tclient>(cb, client);
            CyGdbVarUpdateCommand<Tclient> updateCmd = new CyGdbVarUpdateCommand<Tclient>(cb, client);
            // The update command is linked to the changed-registers command sent ahead of it.
            updateCmd.RegistersCommand = chgdregCmd;
            chgdregCmd.StartOfChain = true;
            chgdregCmd.PartOfChain = true;
            updateCmd.PartOfChain = true;
            updateCmd.EndOfChain = true;
            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommands(new CyGdbCommand[] { chgdregCmd, updateCmd });
                }
                else
                {
                    retCode = GenerateInvalidStateError(updateCmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Gets the PC.
        /// </summary>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr GetExecLocation<Tclient>(ReturnedDataReply<CyReturnedExecLocation, Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbExecLocationCommand<Tclient> cmd;
            lock (m_sharedLock)
            {
                cmd = new CyGdbExecLocationCommand<Tclient>(m_shared.Thread, cb, client);
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Disassembles a given address range.
        /// </summary>
        /// <param name="start">The first instruction to disassemble, inclusive.</param>
        /// <param name="end">The last instruction to disassemble, inclusive.</param>
        /// <param name="source">True if source code lines should be intermixed with the disassembly.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr Disassemble<Tclient>(ulong start, ulong end, bool source, ReturnedDataReply<CyReturnedDisassembly, Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbDisassembleCommand<Tclient> cmd = new CyGdbDisassembleCommand<Tclient>(start, end, source, cb, client);
            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Retrieves the values of the registers.
        /// </summary>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr GetRegisters<Tclient>(ReturnedDataReply<CyReturnedRegisters, Tclient> cb, Tclient client)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbGetRegisterNamesCommand<Tclient> nameCmd = new CyGdbGetRegisterNamesCommand<Tclient>(cb, client);
            CyGdbGetRegistersCommand<Tclient> valueCmd = new CyGdbGetRegistersCommand<Tclient>(cb, client);
            nameCmd.StartOfChain = true;
            nameCmd.PartOfChain = true;
            valueCmd.PartOfChain = true;
            valueCmd.EndOfChain = true;
            // The values command is linked to the names command, which is sent first.
            valueCmd.NamesCommand = nameCmd;
            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommands(new CyGdbCommand[] { nameCmd, valueCmd});
                }
                else
                {
                    retCode = GenerateInvalidStateError(valueCmd);
                }
            }

            return retCode;
        }

        /// <summary>
        /// Sends a command to GDB to forward to a Monitor.
        /// </summary>
        /// <param name="monCmd">The commands to forward to the target.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        public CyErr MonitorCommand(CyPipeCmd monCmd)
        {
            CyErr retCode = CyErr.OK;
            // Monitor commands carry no callback. The result is only visible in the log.
            CyGdbMonitorCommand cmd = new CyGdbMonitorCommand(monCmd);
            lock (m_sharedLock)
            {
                retCode = CyErr.Ok;
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }
            return retCode;
        }

        /// <summary>
        /// Queue's a generic command to send directly to GDB.
        /// </summary>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <param name="instr">The command string to send to GDB.</param>
        /// <returns>Ok if successful and an informative error message otherwise.</returns>
        /// <remarks>The only information this command provides is whether a session is still valid on
        /// a successful request. All other feedback is process on other functions
        /// that are invoked at random times based on GDB's asynchronous notifications.</remarks>
        public CyErr GenericCommand<Tclient>(ReturnedDataReply<CyReturnedData, Tclient> cb, Tclient client, string instr)
        {
            CyErr retCode = CyErr.Ok;
            CyGdbGenericCommand<Tclient> cmd = new CyGdbGenericCommand<Tclient>(instr, cb, client);
            lock (m_sharedLock)
            {
                if (CyGdbMode.Paused == m_shared.State && !WillRun())
                {
                    QueueCommand(cmd);
                }
                else
                {
                    retCode = GenerateInvalidStateError(cmd);
                }
            }

            return retCode;
        }
        #endregion

        #endregion

        #region Internal Helper Methods
        /// <summary>
        /// Creates a command to evaluate the size of an expression.
        /// </summary>
        /// <param name="expression">The expression.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>A command to get an expression's size.</returns>
        private CyGdbEvaluateExpressionCmd<Tclient> GetSizeCommand<Tclient, Tdata>(string expression, 
            ReturnedDataReply<Tdata, Tclient> cb, Tclient client)
        {
            // Example: "buf" gives "sizeof(buf)". The reply callback is null, and the result is
            // reached through the SizeCommand link on the command that ends the chain.
            return new CyGdbEvaluateExpressionCmd<Tclient>("sizeof(" + expression + ")", m_shared.Thread, m_shared.Frame, false, null, client);
        }

        /// <summary>
        /// Creates a command to get an expression's absolute address.
        /// </summary>
        /// <param name="expression">The expression to evaluate.</param>
        /// <param name="cb">The function to invoke when GDB responds.</param>
        /// <param name="client">The value to pass along to the callback.</param>
        /// <returns>A command to get an expression's absolute address.</returns>
        private CyGdbEvaluateExpressionCmd<Tclient> GetAddressCommand<Tclient, Tdata>(string expression,
            ReturnedDataReply<Tdata, Tclient> cb, Tclient client)
        {
            // Example: "buf" gives "&buf". It has no callback of its own, like the size command.
            return new CyGdbEvaluateExpressionCmd<Tclient>("&" + expression, m_shared.Thread, m_shared.Frame, false, null, client);
        }

        /// <summary>
        /// A helper function to returns a delegate that checks for errors and reports them to the original callback function.
        /// </summary>
        /// <typeparam name="TlocalData">The reply data type expected by the delegate.</typeparam>
        /// <typeparam name="Tdata">The reply data type expected by the original callback.</typeparam>
        /// <typeparam name="Tclient">The type of the user data to report back to the original callback.</typeparam>
        /// <param name="cb">The original callback to invoke.</param>
        /// <returns></returns>
        private static ReturnedDataReply<TlocalData, Tclient> GetReportErrorCallback<TlocalData, Tdata, Tclient>
            (ReturnedDataReply<Tdata, Tclient> cb)
        {
            return
                delegate(CyErr e, Tclient c, TlocalData l)
                {
                    // Only failures reach the original callback, with default data. A success
                    // reports nothing.
                    if(e.IsNotOk && null != cb)
                    {
                        cb(e, c, default(Tdata));
                    }
                };
        }
        #endregion

        #region GDB/MI Parsing

        /// <summary>
        /// Parses data from GDB's standard output.
        /// </summary>
        private void StdoutReaderThread()
        {
            Stream strm;
            lock (m_sharedLock)
            {
                // The stream is fetched under the lock. The reader then takes the lock again for
                // each line.
                strm = m_shared.GdbProcess.StandardOutput;
            }

            try
            {
                // ReadLine returning null at end of stream ends the thread without disconnecting.
                // Any exception other than ObjectDisposedException disconnects.
                using (StreamReader rdr = new StreamReader(strm))
                {
                    ReadFromStream(rdr);
                }
            }
            catch (Exception)
            {
                Disconnect(GDB_SIM_DELAY);
            }
        }

        /// <summary>
        /// Parses data from GDB's error output.
        /// </summary>
        private void StderrReaderThread()
        {
            Stream strm;
            lock (m_sharedLock)
            {
                strm = m_shared.GdbProcess.StandardError;
            }

            try
            {
                using (StreamReader rdr = new StreamReader(strm))
                {
                    ReadFromStream(rdr);
                }
            }
            catch (Exception)
            {
                Disconnect(GDB_SIM_DELAY);
            }
        }

        /// <summary>
        /// Handles actually reading data into a buffer and sending it to be decoded.
        /// </summary>
        /// <param name="rdr">The stream to read data from.</param>
        private void ReadFromStream(StreamReader rdr)
        {
            string sLine;
            try
            {
                string sCurrentConsoleResult;
                while (null != (sLine = rdr.ReadLine()))
                {
                    // Each line is handled with the lock held, so queue checks and state changes
                    // see a consistent view. Callbacks fired from here run on this reader thread
                    // with the lock held. They may queue more commands because Monitor locks are
                    // re-entrant.
                    lock (m_sharedLock)
                    {
                        // Lines read from GDB are logged with response true. The writer logs what
                        // it sends with false.
                        AppendToLog(sLine, true);

                        // Copy first line of generic GDB command result
                        if (m_shared.RespQueue.Count > 0 && m_shared.RespQueue[0].GetType().Name == "CyGdbGenericCommand`1")
                        {
                            // While a generic command heads RespQueue, every raw line read is
                            // handed to it, not only the first. That includes prompts and records.
                            m_shared.RespQueue[0].AddOutput(sLine);
                        }

                        // A new line in console output
                        if (sLine.Length == 0)
                        {
                            // Empty lines are handled first because every check below reads
                            // sLine[0], which would throw on an empty string.
                            m_consoleOutput.Add(sLine);
                        }

                        // Wait for async commands
                        //   *: Exec Async Output
                        //   =: Notification Async Output
                        else if (sLine.StartsWith(GdbPrompt))
                        {
                            // The first prompt ends initialisation. The state moves from Init to
                            // Paused and WaitForInitialization is woken. Later prompts change
                            // nothing.
                            if (CyGdbMode.Init == m_shared.State)
                            {
                                m_shared.State = CyGdbMode.Paused;
                                Monitor.PulseAll(m_sharedLock);
                            }
                        }
                        else if (IDNET_RESULT_RECORD == sLine[0])
                        {
                            // This exact error line is skipped without touching RespQueue or the
                            // console buffer. That way it is never taken as the reply of whichever
                            // command heads the queue.
                            if ("^error,msg=\"Quit (expect signal SIGINT when the program is resumed)\"" == sLine)
                            {
                                continue;
                            }

                            if (m_shared.RespQueue.Count > 0 
                                && m_shared.RespQueue[0].CommandString == "-interpreter-exec console \"info variables\"")
                            {
                                // For "info variables", the real result record is replaced by the
                                // console lines gathered in m_globals, so the command parses them
                                // as the data of a done record. Example: "done," + "~\"a\"" +
                                // "~\"b\"" splits into type "done" and data "~\"a\"~\"b\"".
                                ParseResultRecord(m_globals);
                                // Reset so the next "info variables" starts again from an empty
                                // done record.
                                m_globals = "done,";
                            }
                            else
                            {
                                // The leading '^' is dropped, so the text begins with the result
                                // class such as "done" or "error".
                                ParseResultRecord(sLine.Substring(1));
                            }
                        }
                        else if (IDENT_ASYNC_EXEC == sLine[0])
                        {
                            // The leading '*' is dropped, because ParseOutOfBand expects the
                            // class, such as "stopped", first.
                            ParseOutOfBand(sLine.Substring(1));
                        }
                        else if (IDENT_STREAM_CONSOLE == sLine[0])
                        {
                            // Accumulate Globals
                            if (m_shared.RespQueue.Count > 0
                                && m_shared.RespQueue[0].CommandString == "-interpreter-exec console \"info variables\"")
                            {
                                // Console lines are joined with no separator and keep their '~'
                                // prefix and quotes.
                                m_globals += sLine;
                            }

                            // The console buffer gets the line without '~' but still quoted and
                            // escaped. Target output below is unescaped instead.
                            m_consoleOutput.Add(sLine.Substring(1));

                            if (sLine.Contains(GDBError))
                            {
                                // Console text containing GDB's internal-problem notice goes to
                                // the error callback. The state is not changed here.
                                ProcessGDBCrash(resource.MiErrorMessage, sLine);
                            }
                        }
                        else if (IDENT_STREAM_LOG == sLine[0])
                        {
                            if (m_shared.RespQueue.Count > 0)
                            {
                                // Log-stream text is unescaped and given to the waiting command,
                                // in addition to the checks below.
                                m_shared.RespQueue[0].AddOutput(CyDebugUtil.UnescapeCString(sLine.Substring(1)));
                            }

                            if (sLine.StartsWith("&\"*stopped"))
                            {
                                // A *stopped record that appears inside the log stream is
                                // unwrapped and handled like a real one. Substring(3, Length - 4)
                                // drops the three-character prefix &"* and the closing quote.
                                // Removing backslashes turns escaped quotes into plain ones, so
                                // &"*stopped,reason=\"x\"" becomes stopped,reason="x".
                                ParseOutOfBand(sLine.Substring(3, sLine.Length - 4).Replace(@"\", ""));
                            }
                            else if (sLine.StartsWith("&\"Error"))
                            {
                                // Quotes and literal \n pairs are removed. The text is passed on
                                // with BeginInvoke, which does not wait, so the reader keeps the
                                // lock only briefly.
                                string msg = sLine.Substring(1).Replace("\"", "").Replace(@"\n", "");
                                CyApp.Current.BeginInvoke(new System.Action(() => 
                                                            {
                                                                CyDebuggerPlugin.GetAppPlugin().DebugMessageMgr.Write(msg);
                                                            }));
                            }
                        }
                        else if (IDENT_STREAM_TARGET == sLine[0])
                        {
                            sCurrentConsoleResult = CyDebugUtil.UnescapeCString(sLine.Substring(1));
                            m_consoleOutput.Add(sCurrentConsoleResult);
                        }
                        else if (IDENT_ASYNC_NOTIFY == sLine[0])
                        {
                            // Only thread-exit notifications are acted on. Other '=' records are
                            // just logged.
                            ParseNotification(sLine);
                        }
                        else
                        {
                            // Unknown lines are only passed to the message manager. Nothing else
                            // reacts to them.
                            string msg = "Unrecognized GDB output: " + sLine;
                            CyApp.Current.BeginInvoke(new System.Action(() =>
                                                        {
                                                            CyDebuggerPlugin.GetAppPlugin().DebugMessageMgr.Write(msg);
                                                        }));
                        }
                    }
                }
            }
            catch (ObjectDisposedException )
            {
                // Do nothing. The reader thread may be unrolling just after
                // or in the middle of a session being disposed, which would
                // cause an exception. When a session is disposed, its worker
                // thread no longer has any use of the buffer of data.
            }
        }

        /// <summary>
        /// Processes a semi-random out of band response generated by GDB. These messages
        /// typically signify the start of program execution and breakpoint hits.
        /// </summary>
        /// <param name="result">The response line.</param>
        private void ParseOutOfBand(string result)
        {
            string matchType, edata;

            SplitOnFirstComma(result, out matchType, out edata);
            // Called from the reader thread with m_sharedLock already held. The nested locks below
            // re-enter it.
            if (OutOfBandStopped == matchType)
            {
                lock (m_sharedLock)
                {
                    // Every *stopped record sets the state to Paused, whatever its reason.
                    m_shared.State = CyGdbMode.Paused;
                    // The selected frame goes back to 0 on every stop, and Thread is kept. A frame
                    // chosen with SetStackFrame has to be chosen again after each stop.
                    m_shared.Frame = 0;

                    // User pressed ctrl-c halt the target
                    if (m_shared.RespQueue.Count > 0 && CyGdbCommandType.INTERRUPT
                        == m_shared.RespQueue[0].CommandType)
                    {
                        // Ctrl-C gets no result record, so this *stopped is its reply. Left in
                        // RespQueue, it would keep the writer waiting indefinitely.
                        m_shared.RespQueue.RemoveAt(0);
                    }
                }

                CyGdbResult execStop = new CyGdbResult();
                CyErr eRet = execStop.Parse(edata);

                // if the parse was a success and it was not terminated
                if (eRet.IsOk)
                {
                    // Stops caused by the writer's own interrupt-and-resume, or stops while a run
                    // command is next in line, are not reported. A stop that carries an exit code
                    // is reported even then.
                    if (!ShouldSkipCallback() || execStop.Contains("exit-code"))
                    {
                        if (execStop.IsString("reason"))
                        { 
                            string reason = execStop["reason"].String;

                            // We want to make sure we check the reasons that require processing before the ones which go to
                            // ProcessBreakpointHit since it's more generalized
                            if (reason == StoppedExitedNormally)
                            {
                                if (null != m_completeCB)
                                {
                                    lock (m_sharedLock)
                                    {
                                        // Completion is reported only through this callback. The
                                        // state stays Paused.
                                        m_completeCB();
                                    }
                                }
                            }
                            else if (reason == StoppedBreakpointHit || reason == StoppedLocationReached
                                || reason == StoppedEndSteppingRange || reason == StoppedFunctionFinished
                                || reason == StoppedWatchpointHit || reason == StoppedAccessWatchpoint
                                || reason == StoppedReadWatchpoint)
                            {
                                ProcessBreakpointHit(execStop);
                            }
                            else if (reason == StoppedWatchpointScope)
                            {
                                ProcessBreakpointHit(execStop);
                            }
                            else if (reason == StoppedSignal)
                            {
                                ProcessSignalHit(execStop);
                            }
                            else
                            {
                                // Any other reason goes to the error callback, with the record's
                                // exit-code field in the message.
                                ProcessGDBCrash(string.Format(resource.MiProgramExitMessage,
                                    execStop["exit-code"].String), execStop.ToString());
                            }
                        }
                        else
                        {
                            // A stop with data but no reason counts as a breakpoint hit. A stop
                            // with no data at all reports nothing.
                            if (edata != string.Empty)
                            {
                                ProcessBreakpointHit(execStop);
                            }
                        }

                        // A reported stop always returns here. The pulse below therefore runs only
                        // when the record failed to parse or the report was skipped.
                        return;
                    }
                }

                // step if we do not process a signal terminated, or break believing the subsequent query actions will allow for non-blocking looping.
                lock (m_sharedLock)
                {
                    // Wakes the writer and other waiters so queued work carries on after an
                    // unreported stop.
                    Monitor.PulseAll(m_sharedLock);
                }
            }
            else if (OutOfBandRunning == matchType)
            {
                // Ignore this for now - there is a more official method
                // of getting the response from the MI
            }
        }

        private void ParseNotification(string line)
        {
            // Matches "=thread-exited," and "=thread-group-exited,", but not "=thread-created,".
            // Either one ends the session: the error callback runs first, then Disconnect.
            if (Regex.IsMatch(line, @"^=thread-(group-)?exited,", RegexOptions.ExplicitCapture | RegexOptions.Compiled))
            {
                ProcessGDBCrash("Target disconnected", line);
                Disconnect(GDB_SIM_DELAY);
            }
        }

        /// <summary>
        /// Called when GDB crashed or exits unexpectedly. This function calls the crash callback after 
        /// setting the current GDB state so the application can't try sending GDB commands.
        /// </summary>
        /// <param name="message">The error message to report.</param>
        private void ProcessGDBCrash(string message, string logDetails)
        {
            // GDB/MI has signaled the the session cannot be rescued so close it
            if (null != m_errorCB)
            {
                // Only reports the problem. State changes are left to the caller, which is why
                // ParseNotification disconnects on its own.
                lock (m_sharedLock)
                {
                    m_errorCB(message, logDetails);
                }
            }
        }

        /// <summary>
        /// Parses results from *stopped indicating a signal was encountered.
        /// </summary>
        /// <param name="result">The result of the GDB response.</param>
        private void ProcessSignalHit(CyGdbResult result)
        {
            string sName = string.Empty;
            CyGdbResult frame = null;

            // With no frame in the record the callback gets DATA_ERROR. A missing signal name
            // gives an empty string.
            CyReturnedBreakPoint bpInfo = CyReturnedBreakPoint.DATA_ERROR;
            if (result.IsString("signal-name"))
            {
                sName = result["signal-name"].String;
            }
            if (result.IsResult("frame"))
            {
                frame = result["frame"].Result;
                bpInfo = ParseFrame(frame, null);
            }

            if (null != m_signalCB)
            {
                lock (m_sharedLock)
                {
                    m_signalCB(sName, bpInfo);
                }
            }

            lock (m_sharedLock)
            {
                // Wakes the writer once the signal has been reported.
                Monitor.PulseAll(m_sharedLock);
            }
        }

        /// <summary>
        /// Parses a frame out of a GDB result.
        /// </summary>
        /// <param name="frame">The GDB frame result.</param>
        /// <param name="tag">The tag on the returned data.</param>
        /// <returns>A bundle of a breakpoint source code reference.</returns>
        private CyReturnedBreakPoint ParseFrame(CyGdbResult frame, object tag)
        {
            //Get the file, line, address and function name for this breakpoint
            ulong tAddr = ulong.MaxValue;
            // Fields missing from the frame keep these defaults: empty file and function, line -1,
            // and address ulong.MaxValue.
            string codeFile = string.Empty;
            string funcName = string.Empty;
            int line = -1;

            if (frame.IsString("func"))
            {
                funcName = frame["func"].String;
            }
            if (frame.IsInteger("line"))
            {
                line = frame["line"].Integer;
            }
            if (frame.IsHexUlong("addr"))
            {
                tAddr = frame["addr"].HexUlong;
            }
            // fullname is used in preference to file when both are present.
            if (frame.IsString("fullname"))
            {
                codeFile = frame["fullname"].String;
            }
            else if (frame.IsString("file"))
            {
                codeFile = frame["file"].String;
            }

            return new CyReturnedBreakPoint(codeFile, line, tAddr, funcName, tag);
        }

        /// <summary>
        /// Parses results from *stopped indicating that one or more breakpoints
        /// were hit.
        /// </summary>
        /// <param name="result">The result of the GDB response.</param>
        private void ProcessBreakpointHit(CyGdbResult result)
        {
            CyReturnedBreakPoint bpInfo = CyReturnedBreakPoint.DATA_ERROR;
            object tag = null;
            // The tag is the breakpoint or watchpoint number. It is taken from bkptno, then
            // wpt.number, then wpnum, and stays null for stops such as the end of a step.
            if (result.IsInteger("bkptno"))
            {
                tag = result["bkptno"].Integer;
            }
            else if (result.IsResult("wpt") && result["wpt"].Result.IsInteger("number"))
            {
                tag = result["wpt"].Result["number"].Integer;
            }
            else if (result.IsInteger("wpnum"))
            {
                tag = result["wpnum"].Integer;
            }
            // Without a frame the callback receives DATA_ERROR, with its reason set below.
            if (result.IsResult("frame"))
            {
                bpInfo = ParseFrame(result["frame"].Result, tag);
            }
            if (result.IsString("reason"))
            {
                switch(result["reason"].String)
                {
                    case StoppedExitedNormally:
                        bpInfo.Reason = CyBreakReason.ProgramExited;
                        break;
                    case StoppedBreakpointHit:
                        bpInfo.Reason = CyBreakReason.Breakpoint;
                        break;
                    case StoppedWatchpointHit:
                        bpInfo.Reason = CyBreakReason.Watchpoint;
                        break;
                    case StoppedWatchpointScope:
                        bpInfo.Reason = CyBreakReason.WatchpointOutOfScope;
                        break;
                    case StoppedLocationReached:
                        bpInfo.Reason = CyBreakReason.LocationReached;
                        break;
                    case StoppedSignal:
                        bpInfo.Reason = CyBreakReason.Signal;
                        break;
                    case StoppedEndSteppingRange:
                        bpInfo.Reason = CyBreakReason.SteppingEndRange;
                        break;
                    case StoppedFunctionFinished:
                        bpInfo.Reason = CyBreakReason.FunctionReturn;
                        break;
                    default:
                        bpInfo.Reason = CyBreakReason.Unknown;
                        break;
                }
            }
            else
            {
                // A record without a reason counts as a breakpoint hit.
                bpInfo.Reason = CyBreakReason.Breakpoint;
            }

            if (null != m_breakpointCB)
            {
                lock (m_sharedLock)
                {
                    // Called with the lock held, on the reader thread.
                    m_breakpointCB(bpInfo);
                }
            }
        }

        /// <summary>
        /// Parses a function result on the command queue.
        /// </summary>
        /// <param name="result">The result.</param>
        private void ParseResultRecord(string result)
        {
            lock (m_sharedLock)
            {
                // A result record with no command waiting is dropped, for example one that arrives
                // after Disconnect has cleared the queues.
                if (0 == m_shared.RespQueue.Count)
                {
                    return;
                }

                // Only one command is in flight, so the head of RespQueue is the command this
                // record answers.
                CyGdbCommand rsp = m_shared.RespQueue[0];
                m_shared.RespQueue.RemoveAt(0);
                ParseResult(rsp, result, m_consoleOutput);

                // Tell the writer thread that we're ready to send another command
                Monitor.PulseAll(m_sharedLock);
            }
            // Console lines gathered since the previous result record belonged to the command just
            // answered. Clearing them here starts collecting for the next one.
            m_consoleOutput.Clear();
        }

        /// <summary>
        /// Parses a GDB result and uses the parsed data in the callback of another command.
        /// </summary>
        /// <param name="cmd">The command that returned the response.</param>
        /// <param name="response">Data in the response, result type.</param>
        /// <param name="data">Data in the response, out of bound data.</param>
        private void ParseResult(CyGdbCommand cmd, string response, IList<string> data)
        {
            string resultType, resultData;
            // Example: "done,value=\"3\"" splits into "done" and "value=\"3\"".
            SplitOnFirstComma(response, out resultType, out resultData);

            // ^running means GDB accepted an execution command. Run is set only here, because the
            // *running out-of-band record is ignored.
            if (ResultRecordRunning == resultType)
            {
                cmd.ParseResult(resultData, data);
                lock (m_sharedLock)
                {
                    m_shared.State = CyGdbMode.Run;
                }
            }
            else if (ResultRecordDone == resultType)
            {
                // Jump always return "*stopped", which will be asynchronously received later.
                // But some subsequent commands may depend on correct m_state, 
                // so changed the state here manually.
                if (cmd.GetType().Name == "CyGdbJumpCommand`1")
                {
                    lock (m_sharedLock)
                    {
                        m_shared.State = CyGdbMode.Paused;
                    }
                }

                bool didParse = cmd.ParseResult(resultData, data);
                // if our parse failed and the command us in a chain then remove the other items.
                if (!didParse && cmd.EndChainOnFailure && cmd.PartOfChain && !cmd.EndOfChain)
                {
                    RemoveChainedCommand();
                }
            }
            else if (ResultRecordConnected == resultType)
            {
                // This should only happen at the very start when we're connecting to GDB.
                cmd.ParseResult(resultData, data);
            }
            else if (ResultRecordError == resultType)
            {
                // Data in error messages is universal amongst commands so we just
                // process it now.
                CyGdbResult errorcode = new CyGdbResult();
                // If the error payload itself cannot be parsed, the command gets the generic
                // catch-all message instead.
                CyErr parseResult = errorcode.Parse(resultData);
                if (parseResult.IsNotOK)
                {
                    CyErr err = new CyErr(resource.MiResponseCatchAll);
                    cmd.ReportError(err);
                }
                else
                {
                    string msg = errorcode.IsString("msg") ? errorcode["msg"].String : resource.MiResponseCatchAll;
                    // An error whose message mentions SIGINT is treated as the target having
                    // stopped on an interrupt. The state becomes Paused, no error is reported, and
                    // any chain behind this command stays queued.
                    if (msg.Contains("SIGINT"))
                    {
                        lock (m_sharedLock)
                        {
                            m_shared.State = CyGdbMode.Paused;
                        }

                        return;
                    }

                    cmd.ReportError(new CyErr(msg));
                }

                // if we fail and are doing a chained command get rid of the other commands in the chain.
                if(cmd.PartOfChain && cmd.EndChainOnFailure && !cmd.EndOfChain)
                {
                    RemoveChainedCommand();
                }
            }
            else if (ResultRecordExit == resultType)
            {
                // After ^exit no more commands are accepted, since every queueing method requires
                // Paused or Run.
                lock (m_sharedLock)
                {
                    m_shared.State = CyGdbMode.UnConnected;

                }
            }
            else
            {
                // Any other result class is reported as an error to the command that headed
                // RespQueue.
                string msg = string.Format(resource.MiResponseUnknownResultRecordType, resultType);
                cmd.ReportError(new CyErr(msg));
            }
        }

        /// <summary>
        /// Removes chained commands wtihi the command queue.
        /// </summary>
        private void RemoveChainedCommand()
        {
            lock (m_sharedLock)
            {
                // Drops commands from the head of CmdQueue while they are marked PartOfChain. It
                // stops after the first one marked EndOfChain, or at the first command that
                // belongs to no chain. Example: B1 failed and [B2, B3(end), X] is queued; B2 and
                // B3 are dropped and X is kept.
                while (m_shared.CmdQueue.Count > 0 && m_shared.CmdQueue[0].PartOfChain)
                {
                    CyGdbCommand cmd = m_shared.CmdQueue[0];
                    m_shared.CmdQueue.RemoveAt(0);

                    if (cmd.EndOfChain)
                    {
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Helper method that splits a string based on the first instance of a comma.
        /// 
        /// Example: 
        /// - ("Chuck,Norris", out sValue, out sRest) 
        /// - (sValue == "Chuck", sRest == "Norris")
        /// </summary>
        /// <param name="str">The input string.</param>
        /// <param name="o1">Out param containing the string on the left side of the comma.</param>
        /// <param name="o2">Out param containing the strign on the right side of the comma.</param>
        private void SplitOnFirstComma(string str, out string o1, out string o2)
        {
            int comma = str.IndexOf(',');
            // With no comma, the whole string is the first part and the second is empty, so
            // "running" gives "running" and "".
            if(-1 == comma)
            {
                o1 = str;
                o2 = String.Empty;
                return;
            }

            o1 = str.Substring(0, comma);
            o2 = str.Substring(comma + 1);
        }

        /// <summary>
        /// Text Parsers resume/pause the target, which means the following commands would
        /// be cancelled in most cases. This method determines if we are able to skip the current
        /// *stopped by checking the number of commands that will be cancelled.
        /// </summary>
        /// <returns>If a call can be skiped</returns>
        private bool ShouldSkipCallback()
        {
            bool bSkipCallback = false;
            // Reads CmdQueue, so the caller must hold m_sharedLock; ParseOutOfBand is reached from
            // the reader with it held.
            if (m_shared.CmdQueue.Count > 1)
            {
                int i;
                for (i = 0; i < m_shared.CmdQueue.Count; i++)
                {
                    if (CyGdbCommandType.USER_COMMAND != m_shared.CmdQueue[i].CommandType)
                    {
                        break;
                    }
                }

                // Skips the report when at least one USER_COMMAND leads the queue and the next
                // command is -exec-continue, which is the shape WriterThread builds around its own
                // interrupt. Example: [U1, U2, continue, B] gives i = 2 and a skip. [continue]
                // alone fails the Count > 1 test.
                bSkipCallback = m_shared.CmdQueue.Count > i && i > 0 && m_shared.CmdQueue[i].CommandString.StartsWith("-exec-continue");
            }

            // A pending -exec-run at the head also suppresses the report, whatever the check above
            // decided.
            if (m_shared.CmdQueue.Count > 0 && m_shared.CmdQueue[0].CommandString.StartsWith("-exec-run"))
            {
                bSkipCallback = true;
            }

            return bSkipCallback;
        }
        #endregion

        #region GDB/MI Writing

        /// <summary>
        /// Grabs commands from the queue and sends them to GDB sequentially.
        /// </summary>
        private void WriterThread()
        {
            CyGdbCommand cmd;
            byte[] buffer;
            bool resumeTarget;

            // forever
            try
            {
                for (;;)
                {
                    lock (m_sharedLock)
                    {
                        // Only one command is ever in flight. The writer sleeps while the queue is
                        // empty or while any sent command is still waiting in RespQueue for its
                        // reply. ParseResultRecord and the *stopped handling pulse the lock after
                        // removing the head of RespQueue, and that lets the next command go.
                        // Because of this, the rest of a command chain is still in CmdQueue when
                        // the reply to one member is parsed, which RemoveChainedCommand relies on.
                        while (0 == m_shared.CmdQueue.Count || m_shared.RespQueue.Count > 0)
                        {
                            // AbortThread is only checked here, inside the wait loop, so the
                            // thread exits the next time it would otherwise wait. Disconnect
                            // clears both queues and pulses the lock, so that wait is reached at
                            // once.
                            if (m_shared.AbortThread)
                            {
                                return;
                            }

                            Monitor.Wait(m_sharedLock);
                        }
                        
                        // Commands leave CmdQueue strictly in the order they were queued, apart
                        // from the reordering done just below for user commands.
                        cmd = m_shared.CmdQueue[0];
                        m_shared.CmdQueue.RemoveAt(0);

                        resumeTarget = false;
                        // A USER_COMMAND taken while the target is running is wrapped. The target
                        // is interrupted, then this command and any interrupt or user commands
                        // right behind it are sent, and then the target is continued.
                        if (CyGdbCommandType.USER_COMMAND == cmd.CommandType && CyGdbMode.Run == m_shared.State)
                        {
                            int i;
                            // i ends at the first remaining command that is neither INTERRUPT nor
                            // USER_COMMAND, or at the end of the queue.
                            for (i = 0; i < m_shared.CmdQueue.Count; i++)
                            {
                                if (CyGdbCommandType.INTERRUPT != m_shared.CmdQueue[i].CommandType && CyGdbCommandType.USER_COMMAND != m_shared.CmdQueue[i].CommandType)
                                {
                                    break;
                                }
                            }

                            CyGdbCommand runCmd = new CyGdbContinueCommand<string>(NoCB, null);
                            // The continue is inserted before cmd is put back, so i counts
                            // positions without cmd. Once cmd goes in at the front, the continue
                            // sits right after the run of user commands. Example: after taking U1
                            // the queue is [U2, B], so i is 1. That gives [U2, C, B], then [U1,
                            // U2, C, B], and a Ctrl-C is sent now in place of U1.
                            m_shared.CmdQueue.Insert(i, runCmd);
                            m_shared.CmdQueue.Insert(0, cmd);
                            // From here cmd is the injected interrupt, with a no-op callback
                            // because no caller waits on it. ShouldSkipCallback recognises the
                            // queue shape built above and suppresses the breakpoint report for the
                            // *stopped this interrupt causes.
                            cmd = new CyGdbCtrlCCommand<string>(NoCB, null);
                            resumeTarget = true;
                        }

                        if (CyGdbCommandType.INTERRUPT == cmd.CommandType)
                        {
                            // An interrupt is tracked as awaiting a reply only when the target is
                            // running or is being resumed afterwards. ParseOutOfBand removes it
                            // from the head of RespQueue when *stopped arrives. An untracked
                            // interrupt does not hold the writer back.
                            if (CyGdbMode.Run == m_shared.State || resumeTarget)
                            {
                                m_shared.RespQueue.Add(cmd);
                            }

                            // ControlC command is a special command. It doesn't have a response.
                            // GDB writes an out of band response. To ensure samples from the writer
                            // thread always happen after we get back a response from GDB we wait
                            // after sending Ctrl-C until gdb responds
                            AppendToLog("Ctrl-C", false);

                            // Ctrl-C is delivered through the spawner rather than written to
                            // standard input like the other commands.
                            m_shared.GdbProcess.SendCtrlC();
                            // Monitor.Wait gives up the lock for up to 600 milliseconds, so the
                            // reader thread can take it and handle the stop before the next
                            // command is chosen. Any pulse ends the wait early, and the code
                            // carries on in both cases.
                            Monitor.Wait(m_sharedLock, 600);
                            // The interrupt's callback runs here with an empty result, whether or
                            // not GDB has answered yet.
                            cmd.ParseResult(string.Empty);
                        }
                        else
                        {
                            AppendToLog(cmd.CommandString, false);
                            // Each command is sent as one ASCII line ending in a newline. The
                            // ASCII encoder turns any character outside that range into '?'.
                            buffer = Encoding.ASCII.GetBytes(cmd.CommandString + '\n');

                            // The command goes into RespQueue before it is written. The reader can
                            // only handle the reply once this lock is released, and it then finds
                            // the command at the head.
                            m_shared.RespQueue.Add(cmd);

                            m_shared.GdbProcess.StandardInput.Write(buffer, 0, buffer.GetLength(0));
                            m_shared.GdbProcess.StandardInput.Flush();
                        }

                        // Wakes any thread waiting on the lock, including callers blocked in
                        // Monitor.Wait elsewhere in this class.
                        Monitor.PulseAll(m_sharedLock);
                    }
                }
            }
            catch (Exception)
            {
                // Any failure in the loop, for example writing to a standard input that Disconnect
                // has closed, ends the whole session.
                Disconnect(GDB_SIM_DELAY);
            }
        }
        #endregion
    }
}
