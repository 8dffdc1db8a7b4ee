/*
 * Models the serial communication cell and chooses between I2C and SPI mode from an interface-type
 * property. I2CMode and SPIMode reflect that property only after ApplyPropSet runs; before then,
 * or when no string property is found, the mode is I2C. For code generation it reports the single
 * name COMM and no trim prefixes.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.M0S8.Mapped
{
    [CyTypeMapper]
    [CySerializable(Version = 1)]
    [Guid("22383BB0-46DA-466b-98F6-4C3507D16846")]
    internal class CyM0S8SscCell : CyPkFFBCell,ICyPkCgCell
    {
        private bool m_i2cMode = true;
        protected CyM0S8SscCell(CyArchiver ar) : base(ar) { }

        public CyM0S8SscCell(DralaLix design, CyName name)
            : base(design, design.CompDefMgr.Locate(CyM0S8CompDefSscCell.RawName), name)
        {
        }

        public void ApplyPropSet()
        {
            // Looks up if_type first and falls back to cy_if_type only when the first is absent.
            var name = Design.NameMgr.FindName("if_type");
            var prop = GetProp(name);
            if (prop == null)
            {
                name = Design.NameMgr.FindName("cy_if_type");
                prop = GetProp(name);
            }
            // Reset on each call so that a re-run without a string property does not keep an
            // earlier SPI setting.
            m_i2cMode = true;
            if ((prop != null) && prop.IsType<string>())
            {
                // The comparison is exact and case-sensitive, so any other string, such as "SPI"
                // or "i2c", selects SPI mode.
                m_i2cMode = (prop.GetAs<string>() == "I2C");
            }

        }
        public bool I2CMode
        {
            get
            {
                return m_i2cMode;
            }
        }

        /// <summary>
        /// Always the inverse of I2CMode, so there are only these two modes.
        /// </summary>
        public bool SPIMode
        {
            get
            {
                return !m_i2cMode;
            }
        }

        #region ICyPkCgCell Implementation
        public IEnumerable<string> RDLNames
        {
            get
            {
                yield return "COMM";
            }
        }
        public IEnumerable<string> TrimPrefixes
        {
            get
            {
                yield break;
            }
        }
        #endregion

    }
}
