/*
 * Writes a comma-separated log of widget and sensor values to a text file, one row per sample. The
 * constructor builds one logger per widget, each followed by one per sensor of that widget, and
 * both the header and every row walk that single list in the same order so the columns line up.
 * StartLog opens the file, and the first WriteLogEntry after it writes the header lazily; StopLog
 * closes the file and re-arms the header. A static lock, shared by every instance, serializes the
 * file operations.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using CapSense.RegisterMap;

namespace CapSense.Tuner.Utils
{
    public class GarbeRiaLogger
    {
        private const char LOG_SEPARATOR = ',';
        private readonly CyParameters m_parameters;
        private readonly CyRegRam m_regRam;
        /// <summary>
        /// Static, so two instances writing at once also wait on each other.
        /// </summary>
        private static readonly Object m_writerLock = new Object();
        private readonly List<CyWidgetLogger> m_widgetLoggers;
        private readonly List<CySensorLogger> m_sensorLoggers;
        private readonly List<ICyLogger> m_loggers;
        private TextWriter m_logWriter;
        private bool m_wroteHeader;
        private DateTime m_lastStartTime;
        private int m_maxNumberOfSamples;
        private int m_currentNumberOfSamples;

        public GarbeRiaLogger(CyParameters parameters, CyRegRam regRam)
        {
            m_parameters = parameters;
            m_regRam = regRam;
            m_widgetLoggers = new List<CyWidgetLogger>();
            m_sensorLoggers = new List<CySensorLogger>();
            m_loggers = new List<ICyLogger>();
            m_lastStartTime = DateTime.Now;
            m_currentNumberOfSamples = 0;
            InitializeLoggers();
        }

        public bool IsLogRunning
        {
            get { return m_logWriter != null; }
        }

        public bool MaxSizeReached
        {
            // A limit of zero or less means unlimited; with a limit of 100, this turns true after
            // the hundredth entry. The class only reports this and does not stop logging by
            // itself.
            get { return (m_maxNumberOfSamples > 0) && (m_currentNumberOfSamples >= m_maxNumberOfSamples); }
        }

        public IEnumerable<CyWidget> Widgets
        {
            get { return m_widgetLoggers.Select(w => w.Widget); }
        }

        public IEnumerable<CySensor> Sensors
        {
            get { return m_sensorLoggers.Select(w => w.Sensor); }
        }

        public bool HasDataToLog
        {
            // True when at least one logger contributes a column; if none does, rows would hold
            // only the time.
            get { return m_loggers.Any(logger => logger.GetColumnNames().Any()); }
        }

        private void InitializeLoggers()
        {
            m_widgetLoggers.Clear();
            m_sensorLoggers.Clear();
            m_loggers.Clear();

            // Sensor registers sit in one flat list across all widgets, so this running index maps
            // each widget's local sensor to its global slot. For example, if widget 0 has 3
            // sensors, it uses slots 0 to 2, and widget 1 starts at slot 3.
            int sensorOffset = 0;
            for (int whichWidget = 0; whichWidget < m_regRam.WdgtList.Count; whichWidget++)
            {
                // The parameter widgets are indexed in step with the register widget list, so both
                // must share the same order.
                CyWidget widget = m_parameters.Widgets[whichWidget];
                CyRegRamWidget regRamWidget = m_regRam.WdgtList[whichWidget];
                CyRegBitArray enabled = m_regRam.WdgtStatus;
                var widgetLogger = new CyWidgetLogger(widget, regRamWidget, enabled, whichWidget);
                m_widgetLoggers.Add(widgetLogger);
                m_loggers.Add(widgetLogger);
                for (int whichSensor = 0; whichSensor < widget.SensorCount; whichSensor++)
                {
                    CySensor sensor = widget.Sensors[whichSensor];
                    CyRegRamSensor regRamSensor = m_regRam.SnsList[sensorOffset];
                    var sensorLogger = new CySensorLogger(sensor, regRamSensor);
                    m_sensorLoggers.Add(sensorLogger);
                    m_loggers.Add(sensorLogger);
                    sensorOffset++;
                }
            }
        }

        public void StartLog(string logFileName, bool logAppend, int maxNumberOfSamples)
        {
            lock (m_writerLock)
            {
                if (m_logWriter != null)
                {
                    // Closes any open file first. The lock is reentrant, so the nested lock in
                    // StopLog does not deadlock.
                    StopLog();
                }
                m_logWriter = new StreamWriter(logFileName, logAppend);
                // Resetting the start time makes WriteLogEntry drop samples stamped before this
                // restart.
                m_lastStartTime = DateTime.Now;
                m_maxNumberOfSamples = maxNumberOfSamples;
                m_currentNumberOfSamples = 0;
            }
        }

        public void StopLog()
        {
            lock (m_writerLock)
            {
                // Cleared so that the next log, even one appended to the same file, gets its own
                // header line.
                m_wroteHeader = false;
                if (m_logWriter != null)
                {
                    try
                    {
                        m_logWriter.Close();
                    }
                    catch (Exception)
                    {
                        // ignored
                    }
                }
                // Nulling the writer is what makes IsLogRunning false.
                m_logWriter = null;
            }
        }

        public void WriteLogHeader()
        {
            lock (m_writerLock)
            {
                if (IsLogRunning)
                {
                    m_logWriter.Write("Time");
                    m_logWriter.Write(LOG_SEPARATOR);
                    foreach (ICyLogger logger in m_loggers)
                    {
                        foreach (string name in logger.GetColumnNames())
                        {
                            m_logWriter.Write(name);
                            // Every column, including the last, is followed by a separator, so
                            // each line ends with a comma.
                            m_logWriter.Write(LOG_SEPARATOR);
                        }
                    }
                    m_logWriter.WriteLine();
                }
            }
        }

        public void WriteLogEntry(DateTime timeStamp)
        {
            // This check runs outside the lock, so it compares against whatever start time was
            // last set.
            if (timeStamp < m_lastStartTime)
            {
                // ignore logs that occured before our start time
                return;
            }
            lock (m_writerLock)
            {

                if (IsLogRunning)
                {
                    if (!m_wroteHeader)
                    {
                        // Called while this method already holds the lock, which works because C#
                        // locks are reentrant.
                        WriteLogHeader();
                        m_wroteHeader = true;
                    }

                    // Timestamps are written with millisecond precision in a sortable
                    // year-month-day layout.
                    m_logWriter.Write("{0:yyyy-MM-dd HH:mm:ss.fff}", timeStamp);
                    m_logWriter.Write(LOG_SEPARATOR);
                    foreach (ICyLogger logger in m_loggers)
                    {
                        foreach (uint value in logger.GetValues())
                        {
                            m_logWriter.Write(value);
                            m_logWriter.Write(LOG_SEPARATOR);
                        }
                    }
                    m_logWriter.WriteLine();
                    m_currentNumberOfSamples++;
                }
            }
        }
    }
}
