/*
 * Represents a sensor at the crossing of one column (Rx) electrode and one row (Tx) electrode of a
 * CSX widget. The constructor rejects wrong electrode kinds, electrodes not found in the widget,
 * mixed widgets or a non-CSX widget, then builds the names.
 */
using System;

namespace CapSense_P4_v3_0
{
    public class CyCsxSensor : CySensor
    {
        public CyElectrode Rx { get; private set; }

        public int IndexRx { get; private set; }

        public CyElectrode Tx { get; private set; }

        public int IndexTx { get; private set; }

        public CyCsxSensor(CyElectrode rx, CyElectrode tx)
        {
            // The widget comes from rx, so a tx from another widget is usually rejected by the row
            // lookup before the same-widget check.
            Widget = rx.Widget;
            
            Rx = rx;
            if (Rx.Kind != CyEElectrodeKind.Column)
                throw new ArgumentException("First argument should be a RX electrode");
            IndexRx = Widget.Columns.IndexOf(Rx);
            if (IndexRx < 0)
                throw new ArgumentException("Rx not found in the widget");

            Tx = tx;
            if (Tx.Kind != CyEElectrodeKind.Row)
                throw new ArgumentException("Second argument should be a TX electrode");
            // Besides naming, IndexTx selects this sensor's entry in the Rx electrode's Idacs
            // array.
            IndexTx = Widget.Rows.IndexOf(Tx);
            if (IndexTx < 0)
                throw new ArgumentException("Tx not found in the widget");

            if (Tx.Widget != Rx.Widget)
                throw new ArgumentException("Tx and Rx electrodes should belong to the same widget");

            if (!Widget.IsCsx)
                throw new ArgumentException("Electrodes should belong to CSX widget");

            // CSX buttons use the Rx short name alone. Other CSX widgets join both names, e.g.
            // "Rx0_Tx1".
            if (Widget.IsCsxButton)
            {
                ShortName = Rx.ShortName;
            }
            else
            {
                ShortName = string.Format("{0}_{1}", Rx.ShortName, Tx.ShortName);
            }

            Name = string.Format("{0}_{1}", Widget.Name, ShortName);
        }

        public override CyIdac Idac
        {
            get
            {
                // Each Rx electrode holds one IDAC per row, so sensors that share a column keep
                // separate values.
                return Rx.Properties.Idacs[IndexTx];
            }
            
            set
            {
                Rx.Properties.Idacs[IndexTx] = value;
            }
        }
    }
}
