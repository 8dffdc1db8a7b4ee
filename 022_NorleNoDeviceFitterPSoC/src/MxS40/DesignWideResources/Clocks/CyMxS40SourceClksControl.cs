/*
 * Hosts the source clock editors on one panel and binds them to a cloned clock model. Initialize
 * checks each child's identifier with IsKnownClockID: a known child is initialized and an unknown
 * one is hidden. The first group keeps its designer positions. The second group is restacked so
 * that hidden entries leave no gaps. After setup the panel repaints on each ModelChanged event,
 * and PerformDispose, called from Dispose, detaches that handler.
 */
using System;
using System.Windows.Forms;
using NorleNo.Device.FitLib.DesignWideResources.Clocks;
using NorleNo.Common.Db.DeviceDb.Catalog;
using System.Drawing;

namespace NorleNo.Device.FitterPSoC.MxS40.DesignWideResources.Clocks
{
	internal partial class CyMxS40SourceClksControl : CySysClksControlBase
	{
		/// <summary>
		/// Kept so that the handler can be detached later; it is null before Initialize and after
		/// PerformDispose.
		/// </summary>
		private CyMxS40ClockModel m_modelClone;

		public CyMxS40SourceClksControl()
		{
			this.InitializeComponent();
		}

		private void PerformDispose()
		{
			if (m_modelClone != null)
			{
				m_modelClone.ModelChanged -= m_modelClone_ModelChanged;
			}
			m_modelClone = null;
		}

		internal void Initialize(CyMxS40ClockModel modelClone, ICyResourceEditorMgr dwrMgr)
		{
			m_modelClone = modelClone;
            var controls = new Tuple<CyClkSourceControl<CyMxS40ClockModel>, string>[]
			{
                Tuple.Create<CyClkSourceControl<CyMxS40ClockModel>, string>(m_digSigControl, CyMxS40ClockInfoDigSig.GUIDS[0]),
                Tuple.Create<CyClkSourceControl<CyMxS40ClockModel>, string>(m_imoControl, "0A08FE05-F885-497B-A02E-BF29CD90D1E9"),
				Tuple.Create<CyClkSourceControl<CyMxS40ClockModel>, string>(m_ecoControl, "E7D3001A-7972-446E-BD84-625E3AAB61E9"),
				Tuple.Create<CyClkSourceControl<CyMxS40ClockModel>, string>(m_extclkControl, "82BF9508-65AC-4E3C-A121-369F517EB9A1"),
				Tuple.Create<CyClkSourceControl<CyMxS40ClockModel>, string>(m_althfControl, "ADA77A51-2EDA-49E0-9358-E7A5F2860024")
			};
		    foreach (var control in controls)
            {
                if (m_modelClone.IsKnownClockID(control.Item2))
                    control.Item1.Initialize(modelClone, dwrMgr);
                else
                    control.Item1.Visible = false;
            }

			//Initialize the Low frequency clock controls
			{
                var controls2 = new Tuple<CyClkSourceControl<CyMxS40ClockModel>, string>[]
			    {
                    Tuple.Create<CyClkSourceControl<CyMxS40ClockModel>, string>(m_iloControl, "86410BAB-C607-4C16-A245-8987C7D5B200"), 
                    Tuple.Create<CyClkSourceControl<CyMxS40ClockModel>, string>(m_piloControl, "5B1637F6-006C-4FD5-94A0-99A2269F6E18"), 
                    Tuple.Create<CyClkSourceControl<CyMxS40ClockModel>, string>(m_wcoControl, "3A033BA1-EB59-48AA-A483-E956063B58F7"),
			        Tuple.Create<CyClkSourceControl<CyMxS40ClockModel>, string>(m_altlfControl, "63BF4BA1-4624-4B9D-AEA0-72DC726D25DD"),
			    };
				// The stack starts at the ILO control's designer position even when ILO is hidden.
				int x = m_iloControl.Left;
				int y = m_iloControl.Top;
				for (int i = 0; i < controls2.Length; i++)
				{
                    var control = controls2[i].Item1;
                    if (m_modelClone.IsKnownClockID(controls2[i].Item2))
                    {
                        control.Initialize(modelClone, dwrMgr);
                        control.Location = new Point(x, y);
                        // Each shown control sits 6 pixels below the previous one: ILO at top 3
                        // with height 83 puts the next control at 86 + 6 = 92.
                        y = control.Bottom + 6;
                    }
                    else
                        control.Visible = false;
				}
			}

			// Subscribed only after every child is initialized.
			m_modelClone.ModelChanged += m_modelClone_ModelChanged;
		}

		private void m_modelClone_ModelChanged(object sender, EventArgs e)
		{
			Refresh();
		}

		public override Size RequiredMinimumSize
		{
			// The height uses the Alt HF control's bottom edge even when that control is hidden.
			get { return new Size(m_iloControl.Right + PaddingForDrawing, m_althfControl.Bottom + PaddingForDrawing); }
		}
	}
}
