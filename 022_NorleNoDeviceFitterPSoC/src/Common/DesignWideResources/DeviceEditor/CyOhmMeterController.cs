/*
 * Runs an interactive ohm meter on the device editor canvas. The two context-menu builders list an
 * instance's terminals that can start a measurement, as WinForms items or as framework command
 * links. Choosing one leads to StartOhmMeter, which applies the active switches to the model's RC
 * graph, draws a pink start pin and turquoise end pins on reachable probe points, and opens or
 * refreshes a non-modal CyOhmMeter dialog. Clicking an end pin measures path resistance through
 * UpdateParasitics. The pins, the pruned graph, the spice lists and the dialog are shared state
 * set by StartOhmMeter; Cancel, which also runs when the dialog closes, discards them.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Common.Db.DeviceDb;
using NorleNo.Common.Db.DeviceDb.Parasitics;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Framework;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    internal class CyOhmMeterController
    {
        /// <summary>
        /// Width and height, in canvas units, that every pin glyph is scaled to.
        /// </summary>
        private const int PIN_SIZE = 16;
        /// <summary>
        /// Makes the dialog centre on the parent form only the first time it is shown; after that
        /// m_startLocation is reused, and Cancel updates it to wherever the user left the dialog.
        /// </summary>
        private bool m_startLocationInitialized;
        private Point m_startLocation;
        private readonly CyAnalogDeviceModel ResModel;
        private readonly CyCanvas Canvas;
        private List<CyShape> m_endPins;
        private CyShape m_startPin;
        private readonly Cursor OhmCursor; //Stores Ohm Meter Cursor definition
        /// <summary>
        /// Graph returned by SetSwitches for the current active switches; reachability, spice and
        /// resistance queries all run against it rather than ResModel.RcGraph.
        /// </summary>
        private CyRCGraph m_prunedGraph;
        /// <summary>
        /// Filled together with m_spice by GetSelectiveSpice, then handed to the dialog and to
        /// GetSpice.
        /// </summary>
        private List<CySelectiveSpiceData> m_cyprobes;
        private List<CySelectiveSpiceData> m_spice;
        private CyOhmMeter m_ohmDialog;
        /// <summary>
        /// Passes the model's probe definition through for the dialog.
        /// </summary>
        internal string GetCyProbeDef()
        {
            return ResModel.CyProbeDef();
        }

        public CyOhmMeterController( CyAnalogDeviceModel resModel, CyCanvas canvas, Cursor ohmCursor)
        {
            this.ResModel = resModel;
            this.Canvas = canvas;
            this.m_endPins = new List<CyShape>();
            this.OhmCursor = ohmCursor;
        }

        /// <summary>
        /// Builds a pin glyph from an arc (a 20x20 circle starting at 155 degrees and sweeping 310)
        /// and a stem from (-14,16) to the arc's first point. The two are grouped into one polygon,
        /// scaled to PIN_SIZE, and moved up by their own height from the terminal location.
        /// </summary>
        private static CyShape CreateOhmPin(PointF pinPointLoc, Brush fill)
        {
            CyArcShape arc = new CyArcShape(new RectangleF(-10, -10, 20, 20), 155, 310);
            CyPolylineShape polyline = new CyPolylineShape(new[] { new PointF(-14f, 16f), arc.GPath.PathPoints[0] });
            CyPolygonShape poly = new CyPolygonShape(new CyShape[] { arc, polyline });
            // Editable is on only for the scale and move below, and is turned off again before the
            // pin is returned.
            poly.Editable = true;
            poly.ScaleTo(new SizeF(PIN_SIZE, PIN_SIZE));
            poly.MoveTo(new PointF(pinPointLoc.X, pinPointLoc.Y - poly.EditBounds.Height));
            poly.Editable = false;
            Pen pinpen = new Pen(Color.Black, 0.5f);
            poly.SetAllStyles(new CyStyle(pinpen, fill));
            return poly;
        }

        /// <summary>
        /// Returns an empty list when the model has no RC graph. A visible terminal adds at most
        /// one entry: for the first connected wire the model reports as used, and only if the
        /// terminal has a non-empty access name. The "Start ohm meter" parent item is returned only
        /// when it has at least one entry.
        /// </summary>
        public List<ToolStripItem> CreateOhmMeterContextMenuItems(CyInst inst)
        {
            List<ToolStripItem> items = new List<ToolStripItem>();
            if (ResModel.RcGraph == null)
            {
                return items;
            }
            ToolStripMenuItem startOhm = new ToolStripMenuItem("Start ohm meter");
            foreach (CyInstTerminal instTerm in inst.Terminals)
            {
                if (!instTerm.TermShape.Visible)
                {
                    continue;
                }
                foreach (ICyConnectable conn in instTerm.SigSeg.Connectables)
                {
                    if (!conn.IsWire)
                    {
                        continue;
                    }
                    CyWireShape wire = conn as CyWireShape;
                    if (!ResModel.Used(wire))
                    {
                        continue;
                    }
                    string accessName = ResModel.GetAccessName(inst, instTerm.BaseName);
                    if (string.IsNullOrEmpty(accessName))
                    {
                        continue;
                    }
                    //Create Menu Item
                    EventHandler startConnectedWire = delegate(object sender, EventArgs e)
                    {
                        // The start data is read back from the clicked item's Tag, so each entry
                        // starts the meter with its own terminal; inst comes from the method
                        // parameter.
                        ToolStripMenuItem selectedItm = sender as ToolStripMenuItem;
                        CyOhmData startData = selectedItm.Tag as CyOhmData;
                        StartOhmMeter(inst, startData);
                    };
                    ToolStripItem item = new ToolStripMenuItem(accessName, null, startConnectedWire);
                    // Only the first name from UsedBy is kept, and it stays empty if there is
                    // none; it later appears in the dialog title.
                    string usedBy = string.Empty;
                    foreach (string use in ResModel.UsedBy(wire))
                    {
                        usedBy = use;
                        break; //use first reference
                    }
                    item.Tag = new CyOhmData(instTerm.BaseName, accessName, usedBy);
                    startOhm.DropDown.Items.Add(item);
                    // Stops after the first qualifying wire so a terminal never gets two entries.
                    break; // inner loop  - don't need any other wires connected from terminal
                }
            }
            if (startOhm.DropDown.Items.Count > 0)
            {
                items.Add(startOhm);
            }
            return items;
        }

        /// <summary>
        /// Uses the same terminal and wire filtering as CreateOhmMeterContextMenuItems but builds
        /// framework command links. Each link's Tag carries the instance together with the start
        /// data, for whoever handles the StartOhmMeterId command.
        /// </summary>
        public List<ActiproSoftware.UIStudio.Bar.BarCommandLink> CreateOhmMeterContextMenuLinks(
                    NorleNoFramework fmk,
                    CyInst inst)
        {
            List<ActiproSoftware.UIStudio.Bar.BarCommandLink> links = new List<ActiproSoftware.UIStudio.Bar.BarCommandLink>();
            if (ResModel.RcGraph == null)
            {
                return links;
            }
            var command = fmk.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.EnabledPopUpId)
                as ActiproSoftware.UIStudio.Bar.BarPopupButtonCommand;
            var item = command.CreateCommandLink() as ActiproSoftware.UIStudio.Bar.BarPopupButtonLink;
            item.Text = "Start ohm meter";
            
            foreach (CyInstTerminal instTerm in inst.Terminals)
            {
                if (!instTerm.TermShape.Visible)
                {
                    continue;
                }
                foreach (ICyConnectable conn in instTerm.SigSeg.Connectables)
                {
                    if (!conn.IsWire)
                    {
                        continue;
                    }
                    CyWireShape wire = conn as CyWireShape;
                    if (!ResModel.Used(wire))
                    {
                        continue;
                    }
                    string accessName = ResModel.GetAccessName(inst, instTerm.BaseName);
                    if (string.IsNullOrEmpty(accessName))
                    {
                        continue;
                    }
                    string usedBy = string.Empty;
                    foreach (string use in ResModel.UsedBy(wire))
                    {
                        usedBy = use;
                        break; //use first reference
                    }
                    //Create Menu Item

                    var itm = fmk.GetCommand(CyAnalogDeviceEditor<CyAnalogDeviceModel>.StartOhmMeterId);
                    var link = itm.CreateCommandLink();
                    link.Text = accessName;
                    link.Tag = new CyAdvOhmMeterInfo(inst, new CyOhmData(instTerm.BaseName, accessName, usedBy));
                    item.CommandLinks.Add(link);
                    break; // inner loop  - don't need any other wires connected from terminal
                }
            }
            if (item.CommandLinks.Count > 0)
            {
                links.Add(item);
            }
            return links;
        }


        /// <summary>
        /// Finds the terminal by base name, puts a pink pin at its location with the start data in
        /// its Tag, and starts a measurement with no end point.
        /// </summary>
        public void StartOhmMeter(CyInst inst, CyOhmData startData)
        {
            CyInstTerminal startTerm = inst.GetTerminalByBaseName(startData.TermBaseName);
            //Create Pins
            m_startPin = CreateOhmPin(startTerm.TermShape.Location, Brushes.LightPink);
            m_startPin.Tag = startData;
            StartOhmMeter(m_startPin, startData, null);
        }

        public void StartOhmMeter(CyShape startPin, CyOhmData startData, CyOhmData endData)
        {
            // ClearOhmPins sets m_startPin to null, so the pin is assigned again here. It is added
            // to the canvas first so that it renders behind the end pins.
            ClearOhmPins();
            m_startPin = startPin;
            Canvas.Add(Canvas.ForegroundLayer, m_startPin); //Done at beginning so renders behind other pins

            //Create RC Graph and traverse path
            CyErr runningStatus;
            Dictionary<string, string> activeSwitches = ResModel.GetActiveSwitches();
            List<CyOhmData> reachableData = null;
            runningStatus = ResModel.RcGraph.SetSwitches(activeSwitches, out m_prunedGraph);
            Dictionary<string, string> reachable = null;
            if ( runningStatus.IsOk )
            {
                // Finds what can be reached from the start access point. The start itself is
                // removed so that it gets no end pin.
                runningStatus = m_prunedGraph.GetReachableTerminals(new[] { startData.AccessPoint }, out reachable);
                reachable.Remove(startData.AccessPoint);
                reachableData = AddEndOmhPins(reachable);
            }
            // The dialog is created once and reused by later starts and restarts until Cancel
            // disposes it.
            if (m_ohmDialog == null)
            {
                m_ohmDialog = new CyOhmMeter(this);
                m_ohmDialog.StartPosition = FormStartPosition.Manual;
                m_ohmDialog.FormClosed += m_ohmDialog_FormClosed;
            }
            m_ohmDialog.SetReachableAccessPoints(reachableData);
            // When exactly one end is reachable it is measured at once. Otherwise, if the caller's
            // end point (from Restart) is still in the reachable list, it is measured again.
            // Otherwise the dialog shows only the start point.
            if (reachableData != null && reachableData.Count == 1)
            {
                UpdateParasitics(reachableData[0], startData);
            }
            else if (endData != null && reachableData.Contains(endData))
            {
                UpdateParasitics(endData, startData);
            }
            else
            {
                m_ohmDialog.SetData(startData);
            }
            m_ohmDialog.Text = "Ohm Meter (" + startData.UsedBy + ")";
            reachable.Add(startData.AccessPoint, null);
            Dictionary<string, string> terms;
            // Collects the user names that GetSelectiveSpice needs for this start point.
            runningStatus = ResModel.GetChipUserNames(m_prunedGraph, startData.AccessPoint, out terms);

            runningStatus = m_prunedGraph.GetSelectiveSpice(true, ResModel.VddaVolt, startData.AccessPoint, terms,
                                    out m_cyprobes, out m_spice);
            m_ohmDialog.SetSpiceData(m_cyprobes, m_spice);
            // The dialog is shown only when hidden, so a restart leaves an open dialog where it
            // is.
            if (!m_ohmDialog.Visible)
            {
                if (!m_startLocationInitialized)
                {
                    m_startLocation = CyBasic.CenterRectOnRect(m_ohmDialog.Bounds, Canvas.ParentForm.Bounds).Location;
                    m_startLocationInitialized = true;
                }
                m_ohmDialog.Location = m_startLocation;
                m_ohmDialog.Show(Canvas);  //non modal
            }
        }

        /// <summary>
        /// Rebuilds the pins and readings from the current start pin and the dialog's start and end
        /// points, so they follow the current active switches. It does nothing before a first start
        /// or after Cancel.
        /// </summary>
        public void Restart()
        {
            if (m_startPin != null && m_ohmDialog != null)
            {
                StartOhmMeter(m_startPin, m_ohmDialog.StartPoint, m_ohmDialog.EndPoint);
            }
        }

        void m_ohmDialog_FormClosed(object sender, FormClosedEventArgs e)
        {
            Cancel();
        }

        /// <summary>
        /// Clears the whole foreground layer, not only the pins this class tracks.
        /// </summary>
        private void ClearOhmPins()
        {
            m_startPin = null;
            m_endPins.Clear();
            Canvas.ClearLayer(Canvas.ForegroundLayer);
        }

        /// <summary>
        /// Remembers the dialog position for its next showing. The FormClosed handler is removed
        /// before Dispose so that disposing does not call Cancel again.
        /// </summary>
        public void Cancel()
        {
            if (m_ohmDialog != null)
            {
                m_startLocation = m_ohmDialog.Location;
                m_ohmDialog.FormClosed -= m_ohmDialog_FormClosed;
                m_ohmDialog.Dispose();
                m_ohmDialog = null;
            }
            ClearOhmPins();
        }

        /// <summary>
        /// Scans the visible instance shapes on the canvas. A terminal qualifies when its access
        /// name is among the reachable terms and the model accepts it as a probe point. Each
        /// qualifying terminal gets a turquoise pin whose Tag holds data carrying the user-visible
        /// name, and the pin is tracked in m_endPins for hit tests.
        /// </summary>
        private List<CyOhmData> AddEndOmhPins(Dictionary<string, string> reachableTerms)
        {
            List<CyOhmData> endPoints = new List<CyOhmData>();
            //loop through all devices and find access name terminals
            foreach (CyShape sh in Canvas.Shapes)
            {
                if (!sh.Visible)
                {
                    continue;
                }
                CyInstShape inst = sh as CyInstShape;
                if (inst != null)
                {
                    foreach (CyInstTerminal instTerm in inst.Instance.Terminals)
                    {
                        string accessName = ResModel.GetAccessName(inst.Instance, instTerm.BaseName);
                        string userVisibleName;
                        if (!string.IsNullOrEmpty(accessName) && reachableTerms.ContainsKey(accessName) && ResModel.IsValidOhmProbePoint(accessName, instTerm, out userVisibleName))
                        {
                            CyShape endPin = CreateOhmPin(instTerm.TermShape.Location, Brushes.Turquoise);
                            var endData = new CyOhmData(instTerm.BaseName, accessName, userVisibleName);
                            endPoints.Add(endData);
                            endPin.Tag = endData;
                            Canvas.Add(Canvas.ForegroundLayer, endPin);
                            m_endPins.Add(endPin);
                        }
                    }
                }
            }
            return endPoints;
        }

        /// <summary>
        /// Returns the location of every terminal on a visible instance whose access name is in
        /// accessNames, in canvas shape order. A name found on several terminals yields several
        /// points, and names that are never found yield none.
        /// </summary>
        public static List<PointF> FindAccessNameLocations(CyAnalogDeviceModel resModel, CyCanvas canvas, List<string> accessNames)
        {
            List<PointF> locations = new List<PointF>();
            //loop through all devices and find access name terminals
            foreach (CyShape sh in canvas.Shapes)
            {
                if (!sh.Visible)
                {
                    continue;
                }
                CyInstShape inst = sh as CyInstShape;
                if (inst != null)
                {
                    foreach (CyInstTerminal instTerm in inst.Instance.Terminals)
                    {
                        string accessName = resModel.GetAccessName(inst.Instance, instTerm.BaseName);
                        if (!string.IsNullOrEmpty(accessName) && accessNames.Contains(accessName))
                        {
                            locations.Add(instTerm.TermShape.Location);
                        }
                    }
                }
            }
            return locations;
        }

        /// <summary>
        /// Switches to the ohm cursor only while the point is over an end pin and reports whether
        /// it was. On false the cursor is left as it is for the caller to handle.
        /// </summary>
        public bool UpdateCanvasCursorForOhmEndPoint(NorleNoCanvas canvas, Point clientPt)
        {
            CyShape pin = canvas.GetItemAt(clientPt);
            if (pin != null && m_endPins.Contains(pin))
            {
                if (canvas.Cursor != OhmCursor)
                {
                    canvas.Cursor = OhmCursor; //change cursor
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when the click landed on an end pin and was used for a measurement. End
        /// pins exist only after StartOhmMeter, so the dialog is already there.
        /// </summary>
        public bool ProcessLeftClick(MouseEventArgs e)
        {
            CyShape shape = Canvas.GetItemAt(e.Location);
            if (shape != null && m_endPins.Contains(shape))
            {
                CyOhmData endData = shape.Tag as CyOhmData;
                CyOhmData startData = m_ohmDialog.StartPoint;
                UpdateParasitics(endData, startData);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Asks the pruned graph for the total resistance and the per-element breakdown between the
        /// two access points. Both values are rounded with GetRoundedResistanceOhms, path entries
        /// without switch register info are dropped, and the error status is passed on to the
        /// dialog along with the results.
        /// </summary>
        internal void UpdateParasitics(CyOhmData endData, CyOhmData startData)
        {
            double ohmValue;
            List<CyPair<string, double>> paths;
            CyErr err = m_prunedGraph.GetPathResistance(startData.AccessPoint, endData.AccessPoint, true, out ohmValue,
                                                        out paths);
            double roundedOhms = CyAnalogDeviceModel.GetRoundedResistanceOhms(ohmValue);
            List<KeyValuePair<CyADVSwitchRegisterInfo, double>> switchData = new List<KeyValuePair<CyADVSwitchRegisterInfo, double>>();
            foreach (CyPair<string, double> cyPair in paths)
            {
                string serverName = cyPair.First;
                double weight = CyAnalogDeviceModel.GetRoundedResistanceOhms(cyPair.Second);
                var regInfo = ResModel.GetSwitchRegisterInfo(serverName);
                if (regInfo != null)
                {
                    switchData.Add(new KeyValuePair<CyADVSwitchRegisterInfo, double>(regInfo, weight));
                }
            }
            m_ohmDialog.SetData(startData, endData, roundedOhms, switchData, err);
        }

        /// <summary>
        /// Builds the spice text from the lists saved by the last StartOhmMeter.
        /// </summary>
        internal string GetSpice()
        {
            return ResModel.GetSpice(m_cyprobes, m_spice);
        }
    }
}
