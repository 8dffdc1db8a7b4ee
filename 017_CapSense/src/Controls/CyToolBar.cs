/*
 * A tool strip with Load and Save buttons and a register-map export drop-down that holds XML and
 * PDF items. Each item's Tag holds a string key, and the four public events store their handlers
 * in the control's Events list under those same keys. Clicks on the strip and on the drop-down's
 * items both go to ItemClickedHandler, which reads the clicked item's Tag and invokes the handler
 * stored under that key. HelpLoadedEventHandler lets a resource set restyle all five items.
 */
using System.Windows.Forms;

namespace CapSense.Controls
{
	public class CyToolBar : ToolStrip
	{
		#region Private Members

		// GUI Components
		private ToolStripButton m_tsButtonLoad;
		private ToolStripButton m_tsButtonSave;
		private ToolStripDropDownButton m_tsDropDownRegMap;
		private ToolStripMenuItem m_tsMenuExportAsXml;
		private ToolStripMenuItem m_tsMenuExportAsPdf;

		private const string LOAD_CONFIG_KEY = "LoadConfiguration";
		private const string SAVE_CONFIG_KEY = "SaveConfiguration";
		/// <summary>
		/// No public event registers under this key, so a click on the drop-down button itself
		/// finds no handler.
		/// </summary>
		private const string SAVE_REGMAP_KEY = "SaveRegMap";
		private const string SAVE_REGMAPXML_KEY = "SaveRegMapXml";
		private const string SAVE_REGMAPPDF_KEY = "SaveRegMapPdf";

		#endregion


		#region Public Events

		#region LoadClick

		public event ToolStripItemClickedEventHandler LoadClick
		{
			add { Events.AddHandler(LOAD_CONFIG_KEY, value); }
			remove { Events.RemoveHandler(LOAD_CONFIG_KEY, value); }
		}

		#endregion


		#region SaveClick

		public event ToolStripItemClickedEventHandler SaveClick
		{
			add { Events.AddHandler(SAVE_CONFIG_KEY, value); }
			remove { Events.RemoveHandler(SAVE_CONFIG_KEY, value); }
		}

		#endregion


		#region RegMapClicks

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

		#endregion

		#endregion


		#region Construction

		public CyToolBar()
		{
			InitializeComponent();
			HookEvents();
		}

		#endregion


		#region Private Methods

		private void InitializeComponent()
		{
			// Load Button
			m_tsButtonLoad = new ToolStripButton();
			m_tsButtonLoad.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			m_tsButtonLoad.Text = Resources.ToolbarLoadConfig;
			m_tsButtonLoad.Image = Images.LoadConfig;
			m_tsButtonLoad.Tag = LOAD_CONFIG_KEY;

			// Save Button
			m_tsButtonSave = new ToolStripButton();
			m_tsButtonSave.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			m_tsButtonSave.Text = Resources.ToolbarSaveConfig;
			m_tsButtonSave.Image = Images.SaveConfig;
			m_tsButtonSave.Tag = SAVE_CONFIG_KEY;

			// Register Map to XML
			m_tsMenuExportAsXml = new ToolStripMenuItem();
			m_tsMenuExportAsXml.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			m_tsMenuExportAsXml.Text = Resources.ToolbarExportRegMapXml;
			m_tsMenuExportAsXml.Image = Images.XmlType;
			m_tsMenuExportAsXml.Tag = SAVE_REGMAPXML_KEY;

			// Register Map to PDF
			m_tsMenuExportAsPdf = new ToolStripMenuItem();
			m_tsMenuExportAsPdf.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			m_tsMenuExportAsPdf.Text = Resources.ToolbarExportRegMapPdf;
			m_tsMenuExportAsPdf.Image = Images.PdfType;
			m_tsMenuExportAsPdf.Tag = SAVE_REGMAPPDF_KEY;

			// Register Map Export
			m_tsDropDownRegMap = new ToolStripDropDownButton();
			m_tsDropDownRegMap.DisplayStyle = ToolStripItemDisplayStyle.ImageAndText;
			m_tsDropDownRegMap.ShowDropDownArrow = false;
			m_tsDropDownRegMap.Text = Resources.ToolbarExportRegMap;
			m_tsDropDownRegMap.Image = Images.SaveRegMap;
			m_tsDropDownRegMap.Tag = SAVE_REGMAP_KEY;
			m_tsDropDownRegMap.DropDownItems.Add(m_tsMenuExportAsXml);
			m_tsDropDownRegMap.DropDownItems.Add(m_tsMenuExportAsPdf);

			this.GripStyle = ToolStripGripStyle.Hidden;
			this.Renderer = new JalvaLortripSystemRenderer();
			this.Items.AddRange(new ToolStripItem[] { m_tsButtonLoad, m_tsButtonSave, m_tsDropDownRegMap });
		}

		#endregion


		#region Public Event Handlers

		public void HelpLoadedEventHandler(object sender, CyResourceEventArgs e)
		{
			e.Resources.ApplyToToolStripItem(m_tsButtonLoad);
			e.Resources.ApplyToToolStripItem(m_tsButtonSave);
			e.Resources.ApplyToToolStripItem(m_tsDropDownRegMap);
			e.Resources.ApplyToToolStripItem(m_tsMenuExportAsXml);
			e.Resources.ApplyToToolStripItem(m_tsMenuExportAsPdf);
		}
		#endregion

		#region Event Handling

		private void HookEvents()
		{
			// Hook events specific to the drop-down button
			m_tsDropDownRegMap.DropDownItemClicked += ItemClickedHandler;

			// Hook events
			this.ItemClicked += ItemClickedHandler;
		}

		private void UnhookEvents()
		{
			// Unhook events specific to the drop-down button
			m_tsDropDownRegMap.DropDownItemClicked -= ItemClickedHandler;

			// Unhook events
			this.ItemClicked -= ItemClickedHandler;
		}

		/// <summary>
		/// The handler serves two sources: the strip's ItemClicked and the drop-down's
		/// DropDownItemClicked. The sender is passed on unchanged, so subscribers see either the
		/// strip or the drop-down button.
		/// </summary>
		private void ItemClickedHandler(object sender, ToolStripItemClickedEventArgs e)
		{
			// The drop-down is hidden before its item's handler runs.
			if (sender == m_tsDropDownRegMap)
			{
				m_tsDropDownRegMap.HideDropDown();
			}

			object key = e.ClickedItem.Tag;
			// The lookup uses the Tag, so a clicked item whose key has no subscribers does
			// nothing.
			ToolStripItemClickedEventHandler handler = Events[key] as ToolStripItemClickedEventHandler;

			if (handler != null)
			{
				handler(sender, e);
			}
		}

		#endregion


		#region Overridden Methods

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// Handlers are detached only on explicit disposal, not during finalization.
				UnhookEvents();
			}
			base.Dispose(disposing);
		}

		#endregion
	}
}
