/*
 * Defines chip location types for I/O ports, Intr and Drq sites, and routing bus segments, each
 * extending its parent location with one more small id, plus an abstract base for constraints that
 * tie the placements of two cells together. Each location type packs its id into one long by
 * OR-ing it, shifted by the class's own StartBit, onto the parent's packed value. Each type orders
 * itself by the parent's comparison first and its own id second. The box-level types write a short
 * text form through LocationForCtl, and CreateFromString parses that form back, returning null on
 * bad input. For paired constraints, MatchPort fills the two cells, IsMatch and AreBothCellsFixed
 * gate later steps, and VerifyFixedPlacements and FindPairedBoxForCandidatePlacement both rely on
 * the subclass's IsValidPlacement rule.
 */
using System;
using System.Collections.Generic;
using NorleNo.Device.FitterPSoC.Common.Arch;
using System.Diagnostics;
using System.Runtime.InteropServices;
using NorleNo.Common.Db.DeviceDb.Arch;
using NorleNo.Common.Base;
using System.Collections;

namespace NorleNo.Device.FitterPSoC.Common.Arch
{
    #region IO
    /// <summary>
    /// Location of a mux on an I/O port: the port location plus a MuxId packed at bit 16.
    /// </summary>
    [DebuggerDisplay("{LocationForName}")]
    [CySerializable]
    [CyTypeMapper]
    [Guid("52DD47A1-3331-435a-A624-E5526A380A88")]
    internal class CyPkIOPortMuxLocation : CyPkIOPortLocation
    {
        /// <summary>
        /// Each class declares its own StartBit, which hides the parent's, so the parent's
        /// GetLocationAsLong still shifts by the parent's value and this class's override shifts by
        /// this one.
        /// </summary>
        protected const int BitWidth = 6;
        protected const int StartBit = 16;

        public CyPkIOPortMuxLocation(byte chipId, int internalPortId, int realPortId, byte muxId)
            : base(chipId, internalPortId, realPortId)
        {
            // This runs after the base constructor, so the type set here replaces the one the port
            // constructor assigned.
            m_type = LocationType.IOB_LOCTYPE;
            m_muxId = muxId;
        }

        /// <summary>
        /// Builds the mux location from an existing port location by copying its chip, internal
        /// port and real port ids.
        /// </summary>
        public CyPkIOPortMuxLocation(CyPkIOPortLocation parentLoc, byte muxId)
            : this(parentLoc.ChipId, parentLoc.PortId, parentLoc.RealPortId, muxId)
        {
        }

        protected CyPkIOPortMuxLocation(CyArchiver ar)
            : base(ar)
        {
        }

        private byte m_muxId;

        public byte MuxId
        {
            get { return m_muxId; }
        }
        public override long GetLocationAsLong()
        {
            // With MuxId 3 this ORs 3 << 16 = 196608 onto the port's packed value.
            return base.GetLocationAsLong() | ((long)m_muxId << StartBit);
        }
        public override string LocationForName
        {
            get { return base.LocationForName + "[IoPortMux=(" + m_muxId + ")]"; }
        }
        public override int CompareTo(CyLocation other)
        {
            // Parent fields decide the order first, so locations on different ports never tie on
            // the mux id alone.
            int res = base.CompareTo(other);
            if (res != 0)
                return res;

            // This is reached only when the base comparison ties, and other must then be this same
            // type, because the cast result is read without a null check.
            CyPkIOPortMuxLocation io = other as CyPkIOPortMuxLocation;

            if (MuxId < io.MuxId) return -1;
            if (MuxId > io.MuxId) return 1;

            return 0;
        }
    }

    /// <summary>
    /// Location of one I/O on a port. Its IoId is packed at bit 16, and it is also the parent of
    /// CyPkIOMuxLocation.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [DebuggerDisplay("{LocationForName}")]
    [Guid("0342442E-8DFB-4bdb-B2E5-153C15737F81")]
    internal class CyPkIOBoxLocation : CyPkIOPortLocation
    {
        protected const int BitWidth = 6;
        protected const int StartBit = 16;

        /// <summary>
        /// Returns null when loc is not a CyPkIOBoxLocation or a subclass of it, because the as
        /// cast fails instead of throwing.
        /// </summary>
        public static CyPkIOBoxLocation Get(CyLocation loc)
        {
            CyPkIOBoxLocation l = loc as CyPkIOBoxLocation;
            return l;
        }
        public CyPkIOBoxLocation(byte chipId, int internalPortId, int realPortId, byte ioId)
            : base(chipId, internalPortId, realPortId)
        {
            m_type = LocationType.IOB_LOCTYPE;
            m_ioId = ioId;
        }

        public CyPkIOBoxLocation(CyPkIOPortLocation parentLoc, byte ioId)
            : this(parentLoc.ChipId, parentLoc.PortId, parentLoc.RealPortId, ioId)
        {
        }

        protected CyPkIOBoxLocation(CyArchiver ar)
            : base(ar)
        {
        }

        private byte m_ioId;

        public byte IoId
        {
            get { return m_ioId; }
        }

        /// <summary>
        /// Parses the text that LocationForCtl writes. For example, "PORT( 2 , 5 )" splits into
        /// "PORT", " 2 ", " 5 ", the spaces are removed, and the result is real port 2, io 5.
        /// </summary>
        public static CyPkIOBoxLocation CreateFromString(string ioStr, CyPkChip chip)
        {
            // RemoveEmptyEntries drops the empty piece left after the closing parenthesis, so a
            // well-formed string yields exactly three parts.
            string[] parms = ioStr.Split(new char[] { '(', ')', ',' }, StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < parms.Length; i++)
            {
                // The split keeps the spaces around the commas, so they are removed here before
                // the keyword compare and the byte parse.
                parms[i] = parms[i].Replace(" ", "");
            }
            if (parms.Length == 3)
            {
                // The keyword compare ignores case, so "port(2,5)" is accepted too. Any other part
                // count or keyword falls through to null.
                if (parms[0].ToUpper() == "PORT")
                {
                    byte portValue;
                    byte ioValue;
                    try
                    {
                        // Convert.ToByte throws on non-numeric text or on values above 255. Either
                        // case makes the method return null instead of throwing.
                        portValue = Convert.ToByte(parms[1]);
                        ioValue = Convert.ToByte(parms[2]);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                    // The parsed number is kept as the real port id, and the internal port id is
                    // looked up from the chip.
                    return new CyPkIOBoxLocation(chip.Location.ChipId, chip.GetInternalPortId(portValue), portValue, ioValue);
                }
            }
            return null;
        }
        public override long GetLocationAsLong()
        {
            // IoId uses the same shift, 16, as the port mux's MuxId, because both classes extend
            // the same port location.
            return base.GetLocationAsLong() | ((long)m_ioId << StartBit);
        }
        public override string LocationForName
        {
            get { return base.LocationForName + "[IoId=(" + m_ioId + ")]"; }
        }

        /// <summary>
        /// Uses RealPortId rather than the internal id, so the text parses back through
        /// CreateFromString with the same chip.
        /// </summary>
        public override string LocationForCtl
        {
            get { return "PORT(" + RealPortId + "," + IoId + ")"; }
        }

        public override int CompareTo(CyLocation other)
        {
            int res = base.CompareTo(other);
            if (res != 0)
                return res;

            // This is reached only when the base comparison ties, and other must then be a
            // CyPkIOBoxLocation, because io is dereferenced without a check.
            CyPkIOBoxLocation io = other as CyPkIOBoxLocation;

            if (IoId < io.IoId) return -1;
            if (IoId > io.IoId) return 1;

            return 0;
        }
    };

    /// <summary>
    /// Location of a mux under one I/O. Its MuxId is packed at bit 12, below the IoId at bit 16.
    /// </summary>
    [CyTypeMapper]
    [CySerializable]
    [DebuggerDisplay("{LocationForName}")]
    [Guid("18568B02-9603-42a0-AB91-7D11E3966D20")]
    internal class CyPkIOMuxLocation : CyPkIOBoxLocation
    {
        protected const int BitWidth = 4;
        protected const int StartBit = 12;

        /// <summary>
        /// The base constructor sets the IOB type, and this constructor then replaces it with IOM.
        /// </summary>
        public CyPkIOMuxLocation(byte chipId, int internalPortId, int realPortId, byte ioId, byte muxId)
            : base(chipId, internalPortId, realPortId, ioId)
        {
            m_type = LocationType.IOM_LOCTYPE;
            m_muxId = muxId;
        }

        /// <summary>
        /// Copies every id of the I/O location, so the mux differs from its parent only by type and
        /// MuxId.
        /// </summary>
        public CyPkIOMuxLocation(CyPkIOBoxLocation parentLoc, byte muxId)
            : this(parentLoc.ChipId, parentLoc.PortId, parentLoc.RealPortId, parentLoc.IoId, muxId)
        {
        }

        protected CyPkIOMuxLocation(CyArchiver ar)
            : base(ar)
        {
        }

        private byte m_muxId;

        public byte MuxId
        {
            get { return m_muxId; }
        }
        public override long GetLocationAsLong()
        {
            // With IoId 5 and MuxId 2 the low bits come to 5 << 16 | 2 << 12 = 327680 | 8192 =
            // 335872, added on top of the port's packed value.
            return base.GetLocationAsLong() | ((long)m_muxId << StartBit);
        }
        public override string LocationForName
        {
            get { return base.LocationForName + "[MuxId=(" + m_muxId + ")]"; }
        }
        public override int CompareTo(CyLocation other)
        {
            int res = base.CompareTo(other);
            if (res != 0)
                return res;

            // This is reached only when all parent fields tie, so other is expected to be a
            // CyPkIOMuxLocation here.
            CyPkIOMuxLocation io = other as CyPkIOMuxLocation;

            if (MuxId < io.MuxId) return -1;
            if (MuxId > io.MuxId) return 1;

            return 0;
        }
    };
    #endregion

    #region Interrupt
    /// <summary>
    /// Chip-level Intr container location. Its hod id is packed at bit 22 of the chip's packed
    /// value.
    /// </summary>
    [DebuggerDisplay("{LocationForName}")]
    [CySerializable]
    [CyTypeMapper]
    [Guid("322A35B7-8782-4acd-9257-DC2F5C6D9DF0")]
    internal class CyPkIntrHodLocation : CyPkChipLocation
    {
        protected const int BitWidth = 6;
        protected const int StartBit = 22;

        public CyPkIntrHodLocation(byte chipId, byte hodId)
            : base(chipId)
        {
            m_type = LocationType.INTH_LOCTYPE;
            m_hodId = hodId;
        }

        /// <summary>
        /// Takes only the chip id from the parent chip location.
        /// </summary>
        public CyPkIntrHodLocation(CyPkChipLocation parent, byte hodId)
            : this(parent.ChipId, hodId)
        {
        }

        protected CyPkIntrHodLocation(CyArchiver ar)
            : base(ar)
        {
        }

        private byte m_hodId;

        public byte IntrHodId
        {
            get { return m_hodId; }
        }
        public override long GetLocationAsLong()
        {
            // With hod id 2 this ORs 2 << 22 = 8388608 onto the chip's value.
            return base.GetLocationAsLong() | ((long)m_hodId << StartBit);
        }
        public override string LocationForName
        {
            get { return base.LocationForName + "[IntrContainer=(" + m_hodId + ")]"; }
        }
        public override int CompareTo(CyLocation other)
        {
            int res = base.CompareTo(other);
            if (res != 0)
                return res;

            // This is reached only after the chip comparison ties, and other must then be an Intr
            // container location.
            CyPkIntrHodLocation io = other as CyPkIntrHodLocation;

            if (IntrHodId < io.IntrHodId) return -1;
            if (IntrHodId > io.IntrHodId) return 1;

            return 0;
        }
    }

    /// <summary>
    /// One Intr entry inside a container. The IntrId is packed at bit 17, below the hod id.
    /// </summary>
    [CySerializable]
    [DebuggerDisplay("{LocationForName}")]
    [CyTypeMapper]
    [Guid("4E20D6BD-231F-4c9e-933C-65A9A849F912")]
    internal class CyPkIntrBoxLocation : CyPkIntrHodLocation
    {
        protected const int BitWidth = 5;
        protected const int StartBit = 17;

        public CyPkIntrBoxLocation(byte chipId, byte hodId, byte intrId)
            : base(chipId, hodId)
        {
            m_type = LocationType.INTB_LOCTYPE;
            m_intrId = intrId;
        }

        public CyPkIntrBoxLocation(CyPkIntrHodLocation parentLoc, byte intrId)
            : this(parentLoc.ChipId, parentLoc.IntrHodId, intrId)
        {
        }

        protected CyPkIntrBoxLocation(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Parses text of the form "Intr(1,3)" into container 1, entry 3 on the given chip. Any
        /// other shape or a failed parse gives null.
        /// </summary>
        public static CyPkIntrBoxLocation CreateFromString(string intStr, byte chipId)
        {
            string[] parms = intStr.Split(new char[] { '(', ')', ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Both tests must pass. The keyword is compared upper-cased, so the "Intr" text that
            // LocationForCtl writes is accepted.
            if ((parms.Length == 3) && (parms[0].ToUpper() == "INTR"))
            {
                byte id;
                byte id2;
                try
                {
                    // Unlike the PORT parser, this one does not strip spaces first, and it relies
                    // on Convert.ToByte to accept the number text as split.
                    id = Convert.ToByte(parms[1]);
                    id2 = Convert.ToByte(parms[2]);
                }
                catch (Exception)
                {
                    return null;
                }
                return new CyPkIntrBoxLocation(chipId, id, id2);
            }
            return null;
        }

        private byte m_intrId;

        public byte IntrId
        {
            get { return m_intrId; }
        }

        public override long GetLocationAsLong()
        {
            // With hod 1 and IntrId 3 the bits come to 1 << 22 | 3 << 17 = 4194304 | 393216 =
            // 4587520, ORed onto the chip's value.
            return base.GetLocationAsLong() | ((long)m_intrId << StartBit);
        }
        public override string LocationForName
        {
            get { return base.LocationForName + "[IntrId=(" + m_intrId + ")]"; }
        }
        public override string LocationForCtl
        {
            // Writes the container id first and the entry id second, which is the order
            // CreateFromString reads them back in.
            get { return "Intr(" + IntrHodId + "," + IntrId + ")"; }
        }
        public override int CompareTo(CyLocation other)
        {
            int res = base.CompareTo(other);
            if (res != 0)
                return res;

            // This is reached only when the chip and container ids tie, and other must then be a
            // CyPkIntrBoxLocation.
            CyPkIntrBoxLocation io = other as CyPkIntrBoxLocation;

            if (IntrId < io.IntrId) return -1;
            if (IntrId > io.IntrId) return 1;

            return 0;
        }
    }

    /// <summary>
    /// Mux under an Intr entry. The MuxId is packed at bit 13, just below the IntrId at bit 17.
    /// </summary>
    [CySerializable]
    [DebuggerDisplay("{LocationForName}")]
    [CyTypeMapper]
    [Guid("FF8A2507-E21B-4dcc-9789-A7BAACD359F2")]
    internal class CyPkIntrMuxLocation : CyPkIntrBoxLocation
    {
        protected const int BitWidth = 4;
        protected const int StartBit = 13;

        public CyPkIntrMuxLocation(byte chipId, byte hodId, byte intrId, byte muxId)
            : base(chipId, hodId, intrId)
        {
            m_type = LocationType.INTM_LOCTYPE;
            m_muxId = muxId;
        }

        /// <summary>
        /// Copies the chip, container and entry ids from the parent entry location.
        /// </summary>
        public CyPkIntrMuxLocation(CyPkIntrBoxLocation parentLoc, byte muxId)
            : this(parentLoc.ChipId, parentLoc.IntrHodId, parentLoc.IntrId, muxId)
        {
        }

        protected CyPkIntrMuxLocation(CyArchiver ar)
            : base(ar)
        {
        }

        private byte m_muxId;

        public byte MuxId
        {
            get { return m_muxId; }
        }
        public override long GetLocationAsLong()
        {
            // With MuxId 2 this adds 2 << 13 = 16384 to the entry's packed value.
            return base.GetLocationAsLong() | ((long)m_muxId << StartBit);
        }
        public override string LocationForName
        {
            get { return base.LocationForName + "[MuxId=(" + m_muxId + ")]"; }
        }
        public override int CompareTo(CyLocation other)
        {
            int res = base.CompareTo(other);
            if (res != 0)
                return res;

            CyPkIntrMuxLocation io = other as CyPkIntrMuxLocation;

            if (MuxId < io.MuxId) return -1;
            if (MuxId > io.MuxId) return 1;

            return 0;
        }
    };
    #endregion

    #region Drq
    /// <summary>
    /// Chip-level Drq container location, laid out like the Intr container with its hod id at bit
    /// 22.
    /// </summary>
    [DebuggerDisplay("{LocationForName}")]
    [CySerializable]
    [CyTypeMapper]
    [Guid("28AAC0F1-146F-4310-B9E6-52DA83B9C8BE")]
    internal class CyPkDrqHodLocation : CyPkChipLocation
    {
        protected const int BitWidth = 6;
        protected const int StartBit = 22;

        public CyPkDrqHodLocation(byte chipId, byte hodId)
            : base(chipId)
        {
            m_type = LocationType.DRQH_LOCTYPE;
            m_hodId = hodId;
        }

        public CyPkDrqHodLocation(CyPkChipLocation parent, byte hodId)
            : this(parent.ChipId, hodId)
        {
        }

        protected CyPkDrqHodLocation(CyArchiver ar)
            : base(ar)
        {
        }

        private byte m_hodId;

        public byte DrqHodId
        {
            get { return m_hodId; }
        }
        public override long GetLocationAsLong()
        {
            // With hod id 1 this ORs 4194304 onto the chip's packed value.
            return base.GetLocationAsLong() | ((long)m_hodId << StartBit);
        }
        public override string LocationForName
        {
            get { return base.LocationForName + "[DrqContainer=(" + m_hodId + ")]"; }
        }
        public override int CompareTo(CyLocation other)
        {
            int res = base.CompareTo(other);
            if (res != 0)
                return res;

            // This is reached only after the chip comparison ties, and other is expected to be a
            // Drq container here.
            CyPkDrqHodLocation io = other as CyPkDrqHodLocation;

            if (DrqHodId < io.DrqHodId) return -1;
            if (DrqHodId > io.DrqHodId) return 1;

            return 0;
        }
    }

    /// <summary>
    /// One Drq entry inside a container. Its DrqId is packed at bit 17.
    /// </summary>
    [CySerializable]
    [DebuggerDisplay("{LocationForName}")]
    [CyTypeMapper]
    [Guid("FD94B9D3-7C5D-4f28-B195-208457A66AF2")]
    internal class CyPkDrqBoxLocation : CyPkDrqHodLocation
    {
        protected const int BitWidth = 5;
        protected const int StartBit = 17;

        public CyPkDrqBoxLocation(byte chipId, byte hodId, byte drqId)
            : base(chipId, hodId)
        {
            m_type = LocationType.DRQB_LOCTYPE;
            m_drqId = drqId;
        }

        public CyPkDrqBoxLocation(CyPkDrqHodLocation parentLoc, byte drqId)
            : this(parentLoc.ChipId, parentLoc.DrqHodId, drqId)
        {
        }

        protected CyPkDrqBoxLocation(CyArchiver ar)
            : base(ar)
        {
        }

        /// <summary>
        /// Parses text such as "DMA(0,4)" into container 0, entry 4. The keyword here is DMA,
        /// matching what LocationForCtl writes.
        /// </summary>
        public static CyPkDrqBoxLocation CreateFromString(string drqStr, byte chipId)
        {
            string[] parms = drqStr.Split(new char[] { '(', ')', ',' }, StringSplitOptions.RemoveEmptyEntries);
            // Exactly three non-empty parts are required. Extra commas or missing ids return null.
            if (parms.Length == 3)
            {
                if (parms[0].ToUpper() == "DMA")
                {
                    byte id;
                    byte id2;
                    try
                    {
                        // A value that is out of byte range or non-numeric throws here, and the
                        // catch turns that into a null result.
                        id = Convert.ToByte(parms[1]);
                        id2 = Convert.ToByte(parms[2]);
                    }
                    catch (Exception)
                    {
                        return null;
                    }
                    return new CyPkDrqBoxLocation(chipId, id, id2);
                }
            }
            return null;
        }

        private byte m_drqId;

        public byte DrqId
        {
            get { return m_drqId; }
        }

        public override long GetLocationAsLong()
        {
            // With hod 0 and DrqId 4 this ORs 4 << 17 = 524288 onto the container's value.
            return base.GetLocationAsLong() | ((long)m_drqId << StartBit);
        }
        public override string LocationForName
        {
            get { return base.LocationForName + "[DrqId=(" + m_drqId + ")]"; }
        }
        public override string LocationForCtl
        {
            // The output round-trips through CreateFromString, because the parser upper-cases the
            // keyword and the id order matches.
            get { return "DMA(" + DrqHodId + "," + DrqId + ")"; }
        }
        public override int CompareTo(CyLocation other)
        {
            int res = base.CompareTo(other);
            if (res != 0)
                return res;

            CyPkDrqBoxLocation io = other as CyPkDrqBoxLocation;

            if (DrqId < io.DrqId) return -1;
            if (DrqId > io.DrqId) return 1;

            return 0;
        }
    }

    /// <summary>
    /// Mux under a Drq entry. Its MuxId is packed at bit 12, which is a different shift from the
    /// Intr mux's bit 13.
    /// </summary>
    [CySerializable]
    [DebuggerDisplay("{LocationForName}")]
    [CyTypeMapper]
    [Guid("471D3DD5-CA39-416a-84BE-DD3EEE5DDD5A")]
    internal class CyPkDrqMuxLocation : CyPkDrqBoxLocation
    {
        protected const int BitWidth = 5;
        protected const int StartBit = 12;

        public CyPkDrqMuxLocation(byte chipId, byte hodId, byte drqId, byte muxId)
            : base(chipId, hodId, drqId)
        {
            m_type = LocationType.DRQM_LOCTYPE;
            m_muxId = muxId;
        }

        public CyPkDrqMuxLocation(CyPkDrqBoxLocation parentLoc, byte muxId)
            : this(parentLoc.ChipId, parentLoc.DrqHodId, parentLoc.DrqId, muxId)
        {
        }

        protected CyPkDrqMuxLocation(CyArchiver ar)
            : base(ar)
        {
        }

        private byte m_muxId;

        public byte MuxId
        {
            get { return m_muxId; }
        }

        public override long GetLocationAsLong()
        {
            // With MuxId 1 this adds 1 << 12 = 4096 to the entry's value.
            return base.GetLocationAsLong() | ((long)m_muxId << StartBit);
        }
        public override string LocationForName
        {
            get { return base.LocationForName + "[MuxId=(" + m_muxId + ")]"; }
        }
        public override int CompareTo(CyLocation other)
        {
            int res = base.CompareTo(other);
            if (res != 0)
                return res;

            CyPkDrqMuxLocation io = other as CyPkDrqMuxLocation;

            if (MuxId < io.MuxId) return -1;
            if (MuxId > io.MuxId) return 1;

            return 0;
        }
    };

    /// <summary>
    /// Lowest Drq level, one below the mux. The DiodeId is packed at bit 5, under the MuxId at bit
    /// 12.
    /// </summary>
    [CySerializable]
    [DebuggerDisplay("{LocationForName}")]
    [CyTypeMapper]
    [Guid("4A301827-6CAE-40a8-B433-7129A8556C48")]
    internal class CyPkDrqDiodeMuxLocation : CyPkDrqMuxLocation
    {
        protected const int BitWidth = 7;
        protected const int StartBit = 5;

        public CyPkDrqDiodeMuxLocation(byte chipId, byte hodId, byte drqId, byte muxId, byte diodeId)
            : base(chipId, hodId, drqId, muxId)
        {
            m_type = LocationType.DRQMD_LOCTYPE;
            m_diodeId = diodeId;
        }

        /// <summary>
        /// Copies all four ids from the mux location and adds only the diode id.
        /// </summary>
        public CyPkDrqDiodeMuxLocation(CyPkDrqMuxLocation parentLoc, byte diodeId)
            : this(parentLoc.ChipId, parentLoc.DrqHodId, parentLoc.DrqId, parentLoc.MuxId, diodeId)
        {
        }

        protected CyPkDrqDiodeMuxLocation(CyArchiver ar)
            : base(ar)
        {
        }

        private byte m_diodeId;

        public byte DiodeId
        {
            get { return m_diodeId; }
        }
        public override long GetLocationAsLong()
        {
            // With DiodeId 3 this ORs 3 << 5 = 96 onto the mux's packed value.
            return base.GetLocationAsLong() | ((long)m_diodeId << StartBit);
        }
        public override string LocationForName
        {
            get { return base.LocationForName + "[DiodeId=(" + m_diodeId + ")]"; }
        }
        public override int CompareTo(CyLocation other)
        {
            int res = base.CompareTo(other);
            if (res != 0)
                return res;

            // This is reached only when every Drq field above it ties, and other must then be a
            // CyPkDrqDiodeMuxLocation.
            CyPkDrqDiodeMuxLocation io = other as CyPkDrqDiodeMuxLocation;

            if (DiodeId < io.DiodeId) return -1;
            if (DiodeId > io.DiodeId) return 1;

            return 0;
        }
    };
    #endregion

    #region Bus
    /// <summary>
    /// Routing bus location on a chip. It keeps a physical parent location, which supplies its
    /// display name, and packs BusId at bit 12.
    /// </summary>
    [CySerializable]
    [DebuggerDisplay("{LocationForName}")]
    [CyTypeMapper]
    [Guid("05D4A903-8D79-4ac3-970B-A3873BF96A8E")]
    internal class CyPkBusLocation : CyPkChipLocation
    {
        protected const int BitWidth = 28;
        protected const int StartBit = 12;

        internal CyPkLocation Parent
        {
            get { return m_parent; }
        }

        /// <summary>
        /// physParentLoc is stored as given, and LocationForName reads through it later, so a bus
        /// built with a null parent cannot produce a name.
        /// </summary>
        public CyPkBusLocation(byte chipId, int busId, CyPkLocation physParentLoc)
            : base(chipId)
        {
            m_type = LocationType.BUS_LOCTYPE;
            m_parent = physParentLoc;
            m_busId = busId;
        }

        public CyPkBusLocation(CyPkChipLocation parent, int busId, CyPkLocation physParentLoc)
            : this(parent.ChipId, busId, physParentLoc)
        {
        }

        protected CyPkBusLocation(CyArchiver ar)
            : base(ar)
        {
        }

        private int m_busId;
        private CyPkLocation m_parent;

        public int BusId
        {
            get { return m_busId; }
        }

        public override long GetLocationAsLong()
        {
            // BusId is an int and is widened to long before the shift, so larger ids are not cut
            // off at 32 bits. BusId 5 gives 5 << 12 = 20480.
            return base.GetLocationAsLong() | ((long)m_busId << StartBit);
        }
        public override string LocationForName
        {
            // The bus has no name text of its own and shows its physical parent's name instead.
            get { return m_parent.LocationForName; }
        }

        public override int CompareTo(CyLocation other)
        {
            int res = base.CompareTo(other);
            if (res != 0)
                return res;

            // This is reached only after the chip comparison ties, and other must then be a
            // CyPkBusLocation.
            CyPkBusLocation io = other as CyPkBusLocation;

            if (BusId < io.BusId) return -1;
            if (BusId > io.BusId) return 1;

            return 0;
        }
    }

    /// <summary>
    /// One segment of a bus. Its SegId fills the lowest bits, from 0 upward, under the BusId.
    /// </summary>
    [CySerializable]
    [DebuggerDisplay("{LocationForName}")]
    [CyTypeMapper]
    [Guid("81E582A4-2237-4705-8691-E05039D11B53")]
    internal class CyPkBusSegLocation : CyPkBusLocation
    {
        protected const int BitWidth = 12;
        protected const int StartBit = 0;

        private int m_segId;

        public CyPkBusSegLocation(byte chipId, int busId, int segId, CyPkLocation physParentLoc)
            : base(chipId, busId, physParentLoc)
        {
            m_type = LocationType.SEG_LOCTYPE;
            m_segId = segId;
        }

        public CyPkBusSegLocation(CyPkChipLocation parent, int busId, int segId, CyPkLocation physParentLoc)
            : this(parent.ChipId, busId, segId, physParentLoc)
        {
        }

        /// <summary>
        /// Derives a segment from a bus location and reuses the bus's physical parent, so the
        /// segment's name still starts from that parent's name.
        /// </summary>
        public CyPkBusSegLocation(CyPkBusLocation busLoc, int segId)
            : this(busLoc.ChipId, busLoc.BusId, segId, busLoc.Parent)
        {
        }

        protected CyPkBusSegLocation(CyArchiver ar)
            : base(ar)
        {
        }

        public int SegId
        {
            get { return m_segId; }
        }

        public override long GetLocationAsLong()
        {
            // The shift is 0, so the id is ORed in as is. With BusId 5 and SegId 7 the low bits
            // come to 20480 | 7 = 20487.
            return base.GetLocationAsLong() | m_segId;
        }
        public override string LocationForName
        {
            // Appends the segment id to the physical parent's name, because the bus base returns
            // that name.
            get { return base.LocationForName + "[SegId=(" + SegId + ")]"; }
        }
        public override int CompareTo(CyLocation other)
        {
            int res = base.CompareTo(other);
            if (res != 0)
                return res;

            CyPkBusSegLocation io = other as CyPkBusSegLocation;

            if (SegId < io.SegId) return -1;
            if (SegId > io.SegId) return 1;

            return 0;
        }
    }
    #endregion

    /// <summary>
    /// Base for a rule that two cells must be placed in compatible boxes. Subclasses decide which
    /// ports map to each cell and which pair of locations is valid.
    /// </summary>
    [CySerializable(Version = 1)]
    [CyTypeMapper]
    [Guid("3B6A6BB5-67D0-4ca8-BD3D-563D3000407F")]
    internal abstract class CyPkPairedPlacementConstraint
    {
        /// <summary>
        /// m_design gives access to the chip, and m_isAnalog chooses which set of boxes GetBoxes
        /// asks the chip for.
        /// </summary>
        private DralaLix m_design;
        private bool m_isAnalog;

        public CyPkPairedPlacementConstraint(DralaLix design, bool isAnalog)
        {
            m_design = design;
            m_isAnalog = isAnalog;
        }

        /// <summary>
        /// This constructor reads nothing from the archiver, so the design and the analog flag keep
        /// their default values.
        /// </summary>
        protected CyPkPairedPlacementConstraint(CyArchiver ar)
        {
            CyDebug.SuppressUnused(ar);
        }

        public CyPkCell CellOne { get; private set; }
        public CyPkCell CellTwo { get; private set; }

        /// <summary>
        /// Yields CellOne and then CellTwo, including a null for a cell that has not been matched
        /// yet.
        /// </summary>
        public IEnumerable<CyPkCell> AllCells
        {
            get
            {
                yield return CellOne;
                yield return CellTwo;
            }
        }

        /// <summary>
        /// Compares by reference. Any cell other than CellOne, including one that belongs to
        /// neither slot, gets CellOne back.
        /// </summary>
        public CyPkCell GetOtherCell(CyPkCell cell)
        {
            return ReferenceEquals(cell, CellOne) ? CellTwo : CellOne;
        }

        public abstract string Name { get; }
        // Display a message to user saying that this constraint is being used.
        public abstract void DisplayDRCMessage();

        /// <summary>
        /// Looks for a box for the other cell that is valid together with candidateBox for cell,
        /// and returns the first such box in GetBoxes order, or null.
        /// </summary>
        public CyBox FindPairedBoxForCandidatePlacement(CyPkCell cell, CyBox candidateBox)
        {
            // IsValidPlacement always takes cell one's location first, so this flag decides which
            // of the two locations goes into which argument.
            bool fCellOneMoveable = ReferenceEquals(cell, CellOne);

            // Check every candidate for validity with both the candidate box and pointsAt in position.
            CyCell pairedCell = GetOtherCell(cell);
            IEnumerable<CyBox> pairedPlacementCandidates = GetBoxes(pairedCell);
            foreach (CyBox pairedPlacementCandidate in pairedPlacementCandidates)
            {
                if (IsValidPlacement(
                    fCellOneMoveable ? candidateBox.Location : pairedPlacementCandidate.Location,
                    fCellOneMoveable ? pairedPlacementCandidate.Location : candidateBox.Location
                    ))
                {
                    return pairedPlacementCandidate;
                }
            }

            // Nothing found, so bail.
            return null;
        }

        /// <summary>
        /// Subclasses decide whether cell one at the first location and cell two at the second can
        /// coexist. Both placement searches and VerifyFixedPlacements depend on it.
        /// </summary>
        protected abstract bool IsValidPlacement(CyLocation cellOneLocation, CyLocation cellTwoLocation);

        /// <summary>
        /// Called once per port and cell. A cell that matches both slots fills only CellOne, and a
        /// later match overwrites an earlier one.
        /// </summary>
        public void MatchPort(string portName, CyPkCell cell)
        {
            if (IsMatchForCellOne(portName, cell))
            {
                CellOne = cell;
            }
            else if (IsMatchForCellTwo(portName, cell))
            {
                CellTwo = cell;
            }
        }

        protected abstract bool IsMatchForCellOne(string portName, CyPkCell cell);
        protected abstract bool IsMatchForCellTwo(string portName, CyPkCell cell);

        // True if both matchers have produced a cell
        public bool IsMatch
        {
            get { return (CellOne != null) && (CellTwo != null); }
        }

        // True if both cells are IsMatch and both are IsFixed
        public bool AreBothCellsFixed
        {
            get { return IsMatch && (CellOne.Location != null) && (CellTwo.Location != null); }
        }

        /// <summary>
        /// Expects both cells to be matched and fixed, because it reads both locations directly. It
        /// returns CyErr.Ok when the pair is valid.
        /// </summary>
        public CyErr VerifyFixedPlacements()
        {
            // When the pair is invalid, the steps below pick the most specific error: an unknown
            // location for cell one, no valid partner at all, or a partner that exists but differs
            // from CellTwo's fixed location.
            if (!IsValidPlacement(CellOne.Location, CellTwo.Location))
            {
                // Both cells are fixed, but incompatible.
                // First, find the box for the fixed cellOne.
                CyBox boxCellOneFixed = null;
                // Finds the box whose location equals cell one's fixed location. Without it, no
                // paired search can run.
                foreach (CyBox cellOneBox in GetBoxes(CellOne))
                {
                    if (cellOneBox.Location.Equals(CellOne.Location))
                    {
                        boxCellOneFixed = cellOneBox;
                        break;
                    }
                }
                if (boxCellOneFixed == null)
                {
                    return new CyErr(string.Format(cyp3fit.PairedCellConstraintInvalidCellLocation,
                        CellOne.Location, CellOne.Name));
                }

                // Then attempt to find a match for the cell two.
                CyBox boxCellTwoCandidate = FindPairedBoxForCandidatePlacement(CellOne, boxCellOneFixed);
                // Cell one is passed as the moving cell, so the search keeps its fixed box and
                // tries every box for cell two.
                if (boxCellTwoCandidate == null)
                {
                    return new CyErr(string.Format(cyp3fit.PairedCellConstraintNoBoxes,
                        CellTwo.Name,
                        CellOne.Name,
                        CellOne.Location
                    ));
                }
                else
                {
                    // A compatible box for cell two exists, so the error names that box next to
                    // CellTwo's current fixed location.
                    return new CyErr(string.Format(cyp3fit.PairedCellConstraintInconsistentFixedLocation,
                        CellOne.Name,
                        boxCellOneFixed.Name,
                        CellTwo.Name,
                        boxCellTwoCandidate.Name,
                        CellTwo.Location
                    ));
                }
            }

            return CyErr.Ok;
        }

        /// <summary>
        /// Registers this constraint on both cells. Both cells must already be matched, or the call
        /// fails on a null cell.
        /// </summary>
        public void SetConstraintsOnCells()
        {
            CellOne.AddPairedPlacementConstraint(this);
            CellTwo.AddPairedPlacementConstraint(this);
        }

        /// <summary>
        /// The chip lists the boxes for the cell's component definition, filtered by the analog
        /// flag given at construction.
        /// </summary>
        protected IEnumerable<CyBox> GetBoxes(CyCell cell)
        {
            return Chip.GetBoxes(cell.CompDef, m_isAnalog);
        }

        protected DralaLix Design
        {
            get { return m_design; }
        }

        /// <summary>
        /// This is null when the design's chip is not a CyPkChip, and GetBoxes would then fail when
        /// it runs.
        /// </summary>
        protected CyPkChip Chip
        {
            get { return Design.Chip as CyPkChip; }
        }
    }
}
