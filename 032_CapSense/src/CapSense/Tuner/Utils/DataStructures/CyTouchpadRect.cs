/*
 * Pairs a drawing rectangle with an electrode kind and an index; the empty constructor leaves the
 * rectangle empty and the index zero.
 */
using System;
using System.Drawing;


namespace CapSense.Tuner.Utils.DataStructures
{
    public class CyTouchpadRect
    {
        public Rectangle Rectangle { get; set; }
        public CyEElectrodeKind Kind { get; set; }
        public int Index { get; set; }

        public CyTouchpadRect()
        {
        }

        public CyTouchpadRect(Rectangle rectangle, CyEElectrodeKind kind, int index)
        {
            Rectangle = rectangle;
            Kind = kind;
            Index = index;
        }
    }
}
