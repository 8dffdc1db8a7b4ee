/*
 * Models a Smart I/O switch cell. The definition registers one clock input and, for each of 8 pin
 * indices, data and gpio inputs and outputs, storing them in four parallel arrays. The cell
 * instance reads signals by pin index from those arrays. For code generation, the cell yields one
 * register-map name. That name is "PRGIO_PRT" when the map has it, otherwise "PRGIO_PRT" plus a
 * block number. The number comes from the device's signal-name map when it has a matching I/O
 * entry, or else from counting the switch cells present at lower block ids.
 */
using System;
using System.Collections.Generic;

using System.Runtime.InteropServices;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitterPSoC.M0S8.Arch;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CySerializable(
        Version = 1)]
    [Guid("0DA1CE65-F2D5-4C74-B947-3B163307E49B")]
    [CyTypeMapper]
    internal class CyP4CompDefSmartIoCell : CyHOBTOCompDef
    {
        //
        // Serialization 
        //
        protected CyP4CompDefSmartIoCell(CyArchiver ar)
            : base(ar)
        {
        }

        public const string RawName = "p4smartiocell";
        /// <summary>
        /// Sets the size of the four port arrays and the registration loop bound; valid indices for
        /// the cell's Get* methods are therefore 0 to 7, and anything else throws
        /// IndexOutOfRangeException.
        /// </summary>
        internal const int MAX_PINS_PER_PORT = 8;

        //
        // Constructors
        //
        public CyP4CompDefSmartIoCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.SWITCH_CELL)
        {
            Clock = AddPortDef("clock_smartio", CyDirection.Input, CySignalType.PKGCG);
            Clock.ClockFlags = PortDefClockFlags.IsSourcedFromClockTree | PortDefClockFlags.HasClockEdgeParam;

            // Example: for i = 3 this registers "data3_i", "data3_o", "gpio3_i" and "gpio3_o".
            for (int i = 0; i < MAX_PINS_PER_PORT; i++)
            {
                DataIn[i] = AddPortDef("data" + i + "_i", CyDirection.Input, CySignalType.PKGCG);
                DataOut[i] = AddPortDef("data" + i + "_o", CyDirection.Output, CySignalType.PKGCG);
                GpioIn[i] = AddPortDef("gpio" + i + "_i", CyDirection.Input, CySignalType.PKGCG);
                GpioOut[i] = AddPortDef("gpio" + i + "_o", CyDirection.Output, CySignalType.PKGCG);
            }
        }

        //
        // Ports
        //
        public readonly CyPortDef Clock;
        /// <summary>
        /// Field initialisers run before the constructor body, so these arrays already exist when
        /// the loop above fills them.
        /// </summary>
        public readonly CyPortDef[] DataIn = new CyPortDef[MAX_PINS_PER_PORT];
        public readonly CyPortDef[] DataOut = new CyPortDef[MAX_PINS_PER_PORT];
        public readonly CyPortDef[] GpioIn = new CyPortDef[MAX_PINS_PER_PORT];
        public readonly CyPortDef[] GpioOut = new CyPortDef[MAX_PINS_PER_PORT];

        /// <summary>
        /// Accepts only 7-character names and returns the character at index 4 minus '0'. For
        /// example, "data5_o" gives 5, "gpio2_i" gives 2, and "clock_smartio" gives -1.
        /// </summary>
        public static int GetIoIndexFromPortName(string portName)
        {
            if(portName.Length != 7) // [dataX_i or [dataX_o]]
            {
                return -1;
            }

            return portName[4] - '0';     // [dataX_i or [dataX_o]]
        }
    }

    [CySerializable(
        Version = 1)]
    [Guid("9ADEFC3E-7567-4793-B2B4-FE01A91D8129")]
    [CyTypeMapper]
    internal class CyP4SmartIoCell : CyHOBTOCell, ICyPkCgCell, ICyPkSmartIOCell
    {
        //
        // Serialization 
        //

        protected CyP4SmartIoCell(CyArchiver ar)
            : base(ar)
        {
        }

        //
        // Constructors
        //
        public CyP4SmartIoCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyP4CompDefSmartIoCell.RawName), name)
        {
        }

        private CyP4CompDefSmartIoCell MyCompDef
        {
            get { return (CyP4CompDefSmartIoCell)CompDef; }
        }

        #region ICyPkSmartIOCell

        /// <summary>
        /// Explicit interface member that forwards both get and set to the cell's inherited
        /// Location.
        /// </summary>
        CyPkLocation ICyPkSmartIOCell.Location
        {
            get { return Location; }
            set { Location = value; }
        }

        public CySignal GetDataIn(int idx)
        {
            // Looks up the port handle for pin idx in the definition, then returns the signal
            // attached to that port on this cell.
            return GetSignal(MyCompDef.DataIn[idx]);
        }

        public CySignal GetDataOut(int idx)
        {
            return GetSignal(MyCompDef.DataOut[idx]);
        }

        public CySignal GetGpioIn(int idx)
        {
            return GetSignal(MyCompDef.GpioIn[idx]);
        }

        public CySignal GetGpioOut(int idx)
        {
            return GetSignal(MyCompDef.GpioOut[idx]);
        }

        #endregion

        #region ICyPkCgCell

        public IEnumerable<string> RDLNames
        {
            get
            {
                CyPkChip chip = (CyPkChip)((DralaLix)DB.MappedDesign).Chip;
                CyDcDeviceParams devParams = chip.DeviceNode.DeviceParams;
                CyBlockRegMap regMap = chip.DeviceNode.RegisterMap;
                string popRdl = "PRGIO_PRT";

                // When the register map has the plain "PRGIO_PRT" element, the name is yielded
                // unchanged and no block number is appended.
                if (regMap.GetElementByFullName(popRdl) == null)
                {
                    CyPkFFBLocation location = (CyPkFFBLocation)Location;
                    int blk = location.BlkId;
                    bool isFound = false;

                    // The signal-name map is consulted only when the device names a signal map
                    // file; otherwise the code goes straight to the counting fallback below.
                    if (!string.IsNullOrEmpty(devParams.SignalMapNameFile))
                    {
                        // blk may be incorrect if any switch cell is unused in XIP designs.
                        // Find a io in this blk which has a valid internal mapping.
                        for (int i = 0; i < devParams.NumIoBoxesPerPort; i++)
                        {
                            // Example: blk 2 and i 0 give the key "SmartIO[2].io[0]"; the first
                            // I/O index with an entry replaces blk with that entry's Item2, and
                            // the search stops.
                            string sigName = string.Format("SmartIO[{0}].io[{1}]", blk, i);
                            Tuple<string, int, string, int> nameMap;
                            if (devParams.SignalNameMap.TryGetValue(sigName, out nameMap))
                            {
                                blk = nameMap.Item2;
                                isFound = true;
                                break;
                            }
                        }
                    }

                    // Fallback: blk becomes the number of switch cells present at indices below
                    // the original block id. Example: the original blk is 3, cells exist at 0 and
                    // 2 and none at 1, so blk becomes 2 and the name is "PRGIO_PRT2".
                    if (!isFound)
                    {
                        // Cannot find io with valid internal mapping in this blk.
                        // Artificially claculate the index based on total used switch cells.
                        int blkInput = blk;
                        blk = 0;
                        for (int i = 0; i < blkInput; i++)
                            if (chip.GetFFBAt(CyPkFFBLocation.FFBType.SWITCH_CELL, i) != null)
                                blk++;
                    }

                    popRdl += blk;
                }
                yield return popRdl;
            }
        }

        public IEnumerable<string> TrimPrefixes { get { yield break; } }

        /// <summary>
        /// Explicit interface member that exposes the cell's inherited Name.
        /// </summary>
        CyName ICyPkSmartIOCell.Name
        {
            get { return Name; }
        }

        #endregion
    }
}
