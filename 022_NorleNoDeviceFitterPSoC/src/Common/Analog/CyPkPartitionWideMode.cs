/*
 * Pairs a fixed mode type with a settable value, where DONT_CARE acts as a wildcard. IsCompatible
 * accepts another mode only when the types match and the values agree or either one is DONT_CARE.
 */
namespace NorleNo.Device.FitterPSoC.Common.Analog
{
    public class CyPkPartitionWideMode
    {
        #region Properties

        public CyPkPlcModeType ModeType { get; private set; }
        public CyPkPlcModeValue Value { get; set; }

        #endregion

        #region Constructors

        public CyPkPartitionWideMode(CyPkPlcModeType modeType, CyPkPlcModeValue value)
        {
            ModeType = modeType;
            Value = value;
        }

        /// <summary>
        /// Defaulting to DONT_CARE makes this mode match any value of the same type.
        /// </summary>
        public CyPkPartitionWideMode(CyPkPlcModeType modeType)
            : this(modeType, CyPkPlcModeValue.DONT_CARE)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// Example: for the same type, DONT_CARE against any value gives true, two different
        /// concrete values give false, and a null other throws when ModeType is read.
        /// </summary>
        public bool IsCompatible(CyPkPartitionWideMode other)
        {
            if (other.ModeType != ModeType)
                return false;

            if (Value == CyPkPlcModeValue.DONT_CARE || other.Value == CyPkPlcModeValue.DONT_CARE)
                return true;

            return Value == other.Value;
        }

        #endregion
    }
}
