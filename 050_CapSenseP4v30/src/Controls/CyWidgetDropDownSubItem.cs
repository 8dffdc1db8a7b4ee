/*
 * Builds a drop-down sub-item for a widget type and sensing mode, and hands the base class a
 * Metafile image made from embedded resource bytes. A static lookup picks the byte array, a second
 * static method turns it into a Metafile, and the constructor passes the result straight to the
 * base constructor. Combinations that have no image yield null.
 */
using System.IO;
using System.Drawing.Imaging;

namespace CapSense_P4_v3_0.Controls
{
    public class CyWidgetDropDownSubItem : CyDropDownSubItem<CyEWidgetType, CyESensingMode>
    {
        /// <summary>
        /// The image is computed by a static call inside the base initializer, because no instance
        /// exists yet; it can be null, for example for CyEWidgetType.None.
        /// </summary>
        public CyWidgetDropDownSubItem(CyEWidgetType type, CyESensingMode mode) : base(type, mode, GetWidgetImage(type, mode))
        {
        }

        private static byte[] GetWidgetImageByteStream(CyEWidgetType type, CyESensingMode mode)
        {
            switch (type)
            {
                case CyEWidgetType.None:
                    return null;
                case CyEWidgetType.Button:
                    // For buttons, matrix buttons and touchpads the mode selects a CSD or CSX
                    // image, and any other mode falls through to null.
                    switch (mode)
                    {
                        case CyESensingMode.CSD:
                            return ResourceGen.MetaCsdButton;
                        case CyESensingMode.CSX:
                            return ResourceGen.MetaCsxButton;
                    }
                    return null;
                // Sliders and proximity return the same image whatever the mode.
                case CyEWidgetType.LinearSlider:
                    return ResourceGen.MetaLinearSlider;
                case CyEWidgetType.RadialSlider:
                    return ResourceGen.MetaRadialSlider;
                case CyEWidgetType.MatrixButtons:
                    switch (mode)
                    {
                        case CyESensingMode.CSD:
                            return ResourceGen.MetaCsdMatrixButtons;
                        case CyESensingMode.CSX:
                            return ResourceGen.MetaCsxMatrixButtons;
                    }
                    return null;
                case CyEWidgetType.Touchpad:
                    switch (mode)
                    {
                        case CyESensingMode.CSD:
                            return ResourceGen.MetaCsdTouchpad;
                        case CyESensingMode.CSX:
                            return ResourceGen.MetaCsxTouchpad;
                    }
                    return null;
                case CyEWidgetType.Proximity:
                    return ResourceGen.MetaProximity;
                default:
                    return null;
            }
        }

        private static Metafile GetWidgetImage(CyEWidgetType type, CyESensingMode mode)
        {
            Metafile metafile = null;
            byte[] metaFileBytes = GetWidgetImageByteStream(type, mode);
            // A null byte array skips decoding, so the method returns null and no stream is
            // opened.
            if (metaFileBytes != null)
            {
                MemoryStream stream = new MemoryStream(metaFileBytes);
                metafile = new Metafile(stream);
                stream.Close();
            }
            return metafile;
        }
    }
}
