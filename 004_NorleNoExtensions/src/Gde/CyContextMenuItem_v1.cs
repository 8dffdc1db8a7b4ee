using System.Drawing;
using NorleNo.Extensions.Common;

namespace NorleNo.Extensions.Gde
{
    /// <summary>
    /// An item a customizer adds to an instance's context menu; the host shows Text and Image
    /// and calls OnClicked when the user picks it.
    /// </summary>
    public abstract class CyContextMenuItem_v1
    {
        private readonly string m_text;
        private readonly Image m_image;
        private readonly bool m_allowMultipleInstances;

        protected CyContextMenuItem_v1(string text, Image image, bool allowMultipleInstances)
        {
            m_text = text;
            m_image = image;
            m_allowMultipleInstances = allowMultipleInstances;
        }

        public string Text
        {
            get { return m_text; }
        }

        public Image Image
        {
            get { return m_image; }
        }

        /// <summary>
        /// Whether the item is offered when several instances are selected.
        /// </summary>
        public bool AllowMultipleInstances
        {
            get { return m_allowMultipleInstances; }
        }

        public abstract CyCustErr OnClicked(ICyContextMenuItemArgs_v1 args);
    }
}
