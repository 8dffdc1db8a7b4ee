/*
 * OK counterpart of the cancel button. Its caption comes from resources and it closes a modal form
 * with DialogResult.OK. Once its handle exists, it becomes the containing form's AcceptButton, so
 * Enter clicks it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace NorleNo.Common.Base.Controls {
	[ToolboxBitmap(typeof(Button))]
	[ToolboxItem(true)]
	public class CyOkButton : CyButton {
		[Browsable(false)]
		public override string Text{
			get{return base.Text;}
			set{base.Text = value;}
		}

		public CyOkButton()
		{
			Text = MiroVikResources.ok;
			DialogResult = DialogResult.OK;
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);

			Form parent = FindForm();
			if (parent != null)
				parent.AcceptButton = this;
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
