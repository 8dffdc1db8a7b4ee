/*
 * Holds per-user view settings for the analog device editor: whether zoom fits the page, the zoom
 * scale, the scroll position in world coordinates, and a name-keyed map of item states. Settings
 * are written as attributes followed by a list of item states, and read back through a versioned
 * Deserialize that accepts only version 1. Attributes that are missing or fail to parse leave the
 * values already set in place. Clone goes through the copy constructor, which builds a new item
 * state for each entry instead of sharing the source's objects.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Xml;
using System.Xml.Serialization;

using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    [CyTypeMapper]
    [Guid("D442B0B8-DD66-4eee-B5BE-1CB213792B31")]
    internal class CyCustomAnalogDevData : CyCustomUserData
    {
        private const string ZOOM_TO_PAGE_KEY = "ZoomToPage";
        private const string ZOOM_SCALE_KEY = "ZoomScale";
        private const string SCROLL_X_KEY = "ScrollX";
        private const string SCROLL_Y_KEY = "ScrollY";
        private const string COMPONENT_STATES_KEY = "ComponentStates";

        #region constructors

        /// <summary>
        /// Defaults are zoom to page on, scale 1, scroll at the origin and an empty state map.
        /// </summary>
        public CyCustomAnalogDevData()
            : this(true, 1f, Point.Empty)
        {
        }

        public CyCustomAnalogDevData(CyCustomAnalogDevData src)
            : this(src.ZoomToPage, src.ZoomScale, src.ScrollPositionInWorld)
        {
            foreach (var istate in src.ComponentStates)
            {
                // Each state is copied, so editing a clone's item states leaves the source's
                // unchanged.
                ComponentStates.Add(istate.Key, new CyItemState(istate.Value));
            }
        }

        private CyCustomAnalogDevData(bool zoomToPage, float zoomScale, Point scrollPositionInWorld)
        {
            ZoomToPage = zoomToPage;
            ZoomScale = zoomScale;
            ScrollPositionInWorld = scrollPositionInWorld;
            // Both public constructors chain here, so ComponentStates starts out as an empty,
            // non-null map.
            ComponentStates = new Dictionary<string, CyItemState>();
        }

        #endregion

        /// <summary>
        /// Returns Ok without doing any work.
        /// </summary>
        public override CyErr DeserializationCleanup(CyAbsPath canonicalAnchor)
        {
            CyErr err = CyErr.Ok;

            return err;
        }

        protected override void Deserialize(int version, XmlReader reader, string expectedTag)
        {
            switch (version)
            {
                case 1:
                    Deserialize_v1(reader, expectedTag);
                    break;

                default:
                    // Any version other than 1 throws instead of being read partially.
                    throw new CyXmlUnknownVersion(GetType().ToString(), version, reader.Depth);
            }
        }

        private void Deserialize_v1(XmlReader reader, string expectedTag)
        {
            CyDebug.SuppressUnused(expectedTag);

            // A missing attribute yields null, which TryParse rejects, so the current value stays.
            string zoomToPageStr = reader[ZOOM_TO_PAGE_KEY];
            bool isZoomToPage;
            if (bool.TryParse(zoomToPageStr, out isZoomToPage))
            {
                ZoomToPage = isZoomToPage;
            }

            string zoomScaleStr = reader[ZOOM_SCALE_KEY];
            float zoomScale;
            if (float.TryParse(zoomScaleStr, out zoomScale))
            {
                ZoomScale = zoomScale;
            }

            string scrollXStr = reader[SCROLL_X_KEY];
            string scrollYStr = reader[SCROLL_Y_KEY];
            int xInt;
            int yInt;

            // The scroll point changes only if both coordinates parse; for example X="10" with Y
            // missing keeps the previous point.
            if (Int32.TryParse(scrollXStr, out xInt) && Int32.TryParse(scrollYStr, out yInt))
            {
                ScrollPositionInWorld = new Point(xInt, yInt);
            }

            List<CyItemState> itemStates = new List<CyItemState>();

            CyXmlSerializableTools.ReadToContent(reader);

            CyXmlSerializableTools.ReadXmlListNoCount(reader, COMPONENT_STATES_KEY, itemStates);

            if (itemStates.Count > 0)
            {
                CyXmlSerializableTools.ReadToContent(reader);
            }

            foreach (var itemState in itemStates)
            {
                // Indexer assignment means that, when two states share a Name, the last one read
                // wins instead of throwing as Add would.
                ComponentStates[itemState.Name] = itemState;
            }
        }

        protected override void WriteXmlContents(XmlWriter writer)
        {
            writer.WriteAttributeString(ZOOM_TO_PAGE_KEY, ZoomToPage.ToString());
            // The "r" round-trip format writes enough digits that parsing the text gives back the
            // same float.
            writer.WriteAttributeString(ZOOM_SCALE_KEY, ZoomScale.ToString("r"));
            writer.WriteAttributeString(SCROLL_X_KEY, ScrollPositionInWorld.X.ToString());
            writer.WriteAttributeString(SCROLL_Y_KEY, ScrollPositionInWorld.Y.ToString());
            // Only the values are written; on reading, the keys are rebuilt from each state's
            // Name, so a key and its state's Name must match.
            CyXmlSerializableTools.WriteSerializableListNoCount(writer, COMPONENT_STATES_KEY, ComponentStates.Values);
        }

        #region properties

        public bool ZoomToPage { get; set; }

        public float ZoomScale { get; set; }

        public Point ScrollPositionInWorld { get; set; }

        public Dictionary<string, CyItemState> ComponentStates { get; set; }

        protected override int Version
        {
            // Must stay in step with the versions that Deserialize handles; at present that is
            // only 1.
            get { return 1; }
        }

        #endregion

        public override ICyCustomData Clone()
        {
            return new CyCustomAnalogDevData(this);
        }
    }
}
