/*
 * Draws the MFT block diagram in the left panel of a split container and a property grid for the
 * selected blocks in the right panel. The constructor loads a schematic from the file named by the
 * resource model, clones its shapes in z-order and indexes them by tag in two dictionaries that
 * every later update reads. Setting MFT restyles, enables and relabels those shapes from the block
 * settings and rebuilds the drop-down of per-block property bags. Until that first assignment no
 * selection can resolve, because selection looks keys up in that drop-down. Canvas clicks,
 * rubber-band selection, the drop-down, SelectAll and Goto all go through UpdateSelection, and
 * grid edits or Reset to Defaults push the data back through SetMftData.
 */
#region Using
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Catalog;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.ProjMgmt.Model;
using NorleNo.Device.FitLib.DesignWideResources;
using NorleNo.Framework;
#endregion

namespace NorleNo.Device.FitterFM.DesignWideResources.MFT
{
    public class CyMftCanvas : SplitContainer
    {
        #region Tags

        /// <summary>
        /// Every constant in this region is a tag string matched exactly against the tags on the
        /// loaded diagram's shapes. Each one passed to the SetShapes helpers must belong to at
        /// least one shape, because the dictionary indexer there throws KeyNotFoundException for an
        /// unknown tag.
        /// </summary>
        const string FRT0_PCLK     = "FRT ch.0 PCLK";
        const string FRT0_FRCK     = "FRT ch.0 FRCK";
        const string FRT1_PCLK     = "FRT ch.1 PCLK";
        const string FRT1_FRCK     = "FRT ch.1 FRCK";
        const string FRT2_PCLK     = "FRT ch.2 PCLK";
        const string FRT2_FRCK     = "FRT ch.2 FRCK";
        const string FRCK          = "FRCK";

        /// <summary>
        /// Tags for the link shapes from each FRT channel to an OCU channel; the MFT setter enables
        /// one of the three per OCU channel from its IsFrt0, IsFrt1 or IsFrt2 flag.
        /// </summary>
        const string FRT0_OCU0 = "FRT ch.0 to OCU ch.0";
        const string FRT0_OCU1 = "FRT ch.0 to OCU ch.1";
        const string FRT0_OCU2 = "FRT ch.0 to OCU ch.2";
        const string FRT0_OCU3 = "FRT ch.0 to OCU ch.3";
        const string FRT0_OCU4 = "FRT ch.0 to OCU ch.4";
        const string FRT0_OCU5 = "FRT ch.0 to OCU ch.5";

        const string FRT1_OCU0 = "FRT ch.1 to OCU ch.0";
        const string FRT1_OCU1 = "FRT ch.1 to OCU ch.1";
        const string FRT1_OCU2 = "FRT ch.1 to OCU ch.2";
        const string FRT1_OCU3 = "FRT ch.1 to OCU ch.3";
        const string FRT1_OCU4 = "FRT ch.1 to OCU ch.4";
        const string FRT1_OCU5 = "FRT ch.1 to OCU ch.5";

        const string FRT2_OCU0 = "FRT ch.2 to OCU ch.0";
        const string FRT2_OCU1 = "FRT ch.2 to OCU ch.1";
        const string FRT2_OCU2 = "FRT ch.2 to OCU ch.2";
        const string FRT2_OCU3 = "FRT ch.2 to OCU ch.3";
        const string FRT2_OCU4 = "FRT ch.2 to OCU ch.4";
        const string FRT2_OCU5 = "FRT ch.2 to OCU ch.5";

        const string FRT0_ICU0 = "FRT ch.0 to ICU ch.0";
        const string FRT0_ICU1 = "FRT ch.0 to ICU ch.1";
        const string FRT0_ICU2 = "FRT ch.0 to ICU ch.2";
        const string FRT0_ICU3 = "FRT ch.0 to ICU ch.3";

        const string FRT1_ICU0 = "FRT ch.1 to ICU ch.0";
        const string FRT1_ICU1 = "FRT ch.1 to ICU ch.1";
        const string FRT1_ICU2 = "FRT ch.1 to ICU ch.2";
        const string FRT1_ICU3 = "FRT ch.1 to ICU ch.3";

        const string FRT2_ICU0 = "FRT ch.2 to ICU ch.0";
        const string FRT2_ICU1 = "FRT ch.2 to ICU ch.1";
        const string FRT2_ICU2 = "FRT ch.2 to ICU ch.2";
        const string FRT2_ICU3 = "FRT ch.2 to ICU ch.3";

        const string FRT0_ADCMP0 = "FRT ch.0 to ADCMP ch.0";
        const string FRT0_ADCMP1 = "FRT ch.0 to ADCMP ch.1";
        const string FRT0_ADCMP2 = "FRT ch.0 to ADCMP ch.2";
        const string FRT0_ADCMP3 = "FRT ch.0 to ADCMP ch.3";
        const string FRT0_ADCMP4 = "FRT ch.0 to ADCMP ch.4";
        const string FRT0_ADCMP5 = "FRT ch.0 to ADCMP ch.5";

        const string FRT1_ADCMP0 = "FRT ch.1 to ADCMP ch.0";
        const string FRT1_ADCMP1 = "FRT ch.1 to ADCMP ch.1";
        const string FRT1_ADCMP2 = "FRT ch.1 to ADCMP ch.2";
        const string FRT1_ADCMP3 = "FRT ch.1 to ADCMP ch.3";
        const string FRT1_ADCMP4 = "FRT ch.1 to ADCMP ch.4";
        const string FRT1_ADCMP5 = "FRT ch.1 to ADCMP ch.5";

        const string FRT2_ADCMP0 = "FRT ch.2 to ADCMP ch.0";
        const string FRT2_ADCMP1 = "FRT ch.2 to ADCMP ch.1";
        const string FRT2_ADCMP2 = "FRT ch.2 to ADCMP ch.2";
        const string FRT2_ADCMP3 = "FRT ch.2 to ADCMP ch.3";
        const string FRT2_ADCMP4 = "FRT ch.2 to ADCMP ch.4";
        const string FRT2_ADCMP5 = "FRT ch.2 to ADCMP ch.5";

        /// <summary>
        /// Interrupt tags; the MFT setter enables each of these shapes from the matching block's
        /// IRQ flag.
        /// </summary>
        const string FRT_CH0_ZERO_IRQ = "FRT ch.0 zero IRQ";
        const string FRT_CH0_PEAK_IRQ = "FRT ch.0 peak IRQ";

        const string FRT_CH1_ZERO_IRQ = "FRT ch.1 zero IRQ";
        const string FRT_CH1_PEAK_IRQ = "FRT ch.1 peak IRQ";

        const string FRT_CH2_ZERO_IRQ = "FRT ch.2 zero IRQ";
        const string FRT_CH2_PEAK_IRQ = "FRT ch.2 peak IRQ";

        const string OCU_CH0_IRQ = "OCU ch.0 IRQ";
        const string OCU_CH1_IRQ = "OCU ch.1 IRQ";
        const string OCU_CH2_IRQ = "OCU ch.2 IRQ";
        const string OCU_CH3_IRQ = "OCU ch.3 IRQ";
        const string OCU_CH4_IRQ = "OCU ch.4 IRQ";
        const string OCU_CH5_IRQ = "OCU ch.5 IRQ";
        const string WFG_CH10_IRQ = "WFG ch.10 IRQ";
        const string WFG_CH32_IRQ = "WFG ch.32 IRQ";
        const string WFG_CH54_IRQ = "WFG ch.54 IRQ";
        const string DTIF_IRQ     = "DTIF IRQ";

        const string ICU_CH0_IRQ = "ICU ch.0 IRQ";
        const string ICU_CH1_IRQ = "ICU ch.1 IRQ";
        const string ICU_CH2_IRQ = "ICU ch.2 IRQ";
        const string ICU_CH3_IRQ = "ICU ch.3 IRQ";

        /// <summary>
        /// Label tags whose annotation text the MFT setter rewrites, not the tags of configurable
        /// blocks.
        /// </summary>
        const string PCLK_LABEL = "pclkLabel";
        const string FRCK_LABEL = "frckLabel";

        const string WFG_CH10_PPG_LABEL = "WFG ch.10 PPG";
        const string WFG_CH32_PPG_LABEL = "WFG ch.32 PPG";
        const string WFG_CH54_PPG_LABEL = "WFG ch.54 PPG";

        const string RTO0_LABEL = "RTO0";
        const string RTO1_LABEL = "RTO1";
        const string RTO2_LABEL = "RTO2";
        const string RTO3_LABEL = "RTO3";
        const string RTO4_LABEL = "RTO4";
        const string RTO5_LABEL = "RTO5";

        /// <summary>
        /// PPG_INST_LABEL receives the PPG instance name, and the three output labels receive
        /// GetPpgOutFor(0), (1) and (2).
        /// </summary>
        const string PPG_INST_LABEL    = "PPG_INST_LABEL";
        const string PPG_OUTPUT_0_LABEL = "PPG out.0";
        const string PPG_OUTPUT_1_LABEL = "PPG out.1";
        const string PPG_OUTPUT_2_LABEL = "PPG out.2";

        const string PPG_IN_TRIGGER_0_LABEL = "PPG in.0 trigger";
        const string PPG_IN_TRIGGER_1_LABEL = "PPG in.1 trigger";
        const string PPG_IN_TRIGGER_2_LABEL = "PPG in.2 trigger";

        const string PPG = "PPG";

        /// <summary>
        /// These tags double as block DataKeys: the ones listed in DATAKEY_TAGS make a shape
        /// configurable and are matched against combo item display strings.
        /// </summary>
        const string FRT_CH0 = "FRT ch.0";
        const string FRT_CH1 = "FRT ch.1";
        const string FRT_CH2 = "FRT ch.2";
        const string OCU_CH0 = "OCU ch.0";
        const string OCU_CH1 = "OCU ch.1";
        const string OCU_CH2 = "OCU ch.2";
        const string OCU_CH3 = "OCU ch.3";
        const string OCU_CH4 = "OCU ch.4";
        const string OCU_CH5 = "OCU ch.5";
        const string ICU_CH0 = "ICU ch.0";
        const string ICU_CH1 = "ICU ch.1";
        const string ICU_CH2 = "ICU ch.2";
        const string ICU_CH3 = "ICU ch.3";
        const string ADCMP_CH0 = "ADCMP ch.0";
        const string ADCMP_CH1 = "ADCMP ch.1";
        const string ADCMP_CH2 = "ADCMP ch.2";
        const string ADCMP_CH3 = "ADCMP ch.3";
        const string ADCMP_CH4 = "ADCMP ch.4";
        const string ADCMP_CH5 = "ADCMP ch.5";
        const string WFG_CH10  = "WFG ch.10";
        const string WFG_CH32 = "WFG ch.32";
        const string WFG_CH54 = "WFG ch.54";
        const string NZCL     = "NZCL";
        const string ICU_CH0_INPUT = "ICU ch.0 input";
        const string ICU_CH1_INPUT = "ICU ch.1 input";
        const string ICU_CH2_INPUT = "ICU ch.2 input";
        const string ICU_CH3_INPUT = "ICU ch.3 input";
        const string NZCL_INPUT = "NZCL input";
        const string WFG_CH10_OUTPUT = "WFG ch.10 output";
        const string WFG_CH32_OUTPUT = "WFG ch.32 output";
        const string WFG_CH54_OUTPUT = "WFG ch.54 output";

        #endregion

        /// <summary>
        /// Maps each tag to every cloned shape that carries it, so one tag can restyle several
        /// shapes at once; filled once in the constructor and only read afterwards.
        /// </summary>
        private readonly Dictionary<string, List<CyShape>> m_tagToShapes;
        /// <summary>
        /// Reverse index from each cloned shape to a copy of its crate's tag list; click and
        /// selection handlers index it directly, so every shape on the canvas must be a key here.
        /// </summary>
        private readonly Dictionary<CyShape, List<string>> m_shapeToTags;
        /// <summary>
        /// Tags that name configurable blocks: a shape carrying any of them gets editable styles
        /// and hover cursors, and only these tags survive the rubber-band and Reset to Defaults
        /// filters.
        /// </summary>
        private readonly HashSet<string> DATAKEY_TAGS = new HashSet<string>
        {
            FRT_CH0,
            FRT_CH1,
            FRT_CH2,
            OCU_CH0,
            OCU_CH1,
            OCU_CH2,
            OCU_CH3,
            OCU_CH4,
            OCU_CH5,
            ICU_CH0,
            ICU_CH1,
            ICU_CH2,
            ICU_CH3,
            ADCMP_CH0,
            ADCMP_CH1,
            ADCMP_CH2,
            ADCMP_CH3,
            ADCMP_CH4,
            ADCMP_CH5,
            WFG_CH10,
            WFG_CH32,
            WFG_CH54,
            NZCL,
        };

        private readonly NorleNoFramework m_fwk;
        private readonly ToolStripItem m_resetToDefaults;

        /// <summary>
        /// Source of the schematic file name, the selected device, the clock model and the PPG
        /// instance name; also receives edited data through SetMftData.
        /// </summary>
        private CyMftModel m_resModel;
        /// <summary>
        /// Current block settings, null until the MFT setter runs; the grid's property bags are
        /// built from its blocks, so grid edits change this object before it is pushed back.
        /// </summary>
        private CyMftData m_mft;

        private NorleNoCanvas m_canvas;
        private ToolStrip m_toolstip;
        private PropertyGrid m_propGrid;
        private CyCenteredTextControl m_noSelectLabel;
        private ComboBox m_blockPropBagsComboBox;

        /// <summary>
        /// Cursor saved on hover entry and restored on hover exit, so leaving a configurable shape
        /// undoes the hand cursor.
        /// </summary>
        private Cursor m_prevCursor = Cursors.Default;

        /// <summary>
        /// Builds the layout and loads the diagram; zoomToRect is forwarded to the canvas's
        /// zoom-to-rectangle mode. Shapes show their default styles until the MFT property is
        /// assigned.
        /// </summary>
        public CyMftCanvas(CyMftModel resModel, NorleNoFramework fwk, System.Action<RectangleF> zoomToRect)
        {
            m_fwk = fwk;

            BorderStyle   = System.Windows.Forms.BorderStyle.None;
            Dock          = DockStyle.Fill;
            // Panel2, which holds the property grid, keeps its width when the container is
            // resized, and the canvas panel absorbs the change.
            FixedPanel    = FixedPanel.Panel2;
            Width         = 350;
            SplitterDistance = 0;

            m_tagToShapes = new Dictionary<string, List<CyShape>>();
            m_shapeToTags = new Dictionary<CyShape, List<string>>();

            m_resModel = resModel;

            m_canvas                       = new NorleNoCanvas(fwk);
            m_canvas.Dock                  = DockStyle.Fill;
            m_canvas.AutoScroll            = true;
            m_canvas.BorderStyle           = System.Windows.Forms.BorderStyle.None;
            m_canvas.BackColor             = Color.White;
            // Rubber-band selection calls SelectContainedShapes with the dragged rectangle.
            m_canvas.EnableZoomToRect(zoomToRect);
            m_canvas.EnableSelectToRect(SelectContainedShapes);
            m_canvas.ShowShadowSelection   = false;

            // Rendering and scroll updates stay suspended while hundreds of shapes are added, and
            // resume only after the optional PPG hiding below.
            m_canvas.SuspendRendering();
            m_canvas.SuspendScrollUpdate = true;
            m_canvas.Clear();

            // The ticket distribution suspension is held for the whole load and ends when the
            // using block disposes it.
            using (CyApp.GetCurrentApp().RfrMgr.SuspendDistributeTkts("CyMftCanvas.ctor"))
            {
                var prjMngr = LanlaToPrjFactory.GetAppPlugin();
                // The schematic is loaded only when a project instance is found for the MFT file;
                // otherwise the canvas stays empty and every later tag lookup would throw.
                var prjResult = prjMngr.GetProjectInstanceFromPath(m_resModel.MftFile);
                if (prjResult.IsOk)
                {
                    byte[] bb;
                    bool readOnly;
                    CyErr loadError;
                    // The schematic is disposed at the end of this block, which is why each shape
                    // is cloned before it is kept.
                    using (var schematic = (CySchematic) CySsModel.Load(m_resModel.MftFile, out bb, out readOnly, out loadError))
                    {
                        schematic.Disentangle();
                        // Need z-oreder to be respected, and need the shapes to persist
                        // after loop in dictionaries, so clone everything.
                        var sortedCarts = new List<CyCrate>(schematic.Crates);
                        // Sorting by Zorder makes canvas insertion order follow the drawing order.
                        // List.Sort is not stable, so crates with equal Zorder may come out in any
                        // relative order.
                        sortedCarts.Sort(CompareCratesByZorder);
                        foreach (CyCrate cart in sortedCarts)
                        {
                            var shape = (CyShape) cart.GdeShape.Shape.Clone();
                            // The tag list is copied so the index does not hold the crate's own
                            // list after the schematic is disposed.
                            m_shapeToTags[shape] = new List<string>(cart.ShapeTags);

                            m_canvas.Add(shape);

                            // Builds the tag-to-shapes index; a shape with two tags appears in
                            // both lists, and two shapes sharing a tag share one list.
                            foreach (string tag in cart.ShapeTags)
                            {
                                List<CyShape> shapes;
                                if (!m_tagToShapes.TryGetValue(tag, out shapes))
                                {
                                    shapes = new List<CyShape>();
                                    m_tagToShapes[tag] = shapes;
                                }
                                shapes.Add(shape);
                            }

                            // For the configurable shapes, need mouse handlers.
                            bool configurable = false;
                            // A shape is configurable if any of its tags is a data key; for
                            // example a shape tagged "OCU ch.2" and "OCU ch.2 IRQ" counts, while
                            // one tagged only "FRCK" does not.
                            foreach (string tag in m_shapeToTags[shape])
                            {
                                configurable |= DATAKEY_TAGS.Contains(tag);
                            }

                            // Styles are set on every sub-shape so nested parts of a block take
                            // the same disabled, selected and editable looks.
                            shape.Apply(subShape =>
                            {
                                SetStyles(subShape, configurable);
                            });
                            // Only configurable shapes get hover handlers, so only they show the
                            // hand cursor.
                            if (configurable)
                            {
                                shape.MouseEnter += clone_MouseEnter;
                                shape.MouseLeave += clone_MouseLeave;
                            }
                        }
                    }
                    // The project instance is released by its virtual name once the shapes are
                    // cloned, still inside the success branch.
                    prjMngr.ReleaseProjectInstance(prjResult.Value.VirtualName);
                }
            }

            // With no PPG on the selected device every PPG-tagged shape is hidden; the MFT setter
            // only changes Enabled on them, so they stay hidden.
            if (CyFMResourceFactory.GetPpgCount(m_resModel.DWRMgr.SelectedDevice) == 0)
            {
                SetShapesVisibleState(PPG, false);
            }

            m_canvas.SuspendScrollUpdate = false;
            m_canvas.ResumeRendering();

            m_canvas.MouseClick += m_canvas_MouseClick;

            Panel1.Controls.Add(m_canvas);

            {
                // The property panel stacks the grid, the "no selection" label over it, the block
                // drop-down and the toolstrip.
                var propPanel = new Panel();
                propPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                propPanel.Dock = DockStyle.Fill;
                Panel2.Controls.Add(propPanel);

                m_propGrid = new PropertyGrid();
                m_propGrid.Dock = DockStyle.Fill;
                m_propGrid.Font = SystemFonts.MessageBoxFont;
                m_propGrid.ToolbarVisible = false;
                // A tall description area leaves room for long property help text.
                m_propGrid.ChangeDescriptionHeight(250);
                m_propGrid.PropertySort = PropertySort.Categorized;
                m_propGrid.PropertyValueChanged += m_propGrid_PropertyValueChanged;
                propPanel.Controls.Add(m_propGrid);

                m_noSelectLabel = new CyCenteredTextControl();
                m_noSelectLabel.CenterVertically = false;
                m_noSelectLabel.Font = SystemFonts.MessageBoxFont;
                m_noSelectLabel.Text = "Select an item to configure by clicking on a configurable item in the diagram or by using the drop-down above. Note: to configure the common properties of multiple items at once, hold down the Control key while selecting in the diagram.";
                m_noSelectLabel.Dock = DockStyle.Fill;
                propPanel.Controls.Add(m_noSelectLabel);
                // The label starts in front of the empty grid; UpdateSelection sends it back once
                // something configurable is selected.
                m_noSelectLabel.BringToFront();

                m_blockPropBagsComboBox = new ComboBox();
                m_blockPropBagsComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
                m_blockPropBagsComboBox.Dock = DockStyle.Top;
                // UpdateSelection detaches this handler while it sets SelectedItem itself, so only
                // user changes in the drop-down reach it.
                m_blockPropBagsComboBox.SelectedIndexChanged += m_blocks_SelectedIndexChanged;
                propPanel.Controls.Add(m_blockPropBagsComboBox);

                m_toolstip = new ToolStrip();
                m_toolstip.GripStyle = ToolStripGripStyle.Hidden;
                m_toolstip.Dock = DockStyle.Top;
                {
                    var item = m_toolstip.Items.Add("Open Datasheet", valreza.OpenDatasheetImage, OpenDataSheet);
                    item.DisplayStyle = ToolStripItemDisplayStyle.Image;
                    m_toolstip.Items.Add(new ToolStripSeparator());
                    // Reset to Defaults stays disabled until UpdateSelection finds at least one
                    // configurable block in the selection.
                    m_resetToDefaults = m_toolstip.Items.Add("Reset to Defaults", null, ResetToDefaultsClicked);
                    m_resetToDefaults.Enabled = false;
                    m_resetToDefaults.ToolTipText = "Reset selected block(s) to default values.";
                    propPanel.Controls.Add(m_toolstip);
                }
            }
        }

        /// <summary>
        /// Opens the selected device's datasheet URL in the default browser and reports a message
        /// if the device has no datasheet string or the browser cannot be started.
        /// </summary>
        private void OpenDataSheet(object sender, System.EventArgs e)
        {
            ICyDcDevice device = m_resModel.DWRMgr.SelectedDevice;
            // A datasheet counts only if the device exists, has the resource and the resource
            // holds a non-empty string.
            bool haveDS = device != null &&
                device.HasResource(CyDevCatRsc.Datasheet) &&
                !string.IsNullOrEmpty(device.GetResource(CyDevCatRsc.Datasheet).StringValue);
            if (haveDS)
            {
                CyDcResource res = device.GetResource(CyDevCatRsc.Datasheet);
                string ds = res.StringValue;
                CyErr err = CyWinShell.OpenUrlInDefaultBrowser(ds);
                if (err.IsNotOk)
                {
                    ddb.CannotOpenDataSheet(CyApp.CurrentMsgMgr, ds, device.PartNumber, err.Message);
                }
            }
            else
            {
                ddb.NoDataSheetForDevice(CyApp.CurrentMsgMgr, device.PartNumber);
            }
        }

        /// <summary>
        /// Sort comparison that orders crates by their shape's Zorder, lowest first.
        /// </summary>
        private int CompareCratesByZorder(CyCrate x, CyCrate y)
        {
            return x.GdeShape.Shape.Zorder.CompareTo(y.GdeShape.Shape.Zorder);
        }

        /// <summary>
        /// Drop-down choice becomes a one-key selection; a cleared choice (null) selects nothing.
        /// </summary>
        private void m_blocks_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            var item = m_blockPropBagsComboBox.SelectedItem as CyComboItem<CyPropBag>;
            UpdateSelection(item);
        }

        /// <summary>
        /// Builds the set of tags for the new selection from the clicked shape and, with Shift or
        /// Control held, from the current selection. Only tags that match a block in the drop-down
        /// have any effect, since UpdateSelection skips the rest.
        /// </summary>
        private void m_canvas_MouseClick(object sender, MouseEventArgs e)
        {
            CyShape clickedOD = m_canvas.GetItemAt(e.Location);
            // see if there are any keywords for it (e.g. it was a shadow shape and there is no keyword)
            HashSet<string> dataKeys = new HashSet<string>();
            // Clicking empty canvas leaves the set empty, which clears the selection unless a
            // modifier key keeps the existing one.
            if (clickedOD != null)
            {
                dataKeys.UnionWith(m_shapeToTags[clickedOD]);
            }

            // The checks compare ModifierKeys for equality, so Shift and Control pressed together
            // count as neither.
            if (ModifierKeys == Keys.Shift || ModifierKeys == Keys.Control)
            {
                // Need to add all the current seleciton's tags also.
                foreach(CyShape selected in m_canvas.SelectedShapes)
                {
                    dataKeys.UnionWith(m_shapeToTags[selected]);
                }
            }
            // Modifier-click on an already selected shape toggles it off. Example: with OCU ch.0
            // and OCU ch.1 selected, Control-click on OCU ch.1 gives the union {OCU ch.0, OCU
            // ch.1}, and removing the clicked shape's tags leaves {OCU ch.0}.
            if (clickedOD != null && clickedOD.Selected)
            {
                if (ModifierKeys == Keys.Shift || ModifierKeys == Keys.Control)
                {
                    foreach(string tag in m_shapeToTags[clickedOD])
                    {
                        dataKeys.Remove(tag);
                    }
                }
            }
            UpdateSelection(dataKeys);
        }

        /// <summary>
        /// Rubber-band selection: gathers the data-key tags of the shapes inside the rectangle and
        /// replaces the selection with them. This reads shape.Keywords rather than m_shapeToTags.
        /// </summary>
        private void SelectContainedShapes(RectangleF clientBounds)
        {
            HashSet<string> selectedDataKeys = new HashSet<string>();
            foreach(CyShape shape in m_canvas.GetItemsContained(clientBounds, false, false))
            {
                foreach(string tag in shape.Keywords)
                {
                    if (DATAKEY_TAGS.Contains(tag))
                    {
                        selectedDataKeys.Add(tag);
                    }
                }
            }
            UpdateSelection(selectedDataKeys);
        }

        /// <summary>
        /// Returns the distinct data-key tags of the canvas's selected shapes; Reset to Defaults
        /// resets exactly these blocks.
        /// </summary>
        private HashSet<string> GetSelectedDataKeys()
        {
            var dataKeys = new HashSet<string>();
            foreach(CyShape shape in m_canvas.SelectedShapes)
            {
                foreach(string tag in m_shapeToTags[shape])
                {
                    if (DATAKEY_TAGS.Contains(tag))
                    {
                        dataKeys.Add(tag);
                    }
                }
            }
            return dataKeys;
        }

        /// <summary>
        /// Adapter from a drop-down item to the key-based overload; the item's display string is
        /// the block's DataKey, and null means an empty selection.
        /// </summary>
        private void UpdateSelection(CyComboItem<CyPropBag> item, string propDescDisplayName = null, bool focusPropGrid = false)
        {
            if (item == null)
            {
                UpdateSelection(new string[] {}, propDescDisplayName, focusPropGrid);
            }
            else
            {
                UpdateSelection(new string[] { item.DisplayString }, propDescDisplayName, focusPropGrid);
            }
        }

        /// <summary>
        /// Central selection routine. Each key is mapped to its drop-down item, all shapes for that
        /// key are selected on the canvas, and all the property bags are merged into one meta bag
        /// for the grid. Keys with no matching item (label tags or the FRCK tag, for example) are
        /// ignored.
        /// </summary>
        private void UpdateSelection(IEnumerable<string> dataKeys, string propDescDisplayName = null, bool focusPropGrid = false)
        {
            // Setting SelectedItem below would otherwise raise SelectedIndexChanged and re-enter
            // this method.
            m_blockPropBagsComboBox.SelectedIndexChanged -= m_blocks_SelectedIndexChanged;

            CyMetaPropBag metaBag = new CyMetaPropBag();
            // Category caption the meta bag shows when the selection spans more than one block.
            metaBag.MultipleCatetgoriesText = "2. [Multiple Channels]";
            CyComboItem<CyPropBag> combobbox0to2 = null;
            List<CyShape> shapes = new List<CyShape>();
            foreach(string dataKey in dataKeys)
            {
                CyComboItem<CyPropBag> comboItem = GetAssociatedItem(dataKey);
                if (comboItem != null)
                {
                    // Always refresh all shapes for a given dataKey. Thus shouldn't need to narrow list from supplied one. 
                    shapes.AddRange(m_tagToShapes[dataKey]);
                    combobbox0to2 = comboItem;
                    metaBag.Add(comboItem.Item);
                }
            }

            // With two or more blocks the drop-down shows nothing, because one item cannot stand
            // for the whole selection; with exactly one it shows that block.
            if (metaBag.Count > 1)
            {
                combobbox0to2 = null; // To avoid confusing.
            }

            m_blockPropBagsComboBox.SelectedItem = combobbox0to2;

            // Only shapes for keys that resolved are passed, so unresolved tags never change the
            // canvas selection.
            m_canvas.SetSelectedItems(CySelectionTypes.Add, shapes);

            m_propGrid.SelectedObject = null;
            // The grid is cleared and then given the new meta bag; the meta bag is always newly
            // built, even when the selection is empty.
            m_propGrid.SelectedObject = metaBag;

            // Options are lost after the selection is set. Only applies when a single item is selected.
            if (!string.IsNullOrEmpty(propDescDisplayName))
            {
                foreach(GridItem gItem in m_propGrid.EnumerateAllItems())
                {
                    if (gItem.Label == propDescDisplayName)
                    {
                        m_propGrid.SelectedGridItem = gItem;
                        if (focusPropGrid)
                        {
                            m_propGrid.Focus();
                        }
                        break;
                    }
                }
            }

            // An empty meta bag means nothing configurable is selected: Reset to Defaults turns
            // off and the hint label covers the grid.
            bool haveObjectToConfigure = metaBag.Count > 0;
            m_resetToDefaults.Enabled = haveObjectToConfigure;
            if (!haveObjectToConfigure)
            {
                m_noSelectLabel.BringToFront();
            }
            else
            {
                m_noSelectLabel.SendToBack();
            } 

            // Reattached on every path, so the drop-down handler stays active after each call.
            m_blockPropBagsComboBox.SelectedIndexChanged += m_blocks_SelectedIndexChanged;
        }

        /// <summary>
        /// Restores the saved cursor, unless the canvas is panning, selecting or zooming and so
        /// owns the cursor.
        /// </summary>
        private void clone_MouseLeave(object sender, System.EventArgs e)
        {
            if (!m_canvas.IsPanning && !m_canvas.IsSelecting && !m_canvas.IsZooming)
            {
                m_canvas.Cursor = m_prevCursor;
            }
        }

        /// <summary>
        /// Saves the container's current cursor and shows a hand over configurable shapes; skipped
        /// during pan, select or zoom so those modes keep their own cursors.
        /// </summary>
        private void clone_MouseEnter(object sender, System.EventArgs e)
        {
            if (!m_canvas.IsPanning && !m_canvas.IsSelecting && !m_canvas.IsZooming)
            {
                m_prevCursor = this.Cursor;
                m_canvas.Cursor = System.Windows.Forms.Cursors.Hand;
            }
        }

        /// <summary>
        /// Builds the Disabled, Selected and, for configurable shapes, Editable and Highlight
        /// styles from the shape's Normal style. Pens and brushes are cloned before recoloring, so
        /// the Normal style's objects stay unchanged. Fill must be a SolidBrush or null, as the
        /// casts throw InvalidCastException otherwise.
        /// </summary>
        private void SetStyles(CyShape shape, bool configurable)
        {
            Pen outline = shape.StyleNormal.Outline;
            Pen outlineEdit = shape.StyleNormal.Outline;
            Pen outlineDisable = shape.StyleNormal.Outline;
            // A shape with no outline passes a null pen into every derived style.
            if (shape.StyleNormal.Outline != null)
            {
                outline = (Pen) outline.Clone();
                outline.Color = Color.LightGray;
                if (configurable)
                {
                    outlineEdit = (Pen) outlineEdit.Clone();
                    // Alpha 150 of 255 keeps about 59% of the color's opacity, so editable
                    // outlines draw semi-transparent.
                    outlineEdit.Color = Color.FromArgb(150, outlineEdit.Color);
                }
            }

            SolidBrush fill = (SolidBrush) shape.StyleNormal.Fill;
            SolidBrush fillEdit = (SolidBrush) shape.StyleNormal.Fill;
            SolidBrush fillDisable = (SolidBrush) shape.StyleNormal.Fill;
            if (shape.StyleNormal.Fill != null)
            {
                fill = (SolidBrush) fill.Clone();
                fillEdit = (SolidBrush) fillEdit.Clone();

                // Text shapes keep their own color as the editable fill, only made
                // semi-transparent. In the disabled style, text without a parent turns light gray,
                // while text inside a parent keeps its color.
                if (shape is CyTextShape)
                {
                    // Text has no parent so don't gray it out
                    fill.Color = shape.Parent == null ? Color.LightGray : fill.Color;
                    fillEdit.Color = Color.FromArgb(150, fillEdit.Color);
                }
                else
                {
                    fill.Color = Color.LightGray;
                    // Non-text configurable fills become 59% pink when editable and fully opaque
                    // pink for the Highlight style.
                    fillEdit.Color = Color.FromArgb(150, Color.HotPink);
                    fillDisable = (SolidBrush) fillDisable.Clone();
                    fillDisable.Color = Color.HotPink;
                }
            }

            // Disabled is set for every shape, configurable or not, so SetShapesEnabledState can
            // gray out links, clocks and labels as well as blocks.
            shape.SetStyle(CyStyleType.Disabled, new CyStyle(outline, fill));
            // Selected keeps the Normal style as it was at this point, before
            // SetNormalStyleToDisables later replaces Normal.
            shape.SetStyle(CyStyleType.Selected, shape.StyleNormal);

            if (configurable)
            {
                shape.SetStyle(CyStyleType.Editable,  new CyStyle(outlineEdit, fillEdit));
                shape.SetStyle(CyStyleType.Highlight, new CyStyle(outlineDisable, fillDisable));
            }
        }

        /// <summary>
        /// Linear scan over the drop-down for the item whose display string equals the key; returns
        /// null before the MFT setter has filled the drop-down, or for any key that is not a block
        /// DataKey.
        /// </summary>
        private CyComboItem<CyPropBag> GetAssociatedItem(string dataKey)
        {
            foreach(CyComboItem<CyPropBag> item in m_blockPropBagsComboBox.Items)
            {
                if (item.DisplayString == dataKey)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Grid edits change the blocks inside m_mft through the property bags, so the whole object
        /// is handed back to the resource model after each change.
        /// </summary>
        private void m_propGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            m_resModel.SetMftData(m_mft);
        }

        /// <summary>
        /// Resets only the blocks selected on the canvas, which a drop-down choice also selects,
        /// then pushes the data the same way a grid edit does.
        /// </summary>
        private void ResetToDefaultsClicked(object sender, System.EventArgs e)
        {
            foreach (string dataKey in GetSelectedDataKeys())
            {
                m_mft.ResetToDefaults(dataKey);
            }
            // Act same as if the user changed this via property grid
            m_resModel.SetMftData(m_mft);
        }

        // Set the MFT and update the canvas to reflect the current settings.
        internal CyMftData MFT
        {
            get { return m_mft; }
            // Applies new settings to the diagram and rebuilds the drop-down while keeping the
            // selection. Every block listed in DATAKEY_TAGS must exist in the data, because each
            // GetBlock result is cast and read without a null check.
            set
            { 
                m_mft = value;

                m_canvas.SuspendRendering();
                m_canvas.SuspendScrollUpdate = true;

                // The two clock labels read as "name (frequency)" when the clock is enabled and
                // "name (DISABLED)" when it is not, for example "X (DISABLED)".
                var clkModl = m_resModel.DWRMgr.GetResourceModel<ICyClockModel>(CyResourceType.Clock);
                {
                    bool enabled = clkModl.GetClockEnabled("53D5F46C-0C11-46A8-846A-68DC93FC8703");
                    var freq = clkModl.GetClockActualFreq("53D5F46C-0C11-46A8-846A-68DC93FC8703");
                    string name = clkModl.GetClockDisplayName("53D5F46C-0C11-46A8-846A-68DC93FC8703");
                    SetShapesText(PCLK_LABEL, string.Format("{0} ({1})", name, enabled ? freq.ToString() : "DISABLED"));
                }
                {
                    bool enabled = clkModl.GetClockEnabled("464EAFF0-0B36-455A-92C3-A302779DAAC5");
                    var freq = clkModl.GetClockActualFreq("464EAFF0-0B36-455A-92C3-A302779DAAC5");
                    string name = clkModl.GetClockDisplayName("464EAFF0-0B36-455A-92C3-A302779DAAC5");
                    SetShapesText(FRCK_LABEL, string.Format("{0} ({1})", name, enabled ? freq.ToString() : "DISABLED"));

                    // Only the second clock's enabled flag changes shape state: it enables the
                    // FRCK-tagged shapes.
                    SetShapesEnabledState(FRCK, enabled);
                }

                // Each FRT channel block picks its look (editing or disabled) from
                // ShouldConfigure, lights its PCLK or external FRCK link from its clock choice,
                // and enables its zero and peak IRQ shapes.
                var frt0 = (CyFrtChBlock) m_mft.GetBlock(FRT_CH0);
                SetNormalStyleToDisables(FRT_CH0, frt0.ShouldConfigure);
                SetShapesEnabledState(FRT0_PCLK, frt0.UsingPCLK);
                SetShapesEnabledState(FRT0_FRCK, frt0.BEnExtClock);
                SetShapesEnabledState(FRT_CH0_ZERO_IRQ, frt0.BFrtZeroMatchIrq);
                SetShapesEnabledState(FRT_CH0_PEAK_IRQ, frt0.BFrtPeakMatchIrq);

                var frt1 = (CyFrtChBlock) m_mft.GetBlock(FRT_CH1);
                SetNormalStyleToDisables(FRT_CH1, frt1.ShouldConfigure);
                SetShapesEnabledState(FRT1_PCLK, frt1.UsingPCLK);
                SetShapesEnabledState(FRT1_FRCK, frt1.BEnExtClock);
                SetShapesEnabledState(FRT_CH1_ZERO_IRQ, frt1.BFrtZeroMatchIrq);
                SetShapesEnabledState(FRT_CH1_PEAK_IRQ, frt1.BFrtPeakMatchIrq);

                var frt2 = (CyFrtChBlock) m_mft.GetBlock(FRT_CH2);
                SetNormalStyleToDisables(FRT_CH2, frt2.ShouldConfigure);
                SetShapesEnabledState(FRT2_PCLK, frt2.UsingPCLK);
                SetShapesEnabledState(FRT2_FRCK, frt2.BEnExtClock);
                SetShapesEnabledState(FRT_CH2_ZERO_IRQ, frt2.BFrtZeroMatchIrq);
                SetShapesEnabledState(FRT_CH2_PEAK_IRQ, frt2.BFrtPeakMatchIrq);

                // Each OCU channel enables its IRQ shape and the one link from the FRT channel it
                // uses, taken from the IsFrt0 to IsFrt2 flags.
                var ocu0 = (CyOcuChBlock) m_mft.GetBlock(OCU_CH0);
                SetNormalStyleToDisables(OCU_CH0, ocu0.ShouldConfigure);
                SetShapesEnabledState(OCU_CH0_IRQ, ocu0.BIrqEnable);
                SetShapesEnabledState(FRT0_OCU0, ocu0.IsFrt0);
                SetShapesEnabledState(FRT1_OCU0, ocu0.IsFrt1);
                SetShapesEnabledState(FRT2_OCU0, ocu0.IsFrt2);

                var ocu1 = (CyOcuChBlock) m_mft.GetBlock(OCU_CH1);
                SetNormalStyleToDisables(OCU_CH1, ocu1.ShouldConfigure);
                SetShapesEnabledState(OCU_CH1_IRQ, ocu1.BIrqEnable);
                SetShapesEnabledState(FRT0_OCU1, ocu1.IsFrt0);
                SetShapesEnabledState(FRT1_OCU1, ocu1.IsFrt1);
                SetShapesEnabledState(FRT2_OCU1, ocu1.IsFrt2);

                var ocu2 = (CyOcuChBlock) m_mft.GetBlock(OCU_CH2);
                SetNormalStyleToDisables(OCU_CH2, ocu2.ShouldConfigure);
                SetShapesEnabledState(OCU_CH2_IRQ, ocu2.BIrqEnable);
                SetShapesEnabledState(FRT0_OCU2, ocu2.IsFrt0);
                SetShapesEnabledState(FRT1_OCU2, ocu2.IsFrt1);
                SetShapesEnabledState(FRT2_OCU2, ocu2.IsFrt2);

                var ocu3 = (CyOcuChBlock) m_mft.GetBlock(OCU_CH3);
                SetNormalStyleToDisables(OCU_CH3, ocu3.ShouldConfigure);
                SetShapesEnabledState(OCU_CH3_IRQ, ocu3.BIrqEnable);
                SetShapesEnabledState(FRT0_OCU3, ocu3.IsFrt0);
                SetShapesEnabledState(FRT1_OCU3, ocu3.IsFrt1);
                SetShapesEnabledState(FRT2_OCU3, ocu3.IsFrt2);

                var ocu4 = (CyOcuChBlock) m_mft.GetBlock(OCU_CH4);
                SetNormalStyleToDisables(OCU_CH4, ocu4.ShouldConfigure);
                SetShapesEnabledState(OCU_CH4_IRQ, ocu4.BIrqEnable);
                SetShapesEnabledState(FRT0_OCU4, ocu4.IsFrt0);
                SetShapesEnabledState(FRT1_OCU4, ocu4.IsFrt1);
                SetShapesEnabledState(FRT2_OCU4, ocu4.IsFrt2);

                var ocu5 = (CyOcuChBlock) m_mft.GetBlock(OCU_CH5);
                SetNormalStyleToDisables(OCU_CH5, ocu5.ShouldConfigure);
                SetShapesEnabledState(OCU_CH5_IRQ, ocu5.BIrqEnable);
                SetShapesEnabledState(FRT0_OCU5, ocu5.IsFrt0);
                SetShapesEnabledState(FRT1_OCU5, ocu5.IsFrt1);
                SetShapesEnabledState(FRT2_OCU5, ocu5.IsFrt2);

                // ICU channels also enable their external input shape from ShouldConfigure, so an
                // unused ICU shows its input pin grayed.
                var icu0 = (CyIcuChBlock) m_mft.GetBlock(ICU_CH0);
                SetNormalStyleToDisables(ICU_CH0, icu0.ShouldConfigure);
                SetShapesEnabledState(ICU_CH0_INPUT, icu0.ShouldConfigure);
                SetShapesEnabledState(ICU_CH0_IRQ, icu0.BIrqEnable);
                SetShapesEnabledState(FRT0_ICU0, icu0.IsFrt0);
                SetShapesEnabledState(FRT1_ICU0, icu0.IsFrt1);
                SetShapesEnabledState(FRT2_ICU0, icu0.IsFrt2);

                var icu1 = (CyIcuChBlock) m_mft.GetBlock(ICU_CH1);
                SetNormalStyleToDisables(ICU_CH1, icu1.ShouldConfigure);
                SetShapesEnabledState(ICU_CH1_INPUT, icu1.ShouldConfigure);
                SetShapesEnabledState(ICU_CH1_IRQ, icu1.BIrqEnable);
                SetShapesEnabledState(FRT0_ICU1, icu1.IsFrt0);
                SetShapesEnabledState(FRT1_ICU1, icu1.IsFrt1);
                SetShapesEnabledState(FRT2_ICU1, icu1.IsFrt2);

                var icu2 = (CyIcuChBlock) m_mft.GetBlock(ICU_CH2);
                SetNormalStyleToDisables(ICU_CH2, icu2.ShouldConfigure);
                SetShapesEnabledState(ICU_CH2_INPUT, icu2.ShouldConfigure);
                SetShapesEnabledState(ICU_CH2_IRQ, icu2.BIrqEnable);
                SetShapesEnabledState(FRT0_ICU2, icu2.IsFrt0);
                SetShapesEnabledState(FRT1_ICU2, icu2.IsFrt1);
                SetShapesEnabledState(FRT2_ICU2, icu2.IsFrt2);

                var icu3 = (CyIcuChBlock) m_mft.GetBlock(ICU_CH3);
                SetNormalStyleToDisables(ICU_CH3, icu3.ShouldConfigure);
                SetShapesEnabledState(ICU_CH3_INPUT, icu3.ShouldConfigure);
                SetShapesEnabledState(ICU_CH3_IRQ, icu3.BIrqEnable);
                SetShapesEnabledState(FRT0_ICU3, icu3.IsFrt0);
                SetShapesEnabledState(FRT1_ICU3, icu3.IsFrt1);
                SetShapesEnabledState(FRT2_ICU3, icu3.IsFrt2);

                // Output labels are written for all three PPG outputs whatever the device; on a
                // device without a PPG they sit on shapes the constructor hid.
                SetShapesText(PPG_OUTPUT_0_LABEL, m_mft.GetPpgOutFor(0));
                SetShapesText(PPG_OUTPUT_1_LABEL, m_mft.GetPpgOutFor(1));
                SetShapesText(PPG_OUTPUT_2_LABEL, m_mft.GetPpgOutFor(2));
                string ppgInst = m_resModel.GetPpgInstName();
                SetShapesText(PPG_INST_LABEL, ppgInst);
                // The PPG shapes are enabled only when the model returns a non-empty PPG instance
                // name.
                SetShapesEnabledState(PPG, !string.IsNullOrEmpty(ppgInst));

                // The WFG pairs map to RTO pins two at a time: ch.10 drives RTO0 and RTO1, ch.32
                // drives RTO2 and RTO3, ch.54 drives RTO4 and RTO5, each from its own
                // GetRto0Output and GetRto1Output.
                var wfg0 = (CyWfgChBlock) m_mft.GetBlock(WFG_CH10);
                SetNormalStyleToDisables(WFG_CH10, wfg0.ShouldConfigure);
                SetShapesEnabledState(WFG_CH10_OUTPUT, wfg0.ShouldConfigure);
                SetShapesEnabledState(WFG_CH10_IRQ, wfg0.IrqEnabled);
                // The PPG input number picks which PPG output text labels this channel's PPG link.
                uint wfg0_ppg = wfg0.GetPpgInput();
                string wfg0_out = m_mft.GetPpgOutFor(wfg0_ppg);
                SetShapesText(WFG_CH10_PPG_LABEL, wfg0_out);
                SetShapesText(RTO0_LABEL, "RTO0: " + wfg0.GetRto0Output());
                SetShapesText(RTO1_LABEL, "RTO1: " + wfg0.GetRto1Output());

                var wfg1 = (CyWfgChBlock) m_mft.GetBlock(WFG_CH32);
                SetNormalStyleToDisables(WFG_CH32, wfg1.ShouldConfigure);
                SetShapesEnabledState(WFG_CH32_OUTPUT, wfg1.ShouldConfigure);
                SetShapesEnabledState(WFG_CH32_IRQ, wfg1.IrqEnabled);
                uint wfg1_ppg = wfg1.GetPpgInput();
                string wfg1_out = m_mft.GetPpgOutFor(wfg1_ppg);
                SetShapesText(WFG_CH32_PPG_LABEL, wfg1_out);
                SetShapesText(RTO2_LABEL, "RTO2: " + wfg1.GetRto0Output());
                SetShapesText(RTO3_LABEL, "RTO3: " + wfg1.GetRto1Output());

                var wfg2 = (CyWfgChBlock) m_mft.GetBlock(WFG_CH54);
                SetNormalStyleToDisables(WFG_CH54, wfg2.ShouldConfigure);
                SetShapesEnabledState(WFG_CH54_OUTPUT, wfg2.ShouldConfigure);
                SetShapesEnabledState(WFG_CH54_IRQ, wfg2.IrqEnabled);
                uint wfg2_ppg = wfg2.GetPpgInput();
                string wfg2_out = m_mft.GetPpgOutFor(wfg2_ppg);
                SetShapesText(WFG_CH54_PPG_LABEL, wfg2_out);
                SetShapesText(RTO4_LABEL, "RTO4: " + wfg2.GetRto0Output());
                SetShapesText(RTO5_LABEL, "RTO5: " + wfg2.GetRto1Output());

                // Groups the three WFG channels' gate outputs by the PPG they use, merging
                // duplicates. Example: ch.10 and ch.32 both on PPG 0 with gate outputs {"a"} and
                // {"b"}, and ch.54 on PPG 2 with {"c"}, give {0: {a, b}, 2: {c}}.
                var combinedOutputsPerPpg = new Dictionary<uint, HashSet<string>>();
                HashSet<string> gateOutputsPPG;
                if (!combinedOutputsPerPpg.TryGetValue(wfg0_ppg, out gateOutputsPPG))
                {
                    gateOutputsPPG = new HashSet<string>();
                    combinedOutputsPerPpg[wfg0_ppg] = gateOutputsPPG;
                }
                gateOutputsPPG.UnionWith(wfg0.GetGateOutput());

                if (!combinedOutputsPerPpg.TryGetValue(wfg1_ppg, out gateOutputsPPG))
                {
                    gateOutputsPPG = new HashSet<string>();
                    combinedOutputsPerPpg[wfg1_ppg] = gateOutputsPPG;
                }
                gateOutputsPPG.UnionWith(wfg1.GetGateOutput());

                if (!combinedOutputsPerPpg.TryGetValue(wfg2_ppg, out gateOutputsPPG))
                {
                    gateOutputsPPG = new HashSet<string>();
                    combinedOutputsPerPpg[wfg2_ppg] = gateOutputsPPG;
                }
                gateOutputsPPG.UnionWith(wfg2.GetGateOutput());

                // Continuing the example, PPG 0's trigger label reads "Start trigger: a | b", PPG
                // 1's is empty and PPG 2's reads "Start trigger: c".
                SetPpgStartTigger(combinedOutputsPerPpg, 0, PPG_IN_TRIGGER_0_LABEL);
                SetPpgStartTigger(combinedOutputsPerPpg, 1, PPG_IN_TRIGGER_1_LABEL);
                SetPpgStartTigger(combinedOutputsPerPpg, 2, PPG_IN_TRIGGER_2_LABEL);

                // ADCMP channels only pick their look and their FRT source link; they have no IRQ
                // shape here.
                var adcmp0 = (CyAdcmpChBlock) m_mft.GetBlock(ADCMP_CH0);
                SetNormalStyleToDisables(ADCMP_CH0, adcmp0.ShouldConfigure);
                SetShapesEnabledState(FRT0_ADCMP0, adcmp0.IsFrt0);
                SetShapesEnabledState(FRT1_ADCMP0, adcmp0.IsFrt1);
                SetShapesEnabledState(FRT2_ADCMP0, adcmp0.IsFrt2);

                var adcmp1 = (CyAdcmpChBlock) m_mft.GetBlock(ADCMP_CH1);
                SetNormalStyleToDisables(ADCMP_CH1, adcmp1.ShouldConfigure);
                SetShapesEnabledState(FRT0_ADCMP1, adcmp1.IsFrt0);
                SetShapesEnabledState(FRT1_ADCMP1, adcmp1.IsFrt1);
                SetShapesEnabledState(FRT2_ADCMP1, adcmp1.IsFrt2);

                var adcmp2 = (CyAdcmpChBlock) m_mft.GetBlock(ADCMP_CH2);
                SetNormalStyleToDisables(ADCMP_CH2, adcmp2.ShouldConfigure);
                SetShapesEnabledState(FRT0_ADCMP2, adcmp2.IsFrt0);
                SetShapesEnabledState(FRT1_ADCMP2, adcmp2.IsFrt1);
                SetShapesEnabledState(FRT2_ADCMP2, adcmp2.IsFrt2);

                var adcmp3 = (CyAdcmpChBlock) m_mft.GetBlock(ADCMP_CH3);
                SetNormalStyleToDisables(ADCMP_CH3, adcmp3.ShouldConfigure);
                SetShapesEnabledState(FRT0_ADCMP3, adcmp3.IsFrt0);
                SetShapesEnabledState(FRT1_ADCMP3, adcmp3.IsFrt1);
                SetShapesEnabledState(FRT2_ADCMP3, adcmp3.IsFrt2);

                var adcmp4 = (CyAdcmpChBlock) m_mft.GetBlock(ADCMP_CH4);
                SetNormalStyleToDisables(ADCMP_CH4, adcmp4.ShouldConfigure);
                SetShapesEnabledState(FRT0_ADCMP4, adcmp4.IsFrt0);
                SetShapesEnabledState(FRT1_ADCMP4, adcmp4.IsFrt1);
                SetShapesEnabledState(FRT2_ADCMP4, adcmp4.IsFrt2);

                var adcmp5 = (CyAdcmpChBlock) m_mft.GetBlock(ADCMP_CH5);
                SetNormalStyleToDisables(ADCMP_CH5, adcmp5.ShouldConfigure);
                SetShapesEnabledState(FRT0_ADCMP5, adcmp5.IsFrt0);
                SetShapesEnabledState(FRT1_ADCMP5, adcmp5.IsFrt1);
                SetShapesEnabledState(FRT2_ADCMP5, adcmp5.IsFrt2);

                // The NZCL block controls its input pin and the DTIF IRQ shape.
                var nzcl = (CyNzclBlock) m_mft.GetBlock(NZCL);
                SetNormalStyleToDisables(NZCL, nzcl.ShouldConfigure);
                SetShapesEnabledState(NZCL_INPUT, nzcl.ShouldConfigure);
                SetShapesEnabledState(DTIF_IRQ, nzcl.IrqEnabled);

                // Restore selection
                var selectedLastTime = m_blockPropBagsComboBox.SelectedItem as CyComboItem<CyPropBag>;
                string propDescSelected = m_propGrid.SelectedGridItem == null ? null : m_propGrid.SelectedGridItem.Label;
                m_blockPropBagsComboBox.Items.Clear();
                int newSelectionIndex = -1;
                // One property bag per block, shown under its DataKey, so GetAssociatedItem can
                // match tags to items.
                foreach(CyMftBlock block in m_mft.Blocks)
                {
                    var propBag = new CyPropBag();
                    foreach(CyPropDescriptor desc in block.Properties)
                    {
                        propBag.AddProp(desc);
                    }
                    int index = m_blockPropBagsComboBox.Items.Add(new CyComboItem<CyPropBag>(propBag, block.DataKey));
                    if (selectedLastTime != null && selectedLastTime.DisplayString == block.DataKey)
                    {
                        newSelectionIndex = index;
                    }
                }

                // The same block is reselected by DataKey if it still exists. Otherwise, when
                // shapes are still selected on the canvas, the selection is rebuilt from their
                // tags; with neither, the grid is left as it was.
                if (newSelectionIndex >= 0)
                {
                    var item = (CyComboItem<CyPropBag>) m_blockPropBagsComboBox.Items[newSelectionIndex];
                    UpdateSelection(item, propDescSelected);
                }
                else if (m_canvas.SelectedShapesCount > 0)
                {
                    HashSet<string> dataKeys = new HashSet<string>();
                    foreach (CyShape shape in m_canvas.SelectedShapes)
                    {
                        dataKeys.UnionWith(m_shapeToTags[shape]);
                    }

                    UpdateSelection(dataKeys, propDescSelected);
                }


                // Rendering resumes only after all restyling and the selection restore, so the
                // canvas repaints once.
                m_canvas.SuspendScrollUpdate = false;
                m_canvas.ResumeRendering();
            }
        }

        /// <summary>
        /// Writes the start-trigger label for one PPG from the grouped gate outputs: an empty
        /// string when no WFG channel uses that PPG, otherwise the outputs joined by " | ".
        /// </summary>
        private void SetPpgStartTigger(Dictionary<uint, HashSet<string>> outputs, uint ppg, string ppgLabelTag)
        {
            HashSet<string> vals;
            if (!outputs.TryGetValue(ppg, out vals))
            {
                SetShapesText(ppgLabelTag, string.Empty);
            }
            else
            {
                // The string for start in this case "r1 | r2" implies run signal for when either instance starts.
                SetShapesText(ppgLabelTag,  "Start trigger: " + string.Join(" | ", vals));
            }
        }

        /// <summary>
        /// Makes the block's Normal look the editing style when the block is configured and the
        /// disabled style when not. Only the Normal slot is replaced, so the styles SetStyles built
        /// stay intact and the call can repeat on every MFT assignment.
        /// </summary>
        private void SetNormalStyleToDisables(string tag, bool enabled)
        {
            // When not configurable no editable style. Disabled only
            // When configurable, normal style to non-prop, editable style to configure
            foreach(CyShape shape in m_tagToShapes[tag])
            {
                shape.Apply((subShape) =>
                {
                    subShape.SetStyle(CyStyleType.Normal, enabled ? subShape.StyleEditing : subShape.StyleDisabled);
                });
            }
        }

        /// <summary>
        /// Enables or disables every shape under the tag, which switches it to or from the Disabled
        /// style built in SetStyles.
        /// </summary>
        private void SetShapesEnabledState(string tag, bool enabled)
        {
            foreach(CyShape shape in m_tagToShapes[tag])
            {
                shape.Enabled = enabled;
            }
        }

        /// <summary>
        /// Only the constructor calls this, to hide the PPG shapes on devices without one.
        /// </summary>
        private void SetShapesVisibleState(string tag, bool visible)
        {
            foreach(CyShape shape in m_tagToShapes[tag])
            {
                shape.Visible = visible;
            }
        }

        /// <summary>
        /// Sets the displayed text of every annotation under the tag and ignores shapes of any
        /// other type.
        /// </summary>
        private void SetShapesText(string tag, string text)
        {
            // All annotations.
            foreach(CyShape shape in m_tagToShapes[tag])
            {
                CyAnnotation anno = shape as CyAnnotation;
                if (anno != null)
                {
                    anno.JamDisplayText(text);
                }
            }
        }

        /// <summary>
        /// Fits the diagram into view, clamping the zoom between the two percentages.
        /// </summary>
        internal void ZoomToFit(float minZoomPercent, float maxZoomPercent)
        {
            m_canvas.ZoomToFit(minZoomPercent, maxZoomPercent);
        }

        /// <summary>
        /// Current zoom factor, read from and written to the canvas.
        /// </summary>
        internal float ZoomScale 
        {
            get
            {
                return m_canvas.ZoomScale;
            }
            set
            {
                m_canvas.ZoomScale = value;
            }
        }

        /// <summary>
        /// Zooms to show the given client rectangle within the zoom limits.
        /// </summary>
        internal void ZoomTo(RectangleF clientRect, float minZoomPercent, float maxZoomPercent)
        {
            m_canvas.ZoomTo(clientRect, minZoomPercent, maxZoomPercent);
        }

        /// <summary>
        /// Selects every configurable block. Before the MFT setter has filled the drop-down, no key
        /// resolves and the selection comes out empty.
        /// </summary>
        internal void SelectAll()
        {
            UpdateSelection(DATAKEY_TAGS);
        }

        // Called when search result matches are activated. Could be just a selection first.
        internal void Goto(string dataKey, string propDescDisplayName)
        {
            // Selects the single block, moves to the named grid row when given, and focuses the
            // grid so the user can edit that value right away.
            UpdateSelection(new string[] {dataKey}, propDescDisplayName, true);
        }
    }
}
