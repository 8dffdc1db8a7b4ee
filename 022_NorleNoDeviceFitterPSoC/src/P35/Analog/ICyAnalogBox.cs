using System;

using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Arch;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
	internal interface ICyAnalogBox
	{
		/// <summary>
		/// Lookup by port name; pairs with AddVeraNode, which returns a bool for whether the node
		/// was added.
		/// </summary>
		CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> GetVeraNode(String portname);

		// to be added to node attributes for this box.
		bool AddVeraNode(String portname, CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node);

		/// <summary>
		/// Returns the box as a CyBox.
		/// </summary>
		CyBox GetAsBox();

		/// <summary>
		/// Needs the manager passed in, so call it only once the manager exists.
		/// </summary>
		void AnnotateEdges(CyVeraMgr mgr);
	}
}
