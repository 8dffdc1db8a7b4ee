/*
 * A controller the device editor hands input to. It takes control at a client point and gives it
 * up again. It is told of hiding, data and style changes, diagram mouse moves and clicks, and
 * table selection changes.
 */
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base.Controls;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Device.FitterPSoC.Common.Mapped;
using NorleNo.Common.Base;
namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    public interface ICyAdvController
    {
        void TakeControl(Point clientPoint);
        void RelinquishControl();
        void EditorHidden();
        void DataChanged();
        void DiagramMouseMove(MouseEventArgs e);
        void DiagramMouseClick(MouseEventArgs e);
        void TableSelectionChanged(CyTableViewMultiSelectionEventArgs<CyTableViewRow> e);
        void StylesUpdated();
        bool SelectAllSupported { get; }
    }
}
