/*
 * Declares the state the main window works from: enums for busy, connection, power and text-edit
 * conditions, and a GUI_Status snapshot that can be copied without sharing its array. There are
 * also the session and per-protocol settings structs, and the interfaces through which dialogs
 * call back into the main form. Last come user32 imports for window placement and edit-control
 * messages.
 */
using System;
using System.Runtime.InteropServices;
using PortLibrary;

namespace USBtoI2C
{
    public enum Busy { IDLE, BUSY, BUSY_WAITING }
    public enum Connection { NOT_CONNECTED, CONNECTED }
    public enum Power { DISABLE, ENABLE, POWERED, NOT_POWERED }

    /// <summary>State of the flags-chart settings window; CLOSED is the state in which it can be shown.</summary>
    public enum WinState { Show = 0, CLOSED = 0, Hide = 1 }

    /// <summary>
    /// The values are single bits that combine: SELECTED | TEXT_NOT_EMPTY is 5, and one condition
    /// is tested with a mask or HasFlag.
    /// </summary>
    [Flags]
    public enum TextEdit
    {
        NONE = 0, SELECTED = 1, TEXT_EDITABLE = 2, TEXT_NOT_EMPTY = 4, TEXT_NOT_EMPTY_STATUS_WINDOW = 8,
        TEXT_NOT_EMPTY_FILE_WINDOW = 16, BUFFER_NOT_EMPTY = 32,
    }

    /// <summary>What the main window shows; UpdateControls acts only when it differs from the last copy.</summary>
    public struct GUI_Status
    {
        public Busy Busy;
        public Connection Connection;
        public Power Power;
        public TextEdit TextEdit;
        public WinState flChartWinState;
        public enum_Interfaces protocol;
        public string PortName;
        public byte[] programmerCaps;
        public int Voltage1, Voltage2;

        /// <summary>
        /// IsBusy is true in both BUSY and BUSY_WAITING.
        /// </summary>
        public bool IsIdle() { return Busy == Busy.IDLE; }
        public bool IsBusy() { return Busy != Busy.IDLE; }

        public void CopyTo(ref GUI_Status to)
        {
            // Struct assignment copies every field but would leave both copies sharing the caps
            // array, so the array is cloned. The copy then keeps its own bytes when this status's
            // array is changed in place.
            to = this;
            to.programmerCaps = programmerCaps == null ? null : (byte[])programmerCaps.Clone();
        }
    }

    /// <summary>The settings of the session: port, protocol, voltage, file folders.</summary>
    public struct Cache
    {
        public string m_sPort;
        public enum_Interfaces m_protocol;
        public enum_Voltages m_VoltageSource;
        public ProtConfig m_ProtConfigVar;
        public string m_OpenScriptFilePath, m_OpenBootLoaderFilePath, m_SaveScriptFileAsPath, m_SaveReceiveScriptFileAsPath;
        public string m_OpenVarSettingsPath, m_SaveVarSettingsPath, m_SaveBustFileNamePath;
    }

    /// <summary>Per-protocol settings, as the protocol configuration dialog edits them.</summary>
    public struct ProtConfig
    {
        public string portName;
        public enum_I2CSpeed speed;
        public enum_SpiBitOrder bitOrder;
        public enum_SpiMode mode;
        public int freq;
        public byte slaveSelect, interfaceVersion;
        public int comportBitsPerSec, comportDataBits;
        public string comportStopBit, comportParityType;
        public string mp3Pins;
        public int mp3BitsPerSec;
        public int ttBridgeI2CPins, dvkProg1I2CPins;
    }

    public interface IActions
    {
        void actLoadVars();
        void actProcessScriptEditor();
        void InitFlags();
        void ClearFlags();
        string GetSaveBustFileNamePath();
    }
    public interface IVarSettings
    {
        string GetOpenVarSettingsPath();
        string GetSaveVarSettingsPath();
    }
    public interface II2CBootloader
    {
        string GetOpenBLScriptFilePath();
        void CacheOpenBLScriptFilePath(string path);
    }
    public interface IExportDialog
    {
        int InitExportDialog();
    }
    public interface ICache
    {
        string GetPortName();
        enum_Interfaces GetProtocol();
        ProtConfig GetProtConfig();
    }
    public interface IData
    {
        bool IsBusy();
        bool IsConnected();
        int GetPortList(out string[] ports);
        int GetPower(out int power);
    }

    /// <summary>The Windows calls the form makes (user32; a stand-in library serves them under Mono).</summary>
    public static class Win32
    {
        /// <summary>
        /// Sent with SendMessage, EM_LINEINDEX returns the character index of the first character
        /// of a line in an edit control; a wParam of -1 means the caret's line.
        /// </summary>
        public const int EM_LINEINDEX = 0xBB;
        public const int SW_NORMAL = 1;
        public const int SW_MAXIMIZE = 3;
        /// <summary>
        /// This placement flag makes a minimized window restore to maximized; the SW_ values go in
        /// showCmd.
        /// </summary>
        public const int WPF_RESTORETOMAXIMIZED = 2;

        [StructLayout(LayoutKind.Sequential)]
        public struct POINT { public int X, Y; }

        [StructLayout(LayoutKind.Sequential)]
        public struct RECT { public int Left, Top, Right, Bottom; }

        /// <summary>
        /// Sequential layout matches the native WINDOWPLACEMENT, whose length field must hold the
        /// struct's size before GetWindowPlacement or SetWindowPlacement is called.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct WINDOWPLACEMENT
        {
            public int length, flags, showCmd;
            public POINT minPosition, maxPosition;
            public RECT normalPosition;
        }

        [DllImport("user32.dll")]
        public static extern IntPtr SendMessage(IntPtr hWnd, int msg, int wParam, IntPtr lParam);
        [DllImport("user32.dll")]
        public static extern bool GetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);
        [DllImport("user32.dll")]
        public static extern bool SetWindowPlacement(IntPtr hWnd, ref WINDOWPLACEMENT lpwndpl);
    }
}
