using NorleNo.Common.Base;
using NorleNo.Common.GdeGfxlib;

namespace NorleNo.Common.Db.GarreTec
{

	/// <summary>
	/// A helper class to generate common descriptors for <c>ICyGdeFormatShape</c> implementors.
	/// </summary>
	public static class CyGdeFormatShapeHelper
	{
		/// <summary>
		/// Size, X and Y are looked up by these names, so FormatDescriptors and the two methods
		/// below must use the same names.
		/// </summary>
		public const string BasicCategory = "Basic";

		private const string m_sizeInseName = "Size";
		private const string m_locationXInseName = "X";
		private const string m_locationYInseName = "Y";

		/// <summary>
		/// Create common data for the format descriptors a shape must support.
		/// </summary>
		/// <param name="shape">The shape to use when generating the shape descriptors.</param>
		/// <param name="editSize">True to include a descriptor the shape Size property.</param>
		/// <param name="editLocation">True to include descriptors for the shapes X and Y location properties.</param>
		/// <returns>An enumerable list of descriptors suitable for ICyGdeFormatShape interface implementors.</returns>
		public static System.Collections.Generic.IEnumerable<CyPropDescriptor> FormatDescriptors(CyShape shape, bool editSize, bool editLocation)
		{
			const string groupName = CyGdeFormatShapeHelper.BasicCategory;
			if (editSize)
			{
				// Size is validated before it is applied; X and Y take any float value.
				yield return new CyPropDescriptor(m_sizeInseName, shape.EditBounds.Size, string.Empty, groupName, SizePropValidator, m_sizeInseName, false);
			}
			if (editLocation)
			{
				yield return new CyPropDescriptor(typeof(float), m_locationXInseName, shape.Location.X, "The location of the shape along the X-axis.", groupName, null, null, m_locationXInseName);
				yield return new CyPropDescriptor(typeof(float), m_locationYInseName, shape.Location.Y, "The location of the shape along the Y-axis.", groupName, null, null, m_locationYInseName);
			}
		}

		/// <summary>
		/// Rejects either side below zero, and rejects 0 by 0. A size of 0 by 5 passes, so flat
		/// shapes such as lines stay allowed.
		/// </summary>
		private static bool SizePropValidator(System.ComponentModel.PropertyDescriptor pd, object value, out string msg)
		{
			var size = (System.Drawing.SizeF)value;
			if (size.Width < 0.0f || size.Height < 0.0f)
			{
				msg = "Cannot have a negative value as part of the size.";
				return false;
			}

			if (size.Width == 0.0f && size.Height == 0.0f)
			{
				msg = "Cannot have a width and height of 0. Set at least one of the values to be greater than zero.";
				return false;
			}

			msg = CyErr.Ok.Message;
			return true;
		}

		/// <summary>
		/// Determine if any of the descriptors are different from their default values.
		/// </summary>
		/// <param name="descriptors">The collection of <c>PropertyDescriptor</c> instances to check.</param>
		/// <returns>True if any of the values are different from their defaults, false otherwise.</returns>
		public static bool FormatDescriptorsChanged(System.ComponentModel.PropertyDescriptorCollection descriptors)
		{
			var propertyChanged = false;
			var size = descriptors.Find(m_sizeInseName, true);
			if (size != null)
			{
				// A value that differs from its default counts as a change; descriptors that are
				// missing are skipped.
				propertyChanged |= size.ShouldSerializeValue(null);
			}
			var x = descriptors.Find(m_locationXInseName, true);
			if (x != null)
			{
				propertyChanged |= x.ShouldSerializeValue(null);
			}
			var y = descriptors.Find(m_locationYInseName, true);
			if (y != null)
			{
				propertyChanged |= y.ShouldSerializeValue(null);
			}
			return propertyChanged;
		}

		/// <summary>
		/// Apply any changes in the descriptors to the <paramref name="shape"/>.
		/// </summary>
		/// <param name="shape">The shape to apply the changes to.</param>
		/// <param name="descriptors">The descriptors to use to change the shape.</param>
		public static void ApplyFormatDescriptorsChanges(CyShape shape, System.ComponentModel.PropertyDescriptorCollection descriptors)
		{
			// Scaling comes before moving, so the location the user typed is applied last and is
			// kept. Reversing the order could let the scale shift the shape again.
			var size = descriptors.Find(m_sizeInseName, true);
			if (size != null && size.ShouldSerializeValue(null))
			{
				shape.ScaleTo((System.Drawing.SizeF)size.GetValue(null));
			}
			var changeLocation = false;
			// Location is a copy of the struct, so X and Y are changed here and then applied
			// together with a single MoveTo.
			var loc = shape.Location;
			var x = descriptors.Find(m_locationXInseName, true);
			if (x != null && x.ShouldSerializeValue(null))
			{
				changeLocation = true;
				// The cast assumes the descriptor holds a float, as FormatDescriptors declares.
				loc.X = (float)x.GetValue(null);
			}
			var y = descriptors.Find(m_locationYInseName, true);
			if (y != null && y.ShouldSerializeValue(null))
			{
				changeLocation = true;
				loc.Y = (float)y.GetValue(null);
			}
			if (changeLocation)
			{
				shape.MoveTo(loc);
			}
		}
	}

}
