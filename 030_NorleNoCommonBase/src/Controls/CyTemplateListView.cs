/*
 * CyTabStrip presets a third-party tab strip: gradient overflow, a document-window renderer, page
 * validation, and Ctrl+F6 / Ctrl+Shift+F6 to move between tabs. CyTemplateListView<T> lists
 * templates in a grouped, sorted list view. A toolbar switches between small and large icons, and
 * a read-only box under the list shows the selected template's description. m_templates maps each
 * ListViewItem that AddTemplate creates back to its template. Selection, the description box and
 * enumeration all read through that map. Activating an item clicks the parent form's AcceptButton,
 * so choosing a template can confirm the dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Microsoft.Win32;

namespace NorleNo.Common.Base.Controls
{
	public class CyTabStrip : ActiproSoftware.UIStudio.TabStrip.TabStrip
	{
		public CyTabStrip()
		{
			TabOverflowStyle = ActiproSoftware.UIStudio.TabStrip.TabStripTabOverflowStyle.Gradient;
			Renderer = new ActiproSoftware.UIStudio.TabStrip.VisualStudio2005DocumentWindowTabStripRenderer();
			PageValidationEnabled = true;
		}

		/// <summary>
		/// Returning true marks the key as handled, so it goes no further to child controls or the
		/// form.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message m, Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Control | Keys.F6:
					base.SelectNext();
					return true;
				case Keys.Control | Keys.Shift | Keys.F6:
					base.SelectPrevious();
					return true;
				default:
					// Standard handling!
					return base.ProcessCmdKey(ref m, keyData);
			}
		}
	}

	public class CyTemplateListView<T> : UserControl, IEnumerable<T>
		where T : class, ICyListViewItem
	{
		/// <summary>
		/// Keys are the ListViewItems that AddTemplate creates. SelectedTemplate and the selection
		/// handler index this map with the selected item.
		/// </summary>
		private CyDictionary<ListViewItem, T> m_templates;

		private System.ComponentModel.IContainer components;
		private ToolStrip toolStrip1;
		private ToolStripLabel m_titleLabel;
		private ToolStripButton m_showSmallIcons;
		private ToolStripButton m_showLargeIcons;
		private TextBox m_description;
		private Panel m_space;
		private CyListView m_listView;

		public int TemplateCount{
			get{return m_templates.Count;}
		}

		public string Title{
			get{return m_titleLabel.Text;}
			set{m_titleLabel.Text = value;}
		}

		public T SelectedTemplate{
			get{
				// MultiSelect is off, so the count is 0 or 1. With no selection the result is
				// null.
				if(m_listView.SelectedItems.Count == 1){
					return m_templates[m_listView.SelectedItems[0]];
				}
				return null;
			}
		}

		public CyTemplateListView() {
			InitializeComponent();

			m_templates = new CyDictionary<ListViewItem, T>();

			ImageList tempIL = new ImageList();
			tempIL.ColorDepth = ColorDepth.Depth32Bit;
			// AddStrip cuts the strip into images of the list's ImageSize (16x16 by default).
			// Image 0 goes on the large-icons button and image 1 on the small-icons button.
			tempIL.Images.AddStrip(MiroVikResources.icon_size);
			m_showLargeIcons.Image = tempIL.Images[0];
			m_showSmallIcons.Image = tempIL.Images[1];

			m_listView.LargeImageList = new ImageList();
			m_listView.LargeImageList.ColorDepth = ColorDepth.Depth32Bit;
			// The small list keeps the 16x16 default. AddTemplate adds every icon to both lists
			// under the same key, so one index serves either view.
			m_listView.LargeImageList.ImageSize = new Size(32, 32);

			m_listView.SmallImageList = new ImageList();
			m_listView.SmallImageList.ColorDepth = ColorDepth.Depth32Bit;

			m_listView.MultiSelect = false;
			m_listView.View = View.SmallIcon;
			m_showSmallIcons.Checked = true;
			m_listView.Sorting = SortOrder.Ascending;
			m_listView.HideSelection = false;

			m_listView.ItemActivate += new EventHandler(m_listView_ItemActivate);
			m_listView.SelectedIndexChanged += 
				new EventHandler(m_listView_SelectedIndexChanged);
			m_showSmallIcons.MouseDown += new MouseEventHandler(m_showSmallIcons_MouseDown);
			m_showLargeIcons.MouseDown += new MouseEventHandler(m_showLargeIcons_MouseDown);
		}

		void m_showLargeIcons_MouseDown(object sender, MouseEventArgs e)
		{
			// Each MouseDown handler checks its own button, unchecks the other, and sets the
			// matching view.
			m_showLargeIcons.Checked = true;
			m_showSmallIcons.Checked = false;
			m_listView.View = View.LargeIcon;
		}

		void m_showSmallIcons_MouseDown(object sender, MouseEventArgs e)
		{
			m_showSmallIcons.Checked = true;
			m_showLargeIcons.Checked = false;
			m_listView.View = View.SmallIcon;
		}

		public event EventHandler SelectedTemplateChanged{
			add{
				// Handlers are wrapped as value.Invoke, so the sender they receive is the inner
				// list view, not this control. Removal matches only when the same delegate
				// instance given to add is passed here.
				m_listView.SelectedIndexChanged += value.Invoke;
			}
			remove{
				m_listView.SelectedIndexChanged -= value.Invoke;
			}
		}

		public IEnumerable<T> Templates{
			get{
				// Order follows m_templates.Values, not the sorted order shown on screen.
				foreach(T template in m_templates.Values){
					yield return template;
				}
			}
		}

		public void AddGroups(IEnumerable<string> groups){
			foreach(string str in groups){
				// GetGroup creates groups in the order given and reuses any existing name, so
				// groups can exist and appear before any template is added.
				GetGroup(str);
			}
		}

		public void RemoveTemplate(T template){
			// Stops at the first template that is Equal. Only the ListViewItem is removed;
			// m_templates still holds the pair, so it still counts in TemplateCount and
			// enumeration.
			foreach (KeyValuePair<ListViewItem, T> temp in m_templates){
				T currTemplate = temp.Value;
				if (currTemplate.Equals(template)){
					m_listView.Items.Remove(temp.Key);
					break;
				}
			}
		}

		public void AddTemplate(T template){
			ListViewGroup group = GetGroup(template.Group);
			ListViewItem tempItem;
			// With no icon, the item gets no image index.
			if (template.DisplayIcon == null){
				tempItem = new ListViewItem(template.IconCaption, group);
			}
			else{
				m_listView.SmallImageList.Images.Add(template.IconCaption, template.DisplayIcon);
				m_listView.LargeImageList.Images.Add(template.IconCaption, template.DisplayIcon);
				// Images are keyed by IconCaption. IndexOfKey returns the first image with that
				// key, so two templates with the same caption show the first one's icon.
				int iconIndex = m_listView.LargeImageList.Images.IndexOfKey(template.IconCaption);
				tempItem = new ListViewItem(template.IconCaption, iconIndex, group);
			}
			m_listView.Items.Add(tempItem);
			m_templates.Add(tempItem, template);
		}

		protected override void OnLoad(EventArgs e){
			// Picks the first item of the first non-empty group, in group creation order. If there
			// are no groups, it picks item 0.
			SelectFirstDisplayedItem();

			//If removed, text doesn't appear in the large icons view.
			m_listView.View = View.LargeIcon;
			m_listView.View = View.SmallIcon;
			base.OnLoad(e);
		}

		private void SelectFirstDisplayedItem(){
			if(m_listView.Groups.Count > 0){
				foreach(ListViewGroup group in m_listView.Groups){
					if (group.Items.Count > 0){
						group.Items[0].Selected = true;
						break;
					}
				}
			}
			else if(m_listView.Items.Count > 0){
				m_listView.Items[0].Selected = true;
			}
		}

		private ListViewGroup GetGroup(string groupName){
			// Linear search by Name. A new group is appended, so groups show in order of first
			// use.
			foreach(ListViewGroup tempGroup in m_listView.Groups){
				if (tempGroup.Name.Equals(groupName)){
					return tempGroup;
				}
			}
			ListViewGroup newGroup = new ListViewGroup(groupName);
			newGroup.Name = groupName;
			m_listView.Groups.Add(newGroup);
			return newGroup;
		}

		void m_listView_SelectedIndexChanged(object sender, EventArgs e){
			// Any other count, including the moment with no selection while the selection moves,
			// clears the description.
			if(m_listView.SelectedItems.Count == 1){
				m_description.Text = 
					m_templates[m_listView.SelectedItems[0]].Description;
			}
			else{
				m_description.Text = string.Empty;
			}
		}

		void m_listView_ItemActivate(object sender, EventArgs e){
			// ItemActivate fires on double-click or Enter. Forwarding it to the AcceptButton (for
			// example a CyOkButton) confirms the dialog with the chosen template.
			if(ParentForm != null && ParentForm.AcceptButton != null){
				ParentForm.AcceptButton.PerformClick();
			}
		}

		#region IEnumerable<T> Members

		/// <summary>
		/// Both enumerators return m_templates.Values directly, with no ordering or filtering.
		/// </summary>
		IEnumerator<T> IEnumerable<T>.GetEnumerator(){
			return m_templates.Values.GetEnumerator();
		}
		#endregion

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator(){
			return m_templates.Values.GetEnumerator();
		}
		#endregion

		protected override void Dispose(bool disposing) {
			if(disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent() {
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.m_titleLabel = new System.Windows.Forms.ToolStripLabel();
			this.m_showSmallIcons = new System.Windows.Forms.ToolStripButton();
			this.m_showLargeIcons = new System.Windows.Forms.ToolStripButton();
			this.m_description = new System.Windows.Forms.TextBox();
			this.m_space = new System.Windows.Forms.Panel();
			this.m_listView = new NorleNo.Common.Base.Controls.CyListView();
			this.toolStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.m_titleLabel,
            this.m_showSmallIcons,
            this.m_showLargeIcons});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
			this.toolStrip1.Size = new System.Drawing.Size(212, 25);
			this.toolStrip1.TabIndex = 1;
			// 
			// m_titleLabel
			// 
			this.m_titleLabel.Name = "m_titleLabel";
			this.m_titleLabel.Size = new System.Drawing.Size(82, 22);
			this.m_titleLabel.Text = "Templates:";
			// 
			// m_showSmallIcons
			// 
			this.m_showSmallIcons.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.m_showSmallIcons.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_showSmallIcons.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_showSmallIcons.Name = "m_showSmallIcons";
			this.m_showSmallIcons.Size = new System.Drawing.Size(23, 22);
			this.m_showSmallIcons.Text = "Show Small Icons";
			// 
			// m_showLargeIcons
			// 
			this.m_showLargeIcons.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.m_showLargeIcons.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.m_showLargeIcons.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.m_showLargeIcons.Name = "m_showLargeIcons";
			this.m_showLargeIcons.Size = new System.Drawing.Size(23, 22);
			this.m_showLargeIcons.Text = "Show Large Icons";
			// 
			// m_description
			// 
			this.m_description.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_description.Location = new System.Drawing.Point(0, 166);
			this.m_description.Name = "m_description";
			this.m_description.ReadOnly = true;
			this.m_description.Size = new System.Drawing.Size(212, 22);
			this.m_description.TabStop = false;
			// 
			// m_space
			// 
			this.m_space.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.m_space.Location = new System.Drawing.Point(0, 159);
			this.m_space.Name = "m_space";
			this.m_space.Size = new System.Drawing.Size(212, 7);
			this.m_space.TabIndex = 3;
			// 
			// m_listView
			// 
			this.m_listView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.m_listView.Location = new System.Drawing.Point(0, 25);
			this.m_listView.Name = "m_listView";
			this.m_listView.Size = new System.Drawing.Size(212, 134);
			this.m_listView.TabIndex = 4;
			this.m_listView.UseCompatibleStateImageBehavior = false;
			// 
			// CyTemplateListView
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.m_listView);
			this.Controls.Add(this.m_space);
			this.Controls.Add(this.m_description);
			this.Controls.Add(this.toolStrip1);
			this.Name = "CyTemplateListView";
			this.Size = new System.Drawing.Size(212, 188);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
