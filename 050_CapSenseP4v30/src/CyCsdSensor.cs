/*
 * Represents a sensor built on one electrode. The widget and short name come from the electrode,
 * the name is "Widget_ShortName", and the IDAC is the electrode's IdacComp.
 */
namespace CapSense_P4_v3_0
{
    public class CyCsdSensor : CySensor
    {
        public CyElectrode Electrode { get; private set; }

        public CyCsdSensor(CyElectrode eltd)
        {
            Electrode = eltd;

            Widget = eltd.Widget;

            ShortName = Electrode.ShortName;
            
            Name = string.Format("{0}_{1}", Widget.Name, ShortName);
        }

        public override CyIdac Idac
        {
            get
            {
                // Reads and writes go straight to the electrode's properties.
                return Electrode.Properties.IdacComp;
            }
            
            set
            {
                Electrode.Properties.IdacComp = value;
            }
        }
    }
}
