/*
 * Declares one method that takes a message string and a markChanged flag for the conversion
 * message.
 */
using System;

using NorleNo.Device.FitterPSoC.P35.Analog;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.DRC
{
    internal interface ICyPSoCConversionNotifier
    {
        void AppendToConverstionMessage(String message, bool markChanged);
    }
}
