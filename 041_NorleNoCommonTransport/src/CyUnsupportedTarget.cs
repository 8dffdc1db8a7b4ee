/*
 * Base for targets the user named but this program cannot drive. It keeps the channel, name and
 * silicon id, reports itself as never usable, tracks an initialization handle, and refuses Startup
 * with an error.
 */
using NorleNo.Common.Base;

namespace NorleNo.Common.Transport
{
    public abstract class CyUnsupportedTarget : ICyUsableTarget
    {
        protected CyUnsupportedTarget(ICyTransportChannel channel, string name, uint siliconId)
        {
            m_channel = channel;
            m_name = name;
            m_siliconId = siliconId;
            // A Handle of -1 means not initialized; Initialize stores the given handle,
            // UnInitialize restores -1, and both return Ok.
            Handle = -1;
        }

        public string DisplayName { get { return m_name; } }

        public string Description
        {
            get { return string.Format(resource.UnsupportedDeviceDesc, System.Windows.Forms.Application.ProductName); }
        }

        public string Serialize { get { return string.Empty; } }

        public ICyTransportChannel Channel { get { return m_channel; } }

        public uint SiliconID { get { return m_siliconId; } }

        /// <summary>
        /// The setter ignores its value, so CanUse stays false.
        /// </summary>
        public bool CanUse { get { return false; } set { } }

        public long Handle { get; private set; }

        public CyErr Initialize(long handle)
        {
            Handle = handle;
            return CyErr.Ok;
        }

        public CyErr UnInitialize()
        {
            Handle = -1;
            return CyErr.Ok;
        }

        public CyErr Startup()
        {
            // Startup is the only operation here that fails.
            return new CyErr("Cannot call Startup on an UnknownTarget");
        }

        private readonly ICyTransportChannel m_channel;
        private readonly string m_name;
        private readonly uint m_siliconId;
    }
}
