/*
 * Models a vertical segment buffer as an internal segment wire joined to a top wire and a bottom
 * wire, and keeps that internal wire's mode equal to the buffer's own mode. The constructor builds
 * and links the three wires. Callers then attach outside wires to either side and set the mode,
 * either directly or from two drive flags.
 */
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    internal class CyPkBVVertSegBuf : CyPkBVSegBuf
    {
        //--------------------------------------------------------------------------------------------------------------
        #region Member Variables
        private CyPkBVVertSegBufWire m_segWire;
        #endregion Member Variables

        //--------------------------------------------------------------------------------------------------------------
        #region Constructor
        public CyPkBVVertSegBuf(CyLocation location, string name, CyPkBVLog log)
            : base( location, name, log)
        {
            // Wire creation runs here, after the base constructor has finished setting location,
            // name and log.
            Init(name, log);
        }
        #endregion Constructor

        //--------------------------------------------------------------------------------------------------------------
        #region Methods - private
        private void Init(string name, CyPkBVLog log)
        {
            //Create wires
            m_segWire = new CyPkBVVertSegBufWire(this, name, log);

            // The top-side wire is the attachment point for ConnectToTopWire.
            m_wire1 = new CyPkBVWire(this, "top_wire", log);
            m_wire1.Position = CyPkBVRelativePosition.Top;

            // The bottom-side wire is the attachment point for ConnectToBottomWire.
            m_wire2 = new CyPkBVWire(this, "bottom_wire", log);
            m_wire2.Position = CyPkBVRelativePosition.Bottom;

            // Both side wires are joined to the segment wire, so it sits between the top and
            // bottom sides.
            m_segWire.Connect(m_wire1);
            m_segWire.Connect(m_wire2);
        }
        #endregion Methods - private

        //--------------------------------------------------------------------------------------------------------------
        #region Property Implementation
        public CyPkBVWire TopWire
        {
            get { return m_wire1; }
        }

        public CyPkBVWire BottomWire
        {
            get { return m_wire2; }
        }

        public void ConnectToBottomWire(CyPkBVWire wire)
        {
            BottomWire.Connect(wire);
        }

        public void ConnectToTopWire(CyPkBVWire wire)
        {
            TopWire.Connect(wire);
        }

        public void SetMode(bool isDriveUp, bool isDriveDown)
        {
            // Both flags set is a conflict and gives Invalid. For example, (true, true) gives
            // Invalid, (false, true) gives DriveDown, (true, false) gives DriveUp and (false,
            // false) gives Off.
            if (isDriveDown && isDriveUp)
            {
                Mode = CyPkBVSegBufMode.Invalid;
            }
            else if (isDriveDown)
            {
                Mode = CyPkBVSegBufMode.DriveDown;
            }
            else if (isDriveUp)
            {
                Mode = CyPkBVSegBufMode.DriveUp;
            }
            else
            {
                Mode = CyPkBVSegBufMode.Off;
            }
        }

        public override CyPkBVSegBufMode Mode
        {
            get
            {
                return base.Mode;
            }
            set
            {
                // Setting both the base mode and the segment wire keeps them equal; setting only
                // base.Mode would leave the segment wire with its old mode.
                base.Mode = value;
                m_segWire.Mode = value;
            }
        }
        #endregion Property Implementation
    }
}
