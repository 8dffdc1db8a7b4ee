using System;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Db.DeviceDb.Arch;
using System.Diagnostics.CodeAnalysis;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;

namespace NorleNo.Device.FitterPSoC.Common.Mapper
{
    /// <summary>
    /// This class is simply a utility/compatibility class to make the mapper work
    /// inside the MapperClientFactory.
    /// </summary>
    internal class _SigAlias
    {
        /// <summary>
        /// Create a signal alias applied to a null signal.
        /// </summary>
        public _SigAlias() : this(null, CyPolarity.PolarityHigh) { }
        /// <summary>
        /// Create a signal alias:
        /// Polarity <see cref="CyPolarity.PolarityHigh"/>
        /// </summary>
        /// <param name="sig"></param>
        public _SigAlias(NorleNo.Common.Db.DeviceDb.Arch.CySignal sig) : this(sig, CyPolarity.PolarityHigh) { }
        /// <summary>
        /// Construct an alias with the object provided.
        /// </summary>
        /// <param name="sig">the signal.</param>
        /// <param name="p">the polarity.</param>
        public _SigAlias(NorleNo.Common.Db.DeviceDb.Arch.CySignal sig, CyPolarity p)
        {
            // A signal given without a polarity is taken as PolarityHigh.
            m_alias = sig; m_pol = p;
        }
        /// <summary>
        /// Construct a duplicate alias.
        /// </summary>
        /// <param name="o">the object being copied.</param>
        public _SigAlias(_SigAlias o)
        {
            // The copy shares the same signal object as the original.
            m_alias = o.m_alias; m_pol = o.m_pol;
        }
        /// <summary>An alias for a signal.</summary>
        public NorleNo.Common.Db.DeviceDb.Arch.CySignal m_alias;
        /// <summary>The polarity of the alias.</summary>
        public NorleNo.Common.Db.DeviceDb.Arch.CyPolarity m_pol;
    }

    /// <summary>
    /// The mapper uses this class to associate clock info objects.
    /// </summary>
    internal class CyMapperClockInfo : IComparable<CyMapperClockInfo>
    {
        /// <summary>
        /// Construct a mapper clock info object.
        /// </summary>
        /// <param name="info">The clock info object to use.</param>
        /// <param name="input">The pre-route input signal.</param>
        /// <param name="output">The post-route (and finalized) output.</param>
        /// <param name="aDigOut">The aDig Input Route.</param>
        /// <param name="clkCell">The cell backing this clock (which may be null)</param>
        public CyMapperClockInfo(ICyClockInfoQuery info,
                                 NorleNo.Common.Db.DeviceDb.Arch.CySignal input, 
                                 NorleNo.Common.Db.DeviceDb.Arch.CySignal output,
                                 NorleNo.Common.Db.DeviceDb.Arch.CySignal aDigOut, 
                                 CyPkClockCtrlCell clkCell)
        {
            // Info must not be null, since CompareTo dereferences it directly.
            Info = info;
            InSignal = input;
            OutSignal = output;
            ADigOutSignal = aDigOut;
            ClkCell = clkCell;
        }

        /// <summary>The clock Info (could be divider or clock)--never null!</summary>
        public readonly ICyClockInfoQuery Info;

        /// <summary>
        /// The Input signal (which may be cstSIGNAL_NULL) should never be null.
        /// </summary>
        public NorleNo.Common.Db.DeviceDb.Arch.CySignal InSignal 
        { 
            get { return m_inSignal; }
            set { m_inSignal = value; }
        }

        /// <summary>The final output 'v2' clock</summary>
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CySignal OutSignal;
        /// <summary>The final output 'v5 aDig' route</summary>
        public readonly NorleNo.Common.Db.DeviceDb.Arch.CySignal ADigOutSignal;
        /// <summary>The corresponding cell to this object.</summary>
        public readonly CyPkClockCtrlCell ClkCell;

        #region Private Data
        NorleNo.Common.Db.DeviceDb.Arch.CySignal m_inSignal;
        #endregion

        #region IComparable<CyMapperClockInfo> Members

        int IComparable<CyMapperClockInfo>.CompareTo(CyMapperClockInfo other)
        {
            // For LINQ to work proper, the object order has to be well ordered.
            // Clocks must be sorted by priority, but dividers may hang off clocks,
            // so they need to be sorted by their inputs.  Input == null for master
            // clocks so this should work.
            if (object.ReferenceEquals(other, null))
                return 1;
            // Ordering depends entirely on the clock info, so two entries with the same info
            // compare equal whatever their signals.
            return this.Info.CompareTo(other.Info);
        }

        #endregion
    }
}
