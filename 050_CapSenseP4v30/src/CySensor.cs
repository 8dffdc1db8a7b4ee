/*
 * Base for sensors. Subclass constructors set Widget, ShortName and Name, Mode is read from the
 * widget, and each sensor gets its own CySensorProperties bound to it.
 */
namespace CapSense_P4_v3_0
{
    public abstract class CySensor
    {
        protected CySensor()
        {
            Properties = new CySensorProperties(this);
        }

        public CyESensingMode Mode
        {
            // Throws while Widget is still unset, e.g. during the base constructor.
            get { return Widget.Mode; }
        }
        
        public string ShortName { get; protected set; }

        public string Name { get; protected set; }
        
        public CyWidget Widget { get; protected set; }
        
        public CySensorProperties Properties { get; private set; }

        public bool IsTouched { get; set; }

        public int SignalValue { get; set; }

        public abstract CyIdac Idac { get; set; }
    }
}
