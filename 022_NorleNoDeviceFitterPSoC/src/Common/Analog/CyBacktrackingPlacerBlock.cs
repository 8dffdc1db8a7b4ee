/*
 * Wraps a device box as a block for the backtracking placer, recording its type, location and
 * enabled state. IO boxes get the IO_BLOCK_TYPE string, and fixed-function boxes get their block
 * type's text. Equality and hashing depend only on Location. This lets separate wrappers created
 * for the same location compare equal in sets and dictionaries.
 */
using System;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitLib.Tools.Placer;

namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    // ReSharper disable HeuristicUnreachableCode
    // ReSharper disable ConditionIsAlwaysTrueOrFalse

    internal class CyBacktrackingPlacerBlock : ICyBacktrackingBlock
    {
        public const string IO_BLOCK_TYPE = "IO";

        public string BlockType { get; private set; }

        public bool IsEnabled { get; private set; }

        public object Location { get; private set; }

        internal CyBacktrackingPlacerBlock(CyBox box)
        {
            CyPkIOBox ioBox = box as CyPkIOBox;
            // A box that is neither IO nor fixed-function leaves BlockType null.
            CyPkFixedFunctionBlockBox ffb = box as CyPkFixedFunctionBlockBox;

            if (ioBox != null)
            {
                BlockType = IO_BLOCK_TYPE;
            }
            else if (ffb != null)
            {
                BlockType = ffb.Location.BlkType.ToString();
            }

            Location = box.Location;
            IsEnabled = !box.IsDisabled;
        }

        /// <summary>
        /// Only the location is compared, so type and enabled state do not affect equality.
        /// </summary>
        public override bool Equals(object obj)
        {
            CyBacktrackingPlacerBlock peer = obj as CyBacktrackingPlacerBlock;
            return peer != null && peer.Location.Equals(Location);
        }

        public override int GetHashCode()
        {
            return Location.GetHashCode();
        }

        public override string ToString()
        {
            return Location.ToString();
        }
    }
}
