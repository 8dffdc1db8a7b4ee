using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using CapSense.Tuner.Controls.Charts;
using CapSense.Tuner.Utils.DataStructures;

namespace CapSense.Tuner
{
    /// <summary>
    /// Status of the Trial (successully completed or failed)
    /// </summary>
    public enum CyESnrResult
    {
        /// <summary>
        /// NA is zero, so a new or default value means no result yet.
        /// </summary>
        NA = 0, //Status is Not Available
        Pass,
        Fail
    }

    /// <summary>
    /// Method of calculation Noise in SNR test
    /// </summary>
    public enum CyESnrNoiseMethod
    {
        PeakToPeak = 0,
        RMS
    };

    /// <summary>
    /// Setting mode in SNR test
    /// </summary>
    public enum CyESnrMode
    {
        /// <summary>
        /// Parameters may change only while in Idle.
        /// </summary>
        Idle = 0,	//parameters can change between trials, not changing while trial or awaiting new data
        Noise,	//SNR Noise Acquire is in progress
        Signal	//SNR Signal acquire is in progress
    };

    /// <summary>
    /// State of the Trial.
    /// </summary>
    public enum CyESnrStatus
    {
        Disconnected = 0,
        NoSensor,
        Idle,
        Aborted,
        StartedNoise,
        CompletedNoise,
        StartedSignal,
        CompletedSignal
    };

    public enum CyESnrRawCountType
    {
        Noise = 0,
        Signal,
    }

    public enum CyETracingMode
    {
        Continuous = 0,
        Discontinuous
    }

    /// <summary>
    /// Command identifiers for automation mode; None is zero, the default.
    /// </summary>
    public enum CyEAutoCmdId
    {
        None = 0,
        Ping,
        GetParam,
        GetWidgetParam,
        GetSensorParam,
        GetRegValue,
        GetSnrNoise,
        GetSnrSignal,
        GetSnrValue,
        Close,
        Connect,
        Disconnect,
        StartReading,
        StopReading,
        ApplyToDevice,
        SetWidgetParam,
        SelectView,
        SelectWidget,
        SelectSensor,
        CheckWidget,
        CheckSensor,
        CheckAllWidgets,
        CheckAllSensors,
        SyncMode,
        SnrNoiseMethod,
        SnrAcquireNoise,
        SnrAcquireSignal,
        SnrClear,
        LogFile,
        LogAppend,
        LogDuration,
        LogEnabled,
        LogWidgetParam,
        LogSensorParam,
    }

    public enum CyESensorSelectAction
    {
        TreeView = 0,
        WidgetControl,
    }

    public enum CyMakeWrite
    {
        None = 0,
        One_Sensor,
        TMG_Properties,
        Write_All_Sensors,
        Suspend,
    }

    /// <summary>
    /// Type of series.
    /// </summary>
    public enum CySeriesKind
    {
        /// <summary>
        /// Scale with smaller steps.
        /// RawCount
        /// </summary>
        Raw = 0,

        /// <summary>
        /// Sigle value for the whole sensor.
        /// Baseline.
        /// </summary>
        Baseline,

        /// <summary>
        /// Scale with smaller steps.
        /// Signal (displaying raw - baseline).
        /// </summary>
        Signal,

        /// <summary>
        ///  Scale with smaller steps.
        ///  OnOff.
        /// </summary>
        On_Off,
    }

    public static class CyTunerHelper
    {
        /// <summary>
        /// Returns Threshold line name figured from ccItem text
        /// </summary>
        /// <param name="ccItem"></param>
        /// <param name="postfix"></param>
        /// <returns></returns>
        public static String CreateHysteresisLineName(object ccItem, string postfix)
        {
            string s = ccItem.ToString();
            int lastindex = s.LastIndexOf(' ');
            string widgetName = s.Remove(lastindex);

            return widgetName + " " + postfix;
        }

        /// <summary>
        /// Return byte value into the hex string format.
        /// </summary>
        /// <param name="value">byte value.</param>
        /// <returns>Hex string.</returns>
        public static string ToHex(this byte value)
        {
            // Always two uppercase hex digits; 10 gives "0x0A".
            return string.Format("0x{0:X2}", value);
        }

        /// <summary>
        /// Returns Image Format obtained from file name
        /// </summary>
        /// <param name="filename"></param>
        /// <returns></returns>
        public static ImageFormat GetImageFormat(string filename)
        {
            // Returns null for an unknown extension; callers must check it.
            ImageFormat format = null;

            // The match ignores case, so ".PNG" works, but ".jpeg" gives null.
            switch (Path.GetExtension(filename).ToLower())
            {
                case ".png":
                    format = ImageFormat.Png;
                    break;
                case ".jpg":
                    format = ImageFormat.Jpeg;
                    break;
                case ".gif":
                    format = ImageFormat.Gif;
                    break;
            }

            return format;
        }

        /// <summary>
        /// A copy of the object and all it holds, made through its XML form.
        /// </summary>
        public static object DeepCopy(object source)
        {
            var serializer = new System.Xml.Serialization.XmlSerializer(source.GetType());
            using (var stream = new MemoryStream())
            {
                serializer.Serialize(stream, source);
                stream.Position = 0;
                return serializer.Deserialize(stream);
            }
        }
    }
}
