/*
 * Holds a gesture view's display name and image, both fixed by the constructor because the setters
 * are private.
 */
namespace CapSense
{
    public class CyGestureView
    {
        public CyGestureView(string name, System.Drawing.Image image)
        {
            Name = name;
            Image = image;
        }

        #region Properties

        public string Name { get; private set; }
        public System.Drawing.Image Image { get; private set; }

        #endregion
    }
}
