/*
 * A mutable value type holding X, Y and Z coordinates and an Id, all set by the constructor.
 */
namespace CapSense.Tuner.Utils.DataStructures
{
    public struct CyPoint
    {
        public int X;
        public int Y;
        public int Z;
        public int Id;

        public CyPoint(int x, int y, int z, int id)
        {
            Id = id;
            X = x;
            Y = y;
            Z = z;
        }
    }
}
