/*
 * Declares a crypto fixed-function cell as two cooperating types. The definition registers a
 * trigger input, a trigger output and an interrupt output. The cell instance finds that definition
 * through the design's CompDefMgr using the shared RawName, so that constant links the two. As an
 * ICyPkCgCell, the cell yields a single register-map name: "CRYPTO" when the device register map
 * has that element, otherwise "CRYPTO" followed by the block id of the cell's carrier. It reports
 * no trim prefixes.
 */
using System;
using System.Collections.Generic;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.Base;
using System.Runtime.InteropServices;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CySerializable(
        Version = 1)]
    [Guid("34DACA35-1559-44DC-8448-D58F85391204")]
    [CyTypeMapper]
    internal class CyP4CompDefCryptoCell : CyHOBTOCompDef
    {
        //
        // Serialization 
        //
        protected CyP4CompDefCryptoCell(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Key the cell constructor passes to CompDefMgr.Locate; changing it changes which
        /// definition every CyP4CryptoCell resolves.
        /// </summary>
        public const string RawName = "p4cryptocell";

        //
        // Constructors
        //
        public CyP4CompDefCryptoCell(DralaLix d)
            : base(d, RawName, CyPkFFBLocation.FFBType.CRYPTO)
        {
            TrIn = AddPortDef("tr_in", CyDirection.Input, CySignalType.PKGCG);
            TrOut = AddPortDef("tr_out", CyDirection.Output, CySignalType.PKGCG);
            Interrupt = AddPortDef("interrupt", CyDirection.Output, CySignalType.PKGCG);
        }

        //
        // Ports
        //
        public readonly CyPortDef Interrupt;
        public readonly CyPortDef TrIn;
        public readonly CyPortDef TrOut;
    }

    [CySerializable(
        Version = 1)]
    [Guid("ACA2289A-8A88-48F1-AA12-8CBE840E0F28")]
    [CyTypeMapper]
    internal class CyP4CryptoCell : CyHOBTOCell, ICyPkCgCell
    {
        //
        // Serialization 
        //

        protected CyP4CryptoCell(CyArchiver ar)
            : base(ar)
        {
        }

        //
        // Constructors
        //
        public CyP4CryptoCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyP4CompDefCryptoCell.RawName), name)
        {
        }

        #region ICyPkCgCell

        public IEnumerable<string> RDLNames
        {
            get
            {
                string popRdl = "CRYPTO";

                CyPkChip chip = (CyPkChip)((DralaLix)DB.MappedDesign).Chip;
                ICyDcDevice devParams = chip.Params.Device;

                // Example: if the register map has no element named "CRYPTO" and the carrier's
                // block id is 1, the name yielded is "CRYPTO1".
                if (devParams.RegisterMap.GetElementByFullName(popRdl) == null)
                {
                    // The cast requires the carrier to be a CyPkFixedFunctionBlockBox; any other
                    // carrier type makes this getter throw InvalidCastException when enumerated.
                    int blk = ((CyPkFixedFunctionBlockBox)Carrier).Location.BlkId;
                    popRdl += blk;
                }

                yield return popRdl;
            }
        }

        /// <summary>
        /// Yields an empty sequence, so callers iterating it see no prefixes.
        /// </summary>
        public IEnumerable<string> TrimPrefixes { get { yield break; } }
        #endregion
    }
}
