/*
 * Mapped SCB block instance built on the "m0s8scbcell" definition. It exposes clock, I2C and
 * master select signals through the ports that definition declares, and it records its operating
 * mode from the "scb_mode" property. ApplyPropSet must run before IOMode is read; until then
 * IOMode keeps the enum default 0, which is I2C. For code generation it hands slave select defines
 * to CyHOBTOScbCell and picks the register element name. As a permutable terminal it lets the four
 * master select lines trade places.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Device.FitLib.DesignWideResources.Pins;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [Guid("6CF3BBA3-A8EA-4fe4-ADA7-ED917DDFC5E0")]
    [CyTypeMapper, CySerializable(Version = 1)]
    internal class CyP4ScbCell : CyPkFFBCell, ICyPkCgCell, ICyPkCgSpecialCell, ICyPermutableTerminal
    {
        #region Construction
        /// <summary>
        /// Must match the select_m bus width declared in CyP4CompDefScbCell.
        /// </summary>
        public const int SELECTM_WIDTH = 4; // Four chip select bits

        protected CyP4ScbCell(CyArchiver ar)
            : base(ar)
        {
        }


        public CyP4ScbCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyP4CompDefScbCell.RawName), name)
        {
        }

        #endregion

        #region Member shortcuts

        public CyP4CompDefScbCell MyCompDef
        {
            get { return (CyP4CompDefScbCell)CompDef; }
        }

        #endregion

        /// <summary>
        /// If the property is absent or holds 0, the mode stays I2C; a stored 2, for example, sets
        /// UART. If the assignment throws, the catch block falls back to I2C.
        /// </summary>
        public void ApplyPropSet()
        {
            int mode = (int)ScbMode.I2C;
            CyName scbModeName = Design.NameMgr.FindName("scb_mode");
            CyProp prop = GetProp(scbModeName);

            if (prop != null)
            {
                if (prop.GetAs<int>() != (int)ScbMode.I2C)
                {
                    mode = prop.GetAs<int>();
                }
            }

            try
            {
                IOMode = (ScbMode)mode;
            }
            catch
            {
                IOMode = ScbMode.I2C;
            }
        }

        /// <summary>
        /// Current operating configuration of the SCB.
        /// </summary>
        public ScbMode IOMode { get; private set; }

        #region Properties

        public CySignal Clock
        {
            get { return GetSignal(MyCompDef.Clock); }
            set { SetSignal(value, MyCompDef.Clock); }
        }

        /// <summary>
        /// i indexes the four-bit select_m bus, so valid values are 0 to 3.
        /// </summary>
        public CySignal GetSelectM(int i)
        {
            return GetSignal(MyCompDef.SelectM, i);
        }

        public CySignal Scl
        {
            get { return GetSignal(MyCompDef.Scl); }
            set { SetSignal(value, MyCompDef.Scl); }
        }

        public CySignal Sda
        {
            get { return GetSignal(MyCompDef.Sda); }
            set { SetSignal(value, MyCompDef.Sda); }
        }
        #endregion

        #region ICyPkCgCell

        public void GenerateHeader(Dictionary<string, string> cgDict)
        {
            // Only the master select lines produce defines here; the shared CyHOBTOScbCell helper
            // builds them from the given key pattern.
            CyHOBTOScbCell.GenerateSlaveSelectHeader(cgDict, this, MyCompDef.SelectM, "__SS{0}_POSISTION");
        }

        public IEnumerable<string> RDLNames
        {
            get
            {
                // Virtualized SCB blocks have RDL CYREG_SCB0, whereas the physical block is CYREG_SCB0_0
                string elementName = "SCB";
                // When the register map has no element named exactly "SCB", the block id is
                // appended, so block 1 yields "SCB1".
                if (((CyPkChip)((DralaLix)DB.MappedDesign).Chip).Params.Device.RegisterMap.GetElementByFullName("SCB") == null)
                {
                    int index = ((CyPkFixedFunctionBlockBox)Carrier).Location.BlkId;
                    elementName += index;
                }
                yield return elementName;
            }
        }

        public IEnumerable<string> TrimPrefixes
        {
            get { yield break; }
        }

        #endregion

        #region ICyPermutableTerminal Members

        /// <summary>
        /// A select_m signal may be placed on any of indices 0 to 3, while every other port is held
        /// to the index it already has.
        /// </summary>
        public IEnumerable<int> GetValidIndices(CyPortDef portDef, int index)
        {
            if (portDef == MyCompDef.SelectM)
            {
                return Enumerable.Range(0, SELECTM_WIDTH);
            }
            else
            {
                return new int[] { index };
            }
        }

        #endregion

        #region New Type

        /// <summary>
        /// Values match the integers stored in the "scb_mode" property that ApplyPropSet casts.
        /// </summary>
        [CyTypeMapper]
        [Guid("DF3551A1-4EB3-4c22-BC06-F09DF0E6FA33")]
        public enum ScbMode
        {
            I2C = 0,
            SPI = 1,
            UART = 2,
            EZI2C = 3,
            EZSPI = 4,
            UNCONFIGURED = 5,
        }

        #endregion
    }
}
