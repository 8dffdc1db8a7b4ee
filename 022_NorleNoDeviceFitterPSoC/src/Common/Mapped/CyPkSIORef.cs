/*
 * Models an SIO reference cell that links one reference signal to up to two IO cells. The
 * constructor puts the two IO cells into a two-slot vector and connects the given signal to the
 * sioref port. The fixed-state properties have no state of their own: getters return true when any
 * non-null IO cell reports the state, and setters write the value to every non-null IO cell.
 * Analog routing reports the reference signal only when it has more than one target, and
 * IsValidForAnalogPlaceAndRoute runs that same gathering.
 */
#region Using declarations

using System;
using System.Collections.Generic;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Device.FitterPSoC.Common.Arch;

#endregion

namespace NorleNo.Device.FitterPSoC.Common.Mapped
{
    /// <summary>
    ///  CyPkSIORef is a CyPkCell for a "SIORef" cell.
    /// </summary>
    [CySerializable(Version=1)]
    [CyTypeMapper]
    [System.Runtime.InteropServices.Guid("7E1FB88B-AD6D-4ee3-B899-42551D5DBB4E")]
    internal class CyPkSIORef : CyPkCell, ICyPkAnalogRoutingInfo, ICyPkCellDevViewerHelper
    {
        #region Constructors
        
        /// <summary>
        /// Constructor used for building custom archives.
        /// </summary>
        /// <param name="ar">The archiver to use.</param>
        protected CyPkSIORef(CyArchiver ar) : base(ar) { }

        public CyPkSIORef(DralaLix d, CyName nm, CySignal sioRef, CyPkIOCell io1, CyPkIOCell io2)
            : base(d, d.CompDefMgr.Locate(CyPkCompDefSIORef.RawName), nm)
        {
            // Slot 0 holds io1 and slot 1 holds io2. Either argument may be null; SIOCount, GetIO
            // and UserCompNames handle empty slots.
            m_ios = new CyVector<CyPkIOCell>();
            m_ios.SetSize(2);
            m_ios[0] = io1;
            m_ios[1] = io2;

            // Connect SIORef net
            SetSignal(sioRef, MyCompDef.Ref);
        }

        /// <summary>
        /// Forwards unchanged to the public constructor.
        /// </summary>
        public static CyPkSIORef Create(DralaLix d, CyName nm, CySignal sioRef, CyPkIOCell io1, CyPkIOCell io2)
        {
            return new CyPkSIORef(d, nm, sioRef, io1, io2);
        }
        #endregion

        #region Definition Accessor

        public CyPkCompDefSIORef MyCompDef
        {
            get { return (CyPkCompDefSIORef)CompDef; }
        }

        #endregion

        #region Accessors

        /// <summary>
        /// Returns the SIORef signal.
        /// </summary>
        public CySignal Ref
        {
            get { return GetSignal(MyCompDef.Ref); }
            set { SetSignal(value, MyCompDef.Ref); }
        }
        #endregion

        #region Fixed

        public override bool IsFixed
        {
            get
            {
                // Returns true as soon as one IO cell is fixed. With both slots empty or neither
                // cell fixed, it returns false.
                foreach (CyPkIOCell io in m_ios.NonNull)
                {
                    if (io.IsFixed)
                        return true;
                }
                return false;
            }
        }

        public override FixedBys Fixed
        {
            get
            {
                // Returns the Fixed value of the first fixed IO cell in slot order. For example,
                // if only io2 is fixed, the result is io2.Fixed; if no cell is fixed, the result
                // is NONE.
                foreach (CyPkIOCell io in m_ios.NonNull)
                {
                    if (io.IsFixed)
                        return io.Fixed;
                }
                return FixedBys.NONE;
            }

            set
            {
                // Writes the same value to each present IO cell, so the two cells stay in
                // agreement.
                foreach (CyPkIOCell io in m_ios.NonNull)
                {
                    io.Fixed = value;
                }
            }
        }

        /// <summary>
        /// Follows the same pattern as IsFixed and Fixed: the getter is true when either IO cell is
        /// true, and the setter overwrites both.
        /// </summary>
        public override bool FixedByUser
        {
            get
            {
                foreach (CyPkIOCell io in m_ios.NonNull)
                {
                    if (io.FixedByUser)
                        return true;
                }
                return false;
            }

            set
            {
                foreach (CyPkIOCell io in m_ios.NonNull)
                {
                    io.FixedByUser = value;
                }
            }
        }

        public override bool FixedByAnalogPR
        {
            get
            {
                foreach (CyPkIOCell io in m_ios.NonNull)
                {
                    if (io.FixedByAnalogPR)
                        return true;
                }
                return false;
            }

            set
            {
                foreach (CyPkIOCell io in m_ios.NonNull)
                {
                    io.FixedByAnalogPR = value;
                }
            }
        }

        public override bool FixedByInitialAnalogPR
        {
            get
            {
                foreach (CyPkIOCell io in m_ios.NonNull)
                {
                    if (io.FixedByInitialAnalogPR)
                        return true;
                }
                return false;
            }

            set
            {
                foreach (CyPkIOCell io in m_ios.NonNull)
                {
                    io.FixedByInitialAnalogPR = value;
                }
            }
        }

        public override bool FixedByExtPlacer
        {
            get
            {
                foreach (CyPkIOCell io in m_ios.NonNull)
                {
                    if (io.FixedByExtPlacer)
                        return true;
                }
                return false;
            }

            set
            {
                foreach (CyPkIOCell io in m_ios.NonNull)
                {
                    io.FixedByExtPlacer = value;
                }
            }
        }
        #endregion

        #region Bond Pad Routines

        /// <summary>
        /// An index outside 0..1 returns null instead of throwing, so a null result can mean a bad
        /// index or an empty slot.
        /// </summary>
        public CyPkIOCell GetIO(int idx)
        {
            if (idx < 0 || idx >= 2) return null;
            return m_ios[idx];
        }

        /// <summary>
        /// Returns null in every case. An out-of-range index leaves m_ios unchanged.
        /// </summary>
        public CyPkIOCell SetIO(CyPkIOCell io, int idx)
        {
            if (idx < 0 || idx >= 2) return null;
            m_ios[idx] = io;
            return null;
        }

        public int SIOCount
        {
            get
            {
                // Matches the two slots created in the constructor, so count lies in 0..2. For
                // example, with io1 set and io2 null, the count is 1.
                const int NUM_IOS = 2;
                int count = 0;
                for (int i = 0; i < NUM_IOS; ++i)
                {
                    if (m_ios[i] != null)
                    {
                        ++count;
                    }
                }

                return count;
            }
        }

        #endregion

        #region ICyPkAnalogRoutingInfo Members

        public void GatherRoutableAnalogSignals(CySet<CySignal> inputs, CySet<CySignal> outputs)
        {
            CySignal sig = Ref;
            {
                // A reference with zero or one target adds nothing. Only a signal shared by more
                // than one target is offered to the analog router.
                if (sig != null && (sig.Targets.Count > 1)) 
                {
                    CyPkRoutingUtils.AddSignalToSet(inputs, sig);
                }
            }
        }
        #endregion

        #region IPkCell Members

        public bool IsValidForAnalogPlaceAndRoute
        {
            get
            {
                // Uses new sets so the check does not change any caller's sets. Outputs is never
                // filled here, so the result is just whether Ref passed the target test.
                CySet<CySignal> inputs = new CySet<CySignal>();
                CySet<CySignal> outputs = new CySet<CySignal>();

                GatherRoutableAnalogSignals(inputs, outputs);

                return (inputs.Count != 0) || (outputs.Count != 0);
            }
        }

        #endregion

        #region ICyPkCellDevViewerHelper Members

        public IEnumerable<string> UserCompNames
        {
            get
            {
                // This loop goes over m_ios directly, not NonNull, so it checks for null itself.
                foreach (CyPkIOCell ioCell in m_ios)
                {
                    if (ioCell != null)
                    {
                        foreach (string name in ioCell.UserCompNames)
                        {
                            yield return name;
                        }
                    }
                }
            }
        }

        CyName ICyPkCellDevViewerHelper.Name
        {
            get { return base.Name; }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Filled by the public constructor with exactly two slots, which GetIO, SetIO and SIOCount
        /// assume.
        /// </summary>
        private CyVector<CyPkIOCell> m_ios = null;
        #endregion
    }
}
