/*
 * Builds WinForms cursors through the Win32 LoadCursorFromFile call, either from a file path or
 * from bytes written to a temporary file.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.IO;

namespace LIN_v5_0.CustomCursors
{
    public class CyCustomCursors
    {
        [DllImport("User32.dll", EntryPoint = "LoadCursorFromFile")]
        private static extern IntPtr LoadCursorFromFile(string str);
        public static Cursor Create(string filename)
        {
            // A zero handle means the load failed, so this overload returns null.
            IntPtr cursPtr = LoadCursorFromFile(filename);
            IntPtr errPtr = IntPtr.Zero;
            if (!errPtr.Equals(cursPtr))
                return new Cursor(cursPtr);
            else
                return null;
        }

        public static Cursor Create(byte[] byteArray)
        {
            Cursor cursor;
            // The same temp file name is reused on every call and deleted once loaded.
            string path = Path.Combine(Path.GetTempPath(), "tmpCur.tmp");
            FileStream fs = File.Create(path);
            fs.Write(byteArray, 0, byteArray.Length);
            fs.Close();
            cursor = new Cursor(LoadCursorFromFile(path));
            File.Delete(path);
            return cursor;
        }    
    }
}
