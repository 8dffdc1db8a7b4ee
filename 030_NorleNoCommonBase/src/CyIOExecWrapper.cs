/*
 * Runs an external program on a worker thread with its standard input, output and error
 * redirected. Output and error lines arrive through asynchronous handlers, which append them to
 * in-memory streams; each stream is also the monitor shared by its handler and its reader. Start
 * creates the streams and the thread. ExecBody starts the process and sets IsReady, which wakes
 * getters blocked on m_readyLock. When the process ends, ExecBody clears IsRunning and pulses both
 * streams so that blocked readers return null. Stop kills the process, joins the thread and closes
 * the process.
 */
using System;
using System.IO;
using System.Threading;
using System.Diagnostics;

namespace NorleNo.Common.Base
{
	public class CyIOExecWrapper
	{
		public CyIOExecWrapper(string appPath, string args)
		{
		    m_appPath = appPath;
		    m_args = args;            
			IsRunning = false;
			IsReady = false;
		}

		#region Public methods

		public void Start()
		{
			// IsRunning is set before the thread starts, so the reader getters can be called right
			// after Start without throwing.
			if (IsRunning)
				throw new Exception("Spawn thread is already running.");

		    // Each Start makes new streams and clears the cached readers, so the getters build
		    // readers over the new streams.
		    m_stdoutStream = new MemoryStream();
		    m_stdout = new StreamWriter(m_stdoutStream);
		    m_stdoutReader = null;
		    m_stderrStream = new MemoryStream();
		    m_stderr = new StreamWriter(m_stderrStream);
		    m_stderrReader = null;

            m_procThread = CyBasic.CreateThreadWithInvariantCulture(ExecBody);
		    IsRunning = true;
		    IsReady = false;
		    m_procThread.Name = "CyIOExecWrapper";
		    m_procThread.Start();
		}

		public void Stop()
		{
			// The process is killed first so that WaitForExit in ExecBody returns; otherwise Join
			// could block until the program exits by itself.
			TerminateProcess();

		    if (m_procThread != null)
		    {
		        m_procThread.Join();
		        m_procThread = null;
		    }

		    if (m_proc != null)
		    {
		        // The process is closed only after Join, once ExecBody's finally block has
		        // finished using it.
		        m_proc.Close();
		        m_proc = null;
		    }
		}

		public bool IsRunning
		{
		    get
		    {
				bool lockTaken = false;
		        try
            	{
					Monitor.Enter(m_runningLock, ref lockTaken);
	                return m_bIsRunning;
            	}
            	finally
            	{
					if (lockTaken)
						Monitor.Exit(m_runningLock);
            	}
		    }
		    set
		    {
				bool lockTaken = false;
	            try
            	{
					Monitor.Enter(m_runningLock, ref lockTaken);
	                m_bIsRunning = value;
            	}
            	finally
            	{
					if (lockTaken)
						Monitor.Exit(m_runningLock);
            	}
		    }
		}

		public TextReader StdOutReader
		{
			get
			{
				if (!IsRunning)
					throw new Exception("Spawn thread has not been started.");

				bool lockTaken = false;
				try
            	{
					Monitor.Enter(m_readyLock, ref lockTaken);

				    // The getter waits until ExecBody sets IsReady after the process starts.
				    // Reading IsReady takes m_readyLock again, which works because Monitor is
				    // re-entrant.
				    while (!IsReady)
				        Monitor.Wait(m_readyLock);

                    // The reader is created once and cached, so every caller shares one read
                    // position over the stream.
                    if (m_stdoutReader == null)
                        m_stdoutReader = new SyncStreamReader(this, m_stdoutStream);

                    return m_stdoutReader;
            	}
            	finally
            	{
					if (lockTaken)
						Monitor.Exit(m_readyLock);
            	}
			}
		}

		public TextReader StdErrReader
		{
			get
			{
				if (!IsRunning)
					throw new Exception("Spawn thread has not been started.");

				bool lockTaken = false;
				try
            	{
					Monitor.Enter(m_readyLock, ref lockTaken);

				    while (!IsReady)
				        Monitor.Wait(m_readyLock);

                    if (m_stderrReader == null)
                        m_stderrReader = new SyncStreamReader(this, m_stderrStream);

                    return m_stderrReader;
            	}
            	finally
            	{
					if (lockTaken)
						Monitor.Exit(m_readyLock);
            	}
			}
		}

		public TextWriter StdInWriter
		{
			get
			{
				if (!IsRunning)
					throw new Exception("Spawn thread has not been started.");

				bool lockTaken = false;
				try
            	{
					Monitor.Enter(m_readyLock, ref lockTaken);

				    while (!IsReady)
				        Monitor.Wait(m_readyLock);

				    // StandardInput is only available after Process.Start, which is why the getter
				    // waits for IsReady first.
				    return m_proc.StandardInput;
            	}
            	finally
            	{
					if (lockTaken)
						Monitor.Exit(m_readyLock);
            	}
			}
		}

		#endregion

		#region Protected methods/properties

		protected void ExecBody()
		{
		    m_proc = new Process();

		    try
		    {
		        ProcessStartInfo si = m_proc.StartInfo;

		        si.FileName = m_appPath;
		        si.Arguments = m_args;

		        si.UseShellExecute = false;
		        si.CreateNoWindow = true;
		        si.RedirectStandardOutput = true;
		        si.RedirectStandardError = true;
		        si.RedirectStandardInput = true;

                m_proc.OutputDataReceived += new DataReceivedEventHandler(this.StdOutputHandler);
                m_proc.ErrorDataReceived += new DataReceivedEventHandler(this.StdErrorHandler);
				
		        m_proc.Start();

				// IsReady is raised before the asynchronous reads begin, so waiting getters can
				// hand out readers while output starts to arrive.
				IsReady = true;

				m_proc.BeginOutputReadLine();
				m_proc.BeginErrorReadLine();

                m_proc.WaitForExit();
            }
            catch (System.ComponentModel.Win32Exception excWin)
            {
				string.Format("Couldn't start the process: \"{0}\". {1}", m_appPath, excWin.ToString());
            }
			catch (Exception)
			{
			}
			finally
			{
			    // TerminateProcess also covers the exception paths. WaitForExit throws
			    // InvalidOperationException when the process was never started, and that exception
			    // is swallowed.
			    TerminateProcess();
                try
                {
                    m_proc.WaitForExit();
                }
                catch (InvalidOperationException)
                {
                }

                // IsRunning is cleared before the pulses, so a reader that wakes sees the process
                // is gone and stops waiting.
                IsRunning = false;
				// do the final signalling, it is possible the signalling could not have been done 
				// before - signaling before m_proc.Start would flush the buffers (or rather
				// signal another thread by sending PulseAll to it, which causes its data access
				// to be up-to-date when it returns from the Wait by re-acquiring locks)
				bool lockTaken = false; 
				try
				{
					Monitor.Enter(m_stdoutStream, ref lockTaken);
					// PulseAll wakes every reader blocked in ReadLine so that it can return null.
					Monitor.PulseAll(m_stdoutStream);
				}
				finally
				{
					if (lockTaken)
						Monitor.Exit(m_stdoutStream);
				}
				lockTaken = false;
				try
				{
					Monitor.Enter(m_stderrStream, ref lockTaken);
					Monitor.PulseAll(m_stderrStream);
				}
				finally
				{
					if (lockTaken)
						Monitor.Exit(m_stderrStream);
				}
			}
		}

		protected void TerminateProcess()
		{
			bool lockTaken = false;
			try
			{
				// Stop and ExecBody's finally can both call this method, and this lock stops them
				// from running it at the same time.
				Monitor.Enter(m_terminationLock, ref lockTaken);
                if (m_proc != null)
                {
                    try
                    {
                        if (!m_proc.HasExited)
                            m_proc.Kill();
                    }
                    catch (System.ComponentModel.Win32Exception)
                    {
                    }
                    catch (InvalidOperationException)
                    {
                    }
                    finally
                    {
                        IsReady = false;
                    }
                }
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(m_terminationLock);
			}
		}
        
		protected void StdOutputHandler(object sender, DataReceivedEventArgs args)
		{
		    string line = args.Data;

			bool lockTaken = false;
			try
			{
				Monitor.Enter(m_stdoutStream, ref lockTaken);

		        // The reader moves the position of the same stream, so each write first seeks back
		        // to where the last write ended. For example, if the reader stopped at 10 and the
		        // writer had reached 25, the write appends at 25.
		        m_stdoutStream.Seek(m_stdoutWritePos, SeekOrigin.Begin);
		        m_stdout.WriteLine(line);
		        m_stdout.Flush();
		        m_stdoutWritePos = m_stdoutStream.Position;
		        // Pulse wakes one reader waiting on this stream for new data.
		        Monitor.Pulse(m_stdoutStream);
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(m_stdoutStream);
			}
		}

		protected void StdErrorHandler(object sender, DataReceivedEventArgs args)
		{
		    string line = args.Data;

			bool lockTaken = false;
			try
			{
				Monitor.Enter(m_stderrStream, ref lockTaken);

		        m_stderrStream.Seek(m_stderrWritePos, SeekOrigin.Begin);
		        m_stderr.WriteLine(line);
		        m_stderr.Flush();
		        m_stderrWritePos = m_stderrStream.Position;
		        Monitor.Pulse(m_stderrStream);
			}
			finally
			{
				if (lockTaken)
					Monitor.Exit(m_stderrStream);
			}
		}

		protected bool IsReady
		{
			get
			{
				bool lockTaken = false;
				try
            	{
					Monitor.Enter(m_readyLock, ref lockTaken);
	                return m_bIsReady;
            	}
            	finally
            	{
					if (lockTaken)
						Monitor.Exit(m_readyLock);
            	}
			}
			set
			{
				bool lockTaken = false;
				try
            	{
					Monitor.Enter(m_readyLock, ref lockTaken);
                	m_bIsReady = value;
	                // Waiters are woken only when IsReady becomes true. Clearing it wakes nobody.
	                if (value)
	                    Monitor.PulseAll(m_readyLock);
            	}
            	finally
            	{
					if (lockTaken)
						Monitor.Exit(m_readyLock);
            	}
			}
		}

		#endregion

		/// <summary>
		/// A TextReader over one of the shared output streams whose ReadLine blocks until a line is
		/// available or the process has stopped.
		/// </summary>
		protected class SyncStreamReader : TextReader
		{
			public SyncStreamReader(CyIOExecWrapper exec, Stream s)
			{
		        m_exec = exec;
		        m_reader = new StreamReader(s);
		        m_stream = s;
		        m_readPos = 0;
			}

			public override string ReadLine()
			{
				string retVal;

				bool lockTaken = false;
				try
				{
					Monitor.Enter(m_stream, ref lockTaken);

			        m_stream.Seek(m_readPos, SeekOrigin.Begin);
			        // A null from ReadLine means the reader has caught up with the writer. While
			        // the process runs, the loop waits for a pulse and then seeks back to the
			        // saved position before retrying. After IsRunning turns false, the null is
			        // returned.
			        while ((retVal = m_reader.ReadLine()) == null && m_exec.IsRunning)
			        {
			            Monitor.Wait(m_stream);
			            m_stream.Seek(m_readPos, SeekOrigin.Begin);
			        }
			        // The position is saved only when a line was read, so a failed attempt does
			        // not skip any data.
			        if (retVal != null)
			            m_readPos = m_stream.Position;
				}
				finally
				{
					if (lockTaken)
						Monitor.Exit(m_stream);
				}
			    
                return retVal;
			}
		    
            private CyIOExecWrapper m_exec;
		    private StreamReader m_reader;
		    private Stream m_stream;
		    /// <summary>
		    /// This is where the next ReadLine starts, kept apart from the writer's position in the
		    /// same stream.
		    /// </summary>
		    private long m_readPos;
		}

		// Sync structures
		private object m_readyLock = new object();
		/// <summary>
		/// Guards only m_bIsRunning.
		/// </summary>
		private object m_runningLock = new object();
		/// <summary>
		/// Serializes calls to TerminateProcess.
		/// </summary>
		private object m_terminationLock = new object();

		// Sync structures usage
		private SyncStreamReader m_stdoutReader, m_stderrReader;
		private bool m_bIsRunning;
		private bool m_bIsReady;

		// Execution related
		private Thread m_procThread;
		private Process m_proc;
		private string m_appPath;
		private string m_args;

		// Output, Input and Error handling
		private MemoryStream m_stdoutStream;
		/// <summary>
		/// The end of the data written so far, where the next handler call appends.
		/// </summary>
		private long m_stdoutWritePos;
		private StreamWriter m_stdout;
		private MemoryStream m_stderrStream;
		private long m_stderrWritePos;
		private StreamWriter m_stderr;
	}
}
