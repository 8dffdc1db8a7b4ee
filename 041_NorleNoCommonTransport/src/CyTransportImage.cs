using System;
using NorleNo.Framework;
using System.Drawing;

namespace NorleNo.Common.Transport
{
    /// <summary>
    /// The images for the Transport.
    /// </summary>
    public class CyTransportImage
    {
        /// <summary>
        /// Adds all the predefined strips for this image.
        /// </summary>
        /// <param name="direct">Strip directory</param>
        public static void AddImageStrips(CyImageStripDirectory direct)
        {
            // Must be called before any of the icons below are drawn, since they name the strip
            // only by this ID.
            direct.Add(TRANSPORT_ID, transportImage);
        }

        /// <summary>
        /// The ID of the strip
        /// </summary>
        private static readonly CyUniqueID TRANSPORT_ID = new CyUniqueID("Transport", new Guid("CA79DC8A-C7D5-4874-BE80-5EA55D41D6DA"), "Transport Images");

        /// <summary>
        /// The bitmap of the image
        /// </summary>
        private static Bitmap transportImage = resource.images;

        /// <summary>
        /// The bitmap for the strip.
        /// </summary>
        public readonly Bitmap ImageList;

        /// <summary>
        /// The ID of the strip.
        /// </summary>
        public readonly CyUniqueID Id;

        /// <summary>
        /// The index in the strip.
        /// </summary>
        public readonly int Index;

        /// <summary>
        /// Represents a image strip icon.
        /// </summary>
        /// <param name="list">The strip bitmap.</param>
        /// <param name="id">The strip ID.</param>
        /// <param name="index">The index of the image within the strip.</param>
        public CyTransportImage(Bitmap list, CyUniqueID id, int index)
        {
            ImageList = list;
            Id = id;
            Index = index;
        }

        #region Publics

        /// <summary>
        /// The indexes follow the order of pictures in the strip bitmap; reordering the bitmap
        /// changes which icon each name shows.
        /// </summary>
        public static readonly CyTransportImage VisualIdentifyEnd = new CyTransportImage(transportImage, TRANSPORT_ID, 0);
        public static readonly CyTransportImage VisualIdentifyStart = new CyTransportImage(transportImage, TRANSPORT_ID, 1);

        public static readonly CyTransportImage DebugHWType = new CyTransportImage(transportImage, TRANSPORT_ID, 2);
        public static readonly CyTransportImage DebugChannel = new CyTransportImage(transportImage, TRANSPORT_ID, 3);
        public static readonly CyTransportImage DebugTarget = new CyTransportImage(transportImage, TRANSPORT_ID, 4);


        #endregion
    }
}
