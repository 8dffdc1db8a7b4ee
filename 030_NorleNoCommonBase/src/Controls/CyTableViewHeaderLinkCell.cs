using System.Drawing;
using System.Windows.Forms;

namespace NorleNo.Common.Base.Controls
{
    /// <summary>A row header whose text is a link: drawn underlined in the link colour, a click opens its URL in the browser.</summary>
    public class CyTableViewHeaderLinkCell : CyTableViewRowHeaderCell
    {
        public CyTableViewHeaderLinkCell(Font font, string text, string url)
        {
            Text = text;
            Url = url;
            CellStyle.Font = new Font(font, FontStyle.Underline);
            CellStyle.ForeColor = Color.Blue;
        }

        public string Url { get; private set; }

        protected override void OnMouseClick(CyTableViewMouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                CyWinShell.OpenUrlInDefaultBrowser(Url);
            }
        }
    }
}
