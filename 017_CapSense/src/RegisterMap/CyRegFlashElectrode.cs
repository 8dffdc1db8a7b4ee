/*
 * Builds the flash register group for one electrode. Collect appends a 16-bit first pin index, an
 * 8-bit pin count and an 8-bit type, in that order. SetValues fills them from the electrode's
 * FirstPinIndex, Properties.PinCount and ElectrodeType. GetValues writes nothing back, so data
 * only flows out of the electrode. GenerateRegInit prints the registers' value strings as one
 * brace initializer line.
 */
using System;
using System.Linq;
using System.Text;

namespace CapSense.RegisterMap
{
    /// <summary>
    /// FLASH register describing a single sensor element.
    /// </summary>
    public class CyRegFlashElectrode : CyRegGroup
    {
        #region Fields

        /// <summary>
        /// The corresponding electrode
        /// </summary>
        private readonly CyElectrode m_eltd;

        #endregion

        #region Constructors

        public CyRegFlashElectrode(CyParameters parameters, CyElectrode eltd)
            : base(parameters)
        {
            m_eltd = eltd;
            // Register names take the upper-case electrode name as their prefix, while the generic
            // prefix SNS is shared by every electrode group.
            m_regNamePrefix = m_eltd.Name.ToUpperInvariant();
            m_regGenericNamePrefix = "SNS";
            BaseName = string.Format("{0}_FLASH_STRUCT", m_eltd.Name.ToUpperInvariant());
            // The API type is the same for every electrode: the instance name plus
            // FLASH_SNS_STRUCT. BaseName and FieldName differ per electrode.
            ApiType = string.Format("{0}_{1}", m_instanceName, "FLASH_SNS_STRUCT");
            FieldName = eltd.Name.ToLowerInvariant();
            Description = string.Format("{0} flash electrode structure", eltd.Name);
            // The electrode and all naming fields are assigned before Initialize, so anything it
            // triggers sees their final values.
            Initialize();
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets the electrode associated with this resource.
        /// </summary>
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

        #endregion

        #region Methods

        protected override void Collect()
        {
            // First pin of the electrode:
            FirstPinId = new CyRegister(CyERegSize.UInt16, "FIRST_PIN_ID", "firstPinId");
            FirstPinId.ValueFormat = "{0}u";
            Append(FirstPinId);

            // Number of pins of the electrode:
            NumPins = new CyRegister(CyERegSize.UInt8, "NUM_PINS", "numPins");
            NumPins.ValueFormat = "{0}u";
            Append(NumPins);

            // Electrode type:
            Type = new CyRegister(CyERegSize.UInt8, "TYPE", "type");
            // The type register gets a cast enum macro as its text instead of a number format. An
            // electrode type other than Self, MutualTx or MutualRx makes this throw
            // ArgumentException.
            Type.ValueString = GetElectrodeTypeMacro(m_eltd.ElectrodeType);
            Append(Type);
        }

        public override void GenerateRegInit(StringBuilder writer, int indent)
        {
            // For registers whose strings are a, b and c, the output is the indent followed by "{
            // a, b, c },". The separator goes before every register except the first, so there is
            // no comma just inside the closing brace.
            writer.AppendIndent(indent, "{ ");
            for (int i = 0; i < m_regList.Count; ++i)
            {
                CyRegister reg = m_regList[i] as CyRegister;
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
            FirstPinId.SetValue(m_eltd.FirstPinIndex);
            NumPins.SetValue(m_eltd.Properties.PinCount);
            Type.SetValue(m_eltd.ElectrodeType);
        }

        protected override void GetValues(bool recursive)
        {
        }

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

        /// <summary>
        /// Example: instance name CS with MutualRx gives "(uint8)CS_ELTD_TYPE_MUT_RX_E".
        /// </summary>
        private string GetElectrodeTypeMacro(CyEElectrodeType type)
        {
            string name = GetElectrodeTypeSuffix(type);
            return string.Format("(uint8){0}_{1}", m_instanceName, name);
        }

        #endregion
    }
}
