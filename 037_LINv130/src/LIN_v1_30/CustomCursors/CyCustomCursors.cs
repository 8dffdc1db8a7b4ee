/*
 * Builds Windows Forms cursors with the User32 LoadCursorFromFile call. The source is either a
 * cursor file path or raw cursor bytes; the bytes are written to a temporary file, loaded from
 * there, and the file is then deleted.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace LIN_v1_30.CustomCursors
{
    public class CyCustomCursors
    {
        [System.Runtime.InteropServices.DllImport("User32.dll", EntryPoint = "LoadCursorFromFile")]
        static extern IntPtr LoadCursorFromFile(string str);

        public static Cursor Create(string filename)
        {
            // A zero handle means the load failed, and in that case null is returned instead of a
            // Cursor.
            IntPtr ptr = LoadCursorFromFile(filename);
            if (!IntPtr.Zero.Equals(ptr))
            {
                return new Cursor(ptr);
            }
            return null;
        }

        public static Cursor Create(byte[] byteArray)
        {
            // The bytes go through a temp file with a fixed name because LoadCursorFromFile only
            // reads from a path. The file is deleted once the Cursor holds the handle.
            string file = Path.Combine(Path.GetTempPath(), "tmpCur.tmp");
            FileStream fs = File.Create(file);
            fs.Write(byteArray, 0, byteArray.Length);
            fs.Close();

            Cursor cur = new Cursor(LoadCursorFromFile(file));

            File.Delete(file);

            return cur;
        }
    }
}
