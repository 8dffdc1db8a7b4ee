/*
 * Menu entry for one generic drop-down item that copies its key, text and image and selects itself
 * on mouse press or the Return key. PositionImage recenters the image captured at construction on
 * a new bitmap of the requested size.
 */
using System.Drawing;
using System.Windows.Forms;

namespace CapSense.Controls
{
    internal sealed class JalvaLortripDropDownItem<T, S> : ToolStripMenuItem
    {
        /// <summary>
        /// A static field in a generic class, so there is one lock per T and S pair.
        /// </summary>
        private static readonly object m_drawLock = new object();

        /// <summary>
        /// Kept so repeated PositionImage calls center the original image, not an already padded
        /// copy.
        /// </summary>
        private readonly Image m_origImage = null;

        public T Key { get; private set; }

        public JalvaLortripDropDownItem(CyDropDownItem<T, S> item)
        {
           this.Key = item.Key;

           this.Image = item.Image;
           this.Text = item.Text;
           this.ImageScaling = ToolStripItemImageScaling.None;
           this.ImageAlign = ContentAlignment.MiddleCenter;
           this.Margin = Padding.Empty;
           this.Padding = Padding.Empty;

           m_origImage = this.Image;
        }

        /// <summary>
        /// The base is not called, so selection happens on press.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            SelectItem();
        }

        protected override bool ProcessCmdKey(ref Message m, Keys keyData)
        {
            // Return is reported as handled even when the owner is not an editing control.
            if (((Keys)keyData).HasFlag(Keys.Return))
            {
                CyDropDownEditingControl<T, S> _owner = this.OwnerItem.Owner as CyDropDownEditingControl<T, S>;
                if (_owner != null)
                    _owner.SelectItem(this.Key);

                return true;
            }
            return base.ProcessCmdKey(ref m, keyData);
        }
        
        private void SelectItem()
        {
            ToolStripItemClickedEventArgs e = new ToolStripItemClickedEventArgs(this);
            this.OnDropDownItemClicked(e);
        }

        public void PositionImage(Size size)
        {
            this.Image = GetOuterImage(m_origImage, size);
        }

        /// <summary>
        /// Offsets center the image: a 16x16 image in a 24x20 bitmap gives left 4 and top 2; a
        /// larger inner image gets negative offsets and is clipped.
        /// </summary>
        public static Image GetOuterImage(Image innerImage, Size size)
        {
            Image outerImage = new Bitmap(size.Width, size.Height);

            using (Graphics g = Graphics.FromImage(outerImage))
            {
                lock (m_drawLock)
                {
                    int left = (outerImage.Width - innerImage.Width) / 2;
                    int top = (outerImage.Height - innerImage.Height) / 2;

                    g.DrawImage(innerImage, left, top);
                }
            }
            return outerImage;
        }

    }
}
