/*
 * Declares an enumerable, counted list of analog routing graph nodes. It pairs color and uncolor
 * steps for sources and targets, and moves entries between lists by index. It also has index and
 * node checks.
 */
using System.Collections.Generic;

using NorleNo.Common.Base;

namespace NorleNo.Device.FitterPSoC.P35.Analog
{
	internal interface ICyVeraSiteList : IEnumerable<CyHGraphNode<CyVeraNodeData, CyVeraEdgeData>>
	{
		int Count
		{
			get;
		}

		void ColorAsSources();

		void UnColorAsSources();

		void ColorAsTargets(CyVeraRoute mainRoute, CyVeraRoute sideRoute, ICyVeraSiteList harvest, CyVeraRouter router);

		void UnColorAsTargets();

		void BringOutYourDead(ICyVeraSiteList harvest);

		void AcquireAt(ICyVeraSiteList provider, int index);

		bool IsNotNull(int index);

		bool IsBackStop(CyHGraphNode<CyVeraNodeData, CyVeraEdgeData> node);

		void Burp();
	}
}
