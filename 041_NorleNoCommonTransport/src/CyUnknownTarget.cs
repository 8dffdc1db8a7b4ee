namespace NorleNo.Common.Transport
{
    /// <summary>
    /// This class represents a device about which we know nothing.
    /// 
    /// 
    /// About all you can do is ask whether it's silicon id is
    /// some number
    /// </summary>
    public class CyUnknownTarget : ICyTransportTarget
    {
        /// <summary>
        /// Placeholder for an unrecognised silicon id; it can never be used.
        /// </summary>
        public CyUnknownTarget(uint siliconId, ICyTransportChannel channel)
        {
            SiliconID = siliconId;
            Channel = channel;
        }

        public string DisplayName
        {
            get
            {
                // The id is shown as unpadded lowercase hex, for example 0x1a2b.
                return string.Format(resource.UnknownTargetName, string.Format("0x{0:x}", SiliconID));
            }
        }

        public string Description
        {
            get
            {
                return resource.UnknownTargetDesc;
            }
        }

        public string Serialize { get { return string.Empty; } }

        public ICyTransportChannel Channel { get; private set; }

        public uint SiliconID { get; private set; }

        /// <summary>
        /// Always false; assignments are ignored.
        /// </summary>
        public bool CanUse
        {
            get
            {
                return false;
            }
            set { }
        }
    }
}
