/*
 * Loads an analog architecture XML file and builds the analog system picture graph from it. The
 * mapped types tell the XML parser which classes to build for each element, with CyAnalogChip as
 * the root, whose GetGraph does the graph building. When the file cannot be read, both the
 * returned graph and analogWires are null.
 */
using System;
using System.Xml;
using System.IO;

using NorleNo.Common.Base;
using NorleNo.Device.FitLib.Tools;
using NorleNo.Device;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
    class AnalogXmlParser
    {
        /// <summary>
        /// The limits dictionary is passed unchanged to CyAnalogChip.GetGraph, which uses it to
        /// filter nodes.
        /// </summary>
        public static CyHyperGraph<CyAspNodeData, CyAspEdgeData> ParseFile(string file,
                                    CyDictionary<string, int> limits,
                                    out CyDictionary<string, CyAspEdgeData> analogWires)
        {
            // Parse XML
            Type[] mappedTypes = new Type[]{
                                                 typeof(CyAnalogChip)
                                               , typeof(CyAnalogNodeParser)
                                               , typeof(CyAnalogWireParser)
                                               , typeof(CyAnalogSwitchParser)
                                               , typeof(CyAnalogMuxParser)
                                               , typeof(CyAnalogWireDefinesParser)
                                               , typeof(CyAnalogWireDefParser)
                                           };

            CyErr err = CyErr.Ok;

            // ReadFile reports failure through err, which is checked inside the using block.
            Stream stream = GarbeRiaFile.ReadFile(file, out err);

            // Disposes the stream on every path. A null stream is allowed by the using statement.
            using (stream)
            {
                if (err == CyErr.Ok)
                {
                    XmlReader r = XmlReader.Create(stream);
                    CyXmlParser p = new CyXmlParser(mappedTypes, true);
                    p.Load(r);
                    // The stream is closed as soon as parsing finishes, before the graph is built
                    // from the parsed objects.
                    stream.Close();

                    // create a graph from the parsed structures
                    return ((CyAnalogChip)p.RootNode).GetGraph(limits, out analogWires);
                }

                analogWires = null;
                return null;
            }

        }

    }
}
