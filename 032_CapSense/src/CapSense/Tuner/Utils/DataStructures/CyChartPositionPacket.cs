using System;
using System.Collections.Generic;
using System.Linq;

namespace CapSense.Tuner.Utils.DataStructures
{
    /// <summary>
    /// Position and gestures chart data packet.
    /// </summary>
    public class CyChartPositionPacket
    {
        /// <summary>
        /// Widget name.
        /// </summary>
        public string WidgetName { get; private set; }

        /// <summary>
        /// Widget positions.
        /// </summary>
        public List<CyPosition> Positions { get; set; }

        /// <summary>
        /// Widget gesture id.
        /// </summary>
        public CyEGestureId GestureId { get; set; }

        /// <summary>
        /// Timestamp value.
        /// </summary>
        public DateTime TimeStamp { get; private set; }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="widgetName">Widget name.</param>
        /// <param name="timeStamp">Timestamp value.</param>
        public CyChartPositionPacket(string widgetName, DateTime timeStamp)
        {
            // Positions starts empty, so HasPos is false until something is added.
            Positions = new List<CyPosition>();
            // Gesture id starts as None until the caller sets one.
            GestureId = CyEGestureId.NoGesture;

            WidgetName = widgetName;
            TimeStamp = timeStamp;
        }

        /// <summary>
        /// Gets the value that defines whether packet has position data.
        /// </summary>
        public bool HasPos
        {
            get { return Positions.Count > 0; }
        }

        /// <summary>
        /// Gets the value that defines whether packet has valid positions.
        /// </summary>
        public bool HasNotNullPos
        {
            // True only if at least one position has an X value; empty placeholder entries do not
            // count.
            get { return Positions.Any(p => p.PosX != null); }
        }

        /// <summary>
        /// Add empty position.
        /// </summary>
        public void AddNullPacket()
        {
            // Adds a placeholder entry that counts for HasPos but not for HasNotNullPos.
            Positions.Add(CyPosition.EMPTY);
        }

        /// <summary>
        /// Add silder touch position.
        /// </summary>
        /// <param name="pos">Touch position.</param>
        public void AddSliderPacket(int pos)
        {
            Positions.Add(new CyPosition(pos));
        }

        /// <summary>
        /// Add CSD touchpad position.
        /// </summary>
        /// <param name="posX">X position.</param>
        /// <param name="posY">Y position.</param>
        public void AddCsdTouchpadPacket(int posX, int posY)
        {
            Positions.Add(new CyPosition(posX, posY));
        }

        /// <summary>
        /// Add CSD advanced touchpad position.
        /// </summary>
        /// <param name="posX">X position.</param>
        /// <param name="posY">Y position.</param>
        /// <param name="id">Node id.</param>
        public void AddCsdAdvancedTouchpadPacket(int posX, int posY, int id)
        {
            // CSD advanced touchpad has no Z reading, so a fixed 65535 is stored in its place.
            Positions.Add(new CyPosition(posX, posY, 65535, id));
        }

        /// <summary>
        /// Add CSX touch position.
        /// </summary>
        /// <param name="posX">X position.</param>
        /// <param name="posY">Y position.</param>
        /// <param name="posZ">Z position.</param>
        /// <param name="id">Touch id.</param>
        public void AddCsxTouchpadPacket(int posX, int posY, int posZ, int id)
        {
            Positions.Add(new CyPosition(posX, posY, posZ, id));
        }

        /// <summary>
        /// Gets the value that defines whether packet has a touch with a specified id.
        /// </summary>
        /// <param name="id">Touch id.</param>
        /// <returns>True if packet has a specified touch id; otherwise false.</returns>
        public bool HasId(int? id)
        {
            // Compares nullable ids, so passing null matches positions whose id is null.
            return Positions.Any(p => p.Id == id);
        }
    }
}
