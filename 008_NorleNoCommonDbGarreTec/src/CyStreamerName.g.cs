using System.Collections.Generic;

internal class _CyStreamerName
{
	#region Hash
	internal static Dictionary<string, int> CyS3Stream;
	internal static Dictionary<string, int> CyS3ObjectStream;
	internal static Dictionary<string, int> CyBitStatus;
	internal static Dictionary<string, int> CyAnnotationWireStyle;
	internal static Dictionary<string, int> CyAnnotation;
	internal static Dictionary<string, int> CyNetWire;
	internal static Dictionary<string, int> CyNet;
	#endregion
}
