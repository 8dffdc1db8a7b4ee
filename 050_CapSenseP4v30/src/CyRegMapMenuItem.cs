using System.Drawing;
using System.Windows.Forms;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense_P4_v3_0
{
    /// <summary>
    /// Menu item that saves the register map in one fixed format, chosen at construction. Instances
    /// come only from the static factory methods, because the constructor is private.
    /// </summary>
    public class CyRegMapMenuItem : CyContextMenuItem_v1
    {
        #region Enum

        /// <summary>
        /// Available resource types.
        /// </summary>
        private enum CyERegMapDocType
        {
            XML	= 0,
            PDF = 1,
            RTF = 2,
        }

        #endregion

        #region Members

        /// <summary>
        /// Document type.
        /// </summary>
        private readonly CyERegMapDocType m_docType;

        #endregion

        #region Constructor

        /// <summary>
        /// Initialize the CyRegMapMenuItem instance with parameters.
        /// </summary>
        /// <param name="text">Text of the menu item.</param>
        /// <param name="image">Image of the menu item.</param>
        /// <param name="docType">Document type.</param>
        private CyRegMapMenuItem(string text, Image image, CyERegMapDocType docType)
            : base(text, image, true)
        {
            m_docType = docType;
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Save the register map in the specified format.
        /// </summary>
        /// <param name="args">Reference to the one that raises the event.</param>
        /// <returns>The possible error statuses.</returns>
        public override CyCustErr OnClicked(ICyContextMenuItemArgs_v1 args)
        {
            // Parameters are read fresh from the instance on every click, so the saved map always
            // reflects the current settings rather than a cached copy.
            var instanceQuery = new CyInstParameters(args.InstQueryV1);
            var toolQuery     = new CyToolQuery(args.InstQueryV1, args.TermQueryV1);
            var widgetParams  = new CyParameters(false, instanceQuery, toolQuery);
            // GetParams must run before LoadResources and before any save call, because the save
            // methods read the loaded parameter values.
            widgetParams.GetParams();
            widgetParams.LoadResources();

            switch (m_docType)
            {
                case CyERegMapDocType.XML:
                    // Each save call is passed null in place of a target, and its error status is
                    // returned to the caller unchanged.
                    return widgetParams.SaveRegMapToXml(null);

                case CyERegMapDocType.PDF:
                    return widgetParams.SaveRegMapToPdf(null);

                case CyERegMapDocType.RTF:
                    return widgetParams.SaveRegMapToRtf(null);
            }

            // This is reached only if a new enum value is added without a matching case here.
            return new CyCustErr("Unsupported document type");
        }

        /// <summary>
        /// Create new menu item for register map as XML.
        /// </summary>
        /// <returns>New menu item for register map as XML</returns>
        public static CyRegMapMenuItem CreateRegMapXmlMenuItem()
        {
            return new CyRegMapMenuItem(ResourceGen.SaveRegMapAsXmlMenuItem, ResourceGen.XmlIcon, CyERegMapDocType.XML);
        }

        /// <summary>
        /// Create new menu item for register map as PDF.
        /// </summary>
        /// <returns>New menu item for register map as PDF.</returns>
        public static CyRegMapMenuItem CreateRegMapPdfMenuItem()
        {
            // The PDF and RTF items are created with no icon; only the XML item has one.
            return new CyRegMapMenuItem(ResourceGen.SaveRegMapAsPdfMenuItem, null, CyERegMapDocType.PDF);
        }

        /// <summary>
        /// Create new menu item for register map as RTF.
        /// </summary>
        /// <returns>New menu item for register map as RTF.</returns>
        public static CyRegMapMenuItem CreateRegMapRtfMenuItem()
        {
            return new CyRegMapMenuItem(ResourceGen.SaveRegMapAsRtfMenuItem, null, CyERegMapDocType.RTF);
        }

        #endregion
    }
}
