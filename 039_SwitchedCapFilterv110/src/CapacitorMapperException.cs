using System;

namespace SwitchedCapFilter_v1_10
{
    /// <summary>A biquad the capacitors cannot realise; the message says why and is shown to the user.</summary>
    public class CapacitorMapperException : Exception
    {
        public CapacitorMapperException(string message) : base(message)
        {
        }
    }
}
