/*
 * Builds a two-axis widget view out of two linear slider controls and one touch field, laid out in
 * a 2x2 table. The constructor splits the scan slots into two lists, one per widget. It gives each
 * slider its own list and gives the field both. The FlipXY flag is stored on both widgets. It
 * decides which table cell each slider occupies and which slider is rotated 90 degrees. MakeFlipXY
 * toggles the flag and then rebuilds the bitmap, the layout and the regions in that order. The
 * base segment list gathers both sliders' segments, so inherited members such as ScaleFactor and
 * DeselectAllSensors reach them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using CapSense_CSD_v3_40;

namespace CapSense_CSD_Tuner_v3_40
{
    public class Cy2DControl : CyWidgetControl
    {
        #region Variables
        private readonly List<CySliderLinearControl> m_sliders;
        private readonly CyTouchField m_field;
        private readonly TableLayoutPanel m_tableLayoutPanel;
        /// <summary>
        /// Second widget of the pair; flip flag and saved location are written to it alongside the
        /// base m_widget.
        /// </summary>
        private readonly CyWidget m_secondWidget; 
        private IContainer components = null;
        #endregion

        #region Properties
        /// <summary>
        /// Reads only the first widget but writes both, so the two flags stay equal as long as they
        /// are set through this property.
        /// </summary>
        public bool FlipXY
        {
            get
            {
                return m_widget.m_flipedXY;
            }
            set
            {
                m_widget.m_flipedXY = value;
                m_secondWidget.m_flipedXY = value;
            }
        }

        /// <summary>
        /// Writes the location to both widgets so the pair keeps one shared saved position.
        /// </summary>
        public override Point SavedLocation
        {
            get
            {
                return base.SavedLocation;
            }
            set
            {
                base.SavedLocation = value;
                m_secondWidget.m_location = value;
            }
        }
        #endregion

        #region ctors
        /// <summary>
        /// Sets up only the designer state; the slider list, field and table stay null, so the
        /// other methods need the two-list constructor.
        /// </summary>
        public Cy2DControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Needs at least two widgets; index 0 and index 1 become the two sliders, and any further
        /// entries are passed only to the field.
        /// </summary>
        public Cy2DControl(List<CyWidget> listWidgets, List<CyScanSlot> listScanSlots)
        {
            m_listScanSlots = listScanSlots;
            m_widget = listWidgets[0];
            m_secondWidget = listWidgets[1];
            InitializeComponent();

			// Table is two columns by two rows; the field is always put in column 1, row 0, and
			// UpdateLayOut places the sliders in the remaining cells.
			m_tableLayoutPanel = new TableLayoutPanel();
          	SuspendLayout();
           	m_tableLayoutPanel.AutoSize = true;
           	m_tableLayoutPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
           	m_tableLayoutPanel.ColumnCount = 2;

           	m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
           	m_tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        	m_tableLayoutPanel.Dock = DockStyle.Fill;
           	m_tableLayoutPanel.Location = new Point(0, 0);
           	m_tableLayoutPanel.RowCount = 2;
           	m_tableLayoutPanel.RowStyles.Add(new RowStyle());
           	m_tableLayoutPanel.RowStyles.Add(new RowStyle());
         	m_tableLayoutPanel.Size = new Size(6, 6);
         	Controls.Add(m_tableLayoutPanel);
         	ResumeLayout(false);
			PerformLayout();

			List<CyScanSlot> listScanSlots0 = new List<CyScanSlot>();
			List<CyScanSlot> listScanSlots1 = new List<CyScanSlot>();
			// A slot goes to the first list only if its widget is listWidgets[0]; every other slot
			// lands in the second list.
			for (int i = 0; i < m_listScanSlots.Count; i++)
			{
				if (m_listScanSlots[i].m_widget == listWidgets[0])
					listScanSlots0.Add(m_listScanSlots[i]);
				else
					listScanSlots1.Add(m_listScanSlots[i]);
			}

			// create 2 sliders and 1 field
			m_sliders = new List<CySliderLinearControl>();
			m_sliders.Add(new CySliderLinearControl(listWidgets[0], listScanSlots0));
			m_sliders.Add(new CySliderLinearControl(listWidgets[1], listScanSlots1));
			m_field = new CyTouchField(listWidgets, listScanSlots0, listScanSlots1);
			m_field.Dock = DockStyle.Fill;

			// Must run after both sliders exist, because it adds them to the table and rotates
			// them.
			UpdateLayOut();
			// Only the sliders' segments end up in this list, because the parameterless base
			// constructor runs and no segments of this control's own are added.
			for (int i = 0; i < m_sliders.Count; i++)
			{
				m_segmentList.AddRange(m_sliders[i].m_segmentList);
			}
			m_tableLayoutPanel.Controls.Add(m_field, 1, 0);
        }
        #endregion

        #region Methods
        /// <summary>
        /// Set control regions
        /// </summary>
        public override void SetRegion()
        {
            // Slider regions are set first; this control's region is then the plain rectangle from
            // Bounds.
            for (int i = 0; i < m_sliders.Count; i++) m_sliders[i].SetRegion();
            Region = new Region( Bounds );
        }

        /// <summary>
        /// Update sensors state
        /// </summary>
        public override void UpdateState(bool mustUpdate)
        {
            // update each slider and field with their sensor states
            for( int i = 0; i < m_sliders.Count; i++ ) m_sliders[i].UpdateState( mustUpdate );
            // Field is redrawn after both sliders have taken their new states.
            m_field.RedrawAll();
        }

        /// <summary>
        /// Flip
        /// </summary>
        /// <param name="onlyUpdate">true - update the sliders only, false - do nothing</param>
        public override bool Flip(bool onlyUpdate)
        {
            // flip sliders only in update mode (with load data)
            if (onlyUpdate)
            {
                // Both calls together hit both sliders whatever FlipXY is; with onlyUpdate false
                // nothing is flipped, and the result is false either way.
                FlipPart(true, true);
                FlipPart(false, true);
                return false;
            }
            else
                return false ;
        }

        public void FlipPart(bool col, bool onlyUpdate)
        {
            // Picks slider 0 when col is true and FlipXY false, or col is false and FlipXY true;
            // otherwise slider 1. Example: FlipXY false, col false gives slider 1.
            if (col && !FlipXY ||
                !col && FlipXY)
                m_sliders[0].Flip(onlyUpdate); else m_sliders[1].Flip(onlyUpdate);
            // Field bitmap is recreated after each slider flip.
            m_field.ReCreateBmp();
        }

        public void MakeFlipXY()
        {
            // Layout has to follow the toggle because UpdateLayOut reads FlipXY; SetRegion comes
            // last because rotation changes the slider regions.
            FlipXY = !FlipXY;
            m_field.ReCreateBmp();
            UpdateLayOut();
            SetRegion();
        }

        /// <summary>
        /// Update Control Layout (swap sliders)
        /// </summary>
        private void UpdateLayOut()
        {
            SuspendLayout();

            // Sliders already in the table are taken out first so they can be placed again in
            // their new cells.
            for (int i = 0; i < m_sliders.Count; i++)
            {
                if (m_tableLayoutPanel.Controls.IndexOf(m_sliders[i]) > -1)
                    m_tableLayoutPanel.Controls.Remove(m_sliders[i]);
            }
            // FlipXY true puts slider 0 at column 0, row 0 rotated 90 and slider 1 at column 1,
            // row 1 unrotated; false swaps the cells and the rotations.
            if (FlipXY)
            {
                m_tableLayoutPanel.Controls.Add(m_sliders[1], 1, 1);
                m_tableLayoutPanel.Controls.Add(m_sliders[0], 0, 0);
                m_sliders[0].RotateWidget(90);
                m_sliders[1].RotateWidget(0);
            }
            else
            {
                m_tableLayoutPanel.Controls.Add(m_sliders[0], 1, 1);
                m_tableLayoutPanel.Controls.Add(m_sliders[1], 0, 0);
                m_sliders[0].RotateWidget(0);
                m_sliders[1].RotateWidget(90);
            }

            ResumeLayout(false);
            PerformLayout();
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "Cy2DControl";
            this.Size = new Size(6, 6);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion
    }
}
