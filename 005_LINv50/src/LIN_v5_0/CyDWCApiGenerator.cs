using System.Text;

namespace LIN_v5_0
{
    /// <summary>
    /// Writes the design-wide LIN file pair (bundle items LIN_DWC_C and LIN_DWC_H) that the
    /// instance on interface 1 provides: the header maps the LIN interface numbers to this
    /// instance and records whether several LIN instances are supported; the C file includes it.
    /// </summary>
    public class CyDWCApiGenerator
    {
        private readonly GarlaBexParameters m_params;
        private readonly string m_instanceName;

        public CyDWCApiGenerator(GarlaBexParameters linParams, string instanceName)
        {
            m_params = linParams;
            m_instanceName = instanceName;
        }

        public string GenerateH()
        {
            GarlaBexPropertiesGeneral general = m_params.m_linProperties.m_propertiesGeneral;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("#if !defined(CY_LIN_DWC_H)");
            sb.AppendLine("#define CY_LIN_DWC_H");
            sb.AppendLine();
            sb.AppendFormat("#include \"{0}.h\"", m_instanceName).AppendLine();
            sb.AppendLine();
            sb.AppendFormat("#define LIN_IFC{0}_INSTANCE_NAME    \"{1}\"", general.InterfaceNumber, m_instanceName).AppendLine();
            sb.AppendFormat("#define LIN_IFC{0}                  ({1}u)", general.InterfaceNumber, general.InterfaceNumber).AppendLine();
            sb.AppendFormat("#define LIN_MULTIPLE_INST_SUPPORT  ({0}u)", general.MultipleInstSupport ? 1 : 0).AppendLine();
            sb.AppendLine();
            sb.AppendLine("#endif /* CY_LIN_DWC_H */");
            return sb.ToString();
        }

        public string GenerateC()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("#include \"LIN_DWC.h\"");
            sb.AppendLine();
            sb.AppendFormat("/* Design-wide LIN definitions provided by {0} (interface {1}). */",
                m_instanceName, m_params.m_linProperties.m_propertiesGeneral.InterfaceNumber).AppendLine();
            return sb.ToString();
        }
    }
}
