/*
 * Two dialog buttons built on CyButton. The browse button opens a folder picker on click, starting
 * from its SelectedPath and Description. If the user confirms, it stores the chosen path and
 * raises PathSelected with that path. If the dialog is cancelled, nothing changes. The cancel
 * button closes a modal form with DialogResult.Cancel, skips validation, and makes itself the
 * form's CancelButton once its handle exists. Both captions come from resources in the
 * constructors, and Text is hidden from the property grid.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace NorleNo.Common.Base.Controls{
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(Button))]
	public class CyBrowseButton : CyButton{
		/// <summary>
		/// Serializes adding and removing PathSelected handlers across threads.
		/// </summary>
		private readonly object m_lock = new object();
		public event EventHandler<CySelectedEventArgs> PathSelected{
			add{
				lock(m_lock){ m_pathSelectedEvent += value; }
			}
			remove{
				lock(m_lock){ m_pathSelectedEvent -= value; }
			}
		}

		/// <summary>
		/// Backing delegate behind PathSelected; OnPathSelected passes it straight to
		/// CyBasic.RaiseEvent.
		/// </summary>
		private event EventHandler<CySelectedEventArgs> m_pathSelectedEvent;

		/// <summary>
		/// Hidden from the designer's property grid; the constructor sets the caption.
		/// </summary>
		[Browsable(false)]
		public override string Text {
			get {
				return base.Text; 
			}
			set {
				base.Text = value;
			}
		}

		public string SelectedPath { get; set; }
		public string Description { get; set; }

		public CyBrowseButton() {
			Text = MiroVikResources.browse + "...";
		}

		protected override void OnClick(EventArgs e) {
			base.OnClick(e);

			// ShowDialog(null) shows the dialog with no explicit owner window.
			CyFolderBrowserDialog dialog = new CyFolderBrowserDialog();
			dialog.SelectedPath = SelectedPath;
			dialog.Description = Description;
			if(dialog.ShowDialog(null) == DialogResult.OK) {
				SelectedPath = dialog.SelectedPath;
				// The args carry the path just stored, so Selected and SelectedPath agree inside
				// handlers.
				OnPathSelected(new CySelectedEventArgs(SelectedPath));
			}
		}

		protected virtual void OnPathSelected(CySelectedEventArgs e){
			CyBasic.RaiseEvent(m_pathSelectedEvent, this, e);
		}
	}

	/// <summary>
	/// Immutable carrier for a chosen path; Selected returns the constructor argument.
	/// </summary>
	public class CySelectedEventArgs : EventArgs{
		private string m_path;
		public string Selected {
			get {return m_path;}
		}

		public CySelectedEventArgs(string path){
			m_path = path;
		}
	}

	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(Button))]
	public class CyCancelButton : CyButton {
		[Browsable(false)]
		public override string Text{
			get{return base.Text;}
			set{base.Text = value;}
		}

		public CyCancelButton()
		{
			Text = MiroVikResources.cancel;
			DialogResult = DialogResult.Cancel;
			// Without this, clicking Cancel would first validate the control losing focus, and
			// invalid input could block closing the form.
			CausesValidation = false;
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);

			// Runs at handle creation, not in the constructor, because the button has no parent
			// form until it is placed. With no form, nothing is registered.
			Form parent = FindForm();
			if (parent != null)
				parent.CancelButton = this;
		}

		protected override void Dispose(bool disposing)
		{
			try
			{
			} 
			finally
			{
				base.Dispose(disposing);
			}
		}
	}
}
