/*
 * Event payloads raised by the interrupt tables when the user changes an instance's assignment,
 * vector or priority. Each carries the instance id; the assignment and vector kinds also carry the
 * processor. Every field is readonly and is set only by its constructor.
 */
using System;
using NorleNo.Common.Base;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Device.FitLib;
using NorleNo.Device.FitLib.DesignWideResources;

namespace NorleNo.Device.FitterFM.DesignWideResources.Interrupts
{
    public class CyInstAssignmentEventArgs : EventArgs
    {
        /// <summary>
        /// Sent as InstanceGuid by the header's check-all and uncheck-all items in place of a real
        /// instance id, so handlers must test for this value first.
        /// </summary>
        public const string CHECK_UNCHECK_ALL = "CheckUnCheckAll";

        public readonly string InstanceGuid;
        public readonly CyDcProcessor Processor;
        public readonly bool Assigned;

        public CyInstAssignmentEventArgs(string instanceGuid, CyDcProcessor processor, bool assigned)
        {
            InstanceGuid = instanceGuid;
            Processor = processor;
            Assigned = assigned;
        }
    }

    public class CyInstVectorEventArgs : EventArgs
    {
        public readonly string InstanceGuid;
        public readonly CyDcProcessor Processor;
        /// <summary>
        /// The raw value of the edited vector cell, passed through unconverted.
        /// </summary>
        public readonly object Vector;

        public CyInstVectorEventArgs(string instanceGuid, CyDcProcessor processor, object vector)
        {
            InstanceGuid = instanceGuid;
            Processor = processor;
            Vector = vector;
        }
    }

    /// <summary>
    /// Carries a priority choice for one instance (written from its callers, the interrupt tables and editor).
    /// </summary>
    public class CyInstPriorityEventArgs : EventArgs
    {
        public readonly string InstanceGuid;
        public readonly CyPriority Priority;

        public CyInstPriorityEventArgs(string instanceGuid, CyPriority priority)
        {
            InstanceGuid = instanceGuid;
            Priority = priority;
        }
    }
}
