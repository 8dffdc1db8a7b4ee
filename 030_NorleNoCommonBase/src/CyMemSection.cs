namespace NorleNo.Common.Base {

    /// <summary>
    /// Used to store the start and end address for a block of memory.
    /// </summary>
    public class CyMemSection {
        /// <param name="startElement">The element starting the memory range, the address is read from this element</param>
        /// <param name="end">The end of the memory range.</param>
        public CyMemSection(CyBlockElement startElement, uint end) {
            this.StartElement = startElement;
            this.EndAddress = end;
        }

        /// <summary>
        /// The block element that owns the beginning of the memory range.
        /// </summary>
        public CyBlockElement StartElement { get; set; }

        /// <summary>
        /// The address that marks the inclusive end of the memory range.
        /// </summary>
        public uint EndAddress { get; set; }

        /// <summary>
        /// Gets the size of the memory range.
        /// </summary>
        public uint Size { get { return EndAddress - StartElement.Address + 1u; } }
    }
}
