// The component's tuner (032, assembly CapSense.Tuner, namespace CapSense.Tuner) reads the
// component's internal resource classes (GestureImages, GestureResources, Resources).
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("CapSense.Tuner")]
