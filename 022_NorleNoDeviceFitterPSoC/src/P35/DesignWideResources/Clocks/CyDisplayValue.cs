using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.P35.DesignWideResources.Clocks
{
    /// <summary>
    /// Class to hold a value and its corresponding display value.
    /// </summary>
    /// <typeparam name="TValue">Type of the value.</typeparam>
    public class CyDisplayValue<TValue>
    {
        /// <summary>
        /// Both values are fixed at construction; the setters are private so the pair cannot drift
        /// apart later.
        /// </summary>
        public CyDisplayValue(TValue value, string displayValue)
        {
            Value = value;
            DisplayValue = displayValue;
        }

        /// <summary>
        /// Returns the value
        /// </summary>
        public TValue Value
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns the corresponding display value
        /// </summary>
        public string DisplayValue
        {
            get;
            private set;
        }
    }

    /// <summary>
    /// Class to hold a valie and an error
    /// </summary>
    /// <typeparam name="TEntry">InstParamValueTableEntryType</typeparam>
    public class CyDisplayValueErr<TEntry> : CyErr
    {

        /// <summary>
        /// Builds the success case with the Ok message and no error details; reached only through
        /// ValidValueEntry.
        /// </summary>
        private CyDisplayValueErr(CyDisplayValue<TEntry> validEntry)
            : base(0, null, null, Ok.Message)
        {
            Entry = validEntry;
        }

        /// <summary>
        /// The entry is kept with the error so the rejected value can still be shown next to the
        /// message.
        /// </summary>
        public CyDisplayValueErr(CyDisplayValue<TEntry> invalidEntry, string errorMessage) : base(errorMessage)
        {
            Entry = invalidEntry;
        }

        internal static CyDisplayValueErr<TEntry> ValidValueEntry(CyDisplayValue<TEntry> validEntry)
        {
            return new CyDisplayValueErr<TEntry>(validEntry);
        }

        internal static CyDisplayValueErr<TEntry> InvalidValueEntry(CyDisplayValue<TEntry> invalidEntry, string message)
        {
            return new CyDisplayValueErr<TEntry>(invalidEntry, message);
        }

        /// <summary>
        /// Return the display value
        /// </summary>
        public CyDisplayValue<TEntry> Entry
        {
            get;
            private set;
        }
    }
}
