/*
 * Supplies the widget-type column of a grid: the column's cell template, the drop-down contents
 * and the pictures for each entry. The drop-down data has two levels. Each widget type is an item,
 * and its sub-items are the sensing modes allowed for it, held in static arrays and gathered into
 * ALL_ITEMS after an Empty placeholder. A drop-down is filled from such a sequence and defaults to
 * that placeholder. Each sub-item loads its picture at construction from embedded bytes into a
 * Metafile, while GetDropDownIcon separately picks a small icon from a type and mode.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.IO;

namespace CapSense.Controls
{
    /// <summary>
    /// Grid column whose cell template is a CyWidgetTypeCell, so each new cell in the column edits
    /// a widget type and sensing mode pair.
    /// </summary>
    public class CyWidgetTypeColumn : DataGridViewColumn
    {
        public CyWidgetTypeColumn()
            : base(new CyWidgetTypeCell())
        {
        }
    }

    /// <summary>
    /// Closes the generic drop-down cell over widget type and sensing mode; all behavior comes from
    /// the base class.
    /// </summary>
    public class CyWidgetTypeCell : CyDropDownCell<CyEWidgetType, CyESensingMode>
    {
        public CyWidgetTypeCell()
            : base()
        {
        }
    }

    /// <summary>
    /// Drop-down holding widget entries; the static tables below define which sensing modes each
    /// widget type offers.
    /// </summary>
    public class CyWidgetDropDown : CyDropDown<CyEWidgetType, CyESensingMode>
    {
        /// <summary>
        /// Each array lists the sensing modes offered for one widget type, in menu order. Building
        /// a sub-item loads its picture at once, so these initializers create the metafiles when
        /// the class's statics are first initialized.
        /// </summary>
        public static readonly CyWidgetDropDownSubItem[] BUTTON_ITEMS = new CyWidgetDropDownSubItem[]
        {
            new CyWidgetDropDownSubItem(CyEWidgetType.Button, CyESensingMode.CSD),
            new CyWidgetDropDownSubItem(CyEWidgetType.Button, CyESensingMode.CSX),
            new CyWidgetDropDownSubItem(CyEWidgetType.Button, CyESensingMode.ISX),
        };
        public static readonly CyWidgetDropDownSubItem[] LINEARSLIDER_ITEMS = new CyWidgetDropDownSubItem[]
        {
            new CyWidgetDropDownSubItem(CyEWidgetType.LinearSlider, CyESensingMode.CSD),
        };
        public static readonly CyWidgetDropDownSubItem[] RADIALSLIDER_ITEMS = new CyWidgetDropDownSubItem[]
        {
            new CyWidgetDropDownSubItem(CyEWidgetType.RadialSlider, CyESensingMode.CSD),
        };
        public static readonly CyWidgetDropDownSubItem[] MATRIXBUTTONS_ITEMS = new CyWidgetDropDownSubItem[]
        {
            new CyWidgetDropDownSubItem(CyEWidgetType.MatrixButtons, CyESensingMode.CSD),
            new CyWidgetDropDownSubItem(CyEWidgetType.MatrixButtons, CyESensingMode.CSX),
        };
        public static readonly CyWidgetDropDownSubItem[] TOUCHPAD_ITEMS = new CyWidgetDropDownSubItem[]
        {
            new CyWidgetDropDownSubItem(CyEWidgetType.Touchpad, CyESensingMode.CSD),
            new CyWidgetDropDownSubItem(CyEWidgetType.Touchpad, CyESensingMode.CSX),
        };
        public static readonly CyWidgetDropDownSubItem[] PROXIMITY_ITEMS = new CyWidgetDropDownSubItem[]
        {
            new CyWidgetDropDownSubItem(CyEWidgetType.Proximity, CyESensingMode.CSD),
            new CyWidgetDropDownSubItem(CyEWidgetType.Proximity, CyESensingMode.ISX),
        };
        public static readonly CyWidgetDropDownSubItem[] ENCODERDIAL_ITEMS = new CyWidgetDropDownSubItem[]
        {
            new CyWidgetDropDownSubItem(CyEWidgetType.EncoderDial, CyESensingMode.ISX),
        };

        /// <summary>
        /// Static initializers run in textual order, so the sub-item arrays above must stay
        /// declared before ALL_ITEMS or it would capture null arrays. The first entry is the Empty
        /// placeholder with key None, followed by one entry per widget type with its label, icon
        /// and sub-items.
        /// </summary>
        public static readonly CyWidgetDropDownItem[] ALL_ITEMS = new CyWidgetDropDownItem[]
        {
            CyWidgetDropDownItem.Empty,
            
            new CyWidgetDropDownItem(CyEWidgetType.Button, 
                Resources.Button, 
                (Image)Images.Button,  
                BUTTON_ITEMS),
            new CyWidgetDropDownItem(CyEWidgetType.LinearSlider, 
                Resources.LinearSlider, 
                (Image)Images.LinearSlider, 
                LINEARSLIDER_ITEMS),
            new CyWidgetDropDownItem(CyEWidgetType.RadialSlider, 
                Resources.RadialSlider, 
                (Image)Images.RadialSlider,
                RADIALSLIDER_ITEMS),
            new CyWidgetDropDownItem(CyEWidgetType.MatrixButtons, 
                Resources.MatrixButtons, 
                (Image)Images.MatrixButtons, 
                MATRIXBUTTONS_ITEMS),
            new CyWidgetDropDownItem(CyEWidgetType.Touchpad, 
                Resources.Touchpad, 
                (Image)Images.Touchpad, 
                TOUCHPAD_ITEMS),
            new CyWidgetDropDownItem(CyEWidgetType.Proximity, 
                Resources.Proximity, 
                (Image)Images.Proximity, 
                PROXIMITY_ITEMS),
            new CyWidgetDropDownItem(CyEWidgetType.EncoderDial, 
                Resources.EncoderDial, 
                (Image)Images.Proximity, 
                ENCODERDIAL_ITEMS),
        };

        /// <summary>
        /// Adds each item under its Key in sequence order; the Empty item becomes the default
        /// whether or not the sequence contains it.
        /// </summary>
        public CyWidgetDropDown(IEnumerable<CyWidgetDropDownItem> items)
        {
            foreach (CyWidgetDropDownItem item in items)
            {
                this.Items.Add(item.Key, item);
            }
            this.DefaultItem = CyWidgetDropDownItem.Empty;
        }

        /// <summary>
        /// Chooses the small icon from the widget type, consulting snsMode only for Proximity:
        /// (ISX, Proximity) gives IndProximityIcon, while (ISX, Button) gives the Button icon.
        /// </summary>
        public static Image GetDropDownIcon(CyESensingMode snsMode, CyEWidgetType wdgtType)
        {
            switch (wdgtType)
            {
                case CyEWidgetType.None:
                    return Images.AddWidget;
                case CyEWidgetType.Button:
                    return Images.Button;
                case CyEWidgetType.LinearSlider:
                    return Images.LinearSlider;
                case CyEWidgetType.MatrixButtons:
                    return Images.MatrixButtons;
                case CyEWidgetType.Proximity:
                    switch (snsMode)
                    {
                        case CyESensingMode.CSD:
                            return Images.Proximity;
                        default:
                            return Images.IndProximityIcon;
                    }
                // RadialSlider and EncoderDial share one icon.
                case CyEWidgetType.RadialSlider:
                case CyEWidgetType.EncoderDial:
                    return Images.RadialSlider;
                // Touchpad and any type not listed above fall here.
                default:
                    return Images.Touchpad;
            }
        }
    }

    public partial class CyWidgetDropDownItem : CyDropDownItem<CyEWidgetType, CyESensingMode>
    {
        /// <summary>
        /// Placeholder shown before a widget is chosen: type None, not selectable, no text, the
        /// add-widget image and a null sub-item array, since passing null to a params parameter
        /// gives null rather than an empty array.
        /// </summary>
        private static CyWidgetDropDownItem EMPTY_ITEM = new CyWidgetDropDownItem(CyEWidgetType.None, 
            false,
            String.Empty,
            Images.AddWidget, null);

        public static CyWidgetDropDownItem Empty
        {
            get { return EMPTY_ITEM; }
        }

        /// <summary>
        /// Forwards to the class's fuller constructor with CSD as the mode.
        /// </summary>
        private CyWidgetDropDownItem(CyEWidgetType type, bool selectable, string text, Image image, params CyWidgetDropDownSubItem[] subItems) :
            this(type, selectable, text, image, CyESensingMode.CSD, subItems) { }

        /// <summary>
        /// Entries built through this constructor are always selectable.
        /// </summary>
        public CyWidgetDropDownItem(CyEWidgetType type, string text, Image image, params CyWidgetDropDownSubItem[] subItems) :
            this(type, true, text, image, subItems) { }
    }

    public class CyWidgetDropDownSubItem : CyDropDownSubItem<CyEWidgetType, CyESensingMode>
    {
        /// <summary>
        /// The image is built from type and mode before the base constructor runs, and it may be
        /// null.
        /// </summary>
        public CyWidgetDropDownSubItem(CyEWidgetType type, CyESensingMode mode) :
            base(type, mode, GetWidgetImage(type, mode)) { }

        /// <summary>
        /// Maps a type and mode to embedded metafile bytes. It returns null for None, for a mode
        /// the type has no picture for (for example MatrixButtons with ISX) and for unknown types;
        /// LinearSlider, RadialSlider and EncoderDial ignore the mode.
        /// </summary>
        private static byte[] GetWidgetImageByteStream(CyEWidgetType type, CyESensingMode mode)
        {
            switch (type)
            {
                case CyEWidgetType.None:
                    return null;
                case CyEWidgetType.Button:
                    switch (mode)
                    {
                        case CyESensingMode.CSD:
                            return Images.MetaCsdButton;
                        case CyESensingMode.CSX:
                            return Images.MetaCsxButton;
                        case CyESensingMode.ISX:
                            return Images.MetaIsxProximity;
                        default:
                            return null;
                    }
                case CyEWidgetType.LinearSlider:
                    return Images.MetaLinearSlider;
                case CyEWidgetType.RadialSlider:
                case CyEWidgetType.EncoderDial:
                    return Images.MetaRadialSlider;
                case CyEWidgetType.MatrixButtons:
                    switch (mode)
                    {
                        case CyESensingMode.CSD:
                            return Images.MetaCsdMatrixButtons;
                        case CyESensingMode.CSX:
                            return Images.MetaCsxMatrixButtons;
                        default:
                            return null;
                    }
                case CyEWidgetType.Touchpad:
                    switch (mode)
                    {
                        case CyESensingMode.CSD:
                            return Images.MetaCsdTouchpad;
                        case CyESensingMode.CSX:
                            return Images.MetaCsxTouchpad;
                        default:
                            return null;
                    }
                case CyEWidgetType.Proximity:
                    switch (mode)
                    {
                        case CyESensingMode.CSD:
                            return Images.MetaProximity;
                        case CyESensingMode.ISX:
                            return Images.MetaIsxProximity;
                        default:
                            return null;                            
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Decodes the bytes through a memory stream; a null byte array yields a null Metafile
        /// instead of an exception.
        /// </summary>
        private static Metafile GetWidgetImage(CyEWidgetType type, CyESensingMode mode)
        {
            Metafile metaFile = null;
            byte[] widgetImage = GetWidgetImageByteStream(type, mode);
            if (widgetImage != null)
            {
                using (MemoryStream ms = new MemoryStream(widgetImage))
                {
                    metaFile = new Metafile(ms);
                }
            }
            return metaFile;
        }
    }
}
