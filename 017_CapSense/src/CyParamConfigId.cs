/*
 * Builds a 16-bit configuration ID by feeding one CyConfigID accumulator. The global settings go
 * in first, then for each widget in enumeration order: the widget, its properties, its electrode,
 * column and row counts, each electrode's pin count and each gesture's enable flag. The result is
 * read at the end.
 */
using System.Collections.Generic;
using NorleNo.Extensions.Common;
using NorleNo.Extensions.Gde;

namespace CapSense
{
    /// <summary>
    /// Generates config ID for external endpoint.
    /// </summary>
    public static class CyParamConfigId
    {
        /// <summary>
        /// Generates config ID using user parameters.
        /// </summary>
        public static ushort GetConfigID(CySettings settings, IEnumerable<CyWidget> widgets)
        {
            CyConfigID id = new CyConfigID();
            id.AddToChecksum(settings, "Param");
            foreach (CyWidget widget in widgets)
            {
                id.AddToChecksum(widget, widget.Name);
                id.AddToChecksum(widget.Properties, widget.Name);
                id.AddToChecksum(widget.ElectrodeCount, "ElectrodeCount");
                id.AddToChecksum(widget.ColumnCount, "ColumntCount");
                id.AddToChecksum(widget.RowCount, "RowCount");
                foreach (CyElectrode e in widget.Electrodes)
                {
                    id.AddToChecksum(e.Properties.PinCount, e.Name);
                }
                foreach (CyGestureProperties gestureProps in widget.Gestures.Properties)
                {
                    id.AddToChecksum(gestureProps.Enabled, gestureProps.Name);
                }
            }
            // The ID is read only after every widget has been added. An empty widget sequence
            // still yields an ID, built from the settings alone.
            return id.GetConfigID();
        }
    }
}
