using NorleNo.Device.FitterPSoC.Common.Mapped;

namespace NorleNo.Device.FitterPSoC.Common.BitStreamVerifier
{
    /// <summary>
    /// Wires are not assigned because parsing is simple and 
    /// haven't had any plans on using uwires in the chip yet.  So
    /// all the parsing is done in CyPkBVUWire.
    /// </summary>
    internal class CyPkBVMacrocell
    {
        /// <summary>
        /// All flags start false and are filled in by the UWire parsing. MacroCell is left null.
        /// </summary>
        public bool Bypass;
        public bool ResetSel;
        public bool SetSel;
        public bool DffConstant;
        public bool Cen;
        public bool XorFb1;
        public bool XorFb0;
        public CyPkMacroCell MacroCell;

        public CyPkBVMacrocell()
        {
            Bypass = false;
            ResetSel = false;
            SetSel = false;
            DffConstant = false;
            Cen = false;
            XorFb1 = false;
            XorFb0 = false;
        }
    }
}
