/*
 * Interface for a writer that emits hardware-description text: entities with ports, architectures,
 * component declarations, instances with generic and port maps, signals, attributes, use clauses
 * and formatted comments. Begin/End pairs take names, so callers must nest and close each opened
 * block in order.
 */
using System.Collections.Generic;

namespace NorleNo.Device.FitterPSoC.Common.Placer
{
    internal interface ICyPkVh2Gen
    {
        void BeginArchitecture(string name, string entity);
        void Begin();
        void EndArchitecture(string name);
        void BeginComponent(string name, IEnumerable<CyPkVh2Port> ports);
        void EndComponent();
        void BeginEntity(string name, IEnumerable<CyPkVh2Port> ports);
        void EndEntity(string name);
        void WriteAttribute(string target, string type, string name, string value);
        void WriteComment(string comment, params object[] args);
        /// <summary>
        /// Generics and ports are name/value pairs, so one instance line carries both the generic
        /// map and the port map.
        /// </summary>
        void WriteInstance(string label, string component, IEnumerable<KeyValuePair<string, string>> generics, IEnumerable<KeyValuePair<string, string>> ports);
        void WriteSignal(string name, string type);
        void WriteUse(string package);
    }
}
