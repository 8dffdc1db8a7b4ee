/*
 * Models sensors built from electrodes. A CSD sensor wraps one electrode, while CSX and ISX
 * sensors pair a column (Rx) electrode with a row (Tx or Lx) electrode of the same widget. Each
 * sensor names itself as the widget name plus a short name fixed at construction. Its Idac is
 * stored elsewhere: the electrode's IdacComp for CSD, the Rx electrode's Idacs entry at the Tx
 * index for CSX, and the widget's IdacMod for ISX. Constructors validate their arguments and throw
 * ArgumentException on a mismatch.
 */
namespace CapSense
{
    using System;
    using NorleNo.Extensions.Common;

    public abstract class CySensor
    {
        protected CySensor()
        {
            // Runs before any derived constructor, so Properties is created while Widget, Name and
            // ShortName are still unset.
            Properties = new CySensorProperties(this);
        }

        public abstract CyIdac Idac { get; set; } 

        /// <summary>
        /// Reads through Widget, so it is valid only after a derived constructor has set Widget.
        /// </summary>
        public CyESensingMode Mode { get { return Widget.Mode; } }

        public string ShortName { get; protected set; }
        public string Name { get; protected set; }
        public CyWidget Widget { get; protected set; }
        public CySensorProperties Properties { get; private set; }
        public bool IsActive { get; set; }
        public bool IsProxActive { get; set; }
        public int SignalValue { get; set; }
    }

    public class CyCsdSensor : CySensor
    {
        public CyCsdSensor(CyElectrode eltd)
        {
            Electrode = eltd;

            // Composite members
            Widget = eltd.Widget;
            // ShortName and Name are copied at construction, so renaming the electrode later
            // leaves this sensor's names unchanged.
            ShortName = Electrode.ShortName;
            Name = string.Format("{0}_{1}", Widget.Name, ShortName);
        }

        public CyElectrode Electrode { get; private set; }

        public override CyIdac Idac
        {
            get { return Electrode.Properties.IdacComp; }
            set { Electrode.Properties.IdacComp = value; }
        }
    }

    public class CyXSensor : CySensor
    {
        public CyXSensor(CyElectrode rx, CyElectrode tx)
        {
            // Widget comes from rx, so the Tx membership check below searches rx's widget; checks
            // run in order (Rx kind, Rx in Columns, Tx kind, Tx in Rows, same widget), and the
            // first failure throws.
            Widget = rx.Widget;

            Rx = rx;
            if (Rx.Kind != CyEElectrodeKind.Column)
            {
                throw new ArgumentException("First argument should be a RX electrode");
            }

            IndexRx = Widget.Columns.IndexOf(Rx);
            if (IndexRx < 0)
            {
                throw new ArgumentException("Rx not found in the widget");
            }

            Tx = tx;
            if (Tx.Kind != CyEElectrodeKind.Row)
            {
                throw new ArgumentException("Second argument should be a TX electrode");
            }

            IndexTx = Widget.Rows.IndexOf(Tx);
            if (IndexTx < 0)
            {
                throw new ArgumentException("Tx not found in the widget");
            }

            if (Tx.Widget != Rx.Widget)
            {
                throw new ArgumentException("Tx and Rx electrodes should belong to the same widget");
            }
        }

        /// <summary>
        /// Rx electrode
        /// </summary>
        public CyElectrode Rx { get; protected set; }
        
        /// <summary>
        /// Rx electrode index
        /// </summary>
        public int IndexRx { get; protected set; }

        /// <summary>
        /// Tx electrode
        /// </summary>
        public CyElectrode Tx { get; protected set; }

        /// <summary>
        /// Tx electrode index
        /// </summary>
        public int IndexTx { get; protected set; }

        public override CyIdac Idac
        {
            // Each Rx electrode keeps one IDAC per row, indexed by the Tx position, e.g. the
            // sensor at Rx1 and Tx2 uses Rx1's Idacs[2].
            get { return Rx.Properties.Idacs[IndexTx]; }
            set { Rx.Properties.Idacs[IndexTx] = value; }
        }
    }

    public class CyCsxSensor : CyXSensor
    {
        // CSX electrodes composition constructor
        public CyCsxSensor(CyElectrode rx, CyElectrode tx) : base(rx, tx)
        {
            if (!Widget.IsCsx)
            {
                throw new ArgumentException("Electrodes should belong to CSX widget");
            }

            // A CSX button sensor uses just the Rx name, e.g. "Rx0"; other CSX widgets join both,
            // e.g. "Rx0_Tx1".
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
    }

    public class CyIsxSensor : CyXSensor
    {
        // ISX electrodes composition constructor
        public CyIsxSensor(CyElectrode rx, CyElectrode lx) : base(rx, lx)
        {
            if (!Widget.IsIsx)
            {
                throw new ArgumentException("Electrodes should belong to ISX widget");
            }

            if (Widget.IsIsxButton)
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
            // Every ISX sensor of a widget reads and writes the same widget-level IdacMod, so
            // setting it through one sensor changes it for all of them.
            get { return Widget.Properties.IdacMod; } 
            set { Widget.Properties.IdacMod = value; } 
        }
    }
}
