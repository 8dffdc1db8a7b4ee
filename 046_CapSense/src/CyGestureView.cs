/*
 * Pairs a gesture view's display name with its image, both set once in the constructor.
 */
using System.Drawing;

namespace CapSense
{
    public class CyGestureView
    {
        public CyGestureView(string name, Image image)
        {
            Name = name;
            Image = image;
        }

        public string Name { get; private set; }
        public Image Image { get; private set; }
    }
}
