/*
 * Supplies the widget entries of a drop-down menu: each entry pairs a widget type with a sensing
 * mode and an image. Sub-items turn that pair into a Metafile, read from embedded image bytes,
 * once when they are built. Items chain their constructors down to a generic base. A shared,
 * non-selectable item serves as the empty entry. The generic sub-item at the end holds the key,
 * sub-key and image, which cannot change after construction.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Drawing.Imaging;

namespace CapSense.Controls
{
    #region CyWidgetDropDownSubItem
    public class CyWidgetDropDownSubItem : CyDropDownSubItem<CyEWidgetType, CyESensingMode>
    {
        /// <summary>
        /// The image is resolved once here. It stays null when the type and mode have no matching
        /// picture.
        /// </summary>
        public CyWidgetDropDownSubItem(CyEWidgetType type, CyESensingMode mode) :
            base(type, mode, GetWidgetImage(type, mode))
        {
        }

        /// <summary>
        /// Some widget types ignore the mode: LinearSlider gives the same bytes for any mode, and
        /// RadialSlider and EncoderDial share one image. Others depend on it; for example, Button
        /// with ISX returns the ISX proximity image. None, an unlisted mode or an unlisted type
        /// returns null.
        /// </summary>
        private static Byte[] GetWidgetImageByteStream(CyEWidgetType type, CyESensingMode mode)
        {
            switch (type)
            {
                case CyEWidgetType.None:
                    return (null);
                case CyEWidgetType.Button:
                    switch (mode)
                    {
                        case CyESensingMode.CSD:
                            return (Images.MetaCsdButton);
                        case CyESensingMode.CSX:
                            return (Images.MetaCsxButton);
                        case CyESensingMode.ISX:
                            return (Images.MetaIsxProximity);
                        default:
                            return (null);
                    }
                case CyEWidgetType.LinearSlider:
                    return (Images.MetaLinearSlider);
                case CyEWidgetType.RadialSlider:
                case CyEWidgetType.EncoderDial:
                    return (Images.MetaRadialSlider);
                case CyEWidgetType.MatrixButtons:
                    switch (mode)
                    {
                        case CyESensingMode.CSD:
                            return (Images.MetaCsdMatrixButtons);
                        case CyESensingMode.CSX:
                            return (Images.MetaCsxMatrixButtons);
                        default:
                            return (null);
                    }
                case CyEWidgetType.Touchpad:
                    switch (mode)
                    {
                        case CyESensingMode.CSD:
                            return (Images.MetaCsdTouchpad);
                        case CyESensingMode.CSX:
                            return (Images.MetaCsxTouchpad);
                        default:
                            return (null);
                    }
                case CyEWidgetType.Proximity:
                    switch (mode)
                    {
                        case CyESensingMode.CSD:
                            return (Images.MetaProximity);
                        case CyESensingMode.ISX:
                            return (Images.MetaIsxProximity);
                        default:
                            return (null);
                    }
                default:
                    return (null);
            }
        }

        /// <summary>
        /// Wraps the chosen bytes in a MemoryStream and parses them as a metafile. When there are
        /// no bytes it returns null without creating a stream.
        /// </summary>
        private static Metafile GetWidgetImage(CyEWidgetType type, CyESensingMode mode)
        {
            Metafile ret = null;
            Byte[] imageByteStream = GetWidgetImageByteStream(type, mode);
            if (imageByteStream != null)
            {
                using (MemoryStream ms = new MemoryStream(imageByteStream))
                {
                    ret = new Metafile(ms);
                }
            }
            return (ret);
        }
    }
    #endregion

    #region CyWidgetDropDownItem
    public class CyWidgetDropDownItem : CyDropDownItem<CyEWidgetType, CyESensingMode>
    {
        /// <summary>
        /// The null argument binds to the private overload's subItems array, not to the mode. That
        /// gives this item type None, CSD mode, empty text, no sub-item array and selectable false.
        /// </summary>
        static CyWidgetDropDownItem EMPTY_ITEM = new CyWidgetDropDownItem(
            CyEWidgetType.None, false, String.Empty, Images.AddWidget, null);

        public CyWidgetDropDownItem(CyEWidgetType type, bool selectable, String text,
                             Image image, CyESensingMode mode, params CyWidgetDropDownSubItem[] subItems) :
            base(type, selectable, text, image, mode, subItems)
        {
        }

        /// <summary>
        /// Private shortcut that fills in CSD as the mode, for callers that have none to give.
        /// </summary>
        private CyWidgetDropDownItem(CyEWidgetType type, bool selectable, String text,
                                     Image image, params CyWidgetDropDownSubItem[] subItems) :
            this(type, selectable, text, image, CyESensingMode.CSD, subItems)
        { }

        /// <summary>
        /// Marks the item selectable and, through the private overload, uses CSD as its mode.
        /// </summary>
        public CyWidgetDropDownItem(CyEWidgetType type, String text,
                                     Image image, params CyWidgetDropDownSubItem[] subItems) :
            this(type, true, text, image, subItems)
        { }

        /// <summary>
        /// Returns the same shared instance on every call, so callers can compare against it by
        /// reference.
        /// </summary>
        public static CyWidgetDropDownItem Empty
        {
            get { return (EMPTY_ITEM); }
        }
    }
    #endregion
}

namespace CapSense
{
    #region CyDropDownSubItem
    /// <summary>
    /// A generic holder for a key, a sub-key and an image. The setters are private, so the values
    /// are fixed at construction.
    /// </summary>
    public class CyDropDownSubItem<T, S>
    {
        public T Key { get; private set; }
        public S SubKey { get; private set; }
        public Image Image { get; private set; }

        public CyDropDownSubItem(T key, S subKey, Image image)
        {
            Key = key;
            SubKey = subKey;
            Image = image;
        }
    }
    #endregion
}
