/*
 * Lets a caller close the progress dialog.
 */
using NorleNo.Common.UI;

namespace NorleNo.Gde.ComponentUpdateTool
{
    public interface ICyProgressBar
    {
        void CloseDialog();
    }
}
