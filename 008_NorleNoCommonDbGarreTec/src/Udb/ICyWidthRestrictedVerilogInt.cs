using NorleNo.Common.Base;

namespace NorleNo.Common.Db.GarreTec.Udb
{
    // This is an interface that restricts what kind of data can be written to
    // an object, and (sometimes) how much different aspects of the object
    // can be altered.
    public interface ICyWidthRestrictedVerilogInt : ICyPropertyDataSource
    {
        // Get/Set value/width
        uint Width { get; }
        /// <summary>
        /// Value is settable but Width is not, so writes must fit the fixed width.
        /// </summary>
        uint Value { get; set; }
        /// <summary>
        /// Raw stored value, next to the Value the property uses.
        /// </summary>
        uint RawValue { get; }

        string ToString(CyVerilogInt.CyFormat fmt);
        /// <summary>
        /// num picks a byte of the value, returned as a narrower restricted int.
        /// </summary>
        ICyWidthRestrictedVerilogInt GetByte(int num);
    }
}
