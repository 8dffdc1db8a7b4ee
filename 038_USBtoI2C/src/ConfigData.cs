/*
 * Holds the variable and flag definitions and chart settings of the data views, and stores them
 * and other session settings on disk. Beside its serialized lists, ConfigData keeps packed tables
 * of the indices of active variables and flags. CreateIndexTable must run after the lists change
 * or are loaded, because the private table is never serialized and starts as 32 zeros. Clone
 * copies through an XML round trip and rebuilds the tables. VariablesPersistantData reads and
 * writes the whole ConfigData as XML, while PersistantData keeps single key=value settings in a
 * dictionary loaded once on first use and rewrites the whole file on each Set.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using I2C_ScriptEngine;

namespace USBtoI2C
{
    /// <summary>A script variable (@name): its bytes read from the bus make one value.</summary>
    public class VariableSettings
    {
        public bool Active;
        public string VariableName = "";
        public string Type = "BYTE";      // BYTE, INT, LONG INT, FLOAT
        public string Color = "Blue";
        /// <summary>
        /// Not serialized, so a clone or a loaded file starts with an empty list.
        /// </summary>
        [XmlIgnore] public List<int> f_indexes = new List<int>();

        public int Size
        {
            get
            {
                // The type name is matched case-insensitively, and any unknown type counts as a
                // one-byte BYTE.
                switch (Type.ToUpper()) { case "INT": return 2; case "LONG INT": case "FLOAT": return 4; default: return 1; }
            }
        }

        /// <summary>The value of little-endian bytes b (byte @0 is the lowest).</summary>
        public double Value(byte[] b)
        {
            // Copies at most four bytes into a zeroed buffer, so a short array reads as
            // zero-padded and an empty one gives 0. Example on a little-endian machine: INT from
            // {0x34, 0x12} gives 0x1234 = 4660, and {0xFF, 0xFF} gives -1 because INT is signed;
            // BYTE stays within 0..255.
            byte[] v = new byte[4];
            Array.Copy(b, v, Math.Min(4, b.Length));
            switch (Type.ToUpper())
            {
                case "INT": return BitConverter.ToInt16(v, 0);
                case "LONG INT": return BitConverter.ToInt32(v, 0);
                case "FLOAT": return BitConverter.ToSingle(v, 0);
                default: return v[0];
            }
        }
    }

    /// <summary>A flag: one bit (Number 1..16 names it) of a variable, drawn as a strip on the chart.</summary>
    public class FlagSettings
    {
        public bool Active;
        public int Number;
        public string FlagName = "";
        public string VariableName = "";
        public int Bit;
        public double Position;
        public bool Visible = true;
        public string Color = "Red";
        /// <summary>
        /// Current bit state, set through SetFlagValue; it is not serialized, so a clone starts
        /// with false.
        /// </summary>
        [XmlIgnore] public bool Value;
    }

    /// <summary>
    /// Chart options saved with the variables; AreVarsAndFlagsIdentical compares them field by
    /// field through their XML text.
    /// </summary>
    public class ChartSettings
    {
        public int Thickness = 2;
        public int Amplitude = 10;
        public enumAxisXUnits AxisX_Type = enumAxisXUnits.Counts_enum;
        public bool AutoRangeAxisY = true;
        public double AxisYMin = 0, AxisYMax = 255;
    }

    /// <summary>The variables (32), flags (16) and chart settings of the data views.</summary>
    public class ConfigData
    {
        public List<VariableSettings> VarSettings = new List<VariableSettings>();
        public List<FlagSettings> FlagsSettings = new List<FlagSettings>();
        public ChartSettings ChartSettingsStruct = new ChartSettings();
        /// <summary>
        /// Public but XmlIgnore, so it is filled only by CreateIndexTable.
        /// </summary>
        [XmlIgnore] public int[] aux_flags_indexes = new int[16];
        /// <summary>
        /// Private, so XmlSerializer skips it; it holds zeros until CreateIndexTable runs, and
        /// until then GetActiveVarsCount counts all 32 as active.
        /// </summary>
        int[] indexTable = new int[32];

        /// <summary>Rebuilds the tables of active variables and flags (each ends with -1).</summary>
        public void CreateIndexTable()
        {
            // A variable counts only when it is active and named.
            indexTable = Table(VarSettings.Select(v => v.Active && v.VariableName != ""), 32);
            aux_flags_indexes = Table(FlagsSettings.Select(f => f.Active), 16);
        }

        static int[] Table(IEnumerable<bool> active, int size)
        {
            // Packs the positions of true entries at the front, fills the rest with -1 and drops
            // positions past size. Example: flags true, false, true give 0, 2, -1, -1 and so on.
            int[] t = Enumerable.Repeat(-1, size).ToArray();
            int n = 0, i = 0;
            foreach (bool a in active) { if (a && n < size) t[n++] = i; i++; }
            return t;
        }

        /// <summary>
        /// Returns a copy, so changes by the caller do not reach the stored table.
        /// </summary>
        public void GetIndexTable(ref int[] table) { table = (int[])indexTable.Clone(); }
        public void GetFlagsIndexTable(ref int[] table) { table = (int[])aux_flags_indexes.Clone(); }
        /// <summary>
        /// Counts entries other than -1, which equals the number of active variables only after
        /// CreateIndexTable.
        /// </summary>
        public int GetActiveVarsCount() { return indexTable.Count(i => i != -1); }
        public int GetActiveFlagsCount() { return aux_flags_indexes.Count(i => i != -1); }
        /// <summary>
        /// The index addresses FlagsSettings directly, not the packed table.
        /// </summary>
        public void SetFlagValue(int index, bool value) { FlagsSettings[index].Value = value; }

        public VariableSettings FindVariable(string name)
        {
            // Matches the exact, case-sensitive name and returns null when no active variable has
            // it.
            return VarSettings.FirstOrDefault(v => v.Active && v.VariableName == name);
        }

        public void CopyTo(ref ConfigData to)
        {
            to = Clone();
        }

        public ConfigData Clone()
        {
            // Deep copy through XML: XmlIgnore fields are not carried over, so flag values reset
            // to false and variable f_indexes come back empty; the flag table is rebuilt below.
            var s = new XmlSerializer(typeof(ConfigData));
            var w = new StringWriter();
            s.Serialize(w, this);
            ConfigData c = (ConfigData)s.Deserialize(new StringReader(w.ToString()));
            c.CreateIndexTable();
            return c;
        }

        /// <summary>
        /// True when the chart settings are those of the copy, so what the dialog changed are the
        /// variables and flags.
        /// </summary>
        public bool AreVarsAndFlagsIdentical(ref ConfigData copy)
        {
            // Serializes both chart settings and compares the text, so every public field takes
            // part without being listed; copy is only read.
            var s = new XmlSerializer(typeof(ChartSettings));
            StringWriter a = new StringWriter(), b = new StringWriter();
            s.Serialize(a, ChartSettingsStruct);
            s.Serialize(b, copy.ChartSettingsStruct);
            return a.ToString() == b.ToString();
        }
    }

    /// <summary>The variables file (XML) in the user's settings folder.</summary>
    public static class VariablesPersistantData
    {
        public static string GetVarsIniFileName()
        {
            return PersistantData.GetCurrentUserPath() + "variables.xml";
        }

        public static void LoadFileToStruct(ref ConfigData data, string fileName)
        {
            try
            {
                // A missing file leaves data as it was.
                if (!File.Exists(fileName)) return;
                using (var f = File.OpenRead(fileName))
                {
                    ConfigData d = (ConfigData)new XmlSerializer(typeof(ConfigData)).Deserialize(f);
                    // A file whose lists are not exactly 32 variables and 16 flags is ignored, and
                    // a read or parse error is swallowed the same way. The tables are not rebuilt
                    // here, so the caller must call CreateIndexTable.
                    if (d.VarSettings.Count == 32 && d.FlagsSettings.Count == 16)
                    {
                        data.VarSettings = d.VarSettings;
                        data.FlagsSettings = d.FlagsSettings;
                        data.ChartSettingsStruct = d.ChartSettingsStruct;
                    }
                }
            }
            catch (Exception) { }
        }

        public static void SaveStructToFile(ConfigData data, string fileName)
        {
            try
            {
                // Errors in creating the folder or writing the file are swallowed, so a failed
                // save is silent.
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                using (var f = File.Create(fileName))
                    new XmlSerializer(typeof(ConfigData)).Serialize(f, data);
            }
            catch (Exception) { }
        }
    }

    /// <summary>
    /// Settings kept between sessions, one "key=value" line each in settings.ini in the user's
    /// folder for this program.
    /// </summary>
    public static class PersistantData
    {
        static Dictionary<string, string> values;

        public static string GetCurrentUserPath()
        {
            // Ends with a separator so that file names can be appended by plain concatenation.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "USBtoI2C") + Path.DirectorySeparatorChar;
        }

        static string FileName { get { return GetCurrentUserPath() + "settings.ini"; } }

        static Dictionary<string, string> Values
        {
            get
            {
                // Loaded once on first use; later edits of the file by other code are not seen.
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(FileName))
                        foreach (string l in File.ReadAllLines(FileName))
                        {
                            int i = l.IndexOf('=');
                            // Splits at the first '=': "a=b=c" gives key a and value "b=c". Lines
                            // without '=' or starting with it are skipped, and a repeated key
                            // keeps its last value.
                            if (i > 0) values[l.Substring(0, i)] = l.Substring(i + 1);
                        }
                }
                return values;
            }
        }

        static void Set(string key, object value)
        {
            // The invariant culture keeps numbers independent of the user's locale; a null value
            // becomes an empty string.
            Values[key] = Convert.ToString(value, CultureInfo.InvariantCulture) ?? "";
            try
            {
                Directory.CreateDirectory(GetCurrentUserPath());
                // The whole file is rewritten on each Set; a failed write is ignored, but the new
                // value stays in memory for the session.
                File.WriteAllLines(FileName, Values.Select(kv => kv.Key + "=" + kv.Value).ToArray());
            }
            catch (Exception) { }
        }

        static bool Get(string key, out string value)
        {
            return Values.TryGetValue(key, out value);
        }

        static bool Get(string key, out int value)
        {
            string s;
            // A missing or unparsable entry both give false, with value 0.
            value = 0;
            return Get(key, out s) && int.TryParse(s, out value);
        }

        static bool GetString(string key, out string value)
        {
            if (!Get(key, out value)) { value = ""; return false; }
            return true;
        }

        public static bool GetPort(out string v) { return GetString("Port", out v); }
        public static void SetPort(string v) { Set("Port", v); }
        public static bool GetProtocol(out int v) { return Get("Protocol", out v); }
        public static void SetProtocol(int v) { Set("Protocol", v); }
        public static bool GetVoltageSource(out int v) { return Get("VoltageSource", out v); }
        public static void SetVoltageSource(int v) { Set("VoltageSource", v); }
        public static bool GetChartQuality(out string v) { return GetString("ChartQuality", out v); }
        public static void SetChartQuality(string v) { Set("ChartQuality", v); }
        /// <summary>
        /// Here a missing or unparsable entry gives -1 instead of 0.
        /// </summary>
        public static bool GetChartScale(out int v) { bool r = Get("ChartScale", out v); if (!r) v = -1; return r; }
        public static void SetChartScale(int v) { Set("ChartScale", v); }
        public static bool GetChartMode(out int v) { bool r = Get("ChartMode", out v); if (!r) v = -1; return r; }
        public static void SetChartMode(int v) { Set("ChartMode", v); }
        public static bool GetSplitterDistance(out int v) { return Get("SplitterDistance", out v); }
        public static void SetSplitterDistance(int v) { Set("SplitterDistance", v); }
        public static bool GetTop(out int v) { return Get("Top", out v); }
        public static void SetTop(int v) { Set("Top", v); }
        public static bool GetLeft(out int v) { return Get("Left", out v); }
        public static void SetLeft(int v) { Set("Left", v); }
        public static bool GetBottom(out int v) { return Get("Bottom", out v); }
        public static void SetBottom(int v) { Set("Bottom", v); }
        public static bool GetRight(out int v) { return Get("Right", out v); }
        public static void SetRight(int v) { Set("Right", v); }
        public static bool GetMaximized(out int v) { return Get("Maximized", out v); }
        public static void SetMaximized(int v) { Set("Maximized", v); }
        public static bool GetOpenScriptFilePath(out string v) { return GetString("OpenScriptFilePath", out v); }
        public static void SetOpenScriptFilePath(string v) { Set("OpenScriptFilePath", v); }
        public static bool GetOpenBLScriptFilePath(out string v) { return GetString("OpenBLScriptFilePath", out v); }
        public static void SetOpenBLScriptFilePath(string v) { Set("OpenBLScriptFilePath", v); }
        public static bool GetSaveScriptFileAsPath(out string v) { return GetString("SaveScriptFileAsPath", out v); }
        public static void SetSaveScriptFileAsPath(string v) { Set("SaveScriptFileAsPath", v); }
        public static bool GetSaveReceiveScriptFileAsPath(out string v) { return GetString("SaveReceiveScriptFileAsPath", out v); }
        public static void SetSaveReceiveScriptFileAsPath(string v) { Set("SaveReceiveScriptFileAsPath", v); }
        public static bool GetOpenVarSettingsPath(out string v) { return GetString("OpenVarSettingsPath", out v); }
        public static void SetOpenVarSettingsPath(string v) { Set("OpenVarSettingsPath", v); }
        public static bool GetSaveVarSettingsPath(out string v) { return GetString("SaveVarSettingsPath", out v); }
        public static void SetSaveVarSettingsPath(string v) { Set("SaveVarSettingsPath", v); }
        public static bool GetSaveBustFileNamePath(out string v) { return GetString("SaveBustFileNamePath", out v); }
        public static void SetSaveBustFileNamePath(string v) { Set("SaveBustFileNamePath", v); }

        /// <summary>Reads the stored fields over config; missing fields keep their defaults.</summary>
        public static void GetProtocolConfig(ref ProtConfig config)
        {
            int i; string s;
            // Missing fields fall back to fixed defaults, except bitOrder, mode and the two pin
            // fields, which keep whatever config already held.
            config.speed = Get("Prot.speed", out i) ? (PortLibrary.enum_I2CSpeed)i : PortLibrary.enum_I2CSpeed.CLK_100kHz;
            if (Get("Prot.bitOrder", out i)) config.bitOrder = (PortLibrary.enum_SpiBitOrder)i;
            if (Get("Prot.mode", out i)) config.mode = (PortLibrary.enum_SpiMode)i;
            config.freq = Get("Prot.freq", out i) ? i : 100000;
            config.comportBitsPerSec = Get("Prot.comportBitsPerSec", out i) ? i : 9600;
            config.comportDataBits = Get("Prot.comportDataBits", out i) ? i : 8;
            config.comportStopBit = Get("Prot.comportStopBit", out s) ? s : "One";
            config.comportParityType = Get("Prot.comportParityType", out s) ? s : "None";
            config.mp3Pins = Get("Prot.mp3Pins", out s) ? s : "5 pin";
            config.mp3BitsPerSec = Get("Prot.mp3BitsPerSec", out i) ? i : 115200;
            if (Get("Prot.ttBridgeI2CPins", out i)) config.ttBridgeI2CPins = i;
            if (Get("Prot.dvkProg1I2CPins", out i)) config.dvkProg1I2CPins = i;
        }

        public static void SaveProtocolConfig(ProtConfig c)
        {
            // Each Set rewrites the file, so this writes it twelve times. The keys must match
            // those read in GetProtocolConfig, and enums are stored as their integer values.
            Set("Prot.speed", (int)c.speed); Set("Prot.bitOrder", (int)c.bitOrder); Set("Prot.mode", (int)c.mode);
            Set("Prot.freq", c.freq); Set("Prot.comportBitsPerSec", c.comportBitsPerSec); Set("Prot.comportDataBits", c.comportDataBits);
            Set("Prot.comportStopBit", c.comportStopBit); Set("Prot.comportParityType", c.comportParityType);
            Set("Prot.mp3Pins", c.mp3Pins); Set("Prot.mp3BitsPerSec", c.mp3BitsPerSec);
            Set("Prot.ttBridgeI2CPins", c.ttBridgeI2CPins); Set("Prot.dvkProg1I2CPins", c.dvkProg1I2CPins);
        }
    }
}
