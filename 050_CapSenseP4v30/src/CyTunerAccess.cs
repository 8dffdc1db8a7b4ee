// The component's tuner (032, assembly CapSense_P4_v3_0.Tuner) reads the component's internal
// resource class (ResourceGen).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("CapSense_P4_v3_0.Tuner")]
