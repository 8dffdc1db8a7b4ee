/*
 * Names four stages of a validation cycle, from stopped through scanning.
 */
using System.Windows.Forms;


namespace CapSense_CSD_Tuner_v3_40
{
    internal enum CyValidationStage
    {
        stoped,
        preWaiting,
        scanning,
        postWaiting
    }
}
