/*
 * Models one finger slot of a CSX touchpad widget as a read-only register group holding X and Y
 * positions (16-bit), a Z value and a touch ID (8-bit). Its API address is one element of the
 * parent array, chosen by the slot index. The constructor sets the names, type and access before
 * calling Initialize. Collect builds the four registers, and SetValues gives them fixed starting
 * values.
 */
using System;

namespace CapSense_P4_v3_0.RegisterMap
{
    public class CyRegCsxTouch : CyRegWidgetBase
    {
        private readonly int m_index;

        public CyRegCsxTouch(CyParameters parameters, CyWidget widget, int index)
            : base(parameters, widget)
        {
            m_index = index;

            // Macro is already the upper-case widget name, set by the base constructor that runs
            // first. So widget "tp" with index 2 gives the prefix "TP_TOUCH2".
            m_regNamePrefix = string.Format("{0}_TOUCH{1}", Macro, m_index);
            m_regGenericNamePrefix = "WD_TOUCH";
            FieldName = "touch";

            Name = "WD_TOUCH";
            ApiType = string.Format("{0}_{1}", m_instanceName, "CSX_TOUCHPAD_TOUCH_STRUCT");

            HostAccess = CyEAccess.RO;

            Initialize();
        }

        public CyRegister X
        {
            get;
            private set;
        }

        public CyRegister Y
        {
            get;
            private set;
        }

        public CyRegister Z
        {
            get;
            private set;
        }

        public CyRegister Id
        {
            get;
            private set;
        }

        public override string ApiAddress
        {
            get
            {
                // The slot is addressed by its index within the parent array. If the parent
                // address is P, index 1 gives "P[1u]".
                return string.Format("{0}[{1}u]", Parent.ApiAddress, m_index);
            }
        }

        protected override void Collect()
        {
            // X and Y print as four hex digits, so 0xFFFF becomes "(0xFFFFu)". Z uses two digits,
            // so 0xFF becomes "(0xFFu)".
            X = new CyRegister(CyERegSize.UInt16, "X", "x");
            X.ValueFormat = "(0x{0:X4}u)";
            Append(X);

            Y = new CyRegister(CyERegSize.UInt16, "Y", "y");
            Y.ValueFormat = "(0x{0:X4}u)";
            Append(Y);

            Z = new CyRegister(CyERegSize.UInt8, "Z", "z");
            Z.ValueFormat = "(0x{0:X2}u)";
            Append(Z);

            Id = new CyRegister(CyERegSize.UInt8, "ID", "id");
            // Id gets a fixed ValueString that names the undefined-touchpad macro, not a numeric
            // format.
            Id.ValueString = string.Format("({0}_{1})", m_instanceName, "CSX_TOUCHPAD_UNDEFINED");
            Append(Id);
        }

        protected override void SetValues(bool recursive)
        {
            // The starting values do not depend on the data: all ones for X, Y and Z, and 0x80 for
            // Id.
            X.SetValue<ushort>(0xFFFF);
            Y.SetValue<ushort>(0xFFFF);
            Z.SetValue<byte>(0xFF);
            Id.SetValue<int>(0x80);
        }

        protected override void GetValues(bool recursive)
        {
        }
    }
}
