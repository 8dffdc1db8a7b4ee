/*
 * Builds the designer controls first, since InitializeControls then applies one-page, auto-zoom
 * defaults to them.
 */
namespace LIN_v1_30
{
	public partial class CyCustomPrintPreviewControl : System.Windows.Forms.UserControl
	{
		public CyCustomPrintPreviewControl()
		{
			InitializeComponent();
			InitializeEvents();
			InitializeControls();
		}
    }
}
