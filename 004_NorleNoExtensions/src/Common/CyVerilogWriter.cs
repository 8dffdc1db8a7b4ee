/*
 * Builds the Verilog text that declares a component's wires and electrical nets and instantiates
 * the component with optional parameters and named port connections. It then assigns signals to
 * wires, some of them conditioned on the chip revision. Callers register wires first, then ports,
 * generics and assignments, and finally call ToString, which renders everything in one pass. Each
 * collection is a dictionary keyed by name, so adding the same name twice to one collection throws
 * ArgumentException.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace NorleNo.Extensions.Common
{
    public class CyVerilogWriter
    {
        /// <summary>
        /// Generics and ports map a formal name to the expression connected to it; wires and
        /// electricals map a name to its bus range text.
        /// </summary>
        private Dictionary<string, string> m_generics = new Dictionary<string, string>();
        private Dictionary<string, string> m_ports = new Dictionary<string, string>();
        private Dictionary<string, string> m_wires = new Dictionary<string, string>();
        private Dictionary<string, string> m_electricals = new Dictionary<string, string>();
        private Dictionary<string, string> m_assigns = new Dictionary<string, string>();
        /// <summary>
        /// Each entry maps a wire to the signal used on pre-ES3 silicon (key true) and the one used
        /// otherwise (key false).
        /// </summary>
        private Dictionary<string, Dictionary<bool, string>> m_preES3CondAssigns = new Dictionary<string, Dictionary<bool, string>>();

        private string m_componentName;
        private string m_instanceName;

        public CyVerilogWriter(string componentName, string instanceName)
        {
            m_componentName = componentName;
            m_instanceName = instanceName;
        }

        public void AddGeneric(string name, string value)
        {
            m_generics.Add(name, value);
        }

        public void AddPort(string name, string value)
        {
            m_ports.Add(name, value);
        }

        /// <summary>
        /// The range is written exactly as given, so AddWire("w", 7, 0) stores "[7:0]" and renders
        /// as "wire [7:0] w;".
        /// </summary>
        public void AddWire(string name, int segLeft, int segRight)
        {
            m_wires.Add(name, String.Format("[{0}:{1}]", segLeft, segRight));
        }

        public void AddElectrical(string name, int segLeft, int segRight)
        {
            m_electricals.Add(name, String.Format("[{0}:{1}]", segLeft, segRight));
        }

        public void AssignWire(string wireName, string sigName)
        {
            // The wire must have been added before it can be assigned.
            string type = m_wires[wireName];
            // The dictionary lookup above throws KeyNotFoundException for an unregistered wire, so
            // nothing is stored in that case.
            m_assigns.Add(wireName, sigName);
        }

        public void AssignPreES3CondWire(string wireName, string sigTrue, string sigFalse)
        {
            // The wire must have been added before it can be assigned.
            string type = m_wires[wireName];
            // Same rule as AssignWire: a wire not registered through AddWire throws before the
            // inner dictionary is created.
            m_preES3CondAssigns.Add(wireName, new Dictionary<bool, string>());
            m_preES3CondAssigns[wireName].Add(true, sigTrue);
            m_preES3CondAssigns[wireName].Add(false, sigFalse);
        }

        public override String ToString()
        {
            StringBuilder sb = new StringBuilder();

            foreach (KeyValuePair<string, string> kvp in m_wires)
            {
                sb.AppendFormat("\twire {0} {1};{2}", kvp.Value, kvp.Key, Environment.NewLine);
            }

            foreach (KeyValuePair<string, string> kvp in m_electricals)
            {
                sb.AppendFormat("\telectrical {0} {1};{2}", kvp.Value, kvp.Key, Environment.NewLine);
            }

            // A blank line separates the declarations from the instance that follows.
            sb.AppendFormat("{0}", Environment.NewLine);

            // Module declaration.
            sb.AppendFormat("\t{0}{1}", m_componentName, Environment.NewLine);

            // Generics.
            if (m_generics.Count() > 0)
            {
                // The generics list is prefixed with '#', giving a parameter override such as
                // "#(.WIDTH(8))".
                sb.AppendFormat("\t\t#{0}{1}", this.GetList(m_generics), Environment.NewLine);
            }

            // Instance name.
            sb.AppendFormat("\t\t{0}{1}", m_instanceName, Environment.NewLine);

            // Ports.
            sb.AppendFormat("\t\t {0};{1}", this.GetList(m_ports), Environment.NewLine);

            sb.AppendFormat("{0}", Environment.NewLine);

            // Wire to signal assignments.
            foreach (KeyValuePair<string, string> kvp in m_assigns)
            {
                sb.AppendFormat("\tassign {0} = {1};{2}", kvp.Key, kvp.Value, Environment.NewLine);
            }

            // The separating blank line appears only when both plain and conditional assignments
            // exist.
            if (m_assigns.Count() > 0 && m_preES3CondAssigns.Count() > 0)
            {
                sb.AppendFormat("{0}", Environment.NewLine);
            }

            // Wire to signal conditional assignments.
            foreach (KeyValuePair<string, Dictionary<bool, string>> kvp in m_preES3CondAssigns)
            {
                // The first signal is used only when the preprocessor macros report chip member 3A
                // at a revision below ES3; otherwise the second signal is used.
                sb.AppendFormat("\tassign {0} = (`CYDEV_CHIP_MEMBER_USED == `CYDEV_CHIP_MEMBER_3A && `CYDEV_CHIP_REVISION_USED < `CYDEV_CHIP_REVISION_3A_ES3) ? {1} : {2};{3}", kvp.Key, kvp.Value[true], kvp.Value[false], Environment.NewLine);
            }

            return sb.ToString();
        }

        /// <summary>
        /// Formats name/value pairs as Verilog named connections wrapped in one pair of
        /// parentheses. One item gives "(.a(x))"; three give "(.a(x),", "\t\t  .b(y)," and "\t\t
        /// .c(z))" on successive lines. An empty dictionary gives an empty string.
        /// </summary>
        private string GetList(Dictionary<string, string> items)
        {
            StringBuilder itemStr = new StringBuilder();

            int itemIndex = 0;

            foreach (KeyValuePair<string, string> kvp in items)
            {
                if (items.Count() == 1)
                {
                    itemStr.AppendFormat("(.{0}({1}))", kvp.Key, kvp.Value);
                }
                else
                {
                    if (itemIndex == 0)
                    {
                        itemStr.AppendFormat("(.{0}({1}),{2}", kvp.Key, kvp.Value, Environment.NewLine);
                    } 
                    else if (itemIndex != items.Count() - 1)
                    {
                        itemStr.AppendFormat("\t\t  .{0}({1}),{2}", kvp.Key, kvp.Value, Environment.NewLine);
                    }
                    else
                    {
                        itemStr.AppendFormat("\t\t  .{0}({1}))", kvp.Key, kvp.Value);
                    }
                }

                itemIndex++;
            }

            return itemStr.ToString();
        }
    }
}
