// Written from its caller (022's API generation, SellaNia_ApiGen.HandleCodeSharingArchives): the code sharing archive
// (.cycsa) of an instance whose component shares its code with another project: the instance, its component, the
// API prefix of its shared master, and the libraries, symbols and headers its customizer says it shares.
using System.Collections.Generic;
using System.Xml;
using NorleNo.Common.Base;
using NorleNo.Extensions.Common;
using NorleNo.Common.ProjMgmt.Library;
using NorleNo.Extensions.Gde;

namespace NorleNo.Common.Db.GarreTec
{
    public class CyCodeSharingArchive
    {
        private CyCodeSharingArchive(string instHierName, string componentName, string apiPrefix)
        {
            InstHierName = instHierName;
            ComponentName = componentName;
            ApiPrefix = apiPrefix ?? string.Empty;
        }

        public string InstHierName { get; private set; }
        public string ComponentName { get; private set; }
        public string ApiPrefix { get; private set; }
        public IList<KeyValuePair<string, CyCustBuildTypeEnum>> Libraries { get; private set; }
        public IList<KeyValuePair<string, CyCustBuildTypeEnum>> Symbols { get; private set; }
        public IList<string> Headers { get; private set; }

        /// <summary>The instance's archive as its customizer describes its shared code; the customizer's error when it gives one.</summary>
        public static CyRsltOrErr<CyCodeSharingArchive> Create(string instHierName, CyComponentMaster component, string apiPrefix,
            ILanmeFenCodeCustomizer_v1 customizer, ICyInstQuery_v1 query)
        {
            IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> libraries, symbols;
            IEnumerable<string> headers;
            CyCustErr err = customizer.GetSharedLibraries(query, out libraries);
            if (err.IsOk)
                err = customizer.GetSharedSymbols(query, out symbols);
            else
                symbols = null;
            if (err.IsOk)
                err = customizer.GetSharedHeaders(query, out headers);
            else
                headers = null;
            if (err.IsNotOk)
                return new CyRsltOrErr<CyCodeSharingArchive>(new CyErr(err.Message));

            return new CyRsltOrErr<CyCodeSharingArchive>(new CyCodeSharingArchive(instHierName, component == null ? null : component.Name, apiPrefix)
            {
                Libraries = new List<KeyValuePair<string, CyCustBuildTypeEnum>>(libraries ?? new KeyValuePair<string, CyCustBuildTypeEnum>[0]),
                Symbols = new List<KeyValuePair<string, CyCustBuildTypeEnum>>(symbols ?? new KeyValuePair<string, CyCustBuildTypeEnum>[0]),
                Headers = new List<string>(headers ?? new string[0]),
            });
        }

        /// <summary>The archive as one element: the instance, component and prefix, then each library, symbol and header.</summary>
        public void WriteXml(XmlWriter writer)
        {
            writer.WriteStartElement("CodeSharingArchive");
            writer.WriteAttributeString("instance", InstHierName);
            writer.WriteAttributeString("component", ComponentName ?? string.Empty);
            writer.WriteAttributeString("prefix", ApiPrefix);
            WriteItems(writer, "Library", Libraries);
            WriteItems(writer, "Symbol", Symbols);
            foreach (string header in Headers)
            {
                writer.WriteStartElement("Header");
                writer.WriteAttributeString("name", header);
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        private static void WriteItems(XmlWriter writer, string element, IEnumerable<KeyValuePair<string, CyCustBuildTypeEnum>> items)
        {
            foreach (KeyValuePair<string, CyCustBuildTypeEnum> item in items)
            {
                writer.WriteStartElement(element);
                writer.WriteAttributeString("name", item.Key);
                writer.WriteAttributeString("buildType", item.Value.ToString());
                writer.WriteEndElement();
            }
        }
    }
}
