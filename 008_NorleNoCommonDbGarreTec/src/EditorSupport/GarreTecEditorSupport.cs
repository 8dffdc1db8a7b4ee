// Written from its caller (026's graphical editor, the Copy command): what the GDE puts on the
// clipboard for its own Paste, read back by the editor's PasteClicked.
using System.Collections.Generic;
using System.IO;
using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.EditorSupport
{
    public static class GarreTecEditorSupport
    {
        /// <summary>The clipboard format the GDE's Paste reads.</summary>
        public const string ClipboardFormat = "NorleNo GDE Graphics";

        /// <summary>
        /// The cartons archived as Paste reads them: two points, the count and each pastable carton;
        /// null when none of them can be pasted.
        /// </summary>
        public static MemoryStream CreateClipboardStream(List<CyCarton> cartons, out string prefix)
        {
            prefix = ClipboardFormat;
            List<ICyPastable> pastables = new List<ICyPastable>();
            foreach (CyCarton carton in cartons)
            {
                ICyPastable pastable = carton as ICyPastable;
                if (pastable != null)
                {
                    pastables.Add(pastable);
                }
            }
            if (pastables.Count == 0)
            {
                return null;
            }
            MemoryStream stream = new MemoryStream();
            CyArchiver archiver = new CyArchiver(stream);
            archiver.BeginSession();
            archiver.Serialize(new CyPointF());
            archiver.Serialize(new CyPointF());
            archiver.Serialize(pastables.Count);
            foreach (ICyPastable pastable in pastables)
            {
                archiver.Serialize(pastable);
            }
            archiver.EndSession();
            stream.Seek(0, SeekOrigin.Begin);
            return stream;
        }
    }
}
