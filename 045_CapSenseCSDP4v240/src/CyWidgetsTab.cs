namespace CapSense_CSD_P4_v2_40
{
    /// <summary>
    /// The widgets page of the editor; its errors are those of the widgets' property grid
    /// (CyTabWrapper.GetErrors).
    /// </summary>
    public class CyWidgetsTab : CyTabWrapper
    {
        public CyWidgetsTab(CyCSParameters packParams)
            : base(packParams)
        {
        }

        public override string TabName
        {
            get { return "Widgets"; }
        }
    }
}
