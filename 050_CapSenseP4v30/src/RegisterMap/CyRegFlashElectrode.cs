/*
 * Describes one electrode's flash record as three registers: first pin ID (16-bit), pin count
 * (8-bit) and electrode type (8-bit). Collect creates the registers, and the type's value string
 * is fixed there from the electrode type. SetValues copies the pin data from the electrode.
 * GenerateRegInit writes the registers as one brace initializer line in the order they were
 * appended.
 */
using System;
using System.Text;

namespace CapSense_P4_v3_0.RegisterMap
{
    public class CyRegFlashElectrode : CyRegGroup
    {
        private readonly CyElectrode m_eltd;

        public CyRegFlashElectrode(CyParameters parameters, CyElectrode eltd)
            : base(parameters)
        {
            m_eltd = eltd;

            // Register names use the upper-case electrode name, and the C field uses the
            // lower-case name.
            m_regNamePrefix = m_eltd.Name.ToUpperInvariant();
            m_regGenericNamePrefix = "SNS";

            // An electrode named "Btn0_Sns0" gives the base name "BTN0_SNS0_FLASH_STRUCT".
            BaseName = string.Format("{0}_FLASH_STRUCT", m_eltd.Name.ToUpperInvariant());
            ApiType = string.Format("{0}_{1}", m_instanceName, "FLASH_SNS_STRUCT");
            FieldName = eltd.Name.ToLowerInvariant();
            Description = string.Format("{0} flash electrode structure", eltd.Name);
            Initialize();
        }

        public CyElectrode Electrode
        {
            get { return m_eltd; }
        }

        public CyRegister FirstPinId
        {
            get;
            private set;
        }

        public CyRegister NumPins
        {
            get;
            private set;
        }

        public CyRegister Type
        {
            get;
            private set;
        }

        protected override void Collect()
        {
            FirstPinId = new CyRegister(CyERegSize.UInt16, "FIRST_PIN_ID", "firstPinId");
            FirstPinId.ValueFormat = "{0}u";
            Append(FirstPinId);

            NumPins = new CyRegister(CyERegSize.UInt8, "NUM_PINS", "numPins");
            NumPins.ValueFormat = "{0}u";
            Append(NumPins);

            Type = new CyRegister(CyERegSize.UInt8, "TYPE", "type");
            // The type macro is resolved while the group is being built. An electrode type other
            // than Self, MutualTx or MutualRx throws ArgumentException at that point.
            Type.ValueString = GetElectrodeTypeMacro(m_eltd.ElectrodeType);
            Append(Type);
        }

        /// <summary>
        /// Writes each register's ValueString in append order, so the line reads first pin, pin
        /// count, then type. Three values a, b and c give "{ a, b, c }," with the trailing comma
        /// separating this element from the next one in the array.
        /// </summary>
        public override void GenerateRegInit(StringBuilder writer, int indent)
        {
            writer.AppendIndent(indent, "{ ");
            for (int i = 0; i < m_regList.Count; i++)
            {
                CyRegister reg = m_regList[i] as CyRegister;
                // A separator goes before every item except the first, so no comma is left
                // dangling inside the braces.
                if (i > 0)
                {
                    writer.Append(", ");
                }
                writer.Append(reg.ValueString);
            }
            writer.AppendLine(" },");
        }

        protected override void SetValues(bool recursive)
        {
            // FirstPinIndex is stored in a 16-bit register, and PinCount in an 8-bit one.
            FirstPinId.SetValue<int>(m_eltd.FirstPinIndex);
            NumPins.SetValue<int>(m_eltd.Properties.PinCount);
            Type.SetValue<CyEElectrodeType>(m_eltd.ElectrodeType);
        }

        protected override void GetValues(bool recursive)
        {
        }

        /// <summary>
        /// Maps each supported electrode type to its macro suffix; any other value throws.
        /// </summary>
        private static string GetElectrodeTypeSuffix(CyEElectrodeType type)
        {
            switch (type)
            {
                case CyEElectrodeType.Self:
                    return "ELTD_TYPE_SELF_E";
                case CyEElectrodeType.MutualTx:
                    return "ELTD_TYPE_MUT_TX_E";
                case CyEElectrodeType.MutualRx:
                    return "ELTD_TYPE_MUT_RX_E";
                default:
                    throw new ArgumentException("type");
            }
        }

        private string GetElectrodeTypeMacro(CyEElectrodeType type)
        {
            string typeSuffix = GetElectrodeTypeSuffix(type);
            // With instance "CapSense" and type MutualRx, the result is
            // "(uint8)CapSense_ELTD_TYPE_MUT_RX_E". The cast makes the emitted value uint8.
            return string.Format("(uint8){0}_{1}", m_instanceName, typeSuffix);
        }

    }
}
