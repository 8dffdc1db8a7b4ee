/*
 * Times named actions with CyProfTimer instances. Each action has a label and a verbosity level,
 * set up in CreateMaps. An action is timed only while its level is at or below ActiveLevel, or
 * while it has been explicitly enabled; otherwise every timer call on it does nothing. Timers are
 * created on first use and reused, so the Starting, Latching and Finished calls for one action
 * share one timer. Finished also counts completions per action and, once
 * ProcessPerformanceLoggingData has loaded a spec file, hands the action, its hit number and its
 * total time to CyPerformanceLoggingData. That class appends the time to CSV-style files for
 * matching entries. The static overloads do nothing when the manager is null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace NorleNo.Common.Base
{
    public class CyLogMgr
    {
        /// <summary>
        /// CreateMaps must run before anything indexes the maps; all arrays are sized by
        /// m_actionLength, which is set by its field initializer before this body runs.
        /// </summary>
        public CyLogMgr()
        {
            CreateMaps();

            m_isActiveMap = new bool[m_actionLength];
            m_timers = new CyProfTimer[m_actionLength];

            // Every enum value starts at 0, so the increment in Finished never meets a missing
            // key.
            m_hitCounts = new Dictionary<CyLogAction, int>();
            foreach (CyLogAction action in Enum.GetValues(typeof(CyLogAction)))
            {
                m_hitCounts[action] = 0;
            }
        }

        /// <summary>
        /// Actions never passed to InitMap keep level 0 and a null label, so they are timed under
        /// the default ActiveLevel of 0.
        /// </summary>
        void InitMap(CyLogAction action, string label, int level)
        {
            int index = (int)action;
            m_levelMap[index] = level;
            m_labelMap[index] = label;
        }

        void CreateMaps()
        {
            m_labelMap = new string[m_actionLength];
            m_levelMap = new int[m_actionLength];

            int count = 0;

            ++count;
            // Level 0 is timed under the default ActiveLevel of 0; every other action here uses
            // level 3 and needs ActiveLevel of at least 3, or EnableAction.
            InitMap(CyLogAction.TestLogMgrLvl0, "TestLogMgrLvl0.", 0);
            ++count;
            InitMap(CyLogAction.TestLogMgrLvl3, "TestLogMgrLvl3.", 3);
            ++count;
            InitMap(CyLogAction.TestLogMgrLoop, "TestLogMgrLoop.", 3);
            ++count;
            InitMap(CyLogAction.CreateProject, "CreateProject.", 3);
            ++count;
            InitMap(CyLogAction.WorkspaceLoad, "WorkspaceLoad.", 3);

            ++count;
            InitMap(CyLogAction.DataSheetGeneration, "Generate project datasheet", 3);

            ++count;
            InitMap(CyLogAction.GenerateApi, "Generate Application", 3);
            ++count;
            InitMap(CyLogAction.Build, "Build", 3);
            ++count;
            InitMap(CyLogAction.Rebuild, "Rebuild", 3);
            ++count;
            InitMap(CyLogAction.Clean, "Clean", 3);

            ++count;
            InitMap(CyLogAction.FullDebug, "FullDebug.", 3);

            ++count;
            InitMap(CyLogAction.DebugProgram, "DebugProgram.", 3);
            ++count;
            InitMap(CyLogAction.DebugPerspChange, "DebugPerspChange.", 3);
            ++count;
            InitMap(CyLogAction.PreviewMove, "PreviewMove.", 3);
            ++count;
            InitMap(CyLogAction.PreviewPaste, "PreviewPaste.", 3);
            ++count;
            InitMap(CyLogAction.CommitMove, "CommitMove.", 3);
            ++count;
            InitMap(CyLogAction.CommitPaste, "CommitPaste.", 3);

            ++count;
            InitMap(CyLogAction.GDECopy, "GDECopy.", 3);
            ++count;
            InitMap(CyLogAction.GDEPaste, "GDEPaste.", 3);
            ++count;

            InitMap(CyLogAction.PasteIntoTarget, "PasteIntoTarget.", 3);

            ++count;
            InitMap(CyLogAction.PushOntoUndo, "PushOntoUndo.", 3);

            ++count;
            InitMap(CyLogAction.DragEnterSymbol, "DragEnterSymbol.", 3);
            ++count;
            InitMap(CyLogAction.SetupDragDropShape, "SetupDragDropShape.", 3);
            ++count;
            InitMap(CyLogAction.CreateInstShape, "CreateInstShape.", 3);
            ++count;
            InitMap(CyLogAction.InsertInst, "InsertInst.", 3);
            ++count;
            InitMap(CyLogAction.DragDropSymbol, "DragDropSymbol.", 3);
            
            ++count;
            InitMap(CyLogAction.DoBindInst, "DoBindInst.", 3);
            ++count;
            InitMap(CyLogAction.CreateMaster, "CreateMaster.", 3);

            ++count;
            InitMap(CyLogAction.Undo, "Undo.", 3);
            ++count;
            InitMap(CyLogAction.UndoStopSession, "UndoStopSession.", 3);

            ++count;
            InitMap(CyLogAction.ConnMakeUpToDate, "ConnMakeUpToDate.", 3);
            ++count;
            InitMap(CyLogAction.ConnProcessScrum, "ConnProcessScrum.", 3);
            ++count;
            InitMap(CyLogAction.GetMergeCandidates, "GetMergeCandidates.", 3);
            ++count;
            InitMap(CyLogAction.StoppingSession, "StoppingSession.", 3);
            ++count;
            InitMap(CyLogAction.MakeAllUpToDate, "MakeAllUpToDate.", 3);
            ++count;
            InitMap(CyLogAction.WireCleanup, "WireCleanup.", 3);
            ++count;
            InitMap(CyLogAction.MergeWires, "MergeWires.", 3);

            ++count;
            InitMap(CyLogAction.ElabSchMgr, "ElabSchMgr.", 3);
            ++count;
            InitMap(CyLogAction.BGElab, "BGElab.", 3);

            ++count;
            InitMap(CyLogAction.AppLaunch, "AppLaunch.", 3);

            ++count;
            InitMap(CyLogAction.DependencyCrawl, "DependencyCrawl.", 3);

            ++count;
            InitMap(CyLogAction.DeviceSelectorOpen, "DeviceSelectorOpen.", 3);
        }


        #region active / inactive
        /// <summary>
        /// Enabling overrides the level check. Disabling only removes that override, so an action
        /// whose level is within ActiveLevel is still timed.
        /// </summary>
        public void EnableAction(CyLogAction action)
        {
            m_isActiveMap[(int)action] = true;
        }

        public void DisableAction(CyLogAction action)
        {
            m_isActiveMap[(int)action] = false;
        }

        #endregion

        #region public properties
        /// <summary>
        /// Threshold compared with each action's level: with 3, both level-0 and level-3 actions
        /// are timed; with 0, only level-0 ones are.
        /// </summary>
        public int ActiveLevel
        {
            get { return m_activeLevel; }
            set { m_activeLevel = value; }
        }

        /// <summary>
        /// Incremented on every GrabTimer call that finds its action active (start, latch, finish,
        /// reset, suspend, resume), not only on completed timings.
        /// </summary>
        public int ActiveUseCount
        {
            get { return m_activeUseCount; }
        }
        #endregion

        #region start/finish/latch/etc
        public void Starting(CyLogAction action)
        {
            CyProfTimer t = GrabTimer(action);
            if (t == null) return;

            t.Start();
        }

        public void Finished(CyLogAction action)
        {
            this.Finished(action, true);
        }
        
        /// <summary>
        /// The hit count grows only when the action is active. The first counted finish gives hit
        /// 1, which is the number the logging spec's hit field is compared with.
        /// </summary>
        public void Finished(CyLogAction action, bool isPrintTimeSpan)
        {
            CyProfTimer t = GrabTimer(action);
            if (t == null) return;

            t.Stop(isPrintTimeSpan);

            m_hitCounts[action]++;

            // m_loggingData stays null until ProcessPerformanceLoggingData loads a spec file
            // without error.
            if (m_loggingData != null)
                m_loggingData.Log(action, m_hitCounts[action], t.TotalTimeString(String.Empty).Trim());
        }

        public void Latching(CyLogAction action, string tag)
        {
            CyProfTimer t = GrabTimer(action);
            if (t == null) return;

            t.Latch(tag);
        }

        public void Reset(CyLogAction action)
        {
            CyProfTimer t = GrabTimer(action);
            if (t == null) return;

            t.Reset();
        }

        public void Suspend(CyLogAction action)
        {
            CyProfTimer t = GrabTimer(action);
            if (t == null) return;

            t.Suspend(null);
        }

        public void Resume(CyLogAction action)
        {
            CyProfTimer t = GrabTimer(action);
            if (t == null) return;

            t.Resume();
        }

        #endregion

        #region static Start/finish/latch

        public static void Starting(CyLogMgr lm, CyLogAction action)
        {
            if (lm != null)
            {
                lm.Starting(action);
            }
        }

        public static void Finished(CyLogMgr lm, CyLogAction action)
        {
            if (lm != null)
            {
                lm.Finished(action);
            }
        }

        public static void Latching(CyLogMgr lm, CyLogAction action, string tag)
        {
            if (lm != null)
            {
                lm.Latching(action, tag);
            }
        }
        #endregion

        /// <summary>
        /// Example: an action at level 3 with ActiveLevel 0 returns null, so the caller does
        /// nothing; after EnableAction it returns that action's timer, created with its label on
        /// first use and reused afterwards.
        /// </summary>
        private CyProfTimer GrabTimer(CyLogAction actionAsEnum)
        {
            int action = (int)actionAsEnum;
            int level = m_levelMap[action];
            bool isActive = false;
            if (level <= m_activeLevel)
            {
                isActive = true;
            }
            if (m_isActiveMap[action])
            {
                isActive = true;
            }
            if (!isActive)
            {
                return null;
            }

            m_activeUseCount++;

            CyProfTimer t = m_timers[action];
            if (t == null)
            {
                t = new CyProfTimer(m_labelMap[action]);
                m_timers[action] = t;
            }
            return t;
        }

        /// <summary>
        /// Enables the test action so it is timed regardless of ActiveLevel, then starts it,
        /// latches it 20 times and finishes it.
        /// </summary>
        public void RunLoop(int n)
        {
            EnableAction(CyLogAction.TestLogMgrLoop);

            this.Starting(CyLogAction.TestLogMgrLoop);

            for (int i = 0; i < 20; i++)
            {
                this.Latching(CyLogAction.TestLogMgrLoop, "latching");
            }

            this.Finished(CyLogAction.TestLogMgrLoop);
        }

        /// <summary>
        /// Replaces any data loaded earlier; when the file cannot be read or parsed, Create returns
        /// null and file logging is switched off.
        /// </summary>
        public void ProcessPerformanceLoggingData(string ionputDataFile)
        {
            m_loggingData = CyPerformanceLoggingData.Create(ionputDataFile);
        }

        class CyPerformanceLoggingData
        {
            /// <summary>
            /// Each line holds a log file name, an action name, a hit number and a row prefix,
            /// separated by commas. For example, "perf.csv, Build, 2, BuildTime" logs the time of
            /// the second counted Build finish under the row BuildTime in perf.csv. A missing
            /// field, an unknown action name or a non-integer hit throws, and the whole file is
            /// then rejected with a message.
            /// </summary>
            internal static CyPerformanceLoggingData Create(string inputDataFile)
            {
                try
                {
                    string[] lines = File.ReadAllLines(inputDataFile);
                    List<Tuple<string, CyLogAction, int, string>> loggers = 
                        new List<Tuple<string, CyLogAction, int, string>>();

                    for (int line = 0; line < lines.Length; ++line)
                    {
                        // RemoveEmptyEntries drops empty fields, so a blank line gives zero fields
                        // and is skipped, while a line of only commas gives none either.
                        string[] data = lines[line].Split(new String[] { "," }, StringSplitOptions.RemoveEmptyEntries);
                        if (data.Length > 0)
                        {
                            string logFileName   = data[0].Trim();
                            string stringAction  = data[1].Trim();
                            string stringHit     = data[2].Trim();
                            string output        = data[3].Trim();

                            CyLogAction action = (CyLogAction)Enum.Parse(typeof(CyLogAction), stringAction);
                            int hitCount       = Int32.Parse(stringHit);

                            loggers.Add(Tuple.Create(logFileName, action, hitCount, output));
                        }
                    }
                    return new CyPerformanceLoggingData(loggers);
                }
                catch (Exception)
                {
                    CyApp.CurrentMsgMgr.WriteLine("Invalid performance logging data provided.");

                    return null;
                }
            }

            private CyPerformanceLoggingData(List<Tuple<string, CyLogAction, int, string>> actions)
            {
                m_loggingActions = actions;
            }

            /// <summary>
            /// Every entry that matches both the action and this hit number is processed, so one
            /// finish can write to several files. A failure on one entry is reported, and the loop
            /// goes on to the next.
            /// </summary>
            internal void Log(CyLogAction action, int hitCount, string time)
            {
                foreach (Tuple<string, CyLogAction, int, string> loggingAction in m_loggingActions)
                {
                    string logFile      = loggingAction.Item1;
                    CyLogAction toCheck = loggingAction.Item2;
                    int hit             = loggingAction.Item3;
                    string linePrefix   = loggingAction.Item4;


                    try
                    {
                        if (toCheck == action && hit == hitCount)
                        {
                            string[] logContents;
                            // The first line whose first field equals the prefix gets the time
                            // appended as a new field. If no line matches, a new "prefix,time"
                            // line is added; a missing file is created with just that line. The
                            // whole file is then rewritten.
                            if (File.Exists(logFile))
                            {
                                logContents = File.ReadAllLines(logFile);
                                bool appended = false;
                                for (int i = 0; i < logContents.Length; ++i)
                                {
                                    // StringSplitOptions.None keeps empty fields, so joining the
                                    // parts again reproduces the row before the time is appended.
                                    string[] line = logContents[i].Split(new string[] {","}, StringSplitOptions.None);
                                    if (line[0] == linePrefix)
                                    {
                                        List<string> w = new List<string>(line);
                                        w.Add(time);
                                        logContents[i] = String.Join(",", w);
                                        appended = true;
                                        break;
                                    }
                                }
                                if (!appended)
                                {
                                    List<String> fileContent = new List<String>(logContents);
                                    fileContent.Add(String.Join(",", new string[] {linePrefix, time}));
                                    logContents = fileContent.ToArray();
                                }
                            }
                            else
                            {
                                logContents = new string[1] { String.Join(",", new String[] { linePrefix, time }) };
                            }
                            File.WriteAllLines(logFile, logContents);
                        }
                        
                    }
                    catch(Exception)
                    {
                        CyApp.CurrentMsgMgr.WriteLine("Failed to log performance data for {0}.", linePrefix);
                    }

                }
            }

            private readonly List<Tuple<string, CyLogAction, int, string>> m_loggingActions;

        }

        private string[] m_labelMap;
        private int[] m_levelMap;

        /// <summary>
        /// The largest CyLogAction value plus one (ZZZ's), so every action indexes the arrays.
        /// </summary>
        private int m_actionLength = (int)CyLogAction.ZZZ;

        private int m_activeUseCount;
        /// <summary>
        /// Starts at 0, so by default only level-0 actions, and actions enabled with EnableAction,
        /// are timed.
        /// </summary>
        private int m_activeLevel;

        private bool[] m_isActiveMap;

        private CyProfTimer[] m_timers;
        /// <summary>
        /// Reset clears only the timer and leaves this count alone, so hit numbers keep rising for
        /// the lifetime of the manager.
        /// </summary>
        private Dictionary<CyLogAction, int> m_hitCounts;

        private CyPerformanceLoggingData m_loggingData;

    }
}
