/*
 * Holds an optional touch position whose parts become null when the raw value equals a marker:
 * 65535 for X and Y, 255 for Z and 40 for Id. EMPTY has every part null, and HasNotNullPos checks
 * X only.
 */
using System;

namespace CapSense.Tuner.Utils.DataStructures
{
    [System.Diagnostics.DebuggerDisplay("X={PosX} Y={PosY} Z={PosZ} Id={Id}")]
    public class CyPosition
    {
        public static readonly CyPosition EMPTY = new CyPosition();

        public int? PosX { get; private set; }
        public int? PosY { get; private set; }
        public int? PosZ { get; private set; }
        public int? Id { get; private set; }

        private CyPosition()
        {
            PosX = null;
            PosY = null;
            PosZ = null;
            Id = null;
        }

        public CyPosition(int pos)
            : this()
        {
            // CyPosition(65535) has no X, so HasNotNullPos is false, while CyPosition(12) has X
            // equal to 12.
            PosX = pos == UInt16.MaxValue ? (int?)null : pos;
        }

        public CyPosition(int posX, int posY)
            : this()
        {
            PosX = posX == UInt16.MaxValue ? (int?)null : posX;
            PosY = posY == UInt16.MaxValue ? (int?)null : posY;
        }

        public CyPosition(int posX, int posY, int posZ, int id)
            : this()
        {

            PosX = posX == UInt16.MaxValue ? (int?)null : posX;
            PosY = posY == UInt16.MaxValue ? (int?)null : posY;
            PosZ = posZ == byte.MaxValue ? (int?)null : posZ;
            Id = id == 40 ? (int?)null : id;
        }

        public bool HasNotNullPos
        {
            get { return PosX.HasValue; }
        }
    }
}
