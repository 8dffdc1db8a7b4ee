/*
 * Chooses which side panel the advanced-properties view shows for the current selection: the
 * property grid for one net or item, the mux synthesis control for one mux, or a centered
 * no-selection message. Each path brings one of these controls to the front and returns. Any case
 * that finds no info falls through to the no-selection control. The list overload works from two
 * name lists, and the shape overload resolves a single canvas shape.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor;
using NorleNo.Common.GdeGfxlib;
using NorleNo.Device.FitterPSoC.Common.Arch;
using NorleNo.Device.FitterPSoC.Common.Analog;
using NorleNo.Common.Base;
using NorleNo.Common.Base.Controls;

namespace NorleNo.Device.FitterPSoC.Common.DesignWideResources.DeviceEditor
{
    static class CyAdvPropertiesSelectionController
    {
        static public void Select(
            CyAnalogDeviceModel resModel, 
            PropertyGrid props, 
            CyCenteredTextControl noSelection, 
            ICyAmuxSynthesisControl muxProps, 
            ICyADVColorStore colorStore, 
            List<string> rtlNames, 
            List<string> fsNames,
            List<CyPkLocation> locations
        )
        {
            
            // Net info shows only when there are no rtl names and exactly one fs name. When both
            // lists hold names, both branches are skipped and the no-selection panel is shown.
            if (rtlNames == null || rtlNames.Count == 0)
            {
                if (fsNames != null && fsNames.Count == 1)
                {
                    CyADVItemInfo info = resModel.GetInfoFromNet(fsNames[0]);
                    if (info != null)
                    {
                        props.SelectedObject = info;
                        props.BringToFront();
                        return;
                    }
                }
            }
            else if (fsNames == null || fsNames.Count == 0)
            {
                // More than one rtl name matches no specific item and falls through to the
                // no-selection panel.
                if (rtlNames != null && rtlNames.Count == 1)
                {
                    CyADVMuxInfo muxInfo = resModel.GetMuxInfo(rtlNames[0]);

                    if (muxInfo != null)
                    {
                        // Maps each arm index from 0 to ArmCount-1 to its attached net name and
                        // that net's selected color; for example, a 4-arm mux yields keys 0
                        // through 3.
                        Dictionary<int, CyPair<string, Color>> dict = new Dictionary<int, CyPair<string, Color>>();
                        for (int i = 0; i < muxInfo.ArmCount; i++)
                        {
                            string netName = muxInfo.GetAttachedNetName(i);
                            Color attachedOutputColor = colorStore.LoadSelectedColor(netName);
                            dict.Add(i, new CyPair<string, Color>(netName, attachedOutputColor));
                        }
                        string mouthName = muxInfo.Mouth();
                        Color mouthColor = colorStore.LoadSelectedColor(mouthName);
                        // The arm data is pushed to the control first, and then the arms the model
                        // reports as active are marked as selected.
                        muxProps.UpdateMux(muxInfo.Name, dict, mouthName, mouthColor, muxInfo.ArmsMutuallyExclusive);
                        muxProps.SelectedArmIndexes = resModel.GetActiveArms(muxInfo.Name);

                        muxProps.Control.BringToFront();
                        return;
                    }
                    else
                    {
                        // When the name is not a mux, a single selected package location takes
                        // precedence. Only the first net the model reports as using that location
                        // is looked up, and an empty result leaves info null.
                        CyADVFFBItemInfo info = null;
                        if (locations != null && locations.Count == 1)
                        {
                            foreach (string netName in resModel.UsedBy(locations[0]))
                            {
                                info = resModel.GetInfo(netName);
                                break;
                            }
                        }
                        else
                        {
                            info = resModel.GetInfo(rtlNames[0]);
                        }
                        if (info != null)
                        {
                            props.SelectedObject = info;
                            props.BringToFront();
                            return;
                        }
                    }
                }
            }

            // Reached whenever no branch found info to display.
            noSelection.BringToFront();
        }

        /// <summary>
        /// Shows the model's info for a shape in the property grid, or the no-selection panel when
        /// the shape is null or has no info.
        /// </summary>
        static public void Select(CyAnalogDeviceModel resModel, PropertyGrid props, CyCenteredTextControl noSelection, CyShape shape)
        {
            if (shape != null)
            {
                CyADVItemInfo info;
                if ((info = (resModel.GetInfo(shape))) != null)
                {
                    props.SelectedObject = info;
                    props.BringToFront();
                    return;
                }
            }

            noSelection.BringToFront();
        }

        static public void ClearSelection(CyCenteredTextControl noSelection)
        {
            noSelection.BringToFront();
        }
    }
}
