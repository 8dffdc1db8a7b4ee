/*
 * An immutable record of one validation result, holding the MFT unit number, the error, resource
 * info and a readable location, all set once in the constructor.
 */
using System;

using NorleNo.Common.Base;

namespace NorleNo.Device.FitterFM.DesignWideResources.MFT
{
    internal class CyValidationData
    {
        internal CyValidationData(uint mftNumber, CyErr error, string resInfo, string humanReadableLoc)
        {
            MftNumber = mftNumber;
            Error = error;
            ResInfo = resInfo;
            HumanReadableLoc = humanReadableLoc;
        }

        public readonly UInt32 MftNumber;
        public readonly CyErr Error;
        public readonly String ResInfo;
        public readonly String HumanReadableLoc;
    }
}
