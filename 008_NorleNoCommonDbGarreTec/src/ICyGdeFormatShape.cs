/*
 * Extends ICyGdeShape with format descriptors: a read-only sequence, a change test against a
 * PropertyDescriptorCollection, and an apply step; it has the same shape as ICyBossPeonFormatShape
 * without the Local prefix.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace NorleNo.Common.Db.GarreTec
{
    using System.Runtime.InteropServices;
    using NorleNo.Common.Base;
    using NorleNo.Common.GdeGfxlib;

    [CyTypeMapper]
    [Guid("F53EBBB5-FA87-43e5-83D2-84D702AB684E")]
    public interface ICyGdeFormatShape : ICyGdeShape, ICyPropEdit
    {
        IEnumerable<CyPropDescriptor> FormatDescriptors { get; }

        bool FormatDescriptorsChanged(PropertyDescriptorCollection descriptors);

        void ApplyFormatDescriptorsChanges(PropertyDescriptorCollection descriptors);
    }
}
