/*
 * A tool strip with Load and Save buttons and an export drop-down that holds XML, PDF and RTF
 * entries. Each item's Tag holds a string key, and the public events keep their handlers in the
 * inherited Events list under the same keys. ItemClickedHandler looks up the clicked item's Tag to
 * raise the matching event, so Tags and event keys must stay in step. The constructor builds the
 * items, sets their visibility from feature flags and then hooks the click handlers, which Dispose
 * removes again. Other code passes in loaded resources and replacement icons through the public
 * handler methods.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CapSense_P4_v3_0.Controls
{
    public class CyToolBar : ToolStrip
    {
        /// <summary>
        /// These constants serve both as item Tags and as EventHandlerList keys. That list compares
        /// keys by reference, so the lookup works because the Tag and the key are the same constant
        /// string.
        /// </summary>
        private const string LOAD_CONFIG_KEY = "LoadConfiguration";
        private const string SAVE_CONFIG_KEY = "SaveConfiguration";
        /// <summary>
        /// No event is registered under this key, so a click on the drop-down button itself finds
        /// no handler.
        /// </summary>
        private const string SAVE_REGMAP_KEY =  "SaveRegMap";
        private const string SAVE_REGMAPXML_KEY = "SaveRegMapXml";
        private const string SAVE_REGMAPPDF_KEY = "SaveRegMapPdf";
		private const string SAVE_REGMAPRTF_KEY = "SaveRegMapRtf";

        private ToolStripButton m_tsButtonLoad;
        private ToolStripButton m_tsButtonSave;
        private ToolStripDropDownButton m_tsDropDownRegMap;
        private ToolStripMenuItem m_tsMenuExportAsXml;
        private ToolStripMenuItem m_tsMenuExportAsPdf;
		private ToolStripMenuItem m_tsMenuExportAsRtf;

        //////////////////////////////////////////////////////////////////////////
        // Events
        //////////////////////////////////////////////////////////////////////////
        public event ToolStripItemClickedEventHandler LoadClick
        {
            // Handlers are stored in the component's shared Events list instead of in a delegate
            // field per event.
            add { Events.AddHandler(LOAD_CONFIG_KEY, value); }
            remove { Events.RemoveHandler(LOAD_CONFIG_KEY, value); }
        }

        public event ToolStripItemClickedEventHandler SaveClick
        {
            add { Events.AddHandler(SAVE_CONFIG_KEY, value); }
            remove { Events.RemoveHandler(SAVE_CONFIG_KEY, value); }        
        }

        public event ToolStripItemClickedEventHandler RegMapXmlClick
        {
            add { Events.AddHandler(SAVE_REGMAPXML_KEY, value); }
            remove { Events.RemoveHandler(SAVE_REGMAPXML_KEY, value); }
        }

        public event ToolStripItemClickedEventHandler RegMapPdfClick
        {
            add { Events.AddHandler(SAVE_REGMAPPDF_KEY, value); }
            remove { Events.RemoveHandler(SAVE_REGMAPPDF_KEY, value); }
        }
		
		public event ToolStripItemClickedEventHandler RegMapRtfClick
        {
            add { Events.AddHandler(SAVE_REGMAPRTF_KEY, value); }
            remove { Events.RemoveHandler(SAVE_REGMAPRTF_KEY, value); }
        }

        public CyToolBar()
        {
            // Items must exist before UpdateVisibility and HookEvents touch them.
            InitializeComponent();
            UpdateVisibility();
            HookEvents();
        }

        /// <summary>
        /// Builds the five items and gives each its key as Tag. The three export entries go into
        /// the drop-down, and only Load, Save and the drop-down button are placed on the strip.
        /// </summary>
        private void InitializeComponent()
        {
            //////////////////////////////////////////////////////////////////////////
            // LoadConfig
            //////////////////////////////////////////////////////////////////////////
            m_tsButtonLoad = new ToolStripButton();
            m_tsButtonLoad.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            m_tsButtonLoad.Text = ResourceGen.ToolbarLoadConfig;
            m_tsButtonLoad.Image = ResourceGen.LoadConfigIcon;
            m_tsButtonLoad.Tag = LOAD_CONFIG_KEY;

            //////////////////////////////////////////////////////////////////////////
            // SaveConfig
            //////////////////////////////////////////////////////////////////////////
            m_tsButtonSave = new ToolStripButton();
            m_tsButtonSave.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            m_tsButtonSave.Text = ResourceGen.ToolbarSaveConfig;
            m_tsButtonSave.Image = ResourceGen.SaveConfigIcon;
            m_tsButtonSave.Tag = SAVE_CONFIG_KEY;

            //////////////////////////////////////////////////////////////////////////
            // SaveRegMap as XML
            //////////////////////////////////////////////////////////////////////////
            m_tsMenuExportAsXml = new ToolStripMenuItem();
            m_tsMenuExportAsXml.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            m_tsMenuExportAsXml.Text = ResourceGen.ToolbarExportRegMapXml;
            m_tsMenuExportAsXml.Image = ResourceGen.XmlIcon;
            m_tsMenuExportAsXml.Tag = SAVE_REGMAPXML_KEY;

            //////////////////////////////////////////////////////////////////////////
            // SaveRegMap as PDF
            //////////////////////////////////////////////////////////////////////////
            m_tsMenuExportAsPdf = new ToolStripMenuItem();
            m_tsMenuExportAsPdf.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            m_tsMenuExportAsPdf.Text = ResourceGen.ToolbarExportRegMapPdf;
            m_tsMenuExportAsPdf.Image = ResourceGen.SaveConfigIcon;
            m_tsMenuExportAsPdf.Tag = SAVE_REGMAPPDF_KEY;
			
			//////////////////////////////////////////////////////////////////////////
            // SaveRegMap as RTF
            //////////////////////////////////////////////////////////////////////////
            m_tsMenuExportAsRtf = new ToolStripMenuItem();
            m_tsMenuExportAsRtf.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            m_tsMenuExportAsRtf.Text = ResourceGen.ToolbarExportRegMapRtf;
            m_tsMenuExportAsRtf.Image = ResourceGen.SaveConfigIcon;
            m_tsMenuExportAsRtf.Tag = SAVE_REGMAPRTF_KEY;

            //////////////////////////////////////////////////////////////////////////
            // SaveRegMap
            //////////////////////////////////////////////////////////////////////////
            m_tsDropDownRegMap = new ToolStripDropDownButton();
            m_tsDropDownRegMap.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
            m_tsDropDownRegMap.ShowDropDownArrow = false;
            m_tsDropDownRegMap.Text = ResourceGen.ToolbarExportRegMap;
            m_tsDropDownRegMap.Image = ResourceGen.SaveRegMapIcon;
            m_tsDropDownRegMap.Tag = SAVE_REGMAP_KEY;

            // add drop items
            m_tsDropDownRegMap.DropDownItems.Add(m_tsMenuExportAsXml);
            m_tsDropDownRegMap.DropDownItems.Add(m_tsMenuExportAsPdf);
			m_tsDropDownRegMap.DropDownItems.Add(m_tsMenuExportAsRtf);

            // other settings
            GripStyle = ToolStripGripStyle.Hidden;
            Renderer = new JalvaLortripSystemRenderer();

            //add all buttons to toolstrip
            Items.AddRange(new ToolStripItem[] { m_tsButtonLoad, m_tsButtonSave, m_tsDropDownRegMap });
        }
		

        private void UpdateVisibility()
        {
            // Visibility depends only on the XML and PDF feature flags; the RTF entry keeps its
            // default visibility.
            bool isRegMapXmlSupported = CyFeatureSet.IsFeatureSupported(CyEFeature.RegMapXml);
            bool isRegMapPdfSupported = CyFeatureSet.IsFeatureSupported(CyEFeature.RegMapPdf);
            // When neither XML nor PDF is supported, the whole export button is hidden.
            m_tsDropDownRegMap.Visible = isRegMapXmlSupported || isRegMapPdfSupported;
            m_tsMenuExportAsXml.Visible = isRegMapXmlSupported;
            m_tsMenuExportAsPdf.Visible = isRegMapPdfSupported;
			
        }

        //////////////////////////////////////////////////////////////////////////
        // Help Resource Changed Event
        //////////////////////////////////////////////////////////////////////////
        public void HelpLoadedEventHandler(object sender, CyResourceEventArgs e)
        {
            // Applies the loaded help resources to each listed toolbar item.
            e.Resources.ApplyToToolStripItem(m_tsButtonLoad);
            e.Resources.ApplyToToolStripItem(m_tsButtonSave);
            e.Resources.ApplyToToolStripItem(m_tsDropDownRegMap);
            e.Resources.ApplyToToolStripItem(m_tsMenuExportAsXml);
            e.Resources.ApplyToToolStripItem(m_tsMenuExportAsPdf);
        }

        //////////////////////////////////////////////////////////////////////////
        // Pdf Icon Changed Event
        //////////////////////////////////////////////////////////////////////////
        public void PdfIconChangedEventHandler(object sender, CyIconEventArgs e)
        {
            // Redraws the existing bitmap in place: it is cleared to transparent, then the new
            // icon is drawn scaled to the bitmap's own width and height, so the image keeps its
            // size.
            Image image = m_tsMenuExportAsPdf.Image;
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.Clear(Color.Transparent);
                graphics.DrawIcon(e.Icon, new Rectangle(0, 0, image.Width, image.Height));
            }
            m_tsMenuExportAsPdf.Image = image;
        }

		
        //////////////////////////////////////////////////////////////////////////
        // Rtf Icon Changed Event
        //////////////////////////////////////////////////////////////////////////
        public void RtfIconChangedEventHandler(object sender, CyIconEventArgs e)
        {
            // Same in-place redraw as the PDF handler, applied to the RTF entry's image.
            Image image = m_tsMenuExportAsRtf.Image;
            using (Graphics graphics = Graphics.FromImage(image))
            {
                graphics.Clear(Color.Transparent);
                graphics.DrawIcon(e.Icon, new Rectangle(0, 0, image.Width, image.Height));
            }
            m_tsMenuExportAsRtf.Image = image;
        }
		

        //////////////////////////////////////////////////////////////////////////
        // Event
        //////////////////////////////////////////////////////////////////////////
        private void HookEvents()
        {
            // Top-level clicks and drop-down entry clicks both go to ItemClickedHandler, which
            // dispatches on the clicked item's Tag.
            m_tsDropDownRegMap.DropDownItemClicked += ItemClickedHandler;
            ItemClicked += ItemClickedHandler;
        }

        private void UnhookEvents()
        {
            m_tsDropDownRegMap.DropDownItemClicked -= ItemClickedHandler;
            ItemClicked -= ItemClickedHandler;
        }

        private void ItemClickedHandler(object sender, ToolStripItemClickedEventArgs e)
        {
            if (sender == m_tsMenuExportAsXml || 
			    sender == m_tsMenuExportAsPdf ||
				sender ==m_tsMenuExportAsRtf)
            {
                m_tsDropDownRegMap.HideDropDown();
            }

            //Fire event for parent control
            object key = e.ClickedItem.Tag;
            // The clicked item's Tag selects the event; e.g. the PDF entry's Tag "SaveRegMapPdf"
            // reaches the handlers added through RegMapPdfClick. A null result means no
            // subscriber, and nothing is raised.
            ToolStripItemClickedEventHandler handler = Events[key] as ToolStripItemClickedEventHandler;
            if (handler != null)
            {
                // Subscribers receive the original sender and arguments unchanged.
                handler(sender, e);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Handlers are removed only on an explicit dispose, not on the finalizer path.
                UnhookEvents();
            }
            base.Dispose(disposing);
        }
    }
}
