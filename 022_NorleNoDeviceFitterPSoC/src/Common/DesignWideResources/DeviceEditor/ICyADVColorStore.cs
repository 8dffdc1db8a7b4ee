/*
 * Offers a color palette and keeps a chosen color per name; a color is saved by name and loaded by
 * name or by shape.
 */
using System;
using System.Collections.ObjectModel;
using NorleNo.Common.GdeGfxlib;
using System.Drawing;


namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    public interface ICyADVColorStore
    {
        ReadOnlyCollection<Color> Colors { get; }
        int ColorsColumnCount { get; } // number of columns for GUI
        Color LoadSelectedColor(CyShape shape);
        void SaveSelectedColor(String fsName, Color color);
        Color LoadSelectedColor(String fsName);
    };
}
