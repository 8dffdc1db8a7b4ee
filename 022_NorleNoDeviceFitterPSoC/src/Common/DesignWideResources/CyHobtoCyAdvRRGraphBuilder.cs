/*
 * Loads an analog routing-graph file and rebuilds it as a routing graph, using the adapter given
 * at construction for per-vertex questions. Every vertex and edge name passes through
 * CyPkAnalogResultsDB.ConvertName. Wires, switches, terms and SIO references are added as vertices
 * first, and edges are added afterwards. A file that fails to load yields null instead of a graph.
 */
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Parasitics;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources
{
    namespace DeviceEditor
    {
        class CyHobtoCyAdvRRGraphBuilder
        {
            private readonly ICyAdvRRGraphAdapter m_adapter;

            public CyHobtoCyAdvRRGraphBuilder(ICyAdvRRGraphAdapter adapter)
            {
                m_adapter = adapter;
            }

            public CyAdvRRGraph BuildGraph(string xmlFileName)
            {
                var errOrRrg = CyPkAnalogRrg.LoadAnalogGraph(xmlFileName, null);
                if (errOrRrg.IsNotOk)
                {
                    return null;
                }

                var analogGraph = errOrRrg.Value;

                // All vertices are added before any edge, so each edge's endpoints already exist
                // by name when AddEdge runs.
                var builder = new CyAdvRRGraphBuilder(m_adapter);            
                foreach (var wire in analogGraph.Wires.Values)
                {
                    var name = CyPkAnalogResultsDB.ConvertName(wire.Name);
                    builder.AddWireVertex(name);
                }

                foreach (var sw in analogGraph.Switches.Values)
                {
                    var name = CyPkAnalogResultsDB.ConvertName(sw.Name);
                    // Each switch is added with its FwControl text and the switch object itself as
                    // vertex data.
                    string iAmFwControlled = sw.FwControl;
                    
                    builder.AddSwitchVertex(name, iAmFwControlled, sw);
                }

                foreach (var term in analogGraph.Terms.Values)
                {
                    var name = CyPkAnalogResultsDB.ConvertName(term.Name);
                    builder.AddBlockVertex(name, term);
                }

                // SIO references are added as block vertices, just like terms.
                foreach (var root in analogGraph.SIORefs.Values)
                {
                    var name = CyPkAnalogResultsDB.ConvertName(root.Name);
                    builder.AddBlockVertex(name, root);
                }

                foreach (var edge in analogGraph.Edges)
                {
                    // Edge endpoints go through the same ConvertName call as the vertex names, so
                    // the converted names match the vertices added above.
                    builder.AddEdge(CyPkAnalogResultsDB.ConvertName(edge.Node1.Name), CyPkAnalogResultsDB.ConvertName(edge.Node2.Name));
                }

                return builder.BuildGraph();
            }
        }
    }
}
