#region Namespaces

using MigraDocCore.DocumentObjectModel;
using MigraDocCore.RtfRendering;
using PdfSharpCore.Pdf;
using CapSense.RegisterMap;
using NorleNo.Extensions.Gde;
using NorleNo.Extensions.Common;

#endregion

namespace CapSense
{
    /// <summary>
    /// Constructor tool classes work with register maps.
    /// </summary>
    public class CyRegMapMenuItem : CyContextMenuItem_v1
    {
        private enum CyERegMapDocType
        {
            XML,
            PDF,
            RTF
        }

        /// <summary>
        /// The constructor is private, so items exist only through the three factory methods, and
        /// m_docType always holds one of the three handled types.
        /// </summary>
        private CyRegMapMenuItem(string text, System.Drawing.Image image, CyERegMapDocType docType)
            : base(text, image, true)
        {
            m_docType = docType;
        }

        /// <summary>
        /// Processing the GenerateRegMapData status
        /// </summary>
        /// <param name="args">event data</param>
        /// <returns>operation result</returns>
        public override CyCustErr OnClicked(ICyContextMenuItemArgs_v1 args)
        {
            // Each click builds fresh parameters from the instance query, so the saved map
            // reflects the instance as it stands at that moment.
            var idata = new CyInstParameters(args.InstQueryV1);
            var designQuery = new CyCustomizerToolQuery(args.InstQueryV1, args.TermQueryV1);
            var parameters = new CyParameters(false, idata, designQuery);

            parameters.GetWidgetDataXml();

            // Load the resource database
            parameters.LoadResourceDb();

            // Regmap data is required to save the document
            switch (m_docType)
            {
                case CyERegMapDocType.XML:
                    return parameters.SaveRegMapToXml(true, null);
                case CyERegMapDocType.PDF:
                    return parameters.SaveRegMapToPdf(true, null);
                case CyERegMapDocType.RTF:
                    return parameters.SaveRegMapToRtf(true, null);
                default:
                    // The factories cannot reach this branch; it gives the switch a return value
                    // on every path.
                    return new CyCustErr("Unsupported document type");
            }
        }

        /// <summary>
        /// Create context menu item "Save Reg Map as XML" level command
        /// </summary>
        /// <returns>menu item</returns>
        public static CyRegMapMenuItem CreateRegMapXmlMenuItem()
        {
            return new CyRegMapMenuItem(Resources.SaveRegMapAsXmlMenuItem, Images.XmlType, CyERegMapDocType.XML);
        }

        /// <summary>
        /// Create context menu item "Save Reg Map as PDF..." level command
        /// </summary>
        /// <returns>menu item</returns>
        public static CyRegMapMenuItem CreateRegMapPdfMenuItem()
        {
            return new CyRegMapMenuItem(Resources.SaveRegMapAsPdfMenuItem, Images.PdfType, CyERegMapDocType.PDF);
        }

        /// <summary>
        /// Create context menu item "Save Reg Map as RTF..." level command
        /// </summary>
        /// <returns>menu item</returns>
        public static CyRegMapMenuItem CreateRegMapRtfMenuItem()
        {
            // The RTF item is created without an image.
            return new CyRegMapMenuItem(Resources.SaveRegMapAsRtfMenuItem, null, CyERegMapDocType.RTF);
        }

        private readonly CyERegMapDocType m_docType;
    }
}
