/*
 * Base class for PI tiles, with helpers that fill, enable and merge arrays of port interfaces.
 */
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    internal class CyPkBVPiTile : CyPkBVChipResource
    {
        public CyPkBVPiTile(CyLocation location, string name, CyPkBVLog log)
            : base(location, name, log)
        {
        }

        protected void EnablePi(CyPkBVPortInterface[] outputPi)
        {
            for (int i = 0; i < outputPi.Length; i++)
            {
                outputPi[i].IsEnabled = true;
            }
        }

        /// <summary>
        /// Fills every slot of a caller-sized array with a new port interface at this tile's
        /// location. Names follow the pattern prefix, index, @, tile name, such as input_pairs3@
        /// followed by the tile name.
        /// </summary>
        protected void ConstructPi(CyPkBVPortInterface[] tile, string prefix)
        {
            for (int i = 0; i < tile.Length; i++)
            {
                string name = prefix + i.ToString() + "@" + m_name;
                tile[i] = new CyPkBVPortInterface(this.Location, name, Log);
            }
        }

        /// <summary>
        /// Copies src into dest starting at startIdx and returns the index after the last copy.
        /// dest must have room for src.Length more entries.
        /// </summary>
        protected int Concatenate(CyPkBVPortInterface[] dest, CyPkBVPortInterface[] src,
                                   int startIdx)
        {
            for (int i = 0; i < src.Length; i++)
            {
                dest[startIdx++] = src[i];
            }

            return startIdx;
        }

        /// <summary>
        /// Works like Concatenate but reversed: src [a, b, c] at startIdx 5 gives dest[5] = c,
        /// dest[6] = b, dest[7] = a and returns 8.
        /// </summary>
        protected int RevConcatenate(CyPkBVPortInterface[] dest, CyPkBVPortInterface[] src,
                                      int startIdx)
        {
            for (int i = src.Length - 1; i >= 0; i--)
            {
                dest[startIdx++] = src[i];
            }

            return startIdx;
        }
    }
}
