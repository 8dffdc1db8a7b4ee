/*
 * Concrete placeholder targets for user-defined devices on JTAG, SWD, SWV, ISSP and I2C channels.
 * Each adds only its target interface to CyUnsupportedTarget, except the JTAG one, which also
 * reports an instruction register size and its position in the chain.
 */
using System;

using NorleNo.Common.Base;

namespace NorleNo.Common.Transport
{
    public class CyUnsupportedJtagTarget : CyUnsupportedTarget, ICyJtagTarget
    {
        public CyUnsupportedJtagTarget(ICyJtagChannel channel, string name, uint siliconID, int irSize)
            : base(channel, name, siliconID)
        {
            m_irSize = irSize;
            // With m_index fixed at -1, Index always asks CyJtagStateMachine for the position in
            // the channel's JtagChain.
            m_index = -1;
        }

        /// <summary>
        /// Hides the base Channel so JTAG members such as JtagChain can be reached; the constructor
        /// only accepts an ICyJtagChannel, so the cast holds for any non-null channel.
        /// </summary>
        protected new ICyJtagChannel Channel { get { return base.Channel as ICyJtagChannel; } }

        public int InstrRegisterSize { get { return m_irSize; } }

        /// <summary>
        /// Reports success without sending anything over the channel.
        /// </summary>
        public CyErr SoftReset()
        {
            return CyErr.Ok;
        }   

        public int Index
        {
            get
            {
                // there's a caching position problem, here, so until the positioning is pushed down to the channel layer
                //  it's probably best to recompute the index every time.
                if (m_index >= 0)
                {
                    return m_index;
                }
                return CyJtagStateMachine.GetJTagIndex(Channel.JtagChain, this);
            }
        }

        private readonly int m_irSize;
        private readonly int m_index;
    }

    /// <summary>
    /// Unlike the JTAG class, this and the classes below take an untyped channel and differ from
    /// the base only by the interface they implement.
    /// </summary>
    public class CyUnsupportedSwdTarget : CyUnsupportedTarget, ICySwdTarget
    {
        public CyUnsupportedSwdTarget(ICyTransportChannel channel, string name, uint siliconId) : base(channel, name, siliconId)
        {
        }
    }

    public class CyUnsupportedSwvTarget : CyUnsupportedTarget, ICySwvTarget
    {
        public CyUnsupportedSwvTarget(ICyTransportChannel channel, string name, uint siliconId) : base(channel, name, siliconId)
        {
        }
    }

    public class CyUnsupportedIsspTarget : CyUnsupportedTarget, ICyIsspTarget
    {
        public CyUnsupportedIsspTarget(ICyTransportChannel channel, string name, uint siliconId) : base(channel, name, siliconId)
        {
        }
    }

    public class CyUnsupportedI2cTarget : CyUnsupportedTarget, ICyI2cTarget
    {
        public CyUnsupportedI2cTarget(ICyTransportChannel channel, string name, uint siliconId)
            : base(channel, name, siliconId)
        {
        }
    }
}
