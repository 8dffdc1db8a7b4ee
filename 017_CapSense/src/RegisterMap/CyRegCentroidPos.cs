/*
 * Represents one entry of a widget's centroid position array as four 16-bit registers, X, Y, ZX
 * and ZY, printed as hex literals. The index given by the owning list selects both the instance
 * name prefix and the array element in the API address. SetValues fills every register with
 * 0xFFFF, and GetValues reads nothing back.
 */
using System.Linq;

namespace CapSense.RegisterMap
{
    public class CyRegCentroidPos : CyRegWidgetBase
    {
        #region Construction
        public CyRegCentroidPos(CyParameters parameters, CyWidget widget, int index)
            : base(parameters, widget)
        {
            m_index = index;
            // For example, index 1 gives "<Macro>_POS1", while Name keeps the unindexed
            // "<Macro>_POS" for every entry.
            m_regNamePrefix = string.Format("{0}_POS{1}", this.Macro, m_index);
            m_regGenericNamePrefix = "WD_POS";
            FieldName = "pos";
            Name = string.Format("{0}_POS", this.Macro);
            ApiType = "ADVANCED_CENTROID_POSITION_STRUCT";
            HostAccess = CyEAccess.RO;

            Initialize();
        }
        #endregion

        #region Properties
        public CyRegister X { get; private set; }
        public CyRegister Y { get; private set; }
        public CyRegister ZX { get; private set; }
        public CyRegister ZY { get; private set; }

        public override string ApiAddress
        {
            // Appends the index as an unsigned C subscript to the parent's address, so a parent
            // address "p" and index 1 give "p[1u]".
            get { return string.Format("{0}[{1}u]", this.Parent.ApiAddress, m_index); }
        }
        #endregion

        #region Fields
        private readonly int m_index;
        #endregion

        #region Methods
        protected override void Collect()
        {
            X = new CyRegister(CyERegSize.UInt16, "X", "x");
            // X4 writes four upper-case hex digits, so 0xFFFF prints as "(0xFFFFu)" and 5 as
            // "(0x0005u)".
            X.ValueFormat = "(0x{0:X4}u)";
            this.Append(X);

            Y = new CyRegister(CyERegSize.UInt16, "Y", "y");
            Y.ValueFormat = "(0x{0:X4}u)";
            this.Append(Y);

            ZX = new CyRegister(CyERegSize.UInt16, "ZX", "zX");
            ZX.ValueFormat = "(0x{0:X4}u)";
            this.Append(ZX);

            ZY = new CyRegister(CyERegSize.UInt16, "ZY", "zY");
            ZY.ValueFormat = "(0x{0:X4}u)";
            this.Append(ZY);
        }
        protected override void SetValues(bool recursive)
        {
            // Every entry gets the same fixed 0xFFFF, whatever the widget's settings are.
            this.X.SetValue<ushort>(0xFFFF);
            this.Y.SetValue<ushort>(0xFFFF);
            this.ZX.SetValue<ushort>(0xFFFF);
            this.ZY.SetValue<ushort>(0xFFFF);
        }
        protected override void GetValues(bool recursive)
        {
            // nothing to get since this is readonly register
        }
        #endregion
    }
}
