/*
 * Builds the diff node for one gesture of a widget. It checks that source and destination describe
 * the same gesture, holds the property diff items the destination reports against the source, and
 * shows them under the gesture's name.
 */
using System;

namespace CapSense
{
    public class CyDiffGestureNode : CyDiffNodeBase
    {
        #region Fields

        private readonly String m_gestureName;

        #endregion Fields

        #region CyDiffGestureNode Constructor

        public CyDiffGestureNode(CyGestureProperties srcGesture, CyGestureProperties destGesture)
        {
            // Both the owning widget's name and the gesture name must match, so a node never pairs
            // two different gestures.
            if (srcGesture.Widget.Name != destGesture.Widget.Name || srcGesture.Name != destGesture.Name)
                throw new ArgumentException("Gestures don't match");

            m_gestureName = destGesture.Name;

            foreach (var diffItem in destGesture.GetDiffItems(srcGesture))
                m_subItems.Add(diffItem);
        }

        #endregion CyDiffGestureNode Constructor

        #region CyDiffGestureNode Properties

        public override String DisplayName
        {
            get { return m_gestureName; }
        }

        #endregion CyDiffGestureNode Properties
    }
}
