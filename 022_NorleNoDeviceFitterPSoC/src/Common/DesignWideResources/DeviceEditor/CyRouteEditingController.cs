/*
 * Drives interactive re-routing of a net, ultra-net or mux channel on the device canvas.
 * ReRouteNet or ReRouteMux asks the model to start an edit, then recolors and reselects the
 * affected shapes through UpdateForEdit and shows a status bar message. Left clicks toggle
 * elements in the editing route, and a hand cursor marks switches that accept clicks. The routing
 * color, net name and status message persist between calls until CompleteEditingAction or
 * CancelEditingAction. Either of these drops the message, reopens the second split panel and
 * notifies the model, and relinquishing control cancels the edit.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Common.Base;
using NorleNo.Common.Db.GarreTec;
using NorleNo.Device.FitterPSoC.Common.Analog;
using System.Collections;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor;
using NorleNo.Common.Base.Controls;
using NorleNo.Framework;
using CySelectionType = NorleNo.Common.GdeGfxlib.CySelectionTypes;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{

    /// <summary>
    /// Implements the editor controller interface for route-edit mode; the table-selection, hidden,
    /// data-changed and style callbacks do nothing here.
    /// </summary>
    class CyRouteEditingController : ICyAdvController, IDisposable
    {
        readonly CyAnalogDeviceModel ResModel;
        readonly NorleNoCanvas Canvas;
        readonly CyAnalogDeviceEditorControl AdvControl;
        readonly SplitContainer Container;
        /// <summary>
        /// Maps each device element name to the canvas shapes that draw it; names missing from it
        /// are skipped when restyling.
        /// </summary>
        readonly Dictionary<string, List<CyShape>> AdvNameToShapesMap;
        readonly ICyAnalogDeviceEditor Parent;

        string m_routingNetName;
        /// <summary>
        /// Stays -1 until ReRouteMux records an arm.
        /// </summary>
        int m_routingMuxArm = -1;
        CyADVMuxInfo m_routingMux;
        Color m_routingNetColor;
        string m_editStatus;
        /// <summary>
        /// Created lazily by UpdateEditStatusMsg, then disposed and nulled on completion,
        /// cancellation or disposal.
        /// </summary>
        CyStatusBarMessageSection m_statusMsg;
        public CyRouteEditingController(CyAnalogDeviceModel resModel,
                                           NorleNoCanvas canvas,
                                           CyAnalogDeviceEditorControl advControl,
                                           Dictionary<string, List<CyShape>> advNameToShapesMap,
                                           ICyAnalogDeviceEditor parent, 
                                           SplitContainer container)
        {
            ResModel = resModel;
            Canvas = canvas;
            AdvControl = advControl;
            AdvNameToShapesMap = advNameToShapesMap;
            Parent = parent;
            Container = container;
        }

        #region Implementation of ICyADVController
        void ICyAdvController.TakeControl(Point clientPoint)
        {
            UpdateDiagramCursor(clientPoint);
            // Hides the second panel of the split container while routing; completing or
            // cancelling the edit reopens it.
            Container.Panel2Collapsed = true;
        }

        void ICyAdvController.RelinquishControl()
        {
            // Leaving route-edit mode abandons any in-progress edit in the model.
            CancelEditingAction();
        }

        void ICyAdvController.DiagramMouseMove(MouseEventArgs e)
        {
            UpdateDiagramCursor(e);
        }

        void UpdateDiagramCursor(MouseEventArgs e)
        {
            UpdateDiagramCursor(e.Location);
        }
        /// <summary>
        /// Shows a hand cursor only over switches that are allowed for editing or already in the
        /// editing route; instances, nets and other elements keep the default cursor. The cursor is
        /// assigned only when it differs, so repeated moves over the same kind of item leave it
        /// untouched.
        /// </summary>
        void UpdateDiagramCursor(Point clientPt)
        {
            CyShape shape = Canvas.GetItemAt(clientPt);
            Cursor desired = Cursors.Default;
            if (shape != null)
            {
                // Of the three delegates for instance, element and net shapes, only the element
                // callback can change desired, which it does through the captured local.
                CyAnalogDeviceAdaptor.CallMethod<bool>(ResModel, shape,
                                       delegate(CyInst inst) { return false; },
                                       delegate(string advName, bool isSwitch)
                                       {
                                           if (isSwitch)
                                           {
                                               if (ResModel.AllowedSwitchesForEditing.Contains(advName)
                                                    || ResModel.EditingRouteContains(advName))
                                               {
                                                   desired = Cursors.Hand;
                                                   return true;
                                               }
                                          }
                                           return false;
                                       },
                                       delegate(string netName) { return false; },
                                       false);
            }
            if (Canvas.Cursor != desired)
            {
                Canvas.Cursor = desired;
            }
        }

        /// <summary>
        /// A left click toggles the clicked element: if it is absent from the editing route it is
        /// added, and if present it is removed. The model fills changed with the affected elements,
        /// which are then restyled, and the connectivity status is refreshed.
        /// </summary>
        void ICyAdvController.DiagramMouseClick(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                CyShape shape = Canvas.GetItemAt(e.Location);
                if (shape != null)
                {
                    string advName = CyAnalogDeviceAdaptor.GetAdvName(shape);
                    if (advName != null)
                    {
                        CyVector<CyADVentName> changed = new CyVector<CyADVentName>();
                        if (!ResModel.EditingRouteContains(advName))
                        {
                            ResModel.AddSwitchToEditingRoute(advName, changed);
                        }
                        else
                        {
                            ResModel.RemoveSwitchFromRoute(advName, changed);
                        }
                        UpdateForEdit(changed);
                        UpdateEditStatusMsg();
                    }
                }
            }
        }

        void ICyAdvController.TableSelectionChanged(CyTableViewMultiSelectionEventArgs<CyTableViewRow> e)
        {
        }

        /// <summary>
        /// Select-all is not offered while editing a route.
        /// </summary>
        bool ICyAdvController.SelectAllSupported
        {
            get { return false; }
        }

        void ICyAdvController.EditorHidden()
        {
            //do nothing
        }

        void ICyAdvController.DataChanged()
        {
            //do nothing
        }

        void ICyAdvController.StylesUpdated()
        {
        }

        #endregion

        /// <summary>
        /// Appends the model's completeness check to m_editStatus, giving, for example, "Editing
        /// net N (not fully connected)". The status section is created on the first call, and only
        /// its text is replaced afterwards.
        /// </summary>
        void UpdateEditStatusMsg()
        {
            IDrateZaupporter supporter = AdvControl;
            if (ResModel.IsReRouteComplete())
            {
                if (m_statusMsg == null)
                {
                    m_statusMsg = new CyStatusBarMessageSection(supporter.DesignerFramework, String.Format("{0} (connectivity complete)", m_editStatus));
                }
                else
                {
                    m_statusMsg.Text = String.Format("{0} (connectivity complete)", m_editStatus);
                }
            }
            else
            {
                if (m_statusMsg == null)
                {
                    m_statusMsg = new CyStatusBarMessageSection(supporter.DesignerFramework, String.Format("{0} (not fully connected)", m_editStatus));
                }
                else
                {
                    m_statusMsg.Text = String.Format("{0} (not fully connected)", m_editStatus);
                }
            }
        }

        internal void ReRouteNet(string netName)
        {
            CyVector<CyADVentName> changed = new CyVector<CyADVentName>();
            // The status prefix depends on whether the net has subnets. The same text is passed
            // again to _ReRouteNet, which stores it after the shapes are updated.
            m_editStatus = ResModel.NetHasSubNets(netName) ? String.Format("Editing Ultra-net {0}", netName) : String.Format("Editing net {0}", netName);
            if (ResModel.NetHasSubNets(netName))
            {
                // If the model does not start the reroute, no routing state is set and the second
                // panel is shown again.
                if (ResModel.ReRouteUltraNet(netName, changed))
                {
                    _ReRouteNet(netName, changed, String.Format("Editing Ultra-net {0}", netName));
                }
                else
                {
                    Container.Panel2Collapsed = false;
                }
            }
            else
            {
                if (ResModel.ReRouteNet(netName, changed))
                {
                    _ReRouteNet(netName, changed, String.Format("Editing net {0}", netName));
                }
                else
                {
                    Container.Panel2Collapsed = false;
                }
            }
        }

        /// <summary>
        /// Selection is cleared and the net color is loaded before UpdateForEdit, because allowed
        /// switches are styled with m_routingNetColor. The toolbar refresh runs last, after the
        /// status message.
        /// </summary>
        void _ReRouteNet(string netName, CyVector<CyADVentName> changed, string editStatus)
        {
            Canvas.ClearSelectedItems();
            m_routingNetColor = AdvControl.ColorStore.LoadSelectedColor(netName);
            m_routingNetName = netName;
            UpdateForEdit(changed);
            m_editStatus = editStatus;
            UpdateEditStatusMsg();
            Parent.UpdateToolbarVisibility();
        }

        /// <summary>
        /// For every arm of the mux, restyles the shapes on its used routes in the routing color
        /// with switch status off. It also removes them from the canvas selection, all within one
        /// suspended rendering pass.
        /// </summary>
        void HideMux(CyADVMuxInfo mux)
        {
            CyCanvas canvas = Canvas;
            canvas.SuspendRendering();
            for (int i = 0; i < mux.ArmCount; i++)
            {
                foreach (CyADVentName route in mux.GetUsedRoute(i))
                {
                    //Don't really need to color, but we need to remove switch status and make sure live color is off
                    if (AdvNameToShapesMap.ContainsKey(route.Name))
                    {
                        CyAnalogDeviceAdaptor.CyShapeType shapeType = route.Type == CyADVentNameType.Switch ? CyAnalogDeviceAdaptor.CyShapeType.Interconnect : CyAnalogDeviceAdaptor.CyShapeType.Peripheral;
                        // One new key set per element is shared across all of that element's
                        // shapes in UpdateShapeStyles.
                        Dictionary<string, string> addedKeySet = new Dictionary<string, string>();
                        foreach (CyShape shape in AdvNameToShapesMap[route.Name])
                        {
                            AdvControl.UpdateShapeStyles(Canvas, shape, shapeType, route.Name, m_routingNetColor, false, true, addedKeySet);
                        }
                        canvas.SetSelectedItems(CySelectionType.Remove, AdvNameToShapesMap[route.Name]);
                    }
                }
            }
            canvas.ResumeRendering();
        }

        /// <summary>
        /// The mux, arm and name are recorded even when the model declines to start. Only on
        /// success is the canvas cleared, the mux's old routes hidden and the changed elements
        /// restyled.
        /// </summary>
        internal void ReRouteMux(CyADVMuxInfo muxInfo, int arm)
        {
            m_routingNetName = muxInfo.Name;
            m_routingMux = muxInfo;
            m_routingMuxArm = arm;

            //When we are re-routing a mux - all of those switches came OFF
            CyVector<CyADVentName> changed = new CyVector<CyADVentName>();
            bool startedReRouting = ResModel.ReRouteMux(muxInfo, arm, changed);
            if (startedReRouting)
            {
                Canvas.ClearSelectedItems();
                m_routingNetColor = AdvControl.ColorStore.LoadSelectedColor(muxInfo.Name);
                m_editStatus = String.Format("Editing mux {0} channel {1}", muxInfo.Name, arm);
                // HideMux runs before UpdateForEdit, so elements the model reports in changed are
                // styled after the old routes were cleared.
                HideMux(muxInfo);
                UpdateForEdit(changed);
                UpdateEditStatusMsg();
                Parent.UpdateToolbarVisibility();
            }
        }

        /// <summary>
        /// Restyles every changed element from the model's edit info, then highlights every switch
        /// allowed for editing. Rendering is suspended for the whole pass and resumed at the end.
        /// </summary>
        internal void UpdateForEdit(CyVector<CyADVentName> changed)
        {
            CyCanvas canvas = Canvas;
            canvas.SuspendRendering();
            //Update the on/off state
            foreach (CyADVentName name in changed)
            {
                CyAnalogDeviceAdaptor.CyShapeType shapeType = name.Type == CyADVentNameType.Switch ? CyAnalogDeviceAdaptor.CyShapeType.Interconnect : CyAnalogDeviceAdaptor.CyShapeType.Peripheral;
                if (AdvNameToShapesMap.ContainsKey(name.Name))
                {
                    bool switchStatus;
                    int colorIdx;
                    ResModel.GetEditInfo(name, out switchStatus, out colorIdx);
                    // A negative color index draws black. Otherwise the index is spread over the
                    // bright palette by a step of 11; for example, index 2 with a 16-color palette
                    // picks entry 22 % 16 = 6.
                    Color color = colorIdx < 0 ? Color.Black : JalvaLortripColorPicker.BrightColors[(11 * colorIdx)% JalvaLortripColorPicker.BrightColors.Count];

                    Dictionary<string, string> addedKeySet = new Dictionary<string, string>();
                    foreach (CyShape shape in AdvNameToShapesMap[name.Name])
                    {
                        AdvControl.UpdateShapeStyles(Canvas, shape, shapeType, name.Name, color, switchStatus, true, addedKeySet);
                        CyAnalogDeviceEditorControl.UpdateStyleForSelection(AdvNameToShapesMap[name.Name], switchStatus);
                    }
                    // Elements that are on join the canvas selection, limited to their visible
                    // shapes. Elements that are off have all their shapes removed from it.
                    if (switchStatus)
                    {
                        canvas.SetSelectedItems(CySelectionType.Add, FilterVisibleOnly(AdvNameToShapesMap[name.Name]));
                    }
                    else
                    {
                        canvas.SetSelectedItems(CySelectionType.Remove, AdvNameToShapesMap[name.Name]);
                    }
                }
            }
            //make all switches turned on notable
            foreach (string switchName in ResModel.AllowedSwitchesForEditing)
            {
                if (AdvNameToShapesMap.ContainsKey(switchName)) {
                    Dictionary<string, string> addedKeySet = new Dictionary<string, string>();
                    foreach (CyShape shape in AdvNameToShapesMap[switchName])
                    {
                        AdvControl.UpdateShapeStyles(Canvas, shape, CyAnalogDeviceAdaptor.CyShapeType.Instance, switchName, m_routingNetColor, false, true, addedKeySet);
                    }
                    CyAnalogDeviceEditorControl.UpdateStyleForSelection(AdvNameToShapesMap[switchName], true);
                    canvas.SetSelectedItems(CySelectionType.Add, FilterVisibleOnly(AdvNameToShapesMap[switchName]));
                }
            }

            canvas.ResumeRendering();
        }

        /// <summary>
        /// Yields only visible shapes, lazily, so the filter runs when SetSelectedItems enumerates
        /// it.
        /// </summary>
        static System.Collections.Generic.IEnumerable<CyShape> FilterVisibleOnly(IEnumerable<CyShape> list)
        {
            foreach (CyShape shape in list)
            {
                if (shape.Visible)
                {
                    yield return shape;
                }
            }
        }

        /// <summary>
        /// Commits the edit in the model after removing the status message and reopening the second
        /// panel.
        /// </summary>
        internal void CompleteEditingAction()
        {
            if (m_statusMsg != null)
            {
                m_statusMsg.Dispose();
                m_statusMsg = null;
            }
            Container.Panel2Collapsed = false;
            ResModel.CompleteEditingAction();
        }

        /// <summary>
        /// Mirrors CompleteEditingAction but tells the model to discard the edit.
        /// </summary>
        internal void CancelEditingAction()
        {
            if (m_statusMsg != null)
            {
                m_statusMsg.Dispose();
                m_statusMsg = null;
            }
            Container.Panel2Collapsed = false;
            ResModel.CancelEditingAction();
        }

        #region Implementation of IDisposable
        /// <summary>
        /// Suppresses finalization, then releases the status message.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }
        ~CyRouteEditingController()
        {
            Dispose(false);
        }
        /// <summary>
        /// Only an explicit Dispose releases the status message; the finalizer path passes false
        /// and leaves that managed object alone.
        /// </summary>
        protected virtual void Dispose(bool wasUser)
        {
            if (wasUser && m_statusMsg != null)
            {
                m_statusMsg.Dispose();
                m_statusMsg = null;
            }
        }
        #endregion
    }
}
