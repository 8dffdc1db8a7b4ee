/*
 * Local format descriptors for a shape: a read-only descriptor sequence, a test of whether a
 * PropertyDescriptorCollection differs from them, and a method applying that collection's changes.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;

namespace NorleNo.Common.Db.GarreTec
{
    using System.Runtime.InteropServices;
    using Base;

    [CyTypeMapper]
    [Guid("F7D9599C-2EB7-415f-BF76-C5AB051DA96B")]
    public interface ICyBossPeonFormatShape
    {
        IEnumerable<CyPropDescriptor> LocalFormatDescriptors { get; }

        bool HaveLocalFormatDescriptorsChanged( PropertyDescriptorCollection descriptors );

        void ApplyLocalFormatDescriptorsChanges( PropertyDescriptorCollection descriptors );
    }
}
