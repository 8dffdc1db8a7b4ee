/*
 * Event data that carries the one shape an event is about.
 */
using System;

namespace NorleNo.Common.GdeGfxlib
{
	public class CyShapeEventArgs : EventArgs
	{
		private CyShape m_shape;
		
		public CyShape Shape
		{
			get { return m_shape; }
		}

		public CyShapeEventArgs( CyShape	shape )
		{
			m_shape = shape;
		}
	}
}
