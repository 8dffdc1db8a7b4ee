// Written from its callers (026's graphical editor, its symbol parameter editor; 022's device editor):
// the clipboard as the editors use it. Between Open and Close the formats set are gathered and then
// put on the system clipboard together, so the copies of one copy stand side by side.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace NorleNo.Common.Base
{
    public static class CyClipboard
    {
        private static DataObject s_pending;

        /// <summary>Starts a copy for the window.</summary>
        public static void Open(IntPtr owner)
        {
            s_pending = new DataObject();
        }

        /// <summary>The data, under the format named by the prefix.</summary>
        public static void SetClipboardData(MemoryStream stream, string format)
        {
            s_pending.SetData(format, false, new MemoryStream(stream.ToArray()));
        }

        /// <summary>The picture as an enhanced metafile.</summary>
        public static void SetClipboardData(Metafile metafile)
        {
            s_pending.SetData(DataFormats.EnhancedMetafile, false, metafile);
        }

        /// <summary>The picture as a bitmap; false when it cannot be taken.</summary>
        public static bool SetClipboardData(Bitmap bitmap, IntPtr hdc)
        {
            if (bitmap == null)
            {
                return false;
            }
            s_pending.SetData(DataFormats.Bitmap, true, bitmap);
            return true;
        }

        /// <summary>Puts what was set since Open on the clipboard.</summary>
        public static void Close()
        {
            if (s_pending != null)
            {
                Clipboard.SetDataObject(s_pending, true);
                s_pending = null;
            }
        }

        public static bool ContainsData(string format)
        {
            return Clipboard.ContainsData(format);
        }

        /// <summary>The data of the format on the clipboard; null when there is none.</summary>
        public static MemoryStream GetClipboardData(string format, IntPtr owner)
        {
            object data = Clipboard.GetData(format);
            Stream stream = data as Stream;
            if (stream == null)
            {
                return null;
            }
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            copy.Seek(0, SeekOrigin.Begin);
            return copy;
        }
    }
}
